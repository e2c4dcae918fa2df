using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One category of the room store (group "oc117": operations, personnel, science, security).
/// Built from a category entity whose "associatedRooms" lists the full codes of the rooms it
/// sells ("oc112-o1863,oc114-o1921" or an array), in shop order.
/// </summary>
public class RoomStoreInfo
{
	/// <summary>The category's rooms, each built as the kind its group stands for.</summary>
	public List<BaseRoom> associatedRooms;

	public RoomStoreInfo(Hashtable storeData)
	{
		associatedRooms = new List<BaseRoom>();
		foreach (string roomCode in HashTableRetrieval.GetStringList(storeData, "associatedRooms"))
		{
			associatedRooms.Add(CreateRoom(roomCode));
		}
	}

	/// <summary>
	/// Builds the room a full code names. The group decides the kind of room:
	/// oc112 resource, oc113 crew, oc114 training, oc115 exams, oc116 boost, oc119 trait.
	/// A code of another group is a data error and throws.
	/// </summary>
	private static BaseRoom CreateRoom(string roomCode)
	{
		Hashtable roomData = HashTableRetrieval.GetHashTableFromStringCode(roomCode);
		string group = roomCode.Substring(0, roomCode.IndexOf('-')).Trim();
		switch (group)
		{
			case "oc112":
				return new ResourceRoomInfo(roomData);
			case "oc113":
				return new CrewRoomInfo(roomData);
			case "oc114":
				return new TrainingRoomInfo(roomData);
			case "oc115":
				return new ExamsRoomInfo(roomData);
			case "oc116":
				return new BoostRoomInfo(roomData);
			case "oc119":
				return new TraitRoomInfo(roomData);
			default:
				throw new ArgumentException("Room group " + group + " of " + roomCode + " is not a store room group");
		}
	}
}
