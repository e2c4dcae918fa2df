/*
 * Handles the back and confirm buttons of a ship info screen: both play a sound and fire a
 * ship-click event, and confirm first sends the shown ship code in a selection event.
 */
using UnityEngine;
using System.Collections;

public class OriginalSeriesInfoAction : MonoBehaviour 
{
	public void OnClickBack()
	{
		SoundManager.SharedInstance .playSound(SoundManager.ALLSOUNDS .ID_HUD_Button_Close,1f,false,1,-1);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
	}

	public void OnEnable()
	{
		// Binding by method name makes the device back button act like the on-screen back button.
		EventDelegate _delegate = new EventDelegate(this, "OnClickBack");
		UIController .GetSharedInstance().AddDeviceBackbuttondelegate(_delegate);	
	}

	public void OnClickActive()
	{
		SoundManager.SharedInstance .playSound(SoundManager.ALLSOUNDS .ID_HUD_Button_Confirm,1f,false,1,-1);
		GameObject lbl_ShipCode = UIController.camera_nui.transform.GetChild (0).FindChild ("OriginalSeriesInfoScreen/Anchor_Center/lblShipCode").gameObject;
		// The selected ship is whatever code the screen's label currently shows.
		string shipCode = lbl_ShipCode.GetComponent<UILabel>().text;
		Hashtable _data = new Hashtable ();
		_data.Add("code", shipCode);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_SELECTION, _data);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHIP_CLICK);
	}

}
