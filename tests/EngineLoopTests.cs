using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Xunit;

/// The game's own logic run by the engine stand-in's player loop: the game's timers
/// (TimerController, Timer), which MainDriver ticks each frame, raise EVENT_TIMER_DESTROYED once
/// their time has passed, a paused one waits, one resumed from a saved start counts the time
/// already spent; EventHandler hands an event to its listeners in the order they were added and
/// keeps touches from the ship while a popup is open.
public class EngineLoopTests : IClassFixture<EngineLoopTests.RunningGame>
{
	/// One start of the game for the class, run to its first screen; its timers tick from then on.
	public class RunningGame
	{
		public RunningGame()
		{
			TestGame.Start();
			Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		}
	}

	/// Writes down each event it is handed, as its name and the event's data.
	class Listener : IEventListener
	{
		readonly string m_Name;
		readonly List<object> m_Calls;

		public Listener(string name, List<object> calls)
		{
			m_Name = name;
			m_Calls = calls;
		}

		public void Event_Handler_Callback(EventId type, object data)
		{
			m_Calls.Add(m_Name == null ? data : m_Name + ":" + data);
		}
	}

	/// The timers whose EVENT_TIMER_DESTROYED a test's listener was handed, while the test runs.
	static List<object> ListenToTimers(out Listener listener)
	{
		List<object> fired = new List<object>();
		listener = new Listener(null, fired);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, listener);
		return fired;
	}

	[Fact]
	public void ATimerFiresOnceItsTimeHasPassedAndIsThenDropped()
	{
		Listener listener;
		List<object> fired = ListenToTimers(out listener);
		Stopwatch clock = Stopwatch.StartNew();
		Timer timer = TimerController.SharedInstance().AddTimer(0.05f);

		Assert.True(TestGame.RunUntil(() => fired.Contains(timer), 1000));
		Assert.True(clock.ElapsedMilliseconds >= 50);
		Assert.DoesNotContain(timer, TimerController.SharedInstance().m_pszTimer);
		TestGame.RunUntil(() => false, 3);
		Assert.Single(fired.FindAll(data => data == timer));
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, listener);
	}

	[Fact]
	public void APausedTimerWaitsAndOnResumeHasTheTimeItHadLeft()
	{
		Listener listener;
		List<object> fired = ListenToTimers(out listener);
		Timer timer = TimerController.SharedInstance().AddTimer(0.05f);
		timer.PauseTimer();
		float left = timer.GetTimeRemaining();
		Stopwatch clock = Stopwatch.StartNew();
		TestGame.RunUntil(() => clock.ElapsedMilliseconds > 100, 1000);
		Assert.DoesNotContain(timer, fired);

		timer.ResumeTimer();
		Assert.InRange(timer.GetTimeRemaining(), left - 20, left);
		Assert.True(TestGame.RunUntil(() => fired.Contains(timer), 1000));
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, listener);
	}

	[Fact]
	public void ATimerResumedFromASavedStartCountsTheTimeSpentSince()
	{
		Listener listener;
		List<object> fired = ListenToTimers(out listener);
		// two tasks saved ten seconds ago: one of five seconds, one of seventy
		int saved = TimerController.SharedInstance().GetTimeStamp() - 10;
		Timer over = TimerController.SharedInstance().StartTimerFromTimeStamp(saved, 5);
		Timer running = TimerController.SharedInstance().StartTimerFromTimeStamp(saved, 70);

		EngineHost.RunFrame();
		Assert.Contains(over, fired);
		Assert.DoesNotContain(running, fired);
		Assert.InRange(running.GetTimeRemaining(), 59000, 61000);
		running.Destroy();
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, listener);
	}

	[Fact]
	public void AnEventReachesItsListenersOnceEachInTheOrderTheyWereAddedAndARemovedOneNoMore()
	{
		List<object> calls = new List<object>();
		Listener first = new Listener("first", calls), second = new Listener("second", calls), third = new Listener("third", calls);
		EventHandler events = EventHandler.SharedInstance();
		events.AddListener(EventId.EVENT_GAME_OVER, first);
		events.AddListener(EventId.EVENT_GAME_OVER, second);
		events.AddListener(EventId.EVENT_GAME_OVER, third);
		events.AddListener(EventId.EVENT_GAME_OVER, first);

		events.TriggerEvent(EventId.EVENT_GAME_OVER, 1);
		events.RemoveListener(EventId.EVENT_GAME_OVER, second);
		events.TriggerEvent(EventId.EVENT_GAME_OVER, 2);

		Assert.Equal(new object[] { "first:1", "second:1", "third:1", "first:2", "third:2" }, calls);
		events.RemoveListener(EventId.EVENT_GAME_OVER, first);
		events.RemoveListener(EventId.EVENT_GAME_OVER, third);
	}

	[Fact]
	public void WhileAPopupIsOpenTouchesReachNoListenerAndOtherEventsDo()
	{
		List<object> calls = new List<object>();
		Listener listener = new Listener("heard", calls);
		EventHandler events = EventHandler.SharedInstance();
		events.AddListener(EventId.EVENT_TOUCH_DOUBLE_TAP, listener);
		events.AddListener(EventId.EVENT_GAME_OVER, listener);
		PopUp popup = UIController.GetSharedInstance().GetPopupSharedInstance();
		popup.m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
		popup.Init();

		popup.okNativePopup("Notice", "A popup.", "Ok", string.Empty);
		events.TriggerEvent(EventId.EVENT_TOUCH_DOUBLE_TAP, 1);
		events.TriggerEvent(EventId.EVENT_GAME_OVER, 2);
		// its OK button closes it and the touches come through again
		popup.m_ptrPopupdisplay.transform.FindChild("InsufficientFund_Center/Btn_Ok").gameObject.SendMessage("OnClick");
		events.TriggerEvent(EventId.EVENT_TOUCH_DOUBLE_TAP, 3);

		Assert.Equal(new object[] { "heard:2", "heard:3" }, calls);
		events.RemoveListener(EventId.EVENT_TOUCH_DOUBLE_TAP, listener);
		events.RemoveListener(EventId.EVENT_GAME_OVER, listener);
		Assert.Empty(EngineHost.Exceptions);
	}
}
