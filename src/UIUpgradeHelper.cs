/*
 * Shows one upgrade for a Stat. InitUpgrade names the overlay, applies margins, points the buy
 * button back at this object and caches the BackpackUpgrades ancestor. RefreshUpgrade draws the
 * current level against the maximum and shows either the next level's price or a maxed state. A
 * buy click sends the stat to the cached screen.
 */
using UnityEngine;

public class UIUpgradeHelper : MonoBehaviour
{
	Stat _upgradeType;
	UIUpgradeOverlayHelper _overlay;
	
	[SerializeField]
	UILabel descriptionLabel;
	[SerializeField]
	UISlider progressBar;
	[SerializeField]
	UILabel progressBarLabel;
	[SerializeField]
	UISlicedSprite leftMarginSprite;
	[SerializeField]
	UISlicedSprite rightMarginSprite;
	[SerializeField]
	GameObject buyButton;
	/// <summary>
	/// Cached by InitUpgrade and used as the receiver of buy clicks.
	/// </summary>
	GameObject _upgradeScreen;
	[SerializeField]
	UICoinLabel uiCoinLabel;
	[SerializeField]
	UISprite buyButtonBackground;
	
	public void InitUpgrade(Stat upgradeType, UIUpgradeOverlayHelper overlay)
	{
		InitUpgrade(upgradeType, overlay, false, false);
	}
	public void InitUpgrade(Stat upgradeType, UIUpgradeOverlayHelper overlay, bool leftMargin, bool rightMargin)
	{
		_upgradeType = upgradeType;
		_overlay = overlay;
		
		_overlay.upgradeName.text = Strings.Get(UpgradeData.GetName(_upgradeType));
		leftMarginSprite.enabled = false;
		rightMarginSprite.enabled = false;
		
		_upgradeScreen = NGUITools.FindInParents<BackpackUpgrades>(gameObject).gameObject;
		
		buyButton.GetComponent<UIButtonMessage>().target = gameObject;
		buyButton.GetComponent<UIButtonMessage>().functionName = "BuyButtonClicked";
		
		if ( leftMargin ) {
			leftMarginSprite.enabled = true;
		}
		if ( rightMargin ) {
			rightMarginSprite.enabled = true;
		}
		
		RefreshUpgrade();
	}
	
	public void RefreshUpgrade()
	{
		// For example, level 2 of a maximum of 5 gives a slider value of 0.4 and the text "2/5".
		float progress = (float)PlayerData.instance.stats[_upgradeType] / (float)UpgradeData.GetMaxLevel(_upgradeType);
		progressBar.sliderValue = progress;
		progressBarLabel.text = PlayerData.instance.stats[_upgradeType].ToString() + "/" + UpgradeData.GetMaxLevel(_upgradeType).ToString();
		
		descriptionLabel.text = Strings.Get(UpgradeData.GetDescription(_upgradeType));
		
		if( PlayerData.instance.stats[_upgradeType] < UpgradeData.GetMaxLevel(_upgradeType) )
		{
			// The price is looked up for the next level, so at level 2 the label shows the price
			// of level 3.
			uiCoinLabel.SetCoinAmoutAndResize( UpgradeData.GetPrice(_upgradeType, PlayerData.instance.stats[_upgradeType]+1).ToString());
		}
		else
		{
			// At the maximum level, the collider is removed so the button stops taking clicks, and
			// the sprite turns gray. Nothing in this class restores either one.
			if( buyButton.GetComponent<BoxCollider>() )
			{
				Destroy( buyButton.GetComponent<BoxCollider>() );
			}
			uiCoinLabel.OnlyBasicString(Strings.Get(StringID.MAXED));
			
			buyButtonBackground.spriteName = "button_buy_large_gray";
		}
	}
	
	void BuyButtonClicked()
	{
		Debug.Log("BuyButtonClicked", gameObject);
		// The receiver gets the Stat value itself as the message argument.
		_upgradeScreen.SendMessage("BuyUpgradeClicked", _upgradeType, SendMessageOptions.DontRequireReceiver);
	}
}
