/*
 * Runs the game's flow between main menu, loading, world intro, play, pause and level end as a
 * lazily created singleton with a private state machine whose setter also sets time scale and
 * screen sleep. Starting a level either goes through a load screen, which later calls
 * LoadScreenDone, or fades inside the already loaded scene with a coroutine on the current
 * SceneController; both paths reach PlayWorldIntroOrRestartLevel and then RestartLevel. During
 * Playing, pickup callbacks add up stars, coins, gifts and trophies, and LevelComplete or
 * FrisbeeDidCrash leads into EnterLevelEndState, which awards coins, saves and pushes the results
 * screen. The class also keeps per-id game event handlers, static sound, music and control options
 * stored in PlayerPrefs, and AdColony callbacks that mute sound during ads and grant reward coins.
 */
using System.Collections.Generic;
using RWF;
using UnityEngine;

/// <summary>
/// Implements IGameEventSource so other systems can subscribe to GameEventId notifications raised
/// here by level results and goal ring crashes.
/// </summary>
public class GameController : IGameEventSource
{
	/// <summary>
	/// Stored by enum name through optionControlScheme, so renaming a member makes an older saved
	/// value fail to parse, and the scheme falls back to Tap.
	/// </summary>
	public enum ControlScheme
	{
		Tap,
		Tilt,
		Mouse,
	}

	/// <summary>
	/// Changed only through the state property so that time scale and sleep timeout follow it; most
	/// public entry points check it and log instead of acting when called out of order.
	/// </summary>
	private enum GameState
	{
		Initialized,   // The game controller has been constructed. No scene controller is loaded.
		MainMenu,      // The main menu is shown. A scene controller is loaded.
		FadingToGame,  // The game is fading into a game. A scene controller is loaded.
		WaitingForLoadScreenDone, // Waiting for load screen (with "Level X" message) to disappear
		WorldIntro,    // The starting intro (racing through checkpoints) is playing.
		Playing,       // A game is running.
		Paused,        // A runnning game is paused.
		LevelEnd,      // A level is complete or crashed. We are waiting to show a dialog.
		FadingToMainMenu, // The game is fading to the main menu.
	}

	/// <summary>
	/// Selects which screens ShowMainMenu stacks above "front"; LevelSelect pushes world selection
	/// first so backing out returns through it.
	/// </summary>
	public enum GotoMainMenuScreen
	{
		Front,
		WorldSelect,
		LevelSelect,
		FrisbeeCollections,
		Upgrades,
	}

	/// <summary>
	/// Sound and music are stored as ints, where any nonzero value reads back as enabled.
	/// </summary>
	private const string OPTION_SOUND_KEY = "OPTION_SOUND";
	private const int OPTION_SOUND_DEFAULT = 1; // enabled

	private const string OPTION_MUSIC_KEY = "OPTION_MUSIC";
	private const int OPTION_MUSIC_DEFAULT = 1; // enabled

	private const string OPTION_CONTROLSCHEME_KEY = "OPTION_CONTROLSCHEME";
	private const ControlScheme OPTION_CONTROLSCHEME_DEFAULT = ControlScheme.Tap;

	// The instance
	private static GameController _instance;

	// The state
	private GameState _state = GameState.Initialized;
	/// <summary>
	/// Every transition is logged. Paused sets Time.timeScale to 0, freezing scaled time, and any
	/// other state sets it back to 1, so leaving Paused by any assignment resumes time. Only
	/// Playing keeps the device screen from sleeping.
	/// </summary>
	private GameState state
	{
		get { return _state; }
		set
		{
			Debug.Log("GameCont: " + _state + " -> " + value);
			_state = value;
			
			if (_state == GameState.Paused)
			{
				Time.timeScale = 0.0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}

			if (_state == GameState.Playing)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			else
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		}
	}
	
	// Current scene controller
	private SceneController currentSceneController;

	/// <summary>
	/// Raised by the stars setter only when the count actually changes, so the reset to 0 in
	/// RestartLevel raises nothing if the count was already 0.
	/// </summary>
	public event System.Action<int> onPickedUpStarCountChanged;

	private int _stars;
	private int stars
	{
		get { return _stars; }
		set
		{
			if (value != _stars)
			{
				_stars = value;
				if (onPickedUpStarCountChanged != null)
				{
					onPickedUpStarCountChanged(_stars);
				}
			}
		}
	}
	/// <summary>
	/// Per-run counters cleared in RestartLevel; starCoins feeds the level end coin award and gifts
	/// sets how many loot tables are collected.
	/// </summary>
	private int starCoins;
	private int gifts;
	/// <summary>
	/// Stay -1 unless BonusLevelUnlockedHandler records an unlock during the current run; both are
	/// passed to the level end screen.
	/// </summary>
	private int unlockedBonusLevelWorldIndex;
	private int unlockedBonusLevelLevelIndex;
	private List<TrophyID> trophiesFound = new List<TrophyID>();
	private List<LootTableID> giftLootTablesForLevelEnd = new List<LootTableID>();
	private List<FrisbeeID> frisbeesUnlocked = new List<FrisbeeID>();
	/// <summary>
	/// Set at each level end and cleared by the next RestartLevel, so the first start after launch
	/// passes false and a replay after a crash or completion passes true.
	/// </summary>
	private bool randomizeStarsForNextRestart;

	/// <summary>
	/// Tracks, for one world and level, whether it has been completed with Tap only and with Tilt
	/// only, across several runs; RestartLevel resets the completion flags when a different level
	/// starts.
	/// </summary>
	private int tapTiltEventWorld;
	private int tapTiltEventLevel;
	/// <summary>
	/// Cleared on each restart and set by optionControlScheme when the scheme changes mid-flight,
	/// which keeps that run from counting toward either flag.
	/// </summary>
	private bool tapTiltEventHasChangedControlsThisFlick;
	private bool tapTiltEventHasCompletedWithTapOnly;
	private bool tapTiltEventHasCompletedWithTiltOnly;
	
