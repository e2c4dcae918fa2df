/*
 * Wraps the AdColony SDK behind the Ads interface used by the queue controller. Initialize hooks
 * the SDK's start, finish and availability callbacks, then configures the SDK for its single zone.
 * Readiness is asked of the SDK per zone, and a finished, shown video raises
 * EVENT_VIDEO_ADS_FULLY_SHOWN so the controller grants the reward.
 */
using UnityEngine;


public class AdcolonyHelper: Ads, IEventListener
{
	private const EAdType adType = EAdType.AdColony;
	
	private readonly string m_strVersion;
	private string m_strAppId; 
	private string m_strZoneId;
	
	/// <summary>
	/// Per-network show count; the controller restores it from, and saves it to, the
	/// "priorityAdsShown" pref when this is the priority network.
	/// </summary>
	private int m_iNoOfAdsShown;
	private bool adAvailable;
	private Timer m_ptrITimer;
	private int counter;
	
	public AdcolonyHelper(string appId, string zoneId, string appVersion)
	{
		m_strAppId = appId;
		m_strZoneId = zoneId;
		m_strVersion = appVersion;
	}
	
	
	public EAdType m_eAdType
	{
		get { return EAdType.AdColony; }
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
		// Callbacks are attached first, then the SDK is configured with the version, the app ID
		// and this one zone.
		RegisterEvents();

		Debug.Log(counter+") Initialize before, adcolony, m_strAppId: "+m_strAppId+", m_strZoneId: "+m_strZoneId);
		AdColony.Configure(m_strVersion, m_strAppId, new string[]{m_strZoneId});
	}
        
    void OnAdAvailabilityChange(bool available, string zone_id)
    {
        adAvailable = available;
    }
	
	public bool CanPlayCurrentAd()
	{
		// Asks the SDK on every call for the configured zone.
		return AdColony.IsVideoAvailable(m_strZoneId);
	}
	
	
	public void PlayVideoAd()
	{
		PlayAVideo (m_strZoneId);
	}
	
	public void VideoFullyPlayed()
	{
		m_iNoOfAdsShown++;
		
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_ADS_FULLY_SHOWN, m_eAdType);
		Debug.Log("adcolony VideoFullyPlayed");
	}
	
	public void VideoNotAvailable()
	{
		Debug.Log("ADCOLONY video unavailable");
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_NOT_AVAILABLE);
	}

	void OnVideoStarted()
	{
		Debug.Log("adcolony OnVideoStarted");
	}

	void OnVideoFinished(bool adWasShown)
	{
		// Only a video the SDK reports as shown is counted and earns a reward.
		if (adWasShown) {
			VideoFullyPlayed();
		}
	}
	
	public void PlayAVideo(string _zoneID)
	{
		Debug.Log("AdColony Ad Played>>>>>>>>>>>>>>>>");
		
		AdColony.ShowVideoAd(_zoneID);
	}
	
	
	public void Destroy()
	{
		AdColony.OnVideoStarted -= OnVideoStarted;
		AdColony.OnVideoFinished -= OnVideoFinished;
		
		UnRegisterEvents ();
	}
	
	
	#region EVENT REGISTERATION
	//---------------------------------------------------------------
	
	
	public void RegisterEvents()
	{
		AdColony.OnVideoStarted += OnVideoStarted;
		AdColony.OnVideoFinished += OnVideoFinished;

		AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
		
	}
	
	
	public void UnRegisterEvents()
	{
	}
	
	public void Event_Handler_Callback (EventId type, object data)
	{
	}
	//---------------------------------------------------------------
	#endregion EVENT REGISTERATION
	
}
