// Stand-in for Prime31 Google In-App Billing's GoogleIAB: a store that takes no payment; only a test's own call completes a purchase.
using System.Collections.Generic;

/// <summary>
/// The store. It answers through GoogleIABManager's events, at once. It lists no products and
/// takes no payment: every purchase ends in purchaseFailedEvent. TestCompletePurchase, called by a
/// test, is the one way a purchase succeeds.
/// </summary>
public class GoogleIAB
{
	/// Billing response code of a purchase the user did not pay for (USER_CANCELED).
	private const int RESPONSE_USER_CANCELED = 1;

	/// Purchases completed by a test and not yet consumed, by product id.
	private static readonly Dictionary<string, GooglePurchase> s_ownedPurchases = new Dictionary<string, GooglePurchase>();

	/// Starts billing; the store is reachable, so billing is supported.
	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	/// Asks for the products' details; the store lists none, so the query fails.
	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.RaiseQueryInventoryFailed("The store lists no products.");
	}

	/// Asks to buy a product; nothing is paid, so the purchase ends cancelled.
	public static void purchaseProduct(string sku, string developerPayload = "")
	{
		GoogleIABManager.RaisePurchaseFailed("No payment was made for " + sku, RESPONSE_USER_CANCELED);
	}

	/// Consumes an owned purchase; only a purchase completed by a test is owned.
	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (sku != null && s_ownedPurchases.TryGetValue(sku, out purchase))
		{
			s_ownedPurchases.Remove(sku);
			GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
		}
		else
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
		}
	}

	/// Test only: the store reports the product as paid (purchaseSucceededEvent) and owned until consumed.
	public static void TestCompletePurchase(string sku)
	{
		GooglePurchase purchase = new GooglePurchase(sku);
		s_ownedPurchases[sku] = purchase;
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}
}
