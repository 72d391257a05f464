// Stand-in for UnityEngine.SocialPlatforms' ILocalUser: the player signed in to the social platform.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}
