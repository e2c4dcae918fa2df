/*
 * Drives the game's store screens from a loaded ship view and checks what each purchase changes in
 * the session's HUD table, the global HUD counters and the crew. Each test starts from
 * Screens.ShipView, taps screen scripts directly, lets frames pass with Screens.Frames, and ends
 * by asserting that the engine recorded no exceptions. Paid purchases are completed only when a
 * test calls TestCompletePurchase after the failure popup. Persistence is checked by
 * Screens.Restart with the saved path that ShipView returned. The announcement tests swap the
 * shared server for one serving edited copies of its files.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// The store and purchases, from the ship view of a saved game: the store's pages, dilithium bought
/// through the billing stand-in (unpaid unless the test's own GoogleIAB.TestCompletePurchase pays),
/// dilithium converted into resources, uniform, hull and series packs, and the server's
/// announcements; then the rules those purchases rest on.
public class StoreJobTests
{
	/// <summary>
	/// Reads the session's HUD detail table anew on every call, so an assertion sees the values as
	/// they stand after the latest step.
	/// </summary>
	static Hashtable Hud()
	{
		return SessionManager.SharedInstance().RetrieveHUDDetailsValue();
	}

	/// <summary>
	/// Casts the entry to ArrayList, so a missing key gives null and an entry of another type
	/// throws InvalidCastException.
	/// </summary>
	static ArrayList Owned(string key)
	{
		return (ArrayList)Hud()[key];
	}

	/// <summary>
	/// A tap on the uniform screen's button of the pack with this code: the screen puts the packs
	/// in its three slots in the order the game data lists them.
	/// </summary>
	static void TapUniform(string code)
	{
		// The slot labels are read before any tap: slots 09 and 010 are compared first, and slot
		// 011 is asserted to hold the code. A code found in no slot therefore fails the test with
		// that code named rather than tapping a wrong button.
		UniformsScreenAction screen = Screens.Script<UniformsScreenAction>("SpecialUniformScreen");
		if (Screens.Label("SpecialUniformScreen", "Pannel/CenterPannel/Centerpannel_09/Label_UniformCode") == code)
		{
			screen.OnClickOriginalGenerationUniformPackPurchase();
		}
		else if (Screens.Label("SpecialUniformScreen", "Pannel/CenterPannel/Centerpannel_010/Label_UniformCode") == code)
		{
			screen.OnClickNextGenerationUniformPackPurchase();
		}
		else
		{
			Assert.Equal(code, Screens.Label("SpecialUniformScreen", "Pannel/CenterPannel/Centerpannel_011/Label_UniformCode"));
			screen.OnClickWrathofKhanPurchase();
		}
		// Lets frames run so the screen change or popup from the tap exists before the caller
		// asserts on it.
		Screens.Frames();
	}

	/// <summary>A tap on the series pack screen's buy button (or info button) of the pack with this code.</summary>
	static void TapPack(string code, bool info = false)
	{
		ShipSeriesScreen screen = Screens.Script<ShipSeriesScreen>("ShipsSeriesScreen");
		// Only two slots exist on this screen: a code not in slot 09 must be in slot 010, or the
		// assertion fails before anything is tapped.
		bool first = Screens.Label("ShipsSeriesScreen", "Centerpannel/Centerpannel_09/Label_Code") == code;
		if (!first)
		{
			Assert.Equal(code, Screens.Label("ShipsSeriesScreen", "Centerpannel/Centerpannel_010/Label_Code"));
		}
		// The same slot test picks either the info button or the buy button, so one helper covers
		// both taps for either pack.
		if (info)
		{
			if (first)
			{
				screen.OnClickFirstInfo();
			}
			else
			{
				screen.OnClickSecondInfo();
			}
		}
		else if (first)
		{
			screen.OnClickFirstSeriesPackPurchase();
		}
		else
		{
			screen.OnClickSecondSeriesPackPurchase();
		}
		Screens.Frames();
	}

	/// <summary>
	/// Order matters: the store must be opened and a frame run before the page callback gets the
	/// StorePanel script, and a second frame lets the chosen page appear.
	/// </summary>
	static void OpenStorePage(System.Action<StoreMenuAction> page)
	{
		Screens.Hud().OnClickStore();
		Screens.Frames();
		page(Screens.Script<StoreMenuAction>("StorePanel"));
		Screens.Frames();
	}

	[Fact]
	public void TheStoreMovesBetweenItsPagesAndOpensOnlyFromTheShipView()
	{
		// Loads the saved game into the ship view, the only place where the store button opens the
		// store, as the end of this test checks.
		Screens.ShipView();
		MainMenuAction hud = Screens.Hud();
		StoreMenuAction store = Screens.Script<StoreMenuAction>("StorePanel");

		hud.OnClickStore();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.Store, Screens.State());
		Assert.True(Screens.Panel("StorePanel").activeSelf);

		// The Special page leads to the uniform screen, whose slots must list the packs in the
		// order the taps in TapUniform expect.
		store.OnClickSpecial();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.UniformsScreen, Screens.State());
		Assert.True(TestGame.Shows("Next Era") && TestGame.Shows("$2.99"));
		// each uniform in the slot its button names: classic, next era, then the movie era's
		Assert.Equal("o882", Screens.Label("SpecialUniformScreen", "Pannel/CenterPannel/Centerpannel_09/Label_UniformCode"));
		Assert.Equal("o932", Screens.Label("SpecialUniformScreen", "Pannel/CenterPannel/Centerpannel_010/Label_UniformCode"));
		Assert.Equal("o1826", Screens.Label("SpecialUniformScreen", "Pannel/CenterPannel/Centerpannel_011/Label_UniformCode"));

		// From the uniforms the ship button moves on to the hull screen, and from there to the
		// series packs.
		Screens.Script<UniformsScreenAction>("SpecialUniformScreen").OnClickShip();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.ShipsScreen, Screens.State());
		Assert.Equal("Classic Cruiser", Screens.Label("ShipsScreen", "Centerpannel/Centerpannel_02/Original_Text"));
		Assert.Equal("Next Era Cruiser", Screens.Label("ShipsScreen", "Centerpannel/Centerpannel_03/Next_Text"));

		Screens.Script<ShipScreenMenuAction>("ShipsScreen").OnClickSeriesPack();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.ShipSeriesScreen, Screens.State());
		Assert.True(TestGame.Shows("Next Era Pack") && TestGame.Shows("$4.99"));
		Assert.Equal("o2500", Screens.Label("ShipsSeriesScreen", "Centerpannel/Centerpannel_09/Label_Code"));
		Assert.Equal("o2501", Screens.Label("ShipsSeriesScreen", "Centerpannel/Centerpannel_010/Label_Code"));

		// Federation exchange returns to the store page itself, so the Recruit tap below works
		// without reopening the store.
		Screens.Script<ShipSeriesScreen>("ShipsSeriesScreen").OnClickFederationExchange();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.Store, Screens.State());
		store.OnClickRecruit();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.RecruitScreen, Screens.State());

		// No frame passes between these two taps, so the Build tap acts on the store opened in the
		// same frame.
		hud.OnClickStore();
		store.OnClickBuild();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.EmptyRoomClickMenu, Screens.State());

		hud.OnClickStore();
		store.OnClickReturn();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.MainMenu, Screens.State());
		Assert.False(Screens.Panel("StorePanel").activeSelf);

		// from the menu screen (not the ship view) the store button does nothing
		hud.OnClickMenu();
		Screens.Frames();
		hud.OnClickStore();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.Menu, Screens.State());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ADilithiumPackShowsItsPriceAndItsPurchaseEndsUnpaidGivingNothing()
	{
		Screens.ShipView();
		// The first dilithium pack's data supplies the expected price and amount, so the
		// assertions follow the game data instead of fixed numbers; node names such as Text_300.00
		// are only paths.
		DilithiumPurchaseInfo pack = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0];
		Screens.Hud().OnClickDilithium();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.DilithiumMenu, Screens.State());
		Assert.Equal(pack.convertCost, Screens.Label("DilithiumPurchasePanel", "Purachase_Center/Btn_25Dilithium/Text_300.00"));
		Assert.Equal(pack.value, Screens.Label("DilithiumPurchasePanel", "Purachase_Center/Btn_25Dilithium/DilithiumCount"));

		// With no payment completed, the purchase ends in the failure popup naming the pack's
		// identifier, dilithium stays at the saved 10 and the player is not premium.
		Screens.Script<DilithiumPurchaseMenuAction>("DilithiumPurchasePanel").OnClick25Dilithium();
		Screens.Frames();
		Assert.Equal("Sorry", Screens.PopupTitle());
		Assert.Equal("Your transaction failed : No payment was made for " + pack.iapidentifier + "!", Screens.PopupMessage());
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		Assert.False(SessionManager.SharedInstance().GetISPremiunUser());

		Screens.TapPopup("Btn_Ok");
		Assert.Null(Screens.PopupTitle());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ADilithiumPackTheStorePaysForAddsItsDilithiumAndMakesThePlayerPremiumForGood()
	{
		// The returned save path lets Restart reload this same game later and prove that the
		// purchase was written to disk.
		string saved = Screens.ShipView();
		DilithiumPurchaseInfo pack = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0];
		// int.Parse throws if the pack's value is not a whole number, failing the test before any
		// tap.
		int value = int.Parse(pack.value);
		Screens.Hud().OnClickDilithium();
		Screens.Frames();
		Screens.Script<DilithiumPurchaseMenuAction>("DilithiumPurchasePanel").OnClick25Dilithium();
		// The failure popup is dismissed first; the payment arrives afterwards, so the grant comes
		// from the payment's completion and not from the tap.
		Screens.TapPopup("Btn_Ok");

		GoogleIAB.TestCompletePurchase(pack.iapidentifier);
		Screens.Frames();
		// The pack's value is added to the saved 10 dilithium, and the premium flag is set at once
		// on the ad queue controller.
		Assert.Equal(10 + value, HUDdisplay.g_iDilithium);
		Assert.Equal("Congratulations", Screens.PopupTitle());
		Assert.Equal("You have successfully purchased " + value + " Dilithium.", Screens.PopupMessage());
		Assert.True(AdQueueController.SharedInstance().isPremiumUser);

		// After a restart from the saved game both the raised dilithium and the premium flag are
		// still there, so both were saved.
		Screens.Restart(saved);
		Assert.Equal(10 + value, HUDdisplay.g_iDilithium);
		Assert.True(SessionManager.SharedInstance().GetISPremiunUser());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AStorePaymentForAPackThePlayerDidNotAskForGivesNothing()
	{
		Screens.ShipView();
		// Payments arrive with no purchase started: neither the dilithium pack nor the series pack
		// is granted, no popup opens and premium stays off.
		GoogleIAB.TestCompletePurchase(MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].iapidentifier);
		GoogleIAB.TestCompletePurchase("com.example.game.pack.nextgen");
		Screens.Frames();

		Assert.Equal(10, HUDdisplay.g_iDilithium);
		Assert.Empty(Owned("PurchasedPacks"));
		Assert.False(SessionManager.SharedInstance().GetISPremiunUser());
		Assert.Null(Screens.PopupTitle());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ConvertingDilithiumToCommandAsksFirstThenChargesAndSavesAtTheLevelsRate()
	{
		Screens.ShipView();
		Screens.Hud().OnClickCommand();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.CommandMenu, Screens.State());
		// At the saved game's level the 2000 Command button costs 5 dilithium for 200 command, as
		// its labels show.
		Assert.Equal("CONVERT 5 DILITHIUM", Screens.Label("CommandPanel", "Purachase_Center/Btn_2000Command/RequiredDilithium"));
		Assert.Equal("200", Screens.Label("CommandPanel", "Purachase_Center/Btn_2000Command/CommandCount"));

		// The tap only asks: dilithium is unchanged until Ok is tapped in the CONVERT DILITHIUM
		// popup.
		Screens.Script<CommandMenuAction>("CommandPanel").OnClickButton2000Command();
		Screens.Frames();
		Assert.Equal("CONVERT DILITHIUM", Screens.PopupTitle());
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		// Ok charges and grants: dilithium 10 - 5 = 5 and command 4321 + 200 = 4521. The HUD table
		// then holds 5 under BadgeNumber and 4521 under CommandNumber, so the result is saved as
		// well as shown.
		Screens.TapPopup("Btn_Ok");
		Assert.Equal(5, HUDdisplay.g_iDilithium);
		Assert.Equal(4521, HUDdisplay.g_iCommand);
		Assert.Equal("You have successfully converted 200 Command.", Screens.PopupMessage());
		Assert.Equal(5, Hud()["BadgeNumber"]);
		Assert.Equal(4521, Hud()["CommandNumber"]);
		Screens.TapPopup("Btn_Ok");

		// from level 5 the same pack gives the next row of the pack's rates
		Screens.Script<CommandMenuAction>("CommandPanel").OnClickExit();
		// The level is set directly on the HUD global, and reopening the panel recomputes the
		// amount: at level 5 the same button shows 500.
		HUDdisplay.g_icurrentLevel = 5;
		Screens.Hud().OnClickCommand();
		Screens.Frames();
		Assert.Equal("500", Screens.Label("CommandPanel", "Purachase_Center/Btn_2000Command/CommandCount"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ResearchAndPowerConvertOnTheirOwnScreens()
	{
		Screens.ShipView();
		Screens.Hud().OnClickResearch();
		Screens.Frames();
		// Each conversion is a tap followed by Ok on the confirmation; the second Ok closes the
		// success message before the next screen is opened.
		Screens.Script<ResearchScreenMenuAction>("ResearchPanel").OnClickButton1000Research();
		Screens.TapPopup("Btn_Ok");
		Assert.Equal("You have successfully converted 200 Research.", Screens.PopupMessage());
		Screens.TapPopup("Btn_Ok");
		Screens.Script<ResearchScreenMenuAction>("ResearchPanel").OnClickExit();
		Screens.Frames();

		Screens.Hud().OnClickPower();
		Screens.Frames();
		Screens.Script<PowerPurchaseMenuAction>("PowerPanel").OnClickButton500Power();
		Screens.TapPopup("Btn_Ok");
		Assert.Equal("You have successfully converted 200 Power.", Screens.PopupMessage());

		// Two conversions at 5 dilithium each use up the saved 10, and research and power each
		// rise by the 200 named in their messages, to 700. PowerNumber in the HUD table shows that
		// power was saved too.
		Assert.Equal(700, HUDdisplay.g_iResearch);
		Assert.Equal(700, HUDdisplay.g_iPower);
		Assert.Equal(0, HUDdisplay.g_iDilithium);
		Assert.Equal(700, Hud()["PowerNumber"]);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AConversionDeclinedTooDearOrWithDilithiumSwitchedOffChangesNothing()
	{
		Screens.ShipView();
		// The panel script is found once and reused after the panel is closed and reopened, so it
		// is the same component each time.
		CommandMenuAction command = Screens.Script<CommandMenuAction>("CommandPanel");
		Screens.Hud().OnClickCommand();
		Screens.Frames();

		// No: nothing converted
		command.OnClickButton2000Command();
		// Btn_Empty is the decline button: the popup closes and dilithium and command stay at 10
		// and 4321.
		Screens.TapPopup("Btn_Empty");
		Assert.Null(Screens.PopupTitle());
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		Assert.Equal(4321, HUDdisplay.g_iCommand);

		// too little dilithium: the 20 dilithium pack is refused
		command.OnClickButton20000Command();
		Screens.Frames();
		Assert.Equal("INSUFFICIENT DILITHIUM", Screens.PopupTitle());
		Screens.TapPopup("Btn_Ok");
		Assert.Equal(10, HUDdisplay.g_iDilithium);

		// dilithium use switched off in the settings
		command.OnClickExit();
		Screens.Frames();
		Screens.Hud().OnClickMenu();
		Screens.Script<MenuButtonAction>("MenuScreen").SettingsClick();
		MenuSettingsButtonAction settings = Screens.Script<MenuSettingsButtonAction>("MenuSettings");
		Screens.Frames();
		// OnDilithiumUsage toggles the dilithium setting off; Back must run and frames pass before
		// the command panel is reopened.
		settings.OnDilithiumUsage();
		settings.OnClickBack();
		Screens.Frames();
		Screens.Hud().OnClickCommand();
		Screens.Frames();
		// With usage switched off the convert button shows the restricted popup at once, and
		// neither dilithium nor command changes.
		command.OnClickButton2000Command();
		Screens.Frames();
		Assert.Equal("DILITHIUM USAGE RESTRICTED", Screens.PopupTitle());
		Assert.Equal(10, HUDdisplay.g_iDilithium);
		Assert.Equal(4321, HUDdisplay.g_iCommand);
		Assert.Empty(EngineHost.Exceptions);
	}
	[Fact]
	public void AUniformPackPurchaseEndsUnpaidAndTheCrewKeepsItsUniform()
	{
		Screens.ShipView();
		OpenStorePage(store => store.OnClickSpecial());
		// Buying the next era uniform with no payment leaves the owned list at the classic code
		// alone and the crew's dress code unchanged.
		TapUniform("o932");

		Assert.Equal("Sorry", Screens.PopupTitle());
		Assert.Equal("Your transaction failed : No payment was made for com.example.game.uniform.next!", Screens.PopupMessage());
		Assert.Equal(new object[] { "o882" }, Owned("GenerationCodes").ToArray());
		Assert.Equal("o882", Hud()["officersDressCode"]);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AUniformPackTheStorePaysForIsWornAndAnOwnedOneIsPutBackOnWithoutPaying()
	{
		string saved = Screens.ShipView();
		OpenStorePage(store => store.OnClickSpecial());
		TapUniform("o932");
		Screens.TapPopup("Btn_Ok");

		// The payment is for the identifier the failure popup named, so completing it grants o932,
		// dresses every crew avatar in it, marks it ACTIVE and makes the player premium.
		GoogleIAB.TestCompletePurchase("com.example.game.uniform.next");
		Screens.Frames();
		Assert.Contains("o932", Owned("GenerationCodes").Cast<object>());
		Assert.Equal("o932", Hud()["officersDressCode"]);
		Assert.True(TestGame.Shows("ACTIVE"));
		Assert.All(CharacterControl.SharedInstance().m_pszCrewAvatarList, crew => Assert.Equal("o932", crew.GetGeneration().code));
		Assert.True(SessionManager.SharedInstance().GetISPremiunUser());

		// a new start keeps the pack and the crew wear it
		Screens.Restart(saved);
		Assert.Equal("o932", Hud()["officersDressCode"]);
		// After a restart the owned uniforms are listed classic first, then the bought one, and
		// the worn uniform is kept.
		Assert.Equal(new object[] { "o882", "o932" }, Owned("GenerationCodes").ToArray());
		Assert.All(CharacterControl.SharedInstance().m_pszCrewAvatarList, crew => Assert.Equal("o932", crew.GetGeneration().code));

		// the classic uniform is owned: picking it again puts it on and asks the store nothing,
		// and so is the bought one after the new start
		OpenStorePage(store => store.OnClickSpecial());
		// Tapping an owned uniform changes the dress code with no popup, so the store is not asked
		// to charge.
		TapUniform("o882");
		Assert.Null(Screens.PopupTitle());
		Assert.Equal("o882", Hud()["officersDressCode"]);
		// The dress code picked before the restart is the one loaded after it, so the choice is
		// saved at the time of the tap.
		Screens.Restart(saved);
		Assert.Equal("o882", Hud()["officersDressCode"]);
		OpenStorePage(store => store.OnClickSpecial());
		TapUniform("o932");
		Assert.Null(Screens.PopupTitle());
		Assert.Equal("o932", Hud()["officersDressCode"]);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheNextEraHullIsBoughtWithDilithiumOnlyWhenAffordableThenFlownAndSwappedBack()
	{
		string saved = Screens.ShipView();
		OpenStorePage(store => store.OnClickSpecial());
		Screens.Script<UniformsScreenAction>("SpecialUniformScreen").OnClickShip();
		Screens.Frames();
		Screens.Script<ShipScreenMenuAction>("ShipsScreen").OnClickNextGenerationSeriesInfo();
		Screens.Frames();
		NextGenerationInfoMenuAction info = Screens.Script<NextGenerationInfoMenuAction>("NextGenerationInfoScreen");
		Assert.Equal(UIController.EUIState.NextGenerationShipInfoScreen, Screens.State());
		// The hull's info screen shows its price of 200 dilithium and a BUY label while the hull
		// is unowned.
		Assert.Equal("200", Screens.Label("NextGenerationInfoScreen", "Anchor_Bottom/BottomPanel_02/Text_price"));
		Assert.Equal("BUY", Screens.Label("NextGenerationInfoScreen", "Anchor_Bottom/BottomPanel_04/Text_Buy"));

		// 10 dilithium do not buy a 200 dilithium hull
		info.OnClickBuy();
		Screens.Frames();
		Assert.Equal("INSUFFICIENT DILITHIUM", Screens.PopupTitle());
		Screens.TapPopup("Btn_Ok");

		// with 250, No leaves it unbought and Yes buys it
		HUDdisplay.g_iDilithium = 250;
		info.OnClickBuy();
		Screens.Frames();
		Assert.Equal("The Next Generation Purchase", Screens.PopupTitle());
		Screens.TapPopup("Btn_Empty");
		Assert.DoesNotContain("o2445", Owned("PurchasedShipCodes").Cast<object>());
		info.OnClickBuy();
		// Yes charges the price, 250 - 200 = 50, adds o2445 to the owned ship codes and returns to
		// the ship screen.
		Screens.TapPopup("Btn_Ok");
		Assert.Equal(50, HUDdisplay.g_iDilithium);
		Assert.Contains("o2445", Owned("PurchasedShipCodes").Cast<object>());
		Assert.Equal(UIController.EUIState.ShipsScreen, Screens.State());

		// owned after a new start, paid once: the same button flies it, and it is flown after the next
		Screens.Restart(saved);
		Assert.Equal(50, HUDdisplay.g_iDilithium);
		Assert.Equal(new object[] { "o2444", "o2445" }, Owned("PurchasedShipCodes").ToArray());
		OpenStorePage(store => store.OnClickSpecial());
		Screens.Script<UniformsScreenAction>("SpecialUniformScreen").OnClickShip();
		Screens.Frames();
		Screens.Script<ShipScreenMenuAction>("ShipsScreen").OnClickNextGenerationSeriesInfo();
		Screens.Frames();
		// Once owned, the button reads EQUIP and tapping it leaves dilithium at 50, so the hull is
		// paid for once.
		Assert.Equal("EQUIP", Screens.Label("NextGenerationInfoScreen", "Anchor_Bottom/BottomPanel_04/Text_Buy"));
		Screens.Script<NextGenerationInfoMenuAction>("NextGenerationInfoScreen").OnClickBuy();
		Screens.Frames();
		Assert.Equal(50, HUDdisplay.g_iDilithium);
		// A restart is needed to see the equipped hull: the ship code is o2445, the new hull's
		// model node is active and the classic one is hidden.
		Screens.Restart(saved);
		Transform ship = GameObject.Find("MapRootObject").transform;
		Assert.Equal("o2445", Hud()["shipCode"]);
		Assert.True(ship.FindChild("CompleteShip_New/Ship_New_TOS").gameObject.activeSelf);
		Assert.False(ship.FindChild("CompleteShip_New/Ship_TOS").gameObject.activeSelf);

		// the classic hull's info screen takes it back
		OpenStorePage(store => store.OnClickSpecial());
		Screens.Script<UniformsScreenAction>("SpecialUniformScreen").OnClickShip();
		Screens.Frames();
		Screens.Script<ShipScreenMenuAction>("ShipsScreen").OnClickOriginalSeriesInfo();
		Screens.Frames();
		// The classic hull's Active button sets the ship code back to o2444 and shows the classic
		// model again.
		Screens.Script<OriginalSeriesInfoAction>("OriginalSeriesInfoScreen").OnClickActive();
		Screens.Frames();
		Assert.Equal("o2444", Hud()["shipCode"]);
		Assert.True(GameObject.Find("MapRootObject").transform.FindChild("CompleteShip_New/Ship_TOS").gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ASeriesPackShowsWhatItHoldsAndItsPurchaseEndsUnpaid()
	{
		Screens.ShipView();
		Screens.Hud().OnClickStore();
		Screens.Frames();
		// The series pack page is opened from the store state through the series screen's own
		// script.
		Screens.Script<ShipSeriesScreen>("ShipsSeriesScreen").OnClickSeriesPack();
		Screens.Frames();
		// The info tap opens the pack screen, whose labels show what the pack holds and its price.
		TapPack("o2500", true);
		Assert.Equal(UIController.EUIState.NextGenerationPackScreen, Screens.State());
		Assert.Equal("The next era ship, uniforms and a security officer.", Screens.Label("NextGenerationPackScreen", "Anchor_Center/Text_Message"));
		Assert.Equal("$4.99", Screens.Label("NextGenerationPackScreen", "Anchor_Bottom/BottomPanel_02/Numeric_1.99"));

		Screens.Script<ShipScreenMenuAction>("ShipsScreen").OnClickSeriesPack();
		Screens.Frames();
		// A buy with no payment shows the failure popup and leaves packs and ship codes as they
		// were.
		TapPack("o2500");
		Assert.Equal("Sorry", Screens.PopupTitle());
		Assert.Empty(Owned("PurchasedPacks"));
		Assert.DoesNotContain("o2445", Owned("PurchasedShipCodes").Cast<object>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ASeriesPackTheStorePaysForUnlocksItsShipUniformAndOfficerOnce()
	{
		string saved = Screens.ShipView();
		// The officer count is taken before the purchase so that exactly one added officer can be
		// checked.
		int officers = CharacterControl.SharedInstance().m_pszOfficerAvatarList.Count;
		Screens.Hud().OnClickStore();
		Screens.Frames();
		Screens.Script<ShipSeriesScreen>("ShipsSeriesScreen").OnClickSeriesPack();
		Screens.Frames();
		TapPack("o2500");
		Screens.TapPopup("Btn_Ok");

		// Completing the pack's payment grants all it holds at once: the pack code, the next era
		// hull, the o932 uniform and the officer found by the code oc110-o1840.
		GoogleIAB.TestCompletePurchase("com.example.game.pack.nextgen");
		Screens.Frames();
		Assert.Equal(new object[] { "o2500" }, Owned("PurchasedPacks").ToArray());
		Assert.Contains("o2445", Owned("PurchasedShipCodes").Cast<object>());
		Assert.Contains("o932", Owned("GenerationCodes").Cast<object>());
		Assert.Equal(officers + 1, CharacterControl.SharedInstance().m_pszOfficerAvatarList.Count);
		Assert.NotNull(Avatar.GetAvatarByOfficerCode("oc110-o1840"));
		Assert.True(TestGame.Shows("OWNED"));

		// a new start keeps all it holds, and an owned pack is not sold again
		Screens.Restart(saved);
		Assert.Equal(new object[] { "o2500" }, Owned("PurchasedPacks").ToArray());
		Assert.Equal(new object[] { "o2444", "o2445" }, Owned("PurchasedShipCodes").ToArray());
		Assert.Equal(new object[] { "o882", "o932" }, Owned("GenerationCodes").ToArray());
		Assert.NotNull(Avatar.GetAvatarByOfficerCode("oc110-o1840"));
		Screens.Hud().OnClickStore();
		Screens.Frames();
		Screens.Script<ShipSeriesScreen>("ShipsSeriesScreen").OnClickSeriesPack();
		Screens.Frames();
		Assert.True(TestGame.Shows("OWNED"));
		// An owned pack's buy tap opens no popup and adds no second entry, so the list still holds
		// one pack.
		TapPack("o2500");
		Assert.Null(Screens.PopupTitle());
		Assert.Equal(1, Owned("PurchasedPacks").Count);
		Assert.Empty(EngineHost.Exceptions);
	}
	/// <summary>
	/// Runs the body with the game server answering the announcements request with this text (a
	/// server of the test's own on the shared server's port, serving a copy of its files).
	/// </summary>
	static void WithAnnouncements(string json, System.Action body)
	{
		// A fresh directory per call keeps each server's files apart from those of other runs.
		string files = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-server-" + System.Guid.NewGuid().ToString("N"));
		string shared = System.IO.Path.Combine(TestGame.Root, "stubs", "server", "files");
		// Every shared file is copied under the same relative path, so the new server answers all
		// requests as the shared one does.
		foreach (string file in System.IO.Directory.GetFiles(shared, "*", System.IO.SearchOption.AllDirectories))
		{
			string to = System.IO.Path.Combine(files, System.IO.Path.GetRelativePath(shared, file));
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(to));
			System.IO.File.Copy(file, to);
		}
		// Only the messages response is replaced by the given text; every other response stays as
		// copied.
		System.IO.File.WriteAllText(System.IO.Path.Combine(files, "st.gameservice.example", "api", "v1", "unitylive-v1-0", "messages", "get.json"), json);
		int port = int.Parse(System.Environment.GetEnvironmentVariable("http_proxy").Substring("http://127.0.0.1:".Length));
		// The shared server is brought down before the new one starts on its port, and the finally
		// block stops the new server and brings the shared one back even if the body throws.
		TestGame.ServerUp(false);
		GameServer server = new GameServer(files, TestGame.Posts, System.IO.Path.Combine("Assets", "Bundles"));
		server.Start(port);
		try
		{
			body();
		}
		finally
		{
			server.Stop();
			TestGame.ServerUp(true);
		}
	}

	/// <summary>
	/// Builds one offer object by plain concatenation with no escaping, so the arguments must not
	/// contain quotes or backslashes. The discount is 20, all income amounts are zero, and the
	/// description is the title followed by " for less.".
	/// </summary>
	static string Offer(string id, string title, string from, string to)
	{
		return "{\"id\": \"" + id + "\", \"offerTitle\": \"" + title + "\", \"alertType\": \"text\", \"description\": \"" + title + " for less.\", \"ipadImage\": [\"\"], \"fromDate\": \"" + from + "\", \"toDate\": \"" + to + "\", \"offerType\": \"pack\", \"discount\": \"20\", \"income\": {\"points\": \"0\", \"command\": \"0\", \"research\": \"0\", \"power\": \"0\", \"badges\": \"0\"}}";
	}

	/// <summary>
	/// The announcement counts as shown only while its panel object is active.
	/// </summary>
	static bool Announced()
	{
		return Screens.Panel("TextAnnouncement").activeSelf;
	}

	[Fact]
	public void ARunningServerOfferShowsOverTheShipViewAndContinueOpensItsPack()
	{
		// The offer's dates run from 2000 to 2999, so it is current on any test date and is the
		// one shown.
		string json = "{\"announcements\": [{\"id\": \"7\", \"title\": \"Sale\", \"message\": \"A sale.\", \"offers\": [" + Offer("o2500", "Next Era Pack sale", "2000-01-01", "2999-12-31") + "]}]}";
		WithAnnouncements(json, () =>
		{
			string saved = Screens.ShipView();
			// Waits for the announcement to appear, which needs the server response after the ship
			// view loads. On a timeout the failure message lists the engine's exceptions.
			Assert.True(TestGame.RunUntil(Announced, 4000), string.Join("\n", EngineHost.Exceptions));
			Assert.Equal("Next Era Pack sale", Screens.Label("TextAnnouncement", "Text_Title"));
			Assert.Equal("Next Era Pack sale for less.", Screens.Label("TextAnnouncement", "Text_Message"));
			// The raw server response is stored unchanged in the save's OfflineFiles folder, under
			// the file name as the game spells it.
			Assert.Equal(json, System.IO.File.ReadAllText(System.IO.Path.Combine(saved, "OfflineFiles", "anouncement.json")));

			// Continue closes the announcement and opens the offered pack's screen, with the same
			// description as the store's pack screen.
			DeviceBackbutton.Instance.OnClickContinueOnAnnouncement();
			Screens.Frames();
			Assert.False(Announced());
			Assert.Equal(UIController.EUIState.OfferPackScreen, Screens.State());
			Assert.Equal("The next era ship, uniforms and a security officer.", Screens.Label("NextGenerationPackScreen", "Anchor_Center/Text_Message"));

			// the pack is sold through the store (unpaid here); Back leaves the offer
			NextGenerationScreenMenuAction pack = Screens.Script<NextGenerationScreenMenuAction>("NextGenerationPackScreen");
			pack.OnClickBuy();
			Screens.Frames();
			Assert.Equal("Your transaction failed : No payment was made for com.example.game.pack.nextgen!", Screens.PopupMessage());
			Screens.TapPopup("Btn_Ok");
			// Back leaves the offer and clears m_isFromOffer, and no pack is owned because the
			// payment never came.
			pack.OnClickBack();
			Screens.Frames();
			Assert.False(MainDriver.GetSharedInstance().m_isFromOffer);
			Assert.Empty(Owned("PurchasedPacks"));
			Assert.Empty(EngineHost.Exceptions);
		});
	}

	[Fact]
	public void AnExpiredOfferIsPassedOverForAPlainAnnouncementWhichCloseDismisses()
	{
		// The first announcement's offer ended in January 2000, so it is skipped and the second,
		// plain announcement is shown.
		string json = "{\"announcements\": [{\"id\": \"7\", \"title\": \"Sale\", \"message\": \"A sale.\", \"offers\": [" + Offer("o2500", "Old sale", "2000-01-01", "2000-01-31") + "]}, {\"id\": \"8\", \"title\": \"Welcome aboard\", \"message\": \"New missions this week.\", \"offers\": []}]}";
		WithAnnouncements(json, () =>
		{
			Screens.ShipView();
			Assert.True(TestGame.RunUntil(Announced, 4000), string.Join("\n", EngineHost.Exceptions));
			Assert.Equal("Welcome aboard", Screens.Label("TextAnnouncement", "Text_Title"));
			Assert.Equal("New missions this week.", Screens.Label("TextAnnouncement", "Text_Message"));
			// With the expired offer skipped, no offer is chosen and m_OfferID stays at "-1".
			Assert.Equal("-1", MainDriver.GetSharedInstance().m_OfferID);

			// Close dismisses the plain announcement and leaves the game in the main menu state.
			DeviceBackbutton.Instance.OnClickCloseOnAnnouncement();
			Screens.Frames();
			Assert.False(Announced());
			Assert.Equal(UIController.EUIState.MainMenu, Screens.State());
			Assert.Empty(EngineHost.Exceptions);
		});
	}
}
