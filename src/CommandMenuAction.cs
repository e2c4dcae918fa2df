/*
 * Drives the dilithium-to-command conversion panel with four purchase buttons. Awake loads four
 * CommandPurchaseInfo entries and finds the four buttons in matching order, so commandCost[0] to
 * [3] pair with the 2000, 4000, 10000 and 20000 buttons. Each OnEnable writes each button's
 * dilithium cost and level-dependent command amount into its labels and registers OnClickExit for
 * the device back button. The click handlers read those labels back as numbers, check the
 * dilithium usage switch and the balance, convert, and log an analytics event. OnClickExit first
 * closes an open mission or officer story selection, and otherwise returns the UI to its previous
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Command menu action.
/// </summary>
public class CommandMenuAction : MonoBehaviour 
{
	/// <summary>
	/// Button objects found under Purachase_Center in Awake; OnEnable and the click handlers use
	/// their RequiredDilithium and CommandCount labels.
	/// </summary>
	GameObject m_ptrButton2000Command = null;
	GameObject m_ptrButton4000Command = null;
	GameObject m_ptrButton10000Command = null;
	GameObject m_ptrButton20000Command = null;
	private int commandDiscount;

	/// <summary>
	/// Cost tables, one per button in the order Awake adds them; OnEnable and the handlers index
	/// them 0 to 3.
	/// </summary>
	private List<CommandPurchaseInfo> commandCost = new List<CommandPurchaseInfo>();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// Each Add comes right before the matching FindChild, so list index and button stay
		// paired. The child paths must exist under this transform, since .gameObject is read from
		// the FindChild result directly.
		commandCost.Add(new CommandPurchaseInfo(HashTableRetrieval.GetHashTableFromStringCode("oc79-o737")));
		m_ptrButton2000Command = transform.FindChild("Purachase_Center/Btn_2000Command").gameObject;

		commandCost.Add(new CommandPurchaseInfo(HashTableRetrieval.GetHashTableFromStringCode("oc79-o738")));
		m_ptrButton4000Command = transform.FindChild("Purachase_Center/Btn_4000Command").gameObject;

		commandCost.Add(new CommandPurchaseInfo(HashTableRetrieval.GetHashTableFromStringCode("oc79-o739")));
		m_ptrButton10000Command = transform.FindChild("Purachase_Center/Btn_10000Command").gameObject;

		commandCost.Add(new CommandPurchaseInfo(HashTableRetrieval.GetHashTableFromStringCode("oc79-o740")));
		m_ptrButton20000Command = transform.FindChild("Purachase_Center/Btn_20000Command").gameObject;
	}

	/// <summary>
	/// On enable.
	/// </summary>
	public void OnEnable()
	{

		//Index of the cost entry for the current level.
		int curLevel = commandCost[0].level_id.FindLastIndex(x => x <= HUDdisplay.g_icurrentLevel);
		// FindLastIndex gives the last entry whose level_id is at or below the current level, or
		// -1 if none. Both -1 and anything above 5 fall back to index 5. For example, with
		// level_id 1, 5, 10 and current level 7, the index is 1. Only the first entry's level_id
		// is searched, but the index is applied to every button's cost list.
		curLevel = (curLevel < 0 || curLevel > 5) ? 5 : curLevel;

		// These labels are the only place the click handlers read amounts from, so their text must
		// stay as "CONVERT <n> DILITHIUM" and a plain number.
		m_ptrButton2000Command.transform
			.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + commandCost[0].convertCost + " DILITHIUM";
		m_ptrButton2000Command.transform
			.FindChild("CommandCount").GetComponent<UILabel>().text = commandCost[0].cost[curLevel].command.ToString();

		m_ptrButton4000Command.transform
			.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + commandCost[1].convertCost + " DILITHIUM";
		m_ptrButton4000Command.transform
			.FindChild("CommandCount").GetComponent<UILabel>().text = commandCost[1].cost[curLevel].command.ToString();

		m_ptrButton10000Command.transform
			.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + commandCost[2].convertCost + " DILITHIUM";
		m_ptrButton10000Command.transform
			.FindChild("CommandCount").GetComponent<UILabel>().text = commandCost[2].cost[curLevel].command.ToString();


		m_ptrButton20000Command.transform
			.FindChild("RequiredDilithium").GetComponent<UILabel>().text = "CONVERT " + commandCost[3].convertCost + " DILITHIUM";
		m_ptrButton20000Command.transform
			.FindChild("CommandCount").GetComponent<UILabel>().text = commandCost[3].cost[curLevel].command.ToString();

		//Back device button.
		EventDelegate backButtonEventDelegate = new EventDelegate (this, "OnClickExit");
		// Registers OnClickExit by name for the device back button each time the panel is enabled.
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (backButtonEventDelegate);
	}

	/// <summary>
	/// On click button2000 command.
	/// </summary>
	public void OnClickButton2000Command()
	{
		// When dilithium usage is switched off, the restriction popup is shown and nothing is
		// converted or logged.
		if (UIController.GetSharedInstance().isDilithiumUsageOn == false)
		{	
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}

		// int.Parse throws if CommandCount does not hold a plain integer; OnEnable fills it from
		// the cost table.
		int commandValue = int.Parse(m_ptrButton2000Command.transform.FindChild("CommandCount").GetComponent<UILabel>().text);
		string dilithiumStr = m_ptrButton2000Command.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		// With the label "CONVERT 50 DILITHIUM" this yields 50.
		int requiredDilithium = GetRequiredDilithium(dilithiumStr);

		if(HUDdisplay.DilithiumAvailable(requiredDilithium))
		{
			// The popup is launched before the conversion call, and both get the same amounts.
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Command", requiredDilithium, commandValue);

			HUDdisplay.ConvertDilithiumWithReward(commandValue, 0, 0, requiredDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		// Analytics for premium to command
		System.Collections.Hashtable temp = new System.Collections.Hashtable ();
		temp.Add("Current_level", HUDdisplay.GetCurrentLevel());
		temp.Add("Dilithium cost", requiredDilithium.ToString());

		// The event is logged whether the conversion happened or the balance was insufficient,
		// with the cost parsed from the label.
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Command", temp);
		temp.Clear ();

	}

	/// <summary>
	/// On click button4000 command.
	/// </summary>
	public void OnClickButton4000Command()
	{
		if (UIController.GetSharedInstance().isDilithiumUsageOn == false)
		{	
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}

		// Same flow as OnClickButton2000Command, reading the 4000 button's labels.
		int commandValue = int.Parse(m_ptrButton4000Command.transform.FindChild("CommandCount").GetComponent<UILabel>().text);
		string dilithiumStr = m_ptrButton4000Command.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requiredDilithium = GetRequiredDilithium(dilithiumStr);


		if(HUDdisplay.DilithiumAvailable(requiredDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Command", requiredDilithium, commandValue);

			HUDdisplay.ConvertDilithiumWithReward(commandValue, 0, 0, requiredDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		// Analytics for premium to command
		System.Collections.Hashtable temp = new System.Collections.Hashtable ();
		temp.Add("Current_level", HUDdisplay.GetCurrentLevel());
		temp.Add("Dilithium cost", requiredDilithium.ToString());

		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Command", temp);
		temp.Clear ();

	}

	/// <summary>
	/// On click button10000 command.
	/// </summary>
	public void OnClickButton10000Command()
	{
		if (UIController.GetSharedInstance().isDilithiumUsageOn == false)
		{	
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}

		// Same flow as OnClickButton2000Command, reading the 10000 button's labels.
		int commandValue = int.Parse(m_ptrButton10000Command.transform.FindChild("CommandCount").GetComponent<UILabel>().text);
		string dilithiumStr = m_ptrButton10000Command.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requiredDilithium = GetRequiredDilithium(dilithiumStr);

		if(HUDdisplay.DilithiumAvailable(requiredDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Command", requiredDilithium, commandValue);
			
			HUDdisplay.ConvertDilithiumWithReward(commandValue, 0, 0, requiredDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		
		// Analytics for premium to command
		System.Collections.Hashtable temp = new System.Collections.Hashtable ();
		temp.Add("Current_level", HUDdisplay.GetCurrentLevel());
		temp.Add("Dilithium cost", requiredDilithium.ToString());

		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Command", temp);
		temp.Clear ();

	}

	/// <summary>
	/// On click button20000 command.
	/// </summary>
	public void OnClickButton20000Command()
	{
		if (UIController.GetSharedInstance().isDilithiumUsageOn == false)
		{	
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
			return;
		}

		// Same flow as OnClickButton2000Command, reading the 20000 button's labels.
		int commandValue = int.Parse(m_ptrButton20000Command.transform.FindChild("CommandCount").GetComponent<UILabel>().text);
		string dilithiumStr = m_ptrButton20000Command.transform.FindChild("RequiredDilithium").GetComponent<UILabel>().text;
		int requiredDilithium = GetRequiredDilithium(dilithiumStr);

		if(HUDdisplay.DilithiumAvailable(requiredDilithium))
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchRewardConversionPopup("Command", requiredDilithium, commandValue);
			
			HUDdisplay.ConvertDilithiumWithReward(commandValue, 0, 0, requiredDilithium);
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().LaunchInsufficientDilithiumPopup("Sufficient Dilithium not available for conversion.");
		}

		// Analytics for premium to command
		System.Collections.Hashtable temp = new System.Collections.Hashtable ();
		temp.Add("Current_level", HUDdisplay.GetCurrentLevel());
		temp.Add("Dilithium cost", requiredDilithium.ToString());

		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_to_Command", temp);
		temp.Clear ();

	}

	/// <summary>
	/// Gets the required dilithium.
	/// </summary>
	/// <returns>The required dilithium.</returns>
	/// <param name="dilithiumString">Dilithium string.</param>
	private int GetRequiredDilithium(string dilithiumString)
	{
		// Returns the first space-separated token that parses as an int. For "CONVERT 120
		// DILITHIUM" the tokens are CONVERT, 120 and DILITHIUM; the first fails and the second
		// gives 120. If no token parses, including for an empty string, TryParse leaves
		// dilithiumValue at 0 and 0 is returned.
		int dilithiumValue = 0;
		string [] dilithiumArr = dilithiumString.Split(' ');

		foreach(string value in dilithiumArr)
		{
			if(int.TryParse(value, out dilithiumValue))
			{
				break;
			}
		}
		return dilithiumValue;
	}

	/// <summary>
	/// On click exit.
	/// </summary>
	public void OnClickExit()
	{
		// A mission whose popup is the character select takes precedence: back closes that
		// selection and the rest is skipped.
		for(int i = 0; i < MissionControl.SharedInstance().m_pszMissionList.Count; i++)
		{
			if(((MissionControl.SharedInstance().m_pszMissionList[i]).GetPopUpType() == Mission.PopUpType.Mission_CharacterSelect))
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MISSION_SELECT_BACK);
				return;
			}
		}

		// Next, any officer story with an open info popup is closed the same way, stopping at the
		// first one.
		for(int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
		{
			if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_StoryInfoPopUp != null)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICER_STORY_SELECT_BACK);
				return;
			}
		}
		System.Collections.Hashtable data = new System.Collections.Hashtable ();
		//Adding previous UI state to set back.
		data.Add ("state", UIController.GetSharedInstance ().GetPreviousState ());

		if(SoundManager.SharedInstance.isSFXEnable)
		{
			SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false, 1, -1);
		} 
		
		// The handler receives the previous UI state under the key "state".
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SET_UI_PREVIOUSSTATE, data);
		
		//Whenever Back button is clicked, the main camera
		//will be set back to its previous position.
		MainDriver.GetSharedInstance().ResetCameraToPreviousState();

		// Stores a 0.3 second timer in MenuButtonAction's shared field, with no notification type
		// or callback attached.
		MenuButtonAction.m_ptrTimerMenuBackclick = TimerController.SharedInstance().AddTimer (0.3f,
		                                                                                 Const.NOTIFICATION_TYPE.NONE, null);
		return ; 
	}
}
