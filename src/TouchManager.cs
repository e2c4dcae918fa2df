using UnityEngine;

/// <summary>
/// The touches of the current frame for InputManager. ProcessTouches takes a copy of the engine's
/// touches once a frame, so every reader of that frame sees the same fingers; the getters then
/// read that copy by finger index and answer false (and a zero value or NONE) for a finger that is
/// not down.
/// </summary>
public class TouchManager
{
	private static Touch[] m_pszTouches = new Touch[0];

	/// <summary>
	/// The number of fingers on the screen in the current frame.
	/// </summary>
	public static int touchCount
	{
		get { return m_pszTouches.Length; }
	}

	/// <summary>
	/// Takes this frame's touches from the engine.
	/// </summary>
	public static void ProcessTouches()
	{
		m_pszTouches = Input.touches;
	}

	/// <summary>
	/// The screen position of finger index.
	/// </summary>
	public static bool GetTouchPos(int index, out Vector2 position)
	{
		if (index < 0 || index >= m_pszTouches.Length)
		{
			position = Vector2.zero;
			return false;
		}
		position = m_pszTouches[index].position;
		return true;
	}

	/// <summary>
	/// How far finger index moved since the last frame, in screen units.
	/// </summary>
	public static bool GetTouchDeltaPos(int index, out Vector2 deltaPosition)
	{
		if (index < 0 || index >= m_pszTouches.Length)
		{
			deltaPosition = Vector2.zero;
			return false;
		}
		deltaPosition = m_pszTouches[index].deltaPosition;
		return true;
	}

	/// <summary>
	/// The phase of finger index; NONE when the finger is not down.
	/// </summary>
	public static bool GetTouchPhase(int index, out TouchPhaseEnum phase)
	{
		if (index < 0 || index >= m_pszTouches.Length)
		{
			phase = TouchPhaseEnum.NONE;
			return false;
		}
		switch (m_pszTouches[index].phase)
		{
		case TouchPhase.Began:
			phase = TouchPhaseEnum.BEGAN;
			break;
		case TouchPhase.Moved:
			phase = TouchPhaseEnum.MOVED;
			break;
		case TouchPhase.Stationary:
			phase = TouchPhaseEnum.STATIONARY;
			break;
		default:
			// Ended and Canceled both lift the finger.
			phase = TouchPhaseEnum.ENDED;
			break;
		}
		return true;
	}
}
