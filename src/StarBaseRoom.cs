/*
 * Drives one star-base room on a map tile through timed states. Construction starts from the
 * constructor, using the time from the level cost. Upgrade and repair start on request, and each
 * stores its new timer in m_tileTimer. The room listens on the shared event bus: a timer-destroyed
 * broadcast removes its bar when the timer is its own, and speed-up broadcasts carrying this tile
 * make it adopt the tile's upgrade or repair timer. Destroy must be called to take the room off
 * the bus.
 */
using System.Collections;
using UnityEngine;

public class StarBaseRoom : Room,IEventListener {
	
	private StarBaseRoomInfo m_ptrIStarBaseRoomInfo;

	public StarBaseRoom(Tile tile,string id){

		m_ptrITile = tile;
		Init(id);
		RegisterEvents();
	}

	/// <summary>
	/// Does nothing unless the tile's type is StarBaseRoom. Otherwise it loads the room info for
	/// id, passes it to the base Init, and starts construction with the cost time for the player's
	/// current level.
	/// </summary>
	public void Init(string id){

		BaseRoom baseRoomInfo = m_ptrITile.m_RoomData;
		if (m_ptrITile.GetRoomType() == Tile.ERoomType.StarBaseRoom) {
			m_ptrIStarBaseRoomInfo = UIController.GetSharedInstance().GetBaseRoom(id) as StarBaseRoomInfo;
			Init(m_ptrIStarBaseRoomInfo);
			RoomCost cost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost (id, HUDdisplay.g_icurrentLevel);
			RoomConstruction (cost.cost.time);
		}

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
		// Passing the tile as data lets TimerController read the room label when it schedules the
		// completion notification.
		m_tileTimer = TimerController.SharedInstance ().AddTimer (time, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile);
		base.RoomConstruction (true);	
	}

	void RoomUpgrading ()
	{ 
		// Upgrades use a fixed duration of 180 instead of a cost lookup.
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
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);

	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
	}

	public void Event_Handler_Callback(EventId type, object data )
	{
		switch (type) {
		case EventId.EVENT_TIMER_DESTROYED:
			{
				// Every room receives this broadcast, so the identity check stops other rooms'
				// timers from removing this bar.
				if (( Timer )data == m_tileTimer && m_bDestroyTimerBarAutomatically) {
					Object.Destroy (m_ptrTimerBar);
					m_tileTimer = null;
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
