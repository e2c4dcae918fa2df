/*
 * Counts down a duration in milliseconds from a start timestamp, measures elapsed time against the
 * local clock, and formats what remains as hours, minutes and seconds. At construction,
 * TimerController supplies the current timestamp, type and id, and it also keeps the list that
 * Destroy removes from. Expiry and several other calls are reported by raising
 * EVENT_TIMER_DESTROYED through EventHandler. Pausing freezes elapsed time, and resuming can
 * stretch the duration by the paused span.
 */
using UnityEngine;
using System;

public class Timer {
	public const float DEFAULT_TIME = 180; //3 mins
	public const float DEFAULT_DURATION = 10;
	public const float DEFAULT_UPGRADEDURATION = 10;

	private float m_fDuration;
	public int m_timerId;
	private DateTime m_Start;
	private Const.NOTIFICATION_TYPE m_timerType;
	private bool m_bPaused;
	private float m_PauseStartTime;
	private int m_StartTime;
	private float m_fInitialDuration;
	
	public Timer (int startTime, float duration = 0)
	{	
		int currentTime = TimerController.SharedInstance ().GetTimeStamp ();
		// A start stamp later than now is clamped to now, so elapsed time never begins negative.
		if (startTime > currentTime)
		{
			startTime = currentTime;
		}
		m_StartTime = startTime;
		// Duration arrives in seconds and is stored in milliseconds, so 10 becomes 10000.
		m_fInitialDuration = duration * 1000;
		m_fDuration = m_fInitialDuration;
		
		// Reads the stamp as seconds after TimerController.EPOCH, converts it to local time, then
		// adds the current clock's millisecond part.
		m_Start = TimerController.EPOCH.AddSeconds(startTime).ToLocalTime();
		m_Start = m_Start.AddMilliseconds(DateTime.Now.Millisecond);
		m_timerType = TimerController.SharedInstance ().m_notificationTimerType;
		m_timerId = TimerController.SharedInstance ().m_TimerCount;
		m_bPaused = false;
	}

	public int GetStartTime(){
		return m_StartTime;
	}

	public bool GetTimerStatus(){
		return m_bPaused;
	}
	public void Destroy ()
	{
		TimerController.SharedInstance ().m_pszTimer.Remove (this);
	}
	
	public void DestroyImmediate ()
	{
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TIMER_DESTROYED, this);
	}

	public float GetTimeRemaining ()
	{
		// While paused, the frozen elapsed value is subtracted, so the remaining time stays fixed.
		if (!m_bPaused) {
			return m_fDuration - GetCurrentTime ();
		} else {
			return m_fDuration - m_PauseStartTime;
		}
	}

	public void SetRemainingTimetoCurrent (Tile ptrTile = null)
	{
		if (ptrTile != null) {
			string code = Map.GetRoomCodefromOTFrameName (ptrTile);
			Utility.cancleNotification (code);
		}
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TIMER_DESTROYED, this);
	}

	public Time_HHMMSS GetFormattedTimeRemaining ()
	{
		Time_HHMMSS formattedTime = new Time_HHMMSS ((int)GetTimeRemaining ());
		return formattedTime;
	}

	public float GetCurrentTime ()
	{
		if (!m_bPaused) {
			// Elapsed milliseconds since m_Start; this value is frozen at the pause point while
			// paused.
			return (float)((DateTime.Now - m_Start).TotalMilliseconds);
		} else {
			return m_PauseStartTime;
		}
	}

	public float GetDuration ()
	{
		return m_fDuration;
	}

	public void PauseTimer ()
	{
		if (!m_bPaused) {
			m_PauseStartTime = GetCurrentTime ();
			m_bPaused = true;
		}
	}
	
	/// <summary>
	/// With changeDuration, the length of the pause is added to the duration. For example, 10000 ms
	/// paused at 4000 and resumed at 7000 gives 13000, which leaves 6000 remaining, the same as at
	/// the pause. Without it, the paused span counts as elapsed.
	/// </summary>
	public void ResumeTimer (bool changeDuration = true)
	{
		if (m_bPaused) {
			m_bPaused = false;
			if (changeDuration)
				m_fDuration += GetCurrentTime () - m_PauseStartTime;
		}
	}

	public void Reset ()
	{
		m_Start = DateTime.Now;
		m_fDuration = m_fInitialDuration;
	}

	public void Update ()
	{	
		if (!m_bPaused) {
			float ret = GetTimeRemaining ();
			// Remaining exceeds duration only when elapsed is negative, meaning m_Start lies in
			// the future; in that case the start is reset to now.
			if (ret > m_fDuration) {
				m_Start = DateTime.Now;
				m_StartTime = TimerController.SharedInstance ().GetTimeStamp ();
			}
			// A zero duration never fires; otherwise the event is raised on each Update while
			// remaining stays at or below zero.
			if ((m_fDuration > 0) && GetTimeRemaining () <= 0) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TIMER_DESTROYED, this);
			}
		}
	}
}

public struct Time_HHMMSS
{
	public Time_HHMMSS(int _timeInSeconds)
	{
		// The argument is split as milliseconds: 3725000 gives 1 hour, 2 minutes and 5 seconds,
		// shown as "01:02:05".
		hour = _timeInSeconds / (60 * 60 * 1000);
		_timeInSeconds %= (60 * 60 * 1000);
		minute = _timeInSeconds / (60 * 1000);
		_timeInSeconds %= (60 * 1000);
		seconds = _timeInSeconds / 1000;
		// A negative leftover after the minute step zeroes all three fields.
		if(_timeInSeconds < 0)
		{
			hour = 0;
			minute = 0;
			seconds = 0;
		}
		var hourString = hour.ToString();
		// Single-digit parts get a leading zero, while hour values of three or more digits stay as
		// they are.
		if(hourString.Length == 1)
			hourString = "0"+hourString;	
		
		var minString = minute.ToString();
		if(minString.Length == 1)
			minString = "0" + minString;
			
		var secString = seconds.ToString();
		if(secString.Length == 1)
			secString = "0" + secString;
		
		formattedTime = hourString + ":" + minString + ":" + secString;
	}
	
	public int hour;
	public int minute;
	public int seconds;
	public string formattedTime;
}
