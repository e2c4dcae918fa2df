using System.Collections;
using System.Collections.Generic;

/// <summary>
/// How many of one room may be built as the game goes on: a room's "objectUnlockingPattern" dict
/// holds "Expansions", an array of { unlockAtLevel, maxObjectsCount } steps. unlockAtLevel is a
/// map expansion level or a player level (the room's isExpansionBasedLimit says which);
/// maxObjectsCount is how many may stand from that step on (-1 for no limit).
/// </summary>
public class ObjectUnlockingPattern
{
	public List<RoomExpansion> Expansions;

	/// <summary>
	/// Reads the steps in data order and gives each its nextUnlockLevel: the lowest unlockAtLevel
	/// of the pattern above its own, or its own when no step comes later.
	/// </summary>
	public ObjectUnlockingPattern(Hashtable patternData)
	{
		Expansions = new List<RoomExpansion>();
		foreach (object step in HashTableRetrieval.GetArray(patternData, "Expansions"))
		{
			Expansions.Add(new RoomExpansion(step as Hashtable));
		}

		foreach (RoomExpansion expansion in Expansions)
		{
			expansion.nextUnlockLevel = expansion.unlockAtLevel;
			foreach (RoomExpansion other in Expansions)
			{
				if (other.unlockAtLevel > expansion.unlockAtLevel && (expansion.nextUnlockLevel == expansion.unlockAtLevel || other.unlockAtLevel < expansion.nextUnlockLevel))
				{
					expansion.nextUnlockLevel = other.unlockAtLevel;
				}
			}
		}
	}
}
