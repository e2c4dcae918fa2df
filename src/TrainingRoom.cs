/*
 * Runs a training room on a map tile. Construction starts from the constructor, and later
 * training, upgrade and repair each replace m_tileTimer with a new or adopted Timer. An
 * officer-training click event for this tile starts training, which counts from the start time
 * carried in the event rather than from now. When a training-completed event for the tile is
 * delivered, UpdateTimerBar shows an XP icon once; a trigger-challenge event removes the icon and
 * clears the flag. Tile or timer identity decides which room reacts to each event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class TrainingRoom :Room, IEventListener {
	/// <summary>
	/// Only x and y are used, as the completion icon's size.
	/// </summary>
	private Vector3	 						m_v3IconSize = new Vector3(40,40,40);
	public TrainingRoomInfo 				m_ptrITrainingRoomInfo;
	private List<int> 						m_pszLevelNoList = new List<int>();
	/// <summary>
	/// TrainingCompletion sets this and TriggerChallenge clears it. While it is true and no icon
	/// exists, UpdateTimerBar creates one.
	/// </summary>
	bool 									m_bTrainingCompleted = false;
	GameObject								m_ptrIcon;
	Avatar									m_ptrAssignedAvatar;
	public string 							m_StrainingtaskCode;
	
	public TrainingRoom(Tile tile,string id){
		
		m_ptrITile = tile;
		Init(id);
		RegisterEvents();
	}
	
	/// <summary>
	/// After loading the room info, this writes the info and its hotspots back onto the tile, then
	/// starts construction with the level's cost time. A tile of another type is left untouched.
	/// </summary>
	public void Init(string id){

		BaseRoom baseRoomInfo = m_ptrITile.m_RoomData;
		if (m_ptrITile.GetRoomType() == Tile.ERoomType.TrainingRoom) {
			m_ptrITrainingRoomInfo = UIController.GetSharedInstance().GetBaseRoom(id) as TrainingRoomInfo;
			Init(m_ptrITrainingRoomInfo);
			m_ptrITile.m_RoomData = m_ptrITrainingRoomInfo;
			m_ptrITile.m_HotSpots = m_ptrITrainingRoomInfo.hotspots;
			RoomCost cost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost (id, HUDdisplay.g_icurrentLevel);
			RoomConstruction (cost.cost.time);
		}
	
	}
	
	int GetRequiredCostDataIndex()
	{
		int iuserLevel = HUDdisplay.GetCurrentLevel ();
		int leveldiff = 0;
		int dataIndex = 0;
		for (int i=0; i < m_ptrITrainingRoomInfo.trainingroomcost.Count; i++) {
			RoomCost cost = m_ptrITrainingRoomInfo.trainingroomcost [i];
			if(iuserLevel >= cost.levelId && (iuserLevel-cost.levelId) <= leveldiff){
				dataIndex = i;
				leveldiff = (iuserLevel-cost.levelId);
			}
		}

		return dataIndex;

	}
	public Avatar GetAvatar()
	{
		return m_ptrAssignedAvatar; 
	}
	public override void Destroy ()
	{
		UnRegisterEvents ();
	}
	
	public override void Update()
	{
		UpdateTimerBar ();
	}
	void RoomConstruction (float timevalue)
	{
		m_tileTimer = TimerController.SharedInstance ().AddTimer (timevalue, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile);
		base.RoomConstruction (false);	
	}

	void RoomTraining (float timevalue, int startTime)
	{
		// No notification is scheduled, and the timer counts from the given stamp, so a training
		// started earlier resumes with its elapsed time already counted.
		m_tileTimer = TimerController.SharedInstance ().StartTimerFromTimeStamp(startTime, timevalue);
		base.Training ();
	}

	public void RoomUpgrading ()
	{ 
		m_tileTimer = TimerController.SharedInstance ().AddTimer (180f, Const.NOTIFICATION_TYPE.ROOM_UPGRADE, m_ptrITile);
		base.Upgrading ();
	} 

	public void Repair(float time){
		// A tile with no current room is ignored, and no repair timer starts.
		if (m_ptrITile.m_ptrICurrentRoom == null) {
			return;
				}
		m_tileTimer = TimerController.SharedInstance ().AddTimer (time, Const.NOTIFICATION_TYPE.ROOM_REPAIR, m_ptrITile);
		base.Repairing ();
	}

	protected override void UpdateTimerBar ()
	{
		base.UpdateTimerBar ();
		// The null check creates the icon once per completion until TriggerChallenge destroys it.
		// Example: a tile at (100, 50) with lossy scale (80, 80) puts the icon at (120, 70), a
		// quarter of the scale up and right, with depth two below the tile's z.
		if (m_bTrainingCompleted && m_ptrIcon == null) {
			m_ptrIcon = Utility.instantiateGameObjectFormBundle (null, "Common/Prefabs/OT_XP");
			m_ptrIcon.GetComponent<OTAnimatingSprite> ().size = new Vector2 (m_v3IconSize.x, m_v3IconSize.y);
			m_ptrIcon.GetComponent<OTAnimatingSprite> ().position = new Vector2 (m_ptrITile.getTileGameObject ().transform.position.x + m_ptrITile.getTileGameObject ().transform.lossyScale.x / 4.0f,
				                                                                m_ptrITile.getTileGameObject ().transform.position.y + m_ptrITile.getTileGameObject ().transform.lossyScale.y / 4.0f);

			m_ptrIcon.GetComponent<OTAnimatingSprite> ().depth = (int)(m_ptrITile.getTileGameObject ().transform.position.z - 2);
				}
	}

	void TrainingCompletion ()
	{
		m_bTrainingCompleted = true;
		m_tileTimer = null;
		// The timer bar object is kept; only its children are hidden.
		for (int i=0; i<m_ptrTimerBar.transform.childCount; i++) {
			m_ptrTimerBar.transform.GetChild (i).gameObject.SetActive (false);
							}
	}

	void TriggerChallenge ()
	{
		GameObject.Destroy (m_ptrIcon);
		m_bTrainingCompleted = false;
							}

	#region EventHandler
	
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TRAINOFFICER_CLICK,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMTRAINING_SPEEPUP,this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);

	}
	
	public void UnRegisterEvents()
	{
		  EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED,this);
		  EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP,this);
		  EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TRAINOFFICER_CLICK,this);
		  EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMTRAINING_SPEEPUP,this);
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
			if (((Timer )data) == m_tileTimer ) {
				// UnityEngine.Object is written in full because the System import would make
				// Object ambiguous. Unlike the other rooms, this removes the bar without checking
				// m_bDestroyTimerBarAutomatically.
				UnityEngine.Object.Destroy(m_ptrTimerBar);
				m_tileTimer = null;
			}
			break;
		}
			
		case EventId.EVENT_TRAINOFFICER_CLICK:
		{
			Hashtable _all = (Hashtable)data;
			Tile _tile = _all ["tile"] as Tile;
			// The training info lookup and both int.Parse calls run before the tile check, so
			// every training room does them for each click. Non-numeric text throws
			// FormatException.
			string strainingcode = _all["TrainingId"].ToString();
				OfficerTrainingInfo info = UIController.GetSharedInstance().GetOfficerTrainingInfo(strainingcode);
			int time = int.Parse(info.trainingtime);
			int startTime = int.Parse(_all["TrainingStartTime"].ToString());
			if(_tile == m_ptrITile)
			{
				RoomTraining(time, startTime);
			}

			break;
		}
		 
		case EventId.EVENT_TRAINING_COMPLETED:
		{
			if(m_ptrITile == (Tile)data)
			{
				TrainingCompletion();
			}
			break;
		}
		 
		case EventId.EVENT_TRIGGER_CHALLENGE:
		{
			// The flag check keeps the icon from being destroyed for a tile that has not finished
			// training.
			if(m_ptrITile == (Tile)data && m_bTrainingCompleted)
			{
				TriggerChallenge();
			}
			break;
		}
		 
		case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
		{
			Hashtable _all = (Hashtable)data;
			Tile _tile = _all ["tile"] as Tile;
			if(_tile == m_ptrITile)
			{
				// Construction speed-up goes through the base SpeedUp, while TraitRoom uses
				// SpeedUpforSettimeRemain.
				SpeedUp(_tile);
			}
			break;
		}
		 
		case EventId.EVENT_ROOMTRAINING_SPEEPUP:
		{
			Hashtable _all = (Hashtable)data;
			Tile _tile = _all ["tile"] as Tile;
			if(_tile == m_ptrITile)
			{
                // Requires an assigned avatar on the tile. Its officer code, name and class, the
                // dilithium value from the event and the current level are logged. Then the
                // avatar's process time is zeroed and the tile's training timer is adopted.
                Hashtable analyticsparm = new Hashtable();

                analyticsparm.Add("Officer_code", _tile.getAssignedAvatar().GetOfficerInfo().code);
                analyticsparm.Add("Officer_name", _tile.getAssignedAvatar().GetOfficerInfo().label);
                analyticsparm.Add("Officer_type", _tile.getAssignedAvatar().GetOfficerInfo().officerClass.ToString());
                analyticsparm.Add("Dilithiumcost", _all["dilithium"].ToString());

                analyticsparm.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officer_Training_Speedup", analyticsparm);

                SessionManager.SharedInstance().SetCurrentProcessTimeToZero(_tile.getAssignedAvatar());
                m_tileTimer = _tile.timeTotrain;
				m_tileTimer.SetRemainingTimetoCurrent(m_ptrITile);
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
