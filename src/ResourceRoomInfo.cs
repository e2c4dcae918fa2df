using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that produces command, research or power. Built from a room entity with the keys
/// code, label, description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// upgradeUnlocklevel (player level needed for each upgrade, "5,10,15" or an array),
/// objectUnlockingPattern, requiredRooms (full room codes, "oc112-o1863,..." or an array) and
/// resourceroomcost (array of RoomCost rows).
/// </summary>
public class ResourceRoomInfo : BuildableRoomInfo
{
	/// <summary>Entry N-1 is the player level needed to upgrade from level N.</summary>
	public List<int> upgradeUnlocklevel;
	/// <summary>Rooms that must already stand, as full codes ("oc112-o1863").</summary>
	public List<string> requiredRooms;
	public List<RoomCost> resourceroomcost;

	public ResourceRoomInfo(Hashtable roomData) : base(roomData)
	{
		upgradeUnlocklevel = HashTableRetrieval.GetIntList(roomData, "upgradeUnlocklevel");
		requiredRooms = HashTableRetrieval.GetStringList(roomData, "requiredRooms");
		resourceroomcost = ReadRoomCosts(roomData, "resourceroomcost");
	}
}
