using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a level scene behind the load screen: shows the screen, starts the music, loads the scene
/// over a few frames, makes sure the scene has its SceneController, then hides the screen and tells
/// GameController.
/// </summary>
public static class LoadScreenController
{
	private const int LOAD_FRAMES = 5;

	public static void Load(string sceneName, bool showAppRating, string mainLabelText, MusicController.MusicID music)
	{
		Debug.Log("LoadScreenController: Loading " + sceneName);
		// The coroutine runs on the persistent UIController, which the scene load keeps.
		UIController.instance.StartCoroutine(LoadCoroutine(sceneName, showAppRating, mainLabelText, music));
	}

	private static IEnumerator LoadCoroutine(string sceneName, bool showAppRating, string mainLabelText, MusicController.MusicID music)
	{
		// The load screen is the only screen while loading, as when a level is started by fading.
		UIController.instance.PopAll();
		LoadScreen loadScreen = (LoadScreen)UIController.instance.PushScreen(UIController.SCREEN_LOADSCREEN);
		loadScreen.SetMainLabel(mainLabelText);
		loadScreen.SetProgress(0f);
		MusicController.instance.SetMusic(music);
		if (showAppRating)
		{
			Debug.Log("LoadScreenController: No app rating prompt in this game");
		}

		yield return null;
		Application.LoadLevel(sceneName);

		// Scenes are not written, so the loaded scene holds no SceneController: one is made here.
		if (!SceneController.isInstanced)
		{
			new GameObject("SceneController").AddComponent<SceneController>();
		}

		// Its Start, which registers it with GameController, runs before the first frame ends.
		for (int frame = 1; frame <= LOAD_FRAMES; frame++)
		{
			yield return null;
			loadScreen.SetProgress((float)frame / LOAD_FRAMES);
		}

		UIController.instance.PopAll();
		GameController.instance.LoadScreenDone();
	}
}
