using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that boosts the production of the resource rooms. Built from a room entity with the keys code, label,
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel,
/// objectUnlockingPattern and boostroomcost (array of RoomCost rows).
/// </summary>
public class BoostRoomInfo : BuildableRoomInfo
{
	public List<RoomCost> boostroomcost;

	public BoostRoomInfo(Hashtable roomData) : base(roomData)
	{
		boostroomcost = ReadRoomCosts(roomData, "boostroomcost");
	}
}
