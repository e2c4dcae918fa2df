// Stand-in for the Flurry analytics SDK's FlurryAgent: records the sessions started and ended in a list a test can read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flurry analytics. Nothing is sent: each call is logged and kept in Log, as
/// "onStartSession <api key>" or "onEndSession".
/// </summary>
public class FlurryAgent
{
	private static FlurryAgent s_instance;

	/// The calls made, oldest first.
	public static readonly List<string> Log = new List<string>();

	public static FlurryAgent Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new FlurryAgent();
			}
			return s_instance;
		}
	}

	public void onStartSession(string apiKey)
	{
		Record("onStartSession " + apiKey);
	}

	public void onEndSession()
	{
		Record("onEndSession");
	}

	private static void Record(string call)
	{
		Debug.Log("Flurry: " + call);
		Log.Add(call);
	}
}
