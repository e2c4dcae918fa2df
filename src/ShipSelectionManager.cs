/*
 * Fills a two-column ship selection screen from the "oc129" entity group and the session's HUD
 * details, and responds to ship selection and purchase events. GetSharedInstance builds one
 * instance on first use; its constructor registers for four events, finds the panel and the two
 * ship models in the scene, and fills the labels. Event_Handler_Callback either makes an already
 * purchased ship current or works through dilithium checks toward a purchase popup. A confirmed
 * purchase passes the cost to HUDdisplay, logs analytics and appends the code to the purchased
 * list. Callbacks that do not return early save the HUD details and redraw the screen.
 */
using UnityEngine;
using System.Collections;

public class ShipSelectionManager: IEventListener
{
    /// <summary>
    /// Stays null until GetSharedInstance is first called, and is never cleared afterwards.
    /// </summary>
    private static ShipSelectionManager m_Instance = null;
    /// <summary>
    /// Static, but assigned on each constructor run; SetValuesToScreen finds every label relative
    /// to it.
    /// </summary>
    private static GameObject m_shipSelectionPanel;
    /// <summary>
    /// The two ship models under MapRootObject; OnClickShip shows one and hides the other.
    /// </summary>
    private GameObject m_ptrShip1;
    private GameObject m_ptrShip2;

    public ShipSelectionManager()
    {
        // Registers the four events handled in Event_Handler_Callback; Destroy removes the same
        // four.
        RegisterEvents();

        // The panel must be found before SetValuesToScreen runs at the end of the constructor,
        // because that method reads every label through it.
        m_shipSelectionPanel = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsScreen").gameObject;

        m_ptrShip1 = GameObject.Find("MapRootObject").transform.FindChild("CompleteShip_New/Ship_TOS").gameObject;
        m_ptrShip2 = GameObject.Find("MapRootObject").transform.FindChild("CompleteShip_New/Ship_New_TOS").gameObject;

        SetValuesToScreen();
    }

