/*
 * Drives the whole user interface from one state value: StateChange reads m_eState and runs a
 * single switch case that shows or hides panels through SetPanel, sets the main camera culling
 * mask, turns HUD, tile and map colliders on or off, and often binds the device back button to
 * some button's handler. No case resets a common baseline, so what is visible after a call
 * combines this case's changes with whatever earlier states left in place. Several cases read
 * shared singletons (exploration, mission, officer story, character, assignment and map controls)
 * to build or refresh items. Some create helper objects on first entry and reuse them afterwards.
 * The method takes no argument, so m_eState must already hold the target state when it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class UIController : IEventListener
{
	/// <summary>
	/// Applies the interface layout for the current value of m_eState. Each case switches its own
	/// panels on or off and leaves all other panels as they already were, so the result depends on
	/// the state this one replaced. A state that is entered again redoes all of its work, including
	/// any items it builds.
	/// </summary>
	public void StateChange()
	{
		// The switch has no default branch, so a state value without a case changes nothing. That
		// is the same outcome as None, Pause, GameOver, HelpScreen and the other empty cases
		// further down.
		switch (m_eState)
		{
		case EUIState.None:
			break;
		// Probe view for a planet that has not been explored yet. The exploration map stays up,
		// the bottom HUD panel is hidden, and the unexplored panel takes the place of the probing
		// panel before the probe count decides how the engage button looks.
		case EUIState.ExplorationProbe:
			DisableCDRP();
			SetPanel(m_ptrExplorationMapMenu, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrPanelUnexplored, true);
			SetPanel(m_ptrPanelProbing, false);
			// Blinking animations are cleared through the shared TextBlink instance before the
			// probe panel is filled in, with null passed as the argument.
			TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
			// The probing cost is refreshed before the probe count is checked, so both branches
			// below work from the current figures.
			GetSharedInstance().UpdateProbingCost();
			// When no probes are available, the event is raised and the engage button is left in
			// whatever state it was in before. Otherwise the button is reset to its active label
			// and colors.
			if (ExplorationControl.SharedInstance().m_AvailableProbes == 0)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBEREQUIRED_EXPLORATION);
			}
			else
			{
				GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04/Text_engage").GetComponent<UILabel>().text = "ENGAGE";
				// The Color components are given values on a 0–255 scale, while Unity colors
				// normally use 0–1, so these channels go past full intensity.
				GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").GetComponent<UISprite>().color = new Color(241f, 227f, 227f);
				GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().pressed = new Color(255f, 179f, 0f);
				// Enabling the UIButton here matters because the no-probes branch never touches
				// it, so after that branch the button keeps whatever enabled state an earlier
				// visit left.
				GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().enabled = true;
				// The tutorial keeps the collider on BottomPannel_05 turned off. Outside the
				// tutorial it is turned back on here.
				if (!MainDriver.g_bIsShipTutorialRunning)
				{
					GetSharedInstance().m_ptrPanelUnexplored.transform.FindChild("BottomPannel_05").collider.enabled = true;
				}
			}
			// Planets are re-enabled by event only outside the ship tutorial. This happens whether
			// or not probes are available, because it sits outside the probe-count branch.
			if (!MainDriver.g_bIsShipTutorialRunning)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_EXPLORATION_PLANETS);
			}
			// The device back button repeats the first onClick delegate of BottomPannel_05, so
			// that button needs at least one onClick entry.
			AddDeviceBackbuttondelegate(m_ptrPanelUnexplored.transform.FindChild("BottomPannel_05").GetComponent<UIButton>().onClick[0]);
			break;
		// Probe view for a planet whose exploration is already running. The probing panel replaces
		// the unexplored panel and shows a dilithium cost, a time label and a speedup label, all
		// worked out from the clicked planet's system timer.
		case EUIState.ExplorationStartexplored:
			DisableCDRP();
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrExplorationMapMenu, true);
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrPanelProbing, true);
			// isFromSystemComplete is reset to false on every entry into this state.
			// ExplorationSystemCompleted, which shares the probing panel, never sets it.
			GetSharedInstance().isFromSystemComplete = false;
			// The dilithium cost is worked out from the remaining system time of the clicked
			// planet, so a planet must have been clicked before this state is entered.
			int num = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)ExplorationMapMenuAction.g_ptrClickedPlanet.GetSystemTimer().GetTimeRemaining(), Const.k_Dilithium_Type.kStory);
			// Text_Completed is hidden and the cost, icon, time and speedup labels are enabled.
			// This undoes what ExplorationSystemCompleted turns off, because both states share the
			// same probing panel and its children.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_Completed").gameObject.SetActive(false);
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_DilithiumCnt").GetComponent<UILabel>().enabled = true;
			// Example: if GetRequiredDilithium returns 25, the label reads "25". The remaining
			// time is cast to int before the lookup, so any fraction of a time unit is dropped
			// first.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_DilithiumCnt").GetComponent<UILabel>().text = num.ToString();
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_SpriteDil").GetComponent<UISprite>().enabled = true;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Time").GetComponent<UILabel>().enabled = true;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_Speedup").GetComponent<UILabel>().enabled = true;
			// Changing defaultColor takes effect only when UpdateColor is called afterwards. The
			// next line does that right away.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().defaultColor = (Color)new Color32(193, 90, 154, byte.MaxValue);
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().UpdateColor(true, true);
			// As on the unexplored panel, the BottomPannel_05 collider on the probing panel is
			// switched on only outside the ship tutorial. During the tutorial it is left
			// untouched.
			if (!MainDriver.g_bIsShipTutorialRunning)
			{
				GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_05").collider.enabled = true;
			}
			// onClick[0] is read with no count check, so BottomPannel_05 on the probing panel
			// needs at least one click handler, just like its twin on the unexplored panel.
			AddDeviceBackbuttondelegate(m_ptrPanelProbing.transform.FindChild("BottomPannel_05").GetComponent<UIButton>().onClick[0]);
			break;
		// Mission-ready view. The map and the bottom HUD are shown, both probe panels are hidden,
		// the purchase costs on the locked sector overlays are refreshed, and HUD colliders come
		// back on.
		case EUIState.ExplorationMissionReady:
			DisableCDRP();
			SetPanel(m_ptrExplorationMapMenu, true);
			SetPanel(m_ptrMainMenuBottomPanel, true);
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrPanelProbing, false);
			// Sector objects are looked up by name for indices 1 to 6, and index j - 1 is used to
			// read ExplorationInfoCollection. That collection must have at least six entries in
			// the same order as the sectors. The suffix "00" + j only produces three digits while
			// j is a single digit.
			for (int j = 1; j < 7; j++)
			{
				// Example: j = 3 builds the child name "Trexelian Sector 003" under the GridView
				// path, and that sector's cost comes from ExplorationInfoCollection[2].
				string text = "Trexelian Sector 00" + j;
				GameObject gameObject = m_ptrExplorationMapMenu.transform.FindChild("Anchor - BottomLeft/DraggablePanel/GridView/" + text).gameObject;
				// A sector that is missing, or has no locked-purchase child, is skipped. Cost
				// details are filled in only for lock overlays that are currently active.
				if (!(gameObject != null) || !(gameObject.transform.FindChild("LockedScreenPurchase") != null))
				{
					continue;
				}
				GameObject gameObject2 = gameObject.transform.FindChild("LockedScreenPurchase").gameObject;
				if (gameObject2.activeSelf)
				{
					Cost cost = ExplorationInfo.ExplorationInfoCollection[j - 1].cost;
					// The sector's Cost and the transform of its active overlay are handed to
					// ExplorationControl's displayHudCostDetails. Sectors whose overlay is
					// inactive get no call at all.
					ExplorationControl.SharedInstance().displayHudCostDetails(cost, gameObject2.transform);
				}
			}
			// HUD colliders are re-enabled, and the ship view button's first click handler becomes
			// the device back action. Pressing back therefore acts like pressing ship view, and
			// that button needs at least one onClick entry.
			SetHudColliders(true);
			GetSharedInstance().AddDeviceBackbuttondelegate(m_ptrShipviewbtn.GetComponent<UIButton>().onClick[0]);
			break;
		// Completed-system view. It reuses the probing panel and swaps the cost and timer labels
		// for the completed text. It does not call DisableCDRP or touch the exploration map panel,
		// so both keep the state of the previous screen.
		case EUIState.ExplorationSystemCompleted:
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrPanelProbing, true);
			// The probing button is enabled on every entry into this state, and nothing later in
			// the case turns it off again.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().enabled = true;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_DilithiumCnt").GetComponent<UILabel>().enabled = false;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_SpriteDil").GetComponent<UISprite>().enabled = false;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_03/Text_Time").GetComponent<UILabel>().enabled = false;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_Speedup").GetComponent<UILabel>().enabled = false;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_Completed").gameObject.SetActive(true);
			// The default color becomes white and is applied at once with UpdateColor. This
			// replaces the (193, 90, 154) tint that ExplorationStartexplored sets on the same
			// button.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().defaultColor = Color.white;
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().UpdateColor(true, true);
			// In the completed state, the cost, time and speedup labels are hidden and the
			// "completed" text is shown. This reverses what ExplorationStartexplored sets.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UISprite>().color = Color.white;
			// The pressed color uses the same channel values as the engage button on the
			// unexplored panel, so both probe buttons react the same way when pressed.
			GetSharedInstance().m_ptrPanelProbing.transform.FindChild("BottomPannel_04").GetComponent<UIButton>().pressed = new Color(255f, 179f, 0f);
			// As in the start-explored state, the back button repeats the first click handler of
			// BottomPannel_05 on the probing panel.
			AddDeviceBackbuttondelegate(m_ptrPanelProbing.transform.FindChild("BottomPannel_05").GetComponent<UIButton>().onClick[0]);
			break;
		// Ship view, the main HUD state. It hides nearly every other panel by name, restores the
		// saved camera mask, shows the main menu and its bottom panels, and rebuilds the HUD
		// buttons according to the LCARS flag and the video ad setting.
		case EUIState.MainMenu:
			// The ship-view sound loop is restarted only when no challenge is running, so
			// challenge audio is never stopped here.
			if (ChallengeControl.SharedInstance().GetCurrentChallenge() == null)
			{
				SoundManager.SharedInstance.StopAllSounds();
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, 1f, true);
			}
			// m_bIsFromShipView is set to true here and cleared by ExplorationMap, so it records
			// which of these two views was entered most recently.
			m_bIsFromShipView = true;
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrChallengeCharacters, false);
			// All four challenge menu variants are hidden, so coming back from any of them leaves
			// none visible.
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrFederationRoom, false);
			SetPanel(m_ptrTrexilianCantina, false);
			SetPanel(m_ptrStarBase, false);
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, true);
			SetPanel(m_ptrMainMenuBottomRightPanelBG, true);
			SetPanel(m_ptrMainMenuBottomRightPanelBG1, true);
			SetPanel(m_ptrMainMenuBottomPanel, true);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			// The main camera gets back its saved culling mask here. Many other states narrow it
			// to layer mask 1 and rely on this state, or a room state, to restore it.
			camera_main.cullingMask = m_iMainCameraCullingMask;
			// The popup menu panel is shown here, as in the room move and static room states. Hide
			// and the full-screen room states leave it as it was.
			SetPanel(m_ptrPopupMenu, true);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrPowerPanel, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrScreenShotCam, true);
			SetPanel(m_ptrMiniGamePlaybtndisable, false);
			// The LCARS enable button is shown and its disable twin hidden. ExplorationMap does
			// the reverse unless LCARS is on, in which case it swaps them back to this layout.
			SetPanel(m_ptrLcarsEnablebtn, true);
			SetPanel(m_ptrLcarsdisablebtn, false);
			// The probes, ship view, menu, officers and store buttons are hidden first. Only menu,
			// officers and store come back in the LCARS check below, so probes and ship view
			// always stay hidden in this state.
			SetPanel(m_ptrProbesbtn, false);
			SetPanel(m_ptrShipviewbtn, false);
			SetPanel(m_ptrmenubtn, false);
			SetPanel(m_ptrOfficersbtn, false);
			SetPanel(m_ptrStorebtn, false);
			// The LCARS enable button's collider is switched on directly, on its own, apart from
			// the SetPanel call above and the HUD collider call below.
			m_ptrLcarsEnablebtn.collider.enabled = true;
			// The LCARS flag hides the main HUD buttons, because they are switched on only when
			// the flag is off.
			if (!MainMenuAction.getLCARSFlag())
			{
				SetPanel(m_ptrMiniGamePlaybtn, true);
				SetPanel(m_ptrExplorationbtn, true);
				SetPanel(m_ptrActivecrewbtn, true);
				SetPanel(m_ptrmenubtn, true);
				SetPanel(m_ptrOfficersbtn, true);
				SetPanel(m_ptrStorebtn, true);
			}
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrOfficerTrainingPanel, false);
			SetPanel(m_ptrRoomDestructionPanel, false);
			SetPanel(m_ptrRoomDestructionCrewQuarter, false);
			SetPanel(m_ptrAwayMissionCharacterSelectionPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrHolodeckRoommenuPanel, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrVIPofficersPanel, false);
			SetPanel(m_ptrTrainRoomsMenu, false);
			SetPanel(m_ptrUpgradeMenu, false);
			SetPanel(m_ptrCheatPanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrAssignmentsPanel, false);
			SetHudColliders(true);
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrPanelProbing, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			// The assignment badge is set to the number of assignments AssignmentManager returns
			// for the current HUD level. An empty list sets it to 0.
			SetAssignmentcount(AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel()).Count);
			DestroyCheatsPanel();
			// EnableGos(true) pairs with the EnableGos(false) call in MiniGameMenu, which is the
			// only other place this method calls it.
			EnableGos(true);
			m_bMiniGamePanelShow = true;
			// The mini-game play button and the screenshot camera's parent button are re-enabled.
			// This reverses MiniGameMenu and the other states that disable the camera parent
			// button.
			m_ptrMiniGamePlaybtn.GetComponent<UIButton>().enabled = true;
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = true;
			// The video ad button is turned off first and then turned back on only when LCARS is
			// off, so when LCARS is on it stays hidden.
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				SetPanel(m_ptrvideoAd, false);
				m_ptrvideoAd.GetComponent<UIButton>().enabled = false;
				m_ptrvideoAd.transform.FindChild("Vid Symbol").gameObject.SetActive(false);
				if (!MainMenuAction.getLCARSFlag())
				{
					SetPanel(m_ptrvideoAd, true);
					m_ptrvideoAd.GetComponent<UIButton>().enabled = true;
					m_ptrvideoAd.transform.FindChild("Vid Symbol").gameObject.SetActive(true);
				}
			}
			// This is the only case that passes true to UpdateHudButtonsColors. Every other state
			// that calls it passes false.
			UpdateHudButtonsColors(true);
			break;
		// Clears the interface for full-screen content. Every listed panel and HUD button is
		// turned off, the camera mask is narrowed, and main menu colliders are disabled. The probe
		// panels, the popup menu, the mini-game panel and the menu, officers and store buttons are
		// not listed, so they keep their current state.
		case EUIState.Hide:
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrFederationRoom, false);
			SetPanel(m_ptrTrexilianCantina, false);
			SetPanel(m_ptrStarBase, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrRepair, false);
			SetPanel(m_ptrUpgradeMenu, false);
			SetPanel(m_ptrDamage, false);
			// A culling mask of 1 covers only Unity layer 0. The camera stays that way until
			// MainMenu, RoomMoveMenu or StaticRoomsMenu writes m_iMainCameraCullingMask back.
			camera_main.cullingMask = 1;
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrPowerPanel, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrScreenShotCam, false);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrMiniGamePlaybtndisable, false);
			SetPanel(m_ptrLcarsEnablebtn, false);
			SetPanel(m_ptrLcarsdisablebtn, false);
			SetPanel(m_ptrProbesbtn, false);
			SetPanel(m_ptrShipviewbtn, false);
			SetPanel(m_ptrExplorationbtn, false);
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrAwayMissionCharacterSelectionPanel, false);
			SetPanel(m_ptrCheatPanel, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			SetPanel(m_ptrVIPofficersPanel, false);
			SetMainMenuColliders(false);
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = false;
			// The video ad panel is touched only when the ad button feature is active. With the
			// feature off, this state leaves it as it was.
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				SetPanel(m_ptrvideoAd, false);
			}
			break;
		// Mini-game view. The mini-game panel and exit button are shown over the main menu. The
		// bottom-right panels, room menus, map and sick crew panel are hidden, main menu colliders
		// are disabled, and scene objects are turned off with EnableGos(false).
		case EUIState.MiniGameMenu:
		{
			Hashtable hashtable = new Hashtable();
			bool value = false;
			hashtable.Add("isDirect", value);
			SetPanel(m_ptrMiniGamePanel, true);
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrMainMenuBottomRightPanel, false);
			SetPanel(m_ptrMainMenuBottomRightPanelBG, false);
			SetPanel(m_ptrMainMenuBottomRightPanelBG1, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrChallengeBGMenu, false);
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMiniGameExitbtn, true);
			SetPanel(m_ptrScreenShotCam, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			SetMainMenuColliders(false);
			EnableGos(false);
			// The mini-game menu object is created on the first entry only and is then reused.
			if (m_ptrIMiniGameMenu == null)
			{
				// ptrMiniGameGameObject is assigned before Init runs. The Store, Settings and
				// GameHUD setups below follow the same order: assign the object first, then call
				// Init.
				m_ptrIMiniGameMenu = new MiniGameMenu();
				m_ptrIMiniGameMenu.ptrMiniGameGameObject = m_ptrMiniGameMenu;
				m_ptrIMiniGameMenu.Init();
			}
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = false;
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				// The ad button's UIButton is disabled and its symbol hidden, but its panel stays
				// active. MainMenu turns both back on only when LCARS is off.
				m_ptrvideoAd.GetComponent<UIButton>().enabled = false;
				m_ptrvideoAd.transform.FindChild("Vid Symbol").gameObject.SetActive(false);
			}
			UpdateHudButtonsColors(false);
			break;
		}
		// Character selection for an away mission. The selection panel shows over the main menu,
		// most other panels and HUD buttons are hidden, and main menu colliders are disabled.
		case EUIState.AwayMissionCharacterSelectionScreen:
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMainMenuBottomRightBlackBg, false);
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			camera_main.cullingMask = 1;
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrPowerPanel, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrScreenShotCam, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrMiniGamePlaybtndisable, false);
			SetPanel(m_ptrLcarsEnablebtn, false);
			SetPanel(m_ptrLcarsdisablebtn, false);
			SetPanel(m_ptrExplorationbtn, false);
			// Unlike most LCARS checks in this method, this one also hides the two buttons in its
			// else branch. Their visibility therefore never depends on the screen that came
			// before.
			if (!MainMenuAction.getLCARSFlag())
			{
				SetPanel(m_ptrProbesbtn, true);
				SetPanel(m_ptrShipviewbtn, true);
			}
			else
			{
				SetPanel(m_ptrProbesbtn, false);
				SetPanel(m_ptrShipviewbtn, false);
			}
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrAwayMissionCharacterSelectionPanel, true);
			SetPanel(m_ptrFederationRoom, false);
			SetPanel(m_ptrTrexilianCantina, false);
			SetPanel(m_ptrStarBase, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			SetMainMenuColliders(false);
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = false;
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				SetPanel(m_ptrvideoAd, false);
			}
			UpdateHudButtonsColors(false);
			break;
		// Store view. The camera mask is narrowed, the bottom HUD is hidden, the officer, ship,
		// uniform and series panels are closed, and the store panel is shown.
		case EUIState.Store:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrStorePanel, true);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			DisableCDRP();
			// Only HudTopShape_07 loses its collider, so that one top HUD element ignores clicks
			// while the store is open. The other top shapes are left as they were.
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = false;
			// Most overlay states pass false here. ExplorationMap is the only case in this method
			// that passes true.
			EnableExplorationFreeCrewAssignmentsButtons(false);
			// The store object is created and initialised on the first visit only.
			if (m_ptrIStore == null)
			{
				m_ptrIStore = new Store();
				m_ptrIStore.ptrGameObject = m_ptrStorePanel;
				m_ptrIStore.Init();
			}
			break;
		// Holodeck room view. Room menus, damage, repair and sick crew panels are hidden, tile
		// colliders are disabled, and one holodeck item is built for each completed exploration
		// task.
		case EUIState.HolodeckRoomMenu:
			DisableCDRP();
			camera_main.cullingMask = 1;
			SetPanel(m_ptrHolodeckRoommenuPanel, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetMainMenuColliders(true);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrUpgradeMenu, false);
			SetPanel(m_ptrTrainRoomsMenu, false);
			SetPanel(m_ptrRepair, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrSickCrewPanel, false);
			EnableExplorationFreeCrewAssignmentsButtons(false);
			DisableCollidersforTiles(false);
			// Example: with three completed tasks, items are placed at y = 0, -140 and -280 and
			// receive indices 0, 1 and 2. Items from an earlier visit are not removed here.
			for (int i = 0; i < ExplorationControl.SharedInstance().m_pszCompletedTasks.Count; i++)
			{
				// Holodeck items are created every time this state is entered, one per completed
				// task, placed at y = -140 * i. The panel is shown only when at least one task
				// exists; otherwise the "no challenges" label is left visible.
				HolodeckItem holodeckItem = new HolodeckItem(m_ptrHolodeckRoommenuPanel, new Vector3(440f, -(140 * i), 0f), ExplorationControl.SharedInstance().m_pszCompletedTasks[i], i);
			}
			// With zero completed tasks this block is skipped, so the scroll view and the Bottom
			// Panel06 button keep whatever state they had before.
			if (ExplorationControl.SharedInstance().m_pszCompletedTasks.Count > 0)
			{
				m_ptrHolodeckRoommenuPanel.transform.FindChild("CenterPanel/ScrollViewForItems").gameObject.SetActive(true);
				m_ptrHolodeckRoommenuPanel.transform.FindChild("CenterPanel/NoChallenges").gameObject.GetComponent<UILabel>().enabled = false;
				m_ptrHolodeckRoommenuPanel.transform.FindChild("BottomPanel/Bottom Panel06").gameObject.GetComponent<UIButton>().enabled = true;
			}
			break;
		// Cheat screen. The cheat panel is shown, main menu colliders are disabled, and a
		// challenge item is created for every episode, red alert and away mission that MainDriver
		// holds.
		case EUIState.CheatScreen:
		{
			camera_main.cullingMask = 1;
			SetPanel(m_ptrCheatPanel, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetMainMenuColliders(false);
			if (m_ptrIcheatchallengeItem == null)
			{
				// The item builder comes from CheatChallengeItem's shared instance and is cached
				// in m_ptrIcheatchallengeItem the first time it is needed.
				m_ptrIcheatchallengeItem = CheatChallengeItem.GetSharedInstance();
			}
			List<EpisodesInfo> allEpisodes = MainDriver.GetSharedInstance().g_AllEpisodes;
			// All three challenge lists start at y = 0, so episode, red alert and away mission
			// items at the same index get the same position.
			for (int k = 0; k < allEpisodes.Count; k++)
			{
				// Example: the third episode (k = 2) is placed at y = 280. These lists grow
				// upward, while the holodeck list uses negative offsets.
				m_ptrIcheatchallengeItem.CreateChallengeItem(m_ptrCheatPanel, new Vector3(440f, 140 * k, 0f), allEpisodes[k]);
			}
			List<RedAlertInfo> allRedAlerts = MainDriver.GetSharedInstance().g_AllRedAlerts;
			for (int l = 0; l < allRedAlerts.Count; l++)
			{
				m_ptrIcheatchallengeItem.CreateChallengeItem(m_ptrCheatPanel, new Vector3(440f, 140 * l, 0f), allRedAlerts[l]);
			}
			List<AwayMissionInfo> allAwayMissions = MainDriver.GetSharedInstance().g_AllAwayMissions;
			for (int m = 0; m < allAwayMissions.Count; m++)
			{
				m_ptrIcheatchallengeItem.CreateChallengeItem(m_ptrCheatPanel, new Vector3(440f, 140 * m, 0f), allAwayMissions[m]);
			}
			// RegisterEvents runs after all items have been created, and it runs again on each
			// entry, just like the item creation.
			m_ptrIcheatchallengeItem.RegisterEvents();
			break;
		}
		// VIP officers view. The VIP panel replaces the star base. The active crew and exploration
		// buttons come back only when LCARS is off, otherwise they are left as they were.
		case EUIState.VIPofficersScreen:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrVIPofficersPanel, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrStarBase, false);
			if (!MainMenuAction.getLCARSFlag())
			{
				SetPanel(m_ptrBtnActiveCrew, true);
				SetPanel(m_ptrExplorationbtn, true);
			}
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		// Mission info view for officer selection. The HUD is shown around the MissionInfo object,
		// the first mission in officer selection is found and, while its officer list is empty,
		// one card is built for each eligible officer in three groups.
		case EUIState.MissionInfoScreen:
		{
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, true);
			SetPanel(m_ptrExplorationbtn, true);
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrProbesbtn, true);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrPowerPanel, false);
			// The MissionInfo child under the controller's camera anchor is the parent of every
			// officer card and the root used later to find the cost panel.
			GameObject gameObject3 = m_ptrGameObject.transform.FindChild("Camera/Anchor/MissionInfo").gameObject;
			Mission mission = null;
			for (int num8 = 0; num8 < MissionControl.SharedInstance().m_pszMissionList.Count; num8++)
			{
				if (MissionControl.SharedInstance().m_pszMissionList[num8].GetPopUpType() == Mission.PopUpType.Mission_CharacterSelect)
				{
					mission = MissionControl.SharedInstance().m_pszMissionList[num8];
					break;
				}
			}
			// The officer cards are built only while the mission's officer list is empty. Entering
			// this state again reuses the cards from the first visit and does not refresh them.
			if (mission != null && mission.GetMissionOfficers().Count == 0)
			{
				List<Avatar> reservedOfficersList = Avatar.GetReservedOfficersList();
				// The busy list starts with the officers assigned to every mission in the list,
				// not just the selected one. Story officers are appended to it below.
				List<Avatar> listBusyOfficers = new List<Avatar>();
				for (int num9 = 0; num9 < MissionControl.SharedInstance().m_pszMissionList.Count; num9++)
				{
					listBusyOfficers.AddRange(MissionControl.SharedInstance().m_pszMissionList[num9].GetAssignedOfficers());
				}
				for (int num10 = 0; num10 < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; num10++)
				{
					// Story officers are counted as busy when they are neither VIP nor assigned.
					// This takes them out of the reserved group, and the Contains check keeps a
					// duplicate from being added.
					Avatar officerAvatar = OfficerStoryControl.SharedInstance().m_pszOfficerStories[num10].m_officerAvatar;
					if (!officerAvatar.GetVip() && !officerAvatar.GetIsAvatarAssigned() && !listBusyOfficers.Contains(officerAvatar))
					{
						listBusyOfficers.Add(officerAvatar);
					}
				}
				// The reserved list is filtered twice, first against busy officers and then
				// against sick ones, so an officer shows in the reserved group only if they are
				// neither.
				reservedOfficersList.RemoveAll((Avatar x) => listBusyOfficers.Contains(x));
				List<Avatar> allSickOfficers = Avatar.GetAllSickOfficers();
				reservedOfficersList.RemoveAll((Avatar x) => allSickOfficers.Contains(x));
				for (int num11 = 0; num11 < reservedOfficersList.Count; num11++)
				{
					// Officer cards are laid out 280 units apart along x. The groups go in a fixed
					// order: reserved, then busy, then sick. With 3 reserved and 2 busy officers,
					// the first sick card sits at 280 * 5 = 1400.
					MissionOfficers missionOfficers = new MissionOfficers(mission.m_MissionInfo, gameObject3, new Vector3(280 * num11, 0f, 0f), reservedOfficersList[num11], false, false);
					// Every card is also stored in the mission's officer list. That is what makes
					// the Count == 0 check fail on later visits.
					mission.GetMissionOfficers().Add(missionOfficers);
				}
				for (int num12 = 0; num12 < listBusyOfficers.Count; num12++)
				{
					Avatar avatar = listBusyOfficers[num12];
					if (!avatar.GetVip())
					{
						// VIP officers in the busy list still take up a slot in the offset count,
						// even though they are skipped here. As a result, the sick cards that
						// follow are placed after that gap.
						MissionOfficers missionOfficers2 = new MissionOfficers(mission.m_MissionInfo, gameObject3, new Vector3(280 * (reservedOfficersList.Count + num12), 0f, 0f), listBusyOfficers[num12], true, false);
						mission.GetMissionOfficers().Add(missionOfficers2);
					}
				}
				for (int num13 = 0; num13 < allSickOfficers.Count; num13++)
				{
					// Sick cards pass true as the last flag and busy cards pass true as the fifth,
					// while reserved cards pass false for both. The sick list is taken in full, so
					// an officer who is both busy and sick gets a card in each group.
					MissionOfficers missionOfficers3 = new MissionOfficers(mission.m_MissionInfo, gameObject3, new Vector3(280 * (reservedOfficersList.Count + listBusyOfficers.Count + num13), 0f, 0f), allSickOfficers[num13], false, true);
					mission.GetMissionOfficers().Add(missionOfficers3);
				}
			}
			// The selection loop above can leave mission null when no entry in the mission list
			// is in officer selection (Mission_CharacterSelect). The null check above guards only the officer block, so this
			// call also needs such a mission to be in the list.
			bool flag = mission.refreshMissionCostDetails(gameObject3.transform.FindChild("BottomAnchor/Menu/CostPanel"));
			// After the cost panel is refreshed, main menu colliders are turned back on, but the
			// assignments button's collider is switched off directly.
			SetMainMenuColliders(true);
			m_ptrbtnAssignment.collider.enabled = false;
			// The back button is bound by method name to OnClickExplorationMissionBack on the
			// DeviceBackbutton instance, rather than to the first onClick handler of a button.
			EventDelegate item = new EventDelegate(DeviceBackbutton.Instance, "OnClickExplorationMissionBack");
			GetSharedInstance().AddDeviceBackbuttondelegate(item);
			break;
		}
		// Officer story view. The main menu and the bottom-right panel are shown, both probe
		// panels are hidden, main menu colliders come back on, and back is bound to
		// OnClickOfficerStoryBack by name.
		case EUIState.OfficerStoryInfoScreen:
		{
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrPanelProbing, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, true);
			if (!MainMenuAction.getLCARSFlag())
			{
				SetPanel(m_ptrExplorationbtn, true);
				SetPanel(m_ptrActivecrewbtn, true);
			}
			SetMainMenuColliders(true);
			EventDelegate item2 = new EventDelegate(DeviceBackbutton.Instance, "OnClickOfficerStoryBack");
			GetSharedInstance().AddDeviceBackbuttondelegate(item2);
			break;
		}
		// The three deconstruction cases follow one pattern: show a confirmation panel, hide both
		// room info panels, disable main menu colliders and call UpdateHudButtonsColors(false).
		case EUIState.DeconstructionScreen:
			SetPanel(m_ptrRoomDestructionPanel, true);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetMainMenuColliders(false);
			UpdateHudButtonsColors(false);
			break;
		// The crew-quarter and work-schedule variants share m_ptrRoomDestructionCrewQuarter and
		// its one label. Each writes its own message, so the text always matches the state entered
		// last.
		case EUIState.DeconstructionScreenForCrew:
			SetPanel(m_ptrRoomDestructionCrewQuarter, true);
			m_ptrRoomDestructionCrewQuarter.transform.FindChild("CenterAnchor/Text-CQcannotBeDestroyed").GetComponent<UILabel>().text = "Crew Quarter cannot be deconstructed.";
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetMainMenuColliders(false);
			UpdateHudButtonsColors(false);
			break;
		case EUIState.DeconstructionScreenForWorkSchedule:
			SetPanel(m_ptrRoomDestructionCrewQuarter, true);
			m_ptrRoomDestructionCrewQuarter.transform.FindChild("CenterAnchor/Text-CQcannotBeDestroyed").GetComponent<UILabel>().text = "Room Occupied! Crew/Officer is working in the room.";
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetMainMenuColliders(false);
			UpdateHudButtonsColors(false);
			break;
		// Challenge background view. The main menu, empty room, map and teleport panels are hidden
		// and both challenge background panels are shown. Of the four challenge menus, only 1_5_0
		// is hidden.
		case EUIState.ChallengeBGMenu:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBGMenu, true);
			SetPanel(m_ptrChallengeBG, true);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrTeleportingMenu, false);
			break;
		// Officers view. The info, bottom, no-officers and sick panels are hidden, then
		// OfficersMenuAction on the screen shows the avatars. The command-style menus call
		// RestoreAllAvatars when they are opened from this state.
		case EUIState.OfficersScreen:
			SetPanel(m_ptrOfficersScreen, true);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrNoOfficersPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			m_ptrOfficersScreen.GetComponent<OfficersMenuAction>().ShowOfficerAvatars();
			camera_main.cullingMask = 1;
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = false;
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		// Exploration map, the counterpart of MainMenu. It switches the sound loop, shows the map
		// with the main and bottom HUD, hides room, challenge and probe panels, refreshes sector
		// costs, and then applies the LCARS, ad and tutorial rules in that order.
		case EUIState.ExplorationMap:
		{
			if (ChallengeControl.SharedInstance().GetCurrentChallenge() == null)
			{
				SoundManager.SharedInstance.StopAllSounds();
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Astrogator_on_Bridge, 1f, true);
			}
			m_bIsFromShipView = false;
			Hashtable hashtable2 = new Hashtable();
			bool value2 = false;
			hashtable2.Add("isDirect", value2);
			// Sends the popup OK event with isDirect set to false before the exploration map is
			// shown.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK, hashtable2);
			camera_main.cullingMask = 1;
			SetPanel(m_ptrExplorationMapMenu, true);
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrMainMenuBottomPanel, true);
			SetPanel(m_ptrMainMenuBottomRightPanel, true);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrFederationRoom, false);
			SetPanel(m_ptrTrexilianCantina, false);
			SetPanel(m_ptrStarBase, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrScreenShotCam, true);
			// The LCARS buttons are the reverse of MainMenu here, with disable shown and enable
			// hidden. The LCARS-on branch below turns them back to the MainMenu layout.
			SetPanel(m_ptrLcarsEnablebtn, false);
			SetPanel(m_ptrLcarsdisablebtn, true);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrMiniGamePlaybtndisable, true);
			SetPanel(m_ptrExplorationbtn, false);
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrPanelProbing, false);
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrAssignmentsPanel, false);
			SetPanel(m_ptrStorebtn, false);
			SetPanel(m_ptrmenubtn, false);
			SetPanel(m_ptrOfficersbtn, false);
			DisableCDRP();
			// Map colliders are turned on here. AssignmentsScreen, AchievementScreen and
			// AnnouncementShow turn them off, and the two exit states turn them back on.
			SetExplorationMapColliders(true);
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = true;
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_EXPLORATION_PLANETS);
			// Uses the same sector cost refresh as ExplorationMissionReady, so the same rules
			// about count and order apply.
			for (int j = 1; j < 7; j++)
			{
				// Example: j = 6 builds "Trexelian Sector 006", and its cost is read from
				// ExplorationInfoCollection[5].
				string text2 = "Trexelian Sector 00" + j;
				Transform transform = m_ptrExplorationMapMenu.transform.FindChild("Anchor - BottomLeft/DraggablePanel/GridView/" + text2);
				if (!(transform != null) || !(transform.FindChild("LockedScreenPurchase") != null))
				{
					continue;
				}
				GameObject gameObject4 = transform.FindChild("LockedScreenPurchase").gameObject;
				if (gameObject4.activeSelf)
				{
					Cost cost2 = ExplorationInfo.ExplorationInfoCollection[j - 1].cost;
					ExplorationControl.SharedInstance().displayHudCostDetails(cost2, gameObject4.transform);
				}
			}
			SetMainMenuColliders(true);
			EnableExplorationFreeCrewAssignmentsButtons(true);
			// As in ExplorationMissionReady, the back button repeats the ship view button's first
			// click handler.
			GetSharedInstance().AddDeviceBackbuttondelegate(m_ptrShipviewbtn.GetComponent<UIButton>().onClick[0]);
			// When LCARS is on, the exploration controls shown above are undone, so this block
			// must stay after them.
			if (!MainMenuAction.getLCARSFlag())
			{
				SetPanel(m_ptrProbesbtn, true);
				SetPanel(m_ptrShipviewbtn, true);
				if (MainMenuAction.isVideoAdsButtonActivated())
				{
					SetPanel(m_ptrvideoAd, true);
					// With LCARS off and ads active, the ad panel is made visible on the map, but
					// its button stays disabled and its symbol hidden.
					m_ptrvideoAd.GetComponent<UIButton>().enabled = false;
					m_ptrvideoAd.transform.FindChild("Vid Symbol").gameObject.SetActive(false);
				}
			}
			else
			{
				SetPanel(m_ptrProbesbtn, false);
				SetPanel(m_ptrShipviewbtn, false);
				SetPanel(m_ptrLcarsdisablebtn, false);
				SetPanel(m_ptrLcarsEnablebtn, true);
				SetPanel(m_ptrMiniGamePlaybtndisable, false);
			}
			// Dragging the exploration map is locked while the ship tutorial runs or while the
			// screenshot popup is open.
			if (MainDriver.g_bIsShipTutorialRunning || MainMenuAction.g_bscreenshotPopupenable)
			{
				m_ptrExplorationMapMenu.transform.FindChild("Anchor - BottomLeft/DraggablePanel").GetComponent<UIDraggablePanel>().enabled = false;
			}
			else
			{
				m_ptrExplorationMapMenu.transform.FindChild("Anchor - BottomLeft/DraggablePanel").GetComponent<UIDraggablePanel>().enabled = true;
			}
			break;
		}
		// Federation room view. The room panel replaces almost everything, main menu colliders are
		// disabled, and HUD colors are set with false. TrexilianCantina and StarBase go through
		// almost the same list, each showing its own panel instead.
		case EUIState.FederationRoom:
			// currentRoom is written before any panel changes. StarBase never sets it, so after a
			// star base visit it still names the last VIP room entered.
			VIPRoomAction.currentRoom = EUIState.FederationRoom;
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrFederationRoom, true);
			SetPanel(m_ptrTrexilianCantina, false);
			SetPanel(m_ptrStarBase, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			camera_main.cullingMask = 1;
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrPowerPanel, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrScreenShotCam, false);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrMiniGamePlaybtndisable, false);
			SetPanel(m_ptrLcarsEnablebtn, false);
			SetPanel(m_ptrLcarsdisablebtn, false);
			SetPanel(m_ptrProbesbtn, false);
			SetPanel(m_ptrShipviewbtn, false);
			SetPanel(m_ptrExplorationbtn, false);
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrAwayMissionCharacterSelectionPanel, false);
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				SetPanel(m_ptrvideoAd, false);
			}
			SetMainMenuColliders(false);
			// Of the three room states, only this one calls UpdateHudButtonsColors. The cantina
			// and the star base leave HUD colors as they were.
			UpdateHudButtonsColors(false);
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = false;
			break;
		// Cantina view. It uses the same panel list as FederationRoom, with the cantina panel
		// shown and the federation panel hidden.
		case EUIState.TrexilianCantina:
			VIPRoomAction.currentRoom = EUIState.TrexilianCantina;
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrFederationRoom, false);
			SetPanel(m_ptrTrexilianCantina, true);
			SetPanel(m_ptrStarBase, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			camera_main.cullingMask = 1;
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrPowerPanel, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrScreenShotCam, false);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrMiniGamePlaybtndisable, false);
			SetPanel(m_ptrLcarsEnablebtn, false);
			SetPanel(m_ptrLcarsdisablebtn, false);
			SetPanel(m_ptrProbesbtn, false);
			SetPanel(m_ptrShipviewbtn, false);
			SetPanel(m_ptrExplorationbtn, false);
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrAwayMissionCharacterSelectionPanel, false);
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				SetPanel(m_ptrvideoAd, false);
			}
			SetMainMenuColliders(false);
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = false;
			break;
		// Star base view. Besides the shared room list, it also hides the unexplored probe panel
		// and the VIP officers panel, which the other two room states leave alone.
		case EUIState.StarBase:
			SetPanel(m_ptrPanelUnexplored, false);
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrFederationRoom, false);
			SetPanel(m_ptrTrexilianCantina, false);
			SetPanel(m_ptrStarBase, true);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrMainMenuBottomRightPanel, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			camera_main.cullingMask = 1;
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrCommandPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrResearchPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrPowerPanel, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrScreenShotCam, false);
			SetPanel(m_ptrMiniGameExitbtn, false);
			SetPanel(m_ptrMiniGamePlaybtn, false);
			SetPanel(m_ptrMiniGamePlaybtndisable, false);
			SetPanel(m_ptrLcarsEnablebtn, false);
			SetPanel(m_ptrLcarsdisablebtn, false);
			SetPanel(m_ptrProbesbtn, false);
			SetPanel(m_ptrShipviewbtn, false);
			SetPanel(m_ptrExplorationbtn, false);
			SetPanel(m_ptrActivecrewbtn, false);
			SetPanel(m_ptrVIPofficersPanel, false);
			SetPanel(m_ptrAwayMissionCharacterSelectionPanel, false);
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				SetPanel(m_ptrvideoAd, false);
			}
			SetMainMenuColliders(false);
			m_ptrScreenShotCam.transform.parent.gameObject.GetComponent<UIButton>().enabled = false;
			break;
		// Story view hides the main menu, the map, the game HUD and all four challenge menus, and
		// shows nothing in their place.
		case EUIState.Story:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrGameHud, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			break;
		// The four challenge cases differ only in which menu is shown: Challenge shows 1_5_0,
		// Challenge_Starfleet shows 1_5_3, ChallengeOld shows 1_4_0 and ChallengeOld_Starfleet
		// shows 1_4_3.
		case EUIState.Challenge:
			SetPanel(m_ptrChallengeBGMenu, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, true);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			break;
		case EUIState.Challenge_Starfleet:
			SetPanel(m_ptrChallengeBGMenu, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, true);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			break;
		case EUIState.ChallengeOld:
			SetPanel(m_ptrChallengeBGMenu, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, true);
			SetPanel(m_ptrChallengeMenu_1_4_3, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			break;
		case EUIState.ChallengeOld_Starfleet:
			SetPanel(m_ptrChallengeBGMenu, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrChallengeMenu_1_5_0, false);
			SetPanel(m_ptrChallengeMenu_1_5_3, false);
			SetPanel(m_ptrChallengeMenu_1_4_0, false);
			SetPanel(m_ptrChallengeMenu_1_4_3, true);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			break;
		// ChallengeRedalert, ChallengeSucess and HelpScreen make no change to the interface.
		case EUIState.ChallengeRedalert:
			break;
		case EUIState.ChallengeSucess:
			break;
		case EUIState.HelpScreen:
			break;
		// Settings only creates and initialises the Settings object on first entry. It shows and
		// hides no panel.
		case EUIState.Settings:
			if (m_ptrISettings == null)
			{
				m_ptrISettings = new Settings();
				m_ptrISettings.ptrGameObject = m_ptrSettings;
				m_ptrISettings.Init();
			}
			break;
		case EUIState.MenuSettingsScreen:
			SetPanel(m_ptrMenuSettings, true);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrNotificationsPanel, false);
			break;
		// GameHud does the same one-time setup for GameHUD, which receives both the HUD object and
		// the game over object before Init.
		case EUIState.GameHud:
			if (m_ptrIGameHud == null)
			{
				m_ptrIGameHud = new GameHUD();
				m_ptrIGameHud.ptrHudGameObject = m_ptrGameHud;
				m_ptrIGameHud.ptrGameOverGameObject = m_ptrGameOver;
				m_ptrIGameHud.Init();
			}
			break;
		// Room move view. The move menu is shown over the main and popup menus, the saved camera
		// mask is restored, and the boost, assign and reassign buttons are hidden while the
		// non-resource panel is shown.
		case EUIState.RoomMoveMenu:
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrPopupMenu, true);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrMoveMenu, true);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			camera_main.cullingMask = m_iMainCameraCullingMask;
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			// Boost, assign and reassign are hidden and m_ptrNonresource is shown. No other case
			// in this method sets these four again.
			SetPanel(m_ptrBoostbtn, false);
			SetPanel(m_ptrassign, false);
			SetPanel(m_ptrReassign, false);
			SetPanel(m_ptrNonresource, true);
			DisableCDRP();
			break;
		// Static rooms view. It follows the RoomMoveMenu pattern with the static rooms menu shown
		// instead, and leaves the room action buttons untouched.
		case EUIState.StaticRoomsMenu:
			SetPanel(m_ptrTeleportingMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrChallengeBG, false);
			SetPanel(m_ptrChallengeSceneone, false);
			SetPanel(m_ptrMainMenu, true);
			SetPanel(m_ptrPopupMenu, true);
			SetPanel(m_ptrChallengeCharacters, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, true);
			SetPanel(m_ptrSickCrewPanel, false);
			camera_main.cullingMask = m_iMainCameraCullingMask;
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			DisableCDRP();
			break;
		case EUIState.Pause:
			break;
		// Empty room view. The empty-room menu is shown, room and store panels are hidden, top HUD
		// shapes 07 and 08 stop taking clicks, the personnel grid becomes clickable, and the room
		// cost update event is raised last.
		case EUIState.EmptyRoomClickMenu:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			SetPanel(m_ptrEmptyRoomClickMenu, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrUpgradeMenu, false);
			SetPanel(m_ptrTrainRoomsMenu, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			DisableCDRP();
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = false;
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").collider.enabled = false;
			EnableExplorationFreeCrewAssignmentsButtons(false);
			// Turns on colliders for every child of the personnel grid, so any item added to that
			// grid becomes clickable in this state.
			foreach (Transform item3 in m_ptrGridPersonnel.transform)
			{
				item3.collider.enabled = true;
			}
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UPDATE_ROOM_COST);
			break;
		// Officer info opened from the list. The officer arrows and the regular bottom panel are
		// shown, the recruit, VIP and sick variants are hidden, and back calls
		// OnClickCharacterInfoBack.
		case EUIState.OfficerButtonClick:
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrCharacterInfoBottom, true);
			SetPanel(m_ptrOfficerArrows, true);
			SetPanel(m_ptrRecruitArrows, false);
			SetPanel(m_ptrVIPRecruitArrows, false);
			SetPanel(m_ptrCharacterInfoRecruit, false);
			SetPanel(m_ptrCharacterInfoSick, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrCharacterInfoVIPBottom, false);
			SetPanel(m_ptrOfficersInfoPanel, true);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			// The back delegate is bound by name to CharacterInfoClickAction on the info panel, so
			// that component must be present on m_ptrOfficersInfoPanel.
			EventDelegate item4 = new EventDelegate(m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>(), "OnClickCharacterInfoBack");
			GetSharedInstance().AddDeviceBackbuttondelegate(item4);
			break;
		// VIP purchase view. It uses the same info panel with the VIP bottom panel and VIP arrows.
		// When LCARS is off, it brings back the probes and exploration buttons by activating their
		// GameObjects directly instead of calling SetPanel.
		case EUIState.VIPPurchaseButtonClick:
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrCharacterInfoBottom, false);
			SetPanel(m_ptrCharacterInfoVIPBottom, true);
			SetPanel(m_ptrOfficerArrows, false);
			SetPanel(m_ptrRecruitArrows, false);
			SetPanel(m_ptrVIPRecruitArrows, true);
			SetPanel(m_ptrCharacterInfoRecruit, false);
			SetPanel(m_ptrCharacterInfoSick, false);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrOfficersInfoPanel, true);
			if (!MainMenuAction.getLCARSFlag())
			{
				m_ptrProbesbtn.gameObject.SetActive(true);
				m_ptrExplorationbtn.gameObject.SetActive(true);
			}
			DisableCDRP();
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIP_UNLOCKED_COST_CHECK_FOR_BLINK);
			UpdateHudButtonsColors(false);
			// The back-button delegate is added only if the VIP bottom panel actually became
			// active and its back button has a handler.
			if (m_ptrCharacterInfoVIPBottom.activeSelf)
			{
				List<EventDelegate> onClick = m_ptrCharacterInfoVIPBottom.transform.FindChild("CIBBack_Pannel").GetComponent<UIButton>().onClick;
				if (onClick.Count > 0)
				{
					GetSharedInstance().AddDeviceBackbuttondelegate(onClick[0]);
				}
			}
			break;
		// Sick officers view. The sick officers panel is made active first, and only then is its
		// SickCrewPanelMenuAction asked to show the avatars.
		case EUIState.SickOfficersScreen:
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrSickOfficersPanel, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrCharacterInfoSick, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			DisableCDRP();
			m_ptrSickOfficersPanel.GetComponent<SickCrewPanelMenuAction>().ShowSickOfficerAvatars();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		// No-officers view. The no-officers panel is shown and the list, info and sick panels
		// hidden. The bottom HUD panel is not touched.
		case EUIState.NoOfficersScreen:
			SetPanel(m_ptrNoOfficersPanel, true);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		case EUIState.GameOver:
			break;
		// ShipSeriesScreen and NextGenerationPackScreen switch between the series screen and the
		// next generation screen. OfferPackScreen reuses the next generation screen and also hides
		// the bottom HUD panel.
		case EUIState.ShipSeriesScreen:
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipseriesScreen, true);
			SetPanel(m_ptrNextGenerationScreen, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		case EUIState.NextGenerationPackScreen:
			SetPanel(m_ptrNextGenerationScreen, true);
			SetPanel(m_ptrShipseriesScreen, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		case EUIState.OfferPackScreen:
			SetPanel(m_ptrNextGenerationScreen, true);
			DisableCDRP();
			SetPanel(m_ptrMainMenuBottomPanel, false);
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		// The command, power, research and dilithium menus share one template: hide the main menu
		// and the other overlays, show their own panel, restore officer avatars when coming from
		// the officers screen, hide the officer-selection mission popup and every story popup,
		// then narrow the camera mask.
		case EUIState.CommandMenu:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrCommandPanel, true);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrNextGenerationScreen, false);
			SetPanel(m_ptrNextGenerationShipInfo, false);
			SetPanel(m_ptrOfficerTrainingPanel, false);
			SetPanel(m_ptrOriginalSeriesShipInfo, false);
			SetPanel(m_ptrNoOfficersPanel, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrHolodeckRoommenuPanel, false);
			// When leaving the officers screen, the avatars are put back first. The same check
			// appears in every command-style menu.
			if (GetPreviousState() == EUIState.OfficersScreen)
			{
				OfficersMenuAction.RestoreAllAvatars();
			}
			// Only the first mission in officer selection (Mission_CharacterSelect) has its popup hidden, because the loop
			// stops at the first match.
			for (int n = 0; n < MissionControl.SharedInstance().m_pszMissionList.Count; n++)
			{
				if (MissionControl.SharedInstance().m_pszMissionList[n].GetPopUpType() == Mission.PopUpType.Mission_CharacterSelect)
				{
					MissionControl.SharedInstance().m_pszMissionList[n].m_MissionInfoPopUp.SetActive(false);
					break;
				}
			}
			// Every existing story popup is hidden, not just the first. This differs from the
			// mission loop above, which stops at its first match.
			for (int num16 = 0; num16 < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; num16++)
			{
				// Officer stories without an info popup are skipped.
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[num16].m_StoryInfoPopUp != null)
				{
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[num16].m_StoryInfoPopUp.SetActive(false);
				}
			}
			camera_main.cullingMask = 1;
			break;
		// Power menu. It follows the CommandMenu template with the power panel shown.
		case EUIState.PowerMenu:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrPowerPanel, true);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrNextGenerationScreen, false);
			SetPanel(m_ptrNextGenerationShipInfo, false);
			SetPanel(m_ptrOriginalSeriesShipInfo, false);
			SetPanel(m_ptrNoOfficersPanel, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrHolodeckRoommenuPanel, false);
			SetPanel(m_ptrOfficerTrainingPanel, false);
			if (GetPreviousState() == EUIState.OfficersScreen)
			{
				OfficersMenuAction.RestoreAllAvatars();
			}
			for (int num2 = 0; num2 < MissionControl.SharedInstance().m_pszMissionList.Count; num2++)
			{
				if (MissionControl.SharedInstance().m_pszMissionList[num2].GetPopUpType() == Mission.PopUpType.Mission_CharacterSelect)
				{
					MissionControl.SharedInstance().m_pszMissionList[num2].m_MissionInfoPopUp.SetActive(false);
					break;
				}
			}
			for (int num3 = 0; num3 < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; num3++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[num3].m_StoryInfoPopUp != null)
				{
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[num3].m_StoryInfoPopUp.SetActive(false);
				}
			}
			camera_main.cullingMask = 1;
			break;
		// Research menu. It follows the CommandMenu template with the research panel shown.
		case EUIState.ResearchMenu:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrResearchPanel, true);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrNextGenerationScreen, false);
			SetPanel(m_ptrNextGenerationShipInfo, false);
			SetPanel(m_ptrOriginalSeriesShipInfo, false);
			SetPanel(m_ptrNoOfficersPanel, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrOfficerTrainingPanel, false);
			SetPanel(m_ptrHolodeckRoommenuPanel, false);
			if (GetPreviousState() == EUIState.OfficersScreen)
			{
				OfficersMenuAction.RestoreAllAvatars();
			}
			for (int num4 = 0; num4 < MissionControl.SharedInstance().m_pszMissionList.Count; num4++)
			{
				if (MissionControl.SharedInstance().m_pszMissionList[num4].GetPopUpType() == Mission.PopUpType.Mission_CharacterSelect)
				{
					MissionControl.SharedInstance().m_pszMissionList[num4].m_MissionInfoPopUp.SetActive(false);
					break;
				}
			}
			for (int num5 = 0; num5 < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; num5++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[num5].m_StoryInfoPopUp != null)
				{
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[num5].m_StoryInfoPopUp.SetActive(false);
				}
			}
			camera_main.cullingMask = 1;
			break;
		// Dilithium menu. It follows the CommandMenu template and, unlike the other three, also
		// hides m_ptrMenu.
		case EUIState.DilithiumMenu:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrDilithiumPanel, true);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrShipPanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrNextGenerationScreen, false);
			SetPanel(m_ptrNextGenerationShipInfo, false);
			SetPanel(m_ptrOriginalSeriesShipInfo, false);
			SetPanel(m_ptrNoOfficersPanel, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrHolodeckRoommenuPanel, false);
			SetPanel(m_ptrOfficerTrainingPanel, false);
			if (GetPreviousState() == EUIState.OfficersScreen)
			{
				OfficersMenuAction.RestoreAllAvatars();
			}
			for (int num6 = 0; num6 < MissionControl.SharedInstance().m_pszMissionList.Count; num6++)
			{
				if (MissionControl.SharedInstance().m_pszMissionList[num6].GetPopUpType() == Mission.PopUpType.Mission_CharacterSelect)
				{
					MissionControl.SharedInstance().m_pszMissionList[num6].m_MissionInfoPopUp.SetActive(false);
					break;
				}
			}
			for (int num7 = 0; num7 < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; num7++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[num7].m_StoryInfoPopUp != null)
				{
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[num7].m_StoryInfoPopUp.SetActive(false);
				}
			}
			camera_main.cullingMask = 1;
			break;
		// Menu screen. The menu panel is shown, and its sub-screens (social, gallery,
		// achievements, settings, credits, contact) are hidden along with the officer, store and
		// dilithium panels.
		case EUIState.Menu:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrMenu, true);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrAchievementPanel, false);
			SetPanel(m_ptrDilithiumPanel, false);
			SetPanel(m_ptrMenuSettings, false);
			SetPanel(m_ptrCredits, false);
			SetPanel(m_ptrContactUs, false);
			camera_main.cullingMask = 1;
			break;
		// Social menu. The social panel is shown and the send-message panel hidden. The camera
		// mask is left unchanged.
		case EUIState.MenuSocial:
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, true);
			SetPanel(m_ptrGallery, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrSendMessagePanel, false);
			break;
		// Gallery grid view. The gallery panel is shown with the header text "GALLERY", and both
		// share panels have their sprite, label and button disabled.
		case EUIState.Gallery:
		{
			SetPanel(m_ptrGallery, true);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			camera_main.cullingMask = 1;
			GalleryScreenAction.ShowPanel(false, "GALLERY");
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel01/btn_Facebook").GetComponent<UISprite>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel01/Text_Share").GetComponent<UILabel>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel03/btn_Twitter").GetComponent<UISprite>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel03/Text_Share").GetComponent<UILabel>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel01").GetComponent<UIButton>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel03").GetComponent<UIButton>().enabled = false;
			break;
		}
		// Single image view. It opens the same panels as Gallery, but the header shows the image
		// position and only the first share panel is enabled. The second share panel stays off.
		case EUIState.Gallery_ImageClick:
		{
			SetPanel(m_ptrGallery, true);
			SetPanel(m_ptrExplorationMapMenu, false);
			SetPanel(m_ptrMainMenu, false);
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrMenuSocial, false);
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			camera_main.cullingMask = 1;
			int currentImageId = SocialConnect.m_currentImageId;
			int childCount = m_ptrGallery.transform.FindChild("CenterAnchor/DraggablePanel").childCount;
			// The gallery counter reads "current/total", where the total is the number of children
			// under the draggable panel, for example "3/12".
			GalleryScreenAction.ShowPanel(true, currentImageId.ToString() + "/" + childCount);
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel01/btn_Facebook").GetComponent<UISprite>().enabled = true;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel01/Text_Share").GetComponent<UILabel>().enabled = true;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel01").GetComponent<UIButton>().enabled = true;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel03/btn_Twitter").GetComponent<UISprite>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel03/Text_Share").GetComponent<UILabel>().enabled = false;
			m_ptrGallery.transform.FindChild("BottomAnchor/BottomPanel03").GetComponent<UIButton>().enabled = false;
			break;
		}
		// Uniforms view. The store, series, ship and bottom HUD panels are hidden before the
		// uniforms panel is shown.
		case EUIState.UniformsScreen:
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrShipPanel, false);
			EnableExplorationFreeCrewAssignmentsButtons(false);
			SetPanel(m_ptrUniformsPanel, true);
			break;
		// Achievement view. The camera mask is narrowed, the menu is swapped for the achievement
		// panel, and HUD, tile and map colliders are disabled. AchievementScreenExit turns all
		// three back on.
		case EUIState.AchievementScreen:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrAchievementPanel, true);
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			SetExplorationMapColliders(false);
			// This label always shows the Google Play text, whatever the platform.
			m_ptrAchievementPanel.transform.FindChild("LeftPanel/TextGameCenter").GetComponent<UILabel>().text = "GOOGLE PLAY\nACHIEVEMENTS";
			// The heading's font size is set to 50 right after its two-line text is assigned.
			m_ptrAchievementPanel.transform.FindChild("LeftPanel/TextGameCenter").GetComponent<UILabel>().fontSize = 50;
			break;
		case EUIState.AchievementScreenExit:
			SetHudColliders(true);
			DisableCollidersforTiles(true);
			SetExplorationMapColliders(true);
			break;
		// Ships view. The ship panel is shown, and the store, uniforms, series and both ship info
		// panels are hidden.
		case EUIState.ShipsScreen:
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrUniformsPanel, false);
			SetPanel(m_ptrShipPanel, true);
			SetPanel(m_ptrShipseriesScreen, false);
			SetPanel(m_ptrNextGenerationShipInfo, false);
			SetPanel(m_ptrOriginalSeriesShipInfo, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		// Room info view. The room info panel is shown, the move, empty-room and both destruction
		// panels are hidden, the cost block is refreshed, and back is bound to BottomPannel_04.
		case EUIState.RoomScreenInfo:
		{
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrRoomDestructionPanel, false);
			SetPanel(m_ptrRoomDestructionCrewQuarter, false);
			SetPanel(m_ptrRoomScreenInfo, true);
			// The upgrade button is reset to its active look only when the cost refresh returns
			// true, the button is shown, and isCostDetails is set. Otherwise its current
			// appearance is kept.
			bool flag2 = HUDdisplay.GetSharedInstance().refreshCostDetails(m_ptrRoomScreenInfo.transform.FindChild("Pannel/LabBottom/BottomPannel_01"));
			if (flag2 && m_ptrRoomInfoupgradebtn.activeSelf && isCostDetails)
			{
				m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;
				m_ptrRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = Color.white;
				m_ptrRoomInfoupgradebtn.transform.FindChild("Text_Upgrade").GetComponent<UILabel>().text = "UPGRADE";
			}
			SetPanel(m_ptrSpecialRoomScreenInfo, false);
			SetPanel(m_ptrUpgradeMenu, false);
			DisableCDRP();
			SetMainMenuColliders(true);
			// Tile colliders are disabled here, while SpecialRoomScreenInfo never changes them.
			DisableCollidersforTiles(false);
			EnableExplorationFreeCrewAssignmentsButtons(false);
			// The back button reuses the first click handler of BottomPannel_04, if it has one.
			List<EventDelegate> onClick3 = m_ptrRoomScreenInfo.transform.FindChild("Pannel/LabBottom/BottomPannel_04").GetComponent<UIButton>().onClick;
			if (onClick3.Count > 0)
			{
				GetSharedInstance().AddDeviceBackbuttondelegate(onClick3[0]);
			}
			break;
		}
		// Special room info view. It runs the same steps as RoomScreenInfo against the special
		// room panel and its own upgrade button, apart from the tile collider call.
		case EUIState.SpecialRoomScreenInfo:
		{
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrSpecialRoomScreenInfo, true);
			bool flag = HUDdisplay.GetSharedInstance().refreshCostDetails(m_ptrSpecialRoomScreenInfo.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_01"));
			if (flag && m_ptrSpecialRoomInfoupgradebtn.activeSelf && isCostDetails)
			{
				m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UIButton>().enabled = true;
				m_ptrSpecialRoomInfoupgradebtn.gameObject.GetComponent<UISprite>().color = Color.white;
				m_ptrSpecialRoomInfoupgradebtn.transform.FindChild("Text_Upgrade").GetComponent<UILabel>().text = "UPGRADE";
			}
			SetPanel(m_ptrRoomDestructionCrewQuarter, false);
			SetPanel(m_ptrRoomDestructionPanel, false);
			SetPanel(m_ptrEmptyRoomClickMenu, false);
			SetPanel(m_ptrRoomScreenInfo, false);
			SetPanel(m_ptrUpgradeMenu, false);
			DisableCDRP();
			SetMainMenuColliders(true);
			EnableExplorationFreeCrewAssignmentsButtons(false);
			List<EventDelegate> onClick2 = m_ptrSpecialRoomScreenInfo.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_04").GetComponent<UIButton>().onClick;
			if (onClick2.Count > 0)
			{
				GetSharedInstance().AddDeviceBackbuttondelegate(onClick2[0]);
			}
			break;
		}
		// Officer training info view. The training info panel is shown, and the academy search
		// result decides between the train button and the not-found message.
		case EUIState.OfficerTrainScreenInfo:
		{
			SetPanel(m_ptrOfficersInfoPanel, false);
			SetPanel(m_ptrCharacterInfoBottom, false);
			SetPanel(m_ptrOfficerTrainingPanel, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, true);
			SetPanel(m_ptrMainMenuBottomPanel, false);
			EnableExplorationFreeCrewAssignmentsButtons(false);
			// The string "TRAIN" means the academy was found. Any other returned text is shown to
			// the player as the reason.
			string text6 = Map.GetSharedInstance().SearchforStarfleetAcademy();
			if (text6.CompareTo("TRAIN") == 0)
			{
				m_ptrTrainbutton.gameObject.SetActive(true);
				m_ptrStarfleetnotfound.gameObject.SetActive(false);
			}
			else
			{
				m_ptrTrainbutton.gameObject.SetActive(false);
				m_ptrStarfleetnotfound.gameObject.SetActive(true);
				m_ptrStarfleetnotfound.transform.FindChild("Text_NoStarfleet").GetComponent<UILabel>().text = text6;
			}
			DisableCDRP();
			UpdateHudButtonsColors(false);
			break;
		}
		// The original series and next generation ship info screens each show their panel, fill it
		// in once it is active, and then hide the ship list.
		case EUIState.OriginalSeriesShipInfoScreen:
			SetPanel(m_ptrOriginalSeriesShipInfo, true);
			SetOriginalShipInfoValues();
			SetPanel(m_ptrShipPanel, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		case EUIState.NextGenerationShipInfoScreen:
			SetPanel(m_ptrNextGenerationShipInfo, true);
			SetNextGenShipInfoValues();
			SetPanel(m_ptrShipPanel, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			break;
		// Officer training view. Room menus and damage panels are hidden, the officer scroll list
		// is built or extended, the scroll is reset, and the first item is selected.
		case EUIState.OfficerTrainingScreen:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrMainMenuBottomPanel, false);
			SetPanel(m_ptrOfficerTrainingPanel, true);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrUpgradeMenu, false);
			SetPanel(m_ptrTrainRoomsMenu, false);
			SetPanel(m_ptrRepair, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrSickCrewPanel, false);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			DisableCollidersforTiles(false);
			// The officer list is built once and after that only grows. When the roster grows,
			// just the new avatars from index Count onward get scroll items, placed 225 units
			// apart. An avatar that has been removed keeps its item.
			if (m_pszActiveNReserverOfficers == null)
			{
				// The cached list is a copy of the roster, so growth in the roster is detected
				// later by comparing the two counts.
				m_pszActiveNReserverOfficers = new List<Avatar>(CharacterControl.SharedInstance().m_pszOfficerAvatarList);
				for (int num14 = 0; num14 < m_pszActiveNReserverOfficers.Count; num14++)
				{
					OfficerScrollItem officerScrollItem = new OfficerScrollItem(m_ptrOfficerTrainingPanel, new Vector3(225 * num14, 74f, 0f), m_pszActiveNReserverOfficers[num14]);
				}
			}
			else if (m_pszActiveNReserverOfficers.Count < CharacterControl.SharedInstance().m_pszOfficerAvatarList.Count)
			{
				// Example: with 4 officers cached and 6 in the roster, indices 4 and 5 are
				// appended and get items at x = 900 and x = 1125.
				int count2 = m_pszActiveNReserverOfficers.Count;
				for (int num15 = count2; num15 < CharacterControl.SharedInstance().m_pszOfficerAvatarList.Count; num15++)
				{
					m_pszActiveNReserverOfficers.Add(CharacterControl.SharedInstance().m_pszOfficerAvatarList[num15]);
					OfficerScrollItem officerScrollItem2 = new OfficerScrollItem(m_ptrOfficerTrainingPanel, new Vector3(225 * num15, 74f, 0f), m_pszActiveNReserverOfficers[num15]);
				}
			}
			m_ptrOfficerTrainingPanel.transform.FindChild("CenterAnchor/ScrollPanel/ScrollViewForOfficers").GetComponent<UIDraggablePanel>().ResetPosition();
			// Selects the first scroll child as the current officer. At least one officer item
			// must exist, or GetChild(0) fails.
			GameObject gameObject5 = m_ptrOfficerTrainingPanel.transform.FindChild("CenterAnchor/ScrollPanel/ScrollViewForOfficers").GetChild(0).gameObject;
			// ResetColor is given the scroll view, which is the parent of the first item. After
			// that, only this item's disable sprite is set to (55, 115, 167).
			OfficerScrollMenuAction.ResetColor(gameObject5.transform.parent.gameObject);
			// The selected OfficerId is read from the code label of the first scroll item.
			OfficerScrollMenuAction.OfficerId = gameObject5.transform.FindChild("code").GetComponent<UILabel>().text;
			gameObject5.transform.FindChild("disable").GetComponent<UISprite>().color = (Color)new Color32(55, 115, 167, byte.MaxValue);
			Hashtable hashtable3 = new Hashtable();
			// The details event takes its officer from roster index 0, not from the scroll child
			// chosen above. These match only while the two lists keep the same order.
			hashtable3.Add("OfficerId", CharacterControl.SharedInstance().m_pszOfficerAvatarList[0].GetOfficerInfo().code);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISPLAYOFFICER_DETAILS, hashtable3);
			break;
		// Popup menu. Room menus are hidden, then the shared popup is built for MapExpansions'
		// current expansion level and unlock level.
		case EUIState.PopUpMenu:
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrSickCrewPanel, false);
			// The popup is taken from the shared instance and initialised again every time this
			// state is entered, before it is built for the current expansion levels.
			m_ptrIpopUp = GetSharedInstance().GetPopupSharedInstance();
			m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
			m_ptrIpopUp.Init();
			m_ptrIpopUp.CreatePopup(MapExpansions.GetSharedInstance().Expansionlevel, MapExpansions.GetSharedInstance().unlockLevel);
			break;
		// Assignments view. The panel is shown with the bottom HUD, room and probe panels are
		// hidden, the mini-game, camera and curve-background colliders are switched off along with
		// all HUD and map colliders, and planets are disabled by event.
		case EUIState.AssignmentsScreen:
			SetPanel(m_ptrAssignmentsPanel, true);
			SetPanel(m_ptrMoveMenu, false);
			SetPanel(m_ptrConstructRoomsMenu, false);
			SetPanel(m_ptrUpgradeMenu, false);
			SetPanel(m_ptrTrainRoomsMenu, false);
			SetPanel(m_ptrDamage, false);
			SetPanel(m_ptrRepair, false);
			SetPanel(m_ptrStaticRoomsMenu, false);
			SetPanel(m_ptrMainMenuBottomPanel, true);
			SetPanel(m_ptrMainMenuBottomRightPanel, true);
			SetPanel(m_ptrPanelProbing, false);
			SetPanel(m_ptrPanelUnexplored, false);
			// For the mini-game and camera buttons, both the UIButton and the BoxCollider are
			// turned off.
			m_ptrMiniGamePlaybtn.GetComponent<UIButton>().enabled = false;
			m_ptrMiniGamePlaybtn.GetComponent<BoxCollider>().enabled = false;
			m_ptrBtnCamera.GetComponent<UIButton>().enabled = false;
			m_ptrBtnCamera.GetComponent<BoxCollider>().enabled = false;
			m_ptrHudBottomCurveBg.GetComponent<BoxCollider>().enabled = false;
			SetExplorationMapColliders(false);
			SetHudColliders(false);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_EXPLORATION_PLANETS);
			// Which exit button is shown depends on whether the exploration map is active at this
			// moment. The back button follows that same choice.
			if (m_ptrExplorationMapMenu.activeSelf)
			{
				m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/ExitBGExploration").gameObject.SetActive(true);
				m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/ExitBG").gameObject.SetActive(false);
				AddDeviceBackbuttondelegate(m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/ExitBGExploration").GetComponent<UIButton>().onClick[0]);
			}
			else
			{
				m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/ExitBGExploration").gameObject.SetActive(false);
				m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/ExitBG").gameObject.SetActive(true);
				AddDeviceBackbuttondelegate(m_ptrAssignmentsPanel.transform.FindChild("Center Anchor/ExitBG").GetComponent<UIButton>().onClick[0]);
			}
			// Only the ad button's UIButton is disabled here. Its panel and symbol are left as
			// they were.
			if (MainMenuAction.isVideoAdsButtonActivated())
			{
				m_ptrvideoAd.GetComponent<UIButton>().enabled = false;
			}
			// Outside the tutorial, the top HUD buttons get fixed disabled colors and are redrawn
			// right away.
			if (!MainDriver.g_bIsShipTutorialRunning)
			{
				// Each top shape gets its own disabled tint: 05a white, 06 (195, 178, 211), 07
				// (208, 123, 26) and 08 (244, 195, 72).
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().disabledColor = (Color)new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().disabledColor = (Color)new Color32(195, 178, 211, byte.MaxValue);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().disabledColor = (Color)new Color32(208, 123, 26, byte.MaxValue);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().disabledColor = (Color)new Color32(244, 195, 72, byte.MaxValue);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().UpdateColor(false, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().UpdateColor(false, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().UpdateColor(false, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().UpdateColor(false, true);
			}
			break;
		// Sick officer info view. The info panel shows the sick variant with recruit arrows, and
		// back calls OnClickSickOfficerInfoBack.
		case EUIState.SickOfficerInfoScreen:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrCharacterInfoRecruit, false);
			SetPanel(m_ptrCharacterInfoSick, true);
			SetPanel(m_ptrCharacterInfoBottom, false);
			SetPanel(m_ptrOfficerArrows, false);
			SetPanel(m_ptrRecruitArrows, true);
			SetPanel(m_ptrVIPRecruitArrows, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrCharacterInfoVIPBottom, false);
			SetPanel(m_ptrOfficersInfoPanel, true);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			EventDelegate item5 = new EventDelegate(m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>(), "OnClickSickOfficerInfoBack");
			GetSharedInstance().AddDeviceBackbuttondelegate(item5);
			break;
		// Recruit view. It uses the same layout with the recruit variant, and back calls
		// OnClickCharacterInfoBack, as in OfficerButtonClick.
		case EUIState.RecruitScreen:
			camera_main.cullingMask = 1;
			SetPanel(m_ptrOfficersScreen, false);
			SetPanel(m_ptrOfficerTrainingInfoPanel, false);
			SetPanel(m_ptrCharacterInfoRecruit, true);
			SetPanel(m_ptrCharacterInfoSick, false);
			SetPanel(m_ptrCharacterInfoBottom, false);
			SetPanel(m_ptrOfficerArrows, false);
			SetPanel(m_ptrRecruitArrows, true);
			SetPanel(m_ptrVIPRecruitArrows, false);
			SetPanel(m_ptrStorePanel, false);
			SetPanel(m_ptrSickOfficersPanel, false);
			SetPanel(m_ptrCharacterInfoVIPBottom, false);
			SetPanel(m_ptrOfficersInfoPanel, true);
			DisableCDRP();
			EnableExplorationFreeCrewAssignmentsButtons(false);
			EventDelegate item6 = new EventDelegate(m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>(), "OnClickCharacterInfoBack");
			GetSharedInstance().AddDeviceBackbuttondelegate(item6);
			break;
		// Notifications, send message, credits and contact-us each swap one panel for another: the
		// parent screen is hidden and its sub-screen shown.
		case EUIState.Notifications:
			SetPanel(m_ptrMenuSettings, false);
			SetPanel(m_ptrNotificationsPanel, true);
			break;
		case EUIState.SendMessage:
			SetPanel(m_ptrSendMessagePanel, true);
			SetPanel(m_ptrMenuSocial, false);
			break;
		case EUIState.Credits:
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrCredits, true);
			break;
		case EUIState.ContactUs:
			SetPanel(m_ptrMenu, false);
			SetPanel(m_ptrContactUs, true);
			break;
		// AnnouncementShow and AnnouncementExit only switch HUD, tile and map colliders, matching
		// the achievement screen and its exit state.
		case EUIState.AnnouncementShow:
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			SetExplorationMapColliders(false);
			break;
		case EUIState.AnnouncementExit:
			SetHudColliders(true);
			DisableCollidersforTiles(true);
			SetExplorationMapColliders(true);
			break;
		// The screenshot save popup makes no change to the interface.
		case EUIState.ScreenShotSavePopUp:
			break;
		}
	}
}
