using System.Linq;
using UnityEngine;
using Xunit;

/// The menu and its pages, sound, music, door-sound and dilithium-usage settings, notification
/// toggles and the notifications they let through, credits, the back key and the quit prompt, and
/// the HUD's detail pop-ups and the display-mode toggle, all driven on the ship view of a saved
/// game through the handlers their buttons name, the back key and taps.
public class MenuJobTests
{
	/// A start on a saved game's ship view, run until the start's last step.
	public static string ShipView()
	{
		string saved = TestGame.StartOnShipView();
		StartDone();
		return saved;
	}

	/// Runs until the start's last step (the offers, a second after the officers load), after which
	/// nothing of the start changes the screen.
	public static void StartDone()
	{
		System.Reflection.FieldInfo offers = typeof(MainDriver).GetField("m_displayOffers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.True(TestGame.RunUntil(() => (bool)offers.GetValue(MainDriver.GetSharedInstance()), 3000));
	}

	static GameObject Panel(string name)
	{
		return GameObject.Find("GameUI/Camera/Anchor/" + name);
	}

	static string Status(string panel, string row)
	{
		return Panel(panel).transform.FindChild("Menu_Center/" + row).GetComponent<UILabel>().text;
	}

	/// The kit's click on a button: its onClick list runs.
	static void Tap(GameObject button)
	{
		button.SendMessage("OnClick");
	}

	static void Back()
	{
		EngineHost.QueueKey(KeyCode.Escape);
		TestGame.RunUntil(() => false, 2);
	}

	static UIController.EUIState State()
	{
		return UIController.GetSharedInstance().GetCurrentUIState();
	}

	/// The popup the game shows last (popups sit under the popup panel's centre anchor).
	static Transform LastPopup()
	{
		Transform center = Panel("PopUpPanel").transform.FindChild("Anchor - Center");
		return center.GetChild(center.childCount - 1);
	}

	[Fact]
	public void TheMenuOpensItsPagesAndTheBackKeyWalksBackToTheShipView()
	{
		ShipView();
		Panel("MainMenuPanel").GetComponent<MainMenuAction>().OnClickMenu();
		TestGame.RunUntil(() => false, 1);
		Assert.Equal(UIController.EUIState.Menu, State());
		Assert.True(Panel("MenuScreen").activeSelf);
		Assert.False(Panel("MainMenuPanel").activeSelf);
		Assert.False(Camera.main.GetComponent<Zoom>().enabled);

		Panel("MenuScreen").GetComponent<MenuButtonAction>().SettingsClick();
		Panel("MenuSettings").GetComponent<MenuSettingsButtonAction>().OnClickNotifications();
		TestGame.RunUntil(() => false, 1);
		Assert.True(Panel("NotificationsPanel").activeSelf);
		Assert.False(Panel("MenuSettings").activeSelf || Panel("MenuScreen").activeSelf);

		Back();
		Assert.Equal(UIController.EUIState.MenuSettingsScreen, State());
		Assert.True(Panel("MenuSettings").activeSelf);
		Back();
		Assert.Equal(UIController.EUIState.Menu, State());
		Back();
		Assert.Equal(UIController.EUIState.MainMenu, State());
		Assert.True(Panel("MainMenuPanel").activeSelf);
		Assert.False(Panel("MenuScreen").activeSelf);
		Assert.True(Camera.main.GetComponent<Zoom>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// True while the ship view's noise loop (its music) plays.
	static bool ShipNoisePlays()
	{
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(source => source.gameObject.name == "AUDIO: ShipNoiseLoop_ShipView" && source.isPlaying);
	}

	[Fact]
	public void SettingsAreSavedShownAndReadAgainByTheNextStart()
	{
		string saved = ShipView();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_CLICK);
		TestGame.RunUntil(() => false, 1);
		MenuSettingsButtonAction settings = Panel("MenuSettings").GetComponent<MenuSettingsButtonAction>();
		Assert.Equal("STATUS:ON", Status("MenuSettings", "Music_Status/Text_Status"));
		Assert.True(ShipNoisePlays());

		settings.OnClickMusic();
		settings.OnClickSoundeffects();
		settings.OnClickDoorSounds();
		settings.OnDilithiumUsage();
		TestGame.RunUntil(() => false, 1);
		Assert.False(ShipNoisePlays());
		// effects off: a button's sound is not played
		Assert.Null(SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close));
		Assert.Equal("STATUS:OFF", Status("MenuSettings", "Music_Status/Text_Status"));
		Assert.Equal("STATUS:OFF", Status("MenuSettings", "DilithiumUsage_Status/Text_Status"));
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "music", "soundEffects", "doorSound", "dilithiumUsage" }.Select(key => PlayerPrefs.GetInt(key, -1)));

