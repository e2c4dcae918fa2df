/*
 * Buttons of the series-pack screen. Three info and three purchase handlers read a pack code from
 * a fixed label path under the first child of the UI camera: panels _09, _010 and _011 serve the
 * first, second and third slot. Each sends that code as "code" to either the series-pack info
 * event or the real-purchase event. The remaining buttons only raise navigation events. OnEnable
 * registers OnClickExit for the device back button and refreshes localized costs. The scene
 * hierarchy must contain these exact paths, since each lookup result is used directly.
 */
using UnityEngine;
using System.Collections;

/*
 * This script manages Ship Series Screen
 * It shows ships in series pack.
 * Clicking ship screen buttons will open related ui.
 */
public class ShipSeriesScreen : MonoBehaviour {

    /// <summary>
    /// On click first info.
    /// </summary>
	public void OnClickFirstInfo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap);
		
		// The code is the label's displayed text, so it is whatever the first slot currently
		// shows.
		GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsSeriesScreen/Centerpannel/Centerpannel_09/Label_Code").gameObject;
		string scode =shipcode.GetComponent<UILabel>().text;
		
		Hashtable hashvalue = new Hashtable();
		hashvalue.Add("code",scode);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIES_PACK_INFO,hashvalue);


        // Every info button raises the pack info event first and then the next-generation pack
        // event, in that order.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXTGENERATIONPACK_ENABLE);
	}

    /// <summary>
    /// On click second info.
    /// </summary>
	public void OnClickSecondInfo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap);
		// Same flow as the first info button, reading the second slot's label.
		GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsSeriesScreen/Centerpannel/Centerpannel_010/Label_Code").gameObject;
		string scode =shipcode.GetComponent<UILabel>().text;
		
		Hashtable hashvalue = new Hashtable();
		hashvalue.Add("code",scode);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIES_PACK_INFO,hashvalue);



		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXTGENERATIONPACK_ENABLE);
	}

    /// <summary>
    /// On click third info.
    /// </summary>
	public void OnClickThirdInfo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap);
		// Same flow again, reading the third slot's label.
		GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsSeriesScreen/Centerpannel/Centerpannel_011/Label_Code").gameObject;
		string scode =shipcode.GetComponent<UILabel>().text;
		
		Hashtable hashvalue = new Hashtable();
		hashvalue.Add("code",scode);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIES_PACK_INFO,hashvalue);



		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXTGENERATIONPACK_ENABLE);
	}

    /// <summary>
    /// On click uniforms.
    /// </summary>
	public void OnClickUniforms()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SPECIAL_CLICK);
	}

    /// <summary>
    /// On click ships.
    /// </summary>
	public void OnClickShips()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
	}

    /// <summary>
    /// On click series pack.
    /// </summary>
	public void OnClickSeriesPack()
	{
		// Unlike the other buttons here, series pack, store and exit play no sound.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIESPACKSCREEN_ENABLE);
	}

	public void OnClickFederationExchange()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_STORE);
	}

    /// <summary>
    /// On click exit.
    /// </summary>
	public void OnClickExit()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
	}
	
	
	
	// Use this for initialization
	public void OnEnable ()
	{
		EventDelegate onBackPress = new EventDelegate (this, "OnClickExit");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate (onBackPress);

        // Localized prices are refreshed on every enable, after the back-button handler is
        // registered.
        SeriesPackManager.GetSharedInstance().UpdateLocalisedCost();
	}


    /// <summary>
    /// On click first series pack purchase.
    /// </summary>
    public void OnClickFirstSeriesPackPurchase()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        // Reads the same label as OnClickFirstInfo, so the info and purchase buttons of one slot
        // send the same code.
        GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsSeriesScreen/Centerpannel/Centerpannel_09/Label_Code").gameObject;
        string scode = shipcode.GetComponent<UILabel>().text;

        Hashtable hashvalue = new Hashtable();
        hashvalue.Add("code", scode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_SERIES_PACK, hashvalue);
    }

    /// <summary>
    /// On click second series pack purchase.
    /// </summary>
    public void OnClickSecondSeriesPackPurchase()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
        // Second slot, matching OnClickSecondInfo's label.
        GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsSeriesScreen/Centerpannel/Centerpannel_010/Label_Code").gameObject;
        string scode = shipcode.GetComponent<UILabel>().text;

        Hashtable hashvalue = new Hashtable();
        hashvalue.Add("code", scode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_SERIES_PACK, hashvalue);
    }

    /// <summary>
    /// On click third series pack purchase.
    /// </summary>
    public void OnClickThirdSeriesPackPurchase()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
        // Third slot, matching OnClickThirdInfo's label.
        GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsSeriesScreen/Centerpannel/Centerpannel_011/Label_Code").gameObject;
        string scode = shipcode.GetComponent<UILabel>().text;

        Hashtable hashvalue = new Hashtable();
        hashvalue.Add("code", scode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_SERIES_PACK, hashvalue);
    }
}
