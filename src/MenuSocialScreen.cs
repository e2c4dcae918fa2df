/*
 * Runs the social menu and keeps the Facebook link button in step with the connection. Update
 * polls SocialConnect every frame and repaints that button as Linked or Unlinked, so it follows
 * changes made anywhere. Each connect click checks the network, then raises a login or logout
 * event depending on the current connection. This component also listens for those same four
 * events, so Event_Handler_Callback is where the native login popup opens or the logout happens.
 * Listeners are added in Start and removed in OnDestroy, and the back handler is registered on
 * each enable.
 */
using UnityEngine;

public class MenuSocialScreen : MonoBehaviour, IEventListener
{
    GameObject m_ptrFacebookLinkedButton, m_ptrTwitterLinkedButton;

    Color32 m_LinkedColor = new Color32(198, 49, 27, 255);
    Color32 m_UnlinkedColor = new Color32(104, 105, 106, 255);
    /// <summary>
    /// The same label offset is applied in both the linked and unlinked painters, so the text does
    /// not move when the state changes.
    /// </summary>
    Vector3 m_LinkedPosition = new Vector3(-75.0f, 0.0f, 0.0f);

    /// <summary>
    /// Set true on every Facebook connect click, before the network check, and read through
    /// GetIsFromFacebookButton; this class never sets it back to false.
    /// </summary>
    public static bool isFromFBButton;
    // Use this for initialization
    void Start ()
    {
        m_ptrFacebookLinkedButton = transform.FindChild("Menu_Center/StatusFacebook").gameObject;
        RegisterEvents();


    }


    // Update is called once per frame
    void Update ()
    {
	    // Because this runs every frame, any label or colour set by the event callback for
	    // Facebook is overwritten on the next frame from SocialConnect's answer.
	    if(SocialConnect.IsFacebookConnected())
        {
            OnFacebookLinked();
        }
        else
        {
            OnFacebookUnlinked();
        }
    }
    /// <summary>
    /// Pairs with RegisterEvents in Start, taking this object off all four event lists when it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        UnRegisterEvents();
    }

    public void OnClickBack()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
    }

    public void OnEnable()
    {
        EventDelegate eventDelegate = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
    }

    public void OnClickConnectTwitter()
    {

        // Neither connect handler plays a click sound, unlike the other buttons in this menu.
        if (!Utility.isInternetAvailable())
        {
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();

            UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
            return;
        }

        // Raises LOGIN when not connected and LOGOUT when connected; the work for both is done in
        // this class's own Event_Handler_Callback, reached through the EventHandler.
        if (!SocialConnect.IsTwitterConnected())
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TWITTER_LOGIN);
        }
        else if (SocialConnect.IsTwitterConnected())
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TWITTER_LOGOUT);
        }
        
    }

    public void OnClickConnectFacebook()
    {
        isFromFBButton = true;
        if (!Utility.isInternetAvailable())
        {
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();

            UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
            return;
        }
        
        if (!SocialConnect.IsFacebookConnected())
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FACEBOOK_LOGIN);
        }
        else if (SocialConnect.IsFacebookConnected())
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FACEBOOK_LOGOUT);
        }
    }

    public void OnClickSendMessage()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_SENDMESSAGE_PANEL);
    }
    public void OnClickInviteFBfriends()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SOCIAL_INVITEFRIENDSFROMFB);
    }

    /// <summary>
    /// Looks up the Text_link child twice per call, and it runs every frame from Update, so
    /// Text_link must exist under StatusFacebook.
    /// </summary>
    void OnFacebookLinked()
    {
        m_ptrFacebookLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().text = "Linked";
        m_ptrFacebookLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().transform.localPosition = m_LinkedPosition;
        
        m_ptrFacebookLinkedButton.GetComponent<UISprite>().color = m_LinkedColor;

    }
    void OnTwitterLinked()
    {
        m_ptrTwitterLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().text = "Linked";
        m_ptrTwitterLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().transform.localPosition = m_LinkedPosition;
        
        m_ptrTwitterLinkedButton.GetComponent<UISprite>().color = m_LinkedColor;
    }

    void OnFacebookUnlinked()
    {
        m_ptrFacebookLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().text = "Unlinked";
        m_ptrFacebookLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().transform.localPosition = m_LinkedPosition;
        
        m_ptrFacebookLinkedButton.GetComponent<UISprite>().color = m_UnlinkedColor;
    }
    void OnTwitterUnlinked()
    {
        m_ptrTwitterLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().text = "Unlinked";
        m_ptrTwitterLinkedButton.transform.FindChild("Text_link").GetComponent<UILabel>().transform.localPosition = m_LinkedPosition;
        
        m_ptrTwitterLinkedButton.GetComponent<UISprite>().color = m_UnlinkedColor;
    }

    public static bool GetIsFromFacebookButton()
    {
        return isFromFBButton;
    }

    public void RegisterEvents()
    {
        // These are the same events this class raises from its connect buttons, which is how a
        // click here reaches Event_Handler_Callback.
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FACEBOOK_LOGIN, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FACEBOOK_LOGOUT, this);

        EventHandler.SharedInstance().AddListener(EventId.EVENT_TWITTER_LOGIN, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TWITTER_LOGOUT, this);
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FACEBOOK_LOGIN, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FACEBOOK_LOGOUT, this);

        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TWITTER_LOGIN, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TWITTER_LOGOUT, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_FACEBOOK_LOGIN:
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();

                // The connection is checked right after the popup opens. If login has not
                // finished, the button is left unchanged here, and Update repaints it once
                // SocialConnect reports a connection.
                UIController.GetSharedInstance().GetPopupSharedInstance().faceboockNativePopup(Const.FB_LOGIN_ALERT_TITLE, Const.FB_LOGIN_ALERT_MESSAGE, "Yes", "No");


                if (SocialConnect.IsFacebookConnected())
                {
                    OnFacebookLinked();
                }
                break;

            case EventId.EVENT_FACEBOOK_LOGOUT:
                // Logs out through ST_FB and repaints the button as Unlinked at once, without
                // waiting for Update.
                ST_FB.getInstance().logOut();
                OnFacebookUnlinked();
                break;

            case EventId.EVENT_TWITTER_LOGIN:
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();

                UIController.GetSharedInstance().GetPopupSharedInstance().twitterNativePopup(Const.TW_LOGIN_ALERT_TITLE, Const.TW_LOGIN_ALERT_MESSAGE, "Connect", "Cancel");

                if (SocialConnect.IsTwitterConnected())
                {
                    OnTwitterLinked();
                }
                break;

            case EventId.EVENT_TWITTER_LOGOUT:
                ST_Twitter.getInstance().logOut();
                OnTwitterUnlinked();
                break;

        }
    }


}
