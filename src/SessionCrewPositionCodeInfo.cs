using System.Collections;
using System.Collections.Generic;

/// <summary>
/// How a saved crew member looks: gender ("Male" or "Female") and headColors, the full "oc55"
/// colour codes of the crew member's looks (entry 0 skin, entry 2 hair). An entry that does not
/// start with "oc" stands for a colour picked at random. Built from the saved dict with the keys
/// gender and headColors (an array, or one string separated by commas).
/// </summary>
public class SessionCrewPositionCodeInfo
{
	public string gender;
	public List<string> headColors;

	public SessionCrewPositionCodeInfo(Hashtable crewData)
	{
		gender = HashTableRetrieval.GetString(crewData, "gender");
		headColors = new List<string>();
		ArrayList savedColors = crewData["headColors"] as ArrayList;
		if (savedColors != null)
		{
			foreach (object colorCode in savedColors)
			{
				headColors.Add(colorCode == null ? string.Empty : colorCode.ToString().Trim());
			}
		}
		else if (crewData["headColors"] != null)
		{
			// Entries keep their places, so an empty entry stays in the list.
			foreach (string colorCode in crewData["headColors"].ToString().Split(','))
			{
				headColors.Add(colorCode.Trim());
			}
		}
	}
}
