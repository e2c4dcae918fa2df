using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A power purchase for dilithium (group "oc81"). Built from an entity with the keys convertCost
/// (the dilithium it costs) and cost, an array of rows { level_id, cost } in rising level_id:
/// from player level level_id on, the purchase gives cost (a cost dict).
/// </summary>
public class PowerInfo
{
	/// <summary>The dilithium the purchase costs.</summary>
	public string convertCost;
	/// <summary>The first player level of each row; level_id[i] goes with cost[i].</summary>
	public List<int> level_id;
	/// <summary>What the purchase gives, one entry per row.</summary>
	public List<Cost> cost;

	public PowerInfo(Hashtable purchaseData)
	{
		convertCost = HashTableRetrieval.GetString(purchaseData, "convertCost");
		level_id = new List<int>();
		cost = new List<Cost>();
		foreach (object item in HashTableRetrieval.GetArray(purchaseData, "cost"))
		{
			Hashtable row = item as Hashtable;
			level_id.Add(HashTableRetrieval.GetInt(row, "level_id"));
			cost.Add(new Cost(row["cost"] as Hashtable));
		}
	}
}
