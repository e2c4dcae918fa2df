/*
 * Runs a trait room on a map tile. The constructor loads the room info for the given id, copies it
 * and its hotspots onto the tile, and starts a construction timer from the level cost. Upgrade and
 * repair later replace m_tileTimer. Events from the shared bus are filtered by timer or tile
 * identity: a destroyed timer removes the bar when it is this room's and automatic removal is on.
 * Speed-up events either call the base speed-up or adopt this tile's upgrade or repair timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TraitRoom :Room,IEventListener{

	/// <summary>
	/// Init sets this through an as cast, so it is null when the info for the id is of another
	/// type. The hotspot read in Init then throws.
	/// </summary>
	public TraitRoomInfo m_ptrITraitRoomInfo;
	private List<int> m_pszLevelNoList = new List<int>();
	
	public TraitRoom(Tile tile,string id){
		
		m_ptrITile = tile;
		Init(id);
		RegisterEvents();
	}

	public void Init(string id){

		BaseRoom baseRoomInfo = m_ptrITile.m_RoomData;
		// Only a tile of type TraitRoom gets info, cost and a construction timer; otherwise the
		// room stays without info.
		if (m_ptrITile.GetRoomType() == Tile.ERoomType.TraitRoom) {
			m_ptrITraitRoomInfo = UIController.GetSharedInstance().GetBaseRoom(id) as TraitRoomInfo;
			Init(m_ptrITraitRoomInfo);
			m_ptrITile.m_RoomData = m_ptrITraitRoomInfo;
			m_ptrITile.m_HotSpots = m_ptrITraitRoomInfo.hotspots;
			RoomCost cost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost (id, HUDdisplay.g_icurrentLevel);
			RoomConstruction (cost.cost.time);
		}
	
	}

	int GetRequiredCostDataIndex()
	{
		int iuserLevel = HUDdisplay.GetCurrentLevel ();
		int leveldiff = 0;
		int dataIndex = 0;
		for (int i=0; i < m_ptrITraitRoomInfo.traitroomcost.Count; i++) {
			RoomCost cost = m_ptrITraitRoomInfo.traitroomcost [i];
			if(iuserLevel >= cost.levelId && (iuserLevel-cost.levelId) <= leveldiff){
				dataIndex = i;
				leveldiff = (iuserLevel-cost.levelId);
			}
		}
		return dataIndex;	
	}
	
	public override void Destroy ()
	{
		UnRegisterEvents ();
	}
	
	public override void Update(){
	
		UpdateTimerBar ();
	}
	
	void RoomConstruction (float time)
	{
		// The tile is the timer's data so TimerController can find the room label for the
		// completion notification. The true flag goes to the base, as in StarBaseRoom.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (time, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile);
		base.RoomConstruction (true);	
	}

	public void RoomUpgrading ()
	{ 
		// Fixed duration of 180 regardless of level or cost.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (180f, Const.NOTIFICATION_TYPE.ROOM_UPGRADE, m_ptrITile);
		base.Upgrading ();
	}

	public void Repair(float time){
		m_tileTimer = TimerController.SharedInstance ().AddTimer (time, Const.NOTIFICATION_TYPE.ROOM_REPAIR, m_ptrITile);
		base.Repairing ();
	}
	protected override void UpdateTimerBar ()
	{
		base.UpdateTimerBar ();
		
	}
	



	#region EventHandler
	
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP,this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
		
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP,this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);	
	}
	
	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_TIMER_DESTROYED:
		{
			// Both the identity check and m_bDestroyTimerBarAutomatically must hold before the bar
			// is removed and the timer reference is dropped.
			if (((Timer )data) == m_tileTimer && m_bDestroyTimerBarAutomatically ) {
				Object.Destroy(m_ptrTimerBar);
				m_tileTimer = null;
			}
			break;
		}
			
		case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
		{
			Hashtable _all = (Hashtable)data;
			Tile _tile = _all ["tile"] as Tile;
			if(_tile == m_ptrITile)
			{
				// This room uses SpeedUpforSettimeRemain instead of the base SpeedUp that
				// TrainingRoom uses.
				SpeedUpforSettimeRemain(_tile);
			}
			break;
		}
		case EventId.EVENT_INITATE_ROOMUPGRADE:
			{

				break;
			}
		case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
			{

				Hashtable _all = ( Hashtable )data;
				Tile _tile = _all ["tile"] as Tile;
				if (_tile == m_ptrITile) {
					// The tile stores the upgrade timer. This room points m_tileTimer at it, so
					// later timer-destroyed events match it, and then calls
					// SetRemainingTimetoCurrent with the tile.
					m_tileTimer = _tile.timeToupgrade;
					m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
				}
				break;
			}
		case EventId.EVENT_ROOMREPAIRING_SPEEDUP:
			{
				Hashtable _all = ( Hashtable )data;
				Tile _tile = _all ["tile"] as Tile;
				if (_tile == m_ptrITile) {
					m_tileTimer = _tile.timeTorepair;
					m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
				}
				break;
			}

		case EventId.EVENT_INITIATE_ROOMREPAIR:
			{


				break;
			}

		}
		
	}
	#endregion
	
}
