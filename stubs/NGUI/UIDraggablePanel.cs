// Stand-in for the UI kit's UIDraggablePanel: a scrolling panel whose content moves under its clip area.
using UnityEngine;

/// Scrolling moves the panel's transform and shifts its clip area back, so the content moves
/// under a clip area that stays put. The stand-in delivers no drags: only centring moves it.
public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStartPosition;
	Vector2 mStartClip;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		UIPanel p = panel;
		mStartClip = (p != null) ? new Vector2(p.clipRange.x, p.clipRange.y) : Vector2.zero;
	}

	/// The panel on the same object (the kit requires one there).
	public UIPanel panel
	{
		get
		{
			return GetComponent<UIPanel>();
		}
	}

	/// Scrolls by the given offset in the panel's parent space.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 cr = p.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			p.clipRange = cr;
		}
	}

	/// Scrolls back to where the panel started.
	public void ResetPosition()
	{
		transform.localPosition = mStartPosition;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 cr = p.clipRange;
			cr.x = mStartClip.x;
			cr.y = mStartClip.y;
			p.clipRange = cr;
		}
	}
}
