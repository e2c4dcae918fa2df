// Stand-in for the UI kit's UIButton (with the game's flag g_IsNGUIButtonClicked): a click runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

/// The kit delivers a press as the "OnPress" message and a click as the "OnClick" message sent to the object.
public class UIButton : UIButtonColor
{
	/// Set when a button is pressed, so that the game's touch handling skips the touch that
	/// pressed it; the game reads it and clears it (EventHandler).
	public static bool g_IsNGUIButtonClicked = false;

	/// Colour while the button is disabled.
	public Color disabledColor = Color.grey;

	/// Run in order when the button is clicked.
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// Enabled, and its collider (if it has one) enabled too: the game turns buttons off either way.
	/// The collider is looked up, not made (a placeholder's lookup by GetComponent would add one).
	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = System.Array.Find(GetComponentsInChildren<Collider>(true), c => c.gameObject == gameObject);
			return col == null || col.enabled;
		}
	}

	/// Tints the target widget with the default colour if isEnable, else the disabled one.
	/// The kit tweens unless immediate; here the colour is applied at once either way.
	public void UpdateColor(bool isEnable, bool immediate)
	{
		if (!mStarted)
		{
			Init();
		}
		SetTargetColor(isEnable ? defaultColor : disabledColor);
	}

	/// Press and release: pressing raises g_IsNGUIButtonClicked and shows the pressed colour.
	void OnPress(bool isPressed)
	{
		if (!isEnabled)
		{
			return;
		}
		if (!mStarted)
		{
			Init();
		}
		if (isPressed)
		{
			g_IsNGUIButtonClicked = true;
		}
		SetTargetColor(isPressed ? pressed : defaultColor);
	}

	/// A click runs the onClick list while the button is enabled.
	void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
