/*
 * Turns popup button presses into game actions. Most handlers play the confirm sound first. They
 * then read the current context from shared singletons and static accessors, such as the clicked
 * map tile, the selected officer story or the clicked planet. Where a cost applies, they charge it
 * through HUDdisplay.ChangeCostValues, and they raise one or more EventHandler events that other
 * systems act on. Payloads are Hashtables keyed by strings such as "tile", "roomId", "code" and
 * "isDirect", so listeners must read the same keys and value types. Several handlers also build a
 * second Hashtable for an analytics event after the main action.
 */
using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// Holds no fields, so every handler depends on context set elsewhere before the button is pressed.
/// That context includes Map's clicked tile, OfficerStoryControl's selected story,
/// ExplorationMapMenuAction's clicked planet and PopUp's stored ids.
/// </summary>
public class PopUpAction : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// Confirms stopping a room's work schedule so the room can be upgraded. The tile and its room
	/// code go into one Hashtable, which the popup and upgrade events share. The two resource
	/// events receive the bare Tile object instead, so their listeners get a different payload
	/// type.
	/// </summary>
	public void OnClickWorkscheduleStopPopupYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		Tile clickedTile = Map.GetClickedTile();
		string roomId = Map.GetRoomCodefromOTFrameName(clickedTile);
		hash.Add("tile", clickedTile);
		hash.Add("roomId", roomId);
		
		// The collect event is raised before the stop event, so collection listeners are notified
		// while the tile has not yet been told to stop.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COLLECT_RESOURCES, clickedTile);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_STOP_RESOURCES, clickedTile);
		
		// The same hash instance goes to both the popup-yes event and the upgrade-initiate event,
		// in that order.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES, hash);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITATE_ROOMUPGRADE, hash);
		
		// Dilithiumcost is the constant string "0" in this record. Room_level is read after the
		// upgrade event has been raised, so it reports whatever getUpgradeLevel returns at that
		// point.
		var roomAnalytics = new Hashtable();
		roomAnalytics.Add("Item_code", Map.GetRoomCodefromOTFrameName(clickedTile));
		roomAnalytics.Add("Item_name", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomLabel);
		roomAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		roomAnalytics.Add("Dilithiumcost", "0");
		roomAnalytics.Add("Room_level", clickedTile.getUpgradeLevel());
		roomAnalytics.Add("Category", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomCategoryCode);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Upgrade", roomAnalytics);
		roomAnalytics.Clear();
	}
	
	/// <summary>
	/// Sends only the clicked tile. Unlike most handlers here, it plays no sound and charges no
	/// cost.
	/// </summary>
	public void OnClickBoostConfirmationYes()
	{
		Hashtable hash = new Hashtable();
		hash.Add("tile", Map.GetClickedTile());
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_BOOST_ONCLICK, hash);
	}
	
	//updating dilithium cost in HUD 
	public void updateDilithiumCost()
	{
		// int.Parse turns the count string into a number; "15" becomes 15, and a non-numeric
		// string throws FormatException. The value fills the fifth cost slot, with the other four
		// amounts at zero. OnClickSpeedUppopUpyes calls this after its speed-up event.
		int dilithium = int.Parse(UIController.GetSharedInstance().GetDilithiumCnt());
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);
	}	
	
	/// <summary>
	/// Starts a map expansion. The cost is charged first, then the expansion event is raised, then
	/// achievements are checked, and finally analytics are logged.
	/// </summary>
	public void OnClickExpandYes()
	{		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		
		//	setting isDirect to true to ban isMapExpansionSpeedUp feature
		//		if not banned player can skip the speedup panel by clicking yes rather than clicking on the speed up button.
		bool isDirect = true;
		
		hash.Add("isDirect", isDirect);
		
		// The current expansion cost's command, research and power fill slots two to four, and the
		// dilithium slot stays zero.
		Cost expandcost = MapExpansions.GetSharedInstance().GetCurrentCost();
		HUDdisplay.ChangeCostValues(false, expandcost.command, expandcost.research, expandcost.power, 0, 0);
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_MAPEXPANSION, hash);
		// The achievement check passes only the EXPAND type, with UNKNOWN subtype and currency and
		// a null payload.
		AchievementManager.GetSharedInstance().CheckAchievements(
				Achievements.ACHIEVEMENT_TYPE.EXPAND,
				Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN,
				Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN,
				null);	
		
		var expansionAnalytics = new Hashtable();
		expansionAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		// Expansionlevel is read after the expansion event and the achievement check have run, so
		// it reports the level as they left it.
		expansionAnalytics.Add("Expansion_level", MapExpansions.GetSharedInstance().Expansionlevel);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Ship_Expansion", expansionAnalytics);
		expansionAnalytics.Clear();
	}	
	
	/// <summary>
	/// Pays dilithium to finish the selected officer story's timer, or shows an OK popup when the
	/// player cannot afford it. Both paths then close the speed-up popup.
	/// </summary>
	public void OnClickOfficerStorySpeedUpYes()
	{
		// The story is resumed before the cost is worked out, and it stays resumed even when the
		// player cannot pay.
		OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.ResumeStory();
		// Cost comes from the timer's remaining time cast to int, so any fractional part is
		// dropped before RoomCostHelper prices it with the kStory rate.
		int dilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium(
				(int)OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.GetStoryTimer().GetTimeRemaining(), Const.k_Dilithium_Type.kStory);
		// Nothing is charged or destroyed unless DilithiumAvailable accepts the amount.
		if(HUDdisplay.DilithiumAvailable(dilithium))
		{
			HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);
			
			// The timer object itself is the payload, so listeners can tell which timer to remove.
			EventHandler.SharedInstance().TriggerEvent(
				EventId.EVENT_TIMER_DESTROYED, OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.GetStoryTimer());
			
			var storyAnalytics = new Hashtable();
			storyAnalytics.Add("Item_code", OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.m_OfficerStoryInfo.code);
			storyAnalytics.Add("Story_name", OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.m_OfficerStoryInfo.label);
			// Current_level here is the static g_icurrentLevel converted to a string, whereas the
			// other handlers call GetCurrentLevel.
			storyAnalytics.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
			storyAnalytics.Add("Dilithiumcost", dilithium.ToString());
			storyAnalytics.Add("Category", "oc101");
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officer_Story_Speedup", storyAnalytics);
			
			// Invoke finds EnableTouch by its name string after 0.1 seconds. Renaming that method
			// would silently stop touch from being re-enabled. This happens only on the paid path.
			Invoke("EnableTouch", 0.1f);	
		}
		else
		{
			// The popup instance gets its parent UI object before Init and CreateOKpopups run, and
			// this order is kept on every use in this branch.
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance().GetPopupSharedInstance().Init();
			UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(27, 0); 
		}
		
		// Runs after either branch. The speed-up popup is closed with isDirect false whether or
		// not dilithium was spent.
		Hashtable hash1 = new Hashtable();
		bool isDirect = false;
		hash1.Add("isDirect", isDirect);
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK, hash1);
	}
	
	public void OnClickOfficerStorySpeedUpNo()
	{
		// Resumes the paused story before closing the popup. There is no sound and no cost.
		OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.ResumeStory();
		Hashtable hash = new Hashtable();
		//	setting bool to true to ban isPopUpSpeedUp feature
		//		if not banned user can skip the speed up panel by clicking no.
		//		due to this when the story gets finished speed up panel will be opened.
		bool isDirect = true;
		hash.Add("isDirect", isDirect);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK, hash);		
	}	
	
	/// <summary>
	/// Public, parameterless and named exactly as the string passed to Invoke in
	/// OnClickOfficerStorySpeedUpYes.
	/// </summary>
	public void EnableTouch()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_TOUCH);	
	}	
		
	/// <summary>
	/// Starts a room repair. Unlike the upgrade path, analytics are logged first, then the cost is
	/// charged, then the repair event is raised.
	/// </summary>
	public void OnClickRepairInitate()
	{
		Hashtable hash = new Hashtable();
		Tile clickedTile = Map.GetClickedTile();
		string roomId = Map.GetRoomCodefromOTFrameName(clickedTile);
		hash.Add("tile", clickedTile);
		hash.Add("roomId", roomId);
		
		// The repair cost depends on the room code and the tile's current upgrade level.
		Cost currentcost = RoomCostHelper.GetSharedInstance().GetCurrentRepairCost(roomId, clickedTile.getUpgradeLevel());
		// This analytics table has no Room_level entry and is not cleared afterwards.
		var roomAnalytics = new Hashtable();
		roomAnalytics.Add("Item_code", Map.GetRoomCodefromOTFrameName(clickedTile));
		roomAnalytics.Add("Item_name", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomLabel);
		roomAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		roomAnalytics.Add("Dilithiumcost", "0");
		roomAnalytics.Add("Category", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomCategoryCode);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Repair", roomAnalytics);
		// Here the fifth cost slot carries currentcost.badges, while the command, research and
		// power amounts take slots two to four.
		HUDdisplay.ChangeCostValues(false,currentcost.command,currentcost.research,currentcost.power,currentcost.badges,0);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_ROOMREPAIR, hash);
	}	
	
	/// <summary>
	/// Only closes the popup. There is no sound and no cost.
	/// </summary>
	public void OnClickExpandNo()
	{           
		Hashtable hash = new Hashtable();
		
		//	setting bool to true to ban isMapExpansionSpeedUp feature
		//		if not banned user can skip the speed up panel by clicking no.
		//		due to this when the expansion gets finished speed up panel will be opened.
		bool isDirect = true;
		
		hash.Add("isDirect", isDirect);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK, hash);
	}        
	
	/// <summary>
	/// The event is raised before the sound. This is the one handler here that checks isSFXEnable
	/// before playing.
	/// </summary>
	public void OnClickHealCrewSpeedUpUppopUpyes()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP); 
		
		if(SoundManager.SharedInstance.isSFXEnable)
		{
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		}
	}
	
	public void OnClickHealCrewSpeedUpUppopUpNo(){
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HEALCREWPOPUP_CLICKNO);
	}	
	
	/// <summary>
	/// m_bIsFromHolodeckPopupLike is set to true before the like event is raised, and nothing in
	/// this class sets it back.
	/// </summary>
	public void OnClickFBlike()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_FB_LIKE);
	}	
	
	/// <summary>
	/// Raises the unlock event only; no cost is charged in this handler.
	/// </summary>
	public void OnClickHolodeckDilithiumPurchase()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM);
	}	
	
	public void OnClickHolodeckunlockDilYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCKHOLODECK_CLICKYES);
	}
	/// <summary>
	/// Generic popup close. isDirect is true here, unlike the purchase and recruit handlers, which
	/// pass false.
	/// </summary>
	public void OnClickPopUpOK()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		//	setting bool to true to ban isPopUpSpeedUp feature
		//		if not banned user can skip the speed up panel by clicking yes rather than clicking on the speed up button.
		bool isDirect = true;
		hash.Add("isDirect", isDirect);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK, hash);
	}
	
	/// <summary>
	/// Confirms placing a room. The payload carries isDirect and the room id that PopUp stored for
	/// this placement.
	/// </summary>
	public void OnClickRoomPlacePopupOK()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		bool isDirect = true;		
		string roomId =  PopUp.GetRoomPlaceId();
		hash.Add("isDirect",isDirect);
		hash.Add("roomId",roomId);
		
		// Whenever either the room-store or room-info flag is set, both are cleared before the
		// placement event is raised.
		if(UIController.GetSharedInstance().isRoomStore || UIController.GetSharedInstance().isRoomInfo)
		{
			UIController.GetSharedInstance().isRoomStore=false;
			UIController.GetSharedInstance().isRoomInfo=false;
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, hash);
	}
	
	/// <summary>
	/// Closes the popup with isDirect false first, then announces the VIP purchase. Listeners of
	/// the second event therefore run after the popup-close listeners.
	/// </summary>
	public void OnClickVIPPurchasePopupOK()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		hash.Add("isDirect", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,hash);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIP_PURCHASED);
	}
	/// <summary>
	/// Declining moves the UI state back to VIPPurchaseButtonClick before the command buttons are
	/// re-enabled. OnClickVIPHirePopupNo repeats this same sequence.
	/// </summary>
	public void OnClickVIPPurchasePopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIP_PURCHASE_POPUPPANEL_CLICK_NO);	
		UIController.GetSharedInstance().SetState(UIController.EUIState.VIPPurchaseButtonClick);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
	}
	
	/// <summary>
	/// Charges RecruitPanelInfo's officer cost in the dilithium slot, closes the popup, and then
	/// raises the recruit event.
	/// </summary>
	public void OnClickOfficerRecruitPopupOK()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		int dilithium = RecruitPanelInfo.OfficerPurchaseCostValue();
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);
		Hashtable hash = new Hashtable();
		hash.Add("isDirect", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,hash);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICER_RECRUIT);	
	}	
	
	public void OnClickLessDilithiumPopUpForOfficers()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		// Reports the shortage and re-enables the command buttons, in that order.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_LESS_DILITHIUM_POPUP_FOR_OFFICERS);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
	}
	/// <summary>
	/// Closes the popup and returns the UI state to RecruitScreen without charging anything.
	/// </summary>
	public void OnClickOfficerRecruitPopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		hash.Add("isDirect", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,hash);		
		UIController.GetSharedInstance().SetState(UIController.EUIState.RecruitScreen);
	}	
	
	/// <summary>
	/// Charges the value from OfficerPurchaseCostValue and calls HealOfficer directly. It then
	/// closes the popup and raises the info-exit event followed by the sick-officers click event.
	/// </summary>
	public void OnClickOfficerSickPopupOK()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		int dilithium = RecruitPanelInfo.OfficerPurchaseCostValue();
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);
		RecruitPanelInfo.HealOfficer();
		Hashtable hash = new Hashtable();
		hash.Add("isDirect", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,hash);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICERS_INFO_EXIT);	
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICERS_CLICK);
	}	
	/// <summary>
	/// Closes the popup and returns the UI state to SickOfficerInfoScreen.
	/// </summary>
	public void OnClickOfficerSickPopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		hash.Add("isDirect", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,hash);		
		UIController.GetSharedInstance().SetState(UIController.EUIState.SickOfficerInfoScreen);
	}	
	
	/// <summary>
	/// Same order as the VIP purchase confirmation: the popup closes with isDirect false, then the
	/// hire event is raised.
	/// </summary>
	public void OnClickVIPHirePopupOK()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		hash.Add("isDirect", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,hash);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIP_HIRE);
	}
	public void OnClickVIPHirePopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIP_PURCHASE_POPUPPANEL_CLICK_NO);	
		UIController.GetSharedInstance().SetState(UIController.EUIState.VIPPurchaseButtonClick);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
	}	
	/// <summary>
	/// The instant-heal cost is parsed and charged before the sound and the event. A non-numeric
	/// count string throws before either happens.
	/// </summary>
	public void OnClickInstantHealyes()
	{
		int dilithium = int.Parse(UIController.GetSharedInstance().GetDilithiumCntforInstantHeal());
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);	
		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INSTANTHEAL_CLICKYES);
	}
	
	public void OnClickInstantHealOfficerYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES);
	}	
	
	public void OnClickInstantHealOfficerNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);	
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO);
	}
	
	/// <summary>
	/// Plain acknowledgement: sound, then a single event with no payload.
	/// </summary>
	public void OnClickOKpopup()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OKPOPUP_CLICKOK); 
	}
	
	public void OnClickRoomPlacePopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO);
	}	
	
	/// <summary>
	/// The dilithium count is parsed once and sent in the payload with the tile. The same number is
	/// charged after the training speed-up event has been raised.
	/// </summary>
	public void OnClickTrainingSpeedUppopUpyes()
	{	
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Tile clickedTile = Map.GetClickedTile();
		Hashtable hash = new Hashtable();
		hash.Add("tile", clickedTile);

		int dilithium = int.Parse(UIController.GetSharedInstance().GetDilithiumCntforTraining());
		hash.Add("dilithium", dilithium);
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMTRAINING_SPEEPUP, hash);
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);
	}	
	
	/// <summary>
	/// Tile colliders are disabled through DisableCollidersforTiles(true) before anything else
	/// runs.
	/// </summary>
	public void OnClickUpgradingSpeedUppopUpyes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		UIController.GetSharedInstance().DisableCollidersforTiles(true);	
		Tile clickedTile = Map.GetClickedTile();
		Hashtable hash = new Hashtable();
		hash.Add("tile", clickedTile);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMUPGRADATION_SPEEDUP, hash);
		// The cost is read from the upgrade menu's count after the speed-up event has run.
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, int.Parse(UIController.GetSharedInstance().GetDilithiumCntforUpgrade()), 0);
		
		var speedupAnalytics = new Hashtable();
		speedupAnalytics.Add("Item_code", Map.GetRoomCodefromOTFrameName(clickedTile));
		speedupAnalytics.Add("Item_name", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomLabel);
		speedupAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		// Dilithiumcost is the unparsed string from the upgrade menu, read again after the charge.
		// Room_level is read after the speed-up event.
		speedupAnalytics.Add("Dilithiumcost", UIController.GetSharedInstance().GetDilithiumCntforUpgrade());
		speedupAnalytics.Add("Room_level", clickedTile.getUpgradeLevel());
		speedupAnalytics.Add("Category", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomCategoryCode);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Upgrade_Speedup", speedupAnalytics);
		speedupAnalytics.Clear();
	}	
	
	
	/// <summary>
	/// Construction speed-up: the event is raised, then updateDilithiumCost charges the amount from
	/// GetDilithiumCnt.
	/// </summary>
	public void OnClickSpeedUppopUpyes()
	{		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Tile clickedTile = Map.GetClickedTile();
		Hashtable hash = new Hashtable();
		hash.Add("tile", clickedTile);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, hash);
		updateDilithiumCost();
		
		var speedupAnalytics = new Hashtable();
		speedupAnalytics.Add("Item_code", Map.GetRoomCodefromOTFrameName(clickedTile));
		speedupAnalytics.Add("Item_name", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomLabel);
		speedupAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		// The logged cost is the same GetDilithiumCnt string, read after updateDilithiumCost has
		// used it.
		speedupAnalytics.Add("Dilithiumcost", UIController.GetSharedInstance().GetDilithiumCnt());
		speedupAnalytics.Add("Category", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomCategoryCode);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Construction_Speedup", speedupAnalytics);
		speedupAnalytics.Clear();
	}	
	
	/// <summary>
	/// Repair speed-up follows the construction pattern. The cost is read from the repair-specific
	/// count after the event.
	/// </summary>
	public void OnClickRepairingSpeedUppopUpyes()
	{	
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Tile clickedTile = Map.GetClickedTile();
		Hashtable hash = new Hashtable();
		hash.Add("tile", clickedTile);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMREPAIRING_SPEEDUP, hash);
		
		int dilithium = int.Parse(UIController.GetSharedInstance().GetDilithiumCntforRepair());
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);	
		
		var speedupAnalytics = new Hashtable();
		speedupAnalytics.Add("Item_code", Map.GetRoomCodefromOTFrameName(clickedTile));
		speedupAnalytics.Add("Item_name", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomLabel);
		speedupAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		speedupAnalytics.Add("Dilithiumcost", UIController.GetSharedInstance().GetDilithiumCntforRepair());
		speedupAnalytics.Add("Room_level", clickedTile.getUpgradeLevel());
		speedupAnalytics.Add("Category", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(clickedTile)).roomCategoryCode);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Repair_Speedup", speedupAnalytics);
		speedupAnalytics.Clear();
	}	
	
	/// <summary>
	/// Raises only the purchase-confirm event; nothing is charged here.
	/// </summary>
	public void OnClickWrathofKhanPurchaseYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_WRATHOFKHAN_PURCHASEPOPUP_CLICKYES);
	}
	
	public void OnClickNextGenerationPurchaseYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXTGENERATION_PURCHASEPOPUP_CLICKYES);
	}		
	
	/// <summary>
	/// Reads the ship code shown on the NextGenerationInfoScreen label and sends it as "code".
	/// </summary>
	public void OnClickPurchaseGalaxyShipHullYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		// The label is located by a fixed child path under the first child of camera_nui. If any
		// name in that path changes, FindChild returns null and the next line throws.
		GameObject ptrShipCode = UIController.camera_nui.transform.GetChild(0).FindChild("NextGenerationInfoScreen/Anchor_Center/lblShipCode").gameObject as GameObject;
		string code = ptrShipCode.GetComponent<UILabel>().text;
		Hashtable hash = new Hashtable();
		hash.Add("code", code);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES,hash);
	}
	
	/// <summary>
	/// Starts a store purchase through ST_GPIAP with an identifier from g_shipPackPurchaseInfo and
	/// the tag "order1". No event is raised here.
	/// </summary>
	public void OnClickFirstPackPurchaseYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		ST_GPIAP.getInstance().purchase(MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[1].iapidentifier, "order1");
	}
	
	/// <summary>
	/// Starts a store purchase with the tag "order2".
	/// </summary>
	public void OnClickSecondPackPurchaseYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		ST_GPIAP.getInstance().purchase(MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[1].iapidentifier, "order2");
	}

	/// <summary>
	/// Starts a store purchase with the tag "order3".
	/// </summary>
	public void OnClickThirdPackPurchaseYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		ST_GPIAP.getInstance().purchase(MainDriver.GetSharedInstance().g_shipPackPurchaseInfo[1].iapidentifier, "order3");
	}
	
	/// <summary>
	/// Declining a pack only raises the decline event.
	/// </summary>
	public void OnClickPackPurchaseNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO);
	}
	
	/// <summary>
	/// Two events fire in sequence; the second is given an explicit null payload.
	/// </summary>
	public void OnClickPurchaseSeriesPackYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIESPACKPURCHASE_CLICKYES);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REAL_PURCHASE_NEXT_GENERATION_PACK,null);
	}		
	
	public void OnClickPurchaseGalaxyShipHullNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO);
	}	
	
	/// <summary>
	/// The officer purchase speed-up answers map to one event each: this one for no, the next
	/// handler for yes.
	/// </summary>
	public void OnClickPurchaseSpeedUppopUpno()
	{		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO);
	}
	
	public void OnClickPurchaseSpeedUppopUpyes()
	{		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_YES);
	}
	
	/// <summary>
	/// Declining the exploration speed-up raises only its event.
	/// </summary>
	public void OnClickExplorationSpeedUppopUpNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO);
	}
	
	/// <summary>
	/// Charges the exploration speed-up, then adjusts the UI according to the clicked planet's
	/// state. ExplorationMapMenuAction.g_ptrClickedPlanet must already be set.
	/// </summary>
	public void OnClickExplorationSpeedUppopUpyes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		
		// The cost is charged before the planet's status is checked, so both branches below are
		// paid for.
		int dilithium = int.Parse(UIController.GetSharedInstance().GetDilithiumCntforExlplorationSpeedup());
		HUDdisplay.ChangeCostValues(false, 0, 0, 0, dilithium, 0);	
		
		// A planet still at PROBING_SYSTEM moves the UI to ExplorationMissionReady. For any other
		// status, the probing panel is simply hidden.
		if (ExplorationMapMenuAction.g_ptrClickedPlanet.GetSystemStatus() == ESystemStatus.PROBING_SYSTEM)
		{
			UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
		}
		else
		{
			UIController.GetSharedInstance().m_ptrPanelProbing.gameObject.SetActive(false);
		}
		// HUD colliders are re-enabled on both branches before the yes event is raised.
		UIController.GetSharedInstance().SetHudColliders(true);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES);
	}
	
	public void OnClickAssignmentInitiateCheat()
	{

	}

	/// <summary>
	/// Accepts an assignment. Getcodeaccepted is called twice: once for the event payload and once
	/// to look up the objective for analytics.
	/// </summary>
	public void OnClickAssignmentInitiateAccept()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hash = new Hashtable();
		hash.Add("code", Assignments.Getcodeaccepted());
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK,hash);
		
		
		var assignmentAnalytics = new Hashtable();
		assignmentAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		// The logged Assignment_Name is the objective text from AssignmentManager, not the code.
		assignmentAnalytics.Add("Assignment_Name", AssignmentManager.GetSharedInstance().GetAssignmentData(Assignments.Getcodeaccepted()).objective);
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Assignment_Start", assignmentAnalytics);
		assignmentAnalytics.Clear();
	}
	
	public void OnClickAssignmentInitiateShare()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

		// isFromFBButton is set before the post event is raised.
		MenuSocialScreen.isFromFBButton = true;
		string description = "I just completed the \"" + PopUp.GetAssignmentName() + "\" assignment in " + Const.GAME_NAME + "!";
		Hashtable hash = new Hashtable();
		hash.Add("description", description);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE,hash);
	}
	
	/// <summary>
	/// Plays the congratulation with the stored income value. It then looks up the completed
	/// assignment by the code PopUp stored.
	/// </summary>
	public void OnClickAssignmentInitiateRewards()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, PopUp.GetassignmentIncomevalue());
		AssignmentsStructData reward = AssignmentManager.GetSharedInstance().GetAssignmentData(PopUp.GetassignmentCompletedCode());
		// Outside the ship tutorial, the completed assignment is saved through SessionManager,
		// marked complete, and logged. During the tutorial only the congratulation event above
		// happens.
		if(!MainDriver.g_bIsShipTutorialRunning)
		{
			SessionManager.SharedInstance().SaveCompletedAssignment(reward);
			AssignmentManager.GetSharedInstance().UpdateAssignmentsasComplete(reward);
			var assignmentAnalytics = new Hashtable();
			assignmentAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
			assignmentAnalytics.Add("Assignment_Name", reward.objective);
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Assignment_Finish", assignmentAnalytics);
			assignmentAnalytics.Clear();
		}

	}
	
	/// <summary>
	/// Declining a construction speed-up only raises its event.
	/// </summary>
	public void OnClickSpeedUppopUpNo()
	{		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO);
	}

	/// <summary>
	/// Acknowledges the insufficient-dilithium popup with a single event.
	/// </summary>
	public void OnClickInSufficientDilithiumPopupOk()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INSUFFICIENT_DILITHIUM_OK);
	}

	/// <summary>
	/// The convert-reward popup answers map to one event each: this one for yes, the next handler
	/// for no.
	/// </summary>
	public void OnClickConvertRewardPopupYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CONVERT_REWARD_YES);
	}

	public void OnClickConvertRewardPopupNO()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CONVERT_REWARD_NO);
	}
	
	/// <summary>
	/// This OK raises a generic popup-destroy event rather than one specific to dilithium usage.
	/// </summary>
	public void OnClickDilithiumUsagePopupOk()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_POPUP);
	}
	/// <summary>
	/// The screenshot popups, both deletion and save, map each answer to its own event and do
	/// nothing else.
	/// </summary>
	public void OnClickScreenShotDeletionPopupYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCREENSHOT_DELETE_YES);
	}
	
	public void OnClickScreenShotDeletionPopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCREENSHOT_DELETE_NO);
	}
	public void OnClickScreenShotPopupYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCREENSHOT_SAVE_YES);
	}
	
	public void OnClickScreenShotPopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCREENSHOT_SAVE_NO);
	}

	/// <summary>
	/// Sector unlock and unlock speed-up answers each raise one event with no payload.
	/// </summary>
	public void OnClickSectorUnlockPopupYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCK_SECTOR_YES);
	}
	
	public void OnClickSectorUnlockPopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCK_SECTOR_NO);
	}
	
	public void OnClickUnlockingSectorSpeedUpPopupYes()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES);
	}
	
	public void OnClickUnlockingSectorSpeedUpPopupNo()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO);
	}
	
	/// <summary>
	/// Holodeck challenge popups acknowledge with sound and a single event.
	/// </summary>
	public void OnClickHolodeckSclectChallengeOKpopup()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK);
	}
	public void OnClickHolodeckChallengeInsufficientResourcesOKpopup()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK);	
	}	
	/// <summary>
	/// The social connect and default popups raise their events without playing a sound.
	/// </summary>
	public void OnClickConnectFacebookYes()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FACEBOOK_POPUP_YES);	
	}
	public void OnClickConnectFacebookNo()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FACEBOOK_POPUP_NO);	
	}
	public void OnClickConnectTwitterYes()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TWITTER_POPUP_YES);	
	}
	public void OnClickConnectTwitterNo()
	{
		// The Twitter decline event is EVENT_TWITTER_POP_NO, which does not match the naming of
		// its yes counterpart.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TWITTER_POP_NO);	
	}
	public void OnClickDefaultPopUpOk()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DEFAULT_POPUP_OK);	
	}
	
	/// <summary>
	/// The quit event is still raised after Application.Quit, because that call returns to this
	/// method.
	/// </summary>
	public void OnClickQuitGamePopUpYes()
	{
		Application.Quit();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_QUIT_GAME_POPUP_YES);	
	}
	public void OnClickQuitGamePopUpNo()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_QUIT_GAME_POPUP_NO);	
	}
	
	public void OnClickFBLikePopUpOk()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_LIKE_POPUP_OK);	
	}
	
	/// <summary>
	/// Acknowledging the no-internet popup raises EVENT_NO_NETWORK.
	/// </summary>
	public void OnClickNoInternetPopUpOk()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NO_NETWORK);	
	}
	
	public void OnClickTutorialPopUpYes()
	{
		Application.Quit();
				
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ALERT_POPUP_YES);	
		
		// GuestAnimation is found by name under the character selection panel. It is re-enabled
		// only while that panel is active.
		if(UIController.GetSharedInstance().m_ptrAwayMissionCharacterSelectionPanel.activeSelf)
		{
		    UIController.GetSharedInstance().m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("GuestAnimation").gameObject.SetActive(true);
		}
		
		// The && checks run left to right, so each object is tested for null before the next part
		// dereferences it. The captain's log popup must also be active.
		if((EpisodeControl.SharedInstance().GetCurrentEpisode() != null) && (EpisodeControl.SharedInstance().GetCurrentEpisode().m_CaptainsLogPopUp != null) && EpisodeControl.SharedInstance().GetCurrentEpisode().m_CaptainsLogPopUp.activeSelf && (EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo != null))
		{
			EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo.captainsLogCharacter.GetAvatarGameObject().SetActive(true);
		}
		
		// Only the description popup's existence is checked, not whether it is active, before the
		// description character's avatar is shown.
		if((AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null) && (AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionPopUp != null) && (AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionCharacter != null))
		{
			AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionCharacter.GetAvatarGameObject().SetActive(true);
		}
	}
	
	/// <summary>
	/// Dismisses the tutorial alert and puts back whatever it paused. That means the away mission
	/// intro story, hidden avatars, and the current challenge according to its state, type and
	/// tutorial step. The closing event is raised in every case.
	/// </summary>
	public void OnClickTutorialPopUpNo()
	{
		// The intro story resumes only when an away mission is running and it has an intro story.
		if(AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null && AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_IntroStory != null )
		{
			AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_IntroStory.ResumeScene();
		}
		
		if(UIController.GetSharedInstance().m_ptrAwayMissionCharacterSelectionPanel.activeSelf)
		{
		    UIController.GetSharedInstance().m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("GuestAnimation").gameObject.SetActive(true);
		}
		
		if((EpisodeControl.SharedInstance().GetCurrentEpisode() != null) && (EpisodeControl.SharedInstance().GetCurrentEpisode().m_CaptainsLogPopUp != null) && EpisodeControl.SharedInstance().GetCurrentEpisode().m_CaptainsLogPopUp.activeSelf && (EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo != null))
		{
			EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo.captainsLogCharacter.GetAvatarGameObject().SetActive(true);
		}
		
		if((AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null) && (AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionPopUp != null) && (AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionCharacter != null))
		{
			AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionCharacter.GetAvatarGameObject().SetActive(true);
		}
		
		// With no current challenge, the whole challenge block is skipped and only the closing
		// event below runs.
		if(ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
		{
		     // For IDLE, SUCCESS or FAILURE, the challenge's own story scene is resumed. For
		     // IN_CHALLENGE, the challenge is resumed in its place. Any other state resumes
		     // nothing.
		     if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.IDLE || (ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.SUCCESS || ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.FAILURE))
		     {
		         // All six listed types clear the speech bubble before the story scene resumes.
		         // Other types leave both untouched.
		         if((ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT
					|| ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHANCE || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.MEDICAL 
					|| ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SCIENCE || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.ENGINEERING))
					{
					  ChallengeControl.SharedInstance().GetCurrentChallenge().DestroySpeechBubble();
					  ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeStory.ResumeScene();
					} 
		     }
		     else if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.IN_CHALLENGE)
		     {
		            // The tutorial step decides the resume behaviour in both in-challenge branches
		            // below.
		            int currentTutorialIndex = TutorialController.getSharedInstance().getCurrentTutorialIndex();
		         if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
		        {
		          // Steps 0 to 5 and 7 to 12 resume the challenge and then pause cube creation.
		          // Steps 6 and 13, or anything above 12, only resume. For example, step 4 pauses
		          // cubes and step 6 does not.
		          if(currentTutorialIndex <= 5 || (currentTutorialIndex >= 7 && currentTutorialIndex <= 12))
		            {
		                Debug.Log("currentTutorialIndex: "+ currentTutorialIndex);
						ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
						
						// Cube creation is paused only when a cube manager exists, and the pause
						// comes after the resume.
						if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null)
						{
							ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().PauseCubeCreation();
						}
		          }
		          else
		        {
		             Debug.Log("ResumeChallenge() currentTutorialIndex: "+ currentTutorialIndex);
					ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
		        }
		 }
		 else
		 {
		         // The non-character in-challenge branch acts only on CHANCE, MEDICAL, SCIENCE and
		         // ENGINEERING. SPACE_COMBAT falls through with nothing resumed.
		         if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHANCE || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.MEDICAL
					|| ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SCIENCE || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.ENGINEERING)
				{
				    // Steps 14 and 15 keep the speech bubble. Every other step destroys the bubble
				    // before resuming.
				    if(currentTutorialIndex == 14 || currentTutorialIndex == 15)
				 {
				     // While a left-side tutorial popup clone exists and is active, the challenge
				     // stays paused and only a log line is written.
				     if(UIController.GetSharedInstance().m_ptrPopupMenu.transform.FindChild("Tutorial_PopUp_Type_Left(Clone)") !=null && UIController.GetSharedInstance().m_ptrPopupMenu.transform.FindChild("Tutorial_PopUp_Type_Left(Clone)").gameObject.activeSelf)
				            Debug.Log("Working.....");
						else
				            ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
				 }
							 else
				{
				    ChallengeControl.SharedInstance().GetCurrentChallenge().DestroySpeechBubble();
					ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
				}
				 }
					
		 }   
		    
		} 
		
		}
		
		// Raised in every case, after all resumes and avatar restores above have run.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ALERT_POPUP_NO);	
	}
}
