/*
 * Handles the continue button on the daily bonus screen, and the device back button through the
 * delegate added in OnEnable: it raises the bonus-complete event, then starts the queued
 * assignments, or asks for the assignment panel when none are queued.
 */
using UnityEngine;

public class DailyBonusAction : MonoBehaviour {

	public void ContinueClick()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm,1.0f);
       
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DAILY_BONUS_ANIMATION_COMPLETED);
        if (AssignmentManager.GetSharedInstance().GetAssignmentstoTriggerlist().Count > 0)
        {
            AssignmentManager.GetSharedInstance().TriggerAssignmentsPanelatStart();
        }
        else
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ASSIGNMENTPANEL);
        }
	}

    public void OnEnable()
    {
        EventDelegate del = new EventDelegate(this, "ContinueClick");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(del);
    }

}
