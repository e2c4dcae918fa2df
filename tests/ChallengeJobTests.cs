using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// A challenge's own controls in a red alert of a probed Tau Ceti, a character combat: a tap on a
/// hurt officer heals him for five defense icons; paused and resumed by the back key, aborted in a
/// pause, which loses the alert; its music loaded from its start to its end; icons bought with
/// dilithium, refused when the player has too little. The holodeck lists the challenges finished
/// and replays one for its costs, without the damage of a lost alert. (A challenge won and lost is
/// in MissionJobTests; the pause rules of both screens are in ChallengeTests.)
public class ChallengeJobTests
{
	[Fact]
	public void TheBackKeyPausesAndResumesTheAlertsChallengeAndThePausesAbortLosesTheAlert()
	{
		STChallenge challenge = EngageTauCetiRedAlert();
		// the character combat shows the combat screen, which the back key drives
		Assert.Equal(UIController.EUIState.Challenge, UIController.GetSharedInstance().GetCurrentUIState());
		CombatScreen().OnClickStartChallenge();
		EngineHost.QueueKey(KeyCode.Escape);
		Settle();
		Assert.True(challenge.GetIsPaused());
		Assert.True(TestGame.Shows("RESUME MISSION"));
		EngineHost.QueueKey(KeyCode.Escape);
		Settle();
		Assert.False(challenge.GetIsPaused());
		Assert.Equal(EChallengeState.IN_CHALLENGE, challenge.GetState());

		EngineHost.QueueKey(KeyCode.Escape);
		Settle();
		CombatScreen().OnClickAbortChallenge();
		Assert.Null(ChallengeControl.SharedInstance().GetCurrentChallenge());
		Assert.True(RedAlertControl.SharedInstance().GetCurrentRedAlert().Abort);
		Run(() => Existing("GameUI/Camera/Anchor/RedAlertFailure") != null, 10);
		Assert.True(TestGame.Shows("The boarders escape."));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ATapOnAHurtOfficerHealsHimForFiveDefenseIcons()
	{
		STChallenge challenge = EngageTauCetiRedAlert();
		CombatScreen().OnClickStartChallenge();
		CombatScreen().OnClickMoreHeal();
		FieldInfo cubesField = typeof(ChallengeCubeManager).GetField("m_pszCubes", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int i = 0; i < 20 && challenge.GetCubeManager().GetDefenseCubesCount() < STChallenge.CUBES_PER_ACTION; i++)
		{
			List<ChallengeCube> cubes = (List<ChallengeCube>)cubesField.GetValue(challenge.GetCubeManager());
			TutorialJobTests.TapOnStage(cubes.First(cube => cube.GetCubeType() == ECubeType.DEFENSE_CUBE).GetGameObject());
			Settle();
		}
		int icons = challenge.GetCubeManager().GetDefenseCubesCount();
		challenge.GetAllOfficersHealthList()[0] = 10;

		TutorialJobTests.TapOnStage(challenge.GetAllOfficersList()[0].GetAvatarGameObject());
		Settle();
		Assert.True(challenge.GetAllOfficersHealthList()[0] > 10);
		Assert.Equal(icons - STChallenge.CUBES_PER_ACTION, challenge.GetCubeManager().GetDefenseCubesCount());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AChallengesMusicIsLoadedAndPlaysFromItsStartAndIsUnloadedAtItsEnd()
	{
		EngageTauCetiRedAlert();
		CombatScreen().OnClickStartChallenge();
		AudioSource music = Object.FindObjectsOfType<AudioSource>().FirstOrDefault(source => source.gameObject.name == "AUDIO: CharacterCombatChallengeGameplay");
		Assert.True(music != null && music.isPlaying && music.clip != null);

		CombatScreen().OnClickAbortChallenge();
		Assert.False(music.isPlaying);
		Assert.Null(typeof(SoundManager).GetField("audioChallengeGamePlay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundManager.SharedInstance));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DilithiumBuysTenIconsUnlessThePlayerHasLessThanTwo()
	{
		EngageTauCetiRedAlert();
		CombatScreen().OnClickStartChallenge();
		Settle();
		int dilithium = HUDdisplay.g_iDilithium;
		int cubes = GameObject.Find("ChallengeCubes").transform.childCount;
		CombatScreen().OnClickMoreHeal();
		Assert.Equal(dilithium - 2, HUDdisplay.g_iDilithium);
		Assert.Equal(cubes + 10, GameObject.Find("ChallengeCubes").transform.childCount);

		HUDdisplay.g_iDilithium = 1;
		CombatScreen().OnClickMoreHeal();
		Assert.Equal(1, HUDdisplay.g_iDilithium);
		Assert.False(CombatScreen().transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheHolodeckListsTheFinishedChallengesWithTheirSystemAndCosts()
	{
		string saved = TestGame.NewSavedGame();
		Tile holodeck = Map.m_pszTileArray.Find(t => t.getRow() == 28 && t.getCol() == 3);
		holodeck.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1925");
		SessionManager.SharedInstance().AddPlacedObject(holodeck);
		// the red alert of Tau Ceti was won
		QuadrantSystemInfo tau = ExplorationInfo.GetExplorationFromStringCode("oc7-o30").GetQuadrantSystemFromStringCode("oc29-o1552");
		SessionManager.SharedInstance().SaveFinishedChallenge(new RedAlertInfo(HashTableRetrieval.GetHashTableFromStringCode("oc12-o1300")), tau);
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Settle();

		ShipJobTests.TapTile(28, 3);
		Assert.Equal(UIController.EUIState.HolodeckRoomMenu, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.True(TestGame.Shows("RED ALERT"));
		Assert.True(TestGame.Shows("Intruder Alert"));
		Assert.True(TestGame.Shows("System: Tau Ceti"));
		Assert.False(GameObject.Find("GameUI/Camera/Anchor/HolodeckRoomScreen/CenterPanel/NoChallenges").GetComponent<UILabel>().enabled);

		// play asks for a row first, then for its 100 power
		HolodeckMenuAction screen = Screens.Script<HolodeckMenuAction>("HolodeckRoomScreen");
		Click(screen.gameObject, "BottomPanel/Bottom Panel06");
		Assert.Equal("Please select one challenge.", Screens.PopupMessage());
		Screens.TapPopup("Btn_Ok");
		Tap(Existing("GameUI/Camera/Anchor/HolodeckRoomScreen/CenterPanel/ScrollViewForItems/HolodeckItem(Clone)"));
		HUDdisplay.g_iPower = 60;
		Click(screen.gameObject, "BottomPanel/Bottom Panel06");
		Assert.Equal("You don't have enough resouces to play this challenge.", Screens.PopupMessage());
		Assert.Null(RedAlertControl.SharedInstance().GetCurrentRedAlert());
		Screens.TapPopup("Btn_Ok");
		HUDdisplay.g_iPower = 150;
		Click(screen.gameObject, "BottomPanel/Bottom Panel06");
		Assert.Equal(50, HUDdisplay.g_iPower);
		Assert.True(SessionManager.SharedInstance().isChallengeFromHolodeck);
		Assert.True(TestGame.Shows("Boarders on deck 5!"));

		// lost on the holodeck: no room is damaged and the ship view comes back
		Tap(Existing("GameUI/Camera/Anchor/RedAlert/Rightpannel/btn_Engage"));
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		CombatScreen().OnClickStartChallenge();
		CombatScreen().OnClickAbortChallenge();
		Run(() => Existing("GameUI/Camera/Anchor/RedAlertFailure") != null, 10);
		Tile commandCenter = Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3);
		Assert.NotEqual(Tile.ETileState.Damaged, commandCenter.getTileState());
		Tap(Existing("GameUI/Camera/Anchor/RedAlertFailure/RightPanel/btn_Exit"));
		Assert.Equal(UIController.EUIState.MainMenu, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.False(SessionManager.SharedInstance().isChallengeFromHolodeck);
		Assert.Empty(EngineHost.Exceptions);
	}
}
