// Stand-in for the Facebook Unity SDK's static FB class: the player is signed out.
/// <summary>
/// The Facebook SDK's state. No app id is set up and no one is signed in.
/// </summary>
public class FB
{
	/// The Facebook app's id; none is set up.
	public static string AppId
	{
		get { return string.Empty; }
	}

	/// The signed-in user's id; empty while signed out.
	public static string UserId
	{
		get { return string.Empty; }
	}

	public static bool IsLoggedIn
	{
		get { return false; }
	}
}
