/*
 * Keeps one shared list of Timer objects and ticks them all from Update. AddTimer starts a timer
 * at the current Unix time and, for most notification types, schedules a device notification with
 * a room, planet or mission label. StartTimerFromTimeStamp resumes a timer from a stored start and
 * sends no notification. Rooms keep the returned Timer to drive their bars. On Destroy, a
 * timer-destroyed event is broadcast for every timer; this controller handles it by destroying the
 * timer, and room listeners use it to drop their bars.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TimerController : IEventListener {

	public List<Timer>			m_pszTimer;
	/// <summary>
	/// Counts every timer added by either start method; nothing here decreases it.
	/// </summary>
	public int					m_TimerCount;
	/// <summary>
	/// Holds only the type of the most recent AddTimer call.
	/// </summary>
	public Const.NOTIFICATION_TYPE m_notificationTimerType;

	private static TimerController m_instance;

	public TimerController()
	{
		m_pszTimer = new List<Timer> ();
		m_TimerCount = 0;
		m_notificationTimerType = Const.NOTIFICATION_TYPE.NONE;
		RegisterEvents ();
	}

	public static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();

	public static TimerController SharedInstance()
	{
		if (null == m_instance)
			m_instance = new TimerController();
		return m_instance;
	}

	public int GetTimeStamp()
	{
		// Whole seconds since the Unix epoch; the int cast drops any fraction.
		TimeSpan span = DateTime.Now.ToLocalTime() - EPOCH;
		return (int)span.TotalSeconds;
	}

	//simple timer from current time only
	public Timer AddTimer(float duration=0,Const.NOTIFICATION_TYPE type = Const.NOTIFICATION_TYPE.NONE,object data = null)
	{
		m_TimerCount++;
		m_notificationTimerType = type;
		Timer timer = new Timer (GetTimeStamp (), duration);
		m_pszTimer.Add (timer);
		// No notification is scheduled for untyped timers or while the ship tutorial runs, but the
		// timer is still created and returned.
		if (type != Const.NOTIFICATION_TYPE.NONE && !MainDriver.g_bIsShipTutorialRunning) {
			#region To Inform After Completion
			string nameTitle = string.Empty;
			string codeName = string.Empty;
			switch(type)
			{
			case Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION:
			case Const.NOTIFICATION_TYPE.ROOM_UPGRADE:
			case Const.NOTIFICATION_TYPE.ROOM_REPAIR:
			case Const.NOTIFICATION_TYPE.OFFICER_ASSIGN:
			{
					// For room types, data must be a Tile. The room code read from its frame name
					// is used only to find the label. The code sent with the notification is the
					// current room's identifier, or empty when the tile has no room, and nothing
					// is scheduled when the label is empty.
					Tile tileData = (Tile)data;
				    codeName = Map.GetRoomCodefromOTFrameName(tileData);
					BaseRoom ptrBaseRoom = UIController.GetSharedInstance().GetBaseRoom(codeName);
					nameTitle = ptrBaseRoom.roomLabel;

						if(tileData.m_ptrICurrentRoom != null)
								{
								codeName = tileData.m_ptrICurrentRoom.GetIdentifier().ToString();
								}
						else
								{
							codeName = string.Empty;
						}
								Debug.Log(" AAA Notification "+type+" <duration> "+duration+" <titleName> "+nameTitle+" <code> "+codeName);
								if(nameTitle.Length>0)
									{
								// Casting duration to long drops any fraction, so 90.7 becomes 90.
								Utility.scheduleNotification(type, (long)duration, nameTitle,codeName);
									}
							}
					break;

			case Const.NOTIFICATION_TYPE.PLANET_PROBING:
				{ 
					QuadrantSystemInfo quadrantSystemInfo =(QuadrantSystemInfo)data;
					codeName = quadrantSystemInfo.code;
					nameTitle = quadrantSystemInfo.label;
					Debug.Log(" AAA Notification "+type+" <duration> "+duration+" <titleName> "+nameTitle+" <code> "+codeName);
					Utility.scheduleNotification(type, (long)duration,nameTitle , codeName);
				}
				break;

			case Const.NOTIFICATION_TYPE.EXPLORATION_MISSION:
				{
					MissionInfo missionInfo =(MissionInfo)data;
					codeName = missionInfo.code;
					nameTitle = missionInfo.label;
                    Debug.Log(" AAA Notification " + type + " <duration> " + duration + " <titleName> " + nameTitle + " <code> " + codeName);
                    Utility.scheduleNotification(type, (long)duration,  nameTitle ,codeName);

				}

				break;

			case Const.NOTIFICATION_TYPE.TRAINING:
				{
				}
				break;

			case Const.NOTIFICATION_TYPE.OFFICER_HEALING:
			case Const.NOTIFICATION_TYPE.CREW_HEALING:
				{			
				}
				break;
			
			case Const.NOTIFICATION_TYPE.ALL_CREW_FREE:
               // These types carry no label, and each passes its own fixed code string.
               Utility.scheduleNotification(type, (long)duration, string.Empty, 15.ToString());
               break;
			case Const.NOTIFICATION_TYPE.HOUR_24:
				     Utility.scheduleNotification(type, (long)duration, string.Empty,12.ToString());
				break;
            case Const.NOTIFICATION_TYPE.MISSED_DAILY_BONUS:
                Utility.scheduleNotification(type, (long)duration, string.Empty, 14.ToString());
                break;
            case Const.NOTIFICATION_TYPE.DAILY_BONUS:
                Utility.scheduleNotification(type, (long)duration, string.Empty, 13.ToString());
                break;
            case Const.NOTIFICATION_TYPE.HOUR_1:
                Utility.scheduleNotification(type, (long)duration, string.Empty, 11.ToString());
                break;
            
			}
			#endregion
		}
		return timer;
	}

	public Timer StartTimerFromTimeStamp(int timeStamp, float duration = 0)
	{
		m_TimerCount++;
		Timer timer = new Timer (timeStamp, duration);
		m_pszTimer.Add (timer);
		return timer;
	}

	public void Destroy()
	{
		// Broadcasting before UnRegisterEvents lets this controller's own handler still receive
		// each event.
		foreach (Timer timer in m_pszTimer) {
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED,timer);
		}
		UnRegisterEvents ();
	}

	#region EventHandler

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED,this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED,this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
				switch (type) 		
				{
				case EventId.EVENT_TIMER_DESTROYED:			
				{
				Timer timer = (Timer)data;					
				timer.Destroy();					
				break;			
				}
				}
	}
	#endregion

	public void Update()
	{
		for(int index = 0; index < m_pszTimer.Count; ++index)
		{
			m_pszTimer[index].Update();
		}
	}
}
