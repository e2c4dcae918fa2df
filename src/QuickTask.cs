using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The crew's quick tasks. An officer at his post or a crew member who has stayed in his room for
/// his need time (masterValue OfficerNeedTime / CrewNeedTime) offers himself with
/// EVENT_ADD_AVATAR_TO_QUICKTASK. The next free resource room (built, idle, not already holding a
/// quick task, its crew not sick) is then picked for him with one of the quick tasks of the game
/// data (group QUICK_TASKS_GROUP: a code, which is also the bubble's image, and speech lines): his
/// bubble shows the task and a ring runs for one production cycle of the room. When the ring is
/// full the room shows its reward, and tapping the room (EVENT_COLLECT_QUICKTASK_REWARDS) pays one
/// cycle of the room's yield at its level (RoomCost.Upgrade) and frees the room and the avatar.
/// An avatar who leaves his post (EVENT_REMOVE_AVATAR_FROM_QUICKTASK) before the ring is full
/// drops the task. Running tasks are saved with the session while they run.
/// MainDriver makes one after the avatars are loaded and ticks it every frame.
/// </summary>
public class QuickTask : IEventListener
{
	/// <summary>The entity group of the quick tasks in the game data.</summary>
	public const string QUICK_TASKS_GROUP = "oc120";

	private const string NOTIFICATION_PREFAB = "GamePlay/Prefabs/QuickTaskNotification";
	private const string LOADER_PREFAB = "GamePlay/Prefabs/QuickTaskLoader";
	private const string REWARDS_PREFAB = "GamePlay/Prefabs/Rewards";
	/// <summary>The name Map looks for under a room to tell that a reward waits there.</summary>
	private const string REWARDS_NAME = "Rewards_";

	/// <summary>
	/// The rooms free for a quick task, as last looked up. Map drops a room from it when the room
	/// is destroyed.
	/// </summary>
	public List<Tile> m_pszFreeAvailableRoomList = new List<Tile>();

	/// <summary>The quick tasks of the game data.</summary>
	private List<QuickTasksInfo> m_pszQuickTasks = new List<QuickTasksInfo>();

	/// <summary>Avatars waiting for a free room, oldest first.</summary>
	private List<Avatar> m_pszWaitingAvatars = new List<Avatar>();

	/// <summary>Each running task's ring timer and its avatar.</summary>
	private Dictionary<Timer, Avatar> m_pszRunningTasks = new Dictionary<Timer, Avatar>();

	/// <summary>Avatars whose task is done and whose reward waits in the room.</summary>
	private List<Avatar> m_pszFinishedTasks = new List<Avatar>();

	/// <summary>Crew members this moved from the free crew to the busy crew for their task.</summary>
	private List<Avatar> m_pszCrewMadeBusy = new List<Avatar>();

	public QuickTask()
	{
		LoadQuickTasks();
		RegisterEvents();
	}

	#region Rooms

