using UnityEngine;

/// <summary>
/// Cheat challenges click action.
/// </summary>
public class CheatChallengesClickAction : MonoBehaviour 
{
    #region Click events
    /// <summary>
    /// On clickexit.
    /// </summary>
    public void OnClickexit()
    {
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SHOW_MAINMENU);
    }

	/// <summary>
	/// Registers OnClickexit by method name, so renaming that method breaks the device back button.
	/// </summary>
	public void OnEnable()
	{
        EventDelegate backButtonEventDelegate = new EventDelegate (this, "OnClickexit");
        UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (backButtonEventDelegate);
	}

    /// <summary>
    /// Ons the click away missions.
    /// </summary>
    public void OnClickAwayMissions()
	{
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_AWAYMISSIONS_SCROLL);
	}

    /// <summary>
    /// Ons the click redalerts.
    /// </summary>
    public void OnClickRedalerts()
	{
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_REDALERTS_SCROLL);
	}

    /// <summary>
    /// Ons the click episodes.
    /// </summary>
    public void OnClickEpisodes()
	{
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_EPISODES_SCROLL);
	}

    /// <summary>
    /// On click clear save.
    /// </summary>
    public void OnClickClearSave()
	{
		SessionManager.SharedInstance ().ClearAllData ();
	}
    #endregion
}
