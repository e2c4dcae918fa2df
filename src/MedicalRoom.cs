/*
 * Binds a tile to medical room data looked up by id, starts its construction timer and listens for
 * timer, upgrade and repair events. Event handlers keep m_tileTimer pointing at the tile's active
 * timer and remove the timer bar when that tracked timer is destroyed. Destroy unsubscribes the
 * listener.
 */
using UnityEngine;
using System.Collections;

public class MedicalRoom : Room, IEventListener {
	#region Ref_Variables

	MedicalRoomInfo m_ptrIMedicalRoomInfo = null;
	#endregion
	public MedicalRoom(Tile tile, string id)
	{
		// The tile has to be set before Init, because Init reads its room type and data.
		m_ptrITile = tile;
		Init (id);
		RegisterEvents ();
	}	
	
	#region MedicalRoom
	/// <summary>
	/// Only a tile whose type is MedicalRoom gets data, hotspots and a construction timer; for any
	/// other type m_ptrIMedicalRoomInfo stays null.
	/// </summary>
	public void Init(string id) 
	{	
		BaseRoom baseRoom = m_ptrITile.m_RoomData;

		if(m_ptrITile.GetRoomType() == Tile.ERoomType.MedicalRoom)
		{	
			m_ptrIMedicalRoomInfo = (BaseRoom) UIController.GetSharedInstance().GetBaseRoom(id) as MedicalRoomInfo;
			m_ptrITile.m_RoomData = m_ptrIMedicalRoomInfo;			
			m_ptrITile.m_HotSpots = m_ptrIMedicalRoomInfo.hotspots;
			
			// The cost depends on both the room id and the current HUD level, and its time becomes
			// the construction timer's duration.
			RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(id,HUDdisplay.g_icurrentLevel);
			RoomConstruction(roomCost.cost.time);
		}
	}
	
	public override void Destroy ()
	{
		UnRegisterEvents ();
	}
	
	public override void Update ()
	{
		UpdateTimerBar ();
	}	
	
	#region State Initiation
	private void RoomConstruction(float time)
	{
		// The timer is kept in m_tileTimer so the destroy event can be matched against it.
		m_tileTimer = TimerController.SharedInstance().AddTimer(time,Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION,m_ptrITile);
		base.RoomConstruction(true);
	}

	private void RoomUpgrading()
	{
		m_tileTimer = TimerController.SharedInstance().AddTimer(180f,Const.NOTIFICATION_TYPE.ROOM_UPGRADE,m_ptrITile);
		base.Upgrading();
	}
	
	
	/// <summary>
	/// The caller supplies the repair duration, and the started timer replaces whatever m_tileTimer
	/// held.
	/// </summary>
	public void Repair(float time)
	{
		m_tileTimer = TimerController.SharedInstance().AddTimer(time,Const.NOTIFICATION_TYPE.ROOM_REPAIR, m_ptrITile);
		base.Repairing();
	}
	#endregion
	
	#region RoomBar
	protected override void UpdateTimerBar ()
	{
		base.UpdateTimerBar();
	}
	#endregion
	
	#endregion
	#region Events

	/// <summary>
	/// Registers five events, which must match the five removed in UnRegisterEvents.
	/// </summary>
	public void RegisterEvents ()
	{
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE,this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP,this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
	}

	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITATE_ROOMUPGRADE,this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP,this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);

	}
	
	/// <summary>
	/// Events reach every listener, so each case checks that the timer or tile belongs to this
	/// room.
	/// </summary>
	public void Event_Handler_Callback (EventId type, System.Object data)
	{
		switch (type) {
			
		case EventId.EVENT_TIMER_DESTROYED:
			{
				// The bar is destroyed and the reference cleared only when the room allows
				// automatic bar removal.
				if (data == m_tileTimer && m_bDestroyTimerBarAutomatically) {
					UnityEngine.Object.Destroy (m_ptrTimerBar);
					m_tileTimer = null;	
				}
			}
					break;
		case EventId.EVENT_INITATE_ROOMUPGRADE:
			break;
		case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
			// Speed-up data must be a Hashtable with a "tile" entry; the room adopts that tile's
			// upgrade timer and sets its remaining time to current.
			Hashtable table = (Hashtable)data;
			Tile upgradingTile = table["tile"] as Tile;
			if(upgradingTile == m_ptrITile)
			{
				m_tileTimer = upgradingTile.timeToupgrade;
				m_tileTimer.SetRemainingTimetoCurrent(m_ptrITile);
			}
			break;
		case EventId.EVENT_ROOMREPAIRING_SPEEDUP:
			Hashtable repairtable = (Hashtable)data;
			Tile repairingTile = repairtable["tile"] as Tile;
			if(repairingTile == m_ptrITile)
			{
				m_tileTimer = repairingTile.timeTorepair;
				m_tileTimer.SetRemainingTimetoCurrent(m_ptrITile);
			}
			break;
		case EventId.EVENT_INITIATE_ROOMREPAIR:
			break;
		default:
			break;
		}

	}
	#endregion
	}
