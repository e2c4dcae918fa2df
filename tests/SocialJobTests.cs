/*
 * Drives the menus and popups through Screens, calls the scripts' click handlers directly and
 * checks what the host records: EngineHost.OpenedUrls for links, AndroidSocialGate.SentMails,
 * EtceteraAndroid.Toasts and the share lists of SPShareUtility and UM_ShareUtility. While the
 * player is signed out, each Facebook or Twitter action must stop at a login alert. The tests show
 * this by counting shares before and after and by finding no URL opened. Mail and toasts are
 * cleared before they are counted. Every test ends with no engine exception.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// Social and sharing, from the ship view of a saved game, with Facebook and Twitter signed out:
/// linking the accounts, the fleet mail (recorded by AndroidSocialGate.SentMails), tweets, posts,
/// invites, likes and shares, screenshots and the gallery, the rate prompt after a level-up and the
/// support form; then the rules they rest on (no network, an empty or wrong field, a shot not
/// kept).
public class SocialJobTests
{
	/// <summary>
	/// Opens the HUD menu and steps frames so its screen is up, then runs the given
	/// MenuButtonAction handler and steps again; e.g. menu =&gt; menu.SocialClick() lands in
	/// MenuSocial.
	/// </summary>
	static void OpenMenu(System.Action<MenuButtonAction> page)
	{
		Screens.Hud().OnClickMenu();
		Screens.Frames();
		page(Screens.Script<MenuButtonAction>("MenuScreen"));
		Screens.Frames();
	}

	static MenuSocialScreen Social()
	{
		return Screens.Script<MenuSocialScreen>("MenuSocial");
	}

	/// <summary>
	/// Counts the shares of both utilities together; tests read it before acting and expect the
	/// same number after.
	/// </summary>
	static int SharesMade()
	{
		return SPShareUtility.Shares.Count + UM_ShareUtility.Shares.Count;
	}

	[Fact]
	public void LinkingFacebookOrTwitterAsksFirstAndLeavesThePlayerSignedOut()
	{
		Screens.ShipView();
		OpenMenu(menu => menu.SocialClick());
		Assert.Equal(UIController.EUIState.MenuSocial, Screens.State());
		Assert.Equal("Unlinked", Screens.Label("MenuSocial", "Menu_Center/StatusFacebook/Text_link"));

		Social().OnClickConnectFacebook();
		Screens.Frames();
		// Ok on the Facebook login alert still leaves the status Unlinked.
		Assert.Equal(Const.FB_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		Screens.TapPopup("Btn_Ok");
		Screens.Frames();
		Assert.Equal("Unlinked", Screens.Label("MenuSocial", "Menu_Center/StatusFacebook/Text_link"));

		Social().OnClickConnectTwitter();
		Screens.Frames();
		Assert.Equal(Const.TW_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		// Btn_Empty dismisses the Twitter alert, leaving no popup and no page opened.
		Screens.TapPopup("Btn_Empty");
		Assert.Null(Screens.PopupTitle());
		Assert.Empty(EngineHost.OpenedUrls);

		// without a network the buttons only say so
		TestGame.ServerUp(false);
		// ServerUp(true) runs in finally, so a failing assertion does not leave the server down.
		try
		{
			Social().OnClickConnectFacebook();
			Screens.Frames();
			Assert.Equal(Const.NO_NETWORK_ALERT_TITLE, Screens.PopupTitle());
		}
		finally
		{
			TestGame.ServerUp(true);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheFleetMailIsSentATweetGoesThroughTheTwitterPageAndAFacebookPostAsksToLogIn()
	{
		Screens.ShipView();
		// Cleared so that Assert.Single sees only this test's mail.
		AndroidSocialGate.SentMails.Clear();
		int shares = SharesMade();
		OpenMenu(menu => menu.SocialClick());
		Social().OnClickSendMessage();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.SendMessage, Screens.State());
		SendMessageActions send = Screens.Script<SendMessageActions>("SendMessagePanel");

		send.OnClickSendEmail();
		Screens.Frames();
		AndroidSocialGate.Mail mail = Assert.Single(AndroidSocialGate.SentMails);
		Assert.Equal("Join my fleet in " + Const.GAME_NAME + "!", mail.subject);
		Assert.EndsWith(Const.PLAY_STORE_LINK, mail.body);

		send.OnClickSendTweet();
		Screens.Frames();
		Assert.Equal(Const.TW_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		// Ok on the Twitter alert opens the web intent: the game name and the store link, joined
		// by a space and escaped as one query value.
		Screens.TapPopup("Btn_Ok");
		string tweet = Assert.Single(EngineHost.OpenedUrls);
		Assert.Equal("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(Const.GAME_NAME + " " + Const.PLAY_STORE_LINK), tweet);

		send.OnClickSendFacebookMessage();
		Screens.Frames();
		Assert.Equal(Const.FB_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		// Dismissing the Facebook alert posts nothing, so the share count is unchanged.
		Screens.TapPopup("Btn_Empty");
		Assert.Equal(shares, SharesMade());

		send.OnClickBack();
		Screens.Frames();
		Assert.Equal(UIController.EUIState.MenuSocial, Screens.State());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void InvitesLikesAndSharesOnFacebookAskToLogInAndChangeNothingWhileSignedOut()
	{
		Screens.ShipView();
		int shares = SharesMade();

		// invite friends, from the social screen
		OpenMenu(menu => menu.SocialClick());
		Social().OnClickInviteFBfriends();
		Screens.Frames();
		Assert.Equal(Const.FB_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		Screens.TapPopup("Btn_Ok");
		Screens.Frames();
		// The invite preference stays 0, even after Ok on the alert.
		Assert.Equal(0, PlayerPrefs.GetInt("inviteFriends"));
		// Backs out of the social screen and then the menu before the next popup is raised.
		Social().OnClickBack();
		Screens.Frames();
		Screens.Script<MenuButtonAction>("MenuScreen").BackClick();
		Screens.Frames();

		// like the page, from the holodeck's unlock popup
		Hashtable holodeck = new Hashtable();
		holodeck.Add("id", (int)PopUp.POPUP_ID.POPUP_HOLODECKPOPUP);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_HOLODECKPOPUP, holodeck);
		Screens.Frames();
		Screens.TapPopup("Btn_Like");
		Assert.Equal(Const.FB_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		Screens.TapPopup("Btn_Empty");
		// No like is recorded.
		Assert.False(SessionManager.SharedInstance().GetFaceboolLikeStatus());

		// share a level-up, from the level-up popup's share button, and a finished assignment
		LevelUpTo8();
		// The level-up popup appears some frames later, so the test waits for it by its object
		// name.
		JobPlayer.Wait(() => JobPlayer.Popup("Level Up(Clone)") != null, 10);
		Screens.Tap(JobPlayer.Popup("Level Up(Clone)").transform.FindChild("Sprite_FBShare").gameObject);
		Assert.Equal(Const.FB_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		Screens.TapPopup("Btn_Empty");
		// The finished-assignment share is called straight on the PopUpPanel script, without
		// opening an assignment.
		Screens.Script<PopUpAction>("PopUpPanel").OnClickAssignmentInitiateShare();
		Screens.Frames();
		Assert.Equal(Const.FB_LOGIN_ALERT_TITLE, Screens.PopupTitle());
		Screens.TapPopup("Btn_Empty");

		Assert.Equal(shares, SharesMade());
		Assert.Empty(EngineHost.OpenedUrls);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Looks only at direct children, by exact name; the gallery names each thumbnail after its
	/// file, e.g. SavedScreen1.
	/// </summary>
	static bool HasChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			if (parent.GetChild(i).name == name)
			{
				return true;
			}
		}
		return false;
	}

	static string ShotsFolder()
	{
		return Path.Combine(Application.persistentDataPath, "ScreenShots");
	}

	/// <summary>A tap on the HUD's camera, run until the game asks whether to keep the shot.</summary>
	static void TakeScreenshot()
	{
		Screens.Hud().OnClickCaptureScreenShot();
		// The shot takes some frames, so the test waits up to 300 for the popup that asks whether
		// to keep it.
		Assert.True(TestGame.RunUntil(() => Screens.PopupTitle() == "Captured Photo", 300), string.Join("\n", EngineHost.Exceptions));
	}

	[Fact]
	public void AScreenshotKeptGoesToTheGalleryWhereSharingAsksToLogInAndDeleteRemovesIt()
	{
		Screens.ShipView();
		int shares = SharesMade();
		TakeScreenshot();
		// In a fresh ship view the first shot is saved as SavedScreen1.png.
		string shot = Path.Combine(ShotsFolder(), "SavedScreen1.png");
		Assert.True(File.Exists(shot));

		// Ok keeps the shot and opens the gallery with its thumbnail.
		Screens.TapPopup("Btn_Ok");
		Screens.Frames();
		Assert.Equal(UIController.EUIState.Gallery, Screens.State());
		Assert.True(HasChild(Screens.Panel("Gallery").transform.FindChild("CenterAnchor/DraggablePanel"), "SavedScreen1"));

		// a tap on the thumbnail opens the shot's full view, where it is shared or deleted
		JobPlayer.Tap(Screens.Panel("Gallery").transform.FindChild("CenterAnchor/DraggablePanel/SavedScreen1").gameObject);
		Assert.Equal(UIController.EUIState.Gallery_ImageClick, Screens.State());
		// The full view's image id matches the number in the file name.
		Assert.Equal(1, SocialConnect.m_currentImageId);
		GalleryScreenAction gallery = Screens.Script<GalleryScreenAction>("Gallery");
		gallery.OnClickFacebook();
		Screens.Frames();
		Assert.Equal("Do you want to share this image on Facebook?", Screens.PopupMessage());
		// Ok on the Facebook prompt shares nothing while signed out, as the count below confirms.
		Screens.TapPopup("Btn_Ok");
		Screens.Frames();
		gallery.OnClickTwitter();
		Screens.Frames();
		Assert.Equal("Do you want to share this image on Twitter?", Screens.PopupMessage());
		Screens.TapPopup("Btn_Empty");
		Assert.Equal(shares, SharesMade());

		// Delete, once confirmed, removes both the file and its thumbnail.
		gallery.OnClickDelete();
		Screens.Frames();
		Assert.Equal("Do you want to delete this image?", Screens.PopupMessage());
		Screens.TapPopup("Btn_Ok");
		Screens.Frames();
		Assert.False(File.Exists(shot));
		Assert.False(HasChild(Screens.Panel("Gallery").transform.FindChild("CenterAnchor/DraggablePanel"), "SavedScreen1"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AScreenshotNotKeptIsDeletedAndItsNumberUsedAgain()
	{
		Screens.ShipView();
		TakeScreenshot();
		// Btn_Empty discards the shot: the folder ends empty and the game returns to MainMenu.
		Screens.TapPopup("Btn_Empty");
		Screens.Frames();
		Assert.Empty(Directory.GetFiles(ShotsFolder()));
		Assert.Equal(UIController.EUIState.MainMenu, Screens.State());

		TakeScreenshot();
		// The freed number 1 is used again for the next shot.
		Assert.True(File.Exists(Path.Combine(ShotsFolder(), "SavedScreen1.png")));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>Level 7 with the XP of level 8, then the level-up's screens run to their end.</summary>
	static void LevelUpTo8()
	{
		// Sets XP to the points from the level7 table entry; EVENT_XP_INCREASED makes the game
		// check it, and the tests then see level 8.
		HUDdisplay.g_icurrentLevel = 7;
		HUDdisplay.g_iXP = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level7")).points;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_XP_INCREASED);
	}

	static bool RatePromptShown()
	{
		// The panel and its first screen must both be active; Screen_2 holds the review form.
		return Screens.Panel("RateTheApp").activeSelf && Screens.Panel("RateTheApp").transform.FindChild("Screen_1").gameObject.activeSelf;
	}

	[Fact]
	public void TheRatePromptAfterALevelUpOpensTheStoreForFiveStarsAndIsNotShownAgain()
	{
		string saved = Screens.ShipView();
		LevelUpTo8();
		// the player taps through the level-up's screens, a tap every few frames
		int frame = 0;
		Assert.True(TestGame.RunUntil(() =>
		{
			// On every tenth frame, starting at frame 0, queues a click at the screen's centre to
			// tap through the level-up screens.
			if (frame++ % 10 == 0)
			{
				EngineHost.QueueClick(new Vector2(Screen.width / 2, Screen.height / 2));
			}
			return RatePromptShown();
		}, 10000), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal(8, HUDdisplay.g_icurrentLevel);

		Screens.Script<RateTheAppButtonAction>("RateTheApp").OnClick5Stars();
		Screens.Frames();
		// Five stars opens exactly one link, the store page, and closes the prompt.
		Assert.Equal(Const.PLAY_STORE_LINK, Assert.Single(EngineHost.OpenedUrls));
		Assert.False(Screens.Panel("RateTheApp").activeSelf);

		Screens.Restart(saved);
		// After a restart the game still counts itself rated, so the prompt is not shown again.
		Assert.True(MainDriver.GetSharedInstance().IsGameRatedAlredy());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AFourStarReviewIsSentOnlyWithAMessage()
	{
		Screens.ShipView();
		// Cleared so that the single toast below is the review's.
		EtceteraAndroid.Toasts.Clear();
		// the prompt opened as the end of a level-up opens it (see the test above)
		UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().g_ptrRateTheAppPanel, true);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_RATE_APP);
		Screens.Frames();
		Assert.True(RatePromptShown());
		RateTheAppButtonAction rate = Screens.Script<RateTheAppButtonAction>("RateTheApp");

		// Four stars opens the review form on Screen_2 instead of the store.
		rate.OnClick4Stars();
		Screens.Frames();
		Assert.True(Screens.Panel("RateTheApp").transform.FindChild("Screen_2").gameObject.activeSelf);
		// Submitting with the message empty is refused with a No Message popup.
		rate.OnClickSubmit();
		Screens.Frames();
		Assert.Equal("No Message", Screens.PopupTitle());
		Screens.TapPopup("Btn_Ok");

		Screens.Panel("RateTheApp").transform.FindChild("Screen_2/ReviewMsg").GetComponent<UIInput>().value = "Four stars from the bridge.";
		rate.OnClickSubmit();
		// Sending takes frames; success is reported by a toast, after which the prompt closes and
		// the game counts as rated.
		Assert.True(TestGame.RunUntil(() => EtceteraAndroid.Toasts.Count > 0, 300));
		Assert.Equal("Review has been sent successfully.", Assert.Single(EtceteraAndroid.Toasts));
		Assert.False(Screens.Panel("RateTheApp").activeSelf);
		Assert.True(MainDriver.GetSharedInstance().IsGameRatedAlredy());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheSupportFormChecksItsFieldsThenSendsAndReturnsToTheMenu()
	{
		Screens.ShipView();
		OpenMenu(menu => menu.ContactusClick());
		Assert.Equal(UIController.EUIState.ContactUs, Screens.State());
		ContactUsButtonAction form = Screens.Script<ContactUsButtonAction>("ContactUsPanel");
		UIInput email = Screens.Panel("ContactUsPanel").transform.FindChild("Menu_Center/BG_Email").GetComponent<UIInput>();
		UIInput message = Screens.Panel("ContactUsPanel").transform.FindChild("Menu_Center/BG_Message").GetComponent<UIInput>();

		email.value = "captain@bridge";
		message.value = "The warp core hums.";
		form.OnClickSend();
		Assert.Equal("Invalid Email Address", Screens.PopupTitle());
		Assert.Equal(string.Empty, email.value);
		Assert.Equal("The warp core hums.", message.value);
		Screens.TapPopup("Btn_Ok");

		email.value = "captain@bridge.example";
		// A message of only spaces counts as no message.
		message.value = "   ";
		form.OnClickSend();
		Assert.Equal("No Message", Screens.PopupTitle());
		Screens.TapPopup("Btn_Ok");

		message.value = "The warp core hums.";
		form.OnClickSend();
		// A valid form is sent, then shows the thank-you title, returns to Menu and empties both
		// fields.
		Assert.True(TestGame.RunUntil(() => Screens.PopupTitle() == "Your Thoughts Received", 300), string.Join("\n", EngineHost.Exceptions));
		Assert.Equal(UIController.EUIState.Menu, Screens.State());
		Assert.Equal(string.Empty, email.value);
		Assert.Equal(string.Empty, message.value);
		Assert.Empty(EngineHost.Exceptions);
	}
}
