/*
 * Runs the sick bay panel: it keeps the list of sick crew avatars, puts them on beds, pauses work
 * on the rooms they left, and restores them when their heal timer ends. GetSharedInstance creates
 * one shared instance on first call. Its constructor subscribes to seven event ids and binds the
 * panel's child objects, and after that all work happens in Event_Handler_Callback.
 * EVENT_SHOWSICKCREW_INSICKBAY fills listSickCrews and calls SetSickCrewConditions for each
 * avatar, heal clicks start heal timers, and EVENT_TIMER_DESTROYED matches the finished timer to
 * an avatar and runs HealSickcrew, which reverses those conditions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SickCrewManager : IEventListener
{
    /// <summary>
    /// Index into listSickCrews of the avatar the panel shows; GetSelectedAvatar reads it
    /// unchecked, so it must stay below the list count.
    /// </summary>
    public int sickCrewpanelIndex;
    private static GameObject panel;
    /// <summary>
    /// Set to true by the arrow clicks and the individual heal click; nothing in this class sets it
    /// back to false.
    /// </summary>
    public static bool g_bisclickedArrow = false;
    /// <summary>
    /// Holder of the TextCrew label; ParseSickData and Update write the heal countdown or "CREW"
    /// into it.
    /// </summary>
    private GameObject crew;
    /// <summary>
    /// ParseSickData shows exactly one of individualSpeedup and normalheal, choosing by whether the
    /// selected avatar is already healing.
    /// </summary>
    private GameObject individualSpeedup;
    private GameObject normalheal;
    private static SickCrewManager m_ptrISickManager = null;
    /// <summary>
    /// Avatars now in the sick bay; position i maps to bed i and to sick bay slot i + 1 in
    /// SessionManager.
    /// </summary>
    public List<Avatar> listSickCrews = new List<Avatar>();
    /// <summary>
    /// Work tiles whose room timer was paused because their assigned crew fell sick; HealSickcrew
    /// removes a tile when that crew returns to it.
    /// </summary>
    public List<Tile> listNocrewforworkSchedule = new List<Tile>();
    /// <summary>
    /// Only the x and y of each entry are used when placing avatars; z is replaced by -150.
    /// </summary>
    Vector3[] bedPositions = new Vector3[4];
    public SickCrewManager()
    {
        // Events are registered before the panel is bound; if GetSickCrewBayPanel returns null,
        // SetCrewPanel throws on panel.transform.
        RegisterEvents();
        SetCrewPanel(UIController.GetSharedInstance().GetSickCrewBayPanel());
    }
    void LoadbedPositions()
    {
        bedPositions[0] = new Vector3(0.07524404f, -0.08565816f, -58.43037f);
        bedPositions[1] = new Vector3(0.83655f, -0.05991602f, -58.43037f);
        bedPositions[2] = new Vector3(-0.04268996f, 0.204386f, -5f);
        bedPositions[3] = new Vector3(0.6422065f, 0.204386f, -5f);
    }
    public void SetCrewPanel(GameObject sickPanel)
    {
        panel = sickPanel;
        // Transform.FindChild returns null for a missing path, so a renamed child makes
        // .gameObject throw here.
        individualSpeedup = panel.transform.FindChild("BottomAnchor/BottomPanel03").gameObject;
        crew = panel.transform.FindChild("BottomAnchor/BottomPanel03Crew").gameObject;
        normalheal = panel.transform.FindChild("BottomAnchor/BottomPanel03Heal").gameObject;
    }
    public void Update()
    {
        // Refreshes the countdown on each call, but only while the panel is visible, an avatar is
        // selected, it is healing and the speedup panel is showing.
        if (panel.activeSelf && GetSelectedAvatar() != null)
        {
            if (GetSelectedAvatar().m_bIshealing && individualSpeedup.activeSelf)
            {
                crew.transform.Find("TextCrew").GetComponent<UILabel>().text = "HEALING IN :" + GetSelectedAvatar().m_ptrHealtimer.GetFormattedTimeRemaining().formattedTime;
            }
        }
    }
    #region EventHandling
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKLEFT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKRIGHT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INSTANTHEAL_CLICKYES, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOWSICKCREW_INSICKBAY, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
    }
    /// <summary>
    /// Must list the same ids as RegisterEvents so that no subscription is left behind.
    /// </summary>
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKLEFT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKRIGHT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INSTANTHEAL_CLICKYES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOWSICKCREW_INSICKBAY, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
    }
    /// <summary>
    /// Puts the panel into one of two modes for the given avatar: a countdown with the speedup
    /// panel, or "CREW" with the heal panel.
    /// </summary>
    public void ParseSickData(Avatar info)
    {
        if (info.m_bIshealing)
        {
            crew.transform.Find("TextCrew").GetComponent<UILabel>().text = "HEALS IN :" + info.m_ptrHealtimer.GetFormattedTimeRemaining().formattedTime;
            individualSpeedup.gameObject.SetActive(true);
            normalheal.gameObject.SetActive(false);
        }
        else
        {
            crew.transform.Find("TextCrew").GetComponent<UILabel>().text = "CREW";
            individualSpeedup.gameObject.SetActive(false);
            normalheal.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Reverses SetSickCrewConditions for one avatar and removes it from the sick bay; the
    /// isinstant flag is not read.
    /// </summary>
    void HealSickcrew(Avatar info, bool isinstant)
    {
        info.SetActive(true);
        info.ResumeTimer();

        // The icon is the marker that ContainsNotification checks, so removing it lets the avatar
        // be taken into the sick bay again later.
        if (info.GetAvatarGameObject().transform.FindChild("NotificationIcon(Clone)") != null)
        {
            UnityEngine.Object.Destroy(info.GetAvatarGameObject().transform.FindChild("NotificationIcon(Clone)").gameObject);
        }

        // Restores the state saved by SaveStateToHolder, then returns the avatar to its origin
        // tile and reparents it under that tile's Room.
        info.RestoreToPreviousState();
        info.SetCurrentTile(info.GetOriginTile(), true);
        info.GetAvatarGameObject().transform.parent = info.GetOriginTile().m_pGameObjectPtr.transform.FindChild("Room").transform;
        info.SetAvatarAsSick(false);
        // The avatar goes back to its previous work tile only if the HealCrew marker is there,
        // which means SetSickCrewConditions paused that tile. In that case the tile timer resumes,
        // the avatar moves from the free list to the busy list, and the collider is turned back
        // on.
        if (info.GetPreoccupiedTileb4sick() !=null)
        {
            if (info.GetPreoccupiedTileb4sick().m_ptrICurrentRoom.GetTileTimer() != null)
            {
                if (checktextblink(info.GetPreoccupiedTileb4sick()))
                {
                    info.GetPreoccupiedTileb4sick().m_ptrICurrentRoom.GetTileTimer().ResumeTimer(true);
                    DestroyHealCrewetext(info.GetPreoccupiedTileb4sick());
                    CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Add(info);
                    CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove(info);
                    info.GetPreoccupiedTileb4sick().m_pGameObjectPtr.collider.enabled = true;
                    info.SetCurrentTile(info.GetPreoccupiedTileb4sick(), true);
                    info.GetAvatarGameObject().transform.parent = info.GetPreoccupiedTileb4sick().m_pGameObjectPtr.transform.FindChild("Room").transform;
                    if (listNocrewforworkSchedule.Contains(info.GetPreoccupiedTileb4sick()))
                    {
                        listNocrewforworkSchedule.Remove(info.GetPreoccupiedTileb4sick());
                    }
                }
            }
        }
        if (info.m_bIshealing)
        {
            info.m_bIshealing = false;
        }
        // Keeps the index within the list, which shrinks below. Example: three sick with index 2;
        // after a heal the index is 1 and two remain.
        if (sickCrewpanelIndex > 0)
        {
            sickCrewpanelIndex--;
        }

        // Gives back the available crew slot taken in EVENT_SHOWSICKCREW_INSICKBAY, but only when
        // the avatar is not busy.
        if (!CharacterControl.SharedInstance().CheckisCrewbusy(info))
        {
            HUDdisplay.g_iAvailableCrew += 1;
            HUDdisplay.GetSharedInstance().GetAvailableCrewText().text = HUDdisplay.g_iAvailableCrew + "/" + HUDdisplay.g_iTotalCrew;
        }
        if (listSickCrews.Contains(info))
        {
            listSickCrews.Remove(info);
        }
        // Frees the avatar's slot in the saved session data, matching the AddSickCrew calls.
        SessionManager.SharedInstance().RemoveSickCrew(info);
    }

    public void Event_Handler_Callback(EventId type, System.Object data)
    {
        switch (type)
        {
            case EventId.EVENT_SICKCREWPANEL_CLICKLEFT:
                // Left arrow stops at index 0. The flag is set even when the index does not move.
                if (sickCrewpanelIndex > 0)
                {
                    sickCrewpanelIndex--;
                    ParseSickData(listSickCrews[sickCrewpanelIndex]);
                }
                g_bisclickedArrow = true;
                break;
            case EventId.EVENT_SICKCREWPANEL_CLICKRIGHT:
                // Right arrow stops at Count - 1; with an empty list that is -1, so nothing moves.
                if (sickCrewpanelIndex < listSickCrews.Count - 1)
                {
                    sickCrewpanelIndex++;
                    ParseSickData(listSickCrews[sickCrewpanelIndex]);
                }
                g_bisclickedArrow = true;
                break;
            case EventId.EVENT_TIMER_DESTROYED:
                // Finds each sick avatar whose heal timer is the one that ended, heals it, and
                // sends the UI back to the main menu if the sick crew panel is open.
                Timer timer = (Timer)data;
                for (int i = 0; i < listSickCrews.Count; i++)
                {
                    if (listSickCrews[i].m_ptrHealtimer == timer)
                    {

                        HealSickcrew(listSickCrews[i], false);

                        if (UIController.GetSharedInstance().m_ptrSickCrewPanel.activeSelf)
                        {
                            UIController.GetSharedInstance().SetState(UIController.EUIState.MainMenu);
                        }
                    }
                }
                break;
            case EventId.EVENT_INSTANTHEAL_CLICKYES:
                // The loop runs until listSickCrews is empty. Each pass gives the first avatar a
                // heal timer with no notification, cancels its pending notification keyed by crew
                // id, and sets its remaining time to the current time.
                while (listSickCrews.Count > 0)
                {
                    listSickCrews[0].m_bIshealing = true;
                    listSickCrews[0].m_ptrHealtimer = TimerController.SharedInstance().AddTimer(Const.g_SCrewHealing_Time, Const.NOTIFICATION_TYPE.NONE, null);
                    Utility.cancleNotification(listSickCrews[0].GetCrewUniqueId().ToString());
                    listSickCrews[0].m_ptrHealtimer.SetRemainingTimetoCurrent(null);

                }
                // Logs the instant heal with the current level and its dilithium cost.
                Hashtable eventDetails = new Hashtable();

                eventDetails.Add("Current_level", HUDdisplay.GetCurrentLevel());
                eventDetails.Add("Dilithiumcost", UIController.GetSharedInstance().GetDilithiumCntforInstantHeal());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Instant_Heal_Sick_Crew", eventDetails);
                eventDetails.Clear();
                break;
            case EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL:
                // The healing flag is set before the avatar is checked. A timer starts only when
                // the event's Avatar matches the selection, and "Duration" must be a boxed float
                // or the cast throws.
                GetSelectedAvatar().m_bIshealing = true;
                Hashtable data2 = data as Hashtable;
                if (((Avatar)data2["Avatar"]) == GetSelectedAvatar())
                {
                    float duration = (float)data2["Duration"];
                    // The notification key is the crew unique id, the same string the speedup and
                    // instant heal paths use to cancel it.
                    GetSelectedAvatar().m_ptrHealtimer = TimerController.SharedInstance().AddTimer(duration, Const.NOTIFICATION_TYPE.CREW_HEALING, GetSelectedAvatar().GetCrewUniqueId().ToString());
                    SessionManager.SharedInstance().AddSickCrew(GetSelectedAvatar(), sickCrewpanelIndex + 1);

                }
                ParseSickData(GetSelectedAvatar());
                Hashtable eventDetails2 = new Hashtable();
                eventDetails2.Add("Current_level", HUDdisplay.GetCurrentLevel());
                eventDetails2.Add("Dilithiumcost", "0");
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Heal_Sick_Crew", eventDetails2);
                eventDetails2.Clear();
                g_bisclickedArrow = true;
                break;
            case EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP:
                // Charges the speedup cost and then sets the running heal timer's remaining time
                // to the current time, after its scheduled notification is cancelled.
                HUDdisplay.ChangeCostValues(false, 0, 0, 0, 1, 0);

                Utility.cancleNotification(GetSelectedAvatar().GetCrewUniqueId().ToString());
                GetSelectedAvatar().m_ptrHealtimer.SetRemainingTimetoCurrent(null);
                Hashtable eventDetails3 = new Hashtable();
                eventDetails3.Add("Current_level", HUDdisplay.GetCurrentLevel());
                eventDetails3.Add("Dilithiumcost", "1");
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Heal_Sick_Crew_Speedup", eventDetails3);
                eventDetails3.Clear();
                break;
            case EventId.EVENT_SHOWSICKCREW_INSICKBAY:
                // Records the count before new avatars are added, so that only the new ones reduce
                // the available crew count below.
                int firstNewSickCrew = listSickCrews.Count;

                if (listSickCrews.Count > 0)
                {

                    // When the bay already has avatars, only those without a notification icon are
                    // added; avatars with an icon were set up by an earlier show.
                    for (int i = 0; i < Avatar.GetSickCrewList().Count; i++)
                    {

                        if (!ContainsNotification(Avatar.GetSickCrewList()[i]))
                        {

                            listSickCrews.Add(Avatar.GetSickCrewList()[i]);

                            SetSickCrewConditions(Avatar.GetSickCrewList()[i]);
                        }
                    }

                }
                else
                {
                    
                    // When the bay is empty, the whole sick crew list is taken and every entry is
                    // set up; firstNewSickCrew is 0, so all of them count as new.
                    listSickCrews = Avatar.GetSickCrewList();
                    
                    if (listSickCrews.Count > 0)
                    {
                        
                        SetSickCrewConditions(listSickCrews[0]);
                    }
                    if (listSickCrews.Count > 1)
                    {
                        for (int i = 1; i < listSickCrews.Count; i++)
                        {
                            SetSickCrewConditions(listSickCrews[i]);
                        }
                    }
                }

                LoadbedPositions();

                for (int i = 0; i < listSickCrews.Count; i++)
                {
                    // Only the first four avatars get beds. The scale check mirrors each avatar
                    // once, so showing the bay again does not flip it back.
                    if (i < 4)
                    {

                        listSickCrews[i].GetAvatarGameObject().transform.localPosition = new Vector3(bedPositions[i].x, bedPositions[i].y, -150);
                        Vector3 scale = listSickCrews[i].GetAvatarGameObject().transform.localScale;
                        if (scale.x > 0)
                        {
                            listSickCrews[i].GetAvatarGameObject().transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
                        }

                        // Bed slots are numbered 1 to 4 in SessionManager, one above the list
                        // index.
                        SessionManager.SharedInstance().AddSickCrew(listSickCrews[i], i + 1);

                    }
                    // Available crew is clamped at zero. Example: 2 available and 3 new idle sick
                    // avatars gives 1, then 0, then 0.
                    if (i >= firstNewSickCrew && !CharacterControl.SharedInstance().CheckisCrewbusy(listSickCrews[i]))
                    {
                        if (HUDdisplay.g_iAvailableCrew > 0)
                        {
                            HUDdisplay.g_iAvailableCrew -= 1;
                        }
                        HUDdisplay.GetSharedInstance().GetAvailableCrewText().text = HUDdisplay.g_iAvailableCrew + "/" + HUDdisplay.g_iTotalCrew;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// True when the avatar already carries the icon that SetSickCrewConditions attaches, meaning
    /// it is already in the bay.
    /// </summary>
    bool ContainsNotification(Avatar avatar)
    {

        if (avatar.GetAvatarGameObject().transform.FindChild("NotificationIcon(Clone)") != null)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Takes the avatar out of play and assigns it to the tile at grid position 28, 9. The tile it
    /// was working at is a walking avatar's target tile, otherwise its current tile.
    /// </summary>
    void SetSickCrewConditions(Avatar sickCrew)
    {
        Tile tile = Tile.getTilePtr(28, 9);

        Tile preOccupiedTile = null;
        if (sickCrew.GetState() == E_AVATAR_STATES.STATE_WALK)
        {
            preOccupiedTile = sickCrew.GetTargetTile();
        }
        else
        {
            preOccupiedTile = sickCrew.GetCurrentOccupiedTile();
        }
        if (preOccupiedTile != null)
        {
            if (preOccupiedTile.m_ptrICurrentRoom != null)
            {
                if (preOccupiedTile.m_ptrICurrentRoom.GetTileTimer() != null)
                {
                    // Only a tile with a room timer in ResourceAssign state is paused. It gets the
                    // HealCrew marker, loses its busy avatar and collider, and is recorded once in
                    // listNocrewforworkSchedule.
                    if (preOccupiedTile.getTileState() == Tile.ETileState.ResourceAssign)
                    {

                        preOccupiedTile.m_ptrICurrentRoom.GetTileTimer().PauseTimer();

                        CreateHealcrewText(preOccupiedTile);
                        CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove(sickCrew);
                        preOccupiedTile.m_pGameObjectPtr.collider.enabled = false;
                        if (!listNocrewforworkSchedule.Contains(preOccupiedTile))
                        {
                            listNocrewforworkSchedule.Add(preOccupiedTile);
                        }
                    }
                }
            }
        }
        // The saved tile and holder state are what HealSickcrew later reads to put the avatar
        // back.
        sickCrew.SetPreoccupiedtileb4sick(preOccupiedTile);
        tile.setAssignedCrewforSickBay(sickCrew);
        sickCrew.SaveStateToHolder();
        sickCrew.SetState(E_AVATAR_STATES.STATE_SICK_OR_DYING_BED);
        sickCrew.SetActive(false);
        sickCrew.ClearTimer();
        // Set Notification on Avatar....
        GameObject gameObject = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Loader/NotificationIcon");
        gameObject.transform.parent = sickCrew.GetAvatarGameObject().transform;
        gameObject.transform.localPosition = new Vector3(0, -5, 0);

    }
    /// <summary>
    /// Named HealCrew so that checktextblink and DestroyHealCrewetext can find it at Room/HealCrew.
    /// </summary>
    private void CreateHealcrewText(Tile tile)
    {
        GameObject healText = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/HealCrew");
        healText.transform.parent = tile.m_pGameObjectPtr.transform.FindChild("Room");
        healText.transform.localPosition = new Vector3(0, -0.465f, -250);
        healText.name = "HealCrew";
    }
    /// <summary>
    /// True while the tile carries the HealCrew marker, which means its timer was paused for a sick
    /// avatar.
    /// </summary>
    private bool checktextblink(Tile tile)
    {
        if (tile.m_pGameObjectPtr.transform.FindChild("Room/HealCrew") != null)
        {
            return true;
        }
        return false;
    }
    private void DestroyHealCrewetext(Tile tile)
    {
        Transform healText = tile.m_pGameObjectPtr.transform.FindChild("Room/HealCrew");
        if (healText != null)
        {
            UnityEngine.Object.Destroy(healText.gameObject);
        }
    }
    /// <summary>
    /// Null for an empty bay. Otherwise the list is indexed without a range check.
    /// </summary>
    public Avatar GetSelectedAvatar()
    {
        if (listSickCrews.Count > 0)
        {
            return listSickCrews[sickCrewpanelIndex];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Creates the instance on first call, which runs the constructor and registers its events.
    /// </summary>
    public static SickCrewManager GetSharedInstance()
    {
        if (m_ptrISickManager == null)
        {
            m_ptrISickManager = new SickCrewManager();
        }
        return m_ptrISickManager;
    }
    /// <summary>
    /// Only removes the event subscriptions; the static instance stays set, so GetSharedInstance
    /// returns this unsubscribed object.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }
    #endregion
    public void OnDisable()
    {
        Destroy();
    }
}
