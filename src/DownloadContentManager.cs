/*
 * Holds process-wide backend settings: it builds the social and asset-bundle server addresses from
 * static parts, returns the analytics endpoint, and keeps device details and the player's account
 * identifiers. One lazily created instance carries that state, so a value one caller sets, such as
 * the Facebook id stored after a profile load, is read back by any other.
 */
using UnityEngine;


public class DownloadContentManager
{
	/**
 	* Global variables
 	*/  
	public const string SOCIAL_KENESIS_URL="http://st.gameservice.example/api";
	
	/// <summary>
	/// The version and game codes each begin with a slash, so the getters join them to the base
	/// address with no separator. They are static and writable, so a change at runtime alters every
	/// address built afterwards.
	/// </summary>
	public static string VERSION = "/v1";
	//production consumer name
	public static string GAME_CODE = "/unitylive-v1-0";
	
	public static string ASSET_BUNDLE_GAME_CODE = "/unitylive-v1-0";
	
	public static string FILE_FORMAT = "plist";
	//production analytics code
	public static string GAME_ANALYTICS_CODE = "/trexelsunitylive";

	public static string JOIN_MY_FLEET_LINK = "https://play.google.com/store/apps/details?id=com.example.trexels";

	private string SKANALYTICS_SERVER= "http://analytics.gameservice.example/api/v1/trexelsunitylive/bulk/add.json";
	public string deviceModel;
	public string deviceUniqueId;
	public string deviceName;
	private string m_SKUserID = string.Empty;
	private string m_FBUserID = string.Empty;
	private string m_twitterUserID = string.Empty;
	private string m_twitterUserName = string.Empty;
	private string m_IDFA =string.Empty;
	private bool m_IDFALimitTracking = false;
	/// <summary>
	/// Takes three characters from the first "1" in GAME_CODE. For "/unitylive-v1-0" the "1" is at
	/// index 12, giving "1-0". A code with no "1", or one whose "1" is at index 0, yields "unity".
	/// A "1" with fewer than two characters after it makes Substring throw.
	/// </summary>
	public string getGameVersion(){
	
		int subIndex = -1;
		string unityPath = GAME_CODE;
		subIndex = unityPath.IndexOf("1");
		if (subIndex > 0)
		{
			return unityPath.Substring (unityPath.IndexOf ("1"), 3);
		}
		else
		{
				return "unity";
		}
	}

	#region Init Functions
	private static DownloadContentManager downloadManager;
	/// <summary>
	/// The instance is created on the first call and reused afterwards. The constructor reads the
	/// device fields only once, at that moment.
	/// </summary>
	public static DownloadContentManager getInstance()
	{
		if(downloadManager == null)
		{
			downloadManager = new DownloadContentManager();
		}
		return downloadManager;
	}
	
	
	public static string getGameDataPath()
	{
		return Application.persistentDataPath;
	}
	
	public DownloadContentManager()
	{
		deviceModel = SystemInfo.deviceModel;
		deviceUniqueId = SystemInfo.deviceUniqueIdentifier;
		deviceName = SystemInfo.deviceName;
	}
	public void init()
	{}
	#endregion
	public string getSKServer()
	{

		string retVal = SOCIAL_KENESIS_URL+VERSION + GAME_CODE;

		return retVal;	
	}


	public string getAnalyticsServer()
	{
		return SKANALYTICS_SERVER;
	}

	/// <summary>
	/// Builds the address the same way as getSKServer but uses ASSET_BUNDLE_GAME_CODE. That code
	/// currently holds the same value, so both methods return one address until either code
	/// changes.
	/// </summary>
	public string getBundleServer()
	{

		string retVal = SOCIAL_KENESIS_URL+VERSION + ASSET_BUNDLE_GAME_CODE;
		
		return retVal;
	}

	public string getSKUserID()
	{
		return m_SKUserID;
	}
	
	public void setSKUserID(string userID){
		m_SKUserID =userID;	
	}
	
	public string getFBUserID()
	{
		return m_FBUserID;
	}
	
	public void setFBUserID(string userID){
		m_FBUserID =userID;	
	}
	
	public string getTwitterUserID(){
		return m_twitterUserID;
	}
	
	public void setTwitterUserID(string userID){
		m_twitterUserID =userID;
	}
	
	public string getTwitterUserName(){
		return m_twitterUserName;
	}
	
	public void setTwitterUserName(string name){
		m_twitterUserName =name;
	}
	
	public void setIDFA(string androidIdfa){
		
		m_IDFA = androidIdfa;
	
	}
	
	public string getIDFA(){
		
		return m_IDFA;
	
	}
	public void setIDFATrackingLimit(bool idfaTrackingLimit){
		
		m_IDFALimitTracking = idfaTrackingLimit;
		
	}
	
	 public bool getIDFATrackingLimit(){
		
		return m_IDFALimitTracking;
	
	}
}
