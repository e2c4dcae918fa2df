/*
 * Receives every UI event through one callback and turns it into screen changes. Most cases switch
 * the EUIState with SetState, show or hide panels with SetPanel, switch colliders with helpers
 * such as SetMainMenuColliders and DisableCollidersforTiles, and register the device back action
 * with AddDeviceBackbuttondelegate. Payloads are Hashtables whose keys each case reads directly.
 * All popups are built on the shared popup instance, which needs m_ptrGameObject and Init before
 * any Create call. They are closed either at once or through a short timer that comes back as
 * EVENT_TIMER_DESTROYED. Many cases raise further events, including EVENT_TUTORIAL_NEXT_STEP while
 * the ship tutorial runs, so one event can lead to others that are handled here too.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class UIController : IEventListener
{
    /// <summary>
    /// Central dispatcher for UI events. Each case reads its own keys from data, so the payload
    /// type and keys must match what the trigger sends. A missing key or wrong cast throws here.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
	{			
		// Event ids with no case leave the switch with no effect. Several ids share one body
		// through stacked labels, and the exploration map case can leave early through return.
		switch (type) 
		{			
		// Toggles the mini game panel. If it is open, it closes, the exit button is re-enabled and
		// becomes the back action. If it is closed, the mini game state is active and
		// m_bMiniGamePanelShow is set, it opens and the flag is cleared, so a set flag opens it
		// only once.
		case EventId.EVENT_FIRST:
                if (m_ptrMiniGamePanel.activeSelf)
                {
                    m_ptrMiniGameExitbtn.GetComponent<UIButton>().enabled = true;
                    m_bMiniGamePanelShow = false;
                    m_ptrMiniGamePanel.SetActive(false);
                    // Only the first onClick delegate of the exit button becomes the device
                    // back-button action. This assumes the button has at least one.
                    List<EventDelegate> sample = m_ptrMiniGameExitbtn.GetComponent<UIButton>().onClick;
                    AddDeviceBackbuttondelegate(sample[0]);

                    // Asteroid generation resumes only if the mini game is still the active state
                    // once the panel closes.
                    if (GetCurrentUIState() == EUIState.MiniGameMenu)
                    { 
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MINIGAME_START_ASTEROID_GENERATION); 
                    }
                }
                else if (GetCurrentUIState() == EUIState.MiniGameMenu && !m_ptrMiniGamePanel.activeSelf && m_bMiniGamePanelShow)
	            {
                    m_bMiniGamePanelShow = false;
                    m_ptrMiniGamePanel.SetActive(true);
	            }
			break;

            case EventId.EVENT_TIMER_DESTROYED:
            // The cast assumes every timer-destroyed event carries a Timer. Both checks compare
            // references, so only the timers stored in these fields act here.
            if ((Timer)data == m_popupTimer)
            {
                // This finishes the delayed close that the popup click cases start. Clearing
                // m_ptrIpopUp lets later cases test for an open popup with a null check.
                m_ptrIpopUp.Destroy();
                m_ptrIpopUp = null;
            }

			if ((Timer)data == MenuButtonAction.m_ptrTimerMenuBackclick) 
			{
				// Tiles become tappable only when this timer ends. The field is cleared so that
				// later timers no longer match it.
				DisableCollidersforTiles(true);
                MenuButtonAction.m_ptrTimerMenuBackclick = null;
			}
			break;

        // Application start has an empty case, as do a few others below, so those events pass
        // through here with no effect.
        case EventId.EVENT_APPLICATION_START:
			break;

        // Shows the bottom-right panel only when it is hidden. A panel that is already active is
        // left alone.
        case EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY:
            if (!m_ptrMainMenuBottomRightPanel.gameObject.activeSelf)
            {
                m_ptrMainMenuBottomRightPanel.gameObject.SetActive(true);
            }
            break;

        case EventId.EVENT_MINIGAME_EXITCLICK:
            SetState(EUIState.MainMenu);
            ClearAlldelegates();
            break;
			
        case EventId.EVENT_MISSION_INFO_UI:
            SetState (EUIState.MissionInfoScreen);
			break;
			
        case EventId.EVENT_OFFICER_STORY_INFO_UI:
            SetState (EUIState.OfficerStoryInfoScreen);
			break;

        case EventId.EVENT_TAKE_SCREENSHOT:
			break;

	
        // After a declined screenshot save, the back action for the current state is registered
        // again and the main menu is shown.
        case EventId.EVENT_SCREENSHOT_SAVE_NO:
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            SetPanel(m_ptrMainMenu, true);
            break;

        // Reopens every control that tutorial steps closed, in one call.
        case EventId.EVENT_ENTIRE_TUTORIAL_FINISHED:
            SetMainCollidersTrueforTutorial ();
            break;
		
		case EventId.EVENT_REPAIRINGPANEL_CLOSE:
		case EventId.EVENT_TRAININGPANEL_CLOSE:
		case EventId.EVENT_CONSTRUCTIONPANEL_CLOSE:

                // Restores the main HUD only when the close happens from the main or room-move
                // state. Other states keep their own panels.
                if (m_eState == EUIState.MainMenu || m_eState == EUIState.RoomMoveMenu)
				{
                    SetPanel(m_ptrMainMenu, true);
                    SetPanel(m_ptrConstructRoomsMenu, false);
                    SetPanel(m_ptrMainMenuBottomRightPanel, true);
                    SetPanel(m_ptrMainMenuBottomPanel, true);
                    SetPanel(m_ptrPopupMenu, true);
                    SetPanel(m_ptrMiniGamePlaybtn, true);
                    SetPanel(m_ptrExplorationbtn, true);
                    SetPanel(m_ptrActivecrewbtn, true);
                    SetPanel(m_ptrUpgradeMenu, false);
                    SetPanel(m_ptrLcarsEnablebtn, true);
                    SetPanel(m_ptrTrainRoomsMenu, false);
                    SetPanel(m_ptrDamage, false);
                    SetPanel(m_ptrRepair, false);
                    SetPanel(m_ptrMoveMenu, false);
                    // SetMainMenuColliders(true) also resets the HUD colours and the officers
                    // colour. The LCARS button is not part of that set, so it is enabled on its
                    // own.
                    SetMainMenuColliders(true);
                    m_ptrLcarsEnablebtn.collider.enabled = true;

                    if (MainMenuAction.isVideoAdsButtonActivated())
                        SetPanel(m_ptrvideoAd, true);

                    // With the LCARS flag set, the mini-game, exploration, crew and video-ad
                    // buttons are hidden again right after being shown above. The order matters.
                    if (MainMenuAction.getLCARSFlag())
                    {
                        SetPanel(m_ptrMiniGamePlaybtn, false);
                        SetPanel(m_ptrExplorationbtn, false);
                        SetPanel(m_ptrActivecrewbtn, false);
                        if (MainMenuAction.isVideoAdsButtonActivated())
                            SetPanel(m_ptrvideoAd, false);
                    }
				}          
				break;	
			
        case EventId.EVENT_TRAINOFFICER_CLICK:
            {
                Hashtable hashT = data as Hashtable;
                // This throws if "isLoading" is missing or not a bool. While loading, the HUD is
                // left as it is.
                if (!(bool)hashT["isLoading"])
                {
                    // This restore matches the normal path of EVENT_SHOW_MAINMENU, but has no
                    // tutorial gate, no VIP zoom and no ClearAlldelegates call.
                    HUDdisplay.GetSharedInstance().RecalculateExplorationCount();
                    SetState(EUIState.MainMenu);
                    SetPanel(m_ptrConstructRoomsMenu, false);
                    SetPanel(m_ptrUpgradeMenu, false);
                    SetPanel(m_ptrMainMenuBottomPanel, true);
                    SetPanel(m_ptrRepair, false);
                    SetPanel(m_ptrDamage, false);
                    SetPanel(m_ptrTrainRoomsMenu, false);
                    // While room move is on, tile colliders are left as they are. Otherwise all
                    // active tiles are enabled.
                    if (!Map.g_benableRoomMove)
                    {
                        DisableCollidersforTiles(true);
                    }

                    // Rooms with no crew for a work schedule stay untappable even after tile
                    // colliders are turned back on above.
                    foreach (Tile tile in SickCrewManager.GetSharedInstance().listNocrewforworkSchedule)
                    {
                        // This runs even when room move is on, so the no-crew tiles end off in
                        // both cases.
                        tile.m_pGameObjectPtr.collider.enabled = false;
                    }

                }

                break;

            }
        case EventId.EVENT_SHOW_MAINMENU:
            var currentStep = TutorialController.getSharedInstance().newChallengeStepCount;
            // During the ship tutorial before challenge step 14, closing a panel moves the
            // tutorial on instead of restoring the main menu. "o210" is the code sent for officer
            // selection.
            if (MainDriver.g_bIsShipTutorialRunning && currentStep < 14)
            {
                Hashtable ht = new Hashtable();
                ht.Add("Code", "o210");
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERSELECTION, ht);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
            }
            else
            {
                HUDdisplay.GetSharedInstance().RecalculateExplorationCount();
                
                SetState(EUIState.MainMenu);
                SetPanel(m_ptrConstructRoomsMenu, false);
                SetPanel(m_ptrUpgradeMenu, false);
                SetPanel(m_ptrMainMenuBottomPanel, true);
                SetPanel(m_ptrRepair, false);
                SetPanel(m_ptrDamage, false);

                SetPanel(m_ptrTrainRoomsMenu, false);
                // Zooms once on the tile at 31,4 while a VIP text image exists. m_bVIPIconZoomed
                // keeps this from repeating on later main-menu shows.
                if (Map.GetSharedInstance().m_state != Map.MMState.MAP_ZOOMOUT && m_ptrVIPTextImage != null && !m_bVIPIconZoomed)
                {
                    m_bVIPIconZoomed = true;
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("tile", Tile.getTilePtr(31, 4));
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, hashtable);
                }

                // Same room-move rule as above: tiles are enabled only when room move is off.
                if (!Map.g_benableRoomMove)
                {
                    DisableCollidersforTiles(true);
                }

                // When room move is on, DisableCollidersforTiles is skipped, so in that case this
                // loop alone keeps the no-crew tiles off.
                foreach (Tile tile in SickCrewManager.GetSharedInstance().listNocrewforworkSchedule)
                {
                    tile.m_pGameObjectPtr.collider.enabled = false;
                }

            }
            
            // Runs in both branches, so no back-button delegate survives the return to the main
            // menu.
            ClearAlldelegates();

			break;

        case EventId.EVENT_ROOMMOVE_CLOSE:
        case EventId.EVENT_UPGRADEPANEL_CLOSE:
        case EventId.EVENT_OFFICERSPANEL_EXIT:
        case EventId.EVENT_ROOMSCREEN_INFO_EXIT:
        case EventId.EVENT_STORE_EXIT:
        case EventId.EVENT_EXPLORATIONEXIT_CLICK:
        case EventId.EVENT_ROOMMOVE_START:
        case EventId.EVENT_INITIATE_ROOMREPAIR:
        case EventId.EVENT_STATICROOM_CLOSE:
        case EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP:
        case EventId.EVENT_SICKCREWPANEL_CLICKEXIT:
            {
                // Same tutorial gate and main-menu restore as EVENT_SHOW_MAINMENU. Change both
                // together.
                int currentUIStep = TutorialController.getSharedInstance().newChallengeStepCount;
                // Example: at step 13 with the tutorial running, the "o210" selection is sent and
                // the tutorial advances. At step 14, or with the tutorial off, the main menu is
                // restored. All eleven close events above take this path.
                if (MainDriver.g_bIsShipTutorialRunning && currentUIStep < 14)
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("Code", "o210");
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERSELECTION, ht);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                }
                else
                {
                    HUDdisplay.GetSharedInstance().RecalculateExplorationCount();

                    SetState(EUIState.MainMenu);
                    SetPanel(m_ptrConstructRoomsMenu, false);
                    SetPanel(m_ptrUpgradeMenu, false);
                    SetPanel(m_ptrMainMenuBottomPanel, true);
                    SetPanel(m_ptrRepair, false);
                    SetPanel(m_ptrDamage, false);

                    SetPanel(m_ptrTrainRoomsMenu, false);

                    if (Map.GetSharedInstance().m_state != Map.MMState.MAP_ZOOMOUT && m_ptrVIPTextImage != null && !m_bVIPIconZoomed)
                    {
                        m_bVIPIconZoomed = true;
                        Hashtable hashtable = new Hashtable();
                        hashtable.Add("tile", Tile.getTilePtr(31, 4));
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM, hashtable);
                    }

                    if (!Map.g_benableRoomMove)
                    {
                        DisableCollidersforTiles(true);
                    }

                    foreach (Tile tile in SickCrewManager.GetSharedInstance().listNocrewforworkSchedule)
                    {
                        tile.m_pGameObjectPtr.collider.enabled = false;
                    }

                }
                ClearAlldelegates();
                break;
            }
        // Returns to the exploration map instead of the main menu, so the camera mask is left as
        // it is and the map rows are re-enabled.
        case EventId.EVENT_ASSIGNMENTSPANEL_EXIT_EXPLORATION:
            SetMainMenuColliders(true);
            // These three colliders are fetched as BoxCollider, so the objects must carry that
            // exact component type or GetComponent returns null and the line throws.
            m_ptrBtnCamera.GetComponent<BoxCollider>().enabled = true;
            m_ptrHudBottomCurveBg.GetComponent<BoxCollider>().enabled = true;
            m_ptrMiniGamePlaybtn.GetComponent<BoxCollider>().enabled = true;
            SetExplorationMapColliders(true);

            // This removes only the generated assignment rows. The panel stays for reuse, and
            // m_ptrIassignments is rebuilt on the next show.
            GameObject DragPanel = m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/DraggablePanel").gameObject;
            // Destroy only queues each row for removal at the end of the frame, so enumerating the
            // children while destroying them still visits every row.
            foreach (Transform child in DragPanel.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            if (m_ptrIassignments != null)
            {
                m_ptrIassignments.Destroy();
                m_ptrIassignments = null;
            }
            SetState(EUIState.ExplorationMap);
            break;

        case EventId.EVENT_ASSIGNMENTSPANEL_HIDE:
            // Restores the saved main camera mask, undoing any narrower mask set while other
            // panels were open.
            camera_main.cullingMask = m_iMainCameraCullingMask;
            SetMainMenuColliders(true);
            m_ptrBtnCamera.GetComponent<BoxCollider>().enabled = true;
            m_ptrHudBottomCurveBg.GetComponent<BoxCollider>().enabled = true;
            m_ptrMiniGamePlaybtn.GetComponent<BoxCollider>().enabled = true;
            GameObject assignmentsPanel = m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/DraggablePanel").gameObject;
            foreach (Transform child in assignmentsPanel.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            if (m_ptrIassignments != null)
            {
                m_ptrIassignments.Destroy();
                m_ptrIassignments = null;
            }
            SetState(EUIState.MainMenu);
            // This 0.3 s timer sets m_ptrTimerMenuBackclick. When it ends, EVENT_TIMER_DESTROYED
            // turns tile colliders back on and clears the field, so the closing tap does not fall
            // through to a tile.
            MenuButtonAction.m_ptrTimerMenuBackclick = TimerController.SharedInstance().AddTimer(0.3f, Const.NOTIFICATION_TYPE.NONE, null);
            break;

        // Clears the list the same way as EVENT_ASSIGNMENTSPANEL_HIDE and starts the same 0.3 s
        // back-click timer at the end.
        case EventId.EVENT_ASSIGNMENTSPANEL_EXIT:
            camera_main.cullingMask = m_iMainCameraCullingMask;
            SetMainMenuColliders(true);
            m_ptrBtnCamera.GetComponent<BoxCollider>().enabled = true;
            m_ptrHudBottomCurveBg.GetComponent<BoxCollider>().enabled = true;
            m_ptrMiniGamePlaybtn.GetComponent<BoxCollider>().enabled = true;
            GameObject assignmentsPanel3 = m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/DraggablePanel").gameObject;
            foreach (Transform child in assignmentsPanel3.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            if (m_ptrIassignments != null)
            {
                m_ptrIassignments.Destroy();
                m_ptrIassignments = null;
            }

            // Only a full exit hands back unused currencies. EVENT_ASSIGNMENTSPANEL_HIDE keeps
            // them, because it opens the initiate popup.
            ChallengeControl.SharedInstance().returnAllUnusedCurrenciesToUser();

            SetState(EUIState.MainMenu);
            MenuButtonAction.m_ptrTimerMenuBackclick = TimerController.SharedInstance().AddTimer(0.3f, Const.NOTIFICATION_TYPE.NONE, null);

            break;

        // The pack exit clears rows and the assignments object but leaves state, colliders and the
        // camera mask alone.
        case EventId.EVENT_ASSIGNMENTSPANEL_PACK_EXIT:
            GameObject assignmentsPanel1 = m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/DraggablePanel").gameObject;
            foreach (Transform child in assignmentsPanel1.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            if (m_ptrIassignments != null)
            {
                m_ptrIassignments.Destroy();
                m_ptrIassignments = null;
            }
            break;

  		case  EventId.EVENT_TELEPORT_EXITCLICK:
            // The camera mask and the main menu colliders come back before the VIP scroll views
            // are emptied.
            camera_main.cullingMask = m_iMainCameraCullingMask;
            SetMainMenuColliders(true);
            // Both VIP scroll views are emptied, so TranspoterRoomManager rebuilds them on the
            // next visit to the teleporting room.
            GameObject activePanel = m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/ScrollPanel/ScrollViewForActiveOfficers").gameObject;
            foreach (Transform child in activePanel.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            GameObject availablePanel = m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/ScrollPanel/ScrollViewForAvailableOfficers").gameObject;
            foreach (Transform child in availablePanel.transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            SetState(EUIState.MainMenu);
            break;

        // After training only the state and the camera mask change. Colliders are not touched
        // here.
        case EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING:
            SetState(EUIState.MainMenu);
            camera_main.cullingMask = m_iMainCameraCullingMask;

 			break;
			
		// Closes the training-completed panel that EVENT_ENABLE_AVATARTRAINCOMPLETED or
		// EVENT_ADDSKILLS_AFTERTRAINING opened, showing the main menu again and re-enabling the
		// HUD they disabled. Clearing m_ptrIroomTrainComleted makes the next training event build
		// a new panel.
		case EventId.EVENT_DESTROY_CAPTAINLOGS:
			camera_main.cullingMask = m_iMainCameraCullingMask;
			SetPanel(m_ptrMainMenu, true);
            SetMainMenuColliders(true);
            // The mini game and camera buttons are not in SetMainMenuColliders, so they are
            // enabled here on their own.
            m_ptrMiniGamePlaybtn.collider.enabled = true;
            m_ptrBtnCamera.collider.enabled = true;    
            if (m_ptrIroomTrainComleted != null)
            {
                m_ptrIroomTrainComleted.Destroy();
                m_ptrIroomTrainComleted = null;
            }           
            break;
		
	    case EventId.EVENT_HIDE_UI_AND_GAME:
            SetState (EUIState.Hide);
			break;
			
		case EventId.EVENT_SHOW_STORE:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
		    SetState(EUIState.Store);
			break;

        case EventId.EVENT_SHOW_EXPLORATIONMAPPANEL:
        case EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO:
        {
            var newChallengeStepCount = TutorialController.getSharedInstance().newChallengeStepCount;
            // During the ship tutorial after challenge step 14, the exploration map is not shown
            // at all. The early return skips the rest of this case.
            if(MainDriver.g_bIsShipTutorialRunning)
            {
                if(newChallengeStepCount > 14)
                {
                    return;
                }
                else if(TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 3 && TutorialController.getSharedInstance().getCurrentTutorialStepIndex() == 7)
                {
                    // Step count 3 with index 7, or count 3 with index 0 below, advances the
                    // tutorial before the map opens. Other tutorial steps at 14 or below go on
                    // without advancing it.
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                }
                else if(TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 3 && TutorialController.getSharedInstance().getCurrentTutorialStepIndex() == 0) 
                {
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                }
            }

            // With the LCARS flag set, a request for the exploration map shows the main menu
            // instead.
            if (MainMenuAction.getLCARSFlag())
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
            }
            else
            {
                SetState(EUIState.ExplorationMap);
            }
            break;
        }

        case EventId.EVENT_EXPLORATION_LANDAUMAPCLICK:
            SetState(EUIState.ChallengeBGMenu);
            break;

        case EventId.EVENT_CHALLENGE_EXIT:
            SetState(EUIState.MainMenu);
            break;

        case EventId.EVENT_SETTINGS_CLICK:
            SetState(EUIState.MenuSettingsScreen);
			break;
			
		case EventId.EVENT_SET_UI_PREVIOUSSTATE:
			Hashtable htState = (Hashtable)data;		
			// The state name is parsed case-insensitively. An unknown name throws. The room-move
			// and static-room states are never restored and fall back to the main menu.
			EUIState state = (EUIState)(int)Enum.Parse(typeof(EUIState),htState["state"].ToString(),true);       	   	
            ClearAlldelegates();

            if (state == EUIState.RoomMoveMenu || state == EUIState.StaticRoomsMenu)
                state = EUIState.MainMenu;
         	SetState(state);
         	break;

        // All four events end on the officers screen. The old officer info panel is released, a
        // new OfficersItem is built over the bottom panel every time, and the tutorial advances
        // when it is running.
        case EventId.EVENT_OFFICERSCLICK:
        case EventId.EVENT_OFFICERSINFO_EXIT:
        case EventId.EVENT_OFFICERSINFO_REASSIGN:
        case EventId.EVENT_NOOFFICERS_EXIT:
            SetState(EUIState.OfficersScreen);
            // The old officer info panel unregisters its events before it is dropped, so it does
            // not keep handling events.
            if (m_ptrIOfficerpanelInfo != null)
            {
                m_ptrIOfficerpanelInfo.UnRegisterEvents();
                m_ptrIOfficerpanelInfo = null;
            }
            m_ptrIOfficers = new OfficersItem();
            m_ptrIOfficers.SetOfficersItem(m_ptrOfficersBottomPanel.transform);
            if(MainDriver.g_bIsShipTutorialRunning)
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
            break;

        case EventId.EVENT_OFFICERINFO_COLLECT_CLICK:
            SetPanel(m_ptrOfficersInfoPanel, false);
            break;

		case EventId.EVENT_MISSION_ACCEPT_CLICK:
			// Hide comes first, then the officer state, so every panel is cleared before the
			// officer view opens.
			SetState(EUIState.Hide);
			SetState (EUIState.OfficerButtonClick);
			SetPanel (m_ptrProbesbtn, true);
			SetPanel (m_ptrShipviewbtn, true);
			Hashtable ht2= (Hashtable)data;
            // "mission" and "officerList" are read with as, so a missing or wrong-typed value
            // reaches OfficerPanelInfo as null instead of throwing here.
            Mission pMission = ht2["mission"] as Mission;
            List<Avatar> searchedOfficers = ht2["officerList"] as List<Avatar>;
            m_ptrIOfficerpanelInfo = null;
            m_ptrIOfficerpanelInfo = new OfficerPanelInfo(null, null, m_ptrOfficerInfoCenterPanel.transform, m_ptrOfficerInfoLeftPanel.transform, searchedOfficers,pMission);
            ClearAlldelegates();
			break;

		case EventId.EVENT_OFFICERBUTTON_CLICK:
            SetState (EUIState.OfficerButtonClick);
			Hashtable ht3 = (Hashtable)data;
			// The officer name comes from ToString, so any non-null value is accepted. A missing
			// "officerItem" key throws.
			string sOfficer = ht3["officerItem"].ToString();
			m_ptrIOfficerpanelInfo = null;
			m_ptrIOfficerpanelInfo = new OfficerPanelInfo (sOfficer, null, m_ptrOfficerInfoCenterPanel.transform, m_ptrOfficerInfoLeftPanel.transform,null,null);	
			break;

		case EventId.EVENT_OFFICERCATG_CLICK:
			SetState (EUIState.OfficerButtonClick);
			Hashtable ht4 = (Hashtable)data;		
			// Same as the officer click but filtered by "officerCatg", and the tutorial advances
			// when it is running.
			string sCatg = ht4["officerCatg"].ToString();
			m_ptrIOfficerpanelInfo = null;
			m_ptrIOfficerpanelInfo = new OfficerPanelInfo (null, sCatg, m_ptrOfficerInfoCenterPanel.transform, m_ptrOfficerInfoLeftPanel.transform,null,null);
                if (MainDriver.g_bIsShipTutorialRunning)
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);				

			break;

        case EventId.EVENT_OFFICER_SET:
            // All three keys are required: the two strings are read through ToString and
            // "arrowEnabled" must be a boxed bool.
            Hashtable ht06 = data as Hashtable;
            string officerCatg = ht06["officerCatg"].ToString();
            string officerName = ht06["officerName"].ToString();
            bool arrowEnabled = (bool)ht06["arrowEnabled"];
            // This assumes an officer info panel already exists from an earlier officer event. If
            // none exists, it throws.
            m_ptrIOfficerpanelInfo.ChangePanelInfo(officerName, officerCatg, arrowEnabled);
            break;

		case EventId.EVENT_OFFICERSRESERVE_CLICK:
            SetState (EUIState.OfficerButtonClick);
			m_ptrIOfficerpanelInfo = null;
            // The officer info panel is built with no officer, no category, no list and no
            // mission.
            m_ptrIOfficerpanelInfo = new OfficerPanelInfo (null, null, m_ptrOfficerInfoCenterPanel.transform, m_ptrOfficerInfoLeftPanel.transform,null,null);	
			break;
			
		case EventId.EVENT_NOOFFICERS_PANEL:
			SetState(EUIState.NoOfficersScreen);
			break;
			
		case EventId.EVENT_SHOW_ACTIVECREWPANEL:
			break;
		
		case EventId.EVENT_QUIT_GAME_POPUP_NO:
            // Declining the quit prompt turns red alert popups back on only when a red alert
            // exists and holds at least one of its failure, main or success popups. Otherwise
            // nothing changes.
            if (RedAlertControl.SharedInstance().GetCurrentRedAlert() != null)
            {
                if (RedAlertControl.SharedInstance().GetCurrentRedAlert().m_RedAlertFailurePopUp != null ||
                RedAlertControl.SharedInstance().GetCurrentRedAlert().m_RedAlertPopUp != null ||
                RedAlertControl.SharedInstance().GetCurrentRedAlert().m_RedAlertSuccessPopUp != null)
                {
                    RedAlertControl.SharedInstance().GetCurrentRedAlert().m_bIsredAlertPopupenable = true;                   
                }                
            }
			break;

        case EventId.EVENT_SHOW_ASSIGNMENTPANEL:
            // Does nothing if an initiate popup is open or the assignments screen is already
            // showing. This stops duplicate rows.
            if (GetPopupSharedInstance().GetInitiateassignmentPopup() != null || m_eState == EUIState.AssignmentsScreen || GetAssignmentInitiatePopup())
			{
                break;
			}
            SetState(EUIState.AssignmentsScreen);
            // Tiles go off while the list is shown. The close cases turn them back on, either
            // through the main menu restore or through the 0.3 s back-click timer.
            GetSharedInstance().DisableCollidersforTiles (false);
            // An existing Assignments object is reused. The close cases destroy it and set it to
            // null, so after a close a new one is built here.
            if (m_ptrIassignments == null)
            {
                m_ptrIassignments = new Assignments ();				
            }
            List<AssignmentsStructData> dictList = AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel());
            // An offer ID other than "-1" adds a pack row at the top. Assignment rows then move
            // down one slot: row i goes to y = -75*(i+1), so the first is -75 instead of 0.
            if (!MainDriver.GetSharedInstance().m_OfferID.Equals("-1"))
            {
                m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/Text Assignments").GetComponent<UILabel>().text = "ASSIGNMENTS/OPPORTUNITIES";
                m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/Text Assignments").GetComponent<UILabel>().fontSize = 50;
                m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/Text Rewards").GetComponent<UILabel>().fontSize = 50;
                // The pack row sits at y = 0 and shows the offer title from MainDriver, above
                // every assignment row.
                m_ptrIassignments.CreateAssignmentsPackItem(m_ptrAssignmentsPanel, new Vector3(0, 0, -5), MainDriver.GetSharedInstance().m_OfferTitle);
                for (int index = 0; index < dictList.Count; index++)
                {
                    m_ptrIassignments.CreateAssignmentsItem(m_ptrAssignmentsPanel, new Vector3(0, -75 * (index+1), -5), dictList[index]);
                }
                
            }
            else
            {
                m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/Text Assignments").GetComponent<UILabel>().text = "ASSIGNMENTS";
                m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/Text Assignments").GetComponent<UILabel>().fontSize = 50;
                m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/Text Rewards").GetComponent<UILabel>().fontSize = 50;
                for (int index = 0; index < dictList.Count; index++)
                {
                    // Example without an offer: three assignments sit at y = 0, -75 and -150, all
                    // at z = -5.
                    m_ptrIassignments.CreateAssignmentsItem(m_ptrAssignmentsPanel, new Vector3(0, -75 * index, -5), dictList[index]);
                }
            }
			break;

		// The exit button is disabled when the game starts. EVENT_FIRST enables it again when the
		// mini game panel closes.
		case EventId.EVENT_MINIGAME_START:
            SetState (EUIState.MiniGameMenu);
            m_ptrMiniGameExitbtn.GetComponent<UIButton>().enabled = false;
            ClearAlldelegates();
			break;

		// data must be the tapped Tile. It becomes the room place tile, and then the move menu is
		// filled: the title with level, the Info or Upgrade button, the move and assign buttons,
		// the work schedule for resource rooms and the boost state for boost rooms.
		case EventId.EVENT_ENABLE_ROOMMOVE:
			Map.SetTileforRoomPlace((Tile)data);
			SetState (EUIState.RoomMoveMenu);
            
			string roomId3 = Map.GetRoomCodefromOTFrameName((Tile)data);
            
			// The boost cover is shown first. Resource rooms hide it again below, and other room
			// types keep it.
			SetPanel (m_ptrBoostcover, true);
			Tile ptrTile1 = (Tile)data;
           	Hashtable hashtable1 = new Hashtable();
            hashtable1.Add("tile", ptrTile1);

			// The base cost at the player's current level is used only to choose between the Info
			// and Upgrade buttons.
			RoomCost baseCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(roomId3, HUDdisplay.GetCurrentLevel());
            // A room with upgrades shows its level in the title, for example "NAME - LEVEL 2".
            if (!isRoomHaveUpgrade(ptrTile1))
                m_ptrRoomtext.GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId3).ToUpper();
            else
                m_ptrRoomtext.GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId3).ToUpper() + " - LEVEL " + ptrTile1.getUpgradeLevel();
		
            // A room with zero base cost shows Info instead of Upgrade.
            if (RoomCostHelper.GetSharedInstance().ChecRoomCostZero(baseCost))
            {
                m_ptrbtnInfo.gameObject.SetActive(true);
                m_ptrbtnUpgrade.gameObject.SetActive(false);
            }
            else
            {
                m_ptrbtnInfo.gameObject.SetActive(false);
                m_ptrbtnUpgrade.gameObject.SetActive(true);
            }
            if (!MainDriver.g_bIsShipTutorialRunning)
            {
                // Moving is blocked while crew are still walking to the tile. During the tutorial
                // the move button is left as it is.
                if (ptrTile1.m_AvatarsWalkingList.Count > 0)
					GetMoveButtonDisable(m_ptrMoveMenu, false);
				else
					GetMoveButtonDisable(m_ptrMoveMenu, true);
			}
			// An unassigned resource room shows the work schedule text. An assigned one shows the
			// completion time with reassign and boost. Other rooms hide both texts.
			if (ptrTile1.GetRoomType() == Tile.ERoomType.ResourceRoom)
			{
				m_ptrWorkScheduleText.SetActive(true);
				m_ptrWorkScheduleCompleteTime.SetActive(false);
				// The as-cast expects a ResourceRoom on a resource room tile. Any other object
				// gives null, and reading m_bRoomAssigned then throws.
				ResourceRoom cOTFrame = ptrTile1.m_ptrICurrentRoom as ResourceRoom;
				if (cOTFrame.m_bRoomAssigned)
				{
					m_ptrWorkScheduleText.SetActive(false);
					m_ptrWorkScheduleCompleteTime.SetActive(true);
					SetPanel (m_ptrassign, false);
					SetPanel (m_ptrReassign, true);
					SetPanel (m_ptrNonresource, false);
					SetPanel (m_ptrBoostbtn, true);
					SetPanel (m_ptrBoostcover, false);
					// Value is the remaining time of the tile timer, or 0 when the room has no
					// timer.
					float Value = 0.0f;
					if (cOTFrame.GetTileTimer() != null)
					{
				      	Value = cOTFrame.GetTileTimer().GetTimeRemaining();
					}
					else
					{
						Value = 0.0f;
					}

                    // When m_bboost6Henable equals 2, the boost button is disabled. Otherwise it
                    // shows the remaining work time, which is 0 when there is no timer.
                    if (ptrTile1.m_bboost6Henable == 2)
					{
						setBoostRoomButtonEnable(false, 0.0f);
					}
                    else
                    {
                        setBoostRoomButtonEnable(true, Value);
                    }
                    
					// && binds tighter than ||. The tile code "o1922" passes even when no avatar
					// is assigned.
					if (ptrTile1.getAssignedAvatar() != null && ptrTile1.getAssignedAvatar().GetCurrentOccupiedTile() == ptrTile1 || roomId3 == "o1922")
					{
						// During the tutorial nothing is called here, so the assign button keeps
						// the state the tutorial gave it.
						if (!MainDriver.g_bIsShipTutorialRunning)
							GetAssignButtonDisable(m_ptrMoveMenu, true, ptrTile1);
					}
					else
					{
						GetAssignButtonDisable(m_ptrMoveMenu, false, ptrTile1);
                    }
				
                }
				else 
				{
					SetPanel (m_ptrassign, true);
					SetPanel (m_ptrReassign, false);
					SetPanel (m_ptrBoostbtn, false);
					SetPanel (m_ptrNonresource, true);
					SetPanel (m_ptrBoostcover, false);
					m_ptrWorkScheduleCompleteTime.SetActive(false);
					// An unassigned room makes the same GetAssignButtonDisable call with true as
					// an assigned room whose avatar is on the tile.
					GetAssignButtonDisable(m_ptrMoveMenu, true, ptrTile1);
				}
			}
            else
            {
                m_ptrWorkScheduleText.SetActive(false);
                m_ptrWorkScheduleCompleteTime.SetActive(false);
            }

			// Boost rooms pass the tile to EVENT_INITIATE_BOOST under "tile". Other rooms hide
			// both boost indicators.
			if (ptrTile1.GetRoomType() == Tile.ERoomType.BoostRoom)
			{
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_BOOST, hashtable1);
				
			}
            else
            {
                m_ptrBoostactive.SetActive(false);
                m_ptrBoostInactive.SetActive(false);
            }

            if (MainDriver.g_bIsShipTutorialRunning)
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);

            // The close button's first onClick delegate becomes the back action for this menu.
            List<EventDelegate> sample3 = m_ptrMoveMenu.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
            AddDeviceBackbuttondelegate(sample3[0]);

			break;

        // Hides the other room overlays and shows the construction menu, then reads "remainTime",
        // "timer" and "tile" from data. The timer goes into m_ptrItimer, which
        // EVENT_CREW_REACHED_DESTINATION reads later to price the speed-up when crew arrive. The
        // tile goes into m_ptrItile.
        case EventId.EVENT_SHOW_CONSTRUCTIONPANEL:
			SetPanel (m_ptrTeleportingMenu, false);		
			SetPanel (m_ptrEmptyRoomClickMenu, false);	
			SetPanel (m_ptrChallengeCharacters, false);	
			SetPanel (m_ptrChallengeBG, false);
			SetPanel (m_ptrChallengeSceneone, false);	
			SetPanel(m_ptrMainMenu, true);
			SetPanel (m_ptrPopupMenu, true);
			SetPanel (m_ptrEmptyRoomClickMenu, false);
            SetPanel (m_ptrMoveMenu, false);
            SetPanel(m_ptrConstructRoomsMenu, true);
			camera_main.cullingMask = m_iMainCameraCullingMask;
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
        
			Hashtable hashT1 = (Hashtable)data;
			// "remainTime" must be a boxed int. The dilithium cost to speed up comes from it.
			int timeRemaining = (int)hashT1["remainTime"];

            m_ptrItimer = (Timer)hashT1["timer"];
            m_ptrItile = (Tile)hashT1["tile"];
            string code222 = Map.GetRoomCodefromOTFrameName(m_ptrItile);
            RoomCost constructCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(code222, HUDdisplay.g_icurrentLevel);
            // The label gets the dilithium needed for the remaining build time. The tutorial block
            // below overwrites it with 1.
            m_ptrConstructRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium(timeRemaining,Const.k_Dilithium_Type.kBuild).ToString();
            
            m_ptrConstructRoomsMenu.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(Map.GetRoomCodefromOTFrameName(m_ptrItile)).ToUpper();

                // When the assigned avatar stands on this tile, or the room code is "o1922",
                // GetMoveButtonDisable gets true and the speed-up is priced, but only outside the
                // tutorial. Otherwise GetMoveButtonDisable gets false, and
                // EVENT_CREW_REACHED_DESTINATION makes the true call later when crew arrive.
                if (m_ptrItile.getAssignedAvatar() != null && m_ptrItile.getAssignedAvatar().GetCurrentOccupiedTile() == m_ptrItile || code222 == "o1922")
				{
                    if (!MainDriver.g_bIsShipTutorialRunning)
                    {
                        GetMoveButtonDisable(m_ptrConstructRoomsMenu, true);
                        speedButtonEnable(m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").gameObject, RoomCostHelper.GetSharedInstance().GetRequiredDilithium(timeRemaining, Const.k_Dilithium_Type.kBuild));
                    }
				}
				else
				{
					GetMoveButtonDisable(m_ptrConstructRoomsMenu, false);
				}

                // Outside the tutorial, while crew are still walking, the speed-up button's
                // disabled colour is set to grey and applied at once.
                if (!MainDriver.g_bIsShipTutorialRunning && m_ptrItile.m_AvatarsWalkingList.Count > 0)
                {
                    m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").gameObject.GetComponent<UIButton>().disabledColor = Color.grey;
                    m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").gameObject.GetComponent<UIButton>().UpdateColor(false, true);
                }
            
			      // In the tutorial the speed-up is forced: close is disabled and the label reads
			      // a cost of 1.
			      if (MainDriver.g_bIsShipTutorialRunning)
				{
					EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_TUTORIAL_NEXT_STEP);
                    m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").collider.enabled = true;
                    m_ptrConstructRoomsMenu.transform.FindChild("btn_Close").collider.enabled = false;
                    m_ptrConstructRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = "1";
                    m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").GetComponent<UISprite>().color = new Color32(163, 81, 138, 255);
				}

                // The back action is registered after the tutorial block, so it is always the
                // close button's first delegate, even during the tutorial, where that button's
                // collider is off.
                List<EventDelegate> closeDelegates = m_ptrConstructRoomsMenu.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
                AddDeviceBackbuttondelegate(closeDelegates[0]);
            break;
					
        case EventId.EVENT_EMPTYROOMCLICK:
        case EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO_BACKCLICK:
            {
                // A null tile picks a random tile, so the build menu always has a target.
                if ((Tile)data != null)
                {
                    Map.SetTileforRoomPlace((Tile)data);
                }
                else
                {
                   Tile ptrTile =  Map.GetSharedInstance().GetRandomTilefromArray();
                   Map.SetTileforRoomPlace(ptrTile);
                }

                SetState(EUIState.EmptyRoomClickMenu);
                // Scroll rows are enabled every time this menu opens, because
                // EVENT_PERSONNELROOMSCROLL_CLICK and EVENT_ROOM_LOCKEDPOPUP switch them off.
                EnableScrollColliders(true);
                EmptyRoomClickAction.m_btimerfortap = true;
                // UnlockingScrollItems is created once and kept. EVENT_UNLOCK_SCROLLITEMS is
                // raised on every open.
                if (m_ptrUnlockScrollItems == null)
                {
                    m_ptrUnlockScrollItems = new UnlockingScrollItems();
                }
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCK_SCROLLITEMS);

				if(MainDriver.g_bIsShipTutorialRunning)
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
            }
            break;
		
		case EventId.EVENT_INSUFFICIENT_DILITHIUM_OK:
            EnableScrollColliders (true);
			
            // Setting the same state again refreshes the explored screen after the
            // insufficient-dilithium popup.
            if (m_eState == EUIState.ExplorationStartexplored)
            {
                SetState(EUIState.ExplorationStartexplored);
                SetMainMenuColliders(true);
            }
            else if (m_eState == EUIState.MainMenu || m_eState == EUIState.RoomMoveMenu)
            {
                SetMainMenuColliders(true);
            }
           
            // The back action for the state reached above is registered last, on every path.
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
			break;

        // Leaving the empty-room menu clears EmptyRoomClickAction.m_bIsenableTap and turns tile
        // colliders back on for the main menu.
        case EventId.EVENT_EMPTYROOMPANEL_EXIT:
            SetState(EUIState.MainMenu);
            EmptyRoomClickAction.m_bIsenableTap = false;
			DisableCollidersforTiles (true);
            break;

        case EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK:
        
            // Any open popup is destroyed at once here, not through the 0.1 s timer.
            if (m_ptrIpopUp != null)
            {
                m_ptrIpopUp.Destroy();
                m_ptrIpopUp = null;
            }
            // Coming from the exploration map skips opening a target based on the assignment type.
            // The tutorial and currency steps below still run.
            if (GetPreviousState() == EUIState.ExplorationMap)
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
            }
            else
            {
                // data is read only on this path, so the exploration map path needs no payload.
                // Here "code" must name a known assignment.
                Hashtable sample = (Hashtable)data;
                string assignCode = sample["code"].ToString();
                AssignmentsStructData assignmentsList = AssignmentManager.GetSharedInstance().GetAssignmentData(assignCode);
                entityItem entities = assignmentsList.entities;
                // Sector assignments choose the page from the sector code. showSector takes the
                // page number minus one, so page 1 shows sector 0.
                if (entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_ALL_SYSTEMS_IN_A_SECTOR)
                {
                    ExplorationControl.SharedInstance().setSectorPageNumberWithSectorCode(entities.code);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                    (camera_nui.transform.GetChild(0)).GetComponentInChildren<ExplorationPanelParallaxControl>().showSector(ExplorationControl.SharedInstance().getPageNumber()-1);
                }
                else if (entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_ALL_MISSIONS_COMPLETE_IN_A_SYSTEM ||
                            entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_EXPLORESECTOR ||
                            entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_ALL_SYSTEMS_EXPLORE_IN_A_SECTOR ||
                            entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_SYSTEMEXPLORE)
                {
                    // System and explore assignments find the page from a system code instead,
                    // with the same page-to-sector offset.
                    ExplorationControl.SharedInstance().setSectorPageNumberWithSystemCode(entities.code);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                    (camera_nui.transform.GetChild(0)).GetComponentInChildren<ExplorationPanelParallaxControl>().showSector(ExplorationControl.SharedInstance().getPageNumber()-1);
                }
                else if (entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_FACEBOOK)
                {
                    // The flags mark the like as coming from assignments and not from the holodeck
                    // popup before EVENT_FB_LIKE is raised.
                    GetSharedInstance().m_bIsFromHolodeckPopupLike = false;
                    GetSharedInstance().m_bIsFromAssignmentsLike = true;
                    MenuSocialScreen.isFromFBButton = true;
                    // ht75 is built but not passed to the trigger.
                    Hashtable ht75 = new Hashtable();
                    ht75.Add("assigncode", "e311");
                    // EVENT_FB_LIKE carries no payload. Its case here re-enables the currency
                    // buttons and the exit button.
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_LIKE);
                    SetPanel(m_ptrMainMenuBottomRightPanel, true);
                    SetState(EUIState.MainMenu);
                }
                else if (entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_INVITE_FRIEND)
                {
                    Hashtable ht75 = new Hashtable();
                    ht75.Add("assigncode", "e325");
                    // The invite event also gets no payload. The bottom-right panel and the main
                    // menu return right after it.
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SOCIAL_INVITEFRIENDSFROMFB);
                    SetPanel(m_ptrMainMenuBottomRightPanel, true);
                    SetState(EUIState.MainMenu);
                }
                else
                {
                    // Any other assignment type returns to the ship view and the main menu with
                    // the saved camera mask.
                    MainDriver.m_bisShipView = true;
                    SetPanel(m_ptrMainMenuBottomRightPanel, true);
                    camera_main.cullingMask = m_iMainCameraCullingMask;
                    SetState(EUIState.MainMenu);
                }
            }
            // At tutorial index 15, step count 4 closes the HUD, step count 5 shows the arrow into
            // the ship, and any other step advances the tutorial.
            if (MainDriver.g_bIsShipTutorialRunning)
            {
                if (TutorialController.getSharedInstance().getCurrentTutorialIndex() == 15 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 4)
                {                       
                    SetHudColliders(false);                        
                }
                else if (TutorialController.getSharedInstance().getCurrentTutorialIndex() == 15 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 5)
                {                       
                    TutorialController.getSharedInstance().showArrowToPointInShip();
                }
                else
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
            }
            // This check runs even when the ship tutorial is off.
            if (TutorialController.getSharedInstance().getCurrentTutorialStepIndex() == 7 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 3)
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
            }
            // Unused currencies are returned on every path, after the tutorial events above.
            ChallengeControl.SharedInstance().returnAllUnusedCurrenciesToUser();
            break;

        case EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK:
        case EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED:
            {
                // Both events start by clearing LevelManager's congratulation and video-ad flags,
                // then close any popup at once.
                LevelManager.SharedInstance().m_bIsCongratulationScreen = false;
                LevelManager.SharedInstance().m_bIsFromVideoAds         = false;

                if (m_ptrIpopUp != null)
                {
                    m_ptrIpopUp.Destroy();
                    m_ptrIpopUp = null;
                }
                // These earlier states belong to the exploration flow, so the exploration map
                // comes back after the congratulation.
                if (GetPreviousState() == EUIState.ExplorationMap || GetPreviousState() == EUIState.ExplorationProbe || GetPreviousState() == EUIState.Hide
                    || GetPreviousState() == EUIState.OfficerButtonClick)
                {
                    // From these earlier states the map is shown again. Otherwise the ship view
                    // and main menu return, with all active tiles enabled.
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                 }
                 else
				{
					MainDriver.m_bisShipView = true;
					SetPanel(m_ptrMainMenuBottomRightPanel, true);
					camera_main.cullingMask = m_iMainCameraCullingMask;
					SetState (EUIState.MainMenu);
					DisableCollidersforTiles (true);
				}                
                
				// Same handling as the accept click, extended to index 14 with the same step
				// counts 4 and 5.
				if (MainDriver.g_bIsShipTutorialRunning)
				{

					if (TutorialController.getSharedInstance().getCurrentTutorialIndex() == 15 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 4)
	                {
	                    SetHudColliders(false);
	                }
	                else if (TutorialController.getSharedInstance().getCurrentTutorialIndex() == 15 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 5)
	                {
	                    TutorialController.getSharedInstance().showArrowToPointInShip();
					}
					else if (TutorialController.getSharedInstance().getCurrentTutorialIndex() == 14 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 4)
	                {
	                    SetHudColliders(false);
	                }
	                else if (TutorialController.getSharedInstance().getCurrentTutorialIndex() == 14 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 5)
	                {
	                    TutorialController.getSharedInstance().showArrowToPointInShip();
	                }
	                else
	                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
				}
                // As in the accept click, this check runs whether or not the ship tutorial is on.
                if (TutorialController.getSharedInstance().getCurrentTutorialStepIndex() == 7 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 3)
                {
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
                }

			}	
        break;
		
		// "isDirect" must be a boxed bool. True returns to the main menu. The popup itself is
		// closed later by the timer below.
		case EventId.EVENT_POPUPPANEL_CLICKOK:
			Hashtable ht71 = (Hashtable)data;
			bool direct = (bool)ht71["isDirect"];
			if(direct)
			{
				SetState(EUIState.MainMenu);
			}
            if (m_ptrIpopUp != null)
            {
                // The popup is not destroyed here. The 0.1 s timer lets the click finish first,
                // and EVENT_TIMER_DESTROYED destroys m_ptrIpopUp when this timer ends.
                m_popupTimer = TimerController.SharedInstance().AddTimer(0.1f, Const.NOTIFICATION_TYPE.NONE, null);
            }
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            break;

        // These popup answers only register the back action for the current state. No state or
        // collider changes.
        case EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO:
        case EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO:
        case EventId.EVENT_DESTROY_POPUP:
        case EventId.EVENT_UNLOCK_SECTOR_NO:
        case EventId.EVENT_FACEBOOK_POPUP_YES:
        case EventId.EVENT_FACEBOOK_POPUP_NO:
        case EventId.EVENT_TWITTER_POPUP_YES:
        case EventId.EVENT_TWITTER_POP_NO:
        case EventId.EVENT_DEFAULT_POPUP_OK:
        case EventId.EVENT_SCREENSHOT_DELETE_NO:

            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            break;

		// Same delayed close as EVENT_POPUPPANEL_CLICKOK, with no state change.
		case EventId.EVENT_VIP_PURCHASE_POPUPPANEL_CLICK_NO:
        case EventId.EVENT_LESS_DILITHIUM_POPUP_FOR_OFFICERS:
             if (m_ptrIpopUp != null)
            {
                m_popupTimer = TimerController.SharedInstance().AddTimer(0.1f, Const.NOTIFICATION_TYPE.NONE, null);
            }
            
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            break;
			
		// EVENT_ASSIGNMENTSPANEL_HIDE is raised before the popup is built. Its case here clears
		// the list, returns to the main menu and starts the back-click timer.
		case EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE:
			Hashtable ht72 = (Hashtable)data;
			string code = ht72["code"].ToString(); 
			bool isComplete = (bool)ht72["iscomplete"];
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENTSPANEL_HIDE);
			// The shared popup instance is reused. Init must run before any Create call.
			m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
			m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
			m_ptrIpopUp.Init();
			AssignmentsStructData assignments = AssignmentManager.GetSharedInstance().GetAssignmentData(code);
			// When the panel was reached from the ship view, the camera is set to the current
			// state first.
			if (m_bIsFromShipView) 
			{
				MainDriver.GetSharedInstance ().SetCameraToCurrentState ();			
			}
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1, false, 1, -1);
            if (isComplete)
            {
                // For a completed assignment, the popup shows the reward description instead of
                // the description.
                AssignmentManager.GetSharedInstance().CompletedAssignmentsIndexDec(code);
                m_ptrIpopUp.CreateAssignmentInitatePopup(assignments.objective, assignments.rewardDescription, assignments.intro, isComplete, assignments.assignmentCost.income, code);
            }
            else
            {
                m_ptrIpopUp.CreateAssignmentInitatePopup(assignments.objective, assignments.description, assignments.intro, isComplete, assignments.assignmentCost.income, code);
            }
		    // The bottom-right panel stays hidden while the initiate popup shows. The accept,
		    // congratulation and assignment-play cases show it again.
		    SetPanel(m_ptrMainMenuBottomRightPanel, false);
			break;
			
		// "isDirect" decides only whether the main menu state is set. The popup is destroyed at
		// once either way.
		case EventId.EVENT_INITIATE_MAPEXPANSION:
			Hashtable ht9 = (Hashtable)data;
			bool Directpopfrom = (bool)ht9["isDirect"];
			if(Directpopfrom)
			{
				SetState(EUIState.MainMenu);
			}
			if(m_ptrIpopUp != null)
			{
				m_ptrIpopUp.Destroy();
				m_ptrIpopUp = null;
			}
		break;
			
		// Main menu colliders go off while a popup shows. EVENT_OKPOPUP_CLICKOK and the placement
		// answers turn them back on.
		case EventId.EVENT_POPUP_SHOW:
			SetState(EUIState.PopUpMenu);
			SetMainMenuColliders(false);
		break;
			
		case EventId.EVENT_ENABLE_AVATARTRAINCOMPLETED:
			{
				// Only the first event builds and shows the panel. A repeat while the panel exists
				// skips that, but still narrows the camera mask and hides the main menu.
				if (m_ptrIroomTrainComleted == null)
				{
                    m_ptrIroomTrainComleted = new RoomTrainingCompleted((Hashtable)data);
			            m_ptrIroomTrainComleted.EnablePanel();
				}
				// The culling mask of 1 draws only layer 0 while the training-completed panel
				// shows. EVENT_DESTROY_CAPTAINLOGS puts m_iMainCameraCullingMask back.
				camera_main.cullingMask = 1;
				SetPanel (m_ptrMainMenu, false);
				SetMainMenuColliders(false);
			}
		break;
			case EventId.EVENT_ADDSKILLS_AFTERTRAINING:
			{
				// Here an existing panel is refilled with the new training data instead of being
				// skipped, and then its skills are shown.
				if (m_ptrIroomTrainComleted == null)
				{
                    m_ptrIroomTrainComleted = new RoomTrainingCompleted((Hashtable)data);
				}
				else
				{
					m_ptrIroomTrainComleted.SetAvatarTrainingInfo ((Hashtable)data);
				}
				    m_ptrIroomTrainComleted.EnableSkills();
				    // Same layer-0-only mask as EVENT_ENABLE_AVATARTRAINCOMPLETED. It must be
				    // restored when the panel closes.
				    camera_main.cullingMask = 1;
				    SetPanel (m_ptrMainMenu, false);
				    SetMainMenuColliders(false);
			}
		break;
	
		// "OfficerName" and "LockedMessage" are both required. The popup shows them as given.
		case EventId.EVENT_COMINSOON_POPUP:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
			Hashtable ht77 = (Hashtable)data;
			string comingSoonOfficerName = ht77["OfficerName"].ToString();
			string lockedMessage = ht77["LockedMessage"].ToString();
			m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
			m_ptrIpopUp.Init();
			m_ptrIpopUp.CreateComingSoonPopUp(comingSoonOfficerName,lockedMessage);
			break;
        // m_ptrIpopUp is set to the shared instance on both paths, but Init runs only when the
        // repair popup is built.
        case EventId.EVENT_INITIATE_ROOMREPAIRCONFIRMATION:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
			Hashtable ht512 = (Hashtable)data;
			Tile ptrTile11 = ht512["tile"] as Tile;
            int availableavartar = CharacterControl.SharedInstance().GetFreeCrewAvatarList().Count;

            // With no free crew, OK popup id 10 is shown instead of the repair confirmation.
            if (availableavartar > 0)
            {
                m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
                m_ptrIpopUp.Init();
                string code21 = Map.GetRoomCodefromOTFrameName(ptrTile11);
                // The repair cost depends on the room code and on the tile's current upgrade
                // level.
                Cost costs = RoomCostHelper.GetSharedInstance().GetCurrentRepairCost(code21, ptrTile11.getUpgradeLevel());
                m_ptrIpopUp.CreateRepairConfirmationPopup(costs);
            }
            else
            {
                Hashtable ht12 = new Hashtable();
                ht12.Add("id", 10);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS, ht12);
            }
			break;

        // Same popup as EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE below, but with the dilithium
        // wording. Both show the holodeck unlock cost.
        case EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreateHolodeckUnlockDilPopUp("UNLOCK HOLODECK", "Do you want to Unlock HOLODECK with Dilithium?", RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost().ToString());
            break;
        case EventId.EVENT_DILITHIUM_ROLL_BACK:
            Hashtable htRollBack = (Hashtable)data;
            string title1 = htRollBack["title"].ToString();
            string msg1 = htRollBack["message"].ToString();
            string value1 = htRollBack["cost"].ToString();
            // The cost value in the payload must parse as an int. It is applied to the fifth
            // currency argument before the popup opens.
            HUDdisplay.ChangeCostValues(true, 0, 0, 0, int.Parse(value1), 0);
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreateHolodeckUnlockDilPopUp(title1,msg1,value1);
            break;
        
        case EventId.EVENT_SHOW_OKPOPUPS:
            m_ptrIpopUp = GetPopupSharedInstance();
            Hashtable ht11 = (Hashtable)data;
            // "id" must be a boxed int. It is passed to CreateOKpopups unchanged.
            int popupID = (int)ht11["id"];
            // "level" is optional and defaults to 0.
            int popupLevel = ht11["level"] != null ? (int)ht11["level"] : 0;
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreateOKpopups(popupID, popupLevel);
            break;
        case EventId.EVENT_SHOW_HOLODECKPOPUP:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            Hashtable ht13 = (Hashtable)data;
            // popupid is cast but not used. A missing or non-int "id" still throws before the
            // popup is built.
            int popupid = (int)ht13["id"];
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreateHolodeckPopup();
            break;
        case EventId.EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreateHolodeckUnlockDilPopUp("UNLOCK HOLODECK", "Do you want to Unlock HOLODECK?", RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost().ToString());
            break;
        case EventId.EVENT_PURCHASEPOPUPS_ENABLE:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            Hashtable ht14 = (Hashtable)data;
            int purchaseId = (int)ht14["id"];
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreatePurchasePopUps(purchaseId);
            break;
        case EventId.EVENT_PACK_PURCHASE_POPUPS_ENABLE:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            Hashtable ht25 = (Hashtable)data;
            int idvalue = (int)ht25["id"];
            // "packInfo" is read with as, so a missing or wrong-typed value reaches
            // CreatePackPurchasePopUps as null. "id" must be a boxed int.
            Hashtable packinfo = ht25["packInfo"] as Hashtable;
            m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
            m_ptrIpopUp.Init();
            m_ptrIpopUp.CreatePackPurchasePopUps(idvalue, packinfo);
            break;
        // Hull and pack purchase answers close the popup through the 0.1 s timer and register the
        // back action again.
        case EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES:
        case EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO:
        case EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES:
        case EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO:
            if (m_ptrIpopUp != null)
            {
                m_popupTimer = TimerController.SharedInstance().AddTimer(0.1f, Const.NOTIFICATION_TYPE.NONE, null);
            }
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            break;
        case EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK:
        case EventId.EVENT_OKPOPUP_CLICKOK:
            if (m_ptrIpopUp != null)
            {
                m_popupTimer = TimerController.SharedInstance().AddTimer(0.1f, Const.NOTIFICATION_TYPE.NONE, null);

            }
			// Only the OK click coming from the holodeck popup goes on to the dilithium menu.
			if(type == EventId.EVENT_OKPOPUP_CLICKOK && GetSharedInstance().isFromHolodeckPopUp)
			{
				EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_MENUDILITHIUM_CLICK);
			}
            else if(GetSharedInstance().isFromRoomStore || GetSharedInstance().isFromRoomInfo)
            {             
                // The room store and room info flags are cleared together when either one is set
                // and the holodeck branch did not run.
                GetSharedInstance().isFromRoomStore = false;
                GetSharedInstance().isFromRoomInfo = false;                                
            }           
            // The back button goes to this screen's own exit button when one exists.
            if (m_eState == EUIState.EmptyRoomClickMenu)
            {
                AddDeviceBackbuttondelegate(m_ptrEmptyRoomClickMenu.transform.FindChild("Anchor - Bottom/Panel/btn_exit").GetComponent<UIButton>().onClick[0]);              
            }
            else if (m_eState == UIController.EUIState.DilithiumMenu)
            {
                AddDeviceBackbuttondelegate(m_ptrDilithiumPanel.transform.FindChild("Purachase_Right/Rightpannel_04").GetComponent<UIButton>().onClick[0]);              
            }
            else
            {
                AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            }
            // Exit, HUD and scroll colliders are enabled on every path, undoing what
            // EVENT_PERSONNELROOMSCROLL_CLICK switched off.
            EnableExitButton(true);
            SetMainMenuColliders (true);
            EnableScrollColliders(true);
            break;
        // The four currency buttons are re-enabled. Outside the tutorial the four top shapes also
        // get their default colours back, applied at once.
        case EventId.EVENT_ENABLE_CDRP_BUTTONS:
            m_ptrcommandbtn.collider.enabled = true;
            m_ptrresearchbtn.collider.enabled = true;
            m_ptrdilithiumbtn.collider.enabled = true;
            m_ptrpowerbtn.collider.enabled = true;
            
            if (!MainDriver.g_bIsShipTutorialRunning)
            {
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().defaultColor = new Color32(255 , 255 , 255 , 255);
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().defaultColor = new Color32(195, 178, 211, 255);
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().defaultColor = new Color32(208, 123, 26, 255);
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().defaultColor = new Color32(244, 195, 72, 255);

                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().UpdateColor(true, true);
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().UpdateColor(true, true);
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().UpdateColor(true, true);
                m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().UpdateColor(true, true);
            }
            break;
            
        case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP:
            m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
            // With dilithium use off, only the restricted popup shows and no panel or collider
            // changes.
            if (!GetSharedInstance().isDilithiumUsageOn)
            {
                GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
            }
            else
            {
                // The "tile" read below goes to a variable that is never used, and roomId is a
                // field kept from earlier calls when the key is absent.
                Hashtable ht = (Hashtable)data;
                
                if(ht["roomId"] != null)
                    roomId = ht["roomId"].ToString();

                // "dil" must parse as an int for the availability check below, and "id" must be a
                // boxed int.
                string dil = ht["dil"].ToString();
                if (ht["tile"] != null)
                {
                    Tile ptrTile = ht["tile"] as Tile;
                }
                int id = (int)ht["id"];
               
                SetMainMenuColliders(false);
                
                SetPanel (m_ptrConstructRoomsMenu, false);
                SetPanel (m_ptrUpgradeMenu, false);
                SetPanel (m_ptrTrainRoomsMenu, false);
                SetPanel (m_ptrDamage, false);
                SetPanel (m_ptrRepair, false);
                // The bottom panel stays hidden while a sick officers screen or a room info screen
                // is open, and is shown otherwise.
                if (m_ptrSickOfficersPanel.activeSelf || m_ptrSpecialRoomScreenInfo.activeSelf || m_ptrRoomScreenInfo.activeSelf)
                    SetPanel (m_ptrMainMenuBottomPanel, false);
                else
                    SetPanel (m_ptrMainMenuBottomPanel, true);
                SetPanel (m_ptrPanelProbing, false);

                m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
                m_ptrIpopUp.Init();
                // If a popup already exists, nothing new is created, but colliders and panels
                // above have already changed.
                if (!PopUp.g_PopupExists)
                {
                    if (HUDdisplay.DilithiumAvailable(int.Parse(dil)))
                    {
                        // Id 12 heals crew and 13 heals officers. Every other id, 3 and 17
                        // included, gets the speed-up wording.
                        if (id == 12)
                            m_ptrIpopUp.CreateRoomConstructionSpeedUpPopup("INSTANT HEAL CONFIRMATION", "Do you want to heal all " + "the crew instantly for " + dil + " dilithium? ", string.Empty, roomId, id);
                        else if (id == 3 || id == 17)
                            m_ptrIpopUp.CreateRoomConstructionSpeedUpPopup("SPEED UP CONFIRMATION", "Do you want to speed it up for " + dil + " dilithium? ", string.Empty, roomId, id);
                        else if (id == 13)
                            m_ptrIpopUp.CreateRoomConstructionSpeedUpPopup("INSTANT HEAL CONFIRMATION", "Do you want to heal all" + " the officers instantly for "+ dil + " dilithium? ", string.Empty, roomId,id);
                        else
                            m_ptrIpopUp.CreateRoomConstructionSpeedUpPopup("SPEED UP CONFIRMATION", "Do you want to speed it up for " + dil + " dilithium? ", string.Empty, roomId, id);
                        
                    }
                    else
                    {
                        m_ptrIpopUp.LaunchInsufficientDilithiumPopup("Please purchase more Dilithium to proceed further.");
                    }
                }
                break;
            }
            break;
        
        case EventId.EVENT_VIP_PURCHASED:
            break;
       
        case EventId.EVENT_STATICROOM_CLICK:
            {
                Hashtable ht = (Hashtable)data;               
                SetState(EUIState.StaticRoomsMenu);
                m_ptrStaticRoomsMenu.transform.FindChild("lbl_Crew").GetComponent<UILabel>().text = ht["roomName"].ToString().ToUpper();
                // Names are compared upper-cased, so the payload may use any case. Four known
                // names get display titles.
                if (ht["roomName"].ToString().ToUpper() == "SHUTTLEBAY")
                {
                    m_ptrStaticRoomsMenu.transform.FindChild("lbl_Crew").GetComponent<UILabel>().text = "SHUTTLEBAY";
                }
                else if (ht["roomName"].ToString().ToUpper() == "CONFERENCEROOM")
                {
                    m_ptrStaticRoomsMenu.transform.FindChild("lbl_Crew").GetComponent<UILabel>().text = "CONFERENCE ROOM";
                }
                else if (ht["roomName"].ToString().ToUpper() == "BRIDGEROOM")
                {
                    m_ptrStaticRoomsMenu.transform.FindChild("lbl_Crew").GetComponent<UILabel>().text = "BRIDGE";
                }
                else if (ht["roomName"].ToString().ToUpper() == "ENGINEERINGROOM")
                {
                    m_ptrStaticRoomsMenu.transform.FindChild("lbl_Crew").GetComponent<UILabel>().text = "MAIN ENGINEERING";
                }

                // SICKBAY and TELEPORTING get their own branches. Every other name closes the sick
                // crew panel and shows the static rooms menu.
                if (ht["roomName"].ToString().ToUpper() == "SICKBAY")
                {
                    SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1, false, 1);
                    m_ptrStaticRoomsMenu.transform.FindChild("lbl_Crew").GetComponent<UILabel>().text = "CREW SICKBAY";
                    // With no sick crew, the static-room menu stays open. Otherwise the sick-crew
                    // panel replaces it and shows the first sick crew member.
                    if (Avatar.GetSickCrewList().Count > 0)
                    {
                        // The count label shows the size of the sick list, for example 3 when
                        // three crew members are sick.
                        m_ptrSickCrewPanel.gameObject.SetActive(true);

                        UILabel sickCrewLabel = m_ptrSickCrewPanel.transform.FindChild("BottomAnchor/BottomPanel04/Text:3").GetComponent<UILabel>();
                        sickCrewLabel.text = Avatar.GetSickCrewList().Count.ToString();
                        m_ptrStaticRoomsMenu.gameObject.SetActive(false);


                        // SickCrewManager gets the sick list and index 0 before the first entry is
                        // parsed, so the panel starts at the first sick crew member.
                        SickCrewManager.GetSharedInstance().listSickCrews = Avatar.GetSickCrewList();
                        SickCrewManager.GetSharedInstance().sickCrewpanelIndex = 0;
                        SickCrewManager.GetSharedInstance().ParseSickData(Avatar.GetSickCrewList()[0]);
                    }
                }
                else if (ht["roomName"].ToString().ToUpper() == "TELEPORTING")
                {
                    SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
                    SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1, false, 1);
                    if (m_ptrVIPTextImage != null)
                    {
                        UnityEngine.Object.Destroy(m_ptrVIPTextImage); 
                    }
                    m_bIsFromShipView  =  true;
                    SetState(EUIState.VIPofficersScreen);
                    m_ptrStaticRoomsMenu.gameObject.SetActive(false);
                    SetMainMenuColliders(false);
                    // The manager is created once. Later visits re-register its events and raise
                    // EVENT_ONCLICK_ACTIVEVIPS. Both VIP lists are then rebuilt from the owned
                    // VIPs on every visit.
                    if (m_ptrIVIProomManager == null)
                    {
                        m_ptrIVIProomManager = new TranspoterRoomManager(m_ptrVIPofficersPanel);
                    }
                    else
                    {
                        m_ptrIVIProomManager.RegisterEvents();
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ONCLICK_ACTIVEVIPS);
                    }

                    List<Avatar> pOwnedVIPList = CharacterControl.SharedInstance().m_pszOwnedVIPList;
                    m_ptrIVIProomManager.listavailableVips = new List<Avatar>();
                    m_ptrIVIProomManager.listActiveVips = new List<Avatar>();
                    for (int i = 0; i < pOwnedVIPList.Count; i++)
                    {
                        // Only VIPs with an introductory challenge are listed. A finished story
                        // puts the VIP in available, otherwise in active.
                        if (pOwnedVIPList[i].GetOfficerInfo().introductoryChallenge != null)
                        {
                            if (pOwnedVIPList[i].GetIsVIPStoryComplete())
                            {
                                m_ptrIVIProomManager.listavailableVips.Add(pOwnedVIPList[i]);
                            }
                            else
                            {
                                m_ptrIVIProomManager.listActiveVips.Add(pOwnedVIPList[i]);
                            }
                        }
                    }
                    Vector3 availableVIPPositon = Vector3.zero;
                    if (m_ptrIVIProomManager.listavailableVips.Count > 0)
                    {
                        // With available VIPs, the list panel is shown and each VIP gets an item.
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(false);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(true);
                        for (int i = 0; i < m_ptrIVIProomManager.listavailableVips.Count; i++)
                        {
                            // The first item sits at x = 217. Item i > 0 sits at 279*(i+1) - 62,
                            // so i=1 gives 496 and i=2 gives 775, with a 279 step.
                            if (i > 0)
                            {
                                //add width of one VIP panel height-195,width-279
                                int postionIndex = i+1;
                                float xPos = (279.0f * postionIndex) - 62.0f;

                                m_ptrIVIProomManager.CreateAvailableVIPofficerItem(m_ptrVIPofficersPanel, new Vector3(xPos, 73, 0), m_ptrIVIProomManager.listavailableVips[i], false);
                            }
                            else
                            {
                                availableVIPPositon = new Vector3(217, 73, 0);
                                // Only the first item gets true as its last argument.
                                m_ptrIVIProomManager.CreateAvailableVIPofficerItem(m_ptrVIPofficersPanel, availableVIPPositon, m_ptrIVIProomManager.listavailableVips[i], true);
                            }                            
                        }                        
                    }
                    else
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(true);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(false);                       
                    }

                    Vector3 activevipPosition = Vector3.zero;
                    // With no active VIPs, the bottom button is disabled and greyed, and the empty
                    // view shows.
                    if (m_ptrIVIProomManager.listActiveVips.Count > 0)
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(false);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(true);
                        m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().enabled = true;
                        m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().defaultColor = new Color32(228, 124, 0, 255);
                        m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().UpdateColor(true, true);

                        for (int i = 0; i < m_ptrIVIProomManager.listActiveVips.Count; i++)
                        {
                            if (i > 0)
                            {
                                //add width of one VIP panel height-195,width-279
                                int postionIndex = i + 1;
                                float xPos = (279.0f * postionIndex) - 62.0f;

                                m_ptrIVIProomManager.CreateActiveVIPofficerItem(m_ptrVIPofficersPanel, new Vector3(xPos, 73, 0), m_ptrIVIProomManager.listActiveVips[i], false);                               
                            }
                            else
                            {
                                activevipPosition = new Vector3(217, 73, 0);
                                m_ptrIVIProomManager.CreateActiveVIPofficerItem(m_ptrVIPofficersPanel, activevipPosition, m_ptrIVIProomManager.listActiveVips[i], true);                                
                            }                            
                        }
                        
                    }
                    else
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().enabled = false;
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(true);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(false);
                        m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().defaultColor = new Color32(135, 135, 135, 255);
                        m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().UpdateColor(true, true);
                    }
                }
                else
                {
                    // Other rooms close the sick crew panel and show the static rooms menu with
                    // the notification sound.
                    m_ptrSickCrewPanel.gameObject.SetActive(false);
                    m_ptrStaticRoomsMenu.gameObject.SetActive(true);
                    SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1, false, 1);
                }
                // The teleporting room takes its back action from the VIP panel, so the static
                // menu's close button is used only for the other rooms.
                if (ht["roomName"].ToString().ToUpper() != "TELEPORTING")
                {
                    List<EventDelegate> sample111 = m_ptrStaticRoomsMenu.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
                    AddDeviceBackbuttondelegate(sample111[0]);
                }
			} 
			break;
			
        // Exactly one of the four room category scroll views is left active. The scroll collider
        // helpers rely on this, because they act on the first active view.
        case EventId.EVENT_EMPTYROOMPANEL_OPERATIONS:
            SetPanel (m_ptrScrollviewforPersonnel, false);
            SetPanel (m_ptrScrollviewforOperations, true);
            SetPanel (m_ptrScrollviewforScience, false);
            SetPanel (m_ptrScrollviewforSecurity, false);
			break;
			
        case EventId.EVENT_EMPTYROOMPANEL_PERSONNEL:
            SetPanel (m_ptrScrollviewforPersonnel, true);
            SetPanel (m_ptrScrollviewforOperations, false);
            SetPanel (m_ptrScrollviewforScience, false);
            SetPanel (m_ptrScrollviewforSecurity, false);
			break;
			
        case EventId.EVENT_EMPTYROOMPANEL_SCIENCE:
            SetPanel (m_ptrScrollviewforScience, true);
            SetPanel (m_ptrScrollviewforOperations, false);
			SetPanel(m_ptrScrollviewforSecurity, false);
			SetPanel(m_ptrScrollviewforPersonnel, false);
			break;
			
        case EventId.EVENT_EMPTYROOMPANEL_SECURITY:
			SetPanel (m_ptrScrollviewforSecurity, true);
			SetPanel (m_ptrScrollviewforPersonnel, false);
			SetPanel (m_ptrScrollviewforOperations, false);	
			SetPanel (m_ptrScrollviewforScience, false);	
			break;
		
        // Same one-of-three switch for away missions, episodes and red alerts.
        case EventId.EVENT_ENABLE_AWAYMISSIONS_SCROLL:
            SetPanel (m_ptrAwayMissions, true);
            SetPanel (m_ptrEpisodes, false);
            SetPanel (m_ptrRedalerts, false);
			break;
			
        case EventId.EVENT_ENABLE_EPISODES_SCROLL:
            SetPanel (m_ptrAwayMissions, false);
            SetPanel (m_ptrEpisodes, true);
            SetPanel (m_ptrRedalerts, false);			
			break;
			
        case EventId.EVENT_ENABLE_REDALERTS_SCROLL:
            SetPanel (m_ptrAwayMissions, false);
            SetPanel (m_ptrEpisodes, false);
            SetPanel (m_ptrRedalerts,true);
			break;

        // In the tutorial the scroll click skips every check and is forwarded as a placement yes
        // with the same data, and then the tutorial advances.
        case EventId.EVENT_PERSONNELROOMSCROLL_CLICK:
            if(MainDriver.g_bIsShipTutorialRunning)
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES,data);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
                break;
            }
            else
            {
                m_ptrIpopUp =  GetSharedInstance().GetPopupSharedInstance();
                // With no tile chosen for the room, OK popup id 23 is shown and nothing is built.
                if ((Tile)Map.GetTileforRoomPlace() == null)
                {
                    Hashtable ht10 = new Hashtable();
                    ht10.Add("id", 23);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS, ht10);
                    break;
                }
                Hashtable Hash = (Hashtable)data;
                string RoomName= Hash["roomName"].ToString();
                string roomId = Hash["roomId"].ToString();
                // The three flags are parsed from strings. bool.Parse ignores case, so "True" and
                // "false" both work and any other text throws.
                bool itemeEnable = bool.Parse(Hash["itemenable"].ToString());
                bool requireEnable = bool.Parse(Hash["requireenable"].ToString());
                bool maxLimitEnable = bool.Parse(Hash["maxlimitenable"].ToString());
                RoomCost cost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(roomId,HUDdisplay.GetCurrentLevel());
                // A room that costs badges cannot be bought while dilithium use is off.
                if(cost.cost.badges > 0 && !GetSharedInstance().isDilithiumUsageOn)
                {
                    GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
                    break;
                }
                else
                {
                    // A locked holodeck "o1925" costs only the unlock price, paid in badges.
                    if (roomId.Equals("o1925") && !GetSharedInstance().isHolodeckUnlock)
                    {
                        int valueToPay = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost();
                        cost.cost.command = 0;
                        cost.cost.research = 0;
                        cost.cost.power = 0;
                        cost.cost.badges = valueToPay;
                    }
                    // "text" is optional. When present it is upper-cased, and it may be replaced
                    // by the expansion hint below.
                    string text = null;
                    if(Hash["text"] != null)
                    text= Hash["text"].ToString().ToUpperInvariant();
                    m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
                    m_ptrIpopUp.Init();
                    // Scroll, HUD and exit colliders go off while the popup flow runs.
                    // EVENT_OKPOPUP_CLICKOK turns all three back on, and
                    // EVENT_ROOMPLACEPOPUPPANEL_CLICKNO restores the HUD and the exit button.
                    EnableScrollColliders(false);
                    SetMainMenuColliders(false);
                    EnableExitButton(false);
                    
                    RoomExpansion expansion;
                    // The holodeck expansion is always looked up at level 3. Other rooms use the
                    // map expansion level or the player level, depending on the room's flag.
                    if (roomId == "o1925") {    // Holodeck Expansion
                        expansion = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(roomId, 3);
                    }
                    else {
                        // GetBaseRoom must return a room. Only the six listed info classes carry
                        // isExpansionBasedLimit, and they are matched by exact type, so any other
                        // type reads as false and uses the player level.
                        BaseRoom room = GetSharedInstance().GetBaseRoom(roomId);
                        bool isExpansionBasedLimit = false;
                        if (room.GetType() == typeof(ResourceRoomInfo))
                            isExpansionBasedLimit = ((ResourceRoomInfo)room).isExpansionBasedLimit;
                        else if (room.GetType() == typeof(CrewRoomInfo))
                            isExpansionBasedLimit = ((CrewRoomInfo)room).isExpansionBasedLimit;
                        else if (room.GetType() == typeof(TrainingRoomInfo))
                            isExpansionBasedLimit = ((TrainingRoomInfo)room).isExpansionBasedLimit;
                        else if (room.GetType() == typeof(BoostRoomInfo))
                            isExpansionBasedLimit = ((BoostRoomInfo)room).isExpansionBasedLimit;
                        else if (room.GetType() == typeof(ExamsRoomInfo))
                            isExpansionBasedLimit = ((ExamsRoomInfo)room).isExpansionBasedLimit;
                        else if (room.GetType() == typeof(TraitRoomInfo))
                            isExpansionBasedLimit = ((TraitRoomInfo)room).isExpansionBasedLimit;
                        if (isExpansionBasedLimit)
                            expansion = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(roomId, MapExpansions.GetSharedInstance().Expansionlevel);
                        else
                            expansion = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(roomId, HUDdisplay.g_icurrentLevel);
                    }
                    
                    // When itemeEnable is false, rooms other than "o1925" show OK popup 15 with
                    // their unlock level, and "o1925" goes through the holodeck checks.
                    if (itemeEnable)
                    {
                        // Rooms already in m_pszRoomcount are checked against the expansion cap. A
                        // room not yet counted goes straight to the expansions-needed text and the
                        // requirement popup.
                        if (Map.m_pszRoomcount.ContainsKey(roomId))
                        {
                            // The stored count is unboxed as int, so m_pszRoomcount values must be
                            // boxed ints.
                            int count = (int)Map.m_pszRoomcount[roomId];
                            // -1 or 0 means no room cap. Otherwise at the cap, id 11 shows when
                            // maxLimitEnable is set, or else the expansions still needed show.
                            if (expansion.maxObjectsCount != -1)
                            {
                                if (expansion.maxObjectsCount > 0)
                                {
                                    if (count < expansion.maxObjectsCount)
                                    {
                                        CheckRequiresRoomsPopup(m_ptrIpopUp, requireEnable, RoomName, roomId, text, cost);
                                    }
                                    else
                                    {
                                        if (maxLimitEnable)		// Reached Max room count in the current expansion
                                        {
                                            Hashtable sample60 = new Hashtable();
                                            sample60.Add("id", 11);
                                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS, sample60);
                                        }
                                        else 					// Higher Expansion is needed
                                        {
                                            if (text != null)
                                            {
                                                // Example: next unlock 5 at expansion level 3 gives
                                                // "UNLOCKS AFTER 2 MORE EXPANSIONS".
                                                int nextLevel = expansion.nextUnlockLevel - MapExpansions.GetSharedInstance().Expansionlevel;
                                                if (nextLevel > 1)
                                                    text = "UNLOCKS AFTER " + nextLevel + " MORE EXPANSIONS.";
                                                else
                                                    text = "UNLOCKS AFTER " + nextLevel + " MORE EXPANSION.";
                                            }
                                            CheckRequiresRoomsPopup(m_ptrIpopUp, requireEnable, RoomName, roomId,text, cost);
                                        }
                                    }
                                }
                                else
                                {
                                    CheckRequiresRoomsPopup(m_ptrIpopUp, requireEnable, RoomName, roomId, text, cost);
                                }
                            }
                            else
                            {
                                CheckRequiresRoomsPopup(m_ptrIpopUp, requireEnable, RoomName, roomId, text, cost);
                            }
                        }
                        else
                        {
                            if (text != null)
                            {
                                int nextLevel = expansion.nextUnlockLevel - MapExpansions.GetSharedInstance().Expansionlevel;
                                if (nextLevel > 1)
                                    text = "UNLOCKS AFTER " + nextLevel + " MORE EXPANSIONS.";
                                else
                                    text = "UNLOCKS AFTER " + nextLevel + " MORE EXPANSION.";
                            }
                            CheckRequiresRoomsPopup(m_ptrIpopUp, requireEnable, RoomName, roomId, text, cost);
                        }
                    }
                    else if(!roomId.Equals("o1925"))
                    {
                        Hashtable ht10 = new Hashtable();
                        // The unlock level of the scroll item is passed as "level", the optional
                        // key that EVENT_SHOW_OKPOPUPS reads.
                        int levels = UnlockingScrollItems.GetUnlockLevelforScrollItems(roomId);
                        ht10.Add("id", 15);
                        ht10.Add("level", levels);
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS, ht10);
                    }
                    else
                    {
                        // GetBaseRoom("o1925") must be an ExamsRoomInfo or the cast throws. An
                        // unlocked holodeck stops here with no popup.
                        if(((ExamsRoomInfo)GetBaseRoom("o1925")).code.Equals("o1925") && GetSharedInstance().isHolodeckUnlock)
                        {
                            break;
                        }
                        // Below the unlock level, OK popup 15 shows that level. At or above it,
                        // the holodeck unlock path runs.
                        if (HUDdisplay.GetCurrentLevel() < UnlockingScrollItems.GetUnlockLevelforScrollItems(roomId))
                        {
                            Hashtable ht10 = new Hashtable();
                            int levels = UnlockingScrollItems.GetUnlockLevelforScrollItems(roomId);
                            ht10.Add("id", 15);
                            ht10.Add("level", levels);
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS, ht10);
                        }
                        else
                        {
                            // A value of "1" unlocks the holodeck only with dilithium. Otherwise
                            // the holodeck popup id 16 is shown.
                            if (GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals("1"))
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE);
                            else
                            {
                                Hashtable ht10 = new Hashtable();
                                ht10.Add("id", 16);
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_HOLODECKPOPUP,ht10);
                            }
                        }
                    }
                }
                break;
            }
		
		// Resource rooms whose unlock level has been reached open the special room screen. Every
		// other room opens the general room screen. "isbuild" true shows only the build button and
		// clears m_bIsRoomPlaced. False shows upgrade and deconstruct for the room on the tile.
		case EventId.EVENT_SHOW_ROOMSCREENINFO:
			Hashtable hashtabl = (Hashtable)data;
			string pszRoomcode = hashtabl["roomCode"].ToString();
			bool isResourceRoombuild = (bool)hashtabl["isbuild"];
            Tile ptrSTile = (Tile)hashtabl["tile"];
			bool itemeEnable1 = bool.Parse(hashtabl["itemenable"].ToString());
			bool requireEnable1 = bool.Parse(hashtabl["requireenable"].ToString());
			bool maxLimitEnable1 = bool.Parse(hashtabl["maxlimitenable"].ToString());			
			m_IsRoomUpgrade = isResourceRoombuild;
            // Blinking text animations are stopped before either screen is built.
            TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
			if(checkisResourceRoom(pszRoomcode) && CheckUnlocklevel(pszRoomcode))
			{				
				SetState (EUIState.SpecialRoomScreenInfo);
				// selectedRoomLevel is 1 for a build and the tile's upgrade level otherwise. It is
				// passed to SpecialRoomScreen.
				int selectedRoomLevel = 1;

                if (isResourceRoombuild)
                {
                    m_bIsRoomPlaced = false;
                    m_ptrSpecialRoomInfobuildbtn.gameObject.SetActive(true);
                    m_ptrSpecialRoomInfoupgradebtn.gameObject.SetActive(false);
                    m_ptrSpecialRoomDestructbtn.gameObject.SetActive(false);
                    SpecialRoomScreenInfoAction.m_bdestructbtnShow = false;
                    selectedRoomLevel = 1;
                    RoomCost cost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(pszRoomcode, HUDdisplay.GetCurrentLevel());
                    // The upgrade label is reset to UPGRADE before the checks below can change it.
                    Transform text = m_ptrSpecialRoomInfoupgradebtn.transform.FindChild("Text_Upgrade");
                    UILabel label = text.GetComponent<UILabel>();
                    label.text = "UPGRADE";

                // The upgrade button turns off when the base cost can't be paid or the tile is
                // upgrading. While upgrading, it is relabelled as a speed-up.
                if (!HUDdisplay.CheckCostValues(cost.cost.command, cost.cost.research, cost.cost.power, cost.cost.badges) || ptrSTile.getTileState() == Tile.ETileState.Upgrading)
						{
                        m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = false;
                        m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = new Color32(163, 81, 138, 255);
                        if (ptrSTile.getTileState() == Tile.ETileState.Upgrading)
                        {
                            label.text = "SPEED UP\n1 DILITHIUM";
                        }
						}
						else
						{
                        m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;
                        m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                    }
                }
                else
                {
                    m_ptrSpecialRoomInfobuildbtn.gameObject.SetActive(false);
                    m_ptrSpecialRoomInfoupgradebtn.gameObject.SetActive(true);
                    m_ptrSpecialRoomDestructbtn.gameObject.SetActive(true);
                    SpecialRoomScreenInfoAction.m_bdestructbtnShow = true;
                    selectedRoomLevel = ptrSTile.getUpgradeLevel();                 
                    SetRoomInfoDisplayData(pszRoomcode, (Tile)ptrSTile, m_ptrSpecialRoomInfoupgradebtn);
                }
				
				m_ptrISpecialScreenInfo = null;
                m_ptrISpecialScreenInfo = new SpecialRoomScreen (m_ptrSpecialRoomScreenInfo, GetBaseRoom(pszRoomcode), isResourceRoombuild, selectedRoomLevel , 
                    itemeEnable1, requireEnable1, maxLimitEnable1);		
			}
			else
			{
				SetState (EUIState.RoomScreenInfo);
								
				if (isResourceRoombuild)
				{
					m_bIsRoomPlaced = false;
					m_ptrRoomInfobuildbtn.gameObject.SetActive(true);
					m_ptrRoomInfoupgradebtn.gameObject.SetActive(false);
					m_ptrRoomDestructbtn.gameObject.SetActive(false);
				}
				else
				{
					m_ptrRoomInfobuildbtn.gameObject.SetActive(false);
					m_ptrRoomInfoupgradebtn.gameObject.SetActive(true);
					m_ptrRoomDestructbtn.gameObject.SetActive(true);
				}
                TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);     
                // _isRoomCanUpgrade starts from the map's own check and is forced to false below
                // when resources fall short.
                _isRoomCanUpgrade = Map.GetSharedInstance().CanUpgradetoNextlevel(pszRoomcode, ptrSTile);
                m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;
                RoomCost cost22 = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(pszRoomcode, HUDdisplay.GetCurrentLevel());
                // Same holodeck cost override as the scroll click: only the unlock price, paid in
                // badges.
                if (pszRoomcode.Equals("o1925") && !GetSharedInstance().isHolodeckUnlock)
                {
                    int valueToPay = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost();
                    cost22.cost.command = 0;
                    cost22.cost.research = 0;
                    cost22.cost.power = 0;
                    cost22.cost.badges = valueToPay;
                }
                if (!isResourceRoombuild)
				{
                    
                    // UpgradeC is indexed by the current upgrade level. A level past the table's
                    // end throws.
                    Cost cost = cost22.UpgradeC[ptrSTile.getUpgradeLevel()];
                    if (!HUDdisplay.CheckCostValuesFor3Resources(cost.command, cost.research, cost.power) || !Map.GetSharedInstance().CanUpgradetoNextlevel(pszRoomcode, ptrSTile))
                    {
                        m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = false;
                        m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = Color.gray;
                        _isRoomCanUpgrade = false;
                    }

                    SetRoomInfoDisplayData(pszRoomcode, (Tile)ptrSTile, m_ptrRoomInfoupgradebtn);
				}
				
                // Rooms that fail ChkDeconstruct have the deconstruct collider disabled.
                if (ChkDeconstruct(ptrSTile))
                {
                    m_ptrRoomScreenInfo.transform.FindChild("Pannel/LabRight/DeconstructRoom_Pannel").gameObject.collider.enabled = false;
                }
                else
                {
                    m_ptrRoomScreenInfo.transform.FindChild("Pannel/LabRight/DeconstructRoom_Pannel").gameObject.collider.enabled = true;
                }

				// The room screen gets _isRoomCanUpgrade after the cost check, so a failed check
				// reaches it as false.
				m_ptrIScreenInfo = null;
                m_ptrIScreenInfo = new RoomScreenInfo(m_ptrRoomScreenInfo, GetBaseRoom(pszRoomcode), isResourceRoombuild,
                                                       itemeEnable1, requireEnable1, maxLimitEnable1, ptrSTile.getUpgradeLevel(), _isRoomCanUpgrade, cost22);
			}
			break;
		
		// Same as the general branch of EVENT_SHOW_ROOMSCREENINFO, without the special screen, the
		// holodeck override, the blink reset or the deconstruct check. "tile" is read with as, but
		// it must still be a Tile for the level reads.
		case EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE:
			
			Hashtable hashtbl = (Hashtable)data;
			
			string pszRoomcode1 = hashtbl["roomCode"].ToString();
			bool isResourceRoombuild1 = (bool)hashtbl["isbuild"];
			bool itemeEnable2 = bool.Parse(hashtbl["itemenable"].ToString());
			bool requireEnable2 = bool.Parse(hashtbl["requireenable"].ToString());
			bool maxLimitEnable2 = bool.Parse(hashtbl["maxlimitenable"].ToString());
			Tile ptrSTile1 = hashtbl["tile"] as Tile;
			m_IsRoomUpgrade = isResourceRoombuild1;
			
			SetState (EUIState.RoomScreenInfo);
						
			if (isResourceRoombuild1)
			{
				m_bIsRoomPlaced = false;
				m_ptrRoomInfobuildbtn.gameObject.SetActive(true);
				m_ptrRoomInfoupgradebtn.gameObject.SetActive(false);
				m_ptrRoomDestructbtn.gameObject.SetActive(false);
			}
			else
			{
				m_ptrRoomInfobuildbtn.gameObject.SetActive(false);
				m_ptrRoomInfoupgradebtn.gameObject.SetActive(true);
				m_ptrRoomDestructbtn.gameObject.SetActive(true);
			}

            _isRoomCanUpgrade = Map.GetSharedInstance().CanUpgradetoNextlevel(pszRoomcode1, ptrSTile1);
            m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;                    
            RoomCost cost1 = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(pszRoomcode1, HUDdisplay.GetCurrentLevel());
			if (!isResourceRoombuild1)
			{
                int level = ptrSTile1.getUpgradeLevel();
                // As in the general case, UpgradeC must have an entry at the tile's current level.
                Cost cost = cost1.UpgradeC[level];
                if (!HUDdisplay.CheckCostValuesFor3Resources(cost.command, cost.research, cost.power) || !Map.GetSharedInstance().CanUpgradetoNextlevel(pszRoomcode1, ptrSTile1))
                {
                    m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = false;
                    m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = Color.gray;
                    _isRoomCanUpgrade = false;
                }

                SetRoomInfoDisplayData(pszRoomcode1, (Tile)ptrSTile1, m_ptrRoomInfoupgradebtn);
			}
			
			m_ptrIScreenInfo = null;
            m_ptrIScreenInfo = new RoomScreenInfo(m_ptrRoomScreenInfo, GetBaseRoom(pszRoomcode1), isResourceRoombuild1,
                                                      itemeEnable2, requireEnable2, maxLimitEnable2, ptrSTile1.getUpgradeLevel(), _isRoomCanUpgrade, cost1);
			break;
		
		case EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO:
			SetState (EUIState.SpecialRoomScreenInfo);
			// The back action is built from a method name, so OnClickBackUpgrade must exist on
			// SpecialRoomScreenInfoAction.
			EventDelegate eventDelegate = new EventDelegate(m_ptrSpecialRoomScreenInfo.GetComponent<SpecialRoomScreenInfoAction>(), "OnClickBackUpgrade");
			GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate); 
			break;
		
		// Declining placement restores the HUD and the exit button. Scroll rows keep the state the
		// scroll click left them in.
		case EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO:
            SetMainMenuColliders(true);
            EnableExitButton(true);
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));  
			break;
		
		case EventId.EVENT_ROOM_LOCKEDPOPUP:
                // Scroll rows go off while the locked popup shows. "text" is required.
                EnableScrollColliders(false);
                Hashtable hash = data as Hashtable;
                string text1 = hash["text"].ToString();
                m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
                m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
                m_ptrIpopUp.Init();
                m_ptrIpopUp.createPopUpWithTitleAndMessage("ROOM LOCKED", text1);
                break;

            case EventId.EVENT_LEVEL_NOTREACHED_POPUP:
                Hashtable hash1 = data as Hashtable;
                Tile tileInfo = hash1["tile"] as Tile;
                // "nextUpgrade" is parsed from its string form. Only that level goes into the
                // message.
                int nextUpgradeLevel = int.Parse(hash1["nextUpgrade"].ToString());
                m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false, 1);
                m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
                m_ptrIpopUp.Init();
                m_ptrIpopUp.createPopUpWithTitleAndMessage("Upgrade failed", "You have to reach level " + nextUpgradeLevel.ToString());
                break;
            case EventId.EVENT_REAL_PURCHASE_CONFORMATION:
                Hashtable hash2 = data as Hashtable;
                string value2 = hash2["cost"].ToString();
                // "cost" must parse as an int. HUD details are updated in the session before the
                // success popup shows.
                int dilithiumVal = int.Parse(value2);

                SessionManager.SharedInstance().UpdateHUDDetailsKey();
                m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false, 1);
                m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
                m_ptrIpopUp.Init();
                m_ptrIpopUp.createPopUpWithTitleAndMessage("Congratulations", "You have successfully purchased " + dilithiumVal + " Dilithium.");
                break;
            case EventId.EVENT_INITATE_ROOMUPGRADE:
        		case EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES:
            // Both events close any popup at once and return to the main menu with the exit button
            // re-enabled.
            if (m_ptrIpopUp != null)
            {
                m_ptrIpopUp.Destroy();
                m_ptrIpopUp = null;
            }
            EnableExitButton(true);
			SetState(EUIState.MainMenu);
			break;
			
		case EventId.EVENT_ROOMREPAIRING_SPEEDUP:	
		case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
		case EventId.EVENT_ROOMTRAINING_SPEEPUP:
        case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
        case EventId.EVENT_INSTANTHEAL_CLICKYES:
        case EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO:
            // Every speed-up answer restores the camera mask, the bottom panel, the HUD and the
            // exit button before the main menu state. Only the decline also registers the back
            // action again.
            camera_main.cullingMask = m_iMainCameraCullingMask;	
            SetPanel (m_ptrMainMenuBottomPanel, true);
            SetMainMenuColliders (true);
            EnableExitButton(true);
			SetState(EUIState.MainMenu);
			if(MainDriver.g_bIsShipTutorialRunning)
				EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_TUTORIAL_NEXT_STEP);
            if (type == EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO)
            { 
                AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            }
			break;
        case EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES:
            // HealAllOfficers runs on the sick officers panel's action component before the usual
            // main-menu restore.
            m_ptrSickOfficersPanel.GetComponent<SickCrewPanelMenuAction>().HealAllOfficers();
            camera_main.cullingMask = m_iMainCameraCullingMask;
            SetPanel(m_ptrMainMenuBottomPanel, true);
            SetMainMenuColliders(true);
            EnableExitButton(true);
            SetState(EUIState.MainMenu);
            break;

        case EventId.EVENT_HEALCREWPOPUP_CLICKNO:
            camera_main.cullingMask = m_iMainCameraCullingMask;
            // With sick crew left, both room panels are hidden. With none, they stay as they are.
            if (Avatar.GetSickCrewList().Count > 0)
            {
                m_ptrSickCrewPanel.gameObject.SetActive(false);
                m_ptrStaticRoomsMenu.gameObject.SetActive(false);
            }
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(m_eState));
            break;

		case EventId.EVENT_ENABLE_ROOMDAMAGEDPANEL:
			Hashtable ht30 = (Hashtable)data;
			Tile damagedTile = ht30["tile"] as Tile;
			string roomId30 = Map.GetRoomCodefromOTFrameName(damagedTile);
			// The damage and repair panels each hide the other and the other room menus. Each
			// shows the room name with its level when the room has upgrades.
			SetPanel(m_ptrDamage, true);
			SetPanel (m_ptrMoveMenu, false);
			SetPanel (m_ptrUpgradeMenu, false);
			SetPanel (m_ptrTrainRoomsMenu, false);
			SetPanel (m_ptrConstructRoomsMenu, false);
			SetPanel (m_ptrMainMenuBottomPanel, false);
			SetPanel (m_ptrRepair, false);
            if(!isRoomHaveUpgrade(damagedTile))
                m_ptrDamage.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId30).ToUpper();
            else
                m_ptrDamage.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId30).ToUpper() + " - LEVEL " + damagedTile.getUpgradeLevel();

            List<EventDelegate> sample366 = m_ptrDamage.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
            AddDeviceBackbuttondelegate(sample366[0]);

			break;
		
		case EventId.EVENT_ENABLE_ROOMREPAIRINGPANEL:
			Hashtable ht31 = (Hashtable)data;
			Tile ptrTile2 = ht31["tile"] as Tile;
            m_ptrItimer = (Timer)ht31["timer"];
			string roomId31 = Map.GetRoomCodefromOTFrameName(ptrTile2);
			SetPanel(m_ptrRepair, true);
			SetPanel(m_ptrDamage, false);
			SetPanel (m_ptrMoveMenu, false);
			SetPanel (m_ptrUpgradeMenu, false);
			SetPanel (m_ptrTrainRoomsMenu, false);
			SetPanel (m_ptrConstructRoomsMenu, false);
			SetPanel (m_ptrMainMenuBottomPanel, false);
            if (!isRoomHaveUpgrade(ptrTile2))
                m_ptrRepair.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId31).ToUpper();
            else
                m_ptrRepair.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId31).ToUpper() + " - LEVEL " + ptrTile2.getUpgradeLevel();
		
			// m_ptrItimer must be set from the payload first. The speed-up count comes from the
			// repair time remaining.
			m_ptrRepair.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)m_ptrItimer.GetTimeRemaining(),Const.k_Dilithium_Type.kRepair).ToString();
			
                // Same avatar-in-place rule as the construction menu, priced for repair.
                if (ptrTile2.getAssignedAvatar() != null && ptrTile2.getAssignedAvatar().GetCurrentOccupiedTile() == ptrTile2 || roomId31 == "o1922")
				{
                    if (!MainDriver.g_bIsShipTutorialRunning)
                    {
                        GetMoveButtonDisable(m_ptrRepair, true);
                        speedButtonEnable(m_ptrRepair.transform.FindChild("borderTwo").gameObject, RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)m_ptrItimer.GetTimeRemaining(), Const.k_Dilithium_Type.kRepair));
                    }
				}
				else
				{
					GetMoveButtonDisable(m_ptrRepair, false);
				}				
				
                // Unlike the construction and upgrade menus, the grey walking colour is applied
                // here during the tutorial too.
                if (ptrTile2.m_AvatarsWalkingList.Count > 0)
                {
                    m_ptrRepair.transform.FindChild("borderTwo").gameObject.GetComponent<UIButton>().disabledColor = Color.grey;
                    m_ptrRepair.transform.FindChild("borderTwo").gameObject.GetComponent<UIButton>().UpdateColor(false, true);
                }
				
                List<EventDelegate> sample35 = m_ptrRepair.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
                // Unlike the other menus, this checks that a delegate exists before using it.
                if(sample35.Count > 0)
                AddDeviceBackbuttondelegate(sample35[0]);
			break;		
		case EventId.EVENT_CONVERT_REWARD_NO:
			// Declining a reward conversion registers the back action of the open currency panel
			// again. Other states register nothing.
			if (m_eState == EUIState.CommandMenu)
			{
                List<EventDelegate> sample58 = m_ptrCommandPanel.transform.FindChild("Purachase_Right/Rightpannel_04").GetComponent<UIButton>().onClick;
                AddDeviceBackbuttondelegate(sample58[0]);
			}
			else if (m_eState == EUIState.PowerMenu)
			{
			    List<EventDelegate> sample56 = m_ptrPowerPanel.transform.FindChild("Purachase_Right/Rightpannel_04").GetComponent<UIButton>().onClick;
                AddDeviceBackbuttondelegate(sample56[0]);
			}
			else if (m_eState == EUIState.ResearchMenu)
			{
                List<EventDelegate> sample57 = m_ptrResearchPanel.transform.FindChild("Purachase_Right/Rightpannel_04").GetComponent<UIButton>().onClick;
                AddDeviceBackbuttondelegate(sample57[0]);
			}
		break;
		
		case EventId.EVENT_MENUCOMMAND_CLICK:
            // Each currency menu plays the display sound, turns tiles off and then sets its state.
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
			DisableCollidersforTiles (false);
			SetState(EUIState.CommandMenu);
			break;
			
		case EventId.EVENT_MENUDILITHIUM_CLICK:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
			DisableCollidersforTiles (false);
			SetState(EUIState.DilithiumMenu);
			break;
			
		case EventId.EVENT_MENUPOWER_CLICK:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
			DisableCollidersforTiles (false);
			SetState(EUIState.PowerMenu);
			break;
			
		case EventId.EVENT_MENURESEARCH_CLICK:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
			DisableCollidersforTiles (false);
			SetState(EUIState.ResearchMenu);
			break;

        case EventId.EVENT_MENU_CLICK:
            // Here the state is set before the tiles go off, the reverse of the currency menus.
            SetState(EUIState.Menu);
            DisableCollidersforTiles(false);
		break;
			
		case EventId.EVENT_MENUSOCIAL_CLICK:
			SetState(EUIState.MenuSocial);
		break;
			
		case EventId.EVENT_GALLERY_CLICK:
			SetState(EUIState.Gallery);
			// The gallery back action uses TopPanel06, while the full image view below uses
			// TopPanel07.
			List<EventDelegate> sample31 = m_ptrGallery.transform.FindChild("TopAnchor/TopPanel06").GetComponent<UIButton>().onClick;
			AddDeviceBackbuttondelegate(sample31[0]);
		break;
			
		case EventId.EVENT_GALLERY_FULL_IMAGE_SCREEN:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1, false, 1);
			SetState(EUIState.Gallery_ImageClick);

			List<EventDelegate> galleryDelegates = m_ptrGallery.transform.FindChild("TopAnchor/TopPanel07").GetComponent<UIButton>().onClick;
			AddDeviceBackbuttondelegate(galleryDelegates[0]);
		break;
			
		case EventId.EVENT_SICKOFFICERS_CLICK:
			SetState(EUIState.SickOfficersScreen);
		break;
			
		case EventId.EVENT_SPECIAL_CLICK:
			SetState(EUIState.UniformsScreen);
		break;
			
		case EventId.EVENT_SHIP_CLICK:
			SetState(EUIState.ShipsScreen);
		break;
			
		case EventId.EVENT_OFFICERTRAININGINFO_CLICK:				
			Hashtable ht1 =(Hashtable) data;
			// "isStarfleet" must be a boxed bool. It is stored on OfficerTrainingMenuAction before
			// the state changes.
			OfficerTrainingMenuAction.m_bisstarfleet = (bool)ht1["isStarfleet"];
			SetState(EUIState.OfficerTrainScreenInfo);
			OfficerTrainingMenuAction.m_btimerfortap = true;
		break;

		case EventId.EVENT_ENABLE_ROOMTRAINPANEL:
			Hashtable ht33 =(Hashtable) data;
			Tile ptrTile4 = (Tile)ht33["tile"];
            m_ptrItimer = (Timer)ht33["timer"];
			// The remaining seconds are truncated to int to price the training speed-up.
			int isregion = (int)m_ptrItimer.GetTimeRemaining();
			string roomId4 = Map.GetRoomCodefromOTFrameName(ptrTile4);
			SetPanel (m_ptrMainMenuBottomPanel, false);
			SetPanel (m_ptrTrainRoomsMenu, true);
			m_ptrTrainRoomsMenu.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId4).ToUpper();

            OfficerTrainingInfo trainingRoom = GetOfficerTrainingInfo(Map.GetSharedInstance().GetTrainingTaskCode());
			m_ptrTrainRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium(isregion,Const.k_Dilithium_Type.kOfficerTraining).ToString();
			
			
			GameObject borderThree = m_ptrTrainRoomsMenu.transform.FindChild("borderThree").gameObject;
			// While the tile is under training, borderThree's collider is off. In any other state
			// it is on.
			if (ptrTile4.getTileState() == Tile.ETileState.UnderTraining)
			{
				borderThree.GetComponent<UIButton>().collider.enabled = false;
			}
			else
			{
				borderThree.GetComponent<UIButton>().collider.enabled = true;
			}
			
            List<EventDelegate> sample22 = m_ptrTrainRoomsMenu.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
            AddDeviceBackbuttondelegate(sample22[0]);
		break;
		
		// The upgrade menu prices its speed-up from the remaining upgrade time. Unlike
		// construction and repair, the "o1922" exception and the tutorial check do not apply to
		// the avatar rule here.
		case EventId.EVENT_ENABLE_ROOMUPGRADEPANEL:
			Hashtable ht323 =(Hashtable) data;
			Tile ptrTilesample = (Tile)ht323["tile"];
            m_ptrItimer = (Timer)ht323["timer"];
			int isRegionsample = (int)m_ptrItimer.GetTimeRemaining();
			string roomId32 = Map.GetRoomCodefromOTFrameName(ptrTilesample);
			SetPanel (m_ptrMainMenuBottomPanel, false);
			SetPanel (m_ptrUpgradeMenu, true);
			SetPanel (m_ptrDamage, false);
			SetPanel (m_ptrRepair, false);
            if (!isRoomHaveUpgrade(ptrTilesample))
                m_ptrUpgradeMenu.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId32).ToUpper();
            else
                m_ptrUpgradeMenu.transform.FindChild("lbl_RoomName").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRoomNamefromCode(roomId32).ToUpper() + " - LEVEL " + ptrTilesample.getUpgradeLevel();

			if (ptrTilesample.getAssignedAvatar() != null && ptrTilesample.getAssignedAvatar().GetCurrentOccupiedTile() == ptrTilesample)
			{
				GetMoveButtonDisable(m_ptrUpgradeMenu, true);
				speedButtonEnable(m_ptrUpgradeMenu.transform.FindChild("borderTwo").gameObject,RoomCostHelper.GetSharedInstance().GetRequiredDilithium(isRegionsample,Const.k_Dilithium_Type.kUpgrade));
			}
			else
			{
				GetMoveButtonDisable(m_ptrUpgradeMenu, false);
			}

                if (!MainDriver.g_bIsShipTutorialRunning && ptrTilesample.m_AvatarsWalkingList.Count > 0)
                {
                    m_ptrUpgradeMenu.transform.FindChild("borderTwo").gameObject.GetComponent<UIButton>().disabledColor = Color.grey;
                    m_ptrUpgradeMenu.transform.FindChild("borderTwo").gameObject.GetComponent<UIButton>().UpdateColor(false, true);
                }

			m_ptrUpgradeMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium(isRegionsample,Const.k_Dilithium_Type.kUpgrade).ToString();
			
            List<EventDelegate> sample222 = m_ptrUpgradeMenu.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick;
            AddDeviceBackbuttondelegate(sample222[0]);

		break;
			
		case EventId.EVENT_OFFICERTRAINING_CLICK:
			Hashtable ht5 =(Hashtable) data;
			Tile trainingTile = (Tile)ht5["tile"];
				
			// Training can be picked only when the tile is neither training nor finished.
			if (trainingTile.getTileState() != Tile.ETileState.UnderTraining &&
				trainingTile.getTileState() != Tile.ETileState.TrainingCompleted)
			{
				SetState(EUIState.OfficerTrainingScreen);
				OfficerScrollMenuAction.m_btimerfortap = true;
			}
		break;
			
		case EventId.EVENT_OFFICERTRAINING_BACKCLICK:
		break;
			
		case EventId.EVENT_ACHIEVEMENT_CLICK:
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_PowerDeduction, 1f, false, 1);
			// Achievements are rebuilt into the panel before the state change.
			AchievementManager.GetSharedInstance().RecreateAchievements(m_ptrAchievementPanel);
			SetState(EUIState.AchievementScreen);
		break;
			
		case EventId.EVENT_INITIATE_ROOMDESTRUCTION:
			// Destruction clears m_bIsRoomPlaced, returns to the main menu and enables all active
			// tiles.
			m_bIsRoomPlaced = false;
			SetState (EUIState.MainMenu);
            DisableCollidersforTiles(true);

		break;
			
		case EventId.EVENT_DECONSTRUCTION_PANEL:			
			Hashtable ht7 =(Hashtable) data;
			string  roomId8 = ht7["roomId"].ToString();
			// The probe room cannot be deconstructed while no probes are available
			if (roomId8 == "o1898" && ExplorationControl.SharedInstance().m_AvailableProbes <= 0)
			{
				// The crew-quarter destruction screen is reused for this message, with its text
				// replaced.
				SetState (EUIState.DeconstructionScreenForCrew);
				m_ptrRoomDestructionCrewQuarter.transform.FindChild("CenterAnchor/Text-RoomName").GetComponent<UILabel>().text = ht7["roomname"].ToString();
				m_ptrRoomDestructionCrewQuarter.transform.FindChild("CenterAnchor/Text-CQcannotBeDestroyed").GetComponent<UILabel>().text = "You must have available probes to deconstruct this room.";
			}
			else
			{
				SetState (EUIState.DeconstructionScreen);
				m_ptrRoomDestructionPanel.transform.FindChild("CenterAnchor/Text-RoomName").GetComponent<UILabel>().text = ht7["roomname"].ToString();
			}

		break;

        case EventId.EVENT_DECONSTRUCTIONFORCREW_PANEL:
            // Uses the same crew-quarter panel as the probe case above and the work schedule case
            // below.
            Hashtable ht8 = (Hashtable)data;
            SetState(EUIState.DeconstructionScreenForCrew);
            m_ptrRoomDestructionCrewQuarter.transform.FindChild("CenterAnchor/Text-RoomName").GetComponent<UILabel>().text = ht8["roomname"].ToString();           
            break;

        case EventId.EVENT_DECONSTRUCTIONFORWORSKSCHEDULE_PANEL:
            Hashtable ht800 = (Hashtable)data;
            string roomId800 = ht800["roomId"].ToString();
            SetState(EUIState.DeconstructionScreenForWorkSchedule);
            m_ptrRoomDestructionCrewQuarter.transform.FindChild("CenterAnchor/Text-RoomName").GetComponent<UILabel>().text = ht800["roomname"].ToString();  
            break;
		
		case EventId.EVENT_START_STORY:
		   	SetState(EUIState.Story);
		break;	
		case EventId.EVENT_TOUCH_END:
            if (!MainDriver.g_bIsShipTutorialRunning)
            {
                // A tap closes room menus only when no red alert, away mission, episode or
                // challenge is running.
                if (RedAlertControl.SharedInstance().GetCurrentRedAlert() == null &&
                    AwayMissionControl.SharedInstance().GetCurrentAwayMission() == null &&
                    EpisodeControl.SharedInstance().GetCurrentEpisode() == null &&
                    ChallengeControl.SharedInstance().GetCurrentChallenge() == null)
                {
                    // Any one of these seven room overlays being open is enough to return to the
                    // main menu.
                    if (m_ptrStaticRoomsMenu.activeSelf || m_ptrMoveMenu.activeSelf || m_ptrConstructRoomsMenu.activeSelf || m_ptrUpgradeMenu.activeSelf ||
                        m_ptrTrainRoomsMenu.activeSelf || m_ptrRepair.activeSelf || m_ptrDamage.activeSelf)
                    {
                        SetState(EUIState.MainMenu);
                    }
                    if (m_ptrSickCrewPanel.activeSelf)
                    {
                        // The sick-crew panel stays open when the tap came from its arrow. The
                        // flag is reset after every tap.
                        if (Avatar.GetSickCrewList().Count > 0 && !SickCrewManager.g_bisclickedArrow)
                        {
                            SetState(EUIState.MainMenu);
                        }
                        else if (Avatar.GetSickCrewList().Count == 0)
                        {
                            SetState(EUIState.MainMenu);
                        }
                    }
                    SickCrewManager.g_bisclickedArrow = false;
                }
            }
		break;
			
        // These cases only switch the UI state.
        case EventId.EVENT_HOLODECK_ROOMCLICK:
            SetState(EUIState.HolodeckRoomMenu);
            break;
        case EventId.EVENT_ENABLE_CHEATSCREEN:
                SetState(EUIState.CheatScreen);
            break;
        case EventId.EVENT_NEXTGENERATIONPACK_ENABLE:
            SetState(EUIState.NextGenerationPackScreen);
            break;
        case EventId.EVENT_SERIESPACKSCREEN_ENABLE:
            SetState(EUIState.ShipSeriesScreen);
            break;
        case EventId.EVENT_NEXTGENERATIONSHIPINFO_ENABLE:
            SetState(EUIState.NextGenerationShipInfoScreen);
            break;
        case EventId.EVENT_ORIGINALSERIESSHIPINFO_ENABLE:
            SetState(EUIState.OriginalSeriesShipInfoScreen);
            break;
        case EventId.EVENT_RECRUITSCREEN_ENABLE:
            // A RecruitPanelInfo with no avatar is built over the officer info panels and the
            // recruit bottom bar, and then four left-panel shapes are recoloured.
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
            SetState(EUIState.RecruitScreen);
            m_ptrIrecruitPanelInfo = null;
            m_ptrIrecruitPanelInfo = new RecruitPanelInfo(m_ptrOfficerInfoCenterPanel.transform, m_ptrOfficerInfoLeftPanel.transform, m_ptrCharacterInfoRecruit.transform, null);
            ((UISprite)m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerInfoShape_02").GetComponent<UISprite>()).color = new Color32(163, 79, 136, 255);
            ((UISprite)m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerInfoShape_04").GetComponent<UISprite>()).color = new Color32(163, 79, 179, 255);
            ((UISprite)m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerInfoShape_03").GetComponent<UISprite>()).color = new Color32(210, 145, 172, 255);
            ((UISprite)m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerInfoShape_01").GetComponent<UISprite>()).color = new Color32(222, 161, 194, 255);
            break;

        case EventId.EVENT_SICKOFFICER_INFO_SCREEN:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1);
            SetState(EUIState.SickOfficerInfoScreen);
            // "avatar" must be an Avatar. The same RecruitPanelInfo class shows it with the sick
            // bottom bar.
            Hashtable hashT2 = (Hashtable)data;
            Avatar sickCrewAvatar = (Avatar)hashT2["avatar"];
            m_ptrIrecruitPanelInfo = null;
            m_ptrIrecruitPanelInfo = new RecruitPanelInfo(m_ptrOfficerInfoCenterPanel.transform, m_ptrOfficerInfoLeftPanel.transform, m_ptrCharacterInfoSick.transform, sickCrewAvatar);
            break;

        case EventId.EVENT_SHOW_NOTIFICATIONS:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap, 1, false, 1);
            SetState(EUIState.Notifications);
            break;
        case EventId.EVENT_SHOW_SENDMESSAGE_PANEL:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1, false, 1);
            SetState(EUIState.SendMessage);
            break;

        case EventId.EVENT_SHOW_CREDITS_PANEL:
            SetState(EUIState.Credits);
            break;

        case EventId.EVENT_SHOW_CONTACTUS_PANEL:
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1, false, 1);
            SetState(EUIState.ContactUs);
            break;

        case EventId.EVENT_DISABLE_MOVE_BUTTON:
            break;

        case EventId.EVENT_FB_LIKE:
            // Re-enables the currency buttons through EVENT_ENABLE_CDRP_BUTTONS, and the exit
            // button. Scroll rows come back only when the empty-room menu is open.
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
            EnableExitButton(true);
            if (m_ptrEmptyRoomClickMenu.activeSelf)
            {
                EnableScrollColliders(true);
            }
            break;
		case EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK:
		case EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK:
            // The back action here follows GetCurrentUIState, not m_eState.
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
            AddDeviceBackbuttondelegate(GetCurrentDelegateState(GetCurrentUIState()));
            break;


        case EventId.EVENT_CREW_REACHED_DESTINATION:
            // Crew arriving at a tile unlocks the speed-up on whichever room menu is open, checked
            // in this order.
            if (m_ptrConstructRoomsMenu.gameObject.activeSelf)
            {
                if (!MainDriver.g_bIsShipTutorialRunning)
                {
                    GetMoveButtonDisable(m_ptrConstructRoomsMenu, true);
                    // m_ptrItimer must still hold the timer stored when this menu opened.
                    speedButtonEnable(m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").gameObject, RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)m_ptrItimer.GetTimeRemaining(), Const.k_Dilithium_Type.kBuild));
                }
                else
                {
                    m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").GetComponent<UISprite>().color = new Color32(163, 81, 138, 255);
                }
            }

            else if (m_ptrUpgradeMenu.gameObject.activeSelf)
            {
                
                GetMoveButtonDisable(m_ptrUpgradeMenu, true);
                speedButtonEnable(m_ptrUpgradeMenu.transform.FindChild("borderTwo").gameObject, RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)m_ptrItimer.GetTimeRemaining(), Const.k_Dilithium_Type.kUpgrade));
            }
            else if (m_ptrMoveMenu.gameObject.activeSelf)
            {
                // data is the Tile the crew reached. Only the clicked tile updates the assign
                // button, and only outside the tutorial.
                Tile tile = data as Tile;
                if (!MainDriver.g_bIsShipTutorialRunning && tile == Map.GetClickedTile())
                    GetAssignButtonDisable(m_ptrMoveMenu, true, tile);

            }
            else if (m_ptrRepair.gameObject.activeSelf)
            {
                
                    if (!MainDriver.g_bIsShipTutorialRunning)
                    {
                        GetMoveButtonDisable(m_ptrRepair, true);
                        speedButtonEnable(m_ptrRepair.transform.FindChild("borderTwo").gameObject, RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)m_ptrItimer.GetTimeRemaining(), Const.k_Dilithium_Type.kRepair));
                    }
                
            }
            else if(m_ptrSpecialRoomScreenInfo.gameObject.activeSelf &&
                (Map.GetClickedTile().getTileState() == Tile.ETileState.Upgrading || Map.GetClickedTile().getTileState() == Tile.ETileState.ResourceAssign))
            {
                    // The unlock list comes from resource or trait room info. Other types leave it
                    // empty, so the count is 0. Example: a room at level 2 with three unlock
                    // levels passes the list check, since 2 <= 3.
                    List<int> unlockLevelList = new List<int>();
                    BaseRoom info = Map.GetClickedTile().m_ptrICurrentRoom.m_ptrIRoomInfo;
                    if (info.GetType() == typeof(ResourceRoomInfo))
                        unlockLevelList = ((ResourceRoomInfo)info).upgradeUnlocklevel;
                    else if (info.GetType() == typeof(TraitRoomInfo))
                        unlockLevelList = ((TraitRoomInfo)info).upgradeUnlocklevel;
                    int unlocklevelCount = 0;
                    int selectedRoomLevel = Map.GetClickedTile().getUpgradeLevel();
                    if (unlockLevelList != null)
                        unlocklevelCount = unlockLevelList.Count;

                    if (!MainDriver.g_bIsShipTutorialRunning)
                    {
                        int nextUpgLevel = Map.GetSharedInstance().GetnextUpgradeLevel();
                        // The upgrade is enabled only below the player level and within the room's
                        // list of unlock levels.
                        if (nextUpgLevel < HUDdisplay.g_icurrentLevel && selectedRoomLevel <= unlocklevelCount)
                        {
                            m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;                            
                            if (Map.GetClickedTile().getTileState() == Tile.ETileState.Upgrading)
                            { 
                                m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = new Color32(163, 81, 138, 255);                                    
                            }
                            else if (Map.GetClickedTile().getTileState() == Tile.ETileState.ResourceAssign)
                            {
                                m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = Color.white;
                            }
                        }
                    }
            }
            else if (m_ptrRoomScreenInfo.gameObject.activeSelf)
            {
                // Same checks as the special screen branch, applied when the general room screen
                // is open.
                if (Map.GetClickedTile().getTileState() == Tile.ETileState.Upgrading || Map.GetClickedTile().getTileState() == Tile.ETileState.ResourceAssign)
                {
                    List<int> unlockLevelList = new List<int>();
                    BaseRoom info = Map.GetClickedTile().m_ptrICurrentRoom.m_ptrIRoomInfo;
                    if (info.GetType() == typeof(ResourceRoomInfo))
                        unlockLevelList = ((ResourceRoomInfo)info).upgradeUnlocklevel;
                    else if (info.GetType() == typeof(TraitRoomInfo))
                        unlockLevelList = ((TraitRoomInfo)info).upgradeUnlocklevel;
                    int unlocklevelCount = 0;
                    int selectedRoomLevel = Map.GetClickedTile().getUpgradeLevel();
                    if (unlockLevelList != null)
                        unlocklevelCount = unlockLevelList.Count;

                    if (!MainDriver.g_bIsShipTutorialRunning)
                    {
                        int nextUpgLevel = Map.GetSharedInstance().GetnextUpgradeLevel();
                        if (nextUpgLevel < HUDdisplay.g_icurrentLevel && selectedRoomLevel <= unlocklevelCount)
                        {
                            m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;
                            if (Map.GetClickedTile().getTileState() == Tile.ETileState.Upgrading)
                            {
                                m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = new Color32(163, 81, 138, 255);
                            }
                            else if (Map.GetClickedTile().getTileState() == Tile.ETileState.ResourceAssign)
                            {
                                m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = Color.white;
                            }
                        }
                    }
                }
            }
			break;			
        
		case EventId.EVENT_INVITE_FRIENDS_THROUGH_FACEBOOK:
			Hashtable hashT0 = data as Hashtable;
			int numberOfFriendsInvited = (int)hashT0["noOfFriendsInvited"];
			// Counts above 0 add to the running invite total, which is saved to PlayerPrefs.
			// Negative counts show nothing.
			if(numberOfFriendsInvited > 0)
			{
                // This popup is pointed at ptrUIGameObject, not at m_ptrGameObject.
                GetPopupSharedInstance().m_ptrGameObject = ptrUIGameObject;
                GetPopupSharedInstance().Init();
                GetPopupSharedInstance().okNativePopup("Congratulations", "Your invitation has been sent.", "Ok", string.Empty);
				// Example: 2 friends invited earlier and 3 now give a stored total of 5 under
				// "inviteFriends".
				int invitedList = GetSharedInstance().g_iNumberOfFriendsInvited;
				GetSharedInstance().g_iNumberOfFriendsInvited = (invitedList += numberOfFriendsInvited);
				PlayerPrefs.SetInt("inviteFriends",GetSharedInstance().g_iNumberOfFriendsInvited);
				
				// Assignment "e325" is reported only while it is not among the completed ones. The
				// invite achievement is checked on every invite.
				Hashtable sample = SessionManager.SharedInstance().GetCompletedAssignments();
			        if(!sample.ContainsKey("e325"))
			        {
			            Hashtable ht = new Hashtable();
			            ht.Add("assigncode", "e325");
			            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_FB_LIKE_AND_INVITE_FRIENDS, ht);
			        }
			        AchievementManager.GetSharedInstance().CheckAchievements (Achievements.ACHIEVEMENT_TYPE.FRIEND_INVITE, Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);
			        Debug.Log("Original Facebook Responce");
			}
			else if(numberOfFriendsInvited == 0)
			{
			    // Zero invites shows the failure popup instead of the success one.
			    Debug.Log("numberOfFriendsInvited: " + numberOfFriendsInvited);
                GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = GetSharedInstance().ptrUIGameObject;
                GetSharedInstance().GetPopupSharedInstance().Init();
                GetSharedInstance().GetPopupSharedInstance().okNativePopup("Sorry", "Sending invitation failed.", "Ok", string.Empty);
			}       
	    break;
		}
	}
}
