/*
 * Routes session start, session end and event logging to analytics back ends chosen by
 * ANALYTICS_TYPE, through one lazily created instance. ALL_ANALYTICS starts and ends sessions on
 * both SKAnalytics and FlurryAgent, while SK_ANALYTICS reaches SKAnalytics alone; the
 * FLURRY_ANALYTICS and GOOGLE_ANALYTICS branches do nothing. onSessionStart must reach SKAnalytics
 * before any event is logged there, because SKAnalytics sets its file paths only in its own
 * onSessionStart.
 */
using System.Collections;

public class Analytics
{
	private static Analytics _instance;
	public enum ANALYTICS_TYPE
	{
		SK_ANALYTICS=1,
		FLURRY_ANALYTICS=2,		
		GOOGLE_ANALYTICS=3,
		ALL_ANALYTICS=4
	}
	
	/// <summary>
	/// Keys of the parameters sent with an event.
	/// </summary>
	public enum Attribute_key
	{
		Item_name,
		Item_code,
		Category,
		Current_level
	}
	
	/// <summary>
	/// Names of the logged events.
	/// </summary>
	public enum EventId
	{
		Awaymission_Success,
		Awaymission_Failed,
		Awaymission_Abort
	}
	
	private int gameLevel;
	
	/// <summary>
	/// Created on first read with no locking; every later read returns that same object.
	/// </summary>
	public static Analytics Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new Analytics();
			}
			return _instance;
		}
	}
	
	public int GameLevel
	{
		get
		{
			return gameLevel;
		}
		
		set
		{
			gameLevel = value;
		}
	}
	
	public void onSessionStart(Analytics.ANALYTICS_TYPE analyticsType)
	{
		if(analyticsType == Analytics.ANALYTICS_TYPE.ALL_ANALYTICS)
		{
			// The level sent to SKAnalytics is read from HUDdisplay at this moment, not from
			// GameLevel.
			SKAnalytics.Instance.onSessionStart(HUDdisplay.GetCurrentLevel());
			FlurryAgent.Instance.onStartSession("YOUR_FLURRY_API_KEY");
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.SK_ANALYTICS)
		{
			SKAnalytics.Instance.onSessionStart(HUDdisplay.GetCurrentLevel());			
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.FLURRY_ANALYTICS)
		{
			
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.GOOGLE_ANALYTICS)
		{
			
		}
	}
	
	public void onSessionEnd(Analytics.ANALYTICS_TYPE analyticsType)
	{
		if(analyticsType == Analytics.ANALYTICS_TYPE.ALL_ANALYTICS)
		{
			SKAnalytics.Instance.onSessionEnd();
			FlurryAgent.Instance.onEndSession();
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.SK_ANALYTICS)
		{
			SKAnalytics.Instance.onSessionEnd();	
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.FLURRY_ANALYTICS)
		{
			
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.GOOGLE_ANALYTICS)
		{
			
		}
	}
	
	public void onLogEvent(Analytics.ANALYTICS_TYPE analyticsType, string eventName, Hashtable parameters)
	{

		// ALL_ANALYTICS and SK_ANALYTICS both send the event only to SKAnalytics; FlurryAgent is
		// not called for events.
		if(analyticsType == Analytics.ANALYTICS_TYPE.ALL_ANALYTICS)
		{
			SKAnalytics.Instance.onLogEvent(eventName, parameters);
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.SK_ANALYTICS)
		{
			SKAnalytics.Instance.onLogEvent(eventName, parameters);
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.FLURRY_ANALYTICS)
		{
			
		}
		else if(analyticsType == Analytics.ANALYTICS_TYPE.GOOGLE_ANALYTICS)
		{
			
		}
	}
}
