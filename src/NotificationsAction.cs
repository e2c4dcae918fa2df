/*
 * Shows three notification switches (exploration, task and healed) and flips each one when it is
 * clicked. Start finds the three buttons under Menu_Center and passes them to
 * SetStatusButtonOnStart. That method copies the UIController flags into the shared static toggles
 * and paints each button. Each click handler plays a sound and raises its toggle event through
 * EventHandler. It then flips the matching static, repaints the button and saves 1 or 0 in
 * PlayerPrefs. The button fields are set only in Start, so the click handlers depend on Start
 * having run.
 */
using UnityEngine;

public class NotificationsAction : MonoBehaviour
{

    /// <summary>
    /// Texts that SetStatusButton writes into each button's Text_StatusOn label; the same label
    /// holds both states.
    /// </summary>
    private const string ON_Status = "STATUS:ON";
    private const string OFF_Status = "STATUS:OFF";
    private GameObject m_ptrExplorationStatus;
    private GameObject m_ptrTaskStatus;
    private GameObject m_ptrHealedStatus;
    /// <summary>
    /// Sprite tint for a button in the on state; m_UnlinkedColor below is the tint for the off
    /// state.
    /// </summary>
    private Color32 m_LinkedColor = new Color32(198,49,27,255);
    private Color32 m_UnlinkedColor = new Color32(104,105,106,255);
    /// <summary>
    /// These statics start true and are set false in OnDestroy; Start sets them again from the
    /// flags the buttons are painted from.
    /// </summary>
    public static bool g_bTaskStatus=true;
    public static bool g_bHealedStatus=true;
    public static bool g_bExplorationStatusOn=true;


    // Use this for initialization
    void Start()
    {

        m_ptrTaskStatus = transform.FindChild("Menu_Center/Btn_StatusTask").gameObject;
        m_ptrHealedStatus = transform.FindChild("Menu_Center/Btn_StatusHealed").gameObject;
        m_ptrExplorationStatus = transform.FindChild("Menu_Center/Btn_StatusExploration").gameObject;
        // Buttons are painted from the UIController flags, and the static toggles above are set
        // to match them.
        SetStatusButtonOnStart();

    }
    void OnDestroy()
    {
        // Clearing the toggles here does not decide the next instance's first click; its Start
        // sets them again.
        g_bTaskStatus = false;
        g_bHealedStatus = false;
        g_bExplorationStatusOn = false;
    }
    /// <summary>
    /// Raises the settings-click event. OnEnable also binds this method to the device back button,
    /// so both routes behave the same.
    /// </summary>
    public void OnClickBack()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_SETTINGS_CLICK);
    }
    public void OnEnable()
    {
        // NGUI's EventDelegate finds the method by its name string, so renaming OnClickBack would
        // break the device back binding without a compile error.
        EventDelegate OnEscapePress = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(OnEscapePress);
    }
    public void OnClickExploration()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        //ExplorationToggle
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_EXPLORATION_MISSION_NOTIFICATION_TOGGLE);
        // The toggle event is raised before the local flip, so the static flag and the saved pref
        // change only after it.
        ExplorationOnOff();
    }

    public void OnClickTask()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        //TaskToggle
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_TASK_COMPLETED_NOTIFICATION_TOGGLE);
        TaskOnOff();
    }
    public void OnClickHealed()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        //Healed toggle
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_HEAL_NOTIFICATION_TOGGLE);
        HealedOnOff();
    }

    void SetStatusButtonOnStart()
    {

        bool ststusAll = UIController.GetSharedInstance().g_bIsExplorationNotificationTypeStatus;
        g_bExplorationStatusOn = ststusAll;
        SetStatusButton(ststusAll,m_ptrExplorationStatus);
        bool statusTask = UIController.GetSharedInstance().g_bIsTasksNotificationTypeStatus;
        g_bTaskStatus = statusTask;
        SetStatusButton(statusTask, m_ptrTaskStatus);
        // The healed button starts from the all-notifications flag, and HealedOnOff saves to the
        // "allNotification" key, so this button works on that one setting.
        bool statusHeal = UIController.GetSharedInstance().g_bIsAllNotificationTypeStatus;
        g_bHealedStatus = statusHeal;
        SetStatusButton(statusHeal, m_ptrHealedStatus);

    }
    /// <summary>
    /// Flips the task flag, repaints its button and saves 1 or 0. For example, from true the flag
    /// becomes false, the label reads STATUS:OFF, the sprite turns grey and "tasksNotifications" is
    /// set to 0.
    /// </summary>
    void TaskOnOff()
    {
        if (g_bTaskStatus == true)
        {
            g_bTaskStatus = false;
            SetStatusButton(g_bTaskStatus, m_ptrTaskStatus);
            PlayerPrefs.SetInt("tasksNotifications", 0);
        }
        else
        {
            g_bTaskStatus = true;
            SetStatusButton(g_bTaskStatus, m_ptrTaskStatus);
            PlayerPrefs.SetInt("tasksNotifications", 1);
        }
    }
    void HealedOnOff()
    {
        if (g_bHealedStatus == true)
        {
            g_bHealedStatus = false;
            SetStatusButton(g_bHealedStatus, m_ptrHealedStatus);
            PlayerPrefs.SetInt("allNotification", 0);

        }
        else
        {
            g_bHealedStatus = true;
            SetStatusButton(g_bHealedStatus, m_ptrHealedStatus);
            PlayerPrefs.SetInt("allNotification", 1);
        }
    }
    /// <summary>
    /// Same flip as TaskOnOff, applied to the exploration button and saved under
    /// "explorationNotifications".
    /// </summary>
    void ExplorationOnOff()
    {
        if (g_bExplorationStatusOn == true)
        {
            g_bExplorationStatusOn = false;
            SetStatusButton(g_bExplorationStatusOn, m_ptrExplorationStatus);
            PlayerPrefs.SetInt("explorationNotifications",0);


        }
        else
        {
            g_bExplorationStatusOn = true;
            SetStatusButton(g_bExplorationStatusOn, m_ptrExplorationStatus);
            PlayerPrefs.SetInt("explorationNotifications", 1);
        }
    }
    /// <summary>
    /// The button needs a UISprite and a child named Text_StatusOn with a UILabel, or the lookups
    /// fail. True paints the ON text with the linked tint; false paints the OFF text with the
    /// unlinked tint.
    /// </summary>
    void SetStatusButton(bool flag,GameObject button)
    {
        if (flag == true)
        {
            button.transform.FindChild("Text_StatusOn").GetComponent<UILabel>().text = ON_Status;

            button.GetComponent<UISprite>().color = m_LinkedColor;

        }
        else
        {
            button.transform.FindChild("Text_StatusOn").GetComponent<UILabel>().text = OFF_Status;

            button.GetComponent<UISprite>().color = m_UnlinkedColor;

        }
    }
}
