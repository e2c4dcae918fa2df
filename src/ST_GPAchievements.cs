using UnityEngine;

/// <summary>
/// The game's wrapper round Google Play games achievements. Signing in goes through
/// GooglePlayConnection; while the player is signed out (the attempt fails) nothing is sent to
/// the service and its achievements screen does not open. The two statics drive MainDriver's
/// retry: when the achievements screen was asked for and the game has not lost focus to it
/// within 5 seconds, MainDriver clears the account and signs in again.
/// </summary>
public class ST_GPAchievements
{
	/// <summary>
	/// Set by the achievements buttons when they ask for the service's achievements screen;
	/// cleared when the game loses or regains focus and by MainDriver's retry.
	/// </summary>
	public static bool showGoogleAchievementUINow = false;

	/// <summary>
	/// Time.time when the achievements screen was last asked for; 0 when none is awaited.
	/// </summary>
	public static float googleAchievementHackTime = 0;

	private static ST_GPAchievements m_ptrIInstance = null;

	private bool m_bIsInitialized = false;

	public static ST_GPAchievements getInstance()
	{
		if (m_ptrIInstance == null)
		{
			m_ptrIInstance = new ST_GPAchievements();
		}
		return m_ptrIInstance;
	}

	/// <summary>
	/// Listens to the connection, once.
	/// </summary>
	public void init()
	{
		if (m_bIsInitialized)
		{
			return;
		}
		m_bIsInitialized = true;
		GooglePlayConnection.instance.addEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
	}

	/// <summary>
	/// True when the player is signed in to Google Play games.
	/// </summary>
	public bool isConnected()
	{
		return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
	}

	/// <summary>
	/// Signs the player in, unless signed in or signing in already.
	/// </summary>
	public void loginGPServices()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING)
		{
			return;
		}
		GooglePlayConnection.instance.connect();
	}

	/// <summary>
	/// Asks for the service's achievements screen and starts the 5-second wait for it.
	/// </summary>
	public void showAchivmentsUI()
	{
		if (!isConnected())
		{
			Debug.Log("Google Play achievements: signed out, no achievements screen");
			return;
		}
		googleAchievementHackTime = Time.time;
		GooglePlayManager.instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Adds steps (percent points) to an achievement of the service.
	/// </summary>
	public void incrementAchievement(string achievementId, int steps)
	{
		if (!isConnected() || string.IsNullOrEmpty(achievementId) || steps <= 0)
		{
			return;
		}
		GooglePlayManager.instance.IncrementAchievementById(achievementId, steps);
	}

	/// <summary>
	/// Forgets the account chosen for Google Play games, so the next sign-in asks again.
	/// </summary>
	public void clearDefaultAccount()
	{
		GooglePlayManager.instance.clearDefaultAccount();
	}

	private void OnPlayerDisconnected()
	{
		// A failed sign-in from the achievements button leaves nothing to open.
		MenuButtonAction.fromAchievementButton = false;
		Debug.Log("Google Play achievements: signed out");
	}
}
