using System.Collections;

/// <summary>
/// One row of a training's "cost" array: from player level "level_id" on, the training costs
/// "cost" (a Cost dict).
/// </summary>
public class OfficerTrainingCost
{
	public int level_id;
	public Cost cost;

	public OfficerTrainingCost(Hashtable data)
	{
		level_id = HashTableRetrieval.GetInt(data, "level_id");
		cost = new Cost(data["cost"] as Hashtable);
	}
}
