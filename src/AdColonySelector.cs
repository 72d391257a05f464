using UnityEngine;

/// <summary>
/// Configures the AdColony plugin once and plays its sponsored (V4VC) videos. The results come
/// back through the AdColony2 events that GameController subscribes to (guarded by _eventsAdded).
/// Must not touch GameController.instance: GameController calls GetInst from its constructor.
/// </summary>
public class AdColonySelector
{
	#region MEMBERS
	public static bool _eventsAdded = false;

	private static AdColonySelector _inst;
	#endregion // MEMBERS

	public static AdColonySelector GetInst()
	{
		if (_inst == null)
		{
			_inst = new AdColonySelector();
			AdColony2.Configure(Globals.ADCOLONY_APPID, Globals.ADCOLONY_ZONEID);
		}
		return _inst;
	}

	/// <summary>
	/// Plays a sponsored video; when none is available the attempt finishes unshown and the game
	/// tells the player so.
	/// </summary>
	public void PlayV4VCVideo()
	{
		Debug.Log("AdColonySelector: Play V4VC video");
		// The sound setting the game restores when the attempt finishes, also when no ad starts.
		GameController.instance._optionSoundBeforeMute = GameController.optionSound;
		AdColony2.ShowV4VC(false, Globals.ADCOLONY_ZONEID);
	}
}
