/*
 * Runs one officer's multi-step story. The story is a list of entity steps, indexed by
 * m_iStoryCount, that the officer works through one at a time before a final reward can be
 * collected. A new story opens an info popup through CreateInfoPopUp, and a saved story is rebuilt
 * from a session hashtable by the four-argument constructor. Room steps send the officer to a
 * target room, where LoadTimerRing, driven by Update, starts a timer and a loader ring. Steps with
 * catCode oc11, oc12 or oc13 instead start an episode, red alert or away mission.
 * Event_Handler_Callback advances the steps when a timer or task finishes, progress is saved
 * through SessionManager using the table built by GetCurrentStoryDetails, and the static touch
 * flag and speed-up bar are shared by all instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OfficerStory : IEventListener {
    /// <summary>
    /// Interval in seconds of the label timer. Each time it fires, the room-name label switches
    /// between white and red, so one full white-red-white cycle takes 1 second.
    /// </summary>
    private const float				m_blinkTime = 0.5f;

    public OfficerStoryInfo			m_OfficerStoryInfo;
    private QuadrantSystemInfo		m_QuadrantSystemInfo;
    private ExplorationMapMenuAction m_ExplorationMap;

    /// <summary>
    /// Officer carrying out the story. For a new story it is first set when SetOfficerImageInPopUp
    /// has to resolve the officer itself, or later by OnClickEngage.
    /// </summary>
    public Avatar					m_officerAvatar;
    public GameObject				m_StoryInfoPopUp;
    public GameObject				m_LoadingIcon;
    public GameObject				m_NotificationIcon;
    /// <summary>
    /// Index of the current step in m_OfficerStoryInfo.entities. A value below entities.Count means
    /// a step is pending or running, and a value equal to entities.Count is the reward stage.
    /// Example: with 3 entities, 0, 1 and 2 are steps and 3 means rewards.
    /// </summary>
    public int						m_iStoryCount;
    /// <summary>
    /// Room the officer works in for the current step, saved as LowestPoint; m_PreviousRoom is the
    /// room it came from, saved as SourcePoint.
    /// </summary>
    public Tile						m_DestinationRoom;
    public Tile                     m_PreviousRoom;
    public bool						m_bLoaderCompleted = false;
    public bool						m_IsStoryComplete = false;
    
    /// <summary>
    /// While true, Update stops calling LoadTimerRing and taps on the avatar are ignored. After
    /// construction it changes only through PauseStory and ResumeStory.
    /// </summary>
    bool							m_bIsPaused;

    private UILabel					m_StoryInfoDescription;
    private UILabel					m_StoryInfoOfficerName;
    private UILabel					m_StoryInfoRoomName;
    private UILabel					m_StoryInfoTitle;
    private UILabel					m_StoryInfoTime;
    private UILabel					m_StoryInfoItemDescription;
    private UILabel					m_StoryInfoTextRequirements;
    private UILabel                 m_StoryinfoEngageText;
    private UILabel                 m_StoryInfoCommand;
    private UILabel                 m_StoryInfoResearch;
    private UILabel                 m_StoryInfoPower;
    private BoxCollider				m_StoryInfoEngageButtonCollider;
    private BoxCollider				m_StoryInfoDelayButtonCollider;
    private BoxCollider				m_NotificationIconCollider;
    private RedAlertInfo			m_RedAlertTask;
    private EpisodesInfo			m_EpisodeTask;
    private AwayMissionInfo			m_AwayMissionTask;

    /// <summary>
    /// Timer of the running room step. Null means no room step is counting. EVENT_FIRST relies on
    /// this to choose between reopening the popup and showing the speed-up panel, and
    /// GetCurrentStoryDetails saves a CompletedDate only while it is set.
    /// </summary>
    private Timer					m_StoryTimer;
    /// <summary>
    /// Short timer that drives the blinking warning label; the handler recreates it each time it
    /// fires.
    /// </summary>
    private Timer					m_labelTimer;
    
    /// <summary>
    /// Gate for the popup's Engage and Delay buttons. The first constructor clears it, and it turns
    /// true only when m_RegisterEventTimer fires one second later, so a tap in that second does not
    /// press a button of the popup that was just opened.
    /// </summary>
    private bool                    m_bIsStartTouch = true;
    private Timer                   m_RegisterEventTimer;

    private Timer					m_RegisterTouchTimer;

    /// <summary>
    /// Static, so it blocks avatar taps for every OfficerStory at once. It is cleared when the
    /// speed-up panel closes on touch end and set again when m_RegisterTouchTimer fires one second
    /// later.
    /// </summary>
    public static bool              m_bCanOfficerTakeTouch = true;

    /// <summary>
    /// Session table cached by GetCurrentStoryDetails. Once it exists, later calls rebuild only its
    /// single entities entry.
    /// </summary>
    private Hashtable				m_CurrentStoryDetails;
    private Tile					m_Tile;
    /// <summary>
    /// True only while the restoring constructor runs. It keeps LoadNotificationIcon from showing
    /// the idle hint and LoadTimerRing from saving the session while state is being rebuilt.
    /// </summary>
    private bool					m_bIsLoading;
    /// <summary>
    /// Speed-up progress bar in the main menu, looked up once and shared by all instances.
    /// LoadTimerRing writes to it only for the story selected in OfficerStoryControl.
    /// </summary>
    private static UISprite			m_bSpeedUpProgressBar;
    /// <summary>
    /// True once a room step has been engaged or the story was restored from a session. Destroy
    /// reports completion only when this is set, and OnClickDelay stops the story only when it is
    /// not.
    /// </summary>
    private bool                    m_bIsStoryStarted;
    /// <summary>
    /// UI state that OnClickDelay returns to; recorded by CreateInfoPopUp.
    /// </summary>
    private UIController.EUIState   m_prevState;

    /// <summary>
    /// Cost of the step last shown in the info popup. It is static so the
    /// EVENT_OFFICER_STORY_SELECT_BACK handler, which finds the popup by name, can redraw the cost
    /// labels from it.
    /// </summary>
    public static Cost            officerStoryCost;

    //--------------------- METHODS ---------------------//
    public OfficerStory(OfficerStoryInfo _Info, QuadrantSystemInfo _QuadrantSystemInfo, ExplorationMapMenuAction _ExplorationMap)
    {
        // New-story path. m_iStoryCount keeps its default 0, so CreateInfoPopUp shows the first
        // step, and the popup is built before the event listeners are registered.
        m_OfficerStoryInfo = _Info;
        m_QuadrantSystemInfo = _QuadrantSystemInfo;
        m_ExplorationMap = _ExplorationMap;
        
        // When the first step uses the info popup, this runs while m_officerAvatar is still null.
        // That makes SetOfficerImageInPopUp look up the officer and store it.
        CreateInfoPopUp();
        m_bIsLoading = false;
        m_bIsStoryStarted = false;
        m_bIsPaused = false;
        // The bar is static and found only once under the main menu; later instances reuse the
        // same component.
        if (m_bSpeedUpProgressBar == null) {
            m_bSpeedUpProgressBar = UIController.GetSharedInstance().m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelOfficerStorySpeedUp/Panel/SpeedUpBar").GetComponent<UISprite>();
        }

        // The buttons stay inactive until this one-second timer is destroyed and the
        // EVENT_TIMER_DESTROYED handler sets m_bIsStartTouch.
        m_bIsStartTouch = false;
        m_RegisterEventTimer = TimerController.SharedInstance().AddTimer(1f, Const.NOTIFICATION_TYPE.NONE, null);
        RegisterEvents();
    }

    public OfficerStory(OfficerStoryInfo _Info, QuadrantSystemInfo _QuadrantSystemInfo, ExplorationMapMenuAction _ExplorationMap, Hashtable _StoryStatus)
    {
        // Restores a story from a saved session. _StoryStatus holds a Status string and a Story
        // table shaped like the output of GetCurrentStoryDetails. m_bIsLoading stays true until
        // the end, and m_bIsStartTouch keeps its initial true, so the popup buttons are not gated
        // here.
        RegisterEvents();
        m_bIsLoading = true;
        m_bIsStoryStarted = true;
        m_OfficerStoryInfo = _Info;
        m_QuadrantSystemInfo = _QuadrantSystemInfo;
        m_ExplorationMap = _ExplorationMap;

        string _StatusName;
        _StatusName = _StoryStatus["Status"].ToString();
        // The parameter is reused to point at the inner Story table, and all later lookups read
        // from it.
        _StoryStatus = _StoryStatus["Story"] as Hashtable;
        m_officerAvatar = Avatar.GetAvatarByOfficerCode(_StoryStatus["officerCode"].ToString());
        m_bIsPaused = false;

        if (m_bSpeedUpProgressBar == null) {
            m_bSpeedUpProgressBar = UIController.GetSharedInstance().m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelOfficerStorySpeedUp/Panel/SpeedUpBar").GetComponent<UISprite>();
        }

        // If no existing avatar matches the saved officer code, a new one is created from "oc110-"
        // plus that code.
        if(m_officerAvatar == null)
        {
            m_officerAvatar = CharacterControl.SharedInstance().InitAvatar("oc110-"+_StoryStatus["officerCode"].ToString(), true);
        }

        // CollectReward means every step has finished, so m_iStoryCount is set to entities.Count,
        // the reward stage.
        if(_StatusName == "CollectReward")
        {
            Debug.Log("Collect Reward");
            m_iStoryCount = m_OfficerStoryInfo.entities.Count;

            Hashtable entities;
            // The session holds one entity table at index 0, describing the step that was current
            // when it was saved.
            entities = ((ArrayList)_StoryStatus["entities"])[0] as Hashtable;
            // For oc11, oc12 and oc13 steps, the avatar is placed and parented straight into the
            // destination room with a notification icon, instead of walking there.
            if(entities["catCode"].ToString() == "oc11" || entities["catCode"].ToString() == "oc12" || entities["catCode"].ToString() == "oc13")
            {
                GridInfo _LowestPoint;
                // Saved points lack the "grid " prefix, which GetCurrentStoryDetails strips, so it
                // is put back before the grid lookup.
                _LowestPoint = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid " + entities["LowestPoint"].ToString()));
                m_DestinationRoom = Tile.getTilePtr(_LowestPoint.row, _LowestPoint.col);

                // A missing SourcePoint falls back to the grid cell of the officer's origin tile.
                string gridInfoCode = (entities["SourcePoint"] != null ? "grid " + entities["SourcePoint"].ToString() : GridInfo.GetGridInfoFromTile(m_officerAvatar.GetOriginTile()).code);
                GridInfo _SourcePoint = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode(gridInfoCode));
                m_PreviousRoom = Tile.getTilePtr(_SourcePoint.row, _SourcePoint.col);
                
                m_officerAvatar.SetCurrentTile(m_DestinationRoom,true);
                m_officerAvatar.GetAvatarGameObject().transform.parent = m_DestinationRoom.m_pGameObjectPtr.transform.FindChild("Room").transform;
                m_officerAvatar.GetAvatarGameObject().SetActive(true);
                LoadNotificationIcon();
                
                // Marking loading complete keeps LoadTimerRing from starting a new ring for this
                // avatar.
                m_officerAvatar.SetIsLoadingCompleted(true);
            }
            else
            {
                // Other steps only recover the two rooms here; this branch does not reposition the
                // avatar.
                GridInfo _LowestPoint;
                _LowestPoint = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid " + entities["LowestPoint"].ToString()));
                m_DestinationRoom = Tile.getTilePtr(_LowestPoint.row, _LowestPoint.col);

                string gridInfoCode = (entities ["SourcePoint"] != null ? "grid " + entities ["SourcePoint"].ToString() : GridInfo.GetGridInfoFromTile (m_officerAvatar.GetOriginTile ()).code);
                Debug.Log (gridInfoCode);
                GridInfo _SourcePoint = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode(gridInfoCode));
                m_PreviousRoom = Tile.getTilePtr(_SourcePoint.row, _SourcePoint.col);
            }
            if (m_ExplorationMap != null) {
                m_ExplorationMap.SetSystemStatus (ESystemStatus.COLLECT_REWARDS);
            }
        }
        else if(_StatusName == "InProgress")
        {
            // InProgress: the step index is recovered by matching the saved entity against the
            // story's list below, and it stays 0 when nothing matches.
            m_iStoryCount = 0;

            Hashtable entities;
            entities = ((ArrayList)_StoryStatus["entities"])[0] as Hashtable;
            GridInfo _LowestPoint;
            _LowestPoint = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid " + entities["LowestPoint"].ToString()));
            m_DestinationRoom = Tile.getTilePtr(_LowestPoint.row, _LowestPoint.col);

            GridInfo _SourcePoint = null;
            if (entities.ContainsKey ("SourcePoint")) {
                string code = "grid " + entities["SourcePoint"].ToString();
                _SourcePoint = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode (code));
            } else {
                // Without a saved SourcePoint, the lowest point of the room hot spot for the
                // officer's rank is used.
                _SourcePoint = OfficerRoomHotSpots.GetAllOfficersHotSpots () [m_officerAvatar.GetOfficerRank ()].room.lowestPoint;
            }
            m_PreviousRoom = Tile.getTilePtr (_SourcePoint.row, _SourcePoint.col);

            // A match needs equal catCode and code. The index of each match is kept, and the loop
            // stops at the first match whose instruction also agrees. Example: if entries 1 and 3
            // share catCode and code and only entry 3 has the saved instruction, the result is 3.
            // If neither instruction agrees, the last match, 3, is kept.
            for(int i = 0; i < m_OfficerStoryInfo.entities.Count; i++)
            {
                if(entities["catCode"].ToString() == m_OfficerStoryInfo.entities[i].catCode)
                {
                    if(entities["code"].ToString() == m_OfficerStoryInfo.entities[i].code)
                    {
                        m_iStoryCount = i;
                        if(entities["instruction"].ToString() == m_OfficerStoryInfo.entities[i].instruction)
                        {
                            break;
                        }
                    }
                }
            }
            Debug.Log(m_OfficerStoryInfo.label+", "+m_OfficerStoryInfo.code+", "+m_iStoryCount);
            m_officerAvatar.SetCurrentTile(m_DestinationRoom,true);
            m_officerAvatar.GetAvatarGameObject().SetActive(true);
            m_officerAvatar.GetAvatarGameObject().transform.parent = m_DestinationRoom.m_pGameObjectPtr.transform.FindChild("Room").transform;
            // There are three outcomes. A sub-activity step waits for the player with a
            // notification icon. A room step whose target is the room the officer stands in
            // resumes its timer ring. Any other step also waits for the player.
            if(m_OfficerStoryInfo.entities[m_iStoryCount].catCode == "oc11" || m_OfficerStoryInfo.entities[m_iStoryCount].catCode == "oc12" || m_OfficerStoryInfo.entities[m_iStoryCount].catCode == "oc13")
            {
                m_officerAvatar.SetIsLoadingCompleted(true);
                LoadNotificationIcon();
                if (m_ExplorationMap != null) {
                    m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_READY);
                }
            }
            else if(m_OfficerStoryInfo.entities[m_iStoryCount].code == m_DestinationRoom.m_RoomData.roomCode)
            {
                // LoadTimerRing creates a ring and a fresh timer only if the avatar has no ring
                // yet. When a CompletedDate was saved, the timers built from it below then replace
                // m_StoryTimer and the avatar's ring timer.
                LoadTimerRing();
                if(entities.ContainsKey("CompletedDate"))
                {
                    // Two separate timers are built from the same timestamp and duration: the
                    // story's own, and the one that drives the avatar's ring. Example: cost.time
                    // 7200 gives a duration argument of 120.
                    m_StoryTimer = TimerController.SharedInstance().StartTimerFromTimeStamp(int.Parse(entities["CompletedDate"].ToString()), m_OfficerStoryInfo.entities[m_iStoryCount].cost.time/60);//Time in Mins
                    m_officerAvatar.SetQuickTaskRingTimer(TimerController.SharedInstance().StartTimerFromTimeStamp(int.Parse(entities["CompletedDate"].ToString()), m_OfficerStoryInfo.entities[m_iStoryCount].cost.time/60));
                }
                else
                {
                    // With no timestamp the session is saved at once. GetCurrentStoryDetails
                    // records a CompletedDate only if LoadTimerRing has just started a timer.
                    SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                }

                if (m_ExplorationMap != null) 
                {
                    m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_ACTIVE);
                    // The map receives the duration scaled by 1000: cost.time 7200 gives
                    // 7200/60*1000 = 120000.
                    m_ExplorationMap.SetStoryTimerText(m_OfficerStoryInfo.entities[m_iStoryCount].cost.time/60*1000,m_StoryTimer);
                }
            }
            else
            {
                m_officerAvatar.SetIsLoadingCompleted(true);
                LoadNotificationIcon();
                if (m_ExplorationMap != null) {
                    m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_READY);
                }
            }
        }
        m_bIsLoading = false;
    }

    /// <summary>
    /// Freezes both timers and sets m_bIsPaused, which also stops Update's ring refresh and avatar
    /// taps. ResumeStory undoes all three.
    /// </summary>
    public void PauseStory()
    {
        Debug.Log("Officer Story Paused");
        if(m_StoryTimer != null)
        {
            m_StoryTimer.PauseTimer();
        }

        if(m_labelTimer != null)
        {
            m_labelTimer.PauseTimer();
        }

        m_bIsPaused = true;
    }

    public void ResumeStory()
    {
        Debug.Log("Officer Story Resumed");
        if(m_StoryTimer != null)
        {
            m_StoryTimer.ResumeTimer(false);
        }

        if(m_labelTimer != null)
        {
            m_labelTimer.ResumeTimer(false);
        }
        m_bIsPaused = false;
    }

    /// <summary>
    /// A started story is marked complete, loses its notification icon, resets its step index and
    /// raises EVENT_OFFICER_STORY_COMPLETED with the story info. Listeners are removed in every
    /// case, so the instance stops reacting to taps and timers.
    /// </summary>
    public void Destroy()
    {
        if(m_bIsStoryStarted) {
            m_IsStoryComplete = true;

            MonoBehaviour.Destroy(m_NotificationIcon);

            m_iStoryCount = 0;

            if (m_ExplorationMap != null) {
                m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_READY);
            }

            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICER_STORY_COMPLETED, m_OfficerStoryInfo);
        }
        UnRegisterEvents();
    }


    /// <summary>
    /// While not paused, each call runs LoadTimerRing, which starts, fills or finishes the step's
    /// loader ring.
    /// </summary>
    public void Update()
    {
        if(!m_bIsPaused)
        {
            LoadTimerRing();
            if(m_officerAvatar != null && m_officerAvatar.GetCurrentOccupiedTile() == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)] && m_IsStoryComplete)
            {
                Debug.Log("reached");
            }
        }
    }

    /// <summary>
    /// Builds the table that SessionManager saves. A stored session for this story takes precedence
    /// over the cache; otherwise the story-level keys are built once. The single entity entry is
    /// then cleared and refilled for the current step, so repeated Hashtable.Add calls never meet
    /// an existing key. In the reward stage the entity entry is left unchanged.
    /// </summary>
    public Hashtable GetCurrentStoryDetails()
    {
        // The session key is the story code with leading and trailing 's' characters trimmed, e.g.
        // "s12" becomes "12".
        Hashtable StorySession = SessionManager.SharedInstance().GetStorySession(m_OfficerStoryInfo.code.Trim(new char[]{'s'}));
        if(StorySession != null)
        {
            Debug.Log("GetCurrentStoryDetailsFromSession");
            m_CurrentStoryDetails = (Hashtable)StorySession["Story"];
        }

        if(m_CurrentStoryDetails == null)
        {
            m_CurrentStoryDetails = new Hashtable();
            string _sAssosiatedRooms = string.Empty;

            // Room codes are joined with commas and the trailing comma is removed: rooms A and B
            // give "A,B", and an empty list gives an empty string.
            for(int i = 0; i < m_OfficerStoryInfo.associatedRooms.Count; i++)
            {
                _sAssosiatedRooms += m_OfficerStoryInfo.associatedRooms[i] + ",";
            }

            if(_sAssosiatedRooms.EndsWith(","))
            {
                _sAssosiatedRooms = _sAssosiatedRooms.TrimEnd(new char[]{','});
            }
            m_CurrentStoryDetails.Add("associatedRooms", _sAssosiatedRooms);
            // Every 's' is removed from the code here, e.g. "s12" becomes "12".
            m_CurrentStoryDetails.Add("code", m_OfficerStoryInfo.code.Replace("s", string.Empty));

            m_CurrentStoryDetails.Add("cost", new Hashtable());
            ((Hashtable)m_CurrentStoryDetails["cost"]).Add("cost", m_OfficerStoryInfo.cost.GetHashtable());
            ((Hashtable)m_CurrentStoryDetails["cost"]).Add("income", m_OfficerStoryInfo.cost.GetHashtable());
            ((Hashtable)m_CurrentStoryDetails["cost"]).Add("penalty", m_OfficerStoryInfo.cost.GetHashtable());

            m_CurrentStoryDetails.Add("description", m_OfficerStoryInfo.description);
            m_CurrentStoryDetails.Add("duration", m_OfficerStoryInfo.duration.ToString());
            m_CurrentStoryDetails.Add("label", m_OfficerStoryInfo.label);
            m_CurrentStoryDetails.Add("label_en", m_OfficerStoryInfo.label_en);
            m_CurrentStoryDetails.Add("level_id", m_OfficerStoryInfo.level_id.ToString());
            m_CurrentStoryDetails.Add("max_level", m_OfficerStoryInfo.max_level.ToString());
            m_CurrentStoryDetails.Add("officer", m_OfficerStoryInfo.officer);
            m_CurrentStoryDetails.Add("officerCategory", m_OfficerStoryInfo.officerCategoryString);
            m_CurrentStoryDetails.Add("officerCode", m_officerAvatar.GetOfficerInfo().code);
            m_CurrentStoryDetails.Add("officerType", m_OfficerStoryInfo.officerType);
            // parent is the parent code without its leading 's', or "0" when the story has no
            // parent code.
            m_CurrentStoryDetails.Add("parent", (m_OfficerStoryInfo.parentCode.ToString().Length > 0) ? m_OfficerStoryInfo.parentCode.TrimStart(new char[]{'s'}) : "0");
            m_CurrentStoryDetails.Add("parentCode", m_OfficerStoryInfo.parentCode);
            m_CurrentStoryDetails.Add("reward_description", m_OfficerStoryInfo.reward_description);
            m_CurrentStoryDetails.Add("spriteImages", m_OfficerStoryInfo.spriteImages);
            m_CurrentStoryDetails.Add("sprites", m_OfficerStoryInfo.sprites);
            m_CurrentStoryDetails.Add("status", m_OfficerStoryInfo.status.ToString());

            m_CurrentStoryDetails.Add("entities", new ArrayList());
            ((ArrayList)m_CurrentStoryDetails["entities"]).Add(new Hashtable());
        }

        Hashtable entities;
        entities = ((ArrayList)m_CurrentStoryDetails["entities"])[0] as Hashtable;
        // Only a pending or running step refreshes the entity entry.
        if(m_iStoryCount < m_OfficerStoryInfo.entities.Count){
            entities.Clear();
            
            // Sub-activity steps save the destination room as both LowestPoint and SourcePoint,
            // which is where the restoring constructor puts the avatar back.
            if(m_OfficerStoryInfo.entities[m_iStoryCount].catCode == "oc11" || m_OfficerStoryInfo.entities[m_iStoryCount].catCode == "oc12" || m_OfficerStoryInfo.entities[m_iStoryCount].catCode == "oc13")
            {
                entities.Add("LowestPoint", GridInfo.GetGridInfoFromTile(m_DestinationRoom).code.Replace("grid ", string.Empty));
                entities.Add("SourcePoint", GridInfo.GetGridInfoFromTile(m_DestinationRoom).code.Replace("grid ", string.Empty));
            }
            else
            {
                // A running room timer is saved as the current timestamp plus the timer's current
                // time, and the restoring constructor rebuilds the timer from CompletedDate.
                if(m_StoryTimer != null)
                {
                    entities.Add("CompletedDate", TimerController.SharedInstance().GetTimeStamp().ToString());
                    entities.Add("CompletedTime", m_StoryTimer.GetCurrentTime().ToString());
                }
                else
                {
                    if(entities.ContainsKey("CompletedDate"))
                    {
                        entities.Remove("CompletedDate");
                    }
                    if(entities.ContainsKey("CompletedTime"))
                    {
                        entities.Remove("CompletedTime");
                    }
                }
                entities.Add("LowestPoint", GridInfo.GetGridInfoFromTile(m_DestinationRoom).code.Replace("grid ", string.Empty));

                // SourcePoint is written only when the previous room resolves to a grid cell.
                // Otherwise the restoring constructor falls back to the rank hot spot.
                if (GridInfo.GetGridInfoFromTile (m_PreviousRoom) != null) {
                    entities.Add ("SourcePoint", GridInfo.GetGridInfoFromTile (m_PreviousRoom).code.Replace ("grid ", string.Empty));
                }
                // MovingTowardRoom records whether the officer was walking at save time.
                entities.Add("MovingTowardRoom", (m_officerAvatar.GetState() == E_AVATAR_STATES.STATE_WALK)? "True" : "False");
                entities.Add("ReachedRoom", m_officerAvatar.GetOfficerInfo().code);
                entities.Add("actionType", "4");
            }

            entities.Add("catCode", m_OfficerStoryInfo.entities[m_iStoryCount].catCode);
            entities.Add("code", m_OfficerStoryInfo.entities[m_iStoryCount].code);
            // Sub-activity steps get an actionType by catCode: oc11 gives 17, oc12 gives 8 and
            // oc13 gives 10. Room steps already received "4" above, and their catCode matches no
            // case, so the key is never added twice.
            switch(entities["catCode"].ToString())
            {
                case "oc11":
                    entities.Add("actionType", "17");
                    break;
                    
                case "oc12":
                    entities.Add("actionType", "8");
                    break;
                    
                case "oc13":
                    entities.Add("actionType", "10");
                    break;
            }

            entities.Add("cost", m_OfficerStoryInfo.entities[m_iStoryCount].cost.GetHashtable());
            entities.Add("count", m_OfficerStoryInfo.entities[m_iStoryCount].count.ToString());
            entities.Add("description", m_OfficerStoryInfo.entities[m_iStoryCount].description);
            entities.Add("income", m_OfficerStoryInfo.entities[m_iStoryCount].income.GetHashtable());
            entities.Add("instruction", m_OfficerStoryInfo.entities[m_iStoryCount].instruction);
            entities.Add("label", m_OfficerStoryInfo.entities[m_iStoryCount].label);
        }
        return m_CurrentStoryDetails;
    }

    public Cost getOfficerStoryCostDetails() {
        return officerStoryCost;
    }

    /// <summary>
    /// Shows the state of the current step. Steps whose catCode is in the listed set (oc112 to
    /// oc119 without oc117) get the info popup with requirement checks and costs. oc12, oc11 and
    /// oc13 steps save the session and start a red alert, episode or away mission at once. In the
    /// reward stage the same popup shows the rewards, and all paths disable the main menu colliders
    /// and the exploration crew buttons.
    /// </summary>
    public void CreateInfoPopUp()
    {
        // Delay returns to the state the popup was opened from if it is ExplorationMap,
        // InvalidSettings or RoomMoveMenu; any other state is recorded as ExplorationMap.
        if (UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.ExplorationMap || UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.InvalidSettings || UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.RoomMoveMenu) {
            m_prevState = UIController.GetSharedInstance ().GetCurrentUIState ();
        } else {
            m_prevState = UIController.EUIState.ExplorationMap;
        }
        MainDriver.GetSharedInstance().SetCameraToCurrentState();
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
        if (m_iStoryCount < m_OfficerStoryInfo.entities.Count)
        {
            if (m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc112" || m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc113" || m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc114" || m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc115" || m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc116" || m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc118" || m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc119") {
                EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_OFFICER_STORY_INFO_UI);
                // The back button's OnClickOfficerStoryBack acts on this story; the reward branch
                // below uses a different handler.
                DeviceBackbutton.Instance.m_SelectedOfficerStory = this;
                EventDelegate deviceBackbutton = new EventDelegate (DeviceBackbutton.Instance, "OnClickOfficerStoryBack");
                UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (deviceBackbutton);

                m_StoryInfoPopUp = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/StoryInfoPopUp");
                // This name lets the EVENT_OFFICER_STORY_SELECT_BACK handler find the popup again
                // under Camera/Anchor/OfficerStory.
                m_StoryInfoPopUp.name = "OfficerStory";
                m_StoryInfoPopUp.transform.parent = UIController.camera_nui.transform.GetChild (0);
                m_StoryInfoPopUp.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
                m_StoryInfoPopUp.transform.localPosition = Vector3.zero;


                m_StoryInfoOfficerName = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/Text_OfficerName").GetComponent<UILabel> ();
                m_StoryInfoRoomName = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/Text_RoomName").GetComponent<UILabel> ();
                m_StoryInfoDescription = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/Text_Description").GetComponent<UILabel> ();
                m_StoryInfoTitle = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/Text_Title").GetComponent<UILabel> ();
                m_StoryInfoTime = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel03/Text_Time").GetComponent<UILabel> ();
                m_StoryInfoItemDescription = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/Text_Item_Description").GetComponent<UILabel> ();
                m_StoryInfoTextRequirements = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/Text_Requirement").GetComponent<UILabel> ();
                m_StoryinfoEngageText = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02/Text_Engage").GetComponent<UILabel> ();

                m_StoryInfoCommand = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel07/Text_Command").GetComponent<UILabel> ();
                m_StoryInfoPower = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel05/Text_Power").GetComponent<UILabel> ();
                m_StoryInfoResearch = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel06/Text_Research").GetComponent<UILabel> ();
                m_StoryInfoEngageButtonCollider = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02").GetComponent<BoxCollider> ();
                m_StoryInfoDelayButtonCollider = m_StoryInfoPopUp.transform.FindChild ("BottomRightAnchor/BottomPanel01").GetComponent<BoxCollider> ();

                OfficerInfo _OfficerInfo = null;
				// An explicit officerCode names the officer shown. Otherwise the officer assigned
				// at the story's officer category rank is used.
				if (m_OfficerStoryInfo.officerCode.Length > 0) {
					_OfficerInfo = new OfficerInfo (HashTableRetrieval.GetHashTableFromStringCode (m_OfficerStoryInfo.officerCode));
				} else {
					_OfficerInfo = Avatar.GetAssignedOfficerAtRank (m_OfficerStoryInfo.officerCategory).GetOfficerInfo ();
				}
				m_StoryInfoOfficerName.text = _OfficerInfo.label;

                m_StoryInfoTitle.text = m_OfficerStoryInfo.label;
                m_StoryInfoDescription.text = m_OfficerStoryInfo.entities [m_iStoryCount].instruction;

                // m_Tile is the room the step targets, looked up by "catCode-code". Null means
                // that room is not built, which the checks below report as Build.
                m_Tile = QuickTask.GetRoom (m_OfficerStoryInfo.entities [m_iStoryCount].catCode + "-" + m_OfficerStoryInfo.entities [m_iStoryCount].code);
                // This must run before the checks below, because on a new story it may be what
                // sets m_officerAvatar.
                SetOfficerImageInPopUp (m_officerAvatar);

                #region Check If Avatar Stuff
                Avatar _Avatar = m_officerAvatar;
                // Stops any blink from an earlier opening, so that at most one label timer chain
                // is started by this popup.
                if (m_labelTimer != null)
                {
                    m_labelTimer.Destroy();
                }

                bool maissionIsActive = false;
                // The officer counts as busy if any mission lists it among its assigned officers,
                // or if another running officer story uses the same avatar.
                for (int i = 0; i < MissionControl.SharedInstance ().m_pszMissionList.Count; i++) {
                    for (int j = 0; j < MissionControl.SharedInstance ().m_pszMissionList [i].GetAssignedOfficers ().Count; j++) {
                        if (MissionControl.SharedInstance ().m_pszMissionList [i].GetAssignedOfficers () [j] == _Avatar) {
                            maissionIsActive = true;
                            break;
                        }
                    }

                    if (maissionIsActive) {
                        break;
                    }
                }

                for (int i = 0; i < OfficerStoryControl.SharedInstance ().m_pszOfficerStories.Count; i++) {
                    if (OfficerStoryControl.SharedInstance().m_pszOfficerStories [i] != this && OfficerStoryControl.SharedInstance().m_pszOfficerStories [i].m_officerAvatar == m_officerAvatar) {
                        maissionIsActive = true;
                        break;
                    }
                }
                // The checks run in priority order, and only the first one that fails is shown:
                // training, sickness, mission, quick task, then the target room's state. Each
                // failure writes a red message, disables the Engage collider and starts the blink
                // timer.
                if (Map.GetSharedInstance ().IsOfficerUnderTraining (_Avatar)) {
                    m_StoryInfoRoomName.text = "Under Training.";
                    m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                    m_StoryInfoEngageButtonCollider.enabled = false;
                    m_labelTimer = TimerController.SharedInstance().AddTimer(m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                }//Avatar is sick
                else if (_Avatar.GetAvatarIsSick()) {
                    m_StoryInfoRoomName.text = "Officer is Sick.";
                    m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                    m_StoryInfoEngageButtonCollider.enabled = false;

                    m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                } else if (maissionIsActive) {//Avatar busy in Mission
                    m_StoryInfoRoomName.text = "Busy in mission.";
                    m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                    m_StoryInfoEngageButtonCollider.enabled = false;

                    m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                } else if (_Avatar.GetQuickTask () != null) {//Avatar Fulfilling Need
                    m_StoryInfoRoomName.text = "Fulfill need.";
                    m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                    m_StoryInfoEngageButtonCollider.enabled = false;

                    m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                } else {
                    // Only a room in none of the four busy states leaves Engage enabled and turns
                    // its sprite white.
                    if (m_Tile != null) {//Quick Task Room Building / Upgrade / Repair
                        switch (m_Tile.getTileState ()) {
                        case Tile.ETileState.Constructing:
                            m_StoryInfoRoomName.text = m_OfficerStoryInfo.entities [m_iStoryCount].label + " under construction";
                            m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                            m_StoryInfoEngageButtonCollider.enabled = false;
                            m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                            break;

                        case Tile.ETileState.Damaged:
                            m_StoryInfoRoomName.text = m_OfficerStoryInfo.entities [m_iStoryCount].label + " damaged";
                            m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                            m_StoryInfoEngageButtonCollider.enabled = false;
                            m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);

                            break;

                        case Tile.ETileState.Repairing:
                            m_StoryInfoRoomName.text = m_OfficerStoryInfo.entities [m_iStoryCount].label + " under repair";
                            m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                            m_StoryInfoEngageButtonCollider.enabled = false;
                            m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);

                            break;

                        case Tile.ETileState.Upgrading:
                            m_StoryInfoRoomName.text = m_OfficerStoryInfo.entities [m_iStoryCount].label + " under upgrade";
                            m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                            m_StoryInfoEngageButtonCollider.enabled = false;
                            m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                            break;
                        default:
                            m_StoryInfoRoomName.text = m_OfficerStoryInfo.entities [m_iStoryCount].label;
                            m_StoryInfoRoomName.color = new Color32 (56, 193, 255, 255);
                            m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02").GetComponent<UISprite> ().color = Color.white;
                                
                            break;
                        }	

                            
                    } else {//Build Room
                    
                        m_StoryInfoRoomName.text = "Build " + m_OfficerStoryInfo.entities [m_iStoryCount].label;
                        m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                        m_StoryInfoEngageButtonCollider.enabled = false;

                        m_labelTimer = TimerController.SharedInstance ().AddTimer (m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
                    }
                }
                #endregion

                #region STORY COST DETAILS
                // The duration is shown in hours: cost.time 7200 gives 7200/60/60 = 2.
                m_StoryInfoTime.text = (m_OfficerStoryInfo.entities [m_iStoryCount].cost.time / 60 / 60).ToString ();
                m_StoryInfoItemDescription.text = m_OfficerStoryInfo.entities [m_iStoryCount].description;
                Cost _cost = m_OfficerStoryInfo.entities [m_iStoryCount].cost;
                officerStoryCost = _cost;
                // An unaffordable cost only grays the Engage sprite. The collider stays enabled,
                // and OnClickEngage repeats the cost check before spending anything.
                if (!HUDdisplay.CheckCostValues (_cost.command, _cost.research, _cost.power, _cost.badges)) {
                    m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02").GetComponent<UISprite> ().color = Color.gray;
                }
                displayHudCostDetails(_cost, m_StoryInfoCommand, m_StoryInfoResearch, m_StoryInfoPower, null);
                #endregion
            } else if ((m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc12") && m_iStoryCount < m_OfficerStoryInfo.entities.Count) {
                SessionManager.SharedInstance ().SaveStorySession (this, "InProgress");
                m_RedAlertTask = new RedAlertInfo (HashTableRetrieval.GetHashTableFromStringCode (m_OfficerStoryInfo.entities [m_iStoryCount].catCode + "-" + m_OfficerStoryInfo.entities [m_iStoryCount].code));
                RedAlertControl.SharedInstance ().StartRedAlert (m_RedAlertTask, m_QuadrantSystemInfo, string.Empty, string.Empty, m_OfficerStoryInfo.officerCode);

            } else if (m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc11" && m_iStoryCount < m_OfficerStoryInfo.entities.Count) {
                SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                m_EpisodeTask = new EpisodesInfo (HashTableRetrieval.GetHashTableFromStringCode (m_OfficerStoryInfo.entities [m_iStoryCount].catCode + "-" + m_OfficerStoryInfo.entities [m_iStoryCount].code));
                EpisodeControl.SharedInstance ().StartEpisode (m_EpisodeTask, null, string.Empty, string.Empty, m_OfficerStoryInfo.officerCode);
            } else if (m_OfficerStoryInfo.entities [m_iStoryCount].catCode == "oc13" && m_iStoryCount < m_OfficerStoryInfo.entities.Count) {
                SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                m_AwayMissionTask = new AwayMissionInfo (HashTableRetrieval.GetHashTableFromStringCode (m_OfficerStoryInfo.entities [m_iStoryCount].catCode + "-" + m_OfficerStoryInfo.entities [m_iStoryCount].code));
                AwayMissionControl.SharedInstance ().StartAwayMission (m_AwayMissionTask, null, string.Empty, string.Empty, m_OfficerStoryInfo.officerCode);
            }
            UIController.GetSharedInstance().SetMainMenuColliders(false);
            EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_CDRP_BUTTONS);
        }
        else
        {
            // Reward stage: the same prefab is used, but the back button goes to
            // OnClickOfficerStoryRewards and the labels show the reward text and XP.
            EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICER_STORY_INFO_UI);
            DeviceBackbutton.Instance.m_SelectedOfficerStory = this;
            EventDelegate deviceBackbutton = new EventDelegate (DeviceBackbutton.Instance, "OnClickOfficerStoryRewards");
            UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (deviceBackbutton);
            m_StoryInfoPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/StoryInfoPopUp");
            m_StoryInfoPopUp.name = "OfficerStory";
            m_StoryInfoPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
            m_StoryInfoPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            m_StoryInfoPopUp.transform.localPosition = Vector3.zero;


            m_StoryInfoOfficerName = m_StoryInfoPopUp.transform.FindChild("CenterAnchor/Text_OfficerName").GetComponent<UILabel>();
            m_StoryInfoRoomName = m_StoryInfoPopUp.transform.FindChild("CenterAnchor/Text_RoomName").GetComponent<UILabel>();
            m_StoryInfoDescription = m_StoryInfoPopUp.transform.FindChild("CenterAnchor/Text_Description").GetComponent<UILabel>();
            m_StoryInfoTitle = m_StoryInfoPopUp.transform.FindChild("CenterAnchor/Text_Title").GetComponent<UILabel>();
            m_StoryInfoTime = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/BottomPanel03/Text_Time").GetComponent<UILabel>();
            m_StoryInfoItemDescription = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/Text_Item_Description").GetComponent<UILabel>();
            m_StoryInfoTextRequirements = m_StoryInfoPopUp.transform.FindChild("CenterAnchor/Text_Requirement").GetComponent<UILabel>();
            m_StoryinfoEngageText = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/BottomPanel02/Text_Engage").GetComponent<UILabel>();

            m_StoryInfoCommand = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/BottomPanel07/Text_Command").GetComponent<UILabel>();
            m_StoryInfoPower = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/BottomPanel05/Text_Power").GetComponent<UILabel>();
            m_StoryInfoResearch = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/BottomPanel06/Text_Research").GetComponent<UILabel>();
            m_StoryInfoEngageButtonCollider = m_StoryInfoPopUp.transform.FindChild("BottomAnchor/BottomPanel02").GetComponent<BoxCollider>();
            m_StoryInfoDelayButtonCollider = m_StoryInfoPopUp.transform.FindChild("BottomRightAnchor/BottomPanel01").GetComponent<BoxCollider>();

            OfficerInfo _OfficerInfo = null;
            if (m_OfficerStoryInfo.officerCode.Length > 0)
            {
                _OfficerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerStoryInfo.officerCode));
            }
            else
            {
                _OfficerInfo = Avatar.GetAssignedOfficerAtRank(m_OfficerStoryInfo.officerCategory).GetOfficerInfo();
            }
            m_StoryInfoOfficerName.text = _OfficerInfo.label;

            m_StoryInfoTitle.text = m_OfficerStoryInfo.label;
            m_StoryInfoDescription.text = m_OfficerStoryInfo.reward_description;
            m_StoryInfoTextRequirements.text = "REWARDS";
            m_StoryInfoItemDescription.text = "STORY REWARD";
            m_StoryinfoEngageText.text = "REWARDS";
            m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02").GetComponent<UISprite> ().color = Color.white;
            // Example: income.points 250 shows "+250 XP".
            m_StoryInfoRoomName.text = "+" + m_OfficerStoryInfo.income.points + " XP";
            m_StoryInfoRoomName.color = new Color32(56, 193, 255, 255);
            m_StoryInfoRoomName.fontSize = 60;


			// The cost, time and delay elements are hidden, and the Delay collider is disabled,
			// since collecting the reward charges nothing and offers no delay.
			m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel04/Text_Cost").GetComponent<UILabel>().enabled = false;
			m_StoryInfoCommand.enabled = false;
			m_StoryInfoPower.enabled = false;
			m_StoryInfoResearch.enabled = false;
			m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel03/Text_Minutes").GetComponent<UILabel>().enabled = false;
			m_StoryInfoTime.enabled = false;
			m_StoryInfoPopUp.transform.FindChild ("BottomRightAnchor/BottomPanel01/Text_Delay").GetComponent<UILabel>().enabled = false;
			m_StoryInfoDelayButtonCollider.enabled = false;
            SetOfficerImageInPopUp(m_officerAvatar);
            UIController.GetSharedInstance().SetMainMenuColliders(false);
        }
        UIController.GetSharedInstance().EnableExplorationFreeCrewAssignmentsButtons(false);
    }
    
    /// <summary>
    /// Puts a copy of the officer's model into the popup as a portrait. A null argument makes it
    /// resolve the officer itself and store the result in m_officerAvatar.
    /// </summary>
    public void SetOfficerImageInPopUp(Avatar _officer)
    {
        Avatar _Avatar = _officer;
        
        if(_Avatar == null)
        {
            // A blank officerCode means the officer assigned at the category rank. Otherwise the
            // text after the first '-' is the lookup key, and a missing avatar is created on the
            // tile at row 31, column 4.
            if(m_OfficerStoryInfo.officerCode.Trim().Length == 0)
            {
                _Avatar = Avatar.GetAssignedOfficerAtRank(m_OfficerStoryInfo.officerCategory);
            }
            else
            {
                _Avatar = Avatar.GetAvatarByOfficerCode(m_OfficerStoryInfo.officerCode.Substring(m_OfficerStoryInfo.officerCode.IndexOf('-')+1));
                if (_Avatar == null) {
                    _Avatar = CharacterControl.SharedInstance().InitAvatar(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], EAvatarRole.OFFICER, m_OfficerStoryInfo.officerCode.Split(new char[]{'-'})[1], true);
                }
            }
            m_officerAvatar = _Avatar;
        }

        // The loader ring and notification icon are hidden before cloning so the copy does not
        // carry them. The ring is shown again at the end, and the icon by OnClickDelay.
        if(_Avatar.GetLoaderRing() != null)
        {
            GameObject loader = _Avatar.GetLoaderRing();
            loader.SetActive(false);
        }

        if(m_NotificationIcon != null)
        {
            m_NotificationIcon.SetActive(false);
        }

        // The avatar's state is saved, set to inactive for the copy and restored afterwards, so
        // the live officer keeps what it was doing.
        _Avatar.SaveStateToHolder();
        LayerMask _originalLayer = (LayerMask)_Avatar.GetAvatarGameObject().layer;
        // The clone copies the avatar's layer, so switching to NGUI first gives the portrait that
        // layer.
        _Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, (LayerMask)LayerMask.NameToLayer("NGUI"));

        if (_Avatar != null)
        {
            _Avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            GameObject _AvatarInstance = Object.Instantiate(_Avatar.GetAvatarGameObject()) as GameObject;
            _AvatarInstance.name = "AvatarImage";
            _AvatarInstance.SetActive (true);
            // The copy's collider is removed so tap raycasts pass through the portrait.
            Object.Destroy (_AvatarInstance.collider);
            _AvatarInstance.transform.parent = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor").transform;
            // The portrait takes the position of the OfficerIcon placeholder, and the placeholder
            // sprite is hidden.
            _AvatarInstance.transform.localPosition = m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/OfficerIcon").transform.localPosition;
            m_StoryInfoPopUp.transform.FindChild ("CenterAnchor/OfficerIcon").GetComponent<UISprite>().enabled = false;
            _AvatarInstance.transform.localScale = new Vector3(3.5f,3.5f,3.5f);
        }
        _Avatar.RestoreToPreviousState();

        if(_Avatar.GetLoaderRing() != null)
        {
            GameObject loader = _Avatar.GetLoaderRing();
            loader.SetActive(true);
        }
    }


    /// <summary>
    /// Handles the popup's main button. With steps left, it charges the step's cost, closes the
    /// popup, sends the officer to the step's room and saves the session as InProgress. In the
    /// reward stage it closes everything, stops the story, saves it as Completed and sends the
    /// officer back.
    /// </summary>
    public void OnClickEngage()
    {
        if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
        {
            // If the player cannot pay, nothing happens and the popup stays open.
            if(HUDdisplay.CheckCostValues(m_OfficerStoryInfo.entities[m_iStoryCount].cost.command, m_OfficerStoryInfo.entities[m_iStoryCount].cost.research, m_OfficerStoryInfo.entities[m_iStoryCount].cost.power, m_OfficerStoryInfo.entities[m_iStoryCount].cost.badges))
            {
                UIController.GetSharedInstance().SetMainMenuColliders(true);
                bool needUpate = false;
                HUDdisplay.ChangeCostValues(needUpate, m_OfficerStoryInfo.entities[m_iStoryCount].cost.command, m_OfficerStoryInfo.entities[m_iStoryCount].cost.research, m_OfficerStoryInfo.entities[m_iStoryCount].cost.power, m_OfficerStoryInfo.entities[m_iStoryCount].cost.badges, 0);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
                MonoBehaviour.Destroy(m_StoryInfoPopUp);
                MonoBehaviour.Destroy(m_NotificationIcon);
                HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.IDLE_OFFICER);
                HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_MISSION);
                m_IsStoryComplete = false;

                if (m_ExplorationMap != null) {
                    m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_ACTIVE);
                    m_ExplorationMap.SetIdleTimer (m_OfficerStoryInfo.entities [m_iStoryCount].cost.time / 60 * 1000);
                }

                // Analytics are logged only when the first step is engaged.
                if (m_iStoryCount == 0) {
                    Hashtable analytics = new Hashtable();
                    analytics.Add("Officer_code", m_officerAvatar.GetOfficerInfo().code);
                    analytics.Add("Officer_name", m_officerAvatar.GetOfficerInfo().label);
                    analytics.Add("Officer_type", m_officerAvatar.GetOfficerInfo().officerClass.ToString ());
                    analytics.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());

                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officerstory_Engage", analytics);
                }

                Hashtable _param = new Hashtable();
                string _Code = m_OfficerStoryInfo.entities[m_iStoryCount].catCode + "-" + m_OfficerStoryInfo.entities[m_iStoryCount].code;
                // The step's room is found by "catCode-code". Only when it exists is the officer
                // moved and m_bIsStoryStarted set.
                if(QuickTask.GetRoom(_Code) != null){
                    m_bIsStoryStarted = true;
                    _param.Add("target", QuickTask.GetRoom(_Code));

                    // With a blank officerCode, the officer assigned at the category rank walks
                    // from its current tile to the target.
                    if(m_OfficerStoryInfo.officerCode.Trim().Length == 0)
                    {
                        m_officerAvatar = Avatar.GetAssignedOfficerAtRank(m_OfficerStoryInfo.officerCategory);
                        if(m_officerAvatar != null)
                        {
                            Debug.Log(m_officerAvatar.GetAvatarGameObject().name+", "+m_officerAvatar.GetCurrentOccupiedTile().getTileGameObject().name);
                            m_officerAvatar.GetAvatarGameObject().SetActive(true);
                            _param.Add("source", m_officerAvatar.GetCurrentOccupiedTile());
                            m_officerAvatar.SetTargetTile((Tile)_param["target"], false, true);
                        }


                    }
                    else
                    {
                        m_officerAvatar = Avatar.GetAvatarByOfficerCode(m_OfficerStoryInfo.officerCode.Substring(m_OfficerStoryInfo.officerCode.IndexOf('-')+1));
                        
                        if(m_officerAvatar != null)
                        {
                            m_officerAvatar.GetAvatarGameObject().SetActive(true);
                            // A VIP, or an officer who is not the one assigned at its rank, beams
                            // in on the tile at row 31, column 4 for the first step. The
                            // EVENT_AVATAR_BEAMED_IN handler then sends it to m_DestinationRoom,
                            // which is assigned below in this same call.
                            if (m_officerAvatar.GetVip() || Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) != m_officerAvatar)
                            {
                                //Move to the destination
                                if(m_iStoryCount == 0)
                                {
                                    m_officerAvatar.SetCurrentTile(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], true);
                                    _param.Add("source", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                                    Vector3 _Pos = Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)].getHotSpotToTilePosition(UIController.GetSharedInstance().m_TransporterPadPosition);
                                    m_officerAvatar.GetAvatarGameObject().transform.position = _Pos;
                                    m_officerAvatar.SetState(E_AVATAR_STATES.STATE_BEAM_ANIM);
                                }
                                else
                                {
                                    Debug.Log(m_officerAvatar.GetAvatarGameObject().name+", "+m_officerAvatar.GetCurrentOccupiedTile().getTileGameObject().name);
                                    _param.Add("source", m_officerAvatar.GetCurrentOccupiedTile());
                                    m_officerAvatar.SetTargetTile((Tile)_param["target"], false, true);
                                }
                            }
                            else
                            {
                                Debug.Log(m_officerAvatar.GetAvatarGameObject().name+", "+m_officerAvatar.GetCurrentOccupiedTile().getTileGameObject().name);
                                _param.Add("source", m_officerAvatar.GetCurrentOccupiedTile());
                                m_officerAvatar.SetTargetTile((Tile)_param["target"], false, true);
                            }
                        }
                        else
                        {
                            // When no avatar exists for the code yet, one is created on the tile
                            // at row 31, column 4 and walks to the target.
                            m_officerAvatar = CharacterControl.SharedInstance().InitAvatar(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], EAvatarRole.OFFICER, m_OfficerStoryInfo.officerCode.Split(new char[]{'-'})[1], true);
                            _param.Add("source", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                            m_officerAvatar.SetCurrentTile(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], true);
                            m_officerAvatar.SetTargetTile((Tile)_param["target"], false, true);
                            m_officerAvatar.GetAvatarGameObject().SetActive(true);
                        }
                    }
                    // The previous room is the last step's room if there was one. Otherwise it is
                    // the origin tile for the officer assigned at its rank, and the tile at row
                    // 31, column 4 for anyone else.
                    if (m_DestinationRoom != null){
                        m_PreviousRoom = m_DestinationRoom;
                    } else if (m_officerAvatar == Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank())) {
                        m_PreviousRoom = m_officerAvatar.GetOriginTile ();
                    } else {
                        m_PreviousRoom = Map.m_pszTileArray [Map.getIndexfromRowandColumn (31, 4)];
                    }

                    m_DestinationRoom = (Tile)_param["target"];
                    
                    // Clearing the loading flag lets LoadTimerRing start the timer ring once the
                    // officer stands on m_DestinationRoom.
                    m_officerAvatar.SetIsLoadingCompleted(false);
                    
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_MOVE_BUTTON, _param);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ROOM_TO_ROOM, _param);
                }
                
                SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                
                // Parenting under the destination room's Room child makes the avatar follow that
                // room's transform.
                m_officerAvatar.GetAvatarGameObject().transform.parent = m_DestinationRoom.m_pGameObjectPtr.transform.FindChild("Room");
                
            }
        }
        else
        {
            // Reward stage: the story is stopped and saved as Completed before the congratulations
            // play.
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Skill_Reward, 1f, false, 1, -1);

            MonoBehaviour.Destroy(m_StoryInfoPopUp);
            MonoBehaviour.Destroy(m_NotificationIcon);
            UIController.GetSharedInstance().SetMainMenuColliders(true);
            OfficerStoryControl.SharedInstance().StopOfficerStory(this);
            SessionManager.SharedInstance().SaveStorySession(this, "Completed");
            LevelManager.SharedInstance().PlayCongratulations(m_OfficerStoryInfo.income, null);
            // An officer still standing in the last step's room walks back and is reparented under
            // the map's Avatars object. The officer assigned at its rank goes to its origin tile,
            // and anyone else to the tile at row 31, column 4.
            if(m_officerAvatar.GetCurrentOccupiedTile() == m_DestinationRoom) {
                Hashtable _param = new Hashtable();
                if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                    _param.Add("tile", m_officerAvatar.GetOriginTile());
                } else {
					_param.Add ("tile", Map.m_pszTileArray [Map.getIndexfromRowandColumn (31, 4)]);
                }
                m_officerAvatar.SetTargetTile(_param["tile"] as Tile, false, true);
                m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
            }
        }
    }

    /// <summary>
    /// Closes the popup without engaging, restores the UI recorded in m_prevState and resets the
    /// camera. It shows again the icons hidden for the portrait. A story that never started is
    /// stopped, and a VIP officer's story-running flag is cleared.
    /// </summary>
    public void OnClickDelay()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1f, false, 1, -1);
        MonoBehaviour.Destroy(m_StoryInfoPopUp);
        
        UIController.GetSharedInstance().SetMainMenuColliders(true);

        if (m_prevState == UIController.EUIState.ExplorationMap) {
            EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
        } else if (m_prevState == UIController.EUIState.InvalidSettings || m_prevState == UIController.EUIState.RoomMoveMenu) {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
        }
        MainDriver.GetSharedInstance().ResetCameraToPreviousState();
        if(m_LoadingIcon != null)
        {
            m_LoadingIcon.SetActive(true);
        }

        if(m_NotificationIcon != null)
        {
            m_NotificationIcon.SetActive(true);
        }

        if (!m_bIsStoryStarted) {
            OfficerStoryControl.SharedInstance().StopOfficerStory(this);
            if(m_officerAvatar.GetVip()) {
                m_officerAvatar.SetIsVIPStoryRunning(false);
            }
        }
    }

    /// <summary>
    /// Attaches a new notification icon 40 units above the officer, as a child of its GameObject so
    /// it follows the avatar. EVENT_FIRST tests this icon's collider for taps that reopen the
    /// popup. The idle-officer hint is shown only outside restoring and while steps remain.
    /// </summary>
    public void LoadNotificationIcon()
    {
        m_NotificationIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Loader/NotificationIcon");
        m_NotificationIcon.name = "NotificationIcon";
        m_NotificationIcon.transform.parent = m_officerAvatar.GetAvatarGameObject().transform;
        m_NotificationIconCollider = m_NotificationIcon.GetComponent<BoxCollider>();
        Vector3 _AvatarSourcePosition = m_officerAvatar.GetAvatarGameObject().transform.position;
        m_NotificationIcon.transform.position = new Vector3(_AvatarSourcePosition.x, _AvatarSourcePosition.y+40, _AvatarSourcePosition.z);

        if (!m_bIsLoading && m_iStoryCount < m_OfficerStoryInfo.entities.Count) {
            HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.IDLE_OFFICER);
        }
    }

    /// <summary>
    /// Does nothing until the officer stands on m_DestinationRoom with loading not yet complete.
    /// Without a ring, it starts the step timer and the ring and saves the session. With a ring, it
    /// either finishes once the avatar's ring timer is gone or updates the fill.
    /// </summary>
    public void LoadTimerRing()
    {
        if(m_officerAvatar != null && m_officerAvatar.GetCurrentOccupiedTile() == m_DestinationRoom)
        {
            if(!m_officerAvatar.GetIsLoadingCompleted())
            {
                m_LoadingIcon = m_officerAvatar.GetLoaderRing();
                if(m_LoadingIcon == null)
                {
                    Debug.Log("Loading ring");

                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_REACHED_DESTINATION, m_DestinationRoom);
                    if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                    {
                        // The timer's duration is cost.time/60, and its notification carries the
                        // story code; e.g. cost.time 3600 gives 60.
                        m_StoryTimer = TimerController.SharedInstance().AddTimer(m_OfficerStoryInfo.entities[m_iStoryCount].cost.time/60, Const.NOTIFICATION_TYPE.OFFICER_STORY, m_OfficerStoryInfo.code);

                        if (m_ExplorationMap != null && m_StoryTimer != null) {
                            Debug.Log ("Postbeginning : " + m_iStoryCount);
                            m_ExplorationMap.SetStoryTimerText(m_OfficerStoryInfo.entities[m_iStoryCount].cost.time/60*1000,m_StoryTimer);
                        }

                        m_officerAvatar.SetQuickTaskRingTimer(m_StoryTimer);
                        
                        m_LoadingIcon =  Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Loader/QuickTaskLoader");
                        m_LoadingIcon.name = "QuickTaskLoader";
                        m_LoadingIcon.transform.parent = m_officerAvatar.GetAvatarGameObject().transform;
                        Vector3 _AvatarSourcePosition = m_officerAvatar.GetAvatarGameObject().transform.position;
                        m_LoadingIcon.transform.position = new Vector3(_AvatarSourcePosition.x, _AvatarSourcePosition.y+40, _AvatarSourcePosition.z);
                        m_LoadingIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                        // The ring is stored on the avatar, so the next call takes the else branch
                        // below instead of creating another ring.
                        m_officerAvatar.SetLoaderRing(m_LoadingIcon);
    
                        if(!m_bIsLoading)
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                        }
                    }
                    
                }
                else
                {
                    // A null ring timer means the step timer is gone. The ring is filled, replaced
                    // by a notification icon and destroyed, and loading is marked complete so this
                    // method stops acting.
                    if(m_officerAvatar.GetQuickTaskRingTimer() == null)
                    {
                        //Once the timer is out
                        m_bLoaderCompleted = true;
                        m_officerAvatar.SetIsLoadingCompleted(true);
                        m_LoadingIcon.transform.GetChild(0).GetComponent<OTCircleSprite>().fillFactor = 1;
                        //Change icon
                        LoadNotificationIcon();
                        
                        MonoBehaviour.Destroy(m_LoadingIcon);
                    }
                    else
                    {
                        //Update the progress bar
                        float _calValue = m_officerAvatar.GetQuickTaskRingTimer().GetCurrentTime()/m_officerAvatar.GetQuickTaskRingTimer().GetDuration();
                        // The fill is current time over duration, e.g. 30 of 120 gives 0.25. The
                        // shared speed-up bar mirrors it only for the selected story.
                        m_LoadingIcon.transform.GetChild(0).GetComponent<OTCircleSprite>().fillFactor = _calValue;
                        if(OfficerStoryControl.SharedInstance().m_SelectedOfficerStory == this)
                        {
                            m_bSpeedUpProgressBar.fillAmount = _calValue;
                        }
                    }
                }
            }
        }
    }


    public Timer GetStoryTimer()
    {
        return m_StoryTimer;
    }

    public ExplorationMapMenuAction GetExplorationMap() {
        return m_ExplorationMap;
    }
    /// <summary>
    /// Writes the command, research and power costs into the given labels. A cost above the
    /// player's current amount blinks at font size 40 through the shared TextBlink. An affordable
    /// cost is written as plain text after TextBlink is detached. Example: a command cost of 50
    /// with 30 held blinks "50".
    /// </summary>
    public void displayHudCostDetails(Cost _cost, UILabel commandLabel, UILabel researchLabel, UILabel powerLabel, UILabel dilithiumLabel)
    {
        string _commandString = _cost.command.ToString();
        string _researchString = _cost.research.ToString();
        string _powerString = _cost.power.ToString();

        // TextBlink is a single shared instance, so it is re-parented to each label before that
        // label's check.
        TextBlink.getSharedInstance().setParentObject(commandLabel.transform);
        if(HUDdisplay.g_iCommand < int.Parse(_commandString))
        {
            Debug.Log("Command Animation");
            TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(40, _commandString, commandLabel);
        }
        else {
            TextBlink.getSharedInstance().removeParentObject();

            if(int.Parse(_commandString) == 0)
            {
                commandLabel.text = "0";
            }
            else
            {
                commandLabel.text = _commandString;
            }
        }

        TextBlink.getSharedInstance().setParentObject(researchLabel.transform);
        if(HUDdisplay.g_iResearch < int.Parse(_researchString))
        {
            Debug.Log("Research Animation");
            TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(40, _researchString, researchLabel);
        }
        else {
            TextBlink.getSharedInstance().removeParentObject();
            if(int.Parse(_researchString) == 0)
            {
                researchLabel.text = "0";
            }
            else
            {
                researchLabel.text = _researchString;
            }
        }

        TextBlink.getSharedInstance().setParentObject(powerLabel.transform);
        if(HUDdisplay.g_iPower < int.Parse(_powerString))
        {
            Debug.Log("Power Animation");
            TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(40, _powerString, powerLabel);
        }
        else {
            TextBlink.getSharedInstance().removeParentObject();
            if(int.Parse(_powerString) == 0)
            {
                powerLabel.text = "0";
            }
            else
            {
                powerLabel.text = _powerString;
            }
        }

    }
    /// <summary>
    /// If the panel is shown and OfficerStorySpeedUpPanelAnim(true, true) returns true, this
    /// restores the HUD colliders. It then switches back from EVENT_TOUCH_END to EVENT_FIRST,
    /// undoing the swap made when the panel opened.
    /// </summary>
    public void HideSpeedupBar()
    {
        if(UIController.GetSharedInstance().isOfficerStorySpeedPanelDisplayed && UIController.GetSharedInstance().OfficerStorySpeedUpPanelAnim(true, true))
        {
            UIController.GetSharedInstance().SetHudColliders(true);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
            EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END, this);
            EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        }
    }

    #region IEventListener implementation

    /// <summary>
    /// Registers the seven listeners that UnRegisterEvents removes. EVENT_TOUCH_END is handled
    /// separately and is added only while the speed-up panel is open.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REDALERT_COMPLETED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_EPISODE_COMPLETED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
        EventHandler.SharedInstance ().AddListener (EventId.EVENT_OFFICER_STORY_SELECT_BACK, this);
        EventHandler.SharedInstance ().AddListener (EventId.EVENT_AVATAR_BEAMED_IN, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REDALERT_COMPLETED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EPISODE_COMPLETED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
        EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_OFFICER_STORY_SELECT_BACK, this);
        EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_AVATAR_BEAMED_IN, this);
    }

    /// <summary>
    /// Single dispatcher for every event this story listens to. Timer events are told apart by
    /// comparing the destroyed timer with this story's four timers, and completion events by
    /// comparing the reported task with the one this story started.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch(type)
        {
            case EventId.EVENT_AVATAR_BEAMED_IN:
                // Only this story's officer is redirected, and not while a challenge story is
                // playing; it walks on to m_DestinationRoom.
                if(!ChallengeStory.m_bIsStoryPlaying && m_officerAvatar == (data as Avatar)) {
                    m_officerAvatar.SetTargetTile(m_DestinationRoom, false, true);
                }
                break;
            
            case EventId.EVENT_FIRST:
            RaycastHit _Hit;
            // The first raycast, from the UI camera, tests the popup buttons. The touched point is
            // moved half a unit back along z so that colliders at that depth lie ahead of the
            // forward ray.
            Vector2 _TouchPosition = (Vector2)data;
            Vector3 dir = UIController.camera_nui.ScreenToWorldPoint(_TouchPosition); 
            dir.z -= 0.5f; 

            
            if(Physics.Raycast(dir, (Vector3.forward), out _Hit, Mathf.Infinity))
            {
                if(m_bIsStartTouch)
                {
                    if(_Hit.collider == m_StoryInfoEngageButtonCollider)
                    {
                        OnClickEngage();
                    }
                    else if(_Hit.collider == m_StoryInfoDelayButtonCollider)
                    {
                        OnClickDelay();
                    }
                }
            }

            // Avatar taps count only in the four listed map states with no popup, video ad or rate
            // screen open. Otherwise the handler returns after the button check.
            if((UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.InvalidSettings && UIController.GetSharedInstance ().GetCurrentUIState () != UIController.EUIState.RoomMoveMenu && UIController.GetSharedInstance ().GetCurrentUIState () != UIController.EUIState.ConstructRoomMenu && UIController.GetSharedInstance ().GetCurrentUIState () != UIController.EUIState.StaticRoomsMenu) || PopUp.g_PopupExists || AdQueueController.SharedInstance().m_bVideoAdPopUpActive || UIController.GetSharedInstance().m_bIsRateTheAppScreen)
            {
                return;
            }

            // The second raycast, from the main camera, looks for the officer or its notification
            // icon. A walking or paused officer ignores taps.
            if(m_officerAvatar != null && m_officerAvatar.GetState() != E_AVATAR_STATES.STATE_WALK && !m_bIsPaused)
            {
                RaycastHit _AvatarHit;
                Vector2 _AvatarTouchPosition = (Vector2)data;
                Vector3 avatarDir = UIController.camera_main.ScreenToWorldPoint(_AvatarTouchPosition); 
                avatarDir.z -= 0.5f; 

                if(Physics.Raycast(avatarDir, (Vector3.forward), out _AvatarHit, Mathf.Infinity))
                {
                    // A running red alert, away mission, episode or challenge, room-move mode, or
                    // the static touch block stops the tap here.
                    if(RedAlertControl.SharedInstance().GetCurrentRedAlert() != null || AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null || EpisodeControl.SharedInstance().GetCurrentEpisode() != null || ChallengeControl.SharedInstance().GetCurrentChallenge() != null || Map.g_benableRoomMove || !m_bCanOfficerTakeTouch) {
                        return;
                    }

                    // With no step timer, a tap on the officer or its icon reopens the popup. With
                    // a timer running, a tap on the officer selects this story and opens the
                    // speed-up panel.
                    if((_AvatarHit.collider == m_NotificationIconCollider || _AvatarHit.collider == m_officerAvatar.GetAvatarGameObject().collider) && m_StoryTimer == null) {
                        CreateInfoPopUp();
                    } else {
                        if(_AvatarHit.collider == m_officerAvatar.GetAvatarGameObject().collider && m_StoryTimer != null) {
                            OfficerStoryControl.SharedInstance().m_SelectedOfficerStory = this;

                            if(UIController.GetSharedInstance().OfficerStorySpeedUpPanelAnim(false, false)) {
                                EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_DISABLE_TOUCH);
                                UIController.GetSharedInstance().SetHudColliders(false);
                                EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SHOW_MAINMENU);
                                // While the panel is open, this story listens to EVENT_TOUCH_END
                                // instead of EVENT_FIRST. HideSpeedupBar or the register-touch
                                // timer adds EVENT_FIRST back.
                                EventHandler.SharedInstance ().AddListener (EventId.EVENT_TOUCH_END, this);
                                EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_FIRST, this);
                            }
                        }
                    }
                }
            }
            break;

            case EventId.EVENT_TOUCH_END:
                // When the panel animation accepts the touch end, the static flag blocks taps for
                // every story until m_RegisterTouchTimer fires one second later.
                if (UIController.GetSharedInstance().OfficerStorySpeedUpPanelAnim(true, false))
                {
                    m_bCanOfficerTakeTouch = false;
                    EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TOUCH_END, this);
                    m_RegisterTouchTimer = TimerController.SharedInstance().AddTimer(1.0f, Const.NOTIFICATION_TYPE.NONE, null);
                }
            break;

            case EventId.EVENT_OFFICER_STORY_SELECT_BACK:
                // Back from a sub-screen: the UI returns to the story info screen. The popup,
                // found by the name CreateInfoPopUp gave it, is shown again with its cost labels
                // redrawn from the static officerStoryCost.
                UIController.GetSharedInstance ().SetState (UIController.EUIState.Hide);
                UIController.GetSharedInstance ().SetState (UIController.EUIState.OfficerStoryInfoScreen);
                UIController.GetSharedInstance ().SetMainMenuColliders (false);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
                GameObject canvas = UIController.GetSharedInstance().ptrUIGameObject;
                if (canvas.transform.FindChild ("Camera/Anchor/OfficerStory") != null) {
                    m_StoryInfoPopUp =  canvas.transform.FindChild ("Camera/Anchor/OfficerStory").gameObject;
                    if (m_StoryInfoPopUp != null) {
                        m_StoryInfoPopUp.SetActive (true);
                        Cost _cost = officerStoryCost;
                        if (!HUDdisplay.CheckCostValues (_cost.command, _cost.research, _cost.power, _cost.badges)) {
                            m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02").GetComponent<UISprite> ().color = Color.gray;
                        } else if (m_StoryInfoEngageButtonCollider != null && m_StoryInfoEngageButtonCollider.enabled) {
                            m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel02").GetComponent<UISprite> ().color = Color.white;
                        }
                        m_StoryInfoCommand = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel07/Text_Command").GetComponent<UILabel> ();
                        m_StoryInfoPower = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel05/Text_Power").GetComponent<UILabel> ();
                        m_StoryInfoResearch = m_StoryInfoPopUp.transform.FindChild ("BottomAnchor/BottomPanel06/Text_Research").GetComponent<UILabel> ();
                        displayHudCostDetails (_cost, m_StoryInfoCommand, m_StoryInfoResearch, m_StoryInfoPower, null);
                    }
                }
            break;
            case EventId.EVENT_TIMER_DESTROYED:
            // When the step timer ends, the step index advances. The outcome then depends on
            // whether an exploration map is attached and whether the avatar still has a loader
            // ring. With steps left the officer waits for the next one. After the last step the
            // session is saved as CollectReward and the officer is sent back.
            if(((Timer)data) == m_StoryTimer)
            {
                if(OfficerStoryControl.SharedInstance().m_SelectedOfficerStory == this)
                {
                    HideSpeedupBar();
                }
                if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                {
                    m_iStoryCount++;
                    if (m_ExplorationMap != null) {
                        if(m_officerAvatar.GetLoaderRing() != null)
                        {
                            //Once the timer is out
                            m_bLoaderCompleted = true;
                            m_officerAvatar.SetIsLoadingCompleted(true);
                            m_LoadingIcon.transform.GetChild(0).GetComponent<OTCircleSprite>().fillFactor = 1;
                            //Change icon
                            MonoBehaviour.Destroy(m_LoadingIcon);

                            if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                            {
                                LoadNotificationIcon();
                                m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_READY);
                            }
                            else
                            {
                                // Check if we need to give player the time to collect rewards instead of sending the visitor back
                                if(m_StoryTimer.GetTimeRemaining() > 0) {
                                    // Time still remaining means the timer was destroyed before
                                    // running out, so the reward popup opens at once. The other
                                    // path only sets the map to reward collection.
                                    m_IsStoryComplete = true;
                                    SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");
                                                               
                                    CreateInfoPopUp();
                                    Hashtable _param = new Hashtable();
                                    // Return tile: the officer assigned at its rank goes to its
                                    // origin tile, and anyone else to the tile at row 31, column
                                    // 4.
                                    if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                        _param.Add("tile", m_officerAvatar.GetOriginTile());
                                    } else {
                                        _param.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                                    }
                                    m_officerAvatar.SetTargetTile(_param["tile"] as Tile, false, true);
                                    m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                                } else {
                                    m_IsStoryComplete = true;
                                    SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");

                                    Hashtable _param = new Hashtable();
                                    if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                        _param.Add("tile", m_officerAvatar.GetOriginTile());
                                    } else {
                                        _param.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                                    }
                                    // The camera zooms onto the return tile only in the
                                    // InvalidSettings state.
                                    if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.InvalidSettings) {
                                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, _param);
                                    }
                                    m_officerAvatar.SetTargetTile(_param["tile"] as Tile, false, true);
                                    m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                                    m_ExplorationMap.SetSystemStatus (ESystemStatus.COLLECT_REWARDS);
                                }
                            }
                        } else {
                            // Without a loader ring there is nothing to fill or destroy. Only the
                            // loading flags are set, and no notification icon is created here.
                            m_bLoaderCompleted = true;
                            m_officerAvatar.SetIsLoadingCompleted(true);

                            if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                            {
                                m_ExplorationMap.SetSystemStatus (ESystemStatus.MISSION_READY);
                            }
                            else
                            {
                                // Check if we need to give player the time to collect rewards instead of sending the visitor back
                                if(m_StoryTimer.GetTimeRemaining() > 0) {
                                    m_IsStoryComplete = true;
                                    SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");
                                    CreateInfoPopUp();
                                    Hashtable _param = new Hashtable();
                                    if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                        _param.Add("tile", m_officerAvatar.GetOriginTile());
                                    } else {
                                        _param.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                                    }
                                    m_officerAvatar.SetTargetTile(_param["tile"] as Tile, false, true);
                                    m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                                } else {
                                    m_IsStoryComplete = true;
                                    SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");

                                    Hashtable _param = new Hashtable();
                                    if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                        _param.Add("tile", m_officerAvatar.GetOriginTile());
                                    } else {
                                        _param.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                                    }
                                    if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.InvalidSettings) {
                                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, _param);
                                    }
                                    m_officerAvatar.SetTargetTile(_param["tile"] as Tile, false, true);
                                    m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                                    m_ExplorationMap.SetSystemStatus (ESystemStatus.COLLECT_REWARDS);
                                }
                            }
                        }
                    } else {
                        // With no exploration map, the same ring handling runs, but no map status
                        // is set. After the last step this path neither saves CollectReward nor
                        // opens a popup.
                        if (m_officerAvatar.GetLoaderRing () != null) {
                            m_bLoaderCompleted = true;
                            m_officerAvatar.SetIsLoadingCompleted(true);
                            m_LoadingIcon.transform.GetChild (0).GetComponent<OTCircleSprite> ().fillFactor = 1;
                            MonoBehaviour.Destroy (m_LoadingIcon);

                            if (m_iStoryCount < m_OfficerStoryInfo.entities.Count) {
                                LoadNotificationIcon ();
                            } else {
                                Hashtable _param = new Hashtable();
                                if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                    _param.Add("tile", m_officerAvatar.GetOriginTile());
                                }
                                else{
                                    _param.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                                }

                                if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.InvalidSettings) {
                                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, _param);
                                }
                                m_officerAvatar.SetTargetTile(_param["tile"] as Tile, false, true);
                                m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                            }
                        }
                    }
                }
                // Clearing the timer lets the next tap on the officer open the popup instead of
                // the speed-up panel. It also stops GetCurrentStoryDetails from saving a
                // CompletedDate.
                m_StoryTimer = null;
            }
            else if(((Timer)data) == m_labelTimer)
            {
                if(m_labelTimer != null)
                {
                    m_labelTimer.Destroy();
                }

                // Switches the label between white and red on each firing, then schedules the next
                // switch m_blinkTime later.
                if(m_StoryInfoRoomName.color == Color.white)
                {
                	m_StoryInfoRoomName.color = new Color32 (222, 46, 48, 255);
                }
                else {
                    m_StoryInfoRoomName.color = Color.white;
                }

                m_labelTimer = TimerController.SharedInstance().AddTimer(m_blinkTime, Const.NOTIFICATION_TYPE.NONE, null);
            }
            else if(((Timer)data) == m_RegisterEventTimer) {
                // Enables the popup buttons one second after a new story was created.
                if(m_RegisterEventTimer != null) {
                    m_RegisterEventTimer = null;
                    m_bIsStartTouch = true;
                }
            }
            else if(((Timer)data) == m_RegisterTouchTimer) {
                if(m_RegisterTouchTimer != null) {
                    // Ends the one-second touch block: taps are allowed for every story again, HUD
                    // colliders come back, and this story listens to EVENT_FIRST again.
                    m_bCanOfficerTakeTouch = true;
                    m_RegisterTouchTimer = null;
                    UIController.GetSharedInstance().SetHudColliders(true);
                    Debug.Log("Registering Touch Tap");
                    EventHandler.SharedInstance ().AddListener (EventId.EVENT_FIRST, this);
                }
            }
            break;

            case EventId.EVENT_REDALERT_COMPLETED:
            {
                // Only the red alert this story started counts. On success the step advances.
                // After the last step the reward popup opens and the officer is sent back;
                // otherwise the exploration map panel returns. The task reference is cleared even
                // on failure, leaving m_iStoryCount unchanged, so the next CreateInfoPopUp starts
                // the same step again.
                Hashtable _param = (data as Hashtable);
                if((RedAlertInfo)_param["RedAlert"] == m_RedAlertTask)
                {
                    if((bool)(_param["Success"]))
                    {
                        m_iStoryCount++;
                        if(m_iStoryCount >= m_OfficerStoryInfo.entities.Count) {
                            EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
                            CreateInfoPopUp();
                            Hashtable tileParam = new Hashtable();
                            if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                tileParam.Add("tile", m_officerAvatar.GetOriginTile());
                            } else {
                                tileParam.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                            }

                            if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.InvalidSettings) {
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, tileParam);
                            }
                            m_officerAvatar.SetTargetTile(tileParam["tile"] as Tile, false, true);
                            m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                        } else {
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                        }
                    
                        // While steps remain, the session is saved as InProgress and the idle hint
                        // is shown. After the last step it is saved as CollectReward.
                        if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                            HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.IDLE_OFFICER);
                        }
                        else
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");
                        }
                    }
                    m_RedAlertTask = null;
                }
            }
            break;

            case EventId.EVENT_EPISODE_COMPLETED:
            {
                // Same flow as the red alert case, for the episode started by an oc11 step.
                Hashtable _param = (data as Hashtable);
                if((EpisodesInfo)_param["Episode"] == m_EpisodeTask)
                {
                    if((bool)(_param["Success"]))
                    {
                        m_iStoryCount++;
                        if(m_iStoryCount >= m_OfficerStoryInfo.entities.Count) {
                            EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
                            CreateInfoPopUp();
                            Hashtable tileParam = new Hashtable();
                            if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                tileParam.Add("tile", m_officerAvatar.GetOriginTile());
                            } else {
                                tileParam.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                            }

                            if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.InvalidSettings) {
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, tileParam);
                            }
                            m_officerAvatar.SetTargetTile(tileParam["tile"] as Tile, false, true);
                            m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                        } else {
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                        }
                    
                        if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                            HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.IDLE_OFFICER);
                        }
                        else
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");
                        }
                    }
                    m_EpisodeTask = null;
                }
            }
            break;

            case EventId.EVENT_AWAY_MISSION_COMPLETED:
            {
                // Same flow again, for the away mission started by an oc13 step.
                Hashtable _param = (data as Hashtable);
                if((AwayMissionInfo)_param["AwayMission"] == m_AwayMissionTask)
                {
                    if((bool)(_param["Success"]))
                    {
                        m_iStoryCount++;
                        if(m_iStoryCount >= m_OfficerStoryInfo.entities.Count) {
                            EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
                            CreateInfoPopUp();
                            Hashtable tileParam = new Hashtable();
                            if(Avatar.GetAssignedOfficerAtRank(m_officerAvatar.GetOfficerRank()) == m_officerAvatar) {
                                tileParam.Add("tile", m_officerAvatar.GetOriginTile());
                            } else {
                                tileParam.Add("tile", Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)]);
                            }

                            if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.InvalidSettings) {
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, tileParam);
                            }
                            m_officerAvatar.SetTargetTile(tileParam["tile"] as Tile, false, true);
                            m_officerAvatar.GetAvatarGameObject().transform.parent = UIController.GetSharedInstance().GetMaprootObject().transform.FindChild("Avatars");
                        } else {
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                        }
                    
                        if(m_iStoryCount < m_OfficerStoryInfo.entities.Count)
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "InProgress");
                            HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.IDLE_OFFICER);
                        }
                        else
                        {
                            SessionManager.SharedInstance().SaveStorySession(this, "CollectReward");
                        }
                    }
                    m_AwayMissionTask = null;
                }
            }
            break;
        }
    }

    #endregion    
}
