using UnityEngine;

/// <summary>
/// Plays the UI sounds: the clip "audio/gui/<sound>" from Resources, on one AudioSource kept across
/// scene loads, and only while the sound option is on.
/// </summary>
public static class UISoundController
{
	/// <summary>
	/// The names are the clip names; UISoundChoice stores one in the inspector, ButtonDefault first.
	/// </summary>
	public enum Sound
	{
		ButtonDefault = 0,
		ButtonPurchaseComplete,
		LevelCompleteBronze,
		LevelCompleteSilver,
		LevelCompleteGold,
		LevelEndMedal,
		LevelEndFrisbee,
		LevelEndTrophy,
		LevelEndGiftShow,
		LevelEndGiftOpen,
		LevelEndCoinCountUp,
		LevelEndStarCountUp,
		LevelEndMissionTick,
		LevelEndMissionMove
	}

	const string RESOURCE_PATH = "audio/gui/";

	private static AudioSource _audioSource;

	public static void Play(Sound sound)
	{
		if (!GameController.optionSound)
		{
			return;
		}

		if (_audioSource == null)
		{
			GameObject audioObject = new GameObject("UISoundController");
			Object.DontDestroyOnLoad(audioObject);
			_audioSource = audioObject.AddComponent<AudioSource>();
		}

		AudioClip clip = (AudioClip)Resources.Load(RESOURCE_PATH + sound, typeof(AudioClip));
		_audioSource.PlayOneShot(clip);
	}
}
