using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One map expansion (group "oc8"). Built from an entity with the keys cost (the entity cost
/// array: cost[0]["cost"] is what the expansion costs), unlockLevel (the player level it needs)
/// and roomsToExpand (the grid cells it opens, each "A,B" or "grid A,B": an array, or one
/// string joined by '|'; unknown cells are left out).
/// </summary>
public class MapExpansionsStruct
{
	public Cost cost;
	/// <summary>The player level the expansion needs, as the data writes it.</summary>
	public string unlockLevel;
	/// <summary>The cells the expansion opens; they share one ExpansionLevel.</summary>
	public List<GridInfo> lst_RoomsToExpand;

	public MapExpansionsStruct(Hashtable expansionData)
	{
		ArrayList costRows = HashTableRetrieval.GetArray(expansionData, "cost");
		cost = costRows.Count > 0 ? new Cost(((Hashtable)costRows[0])["cost"] as Hashtable) : Cost.zero;
		unlockLevel = HashTableRetrieval.GetString(expansionData, "unlockLevel");
		lst_RoomsToExpand = new List<GridInfo>();
		foreach (string gridReference in HashTableRetrieval.GetStringList(expansionData, "roomsToExpand", '|'))
		{
			GridInfo grid = HashTableRetrieval.GetGridInfo(gridReference);
			if (grid != null)
			{
				lst_RoomsToExpand.Add(grid);
			}
		}
	}
}