    /// <summary>
    /// The first call runs the constructor, so the NGUI camera panel and MapRootObject must already
    /// exist in the scene by then.
    /// </summary>
    public static ShipSelectionManager GetSharedInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new ShipSelectionManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// Rewrites both columns on every call: the ship names, the hidden code labels, and a state
    /// label per column that reads EQUIP, a cost, or ACTIVE.
    /// </summary>
    public void SetValuesToScreen()
    {

        GameObject shipOneLabel = m_shipSelectionPanel.transform.FindChild("Centerpannel/Centerpannel_02/Original_Text").gameObject;
        GameObject shipTwoLabel = m_shipSelectionPanel.transform.FindChild("Centerpannel/Centerpannel_03/Next_Text").gameObject;
        GameObject shipOneStatesLabel = m_shipSelectionPanel.transform.FindChild("Centerpannel/Centerpannel_09/Active_Text").gameObject;
        GameObject shipTwoStatesLabel = m_shipSelectionPanel.transform.FindChild("Centerpannel/Btn_NextGenPurchase/NextGen_Text").gameObject;
        GameObject shipOneShipcode = m_shipSelectionPanel.transform.FindChild("Centerpannel/Centerpannel_09/Label_ShipCode").gameObject;
        GameObject shipTwoShipcode = m_shipSelectionPanel.transform.FindChild("Centerpannel/Btn_NextGenPurchase/Label_ShipCode").gameObject;
        GameObject ShipTwoNextgen = m_shipSelectionPanel.transform.FindChild("Centerpannel/Btn_NextGenPurchase/NextGen_Sprite").gameObject;

        // The code labels get text below but stay disabled, so the codes are held on the panel
        // without being shown.
        shipOneShipcode.GetComponent<UILabel>().enabled = false;
        shipTwoShipcode.GetComponent<UILabel>().enabled = false;

        // The first two entries enumerated from the "oc129" entity group fill the two columns;
        // the entry with the lower "order" value goes in column one.
        Hashtable entitiesHashTable = ((Hashtable)MainDriver.g_hashEntityGroups["oc129"])["entities"] as Hashtable;

        // Counts the entries enumerated so far; only the first two fill the columns and any later
        // entries are ignored.
        int orderCount = 0;
        string shipOneCode = string.Empty;
        string shipTwoCode = string.Empty;
        int shipOneOrder = 0;

        foreach (string tempEntitykey in entitiesHashTable.Keys)
        {
            Hashtable tempentityhash = entitiesHashTable[tempEntitykey] as Hashtable;
            // int.Parse throws if an entity lacks a numeric "order".
            int tempentityorder = int.Parse(tempentityhash["order"].ToString());
            orderCount++;

            if (orderCount == 1)
            {
                shipOneLabel.GetComponent<UILabel>().text = tempentityhash["shipName"].ToString();
                shipOneShipcode.GetComponent<UILabel>().text = tempentityhash["code"].ToString();
                shipOneCode = tempentityhash["code"].ToString();
                shipOneOrder = tempentityorder;
            }
            else if (orderCount == 2)
            {
                // Example: if the first entity enumerated has order 2 and the second has order 1,
                // column one's contents move to column two and the second entity takes column one.
                // With equal orders, enumeration order stands.
                if (tempentityorder < shipOneOrder)
                {
                    // Column one's label text is read back here so it can be copied to column two
                    // before column one is overwritten.
                    shipTwoLabel.GetComponent<UILabel>().text = shipOneLabel.GetComponent<UILabel>().text;
                    shipTwoShipcode.GetComponent<UILabel>().text = shipOneCode;
                    shipTwoCode = shipOneCode;
                    shipOneLabel.GetComponent<UILabel>().text = tempentityhash["shipName"].ToString();
                    shipOneShipcode.GetComponent<UILabel>().text = tempentityhash["code"].ToString();
                    shipOneCode = tempentityhash["code"].ToString();
                }
                else
                {
                    shipTwoLabel.GetComponent<UILabel>().text = tempentityhash["shipName"].ToString();
                    shipTwoShipcode.GetComponent<UILabel>().text = tempentityhash["code"].ToString();
                    shipTwoCode = tempentityhash["code"].ToString();
                }
            }
        }

        // If "PurchasedShipCodes" is missing, this gives null and the check below treats column
        // two as unpurchased. A missing "shipCode" throws on ToString.
        ArrayList purchasedShips = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["PurchasedShipCodes"] as ArrayList;
        string currentShipCode = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["shipCode"].ToString();
        // Column one is set to EQUIP without a purchase check; it can still become ACTIVE below.
        shipOneStatesLabel.GetComponent<UILabel>().text = "EQUIP";
        // Column two shows EQUIP and hides its NextGen sprite only when its code is in the
        // purchased list. Otherwise it shows the entity's iapCost.
        if (purchasedShips != null && purchasedShips.Contains(shipTwoCode))
        {
            shipTwoStatesLabel.GetComponent<UILabel>().text = "EQUIP";
            ShipTwoNextgen.SetActive(false);
        }
        else
        {
            // Looks up the entity table with shipTwoCode as the key, just as the event callback
            // uses ship codes as keys.
            string cost = (((Hashtable)entitiesHashTable[shipTwoCode])["iapCost"]).ToString();
            shipTwoStatesLabel.GetComponent<UILabel>().text = cost;
        }

        // ACTIVE overrides whatever state the matching column received above. If the current code
        // matches neither column, both keep their earlier text.
        if (currentShipCode.CompareTo(shipOneCode) == 0)
        {
            shipOneStatesLabel.GetComponent<UILabel>().text = "ACTIVE";
        }
        else if (currentShipCode.CompareTo(shipTwoCode) == 0)
        {
            shipTwoStatesLabel.GetComponent<UILabel>().text = "ACTIVE";
        }
    }

    /// <summary>
    /// Only removes the listeners; m_Instance still refers to this object, so GetSharedInstance
    /// keeps returning it.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHIP_SELECTION_NEXT_GENERATION, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHIP_SELECTION_ORIGINAL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHIP_SELECTION, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHIP_SELECTION_NEXT_GENERATION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHIP_SELECTION_ORIGINAL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHIP_SELECTION, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        // Both cases below change this table and its purchased list. UpdateHUDDetailsKey runs
        // after them at the end of the method.
        Hashtable currentShipDetailHash = SessionManager.SharedInstance().RetrieveHUDDetailsValue();
        ArrayList purchasedShips = currentShipDetailHash["PurchasedShipCodes"] as ArrayList;

