using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The sick bay ("oc118-o1882"): a fixed room like the ones of StaticRoomInfo, whose avatars also
/// walk between hotspots. Built from a room entity with the keys of StaticRoomInfo plus hotspots.
/// </summary>
public class MedicalRoomInfo : StaticRoomInfo
{
	public List<HotSpots> hotspots;

	public MedicalRoomInfo(Hashtable roomData) : base(roomData)
	{
		hotspots = ReadHotSpots(roomData, "hotspots");
	}
}