	/// <summary>
	/// Reached only through instance. It hooks the ad callbacks, activates missions with this
	/// object as their event source, and subscribes to mission complete, rank change and bonus
	/// level unlock notifications from PlayerData.
	/// </summary>
	private GameController()
	{
		AdColononyInit();

		PlayerData.instance.ActivateMissions(this);
		PlayerData.instance.missions.missionCompleteHandler += MissionCompleteHandler;
		PlayerData.instance.rankChangedHandler += RankChangedHandler;
		PlayerData.instance.levelStatus.bonusLevelUnlockedHandler += BonusLevelUnlockedHandler;
	}

	#region PublicPropertiesMethods
	
	public bool isPlaying
	{
		get { return state == GameState.Playing; }
	}

	public bool isPaused
	{
		get { return state == GameState.Paused; }
	}

	public int starsPickedUp
	{
		get { return stars; }
	}
	#endregion
	
	#region Scene events
	/// <summary>
	/// Ignored while a start is already in progress. It picks between fading inside the already
	/// loaded scene and loading through a load screen, depending on whether the active scene
	/// matches the current world and level's scene.
	/// </summary>
	public void StartGame()
	{
		if (state != GameState.FadingToGame && state != GameState.WaitingForLoadScreenDone)
		{
			string levelSceneName = GameData.GetLevelSceneName(PlayerData.instance.currentWorldIndex,
			                                                   PlayerData.instance.currentLevelIndex);
			
			if (Application.loadedLevelName == levelSceneName)
			{
				// Convenience: If the level is already loaded, we can
				//              simply fade to black and start the level.
				if (currentSceneController != null)
				{
					state = GameState.FadingToGame;
					// The coroutine runs on the scene controller because this class is not a
					// MonoBehaviour; if that controller's object is destroyed, the coroutine stops
					// with it.
					currentSceneController.StartCoroutine(FadeMenuAndRestartLevelCoroutine());
					MusicController.instance.SetMusic(GameData.GetMusicForScene(Application.loadedLevelName));
				}
				else
				{
					Debug.LogError("GameCont: Scene already loaded, but no SceneController set");
				}
			}
			else
			{
				// We have to show a loadscreen
				state = GameState.WaitingForLoadScreenDone;
				// The WaitingForLoadScreenDone state set just above makes LoadScreenDone continue
				// into the intro or the level once loading ends.
				string worldName = Strings.Get(GameData.GetWorldName(PlayerData.instance.currentWorldIndex));
				LoadScreenController.Load(levelSceneName, false, worldName, GameData.GetMusicForScene(levelSceneName));
			}
		}
		else
		{
			Debug.LogWarning("GameCont: StartGame called in unexpected state: " + state);
		}
	}
	
	/// <summary>
	/// Polls once per frame until the fade to black ends, clears the UI stack while the screen is
	/// black so the change is hidden, then starts fading in and starts the intro or level during
	/// the fade.
	/// </summary>
	private System.Collections.IEnumerator FadeMenuAndRestartLevelCoroutine()
	{
		// Fade to black
		UIController.instance.screenFader.FadeToColor(Globals.DEFAULT_FADE_COLOR, Globals.DEFAULT_FADE_DURATION, true);
		
		// Wait for fading to complete
		while(UIController.instance.screenFader.isFading)
		{
			yield return null;
		}

		// Make sure there is no UI left, set correct stuff etc.
		UIController.instance.PopAll();

		// Fade from black
		UIController.instance.screenFader.FadeToClear(Globals.DEFAULT_FADE_DURATION, true);

		// Play world intro or restart game
		PlayWorldIntroOrRestartLevel();
	}
	
	/// <summary>
	/// Same fade sequence as the restart coroutine, but it ends by showing the main menu at the
	/// requested target screen.
	/// </summary>
	private System.Collections.IEnumerator FadeGameAndShowMenuCoroutine(GotoMainMenuScreen targetScreen)
	{
		// Fade to black
		UIController.instance.screenFader.FadeToColor(Globals.DEFAULT_FADE_COLOR, Globals.DEFAULT_FADE_DURATION, true);
		
		// Wait for fading to complete
		while(UIController.instance.screenFader.isFading)
		{
			yield return null;
		}
		
		// Make sure there is no UI left, set correct stuff etc.
		UIController.instance.PopAll();
		
		// Fade from black
		UIController.instance.screenFader.FadeToClear(Globals.DEFAULT_FADE_DURATION, true);
		
		// Show main menu
		ShowMainMenu(targetScreen);
	}
	
	/// <summary>
	/// Scene controllers register themselves here; RestartLevel, the fade paths and most level
	/// callbacks depend on this reference being set.
	/// </summary>
	public void SceneControllerStarted(SceneController sceneCont)
	{
		currentSceneController = sceneCont;
	}

	/// <summary>
	/// The state tells which load finished: WaitingForLoadScreenDone comes from StartGame, and
	/// MainMenu comes from GotoMainMenu's load path, which always lands on the Front screen here.
	/// </summary>
	public void LoadScreenDone()
	{
		if (state == GameState.WaitingForLoadScreenDone)
		{
			PlayWorldIntroOrRestartLevel();
		}
		else if (state == GameState.MainMenu)
		{
			ShowMainMenu(GotoMainMenuScreen.Front);
		}
		else
		{
			Debug.LogError("GameCont: LoadScreenDone() Unexpected state: " + state);
		}
	}

