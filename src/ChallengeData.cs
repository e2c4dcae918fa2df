using System.Collections;

/// <summary>
/// A challenge: a step of an episode, a red alert, a node of an away mission or a training's
/// challenge. Keys: "code", "categoryCode", "label", "skill" (the skill shown for it) and
/// "challengeType" (e.g. "Space Combat"; see GetChallengeTypeFromString).
/// </summary>
public class ChallengeData : BaseEpisodeBehaviour
{
	public string code;
	public string categoryCode;
	public string label;
	public string skill;

	/// <summary>
	/// The type as the data writes it; ship capabilities name their types the same way.
	/// </summary>
	public string challengeTypeString;
	public EChallengeType challengeType;

	public ChallengeData(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		categoryCode = HashTableValues.GetText(data, "categoryCode");
		label = HashTableValues.GetText(data, "label");
		skill = HashTableValues.GetText(data, "skill");
		challengeTypeString = HashTableValues.GetText(data, "challengeType");
		challengeType = GetChallengeTypeFromString(challengeTypeString);
	}

	/// <summary>
	/// The challenge type a text names, the text written like the type's name with any case and
	/// with spaces for its underscores ("Space Combat", "SPACE_COMBAT", "Diplomacy", ...); NONE
	/// for anything else.
	/// </summary>
	public static EChallengeType GetChallengeTypeFromString(string type)
	{
		string name = type.Trim().Replace(' ', '_').ToUpper();
		for (EChallengeType challengeType = EChallengeType.DIPLOMACY; challengeType < EChallengeType.COUNT; challengeType++)
		{
			if (challengeType.ToString() == name)
			{
				return challengeType;
			}
		}
		return EChallengeType.NONE;
	}
}
