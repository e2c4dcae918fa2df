/*
 * Holds inspector-set app, zone and placement identifiers for the video ad networks on iOS and
 * Android. Start and OnDestroy are empty, so the component does no work by itself, and other code
 * must read these fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideoAdsHandler : MonoBehaviour
{
	public string unityAdsIosAppId;

	public string nativeXIosAppId;
	public string nativeXIosPlacementStr;

	public string adColonyIosAppId;

	public string vungleAndroidAppId = "YOUR_VUNGLE_ANDROID_APP_ID";
	public string vungleIosAppId = "YOUR_VUNGLE_IOS_APP_ID";

	public string unityAdsAndroidAppId = "YOUR_UNITY_ADS_ANDROID_APP_ID";
	public string unityAdsAndroidZoneId = "defaultVideoAndPictureZone";

	public string nativeXAndroidAppId = "YOUR_NATIVEX_ANDROID_APP_ID";
	public string nativeXAndroidPlacementStr = "Video List";

	public string adColonyAndroidAppId = "YOUR_ADCOLONY_ANDROID_APP_ID";
	public string adColonyAndroidZoneId = "YOUR_ADCOLONY_ANDROID_ZONE_ID";

	void Start()
	{
	}

	void OnDestroy()
	{
	}
}
