using UnityEngine;
using System.Collections;

/// <summary>
/// The holodeck screen (HolodeckRoomScreen), where completed challenges are replayed. A tap on one
/// of its rows (HolodeckItem, tagged "HolodeckItem", whose "Index" label is the row's place in
/// ExplorationControl.m_pszCompletedTasks) selects that challenge; the play button pays the
/// challenge's four costs and starts it again with SessionManager.isChallengeFromHolodeck set, so
/// it saves no progress of the map and returns to the ship view. It keeps the label of the
/// quadrant the replayed challenge belongs to ("Sector: Name"), which a red alert started from the
/// holodeck shows the planet name from.
/// </summary>
public class HolodeckMenuAction : MonoBehaviour, IEventListener
{
	/// <summary>
	/// The quadrant label of the challenge chosen on the holodeck.
	/// </summary>
	public static string quadrantLabel = string.Empty;

	/// <summary>
	/// The selected row's index in m_pszCompletedTasks, -1 when none is selected.
	/// </summary>
	private int m_iSelectedIndex = -1;

	/// <summary>
	/// Listens for taps on the rows while the screen shows; the device back button leaves it.
	/// </summary>
	void OnEnable()
	{
		m_iSelectedIndex = -1;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(new EventDelegate(this, "OnClickExit"));
	}

	void OnDisable()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
	}

	/// <summary>
	/// Back to the ship view; the rows go, as entering the screen makes them again.
	/// </summary>
	public void OnClickExit()
	{
		ClearItems();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
	}

	/// <summary>
	/// Replays the selected challenge when the player can pay its costs; otherwise shows why not.
	/// </summary>
	public void OnClickPlay()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		if (m_iSelectedIndex < 0)
		{
			ShowPopup(PopUp.POPUP_ID.POPUP_HOLODECK_ACCEPT);
			return;
		}
		BaseTasks task = ExplorationControl.SharedInstance().m_pszCompletedTasks[m_iSelectedIndex];
		Cost cost;
		string label;
		string code;
		if (task is EpisodesInfo)
		{
			cost = ((EpisodesInfo)task).cost;
			label = ((EpisodesInfo)task).quadrantLabel;
			code = ((EpisodesInfo)task).quadrantCode;
		}
		else if (task is RedAlertInfo)
		{
			cost = ((RedAlertInfo)task).cost;
			label = ((RedAlertInfo)task).quadrantLabel;
			code = ((RedAlertInfo)task).quadrantCode;
		}
		else
		{
			cost = ((AwayMissionInfo)task).cost;
			label = ((AwayMissionInfo)task).quadrantLabel;
			code = ((AwayMissionInfo)task).quadrantCode;
		}
		// The same four checks the row's blinking costs show: the badges cost is paid in dilithium.
		if (HUDdisplay.g_iCommand < cost.command || HUDdisplay.g_iResearch < cost.research || HUDdisplay.g_iPower < cost.power || HUDdisplay.g_iDilithium < cost.badges)
		{
			ShowPopup(PopUp.POPUP_ID.POPUP_INSUFFICIENT_HOLODECK_RESOURCES);
			return;
		}
		HUDdisplay.ChangeCostValues(false, cost.command, cost.research, cost.power, cost.badges);

		quadrantLabel = label;
		SessionManager.SharedInstance().isChallengeFromHolodeck = true;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EPISODE_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REDALERT_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
		ClearItems();
		UIController.GetSharedInstance().SetPanel(gameObject, false);
		MainDriver.GetSharedInstance().SetCameraToCurrentState();

		Hashtable replay = new Hashtable();
		replay.Add("Code", task.code);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_REPLAY_CHALLENGES, replay);
		if (task is EpisodesInfo)
		{
			EpisodeControl.SharedInstance().StartEpisode((EpisodesInfo)task, null, label, code, string.Empty);
		}
		else if (task is RedAlertInfo)
		{
			RedAlertControl.SharedInstance().StartRedAlert((RedAlertInfo)task, null, label, code, string.Empty);
		}
		else
		{
			AwayMissionControl.SharedInstance().StartAwayMission((AwayMissionInfo)task, null, label, code, string.Empty);
		}
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_FIRST:
			RaycastHit hit;
			Vector3 worldPoint = UIController.camera_nui.ScreenToWorldPoint((Vector2)data);
			worldPoint.z -= 0.5f;
			if (Physics.Raycast(worldPoint, Vector3.forward, out hit, Mathf.Infinity) && hit.collider.tag == "HolodeckItem")
			{
				m_iSelectedIndex = int.Parse(hit.collider.transform.FindChild("Index").GetComponent<UILabel>().text);
			}
			break;
		case EventId.EVENT_AWAY_MISSION_COMPLETED:
		case EventId.EVENT_EPISODE_COMPLETED:
		case EventId.EVENT_REDALERT_COMPLETED:
			// an away mission inside a replayed episode ends before its episode does
			if (type == EventId.EVENT_AWAY_MISSION_COMPLETED && EpisodeControl.SharedInstance().GetCurrentEpisode() != null)
			{
				break;
			}
			// the replay is over: the next challenge counts again
			SessionManager.SharedInstance().isChallengeFromHolodeck = false;
			EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EPISODE_COMPLETED, this);
			EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REDALERT_COMPLETED, this);
			EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
			break;
		}
	}

	private void ShowPopup(PopUp.POPUP_ID id)
	{
		Hashtable popup = new Hashtable();
		popup.Add("id", (int)id);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS, popup);
	}

	/// <summary>
	/// Removes the rows the screen made when it was entered.
	/// </summary>
	private void ClearItems()
	{
		foreach (Transform item in transform.FindChild("CenterPanel/ScrollViewForItems"))
		{
			Destroy(item.gameObject);
		}
	}
}
