/*
 * Handles the achievements screen buttons. The back action leaves the screen through UIController,
 * and it is also bound to the device back button each time the component is enabled. The Game
 * Center action opens the Google Play achievements view, but first checks network access and signs
 * in when not connected.
 */
using System;
using UnityEngine;

/// <summary>
/// Achievements menu action.
/// </summary>
public class AchievementsMenuAction : MonoBehaviour
{
    GameObject m_ptrGameCenterButton = null;


    #region Device BackButton Actions
    /// <summary>
    /// On click back.
    /// </summary>
    public void OnClickBack()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        UIController.GetSharedInstance ().SetState (UIController.EUIState.AchievementScreenExit);
        EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_MENU_CLICK);
    }

    public void OnEnable()
    {
        // The delegate finds OnClickBack by its name string, so renaming that method breaks the
        // device back button without a compile error.
        EventDelegate backButtonEventDelegate = new EventDelegate (this, "OnClickBack");
        UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (backButtonEventDelegate);
    }

    #endregion
    public void Start()
    {
    }



    #region Click events
    /// <summary>
    /// On click game center.
    /// </summary>
    public void OnClickGameCenter()
    {
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
        
		if (Utility.isInternetAvailable () != true) {
			
			// The shared popup is pointed at the UI root object and initialized before the native
			// OK alert is shown.
			UIController.GetSharedInstance ().GetPopupSharedInstance ().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance ().GetPopupSharedInstance ().Init ();
			UIController.GetSharedInstance ().GetPopupSharedInstance ().okNativePopup (Const.NO_NETWORK_ALERT_TITLE, 
			                                                                           Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
			
			return;

		}

        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) 
        {
            // Sets a flag shared with MenuButtonAction before login starts; no achievements UI is
            // shown in this branch.
            MenuButtonAction.fromAchievementButton = true;
            ST_GPAchievements.getInstance ().loginGPServices ();
        } 
        else 
        {
            if (ST_GPAchievements.showGoogleAchievementUINow == false) 
            {
                ST_GPAchievements.showGoogleAchievementUINow = true;
            }

            ST_GPAchievements.getInstance ().showAchivmentsUI ();
        }
    }
    #endregion
}
