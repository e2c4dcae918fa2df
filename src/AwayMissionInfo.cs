using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An away mission (group oc13), a task of its own or a step of an episode: a team beams down and
/// crosses a planet map. Keys besides BaseTasks': "popupTitle", "startDescription",
/// "successDescription", "failureDescription", "officersRankCodes" (the team: rank codes, or a
/// full "oc110-…" code for a guest), "story" ("ocN-oM-S": the entity naming the story file of the
/// opening, and the story S in it), "planetMap" (the "ocN-oM" codes of its nodes, parents before
/// children), "officerReward" (an "oc110-…" officer given on success, or empty) and the "cost"
/// entry with its "cost" and "income" parts.
/// </summary>
public class AwayMissionInfo : BaseTasks
{
	public string popupTitle;
	public string startDescription;
	public string successDescription;
	public string failureDescription;
	public string[] officersRankCodes;
	public StoryInfo story;
	public int storyId;
	public List<PlanetMapInfo> planetMap;
	public string officerReward;
	public Cost cost;
	public Cost income;

	/// <summary>
	/// The system the mission was played in, set by the exploration map.
	/// </summary>
	public string quadrantCode;
	public string quadrantLabel;

	public AwayMissionInfo(Hashtable data) : base(data)
	{
		popupTitle = HashTableValues.GetText(data, "popupTitle");
		startDescription = HashTableValues.GetText(data, "startDescription");
		successDescription = HashTableValues.GetText(data, "successDescription");
		failureDescription = HashTableValues.GetText(data, "failureDescription");
		officersRankCodes = HashTableRetrieval.GetStringList(data, "officersRankCodes").ToArray();

		string[] storyParts = HashTableValues.GetText(data, "story").Trim().Split('-');
		if (storyParts.Length > 1)
		{
			story = new StoryInfo(HashTableRetrieval.GetHashTableFromStringCode(storyParts[0] + "-" + storyParts[1]));
			storyId = storyParts.Length > 2 ? int.Parse(storyParts[2]) : 0;
		}

		planetMap = new List<PlanetMapInfo>();
		foreach (string node in HashTableRetrieval.GetStringList(data, "planetMap"))
		{
			planetMap.Add(new PlanetMapInfo(HashTableRetrieval.GetHashTableFromStringCode(node), planetMap));
		}
		officerReward = HashTableValues.GetText(data, "officerReward");
		cost = HashTableValues.GetCost(data, "cost");
		income = HashTableValues.GetCost(data, "income");
	}
}
