using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's wrapper round Google Play in-app billing. init lists the store products of the game
/// data (dilithium packs, uniform packs, series packs) and starts billing; IAPEvents_Callbacks then
/// asks the store for their prices. purchase remembers which item of the game data the product
/// buys ("categoryCode-code", read back by IAPEvents_Callbacks when the store reports the purchase
/// paid) and asks the store. What the player gets is decided only by the store's answer: a purchase
/// the store reports failed or cancelled gives nothing.
/// </summary>
public class ST_GPIAP
{
	/// <summary>The game's licence key from the Play Console, which billing checks purchases with.</summary>
	private const string GOOGLE_PLAY_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	/// <summary>
	/// The store product ids of the game, once init has run; null before.
	/// </summary>
	public static string[] products = null;

	private static ST_GPIAP m_ptrIInstance = null;

	public static ST_GPIAP getInstance()
	{
		if (m_ptrIInstance == null)
		{
			m_ptrIInstance = new ST_GPIAP();
		}
		return m_ptrIInstance;
	}

	/// <summary>
	/// Lists the products and starts billing. The list is ready before billing answers, because
	/// the store's "billing supported" reply queries it at once.
	/// </summary>
	public void init()
	{
		List<string> skus = new List<string>();
		MainDriver driver = MainDriver.GetSharedInstance();
		if (driver.g_dilithiumPurchaseInfo != null)
		{
			foreach (DilithiumPurchaseInfo info in driver.g_dilithiumPurchaseInfo)
			{
				AddProduct(skus, info.iapidentifier);
			}
		}
		if (driver.g_generationPurchaseInfo != null)
		{
			foreach (GenerationInfo info in driver.g_generationPurchaseInfo)
			{
				AddProduct(skus, info.iapidentifier);
			}
		}
		if (driver.g_shipPackPurchaseInfo != null)
		{
			foreach (ShipPackPurchasesStructsInfo info in driver.g_shipPackPurchaseInfo)
			{
				AddProduct(skus, info.iapidentifier);
			}
		}
		products = skus.ToArray();
		Debug.Log("IAP init with " + products.Length + " products");

		GoogleIAB.init(GOOGLE_PLAY_PUBLIC_KEY);
	}

	/// <summary>
	/// Buys a product. itemInfo says what it buys in the game data ("categoryCode-code" for the
	/// packs the store's success reply pays out); it also goes to the store as the purchase's
	/// payload.
	/// </summary>
	public void purchase(string productId, string itemInfo)
	{
		MainDriver.GetSharedInstance().g_hashCurrentIAPDetails[productId] = itemInfo;
		Debug.Log("IAP purchase " + productId + " for " + itemInfo);
		GoogleIAB.purchaseProduct(productId, itemInfo);
	}

	/// <summary>
	/// Uses up a paid product, so that it can be bought again.
	/// </summary>
	public void consume(string productId)
	{
		GoogleIAB.consumeProduct(productId);
	}

	private static void AddProduct(List<string> skus, string productId)
	{
		if (!string.IsNullOrEmpty(productId) && !skus.Contains(productId))
		{
			skus.Add(productId);
		}
	}
}
