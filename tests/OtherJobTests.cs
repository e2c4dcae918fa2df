using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// Analytics queued on the device and uploaded in batches, and the cheat screen: starting a red
/// alert from its list, and clearing the saved game.
public class OtherJobTests
{
	/// The batches the analytics server has been sent, oldest first.
	static string[] Batches()
	{
		string folder = Path.Combine(TestGame.Posts, "analytics.gameservice.example");
		return Directory.Exists(folder)
			? Directory.GetFiles(folder, "*.body", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllText).ToArray()
			: new string[0];
	}

	static string Queued()
	{
		string file = Path.Combine(Application.persistentDataPath, "AnalyticsData", "data.xml");
		return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
	}

	static int Records(string text)
	{
		return Regex.Matches(text, "<url>").Count;
	}

	/// Logs events, as the game's screens do, until the queue holds a batch of eight.
	static void LogUpToABatch(string name)
	{
		int missing = 8 - Records(Queued());
		for (int i = 0; i < missing; i++)
		{
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, name + i, null);
		}
	}

	[Fact]
	public void AnalyticsGoToTheServerInBatchesOfEightAndASentBatchLeavesTheDevice()
	{
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.InRange(Records(Queued()), 1, 7);
		int sent = Batches().Length;
		LogUpToABatch("Step_");
		Assert.True(TestGame.RunUntil(() => Batches().Length > sent, 300));
		string batch = Batches().Last();
		Assert.StartsWith("<root><url><![CDATA[sessions/start?", batch);
		Assert.EndsWith("</root>", batch);
		Assert.Equal(8, Records(batch));
		Assert.Contains("udid=" + SystemInfo.deviceUniqueIdentifier, batch);

		// the server said success: nothing of the batch is kept
		Assert.True(TestGame.RunUntil(() => !File.Exists(Path.Combine(Application.persistentDataPath, "AnalyticsData", "dataTemp.xml")), 300));
		Assert.DoesNotContain("sessions/start?", Queued());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ABatchTheServerDoesNotGetStaysOnTheDeviceAndGoesWithTheNext()
	{
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		TestGame.ServerUp(false);
		try
		{
			LogUpToABatch("Offline_");
			// the upload fails: the batch comes back to the queue
			Assert.True(TestGame.RunUntil(() => Queued().Contains("name=Offline_0"), 300));
		}
		finally
		{
			TestGame.ServerUp(true);
		}
		int sent = Batches().Length;
		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Online", null);
		Assert.True(TestGame.RunUntil(() => Batches().Length > sent, 300));
		string batch = Batches().Last();
		Assert.True(batch.IndexOf("name=Offline_0") < batch.IndexOf("name=Online"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ASessionLeftWithoutQuittingIsEndedAtTheNextStart()
	{
		string saved = TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Hashtable session = new Hashtable();
		PListManager.ParsePListFile(Path.Combine(saved, "AnalyticsData", "sessionDetails.plist"), ref session);
		string started = session["sessionTimeStamp"].ToString();

		// the app was killed: no quit; the next start ends the old session and sends what was queued
		int sent = Batches().Length;
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(() => Batches().Length > sent, 300));
		Assert.Contains("sessions/end?", Batches().Last());
		Assert.Contains("sessionStartTs=" + started, Batches().Last());
		Assert.Contains("sessions/start?", Queued());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ATapOnACheatScreenRowStartsItsRedAlertAndClearingTheSaveStartsTheGameAnew()
	{
		string saved = MenuJobTests.ShipView();
		// nothing in the game raises it: the screen is the developers'
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CHEATSCREEN);
		GameObject screen = GameObject.Find("GameUI/Camera/Anchor/CheatChallenges");
		screen.GetComponent<CheatChallengesClickAction>().OnClickRedalerts();
		TestGame.RunUntil(() => false, 1);
		Transform row = screen.transform.FindChild("CenterPanel/ScrollViewForRedalerts").GetChild(0);
		Assert.Equal("o1300", row.FindChild("mainboxone/TextThree").GetComponent<UILabel>().text);

		Vector3 onScreen = UIController.camera_nui.WorldToScreenPoint(row.position);
		EngineHost.QueueClick(new Vector2(onScreen.x, onScreen.y));
		Assert.True(TestGame.RunUntil(() => RedAlertControl.SharedInstance().GetCurrentRedAlert() != null, 10));
		RedAlertInfo alert = MainDriver.GetSharedInstance().g_AllRedAlerts.Find(r => r.code == "o1300");
		Assert.True(TestGame.Shows(alert.popupTitle));

		screen.GetComponent<CheatChallengesClickAction>().OnClickClearSave();
		Assert.False(SessionManager.SharedInstance().CheckSessionExists());
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal(1, HUDdisplay.g_icurrentLevel);
		Assert.Empty(EngineHost.Exceptions);
	}
}
