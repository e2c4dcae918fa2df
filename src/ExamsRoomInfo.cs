using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An exams room (the holodeck is one). Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// objectUnlockingPattern and examroomcost (array of RoomCost rows).
/// </summary>
public class ExamsRoomInfo : BuildableRoomInfo
{
	public List<RoomCost> examroomcost;

	public ExamsRoomInfo(Hashtable roomData) : base(roomData)
	{
		examroomcost = ReadRoomCosts(roomData, "examroomcost");
	}
}
