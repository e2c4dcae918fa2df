using UnityEngine;

#region OfflinePaymentRollback

#if (UNITY_IOS && !UNITY_EDITOR) || WP8
using Soomla.Store;
#endif

#endregion

#region VipScreenFeatures
using System;
#region WP8
#if UNITY_WP8 && !UNITY_EDITOR
using WP8Native;
#endif
#endregion
#endregion

#region TaKeScreenShot
#endregion
public partial class UIController : IEventListener
{
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_START, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_MAINMENU, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_STORE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATION_LANDAUMAPCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TELEPORT_ENERGIZECLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_EXITCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_START, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMMOVE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_POPUPPANEL_CLICKOK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_POPUP_SHOW, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMMOVE_CLOSE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_BRIGDEROOM_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONFERENCEROOM_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STATICROOM_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STATICROOM_CLOSE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_PERSONNEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_OPERATIONS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PERSONNELROOMSCROLL_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_CONSTRUCTIONPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONSTRUCTIONPANEL_CLOSE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSINFO_REASSIGN, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERINFO_COLLECT_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSPANEL_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MISSION_ACCEPT_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERBUTTON_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSINFO_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERCATG_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_SET, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NOOFFICERS_PANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NOOFFICERS_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSRESERVE_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STORE_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENUCOMMAND_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENURESEARCH_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENUPOWER_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENUDILITHIUM_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENU_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENUSOCIAL_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GALLERY_FULL_IMAGE_SCREEN, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GALLERY_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKOFFICERS_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SPECIAL_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHIP_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ACHIEVEMENT_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATIONEXIT_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_SECURITY,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_SCIENCE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ROOMSCREENINFO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_SPECIAL_ROOMSCREENINFO_BACKCLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_STORY,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITATE_ROOMUPGRADE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERTRAININGINFO_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERTRAINING_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TRAINOFFICER_CLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HIDE_UI_AND_GAME, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_MAPEXPANSION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MISSION_INFO_UI, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DECONSTRUCTIONFORCREW_PANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DECONSTRUCTIONFORWORSKSCHEDULE_PANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DECONSTRUCTION_PANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SET_UI_PREVIOUSSTATE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_STORY_INFO_UI, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOLODECK_ROOMCLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKEXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMTRAINPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMTRAINING_SPEEPUP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SETTINGS_CLICK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_AVATARTRAINCOMPLETED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_CHEATSCREEN, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ADDSKILLS_AFTERTRAINING, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_CAPTAINLOGS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_REDALERTS_SCROLL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_EPISODES_SCROLL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_AWAYMISSIONS_SCROLL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMUPGRADEPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPGRADEPANEL_CLOSE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMUPGRADATION_SPEEDUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SERIESPACKSCREEN_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXTGENERATIONPACK_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXTGENERATIONSHIPINFO_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ORIGINALSERIESSHIPINFO_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RECRUITSCREEN_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKOFFICER_INFO_SCREEN,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ASSIGNMENTPANEL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENTSPANEL_PACK_EXIT,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENTSPANEL_HIDE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMDAMAGEDPANEL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMREPAIR,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMREPAIRINGPANEL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPAIRINGPANEL_CLOSE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMREPAIRING_SPEEDUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_SENDMESSAGE_PANEL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_NOTIFICATIONS,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_CREDITS_PANEL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_CONTACTUS_PANEL,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PURCHASEPOPUPS_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_OKPOPUPS,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OKPOPUP_CLICKOK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERTRAINING_BACKCLICK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INSTANTHEAL_CLICKYES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_HOLODECKPOPUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOLODECK_UNLOCK_WITHOUT_FB_LIKE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HEALCREWPOPUP_CLICKNO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_LEVEL_NOTREACHED_POPUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOM_LOCKEDPOPUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INSUFFICIENT_DILITHIUM_OK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DISABLE_MOVE_BUTTON,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREW_REACHED_DESTINATION,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TAKE_SCREENSHOT,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIPOFFICERSSCREEN_EXIT,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIP_PURCHASED,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_COMINSOON_POPUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMMOVE_START,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT_EXPLORATION,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DILITHIUM_ROLL_BACK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCKHOLODECK_CLICKYES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REAL_PURCHASE_CONFORMATION,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENTIRE_TUTORIAL_FINISHED,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMREPAIRCONFIRMATION,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PACK_PURCHASE_POPUPS_ENABLE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_CDRP_BUTTONS,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMSCREEN_INFO_EXIT,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCREENSHOT_SAVE_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FB_LIKE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_POPUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCREENSHOT_DELETE_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCK_SECTOR_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONVERT_REWARD_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TRAININGPANEL_CLOSE,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FACEBOOK_POPUP_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FACEBOOK_POPUP_YES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DEFAULT_POPUP_OK,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TWITTER_POP_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TWITTER_POPUP_YES,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREATE_RESOURCE_CONVERSION_SUCCESS_POPUP,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_QUIT_GAME_POPUP_NO,this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INVITE_FRIENDS_THROUGH_FACEBOOK,this);
    }
}
