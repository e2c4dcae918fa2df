using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Crew quarters, the room that adds crew. Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// objectUnlockingPattern and crewRoomcost (array of RoomCost rows).
/// </summary>
public class CrewRoomInfo : BuildableRoomInfo
{
	public List<RoomCost> crewRoomcost;

	public CrewRoomInfo(Hashtable roomData) : base(roomData)
	{
		crewRoomcost = ReadRoomCosts(roomData, "crewRoomcost");
	}
}
