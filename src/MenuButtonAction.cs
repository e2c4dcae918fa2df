/*
 * Handles the main menu's buttons: each handler plays one or two HUD button sounds, and most then
 * raise an event on the shared EventHandler so that the event's listeners switch the panel. While
 * the component is enabled, BackClick is registered as the device back-button delegate, so the
 * hardware back key and the on-screen back button follow one path: show the main menu and start a
 * one-second timer kept in a static field. The two Google achievement handlers check network and
 * Play connection state before starting a login or opening the achievements UI.
 */
using UnityEngine;
using System;

public class MenuButtonAction : MonoBehaviour
{
    /// <summary>
    /// Static, so other code can reach the timer from the latest BackClick. It is null until the
    /// first back click and is replaced on each later one.
    /// </summary>
    public static Timer m_ptrTimerMenuBackclick = null;

    GameObject m_ptrGoogleLoginStatus, m_ptrGooGleAchievementsButton;
    Color32 m_LinkedColor = new Color32(198, 49, 27, 255);
    Color32 m_UnlinkedColor = new Color32(104, 105, 106, 255);
    public static bool fromAchievementButton;
    // Use this for initialization
    void Start()
    {
        // Looked up by path under this object's transform. The hierarchy must contain
        // Menu_Center/Status_GoogleLogin, because .gameObject is read straight off the lookup's
        // result.
        m_ptrGoogleLoginStatus = transform.FindChild("Menu_Center/Status_GoogleLogin").gameObject;
       
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void PurchaseResourcesClick()
    {
        // Close is played before Open, the same pair used by every handler here that opens another
        // panel; BackClick plays only the close sound.
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUDILITHIUM_CLICK);
    }
    public void SocialClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUSOCIAL_CLICK);
    }
    public void AchievementsClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ACHIEVEMENT_CLICK);
    }
    public void SettingsClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_CLICK);
    }
    public void ContactusClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_CONTACTUS_PANEL);
    }
    public void CreditsClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_CREDITS_PANEL);
    }
    public void BackClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);

        // The timer is created after the main-menu event is raised. It lasts 1 second with
        // notification type NONE, and its handle is stored in the static field.
        m_ptrTimerMenuBackclick = TimerController.SharedInstance().AddTimer(1f, Const.NOTIFICATION_TYPE.NONE);

    }

    public void OnEnable()
    {
        // EventDelegate binds by method name string, so renaming BackClick without changing this
        // string would break the device back key for this menu. Registration repeats on every
        // enable.
        EventDelegate eventDelegate = new EventDelegate(this, "BackClick");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
    }
	
    public void GalleryClick()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GALLERY_CLICK);
    }

    public void OnClickGoogleAchievementsLogin()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);


        // With no connection, a native OK popup is shown and nothing else is tried. The popup is
        // first pointed at the UI root object and initialised, the same three steps used before
        // every popup in these menus.
        if (!Utility.isInternetAvailable())
        {
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();

            UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
            return;
        }

        // When not connected, this click only starts a login and does not show the achievements
        // UI; a second click after connecting is what opens it.
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
        {
            ST_GPAchievements.getInstance().loginGPServices();
        }

        else
        {
            // The check only skips rewriting a flag that is already true; either way the flag is
            // true before the UI is requested.
            if (!ST_GPAchievements.showGoogleAchievementUINow)
            {
                ST_GPAchievements.showGoogleAchievementUINow = true;
            }
            ST_GPAchievements.getInstance().showAchivmentsUI();
        }
    }

    public void OnClickShowGoogleAchievements()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open);


        // Unlike OnClickGoogleAchievementsLogin, this has no network check and does nothing while
        // not connected.
        if (ST_GPAchievements.getInstance().isConnected())
        {
            ST_GPAchievements.getInstance().showAchivmentsUI();
        }
    }
}
