/*
 * In-game pause menu with sound and control options, the current missions, and buttons to resume,
 * restart, skip or go on, or leave for the menus. Awake caches the checkbox labels and sets
 * localized text, Init sets the ribbon and hides the countdown, and Show refreshes the options,
 * missions and next/skip button. Resuming hides the menu and, while the disc is still flying, runs
 * a real-time countdown before unpausing. The leave and restart buttons log an analytics event
 * tagged with the action and the current world and level before handing control to GameController.
 */
using UnityEngine;
using System.Collections;

public class PauseMenuScreen : UIScreen 
{
	private const int PAUSECOUNTDOWNFROM = 3;
	/// <summary>
	/// Multiplies the elapsed real time, so each count step lasts 1/1.75, about 0.57 real seconds,
	/// and counting down from 3 takes about 1.71 seconds.
	/// </summary>
	private const float timeScaleForCountDown = 1.75f;
	#region INSPECTOR FIELDS
	[SerializeField] private UICheckbox soundOnCheckbox;
	[SerializeField] private UICheckbox soundOffCheckbox;
	[SerializeField] private UICheckbox tiltCheckbox;
	[SerializeField] private UICheckbox tapCheckbox;
	[SerializeField] private UILabel unpauseCountdown;
	[SerializeField] private UILabel soundLabel;
	[SerializeField] private UILabel controlsLabel;
	[SerializeField] private UILabel buttonNextOrSkipLabel;
	[SerializeField] private UILabel stashLabel;
	[SerializeField] private GameObject buttonNextOrSkipIcon;
	#endregion // INSPECTOR FIELDS

	#region IMPLEMENTATION_DETAILS
	private UILabel soundOnLabel;
	private UILabel soundOffLabel;
	private UILabel tiltLabel;
	private UILabel tapLabel;
	public MissionItem[] missionItems = new MissionItem[0];

	private void Awake()
	{
		soundOnLabel = soundOnCheckbox.GetComponentInChildren<UILabel>();
		soundOffLabel = soundOffCheckbox.GetComponentInChildren<UILabel>();
		tiltLabel = tiltCheckbox.GetComponentInChildren<UILabel>();
		tapLabel = tapCheckbox.GetComponentInChildren<UILabel>();

		soundLabel.text = Strings.Get(StringID.SOUND);
		controlsLabel.text = Strings.Get(StringID.CONTROLS);
		buttonNextOrSkipLabel.text = Strings.Get(StringID.LEVELEND_SKIPBUTTON);
		// Sent after the text change so any component with an Update method on the label object
		// refreshes at once; DontRequireReceiver avoids an error if none has one.
		buttonNextOrSkipLabel.gameObject.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
		stashLabel.text = Strings.Get(StringID.LEVELEND_BUTTON_STASH);
		soundOnLabel.text = Strings.Get(StringID.ON);
		soundOffLabel.text = Strings.Get(StringID.OFF);
	}
	#endregion // IMPLEMENTATION_DETAILS


	#region UIScreen IMPLEMENTATION
	public override void Show()
	{
		base.Show();
		
		StarCounter.instance.Show(StarCounter.Mode.Stars, true, false);

		UpdateSoundButtons();
		UpdateControlButtons();
		UpdateMissionLabels();

		var world = GameData.GetWorldType(PlayerData.instance.currentWorldIndex);
		// The skip label shows only in a normal world whose next level exists but is still
		// locked; otherwise the next icon shows.
		bool showSkipLabel = (world == GameData.WorldType.Normal)
			&& GameController.instance.HasNextLevelInWorld() //There is a new level.
			&& !GameController.instance.HasUnlockedNextLevelInWorld();
		
		buttonNextOrSkipLabel.gameObject.active = showSkipLabel;
		buttonNextOrSkipIcon.active = !showSkipLabel;
	}
	#endregion // UIScreen IMPLEMENTATION
	
