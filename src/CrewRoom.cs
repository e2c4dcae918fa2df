/*
 * Models a crew room placed on a Tile. Construction follows the same steps as other rooms: info is
 * fetched by id and attached with its hotspots to the tile, then a construction timer from the
 * current level's room cost is started. Four events are handled: timer destruction, construction
 * speed-up, upgrade initiation (ignored) and upgrade speed-up. Each handled event is matched to
 * this room's timer or tile, and Destroy must be called to unsubscribe.
 */
using UnityEngine;
using System.Collections;

public class CrewRoom : Room, IEventListener
{

	/// <summary>
	/// Info fetched by id in Init and also assigned to the tile as its room data.
	/// </summary>
	private CrewRoomInfo m_ptrICrewRoom;
	public Avatar m_ptrAvatar;

	public CrewRoom (Tile tile, string id)
	{
		// Init reads and writes the tile, so the tile is set first. Listeners are added once the
		// construction timer is in place.
		m_ptrITile = tile;
		Init (id);
		RegisterEvents ();
	}
	#region Data Population
	public void Init (string id)
	{
		BaseRoom baseData = m_ptrITile.m_RoomData;
		// Tiles of any other room type get neither info nor a construction timer from this class.
		if (Tile.ERoomType.CrewRoom == m_ptrITile.GetRoomType ()) {
			m_ptrICrewRoom = UIController.GetSharedInstance ().GetBaseRoom (id) as CrewRoomInfo;
			Init (m_ptrICrewRoom);
			m_ptrITile.m_RoomData = m_ptrICrewRoom;
			m_ptrITile.m_HotSpots = m_ptrICrewRoom.hotspots;
		
		    RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(id, HUDdisplay.g_icurrentLevel);

            // This single id is built with a construction time of 1 instead of the time from its
            // cost entry.
            if (id != "o1922")
                RoomConstruction(roomCost.cost.time);
            else
                RoomConstruction(1);
        }
	}
        #endregion		
	#region Cleanup

	public override void Destroy ()
	{
		UnRegisterEvents ();
	}
        #endregion	
	#region Room Operations
	public override void Update ()
	{
		UpdateTimerBar ();
	}

	// Call when room is under construction
	private void RoomConstruction (float timevalue)
	{
		// Storing the timer in m_tileTimer lets the timer-destroyed case recognise it later.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (timevalue, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile);
		base.RoomConstruction (true);
	}
        #endregion	
	#region UI Operation
	protected override void UpdateTimerBar ()
	{
		base.UpdateTimerBar ();
	}
        #endregion	
	#region Event Functions
	public void RegisterEvents ()
	{
		// These four subscriptions must mirror the removals in UnRegisterEvents. Crew rooms do not
		// subscribe to repair events.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
	}

	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
	}

	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type) {
		case EventId.EVENT_TIMER_DESTROYED: 
			// Only this room's own timer, with automatic removal enabled, destroys the bar and
			// clears the reference.
			if (((Timer)data) == m_tileTimer && true == m_bDestroyTimerBarAutomatically) {

				Object.Destroy (m_ptrTimerBar);
				m_tileTimer = null;
			}
			break;
		case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
			// The payload is a Hashtable holding the sped-up Tile under "tile". Other rooms' tiles
			// are ignored.
			Hashtable hash = (Hashtable)data;
			Tile _tile = hash ["tile"] as Tile;
			if (_tile == m_ptrITile) {
				SpeedUp (_tile);
			}
			break;
		case EventId.EVENT_INITATE_ROOMUPGRADE:
			break;

		case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
			Hashtable hashroom = (Hashtable)data;
			Tile tileupgrade = hashroom ["tile"] as Tile;
			if (tileupgrade == m_ptrITile) {
				// The tile's upgrade timer becomes this room's timer before its remaining time is
				// reset.
				m_tileTimer = tileupgrade.timeToupgrade;
				m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
			}
			break;
		}
	}
        #endregion		
}
