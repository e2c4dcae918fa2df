/*
 * Drives the main HUD of a Unity scene. Start finds labels, buttons and colliders by child path,
 * and the class keeps the XP bar and level label in step with the static values on HUDdisplay.
 * Button clicks become sounds and EventHandler events that other systems act on. Start must run
 * before Update, because UpdateXpValues reads the level records and label that Start fills. Most
 * click handlers call Map.SetMovingTileClick and return early while the static m_bIsLCARInProgress
 * flag is set; OnClickLCARS raises that flag when it starts a toggle animation and SetLCARFlag
 * lowers it. Six events, registered in Start and removed in OnDestroy, hide pop-ups on touches,
 * refresh the video-ad count and redo the HUD layout when the level rises.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IEventListener so EventHandler can call Event_Handler_Callback for the events
/// subscribed in RegisterEvents.
/// </summary>
public class MainMenuAction : MonoBehaviour, IEventListener {
	private Transform m_trXpBar;
	private GameObject xpPanel;
	int savedLevel;
	
	/// <summary>
	/// Set to true by SetLcarType the first time the video-ad button is shown, and nothing here
	/// sets it back, so that layout step runs at most once per instance. OnClickLCARS reads it to
	/// choose the clips with the "_Video" suffix.
	/// </summary>
	private bool m_bIsVidAdActivated = false;
	private int m_iMinLevelForVidApp;
	private GameObject m_ptrVidAdButton = null;
	private GameObject m_ptrVidSideCurveButton = null;
	private GameObject m_ptrHud_BottomLeftCurveBg = null;

	/// <summary>
	/// Level records for HUDdisplay.g_icurrentLevel + 1, the current level and the level before it.
	/// SetLevelData rebuilds all three at Start and on every EVENT_LEVEL_INCREASED, and
	/// UpdateXpValues reads the current and previous records each frame.
	/// </summary>
	private LevelArrayStructs nextLevelDetails; 
	private LevelArrayStructs currentLevelDetails; 
	private LevelArrayStructs previousLevelDetails;

	private UILabel m_uiXpDetail;
	private UILabel m_uiFreeCrewCount;
	private UILabel m_uiSickCrewCount;
	private UILabel m_uiBusyCrewCount;
	/// <summary>
	/// Colliders of the crew and XP panels. A touch whose raycast hits any other collider hides the
	/// matching detail pop-up in Event_Handler_Callback.
	/// </summary>
	private BoxCollider m_CrewDetailBoxCollider;
	private BoxCollider m_XpDetailBoxCollider;
	
	/// <summary>
	/// Timer started by OnClickDummy. Event_Handler_Callback compares each destroyed timer against
	/// this reference to know when to clear g_bisDummy.
	/// </summary>
	private Timer m_ptrtimerDummy;
	
	/// <summary>
	/// Raised by OnClickDummy and lowered when that click's timer reports EVENT_TIMER_DESTROYED.
	/// </summary>
	public static bool g_bisDummy = false;
	
	
	/// <summary>
	/// Set to true by OnClickCaptureScreenShot; this class never clears it.
	/// </summary>
	public static bool g_bscreenshotPopupenable;


	//This boolean value specifies whether LCARS mode is  ON / OFF !! 
	public static bool m_bIsLCAROn;
	/// <summary>
	/// Static, so one toggle animation in progress blocks the guarded click handlers of every
	/// instance. OnClickLCARS raises it and SetLCARFlag lowers it.
	/// </summary>
	public static bool m_bIsLCARInProgress = false;
	/// <summary>
	/// Found by child name the first time OnClickLCARS or SetLCARFlag needs it, then reused.
	/// </summary>
	private GameObject m_ptrCheatPanel = null;

	/// <summary>
	/// Static copy of m_bIsVidAdActivated, exposed through isVideoAdsButtonActivated so other code
	/// can read it without an instance.
	/// </summary>
	static private bool m_videoAdsButtonStatus = false;

	/// <summary>
	/// The order matters. SetLcarType needs the video-ad objects looked up above, and SetLevelData
	/// must fill the level records before the first Update reads them. If Find cannot resolve a
	/// path it returns null, and the .gameObject or GetComponent call after it throws, which stops
	/// the rest of Start.
	/// </summary>
	void Start() {
		xpPanel = transform.Find("Anchor - Top/Panel/HudTopShape_05a").gameObject;
		m_uiXpDetail = xpPanel.transform.FindChild("XPDetails/Text_xpDetails").GetComponent<UILabel>();
		m_trXpBar = transform.Find("Anchor - Top/Panel/HudTopShape_05b/XP_Bar");
		m_uiFreeCrewCount = transform.Find("Anchor - Top/Panel/HudTopShape_06/CrewDetails/Text_FreeCount").GetComponent<UILabel>();
		m_uiSickCrewCount = transform.Find("Anchor - Top/Panel/HudTopShape_06/CrewDetails/Text_SickCount").GetComponent<UILabel>();
		m_uiBusyCrewCount = transform.Find("Anchor - Top/Panel/HudTopShape_06/CrewDetails/Text_BusyCount").GetComponent<UILabel>();
		
		m_ptrVidAdButton = transform.FindChild("Anchor - Bottom/HudBottomPanel/HudBottomShape_01Vid").gameObject;
		m_ptrVidSideCurveButton = transform.FindChild("Anchor - Bottom/HudBottomPanel/HudBottomShape_02").gameObject;
		m_ptrHud_BottomLeftCurveBg = transform.FindChild("Anchor - ButtonsBg/Sprite_DownLeftBg").gameObject;
		m_XpDetailBoxCollider = transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<BoxCollider>();
		m_CrewDetailBoxCollider = transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<BoxCollider>();
		
		SetLcarType();
		SetLevelData();
		RegisterEvents();
		AdQueueController.SharedInstance().SetRemainingVidCount();
	}
	
	/// <summary>
	/// Refreshes the XP label and bar every frame, so changes to HUDdisplay.g_iXP show up without
	/// any event.
	/// </summary>
	void Update() {
		UpdateXpValues();
	}

	void OnDestroy() {
		UnRegisterEvents();
	}
	
	/// <summary>
	/// A second click replaces m_ptrtimerDummy, so only the newest timer clears g_bisDummy; the
	/// destruction of an older timer is ignored.
	/// </summary>
	public void OnClickDummy() {
		g_bisDummy = true;
		m_ptrtimerDummy = TimerController.SharedInstance().AddTimer(0.5f, Const.NOTIFICATION_TYPE.NONE, null);
	}

	/// <summary>
	/// Picks the sprite of the shared video-ad button: premium users get "giftbox", everyone else
	/// gets "video2x".
	/// </summary>
	private void setVideoButtonImage() {
		if(AdQueueController.SharedInstance().isPremiumUser) {
			UIController.GetSharedInstance().m_ptrvideoAd.transform.FindChild("Vid Symbol").GetComponent<UISprite>().spriteName = "giftbox"; 
		} else {
			UIController.GetSharedInstance().m_ptrvideoAd.transform.FindChild("Vid Symbol").GetComponent<UISprite>().spriteName = "video2x"; 
		}
	}

	/// <summary>
	/// Lays out the bottom-left HUD. If ads may be shown, the button is not yet activated and no
	/// ship tutorial is running, it shows the video-ad button and sets x to -945.5, -908.5 and
	/// -69.5. Otherwise, while still not activated, it sets the side curve to -961.5 and the
	/// background to -176.5. After activation, later calls from level or tutorial events change
	/// nothing, so this method can turn the button on but never off.
	/// </summary>
	private void SetLcarType() {
		if (AdQueueController.SharedInstance().canShowAdsButtonToThisUser() && !m_bIsVidAdActivated && !MainDriver.g_bIsShipTutorialRunning) {
			m_bIsVidAdActivated = true;
			m_videoAdsButtonStatus = m_bIsVidAdActivated;
			m_ptrVidAdButton.SetActive(true);
			// Positions are edited through a copy because Transform.localPosition is a struct
			// property. Only x changes; y and z keep their values.
			Vector3 temp=m_ptrVidAdButton.transform.localPosition;
			temp.x=-945.5f;
			m_ptrVidAdButton.transform.localPosition=temp;
			temp=m_ptrVidSideCurveButton.transform.localPosition;
			temp.x=-908.5f;
			m_ptrVidSideCurveButton.transform.localPosition=temp;
			temp=m_ptrHud_BottomLeftCurveBg.transform.localPosition;
			temp.x=-69.5f;
			m_ptrHud_BottomLeftCurveBg.transform.localPosition=temp;
			
			setVideoButtonImage();
			
		} else if (!m_bIsVidAdActivated) {
			Vector3 temp=m_ptrVidSideCurveButton.transform.localPosition;
			temp.x=-961.5f;
			m_ptrVidSideCurveButton.transform.localPosition=temp;
			temp=m_ptrHud_BottomLeftCurveBg.transform.localPosition;
			temp.x=-176.5f;
			m_ptrHud_BottomLeftCurveBg.transform.localPosition=temp;
		}
	}
	
	/// <summary>
	/// Builds the three level records from hash tables keyed "level" plus a number. At level 4 it
	/// loads level3, level4 and level5 and writes "4" to the level label. At level 0 the previous
	/// key becomes "level-1".
	/// </summary>
	void SetLevelData() {
		int tempCurrentLevel = HUDdisplay.g_icurrentLevel + 1;
		previousLevelDetails = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + (HUDdisplay.g_icurrentLevel - 1).ToString()));
		currentLevelDetails = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + HUDdisplay.g_icurrentLevel.ToString()));
		nextLevelDetails = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + tempCurrentLevel.ToString()));
		HUDdisplay.GetSharedInstance().m_ptrLevelCount.text = HUDdisplay.g_icurrentLevel.ToString();
	}
	
	/// <summary>
	/// Fills the bar by progress between the previous and current level thresholds. With previous
	/// points 100, current points 250 and XP 175, the fill is (175 - 100) / 150 = 0.5, and the
	/// label reads "175/250". The float cast on the divisor makes the division fractional, and the
	/// result is clamped to the range 0 to 1 before it becomes the bar's x scale.
	/// </summary>
	void UpdateXpValues() {
		int tempCurrentLevel = HUDdisplay.g_icurrentLevel + 1;
		m_uiXpDetail.text = HUDdisplay.g_iXP + "/" + currentLevelDetails.points;
		float fXpFill = (HUDdisplay.g_iXP - previousLevelDetails.points) / (float)(currentLevelDetails.points - previousLevelDetails.points);
		
		if (fXpFill < 0) fXpFill = 0;
		if (fXpFill > 1) fXpFill = 1;
		
		m_trXpBar.localScale = new Vector3(fXpFill, m_trXpBar.localScale.y, m_trXpBar.localScale.z);
	}
	
	/// <summary>
	/// Writes zero-padded counts for the crew pop-up: 7 becomes "07" and 12 stays "12". A negative
	/// available count is shown as "00". The sick and busy counts get the same padding below 10,
	/// and counts of 100 or more print in full.
	/// </summary>
	void UpdateCrewDetails() {
		int iAvailableCrew = HUDdisplay.g_iAvailableCrew;
		
		if (iAvailableCrew < 0) iAvailableCrew = 0;
		
		if (iAvailableCrew < 10) m_uiFreeCrewCount.text = "0" + iAvailableCrew;
		else m_uiFreeCrewCount.text = "" + iAvailableCrew;
		
		if (Avatar.GetAllSickOfficers().Count < 10) m_uiSickCrewCount.text = "0" + Avatar.GetSickCrewList().Count;
		else m_uiSickCrewCount.text = "" + Avatar.GetSickCrewList().Count;
		
		if (CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Count < 10) m_uiBusyCrewCount.text = "0" + CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Count;
		else m_uiBusyCrewCount.text = "" + CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Count;
	}
	
	/// <summary>
	/// Starts the video ad through UIController, then raises EVENT_PLAY_VIDEO_ADS for other
	/// listeners.
	/// </summary>
	public void OnClickVideoAd() {
		if (m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		UIController.GetSharedInstance().PlayVidAd();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
		
		int removeVidCount = AdQueueController.SharedInstance().GetRemainingVidCount();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PLAY_VIDEO_ADS);

	}
	
	void UpdateVidIndex() {
	}
	
	/// <summary>
	/// Toggles the XP pop-up: a click while it is open closes it through DisableXpDetailPanel. If
	/// the xpPanel field is null, it is looked up again first. On opening, the label shows XP over
	/// the points of the level after HUDdisplay.g_icurrentLevel.
	/// </summary>
	public void OnClickXp() {
		if (m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		if(xpPanel == null) {
			xpPanel = transform.Find("Anchor - Top/Panel/HudTopShape_05a").gameObject;
		}
		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
		
		if (xpPanel.transform.FindChild("XPDetails").gameObject.activeSelf) {
			DisableXpDetailPanel();
			return;
		}
		
		xpPanel.transform.FindChild("XPDetails").gameObject.SetActive(true);
		
		int tempCurrentLevel = HUDdisplay.g_icurrentLevel + 1;
		LevelArrayStructs details = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + tempCurrentLevel.ToString()));
		xpPanel.transform.FindChild("XPDetails/Text_xpDetails").GetComponent<UILabel>().text = "" + HUDdisplay.g_iXP + "/" + details.points;
	}
	
	public void OnClickClearSave() {
		SessionManager.SharedInstance().ClearAllData ();
	}
	
	/// <summary>
	/// Finds the pop-up by its full path on each call. The local variable shadows the xpPanel
	/// field.
	/// </summary>
	public void DisableXpDetailPanel() {
		GameObject xpPanel = transform.Find("Anchor - Top/Panel/HudTopShape_05a/XPDetails").gameObject;
		xpPanel.SetActive(false);
	}
	
	/// <summary>
	/// Toggles the crew pop-up the same way OnClickXp toggles the XP pop-up. The counts are filled
	/// only when the pop-up opens, so they show the values at that click.
	/// </summary>
	public void OnClickActiveCrew() {
		if (m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
		
		GameObject crewPanel = transform.Find("Anchor - Top/Panel/HudTopShape_06").gameObject;
		if (crewPanel.transform.FindChild("CrewDetails").gameObject.activeSelf) {
			DisableCrewDetailPanel();
			return;
		}
		
		crewPanel.transform.FindChild("CrewDetails").gameObject.SetActive(true);
		UpdateCrewDetails();
	}
	
	public void DisableCrewDetailPanel() {
		GameObject crewPanel = transform.Find("Anchor - Top/Panel/HudTopShape_06/CrewDetails").gameObject;
		crewPanel.SetActive(false);
	}
	
	/// <summary>
	/// Saves the UI state to return to, with ExplorationMissionReady mapped to ExplorationMap. It
	/// then hides the main menu panel, blocks drag and zoom, and plays a camera animation whose
	/// object is destroyed after 0.5 s. The screenshot event is raised 0.55 s after the click, just
	/// after that object is gone.
	/// </summary>
	public void OnClickCaptureScreenShot() {
		if (m_bIsLCARInProgress) { 
			return; 
		}
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
		
		GalleryScreenAction.prevUiState = UIController.GetSharedInstance().GetCurrentUIState ();
		if (GalleryScreenAction.prevUiState == UIController.EUIState.ExplorationMissionReady) {
			GalleryScreenAction.prevUiState = UIController.EUIState.ExplorationMap;
		}
		UIController.camera_nui.transform.GetChild(0).FindChild("MainMenuPanel").gameObject.SetActive(false);
		
		g_bscreenshotPopupenable=true;
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_DISABLE_DRAGANDZOOM);
		// Invoke finds the method by its name as a string, so renaming
		// TriggerCaptureScreenShotEvent breaks the delayed call without any compile error.
		Invoke("TriggerCaptureScreenShotEvent",0.55f);
		GameObject obj = Utility.instantiateGameObjectFormBundle((AssetBundle)null, "UI/Prefabs/CameraClickAnimation").gameObject;
		obj.animation.Play ();
		obj.transform.parent = UIController.camera_nui.transform.GetChild (0);
		float t = 0.5f;
		Object.Destroy (obj, t);
	}
	void TriggerCaptureScreenShotEvent(){
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TAKE_SCREENSHOT);
	}
	/// <summary>
	/// Opens the store only in ship view; in any other view the click only calls
	/// SetMovingTileClick.
	/// </summary>
	public void OnClickStore() {
		if (m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		if(MainDriver.m_bisShipView)
		{	
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open, 1.0f, false, 1, -1);

			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_STORE);
		}
	}
	
	/// <summary>
	/// Loads the minigame sound bundle when sound effects or music are enabled. Only when music is
	/// on does it replace the ship noise loop with the looping minigame track. EVENT_MINIGAME_START
	/// is raised last.
	/// </summary>
	public void OnClickMiniGamePlay() {
		if (m_bIsLCARInProgress) { return; }
		
		Map.GetSharedInstance().SetMovingTileClick();
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
		}
		if(SoundManager.SharedInstance.isSFXEnable || SoundManager.SharedInstance.isMusicEnable) {
			SoundManager.SharedInstance.loadSounds(BundleDownloader.BUNDLEID.SOUND_MINIGAME, -1);
		}
		if(SoundManager.SharedInstance.isMusicEnable) {
			SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, true, false);
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_Minigame, 1.0f, true, 1, -1);
		}
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MINIGAME_START);
	}
	
	/// <summary>
	/// This handler, OnClickResearch, OnClickPower and OnClickDilithium are also blocked while the
	/// ship tutorial runs. Each resets the camera through MainDriver before raising its menu event.
	/// </summary>
	public void OnClickCommand() {
		if (MainDriver.g_bIsShipTutorialRunning || m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
		MainDriver.GetSharedInstance().SetCameraToCurrentState();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUCOMMAND_CLICK);
	}
	
	public void OnClickResearch() {
		if (MainDriver.g_bIsShipTutorialRunning || m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
		MainDriver.GetSharedInstance().SetCameraToCurrentState();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENURESEARCH_CLICK);
	}
	
	public void OnClickPower() {
		if (MainDriver.g_bIsShipTutorialRunning || m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
		MainDriver.GetSharedInstance().SetCameraToCurrentState();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUPOWER_CLICK);
	}
	
	public void OnClickDilithium() {
		if (MainDriver.g_bIsShipTutorialRunning || m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
		MainDriver.GetSharedInstance().SetCameraToCurrentState();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUDILITHIUM_CLICK);
	}
	
	/// <summary>
	/// Clears the UI delegates, then leaves ship view only if it is currently active: it clears
	/// both view flags, switches the UI to MainMenu, swaps the music and shows the exploration map
	/// panel. SessionManager.zipAndUploadFiles runs on every click that passes the guard, in either
	/// view.
	/// </summary>
	public void OnClickExplorationMap() {
		if (m_bIsLCARInProgress) { return; }
		UIController.GetSharedInstance().ClearAlldelegates();
		Map.GetSharedInstance().SetMovingTileClick();
		if (MainDriver.m_bisShipView) {
			MainDriver.m_bisShipView = false;
			UIController.m_bIsFromShipView = false; 
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Exploration, 1.0f, false, 1, -1);
			UIController.GetSharedInstance().SetState(UIController.EUIState.MainMenu);
			if(SoundManager.SharedInstance.isMusicEnable) {
				SoundManager.SharedInstance.StopAllSounds();
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Astrogator_on_Bridge, 1.0f, true, 1, -1);
			}
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
		}
		SessionManager.SharedInstance().zipAndUploadFiles();
	}
	
	public void OnClickCheat() {
	}
	
	/// <summary>
	/// Restores the ship noise loop when music is on and raises the exit event. Only after that
	/// does it unload the minigame sound category, the counterpart of the load in
	/// OnClickMiniGamePlay.
	/// </summary>
	public void OnClickMiniGameExit() {
		if(SoundManager.SharedInstance.isMusicEnable) {
			SoundManager.SharedInstance.StopAllSounds();
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, 1.0f, true, 1, -1);
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MINIGAME_EXITCLICK);
		if(SoundManager.SharedInstance.isMusicEnable || SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.unloadSounds(SoundManager.SOUND_CATEGORY.MINIGAME);
		}
	}
	
	public void OnClickMoveRoomClose() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMMOVE_CLOSE);
	}
	
	public void OnClickStaticRoomClose() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_STATICROOM_CLOSE);
	}
	
	public void OnClickRoomConstructClose() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CONSTRUCTIONPANEL_CLOSE);
	}
	
	public void OnClickOfficers() {
		if (m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		
		if (MainDriver.m_bisShipView) 
		{
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false, 1, -1);
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open, 1.0f, false, 1, -1);
			
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERSCLICK);
		}
	}
	
	/// <summary>
	/// Raises the room-assign event first and, during the ship tutorial, then advances the tutorial
	/// by one step, so listeners see the assignment before the step change.
	/// </summary>
	public void OnClickAssignRoom() {
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Room_Collection_Dilithium, 1.0f, false, 1, -1);
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOM_ASSIGN_YES);
		if (MainDriver.g_bIsShipTutorialRunning) {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
		}
	}
	
	public void OnClickReassignRoom() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REASSIGN_ROOM, Map.GetClickedTile());
	}
	
	/// <summary>
	/// Checks two things in order: dilithium usage must be allowed, and the fixed cost of 1 must
	/// pass HUDdisplay.DilithiumAvailable. The shared popup gets its m_ptrGameObject and an Init
	/// call before either the confirmation or the insufficient-dilithium popup is created. The room
	/// name shown comes from the room code of the clicked tile.
	/// </summary>
	public void OnClickBoost() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
		if(!UIController.GetSharedInstance().isDilithiumUsageOn) {
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		string roomcode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
		string roomname = UIController.GetSharedInstance().GetBaseRoom(roomcode).roomLabel;
		UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
		UIController.GetSharedInstance().GetPopupSharedInstance().Init();
		string dilithiumRequired = "1";
		
		
		if(HUDdisplay.DilithiumAvailable(int.Parse(dilithiumRequired))){
			UIController.GetSharedInstance().GetPopupSharedInstance().CreateBoost6HConfirmation(roomname,int.Parse(dilithiumRequired));
		}else{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Please purchase more Dilithium to proceed further.");
		}
	}
	
	/// <summary>
	/// Opens the room info screen for the clicked tile with isbuild and all three enable flags set
	/// to false. OnClickRoomUpgrade sends the same parameters.
	/// </summary>
	public void OnClickInfo() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
		Hashtable param = new Hashtable();
		string roomcode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
		bool isbuild = false;
		param.Add("roomCode",roomcode);
		param.Add("isbuild", isbuild);
		param.Add("tile",Map.GetClickedTile());
		param.Add("itemenable",false);
		param.Add("requireenable",false);
		param.Add("maxlimitenable",false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO,param);
	}
	
	
	/// <summary>
	/// Runs only when a story is selected and has a timer. The (int) cast truncates the seconds
	/// left, so 90.9 is priced as 90. The story is paused and its speed-up bar hidden before the
	/// usage check, so both happen on the restricted path as well.
	/// </summary>
	public void OnClickOfficerStorySpeedUp() {
		if (OfficerStoryControl.SharedInstance().m_SelectedOfficerStory != null && OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.GetStoryTimer() != null) {
			int timeInDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.GetStoryTimer().GetTimeRemaining(), Const.k_Dilithium_Type.kStory);
			OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.PauseStory();
			OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.HideSpeedupBar();
			if(!UIController.GetSharedInstance().isDilithiumUsageOn) {
				UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
				return;
			}
			PopUp popup = UIController.GetSharedInstance().GetPopupSharedInstance();
			popup.m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			popup.Init();
			popup.CreateOfficerStorySpeedupPopUp("SPEED UP CONFIRMATION", ("Do you want to speed it up for " + timeInDilithium + " dilithium?"));
		}
	}
	
	public static bool getLCARSFlag() {
		return m_bIsLCAROn;
	}
	
	public static bool getLCARProgressStatus() {
		return m_bIsLCARInProgress;
	}
	
	/// <summary>
	/// Ends a toggle started by OnClickLCARS. Clearing the in-progress flag unblocks the guarded
	/// click handlers, and the clip is set to "Empty". When m_bIsLCAROn is true, it switches both
	/// bottom shapes to the curve sprite, hides the cheat panel and marks Text_On in black.
	/// Otherwise it recolours the officers by whether any are sick and marks Text_Off. The grey
	/// 105,106,106 goes to the label that is not marked.
	/// </summary>
	public void SetLCARFlag() {
		m_bIsLCARInProgress = false; //animation complete so status to be false
		animation.clip = animation.GetClip("Empty");
		Color32 textColor = new Color32(105,106,106,255);
		if (m_bIsLCAROn){
			if(m_ptrCheatPanel == null){
				m_ptrCheatPanel = transform.FindChild("Panel_Cheat").gameObject;
			}
			transform.Find("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07").GetComponent<UISprite>().spriteName = "Challaenge_Last_Curve";
			transform.Find("Anchor - Bottom/HudBottomPanel/HudBottomShape_01a").GetComponent<UISprite>().spriteName = "Challaenge_Last_Curve";
			m_ptrCheatPanel.SetActive(false);
			transform.Find("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07/Text_Off").GetComponent<UILabel>().color = textColor;
			transform.Find("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07/Text_On").GetComponent<UILabel>().color = Color.black;
		}
		else{ 
			
			if(Avatar.GetAllSickOfficers().Count == 0){
				UIController.GetSharedInstance().ChangeOfficersColorToGreen(false);
			}else{
				UIController.GetSharedInstance().ChangeOfficersColorToGreen(true);
			}
			transform.Find("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07/Text_Off").GetComponent<UILabel>().color = Color.black;
			transform.Find("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07/Text_On").GetComponent<UILabel>().color = textColor;
		}
	}
	
	/// <summary>
	/// Flips m_bIsLCAROn and plays the matching clip, using the "_Video" variants once the video-ad
	/// button is active. Only one of the two blocks runs per click: the first sets
	/// m_bIsLCARInProgress to true, so the check of the second block fails. Until SetLCARFlag
	/// clears that flag, the early return here and in the other guarded handlers ignores clicks.
	/// </summary>
	public void OnClickLCARS() 
	{
		if (m_bIsLCARInProgress) { return; }
		Map.GetSharedInstance().SetMovingTileClick();
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1.0f, false, 1, -1);
		
		if (m_bIsLCAROn && !m_bIsLCARInProgress) 
		{
			m_bIsLCARInProgress = true;
			m_bIsLCAROn = false;
			if (!m_bIsVidAdActivated) {
				animation.clip = animation.GetClip("LCARS_ON");
			}else{
				animation.clip = animation.GetClip("LCARS_ON_Video");
				// Re-enables the video-ad button, shows its symbol and reapplies the premium or
				// video sprite.
				UIController.GetSharedInstance().m_ptrvideoAd.GetComponent<UIButton>().enabled = true;
				UIController.GetSharedInstance().m_ptrvideoAd.transform.FindChild("Vid Symbol").gameObject.SetActive(true);
				setVideoButtonImage();
			}
			animation.Play();
			transform.FindChild("Anchor - ButtonsBg").gameObject.SetActive(true);
			
			if(m_ptrCheatPanel == null){
				m_ptrCheatPanel = transform.FindChild("Panel_Cheat").gameObject;
			}
			m_ptrCheatPanel.SetActive(false);
			transform.Find("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07").GetComponent<UISprite>().spriteName = "Extended_Task_Box";
			transform.Find("Anchor - Bottom/HudBottomPanel/HudBottomShape_01a").GetComponent<UISprite>().spriteName = "Extended_Task_Box";
		}
		if (!m_bIsLCAROn && !m_bIsLCARInProgress) {
			m_bIsLCARInProgress = true;
			m_bIsLCAROn=true;
			if (!m_bIsVidAdActivated)
			{
				animation.clip=animation.GetClip("LCARS_OFF");}
			else
			{
				animation.clip=animation.GetClip("LCARS_OFF_Video");}
			animation.Play();
			transform.FindChild("Anchor - ButtonsBg").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets XP to the threshold points of the next level and writes "LEVEL n+1" to the label; at
	/// level 4 it reads "LEVEL 5". EVENT_SCORE_UPDATE is raised at once and again one second later.
	/// CancelInvoke first drops any pending delayed update, so rapid calls leave only one
	/// scheduled.
	/// </summary>
	public void LevelIncrement() {
		CancelInvoke("UpdateScore");
		int tempCurrentLevel = HUDdisplay.g_icurrentLevel + 1;
		HUDdisplay.g_iXP = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + tempCurrentLevel.ToString())).points;
		HUDdisplay.GetSharedInstance().m_ptrLevelCount.text = "LEVEL " + tempCurrentLevel;
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
		Invoke("UpdateScore", 1.0f);
	}
	
	void UpdateScore() {
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
	}
	
	public void OnClickMenu() {
		Map.GetSharedInstance().SetMovingTileClick();
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
		}
		
		if(MainDriver.m_bisShipView)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
		}
	}
	
	/// <summary>
	/// Blocked during the ship tutorial. Both view flags return to ship view before the sounds play
	/// and the exit event is raised, so listeners already see the ship-view state.
	/// </summary>
	public void OnClickExplorationExit() {
		if (MainDriver.g_bIsShipTutorialRunning) { return; }
		MainDriver.m_bisShipView = true;
		UIController.m_bIsFromShipView = true;
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipView, 1.0f, false, 1, -1);
		}
		if(SoundManager.SharedInstance.isMusicEnable) {
			SoundManager.SharedInstance.StopAllSounds();
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, 1.0f, true, 1, -1);
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EXPLORATIONEXIT_CLICK);
	}
	
	/// <summary>
	/// Stops all blinking text animations, then switches the UI to ExplorationMissionReady.
	/// </summary>
	public void OnClickSystemExit() {
		TextBlink.getSharedInstance().DestroyBlinkingAnimations (null);
		
		UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
	}
	
	/// <summary>
	/// Builds a speed-up request for the clicked tile, with id 0 and the dilithium count from
	/// UIController. During the ship tutorial it raises the speed-up event directly; otherwise it
	/// raises the popup event, which shows a confirmation first.
	/// </summary>
	public void OnClickSpeedUptask() {
		Hashtable param = new Hashtable();
		Tile tile = Map.GetClickedTile();
		param.Add("tile",tile);
		param.Add("roomId",Map.GetRoomCodefromOTFrameName(tile));
		param.Add("dil",UIController.GetSharedInstance().GetDilithiumCnt()); 	//dilthiumCount Id
		param.Add("id",0);
		if(MainDriver.g_bIsShipTutorialRunning) {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP,param);
		} else {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP,param);
		}
	}
	
	public void OnClickRoomUpgrade() {
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
		Hashtable param = new Hashtable();
		string roomcode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
		bool isbuild = false;
		param.Add("roomCode",roomcode);
		param.Add("isbuild", isbuild);
		param.Add("tile", Map.GetClickedTile());
		param.Add("itemenable",false);
		param.Add("requireenable",false);
		param.Add("maxlimitenable",false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO, param);
	}
	
	public void OnClickRoomRepair() {
		Hashtable param = new Hashtable();
		Tile tile = Map.GetClickedTile();
		param.Add("tile", tile);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_ROOMREPAIRCONFIRMATION, param);
	}
	
	/// <summary>
	/// During the ship tutorial from step 5 on, a click finishes the tutorial. It reports analytics
	/// step "78" or "77" depending on MainDriver.TutorialEpsiodeSuccess, empties the walking list
	/// of tile (28, 3), refreshes the HUD layout and opens the assignment panel. Before step 5 the
	/// tutorial path ignores the click.
	/// </summary>
	public void OnClickAssignments() {
		Map.GetSharedInstance().SetMovingTileClick();
		
		if(TutorialController.getSharedInstance().getCurrentTutorialStepCount() >= 5 && MainDriver.g_bIsShipTutorialRunning) {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED);
			if(MainDriver.TutorialEpsiodeSuccess) {
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ANALYTICS_STEP, "78");
			} else {
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ANALYTICS_STEP, "77");
			}
			
			Tile tileBeamIn = Tile.getTilePtr(28, 3);
			tileBeamIn.m_AvatarsWalkingList.Clear();
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UPDATE_LCAR_WHEN_TUTORIAL_COMPLETED);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ASSIGNMENTPANEL);
		}
		
		// Reads the flag again after the events above have run, so this block runs only if the
		// flag is false at this point.
		if(!MainDriver.g_bIsShipTutorialRunning) {
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Computerbeep_6_3, 1.0f, false, 1, -1);
			
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ASSIGNMENTPANEL);
		}
	}
	
	/// <summary>
	/// The result of SendProbe picks the path. On true it raises the engage event, plays the
	/// confirm sound if sound effects are enabled and advances the tutorial if one is running; on
	/// false it raises EVENT_PROBEREQUIRED_EXPLORATION instead.
	/// </summary>
	public void OnClickExplorationEngage() {
		if (ExplorationControl.SharedInstance().SendProbe()) {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ONCLICKENGAGE_EXPLORATION);
			if (SoundManager.SharedInstance.isSFXEnable) {
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
			}

			if(MainDriver.g_bIsShipTutorialRunning) {
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
			}
		}
		else
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBEREQUIRED_EXPLORATION);
	}
	
	/// <summary>
	/// If isFromSystemComplete is set, the click clears that flag and returns to
	/// ExplorationMissionReady. Otherwise it sends a speed-up request with id 3, a null tile and
	/// room, and the exploration dilithium cost. During the tutorial this goes out as a confirmed
	/// yes; otherwise it goes out as a popup request.
	/// </summary>
	public void OnClickProbingSpeedUp() {
		if (UIController.GetSharedInstance().isFromSystemComplete) {
			UIController.GetSharedInstance().isFromSystemComplete = false;
			UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
		} else {
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
			Hashtable param = new Hashtable();
			param.Add("tile",null);
			param.Add("roomId",null);
			param.Add("dil",UIController.GetSharedInstance().GetDilithiumCntforExlplorationSpeedup()); 	//dilthiumCount Id
			param.Add("id",3);
			if(MainDriver.g_bIsShipTutorialRunning){
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES,param);
			}else{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP,param);
			}
		}
	}

	public static bool isVideoAdsButtonActivated() {
		return m_videoAdsButtonStatus;
	}

	/// <summary>
	/// Waits for the end of two frames, then reads the remaining count and writes it to the Index
	/// label under the video-ad button.
	/// </summary>
	IEnumerator SetLcarRemainingVid() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		int remainingVidCount = AdQueueController.SharedInstance().GetRemainingVidCount();
		m_ptrVidAdButton.transform.FindChild("Vid Symbol/Index").GetComponent<UILabel>().text = remainingVidCount.ToString();
	}

	/// <summary>
	/// Writes the count delivered with EVENT_UPDATE_VID_COUNT straight to the same label.
	/// </summary>
	void SetLcarRemainingVid(int remainingVid) {
		m_ptrVidAdButton.transform.FindChild("Vid Symbol/Index").GetComponent<UILabel>().text = remainingVid.ToString();
	}

	/// <summary>
	/// Must list the same six events as UnRegisterEvents. An event added here but not there would
	/// keep calling this listener after OnDestroy.
	/// </summary>
	public void RegisterEvents() {
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_LEVEL_INCREASED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UPDATE_VID_COUNT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UPDATE_LCAR_WHEN_TUTORIAL_COMPLETED,this);
	}
	
	public void UnRegisterEvents() {
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_LEVEL_INCREASED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPDATE_VID_COUNT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPDATE_LCAR_WHEN_TUTORIAL_COMPLETED,this);
	}
	
	/// <summary>
	/// Dispatches on the event id and casts data per event: Vector2 for touches, Timer for
	/// destroyed timers and int for the video count. If a sender passes another type, the cast
	/// throws.
	/// </summary>
	public void Event_Handler_Callback(EventId type, object data) {
		// Touching anywhere outside the crew and XP pop-ups hides them.
		switch (type) {
		case EventId.EVENT_TOUCH_START:
			RaycastHit hit;
			Vector2 v2Touch = (Vector2)data;
			Vector3 v3Touch = UIController.camera_nui.ScreenToWorldPoint(v2Touch);
			// Moves the ray origin 0.5 units toward negative z before casting along positive z.
			v3Touch.z -= 0.5f;
			if (Physics.Raycast(v3Touch, Vector3.forward, out hit, Mathf.Infinity)) {
				// A pop-up is hidden only when the ray hits a collider other than its own panel's;
				// a touch that hits nothing leaves both open. Whether a pop-up is open is judged
				// by the enabled state of a label, or of the busy count's parent sprite, not by
				// the panel objects.
				if (hit.collider != m_XpDetailBoxCollider && m_uiXpDetail.enabled == true) {
					DisableXpDetailPanel();
				}
				
				if(hit.collider != m_CrewDetailBoxCollider && m_uiBusyCrewCount.transform.parent.GetComponent<UISprite>().enabled == true) {
					DisableCrewDetailPanel();
				}
			}
			break;
		case EventId.EVENT_FIRST:
			break;
		case EventId.EVENT_TIMER_DESTROYED:
			if((Timer)data == m_ptrtimerDummy){
				g_bisDummy=false;
			}
			break;
		case EventId.EVENT_UPDATE_VID_COUNT:
			SetLcarRemainingVid((int)data);
			break;
		// A level rise runs the one-time ad layout again, which may now show the button, and
		// reloads the three level records for the XP bar.
		case EventId.EVENT_LEVEL_INCREASED:
			SetLcarType();
			SetLevelData();
			break;
		case EventId.EVENT_UPDATE_LCAR_WHEN_TUTORIAL_COMPLETED:
			SetLcarType();
			break;
		default:
			break;
		}
	}
}
