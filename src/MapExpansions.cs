/*
 * Tracks map expansion progress through one shared instance: a counter, the current expansion
 * level, the unlock level, and the rooms to open now and in the next expansion. On
 * EVENT_INITIATE_MAPEXPANSION the callback triggers a score update, increments the counter and
 * loads that count's data from the global entity table into MapExpansionsStruct values whose
 * fields are copied here. When the event's "isDirect" flag is true it also announces the new level
 * as an expand action and refreshes HUD details. The constructor subscribes the listener and
 * Destroy unsubscribes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapExpansions : IEventListener
{	
	private static MapExpansions m_ptrIMapExpansions = null;
	/// <summary>
	/// Starts at 1, so the first initiate event loads count 2, with EXPANSION_TWO as current and
	/// EXPANSION_THREE as next.
	/// </summary>
	public int ExpansionCount = 1;
	public int Expansionlevel;
	/// <summary>
	/// Rooms of the following expansion; only setExpansionLevelData assigns it, so count 15 leaves
	/// the previous value in place.
	/// </summary>
	public List<GridInfo> listRoomsToexpand = new List<GridInfo>();
	public List<GridInfo> listRoomsToOpen = new List<GridInfo>();
	public List<GridInfo> listRoomsToOpenforFirstExpansion = new List<GridInfo>();
	public int unlockLevel;
	/// <summary>
	/// Holds Expansionlevel as it was before the most recent setVariables call.
	/// </summary>
	public int PreviousExpansionLevel;
	MapExpansionsStruct currentExpansion;
	MapExpansionsStruct nextExpansion;

	// Use this for initialization
	public MapExpansions ()
	{
		RegisterEvents ();
	}

	/// <summary>
	/// Creates the instance on first use; since the constructor registers events, that first call
	/// also subscribes it.
	/// </summary>
	public static MapExpansions GetSharedInstance ()
	{
		if (m_ptrIMapExpansions == null)
						m_ptrIMapExpansions = new MapExpansions ();
		return m_ptrIMapExpansions;
		
	}

	#region Events
	public void RegisterEvents ()
	{
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_MAPEXPANSION, this);
	}

	
	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_MAPEXPANSION, this);
	}
	#endregion
	/// <summary>
	/// Counts 1 to 14 load a consecutive pair of codes as current and next. Count 15 loads only the
	/// current entry from a fixed key, leaving nextExpansion and listRoomsToexpand unchanged. Count
	/// 16 only copies Expansionlevel into PreviousExpansionLevel, and any other count changes
	/// nothing.
	/// </summary>
	public void LoadExpansionLevelData (int count)
	{
		switch (count) {
		case 1:
						setExpansionLevelData (Const.EXPANSION_ONE, Const.EXPANSION_TWO);
						break;
		case 2:
						setExpansionLevelData (Const.EXPANSION_TWO, Const.EXPANSION_THREE);
						break;
		case 3:
						setExpansionLevelData (Const.EXPANSION_THREE, Const.EXPANSION_FOUR);
						break;
		case 4:
						setExpansionLevelData (Const.EXPANSION_FOUR, Const.EXPANSION_FIVE);
						break;
		case 5:
						setExpansionLevelData (Const.EXPANSION_FIVE, Const.EXPANSION_SIX);
						break;
		case 6:
						setExpansionLevelData (Const.EXPANSION_SIX, Const.EXPANSION_SEVEN);
						break;
		case 7:
						setExpansionLevelData (Const.EXPANSION_SEVEN, Const.EXPANSION_EIGHT);
						break;
		case 8:
						setExpansionLevelData (Const.EXPANSION_EIGHT, Const.EXPANSION_NINE);
						break;
		case 9:
						setExpansionLevelData (Const.EXPANSION_NINE, Const.EXPANSION_TEN);
						break;
		case 10:
						setExpansionLevelData (Const.EXPANSION_TEN, Const.EXPANSION_ELEVEN);
						break;
		case 11:
						setExpansionLevelData (Const.EXPANSION_ELEVEN, Const.EXPANSION_TWELEVE);
						break;
		case 12:
						setExpansionLevelData (Const.EXPANSION_TWELEVE, Const.EXPANSION_THIRTEEN);
						break;
		case 13:
						setExpansionLevelData (Const.EXPANSION_THIRTEEN, Const.EXPANSION_FOURTEEN);
						break;
		case 14:
						setExpansionLevelData (Const.EXPANSION_FOURTEEN, Const.EXPANSION_FIFTEEN);
						break;
		case 15:
			Hashtable currentExpansionData = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc8"])
				["entities"]) ["o197"] as Hashtable;
						
			currentExpansion = new MapExpansionsStruct (currentExpansionData);
			setVariables (currentExpansion);
						break;
		case 16:
			PreviousExpansionLevel = Expansionlevel;			
			break;
		default:
			break;
		}
	}
	
	#region NextExpansion
	private void UpdateScore ()
	{
		// Updating Map score..
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SCORE_UPDATE);
	}
		
	public Cost GetCurrentCost ()
	{
		return currentExpansion.cost;
	}
	#endregion

	#region setExpansionLevelData
	/// <summary>
	/// Indexing element 0 throws if the expansion has no rooms.
	/// </summary>
	private void SetPreviousExpansionVariables (MapExpansionsStruct expansionCurrent)
	{
		PreviousExpansionLevel = expansionCurrent.lst_RoomsToExpand [0].ExpansionLevel;
		listRoomsToOpenforFirstExpansion = expansionCurrent.lst_RoomsToExpand;
	}
	/// <summary>
	/// Both entries come from the same entities table; the current one feeds setVariables and the
	/// next one only supplies listRoomsToexpand.
	/// </summary>
	private void setExpansionLevelData (string currentExpansionCode, string nextExpansionCode = "")
	{	
		Hashtable currentExpansionData = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc8"])
			                                ["entities"]) [currentExpansionCode] as Hashtable;
		currentExpansion = new MapExpansionsStruct (currentExpansionData);
		Hashtable nextExpansionData;
		nextExpansionData = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups ["oc8"])
			                                ["entities"]) [nextExpansionCode] as Hashtable;
		
		nextExpansion = new MapExpansionsStruct (nextExpansionData);
		setVariables (currentExpansion);
		listRoomsToexpand = nextExpansion.lst_RoomsToExpand;
	}
		
	private void setVariables (MapExpansionsStruct expansionCurrent)
	{
		// Must run before Expansionlevel is overwritten so the old level is kept.
		PreviousExpansionLevel = Expansionlevel;
		Expansionlevel = expansionCurrent.lst_RoomsToExpand [0].ExpansionLevel;
		// The unlock level is stored as a string, and int.Parse throws on text that is not an
		// integer.
		unlockLevel = int.Parse (expansionCurrent.unlockLevel);
		listRoomsToOpen = expansionCurrent.lst_RoomsToExpand;
	}
	#endregion
	/// <summary>
	/// The data must be a Hashtable holding a bool under "isDirect", or the casts throw. For
	/// example, with ExpansionCount at 1 the event raises it to 2 and sends the first room's level
	/// of EXPANSION_TWO as "expansionLevel".
	/// </summary>
	public void Event_Handler_Callback (EventId type, object data)
		{
		Hashtable input;
			switch (type) {
			case EventId.EVENT_INITIATE_MAPEXPANSION:
				UpdateScore ();
		ExpansionCount++;
				
		LoadExpansionLevelData (ExpansionCount);
					input = new Hashtable ();
					input.Add ("expansionLevel", Expansionlevel);
					input.Add ("code", "o8");
		if((bool)((Hashtable)data)["isDirect"])
					EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EXPAND, input);
		if((bool)((Hashtable)data)["isDirect"])
					SessionManager.SharedInstance ().UpdateHUDDetailsKey ();
				break;
			
				
			default:
				break;
			}
		}
		
		/// <summary>
		/// The static reference is not cleared, so GetSharedInstance keeps returning this now
		/// unsubscribed object.
		/// </summary>
		public void Destroy ()
		{
			UnRegisterEvents ();
		}
}
