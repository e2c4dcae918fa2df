using System.IO;
using UnityEngine;
using Xunit;

/// The start (shared/design.md "The start"): from the loader scene's objects through the loading
/// sequence, as start/ runs it; with the server stand-in down, see PopupTests.
public class StartTests
{
	[Fact]
	public void FirstStartLoadsTheGameAndBeginsTheIntroChallengeTutorial()
	{
		string saved = TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG") && BundleDownloader.GetSharedInstance().bIsDownloadComplete, 3000), string.Join("\n", EngineHost.Exceptions));

		Assert.Equal(Const.g_sTotalRows * Const.g_sTotalCols, Map.m_pszTileArray.Count);
		Assert.True(File.Exists(Path.Combine(saved, "Tutorial", "TutorialSteps.plist")));
		Assert.False(SessionManager.SharedInstance().getOpeningMissionStatus());

		// a tap through the captain's log (read while the last bundles arrive) starts the intro challenge
		EngineHost.QueueClick(new Vector2(Screen.width / 2, Screen.height / 2));
		Assert.True(TestGame.RunUntil(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != null, 100));
		Assert.True(TutorialController.b_IsChallengeTutorial);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StartWithASavedGameReachesTheShipViewWithTheSavedRoomsOfficersAndHud()
	{
		TestGame.StartOnShipView();

		Tile restored = Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3);
		Assert.Equal("o1863", Map.GetRoomCodefromOTFrameName(restored));
		Assert.NotEmpty(CharacterControl.SharedInstance().m_pszOfficerAvatarList);
		Assert.Equal(3, HUDdisplay.g_icurrentLevel);
		Assert.True(TestGame.Shows("4321"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
