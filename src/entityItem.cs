using System.Collections;

/// <summary>
/// What an assignment asks for (its "entities" dict) or one step of an officer story (an element of
/// the story's "entities" array): the "catCode" and "code" of the room, sector, episode or other
/// entity concerned and the "actionType" (an AssignmentManager.ASSIGNMENT_TYPE number, e.g. 1 to
/// build, 17 to play an episode). A story step also has "instruction", "label", "description",
/// "count" and its "cost" and "income" (Cost dicts, as the story's session keeps them).
/// </summary>
public class entityItem
{
	public string catCode;
	public string code;
	public AssignmentManager.ASSIGNMENT_TYPE actionType;
	public string instruction;
	public string label;
	public string description;
	public int count;
	public Cost cost;
	public Cost income;

	public entityItem(Hashtable data)
	{
		catCode = HashTableValues.GetText(data, "catCode");
		code = HashTableValues.GetText(data, "code");
		string action = HashTableValues.GetText(data, "actionType").Trim();
		actionType = action.Length > 0 ? (AssignmentManager.ASSIGNMENT_TYPE)int.Parse(action) : AssignmentManager.ASSIGNMENT_TYPE.A_NONE;
		instruction = HashTableValues.GetText(data, "instruction");
		label = HashTableValues.GetText(data, "label");
		description = HashTableValues.GetText(data, "description");
		count = HashTableRetrieval.GetInt(data, "count");
		cost = new Cost(data != null ? data["cost"] as Hashtable : null);
		income = new Cost(data != null ? data["income"] as Hashtable : null);
	}
}
