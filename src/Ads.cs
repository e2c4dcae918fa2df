/// <summary>
/// One video ad network as AdQueueController drives it: AdcolonyHelper, NativeXHelper,
/// UnityAdsHelper and VungleHelper. The queue keeps them in a list of this type, so every call it
/// makes here reaches the helper's own member.
/// </summary>
public interface Ads
{
	/// <summary>Which network this is.</summary>
	EAdType m_eAdType { get; }

	/// <summary>Videos of this network watched to the end (restored from PlayerPrefs for the priority network).</summary>
	int noOfAdsShown { get; set; }

	/// <summary>Starts the network's SDK; the queue calls it once when it adds the helper.</summary>
	void Initialize();

	/// <summary>True when the network has a video ready to play now.</summary>
	bool CanPlayCurrentAd();

	/// <summary>Plays the network's video; a full view is reported with EVENT_VIDEO_ADS_FULLY_SHOWN.</summary>
	void PlayVideoAd();

	/// <summary>Stops listening to the SDK.</summary>
	void Destroy();
}
