/*
 * Runs the confirm screen for deconstructing a room, reached from either the room info screen or
 * the special room info screen. UIController's previous state tells which one came before; that
 * decides where the tile data comes from and which screen Back returns to. On enable it saves the
 * heading, bottom line and button states. When the room is not available it shows a busy heading
 * and disables the bottom line and the button. OnDisable writes the saved states back, so the next
 * show starts from the original text.
 */
using UnityEngine;
using System.Collections;

public class DeconstructionScreenMenuAction : MonoBehaviour {

    Hashtable dt;
    string roomCode;
    UILabel m_lblHeading;
    UILabel m_lblReason;
    UILabel m_lblBottomLine;
    UIButton m_btnDeconstruct;
    /// <summary>
    /// Set on the first SetValues call so the child lookups run only once.
    /// </summary>
    bool valuesSetted;
    string tempHeading;
    string tempReason;
    bool tempBottomLineActiveState;
    bool tempDeconstructButtonActiveState;

    string roomBusyHeading = "Room cannot be deconstructed";
    string roomBusyReason = "Room occupied! Crew is working in the room";
    
    void SetValues()
    {
        if (valuesSetted)
            return;
        valuesSetted = true;
        m_lblHeading = transform.FindChild("CenterAnchor/Text-RoomCannotbedestroyed").GetComponent<UILabel>();
        // The bottom line label is optional; each use of it checks for null.
        if(transform.FindChild("BottomAnchor/Text-Line01")!=null)
        {
            m_lblBottomLine = transform.FindChild("BottomAnchor/Text-Line01").GetComponent<UILabel>();
        }
        m_btnDeconstruct = transform.FindChild("BottomAnchor/BottomPanel09").GetComponent<UIButton>();
    }
    void OnEnable()
    {
        SetValues();
        
        // If the previous state is neither info screen, dt keeps whatever it held from an earlier
        // call.
        if (UIController.GetSharedInstance().GetPreviousState()==UIController.EUIState.RoomScreenInfo)
        {    
            dt = RoomScreenInfoMenuAction.GetTileDestruct();
        }
        if (UIController.GetSharedInstance().GetPreviousState()==UIController.EUIState.SpecialRoomScreenInfo)
        {
            dt = SpecialRoomScreenInfoAction.GetTileDestruct();
        }
        Tile _ptrTile = (Tile)dt["tile"];
        // These values are saved before the busy case changes them, because OnDisable writes them
        // back.
        tempHeading = m_lblHeading.text;
        
        if (m_lblBottomLine != null)
        {
            tempBottomLineActiveState = m_lblBottomLine.enabled;
        }
        tempDeconstructButtonActiveState = m_btnDeconstruct.enabled;

        // For an unavailable room the Deconstruct button component is disabled, so the player can
        // only go back.
        if(_ptrTile.m_ptrICurrentRoom.GetRoomAvailability() == false)
        {
            m_lblHeading.text = roomBusyHeading;
            if(m_lblBottomLine != null)
            {
                m_lblBottomLine.enabled = false;
            }
            m_btnDeconstruct.enabled = false;
        }

        // Binds OnClickBack by name, so the device back button acts like the Back button.
        EventDelegate del = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(del);  
 
    }
	void OnDisable()
	{
        m_lblHeading.text = tempHeading;
        if (m_lblBottomLine != null)
        {
            m_lblBottomLine.enabled = tempBottomLineActiveState;
        }
        m_btnDeconstruct.enabled = tempDeconstructButtonActiveState;
	}
	public void OnClickDeconstruction()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Warning,1.0f);
        // dt is fetched again at click time and passed as the data of the destruction event.
        if(UIController.GetSharedInstance().GetPreviousState()==UIController.EUIState.RoomScreenInfo)
        {
            dt = RoomScreenInfoMenuAction.GetTileDestruct();
        }
        if (UIController.GetSharedInstance().GetPreviousState()==UIController.EUIState.SpecialRoomScreenInfo)
        {
            dt = SpecialRoomScreenInfoAction.GetTileDestruct();
        }
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_INITIATE_ROOMDESTRUCTION, dt);
        UIController.GetSharedInstance().DisableCollidersforTiles(true);
	}

	public void OnClickBack()
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1.0f);
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm,1.0f);
        if (UIController.GetSharedInstance().GetPreviousState()==UIController.EUIState.RoomScreenInfo)
        {
            // Rebuilds the table the room info screen is shown with: roomCode from the tile data's
            // "roomId", the same tile, and isbuild and the three enable flags all false.
            Hashtable _ht = new Hashtable();
            bool isbuild = false;
            dt = RoomScreenInfoMenuAction.GetTileDestruct();
            roomCode = dt["roomId"].ToString();
            _ht.Add("roomCode",roomCode);
            _ht.Add("isbuild",isbuild);
            _ht.Add("tile",(Tile)dt["tile"]);
            _ht.Add("itemenable", false);
            _ht.Add("requireenable", false);
            _ht.Add("maxlimitenable", false);

            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ROOMSCREENINFO, _ht);
        }
        if (UIController.GetSharedInstance().GetPreviousState()==UIController.EUIState.SpecialRoomScreenInfo)
        {
            // The special room info screen is shown without any data table.
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO);
        }
        UIController.GetSharedInstance().DisableCollidersforTiles(true);
	}	
}
