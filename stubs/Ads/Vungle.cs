// Stand-in for the Vungle SDK's Vungle class: no ad is cached unless a test makes one ready.
using System;

/// <summary>
/// Vungle video ads. No ad is cached; playing one ends at once with nothing viewed
/// (onAdEndedEvent only). TestMakeAdReady, called by a test, caches one ad that then plays through.
/// </summary>
public class Vungle
{
	/// Length in seconds reported for a video viewed to the end.
	private const double VIDEO_LENGTH = 30.0;

	/// An ad started playing.
	public static event Action onAdStartedEvent;
	/// An ad closed.
	public static event Action onAdEndedEvent;
	/// An ad was viewed (seconds watched, video length).
	public static event Action<double, double> onAdViewedEvent;
	/// An ad was cached and can be played.
	public static event Action onCachedAdAvailableEvent;

	private static bool s_bAdCached = false;

	/// Starts the SDK with the app ids of both platforms.
	public static void init(string androidAppId, string iosAppId)
	{
	}

	/// Whether an ad is cached.
	public static bool isAdvertAvailable()
	{
		return s_bAdCached;
	}

	/// Plays the cached ad to the end; with none cached the ad closes with nothing viewed.
	public static void playAd(bool incentivized, string user)
	{
		if (s_bAdCached)
		{
			s_bAdCached = false;
			if (onAdStartedEvent != null)
			{
				onAdStartedEvent();
			}
			if (onAdViewedEvent != null)
			{
				onAdViewedEvent(VIDEO_LENGTH, VIDEO_LENGTH);
			}
		}
		if (onAdEndedEvent != null)
		{
			onAdEndedEvent();
		}
	}

	/// Test only: one ad is cached and announced (onCachedAdAvailableEvent).
	public static void TestMakeAdReady()
	{
		s_bAdCached = true;
		if (onCachedAdAvailableEvent != null)
		{
			onCachedAdAvailableEvent();
		}
	}
}
