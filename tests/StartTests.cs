using UnityEngine;
using Xunit;

/// The start: from the loader scene's objects through the loading sequence, as start/ runs it. A
/// first start, through the captain's log to the intro challenge, is in ChallengeTests; with the
/// server stand-in down, see StartJobTests.
public class StartTests
{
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
