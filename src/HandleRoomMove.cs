/*
 * Button handlers for the room panel of the tile last clicked on the map. Each one reads the tile
 * from the static Map accessors and turns the click into an EventHandler event. The three speed-up
 * handlers build the same Hashtable: the tile, its room code, a dilithium cost from UIController
 * and a numeric id. They all raise one shared popup event, so listeners tell them apart by that
 * id. OnClickMove checks the tile to move for walking crew and then either shows an OK popup or
 * raises EVENT_ROOMMOVE_START.
 */
using UnityEngine;
using System.Collections;

public class HandleRoomMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Differs from the upgrade and repair handlers only in its cost getter and the id 1 (upgrade
    /// uses 2, repair uses 4).
    /// </summary>
    public void OnClickTrainSpeedUp()
    {
        Hashtable speedupData = new Hashtable();

        // The as cast leaves tile null when the clicked object is not a Tile, and that null is
        // still stored and passed on.
        Tile tile = Map.GetClickedTile() as Tile;

        speedupData.Add("tile",tile);
        speedupData.Add("roomId", Map.GetRoomCodefromOTFrameName(tile));
        speedupData.Add("dil", UIController.GetSharedInstance().GetDilithiumCntforTraining());
        speedupData.Add("id", 1);

       
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, speedupData);
    }

    public void OnClickUpgradeSpeedUp()
    {
        Hashtable speedupData = new Hashtable();

        Tile tile = Map.GetClickedTile() as Tile;

        speedupData.Add("tile", tile);
        speedupData.Add("roomId", Map.GetRoomCodefromOTFrameName(tile));
        speedupData.Add("dil", UIController.GetSharedInstance().GetDilithiumCntforUpgrade());
        speedupData.Add("id", 2);


        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, speedupData);
    }

    public void OnClickRepairSpeeUp()
    {
        Hashtable speedupData = new Hashtable();

        Tile tile = Map.GetClickedTile() as Tile;

        speedupData.Add("tile", tile);
        speedupData.Add("roomId", Map.GetRoomCodefromOTFrameName(tile));
        speedupData.Add("dil", UIController.GetSharedInstance().GetDilithiumCntforRepair());
        speedupData.Add("id", 4);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, speedupData);
    }

    public void OnClickMove()
    {
        // During the ship tutorial the click does nothing, and no sound is played either.
        if(MainDriver.g_bIsShipTutorialRunning)
        {
            return;
        }

        // Play sound
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);

        // The room code comes from the clicked tile, while every check below uses
        // Map.GetTiletoMove().
        string roomCode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile() as Tile);

        // For these two room codes only the walking-crew list is checked; for any other room, a
        // walking CrewRoom avatar also blocks the move.
        if (roomCode != "o1875" && roomCode != "o1921")
        {
            bool addAvatarCheck = true;

            // This is an exact type comparison, so an instance of a CrewRoom subclass skips the
            // avatar check.
            if (Map.GetTiletoMove().m_ptrICurrentRoom.GetType() == typeof(CrewRoom))
            {
                // The null test comes first so that && short-circuits before GetState() is called
                // on a missing avatar.
                if (((CrewRoom)Map.GetTiletoMove().m_ptrICurrentRoom).m_ptrAvatar != null && ((CrewRoom)Map.GetTiletoMove().m_ptrICurrentRoom).m_ptrAvatar.GetState() == E_AVATAR_STATES.STATE_WALK)
                {
                    addAvatarCheck = false;
                }
            }

            // The move is blocked if crew are walking toward the tile or the room's own avatar is
            // walking. The popup object is pointed at the UI root and initialised before the OK
            // popup is created.
            if (((Tile)Map.GetTiletoMove()).m_AvatarsWalkingList.Count > 0 || !addAvatarCheck)
            {
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(33, 0);
            }
            else
            {
                // The event payload is the tile to move, not the clicked tile.
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMMOVE_START, Map.GetTiletoMove());
            }
        }
        else
        {
            // HOTFIX: as static room move is disallowed crew wont be able to move back , as there is no option to add crew  after they are asssigned to a room before static rooms 
            if(((Tile)Map.GetTiletoMove()).m_AvatarsWalkingList.Count > 0 )
            {
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(33, 0);
            }
            else
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMMOVE_START, Map.GetTiletoMove());
            }
        }
    }

    public void OnClickInfo()
    {
        Hashtable popupdata = new Hashtable();
        string rCode = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile() as Tile);
        // The room is always reported as not built. The key is spelled isbuild, and readers of
        // this event must use that spelling.
        bool isbuilt = false;

        popupdata.Add("roomCode", rCode);
        popupdata.Add("isbuild", isbuilt);
        popupdata.Add("tile", Map.GetClickedTile());

        // All three panel flags are sent as false for this info view.
        popupdata.Add("itemenable", false);
        popupdata.Add("requireenable", false);
        popupdata.Add("maxlimitenable", false);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO, popupdata);
    }

    public void OnClickClose()
    {
        // The sound plays before the close event is raised.
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f, false, 1, -1);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UPGRADEPANEL_CLOSE);
    }
}
