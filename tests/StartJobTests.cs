using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

/// The game's start as start/ runs it, with the server stand-in's replies: the player record and
/// saved game synced with the game server at launch; no network or missing assets, met by a quit or
/// by an offline launch on the stored asset list and a saved game; a forced update when the game
/// data's version list lacks the installed version; the intro videos watched or skipped; pause,
/// resume and quit; and the saved game uploaded to the server.
public class StartJobTests
{
	const string Api = "st.gameservice.example/api/v1/unitylive-v1-0";

	/// The bodies the server stand-in has stored for POSTs to this path of the game server.
	static string[] Posts(string path)
	{
		string folder = Path.Combine(TestGame.Posts, Api, path);
		return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.body") : new string[0];
	}

	/// The zip inside a stored multipart body: the bytes from the zip's first header to its end.
	static ZipArchive ZipIn(string body)
	{
		byte[] bytes = File.ReadAllBytes(body);
		int start = 0;
		while (!(bytes[start] == 'P' && bytes[start + 1] == 'K' && bytes[start + 2] == 3 && bytes[start + 3] == 4))
		{
			start++;
		}
		return new ZipArchive(new MemoryStream(bytes, start, bytes.Length - start));
	}

	/// Runs the test against a server whose replies are the stand-in's files changed by edit (it gets
	/// the game server's folder), on the same port; the stand-in comes back afterwards.
	static void WithReplies(Action<string> edit, Action test)
	{
		string files = Path.Combine(Path.GetTempPath(), "game-tests-replies-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(Path.Combine(TestGame.Root, "stubs", "server", "files"), "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(files, Path.GetRelativePath(Path.Combine(TestGame.Root, "stubs", "server", "files"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		edit(Path.Combine(files, Api));
		TestGame.ServerUp(false);
		GameServer server = new GameServer(files, TestGame.Posts, Path.Combine(TestGame.Root, "Assets", "Bundles"));
		server.Start(new Uri(Environment.GetEnvironmentVariable("http_proxy")).Port);
		try
		{
			test();
		}
		finally
		{
			server.Stop();
			TestGame.ServerUp(true);
		}
	}

	/// A copy of a saved game's folder, for another start on the same save.
	static string CopyOf(string folder)
	{
		string copy = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(copy, Path.GetRelativePath(folder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		return copy;
	}

	static string PopupText(GameObject popup, string path)
	{
		return popup.transform.FindChild("InsufficientFund_Center/" + path).GetComponent<UILabel>().text;
	}

	/// The kit's click on a button: its onClick list runs.
	static void Tap(GameObject popup, string button)
	{
		popup.transform.FindChild("InsufficientFund_Center/" + button).gameObject.SendMessage("OnClick");
	}

	[Fact]
	public void AFirstStartRegistersThePlayerAndTheFirstSaveIsUploaded()
	{
		int uploads = Posts("users/add-static-session.json").Length;
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => Posts("users/add-static-session.json").Length > uploads, 3000), string.Join("\n", EngineHost.Exceptions));

		// the server did not know the device: it is registered under the device's id
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, Utility.getPersistentData(Utility.PERSISTENT_KEY.skuserIDString));
		Assert.True(MainDriver.g_bIsSessionAvailable);
		Assert.False(SessionManager.SharedInstance().uploadSessionFirstTime);
		Assert.True(TestGame.RunUntil(() => SocialConnect.SharedInstance().m_sessionUpdateCount == 1, 300));

		// the upload holds the saved game's files
		string body = Posts("users/add-static-session.json").OrderBy(File.GetLastWriteTimeUtc).Last();
		using (ZipArchive zip = ZipIn(body))
		{
			Assert.Contains("GameStatus.plist", zip.Entries.Select(e => e.Name));
			Assert.Contains("HUDDetails.plist", zip.Entries.Select(e => e.Name));
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	/// The server's record of the player: a session of that level, XP and numbers, manually edited or not.
	static string Record(int level, int xp, int sessionNumber, int updateCount, bool edited)
	{
		return "{\"isLogin\": \"true\", \"isUserSessionExists\": \"true\", \"score\": \"" + xp + "\", \"level\": \"" + level
			+ "\", \"sessionnumber\": \"" + sessionNumber + "\", \"updatecount\": \"" + updateCount + "\", \"udid\": \"\", \"lastIapLevel\": \"0\", \"manuallyModified\": \"" + (edited ? 1 : 0) + "\"}";
	}

	/// The zip of a saved game of level 3 with 4321 command, as the game uploads it.
	static byte[] ServerCopy()
	{
		TestGame.NewSavedGame();
		SessionManager.SharedInstance().zipAndUploadFiles();
		return File.ReadAllBytes(SessionManager.SharedInstance().getSessionUploadFilePath());
	}

	[Fact]
	public void ANewDeviceOfAPlayerWithASaveOnTheServerStartsOnThatSave()
	{
		byte[] copy = ServerCopy();
		WithReplies(api =>
		{
			File.WriteAllText(Path.Combine(api, "game-info", "latest-version.json"), Record(3, 0, 1, 1, false));
			File.WriteAllBytes(Path.Combine(api, "users", "get-static-session.json"), copy);
		}, () =>
		{
			string device = TestGame.Start();
			Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
			Assert.True(File.Exists(Path.Combine(device, "DownloadedGameSession.zip")));
			Assert.True(SessionManager.SharedInstance().getOpeningMissionStatus());
			Assert.Equal(3, HUDdisplay.g_icurrentLevel);
			Assert.True(TestGame.Shows("4321"));
			Assert.Equal("o1863", Map.GetRoomCodefromOTFrameName(Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3)));
			Assert.Empty(EngineHost.Exceptions);
		});
	}

	[Fact]
	public void TheServersCopyReplacesASavedGameOnlyWhenItIsAheadOrWasEditedOnTheServer()
	{
		byte[] copy = ServerCopy();
		// the device's own game: a first start to the captain's log, level 1
		string device = TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000));
		int sessions = SocialConnect.SharedInstance().m_sessionNumber;
		int updates = SocialConnect.SharedInstance().m_sessionUpdateCount;

		// the same numbers: kept; one more upload on the server: replaced; edited on the server though behind: replaced
		string[] records = { Record(1, 0, sessions, updates, false), Record(1, 0, sessions, updates + 1, false), Record(0, 0, 0, 0, true) };
		bool[] replaced = { false, true, true };
		for (int i = 0; i < records.Length; i++)
		{
			string copyOfDevice = CopyOf(device);
			WithReplies(api =>
			{
				File.WriteAllText(Path.Combine(api, "game-info", "latest-version.json"), records[i]);
				File.WriteAllBytes(Path.Combine(api, "users", "get-static-session.json"), copy);
			}, () =>
			{
				TestGame.Start(copyOfDevice);
				Assert.True(TestGame.RunUntil(() => MainDriver.g_bIsSessionAvailable, 300));
				Assert.Equal(replaced[i], SessionManager.SharedInstance().getOpeningMissionStatus());
			});
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	/// Runs the test with the server stand-in down (no network), then brings it back.
	static void Offline(Action test)
	{
		TestGame.ServerUp(false);
		try
		{
			test();
		}
		finally
		{
			TestGame.ServerUp(true);
		}
	}

	static GameObject NoNetworkPopup()
	{
		return BundleDownloader.GetSharedInstance().m_ptrPopupdisplay;
	}

	[Fact]
	public void AFirstStartWithoutNetworkSaysSoAndItsOkQuits()
	{
		Offline(() =>
		{
			TestGame.Start();
			Assert.True(TestGame.RunUntil(() => NoNetworkPopup() != null, 600));
			Assert.Equal("No Network Connectivity", PopupText(NoNetworkPopup(), "lbl_Expansion"));
			Assert.StartsWith("Your device needs to be connected to the internet", PopupText(NoNetworkPopup(), "lbl_Expansion/lbl_toReachLevel"));
			Tap(NoNetworkPopup(), "Btn_Ok");
			Assert.True(EngineHost.QuitRequested);
			Assert.Null(NoNetworkPopup());
			Assert.Empty(EngineHost.Exceptions);
		});
	}

	[Fact]
	public void WithoutNetworkASavedGameLaunchesOfflineOnTheStoredAssetListOnceThePlayerSaysOk()
	{
		string saved = TestGame.StartOnShipView();
		Offline(() =>
		{
			TestGame.Start(saved);
			Assert.True(TestGame.RunUntil(() => NoNetworkPopup() != null, 600));
			Assert.Equal("No Internet connection. The game will launch in offline mode.", PopupText(NoNetworkPopup(), "lbl_Expansion/lbl_toReachLevel"));
			// the game waits while the popup is open
			Assert.False(TestGame.RunUntil(TestGame.LoaderGone, 200));
			Tap(NoNetworkPopup(), "Btn_Ok");
			Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
			Assert.Equal(3, HUDdisplay.g_icurrentLevel);
			Assert.False(EngineHost.QuitRequested);
			Assert.Empty(EngineHost.Exceptions);
		});
	}

	[Fact]
	public void WithoutNetworkABundleMissingFromTheCacheStopsTheLaunch()
	{
		string saved = TestGame.StartOnShipView();
		// one downloaded bundle gone from the cache
		string stories = Directory.GetFileSystemEntries(Path.Combine(saved, "Caching"), "stories.unity3d", SearchOption.AllDirectories).Single();
		Directory.Delete(Path.GetDirectoryName(stories), true);
		Offline(() =>
		{
			TestGame.Start(saved);
			Assert.True(TestGame.RunUntil(() => NoNetworkPopup() != null, 600));
			Assert.StartsWith("Your device needs to be connected to the internet", PopupText(NoNetworkPopup(), "lbl_Expansion/lbl_toReachLevel"));
			Assert.False(TestGame.RunUntil(() => MainDriver.g_bSessionIntialized && TestGame.LoaderGone(), 300));
			// the back key is the popup's OK
			EngineHost.QueueKey(KeyCode.Escape);
			TestGame.RunUntil(() => false, 2);
			Assert.True(EngineHost.QuitRequested);
		});
	}

	[Fact]
	public void ANetworkLostWhileASavedGamesBundlesLoadStopsTheLoadingAtTheQuitOrRetryPopup()
	{
		string saved = TestGame.StartOnShipView();
		// the last bundle of the list must be fetched again
		string last = Directory.GetFileSystemEntries(Path.Combine(saved, "Caching"), "newAvatarPlist.unity3d", SearchOption.AllDirectories).Single();
		Directory.Delete(Path.GetDirectoryName(last), true);
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(() => BundleDownloader.GetSharedInstance().m_initializeGameInfoSuccessful, 1000));
		Offline(() =>
		{
			Assert.True(TestGame.RunUntil(() => NoNetworkPopup() != null, 1000));
			Assert.Equal("No Network Connectivity", PopupText(NoNetworkPopup(), "lbl_Expansion"));
			Assert.Equal("Retry", PopupText(NoNetworkPopup(), "Btn_Ok/lbl_OK"));
			Assert.False(BundleDownloader.GetSharedInstance().bIsDownloadComplete);
			Assert.False(TestGame.LoaderGone());
			Tap(NoNetworkPopup(), "Btn_Empty");
			Assert.True(EngineHost.QuitRequested);
		});
	}

	[Fact]
	public void AFirstStartWhoseServerLacksABundleOffersRetryOnceTheLoaderShowsAndRetryGoesOn()
	{
		string api = null;
		WithReplies(folder =>
		{
			api = folder;
			string list = Path.Combine(folder, "unityAssets", "unityAssetsList.json");
			File.WriteAllText(list, File.ReadAllText(list).Replace("bundles/stories.unity3d", "bundles/gone.unity3d"));
		}, () =>
		{
			TestGame.Start();
			Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
			TutorialJobTests.TapMiddle();
			Assert.True(TestGame.RunUntil(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != null, 100));
			TutorialJobTests.PlayIntroChallengeQuickly();
			// no popup while the game shows
			Assert.True(TestGame.RunUntil(() => TestGame.Shows("INCOMING MESSAGE"), 300), string.Join("\n", EngineHost.Exceptions));
			Assert.Null(NoNetworkPopup());
			TutorialJobTests.ReadStarfleetsMessage();
			Assert.True(TestGame.RunUntil(() => NoNetworkPopup() != null, 3000));
			Assert.False(TestGame.LoaderGone());
			Directory.CreateDirectory(Path.Combine(api, "bundles"));
			ZipFile.CreateFromDirectory(Path.Combine(TestGame.Root, "Assets", "Bundles", "stories.unity3d"), Path.Combine(api, "bundles", "gone.unity3d"));
			Tap(NoNetworkPopup(), "Btn_Ok");
			Assert.True(TestGame.RunUntil(() => TestGame.Shows("Welcome aboard. Your ship has no captain yet. Tap the officers button."), 3000), string.Join("\n", EngineHost.Exceptions));
			Assert.Empty(EngineHost.Exceptions);
		});
	}

	[Fact]
	public void AVersionListWithoutTheInstalledVersionStopsTheGameAtTheUpdatePopup()
	{
		TestGame.Start();
		// the installed build is 0.9 (the package info has come); the game data lists 1.0 only
		Assert.True(TestGame.RunUntil(() => MainDriver.packageInfo[0] != null, 100));
		MainDriver.packageInfo[0] = "0.9";

		Assert.True(TestGame.RunUntil(() => MainDriver.GetSharedInstance().m_ptrPopupdisplay != null, 3000), string.Join("\n", EngineHost.Exceptions));
		GameObject popup = MainDriver.GetSharedInstance().m_ptrPopupdisplay;
		Assert.Equal("Update Required!", PopupText(popup, "lbl_Expansion"));
		Assert.Equal("Please download the latest version available in the Play Store.", PopupText(popup, "lbl_Expansion/lbl_toReachLevel"));
		Assert.Equal("Get It", PopupText(popup, "Btn_Ok/lbl_OK"));
		// the game goes no further
		TestGame.RunUntil(() => false, 100);
		Assert.Equal(0, Application.loadedLevel);

		Tap(popup, "Btn_Ok");
		Assert.Equal(new[] { Const.PLAY_STORE_LINK }, EngineHost.OpenedUrls);
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// Keeps the index of each cutscene as it ends, and whether the player closed it.
	class Cutscenes : IEventListener
	{
		public readonly System.Collections.Generic.List<string> Ended = new System.Collections.Generic.List<string>();

		public Cutscenes()
		{
			EventHandler.SharedInstance().AddListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this);
			EventHandler.SharedInstance().AddListener(EventId.EVENT_CUTSCENE_VIDEO_CLOSED, this);
		}

		public void Event_Handler_Callback(EventId type, object data)
		{
			Ended.Add(((Hashtable)data)["index"] + (type == EventId.EVENT_CUTSCENE_VIDEO_CLOSED ? " closed" : string.Empty));
		}
	}

	[Fact]
	public void AFirstStartPlaysTheSplashTheWarpAndTheTutorialVideosThenTheCaptainsLog()
	{
		string saved = TestGame.Start();
		Cutscenes videos = new Cutscenes();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal(new[] { "1", "0", "4" }, videos.Ended);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayingFirstTime", -1));
		foreach (string video in new[] { "splashVideo.mp4", "WarpDrive2.mp4", "KrillShipDestroy.mp4", "WarpDrive.mp4", "WarpDrive3.mp4" })
		{
			Assert.True(File.Exists(Path.Combine(saved, "cutscene", video)), video);
		}

		// a returning player sees the splash only
		TestGame.Start(saved);
		SessionManager.SharedInstance().updateOpeningMissionStatus(true);
		videos = new Cutscenes();
		Assert.True(TestGame.RunUntil(() => MainDriver.g_bSessionIntialized, 3000));
		TestGame.RunUntil(() => false, 30);
		Assert.Equal(new[] { "1" }, videos.Ended);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheBackKeySkipsTheWarpVideoAndTheOpeningMissionGoesOn()
	{
		TestGame.Start();
		Cutscenes videos = new Cutscenes();
		Assert.True(TestGame.RunUntil(() => videos.Ended.Count == 1 && MediaPlayer.getInstance().isVideoPlaying, 300));
		Assert.True(MediaPlayer.getInstance().showSkipButtonOnVideo);
		EngineHost.QueueKey(KeyCode.Escape);
		TestGame.RunUntil(() => false, 1);
		Assert.Equal(new[] { "1", "0 closed" }, videos.Ended);
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal(new[] { "1", "0 closed", "4" }, videos.Ended);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// The analytics records queued on the device and not yet confirmed sent.
	static string AnalyticsQueue()
	{
		string folder = Path.Combine(Application.persistentDataPath, "AnalyticsData");
		return string.Concat(new[] { "data.xml", "dataTemp.xml" }.Select(f => Path.Combine(folder, f)).Where(File.Exists).Select(File.ReadAllText));
	}

	[Fact]
	public void QuittingSchedulesTheTwoRemindersWithThePendingAssignmentsAndEndsTheSession()
	{
		MenuJobTests.ShipView();
		int pending = AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel()).Count;
		EtceteraAndroid.ScheduledNotifications.Clear();
		// the back key's quit prompt, answered yes
		EngineHost.QueueKey(KeyCode.Escape);
		JobPlayer.Settle();
		JobPlayer.Click(JobPlayer.Popup(), "InsufficientFund_Center/Btn_Ok");

		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(new long[] { 3600, 86400 }, EtceteraAndroid.ScheduledNotifications.Select(n => n.secondsFromNow));
		Assert.Equal(new[] { 9991, 99924 }, EtceteraAndroid.ScheduledNotifications.Select(n => n.requestCode));
		Assert.All(EtceteraAndroid.ScheduledNotifications, n => Assert.Equal("You have " + pending + " pending Assignments. \nStarfleet requests you return as soon as possible.", n.subtitle));
		Assert.Contains("sessions/end?", AnalyticsQueue() + string.Concat(Directory.GetFiles(Path.Combine(TestGame.Posts, "analytics.gameservice.example"), "*.body", SearchOption.AllDirectories).Select(File.ReadAllText)));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void QuittingWhileLoadingLogsItAndSchedulesNoReminder()
	{
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => BundleDownloader.GetSharedInstance().m_lastBundleLoaded >= 1, 300));
		EngineHost.Quit();
		Assert.Empty(EtceteraAndroid.ScheduledNotifications.Where(n => n.requestCode == 9991 || n.requestCode == 99924));
		Assert.Contains("name=QuitLoading", AnalyticsQueue());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BackInTheAppTheDailyBonusIsCheckedAgainAndAPendingPageLikeIsLookedUp()
	{
		MenuJobTests.ShipView();
		// a day has gone by since the last bonus while the app was away
		Hashtable bonus = new Hashtable();
		bonus["BONUS_DAY"] = "0";
		bonus["BONUS_REF_TIME"] = (TimerController.SharedInstance().GetTimeStamp() - 86400 - 5).ToString();
		SessionManager.SharedInstance().AddDailyBonusDetails(bonus);
		// the player left for the game's page from the holodeck's like popup
		UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike = true;

		EngineHost.SendPause(true);
		EngineHost.SendFocus(false);
		TestGame.RunUntil(() => false, 2);
		Assert.Equal("0", SessionManager.SharedInstance().GetDailyBonusDetail()["BONUS_DAY"]);

		EngineHost.SendFocus(true);
		EngineHost.SendPause(false);
		TestGame.RunUntil(() => false, 2);
		Assert.Equal("1", SessionManager.SharedInstance().GetDailyBonusDetail()["BONUS_DAY"]);
		Assert.True(DailyBonusManager.GetSharedInstance().m_CanShowDailyBonus);
		Assert.Equal(1, ((Hashtable)Assert.Single(DailyBonusManager.m_bonusInfoList))["dayNumber"]);
		// signed out of Facebook: no like is found and the request is dropped
		Assert.False(UIController.GetSharedInstance().m_bIsFromHolodeckPopupLike);
		Assert.False(SessionManager.SharedInstance().GetFaceboolLikeStatus());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PausingTheAppPausesARunningChallengeAndResumingLeavesItPaused()
	{
		MenuJobTests.ShipView();
		// a red alert, as the cheat screen's row starts it, engaged and its story tapped through
		RedAlertControl.SharedInstance().StartRedAlert(MainDriver.GetSharedInstance().g_AllRedAlerts.Find(r => r.code == "o1300"), null, string.Empty, string.Empty, string.Empty);
		TestGame.RunUntil(() => false, 2);
		RedAlertControl.SharedInstance().GetCurrentRedAlert().OnClickEngage();
		JobPlayer.Settle();
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		JobPlayer.TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0.GetComponent<ChallengeUI2014>().OnClickStartChallenge();
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());

		EngineHost.SendPause(true);
		TestGame.RunUntil(() => false, 2);
		Assert.True(challenge.GetIsPaused());
		EngineHost.SendPause(false);
		TestGame.RunUntil(() => false, 2);
		Assert.True(challenge.GetIsPaused());
		Assert.Empty(EngineHost.Exceptions);
	}
}
