/*
 * Models a boost room placed on a Tile. On creation it looks up the room's info by id, attaches
 * that info and its hotspots to the tile, starts a construction timer whose length comes from the
 * room cost at the current level, and maps the id to a BOOSTTYPE. Construction, upgrade and repair
 * each store their TimerController timer in m_tileTimer, and Update refreshes the timer bar
 * through the base class. The room listens on the shared EventHandler for timer and speed-up
 * events, acts only on those for its own timer or tile, and needs Destroy to unsubscribe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostRoom : Room, IEventListener
{
	/// <summary>
	/// Info fetched by id in Init. The same reference is also stored on the tile as its room data.
	/// </summary>
	private BoostRoomInfo m_ptrIBoostRoomInfo;
	/// <summary>
	/// Set from the room id by SetBoostType. An id with no match leaves the enum's default value.
	/// </summary>
	private BOOSTTYPE m_eboostType;
	private List<int> m_pszLevelNoList = new List<int> ();

	public BoostRoom (Tile tile, string id)
	{
		// The tile must be assigned before Init, because Init reads the tile's room type and
		// writes room data and hotspots back to it. Events are registered only after the
		// construction timer exists.
		m_ptrITile = tile;
		Init (id);
		SetBoostType (id);
		RegisterEvents ();
	}

	public void Init (string id)
	{
		BaseRoom baseData = m_ptrITile.m_RoomData;
		// Only a tile whose type is BoostRoom gets info and a construction timer. For any other
		// tile the info field stays null and this class sets no timer.
		if (Tile.ERoomType.BoostRoom == m_ptrITile.GetRoomType ()) {
			m_ptrIBoostRoomInfo = UIController.GetSharedInstance ().GetBaseRoom (id) as BoostRoomInfo;
			Init (m_ptrIBoostRoomInfo);
			m_ptrITile.m_RoomData = m_ptrIBoostRoomInfo;
			m_ptrITile.m_HotSpots = m_ptrIBoostRoomInfo.hotspots;
                        
            // Construction time is taken from the cost entry for this id at
            // HUDdisplay.g_icurrentLevel.
            RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(id, HUDdisplay.g_icurrentLevel);
            RoomConstruction(roomCost.cost.time);
        }
	}

	private void SetBoostType (string id)
	{
		// Each of six known room ids maps to one boost type. The comparison is exact and
		// case-sensitive.
		if (id.Equals ("o1919")) // POWER BOOST
		{
			m_eboostType = BOOSTTYPE.POWER;
		} else if (id.Equals ("o1881")) {
			m_eboostType = BOOSTTYPE.COMMANDANDRESEARCH;
		} else if (id.Equals ("o1916")) {
			m_eboostType = BOOSTTYPE.COMMAND;
		} else if (id.Equals ("o1917")) {
			m_eboostType = BOOSTTYPE.RESEARCH;
		} else if (id.Equals ("o1918")) {
			m_eboostType = BOOSTTYPE.RESEARCHANDPOWER;
		} else if (id.Equals ("o1920")) {
			m_eboostType = BOOSTTYPE.COMMANDANDPOWER;
		}
	}

	public BOOSTTYPE GetBoostType ()
	{
		return m_eboostType;
	}

	public override void Destroy ()
	{
		UnRegisterEvents ();
	}

	public override void Update ()
	{
		UpdateTimerBar ();
	}

	// CALLS WHEN ROOM GOES UNDER CONSTRUCTION
	private void RoomConstruction (float timevalue)
	{
		// The new timer replaces m_tileTimer, which the event handler later compares against and
		// swaps.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (timevalue, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile);
		base.RoomConstruction (true);
	}

	public void RoomUpgrading ()
	{
		string id = Map.GetRoomCodefromOTFrameName (m_ptrITile);
		RoomCost roomCost = RoomCostHelper.GetSharedInstance ().GetBaseRoomCost (id, HUDdisplay.g_icurrentLevel);
		// The upgrade timer runs for a fixed duration of 180, stored in m_tileTimer like the other
		// timers.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (180f, Const.NOTIFICATION_TYPE.ROOM_UPGRADE, m_ptrITile); 
		// Show timer
		base.Upgrading ();
	}

	public void Repair (float time)
	{
		// Repair length is supplied by the caller rather than read from cost data.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (time, Const.NOTIFICATION_TYPE.ROOM_REPAIR, m_ptrITile);
		base.Repairing ();
	}

	protected override void UpdateTimerBar ()
	{
		base.UpdateTimerBar ();
	}
	/*
		POST: getrtequired index of cost data based on current building level
		if default cost return 0
	*/

	private int GetRequiredCostDataIndex ()
	{
		int playerLevel = HUDdisplay.GetCurrentLevel ();
		int minLevelDistance = 0;
		int costIndex = 0;

		for (int i = 0; i < m_ptrIBoostRoomInfo.boostroomcost.Count; i++) {
			RoomCost rCost = m_ptrIBoostRoomInfo.boostroomcost [i];

			if (playerLevel >= rCost.levelId && (playerLevel - rCost.levelId) <= minLevelDistance) {
				costIndex = i;
				minLevelDistance = playerLevel - rCost.levelId;
			}
		}

		return costIndex;
	}

	#region Event Functions
	public void RegisterEvents ()
	{
		// Each listener added here has a matching removal in UnRegisterEvents. Keep the two lists
		// in step, or the room stays subscribed after Destroy.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
	}

	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
	}

	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type) {

		// The handler receives these events for every room, so each case first checks that the
		// payload concerns this room's timer or tile.
		case EventId.EVENT_TIMER_DESTROYED: 
			// The bar is removed only for this room's own timer, and only when the base class flag
			// allows automatic removal. Clearing m_tileTimer afterwards stops later events from
			// matching the old timer.
			if (((Timer)data) == m_tileTimer && true == m_bDestroyTimerBarAutomatically) {

				Object.Destroy (m_ptrTimerBar);
				m_tileTimer = null;
			}
			break;
		case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
			// Speed-up payloads are Hashtables that carry the affected Tile under the key "tile".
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
				// The timer held on the tile is adopted as this room's timer before its remaining
				// time is adjusted, so later comparisons match it.
				m_tileTimer = tileupgrade.timeToupgrade;
				m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
			}
			break;
		case EventId.EVENT_ROOMREPAIRING_SPEEDUP:
			Hashtable hashroomrepair = (Hashtable)data;
			Tile tilerepair = hashroomrepair ["tile"] as Tile;
			if (tilerepair == m_ptrITile) {
				// Repair speed-up follows the same pattern, using the tile's repair timer.
				m_tileTimer = tilerepair.timeTorepair;
				m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
			}
			break;
		case EventId.EVENT_INITIATE_ROOMREPAIR:
			break;

		}
	}
	#endregion		
}