	/// <summary>
	/// Needs a registered scene controller. The intro plays only on a world's first level (index
	/// 0), when GameData does not disable it and the camera has one; for example, world 2 level 0
	/// with an intro enters WorldIntro, and WorldIntroDone later calls RestartLevel.
	/// </summary>
	private void PlayWorldIntroOrRestartLevel()
	{
		FrisbeeCam frisbeeCam = currentSceneController.GetFrisbeeCam();
		
		if (PlayerData.instance.currentLevelIndex == 0 &&
		    GameData.GetWorldIntroDisabled(PlayerData.instance.currentWorldIndex) == false &&
		    frisbeeCam.HasWorldIntro())
		{
			// We will go on to RestartLevel later
			state = GameState.WorldIntro;
			frisbeeCam.StartWorldIntro();
		}
		else
		{
			// No world intro
			RestartLevel(showLevelName: true, allowTutorial: true);
		}
	}

	/// <summary>
	/// Clears the reference only when the destroyed controller is the current one, so a late
	/// destroy of an old controller does not drop a newly registered one.
	/// </summary>
	public void SceneControllerWasDestroyed(SceneController sceneCont)
	{
		if (sceneCont == currentSceneController)
		{
			currentSceneController = null;
		}
	}
	
	/// <summary>
	/// Does nothing when no scene controller is registered. Otherwise it resets the run counters,
	/// refills missions, makes sure the ingame screen is on top, enters Playing and starts the
	/// level.
	/// </summary>
	public void RestartLevel(bool showLevelName, bool allowTutorial)
	{
		Debug.Log("GameCont: RestartLevel() current is " + PlayerData.instance.currentWorldIndex + "-" + PlayerData.instance.currentLevelIndex);
		if (currentSceneController != null)
		{
			// Reset random game values
			stars = 0;
			starCoins = 0;
			gifts = 0;
			unlockedBonusLevelWorldIndex = -1;
			unlockedBonusLevelLevelIndex = -1;
			trophiesFound.Clear();
			frisbeesUnlocked.Clear();
			tapTiltEventHasChangedControlsThisFlick = false;
			// For example, finishing 0-3 with Tap and then replaying 0-3 with Tilt keeps the Tap
			// flag, but playing 0-4 in between clears both flags.
			if (tapTiltEventWorld != PlayerData.instance.currentWorldIndex ||
			    tapTiltEventLevel != PlayerData.instance.currentLevelIndex)
			{
				tapTiltEventHasCompletedWithTapOnly = false;
				tapTiltEventHasCompletedWithTiltOnly = false;
				tapTiltEventWorld = PlayerData.instance.currentWorldIndex;
				tapTiltEventLevel = PlayerData.instance.currentLevelIndex;
			}


			// Missions
			MissionControl missionControl = PlayerData.instance.missions;
			// Fills each mission slot that is empty or already complete before activating missions
			// and starting them for this world and level.
			for (int i = 0; i < MissionControl.SLOT_COUNT; i++)
			{
				//Make sure to spawn missions if save data is empty or completed
				if (missionControl[i] == null || missionControl[i].complete)
                {
                    missionControl.NewMission(i);
                }
			}
			PlayerData.instance.ActivateMissions(this);
			PlayerData.instance.missions.StartGame(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex);

			// Prevents stacking a second ingame screen when restarting from within the game.
			if (UIController.instance.GetTopScreenName() != "ingame")
			{
				// Show ingame screen
				UIController.instance.PushScreen("ingame");
			}
			
			if (showLevelName)
			{
				// Show level name center
				IngameGUIScreen ingameScreen = UIController.instance.GetTopScreen() as IngameGUIScreen;
				// Depends on the top screen being the IngameGUIScreen ensured just above; the
				// shown number is one-based, so index 2 displays 3.
				string centerText = string.Format(Strings.Get(StringID.INGAME_LEVELNAME), PlayerData.instance.currentLevelIndex + 1);
				ingameScreen.ShowCenterLabel(centerText, true, true);
			}
			
			// Setup new level
			state = GameState.Playing;
			// The randomize flag is passed and then cleared, so only the first restart after a
			// level end receives true.
			currentSceneController.StartLevel(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex,
			                                  PlayerData.instance.currentFrisbeeId, randomizeStarsForNextRestart);
			randomizeStarsForNextRestart = false;
			
			// World 1, Level 1 is the tutorial level
			if (allowTutorial && 
			    PlayerData.instance.currentWorldIndex == 0 && PlayerData.instance.currentLevelIndex == 0)
			{
				// Only world 0 level 0 shows the tutorial; flicking stays disabled until
				// TutorialDidClose turns it back on.
				UIController.instance.PushScreen("tutorial");
				//wait with flicking until tutorial closes
				currentSceneController.GetFrisbee().disableFlicking = true;
			}
		}
	}
	
	/// <summary>
	/// Indices are zero-based: with 5 levels, index 3 returns true and index 4 returns false.
	/// </summary>
	public bool HasNextLevelInWorld()
	{
		int levelCount = GameData.GetLevelCount(PlayerData.instance.currentWorldIndex);
		return (PlayerData.instance.currentLevelIndex < levelCount - 1);
	}
	
	/// <summary>
	/// Logs an error and returns false on the last level, so callers should check
	/// HasNextLevelInWorld first.
	/// </summary>
	public bool HasUnlockedNextLevelInWorld()
	{
		int levelCount = GameData.GetLevelCount(PlayerData.instance.currentWorldIndex);
		if (PlayerData.instance.currentLevelIndex < levelCount - 1)
		{
			return PlayerData.instance.levelStatus[PlayerData.instance.currentWorldIndex,
			                                       PlayerData.instance.currentLevelIndex + 1]
					!= LevelStatus.Locked;
		}
		else
		{
			Debug.LogError("Called HasUnlockedNextLevelInWorld when no more levels in world");
			return false;
		}
	}
	
