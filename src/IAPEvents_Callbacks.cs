/*
 * Handles the Google Play billing callbacks, subscribing on enable and unsubscribing on disable so
 * the handlers run only while the component is active. When billing is supported it queries the
 * product list and caches localised prices in PlayerPrefs. On a successful purchase it matches the
 * product to a pending entry, grants the item by category, consumes the purchase and sends
 * analytics. Failures are logged, and a failed purchase is also shown to the player in a popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IAPEvents_Callbacks : MonoBehaviour
{
	/// <summary>
	/// Set to true by queryInventoryFailedEvent. It is static so other classes can read it without
	/// holding this component.
	/// </summary>
	public static bool isQueryInventoryFailed = false;	
	/// <summary>
	/// Set when any category branch grants an item. It gates the session, premium-user and
	/// analytics steps at the end of purchaseSucceededEvent.
	/// </summary>
	private bool m_bIsIAPSuccess = false;

	void OnEnable()
	{
		// Listen to all IAP events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Queries inventory only when ST_GPIAP.products exists and holds at least one id. A null list
	/// does nothing, and an empty one only logs.
	/// </summary>
	void billingSupportedEvent()
	{
		Debug.Log( "IAP billingSupportedEvent" );

		if( ST_GPIAP.products != null )
		{	
			if(ST_GPIAP.products.Length>0)
			{
				GoogleIAB.queryInventory(ST_GPIAP.products);
			}
			else
			{
				Debug.Log("No IAP found");
			}
		}
	}


	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "IAP billingNotSupportedEvent: " + error );
	}
	
	/// <summary>
	/// Builds one table mapping each product id to its localised price, plus "currencyCode" taken
	/// from the first sku, and stores it serialised under "LocalisedCurrency". The list must hold
	/// at least one sku, and Hashtable.Add throws on a duplicate product id.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		Hashtable localisedCost = new Hashtable();
		localisedCost.Add("currencyCode",skus[0].priceCurrencyCode);
		for(int i=0;i<skus.Count;i++){
			localisedCost.Add(skus[i].productId,skus[i].price);
		}
		PlayerPrefs.SetString("LocalisedCurrency",PListManager.SaveHashToString(localisedCost));
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		isQueryInventoryFailed = true;
		Debug.Log( "IAP queryInventoryFailedEvent: " + error );
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "IAP purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	
	/// <summary>
	/// g_hashCurrentIAPDetails maps a product id to a "category-item" string; a value of "a-b"
	/// yields category "a" and item "b". A missing id leaves iapInfo empty, which splits into one
	/// part. A value with more dashes gives more than two parts. In both cases the category and
	/// item codes stay empty.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		string itemCode = string.Empty;
		string categoryCode = string.Empty;
		string iapInfo = string.Empty;
		string itemName = string.Empty;
		string iapAmount = string.Empty;
		if(MainDriver.GetSharedInstance().g_hashCurrentIAPDetails.Contains( purchase.productId))
		{	
			iapInfo = (MainDriver.GetSharedInstance().g_hashCurrentIAPDetails[purchase.productId]).ToString();	
		}
		
		string[] categoryAndItemCode = iapInfo.Split(new char[] { '-' });
		if (categoryAndItemCode != null && categoryAndItemCode.Length == 2)
		{
			categoryCode = categoryAndItemCode[0];
			itemCode = categoryAndItemCode[1];
		}
		// Each branch scans its purchase list for an entry whose iapidentifier equals the trimmed
		// product id and whose code equals the item code. The loop does not stop at a match. On a
		// match it grants the item, removes the pending entry and consumes the purchase so the
		// product can be bought again.
		if (categoryCode.Equals(Const.DILITHIUM_PURCHASE_CATEGORY_CODE))
		{
				for(int i =0;i<MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo.Count;i++)
				{
					if(purchase.productId.Trim().Equals(MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[i].iapidentifier))
					{	
						if(itemCode.Equals(MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[i].code))
						{
							// The value string must parse as an integer, or int.Parse throws
							// before anything is granted. The same count appears in the popup
							// text.
							int creditVal = int.Parse(MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[i].value);
							HUDdisplay.ChangeCostValues (true, 0, 0, 0, creditVal, 0);
							itemName = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[i].name;
							iapAmount = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[i].convertCost;
							// The popup is given the UI root object and initialised before
							// okNativePopup is called.
							UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
							UIController.GetSharedInstance().GetPopupSharedInstance().Init();
							UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup("Congratulations","You have successfully purchased "+creditVal+" Dilithium.","Ok",string.Empty);
							MainDriver.GetSharedInstance().g_hashCurrentIAPDetails.Remove(MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[i].iapidentifier);
							ST_GPIAP.getInstance().consume(purchase.productId);
							m_bIsIAPSuccess = true;
						}
					}
				}
			
		}
		else if(categoryCode.Equals(Const.SERIES_PACKS_CATEGORY_CODE))
		{
			for(int count =0;count<MainDriver.GetSharedInstance().g_shipPackPurchaseInfo.Count;count++)
			{
				if(purchase.productId.Trim().Equals(MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[count].iapidentifier))
				{
					if(itemCode.Equals(MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[count].code))
					{
						//do the update UI			
						itemName = MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[count].packName;
						iapAmount = MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[count].iapcost;
						Hashtable dict = new Hashtable();
						dict.Add("code",MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[count].code);
						// Listeners of this event do the granting; they receive the pack code
						// under the "code" key.
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES,dict);
						MainDriver.GetSharedInstance().g_hashCurrentIAPDetails.Remove(MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[count].iapidentifier);
						
						ST_GPIAP.getInstance().consume(purchase.productId);
						m_bIsIAPSuccess = true;
					}		
				}
			}
		}
		else if(categoryCode.Equals(Const.GENERATION_UNIFORM_PACKS_CATEGORY_CODE))
		{
			for(int count = 0;count < MainDriver.GetSharedInstance().g_generationPurchaseInfo.Count;count ++)
			{
				if(purchase.productId.Trim().Equals(MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].iapidentifier))
				{
					if(itemCode.Equals(MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].code))
					{
						//update dictionary for shopmenu
						itemName = MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].packageName;
						iapAmount = MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].convertCost;
						Hashtable dict = new Hashtable();
						dict.Add("code",MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].code);
						// The unlocked uniform's code is added to the list stored under
						// "GenerationCodes" in the HUD details. That entry must be an ArrayList;
						// otherwise the cast gives null and Add throws. The uniform screen is
						// refreshed after the purchase event fires.
						Hashtable hashUniformGenerationsDetail = SessionManager.SharedInstance().RetrieveHUDDetailsValue();
						ArrayList UnlockedGeneration = hashUniformGenerationsDetail["GenerationCodes"] as ArrayList;
						UnlockedGeneration.Add(MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].code);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_UNIFORM,dict);
						UniformSelectionManager.GetSharedInstance().SetValuesToScreen();
						MainDriver.GetSharedInstance().g_hashCurrentIAPDetails.Remove(MainDriver.GetSharedInstance().g_generationPurchaseInfo[count].iapidentifier);
						ST_GPIAP.getInstance().consume(purchase.productId);
						m_bIsIAPSuccess = true;
					}	
				}
			}
		}
		
		// Runs once per callback even if several entries matched. It uses the item name and amount
		// from the last match.
		if(m_bIsIAPSuccess)
		{
			SessionManager.SharedInstance().SetIsUserMadeIAP(true);
			AdQueueController.SharedInstance().setUserAsPremiumUserOnInappSuccess() ;
			pushIAPAnalytics(purchase.productId.Trim(),itemCode,itemName,categoryCode,iapAmount);
		}
	}
	
	
	/// <summary>
	/// Shows the billing error text to the player in a native popup and changes no state.
	/// </summary>
	void purchaseFailedEvent( string error , int response)
	{
		UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
		UIController.GetSharedInstance().GetPopupSharedInstance().Init();
		UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup("Sorry","Your transaction failed : "+error+"!","Ok",string.Empty);
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "IAP consumePurchaseFailedEvent: " + error );
	}

	/* Method: pushIAPAnalytics
	* Description: Logs the analytics events for a successful in-app purchase
	* Params: iapIdentifier, itemCode, itemName, categoryCode, iapAmount - details of the purchased item
	* Returns: NA
	*/
	private void pushIAPAnalytics(string iapIdentifier,string itemCode,string itemName,string categoryCode,string iapAmount)
	{
		// Every purchase sends a category event ("Dilithium_IAP_Purchase", or "Pack_" or
		// "Uniform_" plus the item name, so "Alpha" gives "Pack_Alpha"). It then sends the shared
		// "inapp_purchase" event with the same table, and passes the amount string to Kochava. The
		// table is cleared only after all of these calls.
		Hashtable IAPPurchaseDetails = new Hashtable();
		IAPPurchaseDetails.Add ("Current_Lavel", HUDdisplay.g_icurrentLevel);	
		// item Name of any category (i-e dilithium pack,single isolated ship pack,uniform pack)
		IAPPurchaseDetails.Add("Item_name",itemName);
		
		//item code of any category (i-e dt1.dilithium pack etc)
		IAPPurchaseDetails.Add("Item_code",itemCode);
		
		// item category
		IAPPurchaseDetails.Add("Category",categoryCode);	
		
		// item purchase amount in appropriate currency.
		IAPPurchaseDetails.Add("IAP_Amount",iapAmount);				

		if (categoryCode == Const.DILITHIUM_PURCHASE_CATEGORY_CODE) {
			Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Dilithium_IAP_Purchase", IAPPurchaseDetails);
		} else if (categoryCode == Const.SERIES_PACKS_CATEGORY_CODE) {
			Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Pack_" + itemName, IAPPurchaseDetails);
		} else if (categoryCode == Const.GENERATION_UNIFORM_PACKS_CATEGORY_CODE) {
			Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Uniform_" + itemName,IAPPurchaseDetails);
		}
		Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"inapp_purchase",IAPPurchaseDetails);

		Kochava.FireEvent("inapp_purchase",iapAmount);
		IAPPurchaseDetails.Clear();

	}
}
