// Stand-in for Stan's Assets' GooglePlayConnection and GPConnectionState: Google Play games with the player signed out; a connect attempt fails.
using System.Collections;

/// <summary>
/// The states of the connection to Google Play games.
/// </summary>
public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

/// <summary>
/// The connection to Google Play games. The player is signed out; connect tries and, on the
/// next frame, ends disconnected with PLAYER_DISCONNECTED.
/// </summary>
public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public const string PLAYER_DISCONNECTED = "player_disconnected";

	private static GPConnectionState s_state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState state
	{
		get { return s_state; }
	}

	/// Signs the player in; the attempt fails.
	public void connect()
	{
		s_state = GPConnectionState.STATE_CONNECTING;
		StartCoroutine(FailNextFrame());
	}

	private IEnumerator FailNextFrame()
	{
		yield return null;
		s_state = GPConnectionState.STATE_DISCONNECTED;
		dispatch(PLAYER_DISCONNECTED);
	}
}