	/// <summary>
	/// Advances the current level index and calls StartGame only if the next level exists and is
	/// not Locked; on the last level it does nothing and logs nothing.
	/// </summary>
	public void GotoNextLevelInWorld()
	{
		if (state != GameState.FadingToGame && state != GameState.WaitingForLoadScreenDone)
		{
			Debug.Log("GameCont: GotoNextLevelInWorld() current is " + PlayerData.instance.currentWorldIndex + "-" + PlayerData.instance.currentLevelIndex);
			int levelCount = GameData.GetLevelCount(PlayerData.instance.currentWorldIndex);
			if (PlayerData.instance.currentLevelIndex < levelCount - 1)
			{
				if (PlayerData.instance.levelStatus[PlayerData.instance.currentWorldIndex,
				                                    PlayerData.instance.currentLevelIndex + 1]
						!= LevelStatus.Locked)
				{
					PlayerData.instance.currentLevelIndex++;
					StartGame();
				}
				else
				{
					Debug.LogError("GameCont: GotoNextLevelInWorld() Next is not unlocked yet");
				}
			}
		}
		else
		{
			Debug.LogWarning("GameCont: GotoNextLevelInWorld called in unexpected state: " + state);
		}
	}

	/// <summary>
	/// Missions end as not completed only when leaving a running or paused game. The app rating
	/// flag is true only on the first call from Initialized.
	/// </summary>
	public void GotoMainMenu(GotoMainMenuScreen targetScreen)
	{
		if (state != GameState.MainMenu && state != GameState.FadingToMainMenu)
		{
			//END MISSIONS
			if (state == GameState.Playing || state == GameState.Paused)
			{
				PlayerData.instance.missions.EndGame(false);
			}

			bool showAppRating = (state == GameState.Initialized);
			// With no scene controller, it loads the current level's scene behind a load screen,
			// and LoadScreenDone then shows the menu because the state is already MainMenu.
			if (currentSceneController == null)
			{
				state = GameState.MainMenu;
				// We have to show a loadscreen
				LoadScreenController.Load(GameData.GetLevelSceneName(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex), 
				                          showAppRating,
				                          Strings.Get(StringID.LOADSCREENTEXT_MAINMENU),
				                          MusicController.MusicID.Menu);
			}
			else
			{
				state = GameState.FadingToMainMenu;
				currentSceneController.StartCoroutine(FadeGameAndShowMenuCoroutine(targetScreen));
				MusicController.instance.SetMusic(MusicController.MusicID.Menu);
			}
		}
		else
		{
			Debug.LogWarning("GameCont: Trying to go to main menu, but already there (or fading to it)");
		}
	}

	/// <summary>
	/// Rebuilds the UI stack from "front" upward, then puts the scene into menu mode and starts the
	/// camera's menu flight.
	/// </summary>
	private void ShowMainMenu(GotoMainMenuScreen targetScreen)
	{
		state = GameState.MainMenu;
		UIController.instance.PopAll();
		UIController.instance.PushScreen("front");
		
		if (targetScreen == GotoMainMenuScreen.WorldSelect)
		{
			UIController.instance.PushScreen("worldselection");
		}
		else if (targetScreen == GotoMainMenuScreen.LevelSelect)
		{
			UIController.instance.PushScreen("worldselection");
			UIController.instance.PushScreen("levelselection");
		}
		else if (targetScreen == GotoMainMenuScreen.FrisbeeCollections)
		{
			UIController.instance.PushScreen("frisbeecollections");
		}
		else if (targetScreen == GotoMainMenuScreen.Upgrades)
		{
			UIController.instance.PushScreen("upgrades");
		}
		
		if (currentSceneController != null)
		{
			currentSceneController.SetToMenuMode();
			currentSceneController.GetFrisbeeCam().StartMainMenuFlight();
		}
		else
		{
			Debug.LogError("GameCont: ShowMainMenu() No SceneController set");
		}
	}
	#endregion
	
	#region Score events
	/// <summary>
	/// Depending on PlayerData, it awards either coins, added to the Total_Coins_Collected stat, or
	/// boosted XP, and queues a matching notification. A non-positive mission xp awards nothing.
	/// </summary>
	private void MissionCompleteHandler(Mission mission)
	{
		Debug.Log("GameCont: Mission Completed: " + mission.objectiveText);

		if (mission.xp > 0)
		{
			PlayerData playerData = PlayerData.instance;

			// Add xp boost and show notification
			if (playerData.ShouldAwardCoinsInsteadOfXP())
			{
				int coins = playerData.GetCoinAmountForXP(mission.xp);
				UINotificationManager.EnqueueMissionCompleteNotification(mission.objectiveText, false, coins);
				playerData.stats[Stat.Total_Coins_Collected] += coins;
			}
			else
			{
				int boostedXP = playerData.ApplyBoostToXP(mission.xp);
				UINotificationManager.EnqueueMissionCompleteNotification(mission.objectiveText, true, boostedXP);
				playerData.xp += boostedXP;
			}
		}
		else
		{
			Debug.LogError("GameCont: Mission completed with non-positive xp: " + mission.objectiveText);
		}
	}
	
	private void RankChangedHandler()
	{
		UINotificationManager.EnqueueRankUpNotification(PlayerData.instance.rank);
	}
	
	/// <summary>
	/// Recorded for the level end screen; RestartLevel resets both indices to -1.
	/// </summary>
	private void BonusLevelUnlockedHandler(int worldIndex, int levelIndex)
	{
		unlockedBonusLevelWorldIndex = worldIndex;
		unlockedBonusLevelLevelIndex = levelIndex;
	}
	#endregion
	
