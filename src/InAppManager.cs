/*
 * A lazily created singleton whose constructor subscribes to the store's product and purchase
 * events, so they are handled only once something has read instance. RequestProductInfoIfNeeded
 * sends the InAppData keys to the store. The answer writes price and validInApp into each
 * InAppProfile, sets the request state and calls the done handlers. BuyInAppNow starts a purchase.
 * A completed purchase credits the pack's coins to PlayerData and saves. Either purchase answer
 * hides the in-progress overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the app store: asks once for the coin packs of InAppData (again only after a failure),
/// buys a pack and credits its coins when the store reports it paid, and offers the coin shop
/// when the player lacks coins.
/// </summary>
public class InAppManager
{
	public enum ProductRequestState
	{
		NotRequested,
		Started,
		Succeeded,
		Failed,
	}

	#region MEMBERS
	/// <summary>
	/// Nothing ever clears it, so the store subscriptions made in the constructor last for the
	/// whole run.
	/// </summary>
	private static InAppManager _instance;

	private ProductRequestState _productRequestState = ProductRequestState.NotRequested;
	private Action _productRequestDoneHandler;

	public static InAppManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new InAppManager();
			}
			return _instance;
		}
	}
	#endregion // MEMBERS

	private InAppManager()
	{
		AppStore.productsReceived += ProductsReceived;
		AppStore.productsFailed += ProductsFailed;
		AppStore.purchaseCompleted += PurchaseCompleted;
		AppStore.purchaseFailed += PurchaseFailed;
	}

	#region PRODUCT INFO
	public void RequestProductInfoIfNeeded()
	{
		// Started blocks a second request while one is pending, and Succeeded never asks again;
		// only NotRequested and Failed send a request.
		if (_productRequestState == ProductRequestState.NotRequested || _productRequestState == ProductRequestState.Failed)
		{
			Debug.Log("InAppManager: Requesting product info");
			_productRequestState = ProductRequestState.Started;
			// The ids go out in the dictionary's key enumeration order, for example the three
			// packs coins_small, coins_medium and coins_large.
			string[] productIds = new string[InAppData.inAppData.Count];
			InAppData.inAppData.Keys.CopyTo(productIds, 0);
			AppStore.RequestProducts(productIds);
		}
	}

	public ProductRequestState GetProductInfoRequestState()
	{
		return _productRequestState;
	}

	public void AddProductRequestDoneHandler(Action handler)
	{
		_productRequestDoneHandler += handler;
	}

	public void RemoveProductRequestDoneHandler(Action handler)
	{
		_productRequestDoneHandler -= handler;
	}

	private void ProductsReceived(Dictionary<string, string> validProducts, string[] invalidProductIds)
	{
		foreach (KeyValuePair<string, InAppProfile> kvp in InAppData.inAppData)
		{
			string price;
			// Every pack is rewritten on each answer: one missing from validProducts becomes
			// invalid with an empty price.
			kvp.Value.validInApp = validProducts.TryGetValue(kvp.Key, out price);
			kvp.Value.price = kvp.Value.validInApp ? price : string.Empty;
		}
		// The invalid ids are only logged; those packs were already marked invalid above.
		if (invalidProductIds.Length > 0)
		{
			Debug.LogWarning("InAppManager: Invalid products: " + string.Join(", ", invalidProductIds));
		}
		ProductRequestDone(ProductRequestState.Succeeded);
	}

	private void ProductsFailed(string error)
	{
		Debug.LogWarning("InAppManager: Product request failed: " + error);
		ProductRequestDone(ProductRequestState.Failed);
	}

	private void ProductRequestDone(ProductRequestState state)
	{
		// The state is set before the handlers run, so a handler that calls
		// GetProductInfoRequestState sees Succeeded or Failed, not Started.
		_productRequestState = state;
		// With no handler added, the delegate is null.
		if (_productRequestDoneHandler != null)
		{
			_productRequestDoneHandler();
		}
	}
	#endregion // PRODUCT INFO

	#region PURCHASE
	/// <summary>
	/// The caller shows the in-progress overlay first; it is hidden when the store answers.
	/// </summary>
	public void BuyInAppNow(string key)
	{
		Debug.Log("InAppManager: Buying " + key);
		AppStore.Purchase(key);
	}

	private void PurchaseCompleted(string productId)
	{
		InAppProfile profile;
		if (InAppData.inAppData.TryGetValue(productId, out profile))
		{
			Debug.Log("InAppManager: Purchase of " + productId + " completed, " + profile.amountOfCoins + " coins");
			PlayerData data = PlayerData.instance;
			// The coins go into the Total_Coins_Collected stat, and Save then writes them at once,
			// before the overlay is hidden.
			data.stats[Stat.Total_Coins_Collected] += profile.amountOfCoins;
			data.stats[Stat.InAppPurchases] += 1;
			data.Save();
			UISoundController.Play(UISoundController.Sound.ButtonPurchaseComplete);
		}
		else
		{
			Debug.LogError("InAppManager: Completed purchase of an unknown product " + productId);
		}
		// Reached in both branches, so an unknown product still closes the overlay.
		UIController.instance.HideInAppInProgress();
	}

	private void PurchaseFailed(string productId, string error)
	{
		Debug.LogWarning("InAppManager: Purchase of " + productId + " failed: " + error);
		// Nothing is credited on failure.
		UIController.instance.HideInAppInProgress();
	}
	#endregion // PURCHASE

	#region NATIVE POPUP
	/// <summary>
	/// The "not enough coins" offer: OK opens the coin shop.
	/// </summary>
	public void SetupNativePopup(int coinsNeeded)
	{
		// With coinsNeeded 250 the message is "250 " plus the localized COINS text. Cancel and OK
		// are passed in that order.
		DeviceUtility.ShowNativePopupWithCallback(NativePopupAnswered,
		                                          Strings.Get(StringID.SCREEN_BUY_COINS_TITLE),
		                                          coinsNeeded.ToString() + " " + Strings.Get(StringID.COINS),
		                                          Strings.Get(StringID.CANCEL),
		                                          Strings.Get(StringID.OK),
		                                          null);
	}

	private void NativePopupAnswered(string button)
	{
		// "1" is the OK button.
		if (button == "1")
		{
			UIController.instance.PushScreen(UIController.SCREEN_COINSHOP);
		}
	}
	#endregion // NATIVE POPUP
}
