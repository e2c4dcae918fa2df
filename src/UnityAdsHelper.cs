/*
 * Wraps Unity Ads behind the Ads interface. Initialize starts the SDK and subscribes to timer
 * events. Readiness is asked of the SDK for the zone, and playback reports back through
 * HandleShowResult, where only a finished ad raises EVENT_VIDEO_ADS_FULLY_SHOWN for the
 * controller.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper: Ads, IEventListener
{
	private const EAdType adType = EAdType.UnityAds;
	
	private readonly string m_strVersion;
	private string m_strAppId; 
	private string m_strZoneId;
	
	private int m_iNoOfAdsShown;
	
	private Timer m_ptrITimer;
	
	public UnityAdsHelper(string appId, string zoneId)
	{
		Debug.Log("ADS: UnityAdsHelper >>> "+appId+" <> "+zoneId);
		m_strAppId = appId;
		m_strZoneId = zoneId;
	}
	
	
	public EAdType m_eAdType
	{
		get { return EAdType.UnityAds; }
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
		Debug.Log("ADS: UnityAdsHelper >>> "+m_strAppId);
		// The second argument, false, turns test mode off.
		Advertisement.Initialize(m_strAppId,false);

		Debug.Log("ADS: UnityAdsHelper 1>>> "+m_strAppId);
		
		RegisterEvents();
	}
	
	
	public bool CanPlayCurrentAd()
	{
		return Advertisement.isReady(m_strZoneId);
	}
	
	
	public void PlayVideoAd()
	{
		PlayAVideo();
	}
	
	public void VideoFullyPlayed()
	{
		Debug.Log("unityads Video Fully Played");
		m_iNoOfAdsShown++;
		
		EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_VIDEO_ADS_FULLY_SHOWN, m_eAdType);
	}
	
	void OnVideoStarted()
	{
		Debug.Log("unityads OnVideoStarted");
	}
	
	/// <summary>
	/// The flag is ignored; every call counts as a full play.
	/// </summary>
	void OnVideoFinished(bool adWasShown)
	{
		VideoFullyPlayed();
	}


	public void PlayAVideo()
	{
		ShowOptions options = new ShowOptions();
		// pause asks Unity Ads to pause the game while the ad plays, and the result callback
		// routes the outcome to HandleShowResult.
		options.pause = true;
		options.resultCallback = HandleShowResult;

		Debug.Log("UNITY Ad Played>>>>>>>>>>>>>>>>");
		Advertisement.Show(m_strZoneId, options);
	}
	
	/// <summary>
	/// Skipped and failed results only log, so neither the show count nor the reward moves.
	/// </summary>
	public void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			OnVideoFinished(true);
			Debug.Log("UnityAds: The ad Finished.");
			break;
		case ShowResult.Skipped:
			Debug.Log("UnityAds: The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("UnityAds: The ad failed to be shown.");
			break;
		}
	}
	
	
	public void Destroy()
	{
		UnRegisterEvents ();
	}
	
	
	
	#region EVENT REGISTERATION
	//---------------------------------------------------------------
	
	
	public void RegisterEvents()
	{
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
			// Only this helper's own timer counts, and it is treated as a finished ad.
			if (m_ptrITimer == (Timer)data)
			{
				m_ptrITimer = null;
				Debug.Log("unityads EVENT_TIMER_DESTROYED");
				OnVideoFinished(true);
			}
			
			break;
		}
	}
	//---------------------------------------------------------------
	#endregion EVENT REGISTERATION
	
}