	#region Frisbee events
	/// <summary>
	/// Only the four listed crash types add to the crash stat, but any type ends the run with
	/// Unlocked, which EnterLevelEndState treats as a crash.
	/// </summary>
	public void FrisbeeDidCrash(Frisbee.CrashType crashType)
	{
		if (state == GameState.Playing)
		{

			if (crashType == Frisbee.CrashType.Normal ||
			    crashType == Frisbee.CrashType.Attractor ||
			    crashType == Frisbee.CrashType.Water ||
			    crashType == Frisbee.CrashType.Lava)
			{
				PlayerData.instance.stats[Stat.Total_Frisbee_Crashes]++;
			}
			EnterLevelEndState(LevelStatus.Unlocked);
		}
		else
		{
			Debug.LogError("GameCont: FrisbeeDidCrash called, but not in Playing state. State = " + state);
		}
	}
	
	/// <summary>
	/// Ignored outside Playing. It works out the result from the world type, stores it, plays the
	/// matching sound and hands off to the camera, the frisbee and EnterLevelEndState.
	/// </summary>
	public void LevelComplete()
	{
		if (state == GameState.Playing)
		{
			int worldIndex = PlayerData.instance.currentWorldIndex;
			int levelIndex = PlayerData.instance.currentLevelIndex;
			GameData.WorldType worldType = GameData.GetWorldType(worldIndex);
			LevelStatus levelResult = LevelStatus.CompletedBronze;

			// A run counts only if controls were not switched mid-flight, and Mouse counts toward
			// neither flag. Once both flags are set, the event fires and both reset, so another
			// Tap run and Tilt run can fire it again.
			if (!tapTiltEventHasChangedControlsThisFlick)
			{
				if (optionControlScheme == ControlScheme.Tap)
				{
					tapTiltEventHasCompletedWithTapOnly = true;
				}
				else if (optionControlScheme == ControlScheme.Tilt)
				{
					tapTiltEventHasCompletedWithTiltOnly = true;
				}
				if (tapTiltEventHasCompletedWithTapOnly &&
				    tapTiltEventHasCompletedWithTiltOnly)
				{
					TriggerGameEvent(GameEventId.COMPLETE_LEVEL_WITH_TAP_AND_TILT_CONTROLS);
					tapTiltEventHasCompletedWithTapOnly = false;
					tapTiltEventHasCompletedWithTiltOnly = false;
				}
			}

			// Gold is checked first: with a gold threshold of 10 and silver of 6, 12 stars give
			// gold, 7 give silver and 5 give bronze. The next level is unlocked only if it exists
			// in this world.
			if (worldType == GameData.WorldType.Normal)
			{
				if (stars >= GameData.GetLevelStarsForGold(worldIndex, levelIndex))
				{
					levelResult = LevelStatus.CompletedGold;
					TriggerGameEvent(GameEventId.GET_GOLD);
				}
				else if(stars >= GameData.GetLevelStarsForSilver(worldIndex, levelIndex))
				{
					levelResult = LevelStatus.CompletedSilver;
					TriggerGameEvent(GameEventId.GET_SILVER);
				}
				else
				{
					levelResult = LevelStatus.CompletedBronze;
				}
				
				PlayerData.instance.levelStatus.SetLevelStatusIfBetter(worldIndex, levelIndex, levelResult);

				//Unlock the next level
				var levelCount = GameData.GetLevelCount(worldIndex);
				if(levelIndex + 1 < levelCount)
					PlayerData.instance.levelStatus.SetLevelStatusIfBetter(worldIndex, levelIndex+1, LevelStatus.Unlocked);

			}
			else if (worldType == GameData.WorldType.Bonus)
			{
				// Bonus levels always count as gold, and they unlock their frisbee only if it is
				// still Locked, listing it on the results screen.
				levelResult = LevelStatus.CompletedGold;
				PlayerData.instance.levelStatus.SetLevelStatusIfBetter(worldIndex, levelIndex, levelResult);
				// Unlock frisbee
				FrisbeeID frisbeeId = GameData.GetBonusLevelUnlockFrisbee(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex);
				if (PlayerData.instance.frisbeeStatus[frisbeeId] == FrisbeeStatus.Locked)
				{
					PlayerData.instance.frisbeeStatus[frisbeeId] = FrisbeeStatus.Unlocked;
					frisbeesUnlocked.Add(frisbeeId);
				}
				TriggerGameEvent(GameEventId.COMPLETE_BONUS_LEVEL);
			}
			else if (worldType == GameData.WorldType.Gift)
			{
				// Coins in gift levels can only set the levelResult field, NOT change the level's state in progression
				if (stars >= GameData.GetLevelStarsForGold(worldIndex, levelIndex))
				{
					levelResult = LevelStatus.CompletedGold;
					TriggerGameEvent(GameEventId.GET_GOLD);
				}
				else if(stars >= GameData.GetLevelStarsForSilver(worldIndex, levelIndex))
				{
					levelResult = LevelStatus.CompletedSilver;
					TriggerGameEvent(GameEventId.GET_SILVER);
				}
				else
				{
					levelResult = LevelStatus.CompletedBronze;
				}
				
				PlayerData.instance.levelStatus.SetLevelStatusIfBetter(worldIndex, levelIndex, levelResult);
			}
			
			if (levelResult == LevelStatus.CompletedBronze)
			{
				UISoundController.Play(UISoundController.Sound.LevelCompleteBronze);
			}
			else if (levelResult == LevelStatus.CompletedSilver)
			{
				UISoundController.Play(UISoundController.Sound.LevelCompleteSilver);
			}
			else if (levelResult == LevelStatus.CompletedGold)
			{
				UISoundController.Play(UISoundController.Sound.LevelCompleteGold);
			}
			
			// The camera and frisbee are notified before EnterLevelEndState, which still requires
			// Playing.
			currentSceneController.GetFrisbeeCam().StartLevelCompleteFlight(levelResult);
			currentSceneController.GetFrisbee().LevelComplete(levelResult);
			EnterLevelEndState(levelResult);
		}
	}
	
