/*
 * Sets up and confirms buying one world with coins. Setup fills in the price, the one-based world
 * number, the ribbon and the description from the stored index. OkClicked then tries the unlock
 * with that same index, saving and popping back when it succeeds.
 */
using UnityEngine;

/// <summary>
/// Confirmation screen for buying a locked world with coins, the counterpart of LevelUnlockScreen;
/// Setup must run before OkClicked.
/// </summary>
public class UnlockWorldScreen : UIScreen
{
	#region INSPECTOR FIELDS
	public UIRibbon ribbon;
	[SerializeField] private UICoinLabel uiCoinLabel;
	[SerializeField] private UILabel worldnumber;
	public UILabel mainLabel;
	#endregion // INSPECTOR FIELDS

	#region UIScreen IMPLEMENTATION

	public override void Init()
	{
		base.Init();

		// Init runs once per screen, on its first push, so the back button is loaded once; an
		// existing BackButtonLoader is reused instead of adding another.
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

	#endregion // UIScreen IMPLEMENTATION

	#region UI CONTROLLER CALLBACKS

	private int _world;

	public void Setup(int worldIndex)
	{
		_world = worldIndex;

		string worldName = Strings.Get(GameData.GetWorldName(_world));

		uiCoinLabel.SetCoinAmoutAndResize(GameData.GetWorldUnlockCost(_world).ToString());

		// _world is zero-based, so index 2 shows as "3".
		worldnumber.text = _world+1+"";

		ribbon.InitRibbon(worldName);

		mainLabel.text = string.Format(Strings.Get(StringID.SCREEN_BUY_LEVEL_DESCRIPTION), worldName);
	}

	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	/// <summary>
	/// The hardware back key pops the screen, just like the back button.
	/// </summary>
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}

	public void OkClicked()
	{
		Debug.Log("Unlock world " + _world);

		if (PlayerData.instance.UnlockWorld(_world))
		{
			PlayerData.instance.Save();
			// Popping returns to the screen below, which is shown again.
			UIController.instance.PopScreen();
			UISoundController.Play(UISoundController.Sound.ButtonPurchaseComplete);
		}
		else
		{
			UISoundController.Play(UISoundController.Sound.ButtonDefault);
			// Not enough coins: offers an in-app purchase sized to the unlock cost.
			InAppManager.instance.SetupNativePopup(GameData.GetWorldUnlockCost(_world));
		}
	}

	#endregion // UI CONTROLLER CALLBACKS
}
