using System.Collections;
using UnityEngine;
using Xunit;

/// Achievements, from the ship view of a saved game: the achievements screen with each
/// achievement's progress, two earned (a level reached, counted at the next start, then a room
/// built) with their completion panels one after the other, kept in the saved game; and Google Play
/// games, where the player stays signed out and no achievements screen of the service opens.
public class AchievementJobTests
{
	static void OpenAchievements()
	{
		Screens.Hud().OnClickMenu();
		Screens.Frames();
		Screens.Script<MenuButtonAction>("MenuScreen").AchievementsClick();
		Screens.Frames();
	}

	static string Row(string code, string label)
	{
		return Screens.Label("Achievements", "DraggablePanel/" + code + "/" + label);
	}

	[Fact]
	public void AnAchievementShowsItsProgressAndOnceEarnedItsPanelAndPointsWhichTheGameKeeps()
	{
		string saved = Screens.ShipView();
		Assert.False(Screens.Panel("AchievementPanel").activeSelf);
		OpenAchievements();
		Assert.Equal(UIController.EUIState.AchievementScreen, Screens.State());
		Assert.Equal("Lieutenant", Row("o1720", "MainBar/Text_Title"));
		Assert.Equal("Reach the goal of Lieutenant.", Row("o1720", "MainBar/Text_Description"));
		Assert.Equal("0%", Row("o1720", "ProgressBox/Text_Percentage"));
		Assert.Equal("0", Screens.Label("Achievements", "LeftPanel/LeftPanel01/Text_Gained_Points"));
		Screens.Script<AchievementsMenuAction>("Achievements").OnClickBack();
		Screens.Frames();

		// level 5 reached: the achievement is counted when the game next starts
		HUDdisplay.g_icurrentLevel = 5;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		Screens.Restart(saved);
		Assert.True(TestGame.RunUntil(() => Screens.Panel("AchievementPanel").activeSelf && Screens.Label("AchievementPanel", "Title") == "Lieutenant", 600), string.Join("\n", EngineHost.Exceptions));
		// a room built, with the Command Center on board, earns the next, shown once the first's panel is done
		ShipJobTests.Build(25, 3, a => a.OnClickPersonnel(), "o1922");
		Assert.True(TestGame.RunUntil(() => Screens.Panel("AchievementPanel").activeSelf && Screens.Label("AchievementPanel", "Title") == "Chain of Command", 600), string.Join("\n", EngineHost.Exceptions));
		Assert.True(TestGame.RunUntil(() => !Screens.Panel("AchievementPanel").activeSelf, 600));

		OpenAchievements();
		Assert.Equal("100%", Row("o1720", "ProgressBox/Text_Percentage"));
		Assert.Equal("20", Screens.Label("Achievements", "LeftPanel/LeftPanel01/Text_Gained_Points"));
		Assert.Contains("o1720", SessionManager.SharedInstance().GetCompletedAchievements().ToArray());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void GooglePlayAchievementsTryToSignInAndStaySignedOutWithNoServiceScreen()
	{
		Screens.ShipView();
		OpenAchievements();
		Screens.Script<AchievementsMenuAction>("Achievements").OnClickGameCenter();
		Assert.True(MenuButtonAction.fromAchievementButton);
		Screens.Frames();
		Assert.False(MenuButtonAction.fromAchievementButton);
		Assert.False(ST_GPAchievements.showGoogleAchievementUINow);

		Screens.Script<AchievementsMenuAction>("Achievements").OnClickBack();
		Screens.Frames();
		MenuButtonAction menu = Screens.Script<MenuButtonAction>("MenuScreen");
		menu.OnClickGoogleAchievementsLogin();
		Screens.Frames();
		menu.OnClickShowGoogleAchievements();
		Screens.Frames();

		// without a network only the no-network popup shows
		TestGame.ServerUp(false);
		try
		{
			menu.OnClickGoogleAchievementsLogin();
			Screens.Frames();
			Assert.Equal(Const.NO_NETWORK_ALERT_TITLE, Screens.PopupTitle());
		}
		finally
		{
			TestGame.ServerUp(true);
		}
		Assert.Empty(EngineHost.Exceptions);
	}
}
