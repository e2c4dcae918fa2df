/*
 * Wraps the Vungle plugin as an Ads and IEventListener type. The constructor stores the app ids
 * and subscribes to Vungle's started, ended, viewed and cached-ad events, and Initialize must then
 * be called to initialize the plugin. PlayVideoAd plays only when Vungle reports an available ad
 * or a cached-ad event has arrived. Each viewed event increments the shown count and raises
 * EVENT_VIDEO_ADS_FULLY_SHOWN with the Vungle ad type.
 */
using UnityEngine;

public class VungleHelper : Ads, IEventListener
{
	const EAdType adType = EAdType.Vungle;
	readonly string m_strVersion;
	
	string m_strAppId_android;
	string m_strAppId_ios;
	string m_strZoneId;
	
	int m_iNoOfAdsShown;

	/// <summary>
	/// Set by the cached-ad event and cleared when playback starts, so one cached-ad event allows
	/// one play even if isAdvertAvailable returns false.
	/// </summary>
	bool adAvailable = false;
	Timer m_ptrITimer;

	public VungleHelper(string appId_android, string appId_iOS)
	{
		m_strAppId_android = appId_android;
		m_strAppId_ios = appId_iOS;

		RegisterEvents();

		Debug.Log ("vungle helper initialized");
		Debug.Log ("vungle ad available: " + Vungle.isAdvertAvailable());
	}	

	public EAdType m_eAdType
	{ 
		get{return EAdType.Vungle;} 
	}
	
	public int noOfAdsShown
	{
		get{ return m_iNoOfAdsShown; }
		set{ m_iNoOfAdsShown = value; }
	}

	public void Initialize()
	{
		Vungle.init(m_strAppId_android, m_strAppId_ios);
	}

	public bool CanPlayCurrentAd()
	{
		if(Vungle.isAdvertAvailable() == true)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	#region Video related
	public void PlayVideoAd()
	{
		PlayAVideo();
	}

	public void VideoFullyPlayed()
	{
		Debug.Log("vungle VideoFullyPlayed");
		m_iNoOfAdsShown++;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_ADS_FULLY_SHOWN,m_eAdType);
	}
	#endregion

	#region Vungle events
	void OnVideoStarted()
	{
		Debug.Log ("vungle OnVideoStarted");
	}
	
	void OnVideoEnded() 
	{						
	}
	
	/// <summary>
	/// Every viewed event counts as a full view, whatever the watched and length values are.
	/// </summary>
	void OnVideoFinished(double watched, double length) 
	{		
		VideoFullyPlayed();
	}

	void onCachedAdAvailableEvent()
	{
		adAvailable = true;
	}
	#endregion

	#region Custom events
	void PlayAVideo() 
	{
		if( Vungle.isAdvertAvailable()  || adAvailable)
		{
			adAvailable = false;
			Debug.Log("Vungle Ad Played>>>>>>>>>>>>>>>>");
			Vungle.playAd (false, string.Empty);
		}
	}
	#endregion

	#region Base events
	/// <summary>
	/// Removes the four handlers added in RegisterEvents; because Vungle's events are static, they
	/// keep calling this helper until this runs.
	/// </summary>
	public void Destroy()
	{
		Vungle.onAdStartedEvent -= OnVideoStarted;
		Vungle.onAdEndedEvent -= OnVideoEnded;
		Vungle.onAdViewedEvent -= OnVideoFinished;
		Vungle.onCachedAdAvailableEvent -= onCachedAdAvailableEvent;		

		UnRegisterEvents();
	}

	public void RegisterEvents()
	{
		Vungle.onAdStartedEvent += OnVideoStarted;
		Vungle.onAdEndedEvent += OnVideoEnded;
		Vungle.onAdViewedEvent += OnVideoFinished;
		Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
	}
	
	public void UnRegisterEvents()
	{
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
	}	
	#endregion
}
