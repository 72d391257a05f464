/*
 * Drives one coin shop entry, which is either an earn-coins offer set up by InitCoinEarn from a
 * profile index or an in-app coin pack set up by InitCoinChoice from a key. The init that runs
 * sets coinType and decides which handler the buy button's UIButtonMessage calls on this object.
 * Each init fills the paired overlay's title and this entry's labels, enables margin sprites only
 * when asked, and caches the CoinShopScreen ancestor that later receives the click through
 * SendMessage. In-app entries also register RefreshCoinChoice with InAppManager, so the status
 * label, price and button follow the product request state. OnDestroy unregisters that handler and
 * destroys the overlay.
 */
using UnityEngine;

public class UICoinChoiceHelper : MonoBehaviour
{
    /// <summary>
    /// Set by either init, and used by OnDestroy, RepositionOverlayParentNow and SetActive. Apart
    /// from OnDestroy's null check, these assume an init has already run.
    /// </summary>
    UICoinChoiceOverlayHelper _overlay;
	
	public UILabel priceLabel;
	public UILabel descriptionLabel;
	public UILabel OutOfStockLabel;
	public UISlicedSprite leftMarginSprite;
	public UISlicedSprite rightMarginSprite;
	public GameObject buyButton;
	
	public enum CoinType
	{
		notset,
		earner,
		inapp
	}
	public CoinType coinType;
	
		
	/// <summary>
	/// Stays -1 until InitCoinEarn runs, and EarnButtonClicked sends whatever value is stored here.
	/// </summary>
	int _profileIndex = -1;
	public int earnerProfileIndex
	{
		get { return _profileIndex; }
	}
	
	string _inAppKey;
	public string inAppKey
	{
		get { return _inAppKey; }
	}
	
	GameObject _coinShopScreen;
	
	public void InitCoinEarn(int sendProfileIndex, UICoinChoiceOverlayHelper overlay)
	{
		InitCoinEarn(sendProfileIndex, overlay, false, false);
	}
	/// <summary>
	/// Both margins are switched off before the flags are applied, so a repeated init drops margins
	/// left over from an earlier call.
	/// </summary>
	public void InitCoinEarn(int sendProfileIndex, UICoinChoiceOverlayHelper overlay, bool leftMargin, bool rightMargin)
	{
		_profileIndex = sendProfileIndex;
		_overlay = overlay;
		
		leftMarginSprite.enabled = false;
		rightMarginSprite.enabled = false;
		
		// Requires a CoinShopScreen among the parents, because both click handlers send their
		// messages to this cached object.
		_coinShopScreen = NGUITools.FindInParents<CoinShopScreen>(gameObject).gameObject;
		
		// Points the button back at this component, so the screen receives the profile index
		// rather than a bare click.
		buyButton.GetComponent<UIButtonMessage>().target = gameObject;
		buyButton.GetComponent<UIButtonMessage>().functionName = "EarnButtonClicked";
		
		if ( leftMargin ) {
			leftMarginSprite.enabled = true;
		}
		if ( rightMargin ) {
			rightMarginSprite.enabled = true;
		}
		coinType = CoinType.earner;
		
		OutOfStockLabel.enabled = false;
		
		// For a profile of 500 coins, the title reads "500" followed by the localized coins word.
		// The localized description is then used as a format string, with the coin count as its
		// first argument.
		_overlay.coinChoiceName.text = EarnCurrencyData.profiles[_profileIndex].amountOfCoins.ToString() + " " + Strings.Get(StringID.COINS);
		descriptionLabel.text = string.Format(
			Strings.Get(EarnCurrencyData.profiles[_profileIndex].desc),
			EarnCurrencyData.profiles[_profileIndex].amountOfCoins);
			
		priceLabel.text = Strings.Get(EarnCurrencyData.profiles[_profileIndex].earnerPrice);
	}
	
	public void InitCoinChoice(string key, UICoinChoiceOverlayHelper overlay)
	{
		InitCoinChoice(key, overlay, false, false);
	}
	public void InitCoinChoice(string key, UICoinChoiceOverlayHelper overlay, bool leftMargin, bool rightMargin)
	{
		_inAppKey = key;
		_overlay = overlay;
		
		// Keeps the entry updated whenever a product request finishes later on; OnDestroy removes
		// the same delegate.
		InAppManager.instance.AddProductRequestDoneHandler(RefreshCoinChoice);
		
		_overlay.coinChoiceName.text = InAppData.inAppData[_inAppKey].amountOfCoins.ToString() + " " + Strings.Get(StringID.COINS);
		descriptionLabel.text = Strings.Get(InAppData.inAppData[_inAppKey].description);
		
		leftMarginSprite.enabled = false;
		rightMarginSprite.enabled = false;
		
		_coinShopScreen = NGUITools.FindInParents<CoinShopScreen>(gameObject).gameObject;
		
		buyButton.GetComponent<UIButtonMessage>().target = gameObject;
		buyButton.GetComponent<UIButtonMessage>().functionName = "BuyButtonClicked";
		
		if ( leftMargin ) {
			leftMarginSprite.enabled = true;
		}
		if ( rightMargin ) {
			rightMarginSprite.enabled = true;
		}
		coinType = CoinType.inapp;
		
		// Runs once right away, so the entry shows the current request state without waiting for
		// the next callback.
		RefreshCoinChoice();
	}
	
