/*
 * Acts as one MonoBehaviour hub for three jobs: a gallery of saved screenshots, sharing through
 * Facebook, Twitter and mail, and the exchange of user and session data with the SK server. Other
 * code reaches it mostly through events: Start registers this component with EventHandler, and
 * Event_Handler_Callback sends each EventId to a popup, a plugin call or a coroutine. Screenshots
 * are stored as SavedScreen<id>.png under persistentDataPath/ScreenShots, and each kept image
 * becomes a thumbnail object and a full-size object, placed according to how many images the
 * gallery script already lists. On the server side, initializeUser (from Awake) must allocate
 * userInfoSK before readUserInfoServer fills it. isNeedToDownloadSessionFromSK then compares that
 * data with local progress to choose between downloading the session and setting
 * MainDriver.g_bIsSessionAvailable directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using SimpleJSON;

/// <summary>
/// Implements IEventListener so EventHandler can call Event_Handler_Callback. RegisterEvents adds
/// the listeners from Start, and UnRegisterEvents removes the same set.
/// </summary>
public class SocialConnect : MonoBehaviour, IEventListener
{
    //popup
    private GameObject m_ConfirmationPopUp;
    private UILabel m_PopUpTitle;
    private UILabel m_PopUpDescription;
    private BoxCollider m_PopUpYesButtonCollider;
    private BoxCollider m_PopNoButtonCollider;
    private bool isInit = false;

    /// <summary>
    /// Values count up from 0, so PARAM_COUNT equals the number of named detail slots before it,
    /// which is 12, and can size an array indexed by these names.
    /// </summary>
    public enum USER_DETAILS
    {
        USER_ID = 0,
        USER_NAME,
        USER_FACEBOOK_ID,
        USER_EMAILID,
        USER_FIRSTNAME,
        USER_LASTNAME,
        USER_GENDER,
        USER_LINK,
        USER_LOCALE,
        USER_TIMEZONE,
        USER_UPDATEDTIME,
        USER_VERIFIED,
        PARAM_COUNT
    };
    /// <summary>
    /// Indexes into userInfoSK and userInfoLocal, and MAX_USERINFO (10) is their length.
    /// readUserInfoServer fills every slot except status, which stays null.
    /// </summary>
    public enum USER_INFO
    {
        status = 0,
        isLogin,
        isUserSessionExists,
        manuallyModified,
        score,
        level,
        sessionnumber,
        updatecount,
        udid,
        lastIapLevel,
        MAX_USERINFO
    };

    string status = "Ready";
    string lastResponse = string.Empty;

    int m_iScreenShotCounter = 0;
    GameObject large_screenShotPrefab;
    GameObject small_screenShotPrefab;
    List<Texture2D> screenShotList = new List<Texture2D>();

	/// <summary>
	/// Static, so any script can read which image was tapped. The EVENT_FIRST branch sets it from
	/// the digits after the 'n' in a SavedScreen collider name: SavedScreen7 gives 7.
	/// </summary>
	public static int m_currentImageId;

    private BoxCollider m_ImageCollider;
    private BoxCollider m_ImageCollider_large;

    Vector3 m_v3SmallImageSize = new Vector3(25f, 25f, 25f);
    Vector3 m_v3LargeImageSize = new Vector3(140.0f, 155.0f, 1.0f);

    Vector3 m_v3ColliderSizeSmallImage = new Vector3(10f, 6f, 0f);
    Vector3 m_v3ColliderSizeLargeImage = new Vector3(10f, 6f, 0f);

    /// <summary>
    /// Assigned only in InitializeScreenShots. TakeScreenShot, GetImage, SaveScreenShot and the
    /// share branches build their paths from it, so that method has to run first.
    /// </summary>
    string m_strScreenShotsFolder;
    /// <summary>
    /// The path of the newest capture written by TakeScreenShot. OnClickScreenShotSaveNo deletes
    /// the file at this path when the user declines to keep it.
    /// </summary>
    public string currentImagePath;
    /// <summary>
    /// The highest screenshot id in use. It is seeded from the largest file id at startup, raised
    /// before each capture and lowered when a capture is declined, so the next capture reuses the
    /// freed number.
    /// </summary>
    int m_iScreenShot_Id;
    /// <summary>
    /// Cached by InitializeScreenShots. PlaceImage and PlaceEnlargedImage read its screenshot-name
    /// list to decide where each new image goes.
    /// </summary>
    GalleryScreenAction galleryScriptInstance;
    /// <summary>
    /// Static flag, set to true when the user keeps a capture. Nothing in this class clears it.
    /// </summary>
    public static bool m_bScreenshotTaken = false;

    List<string> fbUserDetails = new List<string>();
    string[] userInfoSK;
    string[] userInfoLocal;
    string facebookUserId = "?";
    string facebookUserName = "?";
    string facebookUserFirstName = "?";
    string facebookUserLastName = "?";
    string facebookUserEmailID = "?";
    string facebookUserGender = "?";
    string facebookUserLocale = "?";
    string facebookUserTimeZone = "?";
    string facebookUserUpdatedTime = "?";
    string facebookUserVerified = "?";
    string facebookUserLink = "?";
    /// <summary>
    /// Copied from the EVENT_FB_POST_IMAGE payload before the connectivity check, so it holds the
    /// id even when that branch returns early.
    /// </summary>
    int imageId;

    public Texture2D starTrekIcon;

    /// <summary>
    /// Start loads the stored value and adds one, isNeedToDownloadSessionFromSK may replace it from
    /// the saved SessionDetails, and addSessionFile sends it as sessionnumber.
    /// </summary>
    public int m_sessionNumber;
    /// <summary>
    /// Sent as updatecount with each session upload. It rises by one after each upload the server
    /// answers with success, and may be replaced from SessionDetails.
    /// </summary>
    public int m_sessionUpdateCount;

    private static SocialConnect m_SocialConnectInstance = null;
    /// <summary>
    /// Looks up the component on the MainDriver object on first use and caches it in the static
    /// field. If that object carries no SocialConnect, GetComponent yields null and the lookup is
    /// repeated on the next call.
    /// </summary>
    public static SocialConnect SharedInstance()
    {
        if (m_SocialConnectInstance == null)
        {
            m_SocialConnectInstance = MainDriver.GetSharedInstance().GetComponent<SocialConnect>();
        }

        return m_SocialConnectInstance;
    }

    public static bool IsFacebookConnected()
    {
         return FB.IsLoggedIn;
    }

    public static bool IsTwitterConnected()
    {
        return ST_Twitter.getInstance().isConnected();
    }

    /// <summary>
    /// Must run before any capture, save or share. It sets the folder path, caches the gallery
    /// script and both prefabs, starts one GetImage load per saved PNG and sets m_iScreenShot_Id to
    /// the largest id found, leaving it unchanged (0 at first) when no PNG exists.
    /// </summary>
    public void InitializeScreenShots()
    {
        GameObject galleryScriptObject = UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery").gameObject;
        // The Gallery object is switched on just long enough to fetch and initialise its
        // GalleryScreenAction, and is hidden again straight afterwards.
        galleryScriptObject.SetActive(true);
        this.galleryScriptInstance = galleryScriptObject.GetComponent<GalleryScreenAction>();
        this.galleryScriptInstance.Initialize();
        galleryScriptObject.SetActive(false);

        large_screenShotPrefab = (GameObject)Resources.Load("UI/Prefabs/screenshot_large");
        small_screenShotPrefab = (GameObject)Resources.Load("UI/Prefabs/screenshot_small");

        // Expects the ScreenShots folder to exist. DirectoryInfo.GetFiles throws
        // DirectoryNotFoundException when it does not.
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/ScreenShots");
        FileInfo[] info = dir.GetFiles("*.png");
        m_strScreenShotsFolder = Application.persistentDataPath + "/ScreenShots";
        List<int> fileIdList = new List<int>();
        // Splitting on 'n' and '.' turns SavedScreen12.png into SavedScree, 12 and png, so index 1
        // holds the id. A PNG whose name has another 'n' before the number, or no number there,
        // makes int.Parse throw.
        char[] separators = new char[2] { 'n', '.' };
        foreach (FileInfo f in info)
        {
            string[] shotDetails = f.Name.Split(separators);
            int screenShotId = int.Parse(shotDetails[1]);
            fileIdList.Add(screenShotId);
            // Each load runs as its own coroutine, so gallery entries are added in the order the
            // loads finish. That order need not follow id order.
            StartCoroutine("GetImage", screenShotId);
        }
        // Sorting makes the last element the highest id. For files 3, 10 and 7, m_iScreenShot_Id
        // becomes 10 and the next capture is saved as SavedScreen11.png.
        fileIdList.Sort();

        if (fileIdList.Count > 0)
        {
            m_iScreenShot_Id = fileIdList[fileIdList.Count - 1];
        }        
    }

    /// <summary>
    /// Loads one saved PNG through WWW using a file URI built by System.Uri, waits for it, then
    /// passes the texture and id to PopulateGallery.
    /// </summary>
    IEnumerator GetImage(int imageId)
    {
        string path = (m_strScreenShotsFolder + "/SavedScreen" + imageId + ".png");
        WWW imageURL = new WWW(new System.Uri(path).ToString());
        yield return imageURL;
        Texture2D textureSaved = imageURL.texture;

        PopulateGallery(textureSaved, imageId);
    }

    /// <summary>
    /// Builds a thumbnail and a full-size object that share one texture. Both are named
    /// SavedScreen&lt;id&gt;, which lets an EVENT_FIRST raycast recover the id from the collider
    /// name. It then positions both objects and announces the id with EVENT_ADD_GALLERY_IMAGE.
    /// </summary>
    void PopulateGallery(Texture2D tex, int imageId)
    {
        Texture2D texture2D = tex;

        GameObject screenShotSmallImg =  Instantiate(small_screenShotPrefab) as GameObject;
        GameObject screenShotLargeImg =  Instantiate(large_screenShotPrefab) as GameObject;

        screenShotSmallImg.GetComponent<UITexture>().mainTexture = tex;
        screenShotLargeImg.GetComponent<UITexture>().mainTexture = tex;

        screenShotSmallImg.name = "SavedScreen" + imageId;
        screenShotLargeImg.name = "SavedScreen" + imageId;

        screenShotSmallImg.transform.parent = UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery/CenterAnchor/DraggablePanel").transform;
        screenShotLargeImg.transform.parent = UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery/CenterAnchor/DraggablePanel_Horizontal/GridView").transform;

        // Setting transform.parent keeps the world scale, so local scale is reset to 1 to take on
        // the parent panel's scale.
        screenShotSmallImg.transform.localScale = new Vector3(1f, 1f, 1f);
        screenShotLargeImg.transform.localScale = new Vector3(1f, 1f, 1f);

        if (screenShotSmallImg != null)
        {
            // Placement reads the gallery's current list count. The position therefore depends on
            // how many images the gallery already lists when this runs.
            this.PlaceImage(screenShotSmallImg, imageId);
        }

        if (screenShotLargeImg != null)
        {
            this.PlaceEnlargedImage(screenShotLargeImg, imageId);
        }

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADD_GALLERY_IMAGE, imageId);
    }

    /// <summary>
    /// Scales a SpriteRenderer so that the camera's view width or height, divided by the fit
    /// factor, matches the sprite on that axis; a factor of 0 leaves that axis at 1. Example:
    /// orthographic size 5 on a 1920x1080 screen gives a view of 10 by about 17.78 units, so a
    /// sprite 4 units wide with fitToScreenWidth 2 gets an x scale of 17.78 / 4 / 2, about 2.22.
    /// </summary>
    void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
    {
        SpriteRenderer theSpriteRenderer = theSprite.GetComponent<SpriteRenderer>();

        theSprite.transform.localScale = new Vector3(1f, 1f, 1f);
        Utility.Log("sprite renderer: " + theSpriteRenderer.sprite.bounds.size.x);

        float spriteWidth = theSpriteRenderer.sprite.bounds.size.x;
        float spriteHeight = theSpriteRenderer.sprite.bounds.size.y;

        // orthographicSize is half the view height in world units, hence the doubling. The width
        // then follows from the screen's aspect ratio.
        float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
        float worldScreenWidth = (float)(worldScreenHeight / Screen.height * Screen.width);     

        if (fitToScreenWidth != 0)
        {
            Vector2 theScale = new Vector2(worldScreenWidth / spriteWidth / fitToScreenWidth, theSprite.transform.localScale.y);
            theSprite.transform.localScale = theScale;
        }
        if (fitToScreenHeight != 0)
        {
            Vector2 theScale = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / spriteHeight / fitToScreenHeight);
            theSprite.transform.localScale = theScale;
        }
    }  

    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies the finished frame. It writes the PNG at
    /// once under the next id and asks, one second later, whether to keep it, so the file already
    /// exists while the prompt is shown.
    /// </summary>
    IEnumerator TakeScreenShot()
    {
        yield return new WaitForEndOfFrame();

        m_iScreenShot_Id++;

        int width = Screen.width;
        int height = Screen.height;
        // RGB24 stores no alpha channel. The final true requests mipmaps for the texture.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, true);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply commits the pixels just read before the texture is encoded to PNG bytes.
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();

        string curImagePath = m_strScreenShotsFolder + "/SavedScreen" + m_iScreenShot_Id + ".png";
        currentImagePath = curImagePath;

        File.WriteAllBytes(curImagePath, screenshot);

        // Invoke by method name delays CreateConfirmationPopUp by one second without blocking this
        // coroutine.
        Invoke("CreateConfirmationPopUp", 1.0f);
    }

    public string GetCurrentImagePath()
    {
        return currentImagePath;
    }

    /// <summary>
    /// Starts DeleteScreenShot by name. The id arrives as the payload of
    /// EVENT_DELETE_GALLERY_IMAGE.
    /// </summary>
    void DeleteScreenShotFromGallery(int id)
    {
        StartCoroutine("DeleteScreenShot", id);
    }

    /// <summary>
    /// Deletes SavedScreen&lt;id&gt;.png only if a file with exactly that name is listed, so an
    /// unknown id does nothing. It removes only the file; gallery objects and m_iScreenShot_Id are
    /// left as they are.
    /// </summary>
    IEnumerator DeleteScreenShot(int id)
    {
        yield return new WaitForEndOfFrame();
        Utility.Log(" gallary " + Application.persistentDataPath);
        DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath + "/ScreenShots");
        FileInfo[] screenShotImages = info.GetFiles("*.png");
        char[] separators = new char[2] { 'n', '.' };

        string deletingScreenShotName = "SavedScreen" + id + ".png";

        foreach (FileInfo screenshot in screenShotImages)
        {
            if (screenshot.Name == deletingScreenShotName)
            {
                File.Delete(Application.persistentDataPath + "/ScreenShots/SavedScreen" + id + ".png");
                break;
            }
        }
    }

    /// <summary>
    /// Runs after the user keeps a capture. It loads the PNG back from disk and builds the same
    /// thumbnail and full-size pair as PopulateGallery, using the id that OnClickScreenShotSaveYes
    /// takes from m_iScreenShot_Id.
    /// </summary>
    public IEnumerator SaveScreenShot(int id)
    {
        string path = (m_strScreenShotsFolder + "/SavedScreen" + id + ".png");
        WWW imageURL = new WWW(new System.Uri(path).ToString());
        yield return imageURL;
        Texture2D textureSaved = imageURL.texture;

        GameObject smallImage = Instantiate(small_screenShotPrefab) as GameObject;
        GameObject largeImage = Instantiate(large_screenShotPrefab) as GameObject;

        smallImage.GetComponent<UITexture>().mainTexture = textureSaved;
        largeImage.GetComponent<UITexture>().mainTexture = textureSaved;

        smallImage.name = "SavedScreen"+id;
        largeImage.name = "SavedScreen"+id;

        smallImage.transform.parent = UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery/CenterAnchor/DraggablePanel").transform;
        largeImage.transform.parent = UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery/CenterAnchor/DraggablePanel_Horizontal/GridView").transform;

        smallImage.transform.localScale = new Vector3(1f, 1f, 1f);
        largeImage.transform.localScale = new Vector3(1f, 1f, 1f);

        if (smallImage != null)
        {
            this.PlaceImage(smallImage, id);
        }

        if (largeImage != null)
        {
            this.PlaceEnlargedImage(largeImage, id);
        }
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADD_GALLERY_IMAGE, id);
    }

    /// <summary>
    /// Lays thumbnails out four to a row, 350 units apart, starting at (-500, 250). Each image is
    /// placed relative to the last name in the gallery's list, so that list must already contain
    /// the previous image and no entry yet for this one.
    /// </summary>
    public void PlaceImage( GameObject _image, int id)
    {
        List<string> screenShotList = galleryScriptInstance.GetScreenShotList();
        // imagePos is this image's 1-based position. With 4 names listed it is 5, and (5 - 1) % 4
        // == 0 starts a new row at x = -500, 200 below the previous image. With 5 listed it is 6,
        // and the image goes 350 to the right of the fifth.
        int imagePos = screenShotList.Count + 1;
        if (imagePos > 1)
        {
            string previousImage = screenShotList[screenShotList.Count - 1];
            // Reads the previous thumbnail's Transform from the gallery script, using the stored
            // name and the "small" variant, to place the new one next to it.
            Transform previousTransform = galleryScriptInstance.GetScreenshot(previousImage, "small");
            Vector3 previousPosition = previousTransform.localPosition;

            if ((imagePos - 1) % 4 != 0)
            {
                //place it in the same row.
                previousPosition.x += 350.0f;
                _image.transform.localPosition = previousPosition;
            }
            else
            {
                //create new  row.
                previousPosition.x = -500.0f;
                previousPosition.y -= 200f;
                _image.transform.localPosition = previousPosition;
                _image.name = "SavedScreen" + id;
            }
        }
        else
        {
            //first image
            //carefully calculated as per the current uiroot and nguicamera.
            _image.transform.localPosition = new Vector3(-500.0f, 250.0f, 0f);
        }
    }

    /// <summary>
    /// Lines full-size images up 1500 units apart along x. With an empty list the image goes to the
    /// world origin. Otherwise the nth image goes to local x = (n - 1) * 1500, so with 2 names
    /// listed the new one lands at 3000.
    /// </summary>
    public void PlaceEnlargedImage( GameObject _image, int id)
    {
        List<string> screenShotList = galleryScriptInstance.GetScreenShotList();
        int imagePos = screenShotList.Count + 1;
        if (imagePos == 1)
        {
            //first image
            _image.transform.position=Vector3.zero;
        }
        else
        {
            //place all images in a grid
            _image.transform.localPosition = new Vector3((float)((imagePos - 1) * 1500), 0, 0);
        }
    }

    /// <summary>
    /// Hides the thumbnail panel, shows the horizontal full-size panel, then raises the full-image
    /// and screenshot-clicked events. The EVENT_FIRST branch sets m_currentImageId before calling
    /// this.
    /// </summary>
    public void OnClickImage()
    {
        UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery/CenterAnchor/DraggablePanel").gameObject.SetActive(false);
        UIController.camera_nui.transform.GetChild(0).transform.FindChild("Gallery/CenterAnchor/DraggablePanel_Horizontal").gameObject.SetActive(true);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GALLERY_FULL_IMAGE_SCREEN);
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SCREENSHOT_CLICKED);
    }

	/// <summary>
	/// Does nothing while PopUp.g_PopupExists is set. Otherwise it parents the shared popup to the
	/// UI root, initialises it and shows the snapshot-save prompt.
	/// </summary>
	public void CreateConfirmationPopUp () {
		if(!PopUp.g_PopupExists)
		{
			// The popup needs m_ptrGameObject set before Init, the same order used by every popup
			// call in this class.
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance().GetPopupSharedInstance().Init();
            UIController.GetSharedInstance().GetPopupSharedInstance().CreateSnapShotSaveConfirmationPopUp();
        }
    }

    

    /// <summary>
    /// Deletes the file TakeScreenShot just wrote and steps the id back, so the next capture reuses
    /// that number. It then clears both popup flags and re-enables drag and zoom by event.
    /// </summary>
    public void OnClickScreenShotSaveNo()
    {
        File.Delete(this.currentImagePath);
        this.m_iScreenShot_Id--;
        MainMenuAction.g_bscreenshotPopupenable = false;
        PopUp.g_bScreenShopPopupCreated = false;
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_DRAGANDZOOM);
    }
    /// <summary>
    /// Marks a shot as taken and clears both popup flags. It then loads the kept file into the
    /// gallery under the current id through SaveScreenShot and raises EVENT_GALLERY_CLICK.
    /// </summary>
    public void OnClickScreenShotSaveYes()
    {
        m_bScreenshotTaken = true;
        Utility.Log("screenshot take socialconnect: "+ m_bScreenshotTaken);
        MainMenuAction.g_bscreenshotPopupenable = false;
        PopUp.g_bScreenShopPopupCreated = false;
	StartCoroutine ("SaveScreenShot", m_iScreenShot_Id);
	EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_GALLERY_CLICK);
    }

    /// <summary>
    /// Loads the image at path through WWW, then shares it with the message through SPShareUtility:
    /// type 0 goes to Facebook and any other value to Twitter. Either way a Gallery_Share analytics
    /// event is logged.
    /// </summary>
    public IEnumerator postMessageImage(string message, string path, int type)
    {
        FileInfo info = new FileInfo(path);
        // The existence check and the byte length are only logged. The load and the share go ahead
        // whatever they show.
        Utility.Log(" FFF exists" + info.Exists);
        WWW imageURL = new WWW(new System.Uri(path).ToString());
        yield return imageURL;
        Utility.Log(" FFF length " + imageURL.bytes.Length);
        Texture2D image = imageURL.texture;

        if (type == 0)
        {
            Utility.Log(" FFF FB image  " + (image == null));
            SPShareUtility.FacebookShare(message, image);
            Hashtable analyticsData = new Hashtable();
            analyticsData.Add("username", DownloadContentManager.getInstance().getSKUserID());
            analyticsData.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
            analyticsData.Add("username", "Facebook");
            Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Gallery_Share", analyticsData);
        }
        else
        {
            SPShareUtility.TwitterShare(message, image);
            Hashtable analyticsData = new Hashtable();
            analyticsData.Add("username", DownloadContentManager.getInstance().getSKUserID());
            analyticsData.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
            analyticsData.Add("username", "Twitter");
            Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Gallery_Share", analyticsData);
        }
    }

    /// <summary>
    /// Returns the array itself, so callers see later writes by readUserInfoServer, and changes
    /// they make show up here too.
    /// </summary>
    public string[] getUserInfoSK()
    {
        return userInfoSK;
    }
  #region UserProfileInfo
    /// <summary>
    /// Allocates both info arrays sized by MAX_USERINFO. Running from Awake ensures userInfoSK
    /// exists before readUserInfoServer writes into it.
    /// </summary>
    public void initializeUser()
    {
        userInfoSK = new string[(int)USER_INFO.MAX_USERINFO];
        userInfoLocal = new string[(int)USER_INFO.MAX_USERINFO];
        Utility.Log("AAAAAAAAAAAAAAA SK USER ID : " + DownloadContentManager.getInstance().getSKServer());
    }

    /// <summary>
    /// Starts addUser for the SK user id that DownloadContentManager currently reports.
    /// </summary>
    public void addUserToSocialKenesis()
    {
        StartCoroutine(addUser(DownloadContentManager.getInstance().getSKUserID()));
    }

    /// <summary>
    /// Initialises the Facebook, Twitter and achievements wrappers, once, from Awake.
    /// </summary>
    private void initializePlugins()
    {
        ST_FB.getInstance().init();
        ST_Twitter.getInstance().init();

        ST_GPAchievements.getInstance().init();
    }

    /// <summary>
    /// Unity calls Awake before Start, so the arrays and plugins are ready before any event
    /// listener is registered.
    /// </summary>
    public void Awake()
    {
        initializeUser();
        initializePlugins();
    }

    /// <summary>
    /// Registers the listeners, then loads the stored session number and adds one. addSessionFile
    /// sends this value unless isNeedToDownloadSessionFromSK replaces it.
    /// </summary>
    void Start()
    {
        RegisterEvents();
        m_sessionNumber = Utility.getPersistentIntData(Utility.PERSISTENT_KEY.sessionNumberInt);
         m_sessionNumber++;
    }
    
    /// <summary>
    /// Starts the server check chain. readUserInfoServer may raise EVENT_ADD_USER_SOCIALKINESIS and
    /// EVENT_DOWNLOAD_SESSION, and both come back into Event_Handler_Callback.
    /// </summary>
    public void StartreadUserInfoServerCoroutine()
    {
        StartCoroutine(readUserInfoServer(DownloadContentManager.getInstance().getSKUserID()));
    }
    #endregion

    #region MonoBehaviour
    void Update()
    {
    }
    void Destroy()
    {
        UnRegisterEvents();
    }
    #endregion
    #region Events
    /// <summary>
    /// Adds this component for seventeen events. UnRegisterEvents removes the same seventeen, so an
    /// id added here should also be removed there.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FB_SHARE_IMAGE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FB_POST_IMAGE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FB_POST_MESSAGE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FB_LIKE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SOCIAL_INVITEFRIENDSFROMFB, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TWITTER_POST_MESSAGE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TWITTER_POST_IMAGE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SEND_EMAIL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TAKE_SCREENSHOT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ADD_USER_SOCIALKINESIS, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UPLOAD_SESSION, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_DOWNLOAD_SESSION, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_DOWNLOAD_ANNOUNCEMENT_DATA,this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_DELETE_GALLERY_IMAGE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SCREENSHOT_SAVE_YES, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SCREENSHOT_SAVE_NO, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FB_SHARE_IMAGE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FB_POST_IMAGE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FB_POST_MESSAGE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FB_LIKE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SOCIAL_INVITEFRIENDSFROMFB, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TWITTER_POST_MESSAGE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TWITTER_POST_IMAGE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SEND_EMAIL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TAKE_SCREENSHOT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ADD_USER_SOCIALKINESIS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPLOAD_SESSION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DOWNLOAD_SESSION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DOWNLOAD_ANNOUNCEMENT_DATA, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DELETE_GALLERY_IMAGE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCREENSHOT_SAVE_YES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCREENSHOT_SAVE_NO, this);
    }

    /// <summary>
    /// Dispatches each registered event. The sharing branches follow one pattern: without internet,
    /// show the no-network popup and return; without a login, show that network's login popup;
    /// otherwise do the action. data is cast per event: a Hashtable for posts, a boxed int for
    /// deletes and a Vector2 for EVENT_FIRST.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_SEND_EMAIL:
                {
                    string subject = "Join my fleet in " + Const.GAME_NAME + "!";
                    string message = "Join me to boldly go where no one has gone before! Build your ship, choose your crew, and explore the Galaxy in the name of the Federation! As part of a fleet, we’ll increase our daily rewards! \nPlay "+ Const.GAME_NAME +" by downloading the game in the Google Play Store \n" + Const.PLAY_STORE_LINK;
                    // true asks SendMail to attach the inspector-assigned icon, if one is set.
                    SendMail(message, subject, true);
                }
                break;
            case EventId.EVENT_FB_POST_MESSAGE:
                {
                    // The payload must carry "description" and "type". A "levelup" type posts a
                    // feed story with the description, and any other type shares the feed link.
                    Hashtable hashData = data as Hashtable;
                    string description = hashData["description"] as string;
                    string postType = hashData["type"] as string;

                    if (!Utility.isInternetAvailable())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
                        return;
                    }
                    if (!IsFacebookConnected())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().faceboockNativePopup( Const.FB_LOGIN_ALERT_TITLE, Const.FB_LOGIN_ALERT_MESSAGE, "Yes", "No");
                    }
                    else
                    {
                        if (postType == "levelup")
                        {
                            ST_FB.getInstance().PostMessage(ST_FB.STARTREK_FEED_LINK, ST_FB.STARTREK_FEED_LINK_NAME, ST_FB.STARTREK_FEED_LINK_CAPTION, description, ST_FB.STARTREK_FEED_PICTURE_LINK);
                        }
                        else
                        {
                            UM_ShareUtility.FacebookShare(ST_FB.STARTREK_FEED_LINK);
                        }
                    }
                }

                break;
            case EventId.EVENT_FB_POST_IMAGE:
                {
                    // Unlike EVENT_FB_SHARE_IMAGE, this branch does not check the login or post
                    // anything. It always asks for confirmation with the Share popup once the
                    // network is available.
                    MenuSocialScreen.isFromFBButton = false;
                    Hashtable hashData = data as Hashtable;
                    // Unboxing with (int) works only if the stored value is exactly an int.
                    int imgId = (int)(hashData["imageId"]);
                    imageId = imgId;

                    if (!Utility.isInternetAvailable())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
                        return;
                    }
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().faceboockNativePopup("Share", "Do you want to share this image on Facebook?","Yes","No");
                }
                break;
            case EventId.EVENT_FB_SHARE_IMAGE:
                {
                    MenuSocialScreen.isFromFBButton = true;
                    Utility.Log("Current image Name to share on FB: " + GalleryScreenAction.GetCurrentImageName());
                    // The path comes from the gallery's current image name rather than from a
                    // payload, so the image shown on screen is the one shared.
                    string filePath = m_strScreenShotsFolder + "/" +GalleryScreenAction.GetCurrentImageName()+".png";
                    if ( !Utility.isInternetAvailable() )
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
                        return;
                    }
                    if (!IsFacebookConnected())
                    {
                        // Any popup still displayed is destroyed and its flag cleared, so the
                        // login popup can replace it.
                        if (UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay != null)
                        {
                            GameObject.Destroy(UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay);
                            PopUp.g_PopupExists = false;
                        }
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().faceboockNativePopup(Const.FB_LOGIN_ALERT_TITLE, Const.FB_LOGIN_ALERT_MESSAGE, "Yes", "No");
                    }
                    else
                    {
                        // 0 selects the Facebook path in postMessageImage.
                        StartCoroutine(postMessageImage(Const.GAME_NAME, filePath, 0));
                    }

                }
                break;
            case EventId.EVENT_FB_LIKE:
                {
                    Utility.Log("FB Like...... Tapped.....!");
                    MenuSocialScreen.isFromFBButton = true;
                    if (!Utility.isInternetAvailable())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NETWORK_LOGIN_ALERT_MESSAGE, "Ok", string.Empty);
                        return;
                    }
                    if (!IsFacebookConnected())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().faceboockNativePopup(Const.FB_LOGIN_ALERT_TITLE, Const.FB_LOGIN_ALERT_MESSAGE, "Yes", "No");
                    } 
                    else if (Utility.getPersistentIntData(Utility.PERSISTENT_KEY.userFBPageLike) == -1)
                    {
						Debug.Log ("FB Not Liked..... redirecting to like page, Persistant data: " + Utility.getPersistentIntData (Utility.PERSISTENT_KEY.userFBPageLike) + " InSession: " + SessionManager.SharedInstance().GetFaceboolLikeStatus());
						UIController.GetSharedInstance ().SetHudColliders (true);
						UIController.GetSharedInstance ().isRoomStore = false;
						UIController.GetSharedInstance ().isRoomInfo = false;
						UIController.GetSharedInstance ().EnableExitButton (true);
						EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_EMPTYROOMPANEL_EXIT);
						EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SHOW_MAINMENU);
                        ST_FB.getInstance().LikePage();
                    }
                    else if (SessionManager.SharedInstance().GetFaceboolLikeStatus())
                    {
                        Debug.Log("FB Liked.....");
                        SessionManager.SharedInstance().SetFacebookLikeStatus(true);
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
						UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopupForFBLike("Congratulations!", "You have successfully liked the "+Const.GAME_NAME+" facebook page.", "OK", string.Empty);
                    }
                }
                break;
            case EventId.EVENT_SOCIAL_INVITEFRIENDSFROMFB:
                {
                    MenuSocialScreen.isFromFBButton = true;
                    if (!Utility.isInternetAvailable())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
                        return;
                    }
                    if (!IsFacebookConnected())
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().faceboockNativePopup(Const.FB_LOGIN_ALERT_TITLE, Const.FB_LOGIN_ALERT_MESSAGE, "Yes", "No");
                    }
                    else
                    {
                        ST_FB.getInstance().AppRequest();
                    }
                }
                break;
            case EventId.EVENT_TWITTER_POST_MESSAGE:
                // These cases have no braces, so their locals share the switch's single scope and
                // carry the 2 and 3 suffixes to keep their names distinct.
                Hashtable hashData2 = data as Hashtable;
                string description2 = hashData2["description"] as string;

                if (!Utility.isInternetAvailable())
                {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
                    return;
                }
                if (!IsTwitterConnected())
                {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().twitterNativePopup(Const.TW_LOGIN_ALERT_TITLE, Const.TW_LOGIN_ALERT_MESSAGE, "Connect", "Cancel");
                }
                else
                {
                    ST_Twitter.getInstance().postMessage(Const.GAME_NAME);
                }
                break;
            case EventId.EVENT_TWITTER_POST_IMAGE:
                Hashtable hashData3 = data as Hashtable;
                int imgId3 = (int)(hashData3["imageId"]);

                Utility.Log("Current image Name to share on TW: " + GalleryScreenAction.GetCurrentImageName());
                // As with Facebook, the gallery's current image name decides which file is shared.
                string filePath3 = m_strScreenShotsFolder + "/" + GalleryScreenAction.GetCurrentImageName()+".png";
                 if ( !Utility.isInternetAvailable() )
                {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
                    return;
                }
                if (!IsTwitterConnected())
                {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().twitterNativePopup("Twitter Login Required", "Do you want to share this image on Twitter?", "Connect", "Cancel");
                }
                else
                {
                    // 1 selects the Twitter path in postMessageImage.
                    StartCoroutine(postMessageImage(Const.GAME_NAME, filePath3, 1));
                }
                break;

            case EventId.EVENT_ADD_USER_SOCIALKINESIS:
                {
                    addUserToSocialKenesis();
                    // The flag is set as soon as addUser starts, without waiting for its response.
                    MainDriver.g_bIsSessionAvailable = true;
                }
                break;
            case EventId.EVENT_TAKE_SCREENSHOT:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization,1.0f,false,1,-1);
                // The capture itself happens at the end of the frame, inside TakeScreenShot.
                StartCoroutine(TakeScreenShot());
                break;
            case EventId.EVENT_DELETE_GALLERY_IMAGE:
                // The cast requires the event to carry a boxed int id.
                DeleteScreenShotFromGallery((int)data);
                break;
            case EventId.EVENT_FIRST:
                RaycastHit hit;
                // The payload is a screen position. It is mapped to a world point on the NGUI
                // camera, moved back 0.5 along z, and a ray is cast along +z from there so it
                // meets the gallery colliders.
                Vector2 inputClick = (Vector2)data;
                Vector3 v3 = UIController.camera_nui.ScreenToWorldPoint(inputClick);
                v3.z -= 0.5f;
                if (Physics.Raycast(v3, Vector3.forward, out hit, Mathf.Infinity))
                {
                    if (hit.collider.name.Contains("SavedScreen"))
                    {
                        // Splitting on 'n' turns SavedScreen12 into SavedScree and 12, so index 1
                        // holds the id.
                        string[] colliderId = hit.collider.name.Split(new char[1] { 'n' });
                        m_currentImageId = int.Parse(colliderId[1]);
                        OnClickImage();
                    }
                }
                break;
            case EventId.EVENT_DOWNLOAD_SESSION:
                {
                    // Without a connection the download is skipped, and the session flag is set so
                    // the game continues on local data.
                    if (Utility.isInternetAvailable())
                    {
                        StartCoroutine(downloadSession(DownloadContentManager.getInstance().getSKUserID()));
                    }
                    else
                    {
                        //if internet connection is not available make this flag true and continue without align data
                        MainDriver.g_bIsSessionAvailable = true;
                    }
                }
                break;
            case EventId.EVENT_UPLOAD_SESSION:
                {              
                    // Uploads whatever file SessionManager reports. If that file is missing,
                    // uploadSession still sends the request, only without a file field.
                    StartCoroutine(uploadSession(DownloadContentManager.getInstance().getSKUserID(), SessionManager.SharedInstance().getSessionUploadFilePath()));
                }
                break;
            case EventId.EVENT_DOWNLOAD_ANNOUNCEMENT_DATA:
                {
                    // This branch starts the announcement download only when a connection is
                    // available.
                    if (Utility.isInternetAvailable()) {
                        StartCoroutine(downloadAnnouncementSession(DownloadContentManager.getInstance().getSKUserID()));
                    }
                }
                break;
            case EventId.EVENT_SCREENSHOT_SAVE_YES:
			{
				OnClickScreenShotSaveYes ();
			}
			break;
				case EventId.EVENT_SCREENSHOT_SAVE_NO:
				{
				OnClickScreenShotSaveNo ();
				}
			break;
        }
    }

      #endregion

    /// <summary>
    /// Static, so it goes through SharedInstance to reach the icon. The icon is passed only when
    /// attachIconImage is true and one is assigned; otherwise null is passed and the mail goes out
    /// without an image.
    /// </summary>
    public static void SendMail(string message, string subject, bool attachIconImage)
    {
        //if attach image is true then adding star trek template icon to it.
        if ( attachIconImage && (SharedInstance().starTrekIcon!=null) )
        {
            AndroidSocialGate.SendMail(string.Empty, message, subject, string.Empty, SharedInstance().starTrekIcon);
        }
        else
        {
            AndroidSocialGate.SendMail(string.Empty, message, subject, string.Empty, null);
        }
    }

    /// <summary>
    /// Returns true only when the text parses to JSON whose status field is exactly "success". For
    /// example {"status":"success"} gives true, while {"status":"Success"} or a body without status
    /// gives false.
    /// </summary>
    private bool isSuccess(string status)
    {
        JSONNode jsonNode = JSONNode.Parse(status);

        if (jsonNode != null && jsonNode["status"] != null)
        {
            return jsonNode["status"].Value.Equals("success");
        }
        return false;
    }
    /// <summary>
    /// Calls the login endpoint for the user. On a success response it stores the SK user id
    /// persistently. Whatever the outcome, including a network error, uploadSessionFirstTime is
    /// then set.
    /// </summary>
    private IEnumerator addUser(string userName)
    {
        string url = DownloadContentManager.getInstance().getSKServer() + "/users/login.json?username=" + userName;
        WWW www = new WWW(url);
        yield return www;
         
        if (www.error != null)
        {
            Utility.Log(" there is some error in network not able to return from");
        } 
        else
        {
            Utility.Log(www.text);
            if (isSuccess(www.text))
            {
                Utility.savePersistentData(Utility.PERSISTENT_KEY.skuserIDString, DownloadContentManager.getInstance().getSKUserID());
            }
        }
        SessionManager.SharedInstance().uploadSessionFirstTime = true;
    }


    /// <summary>
    /// Writes the response bytes to SessionManager's zip path and unzips them. The error and
    /// success branches both set g_bIsSessionAvailable.
    /// </summary>
    private IEnumerator downloadSession(string userName)
    {
        string url = DownloadContentManager.getInstance().getSKServer() + "/users/get-static-session.json?username=" + userName;
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null) 
        {
            Debug.Log("BBB www.error in downloading session");
            MainDriver.g_bIsSessionAvailable = true;
        } 
        else
        {
            System.IO.File.WriteAllBytes(SessionManager.SharedInstance().getDownloadedSessionZipFilePath(), www.bytes);
            SessionManager.SharedInstance().unZipFiles();
            MainDriver.g_bIsSessionAvailable = true;
            Utility.Log(" Unzip of file also done " );
        }
    }

    /// <summary>
    /// Reads the whole session file into the form as staticFile, named GameSession.zip, then passes
    /// the form to addSessionFile. Yielding the form only waits one frame.
    /// </summary>
    private IEnumerator uploadSession(string userName, string filePath)
    {
        WWWForm form = new WWWForm();
        if (File.Exists(filePath))
        {
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader binReader = new BinaryReader(fileStream as Stream);
            // The length is cast to int, so the read size is limited to int.MaxValue bytes.
            form.AddBinaryData("staticFile", binReader.ReadBytes((int)binReader.BaseStream.Length), "GameSession.zip");
            fileStream.Close();
        }
        yield return form;

        Debug.Log("BBB upload session file read done");
        StartCoroutine(addSessionFile(form));
    }

    private IEnumerator addSessionFile(WWWForm form)
    {
        string url = DownloadContentManager.getInstance().getSKServer()
                                + "/users/add-static-session.json?username="
                                + WWW.EscapeURL(DownloadContentManager.getInstance().getSKUserID())
                                + "&name=" + WWW.EscapeURL(SystemInfo.deviceModel.ToString())
                                + "&displayName=" + WWW.EscapeURL(SystemInfo.deviceModel.ToString())
                                + "&score=" + HUDdisplay.g_iXP
                                + "&level=" + HUDdisplay.GetCurrentLevel()
                                + "&value=" + HUDdisplay.g_iXP
                                + "&command=" + HUDdisplay.g_iCommand
                                + "&badges=" + HUDdisplay.g_iDilithium
                                + "&crew=" + HUDdisplay.g_iTotalCrew
                                + "&xp=" + HUDdisplay.g_iXP
                                + "&power=" + HUDdisplay.g_iPower
                                + "&research=" + HUDdisplay.g_iResearch
                                + "&shipname=" + WWW.EscapeURL(SystemInfo.deviceModel.ToString())
                                + "&udid=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier.ToString())
                                + "&idfa=" + WWW.EscapeURL(DownloadContentManager.getInstance().getIDFA())
                                + "&sessionnumber=" + m_sessionNumber
                                + "&updatecount=" + m_sessionUpdateCount
                                + "&appVersion=" + WWW.EscapeURL(MainDriver.GetSharedInstance().GetAppCurrentVersion())
                                + "&deviceDisplayName=" + WWW.EscapeURL(SystemInfo.deviceName.ToString())
                                + "&twitterIdentifier=" + WWW.EscapeURL(DownloadContentManager.getInstance().getTwitterUserID())
                                + "&twitterName=" + WWW.EscapeURL(DownloadContentManager.getInstance().getTwitterUserName())
                                + "&facebookId=" + WWW.EscapeURL(DownloadContentManager.getInstance().getFBUserID());

        
        Utility.Log(" addSession file "+ url);
        // Passing a form makes WWW send a POST request.
        WWW www = new WWW(url, form);
        yield return www;

        if (www.error != null)
        {
            Utility.Log("BBB there is some eror in network for Uploading File error ");
        }
        else if (isSuccess(www.text))
        {
            Utility.Log("BBB session file uploaded successfully");
            // Only a success response raises the count, so the next upload reports one more
            // update.
            m_sessionUpdateCount++;
        }
        else
        {
            Utility.Log("BBB session file not uploaded check for errors");
        }
    }

    /// <summary>
    /// Fetches the latest game info for the user and copies nine fields into userInfoSK as strings.
    /// A network error only sets g_bIsSessionAvailable. On success it may raise
    /// EVENT_ADD_USER_SOCIALKINESIS, then either raises EVENT_DOWNLOAD_SESSION or marks the session
    /// available.
    /// </summary>
    private IEnumerator readUserInfoServer(string userName)
    {
        string url = DownloadContentManager.getInstance().getSKServer() + "/game-info/latest-version.json" + "?username="
                                + userName + "&country=usa";
        Utility.Log(" ----------------- Start getting user Info ---------------------");
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Utility.Log("SESSION readUserInfoServer CheckSessionExists MainDriver.g_bIsSessionAvailable = true");
            MainDriver.g_bIsSessionAvailable = true;
        }
        else
        {
            JSONNode text = JSONNode.Parse(www.text);
            Utility.Log(" <readUserInfoServer> "+www.text);

            userInfoSK[(int)USER_INFO.isLogin] = (string)text["isLogin"].Value;
            userInfoSK[(int)USER_INFO.isUserSessionExists] = (string)text["isUserSessionExists"].Value;
            userInfoSK[(int)USER_INFO.score] = (string)text["score"].Value;
            userInfoSK[(int)USER_INFO.level] = (string)text["level"].Value;
            userInfoSK[(int)USER_INFO.sessionnumber] = (string)text["sessionnumber"].Value;
            userInfoSK[(int)USER_INFO.updatecount] = (string)text["updatecount"].Value;
            userInfoSK[(int)USER_INFO.udid] = (string)text["udid"].Value;
            userInfoSK[(int)USER_INFO.lastIapLevel] = (string)text["lastIapLevel"].Value;
            userInfoSK[(int)USER_INFO.manuallyModified] = (string)text["manuallyModified"].Value;
            // Only the exact string "false" counts as not logged in and triggers adding the user.
            if ((string)text["isLogin"].Value == "false")
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADD_USER_SOCIALKINESIS);
            }
            // Runs after userInfoSK is filled, which isNeedToDownloadSessionFromSK relies on.
            if (isNeedToDownloadSessionFromSK())
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DOWNLOAD_SESSION);
            }
            else
            {
                MainDriver.g_bIsSessionAvailable = true;
            }
            text = null;
        }
    }

    /// <summary>
    /// Decides whether the server copy should replace local progress. It returns true when
    /// manuallyModified is 1, or when the server has a session and no local one exists. When both
    /// exist, it returns true if the server's level, score or session number is higher, or the
    /// session numbers tie and the server's update count is higher.
    /// </summary>
    bool isNeedToDownloadSessionFromSK()
    {
        if (int.Parse(userInfoSK[(int)USER_INFO.manuallyModified]) == 1)
        {
            return true;
        }
        else if (userInfoSK[(int)USER_INFO.isUserSessionExists].Equals("true"))
        {
            if (!SessionManager.SharedInstance().CheckSessionExists())
            {
                return true;
            }
            else if (SessionManager.SharedInstance().CheckSessionExists())
            {
                Hashtable sessionDetails = new Hashtable();
                // The local counters come from the SessionDetails JSON in PlayerPrefs and
                // overwrite m_sessionNumber and m_sessionUpdateCount, replacing the value Start
                // computed.
                PListManager.ParseJSONText(PlayerPrefs.GetString("SessionDetails"), ref sessionDetails);
                m_sessionNumber = int.Parse((((Hashtable)sessionDetails["sessionValues"])["sessionNumber"]).ToString());
                m_sessionUpdateCount = int.Parse((((Hashtable)sessionDetails["sessionValues"])["updateCount"]).ToString());
                Utility.Log(m_sessionNumber + ", " + m_sessionUpdateCount + ", " + userInfoSK[(int)USER_INFO.sessionnumber] + ", " + userInfoSK[(int)USER_INFO.sessionnumber]);
                // Example: a local session of 5 with 3 updates against a server session of 5 with
                // 4 updates returns true. A server at 5 with 3 updates returns true only if its
                // level or score is higher than the stored level or XP.
                if (int.Parse(userInfoSK[(int)USER_INFO.level]) > Utility.getPersistentIntData(Utility.PERSISTENT_KEY.gameLevelInt)
                    || int.Parse(userInfoSK[(int)USER_INFO.score]) > Utility.getPersistentIntData(Utility.PERSISTENT_KEY.gameXPInt)
                    || int.Parse(userInfoSK[(int)USER_INFO.sessionnumber]) > m_sessionNumber
                    || ((int.Parse(userInfoSK[(int)USER_INFO.sessionnumber]) == m_sessionNumber)
                    && int.Parse(userInfoSK[(int)USER_INFO.updatecount]) > m_sessionUpdateCount))
                {
                    //if session number and update Count from server is greater than client then download session
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the upload as a coroutine on this component and reports the result through the given
    /// SKAnalytics instance.
    /// </summary>
    public void uploadAnalyticsDataToSK(String url, byte[] data , SKAnalytics skAnalyticInstanse)
    {
        StartCoroutine(uploadAnalyticsData(url, data, skAnalyticInstanse));
    }

    /// <summary>
    /// The callback gets Success only when the request succeeds and isSuccess accepts the reply. A
    /// network error and any other reply both report Failed.
    /// </summary>
    IEnumerator uploadAnalyticsData(String url, byte[] data, SKAnalytics skAnalyticInstanse)
    {
        // Passing a byte array makes WWW POST it as the raw request body.
        WWW www = new WWW(url, data);
        yield return www;
        if (www.error == null)
        {
            if (isSuccess(www.text))
            {
                skAnalyticInstanse.dataUploadedSuccessfullyCallBack(SKAnalytics.SERVER_REQUEST_RESPONSE.Success);
            }
            else
            {
                skAnalyticInstanse.dataUploadedSuccessfullyCallBack(SKAnalytics.SERVER_REQUEST_RESPONSE.Failed);
            }
        }
        else
        {
            skAnalyticInstanse.dataUploadedSuccessfullyCallBack(SKAnalytics.SERVER_REQUEST_RESPONSE.Failed);
        }
    }

    /// <summary>
    /// Gets the announcement JSON from the server when online, or from the cached
    /// OfflineFiles/anouncement.json otherwise. It turns the JSON into a list of Hashtables holding
    /// message, title, id and offers, with each offer carrying its fields and an income table, and
    /// hands the list to an OfferManager.
    /// </summary>
    private IEnumerator downloadAnnouncementSession(string userName)
    {
        string downloadedData = string.Empty;

        FileInfo announcementFile = new FileInfo(Application.persistentDataPath + "/OfflineFiles/anouncement.json");
        string url = DownloadContentManager.getInstance().getSKServer() + "/messages/get.json?username=" + userName+"&sync=no";
        // The request starts out pointed at the cached file's URI, so offline the yield below
        // reads the cache. When online it is replaced by the server request.
        WWW www = new WWW(new System.Uri(Application.persistentDataPath + "/OfflineFiles/anouncement.json").ToString());
        if (Utility.isInternetAvailable())
        {
            
            www = new WWW(url);
        }
        else if (announcementFile.Exists)
        {
            downloadedData = File.ReadAllText(Application.persistentDataPath + "/OfflineFiles/anouncement.json");
        }
        else
        {
            Utility.Log(" Check you Internet connection dialog");
        }
        yield return www;
        // When the request fails, the cached file is read instead if it exists.
        if (www.error != null)
        {
            if (announcementFile.Exists)
            {
                downloadedData = File.ReadAllText(Application.persistentDataPath + "/OfflineFiles/anouncement.json");
            }
            else
            {
                Utility.Log(" Check you Internet connection dialog");
            }
        }
        else
        {
            downloadedData = www.text;
        }

        // The cache is written only when no cached file existed at the start, and only from a
        // non-empty response. The persistent flag records that it was written.
        if (!announcementFile.Exists)
        {
            Utility.checkDirectory(Application.persistentDataPath + "/OfflineFiles");            
            if (www.text.Length > 0)
            {
                File.WriteAllText(Application.persistentDataPath + "/OfflineFiles/anouncement.json", www.text);
                Utility.savePersistentData(Utility.PERSISTENT_KEY.bundleFileWrittenOffline, 1);
            }
        }

        JSONNode rootNode = JSONNode.Parse(downloadedData);
        JSONArray announcements = rootNode["announcements"].AsArray;

        List<Hashtable> announcementsList = new List<Hashtable>();

        foreach (JSONNode innerAnnouncement in announcements)
        {
            Hashtable announcement = new Hashtable();
            List<Hashtable> offerList = new List<Hashtable>();
            JSONArray offerArray = innerAnnouncement["offers"].AsArray;

            string outerMessage = innerAnnouncement["message"].Value;
            string outerTitle = innerAnnouncement["title"].Value;
            string outerId = innerAnnouncement["id"].Value;

            foreach (JSONNode innerNode in offerArray)
            {
                Hashtable temp = new Hashtable();
                string id = innerNode["id"].Value;
                temp.Add("id", id);

                string offerTitle = innerNode["offerTitle"].Value;
                temp.Add("offerTitle", offerTitle);

                string alertType = innerNode["alertType"].Value;
                temp.Add("alertType", alertType);

                string description = innerNode["description"].Value;
                temp.Add("description", description);

                // Only the first entry of each offer's ipadImage array is kept.
                string ipadImage = innerNode["ipadImage"].AsArray[0].Value;
                temp.Add("ipadImage", ipadImage);

                string fromDate = innerNode["fromDate"].Value;
                temp.Add("fromDate", fromDate);

                string toDate = innerNode["toDate"].Value;
                temp.Add("toDate", toDate);

                string offerType = innerNode["offerType"].Value;
                temp.Add("offerType", offerType);

                string discount = innerNode["discount"].Value;
                temp.Add("discount", discount);

                // The income object is copied into its own nested Hashtable under "income", with
                // its values kept as strings.
                JSONNode incomeNode = innerNode["income"];
                Hashtable income = new Hashtable();

                string points = incomeNode["points"].Value;
                string command = incomeNode["command"].Value;
                string research = incomeNode["research"].Value;
                string power = incomeNode["power"].Value;
                string badges = incomeNode["badges"].Value;

                income.Add("points", points);
                income.Add("command", command);
                income.Add("research", research);
                income.Add("power", power);
                income.Add("badges", badges);
                temp.Add("income", income);
                offerList.Add(temp);
            }
            announcement.Add("message", outerMessage);
            announcement.Add("title", outerTitle);
            announcement.Add("id", outerId);
            announcement.Add("offers", offerList);
            announcementsList.Add(announcement);
        }
        // GetComponentsInChildren with true also searches inactive children. The first
        // OfferManager found receives the finished list.
        UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<OfferManager>(true)[0].RefineOfferList(announcementsList);
    }
  
}
