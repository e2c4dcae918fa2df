/*
 * Shows four fixed research packs that can be bought with dilithium, and carries out the purchase.
 * Awake loads one cost table per pack and finds its button. OnEnable chooses a row by the current
 * level and writes each pack's dilithium price and research amount into the button's labels. The
 * click handlers then read those labels back, check the balance, convert dilithium into research
 * through HUDdisplay and log an analytics event, so they depend on OnEnable having filled the
 * labels first. OnEnable also hooks OnClickExit to the device back button, which closes an open
 * mission or story popup before falling back to the previous UI state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
//Class used to perform the actions performed on research menu screen.
public class ResearchScreenMenuAction : MonoBehaviour
{
	/// <summary>
	/// Each button is located in Awake under "Purachase_Center" and carries a "RequiredDilithium"
	/// and a "ResearchCount" label, written in OnEnable and read by its click handler.
	/// </summary>
	private GameObject m_ptrButton1000Research = null;
	private GameObject m_ptrButton2000Research = null;
	private GameObject m_ptrButton5000Research = null;
	private GameObject m_ptrButton10000Research = null;
	/// <summary>
	/// Index 0 to 3 match the 1000, 2000, 5000 and 10000 buttons because Awake adds the tables in
	/// that order.
	/// </summary>
	private List<ResearchInfo> researchCost = new List<ResearchInfo>();
	/// <summary>
	/// Nothing is set up here; Awake does the setup before OnEnable runs.
	/// </summary>
	public ResearchScreenMenuAction()
	{

	}
	void Awake()
	{
         // Table and button are added in pairs so list position and button stay matched; a child
         // path that is not found makes .gameObject throw on a null reference.
         researchCost.Add(new ResearchInfo(HashTableRetrieval.GetHashTableFromStringCode("oc80-o741")));
		m_ptrButton1000Research = this.transform.FindChild("Purachase_Center/Btn_1000Research").gameObject;

		researchCost.Add(new ResearchInfo(HashTableRetrieval.GetHashTableFromStringCode("oc80-o742")));
		m_ptrButton2000Research = this.transform.FindChild("Purachase_Center/Btn_2000Research").gameObject;

		researchCost.Add(new ResearchInfo(HashTableRetrieval.GetHashTableFromStringCode("oc80-o743")));
		m_ptrButton5000Research = this.transform.FindChild("Purachase_Center/Btn_5000Research").gameObject;

		researchCost.Add(new ResearchInfo(HashTableRetrieval.GetHashTableFromStringCode("oc80-o744")));
		m_ptrButton10000Research = this.transform.FindChild("Purachase_Center/Btn_10000Research").gameObject;
	}
	
	public void OnEnable()
	{
		// Only researchCost[0].level_id decides the row for all four packs: the last position
		// whose level id is not above the current level, so level_id {1, 5, 10} at level 12 gives
		// 2.
		int levelindex = researchCost[0].level_id.FindLastIndex(x => x <= HUDdisplay.g_icurrentLevel);

		// When nothing matches (-1, for example a current level below every entry) or the position
		// is above 5, row 5 is used, so every cost list must hold at least six rows.
		levelindex=(levelindex < 0 || levelindex >5)?5:levelindex;
		// The "CONVERT <n> DILITHIUM" form matters because GetRequiredDilithium takes the first
		// whole-number word from it, so "CONVERT 80 DILITHIUM" yields 80.
		m_ptrButton1000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " +researchCost[0].convertCost + " DILITHIUM";
		// This research amount is the value the matching handler parses and grants, so it must
		// remain a plain integer string.
		m_ptrButton1000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text =researchCost[0].cost[levelindex].research.ToString();

		m_ptrButton2000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " +researchCost[1].convertCost + " DILITHIUM";
		m_ptrButton2000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text = researchCost[1].cost[levelindex].research.ToString();

		m_ptrButton5000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " +researchCost[2].convertCost + " DILITHIUM";
		m_ptrButton5000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text = researchCost[2].cost[levelindex].research.ToString();

		m_ptrButton10000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " +researchCost[3].convertCost + " DILITHIUM";
		m_ptrButton10000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text = researchCost[3].cost[levelindex].research.ToString();

		// Added on each enable so the device back button calls OnClickExit while the research
		// screen is shown.
		EventDelegate eventDelegate = new EventDelegate(this,"OnClickExit");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
	}
	//Handler for when 1000 research button is pressed.
	public void OnClickButton1000Research()
	{
		// With dilithium usage off, only the restricted popup appears and the method returns
		// before any parsing, spending or logging.
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Amount and price are read from the labels OnEnable wrote, not from researchCost;
		// int.Parse throws on any label text that is not a plain integer.
		int research = int.Parse(m_ptrButton1000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text);

		string convertCost = m_ptrButton1000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		// On success the confirmation popup is launched first, then the research amount is passed
		// as the second argument of ConvertDilithiumWithReward, with the first and third set to 0.
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Research", requireDilithium, research);
			HUDdisplay.ConvertDilithiumWithReward(0, research, 0, requireDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		// Runs whether or not the conversion happened, so a failed attempt is still logged with
		// its price; the table is cleared after onLogEvent returns.
		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel ());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString ());
		Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Research", paramsAnalytics);
		paramsAnalytics.Clear ();
	}
	
	//Handler for when 2000 research button is pressed.
	public void OnClickButton2000Research()
	{
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Same steps as OnClickButton1000Research, using the 2000 button's labels.
		int research = int.Parse(m_ptrButton2000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text);

		string convertCost = m_ptrButton2000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Research", requireDilithium, research);
			HUDdisplay.ConvertDilithiumWithReward(0, research, 0, requireDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel ());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString ());
		Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Research", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	//Handler for when 5000 research button is pressed.
	public void OnClickButton5000Research()
	{
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Same steps as OnClickButton1000Research, using the 5000 button's labels.
		int research = int.Parse(m_ptrButton5000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text);
		
		string convertCost = m_ptrButton5000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Research", requireDilithium, research);
			HUDdisplay.ConvertDilithiumWithReward(0, research, 0, requireDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel ());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString ());
		Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Research", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	//Handler for when 10000 research button is pressed.
	public void OnClickButton10000Research()
	{
		if(!UIController.GetSharedInstance().isDilithiumUsageOn)
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}
		// Same steps as OnClickButton1000Research, using the 10000 button's labels.
		int research = int.Parse(m_ptrButton10000Research.transform.FindChild("ResearchCount").GetComponent<UILabel>().text);
		
		string convertCost = m_ptrButton10000Research.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requireDilithium = GetRequiredDilithium(convertCost);
		
		if(HUDdisplay.DilithiumAvailable(requireDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Research", requireDilithium, research);
			HUDdisplay.ConvertDilithiumWithReward(0, research, 0, requireDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		Hashtable paramsAnalytics = new Hashtable ();
		paramsAnalytics.Add("Current_level", HUDdisplay.GetCurrentLevel ());
		paramsAnalytics.Add("Dilithium cost", requireDilithium.ToString ());
		Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Research", paramsAnalytics);
		paramsAnalytics.Clear ();
	}

	/// <summary>
	/// Splits the text on single spaces and stops at the first word int.TryParse accepts. Each
	/// failed TryParse resets the out value to 0, so text with no number yields 0, and "CONVERT 80
	/// DILITHIUM" yields 80.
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
	/// Resolves back presses in order: a mission character-select popup, then an open officer story
	/// popup, and otherwise a return to the previous UI state.
	/// </summary>
	public void OnClickExit()
	{
		//close popup if active
		for (int i = 0; i < MissionControl.SharedInstance().m_pszMissionList.Count; i++) {
			// The first mission showing the character-select popup gets its back event, and this
			// screen stays open.
			if (MissionControl.SharedInstance ().m_pszMissionList [i].GetPopUpType () == Mission.PopUpType.Mission_CharacterSelect) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_MISSION_SELECT_BACK);
				return;
			}
		}

		for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
			GameObject StoryPopup = OfficerStoryControl.SharedInstance ().m_pszOfficerStories [i].m_StoryInfoPopUp;
			// A non-null story popup object on any officer story is treated as open and takes the
			// back event.
			if (StoryPopup != null) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_OFFICER_STORY_SELECT_BACK);
				return;
			}
		}

		//navigate to prev state
		Hashtable param = new Hashtable ();
		// The previous state comes from UIController and travels under the key "state" in the
		// event parameters.
		param.Add ("state", UIController.GetSharedInstance().GetPreviousState());
		
		// In this class the state event fires before the confirm sound, which plays only when SFX
		// are enabled.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SET_UI_PREVIOUSSTATE,param);
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		}
		MainDriver.GetSharedInstance ().ResetCameraToPreviousState ();
		// The 0.3-second timer handle is kept in the static
		// MenuButtonAction.m_ptrTimerMenuBackclick for other code to read.
		MenuButtonAction.m_ptrTimerMenuBackclick = TimerController.SharedInstance().AddTimer(0.3f,Const.NOTIFICATION_TYPE.NONE,null);
	}
}
