using UnityEngine;

/// <summary>
/// Repeats a sound on its object's AudioSource between Begin and End (path and speed-zone
/// sounds). Begin and End may be called every step; only a change of state matters.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundLooper : MonoBehaviour
{
	#region Fields

	public AudioClip sound;

	private bool _looping;

	#endregion

	#region Public methods

	public void Begin()
	{
		_looping = true;
	}

	/// <summary>
	/// Stops repeating; the pass that is playing finishes.
	/// </summary>
	public void End()
	{
		_looping = false;
	}

	/// <summary>
	/// Stops repeating and silences the sound at once.
	/// </summary>
	public void Reset()
	{
		_looping = false;
		audio.Stop();
	}

	#endregion

	#region Events

	private void Update()
	{
		if(_looping && !audio.isPlaying) {
			audio.PlayOneShot(sound);
		}
	}

	#endregion
}
