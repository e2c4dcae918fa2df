/*
 * Subscribes this UI controller to a long list of event ids on the shared event handler, passing
 * itself as the listener once per id. This part of the partial class declares IEventListener,
 * which is what lets `this` be handed to AddListener. The code that reacts to the delivered ids is
 * elsewhere in the class. The subscriptions are stored in whatever EventHandler.SharedInstance()
 * returns, so RegisterEvents has to run before the controller can receive any of these ids through
 * that handler.
 */
using System;
using UnityEngine;

public partial class UIController : IEventListener
{
	/// <summary>
	/// Makes one AddListener call per listed id, always with this same controller instance, and
	/// takes no input. Calling it a second time repeats every call, and how repeated registration
	/// behaves is decided by EventHandler. To make the controller react to a new id, a line must be
	/// added here as well as wherever the controller's listener code handles that id.
	/// </summary>
	public void RegisterEvents()
	{
		// SharedInstance() is fetched again for each call instead of being kept in a local. Every
		// registration relies on it returning the same handler that raises these events; otherwise
		// the controller would be subscribed where nothing is raised.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_START, this);
		// The main menu, store and exploration map ids are each registered separately. Subscribing
		// to one id delivers only that id, so each screen switch the controller should see needs
		// its own line.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_MAINMENU, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_STORE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATION_LANDAUMAPCLICK, this);
		// The teleport, minigame and challenge entries include both start and exit ids. Without
		// the exit ids, the controller would not be told when those flows end.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TELEPORT_ENERGIZECLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_EXITCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_EXIT, this);
		// The room-move and empty-room panel ids that follow are paired: enable and close for
		// moving, and click and exit for the empty-room panel. Both halves are listed so the
		// controller hears about opening as well as closing.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMMOVE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMCLICK, this);
		// Both the popup show id and its OK-click id go to this controller. That way one listener
		// sees a popup appear and also sees it confirmed.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_POPUPPANEL_CLICKOK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_POPUP_SHOW, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMMOVE_CLOSE, this);
		// Bridge, conference and static room clicks are separate ids. A new clickable room kind
		// would need its own registration here.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_BRIGDEROOM_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONFERENCEROOM_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_STATICROOM_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_STATICROOM_CLOSE, this);
		// The empty-room panel's personnel and operations choices are registered here. The
		// security and science choices are registered further down in the list.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_PERSONNEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_OPERATIONS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PERSONNELROOMSCROLL_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_CONSTRUCTIONPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONSTRUCTIONPANEL_CLOSE, this);
		// The officer-related ids cover the panel, the info view, reassignment, collecting,
		// categories, setting an officer and the no-officers panel, each with its own exit where
		// one exists. All of them arrive at this same listener.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSINFO_REASSIGN, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERINFO_COLLECT_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSPANEL_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERBUTTON_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MISSION_ACCEPT_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSINFO_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERCATG_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_SET, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NOOFFICERS_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NOOFFICERS_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSRESERVE_CLICK, this);
		// Store exit and the menu button ids come next. Each menu button has a distinct id, with
		// EVENT_MENU_CLICK listed alongside the specific ones, so each must be registered for its
		// button to reach the controller.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_STORE_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENUCOMMAND_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENURESEARCH_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENUPOWER_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENUDILITHIUM_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENU_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENUSOCIAL_CLICK, this);
		// Gallery, sick officers, special, ship and achievement clicks are listed together.
		// EVENT_ROOMPLACEPOPUPPANEL_CLICKNO also appears here, apart from its YES counterpart
		// registered earlier.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_GALLERY_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_GALLERY_FULL_IMAGE_SCREEN, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKOFFICERS_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SPECIAL_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHIP_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ACHIEVEMENT_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATIONEXIT_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_SECURITY, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_SCIENCE, this);
		// Three room screen info ids are registered: the ordinary one, the special one and the
		// special one's back click. A resource variant and an exit id for the room screen info
		// appear later in the list.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ROOMSCREENINFO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO_BACKCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_START_STORY, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
		// Training ids cover the info click, the training click and the train-officer click. The
		// training back click, panel close and room training speed-up ids are registered
		// separately below.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERTRAINING_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TRAINOFFICER_CLICK, this);
		// EVENT_HIDE_UI_AND_GAME is delivered to the UI controller too, like every other id here.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HIDE_UI_AND_GAME, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_MAPEXPANSION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MISSION_INFO_UI, this);
		// Three deconstruction panel variants are distinct ids. Each is registered so that
		// whichever one is raised reaches the controller.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DECONSTRUCTION_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DECONSTRUCTIONFORCREW_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DECONSTRUCTIONFORWORSKSCHEDULE_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, this);
		// The room construction speed-up has a popup id, a NO-click id and the speed-up id itself.
		// All three are needed for the controller to follow that exchange to its end.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SET_UI_PREVIOUSSTATE, this);
		// EVENT_TOUCH_END is an input-level id, yet it is routed to this same listener alongside
		// the panel events.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_STORY_INFO_UI, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HOLODECK_ROOMCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKEXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMTRAINPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMTRAINING_SPEEPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SETTINGS_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_AVATARTRAINCOMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING, this);
		// The cheat screen and cheat-click ids are registered unconditionally; nothing in this
		// method limits them to any build.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_CHEATSCREEN, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ADDSKILLS_AFTERTRAINING, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_CAPTAINLOGS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_REDALERTS_SCROLL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_EPISODES_SCROLL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_AWAYMISSIONS_SCROLL, this);
		// Upgrade, repair and training panels each register an enable, a close and a speed-up id,
		// so the controller sees the start, the end and the shortcut of each.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMUPGRADEPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UPGRADEPANEL_CLOSE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		// Pack, ship info and recruit screen enable ids are registered one by one. Each screen
		// variant needs its own line.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SERIESPACKSCREEN_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXTGENERATIONPACK_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXTGENERATIONSHIPINFO_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ORIGINALSERIESSHIPINFO_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RECRUITSCREEN_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKOFFICER_INFO_SCREEN, this);
		// The assignment panel has show, exit, hide and pack-exit ids, plus initiate, accept and
		// cheat clicks. An exploration-specific exit id is registered further down.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ASSIGNMENTPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENTSPANEL_HIDE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENTSPANEL_PACK_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMDAMAGEDPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMREPAIRINGPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REPAIRINGPANEL_CLOSE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
		// Send-message, notifications, credits and contact panels are all shown through ids that
		// this controller hears.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_SENDMESSAGE_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_NOTIFICATIONS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_CREDITS_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_CONTACTUS_PANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO, this);
		// Purchase popups are registered as YES and NO pairs for packs and for the ship hull.
		// Leaving out either answer would keep that answer from reaching the controller.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PURCHASEPOPUPS_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_OKPOPUPS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OKPOPUP_CLICKOK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERTRAINING_BACKCLICK, this);
		// The instant-heal YES ids for crew and for officers are registered here. The matching NO
		// ids, heal-crew NO and officers NO, are spread elsewhere in the list.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INSTANTHEAL_CLICKYES, this);
		// The holodeck entries cover the popup, unlocking with dilithium, a YES click, an unlock
		// after a cost check, and the challenge popups. Each one is a separate id delivered to
		// this listener.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_HOLODECKPOPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HEALCREWPOPUP_CLICKNO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_LEVEL_NOTREACHED_POPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOM_LOCKEDPOPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INSUFFICIENT_DILITHIUM_OK, this);
		// EVENT_CREW_REACHED_DESTINATION and EVENT_DISABLE_MOVE_BUTTON reach the UI controller
		// here, alongside the click ids.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CREW_REACHED_DESTINATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DISABLE_MOVE_BUTTON, this);
		// The screenshot id is registered here, and its save-NO and delete-NO replies are
		// registered later. All three are needed for the controller to see the request and both
		// refusals.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TAKE_SCREENSHOT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIPOFFICERSSCREEN_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIP_PURCHASED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_COMINSOON_POPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMMOVE_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT_EXPLORATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM, this);
		// EVENT_DILITHIUM_ROLL_BACK and EVENT_REAL_PURCHASE_CONFORMATION are also delivered to
		// this controller, next to the purchase popup ids.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DILITHIUM_ROLL_BACK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCKHOLODECK_CLICKYES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REAL_PURCHASE_CONFORMATION, this);
		// Tutorial completion and room repair confirmation come next. EVENT_FIRST is then
		// subscribed just like any other id.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMREPAIRCONFIRMATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);

		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PACK_PURCHASE_POPUPS_ENABLE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK, this);
		// EVENT_ENABLE_CDRP_BUTTONS is registered with its name as given, like the rest.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_CDRP_BUTTONS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMSCREEN_INFO_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SCREENSHOT_SAVE_NO, this);
		// Social ids for Facebook and Twitter come as YES and NO pairs, along with a like id and
		// an invite id. Each answer needs its own registration to reach the controller.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FB_LIKE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_POPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SCREENSHOT_DELETE_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCK_SECTOR_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONVERT_REWARD_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TRAININGPANEL_CLOSE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FACEBOOK_POPUP_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FACEBOOK_POPUP_YES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DEFAULT_POPUP_OK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TWITTER_POP_NO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TWITTER_POPUP_YES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, this);
		// The resource conversion success popup is registered here, and its NO reply,
		// EVENT_CONVERT_REWARD_NO, earlier. The quit-game NO id follows.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CREATE_RESOURCE_CONVERSION_SUCCESS_POPUP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_QUIT_GAME_POPUP_NO, this);
		// The invite-friends id is the last registration. The controller receives none of these
		// ids through this method until every call above has run.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INVITE_FRIENDS_THROUGH_FACEBOOK, this);
		
	}
}
