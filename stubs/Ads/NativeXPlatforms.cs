// Stand-in for the NativeX SDK's platform settings (NativeXAndroid, NativeXiOS): the app id handed to NativeXCore.initialization.
/// <summary>
/// The Android app's NativeX settings.
/// </summary>
public class NativeXAndroid
{
	public string appId;
	public string publisherUserId;

	public NativeXAndroid(string appId, string publisherUserId)
	{
		this.appId = appId;
		this.publisherUserId = publisherUserId;
	}
}

/// <summary>
/// The iOS app's NativeX settings.
/// </summary>
public class NativeXiOS
{
	public string appId;
	public string publisherUserId;

	public NativeXiOS(string appId, string publisherUserId)
	{
		this.appId = appId;
		this.publisherUserId = publisherUserId;
	}
}
