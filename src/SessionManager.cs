using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's saved game. Everything is kept in memory as plist-shaped tables (dict = Hashtable,
/// array = ArrayList, scalars as string, int or bool) and each part is written, when it changes, to
/// its own plist file in Application.persistentDataPath/Session, so the next start of the game finds
/// it again:
///   HUDDetails.plist     HUD values, ship, uniform and pack ownership, expansion level
///   PlacedObjects.plist  the rooms placed on the map, by grid code
///   OfficerDetails.plist active, reserve, sick, purchased and VIP officers
///   SickCrews.plist      sick crew in the sick bay, by crew id
///   Assignments.plist    pending and completed assignments
///   Achievements.plist   completion percentage by achievement code
///   Exploration.plist    sector, system and mission status, finished challenges
///   Stories.plist        running officer stories
///   QuickTasks.plist     running quick tasks, by grid code
///   GameStatus.plist     tutorial, opening mission, holodeck, page like, purchase and daily bonus
/// The same files are zipped for the server copy and unzipped from it.
/// </summary>
public class SessionManager
{
	#region Constants
	private const string SESSION_FOLDER = "Session";
	private const string UPLOAD_ZIP_FILE = "GameSession.zip";
	private const string DOWNLOAD_ZIP_FILE = "DownloadedGameSession.zip";
	private const string SESSION_DETAILS_PREF = "SessionDetails";

	private const string SECTION_HUD = "HUDDetails";
	private const string SECTION_PLACED_OBJECTS = "PlacedObjects";
	private const string SECTION_OFFICERS = "OfficerDetails";
	private const string SECTION_SICK_CREWS = "SickCrews";
	private const string SECTION_ASSIGNMENTS = "Assignments";
	private const string SECTION_ACHIEVEMENTS = "Achievements";
	private const string SECTION_EXPLORATION = "Exploration";
	private const string SECTION_STORIES = "Stories";
	private const string SECTION_QUICK_TASKS = "QuickTasks";
	private const string SECTION_GAME_STATUS = "GameStatus";

	private static readonly string[] ALL_SECTIONS = {
		SECTION_HUD, SECTION_PLACED_OBJECTS, SECTION_OFFICERS, SECTION_SICK_CREWS, SECTION_ASSIGNMENTS,
		SECTION_ACHIEVEMENTS, SECTION_EXPLORATION, SECTION_STORIES, SECTION_QUICK_TASKS, SECTION_GAME_STATUS
	};

	// Officer session keys, as CharacterControl and Avatar read them.
	private const string ACTIVE_OFFICERS = "ActiveOfficers";
	private const string RESERVE_OFFICERS = "ReserveOfficers";
	private const string SICK_OFFICERS = "SickOfficers";
	private const string OWNED_VIP_CODES = "OwnedVIPCodes";
	private const string UNLOCKED_VIPS = "UnlockedVIPsOfficers";
	private const string PURCHASED_OFFICERS = "PurchasedOfiicerCodes";
	private const string INTRO_MISSION_VIPS = "InIntroMissionVIPsOfficers";

	// Exploration session keys.
	private const string SECTOR_STATUS = "SectorStatus";
	private const string QUADRANT_SYSTEM_STATUS = "QuadrantSystemStatus";
	private const string MISSION_STATUS = "MissionStatus";
	private const string FINISHED_CHALLENGES = "FinishedChallenges";

	// Assignment session keys.
	private const string PENDING_ASSIGNMENTS = "PendingAssignments";
	private const string COMPLETED_ASSIGNMENTS = "CompletedAssignments";

	// Game status keys.
	private const string TUTORIAL_STATUS = "TutorialStatus";
	private const string OPENING_MISSION_STATUS = "OpeningMissionStatus";
	private const string TUTORIAL_ANALYTICS_STEP = "TutorialAnalyticsStepCount";
	private const string HOLODECK_UNLOCKED = "HolodeckUnlocked";
	private const string FACEBOOK_LIKED = "FacebookLiked";
	private const string USER_MADE_IAP = "IsUserMadeIAP";
	private const string DAILY_BONUS = "DailyBonus";
	#endregion

	#region Members
	private static SessionManager m_ptrISessionManager = null;

	/// <summary>
	/// Every part of the save by its section name (the file name without ".plist").
	/// </summary>
	private Hashtable m_hashSections;

	/// <summary>
	/// Set while a challenge replayed from the holodeck runs, so the challenge saves no progress.
	/// </summary>
	public bool isChallengeFromHolodeck = false;

	/// <summary>
	/// Set when the player has just been registered with the game server; the next save then sends
	/// the session up once.
	/// </summary>
	public bool uploadSessionFirstTime = false;
	#endregion

	#region Singleton
	/// <summary>
	/// The session is read from disk as soon as the manager is made, because the loader asks about
	/// it (CheckSessionExists, getOpeningMissionStatus) before MainDriver calls init.
	/// </summary>
	private SessionManager()
	{
		LoadSession();
	}

	public static SessionManager SharedInstance()
	{
		if (m_ptrISessionManager == null)
		{
			m_ptrISessionManager = new SessionManager();
		}
		return m_ptrISessionManager;
	}

	/// <summary>
	/// Reads the saved session again from disk (it may have been replaced by the server copy).
	/// </summary>
	public void init()
	{
		LoadSession();
	}

