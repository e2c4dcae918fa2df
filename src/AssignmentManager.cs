/*
 * Tracks player assignments, which are game tasks each tied to an action type and an entity code,
 * and shows or queues a completion panel when game events show an assignment was met. The first
 * GetSharedInstance call runs the constructor, which seeds the accepted and completed lists from
 * the session and registers for the events. Event_Handler_Callback then turns each action event's
 * payload into an assignment record and takes one of three paths. It raises
 * EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE at once, or puts the code in the trigger queue when a
 * screen or mode is in the way, or parks it in the not-in-list set when the record is not in the
 * current-level list. Later, menu-exit timers and congratulations animations show the last queued
 * code, and a level-up moves parked codes into the queue. The current-level list field must be
 * built by GetCurrentLevelAssignments before updatePendingAssignmentsToListWithParentCode appends
 * to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssignmentManager : IEventListener
{
	/// <summary>
	/// Action types matched against each record's entities.actionType to find the record an event
	/// refers to.
	/// </summary>
	public enum ASSIGNMENT_TYPE
	{
		A_NONE = -1,
		A_PLACED,
		A_BUILD,
		A_HEAL,
		A_COLLECT,
		A_WORKSHEDULE,
		A_UPGRADE,
		A_OFFICERTRAINING,
		A_EXPANSION,
		A_REDALERT,
		A_RECURIT,
		A_AWAYMISSION,
		A_ALL_MISSIONS_COMPLETE_IN_ALL_SYSTEMS_IN_A_SECTOR, 
		A_ALL_SYSTEMS_EXPLORE_IN_A_SECTOR, 
		A_SYSTEMEXPLORE,
		A_OFFICERSELECTION,
        A_CHALLANGES,
		A_FACEBOOK,
		A_EPISODE,
		A_NOTIFICATION,
		A_SENDOFFICERTOROOM,
		A_ALL_MISSIONS_COMPLETE_IN_A_SYSTEM, 
		A_EXPLORESECTOR,
		A_REPLAYCHALLENGE,
		/// <summary>
		/// The explicit 24 leaves 23 unassigned, and A_INVITE_FRIEND becomes 25. Inserting a member
		/// before this line would shift the implicit values of every member above it.
		/// </summary>
		A_COMPLETE_VIP = 24,
		A_INVITE_FRIEND
	};

 
	/// <summary>
	/// Codes of assignments the player has accepted. The constructor seeds it from the session's
	/// pending list, and the accept-click event adds to it; isAccepted reads it.
	/// </summary>
	public List<string>m_pszAcceptedAssignments  = new List<string>();
	/// <summary>
	/// Codes of completed assignments, seeded from the session's completed table and extended by
	/// UpdateAssignmentsasComplete. GetCurrentLevelAssignments uses it to drop finished records and
	/// to unlock records whose parent is finished.
	/// </summary>
	public List<string>m_pszCompletedAssignments  = new List<string>();
    /// <summary>
    /// Queue of codes whose completion panel could not be shown yet. The last entry is the one
    /// presented, through index, and entries leave through CompletedAssignmentsIndexDec or
    /// UpdateAssignmentsasComplete.
    /// </summary>
    public List<string> m_pszCompletedAssignmentstotrigger = new List<string>();
	/// <summary>
	/// Codes whose condition was met while the record was not in the current-level list. The
	/// level-up event moves those now in the list into the trigger queue, and they stay here until
	/// they are removed explicitly.
	/// </summary>
	public List<string> m_pszCompletedAssignmentstotriggernotinList = new List<string>();
	/// <summary>
	/// Accumulates system-explore records up to the highest level asked for. Entries are only ever
	/// added, and completed records are kept.
	/// </summary>
	public List<AssignmentsStructData>ListsystemExploreassignments = new List<AssignmentsStructData>();
	/// <summary>
	/// Scratch reference to the shared assignment data list, reassigned by each lookup method.
	/// </summary>
	private List<AssignmentsStructData> listTempAssignments;
	public static AssignmentManager m_ptrIassignmentManager;
	/// <summary>
	/// Non-null while a delay timer started by an exit event is pending. This blocks a second
	/// timer, and the field is cleared when that timer is destroyed.
	/// </summary>
	private Timer m_ptrassignmentsTimer = null;
	/// <summary>
	/// Position in the trigger queue of the code being presented. It is set to Count-1 by the timer
	/// and start triggers and lowered by CompletedAssignmentsIndexDec; the congratulations handler
	/// needs it to be 0 or more.
	/// </summary>
	public int index=0;
	/// <summary>
	/// Session pending assignments; each entry is a Hashtable read through its "code" key.
	/// </summary>
	ArrayList pendingList;
    /// <summary>
    /// Rebuilt as a new list by each GetCurrentLevelAssignments call, which discards anything
    /// updatePendingAssignmentsToListWithParentCode appended before.
    /// </summary>
    List<AssignmentsStructData> lstCurrentLevelassignments;
	
	public AssignmentManager()
	{
		// Reads the session's pending and completed assignments once, at construction, and matches
		// them against the shared assignment data.
		HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.PENDING_ASSIGNMENT);
		pendingList=SessionManager.SharedInstance().GetPendingAssignments();
		Hashtable CompleteList=SessionManager.SharedInstance().GetCompletedAssignments();

		// Every data record is compared with every pending entry and every completed key. A
		// pending code listed twice in the session is added to the accepted list twice, and
		// session codes with no matching record are ignored.
		for(int i=0;i<UIController.GetSharedInstance().m_pszAssignmentsData.Count;i++)
		{
			for(int j=0;j<pendingList.Count;j++)
			{
				if(UIController.GetSharedInstance().m_pszAssignmentsData[i].code==((Hashtable)pendingList[j])["code"].ToString())
				{
					m_pszAcceptedAssignments.Add(UIController.GetSharedInstance().m_pszAssignmentsData[i].code);
				}

			}
			foreach (string code in CompleteList.Keys) 
			{
				if(UIController.GetSharedInstance().m_pszAssignmentsData[i].code==code)
				{
					// Sets the flag on the shared record itself, so every reader of
					// m_pszAssignmentsData sees the record as completed.
					UIController.GetSharedInstance().m_pszAssignmentsData[i].isCompleted=true;
					m_pszCompletedAssignments.Add(code);
				
				}
			}
		}


		// Registration comes last, so no event reaches this instance before its lists are seeded.
		RegisterEvents();	
	
	}

	/// <summary>
	/// Marks a record complete only if it is in the shared data list. The code is removed from both
	/// pending-display lists so no panel is raised for it again.
	/// </summary>
	public void UpdateAssignmentsasComplete(AssignmentsStructData assgnData)
	{
		if (UIController.GetSharedInstance ().m_pszAssignmentsData.Contains (assgnData)) 
		{
			assgnData.isCompleted=true;

            if (m_pszCompletedAssignmentstotrigger.Contains(assgnData.code))
            {
                m_pszCompletedAssignmentstotrigger.Remove(assgnData.code);
            }
			if( m_pszCompletedAssignmentstotriggernotinList.Contains (assgnData.code))
		    {
				m_pszCompletedAssignmentstotriggernotinList.Remove(assgnData.code);
		    }
			Debug.Log("code :"+assgnData.code);
			// The completed-list guard makes the sibling refresh run once per code. The refresh
			// receives this record's parentCode, so it adds the other unfinished records that
			// share that parent.
			if(!m_pszCompletedAssignments.Contains(assgnData.code))
			{
				m_pszCompletedAssignments.Add(assgnData.code);
                //Update assignments to display with parentcode
				updatePendingAssignmentsToListWithParentCode(assgnData.parentCode);
			}
		}
	}
	/// <summary>
	/// Subscribes to 28 event ids, all handled in Event_Handler_Callback, where EVENT_SCORE_UPDATE
	/// does nothing. Any id added here also needs a matching line in UnRegisterEvents.
	/// </summary>
	public  void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_BUILD,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_COLLECT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_UPGRADE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EXPAND,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERTRAINING,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_EXPLORE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_EXPLORE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_COMPLETE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_COMPLETE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_VIP_STORY_COMPLETE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_RED_ALERT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EPISODE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_AWAYMISSION,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_CHALLENGES,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_REPLAY_CHALLENGES,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SCORE_UPDATE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERSELECTION,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATIONEXIT_CLICK,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TRIGGER_ASSIGNMENTS_AFTERLEVELUP,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_EXIT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_EXITCLICK,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_MAINMENU,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSPANEL_EXIT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_FB_LIKE_AND_INVITE_FRIENDS,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_INVITE_FRIEND,this);
	}

	/// <summary>
	/// Mirror of RegisterEvents; Destroy calls it.
	/// </summary>
	public  void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_BUILD,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_COLLECT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_UPGRADE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EXPAND,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERTRAINING,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_EXPLORE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_EXPLORE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_COMPLETE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_COMPLETE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_VIP_STORY_COMPLETE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_RED_ALERT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EPISODE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_AWAYMISSION,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_CHALLENGES,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_REPLAY_CHALLENGES,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCORE_UPDATE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERSELECTION,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATIONEXIT_CLICK,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TRIGGER_ASSIGNMENTS_AFTERLEVELUP,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_EXIT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_EXITCLICK,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_MAINMENU,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSPANEL_EXIT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_FB_LIKE_AND_INVITE_FRIENDS,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_INVITE_FRIEND,this);
	}
	
	public void Update()
	{
}

	/// <summary>
	/// Shows the completion panel now only when none of these is active: a challenge, an away
	/// mission, an episode or a red alert. The UI must also be outside the five listed states with
	/// no screen visible, and there must be no exploration success popup, empty-room menu,
	/// assignments popup, mini game or pending congratulations. Otherwise the code is queued once
	/// for a later trigger.
	/// </summary>
	private void UpdateAssignment(AssignmentsStructData assgnInfo,Hashtable Info)
	{
		if(ChallengeControl.SharedInstance().GetCurrentChallenge() == null && AwayMissionControl.SharedInstance().GetCurrentAwayMission() == null && EpisodeControl.SharedInstance().GetCurrentEpisode() == null && RedAlertControl.SharedInstance().GetCurrentRedAlert() == null && UIController.GetSharedInstance().GetCurrentUIState() !=UIController.EUIState.OfficerStoryInfoScreen && UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.MissionInfoScreen && UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.AssignmentsScreen && UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.VIPofficersScreen && UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.OfficerButtonClick && !UIController.GetSharedInstance().ChkanyScreenVisible() && !ExplorationMapMenuAction.m_SuccessPopupEnabled && !checkemptyRoomclick() && !LevelManager.SharedInstance().ChkAssignmentsPopup()&& !MainDriver.m_bisMiniGame && LevelManager.SharedInstance().GetCongratulationsList().Count == 0 && !LevelManager.SharedInstance().ChkCongratulations()  )
		{
			// Info carries "code" and "iscomplete" and is passed unchanged as the event payload.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE,(object)Info );
		}
		else if(!m_pszCompletedAssignmentstotrigger.Contains(assgnInfo.code))
		     {
			Debug.Log("From Update Assignment "+assgnInfo.code);
			     m_pszCompletedAssignmentstotrigger.Add(assgnInfo.code);
     	       }
    }



    /// <summary>
    /// Presents the last queued code. The queue must not be empty: with zero entries index becomes
    /// -1 and the list indexer throws.
    /// </summary>
    public void TriggerAssignmentsPanelatStart()
    {
        index= m_pszCompletedAssignmentstotrigger.Count-1;
        Hashtable Info = new Hashtable();
        Info.Add("code", m_pszCompletedAssignmentstotrigger[index]);
        Info.Add("iscomplete", true);
        // Only two conditions block the panel here, the assignments popup and pending
        // congratulations, which is far fewer than UpdateAssignment checks. When blocked, the code
        // stays in the queue.
        if (!LevelManager.SharedInstance().ChkAssignmentsPopup() && LevelManager.SharedInstance().GetCongratulationsList().Count == 0)
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE, (object)Info);
        }
        else if (!AssignmentManager.GetSharedInstance().m_pszCompletedAssignmentstotrigger.Contains(m_pszCompletedAssignmentstotrigger[index]))
        {
            Debug.Log("From TriggerAssignmentsPanelatStart");
            AssignmentManager.GetSharedInstance().m_pszCompletedAssignmentstotrigger.Add(m_pszCompletedAssignmentstotrigger[index]);
        }
    }
	
	
	 	/// <summary>
	 	/// True only when the ship tutorial is not running and the UI is in the empty-room click
	 	/// menu. UpdateAssignment uses it as one of its blockers.
	 	/// </summary>
	 	bool  checkemptyRoomclick()
	{
		bool val=false;
		if(MainDriver.g_bIsShipTutorialRunning)
			val= false;
		else 
		{
			if(UIController.GetSharedInstance().GetCurrentUIState() !=UIController.EUIState.EmptyRoomClickMenu)
			   val= false;
			else 
				val= true;
		}
		return val;
	}
 	/// <summary>
 	/// Queues a code for a later panel, at most once.
 	/// </summary>
 	public void AddAssignmentstoTrigger(string assgnCode)
	{
		if(!m_pszCompletedAssignmentstotrigger.Contains(assgnCode))
		{
			Debug.Log("From AddAssignmentstoTrigger");
			m_pszCompletedAssignmentstotrigger.Add(assgnCode);
		}
	}
	
	public  void Event_Handler_Callback(EventId type, System.Object data)
	{
		// Payloads are Hashtables. Action events give a tile, a code or an assignment code, and
		// each action case resolves it to a record by action type and entity code before choosing
		// to show, queue or park it.
		switch(type)
		{
			case (EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK):
		     Hashtable Assignmentinfo = (Hashtable)data;
			 string code = Assignmentinfo["code"].ToString();
			 // Each accepted code is added and sent to the session once; repeat clicks change
			 // nothing.
			 if(!m_pszAcceptedAssignments.Contains(code))
			 {
				m_pszAcceptedAssignments.Add(code);
				SessionManager.SharedInstance().AddAssignmentToList(GetAssignmentData(code));
			 }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_BUILD):
				 Hashtable Tiledata = data as Hashtable;
                 Tile ptrTile = Tiledata["tile"]as Tile;
                 // The room code taken from the tile's frame name is the entity code that BUILD
                 // records are matched on.
                 string code2 = Map.GetRoomCodefromOTFrameName(ptrTile);
				 Hashtable ass = new Hashtable ();
				 AssignmentsStructData assignments= GetAssignmentCompletedforRest(code2,ASSIGNMENT_TYPE.A_BUILD);
				 if(assignments!=null)
				 {
					// For any BUILD record except "e241", the assignment counts only when the
					// map's room count for that entity reaches the record's count field, parsed as
					// an integer.
					if(assignments.code!="e241")
					{
						int countval = (int)Map.m_pszRoomcount[assignments.entities.code];
						if(countval >= int.Parse(assignments.count))
						{
						    assignments = GetAssignmentCompletedforRest(code2,ASSIGNMENT_TYPE.A_BUILD);
						}
						else 
							assignments = null;
					}
					else 
					{
						// The "e241" record picks between two assignments by room count. For
						// example, a count of 5 gives "e13", 8 or more gives "e241", and 1 gives
						// nothing.
						int val=(int)Map.m_pszRoomcount[assignments.entities.code];
						if(val>=2 && val<8)
						{
						  assignments= GetAssignmentData("e13");	 
						}
						else if (val>=8)
						{
							assignments=GetAssignmentData("e241");
						}
						else
							assignments= null;
					}
				 }
				 if(assignments!=null)
				 {
					ass.Add("code",assignments.code);
					ass.Add("iscomplete",true);
					// Outside the ship tutorial a record must be in the current-level list to
					// show. Otherwise it is parked, unless it is already queued, parked or
					// completed. During the tutorial the list check is skipped.
					if( !MainDriver.g_bIsShipTutorialRunning)
					{
					if(checkifAssignmentinCurrentlist(assignments.code))
					{
						if(!assignments.isCompleted)
						{
							UpdateAssignment(assignments,ass);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments.code )  && !m_pszCompletedAssignmentstotrigger.Contains(assignments.code ) && !m_pszCompletedAssignments.Contains(assignments.code ) )
						     m_pszCompletedAssignmentstotriggernotinList.Add(assignments.code);
					}
				  }
					else 
					{
						 if(!assignments.isCompleted)
						 {
							 UpdateAssignment(assignments,ass);
						 }
					}
				 }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_COLLECT):
				 Hashtable Tiledata1 = data as Hashtable;
                 Tile ptrTile1 = Tiledata1["tile"]as Tile;
                 string code3 = Map.GetRoomCodefromOTFrameName(ptrTile1);
				 Hashtable ass1 = new Hashtable ();
				 AssignmentsStructData assignments1=null;
			    
				 // During the ship tutorial only the COLLECT record under parent "e31" is used.
				 if(MainDriver.g_bIsShipTutorialRunning)
				 {
						assignments1= GetAssignmentCompletedforRestfromParent(code3,ASSIGNMENT_TYPE.A_COLLECT,"e31");
				 }
				 else
				 {
						assignments1= GetAssignmentCompletedforRest(code3,ASSIGNMENT_TYPE.A_COLLECT);
						if(assignments1!=null)
						{
							// "e308" and "e307" are swapped for the COLLECT record with the same
							// room code under parents "e69" and "e22".
							if(assignments1.code=="e308")
					        {
								 assignments1= GetAssignmentCompletedforRestfromParent(code3,ASSIGNMENT_TYPE.A_COLLECT,"e69");
					        }	
							else if(assignments1.code=="e307")
							{
								 assignments1= GetAssignmentCompletedforRestfromParent(code3,ASSIGNMENT_TYPE.A_COLLECT,"e22");
							}
							// If the chosen record is already completed, the lookup falls back to
							// the first COLLECT record for the room, which is the one the first
							// lookup returned.
							if(assignments1.isCompleted)
							{
								assignments1= GetAssignmentCompletedforRest(code3,ASSIGNMENT_TYPE.A_COLLECT);
							}	 
						}
				 }
				 if(assignments1!=null)
				 {
					ass1.Add("code",assignments1.code);
					ass1.Add("iscomplete",true);
					// Unlike the other action cases, a collect outside the tutorial whose record
					// is not in the current-level list is neither shown nor parked.
					if( !MainDriver.g_bIsShipTutorialRunning)
					{
					if(checkifAssignmentinCurrentlist(assignments1.code))
					{
						if(!assignments1.isCompleted)
						{
							UpdateAssignment(assignments1,ass1);
						}
					}
				}
				else
				{
					if(!assignments1.isCompleted)
					{
							UpdateAssignment(assignments1,ass1);
					}
				}
			}
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_UPGRADE):
				 Hashtable Tiledata2 = data as Hashtable;
                 Tile ptrTile2 = Tiledata2["tile"] as Tile;
				 // The payload's "upgrade" must be a boxed int. The assignment counts from upgrade
				 // level 2 upward.
				 int upgradeval = (int)Tiledata2["upgrade"];
                 string code4 = Map.GetRoomCodefromOTFrameName(ptrTile2);
				 Hashtable ass2 = new Hashtable ();
				 AssignmentsStructData assignments2= GetAssignmentCompletedforRest(code4,ASSIGNMENT_TYPE.A_UPGRADE);
				 if(assignments2!=null && upgradeval >= 2)
				 {
					ass2.Add("code",assignments2.code);
					ass2.Add("iscomplete",true);
						if(checkifAssignmentinCurrentlist(assignments2.code))
					    {
						if(!assignments2.isCompleted)
						{
							UpdateAssignment(assignments2,ass2);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments2.code ))
						     m_pszCompletedAssignmentstotriggernotinList.Add(assignments2.code);
					}
				   }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EXPAND):
				 Hashtable isExpanded = data as Hashtable;
				 // Expansion assignments count only when the reported expansion level is 2 or
				 // more.
				 int expansion = (int)isExpanded["expansionLevel"];
                 string code5 = isExpanded["code"].ToString();
				 Hashtable ass3 = new Hashtable ();
				 AssignmentsStructData assignments3= GetAssignmentCompletedforRest(code5,ASSIGNMENT_TYPE.A_EXPANSION);
				 if(assignments3!=null  && expansion >= 2)
				 {
					ass3.Add("code",assignments3.code);
					ass3.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments3.code))
					{
						if(!assignments3.isCompleted)
						{
							UpdateAssignment(assignments3,ass3);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments3.code ))
						     m_pszCompletedAssignmentstotriggernotinList.Add(assignments3.code);
					}
				  }
			
			 break;
			
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERTRAINING):
				 Hashtable TrainingComplete = data as Hashtable;
				 // Training assignments are matched on the payload's "trainingId" as the entity
				 // code.
				 string code6 = TrainingComplete["trainingId"].ToString();
				 Hashtable ass4 = new Hashtable ();
				 AssignmentsStructData assignments4= GetAssignmentCompletedforRest(code6,ASSIGNMENT_TYPE.A_OFFICERTRAINING);
			     if(assignments4!=null)
				 {
					ass4.Add("code",assignments4.code);
					ass4.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments4.code))
					{
						if(!assignments4.isCompleted)
						{
							UpdateAssignment(assignments4,ass4);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments4.code ))
						     m_pszCompletedAssignmentstotriggernotinList.Add(assignments4.code);
					}
				  }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_FB_LIKE_AND_INVITE_FRIENDS):
			 Hashtable FbActions = data as Hashtable;
			 string assigncode = FbActions["assigncode"].ToString();
			 Hashtable ass10 = new Hashtable ();
			 // Social actions name the assignment code directly, so the lookup ignores action type
			 // and entity code.
			 AssignmentsStructData assignments10= GetAssignmentData(assigncode);
			 if(assignments10!=null)
			 {
				ass10.Add("code",assignments10.code);
				ass10.Add("iscomplete",true);
				if(checkifAssignmentinCurrentlist(assignments10.code))
				{
					if(!assignments10.isCompleted)
					{
						UpdateAssignment(assignments10,ass10);
					}
				}
				else 
				{
					if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments10.code ))
					     m_pszCompletedAssignmentstotriggernotinList.Add(assignments10.code);
				}
			  }
			 break;
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_INVITE_FRIEND):
			 Hashtable AcceptActions = data as Hashtable;
			 string assigncode1 = AcceptActions["assigncode"].ToString();
			 Hashtable ass11 = new Hashtable ();
			 // Same direct lookup by "assigncode" as the like-and-invite case.
			 AssignmentsStructData assignments11= GetAssignmentData(assigncode1);
			 if(assignments11!=null)
			 {
				ass11.Add("code",assignments11.code);
				ass11.Add("iscomplete",true);
				if(checkifAssignmentinCurrentlist(assignments11.code))
				{
					if(!assignments11.isCompleted)
					{
						UpdateAssignment(assignments11,ass11);
					}
				}
				else 
				{
					if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments11.code ))
					     m_pszCompletedAssignmentstotriggernotinList.Add(assignments11.code);
				}
			  }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_EXPLORE):
				 Hashtable Exploredsystem = data as Hashtable;
				 QuadrantSystemInfo quadSystem = Exploredsystem["System"] as QuadrantSystemInfo;
				 string code8 = quadSystem.code;
				 Hashtable ass6 = new Hashtable ();
				 AssignmentsStructData assignments6= GetAssignmentCompletedforRest(code8, ASSIGNMENT_TYPE.A_SYSTEMEXPLORE);
				 if(assignments6!=null)
				 {
					ass6.Add("code",assignments6.code);
					ass6.Add("iscomplete",true);
					if( !MainDriver.g_bIsShipTutorialRunning)
					{
					// Membership is tested against the accumulated system-explore list, which
					// keeps completed records and ignores parent codes, unlike the current-level
					// list. The tutorial again skips the check.
					if(ChkifAssignmentinCurrentSystemexplore(assignments6.code))
					{
						if(!assignments6.isCompleted)
						{
							UpdateAssignment(assignments6,ass6);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments6.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments6.code);
					}
				  }
					else
					{
						if(!assignments6.isCompleted)
						{
							UpdateAssignment(assignments6,ass6);
						}
					}
				 }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_EXPLORE):
				 Hashtable SectorExplored = data as Hashtable;
				 string code9 = SectorExplored["Code"].ToString();
				 Hashtable ass7 = new Hashtable ();
				 // Sector exploration and the cases after it read the payload key "Code" with a
				 // capital C, and use the same show-or-park pattern without a threshold.
				 AssignmentsStructData assignments7= GetAssignmentCompletedforRest(code9,ASSIGNMENT_TYPE.A_EXPLORESECTOR);
				 if(assignments7!=null)
				 {
					ass7.Add("code",assignments7.code);
					ass7.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments7.code))
					{
						if(!assignments7.isCompleted)
						{
							UpdateAssignment(assignments7,ass7);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments7.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments7.code);
					}
				 }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_COMPLETE):
				 Hashtable SystemMissionsCompleted = data as Hashtable;
				 string code10 = SystemMissionsCompleted["Code"].ToString();
				 Hashtable ass8 = new Hashtable ();
				 // Matched as all missions complete in one system, with the system code as the
				 // entity code.
				 AssignmentsStructData assignments8= GetAssignmentCompletedforRest(code10,ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_A_SYSTEM);
				 if(assignments8!=null)
				 {
					ass8.Add("code",assignments8.code);
					ass8.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments8.code))
					{
						if(!assignments8.isCompleted)
						{
							UpdateAssignment(assignments8,ass8);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments8.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments8.code);
					}
				 }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_COMPLETE):
				 Hashtable SectorMissionsCompleted = data as Hashtable;
				 string code11 = SectorMissionsCompleted["Code"].ToString();
				 Hashtable ass9 = new Hashtable ();
				 // Matched as all missions complete in every system of a sector.
				 AssignmentsStructData assignments9= GetAssignmentCompletedforRest(code11,ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_ALL_SYSTEMS_IN_A_SECTOR);
				 if(assignments9!=null)
				 {
					ass9.Add("code",assignments9.code);
					ass9.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments9.code))
					{
						if(!assignments9.isCompleted)
						{
							UpdateAssignment(assignments9,ass9);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments9.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments9.code);
					}
				 }
			 break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_VIP_STORY_COMPLETE):
				 Hashtable VipStoryComplete = data as Hashtable;
				 string code12 =VipStoryComplete["Code"].ToString();
				 Hashtable ass12 = new Hashtable ();
				 // VIP story completion, matched with the officer's code.
				 AssignmentsStructData assignments12= GetAssignmentCompletedforRest(code12,ASSIGNMENT_TYPE.A_COMPLETE_VIP);
				 if(assignments12!=null)
				 {
				    ass12.Add("code",assignments12.code);
					ass12.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments12.code))
					{
						if(!assignments12.isCompleted)
						{
							UpdateAssignment(assignments12,ass12);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments12.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments12.code);
					}
				   }
			break;
			
			case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_RED_ALERT):
				 Hashtable RedAlertStoryComplete = data as Hashtable;
			     string code13 = RedAlertStoryComplete["Code"].ToString();
				 Hashtable ass13 = new Hashtable ();
				 // Red alert completion, which follows the same show-or-park pattern.
				 AssignmentsStructData assignments13 = GetAssignmentCompletedforRest(code13,ASSIGNMENT_TYPE.A_REDALERT);
				 if(assignments13!=null)
				 {
					ass13.Add("code",assignments13.code);
					ass13.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments13.code))
					{
						if(!assignments13.isCompleted)
						{
							UpdateAssignment(assignments13,ass13);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments13.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments13.code);
					}
				   }	
             break;
		
		 case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EPISODE):
				 Hashtable EpisodeStoryComplete = data as Hashtable;
			     string code14 = EpisodeStoryComplete["Code"].ToString();
				 Hashtable ass14 = new Hashtable ();
				 // Episode completion, which follows the same show-or-park pattern.
				 AssignmentsStructData assignments14 = GetAssignmentCompletedforRest(code14,ASSIGNMENT_TYPE.A_EPISODE);
				 if(assignments14!=null)
				 {
					ass14.Add("code",assignments14.code);
					ass14.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments14.code))
					{
						if(!assignments14.isCompleted)
						{
							UpdateAssignment(assignments14,ass14);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments14.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments14.code);
					}
				   }			 
               break;
		
		  case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_AWAYMISSION):
				 Hashtable AMStoryComplete = data as Hashtable;
			     string code15 = AMStoryComplete["Code"].ToString();
				 Hashtable ass15 = new Hashtable ();
				 // Away mission completion, which follows the same show-or-park pattern.
				 AssignmentsStructData assignments15 = GetAssignmentCompletedforRest(code15,ASSIGNMENT_TYPE.A_AWAYMISSION);
				 if(assignments15!=null)
				 {
					ass15.Add("code",assignments15.code);
					ass15.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments15.code))
					{
						if(!assignments15.isCompleted)
						{
							UpdateAssignment(assignments15,ass15);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments15.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments15.code);
					}
				   }	
              break;
		
		 case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_CHALLENGES):
				Hashtable ChallengesStoryComplete = data as Hashtable;
			    string code16 = ChallengesStoryComplete["Code"].ToString();
				Hashtable ass16 = new Hashtable ();
				// Challenge completion. While a challenge is running UpdateAssignment queues
				// rather than shows, so the panel appears after a later trigger.
				AssignmentsStructData assignments16 = GetAssignmentCompletedforRest(code16,ASSIGNMENT_TYPE.A_CHALLANGES);
				 if(assignments16!=null)
				 {
					ass16.Add("code",assignments16.code);
					ass16.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments16.code))
					{
						if(!assignments16.isCompleted)
						{
							UpdateAssignment(assignments16,ass16);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments16.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments16.code);
					}
				   }	
              break;
		
         case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_REPLAY_CHALLENGES):
				Hashtable Replaychallenges = data as Hashtable;
			    string code17 = Replaychallenges["Code"].ToString();
				Hashtable ass17 = new Hashtable ();
				// Replayed challenge completion, which follows the same show-or-park pattern.
				AssignmentsStructData assignments17 = GetAssignmentCompletedforRest(code17,ASSIGNMENT_TYPE.A_REPLAYCHALLENGE);
				 if(assignments17!=null)
				 {
					ass17.Add("code",assignments17.code);
					ass17.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments17.code))
					{
						if(!assignments17.isCompleted)
						{
							UpdateAssignment(assignments17,ass17);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments17.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments17.code);
					}
				   }	
              break;
		
		  case (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERSELECTION):
				Hashtable officerselection = data as Hashtable;
				 string code18 = officerselection["Code"].ToString();
				 Hashtable ass18= new Hashtable ();
				 // Officer selection, matched with the payload's "Code" as the entity code.
				 AssignmentsStructData assignments18 = GetAssignmentCompletedforRest(code18,ASSIGNMENT_TYPE.A_OFFICERSELECTION);
				 if(assignments18!=null)
				 {
					ass18.Add("code",assignments18.code);
					ass18.Add("iscomplete",true);
					if(checkifAssignmentinCurrentlist(assignments18.code))
					{
						if(!assignments18.isCompleted)
						{
							UpdateAssignment(assignments18,ass18);
						}
					}
					else 
					{
						if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments18.code ))
						    m_pszCompletedAssignmentstotriggernotinList.Add(assignments18.code);
					}
				   }	
               break;

        case (EventId.EVENT_SHOW_MAINMENU):
		case (EventId.EVENT_MINIGAME_EXITCLICK):
		case (EventId.EVENT_OFFICERSPANEL_EXIT):
		case (EventId.EVENT_EXPLORATIONEXIT_CLICK):
		case (EventId.EVENT_EMPTYROOMPANEL_EXIT):
				// Leaving these screens starts one delay timer of duration 2, unless a challenge
				// is running or a timer is already pending. Its destruction presents the last
				// queued code.
				if( ChallengeControl.SharedInstance().GetCurrentChallenge()==null && m_ptrassignmentsTimer == null)
					m_ptrassignmentsTimer = TimerController.SharedInstance().AddTimer(2, Const.NOTIFICATION_TYPE.NONE, null);
			break;
		case (EventId.EVENT_TIMER_DESTROYED):
			// Reacts only to this manager's own timer; other timers' destruction events are
			// ignored.
			if((Timer)data == m_ptrassignmentsTimer)
			{
				if( ChallengeControl.SharedInstance().GetCurrentChallenge()==null && m_pszCompletedAssignmentstotrigger.Count > 0)
				{
					// Picks the most recently queued code, so with queue [a, b, c] the panel shows
					// c and index becomes 2.
					index= m_pszCompletedAssignmentstotrigger.Count-1;
					Hashtable Info1 = new Hashtable();
					  Info1.Add("code", m_pszCompletedAssignmentstotrigger[index]);
					   Info1.Add("iscomplete", true);
					if( !LevelManager.SharedInstance().ChkAssignmentsPopup() && LevelManager.SharedInstance().GetCongratulationsList().Count == 0 )
					     EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE,(object)Info1 );
					else if(!AssignmentManager.GetSharedInstance().m_pszCompletedAssignmentstotrigger.Contains(m_pszCompletedAssignmentstotrigger[index]))
					{
						Debug.Log("From Timer Destroyed");
					AssignmentManager.GetSharedInstance().m_pszCompletedAssignmentstotrigger.Add(m_pszCompletedAssignmentstotrigger[index]);
					}
				}
				// Cleared even when nothing was shown, so the next exit event can start a new
				// timer.
				m_ptrassignmentsTimer = null;
		     }
			break;
		
		case (EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED):
			// Reuses the index set by the last timer or start trigger, as lowered by
			// CompletedAssignmentsIndexDec, rather than recomputing it.
			if( ChallengeControl.SharedInstance().GetCurrentChallenge()==null && m_pszCompletedAssignmentstotrigger.Count > 0 && index>=0)
				{
				      Hashtable Info1 = new Hashtable();
					  Info1.Add("code", m_pszCompletedAssignmentstotrigger[index]);
					  Info1.Add("iscomplete", true);
					if(!LevelManager.SharedInstance().ChkAssignmentsPopup() && LevelManager.SharedInstance().GetCongratulationsList().Count == 0)
					   EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE,(object)Info1 );
					else if(!GetSharedInstance().m_pszCompletedAssignmentstotrigger.Contains(m_pszCompletedAssignmentstotrigger[index]))
					{
						Debug.Log("From Congratulations animation Completed");
						GetSharedInstance().m_pszCompletedAssignmentstotrigger.Add(m_pszCompletedAssignmentstotrigger[index]);
					}
				}
			break;
			
		 case (EventId.EVENT_TRIGGER_ASSIGNMENTS_AFTERLEVELUP):
			  // Outside the tutorial the game state is first rescanned, and codes whose conditions
			  // are already met are parked. Parked codes now in the current-level list are then
			  // queued, and they also stay parked.
			  if(!MainDriver.g_bIsShipTutorialRunning)
			     GetSharedInstance().UpdateAssignmentsfromSession();
			  for(int i=0;i<m_pszCompletedAssignmentstotriggernotinList.Count;i++)
			  {
				 if(checkifAssignmentinCurrentlist(m_pszCompletedAssignmentstotriggernotinList[i])  &&  !m_pszCompletedAssignmentstotrigger.Contains(m_pszCompletedAssignmentstotriggernotinList[i]))
			     {
				 Debug.Log("From Trigger Assignments after levelup");
   					m_pszCompletedAssignmentstotrigger.Add(m_pszCompletedAssignmentstotriggernotinList[i]);
			     }
			  }
			 break;
		
         case (EventId.EVENT_SCORE_UPDATE):
			break;
		}
	}
	/// <summary>
	/// Returns the live queue, not a copy, so callers that change it change this manager's queue.
	/// </summary>
	public List<string> GetAssignmentstoTriggerlist()
	{
		return m_pszCompletedAssignmentstotrigger;
	}
	/// <summary>
	/// Linear search using ordinal string equality.
	/// </summary>
	public  bool isAccepted(string code)
	{
		for(int i=0;i<m_pszAcceptedAssignments.Count;i++)
		 {
			if(m_pszAcceptedAssignments[i].Equals(code)) 
				return true;
		 }
		 return false;
	}
	/// <summary>
	/// Removes the code from the queue and from the parked set, and steps index back, only when the
	/// queue is non-empty. The step happens even if the code was not queued. For example, queue [a,
	/// b, c] with index 2 minus c leaves [a, b] with index 1.
	/// </summary>
	public void CompletedAssignmentsIndexDec(string assignmentCode)
	{
		if(m_pszCompletedAssignmentstotrigger.Count>0)
		{
			m_pszCompletedAssignmentstotrigger.Remove( assignmentCode);
			m_pszCompletedAssignmentstotriggernotinList.Remove(assignmentCode);
		    index --;
		}
	}
	
	/// <summary>
	/// Rebuilds the current-level list on each call, which also replaces the shared list field.
	/// </summary>
	bool  checkifAssignmentinCurrentlist(string code)
	{
		List<AssignmentsStructData>  assignments= GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel());
		for(int i=0;i<assignments.Count;i++)
		{
			if(assignments[i].code.Equals(code))
				return true;
		}
		return false;
	}

    //To get current level assignments as per assignment display
	public List<AssignmentsStructData> GetCurrentLevelAssignments(int level)
	{
	    // A record is included when its flag is not set, its level_id parsed as an integer is at
	    // most level, its parent is empty or completed, and its code is not completed. For
	    // example, at level 5 a level-3 record whose parent is unfinished stays out until that
	    // parent completes.
	    List<AssignmentsStructData> Data = UIController.GetSharedInstance().m_pszAssignmentsData;
		
		lstCurrentLevelassignments = new List<AssignmentsStructData>();
		for(int i=0; i < Data.Count; ++i)
		{
			AssignmentsStructData structdata = Data[i];
            if(!structdata.isCompleted && int.Parse( structdata.level_id)<=level)
			{
                if (structdata.parentCode.Equals(string.Empty) || m_pszCompletedAssignments.Contains(structdata.parentCode))
                {
                    if (!m_pszCompletedAssignments.Contains(structdata.code))
                    {
                        lstCurrentLevelassignments.Add(structdata);
                    }
                }
			}
		}
		return lstCurrentLevelassignments;
	}

    public void updatePendingAssignmentsToListWithParentCode(string _parentCode)
    {
        // Appends to the list from the last GetCurrentLevelAssignments call, which must already
        // exist. It filters by home_level rather than level_id.
        List<AssignmentsStructData> Data = UIController.GetSharedInstance().m_pszAssignmentsData;

        for (int i = 0; i < Data.Count; ++i)
        {
            if (Data[i].parentCode.Equals(_parentCode))
            {
                if (!m_pszCompletedAssignments.Contains(Data[i].code) && int.Parse(Data[i].home_level)<=HUDdisplay.GetCurrentLevel())
                {
                    lstCurrentLevelassignments.Add(Data[i]);
                }
            }
        }
    }
	/// <summary>
	/// First record with this exact code, or null when there is none.
	/// </summary>
	public AssignmentsStructData  GetAssignmentData(string code)
	{
		List<AssignmentsStructData> assignments = UIController.GetSharedInstance().m_pszAssignmentsData;
		for(int i=0;i<assignments.Count;i++)
		{
			if(assignments[i].code.Equals(code))
			{
				return assignments[i];
			}
		}
		return null;
	}
	/// <summary>
	/// First BUILD record whose entity code matches; the same result as
	/// GetAssignmentCompletedforRest with A_BUILD.
	/// </summary>
	public AssignmentsStructData GetAssignmentCompleted(string code)
	{
		listTempAssignments = UIController.GetSharedInstance().m_pszAssignmentsData;
		for(int i=0; i < listTempAssignments.Count; ++i)
		{
			if(listTempAssignments[i].entities.actionType == ASSIGNMENT_TYPE.A_BUILD && listTempAssignments[i].entities.code.Equals(code))
			{
				return listTempAssignments[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Adds each system-explore record whose level_id is at most currentlevel, skipping records
	/// already held. Records are never removed, so the list only grows across calls.
	/// </summary>
	public List<AssignmentsStructData> GetCurrentLevelSystemExploreAssigments(int currentlevel)
	{
	    List<AssignmentsStructData> Data = UIController.GetSharedInstance().m_pszAssignmentsData;
		for(int i=0; i < Data.Count; ++i)
		{
			if(Data[i].entities.actionType == ASSIGNMENT_TYPE.A_SYSTEMEXPLORE && int.Parse(Data[i].level_id)<=currentlevel)
			{
				AssignmentsStructData structdata = Data[i];
				if(!ListsystemExploreassignments.Contains(structdata))
				{
				ListsystemExploreassignments.Add(structdata);
				}
			}
		}
		return ListsystemExploreassignments;
	}
	bool ChkifAssignmentinCurrentSystemexplore(string code)
	{
		List<AssignmentsStructData>  assignments= GetCurrentLevelSystemExploreAssigments(HUDdisplay.GetCurrentLevel());
		for(int i=0;i<assignments.Count;i++)
		{
			if(assignments[i].code.Equals(code))
				return true;
		}
		return false;
	}
	/// <summary>
	/// Returns the first record in data order that matches both action type and entity code. When
	/// several records share that pair, the later ones can be reached only through the parent-code
	/// variant below.
	/// </summary>
	public AssignmentsStructData GetAssignmentCompletedforRest(string code,ASSIGNMENT_TYPE assignType)
	{
		listTempAssignments = UIController.GetSharedInstance().m_pszAssignmentsData;
		for(int i=0; i < listTempAssignments.Count; ++i)
		{
			if(listTempAssignments[i].entities.actionType == assignType&& listTempAssignments[i].entities.code.Equals(code))
			{
				return listTempAssignments[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Narrows the match to one parent, which picks among records that share the action type and
	/// entity code.
	/// </summary>
	public AssignmentsStructData GetAssignmentCompletedforRestfromParent(string code,ASSIGNMENT_TYPE assignType,string parentCode)
	{
		listTempAssignments = UIController.GetSharedInstance().m_pszAssignmentsData;
		for(int i=0; i < listTempAssignments.Count; ++i)
		{
			if(listTempAssignments[i].entities.actionType == assignType && listTempAssignments[i].entities.code.Equals(code) && listTempAssignments[i].parentCode.Equals(parentCode))
			{
				return listTempAssignments[i];
			}
		}
		return null;
	}
	/// <summary>
	/// The first call runs the constructor, which reads the session and the assignment data as they
	/// are at that moment and registers the listeners.
	/// </summary>
	public static AssignmentManager GetSharedInstance()
	{
		if(m_ptrIassignmentManager==null)
		{
			m_ptrIassignmentManager= new AssignmentManager();
		}
		return m_ptrIassignmentManager;
	}
	
	/// <summary>
	/// True only when the session reports the quadrant system's "Status" as "statusExplored". A
	/// missing entry gives false.
	/// </summary>
	bool ChecksystemExploreStatus(string code)
	{
		Hashtable status=SessionManager.SharedInstance().GetQuadrantSystemStatus(code);
		if(status!=null&&status["Status"].ToString()=="statusExplored")
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// True if any occupied room tile has this room code and upgrade level 2 or more.
	/// </summary>
	bool CheckUpgradelevel(string code)
	{
		
		   foreach(Tile tile in Map.g_ptrRoomList)
		  {
			if(tile.getTileState() == Tile.ETileState.Occupied)
			{
				if(Map.GetRoomCodefromOTFrameName(tile).Equals(code) && tile.getUpgradeLevel()>=2)
				   return true;
			}
			 
		 }
		  return false;
	}
	
	bool CheckifExpansionCompleted(string code)
	{
		// Only code "o8" can pass, once the previous expansion level is 1 or more; every other
		// code gives false.
		if(code=="o8" && MapExpansions.GetSharedInstance().PreviousExpansionLevel>=1)
		  return true;
		return false;
	}
	bool checkallmissionsCompleteinallsystems(string _sector)
	{
		// The sector key is "catCode-code". A sector that cannot be resolved, or has no game
		// object, gives false.
		ExplorationInfo expInfo= ExplorationInfo.GetExplorationFromStringCode(_sector);
		if(expInfo!=null)
		{
					GameObject go = ExplorationControl.SharedInstance().GetSectorGameObject (expInfo.label);
			
			if (go != null)
			{
				bool val=true;
			// The search includes inactive children. Star bases are skipped, and any other system
			// not COMPLETE makes the result false; a sector with no non-base systems gives true.
			ExplorationMapMenuAction[] eM = go.transform.GetComponentsInChildren<ExplorationMapMenuAction>(true);
				for (int j = 0; j < eM.Length; j++)
				{
					if(!eM[j].GetIsStarBase())
					{
						if(eM[j].GetSystemStatus()!=ESystemStatus.COMPLETE)
						{
							val=false;
							break;
						}
					}
				}
				return val;
			}
		}
		return false;
	}
	
	bool checksectorexplored(string _sector)
	{
		// Looks up the sector key in the session's exploration table and needs its "Status" to be
		// "statusExplored".
		Hashtable status=SessionManager.SharedInstance().GetSystemExplorationStatus();
		if(status!=null&&status.ContainsKey(_sector)&&((Hashtable)status[_sector])["Status"].ToString()=="statusExplored")
		{
			return true;
		}
		return false;
	}
	
	bool checkallsystemsexploreinsector(string _sector)
	{
		ExplorationInfo expInfo= ExplorationInfo.GetExplorationFromStringCode(_sector);
		if(expInfo!=null)
		{
			GameObject go = ExplorationControl.SharedInstance().GetSectorGameObject (expInfo.label);
			if (go != null)
			{
				bool val=true;
				ExplorationMapMenuAction[] eM = go.transform.GetComponentsInChildren<ExplorationMapMenuAction>(true);
				for (int j = 0; j < eM.Length; j++)
				{
					if (!eM[j].GetIsStarBase())
					{
							// A system counts as unexplored when its status is NONE,
							// PROBING_SYSTEM or has underlying value 0. One such system makes the
							// result false.
							if(eM[j].GetSystemStatus()==ESystemStatus.NONE || eM[j].GetSystemStatus()==ESystemStatus.PROBING_SYSTEM||(int) eM[j].GetSystemStatus()==0)
							{
								val=false;
								break;
							}
					}
				}
				return val;
			}
		}
		return false;
	}
	
	bool checkallMissionsCompleinaSystem(string _system)
	{
		// Find returns null when no system has this code, so callers must pass a code that exists
		// in allSystems.
		ExplorationMapMenuAction eM=ExplorationMapMenuAction.allSystems.Find(x =>x.GetQuadrantSystemInfo().code==_system);
		if(eM.GetSystemStatus()==ESystemStatus.COMPLETE)
		  return true;
		return false;
	}
	
	bool CheckPlacedObjects(string code, string assgnCode)
	{
		Tile tile=QuickTask.GetRoom(code);
		// The room must exist and not be under construction, and its map count must reach the
		// count field of the named assignment, parsed as an integer.
		if(tile!=null && tile.getTileState()!= Tile.ETileState.Constructing)
		{
			int val=(int) Map.m_pszRoomcount[code];
			if(val>=int.Parse( GetAssignmentData(assgnCode).count))
				return true;
		}
		return false;
	}
	
	bool checkVipComplete(string vip)
	{
		// True only when an officer with this code exists and its VIP story is complete.
		Avatar officer= Avatar.GetAvatarByOfficerCode(vip);
		if(officer!=null && officer.GetIsVIPStoryComplete())
		  return true;
		return false;
	}

    /// <summary>
    /// Rescans the current-level assignments against the live game state and parks each one whose
    /// condition is already met. Nothing is shown here; the level-up handler queues the parked
    /// codes afterwards.
    /// </summary>
    public void UpdateAssignmentsfromSession()
    {
        List<AssignmentsStructData> assignments = GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel());
        for (int i = 0; i < assignments.Count; i++)
        {
            if (!assignments[i].isCompleted)
            {
                // The state check runs before the type test here, so the session lookup happens
                // for every assignment whatever its type.
                if (ChecksystemExploreStatus(assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_SYSTEMEXPLORE)
                {
                    if(!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                if (CheckUpgradelevel(assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_UPGRADE)
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                // The type test runs first, so CheckPlacedObjects and its assignment lookup run
                // only for BUILD records.
                if (assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_BUILD && CheckPlacedObjects(assignments[i].entities.code, assignments[i].code))
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                if (CheckifExpansionCompleted(assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_EXPANSION)
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                // Sector checks build the key as catCode, a hyphen, then the entity code, matching
                // what the sector helpers look up.
                if (checkallmissionsCompleteinallsystems(assignments[i].entities.catCode + "-" + assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_ALL_SYSTEMS_IN_A_SECTOR)
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                if (checksectorexplored(assignments[i].entities.catCode + "-" + assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_EXPLORESECTOR)
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                if (checkallsystemsexploreinsector(assignments[i].entities.catCode + "-" + assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_ALL_SYSTEMS_EXPLORE_IN_A_SECTOR)
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                // The type test must stay first, because checkallMissionsCompleinaSystem
                // dereferences the system it finds and would fail on codes that are not systems.
                if (assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_A_SYSTEM && checkallMissionsCompleinaSystem(assignments[i].entities.code))
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
                if (checkVipComplete(assignments[i].entities.code) && assignments[i].entities.actionType == ASSIGNMENT_TYPE.A_COMPLETE_VIP)
                {
                    if (!m_pszCompletedAssignmentstotriggernotinList.Contains(assignments[i].code))
                        m_pszCompletedAssignmentstotriggernotinList.Add(assignments[i].code);
                }
            }
        }
    }
    
    /// <summary>
    /// Only unregisters the listeners; the static instance is kept, so GetSharedInstance keeps
    /// returning this now-silent instance.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }
}
