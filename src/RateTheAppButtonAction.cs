/*
 * Drives a rate-the-app panel with two screens: a star choice and a written review form. On enable
 * it caches the screens, hides them and listens for the show event, which disables tile and HUD
 * colliders and opens the first screen. Five stars marks the game rated and opens the store page,
 * four stars switches to the review form, and not now marks it unrated; each closing path runs
 * CloseThis, hides the panel and calls OnDestroy to stop listening. Submit sends the review and
 * game stats to the support server in a coroutine, and only a JSON reply with status "success"
 * marks the game rated and closes the panel.
 */
using UnityEngine;
using System.Collections;

public class RateTheAppButtonAction : MonoBehaviour, IEventListener
{
	GameObject m_ptrScreen1 = null;
	GameObject m_ptrScreen2 = null;
	GameObject m_ptrRateTheAppBg = null;

	GameObject m_ptrAnchor = null;

	/// <summary>
	/// Count has no case in ActivateScreen, so passing it leaves the screens as they are.
	/// </summary>
	public enum EActivate 
	{
		None,
		Screen1,
		Screen2,		
		Count,
	}

	void Start()
	{
	}

	void OnDestroy()
	{
		UnRegisterEvents();
	}
	
	void ShowRateApp()
	{
		UIController.GetSharedInstance().m_bIsRateTheAppScreen = true;
		ActivateScreen(EActivate.Screen1);
		UIController.GetSharedInstance().SetHudColliders(false);
	}

	public void OnClickSubmit()
	{
		sendUserInfoToServer();
		ResetInputField();
	}

