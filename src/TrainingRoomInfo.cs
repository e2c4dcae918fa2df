using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room where officers train: a resource room's entity (code, label, description,
/// roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel, objectUnlockingPattern) whose
/// costs are in trainingroomcost (array of RoomCost rows). The build menu reads its unlock level
/// as a ResourceRoomInfo.
/// </summary>
public class TrainingRoomInfo : ResourceRoomInfo
{
	public List<RoomCost> trainingroomcost;

	public TrainingRoomInfo(Hashtable roomData) : base(roomData)
	{
		trainingroomcost = ReadRoomCosts(roomData, "trainingroomcost");
	}
}
