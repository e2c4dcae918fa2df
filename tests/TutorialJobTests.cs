using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// The tutorials, from a first start or a saved game's ship view: the opening mission's tutorial,
/// played through its intro challenge; the ship-building tutorial, from its room store stage (which
/// builds the training room) to its training stage, and from its star map stage through Tau Ceti's
/// episode to the assignments button that ends it; the new-challenge tutorial of that episode's
/// away mission; and hint loops.
public class TutorialJobTests
{
	static string HintText()
	{
		return GameObject.Find("GameUI/Camera/Anchor/HintLoop/Lbl_HintText").GetComponent<UILabel>().text;
	}

	/// The hint's animation ends: the clip's end event, which the animation sends as it finishes.
	static void HintAnimationEnds()
	{
		Assert.True(TestGame.RunUntil(() => !HintLoopManager.GetSharedInstance().m_bIsHintLoopRunning, 100));
		TestGame.RunUntil(() => false, 3);
	}

	/// The hint loop's wait after the ship shows (ten seconds of the clock) comes to its end.
	static void StartDelayPasses(HintLoopManager hints)
	{
		((Timer)typeof(HintLoopManager).GetField("m_startTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hints)).SetRemainingTimetoCurrent();
		TestGame.RunUntil(() => false, 2);
	}

	/// The texts of the hints shown one after another until none is left to show.
	static List<string> HintsShown(HintLoopManager hints)
	{
		List<string> shown = new List<string>();
		while (hints.m_bIsHintLoopRunning)
		{
			shown.Add(HintText());
			// one at a time: the hint stays while its animation runs
			TestGame.RunUntil(() => false, 5);
			Assert.Equal(shown[shown.Count - 1], HintText());
			HintAnimationEnds();
		}
		return shown;
	}

	[Fact]
	public void HintsWaitForTheStartDelayThenShowOneAtATimeOfficerTrainingFirst()
	{
		MenuJobTests.ShipView();
		HintLoopManager hints = HintLoopManager.GetSharedInstance();
		hints.ShowHintType(EHintLoopType.SICK_CREW);
		hints.ShowHintType(EHintLoopType.UPGRADE_ROOMS);
		hints.ShowHintType(EHintLoopType.SICK_CREW);
		hints.ShowHintType(EHintLoopType.TRAIN_OFFICER);
		hints.RemoveHintType(EHintLoopType.UPGRADE_ROOMS);
		TestGame.RunUntil(() => false, 5);
		Assert.False(hints.m_bIsHintLoopRunning);

		StartDelayPasses(hints);
		List<string> shown = HintsShown(hints);
		Assert.Equal("Hint: TrainOfficer.", shown[0]);
		Assert.Single(shown, "Hint: SickCrew.");
		Assert.DoesNotContain("Hint: UpgradeRooms.", shown);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void HintsWaitOffTheShipViewAndANewAssignmentHintWithNoneFreeIsDropped()
	{
		MenuJobTests.ShipView();
		HintLoopManager hints = HintLoopManager.GetSharedInstance();
		StartDelayPasses(hints);
		HintsShown(hints);

		// in the menu the hint waits
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
		hints.ShowHintType(EHintLoopType.IDLE_OFFICER);
		TestGame.RunUntil(() => false, 5);
		Assert.False(hints.m_bIsHintLoopRunning);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(new[] { "Hint: IdleOfficer." }, HintsShown(hints));

		// every assignment taken: nothing new to point at
		AssignmentManager.GetSharedInstance().m_pszAcceptedAssignments.AddRange(UIController.GetSharedInstance().m_pszAssignmentsData.Select(a => a.code));
		hints.ShowHintType(EHintLoopType.NEW_ASSIGNMENT);
		TestGame.RunUntil(() => false, 5);
		Assert.False(hints.m_bIsHintLoopRunning);
		Assert.Empty(EngineHost.Exceptions);
	}

	static void Tap(Vector2 screen)
	{
		EngineHost.QueueClick(screen);
	}

	internal static void TapMiddle()
	{
		Tap(new Vector2(Screen.width / 2, Screen.height / 2));
	}

	/// A tap on something of the challenge's stage (a cube, a ship, an officer).
	internal static void TapOnStage(GameObject target)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
		Tap(new Vector2(screen.x, screen.y));
	}

	/// What the intro challenge shows: its state, step, cubes on the stage and in hand, and health.
	static string Shown(STChallenge challenge, List<ChallengeCube> cubes)
	{
		return challenge.GetState() + " " + TutorialController.getSharedInstance().currentStepCount + " " + cubes.Count + " "
			+ challenge.GetCubeManager()?.GetAttackCubesCount() + " " + challenge.GetCubeManager()?.GetDefenseCubesCount() + " "
			+ string.Join(",", challenge.GetAllEnemiesHealthList()) + " " + string.Join(",", challenge.GetAllOfficersHealthList());
	}

	/// Plays the opening mission's challenge as its tutorial asks, from the start overlay to the
	/// last enemy: Start Mission, then each step's action (collect the icons sent, tap the ship or
	/// officer pointed at, tap to go on), then attacks on the ships left once the tutorial ends.
	/// Returns whether the tap on the wounded officer healed him.
	static bool PlayIntroChallenge()
	{
		bool healed = false;
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		ChallengeUI2014 screen = UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0.GetComponent<ChallengeUI2014>();
		FieldInfo cubesField = typeof(ChallengeCubeManager).GetField("m_pszCubes", BindingFlags.Instance | BindingFlags.NonPublic);
		TutorialController tutorial = TutorialController.getSharedInstance();
		List<ChallengeCube> Cubes()
		{
			return challenge.GetCubeManager() == null ? new List<ChallengeCube>() : (List<ChallengeCube>)cubesField.GetValue(challenge.GetCubeManager());
		}
		for (int i = 0; i < 400 && ChallengeControl.SharedInstance().GetCurrentChallenge() == challenge; i++)
		{
			List<ChallengeCube> cubes = Cubes();
			int wounded = -1;
			ChallengeTutorialStepsInfo step = tutorial.m_challengeTutorialInfo;
			bool tutorialOver = tutorial.currentStepCount >= MainDriver.g_pszChallengeTutorialInfo.Count - 1;
			if (challenge.GetState() == EChallengeState.IDLE && screen.transform.FindChild("ChallengeOverlay").gameObject.activeSelf)
			{
				screen.OnClickStartChallenge();
			}
			else if (challenge.GetState() != EChallengeState.IN_CHALLENGE)
			{
				TapMiddle();
			}
			else if (tutorialOver && challenge.GetCubeManager() != null && challenge.GetCubeManager().GetAttackCubesCount() >= STChallenge.CUBES_PER_ACTION)
			{
				TapOnStage(challenge.GetAllEnemiesList()[challenge.GetAllEnemiesHealthList().FindIndex(h => h > 0)].GetAvatarGameObject());
			}
			else if (cubes.Count > 0)
			{
				TapOnStage(cubes[0].GetGameObject());
			}
			else if (step.triggerType == "officerHeal")
			{
				wounded = challenge.GetAllOfficersHealthList()[step.fireCharecterId];
				TapOnStage(challenge.GetAllOfficersList()[step.fireCharecterId].GetAvatarGameObject());
			}
			else if (step.charecterId != null && int.Parse(step.charecterId) >= 0)
			{
				TapOnStage(challenge.GetAllEnemiesList()[int.Parse(step.charecterId)].GetAvatarGameObject());
			}
			else if (!tutorialOver)
			{
				TapMiddle();
			}
			string before = Shown(challenge, cubes);
			TestGame.RunUntil(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != challenge || Shown(challenge, Cubes()) != before, 120);
			healed = healed || (wounded >= 0 && challenge.GetAllOfficersHealthList()[step.fireCharecterId] > wounded);
		}
		return healed;
	}

	/// PlayIntroChallenge at a tenth of a second a frame: the same play in fewer frames.
	internal static bool PlayIntroChallengeQuickly()
	{
		float frameStep = EngineHost.FrameStep;
		EngineHost.FrameStep = 0.1f;
		try
		{
			return PlayIntroChallenge();
		}
		finally
		{
			EngineHost.FrameStep = frameStep;
		}
	}

	/// A tap on each of the five pages of Starfleet's message.
	internal static void ReadStarfleetsMessage()
	{
		for (int page = 0; page < 5; page++)
		{
			TapMiddle();
			TestGame.RunUntil(() => false, 3);
		}
	}

	[Fact]
	public void TheOpeningMissionPlaysThroughItsTutorialToTheShipTutorial()
	{
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		TapMiddle();
		Assert.True(TestGame.RunUntil(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != null, 100));
		Assert.True(TutorialController.b_IsChallengeTutorial);

		Assert.True(PlayIntroChallengeQuickly());
		Assert.Null(ChallengeControl.SharedInstance().GetCurrentChallenge());
		Assert.Equal(MainDriver.g_pszChallengeTutorialInfo.Count - 1, TutorialController.getSharedInstance().m_challengeTutorialInfo.tutorialIndex);
		// the ship's destruction plays, then Starfleet's message
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("INCOMING MESSAGE"), 300), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal(0, SessionManager.SharedInstance().getCurrentTutorialStatus());
		Assert.True(TestGame.Shows("Greetings, Admiral. Approximately 16 hours ago, the USS Valiant was destroyed by an unknown attacker, deep within a mysterious area of space known as the Trexelian Expanse."));

		// five pages of the message, then the ship tutorial begins on the ship
		ReadStarfleetsMessage();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("Welcome aboard. Your ship has no captain yet. Tap the officers button."), 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.True(MainDriver.g_bIsShipTutorialRunning && MainDriver.g_bIsIntroMissionFinished);
		Assert.True(SessionManager.SharedInstance().getOpeningMissionStatus());
		Assert.Empty(EngineHost.Exceptions);
	}

	/// A saved game past the opening mission whose ship tutorial stopped at the given stage, started.
	static void StartInShipTutorialStage(int stage)
	{
		string saved = TestGame.NewSavedGame();
		SessionManager.SharedInstance().updateTutorialStatus(stage);
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
		MenuJobTests.StartDone();
	}

	static string ShipTutorialText()
	{
		return TutorialController.getSharedInstance().m_shipTutorialinfo.popupDescription;
	}

	/// A tap on the screen where nothing of the game is.
	static void TapAside()
	{
		Tap(new Vector2(20, Screen.height / 2));
		JobPlayer.Settle();
	}

	/// Plays the new-challenge tutorial's energy challenge as a player does: a tap on each step
	/// up to the one that stops the clock and one to go on, then icons collected and spent on
	/// progress until it is won.
	static void PlayNewChallengeTutorial(STChallenge challenge)
	{
		TutorialController tutorial = TutorialController.getSharedInstance();
		for (int i = 0; i < 20 && tutorial.newChallengeStepCount < 15; i++)
		{
			TapAside();
		}
		Assert.Equal("stopTimerPopUp", tutorial.m_challengeTutorialInfo.trigger);
		TapAside();
		JobPlayer.PlayEnergyChallenge(challenge, 20);
	}

	[Fact]
	public void TheShipTutorialChoosesTheCaptainThenBuildsAndWorksAMessHallUpToItsStarMapStage()
	{
		// just past the opening mission: level 1, the ship a new game has (crew quarters with one crew member)
		string saved = TestGame.NewSavedGame();
		SessionManager.SharedInstance().RemovePlacedObject(ShipJobTests.TileAt(24, 3));
		HUDdisplay.g_icurrentLevel = 1;
		HUDdisplay.g_iXP = 0;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		SessionManager.SharedInstance().updateTutorialStatus(0);
		TestGame.Start(saved);
		JobPlayer.Run(TestGame.LoaderGone, 3000);
		MenuJobTests.StartDone();
		Assert.True(TestGame.Shows("Welcome aboard. Your ship has no captain yet. Tap the officers button."));
		Assert.Null(Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain));

		// stage 0: the empty captain's post shows one candidate, its arrow the other, who is assigned
		ShipJobTests.MainMenu().OnClickOfficers();
		JobPlayer.Settle();
		Assert.True(TestGame.Shows("The captain's post is empty. Tap it."));
		// the post's frame sends its rank, as the recruit screen does for a bought officer
		Hashtable post = new Hashtable();
		post.Add("officerCatg", "CAPTAIN");
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERCATG_CLICK, post);
		JobPlayer.Settle();
		string passedOver = ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Left/Text_CharacterName");
		CharacterInfoClickAction info = Screens.Script<CharacterInfoClickAction>("CharacterInfoPanel");
		info.OnClickRightArrow();
		JobPlayer.Settle();
		string chosen = ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Left/Text_CharacterName");
		Assert.NotEqual(passedOver, chosen);
		info.OnClickAssign();
		JobPlayer.Settle();
		Assert.Equal(chosen, Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain).GetOfficerInfo().label);
		// closing the screen completes "Choose your captain"; its rewards end the stage
		Screens.Script<SickCrewPanelMenuAction>("SickOfficersScreen").OnClickExit();
		JobPlayer.Wait(() => JobPlayer.Existing(JobPlayer.AssignmentPopup) != null, 3);
		Assert.True(TestGame.Shows("Choose your captain"));
		JobPlayer.Click(JobPlayer.AssignmentPopup + "/Right/btn_Accept");
		JobPlayer.Wait(() => SessionManager.SharedInstance().getCurrentTutorialStatus() == 1, 8);
		Assert.True(TestGame.Shows("Your ship needs more rooms. Tap this empty deck."));
		// the candidate passed over leaves the ship
		Assert.Equal(new[] { chosen }, Avatar.GetAllOfficersBasedOnRank(EOfficerRank.captain).Select(c => c.GetOfficerInfo().label));

		// stage 1: the mess hall from the room store, built at once with the tutorial's speed-up
		ShipJobTests.OpenBuildMenu(28, 3);
		Assert.True(TestGame.Shows("This is the room store. Pick the mess hall."));
		ShipJobTests.Tap(UIController.camera_nui, ShipJobTests.Card("o1885").transform.position);
		Tile room = ShipJobTests.TileAt(28, 3);
		Assert.Equal(Tile.ETileState.Constructing, room.getTileState());
		Assert.Equal("o1885", ShipJobTests.Saved(28, 3).code);
		TestGame.RunUntil(() => false, 20);
		ShipJobTests.TapTile(28, 3);
		Assert.True(TestGame.Shows("Speed it up with dilithium."));
		Screens.Hud().OnClickSpeedUptask();
		JobPlayer.Wait(() => JobPlayer.Existing(JobPlayer.AssignmentPopup) != null, 3);
		Assert.Equal(Tile.ETileState.Occupied, room.getTileState());
		Assert.Equal(9, HUDdisplay.g_iDilithium);
		Assert.True(TestGame.Shows("Build a mess hall"));
		JobPlayer.Click(JobPlayer.AssignmentPopup + "/Right/btn_Accept");
		JobPlayer.Wait(() => TestGame.Shows("Tap the mess hall to open its menu."), 8);
		ShipJobTests.TapTile(28, 3);
		Assert.Equal(2, SessionManager.SharedInstance().getCurrentTutorialStatus());

		// stage 2: its crew sent to work, what it made collected; the rewards bring level 2
		ShipJobTests.TapTile(28, 3);
		Assert.True(TestGame.Shows("Rooms work with crew. Send a crew member to the mess hall."));
		ShipJobTests.MainMenu().OnClickAssignRoom();
		JobPlayer.Settle();
		Assert.Equal(Tile.ETileState.ResourceAssign, room.getTileState());
		JobPlayer.Wait(() => room.getAssignedAvatar().GetCurrentOccupiedTile() == room, 30);
		int command = HUDdisplay.g_iCommand;
		ShipJobTests.TapTile(28, 3);
		JobPlayer.Wait(() => JobPlayer.Existing(JobPlayer.AssignmentPopup) != null, 3);
		// the tutorial pays at least 80 command for the first collect
		Assert.Equal(command + 80, HUDdisplay.g_iCommand);
		Assert.True(TestGame.Shows("Collect from the mess hall"));
		JobPlayer.Click(JobPlayer.AssignmentPopup + "/Right/btn_Accept");
		JobPlayer.Wait(() => SessionManager.SharedInstance().getCurrentTutorialStatus() == 3, 20);
		Assert.Equal(2, HUDdisplay.g_icurrentLevel);
		Assert.True(TestGame.Shows("Now let's explore the galaxy. Tap the star map."));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// A saved game at the ship tutorial's star map stage played, as the player does, through Tau
	/// Ceti's probe and its episode's first challenge to its away mission's gate, whose challenge
	/// runs the new-challenge tutorial: its first two steps are shown. Returns the challenge.
	static STChallenge PlayTheShipTutorialToItsNodeChallenge(out AwayMission awayMission)
	{
		// stages 0 to 2 done: the captain chosen, the mess hall built and collected from, level 2
		string saved = TestGame.NewSavedGame();
		foreach (string code in new[] { "e287", "e31", "e222" })
		{
			SessionManager.SharedInstance().SaveCompletedAssignment(AssignmentManager.GetSharedInstance().GetAssignmentData(code));
		}
		SessionManager.SharedInstance().updateTutorialStatus(3);
		HUDdisplay.g_icurrentLevel = 2;
		HUDdisplay.g_iXP = 100;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		TestGame.Start(saved);
		JobPlayer.Run(TestGame.LoaderGone, 3000);
		MenuJobTests.StartDone();
		Assert.True(TestGame.Shows("Now let's explore the galaxy. Tap the star map."));
		// in the tutorial the back key asks whether to quit the game; no goes on with it
		EngineHost.QueueKey(KeyCode.Escape);
		JobPlayer.Settle();
		Assert.True(TestGame.Shows("Do you want to close the game?"));
		ShipJobTests.Press("OnClickTutorialPopUpNo");
		Assert.False(TestGame.Shows("Do you want to close the game?"));

		// stage 3: the star map, Tau Ceti probed and sped up, its exploration's assignment taken
		JobPlayer.OpenStarMap();
		TapAside();
		ExplorationMapMenuAction tau = Object.FindObjectsOfType<ExplorationMapMenuAction>().First(m => m.name == "System: Tau Ceti");
		JobPlayer.Click(tau.gameObject);
		JobPlayer.Click(JobPlayer.Bottom + "PannelUnexplored/BottomPannel_04");
		JobPlayer.Click(tau.gameObject);
		JobPlayer.Click(JobPlayer.Bottom + "PannelProbing/BottomPannel_04");
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/ExplorationSuccess/Anchor - Right/btn_Accept"));
		JobPlayer.Click(JobPlayer.AssignmentPopup + "/Right/btn_Accept");
		Assert.Equal(ESystemStatus.MISSION_READY, tau.GetSystemStatus());
		// its rewards play to their end, as the player waits for them
		JobPlayer.Wait(() => LevelManager.SharedInstance().GetCongratulationsList().Count == 0, 15);
		Assert.True(TestGame.Shows("Close the system panel."));

		// stage 4: Tau Ceti's episode, its challenge, and its away mission to Kepler IV
		JobPlayer.Click(tau.gameObject);
		Assert.True(TestGame.Shows("A Saurian vessel hails your ship."));
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/StartEpisode/Anchor - Right/btn_Accept"));
		JobPlayer.Wait(() => JobPlayer.Existing("GameUI/Camera/Anchor/CaptainsLog") != null, 7);
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/CaptainsLog/Anchor - Right/btn_Accept"));
		Assert.Equal(4, SessionManager.SharedInstance().getCurrentTutorialStatus());
		JobPlayer.TapThrough(() => ChallengeControl.SharedInstance().GetCurrentChallenge() != null, 40);
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		JobPlayer.TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		JobPlayer.EnergyScreen().StartButton();
		JobPlayer.PlayEnergyChallenge(challenge, 10);
		JobPlayer.Wait(() => UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.AwayMissionCharacterSelectionScreen, 7);
		AwayMission mission = AwayMissionControl.SharedInstance().GetCurrentAwayMission();
		// the mission's ranks take their places, then engage beams them down
		JobPlayer.Settle();
		JobPlayer.Settle();
		JobPlayer.Settle();
		JobPlayer.Tap(GameObject.Find("GameUI/Camera/Anchor/AwayMissionCharacterSelectionScreen/BottomAnchor/btn_Accept"));
		JobPlayer.Wait(() => mission.m_CurrentState == EAwayMissionStates.StartStory, 5);
		JobPlayer.TapThrough(() => mission.m_CurrentState == EAwayMissionStates.PlanetaryBackground, 40);
		Transform map = GameObject.Find("PlanetBackground").transform;
		foreach (string node in new[] { "o1410", "o1411" })
		{
			TapOnStage(map.FindChild(node).gameObject);
			JobPlayer.TapThrough(() => mission.m_CurrentState == EAwayMissionStates.PopUp || mission.m_CurrentState == EAwayMissionStates.Mission, 20);
			if (mission.m_CurrentState == EAwayMissionStates.PopUp)
			{
				JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/CaptainsLog/Anchor - Right/btn_Accept"));
			}
		}

		// the gate's challenge, a new type, runs the new-challenge tutorial
		challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		Assert.True(TutorialController.b_isNewChallengeTutorial);
		JobPlayer.TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		JobPlayer.EnergyScreen().StartButton();
		TapAside();
		Assert.True(TestGame.Shows("This challenge is played against the clock."));
		TapAside();
		Assert.True(TestGame.Shows("The timer shows the time left."));
		awayMission = mission;
		return challenge;
	}

	[Fact]
	public void TheShipTutorialPlaysFromItsStarMapStageThroughTauCetisEpisodeToTheAssignmentsButton()
	{
		AwayMission mission;
		STChallenge challenge = PlayTheShipTutorialToItsNodeChallenge(out mission);
		PlayNewChallengeTutorial(challenge);
		Assert.Equal(EChallengeState.SUCCESS, challenge.GetState());
		Assert.False(TutorialController.b_isNewChallengeTutorial);

		// the episode ends; its XP bring level 3, and its assignment is done: stage 5
		JobPlayer.Wait(() => mission.m_CurrentState == EAwayMissionStates.PopUp, 3);
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/CaptainsLog/Anchor - Right/btn_Accept"));
		JobPlayer.Wait(() => EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType == Episode.PopupType.Episode_Success, 5);
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/EpisodeSuccess/Anchor - Right/btn_Accept"));
		// the exploration assignment's rewards play on the ship, then the level-up screen
		JobPlayer.Wait(() => JobPlayer.Existing(JobPlayer.AssignmentPopup) != null, 30);
		Assert.Equal(3, HUDdisplay.g_icurrentLevel);
		Assert.True(TestGame.Shows("Play the episode A Message from Vrel"));
		JobPlayer.Click(JobPlayer.AssignmentPopup + "/Right/btn_Accept");
		Assert.Equal(5, SessionManager.SharedInstance().getCurrentTutorialStatus());
		// the assignment's rewards play, then the last stage points at the assignments button
		JobPlayer.Wait(() => TestGame.Shows("Assignments tell you what to do next. Tap the assignments button."), 10);

		// the assignments button ends the tutorial
		Screens.Hud().OnClickAssignments();
		JobPlayer.Settle();
		Assert.False(MainDriver.g_bIsShipTutorialRunning);
		Assert.Equal(-1, SessionManager.SharedInstance().getCurrentTutorialStatus());
		Assert.Equal(UIController.EUIState.AssignmentsScreen, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.False(TestGame.Shows("Assignments tell you what to do next. Tap the assignments button."));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AfterTheNodeChallengeIsLostOnItsTutorialsTenthStepATapStillReachesTheEpisodesFailurePopup()
	{
		AwayMission mission;
		STChallenge challenge = PlayTheShipTutorialToItsNodeChallenge(out mission);
		TutorialController tutorial = TutorialController.getSharedInstance();
		for (int i = 0; i < 20 && tutorial.newChallengeStepCount < 10; i++)
		{
			TapAside();
		}
		Assert.True(TestGame.Shows("Your officers' skills add to your score."));
		// the player reads on and collects nothing: the challenge is lost, the tutorial keeps its step
		JobPlayer.Wait(() => EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType == Episode.PopupType.Episode_Fail, 40);
		Assert.Equal(EChallengeState.FAILURE, challenge.GetState());
		Assert.Equal(10, tutorial.getCurrentTutorialIndex());
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/EpisodeFail/Anchor - Right/btn_Accept"));
		Assert.Null(EpisodeControl.SharedInstance().GetCurrentEpisode());
		// the lost episode ends the tutorial's episode stage too: the last stage, whose assignments button ends it
		Assert.Equal(5, SessionManager.SharedInstance().getCurrentTutorialStatus());
		Screens.Hud().OnClickAssignments();
		JobPlayer.Settle();
		Assert.False(MainDriver.g_bIsShipTutorialRunning);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheBackKeyInTheNodeChallengesTutorialAnsweredNoLetsTheChallengePlayOn()
	{
		AwayMission mission;
		STChallenge challenge = PlayTheShipTutorialToItsNodeChallenge(out mission);
		// in the tutorial the back key asks whether to quit, the challenge held meanwhile
		EngineHost.QueueKey(KeyCode.Escape);
		JobPlayer.Settle();
		Assert.True(TestGame.Shows("Do you want to close the game?"));
		ShipJobTests.Press("OnClickTutorialPopUpNo");
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());
		// no goes on with it: its clock runs again
		float remaining = challenge.GetRemainingTime().GetTimeRemaining();
		JobPlayer.Settle();
		Assert.True(challenge.GetRemainingTime().GetTimeRemaining() < remaining);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BeforeItsLastStageTheAssignmentsButtonLeavesTheShipTutorialRunning()
	{
		StartInShipTutorialStage(0);
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("Welcome aboard. Your ship has no captain yet. Tap the officers button."), 300));
		GameObject.Find("GameUI/Camera/Anchor/MainMenuPanel").GetComponent<MainMenuAction>().OnClickAssignments();
		TestGame.RunUntil(() => false, 2);
		Assert.True(MainDriver.g_bIsShipTutorialRunning);
		Assert.Equal(0, SessionManager.SharedInstance().getCurrentTutorialStatus());
		Assert.NotEqual(UIController.EUIState.AssignmentsScreen, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.Empty(EngineHost.Exceptions);
	}
}