        switch (type)
        {
            case EventId.EVENT_SHIP_SELECTION:
                // The event data is expected to be a Hashtable with a "code" entry.
                Hashtable tempHashTable = data as Hashtable;
                string shipCode = tempHashTable["code"].ToString();
                if (purchasedShips.Contains(shipCode))
                {
                    // Hashtable.Add throws if the key already exists, so the old "shipCode" entry
                    // is removed before the new one is added.
                    currentShipDetailHash.Remove("shipCode");
                    currentShipDetailHash.Add("shipCode", shipCode);

                    OnClickShip(shipCode);
                }
                else
                {
                    // Unpurchased ship: if dilithium usage is off, the restriction popup opens; if
                    // dilithium is short, OK popup 27 opens. Both paths return early and skip the
                    // save and redraw.
                    if (!UIController.GetSharedInstance().isDilithiumUsageOn)
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
                        return;
                    }
                    if (!purchasedShips.Contains(shipCode))
                    {

                        Hashtable entitiesHashTable = ((Hashtable)MainDriver.g_hashEntityGroups["oc129"])["entities"] as Hashtable;
                        Hashtable tempentityhash = entitiesHashTable[shipCode] as Hashtable;
                        string cost = (tempentityhash["iapCost"]).ToString();

                        // int.Parse throws if iapCost is not numeric.
                        if (!HUDdisplay.DilithiumAvailable(int.Parse(cost)))
                        {
                            // The popup's game object is set and Init is called before
                            // CreateOKpopups.
                            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                            UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                            UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(27, 0);
                            return;
                        }

                        // This case only opens the purchase popup with id 6; the purchase itself
                        // is handled in the EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES case.
                        Hashtable popupdetailhash = new Hashtable();
                        popupdetailhash.Add("id", 6);
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PURCHASEPOPUPS_ENABLE, popupdetailhash);
                    }
                }
                break;

            case EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES:

                Hashtable info = data as Hashtable;
                string tempshipCode = info["code"].ToString();

                // This check stops a repeated confirmation from passing the cost again or adding
                // the code twice.
                if (!purchasedShips.Contains(tempshipCode))
                {
                    Hashtable entitiesHashTable = ((Hashtable)MainDriver.g_hashEntityGroups["oc129"])["entities"] as Hashtable;
                    Hashtable tempentityhash = entitiesHashTable[tempshipCode] as Hashtable;
                    string cost = (tempentityhash["iapCost"]).ToString();

                    // The parsed iapCost is passed to HUDdisplay.ChangeCostValues before the
                    // analytics event is logged.
                    HUDdisplay.ChangeCostValues(false, 0, 0, 0, int.Parse(cost), 0);
                    Hashtable analytics = new Hashtable();
                    analytics.Add("Ship_id", tempentityhash["code"].ToString());
                    analytics.Add("Ship_name", tempentityhash["shipName"].ToString());
                    analytics.Add("Dilithiumcost", cost);
                    analytics.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
                    analytics.Add("username", DownloadContentManager.getInstance().getSKUserID());
                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Purchase_ship", analytics);

                    // After this, SetValuesToScreen shows EQUIP for the ship. It does not become
                    // current, because "shipCode" is left unchanged.
                    purchasedShips.Add(tempshipCode);
                }

                // Raised whether or not a purchase happened in this call.
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
                break;
        }
        // Also reached for the two registered events that have no case here.
        SessionManager.SharedInstance().UpdateHUDDetailsKey();
        SetValuesToScreen();
    }

    /// <summary>
    /// Plays the sound for any code, but switches models only for the two known constants; any
    /// other code leaves both models as they were.
    /// </summary>
    public void OnClickShip(string currentShipCode)
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_UniformSelectionSound);
        if (currentShipCode.Equals(Const.SHIP_TOS_CODE))
        {
            m_ptrShip1.SetActive(true);
            m_ptrShip2.SetActive(false);
        }
        else if (currentShipCode.Equals(Const.SHIP_TNG_CODE))
        {
            m_ptrShip1.SetActive(false);
            m_ptrShip2.SetActive(true);
        }
    }
    public void Update()
    {
      
    }

}
