using UnityEngine;

/// <summary>
/// Holds the disc sounds that are shared by every disc and level, such as the speed-zone loop. One
/// persistent instance, made by the first disc that needs it.
/// </summary>
public class FrisbeeSoundHelper : MonoBehaviour
{
	private const string SPEEDZONE_SOUND_PATH = "audio/gameplay/speedzone";

	#region Fields

	private static FrisbeeSoundHelper _instance;

	private SoundLooper _speedzoneSoundLooper;

	#endregion

	#region Properties

	public static FrisbeeSoundHelper instance {
		get { return _instance; }
	}

	public SoundLooper speedzoneSoundLooper {
		get { return _speedzoneSoundLooper; }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Creates the instance on an object of its own that survives scene loads, unless it exists.
	/// </summary>
	public static void LoadInstanceIfNeeded()
	{
		if(_instance == null) {
			GameObject helperObject = new GameObject("FrisbeeSoundHelper");
			DontDestroyOnLoad(helperObject);
			_instance = helperObject.AddComponent<FrisbeeSoundHelper>();
			Debug.Log("FrisbeeSoundHelper: created");
		}
	}

	#endregion

	#region Events

	private void Awake()
	{
		AudioSource speedzoneAudio = gameObject.AddComponent<AudioSource>();
		speedzoneAudio.playOnAwake = false;
		_speedzoneSoundLooper = gameObject.AddComponent<SoundLooper>();
		_speedzoneSoundLooper.sound = Resources.Load(SPEEDZONE_SOUND_PATH, typeof(AudioClip)) as AudioClip;
	}

	#endregion
}
