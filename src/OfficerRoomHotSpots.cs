using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Where each officer rank stays on the ship: a fixed room and the hotspots in it the officer
/// walks between. Read from the fixed rooms (every "oc3" entity and the sick bay "oc118-o1882"):
/// a room's "officerHotspots" dict maps a rank code (oc66 captain, oc67 first officer, oc68
/// helmsman, oc69 comm, oc70 medical, oc71 engineer, oc72 counselor, oc73 security) to that
/// rank's hotspots, written as HotSpots.ReadList reads them.
/// </summary>
public class OfficerRoomHotSpots
{
	/// <summary>The rank's room: a StaticRoomInfo, or the MedicalRoomInfo of the sick bay.</summary>
	public StaticRoomInfo room;
	public List<HotSpots> roomHotSpots;

	private static Dictionary<EOfficerRank, OfficerRoomHotSpots> m_AllOfficersHotSpots;

	private OfficerRoomHotSpots(StaticRoomInfo officerRoom, List<HotSpots> hotSpots)
	{
		room = officerRoom;
		roomHotSpots = hotSpots;
	}

	/// <summary>
	/// Every rank's room and hotspots, read from the game data on the first call. A rank that no
	/// room names is missing from the dictionary.
	/// </summary>
	public static Dictionary<EOfficerRank, OfficerRoomHotSpots> GetAllOfficersHotSpots()
	{
		if (m_AllOfficersHotSpots == null)
		{
			m_AllOfficersHotSpots = new Dictionary<EOfficerRank, OfficerRoomHotSpots>();
			Hashtable fixedRooms = ((Hashtable)MainDriver.g_hashEntityGroups["oc3"])["entities"] as Hashtable;
			foreach (string key in fixedRooms.Keys)
			{
				Hashtable roomData = HashTableRetrieval.GetHashTableFromStringCode("oc3-" + key);
				AddRoom(new StaticRoomInfo(roomData), roomData);
			}
			Hashtable sickBay = HashTableRetrieval.GetHashTableFromStringCode("oc118-o1882");
			AddRoom(new MedicalRoomInfo(sickBay), sickBay);
		}
		return m_AllOfficersHotSpots;
	}

	private static void AddRoom(StaticRoomInfo officerRoom, Hashtable roomData)
	{
		Hashtable officerHotspots = roomData["officerHotspots"] as Hashtable;
		if (officerHotspots == null)
		{
			return;
		}
		foreach (string rankCode in officerHotspots.Keys)
		{
			EOfficerRank rank = Avatar.GetRankByStringCode(rankCode.Trim());
			if (rank != EOfficerRank.NONE)
			{
				m_AllOfficersHotSpots[rank] = new OfficerRoomHotSpots(officerRoom, HotSpots.ReadList(officerHotspots[rankCode]));
			}
		}
	}
}
