/*
 * Builds the tab bar shared by the backpack screens: Init fills the four tab labels with localized
 * text and highlights the tab the caller names, and each navigation method swaps the current
 * screen for another tab's screen.
 */
using UnityEngine;

// This classes takes care of setting up the different screens.
public class Backpack : MonoBehaviour 
{
	public GameObject frisbeesButton;
	public GameObject upgradesButton;
	public GameObject statisticsButton;
	public GameObject trophiesButton;

	/// <summary>
	/// Highlight sprites, one per tab; SetupFooter hides all four and then shows at most the
	/// selected one.
	/// </summary>
	[SerializeField]
	private UISlicedSprite boostsSelected;
	
	[SerializeField]
	private UISlicedSprite frisbeesSelected;
	
	[SerializeField]
	private UISlicedSprite statisticsSelected;
	
	[SerializeField]
	private UISlicedSprite trophiesSelected;
	
	[SerializeField]
	private UILabel boostsLabel;
	
	[SerializeField]
	private UILabel frisbeesLabel;
	
	[SerializeField]
	private UILabel statisticsLabel;
	
	[SerializeField]
	private UILabel trophiesLabel;
	
	// Setup screens.
	public void Init(UIFooter.MyMenu myMenu)
	{
		boostsLabel.text = Strings.Get(StringID.BACKPACK_TAB_UPGRADES);
		frisbeesLabel.text = Strings.Get(StringID.BACKPACK_TAB_FRISBEES);
		statisticsLabel.text = Strings.Get(StringID.BACKPACK_TAB_STATISTICS);
		trophiesLabel.text = Strings.Get(StringID.BACKPACK_TAB_TROPHIES);

		SetupFooter(myMenu);

		// Need to update since NEW was set before interface was Initialize. Forced because it took a lot of debugtime to figure this out.
		boostsLabel.panel.Refresh();
	}

	// Navigation.
	public void Boosts()
	{
		// The current screen is popped before the new one is pushed, so the chosen tab's screen
		// takes its place rather than being added on top of it.
		UIController.instance.PopScreen();
		UIController.instance.PushScreen("upgrades");
	}

	// Navigation.
	public void Frisbees()
	{
		UIController.instance.PopScreen();
		UIController.instance.PushScreen("frisbeecollections");
	}

	// Navigation.
	public void Statistics()
	{
		UIController.instance.PopScreen();
		UIController.instance.PushScreen("statistics");
	}

	// Navigation.
	public void Trophies()
	{
		UIController.instance.PopScreen();
		UIController.instance.PushScreen("trophies");
	}

	// Sets up the bottom menu.
	private void SetupFooter(UIFooter.MyMenu myMenu)
	{
		// Every highlight is cleared first so only the selected tab ends up visible; a value that
		// matches no case leaves all highlights hidden and all colliders in place.
		boostsSelected.alpha = 0;
		frisbeesSelected.alpha = 0;
		statisticsSelected.alpha = 0;
		trophiesSelected.alpha = 0;
		
		switch (myMenu)
		{
			case UIFooter.MyMenu.Boosts:
				boostsSelected.alpha = 1;
				boostsLabel.effectStyle = UILabel.Effect.Outline;
				boostsLabel.effectColor = Globals.SELECTOUTLINE;
				
				// The Boosts tab uses upgradesButton, the button for the upgrades screen that
				// Boosts() opens. Removing the selected button's collider stops it from taking
				// clicks for the screen already shown, and the null check skips a button whose
				// collider is already gone.
				if (upgradesButton.collider != null)
				{
					Destroy(upgradesButton.collider);
				}
				break;
			
			case UIFooter.MyMenu.Frisbees:
				frisbeesSelected.alpha = 1;
				frisbeesLabel.effectStyle = UILabel.Effect.Outline;
				frisbeesLabel.effectColor = Globals.SELECTOUTLINE;
				
				if (frisbeesButton.collider != null)
				{
					Destroy(frisbeesButton.collider);
				}
				break;
			
			case UIFooter.MyMenu.Statistics:
				statisticsSelected.alpha = 1;
				statisticsLabel.effectStyle = UILabel.Effect.Outline;
				statisticsLabel.effectColor = Globals.SELECTOUTLINE;
				
				if (statisticsButton.collider != null)
				{
					Destroy(statisticsButton.collider);
				}
				break;
			
			case UIFooter.MyMenu.Trophies:
				trophiesSelected.alpha = 1;
				trophiesLabel.effectStyle = UILabel.Effect.Outline;
				trophiesLabel.effectColor = Globals.SELECTOUTLINE;
				
				if (trophiesButton.collider != null)
				{
					Destroy(trophiesButton.collider);
				}
				break;
		}
	}
}
