/*
 * Registers itself as the static instance in Awake and clears it on destroy. SetMusic swaps the
 * clip of its own looping AudioSource. MusicOptionDidChange reapplies the mute from
 * GameController.optionMusic, once already in Awake.
 */
using UnityEngine;

/// <summary>
/// Plays one looping music track ("audio/music/<id>" from Resources) at a time, muted while the
/// music option is off.
/// </summary>
public class MusicController : MonoBehaviour
{
	public enum MusicID
	{
		None,
		Menu,
		Holland,
		China,
		Jungle,
	}

	private const string MUSIC_RESOURCE_FOLDER = "audio/music/";

	#region MEMBERS
	private static MusicController _instance;

	private AudioSource _audioSource;
	private MusicID _music = MusicID.None;

	public static MusicController instance
	{
		get { return _instance; }
	}

	public static bool isInstanced
	{
		get { return (_instance != null); }
	}
	#endregion // MEMBERS

	#region UnityInterface
	void Awake()
	{
		_instance = this;
		_audioSource = gameObject.AddComponent<AudioSource>();
		_audioSource.playOnAwake = false;
		_audioSource.loop = true;
		MusicOptionDidChange();
	}

	void OnDestroy()
	{
		// Only its own registration is cleared, so the destroy of an older object does not remove
		// a newer instance.
		if (_instance == this)
		{
			_instance = null;
		}
	}
	#endregion // UnityInterface

	#region Music
	public void SetMusic(MusicID music)
	{
		// Asking for the current track again leaves it playing without a restart.
		if (music == _music)
		{
			return;
		}
		Debug.Log("MusicController: " + _music + " -> " + music);
		_music = music;

		_audioSource.Stop();
		if (music == MusicID.None)
		{
			_audioSource.clip = null;
		}
		else
		{
			// The resource name is the lower-cased id, so Holland loads "audio/music/holland".
			_audioSource.clip = Resources.Load(MUSIC_RESOURCE_FOLDER + music.ToString().ToLower(), typeof(AudioClip)) as AudioClip;
			_audioSource.Play();
		}
	}

	public void MusicOptionDidChange()
	{
		_audioSource.mute = !GameController.optionMusic;
	}
	#endregion // Music
}
