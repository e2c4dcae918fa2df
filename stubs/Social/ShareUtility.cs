// Stand-in for Stan's Assets' share helpers (SPShareUtility, UM_ShareUtility): the native share sheet, recorded in lists a test can read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mobile Social's sharing through the device's share sheet. Nothing leaves the device: each
/// share is logged and kept in Shares as "Facebook: text" or "Twitter: text".
/// </summary>
public class SPShareUtility
{
	/// The shares asked for, oldest first.
	public static readonly List<string> Shares = new List<string>();

	public static void FacebookShare(string text)
	{
		FacebookShare(text, null);
	}

	public static void FacebookShare(string text, Texture2D image)
	{
		Record("Facebook: " + text);
	}

	public static void TwitterShare(string text, Texture2D image)
	{
		Record("Twitter: " + text);
	}

	private static void Record(string share)
	{
		Debug.Log("Share: " + share);
		Shares.Add(share);
	}
}

/// <summary>
/// Ultimate Mobile's sharing through the device's share sheet; each share is logged and kept in
/// Shares as "Facebook: text".
/// </summary>
public class UM_ShareUtility
{
	/// The shares asked for, oldest first.
	public static readonly List<string> Shares = new List<string>();

	public static void FacebookShare(string text)
	{
		Debug.Log("Share: Facebook: " + text);
		Shares.Add("Facebook: " + text);
	}
}
