using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start of the game, on the first scene's one object: creates the persistent UIController
/// with one inactive child per screen (named after the screen name PushScreen uses), the music
/// player, then starts the game. Afterwards it hands the hardware back key to the top screen and
/// pauses a running level when the app is paused.
/// </summary>
public class HouseKeeper : MonoBehaviour
{
	#region SCREENS
	/// <summary>
	/// Each child of the UIController: its name and the component it holds.
	/// </summary>
	private static readonly Dictionary<string, Func<GameObject, Component>> SCREENS = new Dictionary<string, Func<GameObject, Component>>
	{
		{ UIController.SCREEN_FRONT, go => go.AddComponent<FrontScreen>() },
		{ UIController.SCREEN_WORLDSELECTION, go => go.AddComponent<WorldSelectionScreen>() },
		{ UIController.SCREEN_LEVELSELECTION, go => go.AddComponent<LevelSelectionScreen>() },
		{ UIController.SCREEN_GIFTLEVELUNLOCK, go => go.AddComponent<GiftLevelUnlockScreen>() },
		{ UIController.SCREEN_MISSIONS, go => go.AddComponent<Missions>() },
		{ UIController.SCREEN_COINSHOP, go => go.AddComponent<CoinShopScreen>() },
		{ UIController.SCREEN_SETTINGS, go => go.AddComponent<Settings>() },
		{ UIController.SCREEN_UPGRADES, go => go.AddComponent<BackpackUpgrades>() },
		{ UIController.SCREEN_FRISBEECOLLECTIONS, go => go.AddComponent<BackPackFrisbees>() },
		{ UIController.SCREEN_STATISTICS, go => go.AddComponent<BackPackStatistics>() },
		{ UIController.SCREEN_TROPHIES, go => go.AddComponent<BackPackTrophies>() },
		{ UIController.SCREEN_INGAME, go => go.AddComponent<IngameGUIScreen>() },
		{ UIController.SCREEN_PAUSE, go => go.AddComponent<PauseMenuScreen>() },
		{ UIController.SCREEN_TUTORIAL, go => go.AddComponent<TutorialScreen>() },
		{ UIController.SCREEN_WORLDINTRO, go => go.AddComponent<WorldIntroScreen>() },
		{ UIController.SCREEN_LEVELEND, go => go.AddComponent<LevelEndScreen>() },
		{ UIController.SCREEN_LEVELUNLOCK, go => go.AddComponent<LevelUnlockScreen>() },
		{ UIController.SCREEN_BUYFRISBEES, go => go.AddComponent<BuyFrisbeeScreen>() },
		{ UIController.SCREEN_BUYFRISBEEPOPUP, go => go.AddComponent<BuyFrisbeePopup>() },
		{ UIController.SCREEN_BROWSERTROPHIES, go => go.AddComponent<TrophyBrowserScreen>() },
		{ UIController.SCREEN_UNLOCKWORLD, go => go.AddComponent<UnlockWorldScreen>() },
		{ UIController.SCREEN_LOADSCREEN, go => go.AddComponent<LoadScreen>() },
		{ UIController.INAPP_IN_PROGRESS, go => go.AddComponent<UIInappInProgress>() },
	};
	#endregion // SCREENS

	#region MEMBERS
	// The engine gives no device orientation here, so the last landscape orientation stays the
	// starting one.
	private static DeviceOrientation _lastLandscapeDeviceOrientation = DeviceOrientation.LandscapeLeft;

	/// <summary>
	/// Tilt steering is inverted in LandscapeRight.
	/// </summary>
	public static DeviceOrientation lastLandscapeDeviceOrientation
	{
		get { return _lastLandscapeDeviceOrientation; }
	}
	#endregion // MEMBERS

	#region UnityInterface
	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		GameObject uiObject = new GameObject("UIController");
		uiObject.AddComponent<UIController>();
		foreach (KeyValuePair<string, Func<GameObject, Component>> screen in SCREENS)
		{
			GameObject screenObject = new GameObject(screen.Key);
			screenObject.transform.parent = uiObject.transform;
			screen.Value(screenObject);
			// Screens are shown when pushed.
			screenObject.SetActiveRecursively(false);
		}

		gameObject.AddComponent<MusicController>();

		Debug.Log("HouseKeeper: Starting up");
		GameController.StartUp();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			UIController.instance.HandleHardwareBackButtonPressed();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			GameController.instance.PauseIfPlaying();
		}
	}
	#endregion // UnityInterface
}
