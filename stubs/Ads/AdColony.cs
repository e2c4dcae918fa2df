// Stand-in for the AdColony SDK's AdColony class: no video is available unless a test makes one ready.
using System;
using System.Collections.Generic;

/// <summary>
/// AdColony video ads. No zone has a video; showing one reports it not shown
/// (OnVideoFinished(false)). TestMakeVideoReady, called by a test, gives a zone one video that
/// then plays through.
/// </summary>
public class AdColony
{
	/// A video started playing.
	public static event Action OnVideoStarted;
	/// A video closed; true when it was shown.
	public static event Action<bool> OnVideoFinished;
	/// A zone's availability changed (available, zone id).
	public static event Action<bool, string> OnAdAvailabilityChange;

	/// Zones holding a video ready to show.
	private static readonly HashSet<string> s_readyZones = new HashSet<string>();

	/// Sets up the SDK for the app and its zones.
	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	/// Whether the zone has a video ready.
	public static bool IsVideoAvailable(string zoneId)
	{
		return zoneId != null && s_readyZones.Contains(zoneId);
	}

	/// Shows the zone's video: a ready one plays through; otherwise nothing is shown. Returns whether one played.
	public static bool ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId))
		{
			if (OnVideoFinished != null)
			{
				OnVideoFinished(false);
			}
			return false;
		}
		s_readyZones.Remove(zoneId);
		if (OnVideoStarted != null)
		{
			OnVideoStarted();
		}
		if (OnVideoFinished != null)
		{
			OnVideoFinished(true);
		}
		if (OnAdAvailabilityChange != null)
		{
			OnAdAvailabilityChange(false, zoneId);
		}
		return true;
	}

	/// Test only: the zone gets one video ready to show.
	public static void TestMakeVideoReady(string zoneId)
	{
		s_readyZones.Add(zoneId);
		if (OnAdAvailabilityChange != null)
		{
			OnAdAvailabilityChange(true, zoneId);
		}
	}
}
