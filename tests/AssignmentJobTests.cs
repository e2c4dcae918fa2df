using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// Assignments and levels, from the ship view of a saved game past the opening mission: the
/// assignments list opened from the HUD, a row tapped and accepted; an assignment whose goal is met
/// shown complete and its reward claimed; XP reaching the next level's points gives a level-up and
/// its income. Then the rules they rest on: which assignments show, when a completion popup waits,
/// which levels bring the rate prompt.
public class AssignmentJobTests
{
	static bool PopupOpen()
	{
		return UIController.GetSharedInstance().GetAssignmentInitiatePopup();
	}

	/// A saved game (TestGame.NewSavedGame) at the level with the assignments done, started up to
	/// the ship view.
	static void StartWithAssignmentsDone(int level, params string[] codes)
	{
		string saved = TestGame.NewSavedGame();
		foreach (string code in codes)
		{
			SessionManager.SharedInstance().SaveCompletedAssignment(AssignmentManager.GetSharedInstance().GetAssignmentData(code));
		}
		HUDdisplay.g_icurrentLevel = level;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Settle();
	}

	/// A saved game (TestGame.NewSavedGame) whose captain is chosen (the first assignment), with a
	/// mess hall built at (28,3), at the given level and XP, started up to the ship view.
	static string StartWithAMessHall(int level, int xp)
	{
		string saved = TestGame.NewSavedGame();
		SessionManager.SharedInstance().SaveCompletedAssignment(AssignmentManager.GetSharedInstance().GetAssignmentData("e287"));
		Tile tile = Map.m_pszTileArray.Find(t => t.getRow() == 28 && t.getCol() == 3);
		tile.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1885");
		SessionManager.SharedInstance().AddPlacedObject(tile);
		HUDdisplay.g_icurrentLevel = level;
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
		Run(() => TestGame.Shows("Choose your captain"), 5);
		Assert.Equal(UIController.EUIState.AssignmentsScreen, UIController.GetSharedInstance().GetCurrentUIState());
		// an assignment whose parent is not done yet is not listed
		Assert.False(TestGame.Shows("Build a mess hall"));

		Tap(GameObject.Find("GameUI/Camera/Anchor/AssignmentsScreen/Center Anchor/DraggablePanel/Assignmente287"));
		Run(PopupOpen, 5);
		Assert.True(TestGame.Shows("Assign a captain to the bridge."));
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
		string saved = StartWithAMessHall(3, 0);
		// the mess hall stands, so the assignment to build it shows complete shortly after the start
		Wait(PopupOpen, 4);
		Assert.True(TestGame.Shows("ASSIGNMENT COMPLETE"));
		Assert.True(TestGame.Shows("REWARDS"));

		Click(AssignmentPopup + "/Right/btn_Accept");
		Wait(() => HUDdisplay.g_iCommand == 4321 + 50, 8);
		Assert.Equal(20, HUDdisplay.g_iXP);
		Assert.True(TestGame.Shows("4371"));
		Assert.Contains("e31", SessionManager.SharedInstance().GetCompletedAssignments().Keys.Cast<string>());
		// the assignment that follows it is listed now
		Assert.Contains(AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(3), a => a.code == "e222");
		Assert.Empty(EngineHost.Exceptions);

		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Assert.Equal(4371, HUDdisplay.g_iCommand);
		Assert.True(UIController.GetSharedInstance().m_pszAssignmentsData.Find(a => a.code == "e31").isCompleted);
	}

	[Fact]
	public void XpReachingTheNextLevelsPointsLevelsUpAndPaysTheLevelsIncome()
	{
		string saved = StartWithAMessHall(3, 590);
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

	[Fact]
	public void TheListHoldsTheAssignmentsOfReachedLevelsWhoseParentIsDone()
	{
		// Tau Ceti's exploration (e248) is done: its children of level 2 show, the level 3 one not
		StartWithAssignmentsDone(2, "e287", "e31", "e222", "e248");
		UIController.GetSharedInstance().m_ptrMainMenu.GetComponent<MainMenuAction>().OnClickAssignments();
		Settle();
		Assert.True(TestGame.Shows("Build two command centers"));
		Assert.True(TestGame.Shows("Play the episode A Message from Vrel"));
		Assert.True(TestGame.Shows("Like us on Facebook"));
		Assert.False(TestGame.Shows("Recruit an officer"));
		Assert.False(TestGame.Shows("Explore the Tau Ceti system"));
		Assert.Equal("4", GameObject.Find("GameUI/Camera/Anchor/MainMenuPanel/Anchor - Top/Panel/HudTopShape_08/Text_AssignmentNo").GetComponent<UILabel>().text);
		Assert.Contains(AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(3), a => a.code == "e69");

		// closing the list saves nothing and gives the ship back
		Click("GameUI/Camera/Anchor/AssignmentsScreen/Center Anchor/ExitBG");
		Assert.False(UIController.GetSharedInstance().m_ptrAssignmentsPanel.activeSelf);
		Assert.Empty(SessionManager.SharedInstance().GetPendingAssignments());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AcceptingAnExplorationAssignmentOpensTheStarMap()
	{
		StartWithAssignmentsDone(3, "e287", "e31", "e222");
		UIController.GetSharedInstance().m_ptrMainMenu.GetComponent<MainMenuAction>().OnClickAssignments();
		Settle();
		Tap(GameObject.Find("GameUI/Camera/Anchor/AssignmentsScreen/Center Anchor/DraggablePanel/Assignmente248"));
		Assert.True(TestGame.Shows("Explore the Tau Ceti system."));
		Click(AssignmentPopup + "/Right/btn_Accept");
		Assert.Equal(UIController.EUIState.ExplorationMap, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.Equal(1, ExplorationControl.SharedInstance().getPageNumber());
		Assert.True(AssignmentManager.GetSharedInstance().isAccepted("e248"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ALevelUpToEveryFifthLevelFromThreeBringsTheRatePrompt()
	{
		StartWithAMessHall(7, 2790);
		Wait(PopupOpen, 4);
		Click(AssignmentPopup + "/Right/btn_Accept");
		// 2810 XP pass level 7's 2800: level 8 is 3 + 5
		Wait(() => HUDdisplay.g_icurrentLevel == 8, 8);
		Wait(() => UIController.GetSharedInstance().g_ptrRateTheAppPanel.activeSelf, 15);
		Assert.Empty(EngineHost.Exceptions);
	}
}
