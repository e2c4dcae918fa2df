using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What every room of the build menu has in the game data besides BaseRoom's: the keys
/// description, roominfodetails, hotspots, isExpansionBasedLimit, unlocklevel and
/// objectUnlockingPattern. The buildable room kinds derive from it and add their cost table.
/// </summary>
public class BuildableRoomInfo : BaseRoom
{
	public string code;
	public string label;
	public string description;
	public string roominfodetails;
	public List<HotSpots> hotspots;
	/// <summary>True when the number of these rooms is capped by map expansions, false when by player level.</summary>
	public bool isExpansionBasedLimit;
	/// <summary>Player level at which the room can be built.</summary>
	public int unlocklevel;
	public ObjectUnlockingPattern objectUnlockingPattern;

	public BuildableRoomInfo(Hashtable roomData) : base(roomData)
	{
		code = roomCode;
		label = roomLabel;
		description = HashTableRetrieval.GetString(roomData, "description");
		roominfodetails = HashTableRetrieval.GetString(roomData, "roominfodetails");
		hotspots = ReadHotSpots(roomData, "hotspots");
		isExpansionBasedLimit = HashTableRetrieval.GetBool(roomData, "isExpansionBasedLimit");
		unlocklevel = HashTableRetrieval.GetInt(roomData, "unlocklevel");
		objectUnlockingPattern = new ObjectUnlockingPattern(roomData["objectUnlockingPattern"] as Hashtable);
	}
}
