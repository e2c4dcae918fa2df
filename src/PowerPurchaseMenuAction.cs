/*
 * Shows four fixed power packs that can be bought with dilithium, and carries out the purchase.
 * Awake loads one cost table per pack and finds the matching button. OnEnable picks a
 * level-dependent row from those tables and writes the dilithium price and power amount into each
 * button's labels. Each click handler reads those labels back, checks the balance, converts
 * dilithium through HUDdisplay and logs an analytics event, so the label text is the only link
 * between OnEnable and the handlers. OnEnable also registers OnClickExit for the device back
 * button, which closes an open mission or story popup or else returns to the previous UI state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
//Class used to perform the actions performed on power purchase screen.
public class PowerPurchaseMenuAction : MonoBehaviour
{
	/// <summary>
	/// Each button is found once in Awake under "Purachase_Center" and holds a "RequiredDilithium"
	/// and a "PowerCount" label that OnEnable fills and the matching handler reads.
	/// </summary>
	private GameObject m_ptrButton500Power = null;
	private GameObject m_ptrButton1000Power = null;
	private GameObject m_ptrButton2500Power = null;
	private GameObject m_ptrButton5000Power = null;

	/// <summary>
	/// Filled in Awake in button order, so index 0 belongs to the 500 button, 1 to 1000, 2 to 2500
	/// and 3 to 5000; OnEnable and the handlers depend on that order.
	/// </summary>
	private List<PowerInfo> powerCost = new List<PowerInfo>();

	/// <summary>
	/// Left empty; all setup happens in Awake, which Unity calls before OnEnable.
	/// </summary>
	public PowerPurchaseMenuAction()
	{
	}

	void Awake()
	{
		// Each table is added just before its button is looked up, keeping list index and button
		// in step; if a child path is not found, FindChild gives null and .gameObject throws here.
		powerCost.Add(new PowerInfo(HashTableRetrieval.GetHashTableFromStringCode("oc81-o745")));
		m_ptrButton500Power = this.transform.FindChild("Purachase_Center/Btn_500Power").gameObject;
		powerCost.Add(new PowerInfo(HashTableRetrieval.GetHashTableFromStringCode("oc81-o746")));
		m_ptrButton1000Power = this.transform.FindChild("Purachase_Center/Btn_1000Power").gameObject;

		powerCost.Add(new PowerInfo(HashTableRetrieval.GetHashTableFromStringCode("oc81-o747")));
		m_ptrButton2500Power = this.transform.FindChild("Purachase_Center/Btn_2500Power").gameObject;
		
		powerCost.Add(new PowerInfo(HashTableRetrieval.GetHashTableFromStringCode("oc81-o748")));
		m_ptrButton5000Power = this.transform.FindChild("Purachase_Center/Btn_5000Power").gameObject;
	}
	
	void OnEnable()
	{
		// The first pack's level_id list picks the row for all four packs: levelindex is the last
		// position whose level id is at most the current level, so level_id {1, 5, 10} at level 7
		// gives 1.
		int levelindex = powerCost[0].level_id.FindLastIndex(x => x <= HUDdisplay.g_icurrentLevel);

		// With no match (FindLastIndex returns -1, for example at level 0 with the list above) or
		// a position past 5, row 5 is used, so each cost list needs at least six rows.
		levelindex=(levelindex < 0 || levelindex >5)?5:levelindex;
		// The price is written as "CONVERT <n> DILITHIUM" because GetRequiredDilithium later pulls
		// the first whole-number word back out of this text, so "CONVERT 40 DILITHIUM" gives 40.
		m_ptrButton500Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + powerCost[0].convertCost + " DILITHIUM";
		// The power amount written here is what OnClickButton500Power parses and grants, so it has
		// to stay a plain integer string.
		m_ptrButton500Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text = powerCost[0].cost[levelindex].power.ToString();

		m_ptrButton1000Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + powerCost[1].convertCost + " DILITHIUM";
		m_ptrButton1000Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text = powerCost[1].cost[levelindex].power.ToString();

		m_ptrButton2500Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + powerCost[2].convertCost + " DILITHIUM";
		m_ptrButton2500Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text = powerCost[2].cost[levelindex].power.ToString();

		m_ptrButton5000Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + powerCost[3].convertCost + " DILITHIUM";
		m_ptrButton5000Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text = powerCost[3].cost[levelindex].power.ToString();

		// Registered on every enable so the device back button runs OnClickExit while this screen
		// is shown.
		EventDelegate eventDelegate = new EventDelegate(this,"OnClickExit");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
	}

	//Handler for when 500 power button is pressed.
	public void OnClickButton500Power()
	{
		// When dilithium usage is switched off, only the restricted popup is shown; nothing is
		// parsed, spent or logged.
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Amount and price come from the labels set in OnEnable, not from powerCost; int.Parse
		// throws if the label is not a plain integer.
		int power = int.Parse(m_ptrButton500Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text);

		string convertCost = m_ptrButton500Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		// On success the confirmation popup is launched before the conversion, and the power
		// amount goes in the third argument of ConvertDilithiumWithReward with the first two left
		// at 0.
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Power", requireDilithium, power);
			HUDdisplay.ConvertDilithiumWithReward(0, 0, power, requireDilithium);	
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		// Reached after both branches, so the event is logged with the price even when the balance
		// was too low; Clear empties the table once onLogEvent has returned.
		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString());
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Power", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	//Handler for when 1000 power button is pressed.
	public void OnClickButton1000Power()
	{
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Same steps as OnClickButton500Power, reading the 1000 button's labels.
		int power = int.Parse(m_ptrButton1000Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text);

		string convertCost = m_ptrButton1000Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Power", requireDilithium, power);
			HUDdisplay.ConvertDilithiumWithReward(0, 0, power, requireDilithium);	
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString());
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Power", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	//Handler for when 2500 power button is pressed.
	public void OnClickButton2500Power()
	{
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Same steps as OnClickButton500Power, reading the 2500 button's labels.
		int power = int.Parse(m_ptrButton2500Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text);

		string convertCost = m_ptrButton2500Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);

		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Power", requireDilithium, power);
			HUDdisplay.ConvertDilithiumWithReward(0, 0, power, requireDilithium);	
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString());
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Power", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	//Handler for when 5000 power button is pressed.
	public void OnClickButton5000Power()
	{
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Same steps as OnClickButton500Power, reading the 5000 button's labels.
		int power = int.Parse(m_ptrButton5000Power.transform.FindChild("PowerCount").GetComponent<UILabel>().text);

		string convertCost = m_ptrButton5000Power.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Power", requireDilithium, power);
			HUDdisplay.ConvertDilithiumWithReward(0, 0, power, requireDilithium);	
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString());
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Power", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	/// <summary>
	/// Splits on single spaces and returns the first word that int.TryParse accepts. TryParse sets
	/// the out value to 0 on each failure, so text with no number, such as "CONVERT DILITHIUM",
	/// returns 0.
	/// </summary>
	private int GetRequiredDilithium(string dilithiumString)
	{
		int dilithiumVal = 0;
		string[] values = dilithiumString.Split(' ');
		
		foreach(string val in values)
		{
			if(int.TryParse(val, out dilithiumVal))
				break;
		}
		
		return dilithiumVal;
	}
	/// <summary>
	/// Handles back navigation in priority order: a mission character-select popup first, then an
	/// open officer story popup, and only when neither is found the previous UI state.
	/// </summary>
	public void OnClickExit()
	{
		//close popup if active
		for (int i = 0; i < MissionControl.SharedInstance().m_pszMissionList.Count; i++) {
			// The first mission whose popup type is character select gets the back event, and the
			// method returns without leaving this screen.
			if (MissionControl.SharedInstance ().m_pszMissionList [i].GetPopUpType () == Mission.PopUpType.Mission_CharacterSelect) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_MISSION_SELECT_BACK);
				return;
			}
		}

		for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
			GameObject StoryPopup = OfficerStoryControl.SharedInstance ().m_pszOfficerStories [i].m_StoryInfoPopUp;
			// Any officer story whose popup object is not null counts as open and takes the back
			// event instead of this screen.
			if (StoryPopup != null) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICER_STORY_SELECT_BACK);
				return;
			}
		}

		//navigate to prev state
		Hashtable param = new Hashtable ();
		// The previous state is read from UIController and passed under the key "state" to the
		// state event below.
		param.Add ("state", UIController.GetSharedInstance().GetPreviousState());
		// In this class the confirm sound plays before the state event fires, and only when SFX
		// are enabled.
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		}

		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SET_UI_PREVIOUSSTATE,param);
		MainDriver.GetSharedInstance ().ResetCameraToPreviousState ();
		// The returned 0.3-second timer is stored in the static
		// MenuButtonAction.m_ptrTimerMenuBackclick, where other code can read it.
		MenuButtonAction.m_ptrTimerMenuBackclick = TimerController.SharedInstance ().AddTimer (0.3f,Const.NOTIFICATION_TYPE.NONE,null);
	}
}
