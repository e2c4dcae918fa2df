/*
 * Handles the buttons of a room information screen. Most handlers play sounds, gather the room
 * code and flags from SpecialRoomScreen's static fields and tiles from Map, pack them into a
 * Hashtable and raise an event through EventHandler. OnClickUpgrade chooses between a speed-up
 * popup, a purchase popup, starting the upgrade after charging its cost, and a level-not-reached
 * popup. OnClickDeconstruct keeps its request in the static tiledestruct, which GetTileDestruct
 * returns later, and picks one of three deconstruction panels from the tile's state and room type.
 */
using UnityEngine;
using System.Collections;

public class SpecialRoomScreenInfoAction : MonoBehaviour {

    string m_sroomName;
    /// <summary>
    /// Static, so every instance shares it. OnClickRoomInfo sends its negation as "isbuild", so
    /// true means the info request is not a build request.
    /// </summary>
    public static bool m_bdestructbtnShow;
    /// <summary>
    /// The last deconstruction request, replaced on each OnClickDeconstruct and null before the
    /// first one.
    /// </summary>
    static Hashtable tiledestruct;
	
    public void OnClickRoomInfo() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false);
        Hashtable _data = new Hashtable();

        string _sRcode = SpecialRoomScreen.m_SroomCode;
        bool _bItem = SpecialRoomScreen.m_BitemEnable;
        bool _bRequire = SpecialRoomScreen.m_BrequireEnable;
        bool _bMaxreq = SpecialRoomScreen.m_BmaxrequireEnable;

        bool _bbuild = !m_bdestructbtnShow;

        _data.Add("roomCode", _sRcode);
        _data.Add("isbuild", _bbuild);
        _data.Add("itemenable", _bItem);
        _data.Add("requireenable", _bRequire);
        _data.Add("maxlimitenable", _bMaxreq);
        // The room comes from SpecialRoomScreen, but the tile is the clicked tile taken from Map.
        _data.Add("tile", Map.GetClickedTile());

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, _data);
    }
    

    public void OnEnable() {
    }

    public void OnClickBackBuild() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false);

        // Stops blinking animations before going back, then sends the tile from
        // GetTileforRoomPlace with the event.
        TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO_BACKCLICK, Map.GetTileforRoomPlace());
    }

    public void OnClickBackUpgrade() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
    }
    
    public void OnClickUpgrade() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false);

        
        // Coming from a room-upgrade speed-up, the handler goes straight to speed-up popup id 2
        // with the clicked tile, its room code and the upgrade amount from UIController, and makes
        // no level check.
        if (UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp == true) {

            Hashtable _speedupdilardata = new Hashtable();
            Tile _tile = Map.GetClickedTile();

            _speedupdilardata.Add("tile", _tile);
            _speedupdilardata.Add("roomId", Map.GetRoomCodefromOTFrameName(_tile));
            _speedupdilardata.Add("dil", UIController.GetSharedInstance().GetDilithiumCntforUpgrade());

            _speedupdilardata.Add("id", 2);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, _speedupdilardata);
        } else {

            // A tile in the ResourceAssign state only leads to purchase popup id 18, and only when
            // the next level is allowed; otherwise the click does nothing.
            if (Map.GetTileforRoomPlace().getTileState() == Tile.ETileState.ResourceAssign) {
                Tile _selectedTile = Map.GetTileforRoomPlace();
                string _roomId = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());

                if (Map.GetSharedInstance().CanUpgradetoNextlevel(_roomId, _selectedTile)) {
                    Hashtable _purchasearrow = new Hashtable();
                    _purchasearrow.Add("id", 18);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PURCHASEPOPUPS_ENABLE, _purchasearrow);
                    return;
                }

            } else {
                Hashtable _upgradehashdata = new Hashtable();
                Tile _tile = Map.GetTileforRoomPlace();
                string _roomId = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());
                _upgradehashdata.Add("roomId", _roomId);
                _upgradehashdata.Add("tile", _tile);

                RoomCost roomCostRef = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(_roomId, HUDdisplay.GetCurrentLevel());
                // The cost entry is indexed by the tile's current upgrade level, so a level 0 tile
                // uses UpgradeC[0].
                Cost _cost = roomCostRef.UpgradeC[_tile.getUpgradeLevel()];

                if (Map.GetSharedInstance().CanUpgradetoNextlevel(_roomId, _tile)) {
                    // Command, research and power from the cost entry are charged before the
                    // upgrade event is raised, and the analytics record a dilithium cost of "0".
                    HUDdisplay.ChangeCostValues(false, _cost.command, _cost.research, _cost.power, 0, 0);

                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITATE_ROOMUPGRADE, _upgradehashdata);                        

                    //Analytics Logging
                    Hashtable _upgradeanaly = new Hashtable();
                    _upgradeanaly.Add("Item_code", Map.GetRoomCodefromOTFrameName(_tile));
                    _upgradeanaly.Add("Item_name", UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(_tile)).roomLabel);
                    _upgradeanaly.Add("Current_level", HUDdisplay.GetCurrentLevel());
                    _upgradeanaly.Add("Dilithiumcost", "0");
                    _upgradeanaly.Add("Room_level", _tile.getUpgradeLevel());
                    _upgradeanaly.Add("Category", (UIController.GetSharedInstance().GetBaseRoom(Map.GetRoomCodefromOTFrameName(_tile))).roomCategoryCode);


                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Room_Upgrade", _upgradeanaly);
                    _upgradeanaly.Clear();

                } else {
                    // When the level is not reached, the popup is told the next required level
                    // from Map.
                    _upgradehashdata.Add("nextUpgrade", Map.GetSharedInstance().GetnextUpgradeLevel());
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_LEVEL_NOTREACHED_POPUP, _upgradehashdata);
                }
            }
        }        
    }

    public void OnClickBuild() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false);

        Hashtable _roominfo = new Hashtable();


        string _sRname = SpecialRoomScreen.m_SroomName;
        string _sRcode = SpecialRoomScreen.m_SroomCode;
        bool _bItem = SpecialRoomScreen.m_BitemEnable;
        bool _bRequire = SpecialRoomScreen.m_BrequireEnable;
        bool _bMaxreq = SpecialRoomScreen.m_BmaxrequireEnable;

        _roominfo.Add("roomName", _sRname);
        _roominfo.Add("roomId", _sRcode);
        // Unlike OnClickRoomInfo, the flags are sent as the strings "True" or "False" rather than
        // as bools.
        _roominfo.Add("itemenable", _bItem.ToString());
        _roominfo.Add("requireenable", _bRequire.ToString());
        _roominfo.Add("maxlimitenable", _bMaxreq.ToString());

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PERSONNELROOMSCROLL_CLICK, _roominfo);
    }

    public void OnClickDeconstruct() {

        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1, false);

        Hashtable _roomhash = new Hashtable();
        Tile _tile = Map.GetClickedTile();        
        string _roomId = Map.GetRoomCodefromOTFrameName(Map.GetClickedTile());

        // The room name is read from this screen's label rather than from SpecialRoomScreen.
        m_sroomName = transform.FindChild("Pannel/UpgradeDetail_Left/Text_Name").GetComponent<UILabel>().text;

        _roomhash.Add("roomId", _roomId);
        _roomhash.Add("tile", _tile);
        _roomhash.Add("roomname", m_sroomName);
        tiledestruct = _roomhash;

        // A busy tile, meaning one that is assigning resources, upgrading, repairing, running an
        // officer story or quick task, or holding quick-task rewards, opens the work-schedule
        // panel. Otherwise crew rooms get the crew panel and all other rooms the general one.
        if (_tile.getTileState() == Tile.ETileState.ResourceAssign ||
            _tile.getTileState() == Tile.ETileState.Upgrading ||
            _tile.getTileState() == Tile.ETileState.Repairing||
            Map.GetSharedInstance().CheckWhetherOfficerStoryorQuicktaskRunning(_tile)||
            Map.GetSharedInstance().CheckQuicktaskRewards(_tile)) {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTIONFORWORSKSCHEDULE_PANEL, _roomhash);
        } else {
            if (_tile.GetRoomType() == Tile.ERoomType.CrewRoom) {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTIONFORCREW_PANEL, _roomhash);
            } else {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DECONSTRUCTION_PANEL, _roomhash);
            }		
        }

        UIController.GetSharedInstance().DisableCollidersforTiles(false);
    }

    /// <summary>
    /// Returns the same Hashtable that OnClickDeconstruct built, holding roomId, tile and roomname,
    /// or null if no deconstruction has been clicked yet.
    /// </summary>
    static public Hashtable GetTileDestruct() {
        return tiledestruct;
    }
}