	public void OnClickNotNow()
	{
		MainDriver.GetSharedInstance().SetGameRatedStatus(false);
		CloseThis();
		ResetInputField();
		UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().g_ptrRateTheAppPanel, false);
		// Called directly to remove the event listener; OnEnable registers it again the next time
		// this component is enabled.
		OnDestroy();
	}
	
	public void OnEnable()
	{
		// Screens are looked up on every enable, and ResetInputField and ActivateScreen rely on
		// these references being set first.
		m_ptrScreen1 = transform.FindChild("Screen_1").gameObject;
		m_ptrScreen2 = transform.FindChild("Screen_2").gameObject;
		m_ptrRateTheAppBg = transform.FindChild("RateTheAppBg").gameObject;

		ActivateScreen(EActivate.None);
		RegisterEvents();
	}

	public void OnClick5Stars()
	{
		Debug.Log("Rate The App 5 Stars Button Clicked");
		MainDriver.GetSharedInstance().SetGameRatedStatus(true);
		CloseThis();
		UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().g_ptrRateTheAppPanel, false);
		OnDestroy();
		Application.OpenURL(Const.PLAY_STORE_LINK);
	}

	public void OnClick4Stars()
	{
		ResetInputField();
		ActivateScreen(EActivate.Screen2);
	}

	void ResetInputField()
	{
		UIInput input = m_ptrScreen2.transform.FindChild("ReviewMsg").GetComponent<UIInput>();
		input.value = string.Empty;
	}

	void CloseThis()
	{
		// Restores the colliders turned off when the panel opened and shows the main menu panel;
		// what follows depends on whether the ship view or the exploration map was active.
		UIController.GetSharedInstance().DisableCollidersforTiles(true);
		UIController.GetSharedInstance().SetHudColliders(true);
		UIController.GetSharedInstance().m_bIsRateTheAppScreen = false;
		ActivateScreen(EActivate.None);
		
		UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().m_ptrMainMenu, true);

		if(MainDriver.m_bisShipView)
		{
			UIController.GetSharedInstance().SetState(UIController.EUIState.MainMenu);
			
			//Enable the drag and zoom
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
		}
	}
	
	void ActivateScreen(EActivate screen)
	{
		switch(screen)
		{
		case EActivate.None:																			
			{
				m_ptrScreen1.SetActive(false);
				m_ptrScreen2.SetActive(false);
				m_ptrRateTheAppBg.SetActive(false);
			}
			break;
			
		case EActivate.Screen1:																			
			{
				m_ptrScreen1.SetActive(true);
				m_ptrScreen2.SetActive(false);
				m_ptrRateTheAppBg.SetActive(true);
			}
			break;
			
		case EActivate.Screen2:
			{
				m_ptrScreen1.SetActive(false);
				m_ptrScreen2.SetActive(true);
				m_ptrRateTheAppBg.SetActive(true);
			}
			break;
		}
	}

	void sendUserInfoToServer()
	{
		string sName = "Android User Review";
		string username = DownloadContentManager.getInstance().getSKUserID();
		// Formats the first two package info entries as "first (second)".
		string appVersionName = MainDriver.packageInfo[0] + " (" + MainDriver.packageInfo[1] + ")";
		string deviceName = SystemInfo.deviceModel.ToString();

		string sReview = m_ptrScreen2.transform.FindChild("ReviewMsg").GetComponent<UIInput>().value;

		if(Utility.isInternetAvailable())
		{
			// An empty or whitespace-only review shows a popup and sends nothing; as in the
			// no-network branch, the popup's game object is assigned and Init is called before
			// each okNativePopup.
			if(sReview.Length == 0 || sReview.Trim().Length == 0)
			{
				Debug.Log("No Message");
				Debug.Log("Please enter your Review about this app.");
				
				UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
				UIController.GetSharedInstance().GetPopupSharedInstance().Init();
				UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup("No Message", "Please enter your Review about this app.", "Ok", string.Empty);
			}
			else
			{
				// Text fields are URL-escaped, while the numeric HUD stats and level are appended
				// as they are; the whole review travels in the query string of a GET request.
				string url = DownloadContentManager.getInstance().getSKServer ()
						+ "/support/send.json?username="        + WWW.EscapeURL(username)
						+ "&subject="            + WWW.EscapeURL(sName)
						+ "&udid="               + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier.ToString())
						+ "&name="               + WWW.EscapeURL(sName)
						+ "&email="              + WWW.EscapeURL("review@support.example")
						+ "&phone="              + WWW.EscapeURL(string.Empty)
						+ "&description="        + WWW.EscapeURL(sReview)
						+ "&appVersion="         + WWW.EscapeURL(appVersionName)
						+ "&deviceOS="           + WWW.EscapeURL(SystemInfo.operatingSystem.ToString())
						+ "&deviceType="         + WWW.EscapeURL(deviceName)
						+ "&displayName="        + WWW.EscapeURL(deviceName)
						+ "&score="              + HUDdisplay.g_iXP
						+ "&power="              + HUDdisplay.g_iPower
						+ "&research="           + HUDdisplay.g_iResearch
						+ "&coins="              + HUDdisplay.g_iCommand
						+ "&cash="               + HUDdisplay.g_iDilithium
						+ "&level="              + HUDdisplay.GetCurrentLevel();

				StartCoroutine(processServerRequest(url));
			}			
		}
		else
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance().GetPopupSharedInstance().Init();
			UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
		}
	}
	
	IEnumerator processServerRequest(string url)
	{
		WWW www = new WWW(url);
		// Suspends until the request finishes; on a transport error only a log line is written,
		// and the panel stays open with its listener registered.
		yield return www;
		Debug.Log("URL: " + url);
		
		if(www.error != null)
		{
			Debug.Log(" There is some problem in uploading data " + www.error);
		}
		else
		{
			Debug.Log(www.text);
			// Success marks the game rated, closes the panel and logs an analytics event; any
			// other reply shows a failure toast and stops listening without closing the panel.
			if(isSuccess(www.text))
			{
				MainDriver.GetSharedInstance().SetGameRatedStatus(true);
				Debug.Log("RateTheApp Details Sent Succesfully");
				EtceteraAndroid.showToast("Review has been sent successfully.", true);
				CloseThis();
				UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().g_ptrRateTheAppPanel, false);
				
				Hashtable analyticsInfo = new Hashtable();
				analyticsInfo.Add("Crrent_Level", HUDdisplay.g_icurrentLevel);
				analyticsInfo.Add("UserName", DownloadContentManager.getInstance().getSKUserID());
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "FourStar", analyticsInfo);
				OnDestroy();
			}
			else
			{
				EtceteraAndroid.showToast("Sending review failed.", true);
				Debug.Log("RateTheApp Details failed to sent !!! ");
				
				OnDestroy();
			}
		}
	}
	
	bool isSuccess(string status)
	{	
		SimpleJSON.JSONNode json = SimpleJSON.JSONNode.Parse(status);
		// Unparseable text or a missing "status" key counts as failure; the match against
		// "success" is exact and case-sensitive.
		if( json == null || json["status"] == null)
		{
			return false;
		}
		return json["status"].Value.Equals("success");
	}

	// Registering for events
	public void	RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_RATE_APP, this);
	}
	
	// Unregistering for events
	public void	UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_RATE_APP, this);
	}
	
	// Event handler	
	public void	Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
		case EventId.EVENT_SHOW_RATE_APP:
			// Tile colliders are disabled here and turned back on by CloseThis.
			UIController.GetSharedInstance().DisableCollidersforTiles(false);
			ShowRateApp();
			break;
		}
	}
}
