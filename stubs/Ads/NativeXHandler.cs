// Stand-in for the NativeX SDK's NativeXHandler: the static events the SDK's answers arrive on.
using System;
using UnityEngine;

/// <summary>
/// Carries NativeX's answers to the game; the SDK's component lives on the scene's
/// "NativeXHandler" object. Only NativeXCore raises the events.
/// </summary>
public class NativeXHandler : MonoBehaviour
{
	/// The SDK started (true) or failed to (false).
	public static event Action<bool> e_didSDKinitialize;
	/// A fetch ended; the placement's name, or "NO_AD_LOADED".
	public static event Action<string> e_didAdLoad;
	/// A loaded ad expired (placement).
	public static event Action<string> e_adDidExpire;
	/// An ad was watched through (placement).
	public static event Action<string> e_actionCompleted;
	/// An ad could not be shown (placement).
	public static event Action<string> e_actionFailed;

	internal static void RaiseDidSDKinitialize(bool success)
	{
		if (e_didSDKinitialize != null)
		{
			e_didSDKinitialize(success);
		}
	}

	internal static void RaiseDidAdLoad(string placement)
	{
		if (e_didAdLoad != null)
		{
			e_didAdLoad(placement);
		}
	}

	internal static void RaiseActionCompleted(string placement)
	{
		if (e_actionCompleted != null)
		{
			e_actionCompleted(placement);
		}
	}

	internal static void RaiseActionFailed(string placement)
	{
		if (e_actionFailed != null)
		{
			e_actionFailed(placement);
		}
	}
}
