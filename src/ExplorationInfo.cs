using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A sector of the exploration map (group oc7). Keys: "code", "categoryCode", "label", "level_id"
/// (the player level that unlocks it), "explorationDuration" (seconds its unlocking takes),
/// "quadrantSystems" (the "oc29-…" codes of its systems), "parentCode" (the code of the sector
/// before it, empty for the first, the star base) and the "cost" entry with its "cost" part.
/// Sectors form a chain: building one builds the ones before it first, and each is added to
/// ExplorationInfoCollection as it is built, so building the last sector fills the collection in
/// map order (index 0 the star base, index i the page i + 1).
/// </summary>
public class ExplorationInfo
{
	public static List<ExplorationInfo> ExplorationInfoCollection = new List<ExplorationInfo>();

	public string code;
	public string categoryCode;
	public string label;
	public int level_id;
	public int explorationDuration;
	public List<QuadrantSystemInfo> quadrantSystems;
	public Cost cost;

	public ExplorationInfo(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		categoryCode = HashTableValues.GetText(data, "categoryCode");
		label = HashTableValues.GetText(data, "label");
		level_id = HashTableRetrieval.GetInt(data, "level_id");
		explorationDuration = HashTableRetrieval.GetInt(data, "explorationDuration");
		cost = HashTableValues.GetCost(data, "cost");

		quadrantSystems = new List<QuadrantSystemInfo>();
		foreach (string system in HashTableRetrieval.GetStringList(data, "quadrantSystems"))
		{
			quadrantSystems.Add(new QuadrantSystemInfo(HashTableRetrieval.GetHashTableFromStringCode(system)));
		}

		string parent = HashTableValues.GetText(data, "parentCode").Trim();
		if (parent.Length > 0)
		{
			new ExplorationInfo(HashTableRetrieval.GetHashTableFromStringCode(categoryCode + "-" + parent));
		}
		ExplorationInfoCollection.Add(this);
	}

	/// <summary>
	/// The built sector of a full code ("oc7-o3"), or null.
	/// </summary>
	public static ExplorationInfo GetExplorationFromStringCode(string code)
	{
		return ExplorationInfoCollection.Find(x => x.categoryCode + "-" + x.code == code);
	}

	/// <summary>
	/// The system of this sector with a full code ("oc29-o12"), or null.
	/// </summary>
	public QuadrantSystemInfo GetQuadrantSystemFromStringCode(string code)
	{
		return quadrantSystems.Find(x => x.categoryCode + "-" + x.code == code);
	}
}
