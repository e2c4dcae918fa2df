/*
 * Wraps the NativeX SDK behind the Ads interface. Initialize subscribes to the SDK's handler
 * events and starts the SDK. A successful start fetches an ad for the placement, the load callback
 * records whether one is ready, and an expired ad is fetched again. A completed action counts as a
 * full play, notifies the controller through EVENT_VIDEO_ADS_FULLY_SHOWN and prefetches the next
 * ad, and a matching EVENT_TIMER_DESTROYED is handled the same way.
 */
using UnityEngine;


public class NativeXHelper: Ads, IEventListener
{
	private const EAdType adType = EAdType.NativeX;
	
	private readonly string m_strVersion;
	private string m_strAppId;
	private string m_strAdPlacement; 
	private string m_strZoneId;

	private int m_iNoOfAdsShown;

	private Timer m_ptrITimer;

	private GameObject nativeXGameObject;

	/// <summary>
	/// Ready flag returned by CanPlayCurrentAd; only the load callback sets it.
	/// </summary>
	bool m_bAdLoaded;

	public NativeXHelper(string appId, string adPlacementStr)
	{
		m_strAppId = appId;
		m_strAdPlacement = adPlacementStr;
	}
	
	
	public EAdType m_eAdType
	{
		get { return EAdType.NativeX; }
	}
	
	
	public int noOfAdsShown
	{
		get
		{
			return m_iNoOfAdsShown;
		}
		set
		{
			m_iNoOfAdsShown = value;
		}
	}
	
	public void Initialize()
	{
		RegisterEvents();
		string nativeXAppID = m_strAppId;

		string nativeXAppID_Ios = m_strAppId;

		// The Android and iOS wrappers get the same app ID.
		NativeXAndroid nativeXAndroid = new NativeXAndroid(nativeXAppID, null);
		NativeXiOS nativeXiOS = new NativeXiOS(nativeXAppID_Ios, null);

		NativeXCore.initialization(nativeXAndroid, nativeXiOS);

		// The config value must parse as an integer or Initialize throws; here it is only logged.
		int offset = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["nativeXadsOffset"].ToString());
		Debug.Log("nativeXadsOffset : "+offset);
		Debug.Log("NativeXHelper");
	}
	
	
	public bool CanPlayCurrentAd()
	{
		return m_bAdLoaded;
	}
	
	
	void FetchNativeXAd()
	{
		NativeXCore.fetchAd(m_strAdPlacement);
	}
	
	private void OnSDKInitialization(bool success)
	{
		if (success)
		{
			FetchNativeXAd();
			
			Debug.Log("Wahoo! Now I'm ready to show an ad.");
		}
		else
		{
			Debug.Log("Oh no! Something isn't setup correctly - re-read the documentation or ask customer support for some help - https://selfservice.nativex.com/Help");
		}
	}
	
	private void onAdDidFailed(string adName)
	{
	}
	
	private void onAdDidExpired(string adName)
	{
		FetchNativeXAd();
	}
	
	private void OnDidAdLoad(string adName)
	{
		// Every load callback marks an ad ready unless the name is "NO_AD_LOADED". Example:
		// "NAME_UNDEFINED" or a custom placement name both leave the flag true.
		m_bAdLoaded = true;

		if (adName == "NAME_UNDEFINED") {
			Debug.Log("NativeX adLoaded : " + adName);
		} else if (adName == "NO_AD_LOADED") {
			m_bAdLoaded = false;
			Debug.Log("NativeX ad not Loaded : ");
		} else {
			Debug.Log("NativeX custom adLoaded : " + adName);
		}
		Debug.Log("native x OnDidAdLoad: "+adName);
	}

	void OnVideoStarted()
	{
	}
	
	/// <summary>
	/// Every completed action counts as a full play; the name is not checked.
	/// </summary>
	void OnVideoFinished(string adName)
	{
		VideoFullyPlayed();
	}

	public void VideoFullyPlayed()
	{
		Debug.Log("nativex VideoFullyPlayed");
		m_iNoOfAdsShown++;
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_ADS_FULLY_SHOWN, m_eAdType);
		// Fetches the next ad right away so the network can be ready for the next request.
		FetchNativeXAd();
	}
	
	public void PlayVideoAd()
	{
		PlayAVideo();
	}

	public void PlayAVideo()
	{
		Debug.Log("Nativex Ad Played>>>>>>>>>>>>>>>>");
		NativeXCore.showAd(m_strAdPlacement);
	}


	public void Destroy()
	{
		// Unsubscribes each handler attached in RegisterEvents, then destroys the helper object.
		NativeXHandler.e_didSDKinitialize -= OnSDKInitialization;
		NativeXHandler.e_didAdLoad -= OnDidAdLoad;
		NativeXHandler.e_actionCompleted -= OnVideoFinished;
		NativeXHandler.e_adDidExpire -= onAdDidExpired;
		NativeXHandler.e_actionFailed -= onAdDidFailed;
		UnRegisterEvents ();
		Object.Destroy (nativeXGameObject);
	}
	
	
	#region EVENT REGISTERATION
	//---------------------------------------------------------------
	public void RegisterEvents()
	{
		NativeXHandler.e_didSDKinitialize += OnSDKInitialization;
		NativeXHandler.e_didAdLoad += OnDidAdLoad;
		NativeXHandler.e_actionCompleted += OnVideoFinished;
		NativeXHandler.e_actionFailed += onAdDidFailed;
		NativeXHandler.e_adDidExpire += onAdDidExpired;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
		
	}
	
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
	}
	
	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_TIMER_DESTROYED:
			// Only this helper's own timer counts; other timers are ignored.
			if (m_ptrITimer == (Timer)data)
			{
				m_ptrITimer = null;
				
				VideoFullyPlayed();
			}
			
			break;
		}
	}
	//---------------------------------------------------------------
	#endregion EVENT REGISTERATION
	
}
