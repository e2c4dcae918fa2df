/*
 * Button handlers for the store menu, each playing interface sounds and then raising an
 * EventHandler event that other code acts on. OnEnable registers OnClickReturn as the device
 * back-button action, so the hardware back key behaves like the Return button.
 */
using UnityEngine;

public class StoreMenuAction : MonoBehaviour {
    public void OnClickFederationExchange() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FEDERATIONEXCHANGE_CLICK);
    }

    public void OnClickReturn() {
        // Turns off empty-room tapping before raising the store exit event, so that tapping is
        // already disabled when listeners handle the exit.
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close);

        EmptyRoomClickAction.m_bIsenableTap = false;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_STORE_EXIT);
    }

    public void OnEnable() {
        // The handler is bound by its method name as a string, so renaming OnClickReturn breaks
        // the back button without a compile error.
        EventDelegate backButtonActionDel = new EventDelegate(this, "OnClickReturn");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(backButtonActionDel);
    }
    public void OnClickSpecial() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SPECIAL_CLICK);
    }

    public void OnClickBuild() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization);

        // This event is raised with an explicit null parameter table.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMCLICK, null);
    }

    public void OnClickRecruit() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_RECRUITSCREEN_ENABLE);
    }
}
