using UnityEngine;

/// <summary>
/// While enabled, plays its object's positional sound over and over as long as the camera (where
/// the listener is) is within range, and silences it farther away.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Sound3DActivator : MonoBehaviour
{
	public AudioClip sound;

	/// <summary>
	/// Distance from the camera within which the sound plays.
	/// </summary>
	public float range = 30f;

	private void Update()
	{
		bool inRange = (Camera.main.transform.position - transform.position).sqrMagnitude <= range * range;
		if(inRange && !audio.isPlaying) {
			audio.PlayOneShot(sound);
		}
		else if(!inRange && audio.isPlaying) {
			audio.Stop();
		}
	}
}
