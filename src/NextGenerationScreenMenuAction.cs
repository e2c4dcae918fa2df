/*
 * Handles the next-generation pack screen. Back either unwinds an offer flow (UI state, main menu,
 * offer exit, clearing m_isFromOffer, assignment panel) or returns to the series pack screen. Buy
 * reads the pack code from a label and raises a real-purchase event carrying it.
 */
using UnityEngine;
using System.Collections;

public class NextGenerationScreenMenuAction : MonoBehaviour
{

    public void OnClickBack()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);

        if (MainDriver.GetSharedInstance().m_isFromOffer)
        {
            UIController.GetSharedInstance().SetState(UIController.EUIState.ShipSeriesScreen);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFER_PACK_EXIT);
            // The flag is cleared only after OFFER_PACK_EXIT is raised, so a listener that reads
            // it during that dispatch still sees true.
            MainDriver.GetSharedInstance().m_isFromOffer = false;
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ASSIGNMENTPANEL);
        }
        else
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIESPACKSCREEN_ENABLE);
        }
    }

    public void OnEnable()
    {
        EventDelegate eventDelegate = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
    }

    public void OnClickBuy()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        GameObject lbl_ShipCode = (GameObject)UIController.camera_nui.transform.GetChild(0).FindChild("NextGenerationPackScreen/Label").gameObject;
        string _Code = lbl_ShipCode.GetComponent<UILabel>().text;
        Hashtable _data = new Hashtable();
        _data.Add("code", _Code);
        // The code travels under the key code, the same key NextGenerationInfoMenuAction uses for
        // ship selection.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_SERIES_PACK, _data);
    }
}
