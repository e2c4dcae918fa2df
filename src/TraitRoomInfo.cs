using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that gives the ship special abilities. Built from a room entity with the keys code,
/// label, description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// upgradeUnlocklevel, objectUnlockingPattern, specialability (comma list of traits) and
/// traitroomcost (array of RoomCost rows).
/// </summary>
public class TraitRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	public bool isExpansionBasedLimit;
	public int unlocklevel;
	/// <summary>Entry N-1 is the player level needed to upgrade from level N.</summary>
	public List<int> upgradeUnlocklevel;
	public ObjectUnlockingPattern objectUnlockingPattern;
	/// <summary>The traits the room gives, separated by commas.</summary>
	public string specialability;
	public List<RoomCost> traitroomcost;

	public TraitRoomInfo(Hashtable roomData) : base(roomData)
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
		specialability = HashTableRetrieval.GetString(roomData, "specialability") ?? string.Empty;
		traitroomcost = ReadRoomCosts(roomData, "traitroomcost");
	}
}
