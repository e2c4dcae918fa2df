using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of an away mission's planet map. Keys: "code", "grid" ("x,y": the node's cell on the
/// map), "parentNode" (the codes of the nodes that must be explored first; they come earlier in
/// the map), "isOptional" (the mission ends without it), "descriptionTitle", "description" and
/// "descriptionCharacter" (the popup on arrival; empty description for none),
/// "successDescripiton" (sic) and "successDescriptionCharacter" (the popup after its challenge),
/// "planetaryDialogues" (an array of lines) and "planetaryDialogueCharacters" (who says each),
/// "challenge" (an "ocN-oM" challenge code, empty for none), "difficulty", "scenarioType" (an
/// "oc127-…"/"oc111-…" scenario code), "aliens" (full codes of the enemies) and the "cost" entry
/// whose "income" part is the node's reward. Character fields hold a full code, a rank code or a
/// bare alien/individual/officer code, as AwayMission reads them.
/// </summary>
public class PlanetMapInfo
{
	public string code;
	public Vector2 grid;
	public List<PlanetMapInfo> parentNode;
	public bool isOptional;
	public string descriptionTitle;
	public string description;
	public string descriptionCharacter;
	public string successDescripiton;
	public string successDescriptionCharacter;
	public List<string> planetaryDialogues;
	public List<string> planetaryDialogueCharacters;
	public ChallengeData challenge;
	public int difficulty;
	public BaseScenario scenarioType;
	public List<string> aliens;
	public Cost income;

	/// <summary>
	/// Builds a node; its parents are looked up among the nodes of the map built before it.
	/// </summary>
	public PlanetMapInfo(Hashtable data, List<PlanetMapInfo> earlierNodes)
	{
		code = HashTableValues.GetText(data, "code");
		Vector3 cell = HashTableValues.GetVector(data, "grid");
		grid = new Vector2(cell.x, cell.y);
		parentNode = new List<PlanetMapInfo>();
		foreach (string parent in HashTableRetrieval.GetStringList(data, "parentNode"))
		{
			parentNode.Add(earlierNodes.Find(x => x.code == parent));
		}
		isOptional = HashTableRetrieval.GetBool(data, "isOptional");
		descriptionTitle = HashTableValues.GetText(data, "descriptionTitle");
		description = HashTableValues.GetText(data, "description");
		descriptionCharacter = HashTableValues.GetText(data, "descriptionCharacter").Trim();
		successDescripiton = HashTableValues.GetText(data, "successDescripiton");
		successDescriptionCharacter = HashTableValues.GetText(data, "successDescriptionCharacter").Trim();
		planetaryDialogues = HashTableRetrieval.GetStringList(data, "planetaryDialogues");
		planetaryDialogueCharacters = HashTableRetrieval.GetStringList(data, "planetaryDialogueCharacters");

		string challengeCode = HashTableValues.GetText(data, "challenge").Trim();
		challenge = challengeCode.Length > 0 ? new ChallengeData(HashTableRetrieval.GetHashTableFromStringCode(challengeCode)) : null;
		difficulty = HashTableRetrieval.GetInt(data, "difficulty");
		scenarioType = HashTableValues.GetScenario(HashTableValues.GetText(data, "scenarioType"));
		aliens = HashTableRetrieval.GetStringList(data, "aliens");
		income = HashTableValues.GetCost(data, "income");
	}
}
