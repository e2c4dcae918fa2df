/// <summary>
/// The state of an avatar's quick task, kept by Avatar for the quick tasks; NONE until one sets it.
/// </summary>
public enum EAvatarMoveState
{
	NONE
}
