using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that gives the ship special abilities. Built from a room entity with the keys code,
/// label, description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// upgradeUnlocklevel, objectUnlockingPattern, specialability (comma list of traits) and
/// traitroomcost (array of RoomCost rows).
/// </summary>
public class TraitRoomInfo : BuildableRoomInfo
{
	/// <summary>Entry N-1 is the player level needed to upgrade from level N.</summary>
	public List<int> upgradeUnlocklevel;
	/// <summary>The traits the room gives, separated by commas.</summary>
	public string specialability;
	public List<RoomCost> traitroomcost;

	public TraitRoomInfo(Hashtable roomData) : base(roomData)
	{
		upgradeUnlocklevel = HashTableRetrieval.GetIntList(roomData, "upgradeUnlocklevel");
		specialability = HashTableRetrieval.GetString(roomData, "specialability") ?? string.Empty;
		traitroomcost = ReadRoomCosts(roomData, "traitroomcost");
	}
}
