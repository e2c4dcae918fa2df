// Stand-in for the UI kit's UIAnchor: keeps its object at a side or corner of the UI camera's view.
using UnityEngine;

/// Each frame, while it has a camera, puts its object at the chosen point of the camera's view.
public class UIAnchor : MonoBehaviour
{
	/// Point of the view to stick to.
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	/// Camera whose view the object is anchored to.
	public Camera uiCamera;
	public Side side = Side.Center;

	void Update()
	{
		if (uiCamera == null)
		{
			return;
		}
		float x = 0.5f;
		float y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
		{
			x = 0f;
		}
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
		{
			x = 1f;
		}
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
		{
			y = 0f;
		}
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
		{
			y = 1f;
		}
		Vector3 world = uiCamera.ViewportToWorldPoint(new Vector3(x, y, 0f));
		transform.position = new Vector3(world.x, world.y, transform.position.z);
	}
}
