using UnityEngine;

/// <summary>
/// The game's wrapper round Twitter. The game has no Twitter sign-in of its own, so the player is
/// signed out: postMessage (which needs a signed-in account) sends nothing, and the "Connect"
/// answer to the sign-in prompt posts through the Twitter website instead (postwithTwitterWeb
/// opens its tweet page with the game's text). logOut forgets the account the session upload
/// would send.
/// </summary>
public class ST_Twitter
{
	/// <summary>Twitter's page for writing a tweet; the text follows, URL-encoded.</summary>
	private const string TWEET_WEB_URL = "https://twitter.com/intent/tweet?text=";

	private static ST_Twitter m_ptrIInstance = null;

	private bool m_bIsConnected = false;

	public static ST_Twitter getInstance()
	{
		if (m_ptrIInstance == null)
		{
			m_ptrIInstance = new ST_Twitter();
		}
		return m_ptrIInstance;
	}

	/// <summary>
	/// Starts signed out.
	/// </summary>
	public void init()
	{
		m_bIsConnected = false;
	}

	/// <summary>
	/// True when a Twitter account is signed in.
	/// </summary>
	public bool isConnected()
	{
		return m_bIsConnected;
	}

	/// <summary>
	/// Tweets the message from the signed-in account; signed out, nothing is sent.
	/// </summary>
	public void postMessage(string message)
	{
		if (!m_bIsConnected)
		{
			Debug.Log("Twitter: signed out, message not posted");
			return;
		}
		SPShareUtility.TwitterShare(message, null);
	}

	/// <summary>
	/// Posts through the Twitter website: opens its tweet page filled with the game's name and
	/// store link; the player sends it there.
	/// </summary>
	public void postwithTwitterWeb()
	{
		string text = Const.GAME_NAME + " " + Const.PLAY_STORE_LINK;
		Application.OpenURL(TWEET_WEB_URL + System.Uri.EscapeDataString(text));
	}

	/// <summary>
	/// Signs out and forgets the account.
	/// </summary>
	public void logOut()
	{
		m_bIsConnected = false;
		DownloadContentManager.getInstance().setTwitterUserID(string.Empty);
		DownloadContentManager.getInstance().setTwitterUserName(string.Empty);
	}
}
