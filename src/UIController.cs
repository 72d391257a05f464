using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the UI cameras, the overlay anchor, the screen fader and a stack of screens. Each screen
/// lives on a child of this object named after the screen name that PushScreen is given; the
/// SCREEN_ constants are those names.
/// </summary>
public class UIController : MonoBehaviour
{
	#region SCREEN NAMES
	public const string SCREEN_FRONT = "front";
	public const string SCREEN_WORLDSELECTION = "worldselection";
	public const string SCREEN_LEVELSELECTION = "levelselection";
	public const string SCREEN_GIFTLEVELUNLOCK = "giftlevelunlock";
	public const string SCREEN_MISSIONS = "missions";
	public const string SCREEN_COINSHOP = "coin_shop";
	public const string SCREEN_SETTINGS = "settings";
	public const string SCREEN_UPGRADES = "upgrades";
	public const string SCREEN_FRISBEECOLLECTIONS = "frisbeecollections";
	public const string SCREEN_STATISTICS = "statistics";
	public const string SCREEN_TROPHIES = "trophies";
	public const string SCREEN_INGAME = "ingame";
	public const string SCREEN_PAUSE = "pause";
	public const string SCREEN_TUTORIAL = "tutorial";
	public const string SCREEN_WORLDINTRO = "worldintro";
	public const string SCREEN_LEVELEND = "levelend";
	public const string SCREEN_LEVELUNLOCK = "levelunlock";
	public const string SCREEN_BUYFRISBEES = "buyfrisbees";
	public const string SCREEN_BUYFRISBEEPOPUP = "buyfrisbeepopup";
	public const string SCREEN_BROWSERTROPHIES = "browsertrophies";
	public const string SCREEN_UNLOCKWORLD = "unlockworld";
	public const string SCREEN_LOADSCREEN = "loadscreen";

	/// <summary>
	/// Not a screen: the child holding UIInappInProgress, shown while the store is asked.
	/// </summary>
	public const string INAPP_IN_PROGRESS = "inappinprogress";
	#endregion // SCREEN NAMES

	#region INSPECTOR FIELDS
	public Camera cameraUIMain;
	public Camera cameraUI3D;
	public Camera cameraUIOverlay;
	public Transform overlayAnchor;
	public ScreenFader screenFader;
	#endregion // INSPECTOR FIELDS

	#region MEMBERS
	private List<UIScreen> _screenStack = new List<UIScreen>();
	private List<UIScreen> _initializedScreens = new List<UIScreen>();
	private bool _backgroundFrozen;

	private static UIController _instance;

	public static UIController instance
	{
		get { return _instance; }
	}
	#endregion // MEMBERS

	#region IMPLEMENTATION_DETAILS
	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
	#endregion // IMPLEMENTATION_DETAILS

	#region SCREEN STACK
	public UIScreen PushScreen(string screenName)
	{
		Debug.Log("PushScreen " + screenName);

		Transform screenTransform = transform.Find(screenName);
		if (screenTransform == null)
		{
			Debug.LogError("UIController: No screen named " + screenName, this);
			return null;
		}
		UIScreen screen = screenTransform.GetComponent<UIScreen>();

		if (!_initializedScreens.Contains(screen))
		{
			// Init runs on the active screen, as every screen is active in the scene at start.
			_initializedScreens.Add(screen);
			NGUITools.SetActive(screen.gameObject, true);
			screen.Init();
		}

		// A screen that is already on the stack is gone back to: the screens above it come off,
		// as when the game resumes from pause.
		int index = _screenStack.IndexOf(screen);
		if (index >= 0)
		{
			for (int i = _screenStack.Count - 1; i >= index; i--)
			{
				_screenStack[i].Hide();
			}
			_screenStack.RemoveRange(index, _screenStack.Count - index);
		}

		UIScreen top = GetTopScreen();
		if (top != null)
		{
			top.Hide();
		}

		_screenStack.Add(screen);
		SetBackgroundFreeze(screen.shouldFreezeBackground);
		screen.Show();
		return screen;
	}

