/*
 * Drives a contact form: the player types an email address and a message, and a send click
 * validates them and submits them with device details and game stats as a GET request to the
 * support endpoint. Start caches the two input objects, which every later handler reads. Sending
 * checks three things in order: network, then email, then a non-blank message. The first failure
 * shows a native popup. When all pass, the form is cleared and disabled while a coroutine waits
 * for the reply. The coroutine re-enables the form on failure, and OnEnable re-enables it each
 * time the panel is shown and routes the device back button to OnClickCancel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class ContactUsButtonAction : MonoBehaviour
{
	/// <summary>
	/// Email input object found in Start; the send, reset and cancel paths read and clear its
	/// UIInput value, so Start must run before any button handler.
	/// </summary>
	private GameObject m_ptrEmailText;
	/// <summary>
	/// Message input object, found and used the same way as the email field.
	/// </summary>
	private GameObject m_ptrContent;
    private GameObject m_ptrSendButton;
    private GameObject m_ptrCancelButton;
    #region UNITY_FUNCTIONS

	// Use this for initialization
	void Start () 
	{
		// These child paths must match the panel hierarchy, since the result of FindChild is used
		// without a null check.
		m_ptrEmailText 		    = transform.FindChild ("Menu_Center/BG_Email").gameObject;
        m_ptrEmailText.GetComponent<UIInput>().activeTextColor   = Color.black;

		m_ptrContent 		    = transform.FindChild ("Menu_Center/BG_Message").gameObject;
        m_ptrContent.GetComponent<UIInput>().activeTextColor = Color.white;
	}
	#endregion	// END UNITY_FUNCTION

	#region Button_Events
    /// <summary>
    /// ResetInputField runs after sendUserInfoToServer, so after a successful send it sees fields
    /// that are already empty and leaves them so, while after a failed check it clears only an
    /// email that isValidEmail rejects.
    /// </summary>
    public void OnClickSend()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm,1.0f);
        Hashtable dt = ComposeMailContent();
        sendUserInfoToServer();
        ResetInputField();
    }
    #endregion

	#region Helper_Functions
	/// <summary>
	/// Adds "EmailID" only when both fields are non-empty and "Message" whenever the message is
	/// non-empty; for example, an email with an empty message gives an empty table.
	/// </summary>
	Hashtable ComposeMailContent()
	{
		Hashtable dt = new Hashtable ();
        
        string emailID          = m_ptrEmailText.GetComponent<UIInput>().value;
		string body 		    = m_ptrContent.GetComponent<UIInput>().value ;

		if (emailID.Length > 0 && body.Length > 0) 
		{
			dt.Add ("EmailID", emailID);
		}
		if (body.Length > 0)
		{
            dt.Add ("Message", body);
		}
        
        if(emailID.Length<0 && body.Length<0)
        {
            dt = null;
        }
		return dt;
	}

    void sendUserInfoToServer()
    {
        string username = DownloadContentManager.getInstance().getSKUserID();
        // Version text joins the first two packageInfo entries as "first (second)".
        string _appversion = MainDriver.packageInfo[0]+" ("+MainDriver.packageInfo[1]+")";
        string displayName = SystemInfo.deviceModel.ToString();
        string email = m_ptrEmailText.GetComponent<UIInput>().value;
        string description = m_ptrContent.GetComponent<UIInput>().value ;

        // The checks run in a fixed order, so each click shows at most one popup: no network
        // first, then a bad email, then a blank message.
        if (Utility.isInternetAvailable())
        {
            if(!isValidEmail(email))
            {
                Debug.Log("Invalid Email Address");
                Debug.Log("Please enter valid email address.");
                // The popup gets its m_ptrGameObject and an Init call before okNativePopup; each
                // popup in this class repeats these three steps.
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;             
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup("Invalid Email Address", "Please enter valid email address.", "Ok", string.Empty) ;  
            }
            else if(description.Length==0 || description.Trim().Length==0)
            {
                // Reached when the message is empty or whitespace only, because Trim turns "   "
                // into a string of length 0.
                Debug.Log("No Message");
                Debug.Log("Please enter your message to contact us.");
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;             
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup("No Message", "Please enter your message to contact us.", "Ok", string.Empty) ;  
            }
            else
            {
                string url = DownloadContentManager.getInstance().getSKServer()
                            + "/support/send.json?username=" + WWW.EscapeURL(username)
                            + "&udid=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier .ToString())
                            + "&name=" + WWW.EscapeURL(SystemInfo.deviceModel.ToString())
                            + "&email=" + WWW.EscapeURL(email)
                            + "&phone=" + ""
                            + "&description=" + WWW.EscapeURL(description)
                            + "&appVersion=" + WWW.EscapeURL (_appversion)
                            + "&deviceOS=" + WWW.EscapeURL(SystemInfo.operatingSystem.ToString())
                            + "&deviceType=" + WWW.EscapeURL(displayName)
                            + "&displayName=" + WWW.EscapeURL(displayName)
                            + "&score=" + HUDdisplay.g_iXP
                            + "&power=" + HUDdisplay.g_iPower
                            + "&research=" + HUDdisplay.g_iResearch
                            + "&coins=" + HUDdisplay.g_iCommand
                            + "&cash=" + HUDdisplay.g_iDilithium
                            + "&level=" + HUDdisplay.GetCurrentLevel();

                // The request starts before the fields are cleared; url already holds escaped
                // copies of their values.
                StartCoroutine(processServerRequest(url));
                m_ptrEmailText.GetComponent<UIInput> ().value = string.Empty;
                m_ptrContent.GetComponent<UIInput> ().value = string.Empty;
                // Disabling both inputs and both buttons blocks a second send or leaving the panel
                // while the request is pending; processServerRequest on failure, or the next
                // OnEnable, turns them back on.
                transform.FindChild ("Menu_Center/BG_Email").GetComponent<UIInput> ().enabled = false;
                transform.FindChild ("Menu_Center/BG_Message").GetComponent<UIInput> ().enabled = false;
                transform.FindChild ("Menu_Right/Btn_Back").GetComponent<UIButton> ().enabled = false;
                transform.FindChild ("Menu_Right/Btn_Send").GetComponent<UIButton> ().enabled = false;                
                Debug.Log ("Contact Us URL -----> " + url);
            }
        }
        else
        {
            // With no network nothing is sent and the message keeps its text.
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();
            UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE,"Ok" , string.Empty);
        }
    }

    /// <summary>
    /// A network error or a reply whose status is not "success" re-enables the inputs.
    /// </summary>
    private IEnumerator processServerRequest(string url)
    {
        // Yielding the WWW suspends the coroutine until the request finishes, so the checks below
        // run on a later frame.
        WWW www = new WWW (url);
        yield return www;
        if (www.error != null) {
            Debug.Log (" There is some problem in uploading data ");
            transform.FindChild ("Menu_Center/BG_Email").GetComponent<UIInput> ().enabled = true;
            transform.FindChild ("Menu_Center/BG_Message").GetComponent<UIInput> ().enabled = true;
            transform.FindChild ("Menu_Right/Btn_Back").GetComponent<UIButton> ().enabled = true;
            transform.FindChild ("Menu_Right/Btn_Send").GetComponent<UIButton> ().enabled = true;
        } else {
            Debug.Log (www.text);
            if (isSuccess (www.text)) {
                Debug.Log ("Mail Details Sent Succesfully");

                // On success the inputs stay disabled; the menu click event is raised before the
                // popup, and OnEnable re-enables the inputs the next time the panel is shown.
                EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_MENU_CLICK);

                Debug.Log ("Your Thoughts Received");
                Debug.Log ("Your message has been sent successfully! One of our officers will get back to you soon.");

                UIController.GetSharedInstance ().GetPopupSharedInstance ().m_ptrGameObject = UIController.GetSharedInstance ().ptrUIGameObject;
                UIController.GetSharedInstance ().GetPopupSharedInstance ().Init ();
                UIController.GetSharedInstance ().GetPopupSharedInstance ().okNativePopup ("Your Thoughts Received", "Your message has been sent successfully! One of our officers will get back to you soon.","Ok" , string.Empty);
            } else {
                Debug.Log ("Mail Details failed to sent !!! ");
                transform.FindChild ("Menu_Center/BG_Email").GetComponent<UIInput> ().enabled = true;
                transform.FindChild ("Menu_Center/BG_Message").GetComponent<UIInput> ().enabled = true;
                transform.FindChild ("Menu_Right/Btn_Back").GetComponent<UIButton> ().enabled = true;
                transform.FindChild ("Menu_Right/Btn_Send").GetComponent<UIButton> ().enabled = true;          
            }

        }
    }

    bool isSuccess(string status)
    {
        // A parse result of null, or one without a "status" key, counts as failure.
        JSONNode jsonNode = JSONNode.Parse(status);
        if (jsonNode == null || jsonNode["status"] == null) {
            return false;
        }
        
        // The match is exact and case-sensitive, so "Success" fails.
        return jsonNode["status"].Value.Equals("success");
    }
    #endregion

    #region Back_Button
    public void OnEnable()
    {
        // Re-enabling on every show undoes the disabling done after a send, so a panel closed
        // while a request was pending comes back usable.
        transform.FindChild("Menu_Center/BG_Email").GetComponent<UIInput>().enabled = true;
        transform.FindChild("Menu_Center/BG_Message").GetComponent<UIInput>().enabled = true; 
        transform.FindChild("Menu_Right/Btn_Back").GetComponent<UIButton>().enabled   = true;
        transform.FindChild("Menu_Right/Btn_Send").GetComponent<UIButton>().enabled   = true;

        // EventDelegate binds OnClickCancel by its name as a string, so renaming that method
        // breaks the back button without a compile error.
        EventDelegate del = new EventDelegate(this, "OnClickCancel");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(del);  
    }

    public void OnClickCancel()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1.0f);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
        // Clearing both fields makes the next open start with an empty form.
        m_ptrEmailText.GetComponent<UIInput> ().value = string.Empty;
        m_ptrContent.GetComponent<UIInput> ().value = string.Empty;
    }

    #endregion

    #region "VALIDATION"
    /// <summary>
    /// Keeps the email only if isValidEmail accepts it and clears it otherwise. The message is kept
    /// whenever its raw length is non-zero, so "  " is kept because the first test already passes.
    /// </summary>
    void ResetInputField()
    {
        string email            = m_ptrEmailText.GetComponent<UIInput>().value;
        string description      = m_ptrContent.GetComponent<UIInput>().value;
        
        if (isValidEmail(email))
            m_ptrEmailText.GetComponent<UIInput>().value = email;
        else
            m_ptrEmailText.GetComponent<UIInput>().value = string.Empty;
        
        if (description.Length != 0 || description.Trim().Length != 0)
            m_ptrContent.GetComponent<UIInput>().value = description;
        else
            m_ptrContent.GetComponent<UIInput>().value = string.Empty;
        
    }
    public bool isValidEmail(string emailID)
    {
        bool check = false;
        if (emailID != null)
        {
            emailID = emailID.Trim();
            char[] emailSplit = new char[] { '@' };
            string[] character = emailID.Split(emailSplit, System.StringSplitOptions.None);          
            if (character != null)
            {
                if (character.Length == 2)
                {
                    if (character[0].Length >= 2 && character[1].Length > 2)
                    {
                        char[] emailSplit1 = new char[] { '.' };
                        string[] emailDomain = character[1].Split(emailSplit1, System.StringSplitOptions.None);
                        if (emailDomain.Length >= 2 && emailDomain != null)
                        {
                            if (emailDomain[0].Length >= 2 && emailDomain[1].Length >= 2)
                            {
                                check = true;
                            }
                        }
                    }
                }
            }
        }
        return check;
    }
    #endregion
}
