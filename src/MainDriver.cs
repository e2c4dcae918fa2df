/*
 * Runs the game's start-up sequence and its per-frame loop from a single scene object. Start
 * copies the bundled tutorial plists and cutscene videos into persistent storage and plays the
 * splash video. initGameInfo parses the downloaded game-info text on a worker thread. Update then
 * calls initSession once to turn that parsed tree into typed lists, checks the app version against
 * the master values, and calls Init once to switch to the game scene. After OnLevelWasLoaded has
 * wired up the managers, Update ticks them in a fixed order each frame, while
 * Event_Handler_Callback moves the camera, flips the ship-view, mini-game and challenge flags, and
 * chains timers and cutscene videos; much of this state is shared with other classes through
 * public static fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Only one instance is expected; other code reaches it through GetSharedInstance. It also receives
/// EventHandler events as an IEventListener, so every id added in RegisterEvents needs a matching
/// removal in UnRegisterEvents.
/// </summary>
public class MainDriver :MonoBehaviour, IEventListener {
	
	/// <summary>
	/// Gates QuickTask.Update in the game-scene loop. It starts true, so the quick task ticks from
	/// the frame after EVENT_AVATAR_LOADED creates it.
	/// </summary>
	public static bool m_bIsQuickTask = true;
	private const float SPLASH_TIME = 60f;
	public int maxFrameRate = 100;
	private UIController  m_ptrIUIController;
	/// <summary>
	/// Created in Init. Update's game loop and OnLevelWasLoaded only do their work while this
	/// controller's current scene id is SCENE_GAME.
	/// </summary>
	public SceneController		m_ptrISceneController;
    private MiniGameManager		m_ptriMiniGameManager;
    private InputManager		m_ptrInputManager;
    private SectorManager		m_ptrSectorManager;
    public  QuickTask			m_ptrIQuickTask;
    private LevelManager		m_ptrILevelManager;
    private AssignmentManager	m_ptrIassignmentManager;
    private MapExpansions		m_ptrIMapexpansionManager;
    private SickCrewManager		m_ptrISickCrewManager;
	private HintLoopManager		m_ptrHintLoopManager;

	public ShipViewStarsController m_ptrShipViewStars;

	/// <summary>
	/// Set to 1 when EVENT_GAME_RESET arrives.
	/// </summary>
	public static  int			m_iScene;
    private float				m_fSplashScreenTimer;
    private bool				m_pauseGame;
	/// <summary>
	/// MiniGameManager.Update runs only while this is true and a manager exists;
	/// EVENT_MINIGAME_START sets it and most exit events clear it.
	/// </summary>
	public static bool			m_bisMiniGame;
	public static bool			m_bisShipView;
	/// <summary>
	/// ChallengeControl.Update runs every game-loop frame while this is true; finishing the intro
	/// challenge tutorial clears it.
	/// </summary>
	public static bool			m_bisChallenge;
	private ProtoGame			m_protoGame;
	/// <summary>
	/// Camera pose saved by SetCameraProperties just before it moves the camera away from a
	/// non-initial pose. ResetCameraToPreviousState and most panel-exit events restore it. Init
	/// seeds it with the initial position and size 2760, so a restore before any move returns to
	/// that pose.
	/// </summary>
	private Vector3				 m_ptrCampreviousPos;
	private float				 m_ptrCamOrthoPreviousPos;
	public static  int			g_iDamagedRoomsCount = 0;
	public static int			g_iPlayerLevel = 1;
	public static bool			g_bIsAnnouncementDownloaded = false;
	public static bool			g_bIsAnnouncementShown = false;
	public static bool			g_bnetworkNotAvailable = false;
	public static bool			g_bIsSessionAvailable = false;
	public static bool			g_bSessionIntialized = false;
	public static bool			g_bIsIntroChallengeCaptainsLog = false;
	private CharacterControl	m_ptrICharacterControl;
	private ExplorationControl  m_ptrIExplorationControl;
	private TutorialController  m_ptrITutorialController;
	private Shake				m_ptrIShake;

	/// <summary>
	/// The worker thread in initGameInfo fills this through a ref parameter. initSession reads its
	/// sections and then sets it to null so the parsed tree can be collected.
	/// </summary>
	private Hashtable           g_hashGameData;
	/**< All the parsed information of one game. */
	
	public static  Hashtable			g_hashEntityGroups;
	/**< contain all Group Level Object (GLO). */
		
	public  ArrayList                g_pszLevelArray;
	/**< <Levels[___]>. */

	public  Hashtable                 g_hashMasterValue;
	/*<          it contains master values                                    */

	public  Hashtable                g_hashQuest;
	/**< quest of the game                                    */
	    
	public  Hashtable                g_hashStories;
	/**< stories of the game                                    */
		
	public  Hashtable                g_hashGridInfo;
	/**< grid informtion of the ship                                    */
		
	public  Hashtable                g_hashPlayerPref;
	/**< PLayer preference                                    */
		
	public  static  ArrayList         g_pszShipTutorialInfo;
	/**< tutorial steps for first mission                                    */
		
	public  static  ArrayList         g_pszChallengeTutorialInfo;
	/**< tutorial steps for intro challenge mission                                    */
		
	public  static  ArrayList         g_pszNewChallengeTutorialInfo;
	/**< tutorial steps for new challenges                                    */

	public List<EpisodesInfo>		g_AllEpisodes;
    /// <summary>
    /// initSession allocates these lists again on each run, so a second run replaces their contents
    /// instead of appending to them.
    /// </summary>
    public List<RedAlertInfo>		g_AllRedAlerts;
    public List<AwayMissionInfo>	g_AllAwayMissions;
    public List<GridInfo>			g_AllGridInfo;
    public List<Achievements>		g_AllAchievements;
	
    public  List<string>		 m_CurrentIAP = new  List<string>();
    public  Hashtable			g_hashCurrentIAPDetails = new Hashtable ();
    public  string				m_OfferID = "-1";
    /// <summary>
    /// A video's position in this array is its id. The index is passed to playVideo as a string and
    /// comes back as parameters["index"] in the cutscene events, so reordering the array changes
    /// which branch of the cutscene switch handles each video. Index 1 is the splash video that
    /// copyToPersisent starts.
    /// </summary>
    public string[]				videosCutScene = new string[] { "WarpDrive2.mp4", "splashVideo.mp4","KrillShipDestroy.mp4","WarpDrive.mp4","WarpDrive3.mp4"};
    /// <summary>
    /// Last tutorial step sent to analytics. A value of 0 means it has not yet been seeded from
    /// SessionManager's saved count.
    /// </summary>
    public static int TutorialAnalyticsCounter=0;
    public static bool TutorialEpsiodeSuccess=false;

	/// <summary>
	/// Together with g_bIsShipTutorialRunning, this decides whether daily bonus, pause handling,
	/// offers and zoom re-enabling apply. isTutorialCompleted needs this true and the other false.
	/// </summary>
	public static bool g_bIsIntroMissionFinished;
	public static bool g_bIsShipTutorialRunning;
	public static bool m_tutorialUnderPlay = false;
	public static bool g_bHasAvatarLoadingStarted;
	public static bool loginGPServiceCallInitialy = false;
	public static bool achievementButtonNotWorking = false;
    public List<DilithiumPurchaseInfo> g_dilithiumPurchaseInfo;
	public List<GenerationInfo> g_generationPurchaseInfo;
	public List<ShipPackPurchasesStructsInfo> g_shipPackPurchaseInfo;
	
	/// <summary>
	/// Each of these timers is told apart by reference in the EVENT_TIMER_DESTROYED case and set to
	/// null once it has been handled. The bar delay is started by copyToPersisent, the assignments
	/// delay by EVENT_AVATAR_LOADED, and the offer delay by the end of the assignments delay.
	/// </summary>
	private Timer m_LoaderBarDelay;
	private Timer m_LoaderAssignmentsDelay;
	private Timer m_LoaderOfferDelay;
	
	private static bool isFBLiked =false;

    /// <summary>
    /// Parses the game-info plist off the main thread. initGameInfo polls IsAlive on it once per
    /// frame.
    /// </summary>
    private System.Threading.Thread m_GameInfoThread;
    /// <summary>
    /// Set when the update-required popup is built. The escape handling in Update then quits the
    /// app.
    /// </summary>
    public bool m_bIsFromUpdateRequiredPopUp = false;
	public UIAtlas[] roomAtlases; 

	public static UIAtlas packsAtlas;
    private string videoIndex;

    /// <summary>
    /// Set once Init has run. Until then the game loop stays idle and the download-timeout checks
    /// in Update stay active.
    /// </summary>
    private bool bInitOnce;
    /// <summary>
    /// Reference time, in whole seconds, for the download-timeout popups in Update. Each popup
    /// resets it, so the same popup does not reappear every frame.
    /// </summary>
    public static int assetStartTime = 0;

    private bool m_bGameAlreadyRated = false;

    private string m_strSavedGameVersion;
	public bool m_isFromOffer;
	public string m_OfferTitle;
	public string m_OfferCode;

	public bool m_bIsTrainingChallenge = false;
    public bool m_bCanScheduleNotifications = false;

    public GameObject m_ptrPopupdisplay;

    public Timer mapLoadTimer = null;

    public GameObject m_ptrLoaderUiRoot = null;
	private GameObject m_ptrSplashScreen = null;
    private static GameObject m_mainDriver;
    private static MainDriver m_ptrMainDriver;
    private GameObject _loader;
    private GameObject m_ptrGameUi;

    /// <summary>
    /// Set when the splash video finishes before the UI controller exists.
    /// EVENT_START_INTRO_CHALLENGE_TUTORIAL then plays the tutorial video itself.
    /// </summary>
    public bool playingFromFirstTutorial;
    public bool playedVideoAlready;
    /// <summary>
    /// Once the update-required popup has been shown, this makes Update return early on every later
    /// frame.
    /// </summary>
    private bool blockUpdateCall;
    /// <summary>
    /// Makes sure initSession is called only once from Update, even though its own completion flag
    /// is set only at the end of that call.
    /// </summary>
    private bool callInitSessionOnce;
    /// <summary>
    /// Set when the offer delay timer ends. Only after that does the game loop try to show
    /// announcements or the startup assignments panel.
    /// </summary>
    private bool m_displayOffers;

    // Music bundle items
    public static List<AssetBundle> m_soundBundles = new List<AssetBundle>();
    /// <summary>
    /// readChallengeMusicSoundBundle fills this with one bundle per ChallengeTypeSounds entry, in
    /// array order.
    /// </summary>
    public static List<AssetBundle> m_challengeSoundBundle = new List<AssetBundle>();
    public  MediaPlayerBehavior m_mediaPlayerObj;

    public static bool BundleDownloadError = false;

    //Native X
    private GameObject m_NativXHandler;

    public bool gameUpdateAvailable = false;

    /// <summary>
    /// The first call finds the scene object named "MainDriver" and caches its component in both
    /// static fields. The object must exist in the scene: otherwise the lookup yields null and the
    /// GetComponent call throws.
    /// </summary>
    public static MainDriver GetSharedInstance()
    {
		if (m_ptrMainDriver == null)
		{
			m_mainDriver = GameObject.Find("MainDriver");
            m_ptrMainDriver = m_mainDriver.GetComponent<MainDriver>();
        }
		return m_ptrMainDriver;
    }
    /// <summary>
    /// Running GetSharedInstance here sets m_mainDriver, which copyToPersisent uses when the splash
    /// video finishes copying.
    /// </summary>
    private void initialize()
    {
        GetSharedInstance();
    }

    /// <summary>
    /// Copies one bundled file into persistent storage. The file is loaded through a URI built from
    /// its path, and the coroutine waits until the load completes. The splash video additionally
    /// starts playing here. The m_mainDriver field it touches is already set at that point: the
    /// coroutine resumes only after its first yield, and by then Start has finished running
    /// initialize.
    /// </summary>
    IEnumerator copyToPersisent(string pathTo, string fileName)
    {
        WWW www = new WWW(new System.Uri(fileName).ToString());
        yield return www;
        FileInfo info = new FileInfo(pathTo);
        // An existing copy is kept, so a file that is already in persistent storage is never
        // overwritten by the bundled version.
        if (!info.Exists)
        {
            File.WriteAllBytes(pathTo, www.bytes);
        }
        // The splash video is matched by file name. Playback starts only after its copy step, so
        // the splash appears once this particular load has finished, whatever the order of the
        // other copies.
        if(Utility.getFileName(fileName).Equals(videosCutScene[1]))
        {
            // ImmersiveModeEnabler is added to the MainDriver object right before the splash video
            // plays.
            m_mainDriver.AddComponent<ImmersiveModeEnabler>();

            Utility.Log(" PPP Maindriver 3");
            MediaPlayer.getInstance().playVideo(videosCutScene[1], "1",m_mediaPlayerObj, false);
            // When this 0.25 s timer ends, the EVENT_TIMER_DESTROYED case shows the loader's
            // center anchor, which brings the loader bar back under the splash.
            m_LoaderBarDelay = TimerController.SharedInstance().AddTimer(0.25f, Const.NOTIFICATION_TYPE.NONE, null);
            Utility.Log("Timer Started");
        }

    }
    /// <summary>
    /// Awake runs before Start, so DownloadContentManager has the device's unique id as its user id
    /// before anything in Start runs.
    /// </summary>
    public void Awake()
    {
        DownloadContentManager.getInstance().setSKUserID(SystemInfo.deviceUniqueIdentifier.ToString());
    }
	/// <summary>
	/// The order matters. Listeners are registered before any coroutine can start the splash timer.
	/// The folders exist before files are written into them. initialize sets m_mainDriver before
	/// any copy coroutine can resume.
	/// </summary>
	void Start () {

        m_NativXHandler = GameObject.Find("NativeXHandler");
        DontDestroyOnLoad(m_NativXHandler);
        
        // The player-preference table starts empty on each launch.
        g_hashPlayerPref = new Hashtable();
        // Package info arrives asynchronously. Until OnPackageInfoLoaded runs, the version getters
        // return "1.0".
        LoadAppInfo();
        Analytics.Instance.onSessionStart(Analytics.ANALYTICS_TYPE.ALL_ANALYTICS);
        RegisterEvents();

        // File.WriteAllBytes does not create missing folders, so both target folders are created
        // before the copy coroutines write into them.
        Directory.CreateDirectory(Application.persistentDataPath + "/cutscene");
        Directory.CreateDirectory(Application.persistentDataPath + "/Tutorial");

        // The seven copies run as separate coroutines. Each finishes after its own load, in no
        // fixed order relative to the others.
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/Tutorial/ChallengeTutorial_SpaceCombat.plist", Application.streamingAssetsPath + "/Tutorial/ChallengeTutorial_SpaceCombat.plist"));
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/Tutorial/TutorialSteps.plist", Application.streamingAssetsPath + "/Tutorial/TutorialSteps.plist"));
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/Tutorial/NewChallenge_Tutorial.plist", Application.streamingAssetsPath + "/Tutorial/NewChallenge_Tutorial.plist"));

        // Besides copying, this call starts splash playback once the splash video is on disk.
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/cutscene/" + videosCutScene[1], Application.streamingAssetsPath + "/" + videosCutScene[1]));
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/cutscene/" + videosCutScene[0], Application.streamingAssetsPath + "/" + videosCutScene[0]));
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/cutscene/" + videosCutScene[2], Application.streamingAssetsPath + "/" + videosCutScene[2]));
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/cutscene/" + videosCutScene[3], Application.streamingAssetsPath + "/" + videosCutScene[3]));
        StartCoroutine(copyToPersisent(Application.persistentDataPath + "/cutscene/" + videosCutScene[4], Application.streamingAssetsPath + "/" + videosCutScene[4]));

        initialize();
        
        // The loader UI root, whose child paths are reused later to switch the splash image, the
        // loader bar and the black background on and off.
        m_ptrLoaderUiRoot = GameObject.Find("Root");

        // The splash child gets a SpriteRenderer with the splash image and a fixed non-uniform
        // scale.
        m_ptrSplashScreen = m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject;
        m_ptrSplashScreen.AddComponent<SpriteRenderer>();
        m_ptrSplashScreen.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Images/splashScreen_iPad");
        m_ptrSplashScreen.transform.localScale = new Vector3(1.667f, 1.3f, 1);
       
        m_mediaPlayerObj = GetComponent<MediaPlayerBehavior>();

        // The loader root survives scene loads. It is destroyed only by
        // DestroyLoaderAfterLoadingCompleted and otherwise just hidden or shown through
        // SetActiveLoader.
        DontDestroyOnLoad(m_ptrLoaderUiRoot);

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Cancels the one-hour and 24-hour reminders that OnApplicationQuit scheduled at the end
        // of the previous session.
        Utility.cancleNotification(Const.NOTIFICATION_HOUR_1_ID.ToString());
        Utility.cancleNotification(Const.NOTIFICATION_HOUR_24_ID.ToString());
    }
	
    /// <summary>
    /// Index 0 holds the version name, 1 the version code and 2 the package name. All three are
    /// null until OnPackageInfoLoaded fills them.
    /// </summary>
    public static  string[] packageInfo = new string[3];
    /**
     * @brief This function returns the current version of the game.
     */
    public string GetAppCurrentVersion()
    {
        // Before the package info arrives this falls back to "1.0".
        // SetGameUpdateAvailabilityStatus would then compare "1.0" against the master version
        // list.
        if (packageInfo[0] != null)
        {
            return packageInfo[0];
        }
        return "1.0";
    }
	/**
	* @brief This function returns the apps current version code
	*/
	public string GetAppCurrentVersionCode()
	{
        // Falls back to "1.0" in the same way until the package info has been loaded.
        if (packageInfo[1] != null)
        {
            return packageInfo[1];
        }
        return "1.0";
	}
	/**
	* @brief This function loads information about the app
	*/
	void LoadAppInfo(){
        // The listener is added before LoadPackageInfo is called, so the loaded event is caught
        // even if it is raised during that call.
        SA_Singleton<AndroidAppInfoLoader>.instance.addEventListener(AndroidAppInfoLoader.PACKAGE_INFO_LOADED, OnPackageInfoLoaded);	
		SA_Singleton<AndroidAppInfoLoader>.instance.LoadPackageInfo();
        Utility.getAdvertisingID();
	}
	/**
	* @brief This function is called when database processing of app info is done so the 
	* data can be used on Android platform.
	*/
	void OnPackageInfoLoaded() {
		// Removes itself first, so only the first package-info load is handled.
		SA_Singleton<AndroidAppInfoLoader>.instance.removeEventListener(AndroidAppInfoLoader.PACKAGE_INFO_LOADED, OnPackageInfoLoaded);	

        packageInfo[0] = SA_Singleton<AndroidAppInfoLoader>.instance.PacakgeInfo.versionName;
		packageInfo[1] = SA_Singleton<AndroidAppInfoLoader>.instance.PacakgeInfo.versionCode;
		packageInfo[2] = SA_Singleton<AndroidAppInfoLoader>.instance.PacakgeInfo.packageName;
        Debug.Log(" <OnPackageInfoLoaded> " + packageInfo[0]);
        Debug.Log(" <OnPackageInfoLoaded> " + packageInfo[1]);
        Debug.Log(" <OnPackageInfoLoaded> " + packageInfo[2]);
        // Shows "v" followed by the version name on the bundle downloader's version label; for
        // example, a version name of 2.1 is shown as "v2.1".
        BundleDownloader.GetSharedInstance()._versionText.GetComponent<UILabel>().text = "v" + packageInfo[0];
	}
	/**
	* @brief This function checks the current version of app with the version available in master values.
	* If the current version is not the latest version, it asks user to change to new version to
	* play the game.
	*/
	private bool SetGameUpdateAvailabilityStatus()
	{
		string appCurrentVersion = GetAppCurrentVersion();

        string masterVersion = g_hashMasterValue["version"].ToString();

        // The master "version" value is a comma-separated list of accepted versions, and a match
        // with any entry after trimming counts as up to date. Example: master "1.4, 1.5" with app
        // version "1.5" splits into "1.4" and " 1.5"; trimming makes the second one match, so the
        // result is false. App version "1.3" matches neither entry and yields true.
        string[] resultArray = masterVersion.Split(',');
        // default value is we consider is not updated
		gameUpdateAvailable = true;
        for (int i = 0; i < resultArray.Length; i++)
        {
            if (resultArray[i].Trim().Equals(appCurrentVersion))
            {
                gameUpdateAvailable = false;
                break;
            }
        }
       // The result is also stored in gameUpdateAvailable. On the next frame, Update sees that
       // flag and builds the update-required popup.
       return gameUpdateAvailable;
	}
    /// <summary>
    /// Reuses the no-network popup prefab as an update-required popup. It hides the bundle
    /// downloader's loader and loading text, attaches the popup under Root's center anchor, writes
    /// the two button labels, the title and the message, and wires only the OK button. The negative
    /// label is written, but no click handler is added for it.
    /// </summary>
    public void createUpdateAvailablePopup(string title,string message,string positiveAction,string negativeAction)
    {
        // The escape handling in Update checks this flag and quits the app while this popup is up.
        m_bIsFromUpdateRequiredPopUp = true;
        BundleDownloader.GetSharedInstance()._loader.SetActive(false);
        BundleDownloader.GetSharedInstance()._loadingText.SetActive(false);

        GameObject m_ptrAlertPopup = GameObject.Find("Root").transform.FindChild("Camera/Panel").gameObject;
        GameObject m_ptrAlertPopupCenter = GameObject.Find("Root").transform.FindChild("Camera/Panel/Anchor - Center").gameObject;
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1.0f, false, 1, -1);
         m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/PopupTypeNoNetwork");
        m_ptrPopupdisplay.transform.parent = m_ptrAlertPopupCenter.transform;
        m_ptrPopupdisplay.transform.localScale = Vector3.one;
        m_ptrPopupdisplay.transform.localPosition =  Const.POPUP_NO_NETWORK_POSITION ;
        // Depth 4 determines where this panel is drawn relative to the other UI panels.
        m_ptrPopupdisplay.GetComponent<UIPanel>().depth = 4;
       
        
        m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
        m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
        m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
        // The current-level label from the prefab is blanked so that only the title and message
        // show.
        m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
        m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;

        // The EventDelegate finds its handler by method name on the NoNetworkPopUpAction component
        // of Camera/Panel, so that name has to match a method there.
        EventDelegate noNetworkPopup = new EventDelegate(m_ptrAlertPopup.GetComponent<NoNetworkPopUpAction>(), "OnClickUpdateAvailablePopUpYes");
        m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add(noNetworkPopup);
    }
    /**
	 * @brief This function destroys the loader after loading is completed.
	 */
    void DestroyLoaderAfterLoadingCompleted()
    {
        Destroy(m_ptrLoaderUiRoot);
        GameObject GameUi = GameObject.Find("GameUI");
        GameUi.transform.GetChild(0).gameObject.SetActive(true);
    }


    /**
	 * @brief This function activates loader, if flag is true otherwise destroys, if already 
	 * not null.
	 */
    void SetActiveLoader(bool flag = false)
    {

        if (flag == false && BundleDownloader.GetSharedInstance().m_ptrPopupdisplay != null && BundleDownloader.GetSharedInstance().m_ptrPopupdisplay.activeSelf)
        {
            Destroy(BundleDownloader.GetSharedInstance().m_ptrPopupdisplay);
            BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkPopUp = false;
            BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkOfflineModePopUp = false;
            BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkQuitRetryPopUp = false;
           
        }

        // GameUI's first child is switched on whether the loader is being shown or hidden.
        m_ptrLoaderUiRoot.SetActive(flag);

        GameObject GameUi = GameObject.Find("GameUI");
        GameUi.transform.GetChild(0).gameObject.SetActive(true);
    }
    /**
	 * @brief This function initialiZes the session.
	 */
    private int initSessionState = -1;
    /// <summary>
    /// Turns the parsed game-info tree into the shared tables and typed lists. Update calls it
    /// once, after initGameInfo reports success. If the parse left g_hashGameData null, the section
    /// fields keep their earlier values and the loops below read from those. Besides the lists, it
    /// registers achievements with SessionManager, loads the tutorial steps and starts IAP and
    /// video-ad setup.
    /// </summary>
    public void initSession()
    {
        // Records the start time in whole seconds since launch.
        loadSessionInitializingTime = (int)Time.time;
        SessionManager.SharedInstance().init();
        initSessionState = 0;
        if (!object.ReferenceEquals(g_hashGameData, null))
        {
            // Each section is pulled out with an "as" cast. A missing or wrongly typed section
            // therefore becomes null here, and the failure shows up later in the loop that reads
            // it.
            g_hashEntityGroups = (g_hashGameData["entityDict"] as Hashtable);
            initSessionState = 1;
            g_pszLevelArray = g_hashGameData["levelArray"] as ArrayList;
            initSessionState = 2;

            g_hashMasterValue = g_hashGameData["masterValue"] as Hashtable;
            initSessionState = 3;
            g_hashQuest = g_hashGameData["quest"] as Hashtable;
            initSessionState = 4;
            g_hashStories = g_hashGameData["stories"] as Hashtable;
            initSessionState = 5;

            g_hashGridInfo = g_hashGameData["gridInfo"] as Hashtable;
            initSessionState = 6;
        }


        g_AllEpisodes = new List<EpisodesInfo>();
        g_AllRedAlerts = new List<RedAlertInfo>();
        g_AllAwayMissions = new List<AwayMissionInfo>();
        // Each entity group is a table whose "entities" entry maps keys to entity tables. The list
        // order follows Hashtable enumeration, not the order in the file.
        foreach (DictionaryEntry entity in (Hashtable)((Hashtable)g_hashEntityGroups["oc11"])["entities"])
        {
            g_AllEpisodes.Add(new EpisodesInfo(entity.Value as Hashtable));
        }
        foreach (DictionaryEntry entity in (Hashtable)((Hashtable)g_hashEntityGroups["oc12"])["entities"])
        {
            g_AllRedAlerts.Add(new RedAlertInfo(entity.Value as Hashtable));
        }
        foreach (DictionaryEntry entity in (Hashtable)((Hashtable)g_hashEntityGroups["oc13"])["entities"])
        {
            g_AllAwayMissions.Add(new AwayMissionInfo(entity.Value as Hashtable));
        }
        g_AllGridInfo = new List<GridInfo>();
        // The foreach casts every grid-info value to Hashtable, so a value of any other type
        // throws here.
        foreach (Hashtable gridInfo in g_hashGridInfo.Values)
        {
            g_AllGridInfo.Add(new GridInfo(gridInfo));
        }

        g_AllAchievements = new List<Achievements>();
		Hashtable  achievementsList = (Hashtable)((Hashtable)g_hashEntityGroups["oc106"])["entities"];
        // Each achievement is registered with SessionManager as soon as it is added, by taking the
        // last element of the list.
        foreach (string achievementKey in achievementsList.Keys)
        {
            g_AllAchievements.Add(new Achievements(achievementsList[achievementKey] as Hashtable));
            SessionManager.SharedInstance().AddToAchievementDetailsDic(g_AllAchievements[g_AllAchievements.Count - 1]);
        }
		
        initSessionState = 7;
        g_dilithiumPurchaseInfo = new List<DilithiumPurchaseInfo>();
        Hashtable dilithiumInfo = (Hashtable)((Hashtable)g_hashEntityGroups["oc82"])["entities"];
        foreach (string dilithiumInfoKey in dilithiumInfo.Keys)
        {
            // Only entries whose "iapidentifier" is non-blank after trimming become purchase
            // items. An identifier of "   " trims to length 0 and is skipped, and an entry without
            // the key throws when ToString is called on null.
            if (((Hashtable)dilithiumInfo[dilithiumInfoKey])["iapidentifier"].ToString().Trim().Length > 0 )
            {
              
                g_dilithiumPurchaseInfo.Add(new DilithiumPurchaseInfo(dilithiumInfo[dilithiumInfoKey] as Hashtable));
              
            }
        }


        g_generationPurchaseInfo = new List<GenerationInfo>();
        Hashtable generationInfo = (Hashtable)((Hashtable)g_hashEntityGroups["oc89"])["entities"];
        foreach (string generationInfoKey in generationInfo.Keys)
        {
            // Same rule as the dilithium list: only entries with a non-blank "iapidentifier" are
            // kept.
            if (((Hashtable)generationInfo[generationInfoKey])["iapidentifier"].ToString().Trim().Length > 0)
            {
                g_generationPurchaseInfo.Add(new GenerationInfo(generationInfo[generationInfoKey] as Hashtable));
            }
        }

		g_shipPackPurchaseInfo = new List<ShipPackPurchasesStructsInfo>();
		Hashtable shipPackInfo = (Hashtable)((Hashtable)g_hashEntityGroups["oc128"])["entities"];
		foreach (string shipPackInfoKey in shipPackInfo.Keys)
		{
			// Same rule as the two purchase lists above: only entries with a non-blank
			// "iapidentifier" are kept.
			if (((Hashtable)shipPackInfo[shipPackInfoKey])["iapidentifier"].ToString().Trim().Length > 0)
			{
				g_shipPackPurchaseInfo.Add(new ShipPackPurchasesStructsInfo(shipPackInfo[shipPackInfoKey] as Hashtable));
			}
		}

		initSessionState = 8;
		
        initSessionState = 9;
        Utility.Log(" <m_initializeGameInfoSuccessful set to   ()> " + BundleDownloader.GetSharedInstance().m_gameInfoBundleDownloaded);
        // Drops the parsed tree; from here on only the extracted sections and lists are kept.
        g_hashGameData = null;
        
        initSessionState = 11;
        // From the next Update on, the session counts as ready. The remaining steps still run
        // inside this same call.
        g_bSessionIntialized = true;
        // Tutorial step lists are loaded only after the session is ready, and only here.
        LoadTutorialInfo();
        ST_GPIAP.getInstance().init();
        AdQueueController.SharedInstance().initializeDataForVideoAds();
        // Any stored value other than -1 marks the page as already liked for this session.
        if (Utility.getPersistentIntData(Utility.PERSISTENT_KEY.userFBPageLike) != -1)
        {
           SessionManager.SharedInstance().SetFacebookLikeStatus(true);
        }
		

	}
	public static int loadGameInfoInitializingTime = 0;
	public static int loadSessionInitializingTime = 0;
    /// <summary>
    /// Public entry point for starting the game-info parse. When the parse ends, the coroutine sets
    /// the downloader flag that Update polls before calling initSession.
    /// </summary>
    public void StartinitGameInfo()
    {
        StartCoroutine(initGameInfo());
    }
    IEnumerator initGameInfo()
    {
        Utility.Log(" ----------------------------------------    init game inifi called ");
        // The bundle text is read on the main thread. Only PListManager.ParsePListText runs on the
        // worker.
        string gameInfo = BundleDownloader.GetSharedInstance().getTextAssetString(BundleDownloader.BUNDLEID.GAME_INFO, "RefinedGameInfo_gen");
       
            m_GameInfoThread = new System.Threading.Thread(delegate()
           {
               // The worker writes g_hashGameData through the ref parameter. The main thread does
               // not read the field until the polling loop below sees the thread end.
               PListManager.ParsePListText(gameInfo, ref g_hashGameData);
           });
           m_GameInfoThread.Start();
           // Yields once per frame instead of blocking, so the loader keeps animating while the
           // parse runs.
           while (m_GameInfoThread.IsAlive)
            {
                Utility.Log("BBB initGameInfo m_GameInfoThread return from hewre  ");
                yield return null;
            }
        
        // Update watches this flag and calls initSession on the first frame it sees it set.
        BundleDownloader.GetSharedInstance().m_initializeGameInfoSuccessful = true;
    }
    public bool isTutorialCompleted()
    {
        // True only when the intro mission is finished and the ship tutorial is not running.
        return(g_bIsIntroMissionFinished && !g_bIsShipTutorialRunning);
    }
    /// <summary>
    /// Parses the three tutorial plists under the game data path and keeps one top-level array from
    /// each: "TutorialSteps", "IntroChallengeTutorial" and "newChallengeTutorial". The empty
    /// ArrayList created first is replaced by the cast result, which is null if the key is missing
    /// or is not an array.
    /// </summary>
    void LoadTutorialInfo()
    {
        g_pszShipTutorialInfo = new ArrayList();
        Hashtable shipTutorialMissionInfo = new Hashtable();
        string filePath = DownloadContentManager.getGameDataPath() + "/Tutorial/TutorialSteps.plist";
        PListManager.ParsePListFile(filePath, ref shipTutorialMissionInfo);
        g_pszShipTutorialInfo = shipTutorialMissionInfo["TutorialSteps"] as ArrayList;

        g_pszChallengeTutorialInfo = new ArrayList();
        Hashtable challengeTutorialMissionInfo = new Hashtable();
        string filePathCT = DownloadContentManager.getGameDataPath() + "/Tutorial/ChallengeTutorial_SpaceCombat.plist";
        PListManager.ParsePListFile(filePathCT, ref challengeTutorialMissionInfo);
        g_pszChallengeTutorialInfo = challengeTutorialMissionInfo["IntroChallengeTutorial"] as ArrayList;

        g_pszNewChallengeTutorialInfo = new ArrayList();
        Hashtable newChallengeTutorialMissionInfo = new Hashtable();
        string filePathNCT = DownloadContentManager.getGameDataPath() + "/Tutorial/NewChallenge_Tutorial.plist";
        PListManager.ParsePListFile(filePathNCT, ref newChallengeTutorialMissionInfo);
        g_pszNewChallengeTutorialInfo = newChallengeTutorialMissionInfo["newChallengeTutorial"] as ArrayList;

    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Clearing the achievement timestamp and flag stops Update's five-second re-login from
        // firing after a focus change.
        ST_GPAchievements.googleAchievementHackTime = 0;
        ST_GPAchievements.showGoogleAchievementUINow = false;
        
        appisFocus = focusStatus;
        // The ship tutorial forces orthographic size 100. The check that follows runs second, so
        // an active challenge, episode or away mission wins with size 2760.
        if (g_bIsShipTutorialRunning)
        {
            Camera.main.orthographicSize = 100;
        }
        if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null || EpisodeControl.SharedInstance().GetCurrentEpisode() != null || AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
        {
            Camera.main.orthographicSize = 2760;
        }

        // Regaining focus asks the game loop to recheck the daily bonus and reload the ad values
        // on its next frame in the game scene.
        if (focusStatus)
        {
            doUpdateDailyBonus = true;
        }
    }
	
	/// <summary>
	/// Acts only in the Normal UI state, after the intro mission and outside the ship tutorial.
	/// Either branch allows the daily bonus to show. A changed date also hides an open bonus panel
	/// and resets the bonus state to None. The request flag is cleared in every case.
	/// </summary>
	private void updateDailyBonus(){
        if (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.Normal && !g_bIsShipTutorialRunning && g_bIsIntroMissionFinished)
        {
            DailyBonusManager.GetSharedInstance().m_CanShowDailyBonus = true;
            DailyBonusManager.GetSharedInstance().CheckDailyBonus();
            if (DailyBonusManager.GetSharedInstance().m_bDailyBonusDateChanged)
            {
                if (DailyBonusManager.GetSharedInstance().dailyBonusPanel != null)
                {
                    DailyBonusManager.GetSharedInstance().dailyBonusPanel.SetActive(false);
                }
                DailyBonusManager.m_eCurDailyBonusState = DailyBonusManager.EDailyBonus.None;
                Utility.Log("Day Changed.....");
            }
            else
            {
                DailyBonusManager.GetSharedInstance().m_CanShowDailyBonus = true;
                Utility.Log("Not Changed.....");
            }
        }
		doUpdateDailyBonus = false;
	}

    void OnApplicationQuit()
    {
        // Quitting while the loader is still visible is logged as a "QuitLoading" event.
        if (m_ptrLoaderUiRoot != null && m_ptrLoaderUiRoot.activeSelf)
        {
          Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "QuitLoading", null);
        }
        Analytics.Instance.onSessionEnd(Analytics.ANALYTICS_TYPE.ALL_ANALYTICS);
       // Reminders fire after 3600 s (1 hour) and 86400 s (24 hours). Each carries the current
       // level's assignment count as text.
       // Before the loader goes there is nothing to remind of (and no assignments to count).
       if (!m_bCanScheduleNotifications)
       {
           return;
       }
       // The count comes from the assignments of the level the HUD currently shows.
       Utility.scheduleNotification(Const.NOTIFICATION_TYPE.HOUR_1, 3600, AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel()).Count.ToString(),Const.NOTIFICATION_HOUR_1_ID.ToString());
       Utility.scheduleNotification(Const.NOTIFICATION_TYPE.HOUR_24, 86400, AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel()).Count.ToString(), Const.NOTIFICATION_HOUR_24_ID.ToString());		
	}    
    bool appisFocus;
	bool doUpdateDailyBonus = false;

    /// <summary>
    /// Fixes the camera size as OnApplicationFocus does. During the intro or the ship tutorial it
    /// does nothing more. On pause, it presses the pause button of whichever challenge menu matches
    /// the running challenge. On resume, it asks the game loop to recheck the like status.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
	{
        ST_GPAchievements.googleAchievementHackTime = 0;
        ST_GPAchievements.showGoogleAchievementUINow = false;
        Debug.Log(" OnApplicationPause "+pauseStatus);
        if (g_bIsShipTutorialRunning)
        {
            Camera.main.orthographicSize = 100;
        }

        if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null || EpisodeControl.SharedInstance().GetCurrentEpisode() != null || AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
        {
            Camera.main.orthographicSize = 2760;
        }

        // Neither pausing the challenge nor the like recheck runs until the intro is done and the
        // ship tutorial is not running.
        if (!g_bIsIntroMissionFinished || g_bIsShipTutorialRunning)
        {
            return;
        }
        if (pauseStatus)
        {

            // Acts only when a challenge is running, is not already paused, and has a cube
            // manager.
            if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null && !ChallengeControl.SharedInstance().GetCurrentChallenge().GetIsPaused() && ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager () != null)
            {
                // Scenarios_1_5_0 challenges use the ChallengeUI2014 menus, and every other
                // scenario type uses the ChallengeUI menus. In each pair, the training flag picks
                // the 1_x_3 menu over the 1_x_0 menu.
                if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetScenario().GetType() == typeof(Scenarios_1_5_0))
                {
                    if (m_bIsTrainingChallenge)
                    {
                        UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_3.GetComponent<ChallengeUI2014>().OnClickPause();
                    }
                    else
                    {
                        UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0.GetComponent<ChallengeUI2014>().OnClickPause();
                    }
                }
                else
                {
                    if (m_bIsTrainingChallenge)
                    {
                        UIController.GetSharedInstance().m_ptrChallengeMenu_1_4_3.GetComponent<ChallengeUI>().PauseButton();
                    }
                    else
                    {
                        UIController.GetSharedInstance().m_ptrChallengeMenu_1_4_0.GetComponent<ChallengeUI>().PauseButton();
                    }

                }
            }
        }
		else
		{
			// The recheck runs on the next game-loop frame, through facebookLikeStatusUpdate.
			doUpdateFacebookLikeStatus = true;
		}
	}
	bool doUpdateFacebookLikeStatus = false;
	/// <summary>
	/// Acts only when the like was requested from the holodeck popup and is not already recorded. A
	/// confirmed like sets the static flag, stores the status, unlocks the holodeck and shows a
	/// congratulation popup. A failed check clears the request and stores false. The
	/// deferred-request flag is cleared on every path.
	/// </summary>
	public void facebookLikeStatusUpdate()
	{
		if(UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike && !SessionManager.SharedInstance().GetFaceboolLikeStatus() )
		{
			if(ST_FB.getInstance().IsInitilazed() && ST_FB.getInstance().CheckLike())
			{
				Utility.Log("<------FB Liked------>");
                isFBLiked = true;
				SessionManager.SharedInstance().SetFacebookLikeStatus(true);
                UIController.GetSharedInstance().isHolodeckUnlock = true;
				UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike = false;
				UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
				UIController.GetSharedInstance().GetPopupSharedInstance().Init();
				UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopupForFBLike("Congratulations!", "You successfully liked Trexels facebook page.", "Ok", string.Empty);
			}
			else
			{
				UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike = false;
				SessionManager.SharedInstance().SetFacebookLikeStatus(false);
			}
		}
		doUpdateFacebookLikeStatus= false;
	}

    /// <summary>
    /// True only after a like has been confirmed during this run; the value is not loaded from
    /// storage.
    /// </summary>
    public static bool IsFBLiked() {
        return isFBLiked;
    }
    /// <summary>
    /// Runs once from Update, after the session is ready and the version check passes. It reads the
    /// stored rating flag, keeps this object across scene loads, switches to the game scene, seeds
    /// the saved camera pose, initialises the native popups and cancels all pending local
    /// notifications.
    /// </summary>
    void Init()
    {
		// Create folders needed
		if (!Directory.Exists (Application.persistentDataPath + "/ScreenShots")) {
			Directory.CreateDirectory(Application.persistentDataPath + "/ScreenShots");
		}

        // A stored 1 means rated. Without the key the flag stays false.
        if (PlayerPrefs.HasKey("AlreadyRated"))
        {
            m_bGameAlreadyRated = PlayerPrefs.GetInt("AlreadyRated") == 1;
        }

        // Without this the driver would be destroyed by the scene switch below, and so would the
        // game loop it runs.
        DontDestroyOnLoad(gameObject);
        

        m_ptrISceneController = new SceneController();
        // Update's game loop and OnLevelWasLoaded both key on SCENE_GAME, so the scene controller
        // must exist and be switched before they do any work.
        m_ptrISceneController.SwitchScene(SceneID.SCENE_GAME);
		m_ptrGameUi = GameObject.Find ("GameUI");
		// Seeds the saved camera pose with the initial position and size 2760. A restore before
		// any move then returns there.
		m_ptrCamOrthoPreviousPos = 2760f;
		m_ptrCampreviousPos = Const.v3InitCameraPos;
		m_ptrILevelManager = LevelManager.SharedInstance();

        //Init the iphone popups
		NativePopups.GetSharedInstance().Init ();
        RegisterEvents();
		//Remove the local notifications that are scheduled yesterday
		Utility.cancleAllNotification ();
    }

    public bool IsLoaderActive()
    {
        // Reads the loader root's own active flag, which SetActiveLoader toggles.
        return m_ptrLoaderUiRoot.activeSelf;
    }
    /// <summary>
    /// Creates the ProtoGame only once per driver. OnLevelWasLoaded calls this on every load, but
    /// later calls return early.
    /// </summary>
    public void StartLevel()
    {
        if (m_protoGame != null)
        {
            return;
        }
        m_protoGame = new ProtoGame();
    }

    /// <summary>
    /// Reveals the splash, pushes the loader bar to 0.95, enables camera drag and starts a timer of
    /// timeGap seconds; the EVENT_TIMER_DESTROYED case finishes map setup when that timer ends.
    /// Nothing happens once the loader root is gone.
    /// </summary>
    public void CreateMap(float timeGap)
    {
        if (m_ptrLoaderUiRoot != null)
        {
            // Setting this flag keeps the EVENT_MAP_CREATED case from calling CreateMap again.
            g_bHasAvatarLoadingStarted = true;
            m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
            m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(true);
            m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(false);
            Utility.Log("AAA Black 345 FALSE");
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER, (float)0.95);

            Camera.main.GetComponent<ViewDrag>().enabled = true;
            mapLoadTimer = TimerController.SharedInstance().AddTimer(timeGap, Const.NOTIFICATION_TYPE.NONE, null);

            // Appends to the map's current capabilities only the ship capabilities that are
            // flagged is_default.
            for (int i = 0; i < UIController.GetSharedInstance().m_pszShipCapabilites.Count; i++)
            {
                if (UIController.GetSharedInstance().m_pszShipCapabilites[i].is_default == true)
                {
                    Map.GetSharedInstance().m_pszCurrentShipCapabilities.Add(UIController.GetSharedInstance().m_pszShipCapabilites[i]);
                }
            }
        }
    }
    public void ResetCameraToPreviousState()
    {
        // Restores the saved pose with pinch-zoom enabled.
        SetCameraProperties(m_ptrCampreviousPos, m_ptrCamOrthoPreviousPos, true);
    }
    public void SetCameraToCurrentState()
    {
        // Passes the camera's current pose, which saves that pose and leaves the camera in place
        // with zoom disabled.
        SetCameraProperties(Camera.main.transform.localPosition, Camera.main.orthographicSize, false);
    }
    /// <summary>
    /// Saves the current pose before moving, unless the camera sits exactly at the initial position
    /// with size 2760. Example: a camera at size 1200 is moved to the initial pose, so 1200 and its
    /// position are saved and the next restore returns there. Moving again from the initial pose
    /// leaves the saved 1200 untouched. zoomPinch turns the Zoom component on or off.
    /// </summary>
    public void SetCameraProperties(Vector3 camPos , float camOthroSize , bool zoomPinch)
    {
        if (Const.v3InitCameraPos != Camera.main.transform.localPosition || Camera.main.orthographicSize != 2760f)
        {
            m_ptrCampreviousPos = Camera.main.transform.localPosition;
            m_ptrCamOrthoPreviousPos = Camera.main.orthographicSize;
        }
        Camera.main.transform.localPosition = camPos;
        Camera.main.GetComponent<Zoom>().enabled = zoomPinch;
        Camera.main.orthographicSize = camOthroSize;

        // During the first three ship-tutorial steps (counts 0 to 2), the size is forced to 100,
        // whatever camOthroSize was passed.
        if (g_bIsShipTutorialRunning && TutorialController.getSharedInstance().getCurrentTutorialStepCount() < 3)
        {
            Camera.main.orthographicSize = 100;
        }

    }

    //Read challenge/Setting Sound Bundle
    int soundId = 0;
    /// <summary>
    /// Name suffixes for the six challenge sound bundles, which are loaded in this order.
    /// </summary>
    string[] ChallengeTypeSounds = { "_CharacterCombact", "_Diplomacy", "_Engineering", "_Medical", "_Science", "_SpaceCombact" };
    /// <summary>
    /// The bundle path comes from soundId, not from the challengeType argument. Each load adds its
    /// bundle and starts the next one while soundId is below 6. One call made with soundId at 0
    /// therefore loads soundChallenge_CharacterCombact through soundChallenge_SpaceCombact in
    /// sequence.
    /// </summary>
    IEnumerator readChallengeMusicSoundBundle(string challengeType)
    {
        WWW gameAssets = new WWW(new System.Uri(Application.streamingAssetsPath + "/soundChallenge" + ChallengeTypeSounds[soundId] + ".unity3d").ToString());
        yield return gameAssets;
        m_challengeSoundBundle.Add(gameAssets.assetBundle);
        gameAssets = null;
        soundId++;
        if (soundId < 6)
        {
            StartCoroutine(readChallengeMusicSoundBundle(ChallengeTypeSounds[soundId]));
        }
    }
    int m_soundBundleLoadedCurrentIndex = 0;
    /// <summary>
    /// Loads sound0 to sound3 one after another. After each load the index goes up, and the next
    /// load starts only while it is below 4. Starting at index 2, for example, loads sound2 and
    /// sound3 only.
    /// </summary>
    IEnumerator readSoundBundle()
    {
        WWW gameAssets = new WWW(new System.Uri(Application.streamingAssetsPath + "/sound" + m_soundBundleLoadedCurrentIndex + ".unity3d").ToString());
        yield return gameAssets;
        m_soundBundles.Add(gameAssets.assetBundle);
        gameAssets = null;
        m_soundBundleLoadedCurrentIndex++;
        if (m_soundBundleLoadedCurrentIndex < 4)
        {
            StartCoroutine(readSoundBundle());
        }
    }

    bool loadOnce = true;
    
    /// <summary>
    /// LevelManager.Update runs only while this is true and the UI controller exists.
    /// </summary>
    bool m_bIsLevelManager = true;
	
    float lastAssetBundleAssetProgress;
    bool initializeAdsOnce;
    /// <summary>
    /// Each frame, in this order: escape handling, the update-required popup, the achievement
    /// re-login, the download timeouts, the one-time initSession, early exits for network popups
    /// and unfinished downloads, the one-time Init, and then the game-scene ticks of every manager.
    /// Several of these steps return early and skip everything after them.
    /// </summary>
    void Update()
    {

        // Escape skips a playing or skippable video first, bringing the loader splash and bar
        // back. Only when no video is involved does it handle the network and update popups.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MediaPlayer.getInstance().isVideoPlaying || MediaPlayer.getInstance().showSkipButtonOnVideo == true)
            {
                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(true);
                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject.SetActive(true);
                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(false);
                MediaPlayer.getInstance().closeVideo();                
                return;
            }
            // From the no-network popup, escape quits. The offline-mode popup is dismissed without
            // returning, so the rest of this frame still runs.
            if (BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkPopUp == true)
            {
                Debug.Log("NETWORK <========== No Network Quit ==========>");
                Application.Quit();
                Destroy(BundleDownloader.GetSharedInstance().m_ptrPopupdisplay);
                BundleDownloader.GetSharedInstance().m_ptrPopupdisplay = null;
                BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkPopUp = false;
                return;
            }
            else if (BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkOfflineModePopUp == true)
            {
                Destroy(BundleDownloader.GetSharedInstance().m_ptrPopupdisplay);
                BundleDownloader.GetSharedInstance().m_ptrPopupdisplay = null;
                BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkOfflineModePopUp = false;
                
                Debug.Log("NETWORK <========== No Network Offline mode ==========>");
            }
            else if (BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkQuitRetryPopUp == true)
            {
                Debug.Log("NETWORK <========== No Network Retry ==========>");

                Application.Quit();
                Destroy(BundleDownloader.GetSharedInstance().m_ptrPopupdisplay);
                BundleDownloader.GetSharedInstance().m_ptrPopupdisplay = null;
                BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkQuitRetryPopUp = false;


                return;
            }
            else if (GetSharedInstance().m_bIsFromUpdateRequiredPopUp == true)
            {
                Debug.Log("UPDATE <========== Update Available ==========>");
                Application.Quit();

                Destroy(GetSharedInstance().m_ptrPopupdisplay);
                BundleDownloader.GetSharedInstance().m_ptrPopupdisplay = null;
                GetSharedInstance().m_bIsFromUpdateRequiredPopUp = false;
            }
        }
        // Builds the update-required popup once and returns. On the next frame the popup exists,
        // so the branch below clears gameUpdateAvailable. From then on blockUpdateCall makes
        // Update return here on every frame.
        if (gameUpdateAvailable && m_ptrPopupdisplay == null)
        {
            blockUpdateCall = true;
            string msg = "Please download the latest version available in the AppStore.";

            msg = "Please download the latest version available in the Play Store.";

            createUpdateAvailablePopup("Update Required!", msg, "Get It", string.Empty);
            string masterVersion = g_hashMasterValue["version"].ToString();
            string appCurrentVersion = GetAppCurrentVersion();

            return;
        }
        else if (blockUpdateCall)
        {
            gameUpdateAvailable = false;
            return;
        }

        // Five seconds after the achievement UI was requested, the default account is cleared and
        // the player is logged in again, and the request is then cleared.
        if(ST_GPAchievements.showGoogleAchievementUINow && ST_GPAchievements.googleAchievementHackTime > 0 )
        {
            if( (Time.time - ST_GPAchievements.googleAchievementHackTime) > 5)
            {
                ST_GPAchievements.getInstance().clearDefaultAccount();
                ST_GPAchievements.getInstance().loginGPServices();
                ST_GPAchievements.googleAchievementHackTime = 0;
                ST_GPAchievements.showGoogleAchievementUINow = false;
            }
       }
        // Watches for stalled downloads only before Init, while bundles are still incomplete,
        // while no popup is up and while no tutorial is running.
        if (!bInitOnce && !BundleDownloader.GetSharedInstance().bIsDownloadComplete && m_ptrPopupdisplay == null && !TutorialController.getSharedInstance().getIsChallengeTutorial() && !TutorialController.getSharedInstance().getIsShipTutorial()&& !TutorialController.getSharedInstance().getIsNewChallengeTutorial())
        {

            // Example: with assetStartTime at 0 and the downloader's last-loaded index one below
            // its current index, the low-network popup appears at Time.time 56, and assetStartTime
            // becomes 56.
            if ((Time.time - assetStartTime ) > 55 && (BundleDownloader.GetSharedInstance().m_lastBundleLoaded + 1) == BundleDownloader.GetSharedInstance().m_bundleLoadedCurrentIndex)
            {
                assetStartTime = (int)Time.time;
                BundleDownloader.GetSharedInstance().okNativeNoInternetPopup("Low Network ","Required assets haven't been downloaded owing to a connectivity error. The game will quit. Please try relaunching with internet connectivity.","Ok", string.Empty,BundleDownloader.NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);                
            }


            // Without internet the limit is 15 seconds instead of 55. Resetting assetStartTime
            // keeps the popup from reopening on every frame.
            if ((Time.time - assetStartTime)>15  && (BundleDownloader.GetSharedInstance().m_lastBundleLoaded + 1) == BundleDownloader.GetSharedInstance().m_bundleLoadedCurrentIndex && !Utility.isInternetAvailable())
            {
                assetStartTime = (int)Time.time;
                BundleDownloader.GetSharedInstance().okNativeNoInternetPopup("No Network Conectivity", "Required assets haven't been downloaded owing to a connectivity error. The game will quit. Please try relaunching with internet connectivity.", "Ok", string.Empty, BundleDownloader.NETWORK_POPUP_TYPE.NO_NETWORK_GAMEINFO_NOT_AVAILABLE);
            }
            
        }

        // Runs initSession on the first frame after the game-info parse succeeds.
        // callInitSessionOnce covers the gap before g_bSessionIntialized is set.
        if (!g_bSessionIntialized && BundleDownloader.GetSharedInstance().m_initializeGameInfoSuccessful && !callInitSessionOnce)
        {
            callInitSessionOnce = true;
            initSession();
        }


        // Everything after this waits while any bundle-downloader network popup is open.
        if (BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkPopUp || BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkQuitRetryPopUp || BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkOfflineModePopUp)
        {
            return;
        }

        // Once the opening mission is done, the game loop waits until every bundle has been
        // downloaded.
        if (g_bSessionIntialized && SessionManager.SharedInstance().getOpeningMissionStatus() && !BundleDownloader.GetSharedInstance().bIsDownloadComplete)
        {
            return;
        }

        if (BundleDownloader.GetSharedInstance().m_initializeGameInfoSuccessful && g_bSessionIntialized)
        {
            // The version is checked every frame until it passes. A failing check leaves bInitOnce
            // false and sets gameUpdateAvailable, so the next frame builds the update popup.
            if (!bInitOnce && SetGameUpdateAvailabilityStatus() == false)
            {
                bInitOnce = true;
                Init();
            }
			// After session setup, escape goes to the UI controller's back-button handling.
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				UIController.GetSharedInstance().OnClickdeviceBackButton();
			}

			// TimerController runs before every other manager in each frame.
			if (!m_pauseGame && bInitOnce)
			{
				TimerController.SharedInstance().Update();

				if (m_ptrISceneController.m_currentSceneID == SceneID.SCENE_GAME)
				{
					
					// LevelManager ticks only while the UI controller exists.
					if (  m_ptrIUIController != null )
					{
						m_ptrIUIController.Update ();
						if(m_bIsLevelManager && m_ptrILevelManager != null)
						{
							m_ptrILevelManager.Update ();
						}
					}
					if(m_ptrInputManager != null)
					{
						m_ptrInputManager.Update ();
					}
					
					if( m_ptrICharacterControl != null )
						m_ptrICharacterControl.Update();

					if ( m_protoGame != null )
						m_protoGame.Update ();

					if (m_ptrITutorialController != null)
						m_ptrITutorialController.Update(); 

					if (m_ptrIShake != null)
						m_ptrIShake.Update();

					if (EpisodeControl.SharedInstance().GetCurrentEpisode() != null)
					{
						EpisodeControl.SharedInstance().Update();
					}
					// An away mission ticks only when no episode is active.
					if (EpisodeControl.SharedInstance().GetCurrentEpisode() == null && AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
					{
						AwayMissionControl.SharedInstance().Update();
					}
					if (RedAlertControl.SharedInstance().GetCurrentRedAlert() != null)
					{
						RedAlertControl.SharedInstance().Update();
					}
					if (m_ptrISickCrewManager != null)
					{
						m_ptrISickCrewManager.Update();
					}
					if (m_ptrHintLoopManager != null)
					{
						m_ptrHintLoopManager.Update();
					}
					if (m_ptrIassignmentManager != null)
					{
						m_ptrIassignmentManager.Update();
					}
					OfficerStoryControl.SharedInstance().Update();

					if (m_ptrIUIController != null)
					{
						// Exploration ticks only in the four exploration UI states.
						if((UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMap || UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMissionReady || UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationProbe ||UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationStartexplored))
						{
							ExplorationControl.SharedInstance().Update();
						}
					}

					if (m_bisMiniGame && m_ptriMiniGameManager != null)
					{
						m_ptriMiniGameManager.Update();
					}
					if (m_bisChallenge)
					{
						ChallengeControl.SharedInstance().Update();
					}
					if (m_bIsQuickTask && m_ptrIQuickTask != null)
					{
						m_ptrIQuickTask.Update();
					}

					if (m_ptrShipViewStars != null)
					{
						m_ptrShipViewStars.Update();
					}
					// Handles the like recheck requested on resume.
					if (doUpdateFacebookLikeStatus)
					{
						facebookLikeStatusUpdate();
					}
					// Handles the daily-bonus recheck and ad reload requested on focus gain.
					if (doUpdateDailyBonus)
					{
						DailyBonusManager.GetSharedInstance().CheckDailyBonus();
						AdQueueController.SharedInstance().SetValueFromPlayerPref();
						doUpdateDailyBonus = false;
					}
					AchievementManager.GetSharedInstance().Update();
					DailyBonusManager.GetSharedInstance().Update();	
				
					if(m_ptrIUIController != null)
					{
						// Offers are handled only after the offer delay timer has set
						// m_displayOffers.
						if(m_displayOffers == true)
						{
							// A downloaded but not yet shown announcement is displayed by the text
							// or the image OfferManager, chosen by the first OfferManager under
							// camera_nui's first child.
							if(UIController.camera_nui.transform.childCount > 0 &&  g_bIsAnnouncementDownloaded && !g_bIsAnnouncementShown)
							{
								if(UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<OfferManager>(true)[0].isTextAnnouncemnt())
								{
									OfferManager.m_ptrTextAnnouncement.GetComponent<OfferManager>().ShowAnnouncement();
								}
								else
								{
									OfferManager.m_ptrImageAnnouncement.GetComponent<OfferManager>().ShowAnnouncement();
								}
							}
							else if(g_bnetworkNotAvailable == false)
							{
								// Setting this flag first means the assignment check below runs at
								// most once while it stays true.
								g_bnetworkNotAvailable = true;
								if(g_bIsIntroMissionFinished && !g_bIsShipTutorialRunning && !Utility.isInternetAvailable() )
								{
									// Offline, after the tutorial, when the daily bonus cannot
									// show or has no entries, any queued assignments are
									// triggered; if none are queued, the assignments panel is
									// shown.
									if(DailyBonusManager.GetSharedInstance().m_CanShowDailyBonus == false || DailyBonusManager.m_bonusInfoList.Count == 0)
									{
										if(AssignmentManager.GetSharedInstance().GetAssignmentstoTriggerlist().Count > 0)
										{
											AssignmentManager.GetSharedInstance().TriggerAssignmentsPanelatStart();
										}
										else
										{
											EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_ASSIGNMENTPANEL);
										}
									}
								}
							}

						}
					}
					// Video-ad SDKs are initialised on the first game-loop frame only.
					if(!initializeAdsOnce)
					{
						initializeAdsOnce = true;
						AdQueueController.SharedInstance().initializeVideoAdSdks();
					}
				}
			}
	      // Advances by ten times the frame time on every frame after the session is ready.
	      m_fSplashScreenTimer += Time.deltaTime * 10;
         
        }
       
        
    }

	public bool IsGameRatedAlredy()
	{
        // Loaded from PlayerPrefs by Init and updated by SetGameRatedStatus.
        return m_bGameAlreadyRated;
    }

	public void SetGameRatedStatus( bool isRated )
	{
        // Stores 1 or 0 under "AlreadyRated", the key Init reads back at the next start.
        if (isRated)
        {
            PlayerPrefs.SetInt("AlreadyRated", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AlreadyRated", 0);
        }

        m_bGameAlreadyRated = isRated; 
    }
	
    /// <summary>
    /// Listeners are removed first, so no event reaches a manager during teardown. Each owned
    /// manager is destroyed and its field nulled; the input manager reference is only dropped.
    /// </summary>
    public void OnDestroy()
    {
        UnRegisterEvents();
        if (m_ptrIUIController != null)
        {
            m_ptrIUIController.Destroy();
            m_ptrIUIController = null;
        }
        if (m_ptriMiniGameManager != null)
        {
            m_ptriMiniGameManager.Destroy();
            m_ptriMiniGameManager = null;
        }
        if (m_ptrISceneController != null)
        {
            m_ptrISceneController.Destroy();
            m_ptrISceneController = null;

        }
        //Destroy singleton objects
        if (m_ptrICharacterControl != null)
        {
            m_ptrICharacterControl.Destroy();
            m_ptrICharacterControl = null;
        }
        if (m_ptrInputManager != null)
        {
            m_ptrInputManager = null;
        }

        if( m_ptrIQuickTask != null)
        {
            m_ptrIQuickTask.Destroy();
            m_ptrIQuickTask =null;
        }
        if (m_protoGame != null)
        {
            m_protoGame.Destroy();
            m_protoGame = null;
        }
        if (m_ptrILevelManager != null)
        {
            m_ptrILevelManager.Destroy();
            m_ptrILevelManager = null;
        }
    }
    /// <summary>
    /// Each id registered here also needs a removal in UnRegisterEvents, and a case in
    /// Event_Handler_Callback for the event to have any effect. Start and Init both call this
    /// method.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_START, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_GAME_RESET, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATION_LANDAUMAPCLICK, this);
            EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_EXITCLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_START, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
         EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_EXIT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_MAINMENU, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATIONEXIT_CLICK, this);
            EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_EXIT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMCLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERTRAINING_CLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_HIDE_UI_AND_GAME, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ASSIGNMENTPANEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PLAY_AWAYMISSION_VIDEO,this);
         EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_LOADER, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_LOADER, this);
        
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFER_PACK_EXIT, this);     
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFER_PACK_ENTER, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_INTRO_CHALLENGE_TUTORIAL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FINISED_INTRO_CHALLENGE_TUTORIAL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AVATAR_LOADED , this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CUTSCENE_VIDEO_CLOSED, this);
        
         EventHandler.SharedInstance().AddListener(EventId.EVENT_MAP_CREATED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_VIPOFFICERSSCREEN_EXIT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_STATICROOM_CLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_POPUP_SHOW, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MENU_CLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_PLAY_VIDEO_ADS, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_DISABLE_DRAGANDZOOM, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ROOMSCREENINFO, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_DRAGANDZOOM, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SET_UI_PREVIOUSSTATE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_RATE_APP, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_SHIP_TUTORIAL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TUTORIAL_ANALYTICS_STEP, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_QUIT_GAME_POPUP_NO, this);
    }
    /// <summary>
    /// Mirrors RegisterEvents and is called from OnDestroy.
    /// </summary>
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_START, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GAME_RESET, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATION_LANDAUMAPCLICK, this);
            EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_EXITCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_START, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_MAINMENU, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATIONEXIT_CLICK, this);
            EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERTRAINING_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HIDE_UI_AND_GAME, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ASSIGNMENTPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PLAY_AWAYMISSION_VIDEO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_LOADER, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_LOADER, this);
       
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFER_PACK_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFER_PACK_ENTER, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_INTRO_CHALLENGE_TUTORIAL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FINISED_INTRO_CHALLENGE_TUTORIAL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AVATAR_LOADED , this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CUTSCENE_VIDEO_CLOSED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MAP_CREATED, this);
            EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIPOFFICERSSCREEN_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STATICROOM_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_POPUP_SHOW, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENU_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PLAY_VIDEO_ADS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_DRAGANDZOOM, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DISABLE_DRAGANDZOOM, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ROOMSCREENINFO, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SET_UI_PREVIOUSSTATE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_RATE_APP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_SHIP_TUTORIAL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TUTORIAL_ANALYTICS_STEP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_QUIT_GAME_POPUP_NO, this);
    }
    //handler for event.
    //The method will receive events that it has registered for.
    public void Event_Handler_Callback(EventId type, System.Object data)
    {

        // Most cases save the achievement details, set the ship-view, mini-game and challenge
        // flags, and restore or reset the camera. The timer and cutscene cases are told apart by
        // the data passed in with the event.
        switch (type)
        {
		case EventId.EVENT_MAP_CREATED:
			// Only after the opening mission, and only before avatar loading has started, does
			// this reveal the splash and build the map one second later.
			if(SessionManager.SharedInstance().getOpeningMissionStatus() == true && !g_bHasAvatarLoadingStarted )
			{
				m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
				m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(true);
				m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(false);
				Utility.Log("AAA Black 444 FALSE");

				CreateMap(1f);
			}
            
            break;
            case EventId.EVENT_MINIGAME_EXITCLICK:
					// Leaving the mini-game destroys its manager, restores the saved camera with
					// zoom enabled, and registers the UI controller's and map manager's listeners
					// again.
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
                m_bisMiniGame = false;
				    m_bisShipView = true;
                    if (m_ptriMiniGameManager != null)
                    {
                        m_ptriMiniGameManager.Destroy();
                        m_ptriMiniGameManager = null;
                    }
					SetCameraProperties(m_ptrCampreviousPos,m_ptrCamOrthoPreviousPos,true);
				    m_ptrIUIController.RegisterEvents();
				    m_protoGame.m_mapManager.RegisterEvents();
                break;
		    case EventId.EVENT_START_SHIP_TUTORIAL:
			   // Moves every direct child of the ShipViewStars object onto TileLayer, but only
			   // while a stars controller exists.
			   if(m_ptrShipViewStars != null)
			   {
				   GameObject shipViewStars = GameObject.Find("ShipViewStars");
				   foreach(Transform temp in  shipViewStars.transform)
				   {
					   temp.gameObject.layer = LayerMask.NameToLayer("TileLayer");
				   }
			   }
			    break;
		    // Both events turn off pinch-zoom.
		    case EventId.EVENT_DISABLE_DRAGANDZOOM:
		    case EventId.EVENT_SHOW_ASSIGNMENTPANEL:
			   Camera.main.GetComponent<Zoom>().enabled = false;
			    break;
		    case EventId.EVENT_STATICROOM_CLICK:
			{
				Hashtable ht = data as Hashtable;
				// Room names are compared in upper case, so "Teleporting" also matches. The saved
				// camera is restored with zoom disabled.
				if(ht["roomName"].ToString().ToUpper() == "TELEPORTING")
				{
					SetCameraProperties(m_ptrCampreviousPos, m_ptrCamOrthoPreviousPos,false);
				}
			}
			
			break;
		    case EventId.EVENT_ENTIRE_TUTORIAL_FINISHED:
			   // Ending the tutorial puts the camera back at the initial position with size 2760.
			   Camera.main.transform.localPosition = Const.v3InitCameraPos;
			   Camera.main.orthographicSize = 2760f;
                break;

            case EventId.EVENT_QUIT_GAME_POPUP_NO:
                // Zoom comes back after the quit dialog is declined, but only outside the intro
                // and the ship tutorial.
                if(g_bIsShipTutorialRunning == false && g_bIsIntroMissionFinished ==true)
                {
                    Camera.main.GetComponent<Zoom>().enabled = true;
                }
                break;
            case EventId.EVENT_ENABLE_DRAGANDZOOM:
		    case EventId.EVENT_ASSIGNMENTSPANEL_EXIT:
			   Camera.main.GetComponent<Zoom>().enabled = true;
			   break;
		    // All of these events fall through to one restore of the saved camera with zoom
		    // enabled.
		    case EventId.EVENT_EMPTYROOMPANEL_EXIT:
		    case EventId.EVENT_OFFER_PACK_EXIT:
			
		    case EventId.EVENT_EMPTYROOMCLICK:
		    case EventId.EVENT_VIPOFFICERSSCREEN_EXIT:
			
		    case EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK:
			
		    case EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK:
		    case EventId.EVENT_OFFICERTRAINING_CLICK:
		    case EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED:
		    case EventId.EVENT_SET_UI_PREVIOUSSTATE:
			  SetCameraProperties(m_ptrCampreviousPos,m_ptrCamOrthoPreviousPos,true);
				break;
           // Upgrading or destroying a room turns pinch-zoom back on.
           case EventId.EVENT_INITATE_ROOMUPGRADE:
		   case EventId.EVENT_INITIATE_ROOMDESTRUCTION:
			    
				Camera.main.GetComponent<Zoom>().enabled = true;
			    break;
		    // Returning to the main menu saves achievements, restores ship view and zoom, and
		    // registers the UI controller's and map manager's listeners again.
		    case EventId.EVENT_SHOW_MAINMENU:
			   SessionManager.SharedInstance().SaveAchievementDetailsDic();
			   
                m_bisMiniGame = false;
                m_bisShipView = true;
			   
			  Camera.main.GetComponent<Zoom>().enabled = true;  
			   m_ptrIUIController.RegisterEvents();
			   m_protoGame.m_mapManager.RegisterEvents();
                break;
		    case EventId.EVENT_SHOW_RATE_APP:
				m_bisMiniGame = false;
			    Camera.main.GetComponent<Zoom>().enabled = false;
			    break;
		    case EventId.EVENT_MENU_CLICK:
			    m_bisShipView = false;
			    m_bisMiniGame = false;
			  	Camera.main.GetComponent<Zoom>().enabled = false; 
				break;
            case EventId.EVENT_EXPLORATIONEXIT_CLICK:
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
                m_bisMiniGame = false;
                m_bisShipView = true;
					SetCameraProperties(m_ptrCampreviousPos,m_ptrCamOrthoPreviousPos,true);
				    m_ptrIUIController.RegisterEvents();
				    m_protoGame.m_mapManager.RegisterEvents(); 
				break;
            // Opening the exploration map destroys any mini-game. When getLCARSFlag is false, the
            // camera moves to the initial pose with zoom off; otherwise the game stays in ship
            // view with zoom on.
            case EventId.EVENT_SHOW_EXPLORATIONMAPPANEL:
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
                m_bisShipView = false;
                m_bisMiniGame = false;
                if (m_ptriMiniGameManager != null)
                {
                    m_ptriMiniGameManager.Destroy();
                    m_ptriMiniGameManager = null;
                }

                if (MainMenuAction.getLCARSFlag() == false)
                {
                    SetCameraProperties(Const.v3InitCameraPos, 2760f, false);
                }
                else
                {
                    m_bisMiniGame = false;
                    m_bisShipView = true;
					Camera.main.GetComponent<Zoom>().enabled = true;
                }
                break;
		    // Both events destroy any mini-game, leave ship view, and move the camera to the
		    // initial pose with zoom off. The previous pose is saved first unless the camera was
		    // already at the initial pose.
		    case EventId.EVENT_OFFER_PACK_ENTER:
		    case EventId.EVENT_HIDE_UI_AND_GAME:
				SessionManager.SharedInstance().SaveAchievementDetailsDic();
			   
			   m_bisShipView = false;
			   m_bisMiniGame = false;
			   if (m_ptriMiniGameManager != null)
			   {
				   m_ptriMiniGameManager.Destroy();
				   m_ptriMiniGameManager = null;
			   }
			   SetCameraProperties(Const.v3InitCameraPos, 2760f, false);
			   break;
            // Starting a mini-game moves the camera to the initial position at size 500 and clears
            // the ship-view and challenge flags. An existing manager is reused.
            case EventId.EVENT_MINIGAME_START:
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
                SetCameraProperties(Const.v3InitCameraPos, 500f, false);
                m_bisMiniGame = true;
                m_bisShipView = false;
                m_bisChallenge = false;

                if (m_ptriMiniGameManager == null)
                {
                    m_ptriMiniGameManager = new MiniGameManager();
                }
                break;
		    // Landing on the map leaves ship view and sets size 200 with zoom off. The camera pose
		    // is not saved first.
		    case EventId.EVENT_EXPLORATION_LANDAUMAPCLICK:
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
			    m_bisShipView = false;
                m_bisMiniGame = false;
			    Camera.main.GetComponent<Zoom>().enabled = false;

			   Camera.main.orthographicSize = 200f;
			    break;
		    // Leaving a challenge or the teleporter restores the saved camera with zoom and
		    // registers the map manager's listeners again.
		    case EventId.EVENT_CHALLENGE_EXIT:
		    case EventId.EVENT_TELEPORT_EXITCLICK:
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
                m_bisShipView = true;
                m_bisMiniGame = false;

				    SetCameraProperties(m_ptrCampreviousPos,m_ptrCamOrthoPreviousPos,true);
				m_protoGame.m_mapManager.RegisterEvents();
                break;
            // A reset saves achievements, sets m_iScene to 1 and destroys any mini-game manager.
            case EventId.EVENT_GAME_RESET:
					SessionManager.SharedInstance().SaveAchievementDetailsDic();
                m_iScene = 1;
                if (m_ptriMiniGameManager != null)
                {
                    m_ptriMiniGameManager.Destroy();
                    m_ptriMiniGameManager = null;
                }
                
                break;
            case EventId.EVENT_TIMER_DESTROYED:
				// The map load timer finishes map setup. Outside the ship tutorial, the ship-view
				// stars are rebuilt. Map ready is announced and each expansion is replayed.
				// Exploration, daily bonus and the selection managers are then started, and the
				// start sounds play.
				if (data == mapLoadTimer && mapLoadTimer != null)
				{
					if (Camera.main != null && g_bIsShipTutorialRunning == false)
					{
						if (m_ptrShipViewStars != null)
						{
							m_ptrShipViewStars.Destroy();
							m_ptrShipViewStars = null;
						}
						m_ptrShipViewStars = new ShipViewStarsController();
					}
				    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MAP_READY);
                    // One non-direct expansion event is sent per stored level. An ExpansionLevel
                    // of 3, for example, sends three EVENT_INITIATE_MAPEXPANSION events, each with
                    // isDirect false.
                    int iLevelIndex = int.Parse(SessionManager.SharedInstance().RetrieveHUDDetailsValue()["ExpansionLevel"].ToString());
				    for(int i = 0 ; i < iLevelIndex ; i++)
				    {
					    Hashtable hashTable = new Hashtable();
					    bool isDirect = false;
					    hashTable.Add("isDirect",isDirect);
					    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_MAPEXPANSION,hashTable);
				    }
                    ExplorationControl.SharedInstance().ShowExplorationPanel();
                    DailyBonusManager.GetSharedInstance().CheckDailyBonus();
                    UniformSelectionManager.GetSharedInstance();
                    ShipSelectionManager.GetSharedInstance();
					SeriesPackManager.GetSharedInstance();

                    mapLoadTimer = null;
                    SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Game_Start_Loading_Done, 1.0f, false, 1, -1);
                    SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, 1.0f, true, 1, -1);

                }
				else if (data == m_LoaderBarDelay)
				{
                    m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
					m_LoaderBarDelay = null;
				}
                else if (data == m_LoaderAssignmentsDelay)
                {
					// When the assignments delay ends, level-up assignments are triggered and the
					// UI delegates cleared, and then a one-second offer delay starts.
					EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_TRIGGER_ASSIGNMENTS_AFTERLEVELUP);
					UIController.GetSharedInstance().ClearAlldelegates();
					m_LoaderAssignmentsDelay = null;
					m_LoaderOfferDelay = TimerController.SharedInstance().AddTimer(1, Const.NOTIFICATION_TYPE.NONE, null);
                }
				else if (data == m_LoaderOfferDelay)
				{
					Tile tempTilePtr = Tile.getTilePtr (26, 3);
					// When the offer delay ends, the tile at (26, 3) becomes Empty if it is
					// unoccupied and Normal. The room strips are then refreshed and offers are
					// allowed.
					if (tempTilePtr.getTileState () != Tile.ETileState.Occupied && tempTilePtr.getTileType () == Tile.ETileType.Normal)
					{
						tempTilePtr.setTileType (Tile.ETileType.Empty);
					}
					EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_UPDATEROOM_STRIPS);
					m_displayOffers = true;
                    m_LoaderOfferDelay = null;
				}
                break;
            case EventId.EVENT_PLAY_AWAYMISSION_VIDEO:
                // Plays cutscene index 3, whose finish or close event is handled by a case that
                // does nothing.
                MediaPlayer.getInstance().playVideo(videosCutScene[3], "3", m_mediaPlayerObj, false);
                break;
         case EventId.EVENT_START_INTRO_CHALLENGE_TUTORIAL:
                Utility.Log("LLLLM ----------->Log 2<--------------" + SocialConnect.SharedInstance().getUserInfoSK()[(int)SocialConnect.USER_INFO.isUserSessionExists] + ", " + g_bIsIntroMissionFinished + " , " + SessionManager.SharedInstance().getOpeningMissionStatus() + " , " + SessionManager.SharedInstance().CheckSessionExists());
			    // Because && binds tighter than ||, each side requires the opening mission to be
			    // unfinished. Either a stored user session ("true") or an existing local session
			    // qualifies. Video 0 plays at most once per run, and the first-time key is
			    // deleted, which lets video 4 play when video 0 ends.
			    if(SocialConnect.SharedInstance().getUserInfoSK()[(int)SocialConnect.USER_INFO.isUserSessionExists] == "true" && !SessionManager.SharedInstance().getOpeningMissionStatus() 
				   || SessionManager.SharedInstance().CheckSessionExists() == true && !SessionManager.SharedInstance().getOpeningMissionStatus() )
			    {
				    if(playedVideoAlready == false )
				    {
                            MediaPlayer.getInstance().playVideo(videosCutScene[0], "0", m_mediaPlayerObj, true);
                            Utility.Log("AAA Black 555 TRUE");
                            playedVideoAlready = true;
                            PlayerPrefs.DeleteKey(Utility.PERSISTENT_KEY.PlayingFirstTime.ToString());
				    }
			    }

                // When the splash finished before the UI existed, this path starts the tutorial
                // video (index 4) itself, over a black background, unless the first-time key is
                // already set. The key is set afterwards, so later calls skip the video.
                if (playingFromFirstTutorial == true)
                {
                    Utility.Log("AAA case EventId.EVENT_PLAY_AWAYMISSION_VIDEO: playing video 4");

                    if (!PlayerPrefs.HasKey(Utility.PERSISTENT_KEY.PlayingFirstTime.ToString()))
                    {
                        MediaPlayer.getInstance().playVideo(videosCutScene[4], "4", m_mediaPlayerObj, false);
                        m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
                        m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(false);
                        m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject.SetActive(false);
                        m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(true);
                        Utility.Log("AAA Black 999 TRUE");
                    }
                    PlayerPrefs.SetInt(Utility.PERSISTENT_KEY.PlayingFirstTime.ToString(), 0);
                }
                break;
            case EventId.EVENT_FINISED_INTRO_CHALLENGE_TUTORIAL:
                // Finishing the intro challenge tutorial stores tutorial status 0, clears the
                // challenge flag and plays cutscene 2, whose end calls blastSequenceFinished.
                SessionManager.SharedInstance().updateTutorialStatus(0);
                m_bisChallenge = false;
				MediaPlayer.getInstance().playVideo(videosCutScene[2], "2", m_mediaPlayerObj, false);
                break;
			
			case EventId.EVENT_DESTROY_LOADER:
					// Hiding the loader also allows OnApplicationQuit to schedule the reminder
					// notifications.
					SetActiveLoader (false);
                    m_bCanScheduleNotifications = true;
                break;
		    case EventId.EVENT_ENABLE_LOADER:
			    SetActiveLoader (true);
				break;
             case EventId.EVENT_AVATAR_LOADED:
                    // After the opening mission, and outside the ship tutorial, the intro is
                    // marked finished and the main menu and ship tutorial events are raised.
                    bool isSessionAvailable = SessionManager.SharedInstance().getOpeningMissionStatus();
                        if (isSessionAvailable && !g_bIsShipTutorialRunning)
                        {
                            g_bIsIntroMissionFinished = true;
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_SHIP_TUTORIAL);
                        }

				
                        // Moves every grandchild of FixedTiles up to be a direct child, and copies
                        // each sprite's local position into its sprite position. The loop bound is
                        // read again on every pass, so moved children are visited too and their
                        // own children are flattened as well. The sprite batch is then built over
                        // the flat set.
                        Transform fixedTilespos = Map.g_sMapRootObject.transform.FindChild("CompleteShip_New/FixedTiles");
                        for (int i = 0; i < fixedTilespos.childCount; i++)
                        {
                            while (fixedTilespos.GetChild(i).childCount > 0)
                            {
                                Transform tempChild = fixedTilespos.GetChild(i).GetChild(0) as Transform;
                                tempChild.parent = fixedTilespos;
                                  if(tempChild.GetComponent<OTAnimatingSprite>() != null)
                                {
                                    tempChild.GetComponent<OTAnimatingSprite>().position = tempChild.localPosition;
                                }
                                else if (tempChild.GetComponent<OTSprite>() != null)
                                {
                                    tempChild.GetComponent<OTSprite>().position = tempChild.localPosition;
                                }
                            }
                        }
                        fixedTilespos.gameObject.AddComponent<OTSpriteBatch>();
                        fixedTilespos.name = "FixedTiles";
                        fixedTilespos.GetComponent<OTSpriteBatch>().Build();
						fixedTilespos.GetComponent<OTSpriteBatch>().Reset();
                        fixedTilespos.localScale = Vector3.one;


                        // The stored ship code picks which of the two ship objects is shown. Any
                        // other code leaves both objects as they were.
                        string shipCode = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["shipCode"].ToString();
                        GameObject oldSHipMainObj = GameObject.Find ("MapRootObject").transform.FindChild("CompleteShip_New/Ship_TOS").gameObject;
                        GameObject newShipMainObj = GameObject.Find ("MapRootObject").transform.FindChild("CompleteShip_New/Ship_New_TOS").gameObject; 
                        if (shipCode.CompareTo("o2444") == 0)
                        {
                            oldSHipMainObj.SetActive(true);
                            newShipMainObj.SetActive(false);
                        }
                        else if (shipCode.CompareTo("o2445") == 0)
                        {
                            oldSHipMainObj.SetActive(false);
                            newShipMainObj.SetActive(true);
                        }
                        // Creates the quick task that the game loop ticks, then loads sick crews
                        // and shows them in sickbay if there are any.
                        m_ptrIQuickTask = new QuickTask();
                        SessionManager.SharedInstance().GetSickCrews();
                        if (Avatar.GetSickCrewList().Count > 0)
                        {
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOWSICKCREW_INSICKBAY);
                        }
                        // Starts the 0.1 s assignments delay, the first link in the
                        // assignments-then-offers timer chain.
                        m_LoaderAssignmentsDelay = TimerController.SharedInstance().AddTimer(0.1f, Const.NOTIFICATION_TYPE.NONE, null);
                break;
            case EventId.EVENT_TUTORIAL_ANALYTICS_STEP:
                // A counter of 0 is first seeded from the saved count. Data passed with the event
                // sets the step directly; otherwise the counter increments. Example: saved count
                // 12 and no data gives step 13, logged as "New_Tutorial_Step_13". Steps from 80
                // upward are neither logged nor saved.
                if (TutorialAnalyticsCounter == 0)
                {
                    TutorialAnalyticsCounter = SessionManager.SharedInstance().getTutorialAnalyticsStepCount();
                }
                if(data != null)
                {
                    TutorialAnalyticsCounter = int.Parse(data.ToString());
                }
                else
                {
                    TutorialAnalyticsCounter++;
                }
                if (TutorialAnalyticsCounter < 80)
                {
                    string log_event = "New_Tutorial_Step_" + TutorialAnalyticsCounter;
                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, log_event, null);
                    SessionManager.SharedInstance().saveTutorialAnalyticsStepCount();
                }
                break;
            case EventId.EVENT_CUTSCENE_VIDEO_FINISHED:
            case EventId.EVENT_CUTSCENE_VIDEO_CLOSED:
                {
                    // parameters["index"] is the id passed to playVideo, which is also the video's
                    // position in videosCutScene. Finishing and closing a video are handled the
                    // same way.
                    Hashtable parameters = data as Hashtable;
                    int index = int.Parse(parameters["index"].ToString());
                    switch (index)
                    {
                        case 0:
                            // When video 0 ends with the UI present, the tutorial video plays over
                            // a black background, unless the first-time key is already set.
                            // Without the UI, the loader splash is shown instead, and
                            // playingFromFirstTutorial hands the tutorial video over to
                            // EVENT_START_INTRO_CHALLENGE_TUTORIAL.
                            if (m_ptrIUIController != null)
                            {
                                playingFromFirstTutorial = false;
                                if (!PlayerPrefs.HasKey(Utility.PERSISTENT_KEY.PlayingFirstTime.ToString()))
                                {
                                    //start tutorial video video ******* START **********
                                    Utility.Log("LLLLM playingFromFirstTutorial m_ptrIUIController != null");
                                    MediaPlayer.getInstance().playVideo(videosCutScene[4], "4", m_mediaPlayerObj, false);
                                    m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
                                    m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(false);
                                    m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject.SetActive(false);
                                    m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(true);
                                    //start tutorial video video ******* END **********
                                }
                                PlayerPrefs.SetInt(Utility.PERSISTENT_KEY.PlayingFirstTime.ToString(), 0);
                            }
                            else
                            {
                                playingFromFirstTutorial = true;
                                Utility.Log("LLLLM playingFromFirstTutorial m_ptrIUIController == null");
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(true);
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject.SetActive(true);
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(false);
                            }
                            break;
                        case 1:
                            Utility.Log("LLLLM ---------->Log 1<-----------" + SocialConnect.SharedInstance().getUserInfoSK()[(int)SocialConnect.USER_INFO.isUserSessionExists] + ", " + SessionManager.SharedInstance().getOpeningMissionStatus());
                            // After the splash (index 1), a player with no stored user session and
                            // an unfinished opening mission gets video 0 and the intro flag reset.
                            // Every other player sees the loader splash and bar.
                            if (SocialConnect.SharedInstance().getUserInfoSK()[(int)SocialConnect.USER_INFO.isUserSessionExists] == "false" && !SessionManager.SharedInstance().getOpeningMissionStatus())
                            {
                                Utility.Log("AAA playingFromFirstTutorial !SessionManager.SharedInstance().getOpeningMissionStatus()");
                                g_bIsIntroMissionFinished = false;
                                playedVideoAlready = true;
                                MediaPlayer.getInstance().playVideo(videosCutScene[0], "0", m_mediaPlayerObj, true);
                                Utility.Log("AAA Black 898 TRUE");
                                PlayerPrefs.DeleteKey(Utility.PERSISTENT_KEY.PlayingFirstTime.ToString());
                            }
                            else
                            {
                                Utility.Log("AAA playingFromFirstTutorial not  SessionManager.SharedInstance().getOpeningMissionStatus() && [(int)SocialConnect.USER_INFO.isUserSessionExists] == false");
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(true);
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Tex_Startrek").gameObject.SetActive(true);
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject.SetActive(true);
                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/BgBlack").gameObject.SetActive(false);
                                Utility.Log("AAA Black 789 FALSE");
                            }
                            break;
                        case 2:
                            // The end of video 2 tells the tutorial controller that the blast
                            // sequence is over.
                            TutorialController.getSharedInstance().blastSequenceFinished();
                            break;
                        case 3:

                            break;
                        case 4:
                            // After the tutorial video (index 4), while the intro is unfinished,
                            // the game UI is hidden and camera drag disabled. The loader bar child
                            // is enabled, but its whole center anchor is hidden. The captain's log
                            // popup then opens, filled from that episode's captainsLog, and a
                            // stars controller is created if there is none.
                            if (g_bIsIntroMissionFinished == false)
                            {
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
                                  EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_ANALYTICS_STEP);
                                if (m_ptrGameUi == null)
                                {
                                    m_ptrGameUi = GameObject.Find("GameUI");
                                }
                                if (m_ptrIUIController != null)
                                {
                                    UIController.camera_main.GetComponent<ViewDrag>().enabled = false;
                                }
                                else if (Camera.main.GetComponent<ViewDrag>() != null)
                                {
                                    Camera.main.GetComponent<ViewDrag>().enabled = false;
                                }

                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center/Loader_new").gameObject.SetActive(true);

                                m_ptrLoaderUiRoot.transform.FindChild("Camera/Panel/Anchor - Center").gameObject.SetActive(false);
                                m_ptrGameUi.transform.GetChild(0).gameObject.SetActive(true);
                                EpisodesInfo challenge = new EpisodesInfo(HashTableRetrieval.GetHashTableFromStringCode("oc11-o1120"));
                                System.Collections.Hashtable missionsSet = new System.Collections.Hashtable();
                                ArrayList missionInfoInner = new ArrayList();
                                missionInfoInner.Add(challenge.captainsLog);

                                missionsSet.Add("info", missionInfoInner);
                                ChallengeIntroPopUp.GetSharedInstance().InitializeData();
                                ChallengeIntroPopUp.GetSharedInstance().startIntroChallengePopUp(missionsSet, "CAPTAIN'S LOG");

                                if (m_ptrShipViewStars == null)
                                {
                                    g_bIsIntroChallengeCaptainsLog = true;
                                    m_ptrShipViewStars = new  ShipViewStarsController();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    
                }

                break;
        }
    }


    /// <summary>
    /// Lets code that is not a MonoBehaviour run a coroutine on this object.
    /// </summary>
    public void StartExternalCoroutine(System.Collections.IEnumerator coroutine)
    {
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// For the game scene, this creates or re-initialises the ProtoGame and the UI controller,
    /// caches the manager singletons and resets the camera position. Without a finished opening
    /// mission it starts the intro challenge tutorial. Otherwise, outside the ship tutorial, it
    /// initialises the offer manager and fetches offers from the server.
    /// </summary>
    void OnLevelWasLoaded()
    {   
        if (m_ptrISceneController.m_currentSceneID == SceneID.SCENE_GAME)
        {
            StartLevel();
            if (m_protoGame != null)
            {
                m_protoGame.Init();
            }
            // The first load initialises the UI controller. Later loads only rebuild its game
            // objects and hide the UI and game.
            if (m_ptrIUIController == null)
            {
                m_ptrIUIController = UIController.GetSharedInstance();
                m_ptrIUIController.Init();
            }
            else
            {
                m_ptrIUIController.InitGameObjects();
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME,null);
            }
            m_bisShipView = true;
            Time.timeScale = 1f;
            m_ptrICharacterControl = CharacterControl.SharedInstance();
            // A new InputManager is created on every game-scene load, replacing the previous one.
            m_ptrInputManager = new InputManager();
            m_ptrIExplorationControl = ExplorationControl.SharedInstance();
            m_ptrIassignmentManager = AssignmentManager.GetSharedInstance();
            m_ptrIMapexpansionManager = MapExpansions.GetSharedInstance();
            m_ptrISickCrewManager = SickCrewManager.GetSharedInstance();
			m_ptrHintLoopManager = HintLoopManager.GetSharedInstance();
            m_ptrITutorialController = TutorialController.getSharedInstance();
            m_ptrIShake = Shake.getSharedInstance();                  
            Camera.main.transform.localPosition = Const.v3InitCameraPos;
            GetComponent<SocialConnect>().InitializeScreenShots();
            bool isSessionAvailable = SessionManager.SharedInstance().getOpeningMissionStatus();
            if (isSessionAvailable == false)
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_INTRO_CHALLENGE_TUTORIAL);
            }
            // Offers are initialised and fetched through the first OfferManager under camera_nui's
            // first child.
            if (isSessionAvailable && !g_bIsShipTutorialRunning)
            {
				UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<OfferManager>(true)[0].Initialize();
				UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<OfferManager>(true)[0].GetOfferListFromServer();
            }
        }
       
    }
}
