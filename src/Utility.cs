/*
 * Static helpers for the game: PlayerPrefs access keyed by enum names, asset loading from
 * downloaded bundles with tutorial overrides taken from Resources, file and directory checks, zip
 * calls into an Android Java class, a connectivity probe over HTTP, and Android local
 * notifications through EtceteraAndroid. Bundle lookups go through BundleDownloader's shared
 * instance and accept slash-separated paths, of which only the last segment is used as the asset
 * name. Notification scheduling checks toggles on MainDriver and UIController before it builds the
 * text and a numeric id from a code. cancleNotification parses its id by the same
 * first-character-dropping rule the scheduler uses for most types.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;

public class Utility {

	/// <summary>
	/// Each member's name, through ToString, is its PlayerPrefs key, so renaming a member orphans
	/// the value stored under it.
	/// </summary>
	public enum PERSISTENT_KEY: int
	{
		skuserIDString,
		fbuserIDString,
		gameLevelInt,
		gameXPInt,
		sessionNumberInt,
		updateCountInt,
		lastIAPLevelInt,
		userAddedString,
		deviceUDIDString,
		allDataCashed,
		sessionAvailableLocal,
		bundleFileWrittenOffline,
		userFBPageLike,
		PlayingFirstTime

	};
	public static float getZorderForGrid (int row , int col ) {

		return -100;
	}

	public static int getZorderForGridInteger(int row,int col){

		return -100;
	}
	
	public static bool isUIEnabled(){
		return false;
	}


	public static string getDataPath(){
		return Application.persistentDataPath;
	}

	public static void Log(string text){
	}

	
	public static GameObject instantiateGameObjectFormBundle(AssetBundle bundle,string itemName){
		return UnityEngine.Object.Instantiate (Resources.Load(itemName)) as GameObject;
	}
	public static GameObject instantiateGameObjectFormBundle(UnityEngine.Object uObj){
		return UnityEngine.Object.Instantiate (uObj) as GameObject;
	}

	public static UIAtlas instantiateAtlasFromBundle ()
	{
		// Loads the atlas prefab from the SPECIAL_PACKS bundle and returns its UIAtlas component.
		AssetBundle currentBundle = BundleDownloader.GetSharedInstance().getBundle(BundleDownloader.BUNDLEID.SPECIAL_PACKS);
		GameObject uiObject= currentBundle.Load("PacksAtlas_prefab") as GameObject;
		Debug.Log(uiObject);
		UIAtlas atlas = uiObject.GetComponent<UIAtlas>();
		return atlas;
	}
	public static GameObject instantiateGameObjectFormBundle(BundleDownloader.BUNDLEID bundleID,string itemName){

		int assetPathLength = itemName.Length;
		// LastIndexOf returns -1 when there is no slash, so the start index becomes 0 and the
		// whole name is kept; "Rooms/Bridge" becomes "Bridge".
		int assetPathIndex = itemName.LastIndexOf ("/") + 1;
		string shortPath = itemName.Substring(assetPathIndex,assetPathLength - assetPathIndex);

		GameObject asset = BundleDownloader.GetSharedInstance().getBundle(bundleID).Load(shortPath) as GameObject;
		return UnityEngine.Object.Instantiate(asset) as GameObject;
	}

	public static Sprite instantiateGameObjectFormBundle(BundleDownloader.BUNDLEID bundleID,string itemName,int value){
		
		int assetPathLength = itemName.Length;
		int assetPathIndex = itemName.LastIndexOf("/") + 1;

		string shortPath = itemName.Substring(assetPathIndex,assetPathLength - assetPathIndex);
		
		// Until the intro mission is finished, a sprite of the same name under Resources
		// Tutorial/ChallengeData takes precedence over the bundle.
		if(MainDriver.g_bIsIntroMissionFinished == false){
			Sprite spriteTexture = Resources.Load<Sprite>("Tutorial/ChallengeData/"+shortPath);
			if(spriteTexture != null){
				// Point filtering samples the nearest texel, so pixel art stays crisp when scaled.
				spriteTexture.texture.filterMode = FilterMode.Point;
				return spriteTexture;
			}
		}
		Texture2D asset = BundleDownloader.GetSharedInstance().getBundle(bundleID).Load(shortPath, typeof(Texture2D)) as Texture2D;

		if(asset != null){
			asset.filterMode = FilterMode.Point;
			// Wraps the whole texture in a sprite with a centred pivot and one pixel per unit;
			// null is returned when the bundle has no such texture.
			Sprite tempSprite = Sprite.Create(asset,new Rect(0,0,asset.width,asset.height),new Vector2(0.5f,0.5f),1f);
			return tempSprite;
		}
		return null;

	}

	public static Texture2D getTextureFromBundle(BundleDownloader.BUNDLEID bundleID,string itemName){
		
		int assetPathLength = itemName.Length;
		int assetPathIndex = itemName.LastIndexOf("/") + 1;
		
		string shortPath = itemName.Substring(assetPathIndex,assetPathLength - assetPathIndex);
		
		// While the opening mission is incomplete, a texture of the same name from Resources
		// Tutorial/Officers/png overrides the bundle copy.
		if(SessionManager.SharedInstance().getOpeningMissionStatus() == false){
			Texture2D texture = Resources.Load<Texture2D>("Tutorial/Officers/png/"+shortPath);
			if(texture != null){
				texture.filterMode = FilterMode.Point;
				return texture;
			}
		}
		Texture2D asset = BundleDownloader.GetSharedInstance().getBundle(bundleID).Load(shortPath, typeof(Texture2D)) as Texture2D;
		
		if(asset != null){
			asset.filterMode = FilterMode.Point;
		}
		// May be null when the bundle lacks the texture.
		return asset;
		
	}


	public static void savePersistentData(PERSISTENT_KEY key,string value){
			PlayerPrefs.SetString(key.ToString(), value);
	}

	public static void savePersistentData(PERSISTENT_KEY key,int value){
			PlayerPrefs.SetInt(key.ToString(), value);
	}

	/// <summary>
	/// -1 marks a missing key, so a stored -1 cannot be told apart from an absent one.
	/// </summary>
	public static int getPersistentIntData(PERSISTENT_KEY key){
			if(PlayerPrefs.HasKey(key.ToString())){
				return PlayerPrefs.GetInt(key.ToString());
			} else {
				return -1;
			}
	}

	/// <summary>
	/// "NA" marks a missing key.
	/// </summary>
	public static string getPersistentData(PERSISTENT_KEY key){
			if(PlayerPrefs.HasKey(key.ToString())){
				return PlayerPrefs.GetString(key.ToString());
			} 
			else{
				return "NA";
			}
		}

	public static void SetInt (string key , int value){
		
		// Values go into MainDriver's g_hashPlayerPref as strings, not into PlayerPrefs.
		MainDriver.GetSharedInstance().g_hashPlayerPref[key] = value.ToString();
	}
	
	
	public static void SetString (string key , string value){
		
		MainDriver.GetSharedInstance().g_hashPlayerPref[key] = value.ToString();
	}

	public static int GetInt (string key){
		return 0;
	}
	
	
	public static string GetString(string key){
		return string.Empty;
	}

	public static void deleteKey(string key){
		
	}

	//functions for handling manadatory folder exists or not

	public static bool checkDirectory(string path){
		
		// When the directory is absent, it is created along with any missing parents; the method
		// returns true whenever nothing throws.
		DirectoryInfo dirInfo = new DirectoryInfo(path);
		
		if(dirInfo.Exists == false){
			dirInfo.Create();
		}
		return true;
	}
	
	public static string getFileName(string url){
		
		// Takes everything after the last slash, so "a/b/c.zip" gives "c.zip"; a name without a
		// slash is returned whole.
		int filenameLength = url.LastIndexOf("/")+1;
		int wwwLength = url.Length - filenameLength;
		string filename = url.Substring(filenameLength,wwwLength);
		return filename;
	}
	
	public static bool checkFile(string path){
		// Ensures the parent directory exists before testing whether the file does.
		if(checkDirectory(new FileInfo(path).DirectoryName) == false){
			return false;
		}
		FileInfo fileInfo = new FileInfo(path);
		return fileInfo.Exists;		
	}

	public static void UnZipFile(string zipfile , string unzipLocation){

		FileInfo fileInfo = new FileInfo(zipfile);

		// The destination directory is created even when the zip file is absent.
		DirectoryInfo dirInfo = new DirectoryInfo(unzipLocation);
		if(dirInfo.Exists == false){
			dirInfo.Create();
		}
		
		if(fileInfo.Exists){

			// AndroidJavaClass works only in an Android player, and the using block releases the
			// Java reference after the call.
			using(AndroidJavaClass ajc = new AndroidJavaClass("com.zipzap.zipunzippackage.ZipManager")){       
				ajc.CallStatic("unzip", zipfile,unzipLocation);
			}
		}
	}
	
	public static void ZipFiles(string[] fileToZip,string zipFileName){
		using(AndroidJavaClass ajc = new AndroidJavaClass("com.zipzap.zipunzippackage.ZipManager")){       
			ajc.CallStatic("zip", fileToZip,zipFileName);
		}
	}

	public static bool isInternetAvailable(){
		// The network counts as available only when the first characters of the page contain this
		// marker; an empty reply or any other page counts as offline.
		string result = GetHtmlFromUri("http://google.com");
		if (result == string.Empty) {return false;}
		if (!result.Contains("schema.org/WebPage")) {return false;}
		return true;
	}

	public static string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		// Create sits outside the try, so an invalid URI throws to the caller instead of returning
		// an empty string.
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		req.Timeout = 3000;
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				// Accepts status codes from 200 through 298.
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
					{
						// Only one Read of up to 80 characters is made. Unfilled slots stay '\0'
						// but are still appended, so on success the result is 80 characters long.
						char[] cs = new char[80];
						reader.Read(cs, 0, cs.Length);
						foreach(char ch in cs)
						{
							html +=ch;
						}
					}
				}
			}
		}
		catch(Exception)
		{
			// Any exception, a timeout included, yields an empty string.
			return string.Empty;
		}
		return html;
	}

	public static void cancleNotification(string code) {
		int codeLength = code.Length;
		// Drops the first character and parses the rest, so "R12" cancels 12; an empty code or a
		// non-numeric remainder throws.
		int syncnumber = int.Parse (code.Substring(1, codeLength - 1));
		EtceteraAndroid.cancelNotification(syncnumber);
	}

	public static void cancleAllNotification() {
		EtceteraAndroid.cancelAllNotifications ();
	}

	public static void scheduleNotification(Const.NOTIFICATION_TYPE type = Const.NOTIFICATION_TYPE.NONE, long duration = 0,string titleName = "",string code="")
	{
		// Each gate returns silently, in this order: the global scheduling flag, the
		// all-notifications toggle, then the per-category toggles for exploration-style and
		// task-style types.
		if (MainDriver.GetSharedInstance ().m_bCanScheduleNotifications == false) {
			return;
		}

		if (UIController.GetSharedInstance ().g_bIsAllNotificationTypeStatus == false) {
			return;
		}

		if (type == Const.NOTIFICATION_TYPE.EXPLORATION_MISSION || type == Const.NOTIFICATION_TYPE.OFFICER_STORY || type == Const.NOTIFICATION_TYPE.PLANET_PROBING) {
			if (UIController.GetSharedInstance ().g_bIsExplorationNotificationTypeStatus == false) {
				return;
			}
		}

		if (type == Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION || type == Const.NOTIFICATION_TYPE.ROOM_UPGRADE || type == Const.NOTIFICATION_TYPE.OFFICER_ASSIGN || type == Const.NOTIFICATION_TYPE.CREW_HEALING || type == Const.NOTIFICATION_TYPE.OFFICER_HEALING || type == Const.NOTIFICATION_TYPE.ROOM_REPAIR) {
			if (UIController.GetSharedInstance ().g_bIsTasksNotificationTypeStatus == false) {
				return;
			}
		}

		string name = "Trexels";
		string message = "Task Completed";
		string android = "Task Completed ";
		string ios = "Task Completed";

		// EXPLORATION_MISSION and any type without a case keep the default text.
		switch (type) {
		case Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION:
			android = "Work crews have completed construction \non the \"" + titleName + "\".";
			message = "Work crews have completed construction \non the \"" + titleName + "\".";
			ios = "Work crews have completed construction \non the \"" + titleName + "\".";
			break;
		case Const.NOTIFICATION_TYPE.ROOM_UPGRADE:
			android = "Our \"" + titleName + "\" has been \nupgraded.";
			message = "Our \"" + titleName + "\" has been \nupgraded.";
			ios = "Our \"" + titleName + "\" has been \nupgraded.";
			break;
		case Const.NOTIFICATION_TYPE.ROOM_REPAIR:
			android = "Repairs on the \"" + titleName +"\" are \ncomplete.";
			message = "Repairs on the \"" + titleName +"\" are \ncomplete.";
			ios = "Repairs on the \"" + titleName +"\" are \ncomplete.";
			break;
		case Const.NOTIFICATION_TYPE.OFFICER_STORY:
			android = " Story Complete for \"" + titleName +"\".";
			message = " Story Complete for \"" + titleName +"\".";
			ios = " Story Complete for \"" + titleName +"\".";
			break;
		case Const.NOTIFICATION_TYPE.EXPLORATION_MISSION:
			break;
		case Const.NOTIFICATION_TYPE.PLANET_PROBING:
			android = " Probing Complete for \"" + titleName +"\".";
			ios = " Probing Complete for \"" + titleName +"\".";
			message = " Probing Complete for \"" + titleName +"\".";
			break;
		case Const.NOTIFICATION_TYPE.OFFICER_HEALING:
			android = "Sickbay reports that our officer \nis now fully healed.";
			message = "Sickbay reports that our officer \nis now fully healed.";
			ios = "Sickbay reports that our officer \nis now fully healed.";
			break;
		case Const.NOTIFICATION_TYPE.CREW_HEALING:
			android = "Sickbay reports that our crew \nis now fully healed.";
			message = "Sickbay reports that our crew \nis now fully healed.";
			ios = "Sickbay reports that our crew \nis now fully healed.";
			break;
		case Const.NOTIFICATION_TYPE.OFFICER_ASSIGN:
			android = "The work schedule in the \"" + titleName +"\" \nis complete.";
			message = "The work schedule in the \"" + titleName +"\" \nis complete.";
			ios = "The work schedule in the \"" + titleName +"\" \nis complete.";
			break;
		case Const.NOTIFICATION_TYPE.TRAINING:
			android = "Officer training is complete in the \"" + titleName + "\".";
			message = "Officer training is complete in the \"" + titleName + "\".";
			ios = "Officer training is complete in the \"" + titleName + "\".";
			break;
		case Const.NOTIFICATION_TYPE.HOUR_1:
		case Const.NOTIFICATION_TYPE.HOUR_24:
			android = "You have " + titleName +" pending Assignments. \nStarfleet requests you return as soon as possible.";
			message = "You have " + titleName +" pending Assignments. \nStarfleet requests you return as soon as possible.";
			ios = "You have " + titleName +" pending Assignments. \nStarfleet requests you return as soon as possible.";
			break;
		case Const.NOTIFICATION_TYPE.DAILY_BONUS:
			android = "Starfleet is waiting to reward you with \nyour daily bonus. Come back to the game and claim it.";
			message = "Starfleet is waiting to reward you with \nyour daily bonus. Come back to the game and claim it.";
			ios = "Starfleet is waiting to reward you with \nyour daily bonus. Come back to the game and claim it.";
			break;
		case Const.NOTIFICATION_TYPE.MISSED_DAILY_BONUS:
			android = "You Missed Daily Bonus. Please come Daily \nfor collect.";
			message = "You Missed Daily Bonus. Please come Daily \nfor collect.";
			ios = "You Missed Daily Bonus. Please come Daily \nfor collect.";
			break;
		case Const.NOTIFICATION_TYPE.ALL_CREW_FREE:
			android = "All Crew are free now.";
			message = "All Crew are free now.";
			ios = "All Crew are free now.";
			break;
		default:
			break;
		}
		
		int syncnumber;
		int codeLength = code.Length;
		// These four types carry a plain numeric code, with an empty code meaning -1. Every other
		// type drops a leading character as cancleNotification does, so an empty code throws
		// there.
		if (type == Const.NOTIFICATION_TYPE.ROOM_REPAIR || type ==Const.NOTIFICATION_TYPE.TRAINING || type==Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION || type ==Const.NOTIFICATION_TYPE.ROOM_UPGRADE ) {
			if (code.Length != 0) {
				syncnumber = int.Parse (code);
			} else {
				syncnumber = -1;
			}
		} else {
			syncnumber = int.Parse (code.Substring (1, codeLength - 1));
		}

		
		// Nothing is scheduled when duration is 60 or less; only the android and ios strings are
		// passed on, together with syncnumber.
		if(duration>60)
			EtceteraAndroid.scheduleNotification (duration, name, android,ios, "",syncnumber);

	}

	public static void getAdvertisingID() {
		Debug.Log ("getAdvertisingID ");

		// Reads the current activity from UnityPlayer and asks the Google Play services
		// AdvertisingIdClient for the id info; the limit-tracking flag is forwarded to
		// DownloadContentManager before the id.
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass cb = new AndroidJavaClass ("com.google.android.gms.ads.identifier.AdvertisingIdClient");  
		AndroidJavaObject idbox = cb.CallStatic <AndroidJavaObject>("getAdvertisingIdInfo",context);

		bool LimitTracking = idbox.Call<bool>("isLimitAdTrackingEnabled");

		Debug.Log("LimitTracking " + LimitTracking);
		DownloadContentManager.getInstance().setIDFATrackingLimit(LimitTracking);

		string AdID = "";
		if (LimitTracking == true) {
			AdID = idbox.Call <string> ("getId").ToString ();
			Debug.Log("getAdvertisingID " + AdID);
		}
		
		// A null or empty id is normalised to an empty string before it is stored.
		if (string.IsNullOrEmpty (AdID)) {
			AdID = "";
		}

		DownloadContentManager.getInstance().setIDFA(AdID);
		
	}

}
