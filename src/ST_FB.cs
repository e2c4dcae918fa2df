/*
 * Wraps the SPFacebook plugin behind one lazily created instance. init registers every event
 * handler and then starts the plugin; the handlers update static login flags, the status bar text
 * and shared session state. Login, user-data loading, posting, app requests and scores go straight
 * to the plugin, and their results arrive later through the handlers. After authentication,
 * whether the player likes the page is resolved, and CheckLike reports the cached answer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnionAssets.FLE;


public class ST_FB {
	private const string ShareUrl = "http://www.facebook.com/dialog/feed";
	private const string STAR_TREK_PAGE_ID   =		"YOUR_FACEBOOK_PAGE_ID";
	public static string STARTREK_FEED_LINK = "https://www.facebook.com/pages/example-page/YOUR_FACEBOOK_PAGE_ID";
	public static string STARTREK_FEED_LINK_NAME = Const.GAME_NAME;
	public static string STARTREK_FEED_LINK_CAPTION = Const.GAME_NAME;
	public static string STARTREK_FEED_PICTURE_LINK = "https://s3.amazonaws.com/example-bucket/Icon2.png";
	public static string STARTREK_REDIRECT_LINK = "https://www.facebook.com/pages/example-page/YOUR_FACEBOOK_PAGE_ID";

	public string STARTREK_FB_APP_PAGE = "https://www.facebook.com/pages/example-page/YOUR_FACEBOOK_PAGE_ID";
	public string FriendSelectorTitle = string.Empty;
	public string FriendSelectorMessage = "Derp";
	public string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
	public string FriendSelectorData = "{}";
	public string FriendSelectorExcludeIds = string.Empty;
	public string FriendSelectorMax = "50";
	
	
	/// <summary>
	/// Static flags set by the handlers. login() checks IsAuthenticated, and logOut clears it along
	/// with IsUserInfoLoaded.
	/// </summary>
	static bool IsUserInfoLoaded = false;
	static bool IsFrindsInfoLoaded = false;
	static bool IsAuthenticated = false;
	private static ST_FB m_FBInstance = null;
	
	/// <summary>
	/// Seed for submitted scores. SubmitScore adds 10 before each submit, so successive calls send
	/// 45, 55, 65 and so on.
	/// </summary>
	int startScore = 35;
	/// <summary>
	/// Cached like state returned by CheckLike. It stays false until CheckFBLike or OnLikesLoaded
	/// sets it.
	/// </summary>
	private bool isUserLikedFBPage = false;
	public static ST_FB getInstance()
	{
		if(m_FBInstance == null)
		{
			m_FBInstance = new ST_FB ();
		}
		return m_FBInstance;
	}

	public void ShareToFacebookWeb (string IOSMessage, Texture2D image)
	{
		SPShareUtility.FacebookShare (IOSMessage, image);
	}

	public void ShareToFacebookWeb (string link, string pictureLink, string name, string caption, string description)
	{

	}
	
	//--------------------------------------
	//  INITIALIZE
	//--------------------------------------
	
	public void init() {
		// Handlers are attached before Init is called so they are in place when the plugin reports
		// INITED.
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.INITED, OnInit);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.AUTHENTICATION_SUCCEEDED, OnAuth);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.USER_DATA_LOADED, OnUserDataLoaded);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.USER_DATA_FAILED_TO_LOAD, OnUserDataLoadFailed);
		
		
		
		
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.FRIENDS_DATA_LOADED, OnFriendsDataLoaded);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.FRIENDS_FAILED_TO_LOAD, OnFriendDataLoadFailed);
		
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.POST_FAILED, OnPostFailed);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.POST_SUCCEEDED, OnPost);
		
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.GAME_FOCUS_CHANGED, OnFocusChanged);
		
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.PLAYER_SCORES_REQUEST_COMPLETE, OnPlayerScoreRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.APP_SCORES_REQUEST_COMPLETE, OnAppScoreRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.SUBMIT_SCORE_REQUEST_COMPLETE, OnSubmitScoreRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.DELETE_SCORES_REQUEST_COMPLETE, OnDeleteScoreRequestComplete);
		
		
		
		SA_Singleton<SPFacebook>.instance.Init ();	
		SA_StatusBar.text = "initializing Facebook";
	}
	
	
	public void login () {
		// Skips the request once OnAuth has marked the player authenticated. The string is the
		// comma-separated permission list requested at login.
		if(!IsAuthenticated) {
			SA_Singleton<SPFacebook>.instance.Login("user_about_me,publish_actions,email,user_friends,read_friendlists,user_likes");
		} 
	}
	
	public void LoadUserData() {
		SA_Singleton<SPFacebook>.instance.LoadUserData();
		SA_StatusBar.text = "Loadin user data..";
	}
	
	public void PostMessage(string link, string linkName, string linkCaption, string linkDescription, string pictureURL) {
		
		
		// Building a Uri first makes a null or malformed picture address throw before anything is
		// posted.
		System.Uri pUri = new System.Uri(pictureURL);
		
		string pic = pUri.ToString();
		
		
		SA_Singleton<SPFacebook>.instance.Post (
			string.Empty,
		                                        link,
		                                        linkName,
		                                        linkCaption,
		                                        linkDescription,
		                                        pictureURL
		);
		
		SA_StatusBar.text = "Positng..";
	}
	
	public void PostImage(string message, Texture2D image) {
		SA_Singleton<SPFacebook>.instance.PostImage(message, image);
	}
	
	public void CallAppRequestAsFriendSelector() {
		
		// maxRecipients stays null when FriendSelectorMax is empty or not a number; the default
		// "50" parses to 50.
		int? maxRecipients = null;
		if (FriendSelectorMax != string.Empty)  {
			try {
				maxRecipients = System.Int32.Parse(FriendSelectorMax);
			} catch (System.Exception) {
				
			}
		}
		
		string[] excludeIds = (FriendSelectorExcludeIds == string.Empty) ? null : FriendSelectorExcludeIds.Split(',');
		
		Debug.Log("FB Fleet Before Filter");
		var filters = new List<object>();
		
		Debug.Log("FB Fleet After Fleet");
		
		// Only the message, recipient maximum, data and title are passed; the other arguments are
		// null.
		SA_Singleton<SPFacebook>.instance.AppRequest(FriendSelectorMessage
		                                             ,null,null,null, maxRecipients, FriendSelectorData, FriendSelectorTitle);
		Debug.Log("FB Fleet After Request");
	}


	public void AppRequest ()
	{
		SA_Singleton<SPFacebook>.instance.AppRequest(Const.GAME_NAME
		                                             );
	}
	
	
	
	
	public void LoadFriends(int num) {
		SA_Singleton<SPFacebook>.instance.LoadFrientdsInfo(num);
		SA_StatusBar.text = "Loading friends..";
	}


	public void AppRequest (string title)
	{
		SA_Singleton<SPFacebook>.instance.AppRequest(title);
	}
	
	
	
	//--------------------------------------
	//  SCORES
	//--------------------------------------
	
	private void LoadScore() {
		SA_Singleton<SPFacebook>.instance.LoadPlayerScores();
	}	
	
	public void LoadAppScores() {
		SA_Singleton<SPFacebook>.instance.LoadAppScores();
	}
	
	
	public void SubmitScore() {
		startScore+=10;
		SA_Singleton<SPFacebook>.instance.SubmitScore(startScore);
	}
	
	public void DeletePlayerScores() {
		SA_Singleton<SPFacebook>.instance.DeletePlayerScores();
	}
	
	//--------------------------------------
	//  PAGE LIKE
	//--------------------------------------
	
	//This method opens Star Trek Trexels Facebook page
	public void LikePage() {
		// Opens the page link outside the game through Application.OpenURL. The like itself is
		// detected later by CheckFBLike.
		Application.OpenURL(STARTREK_FB_APP_PAGE);
	}
	
	/*Method to check whether the user has already liked Star Trek Trexels FB page. We would not be displaying Facebook Like option
	to users who have already liked Star Trek Trexels FB page. So this check is needed everytime the app is loaded. 
	*/
	
	public void CheckFBLike() {
		
		// Three sources are tried in order: a saved like flag (any value other than -1), then the
		// session's like status, and only then a likes query whose answer arrives in
		// OnLikesLoaded. The first two avoid the query.
		if(Utility.getPersistentIntData(Utility.PERSISTENT_KEY.userFBPageLike) != -1) {
			Debug.Log("FB_ST CheckFBLike 1");
			SessionManager.SharedInstance().SetFacebookLikeStatus( true);
			isUserLikedFBPage = true;	
		}
		else {
			
			if(SessionManager.SharedInstance().GetFaceboolLikeStatus()==true)
			{
				Debug.Log("FB_ST CheckFBLike 2");
				isUserLikedFBPage = true;
			}
			else
			{
			Debug.Log("FB_ST CheckFBLike 3");
			Debug.Log("FB_ST OnLikesLoaded called: LoadLikes");
			// The listener is added just before LoadLikes, so OnLikesLoaded runs only after a
			// check reaches this branch.
			SA_Singleton<SPFacebook>.instance.addEventListener(SP_FacebookEvents.LIKES_LIST_LOADED, OnLikesLoaded);
			SA_Singleton<SPFacebook>.instance.LoadLikes(SA_Singleton<SPFacebook>.instance.UserId,STAR_TREK_PAGE_ID);
			}
		}
		
	}
	
	//Method to return the FB Like status of the user. This is used by SettingsScreenManager to decide whether the FB Like
	//option has to shown to the user.
	
	public bool CheckLike() {
		return isUserLikedFBPage;
	}
	
	
	
	/// <summary>
	/// Only the login and user-data flags are reset. IsFrindsInfoLoaded and the cached like state
	/// keep their values.
	/// </summary>
	public void logOut() {
		Debug.Log("FB_ST logOut");
		IsUserInfoLoaded = false;
		IsAuthenticated = false;
		SA_Singleton<SPFacebook>.instance.Logout();
	}


	public void PostWithAuthCheck (string _link, string _linkName, string _linkCaption, string _linkDescription, string _pictureUrl)
	{
		SA_Singleton<SPFacebook>.instance.PostWithAuthCheck (string.Empty,
		                                                     _link,
		                                                     _linkName,
		                                                     _linkCaption,
		                                                     _linkDescription,
		                                                     _pictureUrl
		);
	}
	
	void OnLikesLoaded () {
		Debug.Log("FB_ST calling  OnLikesLoaded: ");
		// A like is saved as 1 under userFBPageLike, which sends later CheckFBLike calls into the
		// first branch. A not-liked result is not saved, so the query runs again next time.
		bool isLiked = SA_Singleton<SPFacebook>.instance.IsUserLikesPage(SA_Singleton<SPFacebook>.instance.UserId, STAR_TREK_PAGE_ID);
		Debug.Log("FB_ST OnLikesLoaded : "+isLiked);
		if(isLiked) {
			isUserLikedFBPage = true;
			SA_StatusBar.text = "Current user Likes union assets";
			Utility.savePersistentData(Utility.PERSISTENT_KEY.userFBPageLike,1);
			SessionManager.SharedInstance().SetFacebookLikeStatus( true);
		}
		else {
			isUserLikedFBPage = false;	
			SA_StatusBar.text = "Current user does not like union assets";
		}
	}
	
	//--------------------------------------
	//  PRIVATE METHODS
	//--------------------------------------
	void OnFocusChanged(CEvent e) {
		// e.data must be a bool or the cast throws. Losing focus sets Time.timeScale to 0,
		// freezing time-scaled updates, and regaining focus restores 1.
		bool yFocus = (bool) e.data;
		
		if(!yFocus) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
		
		
	}
	
	
	void OnUserDataLoadFailed() {
		Debug.Log("FB_ST OnUserDataLoaded");
		SA_StatusBar.text = "Opps, user data load failed, something was wrong";
		Debug.Log("Opps, user data load failed, something was wrong");	
	}
	
	/// <summary>
	/// Stores the user id in DownloadContentManager so other code can read it, logs the profile
	/// fields and requests the square profile image.
	/// </summary>
	void OnUserDataLoaded() {
		SA_StatusBar.text = "User data loaded";
		Debug.Log("FB_ST OnUserDataLoaded");
		
		IsUserInfoLoaded = true;
		
		DownloadContentManager.getInstance().setFBUserID(SA_Singleton<SPFacebook>.instance.userInfo.id);
		
		Debug.Log(" User Email : " + SA_Singleton<SPFacebook>.instance.userInfo.email);
		Debug.Log(" User id : " + SA_Singleton<SPFacebook>.instance.userInfo.id);
		Debug.Log(" User first name : " + SA_Singleton<SPFacebook>.instance.userInfo.first_name);
		Debug.Log(" User last name : " + SA_Singleton<SPFacebook>.instance.userInfo.last_name);
		Debug.Log(" User name : " + SA_Singleton<SPFacebook>.instance.userInfo.name);
		Debug.Log(" User Username : " + SA_Singleton<SPFacebook>.instance.userInfo.username);
		Debug.Log(" User gender : " + SA_Singleton<SPFacebook>.instance.userInfo.gender);
		Debug.Log(" User Location : " + SA_Singleton<SPFacebook>.instance.userInfo.location);
		Debug.Log(" User URL : " + SA_Singleton<SPFacebook>.instance.userInfo.profile_url);
		Debug.Log(" User JSON : " + SA_Singleton<SPFacebook>.instance.userInfo.rawJSON);
		
		
		
		SA_Singleton<SPFacebook>.instance.userInfo.LoadProfileImage(FacebookProfileImageSize.square);
	}
	
	
	
	
	void OnFriendDataLoadFailed() {
		SA_StatusBar.text = "Opps, friends data load failed, something was wrong";
		Debug.Log("Opps, friends data load failed, something was wrong");
	}
	void OnFriendsDataLoaded() {
		Debug.Log("FB_ST OnFriendsDataLoaded");
		SA_StatusBar.text = "Friends data loaded";
		// Logs each friend returned by the plugin, then marks friends as loaded.
		foreach(FacebookUserInfo fi in SA_Singleton<SPFacebook>.instance.friendsList) {
			Debug.Log("----------------------------");
			Debug.Log(" Email " + fi.email);
			Debug.Log(" Name " + fi.name);
			Debug.Log(" id " + fi.id);
			Debug.Log(" Username " + fi.username);
			Debug.Log(" last name " + fi.last_name);
		}
		IsFrindsInfoLoaded = true;
	}
	
	/// <summary>
	/// Runs both from the plugin's auth event and from OnInit when a session already exists.
	/// Besides marking the player authenticated, it starts the like check and fires EVENT_FB_LIKE
	/// when either UIController like flag is set.
	/// </summary>
	void OnAuth() {
		Debug.Log("FB_ST OnAuth");
		IsAuthenticated = true;
		CheckFBLike();
		SA_StatusBar.text = "user Login -> true";
		if(UIController.GetSharedInstance().m_bIsFromAssignmentsLike || UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_LIKE);
		}
	}
	void OnInit() {
		Debug.Log("FB_ST OnInit");
		// An existing session skips the login dialog: user data is loaded and OnAuth runs
		// directly.
		if(SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
			LoadUserData();
			OnAuth();
		} else {
			SA_StatusBar.text = "user Login -> fale";
		}
	}
	void OnPost() {
		Debug.Log("FB_ST OnPost");
		SA_StatusBar.text = "Posting complete";
	}
	void OnPostFailed() {
		Debug.Log("FB_ST OnPostFailed");
		SA_StatusBar.text = "Opps, post failed, something was wrong";
		Debug.Log("Opps, post failed, something was wrong");
	}
	
	void OnPlayerScoreRequestComplete(CEvent e) {
		//Getting the result
		var result = e.data as FB_APIResult;
		// e.data must be an FB_APIResult; otherwise "as" gives null and reading IsSucceeded
		// throws. On success the status bar shows score counts, and on failure it shows the
		// response text. The three score handlers below follow the same pattern.
		if(result.IsSucceeded) {
			var text = "Player has scores in " + SA_Singleton<SPFacebook>.instance.userScores.Count + " apps\n";
			text+= "Current Player Score = " + SA_Singleton<SPFacebook>.instance.GetCurrentPlayerIntScoreByAppId(FB.AppId);
			SA_StatusBar.text = text;
		} else {
			SA_StatusBar.text = result.responce;
		}
	}
	
	void OnAppScoreRequestComplete(CEvent e) {
		Debug.Log("FB_ST OnAppScoreRequestComplete");
		var result = e.data as FB_APIResult;
		if(result.IsSucceeded) {
			var text = "Loaded " + SA_Singleton<SPFacebook>.instance.appScores.Count + " scores results\n";
			text+= "Current Player Score = " + SA_Singleton<SPFacebook>.instance.GetScoreByUserId(FB.UserId);
			SA_StatusBar.text = text;
		} else {
			SA_StatusBar.text = result.responce;
		}
	}
	
	void OnSubmitScoreRequestComplete(CEvent e) {
		var result = e.data as FB_APIResult;
		if(result.IsSucceeded) {
			var text = "Score successfully submited\n";
			text+= "Current Player Score = " + SA_Singleton<SPFacebook>.instance.GetScoreByUserId(FB.UserId);
			SA_StatusBar.text = text;
		} else {
			SA_StatusBar.text = result.responce;
		}
	}
	
	void OnDeleteScoreRequestComplete(CEvent e) {
		var result = e.data as FB_APIResult;
		if(result.IsSucceeded) {
			var text = "Score successfully deleted\n";
			text+= "Current Player Score = " + SA_Singleton<SPFacebook>.instance.GetScoreByUserId(FB.UserId);
			SA_StatusBar.text = text;
		} else {
			SA_StatusBar.text = result.responce;
		}
	}
	
	/// <summary>
	/// Reads the plugin's IsInited rather than any flag kept in this class.
	/// </summary>
	public  bool IsInitilazed() {
		return SA_Singleton<SPFacebook>.instance.IsInited;
	}
}
