// Stand-in for the Kochava attribution SDK's Kochava class: records the events fired in a list a test can read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kochava attribution. Nothing is sent: each event is logged and kept in Events as (name, data).
/// </summary>
public class Kochava
{
	/// The events fired, oldest first.
	public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

	public static void FireEvent(string eventName, string eventData)
	{
		Debug.Log("Kochava: " + eventName + " " + eventData);
		Events.Add(new KeyValuePair<string, string>(eventName, eventData));
	}
}
