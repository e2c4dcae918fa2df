using UnityEngine;

/** -----------------------------------
 * NoOfficersMenuActions
 * Consists of management of the popup screen which occurs when the users 
 * does not have any officers to choose from
 */

public class NoOfficersMenuActions : MonoBehaviour
{
    /**
    * Method which occurs when the user clicks on the abort button
    */
    public void OnClickAbort()
    {
        // Back and Abort both only raise the exit event. Closing the popup is left to the event's
        // listeners.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NOOFFICERS_EXIT);
    }

    public void OnEnable()
    {
        // The device back button acts as Abort while this popup is enabled.
        EventDelegate eventDelegate = new EventDelegate(this, "OnClickAbort");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
    }
}
