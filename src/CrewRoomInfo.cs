using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Crew quarters, the room that adds crew. Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// objectUnlockingPattern and crewRoomcost (array of RoomCost rows).
/// </summary>
public class CrewRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	public bool isExpansionBasedLimit;
	public int unlocklevel;
	public ObjectUnlockingPattern objectUnlockingPattern;
	public List<RoomCost> crewRoomcost;

	public CrewRoomInfo(Hashtable roomData) : base(roomData)
	{
		code = roomCode;
		label = roomLabel;
		description = HashTableRetrieval.GetString(roomData, "description");
		roominfodetails = HashTableRetrieval.GetString(roomData, "roominfodetails");
		hotspots = ReadHotSpots(roomData, "hotspots");
		isExpansionBasedLimit = HashTableRetrieval.GetBool(roomData, "isExpansionBasedLimit");
		unlocklevel = HashTableRetrieval.GetInt(roomData, "unlocklevel");
		objectUnlockingPattern = new ObjectUnlockingPattern(roomData["objectUnlockingPattern"] as Hashtable);
		crewRoomcost = ReadRoomCosts(roomData, "crewRoomcost");
	}
}
