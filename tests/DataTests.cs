using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// The game's data as the start loads it and the game reads it: the tutorial plists, the server's
/// asset list and the credits file through their readers (PListManager, SimpleJSON), and the game
/// data's records (HashTableRetrieval, Cost, RoomCost, the rooms, GridInfo, LevelArrayStructs,
/// AssignmentsStructData, OfficerInfo, EpisodesInfo, ExplorationInfo, QuadrantSystemInfo, ...)
/// through the code that uses them.
public class DataTests
{
	/// A fresh start run until the game scene shows the intro episode's captain's log.
	static void StartToCaptainsLog()
	{
		TestGame.Start();
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("CAPTAIN'S LOG") && BundleDownloader.GetSharedInstance().bIsDownloadComplete, 3000), string.Join("\n", EngineHost.Exceptions));
	}

	/// The amounts of a cost, for messages that say what differs.
	static string Amounts(Cost cost)
	{
		return "command " + cost.command + ", research " + cost.research + ", power " + cost.power + ", badges " + cost.badges
			+ ", points " + cost.points + ", crew " + cost.crew + ", time " + cost.time;
	}

	[Fact]
	public void TheShipAndNewChallengeTutorialsBeginAtTheFirstStepsOfTheirPlists()
	{
		StartToCaptainsLog();
		// six stages; the first ends after its seven steps
		Assert.Equal(6, MainDriver.g_pszShipTutorialInfo.Count);
		Assert.Equal(7, ((ArrayList)((Hashtable)MainDriver.g_pszShipTutorialInfo[0])["Steps"]).Count);

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_SHIP_TUTORIAL);
		TutorialStepInfo shipStep = TutorialController.getSharedInstance().m_shipTutorialinfo;
		Assert.Equal("Welcome aboard. Your ship has no captain yet. Tap the officers button.", shipStep.popupDescription);
		Assert.Equal(new Vector3(0, -40, 0), shipStep.popupActionTextPosition);

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEW_CHALLENGE_TUTORIAL_START);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
		Assert.Equal("This challenge is played against the clock.", TutorialController.getSharedInstance().m_challengeTutorialInfo.description);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AFirstStartCountsTheBundlesOfTheServersAssetListAndKeepsTheList()
	{
		TestGame.Start();
		// the list names 16 bundles the game does not ship; none is cached yet, and the loader
		// shows the count less one
		Assert.True(TestGame.RunUntil(() => TestGame.Shows("Downloading Assets (0/15). Please Wait..."), 300), string.Join("\n", EngineHost.Exceptions));

		string served = File.ReadAllText(Path.Combine(TestGame.Root, "stubs", "server", "files", "st.gameservice.example", "api", "v1", "unitylive-v1-0", "unityAssets", "unityAssetsList.json"));
		Assert.Equal(served, PlayerPrefs.GetString("UnityAssetLinks"));
	}

	[Fact]
	public void TheCreditsScreenShowsEachEntryOfItsFile()
	{
		StartToCaptainsLog();
		GameObject panel = GameObject.Find("GameUI/Camera/Anchor/CreditsPanel");
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_CREDITS_PANEL);
		TestGame.RunUntil(() => false, 1);

		Transform draggable = panel.transform.FindChild("Credits_Draggable");
		Assert.Equal(3, draggable.childCount);
		Transform producer = draggable.FindChild("Producer");
		Assert.Equal("Producer", producer.GetComponent<UILabel>().text);
		Assert.Equal("Development Team", producer.FindChild("Development Team").GetComponent<UILabel>().text);
		Assert.True(TestGame.Shows("Programming") && TestGame.Shows("Engineering Team"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ARoomsCostsAreTheRowsOfItsGroupForThePlayersLevel()
	{
		StartToCaptainsLog();
		UIController ui = UIController.GetSharedInstance();
		RoomCostHelper costs = RoomCostHelper.GetSharedInstance();

		// the store's rooms are of the kind their group stands for
		Assert.IsType<TrainingRoomInfo>(ui.GetBaseRoom("o1921"));
		Assert.IsType<BoostRoomInfo>(ui.GetBaseRoom("o1919"));
		Assert.IsType<TraitRoomInfo>(ui.GetBaseRoom("o1898"));

		RoomCost scienceLab = costs.GetBaseRoomCost("o1887", 1);
		Assert.Equal(Amounts(new Cost { command = 100, power = 100, time = 60 }), Amounts(scienceLab.cost));
		Assert.False(costs.ChecRoomCostZero(scienceLab));
		Assert.Equal(Amounts(new Cost { command = 200, research = 200, power = 100, time = 600 }), Amounts(costs.GetCurrentUpgradeCost("o1887", 1)));
		Assert.Equal(new List<string> { "oc112-o1863" }, costs.GetRequiredRoomsList("o1887"));
		Assert.Empty(costs.GetRequiredRoomsList("o1863"));

		// the step of the unlocking pattern reached at a level, and the level of the next
		RoomExpansion expansion = costs.GetCurrentRoomExpansion("o1863", 4);
		Assert.Equal(4, expansion.maxObjectsCount);
		Assert.Equal(6, expansion.nextUnlockLevel);

		// a training costs its level 1 row until level 5
		Assert.Equal(Amounts(new Cost { command = 100, research = 100 }), Amounts(costs.GetTrainingInfoCost("o51", 4).cost));
		Assert.Equal(Amounts(new Cost { command = 250, research = 250, power = 100 }), Amounts(costs.GetTrainingInfoCost("o51", 5).cost));
	}

	[Fact]
	public void EachKindOfCodeFindsItsTableAndAnUnknownCodeGivesNull()
	{
		TestGame.Start();
		// the game data parsed, and the stories bundle among those loaded
		Assert.True(TestGame.RunUntil(() => MainDriver.g_bSessionIntialized && BundleDownloader.GetSharedInstance().bIsDownloadComplete, 3000), string.Join("\n", EngineHost.Exceptions));

		Hashtable captain = HashTableRetrieval.GetHashTableFromStringCode("oc110-o1829");
		Assert.Equal("Captain Reyes", captain["label"]);
		// the live entity of the data, which the game writes saved values into
		Assert.Same(((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc110"])["entities"])["o1829"], captain);
		Assert.Equal("level10", HashTableRetrieval.GetHashTableFromStringCode("level10")["label"]);
		Assert.Equal("28", HashTableRetrieval.GetHashTableFromStringCode("grid 58,3")["row"]);
		Assert.NotNull(HashTableRetrieval.GetHashTableFromStringCode("ParseStory_1")["Stories"]);

		// an away mission's short character code is tried as an alien, a person, an officer
		Assert.Null(HashTableRetrieval.GetHashTableFromStringCode("oc100-o1001"));
		Assert.NotNull(HashTableRetrieval.GetHashTableFromStringCode("oc90-o1001"));
		Assert.Null(HashTableRetrieval.GetHashTableFromStringCode("oc110-o1001"));

		Assert.Null(HashTableRetrieval.GetHashTableFromStringCode("oc999-o1"));
		Assert.Null(HashTableRetrieval.GetHashTableFromStringCode("level11"));
		Assert.Null(HashTableRetrieval.GetHashTableFromStringCode("grid 99,99"));
		Assert.Null(HashTableRetrieval.GetHashTableFromStringCode("oc66"));
	}

	[Fact]
	public void TheCheatScreenListsEveryEpisodeRedAlertAndAwayMissionOfTheData()
	{
		StartToCaptainsLog();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CHEATSCREEN);

		Transform panel = GameObject.Find("GameUI/Camera/Anchor/CheatChallenges").transform;
		string[] Codes(string list)
		{
			Transform items = panel.FindChild("CenterPanel/" + list);
			return Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i).FindChild("mainboxone/TextThree").GetComponent<UILabel>().text).OrderBy(c => c).ToArray();
		}
		Assert.Equal(new[] { "o1120", "o1121" }, Codes("ScrollViewForEpisodes"));
		Assert.Equal(new[] { "o1300" }, Codes("ScrollViewForRedalerts"));
		Assert.Equal(new[] { "o1400", "o1401" }, Codes("ScrollViewForAwaymissions"));
		Assert.True(TestGame.Shows("The Raider Ambush") && TestGame.Shows("Intruder Alert") && TestGame.Shows("Kepler IV"));
	}

	[Fact]
	public void TheSectorsChainFromTheStarbaseAndEachSystemHoldsItsTasks()
	{
		StartToCaptainsLog();
		Assert.Equal(new[] { "Trexelian Sector 001", "Trexelian Sector 002", "Trexelian Sector 003", "Trexelian Sector 004", "Trexelian Sector 005", "Trexelian Sector 006" }, ExplorationInfo.ExplorationInfoCollection.Select(x => x.label));

		QuadrantSystemInfo tauCeti = ExplorationInfo.GetExplorationFromStringCode("oc7-o30").GetQuadrantSystemFromStringCode("oc29-o1552");
		Assert.Equal(new[] { typeof(EpisodesInfo), typeof(RedAlertInfo), typeof(MissionInfo) }, tauCeti.tasks.Select(t => t.GetType()));
		QuadrantSystemInfo kepler = ExplorationInfo.GetExplorationFromStringCode("oc7-o31").GetQuadrantSystemFromStringCode("oc29-o1553");
		Assert.Equal(new[] { typeof(AwayMissionInfo), typeof(OfficerStoryInfo) }, kepler.tasks.Select(t => t.GetType()));
		Assert.Equal(new[] { "oc110-o1850" }, kepler.unlockedvip);
		Assert.Equal(new Vector2(30, 15), kepler.grid);
	}
}