	/// <summary>
	/// True when a saved session is on disk.
	/// </summary>
	public bool CheckSessionExists()
	{
		for (int i = 0; i < ALL_SECTIONS.Length; i++)
		{
			if (File.Exists(GetSectionFilePath(ALL_SECTIONS[i])))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Deletes the saved session and starts again from a new game's values.
	/// </summary>
	public void ClearAllData()
	{
		for (int i = 0; i < ALL_SECTIONS.Length; i++)
		{
			string path = GetSectionFilePath(ALL_SECTIONS[i]);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
		PlayerPrefs.DeleteKey(SESSION_DETAILS_PREF);
		m_hashSections = new Hashtable();
		for (int i = 0; i < ALL_SECTIONS.Length; i++)
		{
			m_hashSections[ALL_SECTIONS[i]] = CreateDefaultSection(ALL_SECTIONS[i]);
		}
	}
	#endregion

	#region HUD
	/// <summary>
	/// The live HUD details table; callers change its lists and keys in place and then call
	/// UpdateHUDDetailsKey to save. A new game holds only the ownership keys and ExpansionLevel;
	/// the HUD values join at the first save, which HUDdisplay.IncreaseLevel relies on (fewer than
	/// 15 entries means nothing to restore).
	/// </summary>
	public Hashtable RetrieveHUDDetailsValue()
	{
		return GetSection(SECTION_HUD);
	}

	/// <summary>
	/// Copies the HUD values into the HUD details and saves them. Until the HUD has its level (0
	/// before the first IncreaseLevel) the saved values are left as they are, so an early save can't
	/// overwrite the ones still to be restored. The expansion level only grows: the saved one stays
	/// until MapExpansions has replayed up to it.
	/// </summary>
	public void UpdateHUDDetailsKey()
	{
		Hashtable hud = GetSection(SECTION_HUD);
		if (HUDdisplay.g_icurrentLevel > 0)
		{
			hud["LevelNumber"] = HUDdisplay.g_icurrentLevel;
			hud["CommandNumber"] = HUDdisplay.g_iCommand;
			hud["ResearchNumber"] = HUDdisplay.g_iResearch;
			hud["PowerNumber"] = HUDdisplay.g_iPower;
			hud["BadgeNumber"] = HUDdisplay.g_iDilithium;
			hud["ExperiencePoints"] = HUDdisplay.g_iXP;
			hud["TotalCrew"] = HUDdisplay.g_iTotalCrew;
			hud["AvailableCrew"] = HUDdisplay.g_iAvailableCrew;
			hud["TotalProbes"] = HUDdisplay.g_iTotalProbes;
			hud["AvailableProbes"] = HUDdisplay.g_iAvailableProbes;

			// The server copy is compared with these to decide which session is newer.
			Utility.savePersistentData(Utility.PERSISTENT_KEY.gameLevelInt, HUDdisplay.g_icurrentLevel);
			Utility.savePersistentData(Utility.PERSISTENT_KEY.gameXPInt, HUDdisplay.g_iXP);
		}
		int expansionLevel = MapExpansions.GetSharedInstance().ExpansionCount - 1;
		hud["ExpansionLevel"] = Math.Max(GetInt(hud, "ExpansionLevel"), expansionLevel);
		SaveSection(SECTION_HUD);
	}
	#endregion

	#region PlacedObjects
	/// <summary>
	/// Saves the room on a tile (code, state, level, timers, crew) under the tile's grid code,
	/// replacing what was saved there. A tile without a grid entry or a room is not saved.
	/// </summary>
	public void AddPlacedObject(Tile tile)
	{
		GridInfo grid = tile != null ? GridInfo.GetGridInfoFromTile(tile) : null;
		if (grid == null)
		{
			return;
		}
		string roomCode = GetRoomCode(tile);
		if (string.IsNullOrEmpty(roomCode))
		{
			return;
		}

		Hashtable placed = new Hashtable();
		placed["code"] = roomCode;
		placed["TaskName"] = tile.TileStateToTaskNameCode();
		placed["level_id"] = tile.getUpgradeLevel();
		placed["boostUpgradeRate"] = tile.m_bboost6Henable;
		placed["boostUpgradeTimer"] = tile.m_ptrboosttimer != null ? tile.m_ptrboosttimer.GetStartTime() : 0;
		placed["timeStamp"] = GetTileTimeStamp(tile);
		Avatar assigned = tile.getAssignedAvatar();
		placed["AvatarID"] = (assigned != null ? assigned.GetCrewUniqueId() : -1).ToString();
		CrewRoom crewRoom = tile.m_ptrICurrentRoom as CrewRoom;
		if (crewRoom != null && crewRoom.m_ptrAvatar != null)
		{
			placed["crewPositionCode"] = GetCrewLook(crewRoom.m_ptrAvatar);
		}

		GetSection(SECTION_PLACED_OBJECTS)[grid.code] = placed;
		SaveSection(SECTION_PLACED_OBJECTS);
	}

	/// <summary>
	/// Forgets the room saved at a tile's grid code.
	/// </summary>
	public void RemovePlacedObject(Tile tile)
	{
		GridInfo grid = tile != null ? GridInfo.GetGridInfoFromTile(tile) : null;
		if (grid == null)
		{
			return;
		}
		Hashtable placedObjects = GetSection(SECTION_PLACED_OBJECTS);
		if (placedObjects.ContainsKey(grid.code))
		{
			placedObjects.Remove(grid.code);
			SaveSection(SECTION_PLACED_OBJECTS);
		}
	}

	/// <summary>
	/// True when a room is saved at this grid point.
	/// </summary>
	public bool Contains(GridInfo grid)
	{
		return grid != null && GetSection(SECTION_PLACED_OBJECTS).ContainsKey(grid.code);
	}

	/// <summary>
	/// The room saved at this grid point, or null.
	/// </summary>
	public PlacedObjectsInfo GetPlacedObject(GridInfo grid)
	{
		if (!Contains(grid))
		{
			return null;
		}
		return new PlacedObjectsInfo(GetSection(SECTION_PLACED_OBJECTS)[grid.code] as Hashtable);
	}

	/// <summary>
	/// The room's code: from its data, else from the frame name of its sprite.
	/// </summary>
	private string GetRoomCode(Tile tile)
	{
		if (tile.m_RoomData != null && !string.IsNullOrEmpty(tile.m_RoomData.roomCode))
		{
			return tile.m_RoomData.roomCode;
		}
		return Map.GetRoomCodefromOTFrameName(tile);
	}

	/// <summary>
	/// The start (seconds) of the timer of the tile's current task; now when it has none yet.
	/// </summary>
	private int GetTileTimeStamp(Tile tile)
	{
		Timer timer = null;
		switch (tile.getTileState())
		{
			case Tile.ETileState.Constructing:
				timer = tile.timeToconstruct;
				break;
			case Tile.ETileState.Upgrading:
				timer = tile.timeToupgrade;
				break;
			case Tile.ETileState.Repairing:
				timer = tile.timeTorepair;
				break;
			case Tile.ETileState.UnderTraining:
				timer = tile.timeTotrain;
				break;
		}
		if (timer == null && tile.m_ptrICurrentRoom != null)
		{
			timer = tile.m_ptrICurrentRoom.GetTileTimer();
		}
		return timer != null ? timer.GetStartTime() : TimerController.SharedInstance().GetTimeStamp();
	}

	/// <summary>
	/// A crew member's look as Avatar reads it back: "gender" ("Male"/"Female") and "headColors",
	/// whose item 0 is the skin colour and item 2 the hair colour, as "oc55-…" codes.
	/// </summary>
	private Hashtable GetCrewLook(Avatar crew)
	{
		Hashtable look = new Hashtable();
		look["gender"] = crew.m_eAvatarGender == EAvatarGender.MALE ? "Male" : "Female";
		ArrayList colors = new ArrayList();
		colors.Add(GetColorCode(crew.m_BodyColor));
		colors.Add(string.Empty);
		colors.Add(GetColorCode(crew.m_HeadColor));
		look["headColors"] = colors;
		return look;
	}

	/// <summary>
	/// The "oc55-…" code of the colour entity a colour was made from, or an empty string (which
	/// makes Avatar pick a new colour).
	/// </summary>
	private string GetColorCode(STColor color)
	{
		Hashtable colorGroup = MainDriver.g_hashEntityGroups != null ? MainDriver.g_hashEntityGroups["oc55"] as Hashtable : null;
		Hashtable entities = colorGroup != null ? colorGroup["entities"] as Hashtable : null;
		if (color == null || entities == null)
		{
			return string.Empty;
		}
		foreach (string key in entities.Keys)
		{
			STColor candidate = new STColor(HashTableRetrieval.GetHashTableFromStringCode("oc55-" + key));
			if (candidate.color.Equals(color.color))
			{
				return "oc55-" + key;
			}
		}
		return string.Empty;
	}
	#endregion

	#region Officers
	/// <summary>
	/// A copy of the officer session: "ActiveOfficers" (rank → officer code), "ReserveOfficers" and
	/// "SickOfficers" (rank → list of codes), "OwnedVIPCodes" (code → rank code),
	/// "UnlockedVIPsOfficers" (rank code → list of codes), "PurchasedOfiicerCodes" (code → saved
	/// skills and process). A copy, so the officers made while the caller walks it can save freely.
	/// </summary>
	public Hashtable GetOfficerDetailsSession()
	{
		return (Hashtable)CopyValue(GetSection(SECTION_OFFICERS));
	}

	/// <summary>
	/// Records an officer as owned, with its current skills, unless it already is.
	/// </summary>
	public void AddPurchasedOfficers(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		if (!GetOfficerTable(PURCHASED_OFFICERS).ContainsKey(officer.GetOfficerInfo().code))
		{
			GetPurchasedOfficerEntry(officer);
			SaveSection(SECTION_OFFICERS);
		}
	}

	/// <summary>
	/// Forgets an owned officer altogether.
	/// </summary>
	public void RemovePurchasedOfficer(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		string code = officer.GetOfficerInfo().code;
		GetOfficerTable(PURCHASED_OFFICERS).Remove(code);
		RemoveOfficerFromPlaces(code);
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// True when the officer with this entity code is owned.
	/// </summary>
	public bool GetIsOfficerPurchased(string officerCode)
	{
		return GetOfficerTable(PURCHASED_OFFICERS).ContainsKey(officerCode);
	}

	/// <summary>
	/// Saves an officer as the one serving at its rank (a sick officer stays with the sick). The
	/// officer who served there before goes to the reserve.
	/// </summary>
	public void SaveAssignedOfficer(Avatar officer)
	{
		if (!IsSavedOnShip(officer))
		{
			return;
		}
		string code = officer.GetOfficerInfo().code;
		string rank = officer.GetOfficerInfo().officerClass.ToString();
		GetPurchasedOfficerEntry(officer);
		RemoveOfficerFromPlaces(code);
		if (officer.GetAvatarIsSick())
		{
			AddToRankList(SICK_OFFICERS, rank, code);
		}
		else
		{
			Hashtable active = GetOfficerTable(ACTIVE_OFFICERS);
			if (active.ContainsKey(rank) && active[rank].ToString() != code)
			{
				AddToRankList(RESERVE_OFFICERS, rank, active[rank].ToString());
			}
			active[rank] = code;
		}
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Saves an officer as owned but not serving (a sick officer stays with the sick).
	/// </summary>
	public void SaveReservedOfficer(Avatar officer)
	{
		if (!IsSavedOnShip(officer))
		{
			return;
		}
		string code = officer.GetOfficerInfo().code;
		string rank = officer.GetOfficerInfo().officerClass.ToString();
		GetPurchasedOfficerEntry(officer);
		RemoveOfficerFromPlaces(code);
		AddToRankList(officer.GetAvatarIsSick() ? SICK_OFFICERS : RESERVE_OFFICERS, rank, code);
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Moves an officer to the sick (isHealed false, with the end of its healing as its process
	/// time) or back from them (isHealed true: serving again if it holds its rank, else reserve).
	/// </summary>
	public void SaveSickOfficers(Avatar officer, bool isHealed)
	{
		if (!IsSavedOnShip(officer))
		{
			return;
		}
		string code = officer.GetOfficerInfo().code;
		string rank = officer.GetOfficerInfo().officerClass.ToString();
		Hashtable entry = GetPurchasedOfficerEntry(officer);
		RemoveOfficerFromPlaces(code);
		if (isHealed)
		{
			entry["OfficerCurrentProcessTime"] = "0";
			Hashtable active = GetOfficerTable(ACTIVE_OFFICERS);
			if (officer.GetIsAvatarAssigned() && !active.ContainsKey(rank))
			{
				active[rank] = code;
			}
			else
			{
				AddToRankList(RESERVE_OFFICERS, rank, code);
			}
		}
		else
		{
			if (officer.m_ptrOfficerHealtimer != null)
			{
				entry["OfficerCurrentProcessTime"] = GetTimerEnd(officer.m_ptrOfficerHealtimer).ToString();
			}
			AddToRankList(SICK_OFFICERS, rank, code);
		}
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Saves an officer's skills.
	/// </summary>
	public void SaveOfficerDetails(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		OfficerInfo info = officer.GetOfficerInfo();
		Hashtable entry = GetPurchasedOfficerEntry(officer);
		entry["Combat"] = info.Combat.ToString();
		entry["Diplomacy"] = info.Diplomacy.ToString();
		entry["Engineering"] = info.Engineering.ToString();
		entry["Science"] = info.Science.ToString();
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Saves an officer's process time: the end (seconds) of its healing while it heals, else the
	/// time its officer info holds.
	/// </summary>
	public void SaveOfficerProcessTime(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		Hashtable entry = GetPurchasedOfficerEntry(officer);
		if (officer.m_ptrOfficerHealtimer != null)
		{
			entry["OfficerCurrentProcessTime"] = GetTimerEnd(officer.m_ptrOfficerHealtimer).ToString();
		}
		else
		{
			entry["OfficerCurrentProcessTime"] = officer.GetOfficerInfo().currentProcessTime;
		}
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Saves that an officer trains (process type 1): the training, the grid point ("A,B") of the
	/// room it is in, and since when. Without a training code (the room was moved) only the place
	/// changes.
	/// </summary>
	public void AddTrainingInfo(Avatar officer, string trainingCode = null)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		Hashtable entry = GetPurchasedOfficerEntry(officer);
		if (trainingCode != null)
		{
			entry["OfficerCurrentProcessType"] = 1;
			entry["trainingCode"] = trainingCode;
			entry["OfficerCurrentProcessTime"] = TimerController.SharedInstance().GetTimeStamp().ToString();
		}
		GridInfo grid = officer.GetCurrentOccupiedTile() != null ? GridInfo.GetGridInfoFromTile(officer.GetCurrentOccupiedTile()) : null;
		if (grid != null)
		{
			entry["OfficerLocatonPointKey"] = grid.code.Replace("grid ", string.Empty);
		}
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Saves that an officer's training is over.
	/// </summary>
	public void RemoveTrainingInfo(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		Hashtable entry = GetPurchasedOfficerEntry(officer);
		entry["OfficerCurrentProcessType"] = 0;
		entry["OfficerCurrentProcessTime"] = "0";
		entry["trainingCode"] = "0";
		entry["OfficerLocatonPointKey"] = "0";
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// A sped-up training: its start becomes 0, so it is over when the game starts again.
	/// </summary>
	public void SetCurrentProcessTimeToZero(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		GetPurchasedOfficerEntry(officer)["OfficerCurrentProcessTime"] = "0";
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Marks an officer as sent on a mission (cleared when the mission's status leaves
	/// "InProgress"). The file is written now only when save is true; the mission status saved
	/// right after writes it otherwise.
	/// </summary>
	public void SetOfficerOnMission(Avatar officer, bool save)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return;
		}
		GetPurchasedOfficerEntry(officer)["OnMission"] = true;
		if (save)
		{
			SaveSection(SECTION_OFFICERS);
		}
	}

	/// <summary>
	/// Records a VIP officer as owned.
	/// </summary>
	public void AddOwnedVip(Avatar vip)
	{
		if (vip == null || vip.GetOfficerInfo() == null)
		{
			return;
		}
		GetOfficerTable(OWNED_VIP_CODES)[vip.GetOfficerInfo().code] = vip.GetOfficerInfo().officerClassCode;
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Records a VIP whose story is done, under its rank code.
	/// </summary>
	public void AddUnlockedVip(Avatar vip)
	{
		if (vip == null || vip.GetOfficerInfo() == null)
		{
			return;
		}
		AddToRankList(UNLOCKED_VIPS, vip.GetOfficerInfo().officerClassCode, vip.GetOfficerInfo().code);
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Records a VIP gained whose introductory story is still to be played.
	/// </summary>
	public void AddInIntroMissionVIPsOfficers(Avatar vip)
	{
		if (vip == null || vip.GetOfficerInfo() == null)
		{
			return;
		}
		ArrayList vips = GetSection(SECTION_OFFICERS)[INTRO_MISSION_VIPS] as ArrayList;
		if (!vips.Contains(vip.GetOfficerInfo().code))
		{
			vips.Add(vip.GetOfficerInfo().code);
		}
		SaveSection(SECTION_OFFICERS);
	}

	/// <summary>
	/// Officers are saved at a rank unless they are owned VIPs, which are made from OwnedVIPCodes.
	/// </summary>
	private bool IsSavedOnShip(Avatar officer)
	{
		if (officer == null || officer.GetOfficerInfo() == null)
		{
			return false;
		}
		return !officer.GetVip() && !GetOfficerTable(OWNED_VIP_CODES).ContainsKey(officer.GetOfficerInfo().code);
	}

	/// <summary>
	/// The saved entry of an owned officer, made from its officer info when missing. The keys are
	/// the ones Avatar copies into the officer's data.
	/// </summary>
	private Hashtable GetPurchasedOfficerEntry(Avatar officer)
	{
		OfficerInfo info = officer.GetOfficerInfo();
		Hashtable purchased = GetOfficerTable(PURCHASED_OFFICERS);
		Hashtable entry = purchased[info.code] as Hashtable;
		if (entry == null)
		{
			entry = new Hashtable();
			entry["Combat"] = info.Combat.ToString();
			entry["Diplomacy"] = info.Diplomacy.ToString();
			entry["Engineering"] = info.Engineering.ToString();
			entry["Science"] = info.Science.ToString();
			entry["OfficerCurrentProcessTime"] = string.IsNullOrEmpty(info.currentProcessTime) ? "0" : info.currentProcessTime;
			entry["OfficerCurrentProcessType"] = info.currentProcessType;
			entry["trainingCode"] = string.IsNullOrEmpty(info.trainingCode) ? "0" : info.trainingCode;
			entry["OfficerLocatonPointKey"] = string.IsNullOrEmpty(info.OfficerLocatonPointKey) ? "0" : info.OfficerLocatonPointKey;
			purchased[info.code] = entry;
		}
		return entry;
	}

	/// <summary>
	/// Takes an officer code out of the active, reserve and sick places.
	/// </summary>
	private void RemoveOfficerFromPlaces(string code)
	{
		Hashtable active = GetOfficerTable(ACTIVE_OFFICERS);
		List<string> ranks = new List<string>();
		foreach (string rank in active.Keys)
		{
			if (active[rank].ToString() == code)
			{
				ranks.Add(rank);
			}
		}
		for (int i = 0; i < ranks.Count; i++)
		{
			active.Remove(ranks[i]);
		}
		foreach (ArrayList list in GetOfficerTable(RESERVE_OFFICERS).Values)
		{
			list.Remove(code);
		}
		foreach (ArrayList list in GetOfficerTable(SICK_OFFICERS).Values)
		{
			list.Remove(code);
		}
	}

	/// <summary>
	/// Adds a code to the list kept under a key of one of the officer tables, once.
	/// </summary>
	private void AddToRankList(string tableName, string key, string code)
	{
		Hashtable table = GetOfficerTable(tableName);
		ArrayList list = table[key] as ArrayList;
		if (list == null)
		{
			list = new ArrayList();
			table[key] = list;
		}
		if (!list.Contains(code))
		{
			list.Add(code);
		}
	}

	private Hashtable GetOfficerTable(string tableName)
	{
		return GetSection(SECTION_OFFICERS)[tableName] as Hashtable;
	}
	#endregion

	#region SickCrew
	/// <summary>
	/// Saves a sick crew member with its sick-bay place (from 1) and, while it heals, its healing
	/// timer.
	/// </summary>
	public void AddSickCrew(Avatar crew, int sickBayIndex)
	{
		if (crew == null)
		{
			return;
		}
		Hashtable entry = new Hashtable();
		entry["CrewUniqueId"] = crew.GetCrewUniqueId();
		entry["SickBayIndex"] = sickBayIndex;
		entry["IsHealing"] = crew.m_bIshealing && crew.m_ptrHealtimer != null;
		if (crew.m_ptrHealtimer != null)
		{
			entry["HealStartTime"] = crew.m_ptrHealtimer.GetStartTime();
			entry["HealDuration"] = (int)(crew.m_ptrHealtimer.GetDuration() / 1000f);
		}
		GetSection(SECTION_SICK_CREWS)[crew.GetCrewUniqueId().ToString()] = entry;
		SaveSection(SECTION_SICK_CREWS);
	}

	/// <summary>
	/// Forgets a healed crew member.
	/// </summary>
	public void RemoveSickCrew(Avatar crew)
	{
		if (crew == null)
		{
			return;
		}
		GetSection(SECTION_SICK_CREWS).Remove(crew.GetCrewUniqueId().ToString());
		SaveSection(SECTION_SICK_CREWS);
	}

	/// <summary>
	/// Makes the saved sick crew sick again (the crew exist once the map is built) and restarts the
	/// healing of those that were healing. Returns them.
	/// </summary>
	public List<Avatar> GetSickCrews()
	{
		List<Avatar> sickCrews = new List<Avatar>();
		Hashtable saved = GetSection(SECTION_SICK_CREWS);
		ArrayList keys = new ArrayList(saved.Keys);
		foreach (string key in keys)
		{
			Hashtable entry = saved[key] as Hashtable;
			Avatar crew = Avatar.GetCrewByUniqueId(GetInt(entry, "CrewUniqueId"));
			if (crew == null)
			{
				continue;
			}
			if (!crew.GetAvatarIsSick())
			{
				crew.SetAvatarAsSick(true);
			}
			if (GetBool(entry, "IsHealing") && crew.m_ptrHealtimer == null)
			{
				crew.m_bIshealing = true;
				crew.m_ptrHealtimer = TimerController.SharedInstance().StartTimerFromTimeStamp(GetInt(entry, "HealStartTime"), GetInt(entry, "HealDuration"));
			}
			sickCrews.Add(crew);
		}
		return sickCrews;
	}
	#endregion

	#region Assignments
	/// <summary>
	/// The accepted assignments not yet completed: a list of tables with "code".
	/// </summary>
	public ArrayList GetPendingAssignments()
	{
		return GetSection(SECTION_ASSIGNMENTS)[PENDING_ASSIGNMENTS] as ArrayList;
	}

	/// <summary>
	/// The completed assignments, by code.
	/// </summary>
	public Hashtable GetCompletedAssignments()
	{
		return GetSection(SECTION_ASSIGNMENTS)[COMPLETED_ASSIGNMENTS] as Hashtable;
	}

	/// <summary>
	/// Saves an accepted assignment.
	/// </summary>
	public void AddAssignmentToList(AssignmentsStructData assignment)
	{
		if (assignment == null)
		{
			return;
		}
		ArrayList pending = GetPendingAssignments();
		if (FindPendingAssignment(assignment.code) < 0)
		{
			Hashtable entry = new Hashtable();
			entry["code"] = assignment.code;
			entry["AcceptedTime"] = TimerController.SharedInstance().GetTimeStamp();
			pending.Add(entry);
		}
		SaveSection(SECTION_ASSIGNMENTS);
	}

	/// <summary>
	/// Saves a completed assignment, which is no longer pending.
	/// </summary>
	public void SaveCompletedAssignment(AssignmentsStructData assignment)
	{
		if (assignment == null)
		{
			return;
		}
		int index = FindPendingAssignment(assignment.code);
		if (index >= 0)
		{
			GetPendingAssignments().RemoveAt(index);
		}
		GetCompletedAssignments()[assignment.code] = TimerController.SharedInstance().GetTimeStamp();
		SaveSection(SECTION_ASSIGNMENTS);
	}

	private int FindPendingAssignment(string code)
	{
		ArrayList pending = GetPendingAssignments();
		for (int i = 0; i < pending.Count; i++)
		{
			if (((Hashtable)pending[i])["code"].ToString() == code)
			{
				return i;
			}
		}
		return -1;
	}
	#endregion

	#region Achievements
	/// <summary>
	/// Keeps an achievement's completion percentage. At start-up a fresh achievement (0 %) takes
	/// back the percentage saved for its code; later the higher value is kept. Written by
	/// SaveAchievementDetailsDic.
	/// </summary>
	public void AddToAchievementDetailsDic(Achievements achievement)
	{
		if (achievement == null)
		{
			return;
		}
		Hashtable details = GetSection(SECTION_ACHIEVEMENTS);
		int saved = details.ContainsKey(achievement.code) ? GetInt(details, achievement.code) : -1;
		if (saved > achievement.achievementCompletionPercentage)
		{
			achievement.achievementCompletionPercentage = saved;
		}
		else
		{
			details[achievement.code] = achievement.achievementCompletionPercentage;
		}
	}

	/// <summary>
	/// Writes the achievements' percentages.
	/// </summary>
	public void SaveAchievementDetailsDic()
	{
		SaveSection(SECTION_ACHIEVEMENTS);
	}

	/// <summary>
	/// The codes of the achievements saved at 100 %.
	/// </summary>
	public ArrayList GetCompletedAchievements()
	{
		ArrayList completed = new ArrayList();
		Hashtable details = GetSection(SECTION_ACHIEVEMENTS);
		foreach (string code in details.Keys)
		{
			if (GetInt(details, code) >= 100)
			{
				completed.Add(code);
			}
		}
		return completed;
	}
	#endregion

	#region Exploration
	/// <summary>
	/// Saves a sector's status ("statusExploring" with its start in seconds, or "statusExplored"),
	/// under the sector's code.
	/// </summary>
	public void SaveExplorationSectorStatus(ExplorationInfo sector, string status)
	{
		if (sector == null)
		{
			return;
		}
		Hashtable sectors = GetExplorationTable(SECTOR_STATUS);
		Hashtable entry = sectors[sector.code] as Hashtable;
		if (entry == null)
		{
			entry = new Hashtable();
			sectors[sector.code] = entry;
		}
		if (status == "statusExploring" || !entry.ContainsKey("ExplorationStartSeconds"))
		{
			entry["ExplorationStartSeconds"] = TimerController.SharedInstance().GetTimeStamp();
		}
		entry["Status"] = status;
		SaveSection(SECTION_EXPLORATION);
	}

	/// <summary>
	/// Every saved sector status, by sector code.
	/// </summary>
	public Hashtable GetSystemExplorationStatus()
	{
		return GetExplorationTable(SECTOR_STATUS);
	}

	/// <summary>
	/// Saves a system's status by its code. "statusExploring" keeps when the probe started and ends
	/// (seconds); "statusExplored" keeps the task now due ("systemCurrentTaskCode", empty when none
	/// is left) and the codes of the tasks done ("systemCompletedTasksString", only when there are).
	/// </summary>
	public void SaveQuadrantSystemStatus(ExplorationMapMenuAction system, string status)
	{
		QuadrantSystemInfo info = system != null ? system.GetQuadrantSystemInfo() : null;
		if (info == null)
		{
			return;
		}
		Hashtable systems = GetExplorationTable(QUADRANT_SYSTEM_STATUS);
		Hashtable entry = systems[info.code] as Hashtable;
		if (entry == null)
		{
			entry = new Hashtable();
			systems[info.code] = entry;
		}
		entry["Status"] = status;
		if (status == "statusExploring")
		{
			Timer timer = system.GetSystemTimer();
			int start = timer != null ? timer.GetStartTime() : TimerController.SharedInstance().GetTimeStamp();
			int duration = timer != null ? (int)(timer.GetDuration() / 1000f) : info.explorationDuration;
			entry["ExplorationStartSeconds"] = start;
			entry["ExplorationEndSeconds"] = start + duration;
		}
		else if (status == "statusExplored")
		{
			List<BaseTasks> remaining = system.GetRemainingTasks();
			int remainingCount = remaining != null ? remaining.Count : 0;
			entry["systemCurrentTaskCode"] = remainingCount > 0 ? remaining[0].code : string.Empty;
			ArrayList completed = new ArrayList();
			for (int i = 0; i < info.tasks.Count - remainingCount; i++)
			{
				completed.Add(info.tasks[i].code);
			}
			if (completed.Count > 0)
			{
				entry["systemCompletedTasksString"] = completed;
			}
			else
			{
				entry.Remove("systemCompletedTasksString");
			}
		}
		SaveSection(SECTION_EXPLORATION);
	}

	/// <summary>
	/// The saved status of a planet's system, or null.
	/// </summary>
	public Hashtable GetQuadrantSystemStatus(ExplorationMapMenuAction system)
	{
		QuadrantSystemInfo info = system != null ? system.GetQuadrantSystemInfo() : null;
		return info != null ? GetQuadrantSystemStatus(info.code) : null;
	}

	/// <summary>
	/// The saved status of the system with this code, or null.
	/// </summary>
	public Hashtable GetQuadrantSystemStatus(string systemCode)
	{
		return systemCode != null ? GetExplorationTable(QUADRANT_SYSTEM_STATUS)[systemCode] as Hashtable : null;
	}

	/// <summary>
	/// Saves a mission's status ("Start", "InProgress", "RewardRecieved") with its failures and
	/// result. Engaging it ("InProgress" with the officers) also keeps the chosen officers
	/// ("oc110-…" codes) and when it started and ends (seconds); leaving "InProgress" frees them.
	/// </summary>
	public void SaveExplorationMissionStatus(MissionInfo mission, QuadrantSystemInfo system, string status, List<MissionOfficers> officers = null)
	{
		if (mission == null)
		{
			return;
		}
		Hashtable missions = GetExplorationTable(MISSION_STATUS);
		Hashtable entry = missions[mission.code] as Hashtable;
		if (entry == null)
		{
			entry = new Hashtable();
			missions[mission.code] = entry;
		}
		entry["Status"] = status;
		entry["FailureCount"] = mission.failureCount;
		entry["ExplorationMissionResult"] = mission.isSuccess ? 1 : 0;
		if (system != null)
		{
			entry["QuadrantSystemCode"] = system.code;
		}
		if (officers != null)
		{
			Hashtable chosen = new Hashtable();
			for (int i = 0; i < officers.Count; i++)
			{
				Avatar officer = officers[i].GetAvatar();
				if (officers[i].m_bSelected && officer != null && officer.GetOfficerInfo() != null)
				{
					chosen[chosen.Count.ToString()] = officer.GetOfficerInfo().categoryCode + "-" + officer.GetOfficerInfo().code;
				}
			}
			entry["officers"] = chosen;
			int start = TimerController.SharedInstance().GetTimeStamp();
			entry["ExplorationStartSeconds"] = start;
			entry["ExplorationEndSeconds"] = start + mission.cost.time / 60;
		}
		if (status != "InProgress")
		{
			FreeMissionOfficers(entry);
		}
		SaveSection(SECTION_EXPLORATION);
	}

	/// <summary>
	/// The saved status of the mission with this code, or null.
	/// </summary>
	public Hashtable GetExplorationMissionStatus(string missionCode)
	{
		return missionCode != null ? GetExplorationTable(MISSION_STATUS)[missionCode] as Hashtable : null;
	}

	/// <summary>
	/// Saves a challenge (episode, red alert, away mission) won in a system, so the holodeck can
	/// replay it: one list per challenge holding "challengeCode", "challengeType" (its group code)
	/// and "challengeSystemCode".
	/// </summary>
	public void SaveFinishedChallenge(BaseTasks challenge, QuadrantSystemInfo system)
	{
		if (challenge == null || system == null)
		{
			return;
		}
		Hashtable finished = new Hashtable();
		finished["challengeCode"] = challenge.code;
		finished["challengeType"] = challenge.categoryCode;
		finished["challengeSystemCode"] = system.code;
		ArrayList list = new ArrayList();
		list.Add(finished);
		GetExplorationTable(FINISHED_CHALLENGES)[challenge.categoryCode + "-" + challenge.code] = list;
		SaveSection(SECTION_EXPLORATION);
	}

	/// <summary>
	/// The finished challenges (see SaveFinishedChallenge).
	/// </summary>
	public Hashtable GetFinishedChallengesList()
	{
		return GetExplorationTable(FINISHED_CHALLENGES);
	}

	/// <summary>
	/// Clears the mission mark of the officers a mission entry names.
	/// </summary>
	private void FreeMissionOfficers(Hashtable missionEntry)
	{
		Hashtable chosen = missionEntry["officers"] as Hashtable;
		if (chosen == null)
		{
			return;
		}
		Hashtable purchased = GetOfficerTable(PURCHASED_OFFICERS);
		bool changed = false;
		foreach (object value in chosen.Values)
		{
			string[] parts = value.ToString().Split('-');
			Hashtable officer = purchased[parts[parts.Length - 1]] as Hashtable;
			if (officer != null && officer.ContainsKey("OnMission"))
			{
				officer.Remove("OnMission");
				changed = true;
			}
		}
		if (changed)
		{
			SaveSection(SECTION_OFFICERS);
		}
	}

	private Hashtable GetExplorationTable(string tableName)
	{
		return GetSection(SECTION_EXPLORATION)[tableName] as Hashtable;
	}
	#endregion

	#region Stories
	/// <summary>
	/// Saves a running officer story: { "Status": status, "Story": the story's details }, under its
	/// code without the 's'. A completed story is forgotten, so it is not resumed.
	/// </summary>
	public void SaveStorySession(OfficerStory story, string status)
	{
		if (story == null || story.m_OfficerStoryInfo == null)
		{
			return;
		}
		string code = story.m_OfficerStoryInfo.code.Trim(new char[] { 's' });
		Hashtable stories = GetSection(SECTION_STORIES);
		if (status == "Completed")
		{
			stories.Remove(code);
		}
		else
		{
			Hashtable entry = new Hashtable();
			entry["Status"] = status;
			entry["Story"] = story.GetCurrentStoryDetails();
			stories[code] = entry;
		}
		SaveSection(SECTION_STORIES);
	}

	/// <summary>
	/// The saved running story with this code (without the 's'), or null.
	/// </summary>
	public Hashtable GetStorySession(string storyCode)
	{
		return storyCode != null ? GetSection(SECTION_STORIES)[storyCode] as Hashtable : null;
	}
	#endregion

	#region QuickTasks
	/// <summary>
	/// Saves the quick task an avatar does in the room at a grid point.
	/// </summary>
	public void AddQuickTaskDetails(GridInfo grid, Avatar avatar)
	{
		if (grid == null || avatar == null)
		{
			return;
		}
		Hashtable entry = new Hashtable();
		entry["QuickTaskCode"] = avatar.GetQuickTask() != null ? avatar.GetQuickTask().code : string.Empty;
		if (avatar.GetOfficerInfo() != null)
		{
			entry["OfficerCode"] = avatar.GetOfficerInfo().code;
		}
		else
		{
			entry["CrewUniqueId"] = avatar.GetCrewUniqueId();
		}
		Timer timer = avatar.GetQuickTaskRingTimer();
		entry["StartTime"] = timer != null ? timer.GetStartTime() : TimerController.SharedInstance().GetTimeStamp();
		GetSection(SECTION_QUICK_TASKS)[grid.code] = entry;
		SaveSection(SECTION_QUICK_TASKS);
	}

	/// <summary>
	/// Forgets the quick task at a grid point.
	/// </summary>
	public void RemoveQuickTaskDetails(GridInfo grid)
	{
		if (grid == null)
		{
			return;
		}
		GetSection(SECTION_QUICK_TASKS).Remove(grid.code);
		SaveSection(SECTION_QUICK_TASKS);
	}
	#endregion

	#region GameStatus
	/// <summary>
	/// The ship tutorial stage to resume at; -1 when the tutorial is done. 0 for a new game.
	/// </summary>
	public int getCurrentTutorialStatus()
	{
		return GetInt(GetSection(SECTION_GAME_STATUS), TUTORIAL_STATUS);
	}

	public void updateTutorialStatus(int status)
	{
		SetGameStatus(TUTORIAL_STATUS, status);
	}

	/// <summary>
	/// True once the opening mission (intro challenge) is done.
	/// </summary>
	public bool getOpeningMissionStatus()
	{
		return GetBool(GetSection(SECTION_GAME_STATUS), OPENING_MISSION_STATUS);
	}

	public void updateOpeningMissionStatus(bool status)
	{
		SetGameStatus(OPENING_MISSION_STATUS, status);
	}

	/// <summary>
	/// The last tutorial analytics step logged.
	/// </summary>
	public int getTutorialAnalyticsStepCount()
	{
		return GetInt(GetSection(SECTION_GAME_STATUS), TUTORIAL_ANALYTICS_STEP);
	}

	/// <summary>
	/// Saves MainDriver's tutorial analytics step.
	/// </summary>
	public void saveTutorialAnalyticsStepCount()
	{
		SetGameStatus(TUTORIAL_ANALYTICS_STEP, MainDriver.TutorialAnalyticsCounter);
	}

	public bool GetHolodeckUnlockStatus()
	{
		return GetBool(GetSection(SECTION_GAME_STATUS), HOLODECK_UNLOCKED);
	}

	public void SetHolodeckunlockStatus(bool isUnlocked)
	{
		SetGameStatus(HOLODECK_UNLOCKED, isUnlocked);
	}

	/// <summary>
	/// True once the player liked the game's page.
	/// </summary>
	public bool GetFaceboolLikeStatus()
	{
		return GetBool(GetSection(SECTION_GAME_STATUS), FACEBOOK_LIKED);
	}

	public void SetFacebookLikeStatus(bool isLiked)
	{
		SetGameStatus(FACEBOOK_LIKED, isLiked);
	}

	/// <summary>
	/// A player who made a purchase is a premium user. False until the store reports a purchase
	/// made (SetIsUserMadeIAP).
	/// </summary>
	public bool GetISPremiunUser()
	{
		return GetBool(GetSection(SECTION_GAME_STATUS), USER_MADE_IAP);
	}

	/// <summary>
	/// Called by the purchase-success path once the store has reported a purchase made.
	/// </summary>
	public void SetIsUserMadeIAP(bool isMade)
	{
		SetGameStatus(USER_MADE_IAP, isMade);
	}

	/// <summary>
	/// The daily bonus state ("BONUS_DAY", "BONUS_REF_TIME"), or null before the first one.
	/// </summary>
	public Hashtable GetDailyBonusDetail()
	{
		return GetSection(SECTION_GAME_STATUS)[DAILY_BONUS] as Hashtable;
	}

	public void AddDailyBonusDetails(Hashtable dailyBonus)
	{
		SetGameStatus(DAILY_BONUS, dailyBonus);
	}

	private void SetGameStatus(string key, object value)
	{
		GetSection(SECTION_GAME_STATUS)[key] = value;
		SaveSection(SECTION_GAME_STATUS);
	}
	#endregion

	#region SessionFiles
	/// <summary>
	/// Writes the whole session, zips its files into the upload file and asks SocialConnect to send
	/// it (EVENT_UPLOAD_SESSION).
	/// </summary>
	public void zipAndUploadFiles()
	{
		uploadSessionFirstTime = false;
		for (int i = 0; i < ALL_SECTIONS.Length; i++)
		{
			SaveSection(ALL_SECTIONS[i]);
		}
		SaveSessionDetails();
		List<string> files = new List<string>();
		for (int i = 0; i < ALL_SECTIONS.Length; i++)
		{
			files.Add(GetSectionFilePath(ALL_SECTIONS[i]));
		}
		Utility.ZipFiles(files.ToArray(), getSessionUploadFilePath());
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UPLOAD_SESSION);
	}

	/// <summary>
	/// Unpacks the session downloaded from the server over the saved one and reads it.
	/// </summary>
	public void unZipFiles()
	{
		Utility.UnZipFile(getDownloadedSessionZipFilePath(), GetSessionFolder());
		LoadSession();
	}

	/// <summary>
	/// The zip the session is uploaded from.
	/// </summary>
	public string getSessionUploadFilePath()
	{
		return Path.Combine(Application.persistentDataPath, UPLOAD_ZIP_FILE);
	}

	/// <summary>
	/// Where the session zip downloaded from the server is written.
	/// </summary>
	public string getDownloadedSessionZipFilePath()
	{
		return Path.Combine(Application.persistentDataPath, DOWNLOAD_ZIP_FILE);
	}

	private string GetSessionFolder()
	{
		return Path.Combine(Application.persistentDataPath, SESSION_FOLDER);
	}

	private string GetSectionFilePath(string section)
	{
		return Path.Combine(GetSessionFolder(), section + ".plist");
	}

	/// <summary>
	/// Reads every section from its file; a part missing on disk takes the new game's value.
	/// </summary>
	private void LoadSession()
	{
		m_hashSections = new Hashtable();
		for (int i = 0; i < ALL_SECTIONS.Length; i++)
		{
			Hashtable section = CreateDefaultSection(ALL_SECTIONS[i]);
			string path = GetSectionFilePath(ALL_SECTIONS[i]);
			if (File.Exists(path))
			{
				section = new Hashtable();
				PListManager.ParsePListFile(path, ref section);
			}
			m_hashSections[ALL_SECTIONS[i]] = section;
		}
	}

	/// <summary>
	/// Writes one section to its file. The first write also records the session numbers
	/// SocialConnect compares with the server's, and a pending first upload is sent.
	/// </summary>
	private void SaveSection(string section)
	{
		Directory.CreateDirectory(GetSessionFolder());
		PListManager.SavePlistToFile(GetSectionFilePath(section), GetSection(section));
		if (!PlayerPrefs.HasKey(SESSION_DETAILS_PREF))
		{
			SaveSessionDetails();
		}
		if (uploadSessionFirstTime)
		{
			zipAndUploadFiles();
		}
	}

	/// <summary>
	/// PlayerPrefs "SessionDetails" = {"sessionValues": {"sessionNumber", "updateCount"}}, from
	/// SocialConnect when it runs, else from the numbers last kept.
	/// </summary>
	private void SaveSessionDetails()
	{
		int sessionNumber = Math.Max(Utility.getPersistentIntData(Utility.PERSISTENT_KEY.sessionNumberInt), 0);
		int updateCount = Math.Max(Utility.getPersistentIntData(Utility.PERSISTENT_KEY.updateCountInt), 0);
		SocialConnect socialConnect = UnityEngine.Object.FindObjectOfType<SocialConnect>();
		if (socialConnect != null)
		{
			sessionNumber = socialConnect.m_sessionNumber;
			updateCount = socialConnect.m_sessionUpdateCount;
		}
		Utility.savePersistentData(Utility.PERSISTENT_KEY.sessionNumberInt, sessionNumber);
		Utility.savePersistentData(Utility.PERSISTENT_KEY.updateCountInt, updateCount);

		Hashtable values = new Hashtable();
		values["sessionNumber"] = sessionNumber;
		values["updateCount"] = updateCount;
		Hashtable details = new Hashtable();
		details["sessionValues"] = values;
		PlayerPrefs.SetString(SESSION_DETAILS_PREF, PListManager.SaveHashToString(details));
	}

	private Hashtable GetSection(string section)
	{
		return m_hashSections[section] as Hashtable;
	}

	/// <summary>
	/// A section as a new game has it.
	/// </summary>
	private Hashtable CreateDefaultSection(string section)
	{
		Hashtable table = new Hashtable();
		switch (section)
		{
			case SECTION_HUD:
				// The first uniform generation (o882) and the first ship (o2444) are owned from the
				// start and worn.
				ArrayList generations = new ArrayList();
				generations.Add("o882");
				ArrayList ships = new ArrayList();
				ships.Add(Const.SHIP_TOS_CODE);
				table["officersDressCode"] = "o882";
				table["shipCode"] = Const.SHIP_TOS_CODE;
				table["GenerationCodes"] = generations;
				table["PurchasedShipCodes"] = ships;
				table["PurchasedPacks"] = new ArrayList();
				table["ExpansionLevel"] = 0;
				break;
			case SECTION_PLACED_OBJECTS:
				// A new ship has crew quarters on the tile Map keeps for them (row 26, column 3):
				// their crew member builds the first rooms.
				Hashtable quarters = new Hashtable();
				quarters["code"] = "o1922";
				quarters["TaskName"] = 0;
				quarters["level_id"] = 0;
				quarters["AvatarID"] = "-1";
				table["grid 56,3"] = quarters;
				break;
			case SECTION_OFFICERS:
				table[ACTIVE_OFFICERS] = new Hashtable();
				table[RESERVE_OFFICERS] = new Hashtable();
				table[SICK_OFFICERS] = new Hashtable();
				table[OWNED_VIP_CODES] = new Hashtable();
				table[UNLOCKED_VIPS] = new Hashtable();
				table[PURCHASED_OFFICERS] = new Hashtable();
				table[INTRO_MISSION_VIPS] = new ArrayList();
				break;
			case SECTION_ASSIGNMENTS:
				table[PENDING_ASSIGNMENTS] = new ArrayList();
				table[COMPLETED_ASSIGNMENTS] = new Hashtable();
				break;
			case SECTION_EXPLORATION:
				table[SECTOR_STATUS] = new Hashtable();
				table[QUADRANT_SYSTEM_STATUS] = new Hashtable();
				table[MISSION_STATUS] = new Hashtable();
				table[FINISHED_CHALLENGES] = new Hashtable();
				break;
			case SECTION_GAME_STATUS:
				table[TUTORIAL_STATUS] = 0;
				table[OPENING_MISSION_STATUS] = false;
				table[TUTORIAL_ANALYTICS_STEP] = 0;
				table[HOLODECK_UNLOCKED] = false;
				table[FACEBOOK_LIKED] = false;
				table[USER_MADE_IAP] = false;
				break;
		}
		return table;
	}
	#endregion

	#region Values
	/// <summary>
	/// Ends (seconds) of a timer: its start plus its duration.
	/// </summary>
	private static int GetTimerEnd(Timer timer)
	{
		return timer.GetStartTime() + (int)(timer.GetDuration() / 1000f);
	}

	/// <summary>
	/// A saved whole number (int or text); 0 when missing.
	/// </summary>
	private static int GetInt(Hashtable table, string key)
	{
		if (table == null || table[key] == null)
		{
			return 0;
		}
		string value = table[key].ToString().Trim();
		return value.Length > 0 ? (int)double.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : 0;
	}

	/// <summary>
	/// A saved flag (bool, or "1"/"true" text); false when missing.
	/// </summary>
	private static bool GetBool(Hashtable table, string key)
	{
		if (table == null || table[key] == null)
		{
			return false;
		}
		string value = table[key].ToString().Trim().ToLower();
		return value == "1" || value == "true";
	}

	/// <summary>
	/// A deep copy of a plist value.
	/// </summary>
	private static object CopyValue(object value)
	{
		Hashtable table = value as Hashtable;
		if (table != null)
		{
			Hashtable copy = new Hashtable();
			foreach (DictionaryEntry entry in table)
			{
				copy[entry.Key] = CopyValue(entry.Value);
			}
			return copy;
		}
		ArrayList list = value as ArrayList;
		if (list != null)
		{
			ArrayList copy = new ArrayList();
			foreach (object item in list)
			{
				copy.Add(CopyValue(item));
			}
			return copy;
		}
		return value;
	}
	#endregion
}