	/// <summary>
	/// The first built room with this code: "categoryCode-code" ("oc114-o1921") or a bare room
	/// code ("o1921"); null when there is none.
	/// </summary>
	public static Tile GetRoom(string roomCode)
	{
		if (Map.m_pszTileArray == null || string.IsNullOrEmpty(roomCode))
		{
			return null;
		}
		for (int i = 0; i < Map.m_pszTileArray.Count; i++)
		{
			if (IsRoomOfCode(Map.m_pszTileArray[i], roomCode))
			{
				return Map.m_pszTileArray[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Every built room with this code ("categoryCode-code" or a bare room code), in map order.
	/// </summary>
	public static List<Tile> GetRoomsofRespectiveCode(string roomCode)
	{
		List<Tile> rooms = new List<Tile>();
		if (Map.m_pszTileArray == null || string.IsNullOrEmpty(roomCode))
		{
			return rooms;
		}
		for (int i = 0; i < Map.m_pszTileArray.Count; i++)
		{
			if (IsRoomOfCode(Map.m_pszTileArray[i], roomCode))
			{
				rooms.Add(Map.m_pszTileArray[i]);
			}
		}
		return rooms;
	}

	private static bool IsRoomOfCode(Tile tile, string roomCode)
	{
		if (tile == null || tile.m_ptrICurrentRoom == null || tile.m_ptrICurrentRoom.m_ptrIRoomInfo == null)
		{
			return false;
		}
		BaseRoom roomInfo = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
		if (roomCode.IndexOf('-') >= 0)
		{
			return roomCode == roomInfo.roomCategoryCode + "-" + roomInfo.roomCode;
		}
		return roomCode == roomInfo.roomCode;
	}

	/// <summary>
	/// True when a quick task can run in the room: a built resource room standing idle (not
	/// producing, building, upgrading, repairing or damaged), holding no quick task or reward,
	/// whose assigned crew is not sick.
	/// </summary>
	private static bool IsRoomFree(Tile tile)
	{
		if (tile == null || tile.m_ptrICurrentRoom == null || tile.m_ptrICurrentRoom.m_ptrIRoomInfo == null)
		{
			return false;
		}
		if (tile.GetRoomType() != Tile.ERoomType.ResourceRoom || tile.getTileState() != Tile.ETileState.Occupied)
		{
			return false;
		}
		if (!tile.m_ptrICurrentRoom.GetRoomAvailability())
		{
			return false;
		}
		Avatar crew = tile.getAssignedAvatar();
		return crew == null || !crew.GetAvatarIsSick();
	}

	private void RefreshFreeRooms()
	{
		m_pszFreeAvailableRoomList.Clear();
		if (Map.m_pszTileArray == null)
		{
			return;
		}
		for (int i = 0; i < Map.m_pszTileArray.Count; i++)
		{
			if (IsRoomFree(Map.m_pszTileArray[i]))
			{
				m_pszFreeAvailableRoomList.Add(Map.m_pszTileArray[i]);
			}
		}
	}

	#endregion

	/// <summary>
	/// Gives each waiting avatar a free room, while there are rooms.
	/// </summary>
	public void Update()
	{
		if (m_pszWaitingAvatars.Count == 0 || m_pszQuickTasks.Count == 0)
		{
			return;
		}
		RefreshFreeRooms();
		while (m_pszWaitingAvatars.Count > 0 && m_pszFreeAvailableRoomList.Count > 0)
		{
			Avatar avatar = m_pszWaitingAvatars[0];
			m_pszWaitingAvatars.RemoveAt(0);
			Tile room = m_pszFreeAvailableRoomList[UnityEngine.Random.Range(0, m_pszFreeAvailableRoomList.Count)];
			m_pszFreeAvailableRoomList.Remove(room);
			StartQuickTask(avatar, room);
		}
	}

	/// <summary>
	/// Stops listening and drops the waiting avatars and the running tasks' timers.
	/// </summary>
	public void Destroy()
	{
		UnRegisterEvents();
		foreach (Timer timer in m_pszRunningTasks.Keys)
		{
			timer.Destroy();
		}
		m_pszRunningTasks.Clear();
		m_pszWaitingAvatars.Clear();
		m_pszFinishedTasks.Clear();
		m_pszCrewMadeBusy.Clear();
		m_pszFreeAvailableRoomList.Clear();
	}

	#region Task

	private void LoadQuickTasks()
	{
		Hashtable group = MainDriver.g_hashEntityGroups != null ? MainDriver.g_hashEntityGroups[QUICK_TASKS_GROUP] as Hashtable : null;
		Hashtable entities = group != null ? group["entities"] as Hashtable : null;
		if (entities == null)
		{
			Debug.Log("QuickTask: the game data has no quick tasks (" + QUICK_TASKS_GROUP + ")");
			return;
		}
		List<string> codes = new List<string>();
		foreach (object code in entities.Keys)
		{
			codes.Add(code.ToString());
		}
		// Sorted, so the same data gives the same list whatever the table's order.
		codes.Sort(System.StringComparer.Ordinal);
		for (int i = 0; i < codes.Count; i++)
		{
			QuickTasksInfo info = new QuickTasksInfo(entities[codes[i]] as Hashtable);
			if (info.speech.Length > 0)
			{
				m_pszQuickTasks.Add(info);
			}
		}
	}

	/// <summary>
	/// A quick task for the avatar: one he has not had yet when there is one, else any.
	/// </summary>
	private QuickTasksInfo ChooseQuickTask(Avatar avatar)
	{
		List<QuickTasksInfo> fresh = new List<QuickTasksInfo>();
		for (int i = 0; i < m_pszQuickTasks.Count; i++)
		{
			if (!avatar.PrevSelectedQuickTaskList().Contains(m_pszQuickTasks[i]))
			{
				fresh.Add(m_pszQuickTasks[i]);
			}
		}
		List<QuickTasksInfo> choices = fresh.Count > 0 ? fresh : m_pszQuickTasks;
		return choices[UnityEngine.Random.Range(0, choices.Count)];
	}

	/// <summary>
	/// One production cycle of the room at its level: what a quick task there pays, and (time) how
	/// long it runs.
	/// </summary>
	private static Cost GetRoomCycle(Tile room)
	{
		RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(room.m_ptrICurrentRoom.m_ptrIRoomInfo.roomCode, HUDdisplay.GetCurrentLevel());
		if (roomCost.Upgrade == null || roomCost.Upgrade.Count == 0)
		{
			return Cost.zero;
		}
		int level = Mathf.Clamp(room.getUpgradeLevel() - 1, 0, roomCost.Upgrade.Count - 1);
		return roomCost.Upgrade[level];
	}

	private void StartQuickTask(Avatar avatar, Tile room)
	{
		QuickTasksInfo task = ChooseQuickTask(avatar);
		Cost cycle = GetRoomCycle(room);

		avatar.SetQuickTask(task);
		avatar.AddSelectedQuickTask(task);
		avatar.SetQuickTaskTile(room);
		room.m_ptrICurrentRoom.SetRoomAvailability(false);

		if (CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Contains(avatar))
		{
			CharacterControl.SharedInstance().AssignAvatarToQuickTask(avatar);
			m_pszCrewMadeBusy.Add(avatar);
		}

		GameObject bubble = Utility.instantiateGameObjectFormBundle(null, NOTIFICATION_PREFAB);
		bubble.transform.parent = avatar.GetAvatarGameObject().transform;
		bubble.transform.localPosition = Vector3.zero;
		bubble.GetComponent<NotificationBehaviour>().Initialize(task);
		avatar.SetSpeechBubble(bubble);

		GameObject loader = Utility.instantiateGameObjectFormBundle(null, LOADER_PREFAB);
		loader.name = "QuickTaskLoader";
		loader.transform.parent = avatar.GetAvatarGameObject().transform;
		loader.transform.localPosition = Vector3.zero;
		avatar.SetLoaderRing(loader);
		avatar.SetIsLoadingCompleted(false);

		Timer ring = TimerController.SharedInstance().AddTimer(cycle.time, Const.NOTIFICATION_TYPE.NONE, null);
		avatar.SetQuickTaskRingTimer(ring);
		m_pszRunningTasks[ring] = avatar;

		SessionManager.SharedInstance().AddQuickTaskDetails(GridInfo.GetGridInfoFromTile(room), avatar);
		Debug.Log("QuickTask " + task.code + " in " + room.m_ptrICurrentRoom.m_ptrIRoomInfo.roomCode);
	}

	/// <summary>
	/// The ring is full: the bubble and ring go and the room shows the reward.
	/// </summary>
	private void FinishQuickTask(Avatar avatar)
	{
		RemoveAvatarMarks(avatar);
		avatar.SetIsLoadingCompleted(true);

		Tile room = avatar.GetQuickTaskTile();
		GameObject rewards = Utility.instantiateGameObjectFormBundle(null, REWARDS_PREFAB);
		rewards.name = REWARDS_NAME;
		rewards.transform.parent = room.getTileGameObject().transform.FindChild("Room");
		rewards.transform.localPosition = Vector3.zero;
		avatar.SetRewards(rewards, GetRoomCycle(room));
		m_pszFinishedTasks.Add(avatar);
	}

	/// <summary>
	/// Pays the rewards waiting in the room and frees it.
	/// </summary>
	private void CollectRewards(Tile room)
	{
		for (int i = m_pszFinishedTasks.Count - 1; i >= 0; i--)
		{
			Avatar avatar = m_pszFinishedTasks[i];
			if (avatar.GetQuickTaskTile() != room)
			{
				continue;
			}
			m_pszFinishedTasks.RemoveAt(i);

			Cost reward = avatar.GetQuickTaskCostReward();
			HUDdisplay.g_iXP += reward.points;
			// Also saves the HUD, XP included.
			HUDdisplay.ChangeCostValues(true, reward.command, reward.research, reward.power, reward.badges, 0);
			if (reward.points > 0)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_XP_INCREASED);
			}
			Debug.Log("QuickTask reward: command " + reward.command + ", research " + reward.research + ", power " + reward.power + ", dilithium " + reward.badges + ", xp " + reward.points);

			if (avatar.GetRewards() != null)
			{
				avatar.GetRewards().transform.parent = null;
				Object.Destroy(avatar.GetRewards());
			}
			EndQuickTask(avatar);
		}
	}

	/// <summary>
	/// Drops a task still running: its ring, bubble and room.
	/// </summary>
	private void CancelQuickTask(Avatar avatar)
	{
		Timer ring = null;
		foreach (KeyValuePair<Timer, Avatar> task in m_pszRunningTasks)
		{
			if (task.Value == avatar)
			{
				ring = task.Key;
				break;
			}
		}
		if (ring == null)
		{
			return;
		}
		m_pszRunningTasks.Remove(ring);
		ring.Destroy();
		RemoveAvatarMarks(avatar);
		EndQuickTask(avatar);
	}

	/// <summary>
	/// Frees the room and the avatar of a task that is over.
	/// </summary>
	private void EndQuickTask(Avatar avatar)
	{
		Tile room = avatar.GetQuickTaskTile();
		if (room != null)
		{
			if (room.m_ptrICurrentRoom != null)
			{
				room.m_ptrICurrentRoom.SetRoomAvailability(true);
			}
			SessionManager.SharedInstance().RemoveQuickTaskDetails(GridInfo.GetGridInfoFromTile(room));
		}
		avatar.SetQuickTask(null);
		avatar.SetQuickTaskTile(null);
		avatar.SetQuickTaskRingTimer(null);
		avatar.SetRewards(null, Cost.zero);

		if (m_pszCrewMadeBusy.Remove(avatar))
		{
			CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove(avatar);
			CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Add(avatar);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ASSIGNED);
		}
	}

	private static void RemoveAvatarMarks(Avatar avatar)
	{
		if (avatar.GetSpeechBubble() != null)
		{
			Object.Destroy(avatar.GetSpeechBubble());
			avatar.SetSpeechBubble(null);
		}
		if (avatar.GetLoaderRing() != null)
		{
			avatar.GetLoaderRing().transform.parent = null;
			Object.Destroy(avatar.GetLoaderRing());
			avatar.SetLoaderRing(null);
		}
	}

	#endregion

	#region Events

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ADD_AVATAR_TO_QUICKTASK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REMOVE_AVATAR_FROM_QUICKTASK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_COLLECT_QUICKTASK_REWARDS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ADD_AVATAR_TO_QUICKTASK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REMOVE_AVATAR_FROM_QUICKTASK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_COLLECT_QUICKTASK_REWARDS, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_ADD_AVATAR_TO_QUICKTASK:
			{
				Avatar avatar = (Avatar)data;
				// An avatar with a task (running or waiting to be collected) gets no second one.
				if (avatar.GetQuickTask() == null && !m_pszWaitingAvatars.Contains(avatar))
				{
					m_pszWaitingAvatars.Add(avatar);
				}
				break;
			}
		case EventId.EVENT_REMOVE_AVATAR_FROM_QUICKTASK:
			{
				Avatar avatar = (Avatar)data;
				m_pszWaitingAvatars.Remove(avatar);
				CancelQuickTask(avatar);
				break;
			}
		case EventId.EVENT_COLLECT_QUICKTASK_REWARDS:
			CollectRewards((Tile)data);
			break;
		case EventId.EVENT_TIMER_DESTROYED:
			{
				Timer timer = data as Timer;
				Avatar avatar;
				if (timer != null && m_pszRunningTasks.TryGetValue(timer, out avatar))
				{
					m_pszRunningTasks.Remove(timer);
					FinishQuickTask(avatar);
				}
				break;
			}
		}
	}

	#endregion
}
