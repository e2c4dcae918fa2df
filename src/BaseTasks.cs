using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A task of a star system on the exploration map: an episode (oc11), a red alert (oc12), an away
/// mission (oc13), a mission (oc105) or an officer story (a code with an "s", from the game data's
/// "stories"). Each is built from its entity: "code" (the entity key), "categoryCode" (its group)
/// and "label".
/// </summary>
public class BaseTasks : BaseEpisodeBehaviour
{
	public string code;
	public string categoryCode;
	public string label;

	public BaseTasks(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		categoryCode = HashTableValues.GetText(data, "categoryCode");
		label = HashTableValues.GetText(data, "label");
	}

	/// <summary>
	/// The characters a challenge or story is played with, as the challenge takes them: a full
	/// "ocN-oM" code stays as it is; a rank code ("oc66" captain … "oc73" security) becomes the
	/// officer now assigned at that rank (left out when none is); the crew code "oc24" becomes
	/// "Crew", a crew member made for the scene.
	/// </summary>
	protected static List<string> GetCharacterCodes(List<string> codes)
	{
		List<string> characters = new List<string>();
		foreach (string code in codes)
		{
			EOfficerRank rank = code.Contains("-") ? EOfficerRank.NONE : Avatar.GetRankByStringCode(code);
			if (rank == EOfficerRank.crew)
			{
				characters.Add("Crew");
			}
			else if (rank != EOfficerRank.NONE)
			{
				Avatar officer = Avatar.GetAssignedOfficerAtRank(rank);
				if (officer != null)
				{
					characters.Add(officer.GetOfficerInfo().categoryCode + "-" + officer.GetOfficerInfo().code);
				}
			}
			else
			{
				characters.Add(code);
			}
		}
		return characters;
	}
}
