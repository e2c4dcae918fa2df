/*
 * Handles the buttons of the room info panel: going back from a build or upgrade view, starting a
 * build, starting or gating an upgrade, and choosing which deconstruction panel to open. Each
 * handler plays sounds and reads state that RoomScreenInfo publishes statically, or reads the
 * Map's clicked and placement tiles. It packs that state into a Hashtable and raises an
 * EventHandler event rather than changing the room itself. OnClickRoomDestruct also keeps its
 * payload in a static field, so GetTileDestruct returns the most recent destruct payload, or null
 * before the first one.
 */
using UnityEngine;
using System.Collections;
/*
 * this script manages room info.
 * it will invoke the required action to build,upgrade or deconstruct a room.
 */
public class RoomScreenInfoMenuAction : MonoBehaviour {
	
	/// <summary>
	/// Room name read from the panel's name label in OnClickRoomDestruct and sent on as "roomname".
	/// </summary>
	string m_sroomName;
	UnityEngine.PlayerPrefs m_prefsroomScreenpreviousState;

    /// <summary>
    /// On click back build.
    /// </summary>
	public void OnClickBackBuild()
	{
		TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		// Clears the room-info flag that OnClickBuild raises for one room code; it is cleared
		// before either branch runs.
		UIController.GetSharedInstance().isRoomInfo=false;

		// Only a resource room whose item scroll is enabled reopens its info view in build mode,
		// carrying the three enable flags back. Every other case falls to the empty-room click
		// flow at the placement tile.
		if(UIController.GetSharedInstance().checkisResourceRoom(RoomScreenInfo.m_SroomCode) 
		   && RoomScreenInfo.m_bscrollEnable)
		{
			Hashtable hashvalue = new Hashtable();
			string roomCode = RoomScreenInfo.m_SroomCode;
			bool isbuild = true;
			hashvalue.Add("roomCode",roomCode);
			hashvalue.Add("isbuild",isbuild);
			// This branch passes the clicked tile, while the else branch uses the placement tile;
			// the two come from different Map getters.
			hashvalue.Add("tile",Map.GetClickedTile());
			hashvalue.Add("itemenable",RoomScreenInfo.m_bscrollEnable);
			hashvalue.Add("requireenable",RoomScreenInfo.m_brequireEnable);
			hashvalue.Add("maxlimitenable",RoomScreenInfo.m_bmaxrequireEnable);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO, hashvalue);
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMCLICK, Map.GetTileforRoomPlace());
		}
	}

	public void OnEnable()
	{
	}

    /// <summary>
    /// On click back upgrade.
    /// </summary>
	public void OnClickBackUpgrade()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		UIController.GetSharedInstance().isRoomInfo=false;

		// Unlike the build back button there is no scroll check, isbuild is false and all three
		// flags are forced false. A room that is not a resource room returns to the main menu.
		if(UIController.GetSharedInstance().checkisResourceRoom(RoomScreenInfo.m_SroomCode) )
		{
			Hashtable hashvalue = new Hashtable();
			string roomCode = RoomScreenInfo.m_SroomCode;
			bool isbuild = false;
			hashvalue.Add("roomCode",roomCode);
			hashvalue.Add("isbuild",isbuild);
			hashvalue.Add("tile",Map.GetClickedTile());
			hashvalue.Add("itemenable",false);
			hashvalue.Add("requireenable",false);
			hashvalue.Add("maxlimitenable",false);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO, hashvalue);
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
		}
	}

    /// <summary>
    /// On click build.
    /// </summary>
	public void OnClickBuild()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

		// The build payload uses the key "roomId" rather than "roomCode". Its three flags are sent
		// as strings from bool.ToString ("True" or "False"), not as booleans, so receivers must
		// read them that way.
		Hashtable hashvalue = new Hashtable();
		string roomName = RoomScreenInfo.m_SroomName;
		string roomId = RoomScreenInfo.m_SroomCode;
		bool itemenable = RoomScreenInfo.m_bscrollEnable;
		bool requireenable = RoomScreenInfo.m_brequireEnable;
		bool maxlimit = RoomScreenInfo.m_bmaxrequireEnable;
		hashvalue.Add("roomName",roomName);
		hashvalue.Add("roomId",roomId);
		hashvalue.Add("itemenable",itemenable.ToString());
		hashvalue.Add("requireenable",requireenable.ToString());
		hashvalue.Add("maxlimitenable",maxlimit.ToString());

		// Only this one room code raises the room-info flag; both back handlers clear it again.
		if(roomId.Equals("o1925"))
		{
			UIController.GetSharedInstance().isRoomInfo=true;
		}

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PERSONNELROOMSCROLL_CLICK, hashvalue);
	
	}

    /// <summary>
    /// On click upgrade.
    /// </summary>
	public void OnClickUpgrade()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

		// When the panel was reached from an upgrade speed-up, the button opens the construction
		// speed-up popup instead. That popup gets the clicked tile, its room code, the dilithium
		// count and id 2, and the return skips every check below.
		if(UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
		{
			Hashtable hashvalue = new Hashtable();
			Tile tile = Map.GetClickedTile();
			hashvalue.Add("tile",tile);
			hashvalue.Add("roomId",Map.GetRoomCodefromOTFrameName(tile));
			hashvalue.Add("dil",UIController.GetSharedInstance().GetDilithiumCntforUpgrade());
			hashvalue.Add("id",2);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, hashvalue);
			return;
		}

		// A placement tile in ResourceAssign state only opens purchase popup id 18, and only if
		// the room can reach the next level; otherwise nothing happens. The room code comes from
		// the clicked tile, but the level check uses the placement tile.
		if(Map.GetTileforRoomPlace().getTileState()==Tile.ETileState.ResourceAssign)
		{
			Tile tile1 = Map.GetTileforRoomPlace();
			string roomCode1 = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
			
			if(Map.GetSharedInstance().CanUpgradetoNextlevel(roomCode1,tile1))
			{
				Hashtable hashvalue2 = new Hashtable();
				hashvalue2.Add("id",18);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PURCHASEPOPUPS_ENABLE,hashvalue2);
			}
		}
		else
		{
			Hashtable hashvalue = new Hashtable();
			Tile tile = Map.GetTileforRoomPlace();
			string roomCode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
			hashvalue.Add("roomId",roomCode);
			hashvalue.Add("tile",tile);
			
			// On success the upgrade event fires and an analytics event is logged with a dilithium
			// cost of "0". On failure the same payload gains "nextUpgrade" and goes to the
			// level-not-reached popup.
			if(Map.GetSharedInstance().CanUpgradetoNextlevel(roomCode,tile))
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITATE_ROOMUPGRADE, hashvalue);
				
				Hashtable analytichashValue = new Hashtable();
				analytichashValue.Add("Item_code",Map.GetRoomCodefromOTFrameName(tile));
				analytichashValue.Add("Item_name",UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(tile)).roomLabel);
				analytichashValue.Add("Current_level",HUDdisplay.GetCurrentLevel());
				analytichashValue.Add("Dilithiumcost","0");
				analytichashValue.Add("Room_level",tile.getUpgradeLevel());
				analytichashValue.Add("Category",UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(tile)).roomCategoryCode);
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Upgrade", analytichashValue);
				analytichashValue.Clear();
			}
			else
			{
				hashvalue.Add("nextUpgrade",Map.GetSharedInstance().GetnextUpgradeLevel());
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_LEVEL_NOTREACHED_POPUP,hashvalue);
			}
		}
	}

    /// <summary>
    /// On click room destruct.
    /// </summary>
	public void OnClickRoomDestruct()
	{		
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hashvalue = new Hashtable();
		// Here both the tile and the room code come from the clicked tile, not the placement tile.
		Tile tile = Map.GetClickedTile();
		string  roomCode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
		m_sroomName = transform.FindChild ("Pannel/LabCenter/Text_Name").GetComponent<UILabel> ().text;
		hashvalue.Add("roomId",roomCode);
		hashvalue.Add("tile",tile);
		hashvalue.Add("roomname",m_sroomName);
		// Stored before any event is raised, so a panel opened by the events below can read the
		// same payload through GetTileDestruct.
		tiledestruct = hashvalue;

		//check room state and it to station deconstruction method.
		if(tile.getTileState() == Tile.ETileState.ResourceAssign 
		   || tile.getTileState()==Tile.ETileState.Upgrading 
		   || tile.getTileState()==Tile.ETileState.Repairing 
		   || Map.GetSharedInstance().CheckWhetherOfficerStoryorQuicktaskRunning(tile)
		   || Map.GetSharedInstance().CheckQuicktaskRewards(tile))
		{
			// Tiles busy with resource assignment, upgrading, repairing, a running officer story
			// or quick task, or unclaimed quick-task rewards get the work-schedule panel. This
			// test comes first, so it overrides the crew-room cases.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTIONFORWORSKSCHEDULE_PANEL,hashvalue);
		}
		else if(tile.GetRoomType()==Tile.ERoomType.CrewRoom && !roomCode.Equals("o1922"))
		{
			// Crew rooms other than the one special code get the crew deconstruction panel.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTIONFORCREW_PANEL,hashvalue);
		}
		else if(tile.GetRoomType()==Tile.ERoomType.CrewRoom && roomCode.Equals("o1922"))
		{
			// For the special crew room, the current room is cast to CrewRoom. If it has no
			// avatar, no panel opens.
			if(((CrewRoom)(tile.m_ptrICurrentRoom)).m_ptrAvatar!=null)
			{
				// The plain deconstruction panel opens only when the avatar occupies this very
				// tile and is not walking; otherwise the crew panel is used.
				if(((CrewRoom)(tile.m_ptrICurrentRoom)).m_ptrAvatar.GetCurrentOccupiedTile()==tile
				   && ((CrewRoom)(tile.m_ptrICurrentRoom)).m_ptrAvatar.GetState()!=E_AVATAR_STATES.STATE_WALK)
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTION_PANEL,hashvalue);
				}
				else
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTIONFORCREW_PANEL,hashvalue);
				}
			}
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTION_PANEL,hashvalue);
		}
	}

	/// <summary>
	/// Static, so it is shared by every instance and holds the last OnClickRoomDestruct payload; it
	/// is null until the first destruct click.
	/// </summary>
	static Hashtable tiledestruct=null;
	public static Hashtable GetTileDestruct()
	{
		return tiledestruct;
	}
}
