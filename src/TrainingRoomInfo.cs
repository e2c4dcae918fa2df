using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room where officers train. Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, objectUnlockingPattern and
/// trainingroomcost (array of RoomCost rows).
/// </summary>
public class TrainingRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	public bool isExpansionBasedLimit;
	public ObjectUnlockingPattern objectUnlockingPattern;
	public List<RoomCost> trainingroomcost;

	public TrainingRoomInfo(Hashtable roomData) : base(roomData)
	{
		code = roomCode;
		label = roomLabel;
		description = HashTableRetrieval.GetString(roomData, "description");
		roominfodetails = HashTableRetrieval.GetString(roomData, "roominfodetails");
		hotspots = ReadHotSpots(roomData, "hotspots");
		isExpansionBasedLimit = HashTableRetrieval.GetBool(roomData, "isExpansionBasedLimit");
		objectUnlockingPattern = new ObjectUnlockingPattern(roomData["objectUnlockingPattern"] as Hashtable);
		trainingroomcost = ReadRoomCosts(roomData, "trainingroomcost");
	}
}
