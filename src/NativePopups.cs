using UnityEngine;

/// <summary>
/// The device's own alert popups. MainDriver.Init starts it once the game scene is asked for.
/// On Android the game draws its alerts itself (PopUp's okNativePopup and the other "native"
/// popups are game panels), so there is no platform alert to hook and Init only marks the
/// popups as ready.
/// </summary>
public class NativePopups
{
	private static NativePopups m_ptrINativePopups = null;

	private bool m_bIsInitialized = false;

	public static NativePopups GetSharedInstance()
	{
		if (m_ptrINativePopups == null)
		{
			m_ptrINativePopups = new NativePopups();
		}
		return m_ptrINativePopups;
	}

	/// <summary>
	/// Readies the popups; a second call changes nothing.
	/// </summary>
	public void Init()
	{
		if (m_bIsInitialized)
		{
			return;
		}
		m_bIsInitialized = true;
		Debug.Log("NativePopups: alerts are drawn by the game's own popup panels");
	}
}
