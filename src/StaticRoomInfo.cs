using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A room that is part of the ship from the start (bridge, conference room, engineering,
/// shuttle bay, transporter room: group "oc3"). Built from a room entity with the keys code,
/// label, categoryCode and lowestPoint (the grid cell of the room's door, "A,B" or "grid A,B").
/// </summary>
public class StaticRoomInfo : BaseRoom
{
	/// <summary>
	/// The fixed rooms' data by tile type, filled by tiles as they are typed, so every tile of a
	/// type shares one object.
	/// </summary>
	public static Dictionary<Tile.ETileType, StaticRoomInfo> g_StaticRooms = new Dictionary<Tile.ETileType, StaticRoomInfo>();

	/// <summary>The grid cell of the room's door, or null when the data names none.</summary>
	public GridInfo lowestPoint;

	public StaticRoomInfo(Hashtable roomData) : base(roomData)
	{
		lowestPoint = HashTableRetrieval.GetGridInfo(HashTableRetrieval.GetString(roomData, "lowestPoint"));
	}
}
