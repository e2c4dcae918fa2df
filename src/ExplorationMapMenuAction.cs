/*
 * Drives one system icon on an exploration map through a status cycle: unexplored, probing,
 * mission ready, mission active, report ready, collect rewards and complete. SetQuadrantSystem, or
 * SetStarBase for the starbase icon, must run first, because it looks up the child labels,
 * subscribes to events and restores saved progress from SessionManager. Taps go to
 * OnPlanetClicked, which switches on the current status to open a UI state or start the head task.
 * Completion events from timers and task controllers arrive in Event_Handler_Callback, which drops
 * the finished task from m_RemainingTasks, saves progress and moves the status on. Every status
 * change goes through SetSystemStatus, which refreshes the labels and, on COMPLETE, fires
 * assignment events and grants VIP officers; the static g_ptrClickedPlanet marks the instance that
 * the shared panels and global events apply to.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class ExplorationMapMenuAction : MonoBehaviour, IEventListener
{
	/// <summary>
	/// Registry of initialised systems; SetQuadrantSystem adds each instance at most once because
	/// of its Contains check.
	/// </summary>
	public static List<ExplorationMapMenuAction> allSystems = new List<ExplorationMapMenuAction>();
	
	/// <summary>
	/// Delay in seconds before XP held in m_tempPoints is added to HUDdisplay.g_iXP, once
	/// m_xp_updateTimer is destroyed.
	/// </summary>
	private const float DISPLAY_XP_TIMER = 2f;

	/// <summary>
	/// Static, so all systems share it: set when an exploration success popup opens in
	/// CreateExploredSuccessPopUp and cleared in OnClickAccept.
	/// </summary>
	public static bool m_SuccessPopupEnabled = false;
	/// <summary>
	/// Per-instance record that the success popup has been shown; a system restored as explored
	/// starts with it set.
	/// </summary>
	private bool m_SuccessPopupShown = false;
	
	// Quadrant
	private QuadrantSystemInfo m_QuadrantSystem;
	/// <summary>
	/// Sector that owns this system; its label goes into analytics and its code is matched against
	/// sector-wide assignments.
	/// </summary>
	private ExplorationInfo m_Sector;
	
	//Timers
	private Timer m_SystemTimer;
	/// <summary>
	/// Separate from m_SystemTimer so the EVENT_TIMER_DESTROYED handler can tell a deferred XP
	/// award apart from a probe or mission timer ending.
	/// </summary>
	private Timer m_xp_updateTimer;

	//Labels
	UILabel m_lblName;
	/// <summary>
	/// Text and colour follow m_SystemStatus and are set in OnSystemStatusChanged.
	/// </summary>
	UILabel m_lblStatus;
	/// <summary>
	/// Shows time left on m_SystemTimer; Update rewrites it every frame while that timer is held.
	/// </summary>
	UILabel m_lblTimer;

	//Missions
	List<BaseTasks> m_RemainingTasks;
	/// <summary>
	/// Task the player is working on, normally the head of m_RemainingTasks; null on a fresh
	/// instance until a task is picked.
	/// </summary>
	BaseTasks m_CurrentTask;
	public int m_CurrentTaskIndex = 0;
	/// <summary>
	/// Starts at NONE so that the first SetSystemStatus(SEND_PROBE) counts as a change and runs
	/// OnSystemStatusChanged.
	/// </summary>
	private ESystemStatus m_SystemStatus = ESystemStatus.NONE;
	
	/// <summary>
	/// Set only by SetStarBase; a starbase has no quadrant data, opens its own UI state when tapped
	/// and is skipped by the all-systems-complete scan.
	/// </summary>
	private bool m_IsStarBase = false;
	
	/// <summary>
	/// Static pointer to the last tapped system; the engage and speed-up events and the shared
	/// probing panel act only on the instance stored here.
	/// </summary>
	public static ExplorationMapMenuAction g_ptrClickedPlanet = null;
	
	//PopUp vars
	public GameObject m_ExplorationSuccessPopUp;
	private UILabel m_ExplorationSuccessPlanetName;
	private UILabel m_ExplorationSuccessTitle;
	private UILabel m_ExplorationSuccessDescription;
	/// <summary>
	/// Compared with the collider hit by the EVENT_FIRST raycast, so a tap on the popup reaches
	/// OnClickAccept or OnClickShare.
	/// </summary>
	private BoxCollider m_ExplorationSuccessAcceptButtonCollider;
	private BoxCollider m_ExplorationSuccessShareButtonCollider;
	UISprite m_PlanetSprite;
	
	//Global
	private int m_tempPoints = 0;
	/// <summary>
	/// True only while SetQuadrantSystem restores saved state; OnSystemStatusChanged then skips
	/// animations, text effects, analytics and session saves.
	/// </summary>
	private bool m_isLoading = false;
	
	private Hashtable assignmentHashtable;
	
	/// <summary>
	/// Sets up a normal system and restores its saved progress; it must run before Update or any
	/// status change, because the labels those use are looked up here.
	/// </summary>
	public void SetQuadrantSystem(ExplorationInfo _Sector, QuadrantSystemInfo _QuadrantSystem)
	{
		// Clears flags that an earlier call on the same instance may have set.
		m_SuccessPopupShown = false;
		m_IsStarBase = false;
		
		// Covers the whole restore, so the status changes below neither replay animations nor
		// write status back to the session.
		m_isLoading = true;
		
		// Subscribes to the timer, task completion, input and map events handled in
		// Event_Handler_Callback.
		RegisterEvents();
		// Lookup by child name: a prefab lacking lblName, lblStatus or lblTime makes GetComponent
		// run on null and throw here.
		m_lblName = transform.FindChild("lblName").GetComponent<UILabel>();
		m_lblName.fontSize = 16;
		m_lblStatus = transform.FindChild("lblStatus").GetComponent<UILabel>();
		m_lblStatus.fontSize = 10;
		m_lblTimer = transform.FindChild("lblTime").GetComponent<UILabel>();
		m_Sector = _Sector;
		m_QuadrantSystem = _QuadrantSystem;
		// Copy of the configured list, so removing finished tasks never alters
		// m_QuadrantSystem.tasks, which is still used below to count the total.
		m_RemainingTasks = new List<BaseTasks>(m_QuadrantSystem.tasks);
		m_CurrentTaskIndex = 0;
		
		// Default state; since m_SystemStatus is still NONE this shows UNEXPLORED and SEND PROBE
		// before any saved state is applied.
		SetSystemStatus(ESystemStatus.SEND_PROBE);
		
		// Null when nothing was saved for this system, in which case it stays at SEND_PROBE.
		Hashtable quadrantstatus = SessionManager.SharedInstance().GetQuadrantSystemStatus(this);
		
		if(quadrantstatus!=null)
		{
			// An explored system goes to MISSION_READY first and is then wound forward to the
			// saved current task.
			if(quadrantstatus["Status"].ToString() == "statusExplored") 
			{
				m_SuccessPopupShown = true;
				m_lblName.text = m_QuadrantSystem.label;
				SetSystemStatus(ESystemStatus.MISSION_READY);
				// Drops tasks ahead of the saved current task code. Example: tasks [A, B, C] with
				// saved code B leaves [B, C]; if no task has that code the loop empties the list
				// and the system ends COMPLETE.
				while (m_RemainingTasks.Count > 0 && quadrantstatus["systemCurrentTaskCode"].ToString() != m_RemainingTasks[0].code)
				{
					m_RemainingTasks.RemoveAt(0);
				}
					
				// If the last entry of the saved completed list contains the head task's code,
				// that task was already finished and is dropped too. Example: [B, C] with a last
				// entry containing B leaves [C]. The test is a substring match.
				if (m_RemainingTasks.Count > 0 && quadrantstatus.ContainsKey("systemCompletedTasksString") && (((ArrayList)(quadrantstatus["systemCompletedTasksString"]))[(((ArrayList)(quadrantstatus["systemCompletedTasksString"]))).Count -1]).ToString().Contains(m_RemainingTasks[0].code))
				{
					m_RemainingTasks.RemoveAt(0);
				}
				if(m_RemainingTasks.Count>0)
				{
					// With no completed list the head task becomes current; when the completed
					// count equals the configured task count the system is COMPLETE although tasks
					// remain; otherwise the head task becomes current.
					if(!quadrantstatus.ContainsKey("systemCompletedTasksString"))
						m_CurrentTask = m_RemainingTasks[0];
					else if (((ArrayList)(quadrantstatus["systemCompletedTasksString"])).Count == (m_QuadrantSystem.tasks.Count))
						SetSystemStatus(ESystemStatus.COMPLETE);
					else
						m_CurrentTask = m_RemainingTasks[0];
				}
				else
				{
					SetSystemStatus(ESystemStatus.COMPLETE);
				}
				
				// Resumes a task that was running when progress was saved.
				if(m_CurrentTask!=null)
				{
		
					// Tasks with categoryCode oc105 are looked up as exploration missions; only
					// one saved as InProgress is restarted, with its saved status passed in, and
					// the system moves to MISSION_ACTIVE.
					if(m_CurrentTask.categoryCode == "oc105")
					{
						Hashtable missionStatus = SessionManager.SharedInstance().GetExplorationMissionStatus(m_CurrentTask.code);
						if(missionStatus!=null)
						{
							if(missionStatus["Status"].ToString() == "InProgress")
							{
								MissionControl.SharedInstance().StartMission(m_CurrentTask as MissionInfo,m_QuadrantSystem, this, missionStatus);
								SetSystemStatus(ESystemStatus.MISSION_ACTIVE);
							}
						}
					}
					else if(m_CurrentTask.code.Contains("s"))
					{
						Hashtable storySession = SessionManager.SharedInstance().GetStorySession((m_CurrentTask.code).Trim('s'));
						if(storySession!=null)
						{
							OfficerStoryControl.SharedInstance().StartOfficerStory(m_CurrentTask as OfficerStoryInfo, m_QuadrantSystem, this, storySession);
						}
					}
				}
			}
			else
			if(quadrantstatus["Status"].ToString() == "statusExploring")
			{
				ExplorationControl.SharedInstance().SendProbe();
				int duration = int.Parse(quadrantstatus["ExplorationEndSeconds"].ToString()) - int.Parse(quadrantstatus["ExplorationStartSeconds"].ToString());
				m_SystemTimer = TimerController.SharedInstance().StartTimerFromTimeStamp(int.Parse(quadrantstatus["ExplorationStartSeconds"].ToString()), duration);
				SetSystemStatus(ESystemStatus.PROBING_SYSTEM);
			}
		}
		// Restore finished; status changes from here on animate and save normally.
		m_isLoading = false;
		if(!allSystems.Contains(this))
			allSystems.Add(this);
	}
	
	/// <summary>
	/// Sets up the instance as the starbase: it subscribes to events, labels it Starbase and
	/// destroys the status and timer labels; this path never looks up m_lblStatus or m_lblTimer.
	/// </summary>
	public void SetStarBase()
	{
		m_IsStarBase = true;
		RegisterEvents();
		m_lblName = transform.FindChild("lblName").GetComponent<UILabel>();
		m_lblName.depth = 3;
		m_lblName.text = "Starbase";
		
		Destroy(transform.FindChild("lblStatus").gameObject);
		Destroy(transform.FindChild("lblTime").gameObject);
	}
	
	public bool GetIsStarBase()
	{
		return m_IsStarBase;	
	}
	
	/// <summary>
	/// Tap handler. It does nothing while the screenshot popup is enabled; the starbase opens the
	/// StarBase state; every other system acts on m_SystemStatus, and NONE matches no case.
	/// </summary>
	public void OnPlanetClicked()
	{
		if(MainMenuAction.g_bscreenshotPopupenable)
			return;
		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_PlanetTapSound, 1.0f, false, 1, -1);

		if (m_IsStarBase)
		{
			UIController.GetSharedInstance().SetState(UIController.EUIState.StarBase);
		}
		else
		{
			switch (m_SystemStatus)
			{
				// Unexplored: marks this system as tapped, opens the probe panel and refreshes its
				// cost; with zero probes the EVENT_PROBEREQUIRED_EXPLORATION handler greys out the
				// engage button.
				case ESystemStatus.SEND_PROBE:
					animation.Play("PlanetClickedAnimation");
					
					GetComponent<UISprite>().color = Color.white;
					
					g_ptrClickedPlanet = this;
					
					UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationProbe);
					UIController.GetSharedInstance().UpdateProbingCost();
					
					if(ExplorationControl.SharedInstance().m_AvailableProbes == 0)
					{
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBEREQUIRED_EXPLORATION);
					}
					
					// During the ship tutorial the button is turned off so the system cannot be
					// tapped again, and the tutorial moves to its next step.
					if (MainDriver.g_bIsShipTutorialRunning)
					{
						GetComponent<UIButton>().enabled = false;
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
					}
					
					break;
					
				// Probing: opens the progress panel, whose time and heading text Update fills
				// while this instance is g_ptrClickedPlanet.
				case ESystemStatus.PROBING_SYSTEM:
					
					g_ptrClickedPlanet = this;
					
					UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationStartexplored);
					
					break;
					
				// Starts or reopens the head task, picking the controller by exact runtime type,
				// so a subclass of these types matches no branch. An exception anywhere in this
				// block sets the system COMPLETE and calls zipAndUploadFiles.
				case ESystemStatus.MISSION_READY:
					
					try
					{
						g_ptrClickedPlanet = this;
						
						UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
					
						if (MainDriver.g_bIsShipTutorialRunning)
						{
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
						}
						
						// An empty list throws here, which lands in the catch below and sets
						// COMPLETE.
						m_CurrentTask = m_RemainingTasks[0];
						
						if(m_CurrentTask.GetType() == typeof(EpisodesInfo))
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
							EpisodeControl.SharedInstance().StartEpisode(m_CurrentTask as EpisodesInfo,m_QuadrantSystem,string.Empty,string.Empty,string.Empty);
						}
						else
						if(m_CurrentTask.GetType() == typeof(RedAlertInfo))
						{
							if(SoundManager.SharedInstance.isMusicEnable)
							{
								SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_Astrogator_on_Bridge,true);
							}
							RedAlertControl.SharedInstance().StartRedAlert(m_CurrentTask as RedAlertInfo,m_QuadrantSystem,string.Empty,string.Empty,string.Empty);
						}
						else
						if(m_CurrentTask.GetType() == typeof(OfficerStoryInfo))
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
							bool doesStoryExists = false;
							// An officer story already bound to this system only reopens its
							// popup; a new story is started only when none is found.
							for(int i=0;i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count;i++)
							{
								if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].GetExplorationMap()== this)
								{
									doesStoryExists = true;
									OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].CreateInfoPopUp();
									break;
								}	
							}
							if(doesStoryExists==false)
								OfficerStoryControl.SharedInstance().StartOfficerStory(m_CurrentTask as OfficerStoryInfo, m_QuadrantSystem,this);
						}
						else
						if(m_CurrentTask.GetType() == typeof(MissionInfo))
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
							
							// Same lookup for missions: a mission bound to this system reopens its
							// popup instead of being started a second time.
							bool doesMissionExists = false;
							for(int i=0;i < MissionControl.SharedInstance().m_pszMissionList.Count;i++)
							{
								if(MissionControl.SharedInstance().m_pszMissionList[i].GetExplorationMap()== this)
								{
									doesMissionExists = true;
									MissionControl.SharedInstance().m_pszMissionList[i].CreateMissionPopUp();
									break;
								}	
							}
							if(doesMissionExists==false)
								MissionControl.SharedInstance().StartMission(m_CurrentTask as MissionInfo, m_QuadrantSystem,this);
							
						}
						else
						if(m_CurrentTask.GetType() == typeof(AwayMissionInfo))
						{
							AwayMissionControl.SharedInstance().StartAwayMission(m_CurrentTask as AwayMissionInfo,m_QuadrantSystem);
						}
					}
					catch(System.Exception)
					{
						SetSystemStatus(ESystemStatus.COMPLETE);
						SessionManager.SharedInstance().zipAndUploadFiles();
					}
					break;
					
				// For an officer story with no system timer an OK popup with id 25 is shown; with
				// a timer, and for any other task type, the progress panel opens.
				case ESystemStatus.MISSION_ACTIVE:
					if(m_CurrentTask.GetType() == typeof(OfficerStoryInfo))
					{
						if(m_SystemTimer == null)
						{
							UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
							UIController.GetSharedInstance().GetPopupSharedInstance().Init();
							UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(25,0);
						}
						else
						{
							g_ptrClickedPlanet = this;
							UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationStartexplored);
						}
					}
					else
					{
						g_ptrClickedPlanet = this;
						
						UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationStartexplored);
					}
					break;
					
				// For mission tasks, each mission bound to this system shows its success or
				// failure popup according to m_MissionInfo.isSuccess; other task types do nothing
				// here.
				case ESystemStatus.REPORT_READY:
				{
					if(m_CurrentTask.GetType() == typeof(MissionInfo))
					{
						for(int i=0;i < MissionControl.SharedInstance().m_pszMissionList.Count;i++)
						{				
							if(MissionControl.SharedInstance().m_pszMissionList[i].GetExplorationMap()== this)
							{
								Mission mission = MissionControl.SharedInstance().m_pszMissionList[i];
								bool _success =	mission.m_MissionInfo.isSuccess;
								if(_success)
								{
									MissionControl.SharedInstance().m_pszMissionList[i].CreateMissionSuccessPopUp();		
								}
								else
								{
									MissionControl.SharedInstance().m_pszMissionList[i].CreateMissionFailurePopUp();		
								}
							}
						}
					}
					break;
				}
				// Reopens the popup of the first officer story bound to this system so its rewards
				// can be collected.
				case ESystemStatus.COLLECT_REWARDS:
				{
					if(m_CurrentTask.GetType() == typeof(OfficerStoryInfo))
					{
						SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
						SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
						for(int i=0;i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count;i++)
						{
							if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].GetExplorationMap()== this)
							{
								OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].CreateInfoPopUp();
								break;
							}
						}
					}
					break;
				}

				// The flag is set before the state change, and the probing panel heading is then
				// overwritten with the system label.
				case ESystemStatus.COMPLETE:
					
					UIController.GetSharedInstance().isFromSystemComplete =true;
					UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationSystemCompleted);
					UIController.GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Probe").GetComponent<UILabel>().text = m_QuadrantSystem.label;
					
					break;
			}
		}
	}
	
	public void OnClickMapLandau()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EXPLORATION_LANDAUMAPCLICK);	
	}
	
	public QuadrantSystemInfo GetQuadrantSystemInfo()
	{
		return m_QuadrantSystem;
	}
	
	public BaseTasks GetCurrentTask()
	{
		return m_CurrentTask;
	}
	
	/// <summary>
	/// Returns the live list, not a copy; a caller that changes it changes this system's progress.
	/// </summary>
	public List<BaseTasks> GetRemainingTasks()
	{
		return m_RemainingTasks;
	}
	
	/// <summary>
	/// Applies the labels and side effects of the new m_SystemStatus and is called only from
	/// SetSystemStatus. Effects that replay or persist are gated on m_isLoading, and the HUD
	/// exploration count is recalculated after every status.
	/// </summary>
	private void OnSystemStatusChanged()
	{
		switch(m_SystemStatus)
		{
			case ESystemStatus.SEND_PROBE:

				m_lblName.text = "UNEXPLORED";
				m_lblTimer.enabled = false;
				m_lblStatus.text = "SEND PROBE";
				m_lblStatus.color = new Color32(255, 179, 0, 255);
				break;
				
			// The progress panel and probing animation appear only for the system the player
			// tapped, and not during a restore.
			case ESystemStatus.PROBING_SYSTEM:
				m_lblName.text =m_QuadrantSystem.label ;
				if(g_ptrClickedPlanet == this && !m_isLoading)
				{
					UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationStartexplored);
					animation.Play("PlanetProbingAnim");
				}
						
				m_lblTimer.enabled = true;
				m_lblStatus.text = "PROBING SYSTEM";
				m_lblStatus.color = new Color32(0, 160, 255, 255);
				
				if(!m_isLoading)
				{
					LevelManager.SharedInstance().PlayTextAnimation(ETextAnimType.ProbeLaunched);
					// Saving statusExploring lets SetQuadrantSystem rebuild the probe timer on the
					// next load.
					SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExploring");
				}
				
				break;
				
			case ESystemStatus.MISSION_READY:
				
				animation.Stop("PlanetProbingAnim");
				m_lblTimer.enabled = false;
				m_lblStatus.text = "MISSION READY";
				m_lblStatus.color = new Color32(0, 190, 95, 255);
				if(m_isLoading == false)
				{
					// When the probe timer ends naturally, SetSystemStatus runs before
					// m_CurrentTask is assigned, so a null task here means exploration has just
					// finished and the completion text and achievement check play.
					if(m_CurrentTask == null)
					{
						LevelManager.SharedInstance().PlayTextAnimation(ETextAnimType.ExplorationCompleted);
						AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.EXPLORE,Achievements.ACHIEVEMENT_SUB_TYPE.EXPLORE_SYSTEM,Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN,null);
					}
				}
				break;
				
			case ESystemStatus.MISSION_ACTIVE:
				
				m_lblTimer.enabled = true;
				m_lblStatus.text = "MISSION ACTIVE";
				m_lblStatus.color = new Color32(44, 152, 204, 255);
				break;
				
			case ESystemStatus.REPORT_READY:
				
				m_lblTimer.enabled = false;
				m_lblStatus.text = "REPORT READY";
				m_lblStatus.color = new Color32(44, 152, 204, 255);
				
				break;
				
			case ESystemStatus.COLLECT_REWARDS:
				
				m_lblTimer.enabled = false;
				m_lblStatus.text = "COLLECT REWARDS";
				m_lblStatus.color = new Color32(44, 152, 204, 255);
				
				break;
				
			case ESystemStatus.COMPLETE:
				
				m_lblTimer.enabled = false;
				m_lblStatus.text = "COMPLETE";
				m_lblStatus.color = new Color32(128, 128, 128, 255);
				
				// Only the analytics and text animation are skipped during a restore; the sector
				// scan, assignment events and VIP grants below also run while loading.
				if(!m_isLoading)
				{
					Hashtable sectionHashTable = new Hashtable();
					sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
					sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
					sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
					sectionHashTable.Add("DilithiumCost", "0");
					sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
					sectionHashTable.Add("Sector_Name", m_Sector.label);		 
					Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_All_Task_Completed",sectionHashTable);	
					
					LevelManager.SharedInstance().PlayTextAnimation(ETextAnimType.SystemComplete);
				}
				
				// Scans sibling systems under the same parent, inactive ones included, ignoring
				// the starbase. Example: statuses COMPLETE, COMPLETE and PROBING_SYSTEM give
				// false.
				bool allSystemsExplored = true;
				ExplorationMapMenuAction[] instances_mapsys = transform.parent.GetComponentsInChildren<ExplorationMapMenuAction>(true);
				for(int i =0;i<instances_mapsys.Length;i++)
				{
					if(!instances_mapsys[i].m_IsStarBase && instances_mapsys[i].GetSystemStatus() != ESystemStatus.COMPLETE)
					{
						allSystemsExplored = false;
						break;
					}
				}
				
				// A system-completion assignment whose code matches this system fires at once; a
				// sector-wide one fires only when every sibling is complete. The index i is passed
				// so a listener can find the entry.
				for(int i = 0;i < UIController.GetSharedInstance().m_pszAssignmentsData.Count; i++)
				{	
					if(UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_A_SYSTEM
					   && 
					   UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code == m_QuadrantSystem.code)
					{
						Hashtable assignmentCompleteDataSys = new Hashtable();
						assignmentCompleteDataSys.Add("System",m_QuadrantSystem);
						assignmentCompleteDataSys.Add("Code",UIController.GetSharedInstance().m_pszAssignmentsData[i].code);
						assignmentCompleteDataSys.Add("Assignment",UIController.GetSharedInstance().m_pszAssignmentsData[i]);	
						assignmentCompleteDataSys.Add("Index",i);				
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_COMPLETE, (object)assignmentCompleteDataSys);
					}
					
					if(allSystemsExplored)
					{
						if(UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_ALL_SYSTEMS_IN_A_SECTOR
					   		&& 
					   		UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code == m_Sector.code)
						{
							Hashtable sectorHashTable = new Hashtable();
							sectorHashTable.Add("Item_name", m_Sector.label);
							sectorHashTable.Add("Item_code", m_Sector.code);
							sectorHashTable.Add("Category", m_Sector.categoryCode);
							sectorHashTable.Add("DilithiumCost", "0");
							sectorHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
							sectorHashTable.Add("Sector_Name", m_Sector.label);
							Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Sector_All_System_Task_Completed",sectorHashTable);	
							
							Hashtable assignmentCompleteDataSec = new Hashtable();
							assignmentCompleteDataSec.Add("Sector",m_Sector);
							assignmentCompleteDataSec.Add("Code",UIController.GetSharedInstance().m_pszAssignmentsData[i].code);
							assignmentCompleteDataSec.Add("Assignment",UIController.GetSharedInstance().m_pszAssignmentsData[i]);	
							assignmentCompleteDataSec.Add("Index",i);				
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SECTOR_COMPLETE, (object)assignmentCompleteDataSec);
						}
					}						
				}
				
				// Each entry is split on '-' and its second part, trimmed, is the officer code,
				// for example "x-abc " gives "abc"; an entry must contain '-' or the index throws.
				if(m_QuadrantSystem.unlockedvip != null && m_QuadrantSystem.unlockedvip.Length > 0)
				{
					for(int i =0;i<m_QuadrantSystem.unlockedvip.Length;i++)
					{
						Avatar avatar = Avatar.GetAvatarByOfficerCode(m_QuadrantSystem.unlockedvip[i].Split('-')[1].Trim());
						
						// An officer is created only when no avatar with that code exists, so
						// completing the system again does not add it twice.
						if (avatar == null)
						{
							//Creation of VIP officers
							avatar =  CharacterControl.SharedInstance().InitAvatar(m_QuadrantSystem.unlockedvip[i]);
							avatar.SetVIP(true);
							CharacterControl.SharedInstance().m_pszOwnedVIPList.Add(avatar);
							SessionManager.SharedInstance().AddOwnedVip(avatar);
							SessionManager.SharedInstance().AddInIntroMissionVIPsOfficers(avatar);
							// The VIP rooms are the first two VIPRoomAction components under the
							// UI camera's first child; the officer is unlocked in the first room
							// whose CheckVip accepts it, the first room being tried first.
							if(UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[0].CheckVip(avatar.GetOfficerInfo().code))					
								UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[0].UnlockVip(avatar.GetOfficerInfo().code);						
							else if(UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[1].CheckVip(avatar.GetOfficerInfo().code))				
								UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[1].UnlockVip(avatar.GetOfficerInfo().code);
							//uses this datastructure to show congratulation popup
							LevelManager.SharedInstance().PlayCongratulations(m_QuadrantSystem.reward, avatar);
							//create analytics for creation of a new officer
							Hashtable analytics_CreateOfficer = new Hashtable();
							analytics_CreateOfficer.Add("Officer_name", avatar.GetOfficerInfo().label);
							analytics_CreateOfficer.Add("Officer_type", avatar.GetOfficerInfo().officerClass.ToString());
							analytics_CreateOfficer.Add("Officer_code", avatar.GetOfficerInfo().code);
							analytics_CreateOfficer.Add("Category", avatar.GetOfficerInfo().categoryCode);
							analytics_CreateOfficer.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
							analytics_CreateOfficer.Add("Sector_Name", m_Sector.label);
							Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"VIP_From_System",analytics_CreateOfficer);	
							
							OfficerInfo officerInfo = avatar.GetOfficerInfo();
							// A linkedVip starting with oc110 creates a second officer at once,
							// already marked story complete and saved as owned and unlocked.
							if(officerInfo.linkedVip.StartsWith("oc110"))
							{
								Avatar linkedVipOfficer = CharacterControl.SharedInstance().InitAvatar(officerInfo.linkedVip);
								linkedVipOfficer.SetVIP(true);
								linkedVipOfficer.SetIsVIPStoryComplete(true);//no need to play story
								CharacterControl.SharedInstance().m_pszOwnedVIPList.Add(linkedVipOfficer);
								SessionManager.SharedInstance().AddOwnedVip(linkedVipOfficer);
								SessionManager.SharedInstance().AddUnlockedVip(linkedVipOfficer);
								if(UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[0].CheckVip(linkedVipOfficer.GetOfficerInfo().code))					
									UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[0].UnlockVip(linkedVipOfficer.GetOfficerInfo().code);						
								else if(UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[1].CheckVip(linkedVipOfficer.GetOfficerInfo().code))				
									UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<VIPRoomAction>(true)[1].UnlockVip(linkedVipOfficer.GetOfficerInfo().code);
							}
							
							// The VIP icon is placed only once, guarded by m_bisVIPiconplaced.
							if(!UIController.GetSharedInstance().m_bisVIPiconplaced)
							{
								UIController.GetSharedInstance().InstantiateVIPIcon();
							}
						}
					}
				}
				
				break;
		}
		HUDdisplay.GetSharedInstance().RecalculateExplorationCount();
	}
	
	/// <summary>
	/// Setting the current status again does nothing, so OnSystemStatusChanged and the achievement
	/// save run only on a real change; calling COMPLETE twice runs the grants once.
	/// </summary>
	public void SetSystemStatus(ESystemStatus _status)
	{
		if (m_SystemStatus != _status)
		{
			m_SystemStatus = _status;
			OnSystemStatusChanged();
			SessionManager.SharedInstance().SaveAchievementDetailsDic();
		}
	}
	
	/// <summary>
	/// Takes over a timer started elsewhere; Update then shows it and its destroy event is matched
	/// against m_SystemTimer.
	/// </summary>
	public void SetMissionActiveTimer(Timer _time)
	{
		m_SystemTimer = _time;
		m_lblTimer.text = m_SystemTimer.ToString();
	}
	
	/// <summary>
	/// Creates the probe timer; during the ship tutorial it is paused at once, so it does not run
	/// down by itself.
	/// </summary>
	public void SetProbeTimer(int _time)
	{
		m_SystemTimer = TimerController.SharedInstance().AddTimer(_time);
		m_lblTimer.text = m_SystemTimer.ToString();
		
		if (MainDriver.g_bIsShipTutorialRunning)
			m_SystemTimer.PauseTimer();
	}
	
	/// <summary>
	/// Only sets the label; nothing is stored, and Update overwrites the text whenever
	/// m_SystemTimer is held.
	/// </summary>
	public void SetIdleTimer(int _time)
	{
		Time_HHMMSS time = new Time_HHMMSS(_time);
		m_lblTimer.text = (time.formattedTime);
	}
	
	/// <summary>
	/// The label shows _labelTime only until the next Update, which rewrites it from the stored
	/// story timer.
	/// </summary>
	public void SetStoryTimerText(int _labelTime, Timer _storyTimer)
	{
		m_SystemTimer = _storyTimer;
		Time_HHMMSS time = new Time_HHMMSS(_labelTime);
		m_lblTimer.text = (time.formattedTime);
	}
	
	/// <summary>
	/// Builds the success popup from a bundle prefab under the UI camera's first child and hides
	/// the other UI. The device back button is routed through DeviceBackbutton, which keeps this
	/// instance, and taps on the popup are caught by the EVENT_FIRST raycast against the colliders
	/// stored here.
	/// </summary>
	public void CreateExploredSuccessPopUp()
	{
		m_SuccessPopupShown = true;
		m_SuccessPopupEnabled = true;
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME, this);
		m_ExplorationSuccessPopUp = (Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/PopUps/MissionSuccessPopUp") as GameObject);
		m_ExplorationSuccessPopUp.name = "ExplorationSuccess";
		m_ExplorationSuccessPopUp.transform.parent = UIController.camera_nui.transform.GetChild (0);
		m_ExplorationSuccessPopUp.transform.localScale = new Vector3 (0.8f,0.8f,0.8f);
		m_ExplorationSuccessPopUp.transform.localPosition = new Vector3 (240f,360f,0f);

		m_ExplorationSuccessTitle = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_ExplorationSuccessPlanetName = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		m_ExplorationSuccessDescription = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		
		m_PlanetSprite = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").GetComponent<UISprite>();
		// The sprite name is the system code followed by "_3".
		m_PlanetSprite.GetComponent<UISprite>().spriteName=GetQuadrantSystemInfo().code +"_3";
		m_PlanetSprite.transform.localScale = new Vector3 (1.5f,1.5f,1.5f);
		
		m_ExplorationSuccessTitle.text = "SYSTEM EXPLORED";
		
		m_ExplorationSuccessPlanetName.text = m_QuadrantSystem.label;
		
		m_ExplorationSuccessDescription.text = m_QuadrantSystem.explorationDescription;
		m_ExplorationSuccessDescription.color = new Color32(56,194,255,255);

		// The Share button is shown only when story posting is on; otherwise the right panel
		// sprite shows and Share is deactivated.
		if(Const.IS_FB_STORY_POSTING_ON)
		{
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/Rightpannel_03").GetComponent<UISprite>().enabled = false;
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/Rightpannel_03").GetComponent<BoxCollider>().enabled = false;
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").gameObject.SetActive (true);
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").GetComponent<UISprite>().color =  new Color32 (24, 82, 212, 255); 
			m_ExplorationSuccessShareButtonCollider = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").GetComponent<BoxCollider>();
		}
		else
		{
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/Rightpannel_03").GetComponent<UISprite>().enabled = true;
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/Rightpannel_03").GetComponent<BoxCollider>().enabled = false;
			m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").gameObject.SetActive (false);
		}
		
		DeviceBackbutton.Instance.m_ExplorationMapMenuInstance = this;
		EventDelegate _delegate = new EventDelegate(DeviceBackbutton.Instance,"OnClickSystemExploredPopupAccept");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(_delegate);
		
		// Stored so the EVENT_FIRST handler can match raycast hits to these buttons.
		m_ExplorationSuccessAcceptButtonCollider = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		m_ExplorationSuccessShareButtonCollider = m_ExplorationSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").GetComponent<BoxCollider>();
		
		if(MainDriver.g_bIsShipTutorialRunning)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
		}
	}
	
	/// <summary>
	/// Closes the popup and moves the system to MISSION_READY, reopens the map panel unless the
	/// ship tutorial runs, then fires exploration assignment events.
	/// </summary>
	public void OnClickAccept()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
		m_SuccessPopupEnabled = false;
		Destroy(m_ExplorationSuccessPopUp);
		SetSystemStatus(ESystemStatus.MISSION_READY);
		
		if(!MainDriver.g_bIsShipTutorialRunning)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
		}
		
		CheckAssignments();
	}
	
	public void OnClickShare()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
	}
	
	/// <summary>
	/// True only when the player holds at least the given command, research and power. Example: 50
	/// command against a cost of 60 gives false.
	/// </summary>
	private static bool CheckProbingCostValues(  int _command, int _research, int _power)
	{		
		if(HUDdisplay.g_iCommand < _command || HUDdisplay.g_iResearch < _research || HUDdisplay.g_iPower < _power)
		{
			return false;
		}
		return true;
	}
	
	public ESystemStatus GetSystemStatus()
	{
		return m_SystemStatus;
	}
	
	/// <summary>
	/// Subscribes to each event the callback switches on; UnRegisterEvents removes the same set.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REDALERT_COMPLETED, this);
	
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MISSION_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_STORY_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EPISODE_COMPLETED, this);
		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ONCLICKENGAGE_EXPLORATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PROBEREQUIRED_EXPLORATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES, this);
		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DISABLE_EXPLORATION_PLANETS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_EXPLORATION_PLANETS,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SET_SYSTEM_COLOR,this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REDALERT_COMPLETED, this);
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MISSION_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_STORY_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EPISODE_COMPLETED, this);
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ONCLICKENGAGE_EXPLORATION, this);
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PROBEREQUIRED_EXPLORATION, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES, this);
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DISABLE_EXPLORATION_PLANETS, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_EXPLORATION_PLANETS,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SET_SYSTEM_COLOR,this);
	}
	
	/// <summary>
	/// Reached when the probe timer is destroyed with time still left, as the speed-up handler
	/// causes; logs the speed-up with its dilithium cost and opens the success popup.
	/// </summary>
	private void OnFinishProbing()
	{
		Hashtable sectionHashTable = new Hashtable();
		sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
		sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
		sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
		sectionHashTable.Add("DilithiumCost", UIController.GetSharedInstance().GetDilithiumCntforExlplorationSpeedup());
		sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
		sectionHashTable.Add("Sector_Name", m_Sector.label);		 
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Exploration_Speedup",sectionHashTable);	
		
		CreateExploredSuccessPopUp();
	}
	
	private Hashtable GetAssignmentCompleteData()
	{
		return assignmentHashtable;
	}
	
	public Timer GetSystemTimer()
	{
		return m_SystemTimer;		
	}
	
	/// <summary>
	/// Counts as explored when no sibling is in SEND_PROBE or PROBING_SYSTEM; the starbase keeps
	/// status NONE and so never blocks it. System and sector assignments both fire
	/// EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_EXPLORE, told apart by a System or a Sector key.
	/// </summary>
	private void CheckAssignments()
	{
		bool allSystemsExplored = true;
		ExplorationMapMenuAction[] instances_mapsys = transform.parent.GetComponentsInChildren<ExplorationMapMenuAction>(true);
		for(int i =0;i<instances_mapsys.Length;i++)
		{
			if(instances_mapsys[i].GetSystemStatus() == ESystemStatus.PROBING_SYSTEM || instances_mapsys[i].GetSystemStatus() == ESystemStatus.SEND_PROBE)
			{
				allSystemsExplored = false;
				break;
			}
		}
		
		for(int i = 0;i < UIController.GetSharedInstance().m_pszAssignmentsData.Count; i++)
		{	
			if(UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_SYSTEMEXPLORE
			   && 
			   UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code == m_QuadrantSystem.code)
			{
				Hashtable assignmentCompleteDataSys = new Hashtable();
				assignmentCompleteDataSys.Add("System",m_QuadrantSystem);
				assignmentCompleteDataSys.Add("Code",UIController.GetSharedInstance().m_pszAssignmentsData[i].code);
				assignmentCompleteDataSys.Add("Assignment",UIController.GetSharedInstance().m_pszAssignmentsData[i]);	
				assignmentCompleteDataSys.Add("Index",i);				
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_EXPLORE, assignmentCompleteDataSys);
			}
			
			if(allSystemsExplored)
			{
				if(UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_ALL_SYSTEMS_EXPLORE_IN_A_SECTOR
				  && 
				  UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code == m_Sector.code)
				{
					Hashtable assignmentCompleteDataSec = new Hashtable();
					assignmentCompleteDataSec.Add("Sector",m_Sector);
					assignmentCompleteDataSec.Add("Code",UIController.GetSharedInstance().m_pszAssignmentsData[i].code);
					assignmentCompleteDataSec.Add("Assignment",UIController.GetSharedInstance().m_pszAssignmentsData[i]);
					assignmentCompleteDataSec.Add("Index",i);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_SYSTEM_EXPLORE, assignmentCompleteDataSec);
				}
			}						
		}
	}
	
	/// <summary>
	/// Every system receives every subscribed event, so most cases first check that the payload
	/// belongs to this instance: its own timer, its current task or g_ptrClickedPlanet.
	/// </summary>
	public void Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_TIMER_DESTROYED:
			{
                // Only the system timer or the XP timer of this instance is handled; other timers
                // fall through.
                if(((Timer)data) == m_SystemTimer)
				{
					switch(m_SystemStatus)
					{
						case ESystemStatus.PROBING_SYSTEM:
							
							// The probe returns in both branches. Time left means the timer ended
							// early, so the success popup opens and MISSION_READY waits for
							// Accept; at natural expiry MISSION_READY is set now, and the UI
							// switches only when an exploration screen is showing.
							ExplorationControl.SharedInstance().ReturnProbe();
							
							if(m_SystemTimer.GetTimeRemaining() > 0)
							{
								OnFinishProbing();						
							}
							else
							{
								SetSystemStatus(ESystemStatus.MISSION_READY);
								if ((UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMap)
								    || (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMissionReady) 
								   || (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationProbe)
								   || (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationStartexplored))
								{
									UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
								}
								CheckAssignments();
							}
							LevelManager.SharedInstance().PlayTextAnimation(ETextAnimType.ExplorationCompleted);
							AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.EXPLORE,Achievements.ACHIEVEMENT_SUB_TYPE.EXPLORE_SYSTEM,Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN,null);
							// The head task becomes current; a mission also gets a Start status,
							// and the system is saved as explored so a reload restores it to
							// MISSION_READY.
							m_CurrentTask = m_RemainingTasks[0];
							if(m_CurrentTask.GetType() == typeof(MissionInfo))
								SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
							SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
							break;
						
						// For missions, time left means a speed-up: each mission bound here shows
						// its success popup and is marked successful. At natural expiry the system
						// moves to REPORT_READY, which OnPlanetClicked handles.
						case ESystemStatus.MISSION_ACTIVE:
							if(m_CurrentTask.GetType() == typeof(MissionInfo))
							{
								LevelManager.SharedInstance().PlayTextAnimation(ETextAnimType.MissionCompleted);
								if(m_SystemTimer.GetTimeRemaining() > 0)
								{
									Hashtable sectionHashTable = new Hashtable();
									sectionHashTable.Add("Item_name", (m_CurrentTask as MissionInfo).label);
									sectionHashTable.Add("Item_code", m_CurrentTask.code);
									sectionHashTable.Add("Category", m_CurrentTask.categoryCode);
									sectionHashTable.Add("DilithiumCost", UIController.GetSharedInstance().GetDilithiumCntforExlplorationSpeedup());
									sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
									sectionHashTable.Add("Sector_Name", m_Sector.label);		 
									Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Mission_Progress_Speedup",sectionHashTable);	

									for(int i=0;i < MissionControl.SharedInstance().m_pszMissionList.Count;i++)
									{				
										if(MissionControl.SharedInstance().m_pszMissionList[i].GetExplorationMap()== this)
										{ 
											MissionControl.SharedInstance().m_pszMissionList[i].CreateMissionSuccessPopUp();
											MissionControl.SharedInstance().m_pszMissionList[i].m_MissionInfo.isSuccess = true;
										}
									}
								}
								else
								{
									SetSystemStatus(ESystemStatus.REPORT_READY);
									if ((UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMap)
									    || (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMissionReady) 
									    || (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationProbe)
									    || (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationStartexplored))
									{
										UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
									}		
								}
							}
							break;
					}
					// Cleared after either outcome, so Update stops showing it and later destroy
					// events no longer match it.
					m_SystemTimer = null;
				}
				else if(((Timer)data) == m_xp_updateTimer)
				{
					// Applies the deferred XP and announces it.
					HUDdisplay.g_iXP += m_tempPoints;
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_XP_INCREASED);
					m_xp_updateTimer = null;
				}
				break;
			}
			
			case EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES:
			
				// Applies only to the tapped system; during the ship tutorial the dil amount from
				// the payload is charged here. It then fires EVENT_TIMER_DESTROYED with its own
				// timer, which the branch above handles as a finish with time left.
				if(g_ptrClickedPlanet == this)
				{
					g_ptrClickedPlanet.GetComponent<UISprite>().color = Color.white;
					Hashtable ht = data as Hashtable;
					if(MainDriver.g_bIsShipTutorialRunning)
					{
						int dil = int.Parse(ht["dil"].ToString());
						HUDdisplay.ChangeCostValues(false, 0, 0, 0, dil, 0);
					}
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED, m_SystemTimer);
				}
				break;
				
			case EventId.EVENT_AWAY_MISSION_COMPLETED:
			
				Hashtable _awaymissionresult = data as Hashtable;
				// Results are matched by reference to the current task. A failure only reopens the
				// map panel; a success records the task, saves the finished challenge, drops the
				// head task, saves status, then completes the system or moves to the next task.
				if((_awaymissionresult["AwayMission"] as AwayMissionInfo) == (m_CurrentTask as AwayMissionInfo ))
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
					if((bool)_awaymissionresult["Success"])
					{
						Hashtable sectionHashTable = new Hashtable();
						sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
						sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
						sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
						sectionHashTable.Add("DilithiumCost", "0");
						sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
						sectionHashTable.Add("Task_code", m_CurrentTask.categoryCode + "-" + m_CurrentTask.code);		 
						sectionHashTable.Add("Task_name", m_CurrentTask.label);		
						sectionHashTable.Add("Sector_Name", m_Sector.label);						 
						Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Task_Completed",sectionHashTable);	
												
						// The Contains check keeps the shared completed-task list free of
						// duplicates.
						if(!ExplorationControl.SharedInstance().m_pszCompletedTasks.Contains(m_CurrentTask))
						{
							ExplorationControl.SharedInstance().m_pszCompletedTasks.Add(m_CurrentTask);
						}
						
						// A reward officer is optional in the payload; when present it is saved as
						// reserved.
						Avatar reward = _awaymissionresult.ContainsKey("Reward") ? _awaymissionresult["Reward"] as Avatar : null;
						if (reward != null) {
							SessionManager.SharedInstance().SaveReservedOfficer(reward);
						}
						(m_CurrentTask as AwayMissionInfo).quadrantCode = m_QuadrantSystem.code;
						(m_CurrentTask as AwayMissionInfo).quadrantLabel = m_QuadrantSystem.label;

						m_tempPoints = (m_CurrentTask as AwayMissionInfo).income.points;
						// XP is not added now: it waits DISPLAY_XP_TIMER seconds and is applied
						// when this timer is destroyed.
						m_xp_updateTimer = TimerController.SharedInstance().AddTimer(DISPLAY_XP_TIMER);

						SessionManager.SharedInstance().SaveFinishedChallenge(m_CurrentTask,m_QuadrantSystem);
						m_RemainingTasks.RemoveAt(0);
						SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
						
						// m_CurrentTask still points at the finished task here, because it is
						// reassigned only below, so the congratulation shows that task's income.
						LevelManager.SharedInstance().PlayCongratulations((m_CurrentTask as AwayMissionInfo).income, reward);
						
						if(m_RemainingTasks.Count == 0)
						{
						   SetSystemStatus(ESystemStatus.COMPLETE);
						}
						else
						{
							m_CurrentTask = m_RemainingTasks[0];
							if(m_CurrentTask.GetType() == typeof(MissionInfo))
								SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
						}
					}
				}
				break;
				
			case EventId.EVENT_REDALERT_COMPLETED:
				
				Hashtable _resultredalert = data as Hashtable;
				// Only a successful result for the current red alert is handled; a failed one
				// changes nothing.
				if((_resultredalert["RedAlert"] as RedAlertInfo) == (m_CurrentTask as RedAlertInfo)
				   &&
				   (bool)_resultredalert["Success"])
				{
					Hashtable sectionHashTable = new Hashtable();
					sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
					sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
					sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
					sectionHashTable.Add("DilithiumCost", "0");
					sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
					sectionHashTable.Add("Task_code", m_CurrentTask.categoryCode + "-" + m_CurrentTask.code);		 
					sectionHashTable.Add("Task_name", m_CurrentTask.label);
					sectionHashTable.Add("Sector_Name", m_Sector.label);						 
					Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Task_Completed",sectionHashTable);	
					
					if(!ExplorationControl.SharedInstance().m_pszCompletedTasks.Contains(m_CurrentTask))
					{
						ExplorationControl.SharedInstance().m_pszCompletedTasks.Add(m_CurrentTask);
					}
					
					(m_CurrentTask as RedAlertInfo).quadrantCode = m_QuadrantSystem.code;
					(m_CurrentTask as RedAlertInfo).quadrantLabel = m_QuadrantSystem.label;
					
					// Unlike away missions and officer stories, red alert XP is added at once
					// instead of through the XP timer.
					HUDdisplay.g_iXP += (m_CurrentTask as RedAlertInfo).income.points;
					
					SessionManager.SharedInstance().SaveFinishedChallenge(m_CurrentTask,m_QuadrantSystem);
					m_RemainingTasks.RemoveAt(0);
					SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
					
					if(m_RemainingTasks.Count == 0)
					{
					   	SetSystemStatus(ESystemStatus.COMPLETE);
					}
					else
					{
						m_CurrentTask = m_RemainingTasks[0];
						if(m_CurrentTask.GetType() == typeof(MissionInfo))
							SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
					}
				}
				break;
				
			case EventId.EVENT_EPISODE_COMPLETED:
				
				Hashtable _resultepisode = data as Hashtable;
				// Same flow as the away mission for a successful episode of the current task, with
				// no XP granted in this branch.
				if((_resultepisode["Episode"] as EpisodesInfo) == (m_CurrentTask as EpisodesInfo)
				   &&
				   (bool)_resultepisode["Success"])
				{
					Hashtable sectionHashTable = new Hashtable();
					sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
					sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
					sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
					sectionHashTable.Add("DilithiumCost", "0");
					sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
					sectionHashTable.Add("Task_code", m_CurrentTask.categoryCode + "-" + m_CurrentTask.code);		 
					sectionHashTable.Add("Task_name", m_CurrentTask.label);	
					sectionHashTable.Add("Sector_Name", m_Sector.label);					 
					Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Task_Completed",sectionHashTable);	
					
					if(!ExplorationControl.SharedInstance().m_pszCompletedTasks.Contains(m_CurrentTask))
					{
						ExplorationControl.SharedInstance().m_pszCompletedTasks.Add(m_CurrentTask);
					}
					
					(m_CurrentTask as EpisodesInfo).quadrantCode = m_QuadrantSystem.code;
					(m_CurrentTask as EpisodesInfo).quadrantLabel = m_QuadrantSystem.label;

					SessionManager.SharedInstance().SaveFinishedChallenge(m_CurrentTask,m_QuadrantSystem);
					m_RemainingTasks.RemoveAt(0);
					SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
					
					Avatar reward = _resultepisode.ContainsKey("Reward") ? _resultepisode["Reward"] as Avatar : null;
					if (reward != null) {
						SessionManager.SharedInstance().SaveReservedOfficer(reward);
					}
					LevelManager.SharedInstance().PlayCongratulations((m_CurrentTask as EpisodesInfo).income, reward);
					
					if(m_RemainingTasks.Count == 0)
					{
						SetSystemStatus(ESystemStatus.COMPLETE);
					}
					else
					{
						m_CurrentTask = m_RemainingTasks[0];
						if(m_CurrentTask.GetType() == typeof(MissionInfo))
							SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
					}
				}
				break;
				
			case EventId.EVENT_MISSION_COMPLETED:
				
				// The payload is the MissionInfo itself; isSuccess, read from the current task,
				// picks the branch.
				if((MissionInfo)data == (m_CurrentTask as MissionInfo))
				{
					bool _success =	(m_CurrentTask as MissionInfo).isSuccess;
					if(_success)
					{
						Hashtable sectionHashTable = new Hashtable();
						sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
						sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
						sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
						sectionHashTable.Add("DilithiumCost", "0");
						sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
						sectionHashTable.Add("Task_code", m_CurrentTask.categoryCode + "-" + m_CurrentTask.code);		 
						sectionHashTable.Add("Task_name", m_CurrentTask.label);
						sectionHashTable.Add("Sector_Name", m_Sector.label);						 
						Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Task_Completed",sectionHashTable);	
						m_tempPoints =  (m_CurrentTask as MissionInfo).income.points;
						
						// Saved as RewardRecieved before the head task is dropped and the next
						// one, if any, is saved as Start.
						SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "RewardRecieved");
						m_RemainingTasks.RemoveAt(0);
						SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
						
						LevelManager.SharedInstance().MissionCompleted((data as MissionInfo).income);
						
						if(m_RemainingTasks.Count == 0)
						{
							SetSystemStatus(ESystemStatus.COMPLETE);
						}
						else
						{
							m_CurrentTask = m_RemainingTasks[0];
							if(m_CurrentTask.GetType() == typeof(MissionInfo))
								SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
						}
					}
					else
					{
						// On failure the mission is saved back to Start and stays at the head of
						// the list, so it can be tried again.
						SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
						SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
					}
				}
				break;
				
			case EventId.EVENT_OFFICER_STORY_COMPLETED:
				
				// Officer story completion saves neither a finished challenge nor the shared
				// completed-task list, and logs Task_code without the category prefix.
				if((OfficerStoryInfo)data == (m_CurrentTask as OfficerStoryInfo))
				{
					Hashtable sectionHashTable = new Hashtable();
					sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
					sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
					sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
					sectionHashTable.Add("DilithiumCost", "0");
					sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
					sectionHashTable.Add("Task_code", m_CurrentTask.code);
					sectionHashTable.Add("Task_name", m_CurrentTask.label);
					sectionHashTable.Add("Sector_Name", m_Sector.label);
					Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Task_Completed",sectionHashTable);
	
					m_tempPoints = (m_CurrentTask as OfficerStoryInfo).income.points;
					m_RemainingTasks.RemoveAt(0);
					SessionManager.SharedInstance().SaveQuadrantSystemStatus(this, "statusExplored");
					
					if(m_RemainingTasks.Count == 0)
					{
						SetSystemStatus(ESystemStatus.COMPLETE);
					}
					else
					{
						m_CurrentTask = m_RemainingTasks[0];
						if(m_CurrentTask.GetType() == typeof(MissionInfo))
							SessionManager.SharedInstance().SaveExplorationMissionStatus(m_CurrentTask as MissionInfo ,m_QuadrantSystem, "Start");
					}
					
					// Started after the next task is chosen; the XP in m_tempPoints is added when
					// it is destroyed.
					m_xp_updateTimer = TimerController.SharedInstance().AddTimer(DISPLAY_XP_TIMER);
				}
				break;
			
			case EventId.EVENT_FIRST:
				// The payload is a screen position; it is turned into a world point by the UI
				// camera, moved 0.5 back along z and cast forward. Before the popup exists both
				// stored colliders are null, and a hit collider never is, so nothing fires.
				RaycastHit hit = new RaycastHit();
				Vector2 v2 = (Vector2)data;
				Vector3 screenPos = UIController.camera_nui .ScreenToWorldPoint(new Vector3(v2.x, v2.y, 0));
				screenPos.z -= 0.5f;
				
				if(Physics.Raycast(screenPos, Vector3.forward, out hit, Mathf.Infinity))
				{
					if(hit.collider == m_ExplorationSuccessAcceptButtonCollider)
					{
						OnClickAccept();
					}
					else if(hit.collider == m_ExplorationSuccessShareButtonCollider)
					{
						OnClickShare();
					}
				}
				break;
				
			case EventId.EVENT_PROBEREQUIRED_EXPLORATION:
				// Acts on the shared unexplored panel with no instance check, so every system that
				// receives the event greys out the same engage button.
				UIController.GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04/Text_engage").GetComponent<UILabel>().text = "PROBE REQUIRED";
				UIController.GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").GetComponent<UISprite>().color = Color.gray;
				UIController.GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().enabled = false;
				break;
				
			case EventId.EVENT_ONCLICKENGAGE_EXPLORATION:
				
				// Only the tapped system acts. If it can pay, command, research, power and badges
				// are charged, a probe timer of explorationDuration starts and PROBING_SYSTEM
				// saves statusExploring; otherwise OK popup 26 opens and the probe is returned.
				if(g_ptrClickedPlanet == this)
				{
					if(CheckProbingCostValues(m_QuadrantSystem.cost.command, m_QuadrantSystem.cost.research, m_QuadrantSystem.cost.power) == true)
					{
						HUDdisplay.ChangeCostValues(false, m_QuadrantSystem.cost.command, m_QuadrantSystem.cost.research, m_QuadrantSystem.cost.power, m_QuadrantSystem.cost.badges, 0);
						SetProbeTimer(m_QuadrantSystem.explorationDuration);
						SetSystemStatus(ESystemStatus.PROBING_SYSTEM);	
						
						Hashtable sectionHashTable = new Hashtable();
						sectionHashTable.Add("Item_name", m_QuadrantSystem.label);
						sectionHashTable.Add("Item_code", m_QuadrantSystem.code);
						sectionHashTable.Add("Category", m_QuadrantSystem.categoryCode);
						sectionHashTable.Add("DilithiumCost", "0");
						sectionHashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
						sectionHashTable.Add("Sector_Name", m_Sector.label);		 
						Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"System_Explored",sectionHashTable);	
					}
					else
					{
						UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
						UIController.GetSharedInstance().GetPopupSharedInstance().Init();
						UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(26,0);		
						//Probe return back
						ExplorationControl.SharedInstance().ReturnProbe();
					}
				}
				break;
			
			case EventId.EVENT_DISABLE_EXPLORATION_PLANETS:
			
				// During the ship tutorial only system o1552 and any uninitialised instance stay
				// tappable, and o1552 is disabled as well at step index 1 with step count 3.
				// Outside the tutorial every initialised system and the starbase is disabled.
				if (MainDriver.g_bIsShipTutorialRunning)
				{
					if ((m_QuadrantSystem != null && m_QuadrantSystem.code != "o1552") || m_IsStarBase == true)
					{
						GetComponent<UIButton>().enabled = false;
					}else
					{
						GetComponent<UIButton>().enabled = true;
						GetComponent<UISprite>().color = Color.white;
					}
					if(TutorialController.getSharedInstance().getCurrentTutorialStepIndex()==1
						&&
						TutorialController.getSharedInstance().getCurrentTutorialStepCount()==3
						&&
						m_QuadrantSystem!=null
						&&
						m_QuadrantSystem.code == "o1552")
					{
						GetComponent<UIButton>().enabled = false;
					}	
				}
				else
				{
					if (m_QuadrantSystem != null || m_IsStarBase == true)
					{
						GetComponent<UIButton>().enabled = false;
					}
				}
				break;
				
			case EventId.EVENT_ENABLE_EXPLORATION_PLANETS:
			
				// Outside the tutorial initialised systems and the starbase are enabled again,
				// whitened, and a probing system restarts its animation; during the tutorial the
				// map colliders are turned off instead.
				if (MainDriver.g_bIsShipTutorialRunning == false)
				{
					if (m_QuadrantSystem != null || m_IsStarBase == true)
					{
						GetComponent<UIButton>().enabled = true;
						GetComponent<UISprite>().color = Color.white;
						if (m_SystemStatus == ESystemStatus.PROBING_SYSTEM)
						{
							animation.Play("PlanetProbingAnim");
						}
					}
				}
				else
				{
					UIController.GetSharedInstance().SetExplorationMapColliders(false);
				}
				break;

			case EventId.EVENT_SET_SYSTEM_COLOR:
			
				// Highlights system o1552 during the ship tutorial by making its normal and
				// disabled colours white.
				if (MainDriver.g_bIsShipTutorialRunning)
				{
					if (m_QuadrantSystem != null && m_QuadrantSystem.code == "o1552")
					{
						GetComponent<UISprite>().color = Color.white;
						GetComponent<UIButton>().disabledColor = Color.white;
						GetComponent<UIButton>().UpdateColor(false, true);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Each frame while a system timer is held, refreshes the timer label; for the tapped system
	/// with the progress panel open it also sets the panel's time and heading.
	/// </summary>
	void Update()
	{
		if (m_SystemTimer != null)
		{
			Time_HHMMSS time = m_SystemTimer.GetFormattedTimeRemaining();
			m_lblTimer.text = time.formattedTime;	
			
			if(g_ptrClickedPlanet == this)
			{
				if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationStartexplored)
				{
					UIController.GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Time").GetComponent<UILabel>().text = "COMPLETES IN : " + time.formattedTime;
					if(GetSystemStatus() == ESystemStatus.PROBING_SYSTEM)
					{
						UIController.GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Probe").GetComponent<UILabel>().text = "PROBING SYSTEM";
					}
					else if(GetSystemStatus() == ESystemStatus.MISSION_ACTIVE)
					{
						// The heading is the mission's popup title or the officer story label;
						// other task types leave it as it was.
						if(m_CurrentTask.GetType() == typeof(MissionInfo))
							UIController.GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Probe").GetComponent<UILabel>().text = (m_CurrentTask as MissionInfo).popupTitle;
						else if(m_CurrentTask.GetType() == typeof(OfficerStoryInfo))
							UIController.GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Probe").GetComponent<UILabel>().text = (m_CurrentTask as OfficerStoryInfo).label;
					}
				}
				
			}
		}
	}
}
