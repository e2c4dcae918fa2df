using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A mission of a star system (group oc105): officers are sent for a time and succeed or fail by
/// chance. Keys besides BaseTasks': "level_id", "popupTitle", "startDescription",
/// "successDescription", "failureDescription", "successValue" and "dangerValue" (percent),
/// "noOfOfficers", "skillType" ("Science", "Engineering", "Combat", "Diplomacy"),
/// "skillPointsReward", "successSkillThreshold", "successChanceModifierTrait" and
/// "failureChanceModifierTrait" (the "ocN-oM" codes of officer traits), "injureOfficers" (how many
/// fall sick on failure) and the "cost" entry with its "cost" (its "time" is the duration) and
/// "income" parts.
/// </summary>
public class MissionInfo : BaseTasks
{
	public int level_id;
	public string popupTitle;
	public string startDescription;
	public string successDescription;
	public string failureDescription;
	public int successValue;
	public int dangerValue;
	public int noOfOfficers;
	public string skillType;
	public int skillPointsReward;
	public int successSkillThreshold;
	public List<OfficerTraits> successChanceModifierTrait;
	public List<OfficerTraits> failureChanceModifierTrait;
	public int injureOfficers;
	public Cost cost;
	public Cost income;

	/// <summary>
	/// How often it failed so far and how its last run ended; kept by the mission screen.
	/// </summary>
	public int failureCount;
	public bool isSuccess;

	public MissionInfo(Hashtable data) : base(data)
	{
		level_id = HashTableRetrieval.GetInt(data, "level_id");
		popupTitle = HashTableValues.GetText(data, "popupTitle");
		startDescription = HashTableValues.GetText(data, "startDescription");
		successDescription = HashTableValues.GetText(data, "successDescription");
		failureDescription = HashTableValues.GetText(data, "failureDescription");
		successValue = HashTableRetrieval.GetInt(data, "successValue");
		dangerValue = HashTableRetrieval.GetInt(data, "dangerValue");
		noOfOfficers = HashTableRetrieval.GetInt(data, "noOfOfficers");
		skillType = HashTableValues.GetText(data, "skillType");
		skillPointsReward = HashTableRetrieval.GetInt(data, "skillPointsReward");
		successSkillThreshold = HashTableRetrieval.GetInt(data, "successSkillThreshold");
		successChanceModifierTrait = GetTraits(data, "successChanceModifierTrait");
		failureChanceModifierTrait = GetTraits(data, "failureChanceModifierTrait");
		injureOfficers = HashTableRetrieval.GetInt(data, "injureOfficers");
		cost = HashTableValues.GetCost(data, "cost");
		income = HashTableValues.GetCost(data, "income");
		failureCount = 0;
		isSuccess = false;
	}

	private static List<OfficerTraits> GetTraits(Hashtable data, string key)
	{
		List<OfficerTraits> traits = new List<OfficerTraits>();
		foreach (string trait in HashTableRetrieval.GetStringList(data, key))
		{
			traits.Add(new OfficerTraits(HashTableRetrieval.GetHashTableFromStringCode(trait)));
		}
		return traits;
	}
}
