using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that produces command, research or power. Built from a room entity with the keys
/// code, label, description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// upgradeUnlocklevel (player level needed for each upgrade, "5,10,15" or an array),
/// objectUnlockingPattern, requiredRooms (full room codes, "oc112-o1863,..." or an array) and
/// resourceroomcost (array of RoomCost rows).
/// </summary>
public class ResourceRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	/// <summary>True when the number of these rooms is capped by map expansions, false when by player level.</summary>
	public bool isExpansionBasedLimit;
	/// <summary>Player level at which the room can be built.</summary>
	public int unlocklevel;
	/// <summary>Entry N-1 is the player level needed to upgrade from level N.</summary>
	public List<int> upgradeUnlocklevel;
	public ObjectUnlockingPattern objectUnlockingPattern;
	/// <summary>Rooms that must already stand, as full codes ("oc112-o1863").</summary>
	public List<string> requiredRooms;
	public List<RoomCost> resourceroomcost;

	public ResourceRoomInfo(Hashtable roomData) : base(roomData)
	{
		code = roomCode;
		label = roomLabel;
		description = HashTableRetrieval.GetString(roomData, "description");
		roominfodetails = HashTableRetrieval.GetString(roomData, "roominfodetails");
		hotspots = ReadHotSpots(roomData, "hotspots");
		isExpansionBasedLimit = HashTableRetrieval.GetBool(roomData, "isExpansionBasedLimit");
		unlocklevel = HashTableRetrieval.GetInt(roomData, "unlocklevel");
		upgradeUnlocklevel = HashTableRetrieval.GetIntList(roomData, "upgradeUnlocklevel");
		objectUnlockingPattern = new ObjectUnlockingPattern(roomData["objectUnlockingPattern"] as Hashtable);
		requiredRooms = HashTableRetrieval.GetStringList(roomData, "requiredRooms");
		resourceroomcost = ReadRoomCosts(roomData, "resourceroomcost");
	}
}
