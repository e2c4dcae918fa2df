// Stand-in for Unity Ads (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult): no zone is ready unless a test makes one ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// How a shown ad ended.
	/// </summary>
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	/// <summary>
	/// Options of one Show call.
	/// </summary>
	public class ShowOptions
	{
		/// Pause the game while the ad plays.
		public bool pause;
		/// Called with the ad's result.
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// Unity Ads. No zone is ready; showing one ends Failed. TestMakeReady, called by a test, gives
	/// a zone one ad that then plays to Finished.
	/// </summary>
	public static class Advertisement
	{
		/// Zones holding an ad ready to show.
		private static readonly HashSet<string> s_readyZones = new HashSet<string>();

		/// Starts Unity Ads for the app.
		public static void Initialize(string appId, bool testMode)
		{
		}

		/// Whether the zone has an ad ready.
		public static bool isReady(string zoneId)
		{
			return zoneId != null && s_readyZones.Contains(zoneId);
		}

		/// Shows the zone's ad and reports the result through the options' callback.
		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (isReady(zoneId))
			{
				s_readyZones.Remove(zoneId);
				result = ShowResult.Finished;
			}
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}

		/// Test only: the zone gets one ad ready to show.
		public static void TestMakeReady(string zoneId)
		{
			s_readyZones.Add(zoneId);
		}
	}
}