	public void PopScreen()
	{
		UIScreen top = GetTopScreen();
		if (top == null)
		{
			Debug.LogWarning("UIController: PopScreen with no screen on the stack", this);
			return;
		}

		Debug.Log("PopScreen " + top.name);
		_screenStack.RemoveAt(_screenStack.Count - 1);
		top.Hide();

		UIScreen below = GetTopScreen();
		if (below != null)
		{
			SetBackgroundFreeze(below.shouldFreezeBackground);
			below.Show();
		}
		else
		{
			SetBackgroundFreeze(false);
		}
	}

	public void PopAll()
	{
		for (int i = _screenStack.Count - 1; i >= 0; i--)
		{
			_screenStack[i].Hide();
		}
		_screenStack.Clear();
		SetBackgroundFreeze(false);
	}

	public UIScreen GetTopScreen()
	{
		if (_screenStack.Count == 0)
		{
			return null;
		}
		return _screenStack[_screenStack.Count - 1];
	}

	public string GetTopScreenName()
	{
		UIScreen top = GetTopScreen();
		return (top != null) ? top.name : null;
	}

	/// <summary>
	/// Freezes (or lets run) what is drawn behind the screens. Nothing is drawn behind them here, so
	/// only the state is kept and its changes are logged.
	/// </summary>
	public void SetBackgroundFreeze(bool freeze)
	{
		if (_backgroundFrozen != freeze)
		{
			_backgroundFrozen = freeze;
			Debug.Log("UIController: Background " + (freeze ? "frozen" : "running"));
		}
	}

	/// <summary>
	/// The hardware back key goes to the screen on top.
	/// </summary>
	public void HandleHardwareBackButtonPressed()
	{
		UIScreen top = GetTopScreen();
		if (top != null)
		{
			top.HandleHardwareBackButtonPressed();
		}
	}
	#endregion // SCREEN STACK

	#region TYPED PUSHES
	public void PushLevelEndScreen(string header, LevelStatus levelResult, List<TrophyID> trophies, List<FrisbeeID> frisbees, List<LootTableID> giftLootTables, int stars, int coinsEarned, int unlockedBonusLevelWorldIndex, int unlockedBonusLevelLevelIndex)
	{
		LevelEndScreen screen = (LevelEndScreen)PushScreen(SCREEN_LEVELEND);
		screen.RunLevelEndSequence(header, levelResult, trophies, frisbees, giftLootTables, stars, coinsEarned, unlockedBonusLevelWorldIndex, unlockedBonusLevelLevelIndex);
	}

	public void PushBuyLevelScreen(int world, int level, LevelUnlockScreen.SkipAction skipAction)
	{
		LevelUnlockScreen screen = (LevelUnlockScreen)PushScreen(SCREEN_LEVELUNLOCK);
		screen.SetupScreen(world, level, skipAction);
	}

	public void PushBuyFrisbees(int collection)
	{
		BuyFrisbeeScreen screen = (BuyFrisbeeScreen)PushScreen(SCREEN_BUYFRISBEES);
		screen.Setup(collection);
	}

	public void PushBuyFrisbeePopup(FrisbeeID frisbeeId)
	{
		BuyFrisbeePopup screen = (BuyFrisbeePopup)PushScreen(SCREEN_BUYFRISBEEPOPUP);
		screen.Setup(frisbeeId);
	}

	public void PushBrowserTrophies(int collection)
	{
		TrophyBrowserScreen screen = (TrophyBrowserScreen)PushScreen(SCREEN_BROWSERTROPHIES);
		screen.Setup(collection);
	}

	public void PushUnlockWorldScreen(int worldIndex)
	{
		UnlockWorldScreen screen = (UnlockWorldScreen)PushScreen(SCREEN_UNLOCKWORLD);
		screen.Setup(worldIndex);
	}
	#endregion // TYPED PUSHES

	#region IN-APP IN PROGRESS
	public void ShowInAppInProgress()
	{
		Transform inAppInProgress = transform.Find(INAPP_IN_PROGRESS);
		inAppInProgress.GetComponent<UIInappInProgress>().Reset();
		NGUITools.SetActive(inAppInProgress.gameObject, true);
	}

	public void HideInAppInProgress()
	{
		NGUITools.SetActive(transform.Find(INAPP_IN_PROGRESS).gameObject, false);
	}
	#endregion // IN-APP IN PROGRESS
}
