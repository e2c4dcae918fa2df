using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that boosts the production of the resource rooms. Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// objectUnlockingPattern and boostroomcost (array of RoomCost rows).
/// </summary>
public class BoostRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	public bool isExpansionBasedLimit;
	public int unlocklevel;
	public ObjectUnlockingPattern objectUnlockingPattern;
	public List<RoomCost> boostroomcost;

	public BoostRoomInfo(Hashtable roomData) : base(roomData)
	{
		code = roomCode;
		label = roomLabel;
		description = HashTableRetrieval.GetString(roomData, "description");
		roominfodetails = HashTableRetrieval.GetString(roomData, "roominfodetails");
		hotspots = ReadHotSpots(roomData, "hotspots");
		isExpansionBasedLimit = HashTableRetrieval.GetBool(roomData, "isExpansionBasedLimit");
		unlocklevel = HashTableRetrieval.GetInt(roomData, "unlocklevel");
		objectUnlockingPattern = new ObjectUnlockingPattern(roomData["objectUnlockingPattern"] as Hashtable);
		boostroomcost = ReadRoomCosts(roomData, "boostroomcost");
	}
}