	/// <summary>
	/// Any result above Unlocked counts as success for missions. It must run while Playing; it
	/// moves to LevelEnd, so a second call for the same run only logs an error.
	/// </summary>
	public void EnterLevelEndState(LevelStatus levelResult)
	{
		if (state == GameState.Playing)
		{
			state = GameState.LevelEnd;
			randomizeStarsForNextRestart = true;
			
			//Missions
			PlayerData.instance.missions.EndGame(levelResult > LevelStatus.Unlocked);
			
			// Collect final level end coins
			int coinsEarned = starCoins + stars / 3;
			PlayerData.instance.stats[Stat.Total_Coins_Collected] += coinsEarned;
			
			// Collect gifts
			giftLootTablesForLevelEnd.Clear();
			// One loot table per gift picked up, indexed in pickup order from 0 to gifts - 1; the
			// list is rebuilt at each level end.
			for (int i = 0; i < gifts; i++)
			{
				giftLootTablesForLevelEnd.Add(UpgradeData.GetLootTableForIngameGift(i));
			}
			
			// Save
			PlayerData.instance.Save();
			
			//Flurry
			Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex), Globals.FLURRY_GAME_OVER_ARG, levelResult <= LevelStatus.Unlocked ? "Crashed" : levelResult.ToString());
			Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(Globals.FLURRY_GAME_OVER_CONTROLSCHEME_USED_EVENT, Globals.FLURRY_GAME_OVER_CONTROLSCHEME_USED_ARG, optionControlScheme.ToString());

