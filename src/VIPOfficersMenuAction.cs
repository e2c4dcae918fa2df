/*
 * Button handlers for the VIP officers menu, each playing a sound and raising an EventHandler
 * event for listeners to act on. OnEnable registers OnClickExit as the device back-button action,
 * so the hardware back key leaves the menu like the exit button.
 */
using UnityEngine;

public class VIPOfficersMenuAction : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

    public void OnClickExit() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);

        // Leaving this menu raises the teleport exit event rather than a menu-specific one.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TELEPORT_EXITCLICK);
    }

    public void OnEnable() {
        // The delegate names OnClickExit as a string, so renaming that method silently unbinds the
        // back key.
        EventDelegate backButtonActionDel = new EventDelegate(this, "OnClickExit");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(backButtonActionDel);
    }

    public void OnClickAvailableVips() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ONCLICK_AVAILABLEVIPS);
    }

    public void OnClickActiveVips() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ONCLICK_ACTIVEVIPS);
    }

    public void OnClickStarBase() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ONCLICK_STARBASE);
    }

    public void OnClickInitiateStory() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ONCLICK_INITATESTORY);
    }
}
