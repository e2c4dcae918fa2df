using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// The ship and its rooms (jobs B1-B15), from the ship view of a saved game (a Command Center on
/// tile (24,3), level 3, 4321 command, 10 dilithium): taps on tiles and build-menu cards queued
/// through the engine, the handlers the panels' buttons name, and what the game saves and shows.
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

	/// Clicks the shown button that runs the handler (a popup's YES, NO, OK).
	public static void Press(string handler)
	{
		UIButton button = UnityEngine.Object.FindObjectsOfType<UIButton>().Last(b => b.onClick.Any(d => d.methodName == handler));
		button.gameObject.SendMessage("OnClick");
		TestGame.RunUntil(() => false, 2);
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

	/// Crew quarters on (25,3), built (1 s) and its crew member come out.
	public static void BuildCrewQuarters()
	{
		Build(25, 3, a => a.OnClickPersonnel(), "o1922");
		Assert.True(Wait(() => CharacterControl.SharedInstance().m_pszCrewAvatarList.Count == 1, 10), string.Join("\n", EngineHost.Exceptions));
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

	// ---- B1 ----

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

	// ---- B3 ----

	[Fact]
	public void ARoomBuiltFromTheMenuCostsItsPriceIsSavedAndComesBackOnTheNextStart()
	{
		string saved = TestGame.StartOnShipView();

		Build(25, 3, a => a.OnClickPersonnel(), "o1922");

		Assert.Equal(Tile.ETileState.Constructing, TileAt(25, 3).getTileState());
		Assert.Equal(4321 - 150, HUDdisplay.g_iCommand);
		Assert.Equal("o1922", Saved(25, 3).code);
		// crew quarters take a second, then a crew member comes out of them
		Assert.True(Wait(() => CharacterControl.SharedInstance().m_pszCrewAvatarList.Count == 1, 10));
		Assert.Equal(Tile.ETileState.Occupied, TileAt(25, 3).getTileState());

		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));
		Assert.Equal("o1922", Map.GetRoomCodefromOTFrameName(TileAt(25, 3)));
		Assert.True(TestGame.Shows((4321 - 150).ToString()));
		NoErrors();
	}

	// ---- B4 ----

	[Fact]
	public void ASpeedUpWithDilithiumFinishesAConstructionAtOnce()
	{
		TestGame.StartOnShipView();
		BuildCrewQuarters();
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
		NoErrors();
	}
}
