/*
 * Downloads, caches and hands out the game's asset bundles, and drives the block-style loading bar
 * and no-network popups while it does so. Start either fetches the bundle list from the bundle
 * server or reuses the copy saved in PlayerPrefs, then startGameFlow parses it into bundleData.
 * getPathFromType and getTimeStamp look up each bundle's URL and cache version in bundleData, so
 * nothing can be loaded before that step. Two coroutines then run side by side: readGameInfoBundle
 * for slot 0, and a readBundle chain that loads slots 1 onward one at a time into m_bundles. Other
 * code reads loaded bundles through GetSharedInstance and the getters, and feeds loader progress
 * back through the events registered in Start.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;



public class BundleDownloader : MonoBehaviour, IEventListener {
	public bool m_bIsFromNoNetworkPopUp = false;
	public bool m_bIsFromNoNetworkOfflineModePopUp = false;
	public bool m_bIsFromNoNetworkQuitRetryPopUp = false;

	/// <summary>
	/// Each value is an index into both m_bundles and AssetBundleFileNames, so the two must stay in
	/// the same order; MAX_BUNDLES (29) sizes m_bundles.
	/// </summary>
	public enum BUNDLEID
	{
		NONE = -1,
		GAME_INFO,
		MINIGAME_PREFAB,
		SOUND_CHALLENGE_SPACECOMBACT,
		SOUND_COMMON_UI,
		SOUND_COMMON_EXPLORATION,
		SOUND_CHALLENGE_CHARACTERCOMBACT,
		SOUND_CHALLENGE_DIPLOMACY,
		SOUND_CHALLENGE_ENGINEERING,
		SOUND_CHALLENGE_MEDICAL,
		SOUND_CHALLENGE_SCIENCE,
		SOUND_MINIGAME,
		SOUND_NARRATION,
		AVATAR_ALIEN_PLIST_UPDATE,
		AVATAR_ALIEN_PNG_UPDATE,
		ASTROID_PREFAB,
		AVATAR_INDIVISUAL_PNG,
		AVATAR_INDIVISUAL_PLIST,
		AVATAR_ALIEN_SET1_PNG,
		AVATAR_ALIEN_SET1_PLIST,
        STORIES,
	    CHALLENGE_SET1_PNG,
		CHALLENGE_SET2_PNG,
        ANIMATION_PNG,
		CHALLENGE_SET3_PNG,
        CHALLENGE_SET4_PNG,
		SPECIAL_PACKS,
		NEWCHALLENGE,
		NEW_AVATARS_PNG,
		NEW_AVATARS_PLIST,
		MAX_BUNDLES
	} ;

	/// <summary>
	/// Chooses which popup buttons get wired and which m_bIsFromNoNetwork flag is raised in
	/// okNativeNoInternetPopup.
	/// </summary>
	public enum NETWORK_POPUP_TYPE
	{
		NONE = -1,
		NO_NETWORK_GAMEINFO_NOT_AVAILABLE,
		NO_NETWORK_GAMEINFO_AVAILABLE,
		NO_NETWORK_QUIT_RETRY,
		COUNT
	} ;
	/*
	 * Set the bundle file names here, in the same order as
	 * defined by the ID Enums.
	 */
	string[] AssetBundleFileNames = { "GameInfo",
									  "minigamePrefab",
									  "sound_Challenge_SpaceCombact",
									  "sound_commonUI",
									  "sound_commonExploration",
									  "sound_Challenge_CharacterCombact",
									  "sound_Challenge_Diplomacy",
									  "sound_Challenge_Engineering",
		                              "sound_Challenge_Medical",
									  "sound_Challenge_Science",
									  "sound_minigame",
									  "sound_narration",
									  "avatarAliensPlist_update",
									  "avatarAliensPng_update",
									  "astroidPrefab",
									  "avatarIndivisualPng",
		                              "avatarIndivisualPlist",
		                              "avatarAliensPng_1500",
		                              "avatarAliensPlist_1500",
		                              "stories",
									  "challenge_1000",
									  "challenge_1000_1400",
                                      "animationPng",
									  "challenge_1400_2000",
                                      "challenge_2000_2500",
                                      "Packs",
									  "newChallenges",
                                      "newAvatarsPng",
                                      "newAvatarPlist"
									  };
	/// <summary>
	/// Highest block index ProcessLoader will reach; further calls keep re-activating block 17.
	/// </summary>
	private const int MAX_LOADER = 17;
    private const int MAX_COMMON_BUNDLE = 3;
    /// <summary>
    /// ProcessLoader1 and readBundle subtract (AssetBundleFileNames.Length - 1 - this), which is 29
    /// - 1 - 28 = 0 with the current list, so changing either value shifts the progress counts.
    /// </summary>
    private const int MAX_COMMON_BUNDLE_FOR_MAP = 28;

	/// <summary>
	/// One slot per BUNDLEID, filled as bundles load and set to null by releaseBundle or
	/// releaseAllButCommonBundle.
	/// </summary>
	public AssetBundle [] m_bundles;
	public bool m_initializeGameInfoSuccessful;
    public bool m_gameInfoBundleDownloaded;
    public bool bIsDownloadComplete;
    public bool bIsCommonDownloadComplete;
	public GameObject _loader;
	public GameObject _loadingText;
	public GameObject _versionText;

	/// <summary>
	/// The "list" array from the asset list JSON; each entry needs "type", "file_path" and "ts"
	/// keys for the lookups below.
	/// </summary>
	private JSONArray bundleData;
	public GameObject m_ptrPopupdisplay = null;

	/// <summary>
	/// Running loader fraction: readBundle sets it to index / 29 * 0.7, and the avatar and map
	/// events add to it.
	/// </summary>
	private float m_fLoaderPerc = 0.0f;

	private static BundleDownloader m_ptrBundleDownloader = null;

	/// <summary>
	/// Lights one more block per call, counting from Tex_Block0, independent of the
	/// percentage-based ProcessLoader1.
	/// </summary>
	public void ProcessLoader(){
		GameObject obj = _loader.transform.Find("LoaderBlocks/Tex_Block"+m_loaderCount).gameObject;
		obj.SetActive(true);
		
		m_loaderCount++;
		
		if(m_loaderCount > MAX_LOADER){
			m_loaderCount = MAX_LOADER;
		}
	}
	private int m_loaderCount=0;

	public static bool isIntruptedDownload = false;
	public static int downloadTimeStarted = 0;
	bool canPlayIntroTutorial = false;
	bool canStartGamePlay = false;

	/// <summary>
	/// Lazily finds the component on the scene object named MainDriver and caches it in a static,
	/// so that object must exist on first call.
	/// </summary>
	public static BundleDownloader GetSharedInstance()
	{
		if( m_ptrBundleDownloader == null )
		{
			m_ptrBundleDownloader = GameObject.Find("MainDriver").GetComponent<BundleDownloader>();
		}
		return m_ptrBundleDownloader;
	}
	
	private int bundlesToDownload=0;
	private int currentLoadingBundleCount=0;
	/// <summary>
	/// Lights the first floor(perc * childCount) blocks, at least one. For example, with 20 blocks,
	/// 0.06 gives 1 block and 0.5 gives 10. Blocks are only switched on here, never off, so a lower
	/// percentage leaves earlier blocks lit.
	/// </summary>
	private void ProcessLoader1(float perc){
		if(perc > 1f) perc = 1f;
		
		int maxCount = _loader.transform.FindChild("LoaderBlocks").childCount;
		int done = (int)(perc * maxCount);
		if(done<1) done=1;
		for(int i=0; i<done; ++i){
			GameObject obje = _loader.transform.FindChild("LoaderBlocks/Tex_Block"+i).gameObject;
			obje.SetActive(true);
			if(bundlesToDownload > 1){
				// Label counts exclude one bundle: with bundlesToDownload = 5 it shows "(n/4)"
				// until currentLoadingBundleCount reaches 4, then switches to the "Loading Game"
				// text.
				if(currentLoadingBundleCount >= bundlesToDownload - ((AssetBundleFileNames.Length - 1 - MAX_COMMON_BUNDLE_FOR_MAP) + 1))
					_loadingText.GetComponent<UILabel>().text = "Loading Game. Please Wait...";
				else
					_loadingText.GetComponent<UILabel>().text = "Downloading Assets (" + currentLoadingBundleCount + "/" + (bundlesToDownload - ((AssetBundleFileNames.Length - 1 - MAX_COMMON_BUNDLE_FOR_MAP) + 1)) + "). Please Wait...";
			}
			else
				_loadingText.GetComponent<UILabel>().text = "Loading. Please Wait...";
		}
	}
	
    public static bool NETAVAILABLE = true;
	/// <summary>
	/// Snapshot of connectivity at startup; Start checks connectivity again on its own rather than
	/// reading this.
	/// </summary>
	void Awake(){
        NETAVAILABLE = Utility.isInternetAvailable();
	}
	private int lastBundleDownloaded = -1;
	/// <summary>
	/// Index of the bundle readBundle most recently stored, reset to -1 once the whole list is
	/// loaded.
	/// </summary>
	public int m_lastBundleLoaded = -1;
	// Use this for initialization
	void Start () {
		// Must run before any coroutine below writes into m_bundles.
		m_bundles = new AssetBundle[(int)BUNDLEID.MAX_BUNDLES];

		_loader = GameObject.Find("Root").transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject;
		_loadingText = GameObject.Find("Root").transform.FindChild("Camera/Panel/Anchor - Center/lbl_LoadingText").gameObject;
		_versionText = GameObject.Find("Root").transform.FindChild("Camera/Panel/Anchor - Center/lbl_VersionNumber").gameObject;
		
		ProcessLoader1(0.06f);
		
		// Online, the list is fetched fresh. Offline, a saved list is used only when a session
		// already exists; otherwise the quit popup appears and no bundle loading starts.
		if (Utility.isInternetAvailable())
		{
			SocialConnect.SharedInstance().StartreadUserInfoServerCoroutine();

			StartCoroutine(readUnityAssetsData());
		}
		else
		{
			if (PlayerPrefs.HasKey("UnityAssetLinks"))
			{
				if (SessionManager.SharedInstance().CheckSessionExists())
				{
					string unityAssetsLinksData = PlayerPrefs.GetString("UnityAssetLinks");
					startGameFlow(unityAssetsLinksData,true);
				}
				else
				{
					if(m_ptrPopupdisplay == null)
					{
						okNativeNoInternetPopup("No Network Connectivity", "Your device needs to be connected to the internet to download required assets. The game will quit. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
					}
				}
			}
			else
			{
				if(m_ptrPopupdisplay == null)
				{
					okNativeNoInternetPopup("No Network Connectivity", "Your device needs to be connected to the internet to download required assets. The game will quit. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
				}
			}
		}
        
		// Registered on every path, including the no-network ones, and removed again in OnDestroy.
		RegisterEvents();
	}
	
	void OnDestroy(){
		UnRegisterEvents();
	}

	void Update(){
	}
	
	/// <summary>
	/// Shows at most one popup at a time: if one is already up, this call is ignored, so the first
	/// popup raised wins. The flags set in the switch are not cleared here and stay true after the
	/// popup closes.
	/// </summary>
	public void okNativeNoInternetPopup(string title, string message, string positiveAction, string negativeAction, NETWORK_POPUP_TYPE type)
	{
		if(GetSharedInstance().m_ptrPopupdisplay != null){
			return;
		}
		GameObject panelObject = GameObject.Find("Root").transform.FindChild("Camera/Panel").gameObject;
		GameObject parent = GameObject.Find("Root").transform.FindChild("Camera/Panel/Anchor - Center").gameObject;
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/PopupTypeNoNetwork");
		m_ptrPopupdisplay.transform.parent = parent.transform;
		m_ptrPopupdisplay.transform.localScale = Vector3.one;
        m_ptrPopupdisplay.transform.localPosition = Const.POPUP_NO_NETWORK_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = 4;
		//UI update
		m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		switch(type)
		{
		case NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE:
		{
			m_bIsFromNoNetworkPopUp=true;
			EventDelegate delmc = new EventDelegate(panelObject.GetComponent<NoNetworkPopUpAction>(), "OnClickNoNetworkGameInfoNotAvailablePopUpYes");
			(m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok")).GetComponent<UIButton>().onClick.Add(delmc);	
		}
		break;
		
		case NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_AVAILABLE:
		{
			m_bIsFromNoNetworkOfflineModePopUp=true;
			EventDelegate delmc = new EventDelegate(panelObject.GetComponent<NoNetworkPopUpAction>(), "OnClickNoNetworkGameInfoAvailablePopUpYes");
			(m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok")).GetComponent<UIButton>().onClick.Add(delmc);		
		}
		break;
		
		case NETWORK_POPUP_TYPE.NO_NETWORK_QUIT_RETRY:
		{
			m_bIsFromNoNetworkQuitRetryPopUp=true;

			EventDelegate delmc = new EventDelegate(panelObject.GetComponent<NoNetworkPopUpAction>(), "OnClickQuit");
			(m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Empty")).GetComponent<UIButton>().onClick.Add(delmc);
			
			EventDelegate delmc2 = new EventDelegate(panelObject.GetComponent<NoNetworkPopUpAction>(), "OnClickRetry");
			(m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok")).GetComponent<UIButton>().onClick.Add(delmc2);


		}
		break;
		}
	}

	/// <summary>
	/// Starts the chain again at the current m_bundleLoadedCurrentIndex, so a retry after a failed
	/// bundle re-requests that same bundle.
	/// </summary>
	public void StartReadBundleCoroutine()
	{
		Debug.Log("Started Reading Bundles");
        m_readBundleRoutine = readBundle();
        StartCoroutine(m_readBundleRoutine);
	}

	/// <summary>
	/// Stops only the link of the chain last stored in m_readBundleRoutine; readBundle keeps that
	/// field current when it starts each next link.
	/// </summary>
	public void StopReadBundleCoroutine()
	{
		if(m_readBundleRoutine != null)
			StopCoroutine(m_readBundleRoutine);
	}

	/// <summary>
	/// On a request error it falls back to the list saved in PlayerPrefs, or an empty string if
	/// none exists; either way it continues with offline = false.
	/// </summary>
	private IEnumerator readUnityAssetsData()
	{
		string url = DownloadContentManager.getInstance().getBundleServer() + "/unityAssets/unityAssetsList.json";
		WWW www = new WWW(url);
		string downloadedData = string.Empty;
		yield return www;
		if(www.error!=null){
			if(PlayerPrefs.HasKey("UnityAssetLinks"))
			{
				downloadedData = PlayerPrefs.GetString("UnityAssetLinks");
			}
		}
		else
		{
			downloadedData = www.text;
			Utility.Log("BBB PlayerPrefs.HasKeyGameInfo 333");
		}
		startGameFlow(downloadedData,false);
	}

	/// <summary>
	/// Requires a parsed JSON with a non-empty "list"; otherwise it shows the missing-file popup.
	/// The offline flag controls whether the list is saved and which popups can appear.
	/// </summary>
	public void startGameFlow(string downloadedData,bool offline)
	{

		Utility.Log("BBB PlayerPrefs.HasKeyGameInfo 9909090 >>"+downloadedData);
		JSONNode node = JSONNode.Parse(downloadedData);
		bool downloadStatus =false;

		if(node != null && node["list"].Count > 0)
		{
			// Must be set before the loop, since getPathFromType and getTimeStamp search this
			// array.
			bundleData  = node["list"].AsArray;
			
			// Counts bundles that must come over the network: not in the cache at their listed ts
			// version and not shipped in StreamingAssets. GameInfo counts too when uncached.
			for(int i=0;i<AssetBundleFileNames.Length;i++)
			{
				bool isCached = Caching.IsVersionCached(getPathFromType( AssetBundleFileNames[i]), getTimeStamp(AssetBundleFileNames[i]));
				if(!isCached && !isFromStreamingAssets(i))
				{
					bundlesToDownload++;
					Utility.Log("BBB bundlesToDownload Count: " + bundlesToDownload+"--"+AssetBundleFileNames[i] + "Length: " + AssetBundleFileNames.Length);
				}
			}
			
			MainDriver.loadGameInfoInitializingTime=(int) UnityEngine.Time.time ;
			
			// GameInfo and the remaining bundles load concurrently. The routines are kept in
			// fields so they can be stopped below or from outside.
			m_readGameInfoRoutine = readGameInfoBundle();
			StartCoroutine(m_readGameInfoRoutine);
			
			
			m_readBundleRoutine = readBundle();
			StartCoroutine(m_readBundleRoutine);
			MainDriver.assetStartTime = (int) UnityEngine.Time.time ;
			
			
			
			if(!GetSharedInstance().m_bIsFromNoNetworkOfflineModePopUp && SessionManager.SharedInstance().CheckSessionExists())
			{
                // For an offline start after the opening mission, with tutorial status -1: with
                // everything already available, it offers offline mode; otherwise it shows the
                // quit popup.
                if (offline && SessionManager.SharedInstance().getCurrentTutorialStatus() == -1 && SessionManager.SharedInstance().getOpeningMissionStatus()) {
                    if (m_ptrPopupdisplay == null) {
                        if (bundlesToDownload == 0) {
                            okNativeNoInternetPopup("No Network Connectivity", "No Internet connection. The game will launch in offline mode.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_AVAILABLE);
                        } else {
                            okNativeNoInternetPopup("No Network Connectivity", "Your device needs to be connected to the internet to download required assets. The game will quit. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
                        }
                    }
				}
			}
			if (downloadStatus){
				if (m_ptrPopupdisplay == null) {
					Utility.Log("BBB  *Corrupt*");
					okNativeNoInternetPopup("Missing File!", "One or more required assets are missing and the game will close. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
				}
			}
			else{
				
				if(!offline)
				{
					// Only a freshly downloaded list overwrites the saved copy that later offline
					// starts rely on.
					PlayerPrefs.DeleteKey("UnityAssetLinks");
					PlayerPrefs.SetString("UnityAssetLinks",downloadedData.ToString());
				}
				
				// The coroutines started above must be stopped here, or they would keep trying to
				// download while the quit popup is shown.
				if(offline && bundlesToDownload != 0)
				{
					if(m_ptrPopupdisplay == null){
						if (SessionManager.SharedInstance().CheckSessionExists() && SessionManager.SharedInstance().getOpeningMissionStatus())
						{
							StopCoroutine(m_readBundleRoutine);
							StopCoroutine(m_readGameInfoRoutine);
							okNativeNoInternetPopup("Assets Not Downloaded", "Required assets haven't been downloaded owing to a connectivity error. The game will quit. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
						}
					}
				}
			}
		}
		else
		{
			if(m_ptrPopupdisplay == null){
				Utility.Log("BBB PJSONNode node error ");
				okNativeNoInternetPopup("Missing File!", "One or more required assets are missing and the game will close. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
			}
		}
	}
    /// <summary>
    /// Sound, minigame-prefab and avatar-update bundles, 13 IDs in all, are read from
    /// StreamingAssets/Tutorial/Bundles instead of the cache. They never count toward
    /// bundlesToDownload.
    /// </summary>
    public bool isFromStreamingAssets(int index)
    {
        if (index == (int)BUNDLEID.SOUND_CHALLENGE_CHARACTERCOMBACT ||
            index == (int)BUNDLEID.SOUND_NARRATION ||
			index == (int)BUNDLEID.SOUND_CHALLENGE_SPACECOMBACT ||
            index == (int)BUNDLEID.SOUND_CHALLENGE_DIPLOMACY ||
            index == (int)BUNDLEID.SOUND_CHALLENGE_ENGINEERING ||
            index == (int)BUNDLEID.SOUND_CHALLENGE_MEDICAL ||
            index == (int)BUNDLEID.SOUND_CHALLENGE_SCIENCE ||
            index == (int)BUNDLEID.SOUND_MINIGAME ||
			index == (int)BUNDLEID.SOUND_COMMON_UI ||
			index == (int)BUNDLEID.SOUND_COMMON_EXPLORATION ||
			index == (int)BUNDLEID.MINIGAME_PREFAB ||
			index == (int)BUNDLEID.AVATAR_ALIEN_PLIST_UPDATE ||
            index == (int)BUNDLEID.AVATAR_ALIEN_PNG_UPDATE)
        {
            return true;
        }
        else
            return false;
    }

	private bool assetBundleError = false;
	
	/// <summary>
	/// Set when a bundle fails, so other code knows the readBundle chain has stopped and needs
	/// restarting.
	/// </summary>
	public static bool needtoStarCoRoutineReadBundle =false;
	
	public WWW gameAssets;
	/// <summary>
	/// Starts at 1 because readGameInfoBundle loads slot 0 on its own.
	/// </summary>
	public int m_bundleLoadedCurrentIndex = 1;
	public WWW gameAssetsGameInfo;
/// <summary>
/// True only while readBundle is waiting on a request.
/// </summary>
public bool isReadBundleCoroutineInProgress=false;
	private IEnumerator m_readBundleRoutine;
	private IEnumerator m_readGameInfoRoutine;
	/// <summary>
	/// Waits for the cache system, then loads slot 0 from cache or server at its listed version. On
	/// success it hands off to MainDriver.StartinitGameInfo; on failure it shows the missing-file
	/// popup.
	/// </summary>
	private IEnumerator readGameInfoBundle() {
		while (!Caching.ready)
	   		yield return null;

		gameAssetsGameInfo = WWW.LoadFromCacheOrDownload(getPathFromType(AssetBundleFileNames[(int)BUNDLEID.GAME_INFO]),getTimeStamp(AssetBundleFileNames[(int)BUNDLEID.GAME_INFO]) );

        yield return gameAssetsGameInfo;
		if(gameAssetsGameInfo.assetBundle != null)
		{
			m_bundles[(int)BUNDLEID.GAME_INFO]= gameAssetsGameInfo.assetBundle;
			m_gameInfoBundleDownloaded = true;
			MainDriver.GetSharedInstance().StartinitGameInfo();
		}
		else if(m_ptrPopupdisplay == null){
				okNativeNoInternetPopup("Missing File!", "One or more required assets are missing and the game will close. Please try relaunching with internet connectivity.", "Ok", string.Empty, NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
		}
	}
	/// <summary>
	/// Ids at or past the end of the name list report false instead of indexing out of range.
	/// </summary>
	public bool isVersionCached(int bundleId)
	{
		if(bundleId<AssetBundleFileNames.Length)
			return Caching.IsVersionCached(getPathFromType(AssetBundleFileNames[(int)(bundleId)]), getTimeStamp(AssetBundleFileNames[(int)(bundleId)]));
		else
			return false;

	}
	/// <summary>
	/// Loads the single bundle at m_bundleLoadedCurrentIndex, then starts a new coroutine for the
	/// next index instead of looping. A successful run through 29 names therefore uses 28 links.
	/// </summary>
	private IEnumerator readBundle()
	{
		while (!Caching.ready)
	   		yield return null;
		// isBundleCached here means "no network needed": either cached at the listed version or
		// one of the StreamingAssets bundles.
		bool isBundleCached = Caching.IsVersionCached(getPathFromType(AssetBundleFileNames[m_bundleLoadedCurrentIndex]), getTimeStamp(AssetBundleFileNames[m_bundleLoadedCurrentIndex]));
		if(!isBundleCached){
			isBundleCached = isFromStreamingAssets(m_bundleLoadedCurrentIndex);
		}
			isReadBundleCoroutineInProgress = true;
			Debug.Log("BBB m_bundleLoadedCurrentIndex : "+ m_bundleLoadedCurrentIndex + " isBundleCached "+isBundleCached);
		
					if(isFromStreamingAssets(m_bundleLoadedCurrentIndex))
					{
						// Streaming bundles are opened through a file URI built from the streaming
						// path, with ".unity3d" appended.
						gameAssets = new WWW(new System.Uri(Application.streamingAssetsPath + "/Tutorial/Bundles/" + AssetBundleFileNames[m_bundleLoadedCurrentIndex]).ToString()+".unity3d");
					}
					else
					{
						gameAssets = WWW.LoadFromCacheOrDownload(getPathFromType(AssetBundleFileNames[m_bundleLoadedCurrentIndex]),getTimeStamp(AssetBundleFileNames[m_bundleLoadedCurrentIndex]));
					}
					yield return gameAssets;
				
		isReadBundleCoroutineInProgress = false;
		// Fallback progress by position: for example, index 10 gives 10 / 29 * 0.7 ≈ 0.24, so this
		// part of the bar never passes 0.7.
		float perc = (float)m_bundleLoadedCurrentIndex / (float)AssetBundleFileNames.Length * 0.7f;
		m_fLoaderPerc = perc;
		Debug.Log(m_bundleLoadedCurrentIndex + " <>>>>>>>>>>>>> "+ AssetBundleFileNames[m_bundleLoadedCurrentIndex]);
		// The index advances only when a bundle arrived. On a null bundle the loading stops at this
		// index with the quit/retry popup, once the loader is on screen; Retry requests the same
		// index again.
		if(gameAssets.assetBundle != null)
		{
			// Download-count progress is only shown for bundles that really came over the network,
			// and only while no no-network popup has been raised. Cached bundles show index-based
			// progress only when nothing needed downloading at all.
			if(!isBundleCached && !GetSharedInstance().m_bIsFromNoNetworkQuitRetryPopUp && !GetSharedInstance().m_bIsFromNoNetworkPopUp)
			{
				if(bundlesToDownload > 0){
					// Denominator is bundlesToDownload minus 0 with the current constants. For
					// example, after 2 of 5 downloads this shows 0.4 before the counter becomes 3.
					float currentPerc = (float)currentLoadingBundleCount / (float)(bundlesToDownload - ((AssetBundleFileNames.Length - 1 - MAX_COMMON_BUNDLE_FOR_MAP)));
					ProcessLoader1(currentPerc);
					currentLoadingBundleCount++;
				}
			}
			else if(bundlesToDownload <= 0)
			{
				ProcessLoader1(perc);
			}
			m_lastBundleLoaded = m_bundleLoadedCurrentIndex;
			m_bundles[m_bundleLoadedCurrentIndex] = gameAssets.assetBundle;
			// The common sound banks are handed to SoundManager as soon as their bundle arrives,
			// and the packs atlas is built once SPECIAL_PACKS is in.
			if(m_bundleLoadedCurrentIndex == (int)BUNDLEID.SOUND_COMMON_UI){
				SoundManager.SharedInstance.loadSounds(BundleDownloader.BUNDLEID.SOUND_COMMON_UI);
			}
			if(m_bundleLoadedCurrentIndex == (int)BUNDLEID.SOUND_COMMON_EXPLORATION){
				SoundManager.SharedInstance.loadSounds(BundleDownloader.BUNDLEID.SOUND_COMMON_EXPLORATION);
			}
			else if( m_bundleLoadedCurrentIndex == (int)BUNDLEID.SPECIAL_PACKS)
			{
				MainDriver.packsAtlas =Utility.instantiateAtlasFromBundle();
			}
			m_bundleLoadedCurrentIndex++;
			MainDriver.assetStartTime = (int) UnityEngine.Time.time ;
			isReadBundleCoroutineInProgress = false;
		}
		else
		{
			// The retry popup waits until MainDriver's loader UI is active.
			while(!MainDriver.GetSharedInstance().m_ptrLoaderUiRoot.activeSelf)
				yield return null;
			needtoStarCoRoutineReadBundle = true;
			okNativeNoInternetPopup("No Network Connectivity", "Required assets haven't been downloaded owing to a connectivity error.", "Retry", "Quit", NETWORK_POPUP_TYPE.NO_NETWORK_QUIT_RETRY);
			yield break;
		}
		if(m_bundleLoadedCurrentIndex < AssetBundleFileNames.Length)
		{
			m_readBundleRoutine = readBundle();
			StartCoroutine(m_readBundleRoutine);
		}
		else{
			// Completion: flags the download done, releases the last request and records in
			// persistent data that everything is cached.
			bIsDownloadComplete = true;
			m_lastBundleLoaded = -1;
			gameAssets.Dispose();
			gameAssets = null;
			// Starts a ship tutorial that was deferred until after narration, unless a ship
			// tutorial is already running.
			if(!MainDriver.g_bIsShipTutorialRunning)
			{
				if ( ChallengeIntroPopUp.shipTutorialAfterNarrationComplete){
					ChallengeIntroPopUp.shipTutorialAfterNarrationComplete = false;
					ChallengeIntroPopUp.GetSharedInstance().startShipTutorialAfterNarrationComplete();
				}
			}
			Utility.savePersistentData(Utility.PERSISTENT_KEY.allDataCashed,1);
		}

	}
	private bool _bundleLoaded = false;
	private int m_commonBundleLoadIndex = 0;
	private bool m_commonBundleLoaded = false;
	/// <summary>
	/// On-demand load of one bundle. Callers poll isBundleLoaded, which becomes true even if the
	/// request returned no bundle.
	/// </summary>
	public void loadBundle(BUNDLEID bundleID) {
		_bundleLoaded = false;
		StartCoroutine(_loadBundle(bundleID));
	}
	
	public bool isBundleLoaded() { return _bundleLoaded; }
	
	private IEnumerator _loadBundle(BUNDLEID bundleID) {
		// Local variable shadows the gameAssets field, so this does not disturb the request
		// readBundle holds.
		WWW gameAssets = WWW.LoadFromCacheOrDownload(getPathFromType(AssetBundleFileNames[(int)bundleID]),getTimeStamp(AssetBundleFileNames[(int)bundleID]) );

		yield return gameAssets;
		
		m_bundles[(int)bundleID] = gameAssets.assetBundle;
        _bundleLoaded = true;
        
        // Progress is m_commonBundleLoadIndex / 3, capped at 1. At index 0 it is 0, and
        // ProcessLoader1 still lights one block. While below 1, the loader is enabled if inactive;
        // at 1, the destroy event is sent if the loader is inactive.
        float perc = ((float)m_commonBundleLoadIndex / (3f)) * 1f;
        if (perc > 1f) perc = 1f;
		ProcessLoader1(perc);
        if (perc < 1f && !MainDriver.GetSharedInstance().IsLoaderActive())
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_LOADER);
        }
        else if (perc == 1f && !MainDriver.GetSharedInstance().IsLoaderActive())
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_LOADER);
        }
	}
	
	/// <summary>
	/// Unload(true) also unloads every asset already loaded from the bundle; the slot must be
	/// filled or this throws.
	/// </summary>
	public void releaseBundle(BUNDLEID bundleID) {
		Debug.Log("releaseBundle: " + bundleID);
		m_bundles[(int)bundleID].Unload(true);
		m_bundles[(int)bundleID] = null;

	}
	
	/// <summary>
	/// Loads slots 0 through 3 inclusive, one per coroutine: after slot 3 the index becomes 4, 4
	/// &lt;= 3 fails, and the index resets to 0 for the next run.
	/// </summary>
	private IEnumerator loadCommonBundles() {
		WWW gameAssets = WWW.LoadFromCacheOrDownload(getPathFromType(AssetBundleFileNames[m_commonBundleLoadIndex]),getTimeStamp(AssetBundleFileNames[m_commonBundleLoadIndex]) );
		
		yield return gameAssets;
		
		m_bundles[m_commonBundleLoadIndex] = gameAssets.assetBundle;
		m_commonBundleLoadIndex++;
		
		if(m_commonBundleLoadIndex <= MAX_COMMON_BUNDLE){
			StartCoroutine(loadCommonBundles());
		}
		else {
			m_commonBundleLoaded = true;
			m_commonBundleLoadIndex = 0;
		}
	}
	
	/// <summary>
	/// Drops references from SOUND_COMMON_EXPLORATION (slot 4) upward without unloading, keeping
	/// slots 0 to 3.
	/// </summary>
	private void releaseAllButCommonBundle() {
		for(int i=(int)BUNDLEID.SOUND_COMMON_EXPLORATION ; i<m_bundles.Length; i++) {
			m_bundles[i] = null;
		}
	}

	/// <summary>
	/// Linear search of bundleData by "type". If no entry matches, it returns the literal text
	/// "null" rather than a null reference.
	/// </summary>
	public string getPathFromType(string bundleype)
	{
		string path = "null";
		for(int j =0;j < bundleData.Count;j++)
		{
			if(bundleData[j]["type"].Value.Equals(bundleype))
			{
				path = bundleData[j]["file_path"].Value;
				break;
			}
		}
		return path;
	}
	
	/// <summary>
	/// The "ts" value serves as the cache version. An unlisted type gives -1; a non-numeric ts
	/// makes int.Parse throw.
	/// </summary>
	public int getTimeStamp(string bundleype)
	{

		int time = -1;
		for(int j =0;j < bundleData.Count;j++)
		{
			if(bundleData[j]["type"].Value.Equals(bundleype))
			{
				time = int.Parse(bundleData[j]["ts"].Value);
				break;
			}
		}
		return time;
	}

	public bool checkFileAvailabilityInBundle(BUNDLEID bundleID,string fileName)
	{
		return m_bundles[(int)bundleID].Contains(fileName);
	}

	/// <summary>
	/// Before the opening mission is done, non-GameInfo text is first looked up in Resources under
	/// Tutorial/Officers/plist and only falls back to the bundle when absent there.
	/// </summary>
	public TextAsset getTextAsset(BUNDLEID bundleID, string assetName) 
	{
		if (bundleID != BUNDLEID.GAME_INFO && SessionManager.SharedInstance().getOpeningMissionStatus() == false) {
			TextAsset temp = Resources.Load<TextAsset>("Tutorial/Officers/plist/" + assetName);
			if (temp != null)
				return temp as TextAsset;
		}
 		return m_bundles[(int)bundleID].Load (assetName, typeof(TextAsset)) as TextAsset;
	}

	/// <summary>
	/// No Resources fallback here; a missing asset makes the .text access throw.
	/// </summary>
	public string getTextAssetString(BUNDLEID bundleID, string assetName) 
	{
		return (m_bundles[(int)bundleID].Load(assetName, typeof(TextAsset)) as TextAsset).text;
	}

	public AssetBundle getBundle(BUNDLEID bundleID) 
	{
		return m_bundles[(int)bundleID];
	}


	/// <summary>
	/// Drops the first character and buckets the number. For example, "C1250" gives 1250, which is
	/// at least 1000 and below 1400, so the result is CHALLENGE_SET2_PNG. A code whose remainder is
	/// not an integer throws.
	/// </summary>
	public BUNDLEID getChallengeBundleFomeCode(string code){
		string subCode = code.Substring(1, code.Length - 1);
		int num = int.Parse(subCode);
		if(num < 1000){
			return BUNDLEID.CHALLENGE_SET1_PNG;
		}
		else if(num < 1400){
			return BUNDLEID.CHALLENGE_SET2_PNG;
		}
		else if(num < 2000){
			return BUNDLEID.CHALLENGE_SET3_PNG;
		}
		else
		{
			return BUNDLEID.CHALLENGE_SET4_PNG;
		}
	}
	/// <summary>
	/// The code argument is ignored; every avatar maps to the first alien set.
	/// </summary>
	public BUNDLEID getAvatarPngBundleFromCode(string code){
		return BUNDLEID.AVATAR_ALIEN_SET1_PNG;
	}
	public BUNDLEID getAvatarPlistBundleFromCode(string code){
		return BUNDLEID.AVATAR_ALIEN_SET1_PLIST;
	}
	public void RegisterEvents(){
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INCREASE_PROCESS_LOADER, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AVATAR_LOADED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MAP_LOADED, this);
	}

	public void UnRegisterEvents(){
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INCREASE_PROCESS_LOADER, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AVATAR_LOADED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MAP_LOADED, this);
	}
	
	/// <summary>
	/// data must be a boxed float, or the cast throws. INCREASE_PROCESS_LOADER sets an absolute
	/// fraction, while the avatar and map events add to m_fLoaderPerc, which readBundle leaves at
	/// most near 28 / 29 * 0.7 ≈ 0.68.
	/// </summary>
	public void Event_Handler_Callback(EventId type, object data){
		switch(type){
		case EventId.EVENT_INCREASE_PROCESS_LOADER:
			float perc = (float)data;
			ProcessLoader1(perc);
			break;
		case EventId.EVENT_AVATAR_LOADED:
			m_fLoaderPerc += (float)data;
			ProcessLoader1(m_fLoaderPerc);
			break;
		case EventId.EVENT_MAP_LOADED:
			m_fLoaderPerc += (float)data;
			ProcessLoader1(m_fLoaderPerc);
			break;
		}
	}
}
