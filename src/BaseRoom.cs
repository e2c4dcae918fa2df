using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What every room of the ship has in the game data: its code, its label and the code of the
/// group (category) it belongs to. Tiles keep their room as a BaseRoom; the room kinds derive
/// from it.
/// </summary>
public class BaseRoom
{
	/// <summary>The room's entity code, e.g. "o1921".</summary>
	public string roomCode;
	/// <summary>The room's display name.</summary>
	public string roomLabel;
	/// <summary>The room's group code, e.g. "oc114"; with roomCode it makes "oc114-o1921".</summary>
	public string roomCategoryCode;

	/// <summary>
	/// Reads "code", "label" and "categoryCode" of a room entity.
	/// </summary>
	public BaseRoom(Hashtable roomData)
	{
		roomCode = HashTableRetrieval.GetString(roomData, "code");
		roomLabel = HashTableRetrieval.GetString(roomData, "label");
		roomCategoryCode = HashTableRetrieval.GetString(roomData, "categoryCode");
	}

	/// <summary>
	/// The room's cost table under key: an array of RoomCost row dicts.
	/// </summary>
	protected static List<RoomCost> ReadRoomCosts(Hashtable roomData, string key)
	{
		List<RoomCost> costs = new List<RoomCost>();
		foreach (object row in HashTableRetrieval.GetArray(roomData, key))
		{
			costs.Add(new RoomCost(row as Hashtable));
		}
		return costs;
	}

	/// <summary>
	/// The room's hotspots under key, written as HotSpots.ReadList reads them.
	/// </summary>
	protected static List<HotSpots> ReadHotSpots(Hashtable roomData, string key)
	{
		return HotSpots.ReadList(roomData == null ? null : roomData[key]);
	}
}
