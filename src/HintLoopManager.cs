/*
 * Loads hint-loop definitions from the "oc121" entity group, queues hints waiting to be shown, and
 * plays them one at a time on the HintLoop UI through the Animator "Show" flag. Callers add or
 * remove hints by enum, which is mapped to a string matched against each definition's hintType.
 * Update runs a small state machine: None tries to show the queue head, Started moves to Running,
 * Running waits until the animation-completed event clears m_bIsHintLoopRunning, and Completed
 * returns to None. Nothing shows until a 10-unit start timer made in the constructor is destroyed,
 * nor before the intro mission ends, during the ship tutorial or over announcements.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HintLoopManager : IEventListener
{
    /// <summary>
    /// Created on the first GetSharedInstance call and reused afterwards.
    /// </summary>
    static HintLoopManager m_Instance;

    private GameObject m_ptrHintLoop;
    private Animator anim;

    #region member fields

    /// <summary>
    /// Set when a hint starts showing and cleared by the animation-completed event; the Running
    /// state waits on it.
    /// </summary>
    public bool m_bIsHintLoopRunning;

    /// <summary>
    /// Returned when no loaded definition matches; ShowHintType treats a null result as nothing to
    /// show.
    /// </summary>
    private HintLoops defaultHintLoop;

    private Timer m_startTimer;
    /// <summary>
    /// False until the start timer is destroyed, which blocks every hint until then.
    /// </summary>
    private bool m_toStart;

    /// <summary>
    /// Snapshot of the queue size taken each time ShowHintLoopQueue gets past its checks.
    /// </summary>
    public int m_iHintLoopToBeShownCount;
    #endregion

    #region Member vars
    private List<HintLoops> m_pszHintLoopList = new List<HintLoops>();
    private List<HintLoops> m_pszHintLoopToBeShownQueue = new List<HintLoops>();

    private EHintLoop m_eCurHintLoopState = EHintLoop.None;
    #endregion

    public HintLoopManager()
    {
        m_ptrHintLoop = UnityEngine.GameObject.Find("GameUI").transform.FindChild("Camera/Anchor/HintLoop").gameObject;
        anim = m_ptrHintLoop.GetComponent<Animator>();
        
        // first populate the HintLoopType List from HashTable
        Hashtable hintLoopHashTable = MainDriver.g_hashEntityGroups[ "oc121" ] as Hashtable;
        Hashtable hintLoopEntities = hintLoopHashTable[ "entities" ] as Hashtable;

        // Each key under "entities" becomes one definition, loaded from the code "oc121-" plus
        // that key, in key-enumeration order.
        foreach( string hintId in hintLoopEntities.Keys )
        {
            Hashtable hashTable = HashTableRetrieval.GetHashTableFromStringCode( "oc121-" + hintId );

            HintLoops insertedHintLoop = new HintLoops(hashTable);
            m_pszHintLoopList.Add( insertedHintLoop );
        }

        // Not tied to any tile; its destroyed event is what sets m_toStart.
        m_startTimer = TimerController.SharedInstance().AddTimer( 10, Const.NOTIFICATION_TYPE.NONE, null );
        RegisterEvents();
    }

    public static HintLoopManager GetSharedInstance()
    {
        if( m_Instance == null )
        {
            m_Instance = new HintLoopManager();
        }
        return m_Instance;
    }
    #region Function that checks for HintType String
    /// <summary>
    /// The returned strings must exactly equal hintType values in the loaded data and the literals
    /// compared in ShowHintLoopQueue. Unmapped enum values give "None".
    /// </summary>
    private String GetHintTypeForEnum( EHintLoopType hintLoopType )
    {
        switch( hintLoopType )
        {
            case EHintLoopType.PENDING_ASSIGNMENT:
                return "PendingAssignmen";
            case EHintLoopType.NEW_ASSIGNMENT:
                return "NewAssignment";
            case EHintLoopType.ASSIGN_CREW:
                return "AssignCrew";
            case EHintLoopType.LAUNCH_PROBE:
                return "LaunchProbe";
            case EHintLoopType.NEW_PROBE:
                return "NewProbe";
            case EHintLoopType.SICK_CREW:
                return "SickCrew";
            case EHintLoopType.SICK_OFFICER:
                return "SickOfficer";
            case EHintLoopType.NEW_MISSION:
                return "NewMission";
            case EHintLoopType.TRAIN_OFFICER:
                return "TrainOfficer";
            case EHintLoopType.IDLE_OFFICER:
                return "IdleOfficer";
            case EHintLoopType.UPGRADE_ROOMS:
                return "UpgradeRooms";
            case EHintLoopType.VIP_UNLOCK:
                return "VIPUnlock";
            default:
                return "None";
        }
    }
    #endregion

    /// <summary>
    /// Linear search that returns the first definition, in load order, with a matching hintType.
    /// </summary>
    public HintLoops GetHintLoopForHintType( EHintLoopType hintLoopType )
    {
        String hintLoopString = GetHintTypeForEnum( hintLoopType );

        foreach( HintLoops hintLoop in m_pszHintLoopList )
        {
            if( hintLoopString.CompareTo( hintLoop.hintType ) == 0 )
            {
                return hintLoop;
            }
        }
        return defaultHintLoop;
    }

    /// <summary>
    /// A type already waiting is ignored, so the queue holds at most one of each. TRAIN_OFFICER and
    /// VIP_UNLOCK go to the front and show next. Example: a queue of NewMission becomes VIPUnlock,
    /// NewMission.
    /// </summary>
    public void ShowHintType( EHintLoopType hintLoopType )
    {
        String hintLoopString = GetHintTypeForEnum( hintLoopType );

        foreach( HintLoops hintLoop in m_pszHintLoopToBeShownQueue )
        {
            if( hintLoopString.CompareTo( hintLoop.hintType ) == 0 )
            {
                return; // Already this Hint type is present.
            }
        }

        HintLoops hintLoopToInsert = GetHintLoopForHintType( hintLoopType );
        if( hintLoopToInsert == null )
            return;

        if( hintLoopType == EHintLoopType.TRAIN_OFFICER || hintLoopType == EHintLoopType.VIP_UNLOCK )
        {
            m_pszHintLoopToBeShownQueue.Insert( 0, hintLoopToInsert );
        }
        else
        {
            m_pszHintLoopToBeShownQueue.Add( hintLoopToInsert );
        }
    }

    public void RemoveHintType( EHintLoopType hintLoopType )
    {
        String hintLoopString = GetHintTypeForEnum( hintLoopType );

        foreach( HintLoops hintLoop in m_pszHintLoopToBeShownQueue )
        {
            if( hintLoopString.CompareTo( hintLoop.hintType ) == 0 )
            {
                // Removing during the foreach is safe only because the method returns at once,
                // before enumeration continues.
                m_pszHintLoopToBeShownQueue.Remove( hintLoop );
                return;
            }
        }
    }

    /// <summary>
    /// Sets the label to the description and starts the show animation; Update then moves through
    /// the remaining states.
    /// </summary>
    public void ShowHintLoop( String title, String description )
    {
        m_ptrHintLoop.transform.FindChild( "Lbl_HintText" ).GetComponent<UILabel>().text = description;
        m_eCurHintLoopState = EHintLoop.Started;
        anim.SetBool("Show", true);
    }

    public void ShowHintLoopQueue()
    {
        if( !checkCanShowHintLoops() )
            return;
        // Hints only show on the main view or the exploration map; otherwise the queue waits.
        if( UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.MainView || UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMap )
        {
            m_iHintLoopToBeShownCount = m_pszHintLoopToBeShownQueue.Count;
            if( m_pszHintLoopToBeShownQueue.Count > 0 )
            {
                HintLoops hintLoop = m_pszHintLoopToBeShownQueue[ 0 ];
                String hintLoopString = hintLoop.hintType;

                // A pending-assignment hint is dropped without showing when fewer than 7
                // assignments exist. The method returns, so the next head is tried on a later
                // Update.
                if( hintLoopString.CompareTo( "PendingAssignmen" ) == 0 && UIController.GetSharedInstance().m_pszAssignmentsData.Count < 7 )
                {
                    m_pszHintLoopToBeShownQueue.Remove( hintLoop );
                    return;
                }

                if( hintLoopString.CompareTo( "NewAssignment" ) == 0 )
                {
                    // Free assignments are all assignments minus accepted ones. Example: 5 total
                    // and 5 accepted gives 0, so the hint is dropped.
                    int noOfFreeAssignments = UIController.GetSharedInstance().m_pszAssignmentsData.Count - AssignmentManager.GetSharedInstance().m_pszAcceptedAssignments.Count;

                    if( noOfFreeAssignments < 1 )
                    {
                        m_pszHintLoopToBeShownQueue.Remove( hintLoop );
                        return;
                    }
                }

                // Set before showing so the Running state waits for the animation-completed event.
                m_bIsHintLoopRunning = true;
                m_pszHintLoopToBeShownQueue.Remove( hintLoop );
                ShowHintLoop( hintLoop.title, hintLoop.description );
            }
        }
    }

    private bool checkCanShowHintLoops()
    {
        // Checked in order; any failing condition leaves the queue untouched for a later Update.
        if( !m_toStart )
            return false;
        if( !MainDriver.g_bIsIntroMissionFinished )
            return false;
        if( MainDriver.g_bIsShipTutorialRunning )
            return false;
        if( UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.AnnouncementShow )
            return false;

        return true;
    }

    /// <summary>
    /// Each Update advances at most one state, so after a show, Started becomes Running on the next
    /// call and Completed returns to None one call after the flag clears.
    /// </summary>
    public void Update()
    {
        switch( m_eCurHintLoopState )
        {
            case EHintLoop.None:
                ShowHintLoopQueue();
                break;

            case EHintLoop.Started:
                //Waiting to be completed
                m_eCurHintLoopState = EHintLoop.Running;
                break;

            case EHintLoop.Running:
                if( !m_bIsHintLoopRunning )
                    m_eCurHintLoopState = EHintLoop.Completed;
                break;

            case EHintLoop.Completed:
                m_eCurHintLoopState = EHintLoop.None;
                break;
        }
    }

    #region Event Registration/Deregistration/Handling
    /// <summary>
    /// Only removes listeners; the static instance is kept.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener( EventId.EVENT_HINTLOOP_ANIMATION_COMPLETED, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_TIMER_DESTROYED, this );
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_HINTLOOP_ANIMATION_COMPLETED, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_TIMER_DESTROYED, this );
    }

    public void Event_Handler_Callback( EventId type, object data )
    {
        switch( type )
        {
            case EventId.EVENT_HINTLOOP_ANIMATION_COMPLETED:
                m_bIsHintLoopRunning = false;
                break;

            case EventId.EVENT_TIMER_DESTROYED:
                Timer timer = ( Timer )data;

                // Only the start timer matters here; it is destroyed and showing is enabled.
                if( timer == m_startTimer )
                {
                    if( m_startTimer != null ) m_startTimer.Destroy();
                    m_toStart = true;
                }

                break;
        }
    }
    #endregion
}
