using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// Rules the game's own quick task, store and offer classes rest on, on the ship view of a saved
/// game: a quick task (QuickTask) takes a free room and pays one cycle of the room on collection; a
/// purchase through the store's wrapper (ST_GPIAP over the billing stand-in) ends unpaid and gives
/// nothing, while the store's success answer pays the pack; OfferManager shows only a running
/// announcement.
public class QuickTaskAndStoreTests : IClassFixture<QuickTaskAndStoreTests.ShipView>
{
	/// One start on the ship view for the class: the saved game of TestGame.NewSavedGame (a Command
	/// Center on tile (24,3), grid 54,3) with Crew Quarters on tile (25,3) and its crew member, run
	/// until the time the ship view shows its offers (which comes with the room strips' update).
	public class ShipView
	{
		public readonly string Saved;

		public ShipView()
		{
			Saved = TestGame.NewSavedGame();
			Tile quarters = Map.m_pszTileArray.Find(t => t.getRow() == 25 && t.getCol() == 3);
			quarters.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1922");
			SessionManager.SharedInstance().AddPlacedObject(quarters);
			TestGame.Start(Saved);
			Run(TestGame.LoaderGone, 3000);
			bool offerTime = false;
			Listener strips = new Listener(() => offerTime = true);
			EventHandler.SharedInstance().AddListener(EventId.EVENT_UPDATEROOM_STRIPS, strips);
			Run(() => offerTime, 3000);
			EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPDATEROOM_STRIPS, strips);
		}
	}

	readonly string m_Saved;

	public QuickTaskAndStoreTests(ShipView shipView)
	{
		m_Saved = shipView.Saved;
	}

	string SavedFile(string name)
	{
		return File.ReadAllText(Path.Combine(m_Saved, "Session", name + ".plist"));
	}

	static void Run(System.Func<bool> condition, int maxFrames)
	{
		Assert.True(TestGame.RunUntil(condition, maxFrames), string.Join("\n", EngineHost.Exceptions));
	}

	[Fact]
	public void AQuickTaskTakesAFreeRoomPaysOneCycleOnCollectionAndEndsWhenItsAvatarLeaves()
	{
		Tile room = Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3);
		Avatar captain = Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain);
		Avatar crew = CharacterControl.SharedInstance().m_pszCrewAvatarList[0];
		int command = HUDdisplay.g_iCommand;

		// both offer themselves, as an avatar does when his wait at his post is over
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADD_AVATAR_TO_QUICKTASK, captain);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADD_AVATAR_TO_QUICKTASK, crew);
		Run(() => captain.GetQuickTaskTile() == room, 10);
		Assert.False(room.m_ptrICurrentRoom.GetRoomAvailability());
		Assert.Contains("grid 54,3", SavedFile("QuickTasks"));

		// the only room is taken: the crew member waits, also while the reward lies in the room
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED, captain.GetQuickTaskRingTimer());
		TestGame.RunUntil(() => false, 3);
		Assert.True(Map.GetSharedInstance().CheckQuicktaskRewards(room));
		Assert.Null(crew.GetQuickTaskTile());
		Assert.Equal(command, HUDdisplay.g_iCommand);

		// a tap on the room collects one cycle of the Command Center at level 1 (20 command)
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COLLECT_QUICKTASK_REWARDS, room);
		Assert.Equal(command + 20, HUDdisplay.g_iCommand);
		Assert.Contains("<integer>" + (command + 20) + "</integer>", SavedFile("HUDDetails"));
		Assert.Null(captain.GetQuickTask());
		Assert.False(Map.GetSharedInstance().CheckQuicktaskRewards(room));

		// the room is free again: the crew member takes it and is busy till he leaves his post
		Run(() => crew.GetQuickTaskTile() == room, 10);
		Assert.Contains(crew, CharacterControl.SharedInstance().m_pszBusyCrewAvatarList);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REMOVE_AVATAR_FROM_QUICKTASK, crew);
		Assert.True(room.m_ptrICurrentRoom.GetRoomAvailability());
		Assert.Contains(crew, CharacterControl.SharedInstance().m_pszFreeCrewAvatarList);
		Assert.DoesNotContain("grid 54,3", SavedFile("QuickTasks"));
		TestGame.RunUntil(() => false, 2);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void APurchaseThroughTheStoreEndsUnpaidAndGivesNothingTillTheStoreAnswersItIsPaid()
	{
		DilithiumPurchaseInfo pack = MainDriver.GetSharedInstance().g_dilithiumPurchaseInfo[0];
		int dilithium = HUDdisplay.g_iDilithium;

		// the HUD's dilithium button opens the store, whose first pack's button is clicked
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENUDILITHIUM_CLICK);
		GameObject.Find("GameUI/Camera/Anchor/DilithiumPurchasePanel").GetComponent<DilithiumPurchaseMenuAction>().OnClick25Dilithium();
		Assert.Equal(dilithium, HUDdisplay.g_iDilithium);
		Assert.False(SessionManager.SharedInstance().GetISPremiunUser());
		Assert.True(TestGame.Shows("Sorry"));

		// the store's answer that the pack asked for is paid gives it and makes the player premium
		GoogleIAB.TestCompletePurchase(pack.iapidentifier);
		Assert.Equal(dilithium + int.Parse(pack.value), HUDdisplay.g_iDilithium);
		Assert.True(SessionManager.SharedInstance().GetISPremiunUser());
		Assert.Matches("<key>IsUserMadeIAP</key>\\s*<true />", SavedFile("GameStatus"));
		Assert.True(TestGame.Shows("You have successfully purchased " + pack.value + " Dilithium."));

		// the answer is spent: another one for the same product, not asked for, gives nothing
		GoogleIAB.TestCompletePurchase(pack.iapidentifier);
		Assert.Equal(dilithium + int.Parse(pack.value), HUDdisplay.g_iDilithium);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// An announcement as SocialConnect builds it from the server's list.
	static Hashtable Announcement(string title, string message, List<Hashtable> offers)
	{
		Hashtable announcement = new Hashtable();
		announcement.Add("id", "1");
		announcement.Add("title", title);
		announcement.Add("message", message);
		announcement.Add("offers", offers);
		return announcement;
	}

	[Fact]
	public void OffersShowNothingForAnEmptyListOrAnEndedOfferAndShowARunningAnnouncementOnce()
	{
		// the server's list of announcements is empty
		OfferManager offers = UIController.camera_nui.transform.GetChild(0).GetComponentsInChildren<OfferManager>(true)[0];
		TestGame.RunUntil(() => false, 2);
		Assert.False(OfferManager.m_ptrTextAnnouncement.activeSelf || OfferManager.m_ptrImageAnnouncement.activeSelf);

		Hashtable ended = new Hashtable();
		ended.Add("id", "o2401");
		ended.Add("toDate", "2001-01-31");
		offers.RefineOfferList(new List<Hashtable> { Announcement("Sale", "Ended.", new List<Hashtable> { ended }) });
		TestGame.RunUntil(() => false, 2);
		Assert.False(OfferManager.m_ptrTextAnnouncement.activeSelf || OfferManager.m_ptrImageAnnouncement.activeSelf);
		Assert.Equal("-1", MainDriver.GetSharedInstance().m_OfferID);

		offers.RefineOfferList(new List<Hashtable> { Announcement("News", "Shore leave today.", new List<Hashtable>()) });
		TestGame.RunUntil(() => false, 2);
		Assert.True(OfferManager.m_ptrTextAnnouncement.activeSelf);
		Assert.True(TestGame.Shows("Shore leave today."));
		offers.OnCloseClick();
		TestGame.RunUntil(() => false, 2);
		Assert.False(OfferManager.m_ptrTextAnnouncement.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// Runs an action on each event it is handed.
	class Listener : IEventListener
	{
		readonly System.Action m_Action;

		public Listener(System.Action action)
		{
			m_Action = action;
		}

		public void Event_Handler_Callback(EventId type, object data)
		{
			m_Action();
		}
	}
}
