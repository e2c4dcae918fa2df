/*
 * Walks the exploration screens with JobPlayer's helpers (Click, Tap, Popup, Grid, StarSystem and
 * the rest, brought in by the using static) and checks each step by UI state, active objects,
 * shown text, HUDdisplay's globals and the session's status tables. Costs are checked as
 * arithmetic on the starting values: 4321 command, 500 research and power, 10 dilithium and one
 * probe. Tests that spend something finish by starting the same saved game again and checking that
 * the result was kept. Tests of refusals set the resources first, store them with
 * UpdateHUDDetailsKey and then start the game, so it loads those values.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// Exploration, from the ship view of a saved game past the opening mission: the star map opened
/// from the HUD and left again; the next sector unlocked with resources and its timer sped up with
/// dilithium; a system probed and the probing sped up. Then the rules they rest on: too few
/// resources or dilithium, a sector above the player's level, no probe left.
public class ExplorationJobTests
{
	/// <summary>
	/// Gives the status string of a sector or system code from the session's exploration table, or
	/// null when the code has no entry yet, as o31 before it is unlocked.
	/// </summary>
	static string SectorStatus(string code)
	{
		Hashtable status = SessionManager.SharedInstance().GetSystemExplorationStatus()[code] as Hashtable;
		return status != null ? status["Status"].ToString() : null;
	}

	[Fact]
	public void TheStarMapShowsTheSectorsAndLeavingItReturnsToTheShip()
	{
		string saved = TestGame.StartOnShipView();
		OpenStarMap();
		Assert.Equal(UIController.EUIState.ExplorationMap, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.True(GameObject.Find("GameUI/Camera/Anchor/ExplorationMapPanel").activeSelf);
		// the next sector is for sale, the ones after it locked under their names, their systems hidden
		Assert.True(GameObject.Find(Grid + "Trexelian Sector 002/LockedScreenPurchase").activeSelf);
		Assert.True(TestGame.Shows("TREXELIAN SECTOR 003"));
		// Kepler lies in the still locked sector 002, so its collider is off and it cannot be
		// tapped.
		Assert.False(StarSystem("Kepler").GetComponent<BoxCollider>().enabled);
		// o30 is already explored in this saved game; sector 002 appears as o31 in the tests
		// below.
		Assert.Equal("statusExplored", SectorStatus("o30"));
		// opening the map uploads the saved game
		Assert.True(File.Exists(SessionManager.SharedInstance().getSessionUploadFilePath()));

		// The HUD's top button on the map leads back to the ship view, in the MainMenu state.
		Click("GameUI/Camera/Anchor/MainMenuPanel/Anchor - Top/Panel/HudTopShape_07a");
		Assert.True(MainDriver.m_bisShipView);
		Assert.Equal(UIController.EUIState.MainMenu, UIController.GetSharedInstance().GetCurrentUIState());

		// on the map again, a tap on the Starbase opens its screen
		OpenStarMap();
		// Sector 001's StarBase can be tapped from the map and switches the UI to the StarBase
		// state.
		Tap(GameObject.Find(Grid + "Trexelian Sector 001/StarBase"));
		Assert.Equal(UIController.EUIState.StarBase, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void UnlockingASectorChargesItsCostAndItsTimerCanBeSpedUpWithDilithium()
	{
		string saved = TestGame.StartOnShipView();
		OpenStarMap();
		// CenterMidPanel2 is the price button; the last test shows it only once the player's level
		// allows the purchase.
		Tap(GameObject.Find(Grid + "Trexelian Sector 002/LockedScreenPurchase/CenterMidPanel2"));
		// Unlocking costs 100 of each: command 4321 to 4221, research and power 500 to 400.
		Assert.Equal(new[] { 4321 - 100, 500 - 100, 500 - 100 }, new[] { HUDdisplay.g_iCommand, HUDdisplay.g_iResearch, HUDdisplay.g_iPower });
		Assert.Equal("statusExploring", SectorStatus("o31"));
		// The timer starts at five minutes; either reading is accepted because a second may pass
		// before the check.
		Assert.True(TestGame.Shows("00:05:00") || TestGame.Shows("00:04:59"));

		// 300 s left make one dilithium (one a quarter hour started)
		Tap(GameObject.Find(Grid + "Trexelian Sector 002/ExplorationTimer/BottomPanel"));
		Assert.True(TestGame.Shows("Do you want to want to speed it up with 1 Dilithium?"));
		Click(Popup("Unlock Confirmation PopUp"), "InsufficientFund_Center/Btn_Ok");
		// Ok on the confirmation pays the one dilithium and finishes exploring at once: 10 becomes
		// 9.
		Assert.Equal(10 - 1, HUDdisplay.g_iDilithium);
		Assert.True(TestGame.Shows("SECTOR EXPLORED"));
		// Accepting the success popup opens the sector, and Kepler's collider comes on.
		Tap(Existing("GameUI/Camera/Anchor/ExplorationSuccessPopUp/Anchor - Right/btn_Accept"));
		Assert.True(StarSystem("Kepler").GetComponent<BoxCollider>().enabled);
		Assert.Equal("statusExplored", SectorStatus("o31"));
		Assert.Empty(EngineHost.Exceptions);

		// Starting the saved game again and waiting for the loader shows that the unlock and the
		// spent dilithium were kept.
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		OpenStarMap();
		Assert.True(StarSystem("Kepler").GetComponent<BoxCollider>().enabled);
		Assert.Equal(9, HUDdisplay.g_iDilithium);
	}

	[Fact]
	public void ProbingASystemChargesItsCostAndSpeedingItUpMakesItReadyForItsMissions()
	{
		// Sector 002 starts explored, so Tau Ceti can be probed.
		string saved = StartWithSectorTwoExplored();
		ExplorationMapMenuAction tau = StarSystem("Tau Ceti");
		Tap(tau.gameObject);
		Assert.Equal(UIController.EUIState.ExplorationProbe, UIController.GetSharedInstance().GetCurrentUIState());
		// The probe button of an unexplored system sends the one probe for 50 power: power 500 to
		// 450, probes 1 to 0.
		Click(Bottom + "PannelUnexplored/BottomPannel_04");
		Assert.Equal(ESystemStatus.PROBING_SYSTEM, tau.GetSystemStatus());
		Assert.Equal(500 - 50, HUDdisplay.g_iPower);
		Assert.Equal(0, ExplorationControl.SharedInstance().m_AvailableProbes);

		// Tapping the system while it is being probed opens its in-progress view, which has the
		// speed-up button.
		Click(tau.gameObject);
		Assert.Equal(UIController.EUIState.ExplorationStartexplored, UIController.GetSharedInstance().GetCurrentUIState());
		Click(Bottom + "PannelProbing/BottomPannel_04");
		// The expected text ends with a space, and it has to match the prompt exactly.
		Assert.True(TestGame.Shows("Do you want to speed it up for 1 dilithium? "));
		Click(Popup(), "InsufficientFund_Center/Btn_Ok");
		Assert.Equal(10 - 1, HUDdisplay.g_iDilithium);
		Assert.True(TestGame.Shows("SYSTEM EXPLORED"));
		Assert.True(TestGame.Shows("A quiet system at the edge of charted space."));
		Tap(Existing("GameUI/Camera/Anchor/ExplorationSuccess/Anchor - Right/btn_Accept"));
		// Accepting leaves the system ready for missions and gives the probe back, 0 to 1; the
		// quadrant table marks o1552 explored.
		Assert.Equal(ESystemStatus.MISSION_READY, tau.GetSystemStatus());
		Assert.Equal(1, ExplorationControl.SharedInstance().m_AvailableProbes);
		Assert.Equal("statusExplored", SessionManager.SharedInstance().GetQuadrantSystemStatus("o1552")["Status"].ToString());
		Assert.Empty(EngineHost.Exceptions);

		// MISSION_READY survives a fresh start of the saved game.
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		OpenStarMap();
		Assert.Equal(ESystemStatus.MISSION_READY, StarSystem("Tau Ceti").GetSystemStatus());
	}

	[Fact]
	public void TooFewResourcesRefuseTheSectorAndTheProbeAndChargeNothing()
	{
		// A new saved game is changed before the game loads it: 50 command and 40 power, with
		// research left at 500. UpdateHUDDetailsKey writes these globals into the session before
		// the start.
		string saved = TestGame.NewSavedGame();
		HUDdisplay.g_iCommand = 50;
		HUDdisplay.g_iPower = 40;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		OpenStarMap();
		// Sector 002 asks 100 of each, and 50 command and 40 power fall short.
		Tap(GameObject.Find(Grid + "Trexelian Sector 002/LockedScreenPurchase/CenterMidPanel2"));
		Assert.True(TestGame.Shows(Const.INSUFFICIENT_RESOURCES));
		Assert.Equal(new[] { 50, 500, 40 }, new[] { HUDdisplay.g_iCommand, HUDdisplay.g_iResearch, HUDdisplay.g_iPower });
		// Nothing is charged, and o31 gets no status entry.
		Assert.Null(SessionManager.SharedInstance().GetSystemExplorationStatus()["o31"]);
		Click(Popup(), "InsufficientFund_Center/Btn_Ok");
		Assert.False(TestGame.Shows(Const.INSUFFICIENT_RESOURCES));

		// probing Tau Ceti asks 50 power
		Click(StarSystem("Tau Ceti").gameObject);
		Click(Bottom + "PannelUnexplored/BottomPannel_04");
		Assert.True(TestGame.Shows(Const.INSUFFICIENT_RESOURCES));
		// 40 power is below the 50 asked, so the system stays at SEND_PROBE and the probe is kept.
		Assert.Equal(ESystemStatus.SEND_PROBE, StarSystem("Tau Ceti").GetSystemStatus());
		Assert.Equal(40, HUDdisplay.g_iPower);
		Assert.Equal(1, ExplorationControl.SharedInstance().m_AvailableProbes);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ASectorIsProbedAtOnceForItsDilithiumUnlessThePlayerHasTooLittle()
	{
		string saved = TestGame.NewSavedGame();
		HUDdisplay.g_iDilithium = 2;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		OpenStarMap();
		// CenterBotPanel is the instant-probe button, paid in dilithium instead of resources and
		// time.
		GameObject instant = GameObject.Find(Grid + "Trexelian Sector 002/LockedScreenPurchase/CenterBotPanel");
		Tap(instant);
		Assert.True(TestGame.Shows(Const.INSUFFICIENT_DILITHIUM));
		Click(Popup(), "InsufficientFund_Center/Btn_Ok");
		Assert.Equal(2, HUDdisplay.g_iDilithium);

		// Raises dilithium from 2 to 10, as the 10 - 3 asserted below shows.
		HUDdisplay.ChangeCostValues(true, 0, 0, 0, 8, 0);
		Tap(instant);
		// The instant probe costs 3 dilithium, one more than the 2 the player held at first.
		Assert.True(TestGame.Shows("Do you want to instantly probe this sector for 3 Dilithium?"));
		Click(Popup("Confirmation PopUp"), "InsufficientFund_Center/Btn_Ok");
		Assert.Equal(10 - 3, HUDdisplay.g_iDilithium);
		// No resources are charged: command stays 4321, and the sector is explored at once.
		Assert.Equal(4321, HUDdisplay.g_iCommand);
		Assert.True(TestGame.Shows("SECTOR EXPLORED"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheSectorAfterAnExploredOneAsksForItsLevelAndASecondProbeWaitsForTheFirst()
	{
		StartWithSectorTwoExplored();
		// sector 3 opens at level 4: the player at level 3 sees the level asked, not its price
		Transform purchase = GameObject.Find(Grid + "Trexelian Sector 003/LockedScreenPurchase").transform;
		Assert.True(purchase.gameObject.activeSelf);
		// CenterMidPanel shows the level asked; CenterMidPanel2, the price button, stays hidden
		// until that level is reached.
		Assert.True(purchase.FindChild("CenterMidPanel").gameObject.activeSelf);
		Assert.False(purchase.FindChild("CenterMidPanel2").gameObject.activeSelf);
		Assert.Equal("4", purchase.FindChild("CenterMidPanel/Text_Level_Number").GetComponent<UILabel>().text);

		// the one probe goes to Tau Ceti; Kepler then asks for a probe
		Click(StarSystem("Tau Ceti").gameObject);
		Click(Bottom + "PannelUnexplored/BottomPannel_04");
		Click(StarSystem("Kepler").gameObject);
		Assert.True(TestGame.Shows("PROBE REQUIRED"));
		// With the only probe already at Tau Ceti, Kepler's probe button sends nothing.
		Click(Bottom + "PannelUnexplored/BottomPannel_04");
		Assert.Equal(ESystemStatus.SEND_PROBE, StarSystem("Kepler").GetSystemStatus());
		// Only Tau Ceti's 50 was charged: power 500 to 450.
		Assert.Equal(450, HUDdisplay.g_iPower);

		// Raising the level and letting frames run is enough for the purchase screen to switch to
		// the price button, with no restart.
		HUDdisplay.g_icurrentLevel = 4;
		Settle();
		Assert.True(purchase.FindChild("CenterMidPanel2").gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
