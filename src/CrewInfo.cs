using System.Collections;

/// <summary>
/// A crew member's entity (group oc24). Crew share one entity ("o22" by default); looks and gender
/// are picked per avatar, so the entity holds no more than AvatarInfo reads.
/// </summary>
public class CrewInfo : AvatarInfo
{
	public CrewInfo(Hashtable data) : base(data)
	{
	}
}
