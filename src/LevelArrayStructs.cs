using System.Collections;

/// <summary>
/// One player level (an element of "levelArray"; "levelN" is element N). Built from a dict with
/// the keys label (ending in the level number after its last 'l', e.g. "level1"), points (the xp
/// that completes the level) and income (a cost dict: the reward for completing it).
/// </summary>
public class LevelArrayStructs
{
	public string label;
	public int points;
	public Cost income;

	public LevelArrayStructs(Hashtable levelData)
	{
		label = HashTableRetrieval.GetString(levelData, "label");
		points = HashTableRetrieval.GetInt(levelData, "points");
		income = new Cost(levelData == null ? null : levelData["income"] as Hashtable);
	}
}
