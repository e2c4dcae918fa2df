/// <summary>
/// The video ad networks in the rotation of AdQueueController; None is what a premium user's
/// claim (no ad played) reports.
/// </summary>
public enum EAdType
{
	None = -1,
	AdColony,
	NativeX,
	UnityAds,
	Vungle
}
