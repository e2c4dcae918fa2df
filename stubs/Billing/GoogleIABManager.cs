// Stand-in for Prime31 Google In-App Billing's GoogleIABManager: the static events the store's answers arrive on.
using System;
using System.Collections.Generic;

/// <summary>
/// Carries the store's answers to the game. Only GoogleIAB raises them.
/// </summary>
public class GoogleIABManager
{
	/// Billing is available on this device.
	public static event Action billingSupportedEvent;
	/// Billing is not available; the string says why.
	public static event Action<string> billingNotSupportedEvent;
	/// The owned purchases and the product details of an inventory query.
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	/// An inventory query failed; the string says why.
	public static event Action<string> queryInventoryFailedEvent;
	/// A purchase went through and awaits verification (purchase data, signature).
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	/// A purchase was paid.
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	/// A purchase failed or was cancelled (message, billing response code).
	public static event Action<string, int> purchaseFailedEvent;
	/// An owned purchase was consumed.
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	/// A consume failed; the string says why.
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent();
		}
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null)
		{
			queryInventoryFailedEvent(error);
		}
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error, response);
		}
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
		{
			consumePurchaseSucceededEvent(purchase);
		}
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
		{
			consumePurchaseFailedEvent(error);
		}
	}
}
