using System.Collections;

/// <summary>
/// One step of a room's unlocking pattern (see ObjectUnlockingPattern).
/// </summary>
public class RoomExpansion
{
	/// <summary>The expansion (or player) level from which this step applies.</summary>
	public int unlockAtLevel;
	/// <summary>How many of the room may stand during this step; -1 for no limit.</summary>
	public int maxObjectsCount;
	/// <summary>The level of the pattern's next step, where more rooms unlock; set by the pattern.</summary>
	public int nextUnlockLevel;

	/// <summary>
	/// Reads "unlockAtLevel" and "maxObjectsCount" (no limit when left out).
	/// </summary>
	public RoomExpansion(Hashtable stepData)
	{
		unlockAtLevel = HashTableRetrieval.GetInt(stepData, "unlockAtLevel");
		maxObjectsCount = HashTableRetrieval.GetInt(stepData, "maxObjectsCount", -1);
		nextUnlockLevel = unlockAtLevel;
	}
}
