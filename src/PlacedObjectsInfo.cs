using System.Collections;

/// <summary>
/// A room placed on the map as the saved game keeps it (SessionManager.GetPlacedObject builds it
/// from the saved dict of its grid point). Keys: "code" (the room's code), "TaskName" (an
/// EUITaskNameCode number: what the room was doing), "level_id" (its upgrade level), "timeStamp"
/// (when that task started, in seconds), "boostUpgradeRate" and "boostUpgradeTimer" (the 6-hour
/// boost: its rate, 1 as a new tile's when missing, and its start in seconds or 0), "AvatarID" (the unique id of the crew member
/// working there) and "crewPositionCode" (a crew room's crew member: a dict for
/// SessionCrewPositionCodeInfo, or absent).
/// </summary>
public class PlacedObjectsInfo
{
	public string code;
	public int TaskName;
	public int level_id;
	public int timeStamp;
	public int boostUpgradeRate;
	public int boostUpgradeTimer;
	public string AvatarID;
	public SessionCrewPositionCodeInfo crewPositionCode;

	public PlacedObjectsInfo(Hashtable saved)
	{
		code = HashTableValues.GetText(saved, "code");
		TaskName = HashTableRetrieval.GetInt(saved, "TaskName");
		level_id = HashTableRetrieval.GetInt(saved, "level_id");
		timeStamp = HashTableRetrieval.GetInt(saved, "timeStamp");
		boostUpgradeRate = HashTableRetrieval.GetInt(saved, "boostUpgradeRate", 1);
		boostUpgradeTimer = HashTableRetrieval.GetInt(saved, "boostUpgradeTimer");
		AvatarID = HashTableValues.GetText(saved, "AvatarID");
		Hashtable crew = saved["crewPositionCode"] as Hashtable;
		crewPositionCode = crew != null ? new SessionCrewPositionCodeInfo(crew) : null;
	}
}
