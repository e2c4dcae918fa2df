/// <summary>
/// An avatar's gender; aliens have NONE.
/// </summary>
public enum EAvatarGender
{
	NONE,
	MALE,
	FEMALE
}
