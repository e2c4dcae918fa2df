using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// Challenges and away missions (ChallengeControl, STChallenge, the scenarios, the cube manager,
/// ChallengeStory, AwayMissionControl) as the game's screens drive them: the first run's intro
/// challenge plays its story and leads the tutorial through the first shots; a combat challenge
/// played on ChallengeUI2014 is won when its enemies' health reaches zero and lost when its
/// officers' does, and says so with EVENT_CHALLENGE_COMPLETED; a paused challenge
/// (ChallengeUI2014.OnClickPause, ChallengeUI.PauseButton) stands still until it is resumed; an
/// away mission's map moves on to the next node once a node is explored.
public class ChallengeTests
{
	/// Records the events the callers of a challenge listen for.
	class Recorder : IEventListener
	{
		public readonly List<KeyValuePair<EventId, object>> Events = new List<KeyValuePair<EventId, object>>();

		public Recorder(params EventId[] types)
		{
			foreach (EventId type in types)
			{
				EventHandler.SharedInstance().AddListener(type, this);
			}
		}

		public void Event_Handler_Callback(EventId type, object data)
		{
			Events.Add(new KeyValuePair<EventId, object>(type, data));
		}

		public List<object> Of(EventId type)
		{
			return Events.Where(e => e.Key == type).Select(e => e.Value).ToList();
		}
	}

	static string s_Returning;

