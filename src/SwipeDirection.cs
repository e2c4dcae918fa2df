/// <summary>
/// The eight directions InputManager sorts a drag into (45-degree sectors around the axes and the
/// diagonals); SWIPE_INVALID until a drag is long enough to have one. Sent boxed in the swipe and
/// move events and read back as an int.
/// </summary>
public enum SwipeDirection
{
	SWIPE_INVALID = -1,
	SWIPE_RIGHT,
	SWIPE_RIGHT_TOP,
	SWIPE_TOP,
	SWIPE_LEFT_TOP,
	SWIPE_LEFT,
	SWIPE_LEFT_BOTTOM,
	SWIPE_BOTTOM,
	SWIPE_RIGHT_BOTTOM
}
