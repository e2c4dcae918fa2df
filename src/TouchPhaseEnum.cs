/// <summary>
/// The phase of a touch as TouchManager reports it. NONE when there is no such touch this frame;
/// a cancelled touch ends like a lifted one.
/// </summary>
public enum TouchPhaseEnum
{
	NONE,
	BEGAN,
	MOVED,
	STATIONARY,
	ENDED
}
