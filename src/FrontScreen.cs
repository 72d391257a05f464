/*
 * Main menu screen. Init fills three button labels with localized text, and Show hides the star
 * counter and, off iOS, the Game Center button. Each click handler pushes a screen, named by a
 * string key, onto the UI controller's stack. The hardware back button opens a native quit dialog,
 * and its callback quits the game when the dialog reports "1".
 */
using UnityEngine;

public class FrontScreen : UIScreen
{
	// Cached labelS
	public UILabel backpackLabel;
	public UILabel missionsLabel;
	public UILabel getCoinsLabel;
	public GameObject gameCenterButton;

	public override void Init ()
	{
		base.Init ();
		
		backpackLabel.text = Strings.Get(StringID.SCREEN_FRONT_BUTTON_BACKPACK);
		missionsLabel.text = Strings.Get(StringID.SCREEN_FRONT_BUTTON_MISSIONS);
		getCoinsLabel.text = Strings.Get(StringID.SCREEN_FRONT_BUTTON_GETCOINS);
	}

	//------------------------------------------------------------------------------
	public override void Show ()
	{
		base.Show ();
		
		// Unlike the other menu screens, which call Show on the counter, this one hides it.
		StarCounter.instance.Hide(false);
		
		// hide the GameCenter button on any platform except iOS
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Nothing in this class activates the button again, so once hidden it stays hidden
			// across later Show calls.
			gameCenterButton.SetActive(false);
		}
	}
	
	//------------------------------------------------------------------------------
	public override bool shouldFreezeBackground {
		get
		{
			// False lets the backgrounds of the screens beneath keep updating while this screen is
			// on top.
			return false;
		}
	}
	
	//------------------------------------------------------------------------------
	public void PlayClicked()
	{
		Debug.Log ("Play clicked");
		UIController.instance.PushScreen ( "worldselection" );
	}
		
	//------------------------------------------------------------------------------
	public void MissionsClicked()
	{
		Debug.Log ("Missions clicked");
		UIController.instance.PushScreen ( "missions" );
	}
	
	//------------------------------------------------------------------------------
	public void GameCenterClicked()
	{
		// Game center used to be called when not logged in, so if we'll do the native popup..
		if (Social.localUser.authenticated)
		{
			// Only an authenticated local user gets the achievements UI. Otherwise a native popup
			// with a login title, text and button is shown, and the achievements UI is not opened.
			Social.ShowAchievementsUI();
		}
		else
		{
			DeviceUtility.ShowNativePopup(Strings.Get(StringID.GAMECENTER_LOGIN_TITLE),
					  Strings.Get(StringID.GAMECENTER_LOGIN_TEXT),
					  Strings.Get(StringID.GAMECENTER_LOGIN_BUTTON));
		}
	}	
	
	//------------------------------------------------------------------------------
	public void GetCoinsClicked()
	{
		Debug.Log ("Get Coins clicked");
		UIController.instance.PushScreen ( "coin_shop" );
	}
		
	//------------------------------------------------------------------------------
	public void SettingsClicked()
	{
		Debug.Log ("Settings clicked");
		UIController.instance.PushScreen ( "settings" );
	}
	
	//------------------------------------------------------------------------------
	public void BackpackClicked()
	{
		Debug.Log ("BackPack clicked");
		UIController.instance.PushScreen ( "upgrades" );
	}
	
	//------------------------------------------------------------------------------
	public override void HandleHardwareBackButtonPressed ()
	{
		Debug.Log ("FrontScreen.HandleHardwareBackButtonPressed");
		// The quit dialog's result comes back as a string through QuitGamePopupdismissed. The two
		// labels after the message are cancel and OK.
		DeviceUtility.ShowNativePopupWithCallback(QuitGamePopupdismissed,
				  Strings.Get(StringID.EXIT_GAME_POP_UP_TITLE),
				  Strings.Get(StringID.EXIT_GAME_POP_UP_MESSAGE),
				  Strings.Get(StringID.CANCEL),
				  Strings.Get(StringID.OK),
				  null);
	}
	
	// Called when the quit native dialog is dismissed
	public void QuitGamePopupdismissed(string message)
	{
		// "1" for yes
		if (message == "1")
		{
			// Only the exact string "1" quits. Any other reply, null included, leaves the game
			// running.
			Application.Quit();
		}
	}
}
