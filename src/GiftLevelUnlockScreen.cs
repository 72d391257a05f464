/*
 * Screen that asks the player to buy the gift spawner upgrade. Each Show rewrites the button,
 * ribbon and body text, and hides the button once the gift spawner level stat is above zero.
 * ToUpgrades swaps this screen for the upgrades screen.
 */
using UnityEngine;

public class GiftLevelUnlockScreen :  UIScreen {
	
	[SerializeField]
    private UILabel buttonlabel;

    [SerializeField]
    private UIRibbon ribbon;
	
	[SerializeField]
	private UILabel mainLabel;
	
	public override void Init()
    {
        base.Init();
					
		// An existing BackButtonLoader is reused, so a repeated Init adds no second component.
		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();
		if(backButtonLoader == null) {
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
    }

    public override void Show()
    {
        base.Show();
        StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
		
		buttonlabel.text = Strings.Get( StringID.BACKPACK_TAB_UPGRADES );
        ribbon.InitRibbon(Strings.Get( StringID.SCREEN_GIFT_LEVEL_LOCK_BUY_UPGRADE_TITLE ));
		mainLabel.text = Strings.Get( StringID.SCREEN_GIFT_LEVEL_LOCK_BUY_UPGRADE_TEXT );
		
		// If player buys gift spawner upgrade, then change to unlocked..
		if (PlayerData.instance.stats[Stat.GiftSpawnerLevel] > 0)
		{
			// The label's parent, the button itself, is deactivated with its children. This class
			// never reactivates it.
			buttonlabel.transform.parent.gameObject.SetActiveRecursively(false);
		}
	}

    public override void Hide()
    {
        base.Hide();
    }

    //------------------------------------------------------------------------------
    public void BackClicked()
    {
        UIController.instance.PopScreen();
    }
	
	//------------------------------------------------------
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}
	
	public void ToUpgrades() {
		// Popping first means that backing out of upgrades returns to the screen under this one,
		// not here.
		UIController.instance.PopScreen();
	    UIController.instance.PushScreen("upgrades");
	}
}
