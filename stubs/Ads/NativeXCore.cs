// Stand-in for the NativeX SDK's NativeXCore: the SDK starts, but no ad loads unless a test makes one ready.
using System.Collections.Generic;

/// <summary>
/// NativeX ads, answering through NativeXHandler's events. The SDK starts; a fetch loads no ad
/// (e_didAdLoad("NO_AD_LOADED")); showing one fails (e_actionFailed). TestMakeAdReady, called by a
/// test, loads one ad for a placement, which then plays through (e_actionCompleted).
/// </summary>
public class NativeXCore
{
	/// The name NativeX reports for a fetch that loaded nothing.
	private const string NO_AD_LOADED = "NO_AD_LOADED";

	/// Placements holding a loaded ad.
	private static readonly HashSet<string> s_loadedPlacements = new HashSet<string>();

	/// Starts the SDK for both platforms; it reports success.
	public static void initialization(NativeXAndroid android, NativeXiOS iOS)
	{
		NativeXHandler.RaiseDidSDKinitialize(true);
	}

	/// Fetches an ad for the placement; only one made ready by a test loads.
	public static void fetchAd(string placement)
	{
		NativeXHandler.RaiseDidAdLoad(s_loadedPlacements.Contains(placement) ? placement : NO_AD_LOADED);
	}

	/// Shows the placement's ad: a loaded one plays through, else the show fails.
	public static void showAd(string placement)
	{
		if (s_loadedPlacements.Remove(placement))
		{
			NativeXHandler.RaiseActionCompleted(placement);
		}
		else
		{
			NativeXHandler.RaiseActionFailed(placement);
		}
	}

	/// Test only: one ad loads for the placement and is announced (e_didAdLoad).
	public static void TestMakeAdReady(string placement)
	{
		s_loadedPlacements.Add(placement);
		NativeXHandler.RaiseDidAdLoad(placement);
	}
}
