/*
 * Button handlers for the send-message screen. Back plays a close sound and returns to the social
 * menu. The tweet, Facebook and email buttons each play a confirm sound, and the first two raise
 * posting events with an empty description. OnEnable registers OnClickBack as the device
 * back-button handler every time the screen is enabled.
 */
using UnityEngine;
using System.Collections;
using System;

public class SendMessageActions : MonoBehaviour {
	
	public void OnClickBack()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUSOCIAL_CLICK);
	}


	
	// Use this for initialization
	public void OnEnable ()
	{
		
		EventDelegate onBackPress = new EventDelegate (this, "OnClickBack");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate (onBackPress);
	}

	public void OnClickSendTweet()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		Hashtable hashvalue = new Hashtable();
		hashvalue.Add("description",string.Empty);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TWITTER_POST_MESSAGE,hashvalue);
	}
	
	public void OnClickSendFacebookMessage()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
		// The flag is set before the Facebook event is raised, so MenuSocialScreen can tell the
		// post came from this button.
		MenuSocialScreen.isFromFBButton=true;
		Hashtable hashvalue = new Hashtable();
		hashvalue.Add("description",string.Empty);
		hashvalue.Add("type","sendmessage");
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_MESSAGE,hashvalue);
	}
	
	public void OnClickSendEmail()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);

		// Email needs a network. Without one, the popup's game object is assigned and Init is
		// called before a native OK popup shows the no-network text, and no email event is raised.
		if(!Utility.isInternetAvailable())
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance().GetPopupSharedInstance().Init();
			UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SEND_EMAIL);
		}
	}
}
