// Stand-in for UnityEngine's Social API (Game Center): the local user is never logged in.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		#region Local user
		class LocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}
		}

		static readonly ILocalUser _localUser = new LocalUser();

		public static ILocalUser localUser
		{
			get { return _localUser; }
		}
		#endregion

		#region Achievements
		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements UI shown");
		}
		#endregion
	}
}
