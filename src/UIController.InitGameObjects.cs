/*
 * Sets up UIController's UI state in one pass. It first resolves named objects under the active
 * GameUI hierarchy into GameObject fields. It then turns entries of MainDriver's loaded data
 * tables into training, room, ship capability and assignment objects, and places their widgets in
 * the panels it just resolved. Lookups must come first: training popups go into the training info
 * panel, room scroll items into the four category grids, the HUD into the main menu, and
 * achievements into the achievement panel. A missing object path, entity group or master value key
 * throws an exception, which leaves every later step undone.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class UIController : IEventListener
{
	/// <summary>
	/// Object lookups run first and data loading second, because the data steps use panels and
	/// grids found above. Each relative lookup needs its parent field assigned earlier in the
	/// method, so moving a line above its parent's assignment breaks it.
	/// </summary>
	public void InitGameObjects ()
	{
		// GameObject.Find only finds active objects by name. If GameUI is inactive or absent, it
		// returns null and the following .gameObject access throws.
		m_ptrGameObject = GameObject.Find ("GameUI").gameObject;
		// The legacy .camera shortcut returns the Camera component on the GameUI child named
		// Camera. This camera is separate from the scene's main camera below.
		camera_nui = m_ptrGameObject.transform.FindChild ("Camera").camera;
		camera_main = Camera.main;
		// Records the main camera's culling mask as it stands when this method runs. Nothing else
		// in this method reads or changes it.
		m_iMainCameraCullingMask = camera_main.cullingMask; 
		// Paths containing '/' are resolved step by step from the GameUI root. If a segment is
		// missing, FindChild returns null and .gameObject throws a NullReferenceException.
		m_ptrdeviceBackbutton = m_ptrGameObject.transform.FindChild ("Camera/Anchor/DeviceBackButton").gameObject;
		m_ptrMainMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/MainMenuPanel").gameObject;
		m_ptrStorePanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/StorePanel").gameObject;
		m_ptrMiniGameMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/MainMenuPanel").gameObject;
		// This and the following HUD lookups are relative to the main menu panel, so m_ptrMainMenu
		// must already be assigned.
		m_ptrMiniGamePlaybtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/HudBottomShape_01").gameObject;
		m_ptrHudBottomCurveBg = m_ptrMainMenu.transform.FindChild ("Anchor - ButtonsBg/Sprite_DownLeftBg").gameObject;
		m_ptrScreenShotCam = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/HudBottomShape_01a/Cam Symbol").gameObject;
		m_ptrMiniGameExitbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/HudBottomShape_01b").gameObject;
		m_ptrLcarsEnablebtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07").gameObject;
		m_ptrLcarsdisablebtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07a").gameObject;
		m_ptrMainMenuBottomRightBlackBg = m_ptrMainMenu.transform.FindChild ("Anchor - ButtonsBg/Sprite_DownRightBg").gameObject;
		m_ptrProbesbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_06a").gameObject;
		m_ptrShipviewbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_07a").gameObject;
		m_ptrActivecrewbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_06").gameObject;
		m_ptrExplorationbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_07").gameObject;
		m_ptrMiniGamePlaybtndisable = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/HudBottomShape_01c").gameObject;
		m_ptrVIPofficersPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/VIPOfficersScreen").gameObject;
		m_ptrExplorationMapMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/ExplorationMapPanel").gameObject;
		// The path segment and the field name carry different numbers. The field holds whatever
		// object sits at this path.
		m_ptrChallengeMenu_1_4_0 = m_ptrGameObject.transform.FindChild ("Camera/Anchor/Challenge_1_4_1_Panel").gameObject;
		m_ptrChallengeMenu_1_5_0 = m_ptrGameObject.transform.FindChild ("Camera/Anchor/Challenge_1_5_0_Panel").gameObject;
		m_ptrChallengeMenu_1_5_3 = m_ptrGameObject.transform.FindChild ("Camera/Anchor/Challenge_1_5_3_Panel").gameObject;
		m_ptrChallengeMenu_1_4_3 = m_ptrGameObject.transform.FindChild ("Camera/Anchor/Challenge_1_4_3_Panel").gameObject;

		// These room screens sit directly under Camera/Anchor, like the other top-level panels.
		m_ptrFederationRoom = m_ptrGameObject.transform.FindChild ("Camera/Anchor/FederationRoom").gameObject;
		m_ptrTrexilianCantina = m_ptrGameObject.transform.FindChild ("Camera/Anchor/TrexilianCantina").gameObject;
		m_ptrStarBase = m_ptrGameObject.transform.FindChild ("Camera/Anchor/StarBase").gameObject;
		// The bottom HUD bar and its right-hand group are found relative to the main menu, not to
		// the GameUI root.
		m_ptrMainMenuBottomPanel = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel").gameObject;
		m_ptrMainMenuBottomRightPanel = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/BottomRight").gameObject;
		// Resolves the same path as m_ptrMainMenuBottomRightBlackBg, so both fields hold the same
		// GameObject.
		m_ptrMainMenuBottomRightPanelBG = m_ptrMainMenu.transform.FindChild ("Anchor - ButtonsBg/Sprite_DownRightBg").gameObject;
		m_ptrMainMenuBottomRightPanelBG1 = m_ptrMainMenu.transform.FindChild ("Anchor - ButtonsBg/Sprite_DownRightBg1").gameObject;
		m_ptrEmptyRoomClickMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/EmptyRoomClickPanel").gameObject;
		// The four category buttons are looked up under the empty room click menu assigned on the
		// line above.
		m_ptrMenuBtnOperations = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Bottom/Panel/btn_operations").gameObject;
		m_ptrMenuBtnPersonnel = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Bottom/Panel/btn_personnel").gameObject;
		m_ptrMenuBtnScience = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Bottom/Panel/btn_science").gameObject;
		m_ptrMenuBtnSecurity = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Bottom/Panel/btn_security").gameObject;
		// This field holds the Anchor - Center child of the popup panel, not the panel root.
		m_ptrPopupMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/PopUpPanel/Anchor - Center").gameObject;
		// m_ptrMoveMenu is the parent for the border and label lookups that follow, and for the
		// boost and work schedule labels further down.
		m_ptrMoveMenu = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/Panel").gameObject;
		m_ptrassign = m_ptrMoveMenu.transform.FindChild ("borderTwo").gameObject;
		m_ptrReassign = m_ptrMoveMenu.transform.FindChild ("borderReassign").gameObject;
		m_ptrBoostbtn = m_ptrMoveMenu.transform.FindChild ("borderboost").gameObject;
		m_ptrBoostcover = m_ptrMoveMenu.transform.FindChild ("borderOne").gameObject;
		m_ptrUpgradelevelpanel = m_ptrMoveMenu.transform.FindChild ("lbl_UpgradeLevel").gameObject;
		m_ptrRoomtext = m_ptrMoveMenu.transform.FindChild ("lbl_RoomName").gameObject;
		// Static rooms, trains, upgrade and construct panels are siblings under the main menu's
		// bottom anchor.
		m_ptrStaticRoomsMenu = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelStaticRooms").gameObject;
		m_ptrTrainRoomsMenu = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelTrains").gameObject;
		m_ptrUpgradeMenu = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelUpgrade").gameObject;
		m_ptrConstructRoomsMenu = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelConstruct").gameObject;
		// The construct and train panels each have a child at borderTop/lbl_buildTime. The parent
		// differs, so these are separate objects.
		m_ptrRoomConstructTime = m_ptrConstructRoomsMenu.transform.FindChild ("borderTop/lbl_buildTime").gameObject;
		m_ptrAvatrTrain = m_ptrTrainRoomsMenu.transform.FindChild ("borderTop/lbl_buildTime").gameObject;
		// One scroll view per room category. Each one is needed on the next lines to reach its
		// UIGrid.
		m_ptrScrollviewforOperations = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Center/Panel/ScrollViewForOperations").gameObject;
		m_ptrScrollviewforPersonnel = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Center/Panel/ScrollViewForPersonnel").gameObject;
		m_ptrScrollviewforScience = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Center/Panel/ScrollViewForScience").gameObject;
		m_ptrScrollviewforSecurity = m_ptrEmptyRoomClickMenu.transform.FindChild ("Anchor - Center/Panel/ScrollViewForSecurity").gameObject;
		// These four grids become the parents of the room ScrollItems created later in this
		// method.
		m_ptrGridOperations = m_ptrScrollviewforOperations.transform.FindChild ("UIGrid").gameObject;
		m_ptrGridPersonnel = m_ptrScrollviewforPersonnel.transform.FindChild ("UIGrid").gameObject;
		m_ptrGridScience = m_ptrScrollviewforScience.transform.FindChild ("UIGrid").gameObject;
		m_ptrGridSecurity = m_ptrScrollviewforSecurity.transform.FindChild ("UIGrid").gameObject;
		m_ptrOfficersScreen = m_ptrGameObject.transform.FindChild ("Camera/Anchor/OfficerClickPanel").gameObject;
		m_ptrOfficersInfoPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/CharacterInfoPanel").gameObject;
		// The officer bottom panel and the info sub-panels are found under the two officer panels
		// assigned just above.
		m_ptrOfficersBottomPanel = m_ptrOfficersScreen.transform.FindChild ("BottomPannel/BottomPannelTop_Normal").gameObject;
		m_ptrOfficerInfoCenterPanel = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterInfoScreen_Center").gameObject;
		m_ptrOfficerInfoLeftPanel = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterInfoScreen_Left").gameObject;
		m_ptrNoOfficersPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/NoOfficersPanel").gameObject;
		m_ptrCommandPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/CommandPanel").gameObject;
        m_ptrResearchPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/ResearchPanel").gameObject;
        m_ptrPowerPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/PowerPanel").gameObject;
        m_ptrDilithiumPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/DilithiumPurchasePanel").gameObject;
		m_ptrMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/MenuScreen").gameObject;
		m_ptrMenuSettings = m_ptrGameObject.transform.FindChild ("Camera/Anchor/MenuSettings").gameObject;
		m_ptrMenuSocial = m_ptrGameObject.transform.FindChild ("Camera/Anchor/MenuSocial").gameObject;
		m_ptrGallery = m_ptrGameObject.transform.FindChild ("Camera/Anchor/Gallery").gameObject;
		m_ptrSickOfficersPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/SickOfficersScreen").gameObject;
		m_ptrCredits = m_ptrGameObject.transform.FindChild ("Camera/Anchor/CreditsPanel").gameObject;
		m_ptrContactUs = m_ptrGameObject.transform.FindChild ("Camera/Anchor/ContactUsPanel").gameObject;
		m_ptrSendMessagePanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/SendMessagePanel").gameObject;
		m_ptrNotificationsPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/NotificationsPanel").gameObject;
		// Found under the sick officers panel assigned on the line just above.
		m_ptrSickOfficersSubpanel = m_ptrSickOfficersPanel.transform.FindChild ("CenterPannel/AvatarPannel").gameObject;
		m_ptrUniformsPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/SpecialUniformScreen").gameObject;
		m_ptrShipPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/ShipsScreen").gameObject;
		m_ptrShipseriesScreen = m_ptrGameObject.transform.FindChild ("Camera/Anchor/ShipsSeriesScreen").gameObject;
		m_ptrAchievementPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/Achievements").gameObject;
		m_ptrRoomScreenInfo = m_ptrGameObject.transform.FindChild ("Camera/Anchor/RoomScreenInfo").gameObject;
		m_ptrSpecialRoomScreenInfo = m_ptrGameObject.transform.FindChild ("Camera/Anchor/SpecialRoomScreenInfo").gameObject;
		// The regular and special room info screens use different child paths for similar buttons.
		// For example, BottomPannel_03 is the build button here but the upgrade button on the
		// special screen.
		m_ptrRoomInfobuildbtn = m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/BottomPannel_03").gameObject;
		m_ptrRoomInfoupgradebtn = m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/BottomPannel_05").gameObject;
		m_ptrRoomDestructbtn = m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabRight/DeconstructRoom_Pannel").gameObject;
		m_ptrSpecialRoomDestructbtn = m_ptrSpecialRoomScreenInfo.transform.FindChild ("Pannel/UpgradeDetail_Right/DeconstructRoom_Pannel").gameObject;
		m_ptrSpecialRoomInfobuildbtn = m_ptrSpecialRoomScreenInfo.transform.FindChild ("Pannel/UpgradeDetail_Bottom/BottomPannel_05").gameObject;
		m_ptrSpecialRoomInfoupgradebtn = m_ptrSpecialRoomScreenInfo.transform.FindChild ("Pannel/UpgradeDetail_Bottom/BottomPannel_03").gameObject;
		m_ptrSpecialRoomInfoUpgradeTimer = m_ptrSpecialRoomScreenInfo.transform.FindChild ("Pannel/UpgradeDetail_Bottom/BottomPannel_02/Numeric_Time").gameObject;
		m_ptrRoomInfoUpgradeTimer = m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/Text_Time").gameObject;
		// This panel later receives the training popups and is the parent for the not-found and
		// train button lookups.
		m_ptrOfficerTrainingInfoPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/CharacterTrainScreen").gameObject;
		m_ptrOfficerTrainingPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/TrainOfficers").gameObject;
		m_ptrAwayMissionCharacterSelectionPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/AwayMissionCharacterSelectionScreen").gameObject;
		m_ptrRoomDestructionPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/DeconstructionScreenInfo").gameObject;
		// Trailing whitespace on this line has no effect.
		m_ptrMiniGamePanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/MiniGamePanel").gameObject;   
		m_ptrRoomDestructionCrewQuarter = m_ptrGameObject.transform.FindChild ("Camera/Anchor/DestructionforCrewQuarter").gameObject;
		// The boost and work schedule labels live under borderTop of the move menu.
		m_ptrBoostactive = m_ptrMoveMenu.transform.FindChild ("borderTop/lbl_boostactive").gameObject;
		m_ptrBoostInactive = m_ptrMoveMenu.transform.FindChild ("borderTop/lbl_boostInactive").gameObject;
		m_ptrWorkScheduleCompleteTime = m_ptrMoveMenu.transform.FindChild ("borderTop/lbl_WorkScheduleTimer").gameObject;
		m_ptrWorkScheduleText = m_ptrMoveMenu.transform.FindChild ("borderTop/lbl_WorkScheduleText").gameObject;
		m_ptrNonresource = m_ptrMoveMenu.transform.FindChild ("borderNonresource").gameObject;
		m_ptrbtnInfo = m_ptrMoveMenu.transform.FindChild ("borderThree").gameObject;
		m_ptrbtnUpgrade = m_ptrMoveMenu.transform.FindChild ("borderUpgrade").gameObject;
		m_ptrHolodeckRoommenuPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/HolodeckRoomScreen").gameObject;
		m_ptrSickCrewPanel = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/SickbayPanel").gameObject;
		m_ptrCheatPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/CheatChallenges").gameObject;
		// The three scroll views are children of the cheat challenges panel's CenterPanel.
		m_ptrRedalerts = m_ptrCheatPanel.transform.FindChild ("CenterPanel/ScrollViewForRedalerts").gameObject;
		m_ptrAwayMissions = m_ptrCheatPanel.transform.FindChild ("CenterPanel/ScrollViewForAwaymissions").gameObject;
		m_ptrEpisodes = m_ptrCheatPanel.transform.FindChild ("CenterPanel/ScrollViewForEpisodes").gameObject;
		// The upgrade menu, assigned earlier, must exist before its time and level labels can be
		// found.
		m_ptrUpgradeTime = m_ptrUpgradeMenu.transform.FindChild ("borderTop/lbl_buildTime").gameObject;
		m_ptrUpgradelevelUpgradepanel = m_ptrUpgradeMenu.transform.FindChild ("lbl_UpgradeLevel").gameObject;
        // The NextGeneration and OriginalSeries screens are found directly under Camera/Anchor.
        m_ptrNextGenerationScreen = m_ptrGameObject.transform.FindChild("Camera/Anchor/NextGenerationPackScreen").gameObject;
        m_ptrNextGenerationShipInfo = m_ptrGameObject.transform.FindChild("Camera/Anchor/NextGenerationInfoScreen").gameObject;
        m_ptrOriginalSeriesShipInfo = m_ptrGameObject.transform.FindChild("Camera/Anchor/OriginalSeriesInfoScreen").gameObject;

		//Normal Character Info Panel
		m_ptrCharacterInfoBottom = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterInfoScreen_Bottom").gameObject;
		// The recruit, sick and VIP bottoms are alternate sub-panels of the same character info
		// panel.
		m_ptrCharacterInfoRecruit = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterRecruitScreenBottom").gameObject;
		
		m_ptrCharacterInfoSick = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterSickScreenBottom").gameObject;
		
		m_ptrCharacterInfoVIPBottom = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom").gameObject;
		// The three arrow sets share the CharacterInfoScreen_Left parent inside the character info
		// panel.
		m_ptrOfficerArrows = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterInfoScreen_Left/OfficerArrows").gameObject;
		m_ptrRecruitArrows = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterInfoScreen_Left/RecruitArrows").gameObject;
		m_ptrVIPRecruitArrows = m_ptrOfficersInfoPanel.transform.FindChild ("CharacterInfoScreen_Left/VIPRecruitArrows").gameObject;
		m_ptrAssignmentsPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/AssignmentsScreen").gameObject;
		m_ptrPanelProbing = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PannelProbing").gameObject;
		m_ptrPanelUnexplored = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PannelUnexplored").gameObject;
		m_ptrDamage = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelDamage").gameObject;
		m_ptrRepair = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelRepair").gameObject;
		// The repair time label is found under the repair panel from the previous line.
		m_ptrRepairTime = m_ptrRepair.transform.FindChild ("borderTop/lbl_RepairTime").gameObject;
		// This label is a child of HudTopShape_08, the same object stored in m_ptrbtnAssignment
		// below.
		m_ptrassignmentCnt = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_08/Text_AssignmentNo").gameObject;
		m_ptrvideoAd = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/HudBottomShape_01Vid").gameObject;
		m_ptrcommandbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_01").gameObject;
		m_ptrresearchbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_02").gameObject;
		m_ptrpowerbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_03").gameObject;
		m_ptrdilithiumbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_04").gameObject;
		m_ptrStorebtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_03").gameObject;
		m_ptrOfficersbtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_04").gameObject;
		m_ptrmenubtn = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_06").gameObject;
		m_ptrbtnAssignment = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_08").gameObject;
		m_ptrBtnCamera = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/HudBottomPanel/HudBottomShape_01a").gameObject;
        // Resolves the same path as m_ptrActivecrewbtn and m_ptrCrewbtnPanel, so all three fields
        // reference one GameObject.
        m_ptrBtnActiveCrew = m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").gameObject;
		m_ptrBtnXpCount = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_05a").gameObject;
		// Both buttons are in the bottom panel of the training info panel assigned earlier.
		m_ptrStarfleetnotfound = m_ptrOfficerTrainingInfoPanel.transform.FindChild ("Bottom_Pannel/BottomPannel_06").gameObject;
		m_ptrTrainbutton = m_ptrOfficerTrainingInfoPanel.transform.FindChild ("Bottom_Pannel/BottomPannel_04").gameObject;
		// Same path as m_ptrBtnXpCount, so both fields hold the same GameObject.
		m_ptrXpPanel = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_05a").gameObject;
		m_ptrCrewbtnPanel = m_ptrMainMenu.transform.FindChild ("Anchor - Top/Panel/HudTopShape_06").gameObject;
		m_ptrOfficerStorySpeedupPanel = m_ptrMainMenu.transform.FindChild ("Anchor - Bottom/PanelOfficerStorySpeedUp/Panel").gameObject;
		// Uses the same lookup pattern as the m_ptr fields, but assigns the g_ptr-prefixed field.
		g_ptrRateTheAppPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/RateTheApp").gameObject;
		// Called after every lookup above and before any data is loaded.
		InitMaprootObject ();
		
		// Each access goes from entity group to its "entities" table to one entry. A missing group
		// makes the inner cast yield null, and indexing that null throws. A missing entry only
		// yields null through 'as', and that null reaches the constructor.
		Hashtable trainHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc14"])["entities"]) ["o51"] as Hashtable;
		m_ptrIdiplomatic = new OfficerTrainingInfo (trainHash);
		// The add order sets each training's list index: this one is 0, and the combat entry added
		// last is 5.
		m_pszOfficerTrainingInfos.Add (m_ptrIdiplomatic);
		
		// The same three-level lookup in the same group, each time selecting a different entity
		// key.
		trainHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc14"])["entities"]) ["o802"] as Hashtable;
		m_ptrIScientific = new OfficerTrainingInfo (trainHash);
		m_pszOfficerTrainingInfos.Add (m_ptrIScientific);
		
		trainHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc14"])["entities"]) ["o803"] as Hashtable;
		m_ptrIEngineering = new OfficerTrainingInfo (trainHash);
		m_pszOfficerTrainingInfos.Add (m_ptrIEngineering);
		
		trainHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc14"])["entities"]) ["o804"] as Hashtable;
		m_ptrIStarfleet = new OfficerTrainingInfo (trainHash);
		m_pszOfficerTrainingInfos.Add (m_ptrIStarfleet);
		
		trainHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc14"])["entities"]) ["o805"] as Hashtable;
		m_ptrIAdvancedStartfleet = new OfficerTrainingInfo (trainHash);
		m_pszOfficerTrainingInfos.Add (m_ptrIAdvancedStartfleet);
		
		trainHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc14"])["entities"]) ["o18"] as Hashtable;
		m_ptrICombat = new OfficerTrainingInfo (trainHash);
		m_pszOfficerTrainingInfos.Add (m_ptrICombat);
		
		// Creates one popup for every entry in the list, stacked downward 80 units apart: index 0
		// at y 0, index 2 at y -160, index 5 at y -400.
		for (int i = 0; i < m_pszOfficerTrainingInfos.Count; i++) {
			TrainingItem.SharedInstance ().createTrainingPopUp (m_ptrOfficerTrainingInfoPanel, new Vector3 (0, -80 * i, 0), m_pszOfficerTrainingInfos [i]);
		}
		// The "level0" data becomes LevelArrayStructs. HUDdisplay's shared instance must be set
		// with it and the main menu before GetSharedInstance is used on the next line.
		Hashtable m_hashLevel0 = HashTableRetrieval.GetHashTableFromStringCode ("level0");
		m_LevelData = new LevelArrayStructs (m_hashLevel0);
		HUDdisplay.SetSharedInstance (m_ptrMainMenu, m_LevelData);
		HUDdisplay.GetSharedInstance ().IncreaseLevel ();
		// The expansion level data is loaded for the index equal to the current ExpansionCount.
		MapExpansions.GetSharedInstance ().LoadExpansionLevelData (MapExpansions.GetSharedInstance ().ExpansionCount);
		//Directly put all the stuff need to be in m_pszBaseRooms with and ScrollView with and Button
		
		Hashtable roomHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc117"])["entities"]) ["o1858"] as Hashtable;
		// Each of the four room categories is handled the same way. Its rooms are appended to the
		// flat m_pszBaseRooms list and also get a ScrollItem mapped to the room in
		// m_pszRoomsScroll.
		m_RoomDataOperations = new RoomStoreInfo (roomHash);
		for (int i = 0; i < m_RoomDataOperations.associatedRooms.Count; i++) {
			m_pszBaseRooms.Add (m_RoomDataOperations.associatedRooms [i]);
			// Items sit 335 units apart along x in their category's grid: the first room at 0, the
			// third at 670. The counter restarts for each category, since each has its own grid.
			ScrollItem id = new ScrollItem (m_ptrGridOperations, new Vector3 (335 * i, 0, 0), m_RoomDataOperations.associatedRooms [i]);
			m_pszRoomsScroll.Add (id, m_RoomDataOperations.associatedRooms [i]);
		}
		
		roomHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc117"])["entities"]) ["o1856"] as Hashtable;
		m_RoomDataPersonnel = new RoomStoreInfo (roomHash);
		for (int i = 0; i < m_RoomDataPersonnel.associatedRooms.Count; i++) {
			// Personnel rooms are appended after all operations rooms, so m_pszBaseRooms follows
			// category order first, then each category's room order.
			m_pszBaseRooms.Add (m_RoomDataPersonnel.associatedRooms [i]);
			ScrollItem id = new ScrollItem (m_ptrGridPersonnel, new Vector3 (335 * i, 0, 0), m_RoomDataPersonnel.associatedRooms [i]);
			m_pszRoomsScroll.Add (id, m_RoomDataPersonnel.associatedRooms [i]);
		}
		
		// Science rooms go into the science grid with the same 335-unit spacing.
		roomHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc117"])["entities"]) ["o1857"] as Hashtable;
		m_RoomDataScience = new RoomStoreInfo (roomHash);
		for (int i = 0; i < m_RoomDataScience.associatedRooms.Count; i++) {
			m_pszBaseRooms.Add (m_RoomDataScience.associatedRooms [i]);
			ScrollItem id = new ScrollItem (m_ptrGridScience, new Vector3 (335 * i, 0, 0), m_RoomDataScience.associatedRooms [i]);
			m_pszRoomsScroll.Add (id, m_RoomDataScience.associatedRooms [i]);
		}

		// Security rooms are the last category loaded, so they end up at the end of
		// m_pszBaseRooms.
		roomHash = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc117"])["entities"]) ["o1859"] as Hashtable;
		m_RoomDataSecurity = new RoomStoreInfo (roomHash);
		for (int i = 0; i < m_RoomDataSecurity.associatedRooms.Count; i++) {
			m_pszBaseRooms.Add (m_RoomDataSecurity.associatedRooms [i]);
			ScrollItem id = new ScrollItem (m_ptrGridSecurity, new Vector3 (335 * i, 0, 0), m_RoomDataSecurity.associatedRooms [i]);
			m_pszRoomsScroll.Add (id, m_RoomDataSecurity.associatedRooms [i]);
		}
		
		// Every entry in this group becomes a ShipCapabilities. Hashtable key order is
		// unspecified, so the list order is not tied to key order.
		Hashtable capabilitiesHash = ((Hashtable)MainDriver.g_hashEntityGroups ["oc9"])["entities"] as Hashtable;
		// The foreach casts each key to string, and a non-string key would throw
		// InvalidCastException.
		foreach (string id in capabilitiesHash.Keys) {
			m_pszShipCapabilites.Add (new ShipCapabilities (capabilitiesHash [id] as Hashtable));
		}

		// Every quest except the one keyed "e342" becomes an AssignmentsStructData. As above, the
		// list follows Hashtable enumeration order.
		foreach (string id in MainDriver.GetSharedInstance().g_hashQuest.Keys) {
			if(id != "e342"){
				m_pszAssignmentsData.Add (new AssignmentsStructData(MainDriver.GetSharedInstance().g_hashQuest[id] as Hashtable));
			}
		}
		
		// The boost-per-Dilithium master values are copied as unparsed strings into static
		// RoomCostHelper fields. A missing key makes ToString throw on null.
		RoomCostHelper.g_SboostMinperDC_OfficerTraining = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_OfficerTraining"].ToString ();
		RoomCostHelper.g_SboostMinperDC_Upgrade = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_RoomUpgrade"].ToString ();
		RoomCostHelper.g_SboostMinperDC_Repair = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_Repair"].ToString ();
		RoomCostHelper.g_SboostMinperDC_Mission = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_Missions"].ToString ();
		RoomCostHelper.g_SboostMinperDC_Exploration = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_Exploration"].ToString ();
		RoomCostHelper.g_SboostMinperDC_Story = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_Stories"].ToString ();
		RoomCostHelper.g_SboostMinperDC_Build = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_RoomBuild"].ToString ();
		RoomCostHelper.g_SboostMinperDC_InjuredOfficer = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_InjuredOfficers"].ToString ();
		RoomCostHelper.g_SboostMinperDC_SickCrew = MainDriver.GetSharedInstance ().g_hashMasterValue ["boostMinPerDC_SickCrew"].ToString ();
		// HolodeckUnlockCost is stored in a RoomCostHelper field even though it is not a
		// boostMinPerDC value.
		RoomCostHelper.g_SboostMinperDC_HolodeckUnlockCost = MainDriver.GetSharedInstance ().g_hashMasterValue ["HolodeckUnlockCost"].ToString ();
       	// This flag is set to the fixed string "0", not read from master data.
       	m_sUnlockHolodeckOnlyWithDilithium = "0";
		
		// The repair costs are kept as strings in static Const fields, like the boost values
		// above.
		Const.g_SRepairCost_Time = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_time"].ToString ();
		Const.g_SRepairCost_Crew = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_Crew"].ToString ();
		Const.g_SRepairCost_Dilithium = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_Dilithium"].ToString ();
		Const.g_SRepairCost_Power = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_Power"].ToString ();
		Const.g_SRepairCost_Research = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_Research"].ToString ();
		Const.g_SRepairCost_Command = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_Command"].ToString ();
		Const.g_SRepairCost_CheatDilithium = MainDriver.GetSharedInstance ().g_hashMasterValue ["RepairCost_CheatDilithium"].ToString ();

		// The value is parsed as an integer and multiplied by 60; for example, 5 becomes 300. A
		// non-integer string throws FormatException.
		Const.g_SOfficerHealing_Time = int.Parse (MainDriver.GetSharedInstance ().g_hashMasterValue ["OfficerHealingTime"].ToString ()) * 60;
		// Evaluation runs left to right: the value is multiplied by 60 first, then divided by 4,
		// which equals value × 15 with no remainder. For example, 5 gives 300 / 4 = 75.
		Const.g_SCrewHealing_Time = int.Parse (MainDriver.GetSharedInstance ().g_hashMasterValue ["CrewRecoveryCost_Time"].ToString ()) * 60 / 4;

		// Only the text before the first '|' is used; with no '|', the whole string is passed on
		// to HotSpots.
		string szTransporterPadPosition = MainDriver.GetSharedInstance ().g_hashMasterValue ["TransporterPadPositions"].ToString ().Split ('|') [0];
		m_TransporterPadPosition = new HotSpots (szTransporterPadPosition);

		// Needs m_ptrAchievementPanel, which is resolved in the lookup section above.
		AchievementManager.GetSharedInstance ().DisplayAchievements (m_ptrAchievementPanel);
		
		// The popup controller gets the GameUI root before its Init call, so Init runs with that
		// reference already in place.
		m_ptrIpopUp = GetSharedInstance ().GetPopupSharedInstance ();
		m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
		m_ptrIpopUp.Init ();
		
	}
}
