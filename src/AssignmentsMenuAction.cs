using UnityEngine;

/// <summary>
/// Assignments menu action.
/// </summary>
public class AssignmentsMenuAction : MonoBehaviour
{
    /// <summary>
    /// On disable.
    /// </summary>
    void OnDisable()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_AssignmentClose, 1.0f, false, 1, -1);
    }

    #region Click Events
    /// <summary>
    /// On click exit.
    /// </summary>
    public void OnClickExit()
    {
        // Re-enables the bottom HUD collider on exit so it takes input again; this assumes the
        // object has a BoxCollider.
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ASSIGNMENTSPANEL_EXIT);
        (UIController.GetSharedInstance ().m_ptrHudBottomCurveBg.GetComponent<BoxCollider> () as BoxCollider).enabled = true;
    }

    /// <summary>
    /// On click exit from exploration.
    /// </summary>
    public void OnClickExitExploration()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ASSIGNMENTSPANEL_EXIT_EXPLORATION);
        (UIController.GetSharedInstance ().m_ptrHudBottomCurveBg.GetComponent<BoxCollider> () as BoxCollider).enabled = true;
    }

    #endregion

    void OnEnable()
    {
    }
}
