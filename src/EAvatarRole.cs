/// <summary>
/// What an avatar is: an officer (oc110), a crew member (oc24), a VIP, an alien (oc100) or an
/// individual human (oc90) that plays a part in a story or challenge.
/// </summary>
public enum EAvatarRole
{
	OFFICER,
	CREW,
	VIP,
	ALIEN,
	INDIVIDUAL_AVATAR
}
