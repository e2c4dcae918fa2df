using UnityEngine;
using System.Collections;

/*
 * This script manages Ship Screen
 * It shows original series ships or seriespack.
 * Clicking ship screen buttons will open related ui.
 */
public class ShipScreenMenuAction : MonoBehaviour {
	
    /// <summary>
    /// On click exit.
    /// </summary>
	public void OnClickExit()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
	}
	
	
	
	// Use this for initialization
	public void OnEnable ()
	{
		// Each time the screen is enabled, the device back button is bound to exit, which goes to
		// the main menu.
		EventDelegate onBackPress = new EventDelegate (this, "OnClickExit");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate (onBackPress);
	}

    /// <summary>
    /// On click federation exchange.
    /// </summary>
    public void OnClickFederationExchange()
    {
        // The close sound plays here, not confirm, as the store replaces this screen.
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_STORE);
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
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIESPACKSCREEN_ENABLE);
	}

    /// <summary>
    /// On click original series info.
    /// </summary>
    public void OnClickOriginalSeriesInfo()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ORIGINALSERIESSHIPINFO_ENABLE);
    }

    /// <summary>
    /// On click next generation series info.
    /// </summary>
    public void OnClickNextGenerationSeriesInfo()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXTGENERATIONSHIPINFO_ENABLE);
    }

    /// <summary>
    /// On click next gen ship purchase.
    /// </summary>
    public void OnClickNextGenShipPurchase()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        // The ship code is read from a label under the first child of the NGUI camera, so the
        // hierarchy path must match the prefab or this throws.
        GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsScreen/Centerpannel/Btn_NextGenPurchase/Label_ShipCode").gameObject;
        string scode = shipcode.GetComponent<UILabel>().text;

        Hashtable hashvalue = new Hashtable();
        hashvalue.Add("code", scode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_SELECTION, hashvalue);
    }

    /// <summary>
    /// On click original ship purchase.
    /// </summary>
    public void OnClickOriginalShipPurchase()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        // Same lookup as the next generation purchase, under a different panel; both send the
        // label text as the ship code.
        GameObject shipcode = UIController.camera_nui.transform.GetChild(0).FindChild("ShipsScreen/Centerpannel/Centerpannel_09/Label_ShipCode").gameObject;
        string scode = shipcode.GetComponent<UILabel>().text;

        Hashtable hashvalue = new Hashtable();
        hashvalue.Add("code", scode);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_SELECTION, hashvalue);
    }

}
