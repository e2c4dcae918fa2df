using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// Assignments and levels (jobs D1-D3), from the ship view of a saved game past the opening mission:
/// the assignments list opened from the HUD, a row tapped and accepted; an assignment whose goal is
/// met shown complete and its reward claimed; XP reaching the next level's points gives a level-up
/// and its income. Then the rules they rest on: which assignments show, when a completion popup
/// waits, which levels bring the rate prompt.
public class AssignmentJobTests
{
	static bool PopupOpen()
	{
		return UIController.GetSharedInstance().GetAssignmentInitiatePopup();
	}

	/// A saved game (TestGame.NewSavedGame) with a training room built at (28,3) and the given XP,
	/// started up to the ship view.
	static string StartWithATrainingRoom(int xp)
	{
		string saved = TestGame.NewSavedGame();
		Tile tile = Map.m_pszTileArray.Find(t => t.getRow() == 28 && t.getCol() == 3);
		tile.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1921");
		SessionManager.SharedInstance().AddPlacedObject(tile);
		HUDdisplay.g_iXP = xp;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		return saved;
	}

	[Fact]
	public void TheListShowsTheLevelsAssignmentsAndAcceptingOneSavesIt()
	{
		string saved = TestGame.StartOnShipView();
		UIController.GetSharedInstance().m_ptrMainMenu.GetComponent<MainMenuAction>().OnClickAssignments();
		Run(() => TestGame.Shows("Build a training room"), 5);
		Assert.Equal(UIController.EUIState.AssignmentsScreen, UIController.GetSharedInstance().GetCurrentUIState());
		// an assignment whose parent is not done yet is not listed
		Assert.False(TestGame.Shows("Train an officer"));

		Tap(GameObject.Find("GameUI/Camera/Anchor/AssignmentsScreen/Center Anchor/DraggablePanel/Assignmente287"));
		Run(PopupOpen, 5);
		Assert.True(TestGame.Shows("Build a training room."));
		Assert.True(TestGame.Shows("REQUIREMENTS"));
		Click(AssignmentPopup + "/Right/btn_Accept");
		Run(() => !PopupOpen(), 5);
		Assert.False(UIController.GetSharedInstance().m_ptrAssignmentsPanel.activeSelf);
		Assert.True(AssignmentManager.GetSharedInstance().isAccepted("e287"));
		Assert.Empty(EngineHost.Exceptions);

		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Assert.True(AssignmentManager.GetSharedInstance().isAccepted("e287"));
	}

	[Fact]
	public void AMetGoalShowsTheAssignmentCompleteAndItsRewardIsPaidAndSaved()
	{
		string saved = StartWithATrainingRoom(0);
		// the training room stands, so the first assignment shows complete shortly after the start
		Wait(PopupOpen, 4);
		Assert.True(TestGame.Shows("ASSIGNMENT COMPLETE"));
		Assert.True(TestGame.Shows("REWARDS"));

		Click(AssignmentPopup + "/Right/btn_Accept");
		Wait(() => HUDdisplay.g_iCommand == 4321 + 50, 8);
		Assert.Equal(20, HUDdisplay.g_iXP);
		Assert.True(TestGame.Shows("4371"));
		Assert.Contains("e287", SessionManager.SharedInstance().GetCompletedAssignments().Keys.Cast<string>());
		// the assignment that follows it is listed now
		Assert.Contains(AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(3), a => a.code == "e31");
		Assert.Empty(EngineHost.Exceptions);

		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Assert.Equal(4371, HUDdisplay.g_iCommand);
		Assert.True(UIController.GetSharedInstance().m_pszAssignmentsData.Find(a => a.code == "e287").isCompleted);
	}

	[Fact]
	public void XpReachingTheNextLevelsPointsLevelsUpAndPaysTheLevelsIncome()
	{
		string saved = StartWithATrainingRoom(590);
		Wait(PopupOpen, 4);
		Click(AssignmentPopup + "/Right/btn_Accept");
		// the reward's 20 XP make 610 of the 600 level 3 asks
		Wait(() => HUDdisplay.g_icurrentLevel == 4, 8);
		Wait(() => TestGame.Shows("Level 4"), 4);
		// level 3's income (300 of each, 1 dilithium) is paid when the level-up screen closes
		Wait(() => HUDdisplay.g_iCommand == 4321 + 50 + 300, 10);
		Assert.Equal(500 + 300, HUDdisplay.g_iResearch);
		Assert.Equal(10 + 1, HUDdisplay.g_iDilithium);
		Assert.False(UIController.GetSharedInstance().g_ptrRateTheAppPanel.activeSelf);
		Assert.Empty(EngineHost.Exceptions);

		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Assert.Equal(4, HUDdisplay.g_icurrentLevel);
		Assert.Equal(610, HUDdisplay.g_iXP);
	}
}

/// How the player drives the game in the job tests: taps, button clicks, each followed by a moment
/// of real time as before a player's next touch (the game's timers count real time), and lookups
/// of what the game shows.
public static class JobPlayer
{
	public const string AssignmentPopup = "GameUI/Camera/Anchor/PopUpPanel/Anchor - Center/AssignmentInitiatePopup(Clone)";

	public static void Run(Func<bool> condition, int maxFrames)
	{
		Assert.True(TestGame.RunUntil(condition, maxFrames), string.Join("\n", EngineHost.Exceptions));
	}

	/// Runs frames until the condition holds, for at most the given seconds of real time: the
	/// game's timers count real time.
	public static void Wait(Func<bool> condition, double seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!TestGame.RunUntil(condition, 1) && DateTime.Now < end)
		{
		}
		Assert.True(condition(), string.Join("\n", EngineHost.Exceptions));
	}

	/// A moment of play at 30 frames a second of real time, as between a player's touches.
	public static void Settle()
	{
		for (int i = 0; i < 6; i++)
		{
			Thread.Sleep(33);
			EngineHost.RunFrame();
		}
	}

	/// A tap on the screen point where a UI object is.
	public static void Tap(GameObject target)
	{
		Vector3 point = UIController.camera_nui.WorldToScreenPoint(target.transform.position);
		EngineHost.QueueClick(new Vector2(point.x, point.y));
		Settle();
	}

	/// A click on the button at a path, as the kit delivers it.
	public static void Click(string path)
	{
		Click(GameObject.Find(path));
	}

	/// A click on the button at a path below an object.
	public static void Click(GameObject root, string path)
	{
		Click(root.transform.FindChild(path).gameObject);
	}

	/// A click on a button.
	public static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		Settle();
	}

	/// The object at a path from the scene's root, or null: the lookup makes no placeholder.
	public static GameObject Existing(string path)
	{
		string[] names = path.Split('/');
		GameObject found = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == names[0] && go.transform.parent == null);
		for (int i = 1; i < names.Length && found != null; i++)
		{
			Transform child = null;
			foreach (Transform t in found.transform)
			{
				if (t.name == names[i])
				{
					child = t;
				}
			}
			found = child != null ? child.gameObject : null;
		}
		return found;
	}

	/// The popup the game showed last (the last child of the popups' panel), or null.
	public static GameObject Popup()
	{
		Transform center = Existing("GameUI/Camera/Anchor/PopUpPanel/Anchor - Center").transform;
		return center.childCount > 0 ? center.GetChild(center.childCount - 1).gameObject : null;
	}

	/// The popup of that name the game shows (a child of the popups' panel), or null.
	public static GameObject Popup(string name)
	{
		return Existing("GameUI/Camera/Anchor/PopUpPanel/Anchor - Center/" + name);
	}
}
