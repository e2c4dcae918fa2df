using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The rows of the assignments screen. UIController makes one row per assignment of the player's
/// level (and a row for the current offer, when there is one) under the screen's draggable panel.
/// A tap on an assignment row opens its initiate popup, whose Accept reads the tapped code back
/// through Getcodeaccepted; a tap on the offer row leaves the list for the offer's pack.
/// UIController clears the rows and calls Destroy when the screen closes.
/// </summary>
public class Assignments : IEventListener
{
	private const string ROWS_PARENT_PATH = "Center Anchor/DraggablePanel";
	private const string ASSIGNMENT_ROW_PREFAB = "UI/Prefabs/AssignmentsItem";

	/// <summary>The code of the assignment row last tapped.</summary>
	private static string m_sCodeAccepted = string.Empty;

	/// <summary>Each assignment row and the assignment it shows.</summary>
	private Dictionary<GameObject, AssignmentsStructData> m_pszAssignmentRows = new Dictionary<GameObject, AssignmentsStructData>();

	private GameObject m_ptrPackRow = null;

	public Assignments()
	{
		RegisterEvents();
	}

	/// <summary>
	/// The code of the assignment whose row was last tapped; the initiate popup's Accept starts it.
	/// </summary>
	public static string Getcodeaccepted()
	{
		return m_sCodeAccepted;
	}

	/// <summary>
	/// Adds a row for an assignment: its objective and its reward.
	/// </summary>
	public void CreateAssignmentsItem(GameObject assignmentsPanel, Vector3 position, AssignmentsStructData assignment)
	{
		GameObject row = CreateRow(assignmentsPanel, position, "Assignment" + assignment.code);
		row.transform.FindChild("Text_Objective").GetComponent<UILabel>().text = assignment.objective;
		row.transform.FindChild("Text_Reward").GetComponent<UILabel>().text = assignment.rewardDescription;
		m_pszAssignmentRows[row] = assignment;
	}

	/// <summary>
	/// Adds the row of the current offer, titled with the offer's title.
	/// </summary>
	public void CreateAssignmentsPackItem(GameObject assignmentsPanel, Vector3 position, string offerTitle)
	{
		m_ptrPackRow = CreateRow(assignmentsPanel, position, "OfferPack");
		m_ptrPackRow.transform.FindChild("Text_Objective").GetComponent<UILabel>().text = offerTitle;
		m_ptrPackRow.transform.FindChild("Text_Reward").GetComponent<UILabel>().text = "OFFER";
	}

	/// <summary>
	/// Stops reacting to taps; the rows themselves are removed by UIController.
	/// </summary>
	public void Destroy()
	{
		UnRegisterEvents();
		m_pszAssignmentRows.Clear();
		m_ptrPackRow = null;
	}

	private GameObject CreateRow(GameObject assignmentsPanel, Vector3 position, string rowName)
	{
		GameObject row = Utility.instantiateGameObjectFormBundle(null, ASSIGNMENT_ROW_PREFAB);
		row.name = rowName;
		row.transform.parent = assignmentsPanel.transform.FindChild(ROWS_PARENT_PATH);
		row.transform.localPosition = position;
		row.transform.localScale = Vector3.one;
		return row;
	}

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_FIRST:
			{
				// The tap is cast from just in front of the UI along +z, like the other UI lists.
				Vector3 worldPoint = UIController.camera_nui.ScreenToWorldPoint((Vector2)data);
				worldPoint.z -= 0.5f;
				RaycastHit hit;
				if (!Physics.Raycast(worldPoint, Vector3.forward, out hit, Mathf.Infinity))
				{
					break;
				}
				GameObject row = hit.collider.gameObject;
				if (m_ptrPackRow != null && row == m_ptrPackRow)
				{
					// The list goes, then the offer's pack opens as from the announcement.
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENTSPANEL_PACK_EXIT);
					UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<OfferManager>(true)[0].OnContinueClick();
				}
				else if (m_pszAssignmentRows.ContainsKey(row))
				{
					AssignmentsStructData assignment = m_pszAssignmentRows[row];
					m_sCodeAccepted = assignment.code;
					Hashtable info = new Hashtable();
					info.Add("code", assignment.code);
					info.Add("iscomplete", assignment.isCompleted);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE, info);
				}
				break;
			}
		}
	}
}
