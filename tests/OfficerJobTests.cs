using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// Officers and crew, from the ship view of a saved game (the eight default officers at their
/// ranks, 10 dilithium): the officers, recruit, sick bay, transporter and starbase screens driven
/// through the handlers their buttons name, and what the game saves and shows.
public class OfficerJobTests
{
	/// The script a panel of the game's UI carries.
	static T Panel<T>(string panel) where T : Component
	{
		return GameObject.Find("GameUI/Camera/Anchor/" + panel).GetComponent<T>();
	}

	static CharacterInfoClickAction CharacterInfo()
	{
		return Panel<CharacterInfoClickAction>("CharacterInfoPanel");
	}

	static SickCrewPanelMenuAction OfficerTabs()
	{
		return Panel<SickCrewPanelMenuAction>("SickOfficersScreen");
	}

	static void Run()
	{
		TestGame.RunUntil(() => false, 3);
	}

	static UIController.EUIState State()
	{
		return UIController.GetSharedInstance().GetCurrentUIState();
	}

	/// The codes of the officers the saved game keeps in one of its officer lists, by rank.
	static string SavedOfficers(string list)
	{
		Hashtable ranks = SessionManager.SharedInstance().GetOfficerDetailsSession()[list] as Hashtable;
		return string.Join(",", ranks.Values.Cast<object>().SelectMany(v => v is ICollection ? ((ICollection)v).Cast<object>() : new object[] { v }));
	}

	/// Recruits Ensign Duarte (security, 5 dilithium) from the officers screen's recruits tab.
	static void RecruitDuarte()
	{
		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		OfficerTabs().OnClickRecruits();
		Run();
		CharacterInfo().OnClickDilithiumPurchase();
		Run();
		ShipJobTests.Press("OnClickOfficerRecruitPopupOK");
		Run();
	}

