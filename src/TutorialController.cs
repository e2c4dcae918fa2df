/*
 * Runs three tutorial flows: an intro challenge, a staged ship tutorial, and a newer challenge
 * tutorial. It does so by reacting to events from the shared EventHandler and stepping through the
 * step tables held in MainDriver lists. One shared instance, made lazily by getSharedInstance,
 * registers for its events in the constructor. The static flags decide which flow
 * updateChallengeTutorialStep advances. Each step builds an info object from the current
 * hashtable, then spawns an arrow prefab and a popup prefab under the UI popup menu, and the next
 * step destroys them first. Ship progress is saved through SessionManager, where -1 means the ship
 * tutorial is finished; completed in-memory counters are set to -2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TutorialController : IEventListener
{
	private Const.POPUP_DIRECTION_TYPE popUpAnimatingType;
	private Const.ARROW_DIRECTION_ANIMATION arrowDirectionType;
	/// <summary>
	/// Index into MainDriver.g_pszChallengeTutorialInfo for the intro challenge flow. It starts at
	/// -1 so the first pre-increment selects entry 0, and it becomes -2 once that flow completes.
	/// </summary>
	public int currentStepCount;
	/// <summary>
	/// Index into MainDriver.g_pszNewChallengeTutorialInfo, following the same -1 start and -2
	/// completion convention as currentStepCount.
	/// </summary>
	public int newChallengeStepCount;
	private Const.TUTORIAL_STAGES stage_updates;
	/// <summary>
	/// Current stage, an entry of MainDriver.g_pszShipTutorialInfo. It is loaded from the saved
	/// tutorial status, where -1 means finished, and set to -2 by shipTutorialCompleted.
	/// </summary>
	public int shipTutorialStepsCount;
	/// <summary>
	/// Sub-step within the current stage's "Steps" list. The stage counts as done when this index
	/// reaches that list's count.
	/// </summary>
	public int shipTutorialStepsIndex;
	public GameObject g_ptrArrowGameObject;
	/// <summary>
	/// Step data for the ship flow, rebuilt from the stage hashtable and sub-step index on every
	/// ship step.
	/// </summary>
	public TutorialStepInfo m_shipTutorialinfo;
	/// <summary>
	/// Step data shared by both challenge flows; most getters below read from this object, so it
	/// must be set before they are called.
	/// </summary>
	public ChallengeTutorialStepsInfo m_challengeTutorialInfo;
	/// <summary>
	/// updateChallengeTutorialStep checks these static flags in this order: challenge, then ship,
	/// then new challenge; the first one that is true is the flow that advances.
	/// </summary>
	public static bool b_IsChallengeTutorial;
	public static bool b_IsShipTutorial;
	public static bool b_isNewChallengeTutorial;

	private GameObject g_ptrTutorialPopup;
	/// <summary>
	/// Becomes true the first time a ship arrow is shown; after that, each EVENT_FIRST increments
	/// touchIndex.
	/// </summary>
	private bool isShipTutorialStarted;
	
	/// <summary>
	/// Target camera position for the glide done by MoveCameraonTile.
	/// </summary>
	private Vector3 PositionforTile = new Vector3(1675,1152,-1000f);
	
	int touchIndex;
	private static TutorialController m_instance;
	/// <summary>
	/// Set when a new-challenge step whose trigger is stopTimerPopUp is loaded.
	/// </summary>
	public bool isNewChallengeTimerPopUpEnabled;
	/// <summary>
	/// Guards the index-15 stopTimerPopUp handling so the challenge timer is resumed only on the
	/// first tap. Loading a new stopTimerPopUp step resets it to false.
	/// </summary>
	public bool isOldChallengeTimerTutorialEnabled;
	
	/// <summary>
	/// While true, each Update call moves the camera toward PositionforTile.
	/// </summary>
	public bool m_bmovecamera = false;
	
	/// <summary>
	/// Overwritten with the camera's current position on every glide call, so each MoveTowards step
	/// starts from where the camera actually is.
	/// </summary>
	private Vector3 InitPosition;
	
	/// <summary>
	/// Registers listeners and resets the static flags, so constructing another instance would also
	/// clear flags that the shared instance relies on. The counters start at -1 so the first
	/// increment lands on 0.
	/// </summary>
	public TutorialController()
	{
		RegisterEvents();
		shipTutorialStepsCount = 0;
		currentStepCount = -1;
		newChallengeStepCount = -1;
		shipTutorialStepsIndex = -1;
		touchIndex = -1;
		
		b_IsChallengeTutorial = false;
		b_isNewChallengeTutorial = false;
		b_IsShipTutorial = false;
		isShipTutorialStarted = false;
		
		isNewChallengeTimerPopUpEnabled = false;
		isOldChallengeTimerTutorialEnabled = false;
	}
	
	/// <summary>
	/// Creates the instance on the first call and returns the same one afterwards; its constructor
	/// is what registers the event listeners.
	/// </summary>
	public static TutorialController getSharedInstance()
	{
		if (m_instance == null)
		{
			m_instance = new TutorialController();
		}
		return m_instance;
	}

// Event Handling 
	public	void	RegisterEvents()
	{
		// Registers the eight events that Event_Handler_Callback switches on; UnRegisterEvents
		// removes the same eight.
		EventHandler.SharedInstance().AddListener	(EventId.EVENT_HIDE_TUTORIAL_VIEW, this);
		EventHandler.SharedInstance().AddListener	(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener	(EventId.EVENT_TUTORIAL_NEXT_STEP, this);
		EventHandler.SharedInstance().AddListener	(EventId.EVENT_START_SHIP_TUTORIAL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEW_CHALLENGE_TUTORIAL_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEW_CHALLENGE_TUTORIAL_STOP, this);
		EventHandler.SharedInstance().AddListener	(EventId.EVENT_SHOW_TUTORIAL_ARROW, this);
		EventHandler.SharedInstance().AddListener	(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HIDE_TUTORIAL_VIEW, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TUTORIAL_NEXT_STEP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_SHIP_TUTORIAL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEW_CHALLENGE_TUTORIAL_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEW_CHALLENGE_TUTORIAL_STOP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_TUTORIAL_ARROW, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED, this);
	}
	
	/// <summary>
	/// Maps each registered event to one method. EVENT_FIRST is the only case with inline logic,
	/// and that logic depends on the current challenge step's index and trigger.
	/// </summary>
	public	void Event_Handler_Callback(EventId type, System.Object data)
	{
		switch (type)
		{
		
	   case EventId.EVENT_FIRST:
			if (isShipTutorialStarted)
			{
				#region move next ship tutorial step
				// Counts events only after the first ship arrow has appeared.
				touchIndex++;
				#endregion
			}
			// A tutorial's last step stays after its challenge ends, so the shot is only for a
			// challenge that runs.
			if (getCurrentTutorialIndex() == 10 && ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
			{
				// The shot happens only while the story's phaser count is still zero and the
				// officer at list index 1 has health exactly 100. fireCharecter then decides from
				// the step's fire id whether anything is fired.
				if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeStory().PhaserCount() ==0 &&
				    ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersHealthList()[1] == 100)
				{
					fireCharecter();
				}
			}
			// For steps 3 and 10 whose trigger is progressBarUpdate, a tap closes the view and
			// starts a 2-second tutorial timer. It does this only if none exists, and then
			// immediately triggers EVENT_TIMER_DESTROYED with that timer.
			if (getCurrentTutorialIndex() == 3 || getCurrentTutorialIndex() == 10)
			{
				if (geturrentChallengeTrigger().Equals("progressBarUpdate"))
				{
					dismissTutorialView();
					ChallengeUI2014 challengeUI = UIController.camera_nui.transform.GetComponentInChildren<ChallengeUI2014>();
					if (challengeUI.m_tutorialTimer == null)
					{
						challengeUI.m_tutorialTimer = TimerController.SharedInstance().AddTimer(2.0f,Const.NOTIFICATION_TYPE.NONE,null);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED,challengeUI.m_tutorialTimer);
					}
				}
			}
			// On step 15 with trigger stopTimerPopUp, the first tap closes the view and resumes
			// the challenge timer. The flag set here blocks repeats until another stopTimerPopUp
			// step is loaded.
			if(getCurrentTutorialIndex() == 15 && geturrentChallengeTrigger().Equals("stopTimerPopUp") && isOldChallengeTimerTutorialEnabled == false)
			{
				dismissTutorialView();
				isOldChallengeTimerTutorialEnabled = true;
				if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
				{
					ChallengeControl.SharedInstance().GetCurrentChallenge().resumeChallengeTimer();
				}
			}
			break;
			
		case EventId.EVENT_HIDE_TUTORIAL_VIEW:
			dismissTutorialView();
			break;
		case EventId.EVENT_TUTORIAL_NEXT_STEP:
			// The "as" cast turns any payload that is not a Hashtable into null. showTutorialArrow
			// then falls back to a placement that does not use a cube.
			updateChallengeTutorialStep(data as Hashtable);
			break;
		case EventId.EVENT_START_SHIP_TUTORIAL:
			startShipTutorial();
			break;
		case EventId.EVENT_NEW_CHALLENGE_TUTORIAL_START:
			startNewChallaengeTutorial();
			break;
		case EventId.EVENT_NEW_CHALLENGE_TUTORIAL_STOP:
			newChallaengeTutorialCompleted();
			break;
		case EventId.EVENT_SHOW_TUTORIAL_ARROW:
			showTutorialArrow();
			break;
		case EventId.EVENT_ENTIRE_TUTORIAL_FINISHED:
			stopEntireTutorial();
			break;

		default:
			break;
		}
	}
	
	public void OnDestroy()
	{
		// Removes the same listeners RegisterEvents added, so a torn-down controller stops
		// receiving events.
		UnRegisterEvents();
	}
	
	public void Update()
	{
		// The camera glide advances only when this method is called, one MoveTowards step per
		// call.
		if (m_bmovecamera) {
			MoveCameraonTile();	
		}
	}

		
	/// <summary>
	/// Starts the intro challenge. It saves the intro status as unfinished, hides the UI and game,
	/// builds an episode from a coded hashtable, and takes its first behaviour as the challenge
	/// data. It then loads the common sounds and starts the challenge with option 1 and the first
	/// scenario type.
	/// </summary>
	public void startIntroChallengeTutorial()
	{
		b_IsChallengeTutorial = true;
		saveIntroChallengeTutorialStatus(false);
		MainDriver.g_bIsIntroMissionFinished = false;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
		EpisodesInfo info = new EpisodesInfo(HashTableRetrieval.GetHashTableFromStringCode("oc11-o1120"));
		ChallengeData challengeData = info.behaviour[0] as ChallengeData;
		Hashtable hashInfo = HashTableRetrieval.GetHashTableFromStringCode("oc11-o1120");
		SoundManager.SharedInstance.loadSounds(BundleDownloader.BUNDLEID.SOUND_COMMON_EXPLORATION,-1);
		ChallengeControl.SharedInstance().StartChallenge(challengeData,info.UpdateOfficers(), ChallengeOption.CHALLENGEOPTION1,info.scenarioType[0]);
		MainDriver.m_bisChallenge = true;
	}

	
	/// <summary>
	/// Resumes the ship tutorial from the saved stage. It closes the intro challenge, locks the
	/// colliders down to the tutorial targets, and either zooms onto a tile (stages 0 to 2) or
	/// prepares the exploration map before showing the first step.
	/// </summary>
	public void startShipTutorial()
	{
		
		// The map is created only when it is not already loading and avatar loading has not begun;
		// the loader panel is shown around it.
		if(!Map.GetSharedInstance().GetLoading() && !MainDriver.g_bHasAvatarLoadingStarted)
		{
			MainDriver.GetSharedInstance().m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
			MainDriver.GetSharedInstance().m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(true);
			MainDriver.GetSharedInstance().m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(false);
			MainDriver.GetSharedInstance().CreateMap(Time.deltaTime);
		}
		
		shipTutorialStepsCount = SessionManager.SharedInstance().getCurrentTutorialStatus();
		// A saved -1 means the ship tutorial was already completed, so only the global flags are
		// set and no step is shown.
		if (shipTutorialStepsCount == -1)
		{
			MainDriver.g_bIsShipTutorialRunning = false;
			MainDriver.g_bIsIntroMissionFinished = true;
			return;
		}
		
		// Called before the flags below are set because it clears b_IsChallengeTutorial and saves
		// the intro mission as done.
		introChallengeTutorialCompleted();
	
		MainDriver.g_bIsIntroMissionFinished = true;
		b_IsShipTutorial = true;
		b_IsChallengeTutorial = false;
		MainDriver.g_bIsShipTutorialRunning = true;
		ViewDrag.m_benabledrag = true;
		
		// Turns off every tile collider and the HUD, then re-enables only tile (28,3) and one top
		// HUD shape, so taps can reach only the tutorial targets.
		UIController.GetSharedInstance().DisableCollidersforTiles(false);
		UIController.GetSharedInstance().SetHudColliders(false);
		UIController.GetSharedInstance().EnableColliderforTiles(28,3,true);
		UIController.GetSharedInstance().m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = true;
		
		// Stage 0 zooms on row 28, column 1; stages 1 and 2 replace this with the grid read from a
		// coded hashtable.
		int row = 28;
		int col = 1;
		
		
		if (shipTutorialStepsCount == 0 ||
		    shipTutorialStepsCount == 1 ||
		     shipTutorialStepsCount == 2)
		{
			if (shipTutorialStepsCount == 1 || shipTutorialStepsCount == 2)
			{
				GridInfo gridInfo  = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid 58,3"));
				col = gridInfo.col;
				row = gridInfo.row;
					// Reset to -1 so the increment in updateChallengeTutorialStep lands on
					// sub-step 0. Stage 0 keeps whatever index it already had, which after
					// construction is -1.
					shipTutorialStepsIndex = -1;
			}
			
			Hashtable data = new Hashtable();
			Tile tile = Tile.getTilePtr( row, col);
			data.Add("tile",tile);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM,data);
			updateChallengeTutorialStep(null);
		}
		else
		{
			// Stages above 3, except stage 5, open the exploration map panel with map and HUD
			// colliders off and planets disabled. For example, a saved 4 shows the panel, while 3
			// and 5 do not.
			if (shipTutorialStepsCount > 3 && shipTutorialStepsCount != 5)
			{
				UIController.GetSharedInstance().SetExplorationMapColliders(false);
				UIController.GetSharedInstance().SetHudColliders(false);			
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);	
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_EXPLORATION_PLANETS);
			}			
			shipTutorialStepsIndex = -1;
			updateChallengeTutorialStep(null);
		}
	}
	
	/// <summary>
	/// Only switches the flags. The step counter is left as it is, so setNewChallengeTutorialCount
	/// decides where the next updateChallengeTutorialStep call resumes.
	/// </summary>
	public void startNewChallaengeTutorial()
	{
		MainDriver.g_bIsShipTutorialRunning = true;
		b_isNewChallengeTutorial = true;
		MainDriver.g_bIsIntroMissionFinished = false;
		b_IsShipTutorial = false;
		b_IsChallengeTutorial= false;
	}

	/// <summary>
	/// Marks the intro challenge finished in memory (-2) and in the session, stops any shake, and
	/// clears the arrow and popup. shipTutorialCompleted reuses it.
	/// </summary>
	public void introChallengeTutorialCompleted()
	{
		Shake.getSharedInstance().stopShaking();
		b_IsChallengeTutorial = false;
		
		MainDriver.g_bIsIntroMissionFinished = true;
		MainDriver.m_bisChallenge = false;
		// -2 is the completed marker; it sits below the -1 start value used for fresh runs.
		currentStepCount = -2;
		dismissTutorialView();
		saveIntroChallengeTutorialStatus(true);
	}
	
	/// <summary>
	/// Finishes the ship tutorial. It closes the intro flow, clears the flags, and switches to ship
	/// view with dragging disabled. It then saves -1 so later startShipTutorial calls return early,
	/// and logs a completion analytics event.
	/// </summary>
	public void shipTutorialCompleted()
	{
		introChallengeTutorialCompleted();
		MainDriver.g_bIsIntroMissionFinished = true;
		b_IsShipTutorial = false;
		b_IsChallengeTutorial= false;
		shipTutorialStepsCount = -2;
		MainDriver.g_bIsShipTutorialRunning = false;
		
		MainDriver.m_bisShipView = true;
		ViewDrag.m_benabledrag = false;
		SessionManager.SharedInstance().updateTutorialStatus(-1);
        string  tag = "New_Tutorial_Complete";
        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,tag, null);
	}
	
	public void newChallaengeTutorialCompleted()
	{
		b_isNewChallengeTutorial = false;
		newChallengeStepCount = -2;
	}
	
	/// <summary>
	/// Ends all three flows. The intro completion runs twice, once inside shipTutorialCompleted and
	/// once directly, saving the same true status each time.
	/// </summary>
	public void stopEntireTutorial()
	{
		shipTutorialCompleted();
		newChallaengeTutorialCompleted();
		introChallengeTutorialCompleted();
	}
	
	/// <summary>
	/// Hands control back to the running challenge when a new-challenge step has trigger
	/// StopTutorial. It re-enables the remaining colliders and, if cubes are managed, resumes cube
	/// generation and starts an enemy attack timer. For Scenarios_1_5_0 the timer uses
	/// timeIntervalForEnemyAttack and the threshold damage is set to 100; other scenarios are read
	/// as Scenarios_1_4_1 and use damageTime. All flow flags end false, so later step calls advance
	/// nothing.
	/// </summary>
	public void pauseNewChallengeTutorial()
	{
		MainDriver.g_bIsIntroMissionFinished = true;
		ChallengeControl.SharedInstance().GetCurrentChallenge().enableRemainColliders();
		if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null)
		{
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().ResumeCubeGeneration();
			BaseScenario scenario = ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario();
			if(scenario.GetType() == typeof(Scenarios_1_5_0))
			{
				ChallengeControl.SharedInstance().GetCurrentChallenge().SetEnemyAttackTimer(TimerController.SharedInstance().AddTimer(((Scenarios_1_5_0)scenario).timeIntervalForEnemyAttack,Const.NOTIFICATION_TYPE.NONE,null));
				((Scenarios_1_5_0)scenario).defaultThresholdDamageValue = 100;
			}
			else
			{
				ChallengeControl.SharedInstance().GetCurrentChallenge().SetEnemyAttackTimer(TimerController.SharedInstance().AddTimer(((Scenarios_1_4_1)scenario).damageTime,Const.NOTIFICATION_TYPE.NONE,null));
			}
		}
		b_isNewChallengeTutorial = false;
		b_IsShipTutorial = false;
		b_IsChallengeTutorial= false;
	}
	
	/// <summary>
	/// Advances whichever flow is active by one step and shows its arrow and popup. Past the end of
	/// a step table it returns with nothing shown, and _table is passed through so a challenge
	/// arrow can point at a cube.
	/// </summary>
	public void updateChallengeTutorialStep(Hashtable _table = null)
	{
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ANALYTICS_STEP);
		// Old visuals are removed before any early return, so even a call that shows nothing
		// clears the previous step.
		hideTutorialArrowPopUp();
		hideTutorialPopUp();
		// A finished ship tutorial (-1) blocks every flow here, not only the ship flow. A fresh
		// instance starts with 0, so this check passes initially.
		if (shipTutorialStepsCount == -1)
		{
			return;
		}
		
		if (b_IsChallengeTutorial)
		{
			// Pre-increment, so -1 becomes 0 on the first call and selects the first entry in the
			// table.
			currentStepCount ++;
			int count = MainDriver.g_pszChallengeTutorialInfo.Count;
			
			if (currentStepCount >= count)
			{
				return ;
			}
			Hashtable  info = MainDriver.g_pszChallengeTutorialInfo[currentStepCount] as Hashtable;
			
			m_challengeTutorialInfo = new ChallengeTutorialStepsInfo(info);
			showArrowToPointInChallenge(_table);
		}
		else if(b_IsShipTutorial)
		{
			// The sub-step index is advanced before the completion check. For a stage with 3
			// steps, indices 0 to 2 are shown; at 3 the stage completes, the stage number rises,
			// and the index restarts at 0.
			shipTutorialStepsIndex ++;
			
			bool step = getIsShipTutorialStepCompleted();
			
			// Colliders are set using the index that was just incremented, before any stage change
			// below.
			UIController.GetSharedInstance().SetMainCollidersforTutorial(shipTutorialStepsIndex,shipTutorialStepsCount);
			if (step)
			{
				shipTutorialStepsCount ++;
				// On entering stage 2, the tile from the coded grid is recorded as a placed
				// object.
				if (shipTutorialStepsCount == 2)
				{
					GridInfo gridInfo  = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid 58,3"));	
					SessionManager.SharedInstance().AddPlacedObject(Tile.getTilePtr( gridInfo.row, gridInfo.col));
				}
				
				if(shipTutorialStepsCount == 4)
				{
					// On entering stage 4, the first map menu action whose quadrant system code
					// matches is saved as explored, and the search stops there.
					ExplorationMapMenuAction[] explorationMapMenuActionArray = UIController.camera_nui.GetComponentsInChildren<ExplorationMapMenuAction>(true);
					for(int mapItemIndex = 0; mapItemIndex < explorationMapMenuActionArray.Length; mapItemIndex++)
					{
						  if(explorationMapMenuActionArray[mapItemIndex].GetQuadrantSystemInfo() != null && explorationMapMenuActionArray[mapItemIndex].GetQuadrantSystemInfo().code== "o1552")
						  {
							SessionManager.SharedInstance().SaveQuadrantSystemStatus(explorationMapMenuActionArray[mapItemIndex],"statusExplored");
							break;
						  }
						  
					}
				}
				// On entering stage 3, the HUD details key is refreshed.
				if(shipTutorialStepsCount == 3)
				{
					SessionManager.SharedInstance().UpdateHUDDetailsKey();
				}
				if(MainDriver.g_bIsShipTutorialRunning)
				{
					// While the ship tutorial runs, every captain-rank officer except the assigned
					// captain whose officer info has isCaptain is removed from the purchased list
					// and destroyed.
					List<Avatar> captainList = Avatar.GetAllOfficersBasedOnRank(EOfficerRank.captain);
					for (int captainIndex = 0; captainIndex < captainList.Count; captainIndex++)
					{
						if (Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain) == captainList[captainIndex])
						{
							continue;
						}
						if(captainList[captainIndex].GetOfficerInfo().isCaptain)
						{
							SessionManager.SharedInstance().RemovePurchasedOfficer(captainList[captainIndex]);
							captainList[captainIndex].Destroy();
						}
					}
				}
				// Saves the new stage, then sets the index to 0 rather than -1 because step 0 of
				// the new stage is shown in this same call.
				updateShipTutorialNextStep(shipTutorialStepsCount);
				shipTutorialStepsIndex = 0;
				int count = MainDriver.g_pszShipTutorialInfo.Count;
				// Stopping past the last stage shows nothing and does not call
				// shipTutorialCompleted here.
				if (shipTutorialStepsCount >= count)
				{
					return ;
				}
				// Entering stage 1 starts the camera glide and zooms onto the tile from the coded
				// grid.
				if (shipTutorialStepsCount == 1 && shipTutorialStepsIndex == 0)
				{
					m_bmovecamera = true;
					Hashtable data = new Hashtable();
					GridInfo gridInfo  = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid 58,3"));
					Tile tile = Tile.getTilePtr( gridInfo.row, gridInfo.col);
					data.Add("tile",tile);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM,data);
				}
			}
			// Loaded for both the unchanged stage and a newly entered one, using the current
			// sub-step index.
			Hashtable  info = MainDriver.g_pszShipTutorialInfo[shipTutorialStepsCount] as Hashtable;
			m_shipTutorialinfo= new TutorialStepInfo(info,shipTutorialStepsIndex);
			showArrowToPointInShip();
			Debug.Log("Index :" + shipTutorialStepsIndex + "stepIndex :" + shipTutorialStepsCount);

			// Fixed per-step adjustments: stage 1, sub-step 2 moves the arrow to x -400, and stage
			// 2, sub-step 0 places the camera directly.
			if (shipTutorialStepsIndex == 2 && shipTutorialStepsCount == 1)
			{
				g_ptrArrowGameObject.transform.localPosition = new Vector3(-400f,g_ptrArrowGameObject.transform.localPosition.y,g_ptrArrowGameObject.transform.localPosition.z);
			}
			else if(shipTutorialStepsIndex == 0 && shipTutorialStepsCount == 2)
			{
				Camera.main.transform.localPosition = new Vector3(1667,1160,-1000);
			}
			  }
			else if (b_isNewChallengeTutorial)
			{
				// Same pre-increment and bounds check as the intro flow, but against the new
				// challenge table.
				newChallengeStepCount++;
				int count = MainDriver.g_pszNewChallengeTutorialInfo.Count;
				
				if (newChallengeStepCount >= count)
				{
					return ;
				}
				Hashtable info = MainDriver.g_pszNewChallengeTutorialInfo[newChallengeStepCount] as Hashtable;
				m_challengeTutorialInfo = new ChallengeTutorialStepsInfo(info);
				// Loading a stopTimerPopUp step arms the timer popup and re-enables the one-time
				// index-15 handling in EVENT_FIRST.
				if(m_challengeTutorialInfo.trigger.Equals("stopTimerPopUp"))
				{
					isNewChallengeTimerPopUpEnabled = true;
					isOldChallengeTimerTutorialEnabled = false;
				}
				// A StopTutorial step shows nothing; it pauses the tutorial and hands play back to
				// the challenge.
				if (m_challengeTutorialInfo.trigger.Equals("StopTutorial"))
				{
					pauseNewChallengeTutorial();
				}
				else
				{
					showArrowToPointInChallenge();
				}
			}
	}
	
	/// <summary>
	/// Refreshes the HUD details key and persists the stage number, which startShipTutorial later
	/// reads back.
	/// </summary>
	public void updateShipTutorialNextStep(int _shipTutorialNextStep)
	{
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		SessionManager.SharedInstance().updateTutorialStatus(_shipTutorialNextStep);
	}

	/// <summary>
	/// Stores whether the opening mission is done; this is false when the intro starts and true on
	/// completion.
	/// </summary>
	public void saveIntroChallengeTutorialStatus(bool status)
	{
		SessionManager.SharedInstance().updateOpeningMissionStatus(status);
	}
	
	#region Arrows
	
	/// <summary>
	/// Moves at most 0.8 units per call and stops once within 13.6 units of the target. From 100
	/// units away it needs 109 calls, since 100 − 0.8 × 109 = 12.8.
	/// </summary>
	private void MoveCameraonTile()
	{
		InitPosition=Camera.main.transform.localPosition;
		
		Camera.main.transform.localPosition = Vector3.MoveTowards(InitPosition,PositionforTile,0.8f);
		if (Vector3.Distance(Camera.main.transform.localPosition,PositionforTile)<13.6f) {
			m_bmovecamera=false;
			
		}
		
	}
	
	/// <summary>
	/// Spawns the ship arrow at the step's local position, rotated about z by arrowDirection
	/// degrees, then spawns the popup prefab that popupStyle selects. Styles outside the three
	/// cases create no new popup.
	/// </summary>
	public void showArrowToPointInShip()
	{
		isShipTutorialStarted = true;
		int direction = m_shipTutorialinfo.arrowDirection;
		g_ptrArrowGameObject = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/TutorialArrow").gameObject;
		g_ptrArrowGameObject.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
		g_ptrArrowGameObject.transform.localPosition = m_shipTutorialinfo.arrowPosition;
		g_ptrArrowGameObject.transform.localScale = new Vector3(1,1,1);
		g_ptrArrowGameObject.transform.localRotation = Quaternion.Euler(0,0,m_shipTutorialinfo.arrowDirection);

		float popUpXposition = 0;
		float popUpYposition = 0;
		switch ((int)m_shipTutorialinfo.popupStyle)
		{
		case (int)Const.TUTORIAL_POPUP_DIRECTION.BOTTOM:
			g_ptrTutorialPopup = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/Tutorial_PopUp_Type_Bottom").gameObject;
			popUpXposition = 0;
			// Bottom popups sit at y 140, left popups at the origin, and top popups at y -125.
			popUpYposition = 140;
			break;
		case (int)Const.TUTORIAL_POPUP_DIRECTION.LEFT:
			g_ptrTutorialPopup = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/Tutorial_PopUp_Type_Left").gameObject;
			popUpXposition = 0;
			popUpYposition = 0;
			break;
		case (int)Const.TUTORIAL_POPUP_DIRECTION.TOP:
			g_ptrTutorialPopup = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/Tutorial_PopUp_Type_Top").gameObject;
			popUpXposition = 0;
			popUpYposition = -125;
			// In stage 0, sub-steps 2 and 3 shift the top popup to x 250.
			if (shipTutorialStepsCount == 0)
			{
				if (shipTutorialStepsIndex == 2 ||
				    shipTutorialStepsIndex == 3)
				{
					popUpXposition = 250;
				}
			}
			
			break;
		
		default:
			break;
		}

		if (g_ptrTutorialPopup != null)
		{
			g_ptrTutorialPopup.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
			g_ptrTutorialPopup.transform.localPosition = new Vector3(popUpXposition,popUpYposition,0);
			g_ptrTutorialPopup.transform.localScale = new Vector3(1,1,1);
			UILabel description = g_ptrTutorialPopup.transform.FindChild("Anchor/Text-Tap").GetComponent<UILabel>();
			string popUpDescription = m_shipTutorialinfo.popupDescription;
			description.text = popUpDescription;
			description.transform.localPosition = m_shipTutorialinfo.popupDescriptionPosition;
			
			// The action label is optional in the prefab and is filled only when the child exists.
			if (g_ptrTutorialPopup.transform.FindChild("Anchor/Action_Text"))
			{
				UILabel actionText = g_ptrTutorialPopup.transform.FindChild("Anchor/Action_Text").GetComponent<UILabel>();
				actionText.text = m_shipTutorialinfo.popupActionDescription;
				actionText.transform.localPosition = m_shipTutorialinfo.popupActionTextPosition;
			}
		}
	}
	/// <summary>
	/// Shows the challenge arrow first (which also removes the previous popup), then the popup for
	/// the step's style. The left style keeps its position at the origin.
	/// </summary>
	public void showArrowToPointInChallenge(Hashtable _table = null)
	{
		showTutorialArrow(_table);
		float popUpXposition = 0;
		float popUpYposition = 0;
		switch ((int)m_challengeTutorialInfo.popUpStyle)
		{
		case (int)Const.TUTORIAL_POPUP_DIRECTION.BOTTOM:
			g_ptrTutorialPopup = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/Tutorial_PopUp_Type_Bottom").gameObject;
			popUpXposition = 0;
			popUpYposition = 140;
			break;
		case (int)Const.TUTORIAL_POPUP_DIRECTION.LEFT:
			g_ptrTutorialPopup = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/Tutorial_PopUp_Type_Left").gameObject;
			break;
		case (int)Const.TUTORIAL_POPUP_DIRECTION.TOP:
			g_ptrTutorialPopup = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/Tutorial_PopUp_Type_Top").gameObject;
			popUpXposition = 0;
			popUpYposition = -125;
			break;
		
		default:
			break;
		}
		
		
		if (g_ptrTutorialPopup != null)
		{
			g_ptrTutorialPopup.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
			g_ptrTutorialPopup.transform.localPosition = new Vector3(popUpXposition,popUpYposition,0);
			g_ptrTutorialPopup.transform.localScale = new Vector3(1,1,1);
			UILabel description = g_ptrTutorialPopup.transform.FindChild("Anchor/Text-Tap").GetComponent<UILabel>() as UILabel;
			Debug.Log("INDEX : " + getCurrentTutorialIndex().ToString());
			string popUpDescription = m_challengeTutorialInfo.description;
			// From tutorial index 13 on, the stored description is replaced with text built from
			// the label of the default ship capability. That capability's earningType is
			// "ChallengePoint%" and its type matches the running challenge.
			// getOldChallengePopUpDescripton returns text only for indices 14 to 17 and an empty
			// string for the others.
			if (getCurrentTutorialIndex() >= 13)
			{
				string challengeType = ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeTypeString;
				ShipCapabilities info = UIController.GetSharedInstance().m_pszShipCapabilites.Find(x => x.is_default == true && x.earningType == "ChallengePoint%" && x.type == challengeType);
				string status = info.label;
				popUpDescription = getOldChallengePopUpDescripton(status);
			}
			description.text = popUpDescription;
			description.transform.localPosition = m_challengeTutorialInfo.descriptionPosition;
			
			if (g_ptrTutorialPopup.transform.FindChild("Anchor/Action_Text"))
			{
				UILabel actionText = g_ptrTutorialPopup.transform.FindChild("Anchor/Action_Text").GetComponent<UILabel>() as UILabel;
				actionText.text = m_challengeTutorialInfo.popupActionDescription;
			}
		}
	}

	/// <summary>
	/// Fires only when the step's fire id is 1: the enemy at list index 3 fires a phaser at the
	/// officer at list index 1, with the argument 1.
	/// </summary>
	public void fireCharecter()
	{	
		int charecterId = getCurrentTutorialIndexFireCharecterId();
		if(charecterId == 1)
		{
			Avatar cardassian =ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllEnemiesList()[3];
			Avatar charlie = ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersList()[1];
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeStory().FirePhaser(cardassian ,charlie,1);
		}
	}
	/// <summary>
	/// Places the arrow using a fixed priority. First, when the step names an enemy id of 0 or
	/// more, the arrow goes on that enemy. Second, for an officerHeal trigger with a fire id of 0
	/// or more, it goes on that officer. Third, it goes on a cube passed in _table. Otherwise it
	/// uses the step's own local position. Rotation from arrowDirection is applied last in every
	/// case.
	/// </summary>
	public void showTutorialArrow(Hashtable _table = null)
	{
		hideTutorialPopUp();
		int direction = m_challengeTutorialInfo.arrowDirection;
		g_ptrArrowGameObject = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/TutorialArrow").gameObject;
		g_ptrArrowGameObject.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
		Vector3 arrowPos = m_challengeTutorialInfo.arrowPosition;
		// Two near-identical names: charecterid is the step's enemy index, and charecterId is its
		// fire id, which here selects an officer.
		int charecterid = getCurrentTutorialStepCharecterID();
		int charecterId = getCurrentTutorialIndexFireCharecterId();
		string triggerType = geturrentChallengeTriggerType();
		if(charecterid >= 0)
		{
			// The targeted character gets its colliders enabled and is stopped from moving. The
			// arrow is parented to it 1300 units above at scale 0.4, and the scene timer is paused
			// until the step changes.
			ChallengeControl.SharedInstance().GetCurrentChallenge().enableEnemiesColliders(charecterid);
			Avatar charecter = ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllEnemiesList()[charecterid];
			charecter.m_bCanMoveInChallenge = false;
			arrowPos = charecter.GetAvatarGameObject().transform.position;
			arrowPos.y += 1300;
			arrowPos.z = 0;
			
			g_ptrArrowGameObject.transform.parent = charecter.GetAvatarGameObject().transform;
			
			g_ptrArrowGameObject.layer = LayerMask.NameToLayer("Default");
			g_ptrArrowGameObject.transform.position = arrowPos;
			g_ptrArrowGameObject.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
			ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeStory().PauseSceneTimer();
		}
		else if(triggerType != null && triggerType.Equals("officerHeal"))
		{
			if(charecterId>= 0)
			{
				Avatar charecter = ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersList()[charecterId];
				charecter.m_bCanMoveInChallenge = false;
				arrowPos = charecter.GetAvatarGameObject().transform.position;
				arrowPos.y += 1300;
				arrowPos.z = 0;
				g_ptrArrowGameObject.transform.parent = charecter.GetAvatarGameObject().transform;
				
				g_ptrArrowGameObject.layer = LayerMask.NameToLayer("Default");
				g_ptrArrowGameObject.transform.position = arrowPos;
				g_ptrArrowGameObject.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
				ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeStory().PauseSceneTimer();
			}
				
		}
		else if (_table != null)
		{
			// The cube's final target position is raised by 50 and given z 260, and the arrow is
			// parented to the cube's parent so it follows that container.
			ChallengeCube cubeObject = _table["cubeObject"] as ChallengeCube;
			arrowPos = cubeObject.GetFinalTargetPos();
			arrowPos.y += 50;
			arrowPos.z = 260;
			Transform parent = cubeObject.GetGameObject().transform.parent;
			
			g_ptrArrowGameObject.layer = LayerMask.NameToLayer("Default");
			g_ptrArrowGameObject.transform.parent = parent;
			g_ptrArrowGameObject.transform.position = arrowPos;
			g_ptrArrowGameObject.transform.localScale = new Vector3(1,1,1);
		}
		else
		{
			g_ptrArrowGameObject.transform.localPosition = arrowPos;
			g_ptrArrowGameObject.transform.localScale = new Vector3(1,1,1);
		}
		g_ptrArrowGameObject.transform.localRotation = Quaternion.Euler(0,0,m_challengeTutorialInfo.arrowDirection);
	}
	
	public void hideTutorialPopUp()
	{
		if (g_ptrTutorialPopup != null)
		{
			// Destroys the popup but leaves the field set; the null check guards against an unset
			// field.
			GameObject.Destroy(g_ptrTutorialPopup);
		}
	}

	public void hideTutorialArrowPopUp()
	{
		if(g_ptrArrowGameObject != null)
		{
			GameObject.Destroy(g_ptrArrowGameObject);
			// Clearing the field means a second call does nothing.
			g_ptrArrowGameObject = null;
		}
	}
	
	/// <summary>
	/// Removes the popup and arrow. On tutorial index 5 it also starts a 5-second tutorial timer if
	/// the challenge UI has none.
	/// </summary>
	public void dismissTutorialView()
	{
		hideTutorialPopUp();
		hideTutorialArrowPopUp();
		if (getCurrentTutorialIndex() == 5)
		{
			ChallengeUI2014 challengeUI = UIController.camera_nui.transform.GetComponentInChildren<ChallengeUI2014>();
			if (challengeUI.m_tutorialTimer == null)
			{
				challengeUI.m_tutorialTimer = TimerController.SharedInstance().AddTimer(5.0f,Const.NOTIFICATION_TYPE.NONE,null);
			}
		}
	}
	#endregion
	
	public ECubeType getCurrentTutorialIndexIconType()
	{
		// Casts the step's numeric icon type to ECubeType without range checking.
		return (ECubeType)m_challengeTutorialInfo.iconType;
	}
	
	public int getCurrentTutorialIndexFireCharecterId()
	{
		return(m_challengeTutorialInfo.fireCharecterId);
	}
	
	
	public Vector3 getArrowPosition()
	{
		return(m_challengeTutorialInfo.arrowPosition);
	}
	
	public int getCurrentChallengeCubesCount()
	{
		// Returns the step's trigger value, which callers read as a cube count.
		return m_challengeTutorialInfo.triggerValue;
	}
	
	public string geturrentChallengeTrigger()
	{
		return m_challengeTutorialInfo.trigger;
	}
	
	public string geturrentChallengeTriggerType()
	{
		
		return m_challengeTutorialInfo.triggerType;
	}
	
	public int getCurrentTutorialIndex()
	{
		return 	m_challengeTutorialInfo.tutorialIndex;
	}
	
	public int getCurrentTutorialStepCount()
	{
		return shipTutorialStepsCount;
	}
	
	public int getCurrentTutorialStepIndex()
	{
		return shipTutorialStepsIndex;
	}
	
	public string getCurrentTutorialTriggerObjectName()
	{
		return m_shipTutorialinfo.triggerObjectName;
	}
	
	public int getCurrentTutorialStepCharecterID()
	{
		// int.Parse throws a FormatException for a non-numeric id. A negative value means the step
		// targets no enemy.
		return int.Parse(m_challengeTutorialInfo.charecterId);
	}
	
	//status for new challenge tutorial
	public bool getIsNewChallengeTutorial()
	{
		return b_isNewChallengeTutorial;
	}
	
	public bool getIsChallengeTutorial()
	{
		return b_IsChallengeTutorial;
	}
	
	public bool getIsShipTutorial()
	{
		return b_IsShipTutorial;
	}
	#region datafunctions
	/// <summary>
	/// True only when the sub-step index equals the stage's "Steps" count exactly, meaning every
	/// step of that stage has been shown.
	/// </summary>
	public bool getIsShipTutorialStepCompleted()
	{
		Hashtable  info = MainDriver.g_pszShipTutorialInfo[shipTutorialStepsCount] as Hashtable;
		ArrayList stepsInfo = info["Steps"] as ArrayList;
		int maxStepIndex = stepsInfo.Count;
		if (maxStepIndex == shipTutorialStepsIndex)
		{
			return true;
		}
		return false;
	}
	
	public string getOldChallengePopUpDescripton(string specialAbilityString)
	{
		string description = string.Empty;
		Debug.Log("index : " + getCurrentTutorialIndex().ToString());
		// Indices 14 and 16 get the first text and 15 and 17 the timed text, each with the ability
		// label inserted; any other index yields an empty string.
		if (getCurrentTutorialIndex() == 14 || getCurrentTutorialIndex() == 16)
		{
			description = "Tap " + specialAbilityString + " to use Energy to fill the Progress bar before time expires!";
		}
		else if(getCurrentTutorialIndex() == 15 || getCurrentTutorialIndex() == 17)
		{
			description = "Only 20 seconds left! Collect Energy and tap on " + specialAbilityString + " to fill the Progress bar!";
		}
		Debug.Log("Text : " + description);
		return description;
	}
	#endregion
	
	#region setters
	public void setIsShipTutorial(bool isEnable)
	{
		// These setters write static flags, so they affect every caller reading the flags, not
		// just this instance.
		b_IsShipTutorial = isEnable;
	}
	
	public void setIsChallengeTutorial(bool isEnable)
	{
		b_IsChallengeTutorial = isEnable;
	}
	
	public void setIsNewChallengeTutorial(bool isEnable)
	{
		b_isNewChallengeTutorial = isEnable;
	}
	
	public void setNewChallengeTutorialCount(int index)
	{
		// Sets where the new challenge flow resumes; the next step call increments it before
		// reading, so passing n shows entry n + 1.
		newChallengeStepCount = index;
	}
	#endregion
	
	/// <summary>
	/// Builds five narration paragraphs into an ArrayList stored under "info", loads the narration
	/// sounds, then initialises and starts the shared intro popup with that data and a fixed title.
	/// </summary>
	public void blastSequenceFinished()
	{
		ArrayList info = new ArrayList();
		Hashtable data = new Hashtable();
		string infoOne = "Greetings, Admiral. Approximately 16 hours ago, the USS Valiant was destroyed by an unknown attacker, deep within a mysterious area of space known as the Trexelian Expanse.";
		info.Add(infoOne);
		string infoTwo = "You have been selected to take command of our newest exploratory starship and continue the Valiant's mission. Your goal is to discover the fate of the Valiant and explore the Trexelian Expanse in the name of the Federation.";
		info.Add(infoTwo);
		string infoThree =  "Please be aware, there seems to be some element of multiphasic temporal convergence at play. Starfleet Officers who claim to be from different eras have arrived and are offering their assistance.";
		info.Add(infoThree);
		string infoFour = "Additionally, your new ship is unfinished. You will need to complete construction and select your crew in order to accomplish your primary mission.";
		info.Add(infoFour);
		string infoFive = "But be warned, the Expanse is a wild and dangerous place, home to dozens of new races, undiscovered planets, and ancient secrets. \n \n Good luck, Admiral. Starfleet out.";
		info.Add(infoFive);
		data.Add("info",info);
		SoundManager.SharedInstance.loadSounds(BundleDownloader.BUNDLEID.SOUND_NARRATION,-1);
		ChallengeIntroPopUp.GetSharedInstance().InitializeData();
		ChallengeIntroPopUp.GetSharedInstance().startIntroChallengePopUp(data,"INCOMING MESSAGE");
	}
}
