using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An officer story (an entry of the game data's "stories", keyed by a code with an "s", e.g.
/// "s12"): an officer goes through steps (rooms to visit, or an episode, red alert or away mission
/// to play) for a reward. Its keys are those its session copy keeps (OfficerStory's
/// GetCurrentStoryDetails): "code", "label", "label_en", "description", "duration", "level_id",
/// "max_level", "officer", "officerCategory" (the rank code of the officer who plays it when
/// "officerCode" is empty), "officerCode" (a full "oc110-…" code, or empty), "officerType",
/// "parentCode", "reward_description", "spriteImages", "sprites", "status", "associatedRooms",
/// "entities" (the steps, see entityItem) and "cost" (its "cost" and "income" parts).
/// </summary>
public class OfficerStoryInfo : BaseTasks
{
	public string label_en;
	public string description;
	public int duration;
	public int level_id;
	public int max_level;
	public string officer;
	public string officerCategoryString;
	public EOfficerRank officerCategory;
	public string officerCode;
	public string officerType;
	public string parentCode;
	public string reward_description;
	public string spriteImages;
	public string sprites;
	public int status;
	public List<string> associatedRooms;
	public List<entityItem> entities;
	public Cost cost;
	public Cost income;

	public OfficerStoryInfo(Hashtable data) : base(data)
	{
		label_en = HashTableValues.GetText(data, "label_en");
		description = HashTableValues.GetText(data, "description");
		duration = HashTableRetrieval.GetInt(data, "duration");
		level_id = HashTableRetrieval.GetInt(data, "level_id");
		max_level = HashTableRetrieval.GetInt(data, "max_level");
		officer = HashTableValues.GetText(data, "officer");
		officerCategoryString = HashTableValues.GetText(data, "officerCategory").Trim();
		officerCategory = Avatar.GetRankByStringCode(officerCategoryString);
		officerCode = HashTableValues.GetText(data, "officerCode");
		officerType = HashTableValues.GetText(data, "officerType");
		parentCode = HashTableValues.GetText(data, "parentCode");
		reward_description = HashTableValues.GetText(data, "reward_description");
		spriteImages = HashTableValues.GetText(data, "spriteImages");
		sprites = HashTableValues.GetText(data, "sprites");
		status = HashTableRetrieval.GetInt(data, "status");
		associatedRooms = HashTableRetrieval.GetStringList(data, "associatedRooms");

		entities = new List<entityItem>();
		ArrayList steps = data["entities"] as ArrayList;
		if (steps != null)
		{
			foreach (Hashtable step in steps)
			{
				entities.Add(new entityItem(step));
			}
		}
		cost = HashTableValues.GetCost(data, "cost");
		income = HashTableValues.GetCost(data, "income");
	}
}
