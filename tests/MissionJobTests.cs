using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// A star system's missions from the star map of a saved game whose second sector is explored:
/// Tau Ceti probed, its episode won or lost at its away mission's node, its red alert won or lost
/// (the challenge played to success or failure), its timed mission with chosen officers, the system
/// finished.
public class MissionJobTests
{
	[Fact]
	public void AWonRedAlertIsSavedAsFinishedAndTheSystemMovesToItsNextTask()
	{
		STChallenge challenge = EngageTauCetiRedAlert();
		ExplorationMapMenuAction tau = StarSystem("Tau Ceti");
		Assert.True(TestGame.Shows("START MISSION"));
		CombatScreen().OnClickStartChallenge();
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());

		PlayCharacterCombat(challenge, 15);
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
		CombatScreen().OnClickStartChallenge();
		// the player collects nothing: the enemy's hits take both officers down (4 hits, 2 s apart)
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

	/// A saved game whose second sector is explored and two officers are in reserve, at the star
	/// map with Tau Ceti probed and its episode and red alert done (raised as they end): its
	/// mission is next.
	static ExplorationMapMenuAction TauCetiAtItsMission()
	{
		string saved = StartWithSectorTwoExplored();
		foreach (string code in new[] { "o1833", "o1835" })
		{
			SessionManager.SharedInstance().SaveReservedOfficer(Avatar.GetAvatarByOfficerCode(code));
		}
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		OpenStarMap();
		ExplorationMapMenuAction tau = ProbeTauCeti();
		Hashtable episodeDone = new Hashtable();
		episodeDone["Episode"] = tau.GetCurrentTask();
		episodeDone["Success"] = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EPISODE_COMPLETED, episodeDone);
		Hashtable alertDone = new Hashtable();
		alertDone["RedAlert"] = tau.GetCurrentTask();
		alertDone["Success"] = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REDALERT_COMPLETED, alertDone);
		Settle();
		Assert.IsType<MissionInfo>(tau.GetCurrentTask());
		return tau;
	}

	[Fact]
	public void AMissionWithTwoChosenOfficersReportsAfterItsTimeAndItsRewardFinishesTheSystem()
	{
		ExplorationMapMenuAction tau = TauCetiAtItsMission();
		Click(tau.gameObject);
		Assert.True(TestGame.Shows("Send officers to survey the nebula."));
		Tap(Existing("GameUI/Camera/Anchor/StartMission/Anchor - Right/btn_Accept"));
		Mission mission = MissionControl.SharedInstance().m_pszMissionList[0];
		Assert.Equal(2, mission.GetMissionOfficers().Count);
		Tap(Existing("GameUI/Camera/Anchor/MissionInfo/BottomAnchor/Menu/Engage"));
		// engage waits for its two officers
		Assert.Equal(ESystemStatus.MISSION_READY, tau.GetSystemStatus());
		foreach (MissionOfficers card in mission.GetMissionOfficers())
		{
			Tap(card.infoItem);
		}
		Assert.True(TestGame.Shows("SELECTED OFFICERS: 2/2"));
		int power = HUDdisplay.g_iPower;
		Tap(Existing("GameUI/Camera/Anchor/MissionInfo/BottomAnchor/Menu/Engage"));
		Assert.Equal(ESystemStatus.MISSION_ACTIVE, tau.GetSystemStatus());
		Assert.Equal(power - 50, HUDdisplay.g_iPower);
		Assert.Equal("InProgress", SessionManager.SharedInstance().GetExplorationMissionStatus("o1600")["Status"].ToString());

		// 600 s of the mission's cost time make a 10 s timer
		Wait(() => tau.GetSystemStatus() == ESystemStatus.REPORT_READY, 12);
		Click(tau.gameObject);
		Assert.True(TestGame.Shows("The survey is complete.\n1 Science skill points awarded to officers."));
		int science = Avatar.GetAvatarByOfficerCode("o1833").GetOfficerInfo().Science;
		Tap(Existing("GameUI/Camera/Anchor/MissionSuccess/Anchor - Right/btn_Accept"));
		Assert.Equal(science + 1, Avatar.GetAvatarByOfficerCode("o1833").GetOfficerInfo().Science);
		UIController.GetSharedInstance().m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>().OnClickCollect();
		Settle();

		// the mission was the system's last task
		Assert.Equal(ESystemStatus.COMPLETE, tau.GetSystemStatus());
		Assert.Equal("RewardRecieved", SessionManager.SharedInstance().GetExplorationMissionStatus("o1600")["Status"].ToString());
		// its VIP comes aboard, owned with its introduction to play, and brings its linked VIP
		Assert.True(Avatar.GetAvatarByOfficerCode("o1851").GetVip());
		Hashtable officers = SessionManager.SharedInstance().GetOfficerDetailsSession();
		Assert.True(((Hashtable)officers["OwnedVIPCodes"]).ContainsKey("o1851"));
		Assert.True(((Hashtable)officers["OwnedVIPCodes"]).ContainsKey("o1852"));
		Assert.Equal(new object[] { "o1851" }, ((ArrayList)officers["InIntroMissionVIPsOfficers"]).ToArray());
		Assert.Equal(new object[] { "o1852" }, ((ArrayList)((Hashtable)officers["UnlockedVIPsOfficers"])["oc71"]).ToArray());
		int research = HUDdisplay.g_iResearch;
		Wait(() => HUDdisplay.g_iResearch >= research + 150, 15);
		Click(tau.gameObject);
		Assert.Equal(UIController.EUIState.ExplorationSystemCompleted, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnAwayTeamBeamsDownExploresThePlanetsNodesAndBringsItsOfficerRewardHome()
	{
		StartWithSectorTwoExplored();
		ExplorationMapMenuAction kepler = ProbeSystem("Kepler");
		Click(kepler.gameObject);
		Assert.True(TestGame.Shows("Beam down to the outpost on Kepler IV."));
		Tap(Existing("GameUI/Camera/Anchor/StartAwayMission/Anchor - Right/btn_Accept"));
		// the cutscene plays, then the mission's intro runs its 5 s to the away team's screen
		Wait(() => UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.AwayMissionCharacterSelectionScreen, 7);
		AwayMission mission = AwayMissionControl.SharedInstance().GetCurrentAwayMission();
		BeamDownAndExploreKeplerIV(mission);
		Wait(() => mission.m_CurrentState == EAwayMissionStates.AwayMissionComplete, 3);
		Assert.True(TestGame.Shows("The outpost is secured."));
		Tap(Existing("GameUI/Camera/Anchor/AwayMissionFail/Anchor - Right/btn_Accept"));
		Assert.Null(AwayMissionControl.SharedInstance().GetCurrentAwayMission());
		Assert.IsType<OfficerStoryInfo>(kepler.GetCurrentTask());
		Assert.NotNull(Avatar.GetAvatarByOfficerCode("o1850"));
		Assert.NotNull(SessionManager.SharedInstance().GetFinishedChallengesList()["oc13-o1400"]);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// From the away team's screen of the Kepler IV away mission: beamed down to the gate
	/// (BeamDownToKeplerIVsGate), its challenge won, the gate's success log accepted.
	static void BeamDownAndExploreKeplerIV(AwayMission mission)
	{
		STChallenge challenge = BeamDownToKeplerIVsGate(mission);
		EnergyScreen().StartButton();
		PlayEnergyChallenge(challenge, 10);
		Assert.Equal(EChallengeState.SUCCESS, challenge.GetState());
		Wait(() => mission.m_CurrentState == EAwayMissionStates.PopUp, 3);
		Assert.True(TestGame.Shows("The gate is open."));
		Tap(Existing("GameUI/Camera/Anchor/CaptainsLog/Anchor - Right/btn_Accept"));
	}

	/// From the away team's screen of the Kepler IV away mission: the mission's ranks engaged and
	/// beamed down, the landing story tapped through, the landing site's log read, the
	/// gate's dialogue and log read to its challenge's start overlay. Returns the challenge.
	static STChallenge BeamDownToKeplerIVsGate(AwayMission mission)
	{
		Settle();
		Settle();
		Settle();
		// the mission's ranks (captain, engineer, security) are chosen; engage beams them down
		Tap(GameObject.Find("GameUI/Camera/Anchor/AwayMissionCharacterSelectionScreen/BottomAnchor/btn_Accept"));
		Wait(() => mission.m_CurrentState == EAwayMissionStates.StartStory, 5);
		TapThrough(() => mission.m_CurrentState == EAwayMissionStates.PlanetaryBackground, 40);

		Transform map = GameObject.Find("PlanetBackground").transform;
		Assert.False(map.FindChild("o1411").gameObject.activeSelf);
		ExploreNode(mission, map.FindChild("o1410"));
		Assert.True(map.FindChild("o1411").gameObject.activeSelf);
		ExploreNode(mission, map.FindChild("o1411"));
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		return challenge;
	}

	/// Taps a node of the away mission's map and reads its dialogue and log through to the log's
	/// accept.
	static void ExploreNode(AwayMission mission, Transform node)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(node.position);
		EngineHost.QueueClick(new Vector2(point.x, point.y));
		Settle();
		TapThrough(() => mission.m_CurrentState == EAwayMissionStates.PopUp, 20);
		Tap(Existing("GameUI/Camera/Anchor/CaptainsLog/Anchor - Right/btn_Accept"));
	}

	/// Tau Ceti probed from the star map and its episode played (PlayTauCetiEpisode). Returns the
	/// away mission.
	static AwayMission PlayTauCetiEpisodeToItsAwayMission()
	{
		StartWithSectorTwoExplored();
		return PlayTauCetiEpisode(ProbeTauCeti());
	}

	/// Tau Ceti's episode played from the star map (its log, its story and its diplomacy challenge
	/// won) to its away mission's team screen. Returns the away mission.
	static AwayMission PlayTauCetiEpisode(ExplorationMapMenuAction tau)
	{
		Click(tau.gameObject);
		Assert.True(TestGame.Shows("A Saurian vessel hails your ship."));
		Assert.Equal("TAU CETI", Existing("GameUI/Camera/Anchor/StartEpisode/Anchor - Left/Text_PlanetName").GetComponent<UILabel>().text);
		Tap(Existing("GameUI/Camera/Anchor/StartEpisode/Anchor - Right/btn_Accept"));
		// the cutscene, then the episode's intro runs its 5 s to the captain's log
		Wait(() => Existing("GameUI/Camera/Anchor/CaptainsLog") != null, 7);
		Assert.True(TestGame.Shows("Captain's log. We answer a hail from a Saurian vessel."));
		Tap(Existing("GameUI/Camera/Anchor/CaptainsLog/Anchor - Right/btn_Accept"));

		// the story scene is tapped through to the diplomacy challenge, which is won
		TapThrough(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != null, 40);
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		Assert.Equal("o1202", challenge.GetChallengeInfo().code);
		TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		EnergyScreen().StartButton();
		PlayEnergyChallenge(challenge, 10);
		Assert.Equal(EChallengeState.SUCCESS, challenge.GetState());

		// the away mission comes next
		Wait(() => UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.AwayMissionCharacterSelectionScreen, 7);
		return AwayMissionControl.SharedInstance().GetCurrentAwayMission();
	}

	[Fact]
	public void AnEpisodeWithoutAnAwayMissionOpensItsCaptainsLogAfterItsCutscene()
	{
		MenuJobTests.ShipView();
		// the opening episode, a challenge alone, started as the cheat screen's row starts it
		EpisodesInfo raid = MainDriver.GetSharedInstance().g_AllEpisodes.Find(e => e.code == "o1120");
		EpisodeControl.SharedInstance().StartEpisode(raid, null, string.Empty, string.Empty, string.Empty);
		Tap(Existing("GameUI/Camera/Anchor/StartEpisode/Anchor - Right/btn_Accept"));
		Wait(() => EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType == Episode.PopupType.Captains_Log, 7);
		Assert.True(TestGame.Shows("Captain's log. On our first patrol, sensors detect four raider ships closing in."));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnEpisodePlaysItsLogStoryChallengeAndAwayMissionInTurnAndMovesTheSystemOn()
	{
		AwayMission mission = PlayTauCetiEpisodeToItsAwayMission();
		ExplorationMapMenuAction tau = StarSystem("Tau Ceti");
		BeamDownAndExploreKeplerIV(mission);
		// in an episode the away mission ends with its map; the episode shows the result
		Wait(() => EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType == Episode.PopupType.Episode_Success, 3);
		Assert.True(TestGame.Shows("The Saurians agree to talk."));
		Tap(Existing("GameUI/Camera/Anchor/EpisodeSuccess/Anchor - Right/btn_Accept"));
		Assert.Null(EpisodeControl.SharedInstance().GetCurrentEpisode());
		Assert.IsType<RedAlertInfo>(tau.GetCurrentTask());
		Assert.NotNull(SessionManager.SharedInstance().GetFinishedChallengesList()["oc11-o1121"]);
		Assert.Equal("o1300", SessionManager.SharedInstance().GetQuadrantSystemStatus("o1552")["systemCurrentTaskCode"].ToString());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ALostNodeChallengeEndsTheEpisodeWithItsFailurePopupAndTheEpisodeWaitsToBePlayedAgain()
	{
		AwayMission mission = PlayTauCetiEpisodeToItsAwayMission();
		ExplorationMapMenuAction tau = StarSystem("Tau Ceti");
		STChallenge challenge = BeamDownToKeplerIVsGate(mission);
		EnergyScreen().StartButton();
		// the player collects nothing: the enemy's 3 hits, 2 s apart in real time, fill the damage
		// bar, then the failure banner plays its 2.4 s (72 frames): 8.4 s at 30 frames a second
		Wait(() => challenge.GetState() == EChallengeState.FAILURE, 12);
		// the loss ends the away mission and the episode shows its failure in the same frame
		Assert.Null(AwayMissionControl.SharedInstance().GetCurrentAwayMission());
		Assert.Equal(Episode.PopupType.Episode_Fail, EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType);
		Assert.True(TestGame.Shows("The Saurians break off contact."));
		Tap(Existing("GameUI/Camera/Anchor/EpisodeFail/Anchor - Right/btn_Accept"));
		Assert.Null(EpisodeControl.SharedInstance().GetCurrentEpisode());
		Assert.IsType<EpisodesInfo>(tau.GetCurrentTask());
		Assert.Equal(ESystemStatus.MISSION_READY, tau.GetSystemStatus());
		// played again, the episode reaches its away team's screen, which shows the new mission
		Assert.NotSame(mission, PlayTauCetiEpisode(tau));
		Assert.Empty(EngineHost.Exceptions);
	}
}
