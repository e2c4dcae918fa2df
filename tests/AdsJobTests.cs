/*
 * Drives the game through its HUD and popups and checks the ad and daily-bonus rules by what the
 * player sees: popup labels, the remaining-videos counter, HUDdisplay's resource globals and the
 * NoOfAdsShown preference. Each test starts from the ship view. Tests that need a changed count or
 * bonus record make the change, then restart with the string ShipView returned, so the game reads
 * it at load. Waits go through TestGame.RunUntil with EngineHost.Exceptions joined as the failure
 * message, and every test ends by asserting that no exception was raised.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// Ads and rewards, from the ship view of a saved game: the HUD's video button with no ad ready,
/// with an ad a test readies (Vungle.TestMakeAdReady), at the day's cap and for a player who has
/// paid (the premium gift); the daily bonus on the next day, and a streak broken by a missed day.
public class AdsJobTests
{
	/// <summary>
	/// Null once the popup has been closed, which is how the tests check that Exit or Claim
	/// dismissed it.
	/// </summary>
	static VideoAdPopupBehaviour VideoPopup()
	{
		return Object.FindObjectOfType<VideoAdPopupBehaviour>();
	}

	/// <summary>
	/// Reads a label under the open video popup by its path, so it needs OnClickVideoAd and a
	/// Frames step first; with no popup, VideoPopup gives null and the call throws.
	/// </summary>
	static string VideoLabel(string path)
	{
		return VideoPopup().transform.FindChild(path).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The counter on the HUD's video button: what is still allowed today, e.g. 5 with none shown
	/// and 4 after one.
	/// </summary>
	static string RemainingVideos()
	{
		return Screens.Label("MainMenuPanel", "Anchor - Bottom/HudBottomPanel/HudBottomShape_01Vid/Vid Symbol/Index");
	}

	[Fact]
	public void TheVideoButtonWithNoAdReadySaysSoAndGivesNothing()
	{
		Screens.ShipView();
		Assert.True(Screens.Panel("MainMenuPanel").transform.FindChild("Anchor - Bottom/HudBottomPanel/HudBottomShape_01Vid").gameObject.activeSelf);
		Assert.Equal("5", RemainingVideos());

		// No ad has been made ready, so the popup only shows the wait message.
		Screens.Hud().OnClickVideoAd();
		Screens.Frames();
		Assert.Equal("Riches demand patience! A mere minute and you will be presented with the next opportunity.", VideoLabel("BG/Center/Lbl_Content"));
		Screens.Tap(VideoPopup().transform.FindChild("Buttons/Btn_Exit").gameObject);
		Assert.Null(VideoPopup());

		// Closing the popup changes nothing: command stays at the 4321 the saved game starts with,
		// no ad is counted and the counter still reads 5.
		Assert.Equal(4321, HUDdisplay.g_iCommand);
		Assert.Equal(0, PlayerPrefs.GetInt("NoOfAdsShown"));
		Assert.Equal("5", RemainingVideos());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnAdWatchedToTheEndGivesTheOfferedRewardAndCountsAgainstTheDay()
	{
		Screens.ShipView();
		// Readies one ad; the popup then offers WATCH for a reward of 50 command.
		Vungle.TestMakeAdReady();
		Screens.Hud().OnClickVideoAd();
		Screens.Frames();
		Assert.Equal("WATCH", VideoLabel("Buttons/Btn_Claim/Btn2_lbl"));
		Assert.Equal("50 COMMAND", VideoLabel("BG/Center/Lbl_Rewards"));

		Screens.Tap(VideoPopup().transform.FindChild("Buttons/Btn_Claim").gameObject);
		Assert.Null(VideoPopup());
		// Claim plays the ad and the reward arrives later, so the test waits for command to reach
		// 4321 + 50 = 4371.
		Assert.True(TestGame.RunUntil(() => HUDdisplay.g_iCommand == 4371, 5000), string.Join("\n", EngineHost.Exceptions));
		// The session's stored HUD values hold the new total too, not just the global.
		Assert.Equal(4371, SessionManager.SharedInstance().RetrieveHUDDetailsValue()["CommandNumber"]);
		// One ad is shown: the count goes 0 to 1, the counter 5 to 4, and the readied ad is used
		// up.
		Assert.Equal(1, PlayerPrefs.GetInt("NoOfAdsShown"));
		Assert.Equal("4", RemainingVideos());
		Assert.False(Vungle.isAdvertAvailable());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AtTheDaysCapNoAdPlaysAndAPayingPlayerIsThankedThenGetsTheGiftWithoutAnAd()
	{
		string saved = Screens.ShipView();
		// Sets the day's count to the cap of 5; after the restart the game loads with it and the
		// counter reads 0.
		PlayerPrefs.SetInt("NoOfAdsShown", 5);
		Screens.Restart(saved);
		Assert.Equal("0", RemainingVideos());
		Screens.Hud().OnClickVideoAd();
		Screens.Frames();
		Assert.Equal("What, you think my lobes are made up of latinum? Come back tomorrow and we will strike a new deal.", VideoLabel("BG/Center/Lbl_Content"));
		Screens.Tap(VideoPopup().transform.FindChild("Buttons/Btn_Exit").gameObject);

		// a purchase the store pays for makes the player premium: ten gifts a day, no ad needed
		Screens.Hud().OnClickDilithium();
		Screens.Frames();
		Screens.Script<DilithiumPurchaseMenuAction>("DilithiumPurchasePanel").OnClick25Dilithium();
		Screens.TapPopup("Btn_Ok");
		// Completes, through GoogleIAB, the purchase of the first entry in
		// g_dilithiumPurchaseInfo; the Ok before it confirms the offer and the Ok after it closes
		// the next popup.
		GoogleIAB.TestCompletePurchase(MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0].iapidentifier);
		Screens.TapPopup("Btn_Ok");
		Screens.Script<DilithiumPurchaseMenuAction>("DilithiumPurchasePanel").OnClickExit();
		Screens.Frames();
		// With the paying player's allowance of ten, the five already shown leave 10 - 5 = 5.
		Assert.Equal("5", RemainingVideos());

		Screens.Hud().OnClickVideoAd();
		Screens.Frames();
		// The first tap after paying only thanks the player; nothing is claimed here.
		Assert.Equal("THANK YOU!", VideoLabel("BG/Center/Lbl_TapOn"));
		Screens.Tap(VideoPopup().transform.FindChild("Buttons/Btn_Exit").gameObject);

		// No ad is readied and the gift's size is not fixed here, so the test only waits for
		// command to rise above its value now.
		int command = HUDdisplay.g_iCommand;
		Screens.Hud().OnClickVideoAd();
		Screens.Frames();
		Screens.Tap(VideoPopup().transform.FindChild("Buttons/Btn_Claim").gameObject);
		Assert.True(TestGame.RunUntil(() => HUDdisplay.g_iCommand > command, 5000), string.Join("\n", EngineHost.Exceptions));
		// The gift counts like an ad: 5 becomes 6, and the counter shows 10 - 6 = 4.
		Assert.Equal(6, PlayerPrefs.GetInt("NoOfAdsShown"));
		Assert.Equal("4", RemainingVideos());
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Writes a daily-bonus record for the given day, claimed secondsAgo before the game's current
	/// timestamp; tests call it between ShipView and Restart so the restarted game reads it.
	/// </summary>
	static void SaveBonusClaimed(string day, int secondsAgo)
	{
		Hashtable bonus = new Hashtable();
		bonus["BONUS_DAY"] = day;
		bonus["BONUS_REF_TIME"] = (TimerController.SharedInstance().GetTimeStamp() - secondsAgo).ToString();
		SessionManager.SharedInstance().AddDailyBonusDetails(bonus);
	}

	static GameObject BonusPanel()
	{
		return Screens.Panel("DailyBonus");
	}

	/// <summary>The daily bonus panel is up, waiting for Continue.</summary>
	static bool BonusShown()
	{
		// Both are needed: the manager's state says the bonus is running, and the active panel
		// says the player can see it.
		return DailyBonusManager.m_eCurDailyBonusState == DailyBonusManager.EDailyBonus.Running && BonusPanel().activeSelf;
	}

	[Fact]
	public void TheNextDaysBonusShowsItsRewardAndContinueGrantsAndKeepsIt()
	{
		string saved = Screens.ShipView();
		// Day 2 was claimed 25 hours ago, which the game takes as the next day: the panel offers
		// day 3.
		SaveBonusClaimed("2", 25 * 3600);
		Screens.Restart(saved);

		Assert.True(TestGame.RunUntil(BonusShown, 3000), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal("DAY 3", Screens.Label("DailyBonus", "CenterAnchor/Text-Day1(Orange)"));
		Assert.Equal("300", Screens.Label("DailyBonus", "BottomAnchor/CommandText"));
		Assert.Equal("300", Screens.Label("DailyBonus", "BottomAnchor/ResearchText"));
		// Day 3 gives 300 command and 300 research, with no dilithium line.
		Assert.False(BonusPanel().transform.FindChild("BottomAnchor/DilithiumText").gameObject.activeSelf);

		// Continue, on the script the scene's panel carries
		UnityEngine.Object.FindObjectOfType<DailyBonusAction>().ContinueClick();
		Screens.Frames();
		Assert.True(Screens.Hud().gameObject.activeSelf);
		Assert.False(BonusPanel().activeSelf);
		// Command goes 4321 + 300 = 4621; research and power both end at 800.
		Assert.Equal(4621, HUDdisplay.g_iCommand);
		Assert.Equal(800, HUDdisplay.g_iResearch);
		Assert.Equal(800, HUDdisplay.g_iPower);

		// Restarting the same saved game shows that both the grant and the new day, 3, were
		// stored.
		Screens.Restart(saved);
		Assert.Equal(4621, HUDdisplay.g_iCommand);
		Assert.Equal("3", SessionManager.SharedInstance().GetDailyBonusDetail()["BONUS_DAY"]);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AMissedDayStartsTheStreakAgainWithNoBonus()
	{
		string saved = Screens.ShipView();
		// Day 4 was claimed 50 hours ago, so more than a whole day was missed: the game resets the
		// record to day 0.
		SaveBonusClaimed("4", 50 * 3600);
		Screens.Restart(saved);

		Assert.True(TestGame.RunUntil(() => "0".Equals(SessionManager.SharedInstance().GetDailyBonusDetail()["BONUS_DAY"]), 3000));
		// After the reset, a further frame step still shows no panel, and no bonus is paid:
		// command stays 4321.
		Screens.Frames();
		Assert.False(BonusShown());
		Assert.Equal(4321, HUDdisplay.g_iCommand);
		Assert.Empty(EngineHost.Exceptions);
	}
}
