/*
 * Holds the game's user-interface state in one lazily created shared instance. GetSharedInstance
 * builds it on first use: the constructor sets the state to None and looks up the GameUI object.
 * Init then wires up the UI objects, hides the UI, loads saved toggles from PlayerPrefs and
 * registers for events. SetState changes the current state, recording the outgoing state in
 * oldState and in a table keyed by the new state's name before calling StateChange. Update
 * refreshes countdown labels and speed-up costs from the running timer and the clicked tile, locks
 * some buttons while room menus are open, and returns to the main menu when the zoom changes under
 * a room menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class UIController : IEventListener
{
	public static Camera camera_main;
	public static Camera camera_nui = null;
	/// <summary>
	/// Root UI object. The constructor fills it from the scene object named GameUI, and
	/// ptrUIGameObject can replace it.
	/// </summary>
	private GameObject m_ptrGameObject;
	public List<BaseRoom> m_pszBaseRooms = new List<BaseRoom>();
	public List<OfficerTrainingInfo> m_pszOfficerTrainingInfos = new List<OfficerTrainingInfo>();
	public List<ShipCapabilities> m_pszShipCapabilites = new List<ShipCapabilities>();
	public List<AssignmentsStructData> m_pszAssignmentsData = new List<AssignmentsStructData>();
	private Dictionary<ScrollItem,BaseRoom> m_pszRoomsScroll = new Dictionary<ScrollItem,BaseRoom>();

	/// <summary>
	/// Current UI state. SetState writes it after first copying the previous value into oldState.
	/// </summary>
	private UIController.EUIState m_eState;
	private GameHUD m_ptrIGameHud;
	private Settings m_ptrISettings;
    private Store m_ptrIStore;
    private MiniGameMenu m_ptrIMiniGameMenu;
	public GameObject m_ptrdeviceBackbutton;
	private static int m_iMainCameraCullingMask;
	/// <summary>
	/// Defaults to true. Init overwrites it only when the dilithiumUsage preference exists, and
	/// only a stored 1 counts as on.
	/// </summary>
	public bool isDilithiumUsageOn = true;
	/// <summary>
	/// These three notification flags start on. Init replaces each one with its saved PlayerPrefs
	/// value when the key exists, and any stored number other than 1 turns the flag off.
	/// </summary>
	public bool g_bIsTasksNotificationTypeStatus =  true;
	public bool g_bIsAllNotificationTypeStatus = true;
	public bool g_bIsExplorationNotificationTypeStatus = true;
	public string m_sUnlockHolodeckOnlyWithDilithium = "0";
	/// <summary>
	/// IsPopUpOn reports true whenever this reference is non-null, so a popup counts as shown until
	/// the field is set back to null.
	/// </summary>
	public PopUp m_ptrIpopUp;
	public NativePopups m_ptrINativePopUp;
	private UICenterOnChild_Gallery m_ptrCenterOnChild;
	
	private OfficersItem m_ptrIOfficers;
	public OfficerPanelInfo m_ptrIOfficerpanelInfo;
	private RoomScreenInfo m_ptrIScreenInfo;
	private SpecialRoomScreen m_ptrISpecialScreenInfo;

	public GameObject m_ptrMainMenu;
    private GameObject m_ptrGameHud;
    private GameObject m_ptrSettings;
    private GameObject m_ptrGameOver;
	private GameObject m_ptrStorePanel;
	private GameObject m_ptrMiniGameMenu;
	private GameObject m_ptrChallengeBGMenu;
	private GameObject m_ptrExplorationMapMenu;
	public GameObject m_ptrChallengeMenu_1_4_0;
	public GameObject m_ptrChallengeMenu_1_5_0;
    public GameObject m_ptrChallengeMenu_1_5_3;
	public GameObject m_ptrChallengeMenu_1_4_3;
	private GameObject m_ptrChallengeBG;
	private GameObject m_ptrChallengeCharacters;
	private GameObject m_ptrFederationRoom;
	private GameObject m_ptrTrexilianCantina;
	private GameObject m_ptrStarBase;
	private GameObject m_ptrMaprootObject;
	private GameObject m_ptrMiniGameShip;
	private GameObject m_ptrTeleportingMenu;
	private GameObject m_ptrTeleportingGrid;
	public GameObject m_ptrEmptyRoomClickMenu;
	public GameObject m_ptrMainMenuBottomPanel;
	public GameObject m_ptrMainMenuBottomRightPanel;
	public GameObject m_ptrMainMenuBottomRightPanelBG;
	public GameObject m_ptrMainMenuBottomRightPanelBG1;
	private GameObject m_ptrChallengeSceneone;
	public GameObject m_ptrPopupMenu;
	public GameObject m_ptrPopupMenuPanel;
	private GameObject m_ptrTileMap;
	public GameObject m_ptrMoveMenu;
	private GameObject m_ptrRoomtext;
	private GameObject m_ptrStaticRoomsMenu;
	private GameObject m_ptrTrainRoomsMenu;
	private GameObject m_ptrUpgradeMenu;
	public GameObject m_ptrConstructRoomsMenu;
	public GameObject m_ptrRoomScreenInfo;
	public GameObject m_ptrRoomDestructionPanel;
	private GameObject m_ptrRoomConstructTime;
	private GameObject m_ptrAvatrTrain;
	private GameObject m_ptrUpgradeTime;
	private GameObject m_ptrRepairTime;
	private GameObject m_ptrGridOperations;
	private GameObject m_ptrGridPersonnel;
	private GameObject m_ptrGridScience;
	private GameObject m_ptrGridSecurity;
	private GameObject m_ptrOfficersScreen;
	private GameObject m_ptrOfficersBottomPanel;
	public GameObject m_ptrOfficersInfoPanel;
	private GameObject m_ptrNoOfficersPanel;
	private GameObject m_ptrIconmediPack;
	private GameObject m_ptrIconfire;
	public GameObject m_ptrOfficerInfoCenterPanel;
	public GameObject m_ptrOfficerInfoLeftPanel;
	private GameObject m_ptrCommandPanel;
	private GameObject m_ptrResearchPanel;
	private GameObject m_ptrPowerPanel;
	private GameObject m_ptrDilithiumPanel;
	private GameObject m_ptrMenu;
	private GameObject m_ptrMenuSettings;
	private GameObject m_ptrSickOfficersSubpanel;
	public GameObject m_ptrMenuSocial;
	public GameObject m_ptrAssignmentsPanel;
	private GameObject m_ptrCredits;
	private GameObject m_ptrContactUs;
	private GameObject m_ptrGallery;
	private GameObject m_ptrSickOfficersPanel;
	private GameObject m_ptrSendMessagePanel;
	private GameObject m_ptrNotificationsPanel;
	public GameObject m_ptrSickCrewPanel;
	public GameObject m_ptrSpecialRoomScreenInfo;
	private GameObject m_ptrProbesbtn;
	private GameObject m_ptrShipviewbtn;
	private GameObject m_ptrActivecrewbtn;
	private GameObject m_ptrExplorationbtn;
	private GameObject m_ptrMiniGamePlaybtn;
	private GameObject m_ptrMiniGameExitbtn;
	private GameObject m_ptrLcarsdisablebtn;
	private GameObject m_ptrLcarsEnablebtn;
	private GameObject m_ptrMiniGamePlaybtndisable;
	private GameObject m_ptrScreenShotCam;
	private GameObject m_ptrUniformsPanel;
	private GameObject m_ptrShipPanel;
	private GameObject m_ptrAchievementPanel;
	private GameObject m_ptrcommandbtn;
	private GameObject m_ptrresearchbtn;
	private GameObject m_ptrpowerbtn;
	private GameObject m_ptrdilithiumbtn;
	private GameObject m_ptrmenubtn;
	private GameObject m_ptrOfficersbtn;
	private GameObject m_ptrStorebtn;
	private GameObject m_ptrShipseriesScreen;
	private GameObject m_ptrbtnAssignment;
	private GameObject m_ptrBtnActiveCrew;
	private GameObject m_ptrBtnXpCount;
	private GameObject m_ptrBtnCamera;
	private GameObject m_ptrRoomInfobuildbtn;
	private GameObject m_ptrRoomInfoupgradebtn;
	private GameObject m_ptrRoomDestructbtn;
	private GameObject m_ptrSpecialRoomDestructbtn;
	private GameObject m_ptrRoomDestructionCrewQuarter;
	private GameObject m_ptrSpecialRoomInfobuildbtn;
	private GameObject m_ptrSpecialRoomInfoupgradebtn;
	private GameObject m_ptrSpecialRoomInfoUpgradeTimer;
	private GameObject m_ptrRoomInfoUpgradeTimer;
	public GameObject m_ptrAwayMissionCharacterSelectionPanel;

	private int m_ptrChallengeID;
	/// <summary>
	/// Backing field for the shared instance. GetSharedInstance creates it on the first call and
	/// returns that same object on every later call.
	/// </summary>
	private static UIController m_ptrIUIcontroller;
	/// <summary>
	/// Timer that Update mirrors into the construction, training, upgrade and repair labels and
	/// into the speed-up cost. GetRunningTimer returns it, and while it is null none of those
	/// labels are refreshed.
	/// </summary>
	private Timer m_ptrItimer;
    private Tile m_ptrItile;
    private CheatChallengeItem m_ptrIcheatchallengeItem;

    private RoomTrainingCompleted m_ptrIroomTrainComleted;
    private RecruitPanelInfo m_ptrIrecruitPanelInfo;
    private SickOfficerItem m_ptrIsickOfficers;
    private UnlockingScrollItems m_ptrUnlockScrollItems;

    public RoomStoreInfo m_RoomDataOperations;
    public RoomStoreInfo m_RoomDataPersonnel;
    public RoomStoreInfo m_RoomDataScience;
    public RoomStoreInfo m_RoomDataSecurity;

    private OfficerTrainingInfo m_ptrIdiplomatic;
    private OfficerTrainingInfo m_ptrIScientific;
    private OfficerTrainingInfo m_ptrIEngineering;
    private OfficerTrainingInfo m_ptrIStarfleet;
    private OfficerTrainingInfo m_ptrIAdvancedStartfleet;
    private OfficerTrainingInfo m_ptrICombat;

    private RoomExpansion m_tempRoomExpan;
    private ShipCapabilities m_tempShipCapability;

    public LevelArrayStructs m_LevelData;

    private Assignments m_ptrIassignments;
    private TranspoterRoomManager m_ptrIVIProomManager;

	private List<Avatar> m_pszActiveNReserverOfficers;

	public GameObject m_ptrOfficerTrainingInfoPanel;
	private GameObject m_ptrOfficerTrainingPanel;
	private GameObject m_ptrOriginalSeriesShipInfo; 
	private GameObject m_ptrNextGenerationShipInfo;
	public GameObject m_ptrBoostactive;
	public GameObject m_ptrBoostInactive;
	public GameObject m_ptrHolodeckRoommenuPanel;
	public GameObject m_ptrVIPofficersPanel;
	public GameObject m_ptrCheatPanel;
	public GameObject m_ptrbtnInfo;
	public GameObject m_ptrbtnUpgrade;
	public GameObject m_ptrWorkScheduleCompleteTime;
	public GameObject m_ptrWorkScheduleText;

	/// <summary>
	/// One scroll view per room category. EnableSelectionColor checks them in a fixed order and
	/// highlights the button of the first one that is active.
	/// </summary>
	private static GameObject m_ptrScrollviewforOperations;
	private static GameObject m_ptrScrollviewforPersonnel;
	private static GameObject m_ptrScrollviewforScience;
	private static GameObject m_ptrScrollviewforSecurity;

	private GameObject m_ptrRedalerts;
	private GameObject m_ptrAwayMissions;
	private GameObject m_ptrEpisodes;
	private GameObject m_ptrUpgradelevelpanel;
	private GameObject m_ptrUpgradelevelUpgradepanel;
	private GameObject m_ptrNextGenerationScreen;
	private GameObject m_ptrCharacterInfoBottom;
	private GameObject m_ptrCharacterInfoRecruit;
	private GameObject m_ptrCharacterInfoSick;
	private GameObject m_ptrCharacterInfoVIPBottom;
	private GameObject m_ptrRecruitArrows;
	private GameObject m_ptrOfficerArrows;
	private GameObject m_ptrVIPRecruitArrows;
	public GameObject m_ptrPanelProbing;
	public GameObject m_ptrPanelUnexplored;
	private GameObject m_ptrassign;
	private GameObject m_ptrReassign;
	private GameObject m_ptrBoostbtn;
	private GameObject m_ptrBoostcover;
	private GameObject m_ptrNonresource;
	private string roomId;
	private GameObject m_ptrDamage;
	private GameObject m_ptrRepair;
	private GameObject m_ptrassignmentCnt;
	private GameObject m_ptrStarfleetnotfound;
	private GameObject m_ptrTrainbutton;
	private GameObject m_ptrXpPanel;
	private GameObject m_ptrCrewbtnPanel;
	private GameObject m_ptrMenuBtnOperations;
	private GameObject m_ptrMenuBtnPersonnel;
	private GameObject m_ptrMenuBtnScience;
	private GameObject m_ptrMenuBtnSecurity;
	private GameObject m_ptrMiniGamePanel;
	public GameObject m_ptrHudBottomCurveBg;
	private GameObject m_ptrOfficerStorySpeedupPanel;
	private GameObject m_ptrMainMenuBottomRightBlackBg;
	public GameObject g_ptrRateTheAppPanel;

	private Timer m_popupTimer;
	public HotSpots m_TransporterPadPosition;
	public GameObject m_ptrvideoAd;
	public bool isRoomInfo;
	public bool isRoomStore;
	public bool isFromHolodeckPopUp;
	public bool isFromRoomStore;
	public bool isFromRoomInfo;
	public bool isFromPlanetaryView;
	public bool isFromSystemComplete;
	public bool _isRoomCanUpgrade;
	public bool isOfficerStorySpeedPanelDisplayed;
	public bool isHolodeckUnlock;
	public bool isFromRoomUpgradeSpeedUp;
	public bool m_bIsRateTheAppScreen;
	public bool isCostDetails;
	public GameObject m_ptrhullShip1;
	/// <summary>
	/// While true, Update leaves the upgrade countdown labels on both room info screens untouched,
	/// even if the clicked tile is upgrading.
	/// </summary>
	private bool m_IsRoomUpgrade;
	public bool m_bIsRoomPlaced;
	public bool m_bIsFromHolodeckPopupLike;
	public bool m_bIsFromAssignmentsLike;
	public static bool m_bIsFromShipView;
	public int g_iNumberOfFriendsInvited;
	private Timer quitPromptTimerDestroy;

	/// <summary>
	/// The state that was current before the latest SetState call; GetPreviousState() with no
	/// argument returns it.
	/// </summary>
	private UIController.EUIState oldState;
	private OfficerTrainingInfo tempInfo;
	private bool m_bMiniGamePanelShow;

	public bool holodeckunlock;
	private int boostCost;
	public bool m_bVIPIconZoomed;
	public bool m_bisVIPiconplaced;

	private GameObject m_ptrVIPTextImage;

	private bool fireExtrasKeys;



	public Dictionary<UIController.EUIState, EventDelegate> m_pszEventdelegateSave = new Dictionary<UIController.EUIState, EventDelegate>();
	/// <summary>
	/// Maps a state's enum name to the name of the state that was active the last time SetState
	/// entered it. Re-entering a state overwrites its entry, so after SetState(A) then SetState(B)
	/// the entry "B" holds "A".
	/// </summary>
	private Hashtable m_pszSetpreviousState = new Hashtable();

	/// <summary>
	/// Calls SetState(None) before anything else, so the default value m_eState holds on a new
	/// object is recorded as None's predecessor. StateChange also runs here, before Init has set
	/// anything up.
	/// </summary>
	public UIController()
	{
		SetState(UIController.EUIState.None);
        // GameObject.Find searches by name and returns null when no object matches, in which case
        // the root stays null. The achievement flag is switched on in the same branch.
        if (m_ptrGameObject == null)
        {
            m_ptrGameObject = GameObject.Find("GameUI");
			AchievementManager.GetSharedInstance().m_CanShowAchievement = true;
        }
    }

    public GameObject ptrUIGameObject
    {
        get
        {
            return m_ptrGameObject;
        }
        set
        {
            m_ptrGameObject = value;
        }
    }

    /// <summary>
    /// Creates the controller on the first call and afterwards returns that one instance. Update
    /// itself reads the current state through this accessor.
    /// </summary>
    public static UIController GetSharedInstance()
    {
        if (m_ptrIUIcontroller == null)
        {
           m_ptrIUIcontroller = new UIController();
        }
        return m_ptrIUIcontroller;
    }

    void 	Start()
    {
    }

    /// <summary>
    /// Call this after construction. InitGameObjects runs before SetState(Hide), so the StateChange
    /// that follows sees whatever InitGameObjects prepared. Saved settings load next, and
    /// RegisterEvents runs last.
    /// </summary>
    public void Init()
    {
        InitGameObjects();
		SetState(UIController.EUIState.Hide);
		// Each setting is read only if its key exists, so the field defaults survive a first
		// launch. A stored 1 maps to true and any other number to false; a saved 0 and a saved 2
		// both give false.
		if(PlayerPrefs.HasKey("dilithiumUsage"))
		{
			isDilithiumUsageOn =  PlayerPrefs.GetInt("dilithiumUsage")==1 ? true : false;
		}
		if(PlayerPrefs.HasKey("explorationNotifications"))
		{
			g_bIsExplorationNotificationTypeStatus =  PlayerPrefs.GetInt("explorationNotifications")==1? true : false;
		}
		if(PlayerPrefs.HasKey("tasksNotifications"))
		{
			g_bIsTasksNotificationTypeStatus =  PlayerPrefs.GetInt("tasksNotifications")==1 ? true : false;
		}
		if(PlayerPrefs.HasKey("allNotification"))
		{
			g_bIsAllNotificationTypeStatus =  PlayerPrefs.GetInt("allNotification")==1 ? true : false;
		}
		// The invite count keeps its default of 0 when it was never saved.
		if(PlayerPrefs.HasKey("inviteFriends"))
		{
			g_iNumberOfFriendsInvited = PlayerPrefs.GetInt("inviteFriends");
		}
		// Holodeck unlock status comes from the session on every Init, not from PlayerPrefs.
		isHolodeckUnlock = SessionManager.SharedInstance().GetHolodeckUnlockStatus();
		RegisterEvents();
    }

    public Timer GetRunningTimer()
    {
        return m_ptrItimer;
    }

    /// <summary>
    /// Refreshes time-dependent UI in a fixed order: timer labels, the crew-room countdown, room
    /// info upgrade timers, button locks, the recruit panel, the HUD, zoom handling and finally the
    /// officer panel.
    /// </summary>
    public void Update()
    {
		
        // All four countdown labels get the same formatted text. Only the first active menu among
        // upgrade, training and construction then gets its speed-up cost. That cost is priced from
        // the remaining time cast to int (59.9 becomes 59) with the dilithium type matching that
        // menu.
        if (m_ptrItimer != null)
        {
            m_ptrRoomConstructTime.GetComponent<UILabel>().text = m_ptrItimer.GetFormattedTimeRemaining().formattedTime;
            m_ptrAvatrTrain.GetComponent<UILabel>().text = m_ptrItimer.GetFormattedTimeRemaining().formattedTime;
            m_ptrUpgradeTime.GetComponent<UILabel>().text = m_ptrItimer.GetFormattedTimeRemaining().formattedTime;
			m_ptrRepairTime.GetComponent<UILabel>().text = m_ptrItimer.GetFormattedTimeRemaining().formattedTime;
			if (m_ptrUpgradeMenu.gameObject.activeSelf)
			{
				m_ptrUpgradeMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)(m_ptrItimer.GetTimeRemaining ()),Const.k_Dilithium_Type.kUpgrade).ToString();
			}
			else if (m_ptrTrainRoomsMenu.gameObject.activeSelf)
			{
				m_ptrTrainRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)(m_ptrItimer.GetTimeRemaining ()),Const.k_Dilithium_Type.kOfficerTraining).ToString();
			}
			else if (m_ptrConstructRoomsMenu.gameObject.activeSelf)
			{
				m_ptrConstructRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)(m_ptrItimer.GetTimeRemaining ()),Const.k_Dilithium_Type.kBuild).ToString();
			}
        }
		// On the move menu, for a crew room with a running tile timer, the label shows that tile's
		// timer. The "PRODUCTION 2X" prefix appears only when m_bboost6Henable is exactly 2; any
		// other value gives the completion text.
		if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.RoomMoveMenu)
		{
			if(Map.GetClickedTile().GetRoomType() == Tile.ERoomType.CrewRoom && Map.GetClickedTile().m_ptrICurrentRoom != null && Map.GetClickedTile().m_ptrICurrentRoom.GetTileTimer()!= null)
			{
				if(Map.GetClickedTile().m_bboost6Henable == 2)
				{
					m_ptrWorkScheduleCompleteTime.GetComponent<UILabel>().text = "PRODUCTION 2X: " + Map.GetClickedTile().m_ptrICurrentRoom.GetTileTimer().GetFormattedTimeRemaining().formattedTime ;
				}
				else
				{
					m_ptrWorkScheduleCompleteTime.GetComponent<UILabel>().text = "COMPLETES IN: " + Map.GetClickedTile().m_ptrICurrentRoom.GetTileTimer().GetFormattedTimeRemaining().formattedTime ;
				}
			}
		}
		// On either room info screen, the upgrade countdown refreshes only while the clicked tile
		// is upgrading and m_IsRoomUpgrade is false. The regular screen adds an "UPGRADES IN "
		// prefix, while the special screen shows the bare time.
		if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.SpecialRoomScreenInfo && (Map.GetClickedTile().getTileState() == Tile.ETileState.Upgrading && !m_IsRoomUpgrade))
		{
			if(GetRunningTimer()!= null)
			{
				m_ptrSpecialRoomInfoUpgradeTimer.GetComponent<UILabel>().text = UIController.GetSharedInstance().GetRunningTimer().GetFormattedTimeRemaining().formattedTime;
			}
		}
		if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.RoomScreenInfo && (Map.GetClickedTile().getTileState() == Tile.ETileState.Upgrading && !m_IsRoomUpgrade))
		{
			if(GetRunningTimer()!= null)
			{
				m_ptrRoomInfoUpgradeTimer.GetComponent<UILabel>().text = "UPGRADES IN " +  UIController.GetSharedInstance().GetRunningTimer().GetFormattedTimeRemaining().formattedTime;
			}
		}
		// Re-applies the category button colours on every call while the empty-room menu is open,
		// so the highlight follows whichever scroll view is active.
		if (m_eState == UIController.EUIState.EmptyRoomClickMenu)
		{
			EnableSelectionColor();
		}
		// In the empty-room menu and both room info screens, the colliders of the assignment,
		// exploration and active crew buttons are switched off, which stops those buttons
		// receiving taps. The check before each write skips work when a collider is already off.
		if(m_eState == EUIState.EmptyRoomClickMenu || m_eState == EUIState.RoomScreenInfo || m_eState == EUIState.SpecialRoomScreenInfo)
		{
			if (m_ptrbtnAssignment.collider.enabled == true)
			{
				m_ptrbtnAssignment.collider.enabled = false;
			}
			if (m_ptrExplorationbtn.collider.enabled == true)
			{
				m_ptrExplorationbtn.collider.enabled = false;  
			}
			if (m_ptrActivecrewbtn.collider.enabled == true)
			{
				m_ptrActivecrewbtn.collider.enabled = false;  
			}
		}
		// The recruit panel is updated only while the sick officer info screen is the current
		// state.
		if(m_eState == EUIState.SickOfficerInfoScreen)
		{
			if(m_ptrIrecruitPanelInfo != null)
			{
				m_ptrIrecruitPanelInfo.Update();
			}
		}
		HUDdisplay.GetSharedInstance().Update();
		// The zoom change is consumed by clearing the flag, but only when the ship tutorial isn't
		// running. During the tutorial the flag stays set, and the first call after the tutorial
		// ends handles it.
		if(Zoom.g_isZoomchanged && MainDriver.g_bIsShipTutorialRunning == false)
		{
			Zoom.g_isZoomchanged = false;
			// Any open room menu, and the repair or damage panel, falls back to the main menu
			// after a zoom change.
			if(m_ptrStaticRoomsMenu.activeSelf || m_ptrMoveMenu.activeSelf || m_ptrConstructRoomsMenu.activeSelf || m_ptrUpgradeMenu.activeSelf || m_ptrTrainRoomsMenu.activeSelf || m_ptrRepair.activeSelf || m_ptrDamage.activeSelf)
			{
				SetState(UIController.EUIState.MainMenu);
			}
			// The sick crew panel also closes, unless sick crew remain and an arrow was clicked.
			// With 3 sick crew and g_bisclickedArrow true it stays open; with 0 sick crew it
			// closes regardless of the arrow flag.
			if(m_ptrSickCrewPanel.activeSelf)
			{
				if(Avatar.GetSickCrewList().Count >0)
				{
					if(SickCrewManager.g_bisclickedArrow == false)
						SetState(UIController.EUIState.MainMenu);
				}else
				{
					SetState(UIController.EUIState.MainMenu);
				}
			}
		}
		// The officer panel is updated on every call whenever one exists, regardless of the
		// current state.
		if(m_ptrIOfficerpanelInfo != null)
		{
			m_ptrIOfficerpanelInfo.Update();
		}
    }

	/// <summary>
	/// Acts on the first active scroll view, checked in the order operations, personnel, science,
	/// security. That category's button gets white pressed and sprite colours, and the other three
	/// get their fixed category tints. If no scroll view is active, no colour changes.
	/// </summary>
	private void EnableSelectionColor()
	{
		if(m_ptrScrollviewforOperations.gameObject.activeSelf)
		{
			m_ptrMenuBtnOperations.GetComponent<UIButton>().pressed = new Color32(255,255,255,255);
			m_ptrMenuBtnOperations.GetComponent<UISprite>().color = new Color32(255,255,255,255);
			m_ptrMenuBtnPersonnel.GetComponent<UISprite>().color = new Color32(253,135,000,255);
			m_ptrMenuBtnScience.GetComponent<UISprite>().color = new Color32(000,153,243,255);
			m_ptrMenuBtnSecurity.GetComponent<UISprite>().color = new Color32(242,000,005,255);
		}
		else if(m_ptrScrollviewforPersonnel.gameObject.activeSelf)
		{
			m_ptrMenuBtnPersonnel.GetComponent<UIButton>().pressed = new Color32(255,255,255,255);
			m_ptrMenuBtnOperations.GetComponent<UISprite>().color = new Color32(252,238,000,255);
			m_ptrMenuBtnPersonnel.GetComponent<UISprite>().color = new Color32(255,255,255,255);
			m_ptrMenuBtnScience.GetComponent<UISprite>().color = new Color32(000,153,243,255);
			m_ptrMenuBtnSecurity.GetComponent<UISprite>().color = new Color32(242,000,005,255);
		}

		else if(m_ptrScrollviewforScience.gameObject.activeSelf)
		{
			m_ptrMenuBtnScience.GetComponent<UIButton>().pressed = new Color32(255,255,255,255);
			m_ptrMenuBtnOperations.GetComponent<UISprite>().color = new Color32(252,238,000,255);
			m_ptrMenuBtnPersonnel.GetComponent<UISprite>().color = new Color32(253,135,000,255);
			m_ptrMenuBtnScience.GetComponent<UISprite>().color = new Color32(255,255,255,255);
			m_ptrMenuBtnSecurity.GetComponent<UISprite>().color = new Color32(242,000,005,255);
		}
		else if(m_ptrScrollviewforSecurity.gameObject.activeSelf)
		{
			m_ptrMenuBtnSecurity.GetComponent<UIButton>().pressed = new Color32(255,255,255,255);
			m_ptrMenuBtnOperations.GetComponent<UISprite>().color = new Color32(252,238,000,255);
			m_ptrMenuBtnPersonnel.GetComponent<UISprite>().color = new Color32(253,135,000,255);
			m_ptrMenuBtnScience.GetComponent<UISprite>().color = new Color32(000,153,243,255);
			m_ptrMenuBtnSecurity.GetComponent<UISprite>().color = new Color32(255,255,255,255);
		}
	}
	/// <summary>
	/// Looks a state up by its enum name. Returns null when SetState never entered that state;
	/// otherwise returns the name of the state that preceded its most recent entry.
	/// </summary>
	public string GetPreviousState(string state)
	{
		if(m_pszSetpreviousState.ContainsKey(state))
		{
			return m_pszSetpreviousState[state].ToString();
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// oldState and the history table are updated before StateChange runs, so the state being left
	/// is already recorded when StateChange executes. Entering the same state twice records it as
	/// its own predecessor: calling SetState(MainMenu) twice stores "MainMenu" under "MainMenu".
	/// </summary>
	public void SetState(UIController.EUIState state)
	{
		oldState = m_eState;
		m_eState = state;
		if(m_pszSetpreviousState.ContainsKey(m_eState.ToString()))
		{
			m_pszSetpreviousState[m_eState.ToString()] = oldState.ToString(); 
		}
		else
		{
			m_pszSetpreviousState.Add(m_eState.ToString(),oldState.ToString());
		}
         StateChange();
    }

    public UIController.EUIState GetCurrentUIState()
    {
        return m_eState;
    }

    /// <summary>
    /// Unlike the string overload, this returns the state that was current before the latest call,
    /// whichever state that call entered.
    /// </summary>
    public UIController.EUIState GetPreviousState()
    {
        return oldState;
    }

    public bool IsPopUpOn()
    {
        return (m_ptrIpopUp != null) ? true : false;
    }

	/// <summary>
	/// Displays the current exploration target's cost through the HUD cost display, inside the
	/// BottomPannel_01 child of the unexplored panel.
	/// </summary>
	public void UpdateProbingCost()
	{
		Transform value = m_ptrPanelUnexplored.transform.FindChild("BottomPannel_01");
		HUDdisplay.GetSharedInstance().displayHudCostDetails(ExplorationControl.SharedInstance().GetCurrentExplorationInfo().cost,value);
	}

}
