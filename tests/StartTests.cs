using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// The start (shared/design.md "The start"): from the loader scene's objects through the loading
/// sequence, as start/ runs it with the server stand-in up or down.
public class StartTests
{
	/// True when a label of the running game shows the text.
	public static bool Shows(string text)
	{
		return Object.FindObjectsOfType<UILabel>().Any(label => label.text == text);
	}

	[Fact]
	public void FirstStartLoadsTheGameAndBeginsTheIntroChallengeTutorial()
	{
		string saved = TestGame.Start();
		Assert.True(TestGame.RunUntil(() => Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));

		Assert.Equal(Const.g_sTotalRows * Const.g_sTotalCols, Map.m_pszTileArray.Count);
		Assert.True(File.Exists(Path.Combine(saved, "Tutorial", "TutorialSteps.plist")));
		Assert.False(SessionManager.SharedInstance().getOpeningMissionStatus());

		// a tap through the captain's log starts the intro challenge
		EngineHost.QueueClick(new Vector2(Screen.width / 2, Screen.height / 2));
		Assert.True(TestGame.RunUntil(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != null, 100));
		Assert.True(TutorialController.b_IsChallengeTutorial);
		Assert.Empty(EngineHost.Exceptions);
	}
}