	void OnDestroy()
	{
		Debug.Log("OnDestroy called " + name);
		InAppManager.instance.RemoveProductRequestDoneHandler(RefreshCoinChoice);
		// The overlay is a separate object, so it is destroyed here to keep it from outliving this
		// entry.
		if (_overlay != null)
			Destroy(_overlay.gameObject);
	}
	
	public void RepositionOverlayParentNow()
	{
		// Assumes the overlay's parent carries a UIGrid. Setting repositionNow asks that grid to
		// lay out its children again.
		_overlay.transform.parent.GetComponent<UIGrid>().repositionNow = true;
	}
	public void SetActive(bool sendActive)
	{
		// The overlay and the entry are separate objects, so both are toggled together.
		_overlay.gameObject.SetActiveRecursively(sendActive);
		gameObject.SetActiveRecursively(sendActive);
	}
	
	
	public void RefreshCoinChoice()
	{
		// Earn entries and inactive entries ignore the callback, so an entry hidden through
		// SetActive(false) keeps its old state until it is refreshed again.
		if (!gameObject.active || coinType != CoinType.inapp ) {
			Debug.Log("InappPurchase !gameObject.active || coinType != CoinType.inapp");
			return;
		}
		
		// Started shows a contacting text and Failed a no-contact text, each with its own Android
		// string. Succeeded shows the price only for a validInApp product, and any other state
		// shows out of stock. In every case except a valid success, the buy button is hidden and
		// the price is cleared.
		InAppManager.ProductRequestState currentState = InAppManager.instance.GetProductInfoRequestState();
		if (currentState == InAppManager.ProductRequestState.Started ) {
			OutOfStockLabel.enabled = true;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_CONTACTING);
			} else if (Application.platform == RuntimePlatform.Android) {
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_CONTACTING_ANDROID);
			} else {
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_CONTACTING);
			}

			NGUITools.SetActive(buyButton, false);
			priceLabel.text = string.Empty;
		}
		else if (currentState == InAppManager.ProductRequestState.Failed ) {
			OutOfStockLabel.enabled = true;

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_NO_CONTACT);
			} else if (Application.platform == RuntimePlatform.Android) {
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_NO_CONTACT_ANDROID);
			} else {
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_NO_CONTACT);				
			}
			
			NGUITools.SetActive(buyButton, false);
			priceLabel.text = string.Empty;
		}
		else if (currentState == InAppManager.ProductRequestState.Succeeded ) {
			if (InAppData.inAppData[_inAppKey].validInApp) {
				OutOfStockLabel.enabled = false;
				NGUITools.SetActive(buyButton, true);
				priceLabel.text = InAppData.inAppData[_inAppKey].price;
			}
			else {
				OutOfStockLabel.enabled = true;
				OutOfStockLabel.text = Strings.Get(StringID.INAPP_OUT_OF_STOCK);
				NGUITools.SetActive(buyButton, false);
				priceLabel.text = string.Empty;
			}
		}
		else {
			OutOfStockLabel.enabled = true;
			OutOfStockLabel.text = Strings.Get(StringID.INAPP_OUT_OF_STOCK);
			NGUITools.SetActive(buyButton, false);
			priceLabel.text = string.Empty;
		}
	}
	
	void BuyButtonClicked()
	{
		Debug.Log("BuyButtonClicked", gameObject);
		// DontRequireReceiver means no error is raised if the screen has no matching handler.
		_coinShopScreen.SendMessage("InAppClicked", _inAppKey, SendMessageOptions.DontRequireReceiver);
	}
	
	void EarnButtonClicked()
	{
		Debug.Log("EarnButtonClicked", gameObject);
		// Sends the profile index that InitCoinEarn stored.
		_coinShopScreen.SendMessage("EarnCoinClicked", _profileIndex, SendMessageOptions.DontRequireReceiver);
	}
	
	
}
