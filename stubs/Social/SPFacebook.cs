// Stand-in for Stan's Assets' SPFacebook: Facebook with the player signed out; logins, loads and posts fail through its events.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook through Stan's Assets. The player is signed out and stays so: Init reports INITED;
/// a login reports AUTHENTICATION_FAILED; loads report their failure events; posts report
/// POST_FAILED; score requests complete with a failed FB_APIResult. Like the native SDK, each
/// answer comes on the next frame.
/// </summary>
public class SPFacebook : SA_Singleton<SPFacebook>
{
	private const string NOT_SIGNED_IN = "The player is not signed in to Facebook.";

	private bool m_isInited = false;
	private readonly List<FacebookUserInfo> m_friendsList = new List<FacebookUserInfo>();
	private readonly Dictionary<string, int> m_appScores = new Dictionary<string, int>();
	private readonly Dictionary<string, int> m_userScores = new Dictionary<string, int>();

	public bool IsInited
	{
		get { return m_isInited; }
	}

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public string UserId
	{
		get { return FB.UserId; }
	}

	/// The signed-in player's profile; null, as no one is signed in.
	public FacebookUserInfo userInfo
	{
		get { return null; }
	}

	/// The player's friends that were loaded.
	public List<FacebookUserInfo> friendsList
	{
		get { return m_friendsList; }
	}

	/// Scores of this app's players, by user id.
	public Dictionary<string, int> appScores
	{
		get { return m_appScores; }
	}

	/// The player's score in each app, by app id.
	public Dictionary<string, int> userScores
	{
		get { return m_userScores; }
	}

	public void Init()
	{
		m_isInited = true;
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.INITED, null));
	}

	public void Login(string scopes)
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.AUTHENTICATION_FAILED, null));
	}

	/// Signs out; the player already is.
	public void Logout()
	{
	}

	public void LoadUserData()
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.USER_DATA_FAILED_TO_LOAD, null));
	}

	public void LoadFrientdsInfo(int limit)
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.FRIENDS_FAILED_TO_LOAD, null));
	}

	public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture)
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.POST_FAILED, null));
	}

	public void PostImage(string caption, Texture2D image)
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.POST_FAILED, null));
	}

	/// Posts once signed in; the login it asks for first fails, so nothing is posted.
	public void PostWithAuthCheck(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture)
	{
		Login("publish_actions");
	}

	/// Sends an app request; signed out, nothing is sent.
	public void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
	{
	}

	public void LoadPlayerScores()
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.PLAYER_SCORES_REQUEST_COMPLETE, new FB_APIResult(false, NOT_SIGNED_IN)));
	}

	public void LoadAppScores()
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.APP_SCORES_REQUEST_COMPLETE, new FB_APIResult(false, NOT_SIGNED_IN)));
	}

	public void SubmitScore(int score)
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.SUBMIT_SCORE_REQUEST_COMPLETE, new FB_APIResult(false, NOT_SIGNED_IN)));
	}

	public void DeletePlayerScores()
	{
		StartCoroutine(DispatchNextFrame(SP_FacebookEvents.DELETE_SCORES_REQUEST_COMPLETE, new FB_APIResult(false, NOT_SIGNED_IN)));
	}

	/// The player's loaded score in the app, 0 if none.
	public int GetCurrentPlayerIntScoreByAppId(string appId)
	{
		int score;
		return appId != null && m_userScores.TryGetValue(appId, out score) ? score : 0;
	}

	/// The loaded score of a player of this app, 0 if none.
	public int GetScoreByUserId(string userId)
	{
		int score;
		return userId != null && m_appScores.TryGetValue(userId, out score) ? score : 0;
	}

	/// Loads the pages a user likes; signed out, no list loads, so LIKES_LIST_LOADED never comes.
	public void LoadLikes(string userId, string pageId)
	{
	}

	/// Whether the loaded likes hold the page; none are loaded.
	public bool IsUserLikesPage(string userId, string pageId)
	{
		return false;
	}

	private IEnumerator DispatchNextFrame(string eventName, object data)
	{
		yield return null;
		dispatch(eventName, data);
	}
}