	/// The game started on the saved game of a player past the opening mission and the ship
	/// tutorial, at the ship's main menu.
	static void StartReturningPlayer()
	{
		if (s_Returning == null)
		{
			s_Returning = TestGame.Start();
			Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG") && BundleDownloader.GetSharedInstance().bIsDownloadComplete, 3000));
			SessionManager.SharedInstance().updateOpeningMissionStatus(true);
			SessionManager.SharedInstance().updateTutorialStatus(-1);
		}
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(s_Returning, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(dir, Path.GetRelativePath(s_Returning, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		TestGame.Start(dir);
		Assert.True(TestGame.RunUntil(() => MainDriver.g_bIsIntroMissionFinished && UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.MainMenu, 3000));
		EngineHost.Exceptions.Clear();
	}

	/// A challenge started as the game's own callers start one outside a mission (the intro
	/// challenge, a training): three of the ship's officers against the enemies, with the rules,
	/// past its opening story.
	static STChallenge StartChallenge(string challengeCode, BaseScenario rules, params string[] enemies)
	{
		List<string> characters = CharacterControl.SharedInstance().m_pszOfficerAvatarList.Take(3).Select(a => a.GetOfficerInfo().categoryCode + "-" + a.GetOfficerInfo().code).ToList();
		characters.AddRange(enemies);
		ChallengeControl.SharedInstance().StartChallenge(new ChallengeData(HashTableRetrieval.GetHashTableFromStringCode(challengeCode)), characters, 1, rules);
		MainDriver.m_bisChallenge = true;
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		Assert.True(RunTimed(() => challenge.GetState() == EChallengeState.IDLE, 1500), "the story never ended");
		return challenge;
	}

	/// The raiders of the intro challenge.
	static readonly string[] Raiders = { "oc100-o2002", "oc100-o2003", "oc100-o2004", "oc100-o2001" };

	static Hashtable Rules(params string[] keysAndValues)
	{
		Hashtable rules = new Hashtable();
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			rules.Add(keysAndValues[i], keysAndValues[i + 1]);
		}
		return rules;
	}

	static ChallengeUI2014 CombatScreen()
	{
		return UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0.GetComponent<ChallengeUI2014>();
	}

	static void Tap(Camera camera, Vector3 world)
	{
		Vector3 screen = camera.WorldToScreenPoint(world);
		EngineHost.QueueClick(new Vector2(screen.x, screen.y));
	}

	/// Taps a button of a popup. The kit's prefab keeps its buttons on the NGUI layer, which the
	/// UI camera's taps reach; the placeholder that stands for the prefab is given it.
	static void TapButton(Transform button)
	{
		button.gameObject.layer = LayerMask.NameToLayer("NGUI");
		Tap(UIController.camera_nui, button.position);
	}

	/// Plays a space combat as a player does until done, while the wall clock the game's timers
	/// count moves on (2 ms a frame): taps the cubes that come, with five attack cubes held the
	/// crosshair, and now and then an empty spot (the tutorial waits for a tap).
	static bool PlaySpaceCombat(STChallenge challenge, Func<bool> done, int maxFrames)
	{
		Transform crossHair = CombatScreen().transform.FindChild("RightAnchor/CrossHair");
		return TestGame.RunUntil(() =>
		{
			Thread.Sleep(2);
			if (Time.frameCount % 3 == 0 && challenge.GetCubeManager() != null)
			{
				GameObject cubes = GameObject.Find("ChallengeCubes");
				if (challenge.GetCubeManager().GetAttackCubesCount() >= STChallenge.CUBES_PER_ACTION)
				{
					Tap(UIController.camera_nui, crossHair.position);
				}
				else if (cubes != null && cubes.transform.childCount > 0)
				{
					Tap(Camera.main, cubes.transform.GetChild(0).position);
				}
				else if (Time.frameCount % 30 == 0)
				{
					EngineHost.QueueClick(new Vector2(10, 10));
				}
			}
			return done();
		}, maxFrames);
	}

	/// Runs frames while the wall clock the game's timers count moves on (2 ms a frame).
	static bool RunTimed(Func<bool> condition, int maxFrames)
	{
		return TestGame.RunUntil(() =>
		{
			Thread.Sleep(2);
			return condition();
		}, maxFrames);
	}

	[Fact]
	public void FirstRunIntroChallengePlaysItsStoryAndLeadsTheTutorialThroughTheFirstShots()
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
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();

		// the opening story brings on the officers and the raiders its data names, then the start overlay
		Assert.Equal(EChallengeState.INTRODUCTION, challenge.GetState());
		Assert.NotNull(challenge.GetChallengeStory());
		List<OfficerInfo> officers = challenge.GetAllOfficersList().Select(a => a.GetOfficerInfo()).ToList();
		Assert.Equal(new[] { "Captain Reyes", "Commander Tal", "Lieutenant Okafor" }, officers.Select(o => o.label));
		// each officer at the rank its class code names
		Assert.Equal(new[] { EOfficerRank.captain, EOfficerRank.firstofficer, EOfficerRank.helmsman }, officers.Select(o => o.officerClass));
		Assert.Equal(new[] { "o2002", "o2003", "o2004", "o2001" }, challenge.GetAllEnemiesList().Select(a => a.GetAvatarInfo().code));
		Assert.True(RunTimed(() => challenge.GetState() == EChallengeState.IDLE, 1500), "the story never ended");
		Assert.True(TestGame.Shows("START MISSION"));

		CombatScreen().OnClickStartChallenge();
		// the first step of the intro challenge tutorial's plist
		ChallengeTutorialStepsInfo first = TutorialController.getSharedInstance().m_challengeTutorialInfo;
		Assert.Equal("Raiders! Collect the red attack icons.", first.description);
		Assert.Equal(new Vector3(0, -100, 0), first.arrowPosition);
		Assert.Equal(13, MainDriver.g_pszChallengeTutorialInfo.Count);
		// the tutorial sends the attack icons, points at a raider, sends the shield icons and, once
		// they are taken, announces the next wave (steps 0 to 5 of the intro challenge tutorial)
		Func<int> step = () => TutorialController.getSharedInstance().getCurrentTutorialIndex();
		Assert.True(PlaySpaceCombat(challenge, () => step() == 3, 2000), "the first shot never came");
		Assert.True(challenge.GetAllEnemiesHealthList()[0] < 100);
		Assert.True(PlaySpaceCombat(challenge, () => step() == 5, 600), "the shield icons never came");
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CombatChallengeIsWonWhenItsEnemiesHealthReachesZero()
	{
		StartReturningPlayer();
		Recorder events = new Recorder(EventId.EVENT_CHALLENGE_COMPLETED, EventId.EVENT_CHALLENGE_EXIT);
		STChallenge challenge = StartChallenge("oc10-o1201", new Scenarios_1_5_0(Rules("cubeGenerationTime", "0.2", "cubesPerGeneration", "2", "officerAttackDamage", "100")), Raiders);
		Assert.Equal(EChallengeState.IDLE, challenge.GetState());
		Assert.Equal(UIController.EUIState.Challenge, UIController.GetSharedInstance().GetCurrentUIState());

		CombatScreen().OnClickStartChallenge();
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());
		Assert.True(PlaySpaceCombat(challenge, () => challenge.GetAllEnemiesHealthList().Count(health => health <= 0) == 3, 900), "the raiders never fell");
		Assert.Empty(events.Events);
		Assert.True(PlaySpaceCombat(challenge, () => challenge.GetAllEnemiesHealthList().All(health => health <= 0), 300), "the last raider never fell");
		Assert.Empty(events.Events);

		// the result comes after the screen's delay
		Assert.True(TestGame.RunUntil(() => events.Events.Count > 0, 90));
		Hashtable result = (Hashtable)Assert.Single(events.Of(EventId.EVENT_CHALLENGE_COMPLETED));
		Assert.True((bool)result["Success"]);
		Assert.Equal("o1201", ((ChallengeData)result["Challenge"]).code);
		Assert.Equal(3, ((List<Avatar>)result["ChallengeCharacters"]).Count);
		Assert.Single(events.Of(EventId.EVENT_CHALLENGE_EXIT));
		Assert.Equal(EChallengeState.SUCCESS, challenge.GetState());
		Assert.Null(ChallengeControl.SharedInstance().GetCurrentChallenge());
		Assert.False(CombatScreen().gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CombatChallengeIsLostWhenItsOfficersHealthReachesZero()
	{
		StartReturningPlayer();
		Recorder events = new Recorder(EventId.EVENT_CHALLENGE_COMPLETED, EventId.EVENT_CHALLENGE_EXIT);
		STChallenge challenge = StartChallenge("oc10-o1201", new Scenarios_1_5_0(Rules("timeIntervalForEnemyAttack", "0.01", "enemyAttackDamage", "50")), Raiders);
		CombatScreen().OnClickStartChallenge();

		Assert.True(RunTimed(() => challenge.GetAllOfficersHealthList().All(health => health <= 0), 600), "the officers never fell");
		Assert.Empty(events.Events);
		Assert.True(TestGame.RunUntil(() => events.Events.Count > 0, 90));
		Hashtable result = (Hashtable)Assert.Single(events.Of(EventId.EVENT_CHALLENGE_COMPLETED));
		Assert.False((bool)result["Success"]);
		Assert.Single(events.Of(EventId.EVENT_CHALLENGE_EXIT));
		Assert.Equal(EChallengeState.FAILURE, challenge.GetState());
		Assert.All(challenge.GetAllEnemiesHealthList(), health => Assert.Equal(100, health));
		Assert.Null(ChallengeControl.SharedInstance().GetCurrentChallenge());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PausedCombatChallengeStandsStillUntilResumed()
	{
		StartReturningPlayer();
		STChallenge challenge = StartChallenge("oc10-o1205", new Scenarios_1_5_0(Rules("timeIntervalForEnemyAttack", "0.01", "enemyAttackDamage", "1", "cubeGenerationTime", "0.2")), "oc100-o2001");
		CombatScreen().OnClickStartChallenge();
		Func<int> officersHealth = () => challenge.GetAllOfficersHealthList().Sum();
		Assert.True(RunTimed(() => officersHealth() < 300, 300), "the enemy never fired");

		CombatScreen().OnClickPause();
		Assert.True(challenge.GetIsPaused());
		Assert.True(TestGame.Shows("RESUME MISSION"));
		int health = officersHealth();
		int cubes = GameObject.Find("ChallengeCubes").transform.childCount;
		Thread.Sleep(50);
		TestGame.RunUntil(() => false, 60);
		Assert.Equal(health, officersHealth());
		Assert.Equal(cubes, GameObject.Find("ChallengeCubes").transform.childCount);

		CombatScreen().OnClickPause();
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());
		Assert.True(RunTimed(() => officersHealth() < health, 300), "the enemy never fired again");
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PausedEnergyChallengeClockStandsStillUntilResumed()
	{
		StartReturningPlayer();
		STChallenge challenge = StartChallenge("oc10-o1202", new Scenarios_1_4_1(HashTableRetrieval.GetHashTableFromStringCode("oc111-o1832")), "oc100-o2005");
		ChallengeUI screen = UIController.GetSharedInstance().m_ptrChallengeMenu_1_4_0.GetComponent<ChallengeUI>();
		screen.StartButton();
		Timer clock = challenge.GetRemainingTime();
		Assert.InRange(clock.GetTimeRemaining(), 80000, 90000);

		screen.PauseButton();
		Assert.True(challenge.GetIsPaused());
		float remaining = clock.GetTimeRemaining();
		Thread.Sleep(50);
		TestGame.RunUntil(() => false, 10);
		Assert.Equal(remaining, clock.GetTimeRemaining());

		screen.PauseButton();
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());
		Thread.Sleep(50);
		Assert.InRange(clock.GetTimeRemaining(), 0, remaining - 40);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AwayMissionMapMovesToTheNextNodeOnceANodeIsExplored()
	{
		StartReturningPlayer();
		AwayMissionControl.SharedInstance().StartAwayMission(new AwayMissionInfo(HashTableRetrieval.GetHashTableFromStringCode("oc13-o1400")), null);
		AwayMission mission = AwayMissionControl.SharedInstance().GetCurrentAwayMission();
		Assert.Equal(EAwayMissionStates.AwayMissionDescription, mission.m_CurrentState);
		Assert.True(TestGame.Shows("Beam down to the outpost on Kepler IV."));

		// accepted, the cutscene plays and the mission's intro runs its 5 seconds
		List<Timer> timers = TimerController.SharedInstance().m_pszTimer.ToList();
		TapButton(mission.m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Accept"));
		Func<Timer> intro = () => TimerController.SharedInstance().m_pszTimer.FirstOrDefault(timer => !timers.Contains(timer) && timer.GetDuration() == 5000);
		Assert.True(TestGame.RunUntil(() => intro() != null, 10));
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED, intro());
		Assert.Equal(UIController.EUIState.AwayMissionCharacterSelectionScreen, UIController.GetSharedInstance().GetCurrentUIState());

		// the team beams down as the character selection's engage sends it; the story is tapped
		// through
		mission.SetOfficersList(CharacterControl.SharedInstance().m_pszOfficerAvatarList.Take(3).ToList());
		mission.SetState(EAwayMissionStates.StartStory);
		Assert.True(TestGame.RunUntil(() =>
		{
			if (Time.frameCount % 5 == 0)
			{
				EngineHost.QueueClick(new Vector2(Screen.width / 2, Screen.height / 2));
			}
			return mission.m_CurrentState == EAwayMissionStates.PlanetaryBackground;
		}, 60));
		Transform map = GameObject.Find("PlanetBackground").transform;
		Transform landingSite = map.FindChild("o1410");
		Transform gate = map.FindChild("o1411");
		Assert.True(landingSite.gameObject.activeSelf);
		Assert.False(gate.gameObject.activeSelf);

		// the landing site's log is read and closed: the gate, whose parent it is, opens
		Tap(Camera.main, landingSite.position);
		Assert.True(TestGame.RunUntil(() => mission.m_CurrentState == EAwayMissionStates.PopUp, 5));
		Assert.True(TestGame.Shows("LANDING SITE"));
		TapButton(mission.m_DescriptionPopUp.transform.FindChild("Anchor - Right/btn_Accept"));
		Assert.True(TestGame.RunUntil(() => mission.m_CurrentState == EAwayMissionStates.PlanetaryBackground, 5));
		Assert.Equal("PlanetMapNodeExplored", landingSite.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(gate.gameObject.activeSelf);
		Assert.Equal("PlanetMapNodeUnexplored", gate.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Same(mission, AwayMissionControl.SharedInstance().GetCurrentAwayMission());
		Assert.Empty(EngineHost.Exceptions);
	}
}
