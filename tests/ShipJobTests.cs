using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// The ship and its rooms, from the ship view of a saved game (a Command Center on tile (24,3),
/// level 3, 4321 command, 10 dilithium): taps on tiles and build-menu cards queued through the
/// engine, the handlers the panels' buttons name, and what the game saves and shows.
public class ShipJobTests
{
	// ---- driving the game as the player does ----

	public static Tile TileAt(int row, int col)
	{
		return Map.m_pszTileArray.Find(t => t.getRow() == row && t.getCol() == col);
	}

	/// A tap at a point of the world as a camera sees it, and the frames that take it in.
	public static void Tap(Camera camera, Vector3 world)
	{
		Vector3 screen = camera.WorldToScreenPoint(world);
		EngineHost.QueueClick(new Vector2(screen.x, screen.y));
		TestGame.RunUntil(() => false, 3);
	}

	public static void TapTile(int row, int col)
	{
		Tap(Camera.main, TileAt(row, col).getPosition());
	}

	/// The build menu's card of a room on the shown tab.
	public static GameObject Card(string roomCode)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.First(g => g.tag == "Roomscroll" && g.transform.FindChild("code").GetComponent<UILabel>().text == roomCode);
	}

	/// Points at a button of the UI and clicks it, as the kit delivers a click to the button under the finger.
	public static void Click(GameObject button)
	{
		Touch touch = new Touch();
		Vector3 screen = UIController.camera_nui.WorldToScreenPoint(button.transform.position);
		touch.position = new Vector2(screen.x, screen.y);
		touch.phase = TouchPhase.Stationary;
		EngineHost.QueueTouch(touch);
		TestGame.RunUntil(() => false, 1);
		button.SendMessage("OnClick");
		TestGame.RunUntil(() => false, 2);
	}

	/// Clicks the shown button that runs the handler (a popup's YES, NO, OK).
	public static void Press(string handler)
	{
		UIButton button = UnityEngine.Object.FindObjectsOfType<UIButton>().Last(b => b.onClick.Any(d => d.methodName == handler));
		button.gameObject.SendMessage("OnClick");
		// a moment of real time, as before a player's next touch (the popup goes a tenth of a second later)
		JobPlayer.Settle();
	}

	public static bool ShowsButton(string handler)
	{
		return UnityEngine.Object.FindObjectsOfType<UIButton>().Any(b => b.onClick.Any(d => d.methodName == handler));
	}

	/// Runs frames, a moment of real time each, until the condition holds (the game's timers run on the clock).
	public static bool Wait(Func<bool> condition, float seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition() && DateTime.Now < end)
		{
			EngineHost.RunFrame();
			Thread.Sleep(2);
		}
		return condition();
	}

	/// Lets seconds of a game timer pass: the game's timers run on the wall clock, so the timer's start
	/// moves back.
	public static void Elapse(Timer timer, float seconds)
	{
		FieldInfo start = typeof(Timer).GetField("m_Start", BindingFlags.NonPublic | BindingFlags.Instance);
		start.SetValue(timer, ((DateTime)start.GetValue(timer)).AddSeconds(-seconds));
	}

	/// Taps an empty tile and lets the menu's tap delay pass.
	public static void OpenBuildMenu(int row, int col)
	{
		TapTile(row, col);
		TestGame.RunUntil(() => false, 20);
	}

	/// Opens the build menu on the tile, picks the tab and taps the room's card.
	public static void TapRoomCard(int row, int col, Action<EmptyRoomClickAction> tab, string roomCode)
	{
		OpenBuildMenu(row, col);
		tab(UnityEngine.Object.FindObjectOfType<EmptyRoomClickAction>());
		TestGame.RunUntil(() => false, 2);
		Tap(UIController.camera_nui, Card(roomCode).transform.position);
	}

	/// Builds a room through the build menu and the room-place popup.
	public static void Build(int row, int col, Action<EmptyRoomClickAction> tab, string roomCode)
	{
		TapRoomCard(row, col, tab, roomCode);
		Press("OnClickRoomPlacePopupOK");
	}

	public static MainMenuAction MainMenu()
	{
		return UnityEngine.Object.FindObjectOfType<MainMenuAction>();
	}

	/// The text a label shows at a path under the game's UI anchor.
	public static string Label(string path)
	{
		return GameObject.Find("GameUI/Camera/Anchor/" + path).GetComponent<UILabel>().text;
	}

	/// The Command Center of the saved game set working by a free crew member through its room menu.
	public static Tile AssignCommandCenter()
	{
		TapTile(24, 3);
		MainMenu().OnClickAssignRoom();
		TestGame.RunUntil(() => false, 3);
		return TileAt(24, 3);
	}

	public static PlacedObjectsInfo Saved(int row, int col)
	{
		return SessionManager.SharedInstance().GetPlacedObject(GridInfo.GetGridInfoFromTile(TileAt(row, col)));
	}

	public static void NoErrors()
	{
		Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
	}

	static UIController.EUIState State()
	{
		return UIController.GetSharedInstance().GetCurrentUIState();
	}

	[Fact]
	public void TappingAnEmptyTileOpensTheBuildMenuWithItsTabs()
	{
		TestGame.StartOnShipView();

		OpenBuildMenu(25, 3);

		Assert.Equal(UIController.EUIState.EmptyRoomClickMenu, State());
		Assert.Same(TileAt(25, 3), Map.GetTileforRoomPlace());
		EmptyRoomClickAction menu = UnityEngine.Object.FindObjectOfType<EmptyRoomClickAction>();
		menu.OnClickScience();
		Assert.True(Card("o1898").activeInHierarchy);
		Assert.False(GameObject.Find("GameUI/Camera/Anchor/EmptyRoomClickPanel/Anchor - Center/Panel/ScrollViewForOperations").activeSelf);
		// the holodeck stays locked until paid for or the page is liked
		Assert.True(Card("o1925").transform.FindChild("UIdisable").gameObject.activeSelf);
		menu.OnClickExit();
		TestGame.RunUntil(() => false, 2);
		Assert.NotEqual(UIController.EUIState.EmptyRoomClickMenu, State());
		NoErrors();
	}

	[Fact]
	public void ARoomBuiltFromTheMenuCostsItsPriceIsSavedAndComesBackOnTheNextStart()
	{
		string saved = TestGame.StartOnShipView();

		Build(25, 3, a => a.OnClickPersonnel(), "o1922");

		Assert.Equal(Tile.ETileState.Constructing, TileAt(25, 3).getTileState());
		Assert.Equal(4321 - 150, HUDdisplay.g_iCommand);
		Assert.Equal("o1922", Saved(25, 3).code);
		// crew quarters take a second, then a crew member comes out of them (the ship's first
		// quarters hold one)
		Assert.True(Wait(() => CharacterControl.SharedInstance().m_pszCrewAvatarList.Count == 2, 10));
		Assert.Equal(Tile.ETileState.Occupied, TileAt(25, 3).getTileState());

		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));
		Assert.Equal("o1922", Map.GetRoomCodefromOTFrameName(TileAt(25, 3)));
		Assert.True(TestGame.Shows((4321 - 150).ToString()));
		NoErrors();
	}

	[Fact]
	public void ASpeedUpWithDilithiumFinishesAConstructionAtOnce()
	{
		TestGame.StartOnShipView();
		Build(28, 3, a => a.OnClickOperations(), "o1863");
		Tile lab = TileAt(28, 3);
		Assert.Equal(Tile.ETileState.Constructing, lab.getTileState());
		// the builder walks there before the speed-up button takes taps
		Assert.True(Wait(() => lab.getAssignedAvatar().GetCurrentOccupiedTile() == lab, 30));

		TapTile(28, 3);
		Assert.Equal("1", UIController.GetSharedInstance().m_ptrConstructRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text);
		UnityEngine.Object.FindObjectOfType<MainMenuAction>().OnClickSpeedUptask();
		TestGame.RunUntil(() => false, 2);
		Press("OnClickSpeedUppopUpyes");
		TestGame.RunUntil(() => false, 5);

		Assert.Equal(9, HUDdisplay.g_iDilithium);
		Assert.NotEqual(Tile.ETileState.Constructing, lab.getTileState());
		Assert.Equal(lab.TileStateToTaskNameCode(), Saved(28, 3).TaskName);

		// an upgrade's speed-up charges the count its own menu shows
		Tile center = TileAt(24, 3);
		TapTile(24, 3);
		MainMenu().OnClickRoomUpgrade();
		TestGame.RunUntil(() => false, 2);
		UnityEngine.Object.FindObjectOfType<SpecialRoomScreenInfoAction>().OnClickUpgrade();
		TestGame.RunUntil(() => false, 3);
		TapTile(24, 3);
		string shown = UIController.GetSharedInstance().GetDilithiumCntforUpgrade();
		UnityEngine.Object.FindObjectOfType<HandleRoomMove>().OnClickUpgradeSpeedUp();
		TestGame.RunUntil(() => false, 2);
		Press("OnClickUpgradingSpeedUppopUpyes");
		TestGame.RunUntil(() => false, 5);

		Assert.Equal("2", shown);
		Assert.Equal(7, HUDdisplay.g_iDilithium);
		Assert.NotEqual(Tile.ETileState.Upgrading, center.getTileState());
		NoErrors();
	}

	[Fact]
	public void TheCardsInfoButtonShowsTheRoomsCostTimeAndWhyItIsLocked()
	{
		TestGame.StartOnShipView();
		OpenBuildMenu(25, 3);
		UnityEngine.Object.FindObjectOfType<EmptyRoomClickAction>().OnClickOperations();
		TestGame.RunUntil(() => false, 2);

		// a tap on the card's "!": the kit's click opens the room's info, not the card's build
		Tap(UIController.camera_nui, Card("o1887").transform.FindChild("Exclamation").position);

		Assert.Equal(UIController.EUIState.SpecialRoomScreenInfo, State());
		Assert.Equal("Science Lab", Label("SpecialRoomScreenInfo/Pannel/UpgradeDetail_Left/Text_Name"));
		Assert.Equal("100", Label("SpecialRoomScreenInfo/Pannel/UpgradeDetail_Bottom/BottomPannel_01/BottomPannel_01a/Numeric"));
		Assert.Equal("00:01:00", Label("SpecialRoomScreenInfo/Pannel/UpgradeDetail_Bottom/BottomPannel_02/Numeric_Time"));
		Assert.Equal(" Research / Sec", Label("SpecialRoomScreenInfo/Pannel/UpgradeDetail_Left/Text_Persecond"));
		// a science lab needs two command centers first
		Assert.Equal("LOCKED", Label("SpecialRoomScreenInfo/Pannel/UpgradeDetail_Bottom/BottomPannel_05/Text_Build"));
		UnityEngine.Object.FindObjectOfType<SpecialRoomScreenInfoAction>().OnClickBackBuild();
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(UIController.EUIState.EmptyRoomClickMenu, State());
		Assert.True(Card("o1887").collider.enabled);
		NoErrors();
	}

	[Fact]
	public void AnAssignedCrewMemberWorksTheRoomAndATapCollectsWhatItMade()
	{
		TestGame.StartOnShipView();

		Tile center = AssignCommandCenter();
		Assert.Equal(Tile.ETileState.ResourceAssign, center.getTileState());
		Assert.Equal(center.TileStateToTaskNameCode(), Saved(24, 3).TaskName);
		Assert.Empty(CharacterControl.SharedInstance().m_pszFreeCrewAvatarList);
		// a tenth of the three minutes' cycle later the room shows what it has made
		ResourceRoom room = (ResourceRoom)center.m_ptrICurrentRoom;
		Elapse(room.GetTileTimer(), 45);
		TestGame.RunUntil(() => room.m_ptrIcon != null, 5);
		int command = HUDdisplay.g_iCommand;
		int xp = HUDdisplay.g_iXP;

		TapTile(24, 3);

		// a quarter of the cycle's 20 command, and of its 5 XP
		Assert.Equal(command + 5, HUDdisplay.g_iCommand);
		Assert.Equal(xp + 1, HUDdisplay.g_iXP);
		Assert.Null(room.m_ptrIcon);
		NoErrors();
	}

	[Fact]
	public void AWorkingRoomGoesOnWithItsCycleOnTheNextStart()
	{
		string saved = TestGame.StartOnShipView();
		Tile center = AssignCommandCenter();
		// the game is saved three fifths (108 s) into the three minutes' cycle
		ResourceRoom room = (ResourceRoom)center.m_ptrICurrentRoom;
		room.SetTimer(TimerController.SharedInstance().StartTimerFromTimeStamp(room.GetTileTimer().GetStartTime() - 108, 180));
		SessionManager.SharedInstance().AddPlacedObject(center);

		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));
		center = TileAt(24, 3);
		room = (ResourceRoom)center.m_ptrICurrentRoom;
		Assert.Equal(Tile.ETileState.ResourceAssign, center.getTileState());
		TestGame.RunUntil(() => room.m_ptrIcon != null, 5);
		int command = HUDdisplay.g_iCommand;
		int xp = HUDdisplay.g_iXP;

		TapTile(24, 3);

		// three fifths of the cycle's 20 command, and of its 5 XP
		Assert.Equal(command + 12, HUDdisplay.g_iCommand);
		Assert.Equal(xp + 3, HUDdisplay.g_iXP);
		NoErrors();
	}

	[Fact]
	public void ABoostDoublesTheRoomForSixHoursAndCostsTheDilithiumOfTheCycleLeft()
	{
		TestGame.StartOnShipView();
		Tile center = AssignCommandCenter();
		// the working room's menu prices the boost at the cycle's three minutes
		TapTile(24, 3);
		Assert.Equal("1", Label("MainMenuPanel/Anchor - Bottom/Panel/borderboost/lbl_SpeedupCnt"));

		MainMenu().OnClickBoost();
		TestGame.RunUntil(() => false, 2);
		Press("OnClickBoostConfirmationYes");

		Assert.Equal(2, center.m_bboost6Henable);
		Assert.Equal(21600000f, center.m_ptrboosttimer.GetDuration());
		Assert.Equal(9, HUDdisplay.g_iDilithium);
		Assert.Equal(2, Saved(24, 3).boostUpgradeRate);
		NoErrors();
	}

	[Fact]
	public void AnUpgradeChargesItsCostAndTheRoomReachesTheNextLevelWhenItsTimerEnds()
	{
		TestGame.StartOnShipView();
		Tile center = TileAt(24, 3);

		TapTile(24, 3);
		MainMenu().OnClickRoomUpgrade();
		TestGame.RunUntil(() => false, 2);
		Assert.Equal("UPGRADE - LEVEL 1", Label("SpecialRoomScreenInfo/Pannel/UpgradeDetail_Left/Text_Upgrade"));
		UnityEngine.Object.FindObjectOfType<SpecialRoomScreenInfoAction>().OnClickUpgrade();
		TestGame.RunUntil(() => false, 3);

		Assert.Equal(Tile.ETileState.Upgrading, center.getTileState());
		Assert.Equal(4321 - 200, HUDdisplay.g_iCommand);
		Assert.Equal(center.TileStateToTaskNameCode(), Saved(24, 3).TaskName);
		Elapse(center.timeToupgrade, 600);
		Assert.True(Wait(() => center.getTileState() == Tile.ETileState.Occupied, 5));
		Assert.Equal(2, center.getUpgradeLevel());
		Assert.Equal(2, Saved(24, 3).level_id);
		NoErrors();
	}

	[Fact]
	public void AMovedRoomLeavesItsTileForTheEmptyOneTappedAndIsSavedThere()
	{
		TestGame.StartOnShipView();

		// a move cancelled with the move panel's close button leaves the room where it was
		TapTile(24, 3);
		UnityEngine.Object.FindObjectOfType<HandleRoomMove>().OnClickMove();
		TestGame.RunUntil(() => false, 2);
		Assert.True(Map.g_benableRoomMove);
		Tap(Camera.main, TileAt(24, 3).GetRoomGameObject().transform.FindChild("Move/close").position);
		Assert.False(Map.g_benableRoomMove);
		Assert.Equal(Tile.ETileState.Occupied, TileAt(24, 3).getTileState());
		Assert.Equal("o1863", Saved(24, 3).code);

		TapTile(24, 3);
		UnityEngine.Object.FindObjectOfType<HandleRoomMove>().OnClickMove();
		TestGame.RunUntil(() => false, 2);
		Assert.True(Map.g_benableRoomMove);
		TapTile(28, 3);
		TestGame.RunUntil(() => false, 3);

		Assert.False(Map.g_benableRoomMove);
		Assert.Equal(Tile.ETileType.Empty, TileAt(24, 3).getTileType());
		Assert.Null(Saved(24, 3));
		Assert.Equal("o1863", Map.GetRoomCodefromOTFrameName(TileAt(28, 3)));
		Assert.Equal("o1863", Saved(28, 3).code);
		NoErrors();
	}

	[Fact]
	public void ADeconstructedRoomGivesBackHalfItsPriceAndFreesItsTile()
	{
		string saved = TestGame.StartOnShipView();
		int research = HUDdisplay.g_iResearch;

		TapTile(24, 3);
		MainMenu().OnClickInfo();
		TestGame.RunUntil(() => false, 2);
		UnityEngine.Object.FindObjectOfType<SpecialRoomScreenInfoAction>().OnClickDeconstruct();
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(UIController.EUIState.DeconstructionScreen, State());
		Assert.Equal("Command Center", Label("DeconstructionScreenInfo/CenterAnchor/Text-RoomName"));
		UnityEngine.Object.FindObjectOfType<DeconstructionScreenMenuAction>().OnClickDeconstruction();
		TestGame.RunUntil(() => false, 3);

		// a Command Center costs 100 research and 100 power
		Assert.Equal(research + 50, HUDdisplay.g_iResearch);
		Assert.Equal(Tile.ETileType.Empty, TileAt(24, 3).getTileType());
		Assert.Null(Saved(24, 3));
		Assert.Equal(0, (int)Map.m_pszRoomcount["o1863"]);

		// the crew quarters a new game starts with go the same way (they cost 150 command), and
		// neither room comes back at the next start
		int command = HUDdisplay.g_iCommand;
		TapTile(26, 3);
		MainMenu().OnClickInfo();
		TestGame.RunUntil(() => false, 2);
		UnityEngine.Object.FindObjectOfType<RoomScreenInfoMenuAction>().OnClickRoomDestruct();
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(UIController.EUIState.DeconstructionScreen, State());
		UnityEngine.Object.FindObjectOfType<DeconstructionScreenMenuAction>().OnClickDeconstruction();
		TestGame.RunUntil(() => false, 3);
		Assert.Equal(command + 75, HUDdisplay.g_iCommand);
		Assert.Null(Saved(26, 3));
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));
		Assert.Null(TileAt(26, 3).m_ptrICurrentRoom);
		Assert.Null(TileAt(24, 3).m_ptrICurrentRoom);
		Assert.Null(Saved(26, 3));
		Assert.Equal(command + 75, HUDdisplay.g_iCommand);
		NoErrors();
	}

	[Fact]
	public void ADamagedRoomIsRepairedForItsPriceAndWorksAgainWhenTheRepairIsSpedUp()
	{
		TestGame.StartOnShipView();
		Tile center = TileAt(24, 3);
		// a lost red alert damages rooms
		Hashtable damage = new Hashtable();
		damage.Add("damagedRoomsTile", new System.Collections.Generic.List<Tile> { center });
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_DAMAGEDROOMS, damage);
		int command = HUDdisplay.g_iCommand;

		TapTile(24, 3);
		Assert.Equal("COMMAND CENTER - LEVEL 1", Label("MainMenuPanel/Anchor - Bottom/PanelDamage/lbl_RoomName"));
		MainMenu().OnClickRoomRepair();
		TestGame.RunUntil(() => false, 2);
		Assert.True(TestGame.Shows("REPAIR CONFIRMATION"));
		Press("OnClickRepairInitate");

		Assert.Equal(Tile.ETileState.Repairing, center.getTileState());
		Assert.Equal(command - 50, HUDdisplay.g_iCommand);
		Assert.Equal(center.TileStateToTaskNameCode(), Saved(24, 3).TaskName);
		Assert.True(Wait(() => center.getAssignedAvatar() != null && center.getAssignedAvatar().GetCurrentOccupiedTile() == center, 30));
		TapTile(24, 3);
		UnityEngine.Object.FindObjectOfType<HandleRoomMove>().OnClickRepairSpeeUp();
		TestGame.RunUntil(() => false, 2);
		Press("OnClickRepairingSpeedUppopUpyes");
		TestGame.RunUntil(() => false, 5);

		Assert.Equal(Tile.ETileState.Occupied, center.getTileState());
		Assert.Equal(9, HUDdisplay.g_iDilithium);
		NoErrors();
	}

	/// The expansion popup's text and price at its path.
	static string Expansion(string path)
	{
		return Label("PopUpPanel/Anchor - Center/PopupTypeExpansion(Clone)/InsufficientFund_Center/lbl_Expansion/" + path);
	}

	[Fact]
	public void AnExpansionChargesItsPriceOpensItsTilesAndIsReplayedOnTheNextStart()
	{
		string saved = TestGame.StartOnShipView();
		HUDdisplay.g_iResearch = 1000;
		// the first expansion is the ship as built: it costs nothing and opens no new tile
		TapTile(23, 3);
		Assert.Equal("Your current Expansion Level is 1.", Expansion("lbl_currentLevel"));
		Press("OnClickExpandYes");
		Assert.Equal(Tile.ETileType.Expand, TileAt(23, 3).getTileType());

		TapTile(23, 3);
		Assert.Equal("Your current Expansion Level is 2.", Expansion("lbl_currentLevel"));
		Assert.Equal("600", Expansion("tex_Commd/lbl_Commd"));
		Press("OnClickExpandYes");

		Assert.Equal(4321 - 600, HUDdisplay.g_iCommand);
		Assert.Equal(1000 - 600, HUDdisplay.g_iResearch);
		Assert.Equal(Tile.ETileType.Empty, TileAt(23, 3).getTileType());
		Assert.Equal(Tile.ETileType.Expand, TileAt(20, 3).getTileType());
		Assert.Equal(2, int.Parse(SessionManager.SharedInstance().RetrieveHUDDetailsValue()["ExpansionLevel"].ToString()));

		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));
		TestGame.RunUntil(() => false, 10);
		Assert.Equal(Tile.ETileType.Empty, TileAt(23, 3).getTileType());
		NoErrors();
	}

	[Fact]
	public void AFixedRoomShowsItsNameAndItsCloseButtonBringsBackTheShip()
	{
		TestGame.StartOnShipView();

		TapTile(28, 1);

		Assert.Equal(UIController.EUIState.StaticRoomsMenu, State());
		Assert.Equal("BRIDGE", Label("MainMenuPanel/Anchor - Bottom/PanelStaticRooms/lbl_Crew"));
		Press("OnClickStaticRoomClose");
		Assert.Equal(UIController.EUIState.Normal, State());
		NoErrors();
	}

	[Fact]
	public void TheHolodeckUnlocksForTwentyDilithiumAndThenBuildsLikeAnyRoom()
	{
		TestGame.StartOnShipView();
		HUDdisplay.g_iDilithium = 30;

		TapRoomCard(28, 3, a => a.OnClickScience(), "o1925");
		Assert.True(TestGame.Shows("Unlock Holodeck with 20 Dilithium or by Connecting to Facebook and Liking the \"Star Trek Trexels\" page."));
		Press("OnClickHolodeckDilithiumPurchase");
		Press("OnClickHolodeckunlockDilYes");

		Assert.True(UIController.GetSharedInstance().isHolodeckUnlock);
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		Assert.True(SessionManager.SharedInstance().GetHolodeckUnlockStatus());
		Build(28, 3, a => a.OnClickScience(), "o1925");
		Assert.Equal(Tile.ETileState.Constructing, TileAt(28, 3).getTileState());
		Assert.Equal("o1925", Saved(28, 3).code);
		NoErrors();
	}

	static Touch Finger(int id, float x, float y, TouchPhase phase, float dx = 0f)
	{
		Touch touch = new Touch();
		touch.fingerId = id;
		touch.position = new Vector2(x, y);
		touch.deltaPosition = new Vector2(dx, 0f);
		touch.phase = phase;
		return touch;
	}

	[Fact]
	public void TwoFingersSpreadingZoomInAndADragPansTheShipWithinItsBounds()
	{
		TestGame.StartOnShipView();
		Camera camera = Camera.main;
		float size = camera.orthographicSize;

		EngineHost.QueueTouch(Finger(0, 400, 300, TouchPhase.Began), Finger(1, 600, 300, TouchPhase.Began));
		EngineHost.QueueTouch(Finger(0, 300, 300, TouchPhase.Moved, -100), Finger(1, 700, 300, TouchPhase.Moved, 100));
		EngineHost.QueueTouch(Finger(0, 300, 300, TouchPhase.Ended), Finger(1, 700, 300, TouchPhase.Ended));
		TestGame.RunUntil(() => false, 4);
		Assert.Equal(size / 2, camera.orthographicSize, 1);

		float x = camera.transform.position.x;
		EngineHost.QueueTouch(Finger(0, 512, 300, TouchPhase.Began));
		EngineHost.QueueTouch(Finger(0, 412, 300, TouchPhase.Moved, -100));
		EngineHost.QueueTouch(Finger(0, 412, 300, TouchPhase.Ended));
		TestGame.RunUntil(() => false, 4);
		// the ship follows the finger: the view moves the other way, by the finger's path in the world
		float worldPerPixel = 2 * camera.orthographicSize / Screen.height;
		Assert.Equal(x + 100 * worldPerPixel, camera.transform.position.x, 1);

		// long drags stop at the ship's edge
		for (int i = 0; i < 2; i++)
		{
			EngineHost.QueueTouch(Finger(0, 900, 300, TouchPhase.Began));
			EngineHost.QueueTouch(Finger(0, 100, 300, TouchPhase.Moved, -800));
			EngineHost.QueueTouch(Finger(0, 100, 300, TouchPhase.Ended));
			TestGame.RunUntil(() => false, 4);
		}
		Assert.Equal(3800, camera.transform.position.x, 1);
		NoErrors();
	}

	[Fact]
	public void AnOfficerDoneWithHisHourAtHisPostTakesAQuickTaskInAFreeRoomAndATapCollectsItsReward()
	{
		TestGame.StartOnShipView();
		Tile center = TileAt(24, 3);
		// the captain's hour at his post runs out, and he takes the free Command Center for a quick task
		Avatar worker = Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain);
		Assert.True(Wait(() => worker.GetQuickTaskTimer() != null, 10));
		Assert.Equal(3600000f, worker.GetQuickTaskTimer().GetDuration());
		Elapse(worker.GetQuickTaskTimer(), 3600);
		Assert.True(Wait(() => worker.GetQuickTaskTile() == center, 5), string.Join("\n", EngineHost.Exceptions));
		Assert.NotNull(worker.GetQuickTask());
		Assert.NotNull(worker.GetSpeechBubble());
		// one production cycle later the reward lies in the room
		Elapse(worker.GetQuickTaskRingTimer(), 180);
		Assert.True(Wait(() => Map.GetSharedInstance().CheckQuicktaskRewards(center), 5));
		int command = HUDdisplay.g_iCommand;

		TapTile(24, 3);

		Assert.Equal(command + 20, HUDdisplay.g_iCommand);
		Assert.False(Map.GetSharedInstance().CheckQuicktaskRewards(center));
		Assert.Null(worker.GetQuickTask());
		NoErrors();
	}

	// ---- rules the rooms rest on ----

	[Fact]
	public void TheBuildMenuRefusesARoomTooDearAndOneWithNoFreeCrew()
	{
		TestGame.StartOnShipView();
		// crew quarters cost 150 command
		HUDdisplay.g_iCommand = 100;
		TapRoomCard(28, 3, a => a.OnClickPersonnel(), "o1922");
		Assert.True(TestGame.Shows("You don't have enough resouces to place Room."));
		Press("OnClickOKpopup");
		HUDdisplay.g_iCommand = 4321;

		// a second Command Center needs a free crew member to build it; the ship's one works the first
		AssignCommandCenter();
		Build(28, 3, a => a.OnClickOperations(), "o1863");
		Assert.True(Wait(() => TestGame.Shows("FREE CREW REQUIRED"), 3));
		Assert.Equal(Tile.ETileType.Empty, TileAt(28, 3).getTileType());
		Assert.Null(Saved(28, 3));
		Assert.Equal(4321, HUDdisplay.g_iCommand);
		NoErrors();
	}

	[Fact]
	public void AnExpansionWaitsForItsLevelAndItsPrice()
	{
		TestGame.StartOnShipView();
		TapTile(23, 3);
		Press("OnClickExpandYes");

		// the second expansion opens at level 2 and costs 600 research
		HUDdisplay.g_icurrentLevel = 1;
		TapTile(23, 3);
		Assert.True(TestGame.Shows("You have to reach Level 2 to Unlock."));
		Press("OnClickPopUpOK");
		HUDdisplay.g_icurrentLevel = 3;
		TapTile(23, 3);
		Assert.True(TestGame.Shows("You don't have enough resources to Expand the Buildable Area!"));
		Assert.Equal("100", Expansion("tex_reserch/lbl_Research"));
		Press("OnClickPopUpOK");

		Assert.Equal(Tile.ETileType.Expand, TileAt(23, 3).getTileType());
		Assert.Equal(500, HUDdisplay.g_iResearch);
		Assert.Equal(2, MapExpansions.GetSharedInstance().Expansionlevel);
		NoErrors();
	}

	[Fact]
	public void DilithiumBuysAreRefusedWithTooLittleDilithium()
	{
		TestGame.StartOnShipView();
		// the holodeck's 20 dilithium with 10
		TapRoomCard(28, 3, a => a.OnClickScience(), "o1925");
		Press("OnClickHolodeckDilithiumPurchase");
		Press("OnClickHolodeckunlockDilYes");
		Assert.True(TestGame.Shows("Please acquire more Dilithium from Store to unlock the Holodeck."));
		Assert.False(UIController.GetSharedInstance().isHolodeckUnlock);
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		NoErrors();
	}

	[Fact]
	public void ABoostIsRefusedWithNoDilithiumAndAnUpgradeBeforeItsLevel()
	{
		TestGame.StartOnShipView();
		HUDdisplay.g_iDilithium = 0;
		TapTile(24, 3);
		MainMenu().OnClickBoost();
		TestGame.RunUntil(() => false, 2);
		Assert.True(TestGame.Shows("Please purchase more Dilithium to proceed further."));
		Assert.Equal(1, TileAt(24, 3).m_bboost6Henable);
		Press("OnClickInSufficientDilithiumPopupOk");

		// a Command Center's second level needs the player's level 2
		HUDdisplay.g_icurrentLevel = 1;
		MainMenu().OnClickRoomUpgrade();
		TestGame.RunUntil(() => false, 2);
		UnityEngine.Object.FindObjectOfType<SpecialRoomScreenInfoAction>().OnClickUpgrade();
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(Tile.ETileState.Occupied, TileAt(24, 3).getTileState());
		Assert.Equal(4321, HUDdisplay.g_iCommand);
		Assert.True(PopUp.g_PopupExists);
		NoErrors();
	}
}
