/*
 * Offers to unlock one level of a world for coins. SetupScreen must run before OkClicked, because
 * it stores the world, the level and the follow-up action that OkClicked uses, and it also fills
 * the title, cost and description. On a successful purchase the data is saved and the stored
 * SkipAction decides whether to pop back or move on to the next level. On failure an in-app
 * purchase popup opens with the level's cost.
 */
using UnityEngine;

public class LevelUnlockScreen : UIScreen 
{
	#region IMPLEMENTATION_DETAILS

	#endregion // IMPLEMENTATION_DETAILS

	#region INSPECTOR FIELDS
	public UIRibbon ribbon;
	[SerializeField] private UICoinLabel uiCoinLabel;
	[SerializeField] private UILabel levelnumber;
	public UILabel mainLabel;
	#endregion // INSPECTOR FIELDS

	#region MEMBERS
	#endregion // MEMBERS

	#region UIScreen IMPLEMENTATION
	
	public override void Init()
	{
		base.Init();

		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>(); 
		if (backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
	}
	
	public override void Show()
	{
		base.Show();

		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
	}

	public override void Hide()
	{
		base.Hide();
	}

	#endregion // UIScreen IMPLEMENTATION
	
	#region UI CONTROLLER CALLBACKS
		
	private int _world;
	private int _level;
	private SkipAction _skipAction;
	
	public enum SkipAction
	{
		Pop,
		PlaySkippedLevel,
		PlaySkippedLevelAndLogPauseMenuFlurry
	}
	
	public void SetupScreen(int world, int level, SkipAction skipAction)
	{
		_world = world;
		_level = level;
		_skipAction = skipAction;
		
		// level is zero-based, so it is shown one higher: level 4 reads as 5 in both the title and
		// the number label.
		string levelToUnlock = string.Format(Strings.Get(StringID.SCREEN_BUY_LEVEL_TITLE),
			Strings.Get(GameData.GetWorldName(_world)),
			level+1);

		int unlockCost = GameData.GetLevelUnlockCost(world, level);

		uiCoinLabel.SetCoinAmoutAndResize(unlockCost.ToString());

		// Evaluated left to right, the int sum comes first and is then turned into a string, so 4
		// gives "5", not "41".
		levelnumber.text = _level+1+"";

		ribbon.InitRibbon(levelToUnlock);

		mainLabel.text = string.Format(Strings.Get(StringID.SCREEN_BUY_LEVEL_DESCRIPTION), levelToUnlock);
	}

	public void BackClicked()
	{
		UIController.instance.PopScreen();	
	}

	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}
	
	public void OkClicked()
	{
		Debug.Log("Unlock world" + _world + " level " + _level);

		// Save runs only after BuyLevel reports success, and the purchase sound plays after
		// whichever follow-up action was taken.
		if(PlayerData.instance.BuyLevel(_world, _level))
		{
			PlayerData.instance.Save();
			if(_skipAction == SkipAction.PlaySkippedLevel)
			{
				GameController.instance.GotoNextLevelInWorld();
			}
			else if(_skipAction == SkipAction.PlaySkippedLevelAndLogPauseMenuFlurry)
			{
				// The analytics event uses the world and level indices as they stand before
				// GotoNextLevelInWorld is called.
				Seltalio.Plugins.Flurry.Flurry.LogEventWithAParameter(string.Format(Globals.FLURRY_GAME_OVER_EVENT, 
					PlayerData.instance.currentWorldIndex,
					PlayerData.instance.currentLevelIndex), 
					Globals.FLURRY_GAME_OVER_ARG, 
					"PauseSkipNext");
				GameController.instance.GotoNextLevelInWorld();
			}
			else
			{
				UIController.instance.PopScreen();	
			}
			UISoundController.Play(UISoundController.Sound.ButtonPurchaseComplete);
		}
		else
		{
			UISoundController.Play(UISoundController.Sound.ButtonDefault);
			InAppManager.instance.SetupNativePopup(GameData.GetLevelUnlockCost(_world, _level));
		}
	}

	#endregion // UI CONTROLLER CALLBACKS

}
