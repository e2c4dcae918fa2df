using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// A star system's missions (jobs E4-E8) from the star map of a saved game whose second sector is
/// explored: Tau Ceti probed, its episode, its red alert won or lost (the challenge played to
/// success or failure, job F1), its timed mission with chosen officers, the system finished.
public class MissionJobTests
{
	[Fact]
	public void AWonRedAlertIsSavedAsFinishedAndTheSystemMovesToItsNextTask()
	{
		STChallenge challenge = EngageTauCetiRedAlert();
		ExplorationMapMenuAction tau = StarSystem("Tau Ceti");
		Assert.True(TestGame.Shows("START MISSION"));
		EnergyScreen().StartButton();
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());

		PlayEnergyChallenge(challenge, 10);
		Assert.Equal(EChallengeState.SUCCESS, challenge.GetState());
		Run(() => Existing("GameUI/Camera/Anchor/RedAlertSuccess") != null, 100);
		Assert.True(TestGame.Shows("The boarders are captured."));
		Tap(Existing("GameUI/Camera/Anchor/RedAlertSuccess/Anchor - Right/btn_Accept"));

		Assert.Null(RedAlertControl.SharedInstance().GetCurrentRedAlert());
		Assert.Equal(UIController.EUIState.ExplorationMap, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.Equal(40, HUDdisplay.g_iXP);
		Assert.IsType<MissionInfo>(tau.GetCurrentTask());
		Hashtable finished = (Hashtable)((ArrayList)SessionManager.SharedInstance().GetFinishedChallengesList()["oc12-o1300"])[0];
		Assert.Equal("o1552", finished["challengeSystemCode"].ToString());
		Assert.Equal("o1600", SessionManager.SharedInstance().GetQuadrantSystemStatus("o1552")["systemCurrentTaskCode"].ToString());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ALostRedAlertDamagesARoomAndTheAlertWaitsToBePlayedAgain()
	{
		STChallenge challenge = EngageTauCetiRedAlert();
		ExplorationMapMenuAction tau = StarSystem("Tau Ceti");
		EnergyScreen().StartButton();
		// the player collects nothing: the enemy's hits fill the damage bar (3 hits, 2 s apart)
		Wait(() => challenge.GetState() == EChallengeState.FAILURE, 12);
		Wait(() => Existing("GameUI/Camera/Anchor/RedAlertFailure") != null, 5);
		Assert.True(TestGame.Shows("The boarders escape."));
		Assert.True(TestGame.Shows("1 Room Damaged"));
		Tile commandCenter = Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3);
		Assert.Equal(Tile.ETileState.Damaged, commandCenter.getTileState());

		Tap(Existing("GameUI/Camera/Anchor/RedAlertFailure/RightPanel/btn_Exit"));
		Assert.Null(RedAlertControl.SharedInstance().GetCurrentRedAlert());
		Assert.IsType<RedAlertInfo>(tau.GetCurrentTask());
		Assert.Equal(ESystemStatus.MISSION_READY, tau.GetSystemStatus());
		Assert.Equal(0, HUDdisplay.g_iXP);
		Assert.Empty(EngineHost.Exceptions);
	}
}
