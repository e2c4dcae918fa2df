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

	/// The object of the nearest collider under the screen point, on the layers the camera draws.
	GameObject Hovered(Vector2 pos)
	{
		RaycastHit hit;
		if (Physics.Raycast(camera.ScreenPointToRay(pos), out hit, Mathf.Infinity, camera.cullingMask))
		{
			return hit.collider.gameObject;
		}
		return null;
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
