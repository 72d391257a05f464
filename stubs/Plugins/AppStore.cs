// Stand-in for the platform app store (in-app purchases): it knows only the products the host or a test adds, and a purchase never pays on its own.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppStore
{
	#region Events
	/// <summary>(valid product ids with their prices, invalid product ids) after RequestProducts.</summary>
	public static event Action<Dictionary<string, string>, string[]> productsReceived;
	/// <summary>(error) when the product request cannot be answered.</summary>
	public static event Action<string> productsFailed;
	/// <summary>(product id) when a purchase has been paid.</summary>
	public static event Action<string> purchaseCompleted;
	/// <summary>(product id, error) when a purchase cannot be made.</summary>
	public static event Action<string, string> purchaseFailed;
	#endregion

	#region Members
	static Dictionary<string, string> _products = new Dictionary<string, string>();
	static List<string> _pendingPurchases = new List<string>();
	#endregion

	#region Host
	/// <summary>Host or test side: the store sells this product at this price (a display string such as "$0.99").</summary>
	public static void AddProduct(string productId, string price)
	{
		_products[productId] = price;
	}

	/// <summary>
	/// Test side only: the pending purchase of this product is paid, and purchaseCompleted is raised.
	/// </summary>
	public static void CompletePurchaseForTest(string productId)
	{
		if (!_pendingPurchases.Remove(productId))
		{
			Debug.LogWarning("AppStore: No pending purchase of " + productId);
			return;
		}
		Debug.Log("AppStore: Purchase of " + productId + " completed");
		if (purchaseCompleted != null)
		{
			purchaseCompleted(productId);
		}
	}
	#endregion

	#region Store
	/// <summary>
	/// Answers at once: known ids are valid with their price, unknown ids invalid; with no product
	/// known at all the request fails.
	/// </summary>
	public static void RequestProducts(string[] productIds)
	{
		if (_products.Count == 0)
		{
			Debug.Log("AppStore: Product request failed, no products");
			if (productsFailed != null)
			{
				productsFailed("no products");
			}
			return;
		}

		Dictionary<string, string> valid = new Dictionary<string, string>();
		List<string> invalid = new List<string>();
		foreach (string productId in productIds)
		{
			if (_products.ContainsKey(productId))
			{
				valid[productId] = _products[productId];
			}
			else
			{
				invalid.Add(productId);
			}
		}
		Debug.Log("AppStore: " + valid.Count + " valid, " + invalid.Count + " invalid products");
		if (productsReceived != null)
		{
			productsReceived(valid, invalid.ToArray());
		}
	}

	/// <summary>
	/// An unknown product fails at once; a known one waits for a payment that only a test can make.
	/// </summary>
	public static void Purchase(string productId)
	{
		if (!_products.ContainsKey(productId))
		{
			Debug.Log("AppStore: Purchase failed, unknown product " + productId);
			if (purchaseFailed != null)
			{
				purchaseFailed(productId, "unknown product");
			}
			return;
		}
		Debug.Log("AppStore: Purchase of " + productId + " waiting for payment");
		_pendingPurchases.Add(productId);
	}
	#endregion
}
