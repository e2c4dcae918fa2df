// Stand-in for Stan's Assets' FacebookUserInfo and FacebookProfileImageSize: a Facebook user's profile.
/// <summary>
/// The sizes of a profile picture.
/// </summary>
public enum FacebookProfileImageSize
{
	large,
	normal,
	small,
	square
}

/// <summary>
/// A Facebook user's profile, as loaded from the Graph API.
/// </summary>
public class FacebookUserInfo
{
	public string id = string.Empty;
	public string name = string.Empty;
	public string first_name = string.Empty;
	public string last_name = string.Empty;
	public string username = string.Empty;
	public string email = string.Empty;
	public string gender = string.Empty;
	public string location = string.Empty;
	public string profile_url = string.Empty;
	public string rawJSON = string.Empty;

	/// Asks for the profile picture. No Facebook server is reachable here, so none arrives.
	public void LoadProfileImage(FacebookProfileImageSize size)
	{
	}
}
