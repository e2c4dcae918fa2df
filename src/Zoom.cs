using UnityEngine;

/// <summary>
/// Pinch zoom of the ship view, on the main camera next to ViewDrag. Two fingers scale the
/// orthographic size by the ratio of their old to their new distance, so the ship follows the
/// fingers, between Const.MIN_ORHTO_SIZE (200) and Const.MAX_ORTHO_SIZE (3600). MainDriver enables it
/// only on the free ship view.
/// </summary>
public class Zoom : MonoBehaviour
{
	/// <summary>
	/// Set while two fingers pinch; ViewDrag ignores drags until the next touch starts and clears it.
	/// </summary>
	public static bool g_bIsDoubleTouch = false;

	/// <summary>
	/// Set when a pinch changed the zoom; UIController closes the room menus once and clears it.
	/// </summary>
	public static bool g_isZoomchanged = false;

	void Update()
	{
		if (Input.touchCount != 2)
		{
			return;
		}
		g_bIsDoubleTouch = true;

		Touch touch0 = Input.GetTouch(0);
		Touch touch1 = Input.GetTouch(1);
		float currentDistance = (touch0.position - touch1.position).magnitude;
		// Each finger's position one frame back, rebuilt from its delta.
		float previousDistance = ((touch0.position - touch0.deltaPosition) - (touch1.position - touch1.deltaPosition)).magnitude;
		if (currentDistance <= 0f || previousDistance <= 0f)
		{
			return;
		}

		Camera zoomCamera = GetComponent<Camera>();
		// Spreading the fingers (a larger distance) shows less of the ship: a smaller size.
		float size = Mathf.Clamp(zoomCamera.orthographicSize * previousDistance / currentDistance, Const.MIN_ORHTO_SIZE, Const.MAX_ORTHO_SIZE);
		if (size != zoomCamera.orthographicSize)
		{
			zoomCamera.orthographicSize = size;
			g_isZoomchanged = true;
		}
	}
}
