using System.Collections;

/// <summary>
/// An animation of the game data (group "oc60"). Built from an entity with the keys code,
/// animationCategory (e.g. "GenericAnimation", "ScreenAnimation"), frameCount, and
/// parentAnimation: the number of the animation it stands in for in space combat, without the
/// 'o' ("868" for "o868"), or blank. Missing texts read as empty.
/// </summary>
public class STAnimation
{
	public string code;
	public string animationCategory;
	public int frameCount;
	/// <summary>The parent's code without its leading 'o'; empty when there is none.</summary>
	public string parentAnimation;

	public STAnimation(Hashtable animationData)
	{
		code = HashTableRetrieval.GetString(animationData, "code");
		animationCategory = HashTableRetrieval.GetString(animationData, "animationCategory") ?? string.Empty;
		frameCount = HashTableRetrieval.GetInt(animationData, "frameCount");
		parentAnimation = (HashTableRetrieval.GetString(animationData, "parentAnimation") ?? string.Empty).Trim();
	}
}
