/*
 * Runs one exploration mission in a star system, from the offer popup through officer selection
 * and the outcome popups. Construction either opens the start popup for a fresh mission or
 * rebuilds an already-running mission from a saved hashtable and restarts its timer. Accept on the
 * start popup opens the info popup. There, officer taps toggle selection and adjust the working
 * success and danger rates. Engage checks resources, rolls the outcome, saves it, deducts costs
 * and starts the mission timer. Taps reach the class as EVENT_FIRST screen positions, which it
 * raycasts against cached button colliders, so the collider fields and m_PopUpType hold the shared
 * UI state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reacts to game events through Event_Handler_Callback once RegisterEvents has run, and stays
/// registered until Destroy is called.
/// </summary>
public class Mission : IEventListener
{
	/// <summary>
	/// Mission definition shared with the session and timers; outcome fields such as isSuccess and
	/// failureCount are written back into it.
	/// </summary>
	public MissionInfo	            m_MissionInfo;
	/// <summary>
	/// Candidate officers shown on the info popup, each carrying its own selection flag, collider
	/// and chance modifiers; the getter returns this same list object.
	/// </summary>
	List<MissionOfficers>			m_MissionOfficers;
	/// <summary>
	/// Officers committed to the mission, filled from the selected candidates in OnClickEngage or
	/// from saved officer codes in the restoring constructor.
	/// </summary>
	List<Avatar>					m_AssignedOfficers;
	QuadrantSystemInfo				m_QuadrantSystemInfo;

    public GameObject				m_MissionPopUp;
	public GameObject				m_MissionInfoPopUp;
	public GameObject				m_MissionSuccessPopUp;
	public GameObject				m_MissionFailurePopUp;
    
    private UILabel					m_MissionTitle;
	private UILabel					m_MissionDescription;
	private UILabel					m_MissionPlanetName;

	// Mission Info Labels
	private UILabel					m_MissionInfoTitle;
	private UILabel					m_MissionInfoType;
	private UILabel					m_MissionInfoRequirements;
	private UILabel					m_MissionInfoPowerCost;
	private UILabel					m_MissionInfoResearchCost;
	private UILabel					m_MissionInfoCommandCost;
	private UILabel					m_MissionInfoPlanetName;
	private UILabel					m_MissionInfoDuration;
	private UILabel					m_MissionSuccessRate;
	private UILabel					m_MissionDangerRate;
	private UILabel					m_MissionEngageCount;
	private UILabel					m_MissionNoOfSelectedOfficers;
	/// <summary>
	/// Reused by every popup builder, so it always points at the planet sprite of the most recently
	/// built popup.
	/// </summary>
	private UISprite				m_PlanetSprite;
	private UILabel					m_ExplorationMapMissionStatus;
	private UILabel					m_ExplorationMapMissionTime;

	private UILabel					m_MissionSuccessTitle;
	private UILabel					m_MissionSuccessDescription;
	private UILabel					m_MissionSuccessPlanetName;

	private UILabel					m_MissionFailureTitle;
	private UILabel					m_MissionFailureDescription;
	private UILabel					m_MissionFailurePlanetName;

	/// <summary>
	/// Only assigned in CreateMissionInfoPopUp; the displayed duration text is computed separately
	/// from the cost time.
	/// </summary>
	private Timer					m_MissionDurationTimer;
	
	// Start Screen Colliders
	BoxCollider						m_MissionStartAcceptButtonCollider;
	BoxCollider						m_MissionStartRejectButtonCollider;

	//mission info colliders
	BoxCollider						m_MissionInfoExitButtonCollider;
	BoxCollider						m_MissionInfoEngageButtonCollider;

	//successpoup colliders
	BoxCollider						m_MissionSuccessAcceptButtonCollider;

	//failure popup colliders
	BoxCollider						m_MissionFailureAcceptButtonCollider;

	BoxCollider						m_MissionSuccessShareButtonCollider;

    /// <summary>
    /// Marks which popup this mission is showing; the select and back events only act while it is
    /// Mission_CharacterSelect.
    /// </summary>
    public enum PopUpType
	{
        NONE = -1,
        Mission_CharacterSelect,
        Mission_Start,
		Mission_Fail,
        COUNT
    }

	//UI Related
	PopUpType						m_PopUpType;

	//Misc
	Vector3 						planetImageScaleValue = new Vector3 (1.5f, 1.5f, 1.5f);

	Timer							m_MissionBackGroundTimer;

	/// <summary>
	/// Mirror of m_iSelectionCount, copied after each selection change, and the value Engage is
	/// compared against.
	/// </summary>
	public int						m_iOfficerSelectedCount;
	/// <summary>
	/// Running count of selected officers, changed by one on each select or unselect and reset to 0
	/// when the start popup is accepted.
	/// </summary>
	public int						m_iSelectionCount;
	/// <summary>
	/// Working success percentage, seeded from the mission info each time the info popup opens and
	/// changed by officer selection.
	/// </summary>
	public int						_SuccessRate;
	/// <summary>
	/// Working danger percentage, seeded and adjusted the same way as _SuccessRate and kept within
	/// 0 to 100 by selection.
	/// </summary>
	public int						_FailureRate;
	/// <summary>
	/// Copy of the mission's saved failure count used by the outcome roll; it is incremented
	/// together with m_MissionInfo.failureCount on a failed roll.
	/// </summary>
	int								_FailureCount;
	
	/// <summary>
	/// True once the mission is engaged or restored from saved data; Destroy only announces
	/// completion when it is set.
	/// </summary>
	bool							m_isStarted;
	
	ExplorationMapMenuAction		m_ExplorationMap;

	//officer panel related values
	GameObject              m_ptrInfoPanel;    
	UILabel                 m_lblTrainText;
	UILabel                 m_lblBuyText;

	UILabel                 m_lblCostDilithium;
	UILabel                 m_lblCostCommand;
	UILabel                 m_lblCostResearch;
	UILabel                 m_lblCostPower;

	GameObject				m_ptrCostActivePanel;
	GameObject				m_ptrCostInactivePanel;

	GameObject              m_ptrTraitsImposed;
	GameObject              m_ptrTraitsRelaxed;
	GameObject              m_ptrThirdTrait;
	GameObject              m_ptrFourthTrait;

	UILabel                 m_lblLockedDescription;

	GameObject              m_ptrBackButton;
	/// <summary>
	/// Original click handlers of the shared info panel's back button; only the target of the first
	/// entry is reused when building mission-specific handlers.
	/// </summary>
	List<EventDelegate>     m_BackButtonOriginalDelegates;

	GameObject              m_ptrAssignButton;
	List<EventDelegate>     m_AssignButtonOriginalDelegates;

	UILabel					m_lblRank;
	UILabel					m_lblCombatNumeric;
	UILabel					m_lblDiplomacyNumeric;
	UILabel					m_lblScienceNumeric;
	UILabel					m_lblEngineeringNumeric;
	UILabel					m_lblCharacterName;
	UILabel					m_lblGender;

	UILabel                 m_lblTraitOne;
	UILabel                 m_lblTraitTwo;
	UILabel                 m_lblTraitThree;
	UILabel                 m_lblTraitFour;

	UISprite                m_DiplomacyBar;
	UISprite                m_CombatBar;
	UISprite                m_ScienceBar;
	UISprite                m_EngineeringBar;

	/// <summary>
	/// Officer whose details are on the shared info panel, so the later select event knows which
	/// officer to toggle.
	/// </summary>
	MissionOfficers         m_SelectedAvatarForInfoScreen;
	GameObject				m_OfficerImage;
	/// <summary>
	/// Clone of the officer's avatar shown on the info panel; the previous clone is destroyed
	/// before a new one is made.
	/// </summary>
	GameObject				avatarStaticVIP;

	/// <summary>
	/// Half-second timer started when returning from the officer info panel; while it exists,
	/// EVENT_FIRST taps are ignored, and it is cleared when its timer-destroyed event arrives.
	/// </summary>
	Timer					m_ButtonsInactiveTimer;

	/// <summary>
	/// Static, so every Mission instance shares one value; it is read by GetPlanetSpriteName and by
	/// the share handler.
	/// </summary>
	static string			planetSpriteName;

	/// <summary>
	/// Stores only the mission info; no events are registered, no lists are created and the officer
	/// panel is not cached, so the popup and click methods cannot be used on such an instance.
	/// </summary>
	public Mission(MissionInfo _Info)
    {
        m_MissionInfo = _Info;
    }

    /// <summary>
    /// Prepares a mission that has not begun: it caches the officer panel first, restores any saved
    /// failure count and opens the start popup, with m_isStarted left false.
    /// </summary>
    public Mission(MissionInfo _Info, QuadrantSystemInfo _QuadrantSystem, ExplorationMapMenuAction _explorationMap)
    {
		InitOfficerInfoPanel();

        m_MissionInfo = _Info;
        m_QuadrantSystemInfo = _QuadrantSystem;
		m_ExplorationMap = _explorationMap;

		//intial call to start mission

		//check if its a mission of failure.
		Hashtable _missionStatus = SessionManager.SharedInstance().GetExplorationMissionStatus(m_MissionInfo.code);
		// The saved status may be missing or lack a failure count, in which case the count already
		// in the mission info is kept.
		if(_missionStatus != null && _missionStatus.ContainsKey("FailureCount") )
		{
			m_MissionInfo.failureCount = int.Parse(_missionStatus["FailureCount"].ToString());
            Debug.Log(m_MissionInfo.label + ", " + m_MissionInfo.failureCount);
        }

		m_MissionOfficers = new List<MissionOfficers>();
		m_AssignedOfficers = new List<Avatar>();

		m_isStarted = false;
		RegisterEvents();

        CreateMissionPopUp();
    }

	//intaitted to start mission

    public Mission(MissionInfo _Info, QuadrantSystemInfo _QuadrantSystem, ExplorationMapMenuAction _explorationMap, Hashtable data)
    {
		// Rebuilds a mission already in progress from saved data; data must hold "officers",
		// "ExplorationStartSeconds" and "ExplorationEndSeconds", and "ExplorationMissionResult"
		// whenever "FailureCount" is present, or the parse calls throw.
		InitOfficerInfoPanel();

        m_MissionInfo = _Info;
        m_QuadrantSystemInfo = _QuadrantSystem;
		m_ExplorationMap = _explorationMap;

		// The saved result is stored as an integer, where 1 means success and any other value
		// failure.
		if(data.ContainsKey("FailureCount"))
		{
			m_MissionInfo.failureCount = int.Parse(data["FailureCount"].ToString());
			m_MissionInfo.isSuccess = (int.Parse(data["ExplorationMissionResult"].ToString()) == 1) ? true :false;
		}
		//reselected officers

		m_MissionOfficers = new List<MissionOfficers>();
		m_AssignedOfficers = new List<Avatar>();


	
		//FinalSelectedOfficers
		foreach(string _key in ((Hashtable)data["officers"]).Values)
		{
			// Each saved officer value is split on '-' and its second part is used as the officer
			// code, so "A-B" looks up officer "B"; a value without '-' throws.
			Avatar _anAvatar = Avatar.GetAvatarByOfficerCode (_key.Split('-')[1]);
			m_AssignedOfficers.Add (_anAvatar);
		}


		// Marked started so Destroy later fires EVENT_MISSION_COMPLETED for the restored mission
		// too, and no popup is shown (PopUpType.NONE).
		m_isStarted = true;
		RegisterEvents();

        m_PopUpType = PopUpType.NONE;
		// Duration is end minus start, so start 1000 and end 4600 give a 3600-second timer
		// anchored at the original start timestamp.
		int _secElapsed = int.Parse( data ["ExplorationEndSeconds"].ToString ()) - int.Parse ( data ["ExplorationStartSeconds"].ToString ());
		Timer _timer = TimerController.SharedInstance().StartTimerFromTimeStamp(int.Parse(data["ExplorationStartSeconds"].ToString()), _secElapsed);

		m_ExplorationMap.SetMissionActiveTimer( _timer);
    }

	/// <summary>
	/// Looks up and caches the controls of the shared character info panel under the NGUI camera;
	/// every path must exist or the chained lookups throw, and OnClickInfoIcon depends on these
	/// fields.
	/// </summary>
	private void InitOfficerInfoPanel()
	{
		m_ptrInfoPanel = UIController.camera_nui.transform.FindChild("Anchor/CharacterInfoPanel").gameObject;
		
		m_lblBuyText = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>();
		
		m_ptrTraitsImposed = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Imposing").gameObject;
		m_ptrTraitsRelaxed = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Relaxed").gameObject;
		m_ptrThirdTrait = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Third").gameObject;
		m_ptrFourthTrait = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Fourth").gameObject;
		m_lblLockedDescription = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_LockedDescription").GetComponent<UILabel>();
		
		m_ptrBackButton = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBBack_Pannel").gameObject;
		// Keeps the button's existing click list so OnClickInfoIcon can build new handlers on the
		// same target after it replaces the list.
		m_BackButtonOriginalDelegates = m_ptrBackButton.GetComponent<UIButton>().onClick;
		
		m_ptrAssignButton = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel").gameObject;
		m_AssignButtonOriginalDelegates = m_ptrAssignButton.GetComponent<UIButton>().onClick;
		
		m_lblCostCommand = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01a/Numeric").GetComponent<UILabel>();
		m_lblCostResearch = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01b/Numeric").GetComponent<UILabel>();
		m_lblCostPower = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01c/Numeric").GetComponent<UILabel>();
		m_lblCostDilithium = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01d/Numeric").GetComponent<UILabel>();

		m_ptrCostActivePanel = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").gameObject;
		m_ptrCostInactivePanel = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBEmpty_Pannel").gameObject;
		
		m_lblRank = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Captain").GetComponent<UILabel>();
		m_lblCombatNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Combat/Numeric_42").GetComponent<UILabel>();
		m_lblDiplomacyNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Diplomacy/Numeric_48").GetComponent<UILabel>();
		m_lblScienceNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Science/Numeric_25").GetComponent<UILabel>();
		m_lblEngineeringNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Engineering/Numeric_27").GetComponent<UILabel>();
		m_lblCharacterName = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Left/Text_CharacterName").GetComponent<UILabel>();
		m_lblGender = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_HumanMale").GetComponent<UILabel>();

		m_DiplomacyBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Diplomacy/DiplomacyBar_Color").GetComponent<UISprite>();
		m_CombatBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Combat/CombatBar_Color").GetComponent<UISprite>();
		m_ScienceBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Science/ScienceBar_Color").GetComponent<UISprite>();
		m_EngineeringBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Engineering/EngineeringBar_Color").GetComponent<UISprite>();
	}



    /// <summary>
    /// Unregisters from all five events first, so no further callbacks reach this object, then
    /// announces completion only for a started mission.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();

		if(m_isStarted)
		{
			EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_MISSION_COMPLETED, m_MissionInfo);
		}
    }

    /// <summary>
    /// Builds the start popup: it hides the rest of the UI, points the device back button at this
    /// mission, instantiates the prefab under the NGUI camera's first child and caches its accept
    /// and reject colliders for the raycast handler.
    /// </summary>
    public void CreateMissionPopUp()
    {
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1, false, 1, -1);
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open,1, false, 1, -1);

		// Hides the main UI and game view while the popup is up; the reject and exit handlers
		// raise EVENT_SHOW_EXPLORATIONMAPPANEL to bring the map back.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		//device back button functionality start
		DeviceBackbutton.Instance.m_SelectedExplorationMission = this;
		// The device back button calls this method on DeviceBackbutton, which finds the mission
		// through m_SelectedExplorationMission set above.
		EventDelegate StartMissionAccBtn_BackCallbackDelegate = new EventDelegate (DeviceBackbutton.Instance, "OnClickExplorationMissionInfoBack");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate( StartMissionAccBtn_BackCallbackDelegate); 
		//device back button functionality end

        m_MissionPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/StartEpisodePopup");
        // The position is set twice and only the second value, (240, 350, 0) in the parent's
        // space, takes effect.
        m_MissionPopUp.name = "StartMission";

        m_MissionPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_MissionPopUp.transform.localPosition = Vector3.zero;
        m_MissionPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		m_MissionPopUp.transform.localPosition = new Vector3(240,350,0);



        m_MissionTitle = m_MissionPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_MissionDescription = m_MissionPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		m_MissionPlanetName = m_MissionPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		
		m_PlanetSprite = m_MissionPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").GetComponent<UISprite> ();
		// Planet art is chosen by the system code with a "_3" suffix; the same naming is used by
		// the success and failure popups.
		m_PlanetSprite.spriteName = m_ExplorationMap.GetQuadrantSystemInfo().code + "_3";
		m_PlanetSprite.transform.localScale = planetImageScaleValue;

		m_MissionTitle.text = m_MissionInfo.popupTitle.ToUpper();
		m_MissionDescription.text = m_MissionInfo.startDescription;
		m_MissionDescription.fontSize = 50;
		m_MissionPlanetName.text = m_QuadrantSystemInfo.label.ToUpper();

		m_MissionStartAcceptButtonCollider = m_MissionPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		m_MissionStartRejectButtonCollider = m_MissionPopUp.transform.FindChild("Anchor - Right/btn_Reject").GetComponent<BoxCollider>();

		m_PopUpType = PopUpType.Mission_Start;
    }

	/// <summary>
	/// Builds the officer selection popup: it clears cost blink effects, fills mission labels,
	/// shows costs, resets the working rates from the mission info and caches the exit and engage
	/// colliders.
	/// </summary>
	public void CreateMissionInfoPopUp()
	{



		// Any blinking cost text left from an earlier popup is removed before new cost labels are
		// shown.
		TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
		DeviceBackbutton.Instance.m_SelectedExplorationMission = this;
		EventDelegate MissionInfoCallback = new EventDelegate (DeviceBackbutton.Instance, "OnClickExplorationMissionBack");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate( MissionInfoCallback); 
		
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1, false, 1, -1);
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open,1, false, 1, -1);

	    // Set before the popup exists so select and back events from the officer panel are routed
	    // to this popup.
	    m_PopUpType = PopUpType.Mission_CharacterSelect;
		m_MissionInfoPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionInfo");
		
        m_MissionInfoPopUp.name = "MissionInfo";
		m_MissionInfoPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_MissionInfoPopUp.transform.localPosition = Vector3.zero;
        m_MissionInfoPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		m_MissionInfoPopUp.transform.localPosition = new Vector3(240,350,0);
		
		m_MissionInfoTitle = m_MissionInfoPopUp.transform.FindChild("CenterAnchor/Text-Name").GetComponent<UILabel>();
		m_MissionInfoType = m_MissionInfoPopUp.transform.FindChild("CenterAnchor/Text-MissionType").GetComponent<UILabel>();
		m_MissionInfoRequirements = m_MissionInfoPopUp.transform.FindChild("CenterAnchor/Text-Level").GetComponent<UILabel>();
		m_MissionSuccessRate = m_MissionInfoPopUp.transform.FindChild("CenterAnchor/Text-SuccessRate").GetComponent<UILabel>();
		m_MissionDangerRate = m_MissionInfoPopUp.transform.FindChild("CenterAnchor/Text-DangerRate").GetComponent<UILabel>();

		m_MissionInfoPlanetName = m_MissionInfoPopUp.transform.FindChild("BottomAnchor/Menu/Timer_Name/Planet_Name").GetComponent<UILabel>();
		m_MissionInfoDuration = m_MissionInfoPopUp.transform.FindChild("BottomAnchor/Menu/Timer_Name/Time_Left").GetComponent<UILabel>();
		m_MissionEngageCount = m_MissionInfoPopUp.transform.FindChild("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>();
		m_MissionNoOfSelectedOfficers= m_MissionInfoPopUp.transform.FindChild("BottomAnchor/ScrollPanel/OfficersCount/Text-SelectedOfficers").GetComponent<UILabel>();
		
		
		m_MissionInfoTitle.text = m_MissionInfo.label;
		m_MissionInfoType.text = m_MissionInfo.skillType.ToUpper() + " MISSION";
		// The level is prefixed with a literal "0", so level 5 shows "LEVEL 05" and level 12 shows
		// "LEVEL 012".
		m_MissionInfoRequirements.text = "LEVEL 0"+m_MissionInfo.level_id.ToString();
		m_MissionSuccessRate.text = m_MissionInfo.successValue.ToString() + "%";
		m_MissionDangerRate.text = m_MissionInfo.dangerValue.ToString() + "%";
		
		// Cost labels blink when the player cannot afford them and are blank for zero costs; see
		// displayMissionCostDetails.
		displayMissionCostDetails(m_MissionInfo.cost ,m_MissionInfoPopUp.transform.FindChild("BottomAnchor/Menu/CostPanel"));
		
		m_MissionInfoPlanetName.text = m_QuadrantSystemInfo.label.ToUpper();
		// Uses the shared selected count, so reopening the popup shows any count left from a
		// previous visit until a selection changes it.
		m_MissionEngageCount.text = "ENGAGE ("+ m_iOfficerSelectedCount +"/"+ m_MissionInfo.noOfOfficers+")";
		m_MissionNoOfSelectedOfficers.text = "SELECTED OFFICERS: "+ m_iOfficerSelectedCount+"/"+m_MissionInfo.noOfOfficers;

		// ChangeBars needs the popup to exist, so this must follow the instantiation above.
		ChangeBars(m_MissionInfo.successValue, m_MissionInfo.dangerValue);
		
		// Reseeding here means every opening of the info popup starts rate accumulation again from
		// the mission's base values.
		_SuccessRate = m_MissionInfo.successValue; 
		_FailureRate = m_MissionInfo.dangerValue; 
		_FailureCount = m_MissionInfo.failureCount;

		m_MissionDurationTimer = TimerController.SharedInstance().AddTimer(m_MissionInfo.cost.time, Const.NOTIFICATION_TYPE.NONE, null);
		Time_HHMMSS time = m_MissionDurationTimer.GetFormattedTimeRemaining();
		// The cost time is divided by 60 before formatting, so a cost time of 7200 is formatted as
		// 120 seconds, "00:02:00".
		m_MissionInfoDuration.text = GetFormattedTimeRemaining( m_MissionInfo.cost.time/60 );
		
		// Both colliders are compared against raycast hits in Event_Handler_Callback; until this
		// runs they are null and cannot match.
		m_MissionInfoExitButtonCollider = m_MissionInfoPopUp.transform.FindChild("BottomAnchor/Menu/Exit").GetComponent<BoxCollider>();
        m_MissionInfoEngageButtonCollider = m_MissionInfoPopUp.transform.FindChild("BottomAnchor/Menu/Engage").GetComponent<BoxCollider>();

		// Notifies listeners that the mission info screen is now on display.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MISSION_INFO_UI);
	}

	/// <summary>
	/// Builds the success popup from the mission's success text plus a reward line for the
	/// mission's skill, and shows the share button only when story posting is switched on.
	/// </summary>
	public void CreateMissionSuccessPopUp()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1, false, 1, -1);
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open,1, false, 1, -1);

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		m_MissionSuccessPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionSuccessPopUp");
		m_MissionSuccessPopUp.name = "MissionSuccess";
		
		m_MissionSuccessPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
		m_MissionSuccessPopUp.transform.localPosition = Vector3.zero;
		m_MissionSuccessPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		m_MissionSuccessTitle = m_MissionSuccessPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_MissionSuccessPlanetName = m_MissionSuccessPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		m_MissionSuccessDescription = m_MissionSuccessPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		m_PlanetSprite = m_MissionSuccessPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").GetComponent<UISprite> ();
		m_PlanetSprite.spriteName = m_ExplorationMap.GetQuadrantSystemInfo().code + "_3";
		m_PlanetSprite.transform.localScale = planetImageScaleValue;

		// Stays empty when skillType is none of the four known skills, leaving the description
		// blank.
		string _rewardString = string.Empty;

		switch(m_MissionInfo.skillType)
		{
		case "Science":
			_rewardString = m_MissionInfo.successDescription + "\n" +  m_MissionInfo.skillPointsReward + " Science skill points awarded to officers.";
			break;
		case "Engineering":
			_rewardString = m_MissionInfo.successDescription + "\n" +  m_MissionInfo.skillPointsReward + " Engineering skill points awarded to officers.";
			break;
		case "Combat":
			_rewardString = m_MissionInfo.successDescription + "\n" +  m_MissionInfo.skillPointsReward + " Combat skill points awarded to officers.";
			break;
		case "Diplomacy":
			_rewardString = m_MissionInfo.successDescription + "\n" +  m_MissionInfo.skillPointsReward + " Diplomacy skill points awarded to officers.";
			break;
		}

		// Unlike the start popup, the title is used as stored rather than upper-cased.
		m_MissionSuccessTitle.text = m_MissionInfo.popupTitle;
		m_MissionSuccessPlanetName.text = m_QuadrantSystemInfo.label.ToUpper();
		m_MissionSuccessDescription.text = _rewardString;
		m_MissionSuccessDescription.color = new Color32 (56, 194, 255, 255);
		m_MissionSuccessDescription.fontSize = 50;
		m_MissionSuccessAcceptButtonCollider = m_MissionSuccessPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		// Only the depth of the accept collider's size and center is changed, both to -200; x and
		// y keep their prefab values.
		m_MissionSuccessAcceptButtonCollider.size = new Vector3 (m_MissionSuccessAcceptButtonCollider.size.x,m_MissionSuccessAcceptButtonCollider.size.y,-200f);

		m_MissionSuccessAcceptButtonCollider.center = new Vector3 (m_MissionSuccessAcceptButtonCollider.center.x,m_MissionSuccessAcceptButtonCollider.center.y,-200f);

		// The share collider is cached only in this branch, so with posting off the field keeps
		// any earlier value or stays null.
		if(Const.IS_FB_STORY_POSTING_ON)
		{
			m_MissionSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").gameObject.SetActive(true);
			m_MissionSuccessShareButtonCollider = m_MissionSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").GetComponent<BoxCollider>();
		}
		else
		{
			m_MissionSuccessPopUp.transform.FindChild("Anchor - Right/btn_Share").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the failure popup with the mission's failure text and caches its accept collider; it
	/// also asks the hint system to show the officer training hint.
	/// </summary>
	public void CreateMissionFailurePopUp()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1, false, 1, -1);
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Open,1, false, 1, -1);

		// Queued before the popup is created, alongside hiding the main UI.
		HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.TRAIN_OFFICER);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		m_MissionFailurePopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionFailurePopUp");
		m_MissionFailurePopUp.name = "MissionFailure";
		
		m_MissionFailurePopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
		m_MissionFailurePopUp.transform.localPosition = Vector3.zero;
		m_MissionFailurePopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		m_MissionFailureTitle = m_MissionFailurePopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_MissionFailurePlanetName = m_MissionFailurePopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		m_MissionFailureDescription = m_MissionFailurePopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();

		m_PlanetSprite = m_MissionFailurePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").GetComponent<UISprite> ();
		m_PlanetSprite.spriteName = m_ExplorationMap.GetQuadrantSystemInfo().code + "_3";
		m_PlanetSprite.transform.localScale = planetImageScaleValue;
		m_MissionFailureTitle.text = m_MissionInfo.popupTitle;
		m_MissionFailurePlanetName.text = m_QuadrantSystemInfo.label.ToUpper();
		m_MissionFailureDescription.text = m_MissionInfo.failureDescription;
		m_MissionFailureDescription.fontSize = 50;
		m_MissionFailureAcceptButtonCollider = m_MissionFailurePopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
	}

    /// <summary>
    /// Replaces the start popup with the officer selection popup; the raycast handler then resets
    /// the selection count to 0.
    /// </summary>
    public void OnClickMissionStartScreenAccept()
    {
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		// The old popup is destroyed before the new one is created, so only one mission popup is
		// shown at a time.
		GameObject.Destroy (m_MissionPopUp);
		CreateMissionInfoPopUp();
	}

	/// <summary>
	/// Declining the offer returns to the map and asks MissionControl to stop this mission.
	/// </summary>
	public void OnClickMissionStartScreenReject()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_AbortMission,1, false, 1, -1);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
		GameObject.Destroy(m_MissionPopUp);
		
		// StopMission is handed this instance, so it is expected to end this mission's lifetime,
		// including the Destroy call.
		MissionControl.SharedInstance().StopMission(this);
	}

	/// <summary>
	/// Leaves the selection popup without engaging; no costs are taken and no officers are
	/// assigned.
	/// </summary>
	public void OnClickMissionInfoExit()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Close,1, false, 1, -1);
		TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
		GameObject.Destroy(m_MissionInfoPopUp);

		MissionControl.SharedInstance().StopMission(this);
	}

	/// <summary>
	/// Starts the mission if the player can pay the command, research, power and badge costs;
	/// otherwise it shows an OK popup instead.
	/// </summary>
	public void OnClickEngage()
	{
		// Costs are checked before anything changes, so a failed check leaves selections, rates
		// and resources untouched.
		if (HUDdisplay.CheckCostValues (m_MissionInfo.cost.command, m_MissionInfo.cost.research, m_MissionInfo.cost.power, m_MissionInfo.cost.badges)) 
		{
			// Copies every selected candidate into m_AssignedOfficers and records each one with
			// the session as on a mission.
			for(int i = 0; i < m_MissionOfficers.Count; i++)
			{
				if(m_MissionOfficers[i].m_bSelected)
				{
					m_AssignedOfficers.Add(m_MissionOfficers[i].GetAvatar());
					SessionManager.SharedInstance().SetOfficerOnMission(m_MissionOfficers[i].GetAvatar(),false);
				}
			}
			
			//FLURRY ANALYTICS
			Hashtable FlurryParams = new Hashtable ();
			// Logs the engage as an analytics event with the mission label, code, category and
			// player level.
			FlurryParams .Add ("Item_name",m_MissionInfo.label);
			FlurryParams .Add ("Item_code",m_MissionInfo.code);
			FlurryParams.Add("Category",m_MissionInfo.categoryCode);
			FlurryParams.Add ("Current_level", HUDdisplay.g_icurrentLevel.ToString());
			Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Mission_Engage", FlurryParams);
			
			
			// Draws an integer from 1 to 100 inclusive, since the upper bound of the integer Range
			// overload is exclusive.
			int _iRandNumber = UnityEngine.Random.Range(1, 101);
			
			// After more than one failure, or when danger is below 1, the roll is added to the
			// success rate, so any success rate above 0 wins: 30 with roll 80 becomes 110 > 80; a
			// rate of 0 still fails, since 0 + 80 is not greater than 80.
			if(_FailureCount > 1 || _FailureRate < 1)
			{
				_SuccessRate += _iRandNumber;
			}
			
			bool _missionResult =false;
			
			// Otherwise success needs the rate to exceed the roll: rate 60 wins on rolls 1 to 59
			// and loses on 60 to 100, i.e. 59 chances in 100.
			if(_SuccessRate > _iRandNumber)
			{
				_missionResult =true;
			}
			else
			{
				// A failure raises both the local and the stored failure count, which the
				// constructors read back from the saved status.
				_missionResult =false;
				_FailureCount++;
				m_MissionInfo.failureCount++;
			}
			
			// The outcome is fixed here at engage time and saved with the mission; the timer that
			// follows only delays when it is shown.
			m_MissionInfo.isSuccess = _missionResult;
			// Saves the mission as "InProgress" together with the whole candidate list, selected
			// or not.
			SessionManager.SharedInstance().SaveExplorationMissionStatus(m_MissionInfo,m_ExplorationMap.GetQuadrantSystemInfo() ,"InProgress" , m_MissionOfficers);
			// The same four cost values checked above are passed to HUDdisplay.ChangeCostValues
			// once the mission status is saved.
			HUDdisplay.ChangeCostValues (false , m_MissionInfo.cost.command, m_MissionInfo.cost.research, m_MissionInfo.cost.power, m_MissionInfo.cost.badges,0);
			
        	EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
			GameObject.Destroy (m_MissionInfoPopUp);
			
			m_PopUpType = PopUpType.NONE;
			m_ExplorationMap.SetSystemStatus(ESystemStatus.MISSION_ACTIVE);
			// The mission timer uses the cost time divided by 60 and carries the mission info with
			// an exploration-mission notification type.
			m_ExplorationMap.SetMissionActiveTimer( TimerController.SharedInstance().AddTimer( m_MissionInfo.cost.time/60, Const.NOTIFICATION_TYPE.EXPLORATION_MISSION, m_MissionInfo));
			
			m_isStarted = true;
		} 
		else 
		{
			// Turns the selection popup's clip camera off while the OK popup is shown;
			// EVENT_OKPOPUP_CLICKOK turns it back on.
			UIController.camera_nui.transform.GetChild(0).transform.FindChild ("MissionInfo/BottomAnchor/BoxPanel/OTClipCam").GetComponent<Camera>().enabled = false;	// to disable the camera for some time.  don't want to see the popup till it gets created.
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject =UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance().GetPopupSharedInstance().Init ();
			UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups (26,0);
		}
	}

	/// <summary>
	/// Posts a share request with the planet sprite name and a fixed message by raising
	/// EVENT_FB_POST_MESSAGE for another listener to handle.
	/// </summary>
	public void OnClickShare()
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm,1, false, 1, -1);

		string _message= "Starfleet confirms: This system has been successfully explored in the Trexelian Expanse.";
		Hashtable _fbParams = new Hashtable ();
		_fbParams .Add ("imageName",planetSpriteName);
		_fbParams.Add("description", _message);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE,_fbParams);
	}

	/// <summary>
	/// Lights success and danger bar segments named 1 to 20, one per 5 percent using integer
	/// division: 55 gives 110 / 10 = 11, so segments 1 to 11 are enabled and 12 to 20 disabled.
	/// </summary>
	public void ChangeBars(int _valueSuccess, int _valueDanger)
	{
		// Values from 0 to 4 light no segment; the `i > 0` checks only matter for negative values,
		// where the second loop would start at 0 or below.
		for(int i = 1; i <= _valueSuccess * 2 / 10; i++)
		{
			if(i > 0)
			{
				m_MissionInfoPopUp.transform.FindChild("CenterAnchor/SuccessPanel/Success(G)" + i).GetComponent<UISprite>().enabled = true;
			}
		}
		
		// Starts right after the last lit segment, so the two loops together touch every segment
		// from 1 to 20 exactly once for values from 0 to 100.
		for(int i = (_valueSuccess * 2) / 10 + 1; i <= 20; i++)
		{
			if(i > 0)
			{
				m_MissionInfoPopUp.transform.FindChild("CenterAnchor/SuccessPanel/Success(G)" + i).GetComponent<UISprite>().enabled = false;
			}
		}
		
		for(int i = 1; i <= _valueDanger * 2 / 10; i++)
		{
			if(i > 0)
			{
				m_MissionInfoPopUp.transform.FindChild("CenterAnchor/DangerPanel/Danger(O)" + i).GetComponent<UISprite>().enabled = true;
			}
		}
		
		for(int i = (_valueDanger * 2) / 10 + 1; i <= 20; i++)
		{
			if(i > 0)
			{
				m_MissionInfoPopUp.transform.FindChild("CenterAnchor/DangerPanel/Danger(O)" + i).GetComponent<UISprite>().enabled = false;
			}
		}
	}

	public MissionInfo GetMissionInfo()
	{
		return m_MissionInfo;
	}

	/// <summary>
	/// Returns the live list, so changes made by a caller are seen by selection and engage.
	/// </summary>
	public List<MissionOfficers> GetMissionOfficers()
	{
		return m_MissionOfficers;
	}

	/// <summary>
	/// Also the live list; the success accept handler passes it to listeners of
	/// EVENT_MISSION_ACCEPT_CLICK.
	/// </summary>
	public List<Avatar> GetAssignedOfficers()
	{
		return m_AssignedOfficers;
	}

	public ExplorationMapMenuAction GetExplorationMap()
	{
		return m_ExplorationMap;
	}

	public PopUpType GetPopUpType()
	{
		return m_PopUpType;
	}

	public static string GetPlanetSpriteName()
	{
		return planetSpriteName;
	}

	
	/// <summary>
	/// Shows one candidate on the shared character info panel: it hides the selection popup, fills
	/// stats and traits, points the back and assign buttons at mission handlers and places a static
	/// clone of the officer's avatar on the panel.
	/// </summary>
	public void OnClickInfoIcon(MissionOfficers target)
	{

		Avatar _AvatarInfo = target.GetAvatar();	
		// Hidden rather than destroyed so EVENT_MISSION_SELECT and EVENT_MISSION_SELECT_BACK can
		// show it again with its state intact.
		m_MissionInfoPopUp.SetActive(false);	

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		m_lblRank.text = _AvatarInfo.GetOfficerRankString();
		m_lblCharacterName.text = _AvatarInfo.GetOfficerInfo().label;
		m_lblGender.text = _AvatarInfo.GetOfficerInfo().race + " " + _AvatarInfo.GetOfficerInfo().genderString;

		// Replaces the panel's click lists with new ones aimed at the mission select methods on
		// the same objects; the first saved delegate must exist or the index throws.
		List<EventDelegate>  _missionSelectCallback =new List<EventDelegate>();
		_missionSelectCallback.Add(new EventDelegate(m_BackButtonOriginalDelegates[0].target, "OnClickMissionCharacterSelectBack"));
		m_ptrBackButton.GetComponent<UIButton>().onClick = _missionSelectCallback;
		// The back handler is also pushed onto the device back button stack, and a second back
		// delegate is pushed further down.
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate( _missionSelectCallback[0]);

		List<EventDelegate>  _missionSelectCallBackVIPBuy =new List<EventDelegate>();
		_missionSelectCallBackVIPBuy.Add(new EventDelegate(m_AssignButtonOriginalDelegates[0].target, "OnClickMissionCharacterSelect"));
		m_ptrAssignButton.GetComponent<UIButton>().onClick = _missionSelectCallBackVIPBuy;

		// Officers that cannot be selected get a read-only button labelled INJURED when sick and
		// ON MISSION otherwise.
		if(!target.m_CanSelect)
		{
			if(_AvatarInfo.GetAvatarIsSick())
			{
				m_lblBuyText.text = "INJURED";
			}
			else
			{
				m_lblBuyText.text = "ON MISSION";
			}
			m_ptrAssignButton.GetComponent<UIButton>().enabled = false;
		}
		else
		{
			if(target.m_bSelected)
			{
				m_lblBuyText.text = "UNSELECT";
				m_ptrAssignButton.GetComponent<UIButton>().enabled = true;
			}
			else
			{
				// With the selection full, an unselected officer's assign button is disabled, so
				// only already selected officers can be changed.
				if(m_iSelectionCount == m_MissionInfo.noOfOfficers)
				{
					m_ptrAssignButton.GetComponent<UIButton>().enabled = false;
					m_lblBuyText.text = "SELECT";
				}
				else
				{
					m_ptrAssignButton.GetComponent<UIButton>().enabled = true;
					m_lblBuyText.text = "SELECT";
				}
			}
		}
		
		// Hides the command, research and power cost entries and fills only the badge cost.
		m_lblCostCommand.transform.parent.gameObject.SetActive(false);
		m_lblCostResearch.transform.parent.gameObject.SetActive(false);
		m_lblCostPower.transform.parent.gameObject.SetActive(false);
		m_lblCostDilithium.text = _AvatarInfo.GetOfficerInfo().cost.badges.ToString();

		m_lblCombatNumeric.text = _AvatarInfo.GetOfficerInfo().Combat.ToString();
		m_lblScienceNumeric.text = _AvatarInfo.GetOfficerInfo().Science.ToString();
		m_lblEngineeringNumeric.text = _AvatarInfo.GetOfficerInfo().Engineering.ToString();
		m_lblDiplomacyNumeric.text = _AvatarInfo.GetOfficerInfo().Diplomacy.ToString();

		// Bars are scaled to a maximum of 300, the cap used when mission rewards raise skills:
		// Combat 150 fills half the bar.
		m_CombatBar.fillAmount = _AvatarInfo.GetOfficerInfo().Combat / 300.0f;
		m_ScienceBar.fillAmount = _AvatarInfo.GetOfficerInfo().Science / 300.0f;
		m_EngineeringBar.fillAmount = _AvatarInfo.GetOfficerInfo().Engineering / 300.0f;
		m_DiplomacyBar.fillAmount = _AvatarInfo.GetOfficerInfo().Diplomacy / 300.0f;

		m_ptrTraitsImposed.SetActive(true);
		m_ptrTraitsRelaxed.SetActive(true);

        m_lblLockedDescription.gameObject.SetActive(false);
		
        m_lblTraitOne = m_ptrTraitsRelaxed.GetComponent<UILabel>();
		// The first trait is read without a count check, so every officer shown here needs at
		// least one trait; traits two to four are blanked when absent.
		m_lblTraitOne.text = _AvatarInfo.GetOfficerInfo().officerTraits[0].label + ":" + _AvatarInfo.GetOfficerInfo().officerTraits[0].traitDescription;

		m_lblTraitTwo = m_ptrTraitsImposed.GetComponent<UILabel>();
		if (_AvatarInfo.GetOfficerInfo().officerTraits.Count >= 2)
		{
			m_lblTraitTwo.text = _AvatarInfo.GetOfficerInfo().officerTraits[1].label + ":" + _AvatarInfo.GetOfficerInfo().officerTraits[1].traitDescription;
		}
		else
		{
			m_lblTraitTwo.text = string.Empty;
		}

		m_lblTraitThree = m_ptrThirdTrait.GetComponent<UILabel>();
		if (_AvatarInfo.GetOfficerInfo().officerTraits.Count >= 3)
		{
			m_lblTraitThree.text = _AvatarInfo.GetOfficerInfo().officerTraits[2].label + ":" + _AvatarInfo.GetOfficerInfo().officerTraits[2].traitDescription;
		}
		else
		{
			m_lblTraitThree.text = string.Empty;
		}

		m_lblTraitFour = m_ptrFourthTrait.GetComponent<UILabel>();
		if (_AvatarInfo.GetOfficerInfo().officerTraits.Count >= 4)
		{
			m_lblTraitFour.text = _AvatarInfo.GetOfficerInfo().officerTraits[3].label + ":" + _AvatarInfo.GetOfficerInfo().officerTraits[3].traitDescription;
		}
		else
		{
			m_lblTraitFour.text = string.Empty;
		}

		// Swaps the cost panel for its empty version, so the cost values filled above are not
		// visible.
		m_ptrCostActivePanel.SetActive(false);
		m_ptrCostInactivePanel.SetActive(true);

		// Puts the UI into the state used by the purchase info panel.
		UIController.GetSharedInstance().SetState(UIController.EUIState.VIPPurchaseButtonClick);

		//device back button functionality start
		EventDelegate _missionSelectBackDelegate = new EventDelegate (UIController.GetSharedInstance().m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>(), "OnClickMissionCharacterSelectBack");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate( _missionSelectBackDelegate); 
		//device back button functionality end

		m_SelectedAvatarForInfoScreen = target;

		// Recruit arrows are hidden because this panel is only showing a mission candidate.
		UIController.GetSharedInstance().m_ptrOfficerInfoLeftPanel.transform.FindChild("VIPRecruitArrows").gameObject.SetActive(false);

		m_OfficerImage = UIController.GetSharedInstance().m_ptrOfficerInfoLeftPanel;

		Avatar tempAvatar = _AvatarInfo;

		// The avatar's layer is saved and switched to NGUI only while the clone is made, so the
		// clone inherits the NGUI layer and the original is set back afterwards.
		LayerMask _LayerMask = tempAvatar.GetAvatarGameObject().layer;

		//assert this is done for goingout of idle
		tempAvatar.ChangeAvatarLayer(tempAvatar.GetAvatarGameObject().transform , LayerMask.NameToLayer("NGUI"));

		if (tempAvatar != null)
		{
			// Removes the previous clone from this mission, or else any AvatarImage left on the
			// panel, so only one avatar image remains.
			if(avatarStaticVIP != null)
			{
				GameObject.Destroy(avatarStaticVIP);
				avatarStaticVIP = null;
			}
			else
			{
				Transform image = m_OfficerImage.transform.FindChild("AvatarImage");
				if(image != null)
					GameObject.Destroy(image.gameObject);
			}

			// The clone is renamed AvatarImage, which is the name the lookup above searches for on
			// the next call.
			avatarStaticVIP = GameObject.Instantiate(tempAvatar.GetAvatarGameObject()) as GameObject;
			avatarStaticVIP.name = "AvatarImage";
			avatarStaticVIP.SetActive (true);

			// Task loader and notification children are removed from the clone, as is its
			// collider, so it is purely a picture.
			Transform avatarQuestLoader = avatarStaticVIP.transform.FindChild("QuickTaskLoader");
			Transform avatarNotificationIcon = avatarStaticVIP.transform.FindChild("NotificationIcon");

			if(avatarQuestLoader != null)
				GameObject.Destroy(avatarQuestLoader.gameObject);

			if(avatarNotificationIcon != null)
				GameObject.Destroy(avatarNotificationIcon.gameObject);

			GameObject.Destroy(avatarStaticVIP.collider);

			// The first two children's animated sprites are all set to "stand", so the clone shows
			// a still pose whatever the source avatar was doing.
			OTAnimatingSprite[] tempAnimationStand = avatarStaticVIP.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>();
			
			foreach(OTAnimatingSprite anim in tempAnimationStand)
			{
				anim.Play("stand");
			}
			
			OTAnimatingSprite[] tempAnimationChest = avatarStaticVIP.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>();
			
			foreach(OTAnimatingSprite anim in tempAnimationChest)
			{
				anim.Play("stand");
			}
			
			// The clone takes the placeholder sprite's position, the placeholder is hidden and the
			// clone is scaled by 5.
			avatarStaticVIP.transform.parent = m_OfficerImage.transform;
			avatarStaticVIP.transform.localPosition = m_OfficerImage.transform.FindChild("Avatar_01").transform.localPosition;
			m_OfficerImage.transform.FindChild("Avatar_01").GetComponent<UISprite>().enabled = false;
			avatarStaticVIP.transform.localScale = new Vector3(5,5,5);
		}

		// Restores the original avatar's layer saved before cloning.
		tempAvatar.ChangeAvatarLayer (tempAvatar.GetAvatarGameObject().transform , _LayerMask);
		//assert this is done before going out of idle
	}
	
	/// <summary>
	/// Toggles one candidate's selection when it can be selected, deciding by whether its
	/// Selection_Enable sprite is shown rather than by m_bSelected.
	/// </summary>
	public void OnClickSelect(MissionOfficers _missionOfficer)
	{
		if(_missionOfficer.m_CanSelect)
		{
			// Selecting adds the officer's success and danger chances and clamps each to 0..100,
			// then redraws the bars.
			if(_missionOfficer.infoItem.transform.FindChild("Selection_Enable").GetComponent<UISprite>().enabled == false)
			{
				SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_OfficerSelectSound,1, false, 1, -1);
				_missionOfficer.m_bSelected = true;
				_missionOfficer.infoItem.transform.FindChild("Selection_Enable").GetComponent<UISprite>().enabled = true;
				_missionOfficer.infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().text = "ASSIGNED";
				// Clamping is not undone on deselect: 70 plus 40 clamps to 100, and removing the
				// same officer gives 60.
				_SuccessRate += _missionOfficer._successChance;
				_SuccessRate = Mathf.Clamp(_SuccessRate, 0, 100);
				m_MissionSuccessRate.text = _SuccessRate.ToString() + "%";
				_FailureRate += _missionOfficer._dangerChance;
				_FailureRate = Mathf.Clamp(_FailureRate, 0, 100);
				m_MissionDangerRate.text = _FailureRate.ToString() + "%";
				ChangeBars(_SuccessRate, _FailureRate);
				// The engage button turns white with black text once the selection count reaches
				// the required number, and grey with red text below it.
				m_iSelectionCount += 1;

				if (m_iSelectionCount >= m_MissionInfo.noOfOfficers) 
				{
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage").GetComponent<UISprite>().color = Color.white;
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>().color = Color.black;
				}
				else
				{
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage").GetComponent<UISprite>().color = new Color32 (166, 166, 166, 255);
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>().color = new Color32 (201, 64, 36, 255);
				}

				// The two count fields are kept equal after every change; Engage compares
				// m_iOfficerSelectedCount with the required number.
				m_iOfficerSelectedCount = m_iSelectionCount;
				m_MissionEngageCount.text = "ENGAGE ("+ m_iOfficerSelectedCount +"/"+ m_MissionInfo.noOfOfficers+")";
				m_MissionNoOfSelectedOfficers.text = "SELECTED OFFICERS: "+ m_iOfficerSelectedCount+"/"+m_MissionInfo.noOfOfficers;
			}
			else
			{
				// Deselecting reverses the same steps, subtracting the officer's chances and
				// lowering the count by one.
				SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_OfficerDeselectSound,1, false, 1, -1);
				_missionOfficer.m_bSelected = false;
				_missionOfficer.infoItem.transform.FindChild("Selection_Enable").GetComponent<UISprite>().enabled = false;
				_missionOfficer.infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().text = "UNASSIGNED";
				// The new rate is clamped to 0..100 again, so a subtraction that passes 0 stops at
				// 0.
				_SuccessRate -= _missionOfficer._successChance;
				_SuccessRate = Mathf.Clamp(_SuccessRate, 0, 100);
				m_MissionSuccessRate.text = _SuccessRate.ToString() + "%";
				_FailureRate -= _missionOfficer._dangerChance;
				_FailureRate = Mathf.Clamp(_FailureRate, 0, 100);
				m_MissionDangerRate.text = _FailureRate.ToString() + "%";
				ChangeBars(_SuccessRate, _FailureRate);
				m_iSelectionCount -= 1;
				
				if (m_iSelectionCount >= m_MissionInfo.noOfOfficers) 
				{
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage").GetComponent<UISprite>().color = Color.white;
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>().color = Color.black;
				}
				else
				{
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage").GetComponent<UISprite>().color = new Color32 (166, 166, 166, 255);
					m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>().color = new Color32 (201, 64, 36, 255);
				}
				
				m_iOfficerSelectedCount = m_iSelectionCount;
				m_MissionEngageCount.text = "ENGAGE ("+ m_iOfficerSelectedCount +"/"+ m_MissionInfo.noOfOfficers+")";
				m_MissionNoOfSelectedOfficers.text = "SELECTED OFFICERS: "+ m_iOfficerSelectedCount+"/"+m_MissionInfo.noOfOfficers;
			}
		}
	}
	
	/// <summary>
	/// Deselects a candidate only if it is currently shown as selected, and does nothing otherwise;
	/// used when the selection is full so extra taps cannot add officers.
	/// </summary>
	public void OnClickUnselect(MissionOfficers _missionOfficer)
	{	
		// Unlike OnClickSelect, it does not check m_CanSelect.
		if(_missionOfficer.infoItem.transform.FindChild("Selection_Enable").GetComponent<UISprite>().enabled)
		{
			SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_OfficerDeselectSound,1, false, 1, -1);
			_missionOfficer.m_bSelected = false;
			_missionOfficer.infoItem.transform.FindChild("Selection_Enable").GetComponent<UISprite>().enabled = false;
			_missionOfficer.infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().text = "UNASSIGNED";
			_SuccessRate -= _missionOfficer._successChance;
			_SuccessRate = Mathf.Clamp(_SuccessRate, 0, 100);
			m_MissionSuccessRate.text = _SuccessRate.ToString() + "%";
			_FailureRate -= _missionOfficer._dangerChance;
			_FailureRate = Mathf.Clamp(_FailureRate, 0, 100);
			m_MissionDangerRate.text = _FailureRate.ToString() + "%";
			ChangeBars(_SuccessRate, _FailureRate);
			m_iSelectionCount -= 1;
			
			if (m_iSelectionCount >= m_MissionInfo.noOfOfficers) 
			{
				m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage").GetComponent<UISprite>().color = Color.white;
				m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>().color = Color.black;
			}
			else
			{
				m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage").GetComponent<UISprite>().color = new Color32 (166, 166, 166, 255);
				m_MissionInfoPopUp.transform.FindChild ("BottomAnchor/Menu/Engage/Text_Engage").GetComponent<UILabel>().color = new Color32 (201, 64, 36, 255);
			}
			
			m_iOfficerSelectedCount = m_iSelectionCount;
			m_MissionEngageCount.text = "ENGAGE ("+ m_iOfficerSelectedCount +"/"+ m_MissionInfo.noOfOfficers+")";
			m_MissionNoOfSelectedOfficers.text = "SELECTED OFFICERS: "+ m_iOfficerSelectedCount+"/"+m_MissionInfo.noOfOfficers;
		}
	}

    /// <summary>
    /// Subscribes to timer, tap, OK-popup and officer select or back events; UnRegisterEvents
    /// removes the same five.
    /// </summary>
    public void RegisterEvents()
    {
        Debug.Log("Register Events");
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OKPOPUP_CLICKOK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MISSION_SELECT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MISSION_SELECT_BACK, this);
    }

    public void UnRegisterEvents()
    {
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OKPOPUP_CLICKOK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MISSION_SELECT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MISSION_SELECT_BACK, this);
    }

	/// <summary>
	/// Dispatches game events: taps are hit-tested against this mission's colliders, timer events
	/// clear the tap lockout and the select events return from the officer info panel.
	/// </summary>
	public void Event_Handler_Callback(EventId type, System.Object data) 
	{ 	
		switch(type)
		{	
   		    // Each tap arrives as a screen position; taps are ignored entirely while the
   		    // half-second lockout timer exists.
   		    case EventId.EVENT_FIRST:
				if (m_ButtonsInactiveTimer == null)
				{	
					Vector2 production = (Vector2)data;
					RaycastHit hit;
					// The tap is converted to a world point on the NGUI camera, moved back 1.5
					// along z and cast forward, so the first collider in front of the camera is
					// hit.
					Vector3 v = UIController.camera_nui.ScreenToWorldPoint(production);
					v.z -= 1.5f;
					if (Physics.Raycast(v, Vector3.forward, out hit, Mathf.Infinity))
					{
						// These checks are separate ifs rather than one chain, so every branch
						// below is tested against the same hit.
						if(hit.collider == m_MissionStartAcceptButtonCollider)
						{
							OnClickMissionStartScreenAccept();
							// Resets the selection count for the new selection popup, after it has
							// been created.
							m_iSelectionCount = 0;
						}
						else if(hit.collider == m_MissionStartRejectButtonCollider)
						{
							OnClickMissionStartScreenReject();
						}
						else if(hit.collider == m_MissionInfoExitButtonCollider)
						{						
							OnClickMissionInfoExit();
						}
						// For each candidate, the info icon opens its details; tapping the item
						// itself selects when the selection is not full, and only unselects when
						// it is full.
						foreach(MissionOfficers _missionOfficer in m_MissionOfficers)
						{	
						 	if(hit.collider == _missionOfficer.m_InfoButtonCollider)
							{						
								SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_InfoTap,1, false, 1, -1);						
								OnClickInfoIcon(_missionOfficer);
							}
							else if(hit.collider.gameObject == _missionOfficer.infoItem && m_iSelectionCount < m_MissionInfo.noOfOfficers)
							{						
								OnClickSelect(_missionOfficer);
							}
							else if(hit.collider.gameObject == _missionOfficer.infoItem && m_iSelectionCount >= m_MissionInfo.noOfOfficers)
							{						
								OnClickUnselect(_missionOfficer);
							}
						}
						// Engage needs both the button hit and the exact required number of
						// selected officers; with fewer, the tap does nothing.
						if(hit.collider == m_MissionInfoEngageButtonCollider && m_iOfficerSelectedCount == m_MissionInfo.noOfOfficers)
						{						
							SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm,1, false, 1, -1);
							OnClickEngage();
						}
						// Success Mission
						if(hit.collider == m_MissionSuccessAcceptButtonCollider)
						{
							// Accepting success puts the system back to MISSION_READY and gives
							// each assigned officer the reward in the mission's skill.
							GameObject.Destroy(m_MissionSuccessPopUp);
							m_ExplorationMap.SetSystemStatus(ESystemStatus.MISSION_READY);
							// Listeners of EVENT_MISSION_ACCEPT_CLICK receive the assigned officer
							// list under "officerList" and this mission under "mission".
							Hashtable _successData = new Hashtable();
							_successData.Add ("officerList", m_AssignedOfficers);
							_successData.Add("mission", this);

							for(int x = 0; x < m_AssignedOfficers.Count; x++)
							{
								Avatar _anAvatar = m_AssignedOfficers[x];
								OfficerInfo _sOfficerInfo = _anAvatar.GetOfficerInfo();

								// Unknown skill types give no points, and any skill is capped at
								// 300: Science 290 with a reward of 25 becomes 300.
								switch(m_MissionInfo.skillType)
								{
								case "Science":
									_sOfficerInfo.Science += m_MissionInfo.skillPointsReward;
									_sOfficerInfo.Science = Mathf.Clamp(_sOfficerInfo.Science, 0, 300);
									break;
								case "Engineering":
									_sOfficerInfo.Engineering += m_MissionInfo.skillPointsReward;
									_sOfficerInfo.Engineering = Mathf.Clamp(_sOfficerInfo.Engineering, 0, 300);
									break;
								case "Combat":
									_sOfficerInfo.Combat += m_MissionInfo.skillPointsReward;
									_sOfficerInfo.Combat = Mathf.Clamp(_sOfficerInfo.Combat, 0, 300);
									break;
								case "Diplomacy":
									_sOfficerInfo.Diplomacy += m_MissionInfo.skillPointsReward;
									_sOfficerInfo.Diplomacy = Mathf.Clamp(_sOfficerInfo.Diplomacy, 0, 300);
									break;
								}
								// Each officer is saved after the reward, whether or not a skill
								// changed.
								SessionManager.SharedInstance().SaveOfficerDetails(_anAvatar);
							}

							// Unlike the failure branch, this branch does not call StopMission.
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MISSION_ACCEPT_CLICK, _successData);
							// While the intro mission is unfinished and the tutorial index is
							// below 8, both outcome branches switch the tutorial to its ship part
							// and advance it one step.
							if (!MainDriver.g_bIsIntroMissionFinished) 
							{
								if(TutorialController.getSharedInstance().getCurrentTutorialIndex() < 8)
								{
								TutorialController.getSharedInstance().setIsChallengeTutorial(false);
								TutorialController.getSharedInstance().setIsNewChallengeTutorial(false);
								TutorialController.getSharedInstance().setIsShipTutorial(true);
								EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_TUTORIAL_NEXT_STEP);
								}
							}

						}
						// Failure Mission
						if(hit.collider == m_MissionFailureAcceptButtonCollider)
						{
							// Injures the first injureOfficers entries of m_AssignedOfficers, in
							// assignment order, starting a healing timer for each and saving it.
							for(int x = 0; x < m_MissionInfo.injureOfficers; x++)
							{
								Avatar _anAvatar = m_AssignedOfficers[x];
								if(_anAvatar != null)
								{
									int _timer = Const.g_SOfficerHealing_Time;
									
									// Every injured officer gets the same healing time from
									// Const.g_SOfficerHealing_Time.
									_anAvatar.m_ptrOfficerHealtimer = TimerController.SharedInstance().AddTimer(_timer , Const.NOTIFICATION_TYPE.NONE, null);
									_anAvatar.SetAvatarAsSick(true);            
									SessionManager.SharedInstance().SaveOfficerProcessTime(_anAvatar);
								}
							}
							// After the injuries, the popup is closed, the map is shown, the
							// system is set back to MISSION_READY and the mission is stopped.
							GameObject.Destroy(m_MissionFailurePopUp);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
							m_ExplorationMap.SetSystemStatus(ESystemStatus.MISSION_READY);
							MissionControl.SharedInstance().StopMission(this);
							if (!MainDriver.g_bIsIntroMissionFinished) 
							{	
								if(TutorialController.getSharedInstance().getCurrentTutorialIndex() < 8)
								{
								TutorialController.getSharedInstance().setIsChallengeTutorial(false);
								TutorialController.getSharedInstance().setIsNewChallengeTutorial(false);
								TutorialController.getSharedInstance().setIsShipTutorial(true);
								EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_TUTORIAL_NEXT_STEP);
								}
							}	
						}

						// A hit on the share collider is matched here but runs no code;
						// OnClickShare is not called from this handler.
						if(hit.collider == m_MissionSuccessShareButtonCollider)
						{
						}
					}
				}
				break; 
			
		

			// Clears whichever stored timer the destroyed timer matches; clearing
			// m_ButtonsInactiveTimer ends the tap lockout.
			case EventId.EVENT_TIMER_DESTROYED:
				{
					if(m_MissionBackGroundTimer == (Timer)data)
					{
						m_MissionBackGroundTimer = null;
					}
					
					if(m_ButtonsInactiveTimer == (Timer)data)
					{			
						m_ButtonsInactiveTimer = null;
					}
				}
				break;

			// Re-enables the selection popup's clip camera turned off when the player could not
			// afford to engage; the lookup guards against the popup being gone.
			case EventId.EVENT_OKPOPUP_CLICKOK:
				if (UIController.camera_nui.transform.GetChild(0).transform.FindChild ("MissionInfo/BottomAnchor/BoxPanel/OTClipCam") != null) {
					UIController.camera_nui.transform.GetChild(0).transform.FindChild ("MissionInfo/BottomAnchor/BoxPanel/OTClipCam").GetComponent<Camera> ().enabled = true;
				}
				break;
			// Returns from the officer info panel with the select button: the selection popup is
			// shown again and the panel's officer is selected, or unselected when the selection is
			// full.
			case EventId.EVENT_MISSION_SELECT:
				if(m_PopUpType == Mission.PopUpType.Mission_CharacterSelect)
				{
					UIController.GetSharedInstance().SetState(UIController.EUIState.MissionInfoScreen);
					m_MissionInfoPopUp.SetActive(true);
					if(m_iSelectionCount < m_MissionInfo.noOfOfficers)
					{
						OnClickSelect(m_SelectedAvatarForInfoScreen);
					}
					else if(m_iSelectionCount >= m_MissionInfo.noOfOfficers)
					{
						OnClickUnselect(m_SelectedAvatarForInfoScreen);
					}
					// Starts the half-second lockout so taps are ignored for that time after
					// returning.
					m_ButtonsInactiveTimer = TimerController.SharedInstance().AddTimer(0.5f, Const.NOTIFICATION_TYPE.NONE, null);
				}
				break;
			// Returns from the info panel without changing selection, starting the same tap
			// lockout.
			case EventId.EVENT_MISSION_SELECT_BACK:
				if(m_PopUpType == Mission.PopUpType.Mission_CharacterSelect)
				{
					SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm,1, false, 1, -1);
					UIController.GetSharedInstance().SetState(UIController.EUIState.MissionInfoScreen);
					m_MissionInfoPopUp.SetActive(true);
					m_ButtonsInactiveTimer = TimerController.SharedInstance().AddTimer(0.5f, Const.NOTIFICATION_TYPE.NONE, null);
				}
				break;

		}
	}

    /// <summary>
    /// Fills the command, research and power cost labels under the Yellow, Blue and Red groups of
    /// the given panel; a missing child throws.
    /// </summary>
    public void displayMissionCostDetails(Cost _cost, Transform _parentObject)
    {
        // Only the Yellow group is explicitly activated here.
        Transform _yellow = _parentObject.transform.FindChild("Yellow");
        _yellow.gameObject.SetActive(true);
        UILabel _commandCost = _yellow.FindChild("Cost_Command").GetComponent<UILabel>();
        string CommandText = _cost.command.ToString();

        Transform _blue = _parentObject.transform.FindChild("Blue");
        UILabel _ResearchCost = _blue.FindChild("Cost_Research").GetComponent<UILabel>();
        string ResearchText = _cost.research.ToString();

        Transform _red = _parentObject.transform.FindChild("Red");
        UILabel _PowerCost = _red.FindChild("Cost_Power").GetComponent<UILabel>();
        string PowerText = _cost.power.ToString();

        // A shortage is checked before zero: cost 500 with 300 command blinks, cost 0 gives a
        // blank label and any affordable cost shows its number.
        if (HUDdisplay.g_iCommand < int.Parse(CommandText))
        {
            TextBlink.getSharedInstance().setParentObject(_yellow);
            TextBlink.getSharedInstance().playBlinkAnimation(CommandText, _commandCost);
        }
        else if (int.Parse(CommandText) == 0)
        {
            // A zero cost is shown as an empty label, which refreshMissionCostDetails treats as
            // affordable.
            _commandCost.text = string.Empty;
        }
        else
        {
            _commandCost.text = CommandText;
        }

        // Research follows the same order of checks, comparing against the player's research.
        if (HUDdisplay.g_iResearch < int.Parse(ResearchText))
        {
            TextBlink.getSharedInstance().setParentObject(_blue);
            TextBlink.getSharedInstance().playBlinkAnimation(ResearchText, _ResearchCost);
        }
        else if (int.Parse(ResearchText) == 0)
        {
            _ResearchCost.text = string.Empty;
        }
        else
        {
            _ResearchCost.text = ResearchText;
        }

        // Power follows the same order, comparing against the player's power.
        if (HUDdisplay.g_iPower < int.Parse(PowerText))
        {
            TextBlink.getSharedInstance().setParentObject(_red);
            TextBlink.getSharedInstance().playBlinkAnimation(PowerText, _PowerCost);
        }
        else if (int.Parse(PowerText) == 0)
        {
            _PowerCost.text = string.Empty;
        }
        else
        {
            _PowerCost.text = PowerText;
        }
    }

    /// <summary>
    /// Rechecks the three costs shown by displayMissionCostDetails against current resources, stops
    /// blinking on those now affordable and returns true only when all three are affordable.
    /// </summary>
    public bool refreshMissionCostDetails(Transform _parentObject)
    {
        // Each resource flag starts true, so a cost whose text is empty, such as a blanked zero
        // cost, counts as affordable.
        bool check = false;
        bool Command = true, Research = true, Power = true;

        Transform _yellow = _parentObject.transform.FindChild("Yellow");
        UILabel _commandCost = _yellow.FindChild("Cost_Command").GetComponent<UILabel>();
        // While a cost is blinking, its value lives in the blink clone's Text child, so that text
        // replaces the plain label text when present.
        string CommandText = _commandCost.text;
        // The blink clone is found by name, so this relies on the blink object keeping the "Text
        // Blink(Clone)" name.
        if (_yellow.FindChild("Text Blink(Clone)") != null)
        {
            GameObject _temp = _yellow.FindChild("Text Blink(Clone)").gameObject;
            UILabel _tempText = _temp.transform.FindChild("Text").GetComponent<UILabel>();
            if (_tempText)
            {
                CommandText = _tempText.text;
            }
        }

        Transform _blue = _parentObject.transform.FindChild("Blue");
        UILabel _ResearchCost = _blue.FindChild("Cost_Research").GetComponent<UILabel>();
        string ResearchText = _ResearchCost.text;
        if (_blue.FindChild("Text Blink(Clone)") != null)
        {
            GameObject _temp = _blue.FindChild("Text Blink(Clone)").gameObject;
            UILabel _tempText = _temp.transform.FindChild("Text").GetComponent<UILabel>();
            if (_tempText)
            {
                ResearchText = _tempText.text;
            }
        }

        Transform _red = _parentObject.transform.FindChild("Red");
        UILabel _PowerCost = _red.FindChild("Cost_Power").GetComponent<UILabel>();
        string PowerText = _PowerCost.text;
        if (_red.FindChild("Text Blink(Clone)") != null)
        {
            GameObject _temp = _red.FindChild("Text Blink(Clone)").gameObject;
            UILabel _tempText = _temp.transform.FindChild("Text").GetComponent<UILabel>();
            if (_tempText)
            {
                PowerText = _tempText.text;
            }
        }

        // Non-empty text must be a whole number or int.Parse throws.
        if (CommandText != null && CommandText.Length != 0)
        {
            // When now affordable, the group is passed to TextBlink and its blink removed, and the
            // number is written back to the plain label unless it is 0.
            if (HUDdisplay.g_iCommand >= int.Parse(CommandText))
            {
                TextBlink.getSharedInstance().setParentObject(_yellow);
                TextBlink.getSharedInstance().removeParentObject();
                if (int.Parse(CommandText) != 0)
                {
                    _commandCost.text = CommandText;
                }
            }
            else
            {
                Command = false;
            }
        }

        if (ResearchText != null && ResearchText.Length != 0)
        {
            if (HUDdisplay.g_iResearch >= int.Parse(ResearchText))
            {
                TextBlink.getSharedInstance().setParentObject(_blue);
                TextBlink.getSharedInstance().removeParentObject();
                if (int.Parse(ResearchText) != 0)
                {
                    _ResearchCost.text = ResearchText;
                }
            }
            else
            {
                Research = false;
            }
        }

        if (PowerText != null && PowerText.Length != 0)
        {
            if (HUDdisplay.g_iPower >= int.Parse(PowerText))
            {
                TextBlink.getSharedInstance().setParentObject(_red);
                TextBlink.getSharedInstance().removeParentObject();
                if (int.Parse(PowerText) != 0)
                {
                    _PowerCost.text = PowerText;
                }
            }
            else
            {
                Power = false;
            }
        }

        // Example: command affordable, research short and power blank gives true, false and true,
        // so the result is false.
        if (Command && Research && Power)
        {
            check = true;
        }
        return check;
    }


	/// <summary>
	/// Formats a number of seconds as hours, minutes and seconds with at least two digits each;
	/// hours are total hours, so 90000 gives "25:00:00" and 3725 gives "01:02:05".
	/// </summary>
	string GetFormattedTimeRemaining( int seconds)
	{
		// The seconds may exceed 59; TimeSpan carries the excess into minutes and hours.
		TimeSpan TS = new TimeSpan(0,0,0, seconds, 0);
		int totalhours = (int)TS.TotalHours;
		
		return string.Format("{0:D2}:{1:D2}:{2:D2}", totalhours, TS.Minutes, TS.Seconds);
	}
}
