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

		// What the scene held beyond the inspector references: the title ribbon that these screens
		// look up among their children, and the disc popup's own price label.
		AddRibbon(uiObject.transform.Find(UIController.SCREEN_SETTINGS));
		AddRibbon(uiObject.transform.Find(UIController.SCREEN_PAUSE));
		AddRibbon(uiObject.transform.Find(UIController.SCREEN_BUYFRISBEEPOPUP));
		UICoinLabel popupPrice = uiObject.transform.Find(UIController.SCREEN_BUYFRISBEEPOPUP).gameObject.AddComponent<UICoinLabel>();
		// The gift prompt's label sits on its button, which the prompt hides.
		Transform giftPrompt = uiObject.transform.Find(UIController.SCREEN_GIFTLEVELUNLOCK);
		GameObject giftButton = new GameObject("button");
		Nest(giftPrompt, giftButton);
		Nest(giftButton, giftPrompt.Find("buttonlabel"));
		// The backpack screens' footer with its four tabs.
		uiObject.transform.Find(UIController.SCREEN_UPGRADES).gameObject.AddComponent<UIFooter>().myMenu = UIFooter.MyMenu.Boosts;
		uiObject.transform.Find(UIController.SCREEN_FRISBEECOLLECTIONS).gameObject.AddComponent<UIFooter>().myMenu = UIFooter.MyMenu.Frisbees;
		uiObject.transform.Find(UIController.SCREEN_STATISTICS).gameObject.AddComponent<UIFooter>().myMenu = UIFooter.MyMenu.Statistics;
		uiObject.transform.Find(UIController.SCREEN_TROPHIES).gameObject.AddComponent<UIFooter>().myMenu = UIFooter.MyMenu.Trophies;
		// The rows of the screens laid out for a number of them, and a slot for each level.
		WorldSelectionScreen worldSelection = Screen<WorldSelectionScreen>(uiObject, UIController.SCREEN_WORLDSELECTION);
		worldSelection.grids = Resize(worldSelection.grids, 1);
		BackpackUpgrades upgrades = Screen<BackpackUpgrades>(uiObject, UIController.SCREEN_UPGRADES);
		upgrades.grids = Resize(upgrades.grids, 1);
		BuyFrisbeeScreen buyFrisbees = Screen<BuyFrisbeeScreen>(uiObject, UIController.SCREEN_BUYFRISBEES);
		buyFrisbees.grids = Resize(buyFrisbees.grids, 2);
		TrophyBrowserScreen trophyBrowser = Screen<TrophyBrowserScreen>(uiObject, UIController.SCREEN_BROWSERTROPHIES);
		trophyBrowser.grids = Resize(trophyBrowser.grids, 2);
		UILevelSelectorHelper levelHelper = Screen<LevelSelectionScreen>(uiObject, UIController.SCREEN_LEVELSELECTION).levelHelper;
		levelHelper.slots = Resize(levelHelper.slots, GameData.GetLevelCount(0));

		// What the scene and the prefabs nest: the parts that the game hides and shows with their
		// container sit inside it (the inspector filling puts each under the component's object).
		Nest(popupPrice.transform.Find("buyButton"), popupPrice.label, popupPrice.coinIcon);
		UIWorldHelper worldTile = worldSelection.prefabItem.GetComponent<UIWorldHelper>();
		Nest(worldTile.buyWorld, worldTile.uiCoinLabel);
		// The disc tile's lock overlay holds its background and price; the tick is beside it.
		UIBuyFrisbeeOverlayHelper discCell = buyFrisbees.prefabItemOverlay.GetComponent<UIBuyFrisbeeOverlayHelper>();
		GameObject discLock = new GameObject("lock");
		Nest(discCell, discLock);
		Nest(discLock, discCell.backgroundSprite, discCell.uiCoinLabel);
		LevelEndScreen levelEnd = Screen<LevelEndScreen>(uiObject, UIController.SCREEN_LEVELEND);
		Nest(levelEnd.popupParent, levelEnd.popupMessage, levelEnd.popupButtonOk, levelEnd.popupButtonCancel);
		Nest(levelEnd.popupButtonOk, levelEnd.popupButtonOkLabel);
		Nest(levelEnd.popupButtonCancel, levelEnd.popupButtonCancelLabel);
		LevelEndOverlay overlay = levelEnd.overlayPrefab.GetComponent<LevelEndOverlay>();
		Nest(overlay.countUpParent, overlay.countUpStarsLabel, overlay.countUpStarCoinsLabel);
		Nest(overlay.buttonsParent, overlay.buttonNextOrSkip, overlay.buttonRestart, overlay.buttonMainMenu, overlay.buttonStash);
		Nest(overlay.buttonNextOrSkip, overlay.buttonNextOrSkipLabel, overlay.buttonNextOrSkipIcon, overlay.buttonNextOrSkipBg, overlay.buttonNextOrSkipBgPrimary);
		Nest(overlay.buttonRestart, overlay.buttonRestartBg, overlay.buttonRestartBgPrimary);
		Nest(overlay.buttonStash, overlay.stashLabel);
		Nest(overlay.missionsParent, overlay.missionItems);

		gameObject.AddComponent<MusicController>();

		Debug.Log("HouseKeeper: Starting up");
		GameController.StartUp();
	}

	private static T Screen<T>(GameObject uiObject, string name) where T : Component
	{
		return uiObject.transform.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Gives a list of placeholders the count the scene held: copies of the first are added under
	/// the same parent, or the ones past the count are destroyed.
	/// </summary>
	private static T[] Resize<T>(T[] components, int count) where T : Component
	{
		T[] result = new T[count];
		for (int i = 0; i < Math.Max(count, components.Length); i++)
		{
			if (i >= components.Length)
			{
				result[i] = (T) Instantiate(components[0]);
				result[i].transform.parent = components[0].transform.parent;
				// Named as the scene's own are, after the field and the index (slots0, slots1...).
				result[i].name = components[0].name.TrimEnd('0') + i;
			}
			else if (i < count)
			{
				result[i] = components[i];
			}
			else
			{
				Destroy(components[i].gameObject);
			}
		}
		return result;
	}

	/// <summary>
	/// Puts each part (a GameObject or a component's object) under the container.
	/// </summary>
	private static void Nest(UnityEngine.Object container, params UnityEngine.Object[] parts)
	{
		foreach (UnityEngine.Object part in parts)
		{
			Of(part).parent = Of(container);
		}
	}

	private static Transform Of(UnityEngine.Object part)
	{
		GameObject partObject = part as GameObject;
		return partObject != null ? partObject.transform : ((Component) part).transform;
	}

	private static void AddRibbon(Transform screen)
	{
		GameObject ribbon = new GameObject("ribbon");
		ribbon.transform.parent = screen;
		ribbon.AddComponent<UISlicedSprite>();
		ribbon.AddComponent<UIRibbon>();
	}

	void Update()
	{
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			_lastLandscapeDeviceOrientation = Input.deviceOrientation;
		}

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