	#region UI CONTROLLER CALLBACKS
	public override void Init()
	{
		UIRibbon ribbon = GetComponentInChildren<UIRibbon>();
		ribbon.InitRibbon(Strings.Get(StringID.PAUSE_MENU_HEADER), true);

		Debug.Log("init soundsetting to " + GameController.optionSound);
		soundOnCheckbox.isChecked = GameController.optionSound;

		unpauseCountdown.enabled = false;
	}

	private IEnumerator UnpauseCoundown()
	{
		unpauseCountdown.enabled = true;
		
		// realtimeSinceStartup advances regardless of Time.timeScale, so the countdown does not
		// depend on the game's time scale.
		float timestamp = Time.realtimeSinceStartup;
		float reductiontime = 0;

		while(PAUSECOUNTDOWNFROM-reductiontime >= 0)
		{
			// The label is written before reductiontime is updated, so the first frame shows 3.
			// After one real second reductiontime is 1.75 and the label shows 2, and the loop ends
			// once reductiontime passes 3.
			unpauseCountdown.text = PAUSECOUNTDOWNFROM - (int)reductiontime + "";
			reductiontime = (Time.realtimeSinceStartup-timestamp) * timeScaleForCountDown;
			yield return null;
		}
		
		unpauseCountdown.enabled = false;
		
		GameController.instance.TogglePause(false);

	}
	
