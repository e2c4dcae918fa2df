/*
 * Builds an exam room on a tile: it loads the exam-room info by id, installs it as the tile's room
 * data and hotspots, and starts a construction timer whose length comes from the cost for the
 * current level. Construction, upgrade and repair each store a new TimerController timer in
 * m_tileTimer and then call the matching base-class state method, while Update only refreshes the
 * timer bar. The room listens on the shared EventHandler from construction until Destroy. It acts
 * only on events whose Tile (in a Hashtable) or Timer matches its own tile or timer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ExamRoom : Room, IEventListener
{
    /// <summary>
    /// Set only by Init when the tile type is ExamRoom and stays null otherwise;
    /// GetRequiredCostDataIndex reads its examroomcost list.
    /// </summary>
    private ExamsRoomInfo m_ptrIExamRoomInfo;

    List<int> m_pszLevelNoList = new List<int>();

    /// <summary>
    /// Constructor
    /// </summary>
    public ExamRoom( Tile tile, string id )
    {
        // The tile must be stored before Init, which reads m_ptrITile; listeners are added only
        // after the room data is loaded.
        m_ptrITile = tile;
        Init( id );
        RegisterEvents();
    }

    /// <summary>
    /// Function to intialize required room data for stats and cost of the room and to start its construction.
    /// </summary>
    public void Init( string id )
    {
        BaseRoom data = m_ptrITile.m_RoomData;

        // For any other tile type nothing is loaded and no construction timer starts.
        if( m_ptrITile.GetRoomType() == Tile.ERoomType.ExamRoom )
        {
            // The as-cast yields null when the base room returned for this id is of another type.
            m_ptrIExamRoomInfo = UIController.GetSharedInstance().GetBaseRoom( id ) as ExamsRoomInfo;
            // Resolves to the inherited overload taking the info object, not back to this string
            // version.
            Init( m_ptrIExamRoomInfo );

            //First load the ExamRoom Data 
            m_ptrITile.m_RoomData = m_ptrIExamRoomInfo;

            m_ptrITile.m_HotSpots = m_ptrIExamRoomInfo.hotspots;

            // The cost is looked up by id and the global current level, and only its time is used
            // here, as the construction timer duration.
            RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost( id, HUDdisplay.g_icurrentLevel );
            RoomConstruction( roomCost.cost.time );
        }
    }

    /// <summary>
    /// Only removes listeners; any running m_tileTimer is left to the TimerController.
    /// </summary>
    public override void Destroy()
    {
        UnRegisterEvents();
    }

    public override void Update()
    {
        UpdateTimerBar();
    }

    /// <summary>
    /// Function to create a timer when the room construction starts.
    /// </summary>
    private void RoomConstruction( float time )
    {
        // Kept in m_tileTimer so the timer-destroyed event can be matched to this room.
        m_tileTimer = TimerController.SharedInstance().AddTimer( time, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile );
        base.RoomConstruction( true );
    }

    /// <summary>
    /// Function to create a timer when the room upgrade starts.
    /// </summary>
    public void RoomUpgrading()
    {
        // Upgrade uses a fixed duration of 180 rather than a cost lookup.
        m_tileTimer = TimerController.SharedInstance().AddTimer( 180, Const.NOTIFICATION_TYPE.ROOM_UPGRADE, m_ptrITile );
        base.Upgrading();

    }

    /// <summary>
    /// Function to create a timer when the room repairment starts.
    /// </summary>
    public void Repair( float time )
    {
        m_tileTimer = TimerController.SharedInstance().AddTimer( time, Const.NOTIFICATION_TYPE.ROOM_REPAIR, m_ptrITile );
        base.Repairing();
    }

    /// <summary>
    /// Function to Update the progress bar animation of the room during construction, Upgrading and Repairment states.
    /// </summary>
    protected override void UpdateTimerBar()
    {
        base.UpdateTimerBar();
    }

    /// <summary>
    /// Picks the cost entry with the highest levelId not above the player's level. Example: level 5
    /// with levelIds 1, 4, 7 gives gaps 4 and 1, skips 7, and returns index 1. Because of the &lt;=
    /// test, a later entry wins a tie. If the list is empty or every levelId is above the level, it
    /// returns 0.
    /// </summary>
    private int GetRequiredCostDataIndex()
    {
        int userLevel = HUDdisplay.GetCurrentLevel();
        int minVal = int.MaxValue;
        int levelCostDataIndex = 0;

        for( int levelCostCount = 0; levelCostCount < m_ptrIExamRoomInfo.examroomcost.Count; levelCostCount++ )
        {
            RoomCost _roomCostData = m_ptrIExamRoomInfo.examroomcost[levelCostCount];

            if( userLevel >= _roomCostData.levelId && ( userLevel - _roomCostData.levelId <= minVal ) )
            {
                levelCostDataIndex = levelCostCount;
                minVal = userLevel - _roomCostData.levelId;
            }
        }
        return levelCostDataIndex;
    }

    /// <summary>
    /// Functions to Add listeners.
    /// </summary>
    public void RegisterEvents()
    {
        // Each AddListener here has a matching RemoveListener in UnRegisterEvents; both lists must
        // be changed together.
        EventHandler.SharedInstance().AddListener( EventId.EVENT_TIMER_DESTROYED, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_INITATE_ROOMUPGRADE, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_INITIATE_ROOMREPAIR, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_ROOMREPAIRING_SPEEDUP, this );
    }

    /// <summary>
    /// Functions to remove  Listeners.
    /// </summary>
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_TIMER_DESTROYED, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_INITATE_ROOMUPGRADE, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_INITIATE_ROOMREPAIR, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_ROOMREPAIRING_SPEEDUP, this );
    }

    /// <summary>
    /// A delegate to handle all the events which are registered by this class.
    /// </summary>
    public void Event_Handler_Callback( EventId type, object data )
    {
        switch( type )
        {
            case EventId.EVENT_TIMER_DESTROYED:
                {
                    // Data for this event must be a Timer, or the cast throws.
                    Timer timer = ( Timer )data;

                    // Only this room's own timer is handled, and only when the base flag allows
                    // the bar to be removed. Clearing m_tileTimer stops later destroyed-timer
                    // events from matching.
                    if( ( timer == m_tileTimer ) && m_bDestroyTimerBarAutomatically )
                    {
                        GameObject.Destroy( m_ptrTimerBar );
                        m_tileTimer = null;
                    }
                }
                break;

            case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
                {
                    Hashtable hashTable = ( Hashtable )data;
                    // The as-cast gives null when the key is missing or holds another type, and
                    // null never equals this room's tile.
                    Tile tile = hashTable[ "tile" ] as Tile;

                    if( tile == m_ptrITile )
                        SpeedUp( tile );
                }
                break;

            // Received but not acted on in this class; the same holds for the repair-initiate case
            // below.
            case EventId.EVENT_INITATE_ROOMUPGRADE:
                break;

            case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
                {
                    Hashtable hashTable = ( Hashtable )data;
                    Tile tile = hashTable[ "tile" ] as Tile;

                    if( tile == m_ptrITile )
                    {
                        // Takes over the tile's own upgrade timer and calls
                        // SetRemainingTimetoCurrent on it with this tile.
                        m_tileTimer = tile.timeToupgrade;
                        m_tileTimer.SetRemainingTimetoCurrent( m_ptrITile );
                    }
                }
                break;

            case EventId.EVENT_ROOMREPAIRING_SPEEDUP:
                {
                    Hashtable hashTable = ( Hashtable )data;
                    Tile tile = hashTable[ "tile" ] as Tile;

                    if( tile == m_ptrITile )
                    {
                        // Same pattern as the upgrade speed-up, but with the tile's repair timer.
                        m_tileTimer = tile.timeTorepair;
                        m_tileTimer.SetRemainingTimetoCurrent( m_ptrITile );
                    }
                }
                break;

            case EventId.EVENT_INITIATE_ROOMREPAIR:
                break;
        }
    }
}
