using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One row of a room's cost table: what building the room costs from player level levelId on,
/// plus its per-upgrade-level lists. Rooms keep a list of rows, and RoomCostHelper picks the row
/// with the highest levelId not above the player's level. It is a value: the game changes the copy
/// a lookup hands it (the holodeck's unlock price) for one display or purchase only.
/// </summary>
public struct RoomCost
{
	/// <summary>The lowest player level this row applies to.</summary>
	public int levelId;
	/// <summary>Cost to build the room (time = build time in seconds).</summary>
	public Cost cost;
	/// <summary>What the room yields at each upgrade level, indexed by upgrade level - 1.</summary>
	public List<Cost> Upgrade;
	/// <summary>Cost of each upgrade, indexed by the room's current upgrade level.</summary>
	public List<Cost> UpgradeC;
	/// <summary>Repair costs; the first entry is the one used.</summary>
	public List<Cost> UpgradeRc;

	/// <summary>
	/// Reads a row dict: "levelId" (number), "cost" (a cost dict), and "Upgrade", "UpgradeC",
	/// "UpgradeRc" (arrays of cost dicts; missing ones give empty lists).
	/// </summary>
	public RoomCost(Hashtable costRow)
	{
		levelId = HashTableRetrieval.GetInt(costRow, "levelId");
		cost = new Cost(costRow["cost"] as Hashtable);
		Upgrade = ReadCostList(costRow, "Upgrade");
		UpgradeC = ReadCostList(costRow, "UpgradeC");
		UpgradeRc = ReadCostList(costRow, "UpgradeRc");
	}

	private static List<Cost> ReadCostList(Hashtable costRow, string key)
	{
		List<Cost> costs = new List<Cost>();
		foreach (object item in HashTableRetrieval.GetArray(costRow, key))
		{
			costs.Add(new Cost(item as Hashtable));
		}
		return costs;
	}
}