	public void PauseButtonClicked()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(false);
		}

		UIController.instance.SetBackgroundFreeze(false);
		
		// If the countdown label sits under this screen, the loop above has just deactivated it,
		// so its object is switched back on before the countdown starts.
		unpauseCountdown.gameObject.active = true;
		if (SceneController.instance.GetFrisbee().isFlying)
		{
			StartCoroutine(UnpauseCoundown());
		}
		else //our frisbee is already dead
		{
			GameController.instance.TogglePause(false);
		}
		
	}
	
	public void NextOrSkipButtonClicked()
	{
		PlayerData playerData = PlayerData.instance;
		
		// Follows the same cases as the label choice in Show. An unlocked next level is entered, a
		// locked one in a normal world opens the buy-level screen, and every other case quits to
		// world selection.
		if(GameController.instance.HasNextLevelInWorld())
		{
			if(GameController.instance.HasUnlockedNextLevelInWorld())
			{
				GameController.instance.GotoNextLevelInWorld();

				// Logged after GotoNextLevelInWorld returns, so the indices read are whatever that
				// call leaves in PlayerData.
				Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
					playerData.currentWorldIndex,
					playerData.currentLevelIndex), 
					Globals.FLURRY_GAME_OVER_ARG, 
					"PauseNext");
			}
			else if(GameData.GetWorldType(PlayerData.instance.currentWorldIndex) == GameData.WorldType.Normal)
			{
				// Asks for the next index, current plus one. Its SkipAction makes a successful
				// purchase log the skip event and go on to that level.
				UIController.instance.PushBuyLevelScreen(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex+1, LevelUnlockScreen.SkipAction.PlaySkippedLevelAndLogPauseMenuFlurry);
			}
			else
			{
				// With a locked next level outside normal worlds there is no skip, so the
				// button quits to world selection.
				Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
					playerData.currentWorldIndex,
					playerData.currentLevelIndex), 
					Globals.FLURRY_GAME_OVER_ARG, 
					"PauseQuit");

				GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.WorldSelect);
			}

		}
		else
		{
			Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
				playerData.currentWorldIndex,
				playerData.currentLevelIndex), 
				Globals.FLURRY_GAME_OVER_ARG, 
				"PauseQuit");

			GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.WorldSelect);
		}
	}
	
	public void MainMenuButtonClicked()
	{
		PlayerData playerData = PlayerData.instance;
					
		Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
			playerData.currentWorldIndex,
			playerData.currentLevelIndex), 
			Globals.FLURRY_GAME_OVER_ARG, 
			"PauseQuit");

		// The quit paths of the next/skip button go to world selection, but this one returns to
		// level selection.
		GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.LevelSelect);
	}
	
	public void StashButtonClicked()
	{
		PlayerData playerData = PlayerData.instance;
					
		Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
			playerData.currentWorldIndex,
			playerData.currentLevelIndex), 
			Globals.FLURRY_GAME_OVER_ARG, 
			"PauseQuit");
		
		GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.Upgrades);
	}
	
	public void RestartButtonClicked()
	{
		PlayerData playerData = PlayerData.instance;
		
		Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
			playerData.currentWorldIndex,
			playerData.currentLevelIndex), 
			Globals.FLURRY_GAME_OVER_ARG, 
			"PauseRestarted");

		GameController.instance.RestartLevel(false, false);
	}
	
	/// <summary>
	/// Only a true argument changes anything. In this menu sound and music are always switched
	/// together.
	/// </summary>
	public void SoundOnClicked(bool soundOn)
	{
		if (soundOn)
		{
			GameController.optionSound = true;
			GameController.optionMusic = true;
			UpdateSoundButtons();
		}
	}
	
	public void SoundOffClicked(bool soundOff)
	{
		if (soundOff)
		{
			GameController.optionSound = false;
			GameController.optionMusic = false;
			UpdateSoundButtons();
		}
	}
	
	public void TiltClicked(bool tilt)
	{	
		if (tilt)
		{
			GameController.optionControlScheme = GameController.ControlScheme.Tilt;
			UpdateControlButtons();
		}
	}
	
	public void TapClicked(bool tap)
	{
		if (tap)
		{
			GameController.optionControlScheme = GameController.ControlScheme.Tap;
			UpdateControlButtons();
		}
	}
	
	/// <summary>
	/// The selected option's label gets the select outline and its box is checked; the other option
	/// gets the deselect outline and is unchecked.
	/// </summary>
	private void UpdateSoundButtons()
	{
		if (GameController.optionSound)
		{
			soundOnLabel.effectColor = Globals.SELECTOUTLINE;
			soundOnCheckbox.isChecked = true;
			soundOffLabel.effectColor = Globals.DESELECTOUTLINE;
			soundOffCheckbox.isChecked = false;
		}
		else
		{
			soundOnLabel.effectColor = Globals.DESELECTOUTLINE;
			soundOnCheckbox.isChecked = false;
			soundOffLabel.effectColor = Globals.SELECTOUTLINE;
			soundOffCheckbox.isChecked = true;
		}
	}
	
	private void UpdateControlButtons()
	{
		// If the scheme is neither tilt nor tap, nothing changes.
		if (GameController.optionControlScheme == GameController.ControlScheme.Tilt)
		{
			tiltLabel.text = Strings.Get(StringID.TILT);
			tiltCheckbox.isChecked = true; 
			tiltLabel.effectColor = Globals.SELECTOUTLINE;
			tapLabel.text = Strings.Get(StringID.TAP);
			tapCheckbox.isChecked = false; 
			tapLabel.effectColor = Globals.DESELECTOUTLINE;
		}
		else if (GameController.optionControlScheme == GameController.ControlScheme.Tap)
		{
			tiltLabel.text = Strings.Get(StringID.TILT);
			tiltCheckbox.isChecked = false; 
			tiltLabel.effectColor = Globals.DESELECTOUTLINE;
			tapLabel.text = Strings.Get(StringID.TAP);
			tapCheckbox.isChecked = true; 
			tapLabel.effectColor = Globals.SELECTOUTLINE;
		}
	}

	private void UpdateMissionLabels()
	{
		for(int i = 0; i < MissionControl.SLOT_COUNT; i++)
		{
			Mission m = PlayerData.instance.missions[i];
			// missionItems needs at least MissionControl.SLOT_COUNT entries. No slot is refilled
			// here first, so completed missions are shown as they are.
			missionItems[i].SetToMission(m);
		}
	}
	
	#endregion // UI CONTROLLER CALLBACKS
}