			// Show level end screen
			string headerText;
			// Only the three completed results get the complete header; every other result gets
			// the crash header.
			if (levelResult == LevelStatus.CompletedBronze || levelResult == LevelStatus.CompletedSilver
			    || levelResult == LevelStatus.CompletedGold)
			{
				headerText = Strings.Get(StringID.LEVELEND_HEADER_COMPLETE);
			}
			else
			{
				headerText = Strings.Get(StringID.LEVELEND_HEADER_CRASH);
			}
			UIController.instance.PushLevelEndScreen(headerText, levelResult, trophiesFound, frisbeesUnlocked, giftLootTablesForLevelEnd, stars, coinsEarned,
			                                         unlockedBonusLevelWorldIndex, unlockedBonusLevelLevelIndex);
		}
		else
		{
			Debug.LogError("GameCont: LevelEnd - Expected Playing but is " + state);
		}
	}
	
	/// <summary>
	/// Acts only when the request would change the state, so pausing while paused, or outside
	/// Playing and Paused, does nothing.
	/// </summary>
	public void TogglePause(bool pause)
	{
		if (pause)
		{
			if (state == GameState.Playing)
			{
				TogglePause();
			}
		}
		else
		{
			if (state == GameState.Paused)
			{
				TogglePause();
			}
		}
	}	
	
	/// <summary>
	/// Switching to Paused through the state setter freezes Time.timeScale, and returning to
	/// Playing restores it; each direction pushes the matching screen.
	/// </summary>
	public void TogglePause()
	{
		if (state == GameState.Playing)
		{
			state = GameState.Paused;
			UIController.instance.PushScreen("pause");
		}
		else if (state == GameState.Paused)
		{
			state = GameState.Playing;
			UIController.instance.PushScreen("ingame");
		}
	}
	
	/// <summary>
	/// One-way variant that never resumes.
	/// </summary>
	public void PauseIfPlaying()
	{
		if (state == GameState.Playing)
		{
			state = GameState.Paused;
			UIController.instance.PushScreen("pause");
		}
	}
	
	/// <summary>
	/// Starts the level after the intro; any other state only logs an error.
	/// </summary>
	public void WorldIntroDone()
	{
		if (state == GameState.WorldIntro)
		{
			// Start level. Don't show level name. The front should have shown that already.
			RestartLevel(showLevelName: false, allowTutorial: true);
		}
		else
		{
			Debug.LogError("Expected " + GameState.WorldIntro + " state but is: " + state);
		}
	}
	
	/// <summary>
	/// Does no state check and needs a registered scene controller; the level label appears only if
	/// the top screen is an IngameGUIScreen.
	/// </summary>
	public void TutorialDidClose()
	{
		//Resuming game - tutorial should have show done already.
		//We also need to show level name again - is is normally shown from level's start, where we ignore it.
		currentSceneController.GetFrisbee().disableFlicking = false;
		IngameGUIScreen ingameScreen = UIController.instance.GetTopScreen() as IngameGUIScreen;
		if (ingameScreen != null)
		{
			string centerText = string.Format(Strings.Get(StringID.INGAME_LEVELNAME), PlayerData.instance.currentLevelIndex + 1);
			ingameScreen.ShowCenterLabel(centerText, true, true);
		}
	}
	
	/// <summary>
	/// Ignored outside Playing. Every pickup type adds a star; star coins and gifts are counted
	/// again in their own counters and stats.
	/// </summary>
	public void StarPickedUp(Star.StarType starType)
	{
		if (state == GameState.Playing)
		{
			stars++;
			PlayerData.instance.stats[Stat.Total_Bonus_Items_Collected]++;
			
			if (starType == Star.StarType.StarCoin)
			{
				starCoins++;
				PlayerData.instance.stats[Stat.Total_Star_Coins_Collected]++;
			}
			else if (starType == Star.StarType.Gift)
			{
				gifts++;
				PlayerData.instance.stats[Stat.Total_Gifts_Collected]++;
			}
		}
	}
	
	/// <summary>
	/// Unlocks the trophy in PlayerData straight away, without checking the game state, and lists
	/// it for the level end screen.
	/// </summary>
	public void TrophyPickedUp(TrophyID trophyId)
	{
		if (PlayerData.instance.trophyStatus[trophyId] == TrophyStatus.Locked)
		{
			PlayerData.instance.trophyStatus[trophyId] = TrophyStatus.Unlocked;
			trophiesFound.Add(trophyId);
			UINotificationManager.EnqueueTrophyFoundNotification(trophyId);
		}
		else
		{
			Debug.LogError("GameCont: A trophy was picked up, but it is already unlocked");
		}
	}
	#endregion
	
	#region Other events
	
	/// <summary>
	/// Does nothing when no scene controller or frisbee is present.
	/// </summary>
	public void ToggleDebugInfo()
	{
		if (currentSceneController != null)
		{
			Frisbee frisbee = currentSceneController.GetFrisbee();
			if (frisbee != null)
			{
				frisbee.ToggleDebugInfo();
			}
		}
	}
	
	public string GetCurrentWorldName()
	{
		return Strings.Get(GameData.GetWorldName(PlayerData.instance.currentWorldIndex));
	}
	#endregion

	#region IGameEventSource

	/// <summary>
	/// Creates the handler array on the first add, indexed by the event id's integer value, which
	/// must be below the array length; several handlers for one id combine into one delegate.
	/// </summary>
	public void AddGameEventHandler(GameEventId eventId, GameEventHandler handler)
	{
		if (gameEventHandlers == null)
		{
			gameEventHandlers = new GameEventHandler[15];
		}
		gameEventHandlers[(int) eventId] += handler;
	}

	/// <summary>
	/// Does nothing if no handler was ever added.
	/// </summary>
	public void RemoveGameEventHandler(GameEventId eventId, GameEventHandler handler)
	{
		if (gameEventHandlers != null)
		{
			gameEventHandlers[(int) eventId] -= handler;
		}
	}

	/// <summary>
	/// Invokes the handlers first; a goal ring crash with stars at or above the gold threshold then
	/// raises a second event. That second event is a different id, so the recursion stops after one
	/// step.
	/// </summary>
	public void TriggerGameEvent(GameEventId eventId)
	{
		if (gameEventHandlers != null && gameEventHandlers[(int) eventId] != null)
		{
			gameEventHandlers[(int) eventId](eventId);
		}

		if (eventId == GameEventId.CRASH_INTO_GOALRING)
		{
			if (state == GameState.Playing)
			{
				if (stars >= GameData.GetLevelStarsForGold(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex))
				{
					TriggerGameEvent(GameEventId.CRASH_INTO_GOALRING_WITH_ALL_STARS_IN_LEVEL);
				}
			}
			else
			{
				Debug.LogError("GameCont: Recieved " + GameEventId.CRASH_INTO_GOALRING + " event, but not in Playing state");
			}
		}
	}

	private GameEventHandler[] gameEventHandlers;

	#endregion


	#region PlayerPrefs

	/// <summary>
	/// Static like the options, so listeners can subscribe without creating the controller.
	/// </summary>
	public static event System.Action<ControlScheme> onControlSchemeChanged;

	private static bool _optionSound;
	private static bool _optionMusic;
	private static ControlScheme _optionControlScheme;
	private static bool _optionsLoaded = false;

	/// <summary>
	/// Reads the options once per process. A missing or unparseable control scheme becomes Tap, and
	/// the sound option is applied to AudioListener.volume.
	/// </summary>
	public static void LoadOptionsIfNeeded()
	{
		if(! _optionsLoaded)
		{
			_optionSound = (PlayerPrefs.GetInt(OPTION_SOUND_KEY, OPTION_SOUND_DEFAULT) != 0);
			_optionMusic = (PlayerPrefs.GetInt(OPTION_MUSIC_KEY, OPTION_MUSIC_DEFAULT) != 0);
			string savedControlScheme = PlayerPrefs.GetString(OPTION_CONTROLSCHEME_KEY, string.Empty);
			if(! string.IsNullOrEmpty(savedControlScheme))
			{
				try
				{
					_optionControlScheme = (ControlScheme) System.Enum.Parse(typeof (ControlScheme), savedControlScheme);
				}
				catch (System.ArgumentException)
				{
					Debug.LogWarning("Unknown controlscheme saved: " + savedControlScheme);
					_optionControlScheme = ControlScheme.Tap;
				}
			}
			else
			{
				_optionControlScheme = ControlScheme.Tap;
			}
			
			AudioListener.volume = (_optionSound ? 1.0f : 0.0f);
			
			_optionsLoaded = true;
		}
	}
	
	/// <summary>
	/// The setter skips LoadOptionsIfNeeded and writes both PlayerPrefs and the listener volume at
	/// once.
	/// </summary>
	public static bool optionSound
	{
		get
		{
			LoadOptionsIfNeeded();
			return _optionSound;
		}
		set
		{
			_optionSound = value;
			PlayerPrefs.SetInt(OPTION_SOUND_KEY, _optionSound ? 1 : 0);
			AudioListener.volume = (_optionSound ? 1.0f : 0.0f);
		}
	}
	
	/// <summary>
	/// MusicController is notified only if it already exists, so setting this option never creates
	/// it.
	/// </summary>
	public static bool optionMusic
	{
		get
		{
			LoadOptionsIfNeeded();
			return _optionMusic;
		}
		set
		{
			_optionMusic = value;
			PlayerPrefs.SetInt(OPTION_MUSIC_KEY, _optionMusic ? 1 : 0);
			if (MusicController.isInstanced)
			{
				MusicController.instance.MusicOptionDidChange();
			}
		}
	}
	
	/// <summary>
	/// Acts only on a real change: it stores the enum name, notifies listeners and, if the frisbee
	/// is flying, marks the current run as having switched controls. The isInstanced checks keep
	/// this from creating the game or scene controller.
	/// </summary>
	public static ControlScheme optionControlScheme
	{
		get
		{
			LoadOptionsIfNeeded();
			return _optionControlScheme;
		}
		set
		{
			if (_optionControlScheme != value)
			{
				_optionControlScheme = value;
				PlayerPrefs.SetString(OPTION_CONTROLSCHEME_KEY, _optionControlScheme.ToString());
				
				if (onControlSchemeChanged != null)
				{
					onControlSchemeChanged(_optionControlScheme);
				}
				
				if (isInstanced && SceneController.isInstanced)
				{
					// If the frisbee is currently flying, changing the controls mean the current TapTilt event is not
					// valid. We only need to do this if the frisbee is flying, since changing controls while starting
					// doesn't work.
					
					Frisbee frisbee = SceneController.instance.GetFrisbee();
					if (frisbee != null && frisbee.isFlying)
					{
						Debug.Log("GameCont: TapTilt game event not valid this flick due to controls change");
						instance.tapTiltEventHasChangedControlsThisFlick = true;
					}
				}
			}
		}
	}
	
	public static bool isInstanced
	{
		get { return (_instance != null); }
	}

	/// <summary>
	/// Creates the controller on first access, which runs the constructor's registrations.
	/// </summary>
	public static GameController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameController();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Creates the instance if needed and goes to the main menu front screen.
	/// </summary>
	public static void StartUp()
	{
		instance.GotoMainMenu(GotoMainMenuScreen.Front);	    
	}
	#endregion Unity PlayerPrefs Wrapper

	#region AdColony code

	/// <summary>
	/// Holds the sound option captured when an ad starts, so it can be restored when the ad attempt
	/// finishes.
	/// </summary>
	public bool _optionSoundBeforeMute;

	/// <summary>
	/// A static flag on AdColonySelector keeps the AdColony handlers from being added more than
	/// once.
	/// </summary>
	private void AdColononyInit() //v2
	{
		if(! AdColonySelector._eventsAdded)
		{
			AdColony2.onAdAttemptFinished += ReceiveAdAttemptFinished;
			AdColony2.onAdStarted += ReceiveAdStarted;
			AdColony2.onV4VCReward += ReceiveV4VCReward;

			AdColony2.onAdAvailabilityChange += ReceiveAdAvailabilityChanged;

			AdColonySelector._eventsAdded = true;
		}

		AdColonySelector.GetInst();
	}

	/// <summary>
	/// Amounts of zero or less are ignored; a positive reward goes into the coin stat and is saved
	/// at once.
	/// </summary>
	private void ReceiveV4VCReward(bool success, string currencyName, int currencyAmount, string zoneID)
	{
		Debug.Log("Gamecontroller: AdColonony.ReceiveV4VCReward");
		if(currencyAmount > 0)
		{
			var data = PlayerData.instance;
			data.stats[Stat.Total_Coins_Collected] += currencyAmount;
			data.Save();
		}
	}

	/// <summary>
	/// Restores sound through the optionSound setter, which also writes it back to PlayerPrefs.
	/// </summary>
	private void ReceiveAdAttemptFinished(bool shown, string zoneID) //v2
	{
		//Audio
		optionSound = _optionSoundBeforeMute;
		Debug.Log("Gamecontroller: AdColonony.ReceiveAdAttemptFinished");
		// shown param is set to true if the ad was shown in full or skipped
		if(shown)
		{
			Debug.Log("Gamecontroller: AdColonony.ReceiveAdAttemptFinished shown=true");
		}
		else
		{
			Debug.Log("Gamecontroller: AdColonony.ReceiveAdAttemptFinished shown=false");
			if(!shown)
			{
				//title, message, button
				DeviceUtility.ShowNativePopup(Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_TITLE), 
				                              Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_MESSAGE), 
				                              Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_BUTTON));
			}
		}
		Debug.Log("Gamecontroller.ReceiveAdAttemptFinished - optionSound=" + optionSound);
		Debug.Log("Gamecontroller.ReceiveAdAttemptFinished - _optionSoundBeforeMute=" + _optionSoundBeforeMute);
	}
	
	/// <summary>
	/// Muting through the setter also saves false to PlayerPrefs until the finish callback restores
	/// the earlier value.
	/// </summary>
	private void ReceiveAdStarted(string zoneID) //v2
	{
		//Audio
		Debug.Log("Gamecontroller: AdColonony.ReceiveAdStarted - optionSound:"+ optionSound);
		_optionSoundBeforeMute = optionSound;
		optionSound = false;
	}

	/// <summary>
	/// Shows the no-videos popup whenever a zone reports that it is unavailable.
	/// </summary>
	private void ReceiveAdAvailabilityChanged(bool available, string zoneID) //v2
	{
		Debug.Log("Gamecontroller: AdColonony.ReceiveAdAvailabilityChanged");
		//popup
		if(!available)
		{
			//title, message, button
			DeviceUtility.ShowNativePopup(Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_TITLE), 
			                              Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_MESSAGE), 
			                              Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_BUTTON));
		}
	}
	#endregion AdColony code
}
