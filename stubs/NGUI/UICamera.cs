// Stand-in for the UI kit's UICamera: the event system on a UI camera, which sends the kit's messages to the
// object whose collider is under the finger.
using UnityEngine;

/// A touch that begins on a collider sends "OnPress"(true) to its object; its end sends "OnPress"(false) and,
/// when it ends on the same object, "OnClick". The kit takes each frame's touches before the scripts' Update.
public class UICamera : MonoBehaviour
{
	private GameObject m_Pressed;

	void OnEnable()
	{
		Input.FrameTaken += ProcessTouch;
	}

	void OnDisable()
	{
		Input.FrameTaken -= ProcessTouch;
	}

	/// The object under the screen point on the layers the camera draws. As in the kit, the colliders
	/// hit rank by the depth of their widget, the highest on top; a box without a widget of its own (a
	/// page's drag box) lies under the widgets; among equals the nearest.
	GameObject Hovered(Vector2 pos)
	{
		RaycastHit best = new RaycastHit();
		foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(pos), Mathf.Infinity, camera.cullingMask))
		{
			if (best.collider == null || Depth(hit) > Depth(best) || (Depth(hit) == Depth(best) && hit.distance <= best.distance))
			{
				best = hit;
			}
		}
		return best.collider != null ? best.collider.gameObject : null;
	}

	/// The depth of the widget on the hit's object; below every widget when it has none.
	static int Depth(RaycastHit hit)
	{
		foreach (Component c in hit.collider.gameObject.m_Components)
		{
			if (c is UIWidget)
			{
				return ((UIWidget)c).depth;
			}
		}
		return int.MinValue;
	}

	void ProcessTouch()
	{
		if (Input.touchCount == 0)
		{
			return;
		}
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			m_Pressed = Hovered(touch.position);
			if (m_Pressed != null)
			{
				m_Pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && m_Pressed != null)
		{
			GameObject pressed = m_Pressed;
			m_Pressed = null;
			pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (touch.phase == TouchPhase.Ended && Hovered(touch.position) == pressed)
			{
				pressed.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