		// music on again: the only one switched back
		settings.OnClickMusic();
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(ShipNoisePlays());

		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.True(SoundManager.SharedInstance.isMusicEnable);
		Assert.False(SoundManager.SharedInstance.isSFXEnable || SoundManager.SharedInstance.isDoorSFXEnable);
		Assert.False(UIController.GetSharedInstance().isDilithiumUsageOn);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_CLICK);
		TestGame.RunUntil(() => false, 1);
		Assert.Equal("STATUS:OFF", Status("MenuSettings", "SoundEffects_Status/Text_Status"));
		Assert.Equal("STATUS:ON", Status("MenuSettings", "Music_Status/Text_Status"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void WithDilithiumUsageOffASpendingScreenShowsUsageRestrictedAndSpendsNothing()
	{
		ShipView();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_CLICK);
		TestGame.RunUntil(() => false, 1);
		Panel("MenuSettings").GetComponent<MenuSettingsButtonAction>().OnDilithiumUsage();
		int dilithium = HUDdisplay.g_iDilithium;
		int research = HUDdisplay.g_iResearch;

		Panel("ResearchPanel").GetComponent<ResearchScreenMenuAction>().OnClickButton1000Research();
		Assert.Equal("DILITHIUM USAGE RESTRICTED", LastPopup().FindChild("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text);
		Assert.Equal(dilithium, HUDdisplay.g_iDilithium);
		Assert.Equal(research, HUDdisplay.g_iResearch);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void NotificationTogglesAreSavedAndLetThroughOnlyTheKindsLeftOn()
	{
		string saved = ShipView();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_NOTIFICATIONS);
		TestGame.RunUntil(() => false, 1);
		NotificationsAction toggles = Panel("NotificationsPanel").GetComponent<NotificationsAction>();
		Assert.Equal("STATUS:ON", Status("NotificationsPanel", "Btn_StatusTask/Text_StatusOn"));
		toggles.OnClickTask();
		Assert.Equal("STATUS:OFF", Status("NotificationsPanel", "Btn_StatusTask/Text_StatusOn"));
		Assert.Equal(0, PlayerPrefs.GetInt("tasksNotifications"));

		// the toggles are read by the next start
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.False(UIController.GetSharedInstance().g_bIsTasksNotificationTypeStatus);

		// a finished room task is a task notification: held back; a probe is an exploration one: let through
		Tile room = Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3);
		QuadrantSystemInfo system = new QuadrantSystemInfo(HashTableRetrieval.GetHashTableFromStringCode(FirstSystemCode()));
		EtceteraAndroid.ScheduledNotifications.Clear();
		TimerController.SharedInstance().AddTimer(600, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, room);
		TimerController.SharedInstance().AddTimer(900, Const.NOTIFICATION_TYPE.PLANET_PROBING, system);
		EtceteraAndroid.Notification probing = Assert.Single(EtceteraAndroid.ScheduledNotifications);
		Assert.Equal(900, probing.secondsFromNow);
		Assert.Contains(system.label, probing.subtitle);

		// the healed toggle is the one for every kind
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_NOTIFICATIONS);
		TestGame.RunUntil(() => false, 1);
		Panel("NotificationsPanel").GetComponent<NotificationsAction>().OnClickHealed();
		Assert.Equal(0, PlayerPrefs.GetInt("allNotification"));
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
		TimerController.SharedInstance().AddTimer(900, Const.NOTIFICATION_TYPE.PLANET_PROBING, system);
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
		Assert.Empty(EngineHost.Exceptions);
	}

	static string FirstSystemCode()
	{
		return "oc29-" + ((System.Collections.Hashtable)((System.Collections.Hashtable)MainDriver.g_hashEntityGroups["oc29"])["entities"]).Keys.Cast<string>().OrderBy(k => k).First();
	}

	[Fact]
	public void TheCreditsScrollUpStopWhileTouchedAndGoBackToTheMenu()
	{
		ShipView();
		Panel("MenuScreen").GetComponent<MenuButtonAction>().CreditsClick();
		TestGame.RunUntil(() => false, 2);
		Assert.True(Panel("CreditsPanel").activeSelf);
		Transform list = Panel("CreditsPanel").transform.FindChild("Credits_Draggable");
		float y = list.localPosition.y;
		TestGame.RunUntil(() => false, 30);
		Assert.True(list.localPosition.y > y);

		// a finger held on the list for ten frames, then lifted
		Touch touch = new Touch();
		touch.position = new Vector2(Screen.width / 2, Screen.height / 2);
		touch.phase = TouchPhase.Began;
		EngineHost.QueueTouch(touch);
		touch.phase = TouchPhase.Stationary;
		for (int i = 0; i < 10; i++)
		{
			EngineHost.QueueTouch(touch);
		}
		touch.phase = TouchPhase.Ended;
		EngineHost.QueueTouch(touch);
		TestGame.RunUntil(() => false, 1);
		y = list.localPosition.y;
		TestGame.RunUntil(() => false, 11);
		Assert.Equal(y, list.localPosition.y);
		// released: still for a second (of the clock, as the game's timers count), then on again
		TestGame.RunUntil(() => false, 5);
		Assert.Equal(y, list.localPosition.y);
		Assert.True(TestGame.RunUntil(() => list.localPosition.y > y, 3000));

		Back();
		Assert.Equal(UIController.EUIState.Menu, State());
		Assert.False(Panel("CreditsPanel").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheBackKeyOnTheShipViewAsksToQuitNoStaysAndYesQuits()
	{
		ShipView();
		Back();
		Transform prompt = LastPopup();
		Assert.Equal("Do you want to close the game?", prompt.FindChild("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text);
		Assert.True(PopUp.g_PopupExists);

		// the back key again is the prompt's "No"
		Back();
		Assert.False(PopUp.g_PopupExists);
		Assert.False(EngineHost.QuitRequested);
		Assert.True(Camera.main.GetComponent<Zoom>().enabled);

		Back();
		Tap(LastPopup().FindChild("InsufficientFund_Center/Btn_Ok").gameObject);
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DuringTheOpeningMissionTheBackKeyAsksToLeaveTheTutorialAndYesQuits()
	{
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Back();
		Assert.True(PopUp.g_BackBtnTutorialPopupExists);
		Assert.True(TestGame.Shows("Do you want to close the game?"));
		Tap(LastPopup().FindChild("InsufficientFund_Center/Btn_Ok").gameObject);
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheXpAndCrewButtonsToggleTheirDetailsAndTheBackKeyClosesThemBeforeAnyPrompt()
	{
		ShipView();
		MainMenuAction hud = Panel("MainMenuPanel").GetComponent<MainMenuAction>();
		Transform top = Panel("MainMenuPanel").transform.FindChild("Anchor - Top/Panel");
		GameObject xpDetails = top.FindChild("HudTopShape_05a/XPDetails").gameObject;
		GameObject crewDetails = top.FindChild("HudTopShape_06/CrewDetails").gameObject;
		Assert.False(xpDetails.activeSelf || crewDetails.activeSelf);

		hud.OnClickXp();
		TestGame.RunUntil(() => false, 1);
		Assert.True(xpDetails.activeSelf);
		// the points the current level runs up to
		int points = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + HUDdisplay.g_icurrentLevel)).points;
		Assert.Equal(HUDdisplay.g_iXP + "/" + points, xpDetails.transform.FindChild("Text_xpDetails").GetComponent<UILabel>().text);
		hud.OnClickXp();
		Assert.False(xpDetails.activeSelf);

		hud.OnClickActiveCrew();
		Assert.True(crewDetails.activeSelf);
		string free = HUDdisplay.g_iAvailableCrew.ToString("00");
		Assert.Equal(free, crewDetails.transform.FindChild("Text_FreeCount").GetComponent<UILabel>().text);
		Assert.Equal(CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Count.ToString("00"), crewDetails.transform.FindChild("Text_BusyCount").GetComponent<UILabel>().text);

		Back();
		Assert.False(crewDetails.activeSelf);
		Assert.False(PopUp.g_PopupExists);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheDisplayModeToggleHidesTheHudButtonsAndBlocksTheHudUntilItsAnimationEnds()
	{
		ShipView();
		MainMenuAction hud = Panel("MainMenuPanel").GetComponent<MainMenuAction>();
		GameObject buttons = Panel("MainMenuPanel").transform.FindChild("Anchor - ButtonsBg").gameObject;
		Assert.False(MainMenuAction.getLCARSFlag());
		// a free player of level 3 has the video button, and the clips that leave room for it
		Assert.True(MainMenuAction.isVideoAdsButtonActivated());

		hud.OnClickLCARS();
		Assert.True(MainMenuAction.getLCARSFlag());
		Assert.False(buttons.activeSelf);
		Assert.Equal("LCARS_OFF_Video", hud.animation.clip.name);
		Assert.True(hud.animation.isPlaying);
		// while the animation runs the HUD's buttons do nothing
		GameObject xpDetails = Panel("MainMenuPanel").transform.FindChild("Anchor - Top/Panel/HudTopShape_05a/XPDetails").gameObject;
		hud.OnClickXp();
		Assert.False(xpDetails.activeSelf);
		hud.OnClickLCARS();
		Assert.True(MainMenuAction.getLCARSFlag());

		// the clip's end event, which the animation sends as it finishes
		Assert.True(TestGame.RunUntil(() => !MainMenuAction.getLCARProgressStatus(), 100));
		UISprite corner = Panel("MainMenuPanel").transform.FindChild("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07").GetComponent<UISprite>();
		Assert.Equal("Challaenge_Last_Curve", corner.spriteName);
		hud.OnClickLCARS();
		Assert.Equal("Extended_Task_Box", corner.spriteName);
		Assert.False(MainMenuAction.getLCARSFlag());
		Assert.True(buttons.activeSelf);
		Assert.Equal("LCARS_ON_Video", hud.animation.clip.name);
		Assert.True(UIController.GetSharedInstance().m_ptrvideoAd.GetComponent<UIButton>().enabled);
		// once the clip back has ended, the HUD's buttons answer again
		Assert.True(TestGame.RunUntil(() => !MainMenuAction.getLCARProgressStatus(), 100));
		hud.OnClickXp();
		Assert.True(xpDetails.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
