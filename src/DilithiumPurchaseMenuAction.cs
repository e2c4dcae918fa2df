/*
 * Builds a menu of six dilithium purchase buttons and turns taps on them into store purchases.
 * Awake fills each button's cost and count labels from MainDriver's g_dilithiumPurchaseInfo
 * entries. On each enable, OnEnable replaces those costs with localized prices from a JSON table
 * saved in PlayerPrefs, and registers OnClickExit as the device back button handler. Each click
 * handler makes a pass code from the entry's category and code, then starts the purchase through
 * ST_GPIAP. OnClickExit uses flags held by UIController to return to the screen that opened the
 * menu, then resets the camera and starts a short back-click timer.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// The six buttons run in ascending order of dilithium count, but they read slots 0, 3, 1, 2, 4 and
/// 5 of g_dilithiumPurchaseInfo in that order. Awake, OnEnable and the click handlers must all keep
/// this same mapping.
/// </summary>
public class DilithiumPurchaseMenuAction : MonoBehaviour {

	/// <summary>
	/// Cached button roots. OnEnable depends on Awake having set them, and Unity runs Awake before
	/// the first OnEnable.
	/// </summary>
	GameObject m_ptrDilithium_1;
	GameObject m_ptrDilithium_2;
	GameObject m_ptrDilithium_3;
	GameObject m_ptrDilithium_4;
	GameObject m_ptrDilithium_5;
	GameObject m_ptrDilithium_6;

	void Awake() {
		// Child names such as Text_300.00 are fixed node names in the hierarchy and not the price
		// shown. The label text is replaced with the entry's convertCost, and the count label with
		// its value.
		m_ptrDilithium_1 = transform.FindChild("Purachase_Center/Btn_25Dilithium").gameObject;
		m_ptrDilithium_1.transform.FindChild("Text_300.00").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].convertCost;
		m_ptrDilithium_1.transform.FindChild("DilithiumCount").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].value;
		// Each button's currency symbol object is hidden, so the cost label carries the whole
		// price text.
		m_ptrDilithium_1.transform.FindChild("Rupe symbol_01").gameObject.SetActive(false);


		m_ptrDilithium_2 = transform.FindChild("Purachase_Center/Btn_60Dilithium").gameObject;
		m_ptrDilithium_2.transform.FindChild("Text_620.00").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[3].convertCost;
		m_ptrDilithium_2.transform.FindChild("DilithiumCount").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[3].value;
		m_ptrDilithium_2.transform.FindChild("Rupe symbol_02").gameObject.SetActive(false);


		m_ptrDilithium_3 = transform.FindChild("Purachase_Center/Btn_90Dilithium").gameObject;
		m_ptrDilithium_3.transform.FindChild("Text_920.00").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[1].convertCost;
		m_ptrDilithium_3.transform.FindChild("DilithiumCount").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[1].value;
		m_ptrDilithium_3.transform.FindChild("Rupe symbol_03").gameObject.SetActive(false);


		m_ptrDilithium_4 = transform.FindChild("Purachase_Center/Btn_175Dilithium").gameObject;
		m_ptrDilithium_4.transform.FindChild("Text_1,550.00").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[2].convertCost;
		m_ptrDilithium_4.transform.FindChild("DilithiumCount").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[2].value;
		m_ptrDilithium_4.transform.FindChild("Rupe symbol_04").gameObject.SetActive(false);

		m_ptrDilithium_5 = transform.FindChild("Purachase_Center/Btn_245Dilithium").gameObject;
		m_ptrDilithium_5.transform.FindChild("Text_2,150.00").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[4].convertCost;
		m_ptrDilithium_5.transform.FindChild("DilithiumCount").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[4].value;
		m_ptrDilithium_5.transform.FindChild("Rupe symbol_05").gameObject.SetActive(false);


		m_ptrDilithium_6 = transform.FindChild("Purachase_Center/Btn_375Dilithium").gameObject;
		m_ptrDilithium_6.transform.FindChild("Text_ 3,100.00").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[5].convertCost;
		m_ptrDilithium_6.transform.FindChild("DilithiumCount").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[5].value;
		m_ptrDilithium_6.transform.FindChild("Rupe symbol_06").gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// When a localized price table is stored under LocalisedCurrency, it overwrites the costs
		// set in Awake. Without that key, the labels keep the text they last showed.
		if(PlayerPrefs.HasKey("LocalisedCurrency"))
		{
			var jsonObject = new Hashtable();
			// The stored string is parsed into jsonObject, keyed by IAP identifier. All six
			// identifiers must be keys, because a missing key returns null from the Hashtable and
			// the ToString call then throws.
			PListManager.ParseJSONText(PlayerPrefs.GetString("LocalisedCurrency"),ref jsonObject); 
			m_ptrDilithium_1.transform.FindChild("Text_300.00").GetComponent<UILabel>().text = jsonObject[MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].iapidentifier].ToString();
			m_ptrDilithium_2.transform.FindChild("Text_620.00").GetComponent<UILabel>().text = jsonObject[MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[3].iapidentifier].ToString();
			m_ptrDilithium_3.transform.FindChild("Text_920.00").GetComponent<UILabel>().text = jsonObject[MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[1].iapidentifier].ToString();
			m_ptrDilithium_4.transform.FindChild("Text_1,550.00").GetComponent<UILabel>().text = jsonObject[MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[2].iapidentifier].ToString();
			m_ptrDilithium_5.transform.FindChild("Text_2,150.00").GetComponent<UILabel>().text = jsonObject[MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[4].iapidentifier].ToString();
			m_ptrDilithium_6.transform.FindChild("Text_ 3,100.00").GetComponent<UILabel>().text = jsonObject[MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[5].iapidentifier].ToString();
		}

		/* Register back button interaction */
		EventDelegate tmpExitPlayer=new EventDelegate(this,"OnClickExit");
		// The handler is registered on every enable, so OnClickExit answers the device back button
		// while this menu is showing.
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(tmpExitPlayer);
	}

	public void OnClick25Dilithium()
	{
	

		// The store product id is the entry's iapidentifier, the same key OnEnable uses to look up
		// the localized price.
		string m_PIAPIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].iapidentifier;
		string m_codeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].code;

		string m_categoryCodeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].categoryCode;
		// Category and code are joined with a hyphen. For example, categoryCode X and code 12 give
		// X-12, which is passed to the purchase call with the product id.
		string m_passCode=m_categoryCodeIdentifier+"-"+m_codeIdentifier;

		ST_GPIAP.getInstance().purchase(m_PIAPIdentifier,m_passCode);	
	}

	public void OnClick60Dilithium()
	{

		
		// Same flow as OnClick25Dilithium, but the second button reads slot 3.
		string m_PIAPIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[3].iapidentifier;
		string m_codeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[3].code;
		
		string m_categoryCodeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[3].categoryCode;
		string m_passCode=m_categoryCodeIdentifier+"-"+m_codeIdentifier;
		ST_GPIAP.getInstance().purchase(m_PIAPIdentifier,m_passCode);	
	}

	public void OnClick90Dilithium()
	{

		// The third button reads slot 1.
		string m_PIAPIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[1].iapidentifier;
		string m_codeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[1].code;
		
		string m_categoryCodeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[1].categoryCode;
		string m_passCode=m_categoryCodeIdentifier+"-"+m_codeIdentifier;
		ST_GPIAP.getInstance().purchase(m_PIAPIdentifier,m_passCode);	

	}

	public void OnClick175Dilithium()
	{


		// The fourth button reads slot 2.
		string m_PIAPIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[2].iapidentifier;
		string m_codeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[2].code;
		
		string m_categoryCodeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[2].categoryCode;
		string m_passCode=m_categoryCodeIdentifier+"-"+m_codeIdentifier;
		ST_GPIAP.getInstance().purchase(m_PIAPIdentifier,m_passCode);	
	}

	public void OnClick245Dilithium()
	{


		string m_PIAPIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[4].iapidentifier;
		string m_codeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[4].code;
		
		string m_categoryCodeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[4].categoryCode;
		string m_passCode=m_categoryCodeIdentifier+"-"+m_codeIdentifier;
		ST_GPIAP.getInstance().purchase(m_PIAPIdentifier,m_passCode);	
	}

	public void OnClick375Dilithium()
	{

	
		// The sixth button reads slot 5, while the fifth reads slot 4.
		string m_PIAPIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[5].iapidentifier;
		string m_codeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[5].code;
		
		string m_categoryCodeIdentifier = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[5].categoryCode;
		string m_passCode=m_categoryCodeIdentifier+"-"+m_codeIdentifier;
		ST_GPIAP.getInstance().purchase(m_PIAPIdentifier,m_passCode);	
	}

	public void OnClickExit()
	{
		// The branches are checked in order: opened from the room store, then opened from room
		// info, and otherwise missions, officer stories or the previous UI state.
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close,1f,false);

		if(UIController.GetSharedInstance().isFromRoomStore)
		{
					/* OnClicked for holodeckpopup show from storeUI*/
					
					UIController.GetSharedInstance().isFromHolodeckPopUp=false;
					// All three origin flags are cleared before the events below fire. A later
					// exit therefore takes the final else branch unless a flag is set again.
					UIController.GetSharedInstance().isFromRoomStore=false;
					UIController.GetSharedInstance().isFromRoomInfo=false;
		
					/* Reset the selected room to empty room so that actions don't happen for empty room */
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMCLICK);
		
		
		
					// When the setting equals "1", the unlock event is raised instead of the
					// holodeck popup being rebuilt.
					if(UIController.GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals("1"))
					{
		
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE);
		
					}
					else
					{
						// The popup's m_ptrGameObject is set to the main UI object before Init and
						// CreateHolodeckPopup run, and the three steps happen in that order.
						UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject=UIController.GetSharedInstance().ptrUIGameObject;
						UIController.GetSharedInstance().GetPopupSharedInstance().Init();
						UIController.GetSharedInstance().GetPopupSharedInstance().CreateHolodeckPopup();
					}
		}
		else if(UIController.GetSharedInstance().isFromRoomInfo)
		{
					UIController.GetSharedInstance().isFromHolodeckPopUp=false;
		
					UIController.GetSharedInstance().isFromRoomStore=false;
					UIController.GetSharedInstance().isFromRoomInfo=false;
					/* Show empty room screen again after clicking exit */
					var shmList = EmptyRoomClickAction.GetRoomScreenInfo();
					// The payload is the static Hashtable that EmptyRoomClickAction caches in
					// OnClickExclamation for a single room code. Until that has happened it is
					// null, and the event carries null.
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO,shmList);
					if(UIController.GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals("1"))
					{
		
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE);
		
					}
					else
					{
						UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject=UIController.GetSharedInstance().ptrUIGameObject;
						UIController.GetSharedInstance().GetPopupSharedInstance().Init();
						UIController.GetSharedInstance().GetPopupSharedInstance().CreateHolodeckPopup();
					}
		}
		else
		{
					// The first mission whose popup is the character-select type takes the back
					// action. The return also skips the camera reset and the timer at the end of
					// this method.
					for(int i=0; i<MissionControl.SharedInstance().m_pszMissionList.Count; i++)
					{
						if(MissionControl.SharedInstance().m_pszMissionList[i].GetPopUpType()==Mission.PopUpType.Mission_CharacterSelect)
						{
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MISSION_SELECT_BACK);
							return;
						}
					}
		
					// Likewise, the first officer story with an info popup open takes the back
					// action and returns early.
					for(int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
					{
						if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_StoryInfoPopUp!=null)
						{
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICER_STORY_SELECT_BACK);
							return;
						}
					}
		
					// With no mission or story popup open, the UI returns to the state
					// UIController reports as previous, passed under the key "state".
					var Param=new Hashtable();
					Param.Add("state",UIController.GetSharedInstance().GetPreviousState());
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SET_UI_PREVIOUSSTATE,Param);
		}
		MainDriver.GetSharedInstance().ResetCameraToPreviousState();
		// A 0.3 second timer with no notification type is stored in
		// MenuButtonAction.m_ptrTimerMenuBackclick after every exit that reaches this line.
		MenuButtonAction.m_ptrTimerMenuBackclick=TimerController.SharedInstance().AddTimer(0.3f,Const.NOTIFICATION_TYPE.NONE,null);

	}
}
