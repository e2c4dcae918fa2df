using System.Collections;

/// <summary>
/// An assignment (an entry of the game data's "quest", keyed "e&lt;n&gt;"). Keys: "code",
/// "level_id" and "home_level" (the player levels from which it shows, as text), "parentCode" (the
/// assignment to complete first, or empty), "count" (how many, as text), "entities" (what it asks
/// for, see entityItem), "objective", "intro", "description", "rewardDescription" and the "cost"
/// entry whose "income" part is the reward.
/// </summary>
public class AssignmentsStructData
{
	/// <summary>
	/// What completing the assignment pays.
	/// </summary>
	public class AssignmentCost
	{
		public Cost income;
	}

	public string code;
	public string level_id;
	public string home_level;
	public string parentCode;
	public string count;
	public entityItem entities;
	public string objective;
	public string intro;
	public string description;
	public string rewardDescription;
	public AssignmentCost assignmentCost;

	/// <summary>
	/// Set by AssignmentManager once the assignment is done.
	/// </summary>
	public bool isCompleted;

	public AssignmentsStructData(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		level_id = HashTableValues.GetText(data, "level_id");
		home_level = HashTableValues.GetText(data, "home_level");
		parentCode = HashTableValues.GetText(data, "parentCode");
		count = HashTableValues.GetText(data, "count");
		entities = new entityItem(data["entities"] as Hashtable);
		objective = HashTableValues.GetText(data, "objective");
		intro = HashTableValues.GetText(data, "intro");
		description = HashTableValues.GetText(data, "description");
		rewardDescription = HashTableValues.GetText(data, "rewardDescription");
		assignmentCost = new AssignmentCost();
		assignmentCost.income = HashTableValues.GetCost(data, "income");
		isCompleted = false;
	}
}
