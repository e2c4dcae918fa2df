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
