/*
 * Button handlers for the uniforms screen: navigation buttons play a confirm or close sound and
 * raise an EventHandler event. The three pack purchase handlers read the product code from a label
 * inside the special uniform screen and pass it in a Hashtable under the key "code" with the
 * real-purchase event. OnEnable registers OnClickReturn as the device back-button action and
 * refreshes the localised uniform costs each time the screen appears.
 */
using UnityEngine;
using System.Collections;

public class UniformsScreenAction : MonoBehaviour {

    public void OnClickReturn() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
    }
    public void OnEnable() {
        // Bound by method name, so OnClickReturn must keep this exact name for the back key to
        // work.
        EventDelegate backButtonActionDel = new EventDelegate(this, "OnClickReturn");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(backButtonActionDel);

        // Runs on every enable, so prices shown reflect the current localisation whenever the
        // screen reopens.
        UniformSelectionManager.GetSharedInstance().UpdateLocalisedCost();
    }

    public void OnClickShip() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
    }
    public void OnClickSeriesPack() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIESPACKSCREEN_ENABLE);
    }

    public void OnClickFederationExchange() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_STORE);
    }

    #region Wrath_of_KHan
    public void OnClickWrathofKhanPurchase() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        // The code is taken from the label under panel Centerpannel_011 beneath the first child of
        // the NGUI camera; if any node on this path is missing, FindChild returns null and the
        // .gameObject access throws.
        GameObject WoKObjLabel = UIController.camera_nui.transform.GetChild(0).FindChild("SpecialUniformScreen/Pannel/CenterPannel/Centerpannel_011/Label_UniformCode").gameObject;

        string ItemCode = WoKObjLabel.GetComponent<UILabel>().text;
        Hashtable parms = new Hashtable();
        // Listeners of the purchase event read the product code from this "code" key.
        parms.Add("code", ItemCode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_UNIFORM, parms);
    }
    #endregion

    #region NextGenerationUniformPack
    public void OnClickNextGenerationUniformPackPurchase() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        // Same lookup as the other purchase handlers but from panel Centerpannel_010, so each
        // button is tied to its panel by this path.
        GameObject NextObjLabel = UIController.camera_nui.transform.GetChild(0).FindChild("SpecialUniformScreen/Pannel/CenterPannel/Centerpannel_010/Label_UniformCode").gameObject;

        string ItemCode = NextObjLabel.GetComponent<UILabel>().text;
        Hashtable parms = new Hashtable();
        parms.Add("code", ItemCode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_UNIFORM, parms);
    }
    #endregion

    #region OriginalGenerationUniformPack
    public void OnClickOriginalGenerationUniformPackPurchase() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        // Reads from panel Centerpannel_09; reordering or renaming the panels in the scene changes
        // which code is sent.
        GameObject OrignalObjLabel = UIController.camera_nui.transform.GetChild(0).FindChild("SpecialUniformScreen/Pannel/CenterPannel/Centerpannel_09/Label_UniformCode").gameObject;

        string ItemCode = OrignalObjLabel.GetComponent<UILabel>().text;
        Hashtable parms = new Hashtable();
        parms.Add("code", ItemCode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_UNIFORM, parms);
    }
    #endregion

}
