using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An exams room (the holodeck is one). Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// objectUnlockingPattern and examroomcost (array of RoomCost rows).
/// </summary>
public class ExamsRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	public bool isExpansionBasedLimit;
	public int unlocklevel;
	public ObjectUnlockingPattern objectUnlockingPattern;
	public List<RoomCost> examroomcost;

	public ExamsRoomInfo(Hashtable roomData) : base(roomData)
	{
		code = roomCode;
		label = roomLabel;
		description = HashTableRetrieval.GetString(roomData, "description");
		roominfodetails = HashTableRetrieval.GetString(roomData, "roominfodetails");
		hotspots = ReadHotSpots(roomData, "hotspots");
		isExpansionBasedLimit = HashTableRetrieval.GetBool(roomData, "isExpansionBasedLimit");
		unlocklevel = HashTableRetrieval.GetInt(roomData, "unlocklevel");
		objectUnlockingPattern = new ObjectUnlockingPattern(roomData["objectUnlockingPattern"] as Hashtable);
		examroomcost = ReadRoomCosts(roomData, "examroomcost");
	}
}