	[Fact]
	public void ARecruitedOfficerCostsHisDilithiumAndJoinsTheReserve()
	{
		TestGame.StartOnShipView();
		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		OfficerTabs().OnClickRecruits();
		Run();
		Assert.Equal(UIController.EUIState.RecruitScreen, State());
		Assert.Equal("Ensign Duarte", ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Left/Text_CharacterName"));
		Assert.Equal("5 DILITHIUM ", ShipJobTests.Label("CharacterInfoPanel/CharacterRecruitScreenBottom/CIBDilithium_Pannel/Text_Assign"));

		CharacterInfo().OnClickDilithiumPurchase();
		Run();
		Assert.True(TestGame.Shows("Do you want to purchase officer ENSIGN DUARTE for 5 Dilithium?"));
		ShipJobTests.Press("OnClickOfficerRecruitPopupOK");
		Run();

		Assert.Equal(5, HUDdisplay.g_iDilithium);
		Avatar duarte = Avatar.GetReservedOfficersList().Single();
		Assert.Equal("Ensign Duarte", duarte.GetAvatarGameObject().name);
		Assert.Contains("o1840", SavedOfficers("ReserveOfficers"));
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void TheOfficersScreenListsTheRanksAndAReserveOfficerAssignedTakesHisRankOnTheNextStartToo()
	{
		string saved = TestGame.StartOnShipView();
		RecruitDuarte();

		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		Assert.Equal(UIController.EUIState.OfficersScreen, State());
		Assert.Equal("L.Kowal", ShipJobTests.Label("OfficerClickPanel/BottomPannel/BottomPannelTop_Normal/AvatarTopShape_06/Text_Security"));
		OfficerTabs().OnClickReserve();
		Run();
		Assert.Equal("Ensign Duarte", ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Left/Text_CharacterName"));
		Assert.Equal("6", ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Center/Text_Combat/Numeric_42"));
		CharacterInfo().OnClickAssign();
		Run();

		Assert.Equal(UIController.EUIState.OfficersScreen, State());
		Assert.Equal("E.Duarte", ShipJobTests.Label("OfficerClickPanel/BottomPannel/BottomPannelTop_Normal/AvatarTopShape_06/Text_Security"));
		Assert.Equal("Lieutenant Kowal", Avatar.GetReservedOfficersList().Single().GetAvatarGameObject().name);
		Assert.Contains("o1840", SavedOfficers("ActiveOfficers"));
		Assert.Contains("o1836", SavedOfficers("ReserveOfficers"));

		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));
		Assert.Equal("Ensign Duarte", Avatar.GetAssignedOfficerAtRank(EOfficerRank.security).GetAvatarGameObject().name);
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void TheTransporterRoomOpensTheVipScreenWithNoVipYetAndItsStarbaseButtonOnTheAvailableTab()
	{
		TestGame.StartOnShipView();

		ShipJobTests.TapTile(31, 4);

		Assert.Equal(UIController.EUIState.VIPofficersScreen, State());
		Transform screen = GameObject.Find("GameUI/Camera/Anchor/VIPOfficersScreen").transform;
		Assert.True(screen.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.activeSelf);
		Assert.False(screen.FindChild("BottomAnchor/Bottom Panel06").GetComponent<UIButton>().enabled);
		Panel<VIPOfficersMenuAction>("VIPOfficersScreen").OnClickAvailableVips();
		Run();
		Assert.True(screen.FindChild("BottomAnchor/Bottom Panel08").gameObject.activeSelf);
		Assert.False(screen.FindChild("BottomAnchor/Bottom Panel06").gameObject.activeSelf);
		Panel<VIPOfficersMenuAction>("VIPOfficersScreen").OnClickExit();
		Run();
		Assert.NotEqual(UIController.EUIState.VIPofficersScreen, State());
		ShipJobTests.NoErrors();
	}

	/// The Federation room of the Starbase, reached from the transporter room's available tab.
	static void OpenFederationRoom()
	{
		ShipJobTests.TapTile(31, 4);
		Panel<VIPOfficersMenuAction>("VIPOfficersScreen").OnClickAvailableVips();
		Run();
		Panel<VIPOfficersMenuAction>("VIPOfficersScreen").OnClickStarBase();
		Run();
		Assert.Equal(UIController.EUIState.StarBase, State());
		// (the Starbase's room buttons have no handler of the game's: they set the room's state)
		UIController.GetSharedInstance().SetState(UIController.EUIState.FederationRoom);
		Run();
	}

	static GameObject FederationVip(string name)
	{
		return GameObject.Find("GameUI/Camera/Anchor/FederationRoom/Sprites/" + name);
	}

	[Fact]
	public void AVipBeamsAboardFromTheStarbaseForItsDilithium()
	{
		string saved = Screens.ShipView();
		OpenFederationRoom();

		JobPlayer.Tap(FederationVip("o1853_Locked"));
		Assert.Equal(UIController.EUIState.VIPPurchaseButtonClick, State());
		Assert.Equal("Doctor Halvorsen", ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Left/Text_CharacterName"));
		Assert.Equal("BEAM ABROAD NOW\nWITH DILITHIUM", ShipJobTests.Label("CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel/Text_Assign"));
		JobPlayer.Click("GameUI/Camera/Anchor/CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel");
		Assert.True(TestGame.Shows("Do you want to beam aboard VIP for 8 Dilithium?"));
		ShipJobTests.Press("OnClickVIPPurchasePopupOK");

		Assert.Equal(UIController.EUIState.FederationRoom, State());
		Assert.Equal(2, HUDdisplay.g_iDilithium);
		Assert.True(FederationVip("o1853").activeSelf);
		Assert.False(FederationVip("o1853_Locked").activeSelf);
		Assert.Equal("Doctor Halvorsen", CharacterControl.SharedInstance().m_pszOwnedVIPList.Single().GetAvatarGameObject().name);
		Assert.True(((Hashtable)SessionManager.SharedInstance().GetOfficerDetailsSession()["OwnedVIPCodes"]).ContainsKey("o1853"));

		// a new start keeps the VIP and the price paid
		Screens.Restart(saved);
		Assert.Equal(2, HUDdisplay.g_iDilithium);
		Assert.Equal("Doctor Halvorsen", CharacterControl.SharedInstance().m_pszOwnedVIPList.Single().GetAvatarGameObject().name);
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void AVipIsRefusedWithTooLittleDilithiumAndOneNotForSaleTellsWhereToFreeIt()
	{
		Screens.ShipView();
		HUDdisplay.g_iDilithium = 7;
		OpenFederationRoom();

		JobPlayer.Tap(FederationVip("o1853_Locked"));
		JobPlayer.Click("GameUI/Camera/Anchor/CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel");
		Assert.True(TestGame.Shows("Please purchase more Dilithium to unlock this VIP."));
		Assert.False(ShipJobTests.ShowsButton("OnClickVIPPurchasePopupOK"));
		ShipJobTests.Press("OnClickLessDilithiumPopUpForOfficers");
		JobPlayer.Click("GameUI/Camera/Anchor/CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBBack_Pannel");
		Assert.Equal(UIController.EUIState.FederationRoom, State());
		Assert.Equal(7, HUDdisplay.g_iDilithium);
		Assert.Empty(CharacterControl.SharedInstance().m_pszOwnedVIPList);

		JobPlayer.Tap(FederationVip("o1850_Locked"));
		Assert.True(TestGame.Shows("Explore Kepler IV to free Ambassador Vrel."));
		Assert.Equal(UIController.EUIState.FederationRoom, State());
		Assert.Empty(CharacterControl.SharedInstance().m_pszOwnedVIPList);
		ShipJobTests.NoErrors();
	}

	/// The away team's screen, below the game UI's anchor.
	const string AwayTeam = "GameUI/Camera/Anchor/AwayMissionCharacterSelectionScreen/";

	[Fact]
	public void AVipWhoseStoryIsDoneIsHiredAtTheStarbaseAsTheAwayTeamsGuestForItsDilithium()
	{
		// a saved game (its officers saved at their ranks) with Ambassador Vrel aboard, his story done
		string saved = Screens.ShipView();
		Avatar vrel = CharacterControl.SharedInstance().InitAvatar("oc110-o1850", false);
		SessionManager.SharedInstance().AddOwnedVip(vrel);
		SessionManager.SharedInstance().AddUnlockedVip(vrel);
		Screens.Restart(saved);
		HUDdisplay.g_iDilithium = 25;
		// an away mission with a free place in its team, run through its intro to the team's screen
		AwayMissionControl.SharedInstance().StartAwayMission(new AwayMissionInfo(HashTableRetrieval.GetHashTableFromStringCode("oc13-o1401")), null);
		AwayMission mission = AwayMissionControl.SharedInstance().GetCurrentAwayMission();
		JobPlayer.Tap(mission.m_AwayMissionPopUp.transform.FindChild("Anchor - Right/btn_Accept").gameObject);
		JobPlayer.Wait(() => State() == UIController.EUIState.AwayMissionCharacterSelectionScreen, 7);
		// (the screen takes taps half a second after it shows)
		JobPlayer.Settle();
		JobPlayer.Settle();
		JobPlayer.Settle();
		JobPlayer.Tap(GameObject.Find(AwayTeam + "GuestAnimation"));
		Assert.Equal(UIController.EUIState.StarBase, State());
		// (the Starbase's room buttons have no handler of the game's: they set the room's state)
		UIController.GetSharedInstance().SetState(UIController.EUIState.FederationRoom);
		Run();
		JobPlayer.Tap(FederationVip("o1850"));
		Assert.Equal("SELECT\nVIP", ShipJobTests.Label("CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel/Text_Assign"));
		JobPlayer.Click("GameUI/Camera/Anchor/CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel");
		Assert.True(TestGame.Shows("Do you want to hire VIP for 20 Dilithium?"));
		ShipJobTests.Press("OnClickVIPHirePopupOK");

		Assert.Equal(UIController.EUIState.AwayMissionCharacterSelectionScreen, State());
		Assert.Equal("A.Vrel", GameObject.Find(AwayTeam + "GuestAnimation/Panel/RightBox/Text-GuestStar").GetComponent<TextMesh>().text);
		Assert.True(TestGame.Shows("SELECTED OFFICERS:(3/3)"));
		Assert.Equal(25, HUDdisplay.g_iDilithium);
		// energized, the team beams down with him and his dilithium is paid
		JobPlayer.Settle();
		JobPlayer.Settle();
		JobPlayer.Settle();
		JobPlayer.Tap(GameObject.Find(AwayTeam + "BottomAnchor/btn_Accept"));
		JobPlayer.Wait(() => mission.m_CurrentState == EAwayMissionStates.StartStory, 5);
		Assert.Contains("Ambassador Vrel", mission.m_IntroStory.GetStoryCharacters().Select(a => a.GetAvatarGameObject().name));
		Assert.Equal(5, HUDdisplay.g_iDilithium);
		ShipJobTests.NoErrors();
	}

	/// A tap on the officer of a story, on the ship, once the officer takes taps again.
	static void TapOfficer(OfficerStory story)
	{
		JobPlayer.Wait(() => OfficerStory.m_bCanOfficerTakeTouch && story.m_officerAvatar.GetState() != E_AVATAR_STATES.STATE_WALK, 5);
		JobPlayer.Settle();
		ShipJobTests.Tap(Camera.main, story.m_officerAvatar.GetAvatarGameObject().transform.position);
		JobPlayer.Settle();
	}

	/// A tap on the engage (or rewards) button of a story's popup, which takes taps a second after it shows.
	static void TapStoryEngage()
	{
		Thread.Sleep(1000);
		JobPlayer.Tap(JobPlayer.Existing("GameUI/Camera/Anchor/OfficerStory/BottomAnchor/BottomPanel02"));
	}

	[Fact]
	public void AVipStorySendsTheVipToItsRoomThenToItsEpisodeAndUnlocksTheVip()
	{
		// a saved game with a holodeck and Ambassador Vrel aboard, his story not yet played
		string saved = TestGame.NewSavedGame();
		Tile holodeck = ShipJobTests.TileAt(28, 3);
		holodeck.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1925");
		SessionManager.SharedInstance().AddPlacedObject(holodeck);
		SessionManager.SharedInstance().AddOwnedVip(CharacterControl.SharedInstance().InitAvatar("oc110-o1850", false));
		Screens.Restart(saved);

		ShipJobTests.TapTile(31, 4);
		Panel<VIPOfficersMenuAction>("VIPOfficersScreen").OnClickInitiateStory();
		JobPlayer.Settle();
		Assert.True(TestGame.Shows("Send the ambassador to the holodeck."));
		OfficerStory story = OfficerStoryControl.SharedInstance().m_pszOfficerStories.Single();
		TapStoryEngage();
		// he beams in on the transporter pad, walks to the holodeck and his task's timer runs there
		JobPlayer.Wait(() => story.GetStoryTimer() != null, 10);
		Assert.Equal(ShipJobTests.TileAt(28, 3), story.m_officerAvatar.GetCurrentOccupiedTile());
		Assert.Equal("InProgress", SessionManager.SharedInstance().GetStorySession("1")["Status"]);

		TapOfficer(story);
		ShipJobTests.MainMenu().OnClickOfficerStorySpeedUp();
		JobPlayer.Settle();
		Assert.True(TestGame.Shows("Do you want to speed it up for 1 dilithium?"));
		ShipJobTests.Press("OnClickOfficerStorySpeedUpYes");
		Assert.Null(story.GetStoryTimer());
		Assert.Equal(9, HUDdisplay.g_iDilithium);

		// his next step is an episode; it ends as the episode raises its end when won
		Thread.Sleep(1000);
		TapOfficer(story);
		Assert.True(TestGame.Shows("A Saurian vessel hails your ship."));
		Hashtable episodeDone = new Hashtable();
		episodeDone["Episode"] = EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo;
		episodeDone["Success"] = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EPISODE_COMPLETED, episodeDone);
		JobPlayer.Settle();
		Assert.True(TestGame.Shows("+100 XP"));
		Assert.Equal("CollectReward", SessionManager.SharedInstance().GetStorySession("1")["Status"]);
		TapStoryEngage();

		Assert.Empty(OfficerStoryControl.SharedInstance().m_pszOfficerStories);
		Assert.True(story.m_officerAvatar.GetIsVIPStoryComplete());
		Assert.Null(SessionManager.SharedInstance().GetStorySession("1"));
		Hashtable unlocked = (Hashtable)SessionManager.SharedInstance().GetOfficerDetailsSession()["UnlockedVIPsOfficers"];
		Assert.Contains("o1850", ((ArrayList)unlocked["oc71"]).Cast<string>());
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void SickCrewLieInTheSickBayAndAnInstantHealForADilithiumSendsThemBackToWork()
	{
		TestGame.StartOnShipView();
		Avatar crew = CharacterControl.SharedInstance().m_pszCrewAvatarList[0];
		// a lost red alert makes crew sick and sends them to the sick bay
		crew.SetAvatarAsSick(true);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOWSICKCREW_INSICKBAY);
		Run();
		Assert.DoesNotContain(crew, CharacterControl.SharedInstance().m_pszFreeCrewAvatarList);
		Assert.Single(SessionManager.SharedInstance().GetSickCrews());

		ShipJobTests.TapTile(28, 9);
		Assert.Equal("1", ShipJobTests.Label("MainMenuPanel/Anchor - Bottom/SickbayPanel/BottomAnchor/BottomPanel04/Text:3"));
		OfficerTabs().OnClickInstantHeal();
		Run();
		Assert.True(TestGame.Shows("Do you want to heal all the crew instantly for 1 dilithium? "));
		ShipJobTests.Press("OnClickInstantHealyes");
		Run();

		Assert.False(crew.GetAvatarIsSick());
		Assert.Contains(crew, CharacterControl.SharedInstance().m_pszFreeCrewAvatarList);
		Assert.Equal(9, HUDdisplay.g_iDilithium);
		Assert.Empty(SessionManager.SharedInstance().GetSickCrews());
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void ASickOfficerIsHealedAtOnceForTheDilithiumOfHisHealingTimeLeft()
	{
		TestGame.StartOnShipView();
		Avatar helmsman = Avatar.GetAssignedOfficerAtRank(EOfficerRank.helmsman);
		// a failed mission injures the officers sent on it for half an hour
		helmsman.m_ptrOfficerHealtimer = TimerController.SharedInstance().AddTimer(Const.g_SOfficerHealing_Time, Const.NOTIFICATION_TYPE.NONE, null);
		helmsman.SetAvatarAsSick(true);
		SessionManager.SharedInstance().SaveOfficerProcessTime(helmsman);
		Assert.Contains("o1831", SavedOfficers("SickOfficers"));

		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		OfficerTabs().OnClickSick();
		Run();
		Assert.Equal(UIController.EUIState.SickOfficersScreen, State());
		Assert.Equal("L.Okafor", ShipJobTests.Label("SickOfficersScreen/BottomPannel/BottomPannelTop_Normal/AvatarTopShape_01/Text"));
		OfficerTabs().OnClickOfficer1();
		Run();
		Assert.Equal("6 DILITHIUM ", ShipJobTests.Label("CharacterInfoPanel/CharacterSickScreenBottom/CIBDilithium_Pannel/Text_Assign"));
		CharacterInfo().OnClickHealOfficer();
		Run();
		ShipJobTests.Press("OnClickOfficerSickPopupOK");
		Run();

		Assert.False(helmsman.GetAvatarIsSick());
		Assert.Equal(4, HUDdisplay.g_iDilithium);
		Assert.DoesNotContain("o1831", SavedOfficers("SickOfficers"));
		Assert.Contains("o1831", SavedOfficers("ActiveOfficers"));
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void HealingAllSickOfficersEndsWhenASavedOfficersHealingTimeHasPassedByTheNextStart()
	{
		string saved = TestGame.StartOnShipView();
		Avatar helmsman = Avatar.GetAssignedOfficerAtRank(EOfficerRank.helmsman);
		// a healing that is over by the next start: the start heals him but keeps him on the sick list
		helmsman.m_ptrOfficerHealtimer = TimerController.SharedInstance().AddTimer(0, Const.NOTIFICATION_TYPE.NONE, null);
		helmsman.SetAvatarAsSick(true);
		SessionManager.SharedInstance().SaveOfficerProcessTime(helmsman);
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000));

		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		OfficerTabs().OnClickSick();
		Run();
		OfficerTabs().OnClickInstantHealOfficers();
		Run();
		// on a thread of its own, so that a heal that never ends fails the test instead of hanging it
		Task heal = Task.Run(() => ShipJobTests.Press("OnClickInstantHealOfficerYes"));
		Assert.True(heal.Wait(TimeSpan.FromSeconds(10)), "healing all sick officers never ends");

		Assert.Equal(UIController.EUIState.MainMenu, State());
		// his healing is over, so it costs nothing
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		ShipJobTests.NoErrors();
	}

	[Fact]
	public void ASickOfficersHealInfoShowsEvenWhenEveryRecruitIsHired()
	{
		TestGame.StartOnShipView();
		// Duarte is the only officer to recruit: the recruits list is empty after him
		RecruitDuarte();
		Assert.Empty(RecruitPanelInfo.lst_RecruitOfficers);
		Avatar helmsman = Avatar.GetAssignedOfficerAtRank(EOfficerRank.helmsman);
		// a failed mission injures the officers sent on it for half an hour
		helmsman.m_ptrOfficerHealtimer = TimerController.SharedInstance().AddTimer(Const.g_SOfficerHealing_Time, Const.NOTIFICATION_TYPE.NONE, null);
		helmsman.SetAvatarAsSick(true);
		SessionManager.SharedInstance().SaveOfficerProcessTime(helmsman);

		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		OfficerTabs().OnClickSick();
		Run();
		OfficerTabs().OnClickOfficer1();
		Run();
		Assert.Equal(UIController.EUIState.SickOfficerInfoScreen, State());
		Assert.Equal("Lieutenant Okafor", ShipJobTests.Label("CharacterInfoPanel/CharacterInfoScreen_Left/Text_CharacterName"));
		Assert.Equal("6 DILITHIUM ", ShipJobTests.Label("CharacterInfoPanel/CharacterSickScreenBottom/CIBDilithium_Pannel/Text_Assign"));
		ShipJobTests.NoErrors();
	}

	/// The training an officer is saved at, from the saved game's officer entries.
	static string SavedTraining(Avatar officer)
	{
		Hashtable purchased = SessionManager.SharedInstance().GetOfficerDetailsSession()["PurchasedOfiicerCodes"] as Hashtable;
		return ((Hashtable)purchased[officer.GetOfficerInfo().code])["trainingCode"].ToString();
	}

	[Fact]
	public void AnOfficerTrainsInTheTrainingRoomForItsPriceAndWinsTheTrainingChallengeForItsSkills()
	{
		TestGame.StartOnShipView();
		ShipJobTests.Build(28, 3, a => a.OnClickPersonnel(), "o1921");
		Tile room = ShipJobTests.TileAt(28, 3);
		ShipJobTests.Elapse(room.timeToconstruct, 120);
		Assert.True(ShipJobTests.Wait(() => room.getTileState() == Tile.ETileState.Occupied, 5));
		int command = HUDdisplay.g_iCommand;

		ShipJobTests.TapTile(28, 3);
		Assert.Equal(UIController.EUIState.OfficerTrainingScreen, State());
		Panel<OfficerScrollMenuAction>("TrainOfficers").OnClickNext();
		Run();
		Assert.Equal(UIController.EUIState.OfficerTrainScreenInfo, State());
		Assert.Equal("TRAINS IN :00:10:00", ShipJobTests.Label("CharacterTrainScreen/Bottom_Pannel/BottomPannel_03/Text_Trains In"));
		Panel<OfficerTrainingMenuAction>("CharacterTrainScreen").OnClickTrain();
		Run();

		Assert.Equal(Tile.ETileState.UnderTraining, room.getTileState());
		Assert.Equal(command - 100, HUDdisplay.g_iCommand);
		Avatar trainee = room.getAssignedAvatar();
		Assert.Equal("o803", SavedTraining(trainee));
		// ten minutes later the officer is ready for the holographic training
		ShipJobTests.Elapse(room.timeTotrain, 600);
		Assert.True(ShipJobTests.Wait(() => room.getTileState() == Tile.ETileState.TrainingCompleted, 5));
		ShipJobTests.TapTile(28, 3);
		TestGame.RunUntil(() => false, 10);
		Assert.True(TestGame.Shows("Training Success"));
		// a tap on the log's accept button begins the holographic training
		JobPlayer.Tap(JobPlayer.Popup("Captains Log(Clone)").transform.FindChild("Anchor - Right/btn_Accept").gameObject);
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		JobPlayer.TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		int engineering = trainee.GetOfficerInfo().Engineering;
		// the engineering test is won with icons bought for dilithium too
		JobPlayer.EnergyScreen().StartButton();
		JobPlayer.PlayEnergyChallenge(challenge, 20, true);
		Assert.Equal(EChallengeState.SUCCESS, challenge.GetState());

		// two points of the training, one for the win, one for the premium room
		JobPlayer.Run(() => TestGame.Shows("Training Rewards"), 100);
		Assert.True(TestGame.Shows("EARNED SKILLS : Engineering Training raises your officer's skills."));
		Assert.Equal(engineering + 4, trainee.GetOfficerInfo().Engineering);
		Hashtable purchased = (Hashtable)SessionManager.SharedInstance().GetOfficerDetailsSession()["PurchasedOfiicerCodes"];
		Assert.Equal((engineering + 4).ToString(), ((Hashtable)purchased[trainee.GetOfficerInfo().code])["Engineering"].ToString());
		Assert.Equal("0", SavedTraining(trainee));
		Assert.Equal(Tile.ETileState.Occupied, room.getTileState());
		// the taps on the challenge's icons as it ended, and one on the room under the rewards, reach no tile
		ShipJobTests.TapTile(28, 3);
		Assert.Equal(UIController.EUIState.MainMenu, State());

		// the rewards closed, a second officer trains in the same room and is ready for his test too
		JobPlayer.Tap(JobPlayer.Popup("Captains Log(Clone)").transform.FindChild("Anchor - Right/btn_OK").gameObject);
		Assert.Null(JobPlayer.Popup("Captains Log(Clone)"));
		ShipJobTests.TapTile(28, 3);
		// a tap on the second officer's row picks him
		JobPlayer.Tap(GameObject.Find("GameUI/Camera/Anchor/TrainOfficers/CenterAnchor/ScrollPanel/ScrollViewForOfficers").transform.GetChild(1).gameObject);
		Panel<OfficerScrollMenuAction>("TrainOfficers").OnClickNext();
		Run();
		Panel<OfficerTrainingMenuAction>("CharacterTrainScreen").OnClickTrain();
		Run();
		Assert.Equal("o1830", room.getAssignedAvatar().GetOfficerInfo().code);
		ShipJobTests.Elapse(room.timeTotrain, 600);
		Assert.True(ShipJobTests.Wait(() => room.getTileState() == Tile.ETileState.TrainingCompleted, 5));
		ShipJobTests.TapTile(28, 3);
		TestGame.RunUntil(() => false, 10);
		Assert.True(TestGame.Shows("Training Success"));
		ShipJobTests.NoErrors();
	}

	// ---- rules the officers rest on ----

	[Fact]
	public void ARecruitIsRefusedWithTooLittleDilithium()
	{
		TestGame.StartOnShipView();
		HUDdisplay.g_iDilithium = 4;
		ShipJobTests.MainMenu().OnClickOfficers();
		Run();
		OfficerTabs().OnClickRecruits();
		Run();

		CharacterInfo().OnClickDilithiumPurchase();
		Run();

		Assert.False(ShipJobTests.ShowsButton("OnClickOfficerRecruitPopupOK"));
		Assert.True(TestGame.Shows("Please acquire more Dilithium from Store to proceed further."));
		ShipJobTests.Press("OnClickOKpopup");
		Assert.Empty(Avatar.GetReservedOfficersList());
		Assert.Equal(4, HUDdisplay.g_iDilithium);
		Assert.DoesNotContain("o1840", SavedOfficers("ReserveOfficers"));
		ShipJobTests.NoErrors();
	}
}
