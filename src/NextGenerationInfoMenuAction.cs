/*
 * Handles the next-generation ship info screen. Back returns to the ship screen. Buy reads the
 * ship code from a label on the screen and selects the ship if the code is already in the
 * purchased list. If the ship is not owned and the player has enough dilithium, it asks for
 * purchase popup 6 instead. When dilithium usage is switched off, Buy stops before ownership is
 * checked, so even owned ships cannot be selected from here.
 */
using UnityEngine;
using System.Collections;

public class NextGenerationInfoMenuAction : MonoBehaviour
{

    public void OnClickBack()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
    }
    public void OnEnable()
    {
        EventDelegate eventDelegate = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
    }
    public void OnClickBuy()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
        // The code is the label's text, so the label must hold exactly the key used in
        // PurchasedShipCodes and in the oc129 entity table.
        GameObject lbl_ShipCode = (GameObject)UIController.camera_nui.transform.GetChild(0).FindChild("NextGenerationInfoScreen/Anchor_Center/lblShipCode").gameObject;
        string _Code = lbl_ShipCode.GetComponent<UILabel>().text;

        Hashtable _data = new Hashtable();
        _data.Add("code", _Code);

        if (!UIController.GetSharedInstance().isDilithiumUsageOn)
        {
            UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
            return;
        }

        Hashtable _hash = SessionManager.SharedInstance().RetrieveHUDDetailsValue();
        // The HUD details must hold PurchasedShipCodes as an ArrayList, because the as-cast gives
        // null for any other type and Contains is then called on it.
        ArrayList _purchasedShipCodeList = _hash["PurchasedShipCodes"] as ArrayList;
        
        if (!_purchasedShipCodeList.Contains(_Code))
        {
            Hashtable _shipCodeEntity = (Hashtable)MainDriver.g_hashEntityGroups["oc129"];
            Hashtable _hashShipCodes = _shipCodeEntity["entities"] as Hashtable;

            Hashtable _hashShipCode = _hashShipCodes[_Code] as Hashtable;
            // iapCost is turned into a string and parsed; for example, a stored 500 becomes "500"
            // and then 500, which is passed to DilithiumAvailable.
            string _Cost = _hashShipCode["iapCost"].ToString();

            if (HUDdisplay.DilithiumAvailable(int.Parse(_Cost)) == false)
            {
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();

                UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(27, 0);
                return;
            }

            Hashtable _data1 = new Hashtable();
            _data1.Add("id", 6);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PURCHASEPOPUPS_ENABLE, _data1);
            
        }
        else
        {
            // The selection event carries the code under the key code; the ship screen is raised
            // afterwards.
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_SELECTION, _data);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
        }
    }
}
