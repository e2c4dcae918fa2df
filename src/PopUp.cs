/*
 * Builds, shows and closes the game's modal popups, and answers the events their buttons raise.
 * Each Create or Launch method loads a prefab from the asset bundle, parents it under the popup
 * anchor and fills its labels. It then binds the prefab's buttons by method name to the
 * PopUpAction component on the popup panel, and registers a device back-button delegate with
 * UIController. Event_Handler_Callback receives the resulting button events, destroys the matching
 * popup and clears the static g_PopupExists flag; some cases also re-enable drag and zoom or start
 * a short timer. Call Init, or a builder that finds GameUI itself, before any builder that uses
 * the cached anchors.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One instance keeps three separate popup references: the latest general popup, the back-button
/// tutorial alert and the assignment popup. Because they are separate, a tutorial alert can sit
/// over a normal popup and each can be closed on its own. Builders assign a fresh instance to
/// m_ptrPopupdisplay without destroying the one it held, so handlers that destroy m_ptrPopupdisplay
/// act only on the most recently built general popup.
/// </summary>
public class PopUp : IEventListener
{
	/// <summary>
	/// Callers and AssignSpeedUpEvents pass these as plain ints. POPUP_CONSTRUCTING is 0 and each
	/// later member is one higher: TRAINING 1, UPGRADING 2, EXPLORATION 3, REPAIRING 4,
	/// PURCHASEOFFICERS 5, INSTANT_HEAL 12, INSTANT_HEAL_OFFICERS 13, HEALCREWPOPUP 17.
	/// AssignSpeedUpEvents compares against those literal numbers, so inserting or reordering
	/// members above the end shifts the values and breaks that mapping. New members are only safe
	/// when appended after POPUP_FULLY_TRAINED.
	/// </summary>
	public enum POPUP_ID
	{
		POPUP_NONE = -1,
		POPUP_CONSTRUCTING = 0,
		POPUP_TRAINING,
		POPUP_UPGRADING,
		POPUP_EXPLORATION,
		POPUP_REPAIRING,
		POPUP_PURCHASEOFFICERS,	
		POPUP_PURCHASE_GALAXY_SHIPHULL,
		POPUP_WRATHOFKHAN,
		POPUP_NEXTGENERATION_UNIFORM,
		POPUP_SERIESPACK_PURCHASE,
		POPUP_FREECREW_REQUIRED,
		POPUP_ROOMS_MAXLIMIT,
		POPUP_INSTANT_HEAL,
		POPUP_INSTANT_HEAL_OFFICERS,
		POPUP_HOLODECKCOMFIRMATION,
		POPUP_ROOMLOCKED,
		POPUP_HOLODECKPOPUP,
		POPUP_HEALCREWPOPUP,
		POPUP_WORKSCHEDULE_STOP,
		POPUP_COMINGSOON,
		POPUP_UNLOCKSIN_NEXTEXPANSION,
		POPUP_INMISSION_OFFICER,
		POPUP_OFFICER_SICK,
		POPUP_EXPAND_SHIPAREA_FOR_NOTILES,
		POPUP_REPAIR_CONFIRMATION,
		POPUP_OFFICER_ON_THE_WAY,
		POPUP_INSUFFICIENT_RESOURCES,
		POPUP_INSUFFICIENT_DILITHIUM,
		POPUP_HOLODECK_ACCEPT,
		POPUP_INSUFFICIENT_HOLODECK_RESOURCES,
		POPUP_INSUFFICIENT_ROOM_STORE_RESOURCES,
		POPUP_INSUFFICIENT_DILITHIUM_FOR_HOLODECK,
		POPUP_COMPLETED_NODE_TAP,
		POPUP_ROOMCANNOT_BE_MOVED,
        POPUP_BOOST6H_CONFIRMATION,
        POPUP_FULLY_TRAINED,
	}

	/// <summary>
	/// Constructing an instance subscribes it to every event listed in RegisterEvents and raises
	/// EVENT_DISABLE_DRAGANDZOOM at once, so map dragging and zooming are locked from that moment.
	/// Destroy must be called later to remove the subscriptions. g_PopupExists is static, so this
	/// constructor resets the flag for all code that reads it, not just for this instance.
	/// </summary>
	public PopUp ()
	{	
		g_PopupExists = false;
		RegisterEvents ();
		EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_DISABLE_DRAGANDZOOM);
	}
	/// <summary>
	/// Holds the most recent general popup built by any Create or Launch method except the tutorial
	/// alert and the assignment popup. Most close handlers destroy whatever this field holds.
	/// </summary>
	public GameObject m_ptrPopupdisplay;
	/// <summary>
	/// Kept apart from m_ptrPopupdisplay so TutorialAlertForBackButton can be shown over another
	/// popup without losing the reference to it. Only the tutorial YES and NO events destroy it.
	/// </summary>
	public GameObject m_ptrTutorialPopUpDisplay;
	/// <summary>
	/// Anchor that new popups are parented to. Init sets it from m_ptrGameObject, and the builders
	/// that search for GameUI overwrite it; any builder that reads it before either has run throws
	/// a NullReferenceException.
	/// </summary>
	GameObject m_ptrPopupMenu;
	/// <summary>
	/// Popup panel whose PopUpAction component is the target of every button delegate. It is set
	/// with m_ptrPopupMenu and has the same order requirement.
	/// </summary>
	GameObject m_ptrPopupMenuPanel;
	/// <summary>
	/// Root object that Init searches under. The Twitter and Facebook handlers assign it from
	/// UIController before calling Init on the shared popup instance, and other callers must do the
	/// same.
	/// </summary>
	public GameObject m_ptrGameObject;
	/// <summary>
	/// Assignment popup built by CreateAssignmentInitatePopup. It is kept out of m_ptrPopupdisplay,
	/// so the general close handlers never destroy it; it is removed by name in the assignment and
	/// rollback cases or by DestroyAssignmentInitiatePopup.
	/// </summary>
	public GameObject m_ptrInitiateAssignmentPopup;
	/// <summary>
	/// Scratch text for the pack, boost and purchase builders. These are fields, not locals, so
	/// they keep their values between calls: a builder that sets none of them shows the text from
	/// the previous call, or null on first use.
	/// </summary>
	string mainText;
	string middleText;
	/// <summary>
	/// Static flag that builders set to true and close handlers set to false. It is shared by every
	/// instance and records only whether some popup was opened more recently than one was closed;
	/// it does not count popups.
	/// </summary>
	public static bool g_PopupExists = false;
	/// <summary>
	/// Assigned to the UIPanel depth of most PopupType1 popups. NGUI draws panels with a higher
	/// depth above lower ones. The expansion, repair and holodeck layouts skip this and keep their
	/// prefab's depth.
	/// </summary>
	int popupDepth = 8;


	/// <summary>
	/// Timer started when certain popups close. EVENT_TIMER_DESTROYED compares the timer it carries
	/// against this reference, so only the expiry of this particular timer re-enables scroll
	/// colliders. The field is cleared afterwards.
	/// </summary>
	Timer m_Itimer;

	/// <summary>
	/// True only while the back-button tutorial alert is open. TutorialAlertForBackButton sets it,
	/// and only the tutorial YES and NO events clear it.
	/// </summary>
	public static bool g_BackBtnTutorialPopupExists;

	/// <summary>
	/// Reward name stored by LaunchRewardConversionPopup so that code handling the conversion
	/// answer can read which reward was offered.
	/// </summary>
	public string dilithiumConversionRewardType;

	/// <summary>
	/// Reward amount stored together with dilithiumConversionRewardType. It keeps the last value
	/// until the next conversion popup is launched.
	/// </summary>
	public int dilithiumConversionRewardAmount;

	/// <summary>
	/// Set to true by CreateSnapShotSaveConfirmationPopUp. Nothing in this class sets it back to
	/// false.
	/// </summary>
	public static bool g_bScreenShopPopupCreated = false;

	/// <summary>
	/// Returns null until CreateAssignmentInitatePopup has run. After the popup is destroyed the
	/// field still holds the object, but Unity's overloaded equality makes a destroyed object
	/// compare equal to null.
	/// </summary>
	public GameObject GetInitiateassignmentPopup ()
	{
		return m_ptrInitiateAssignmentPopup;
	}

	/// <summary>
	/// Returns whatever general popup was built last, even if it has since been destroyed.
	/// </summary>
	public GameObject GetCurrentPopup ()
	{
		return m_ptrPopupdisplay;
	}

	/// <summary>
	/// Assignment income, code and name are static and are written only by the completed branch of
	/// CreateAssignmentInitatePopup. They keep the last completed assignment's values until another
	/// completed popup is built, and the static getters below expose them to other classes.
	/// </summary>
	private static Cost assignmentIncome;
	private static string AssignCode;
	/// <summary>
	/// Room id stored by CreateRoomPlacePopup and CreateRoomConstructionSpeedUpPopup and read back
	/// through GetRoomPlaceId. It is static, so the latest call from any instance wins.
	/// </summary>
	private static string m_SroomId;


	private static string assignmentName;

	void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	/// <summary>
	/// Resolves the popup panel and its centre anchor by path under m_ptrGameObject. If
	/// m_ptrGameObject is null, or either path is absent, FindChild returns null and the
	/// .gameObject access throws. Builders that use m_ptrPopupMenu directly, without searching for
	/// GameUI, depend on this having run.
	/// </summary>
	public void Init ()
	{
		// The panel path and the anchor path must stay in sync with the scene hierarchy. The
		// anchor is a child of the panel, so renaming the panel breaks both lookups.
		m_ptrPopupMenuPanel = m_ptrGameObject.transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrGameObject.transform.FindChild ("Camera/Anchor/PopUpPanel/Anchor - Center").gameObject;
	}

	/// <summary>
	/// Subscribes this instance to each button and control event it handles. Keep this list, the
	/// one in UnRegisterEvents and the cases in Event_Handler_Callback in step. An event registered
	/// here with no case is received and ignored. A case whose event is not registered here is
	/// never reached.
	/// </summary>
	public void RegisterEvents ()
	{		
		// Sent by the OK button of the level and insufficient-resource expansion popups and of the
		// insufficient-resource repair popup.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_POPUPPANEL_CLICKOK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_APPLIACTION_QUIT, this);
		// Needed so the 0.3 second timer started on close can re-enable scroll colliders when it
		// expires.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
		// Sent when an expansion is confirmed; handled by the common close path.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_MAPEXPANSION, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMTRAINING_SPEEPUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INSUFFICIENT_DILITHIUM_OK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_CONVERT_REWARD_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_CONVERT_REWARD_NO, this);
		EventHandler.SharedInstance ().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_WRATHOFKHAN_PURCHASEPOPUP_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_NEXTGENERATION_PURCHASEPOPUP_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SERIESPACKPURCHASE_CLICKYES, this);
		// Registration for the OK-popup show event; the click event follows on the next line.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SHOW_OKPOPUPS, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_OKPOPUP_CLICKOK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INSTANTHEAL_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_HEALCREWPOPUP_CLICKNO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_COMINSOON_POPUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_DILITHIUM_USAGE_RESTRICTED, this);
		// Lets other code close the current general popup through the common close path without a
		// button click.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_DESTROY_POPUP, this);
		
		// The assignment events close the assignment popup by name, not through m_ptrPopupdisplay.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_COMINSOON_POPUP, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_DILITHIUM_ROLL_BACK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_UNLOCKHOLODECK_CLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SCREENSHOT_DELETE_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SCREENSHOT_DELETE_NO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);

		// Boost confirmation answers arrive here and close the popup through the common path.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_BOOST_ONCLICK, this);

		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SCREENSHOT_SAVE_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SCREENSHOT_SAVE_NO, this);
		
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_UNLOCK_SECTOR_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_UNLOCK_SECTOR_NO, this);

		EventHandler.SharedInstance ().AddListener (EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO, this);

		EventHandler.SharedInstance ().AddListener (EventId.EVENT_VIP_PURCHASE_POPUPPANEL_CLICK_NO, this);

		// Closes the low-dilithium officer popup without re-enabling drag and zoom.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_LESS_DILITHIUM_POPUP_FOR_OFFICERS, this);

		EventHandler.SharedInstance ().AddListener (EventId.EVENT_HOLODECK_FB_LIKE, this);

		// The two holodeck challenge OK events come from buttons that CreateOKpopups wires to
		// their own handlers instead of the generic OK handler.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK, this);
		
		/** Native FB, Twitter Library Canceling, Accepting buttons **/
		
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_FACEBOOK_POPUP_YES, this);
		// These social and system events are answered by the native-style popups near the end of
		// the builder section.
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_FACEBOOK_POPUP_NO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TWITTER_POPUP_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TWITTER_POP_NO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_DEFAULT_POPUP_OK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_NO_NETWORK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_QUIT_GAME_POPUP_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_QUIT_GAME_POPUP_NO, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_FB_LIKE_POPUP_OK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TUTORIAL_ALERT_POPUP_YES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TUTORIAL_ALERT_POPUP_NO, this);

	}

	/// <summary>
	/// Removes the subscriptions made by RegisterEvents. Destroy calls it. Any event added to or
	/// removed from RegisterEvents needs the matching change here, or the listener stays subscribed
	/// after Destroy.
	/// </summary>
	public void UnRegisterEvents ()
	{		
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_POPUPPANEL_CLICKOK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_MAPEXPANSION, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);		
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMTRAINING_SPEEPUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INSUFFICIENT_DILITHIUM_OK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_CONVERT_REWARD_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_CONVERT_REWARD_NO, this);
		EventHandler.SharedInstance ().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO, this);	
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_WRATHOFKHAN_PURCHASEPOPUP_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_NEXTGENERATION_PURCHASEPOPUP_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SERIESPACKPURCHASE_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SHOW_OKPOPUPS, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_OKPOPUP_CLICKOK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INSTANTHEAL_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_HEALCREWPOPUP_CLICKNO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_COMINSOON_POPUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_DILITHIUM_USAGE_RESTRICTED, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_DESTROY_POPUP, this);		
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_DILITHIUM_ROLL_BACK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_COMINSOON_POPUP, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_UNLOCKHOLODECK_CLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SCREENSHOT_DELETE_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SCREENSHOT_DELETE_NO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_BOOST_ONCLICK, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SCREENSHOT_SAVE_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SCREENSHOT_SAVE_NO, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_UNLOCK_SECTOR_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_UNLOCK_SECTOR_NO, this);
		
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_VIP_PURCHASE_POPUPPANEL_CLICK_NO, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_LESS_DILITHIUM_POPUP_FOR_OFFICERS, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_HOLODECK_FB_LIKE, this);

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK, this);

		/** Native FB, Twitter Library Canceling, Accepting buttons **/

		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_FACEBOOK_POPUP_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_FACEBOOK_POPUP_NO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TWITTER_POPUP_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TWITTER_POP_NO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_DEFAULT_POPUP_OK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_NO_NETWORK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_QUIT_GAME_POPUP_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_QUIT_GAME_POPUP_NO, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_FB_LIKE_POPUP_OK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TUTORIAL_ALERT_POPUP_YES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TUTORIAL_ALERT_POPUP_NO, this);
	}

	/// <summary>
	/// Shows one of three expansion popups, in this order of precedence: a level gate, an
	/// insufficient-resources popup listing only the shortfalls, or a YES/NO confirmation showing
	/// the full cost. The level test comes first, so a player below the unlock level sees the level
	/// message even when resources are also short. currentExpLevel is only printed in the text; it
	/// takes no part in choosing the branch.
	/// </summary>
	public void CreatePopup (int currentExpLevel, int nextUnlockLevel)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		
		// Example: at player level 7 with nextUnlockLevel 10, 7 < 10 picks this branch and the
		// text reads "You have to reach Level 10 to Unlock." At level 10, 10 < 10 is false, so the
		// resource check decides instead.
		if (HUDdisplay.GetCurrentLevel () < nextUnlockLevel  ) {                        
			m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
			m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
			m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
			m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
			
			// The level layout shows no costs, so the following lines blank the reach-level label
			// and hide the cost caption, all three resource icons and their number labels.
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Reachlevel").GetComponent<UILabel>().text = string.Empty;
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").gameObject.SetActive (false);
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch/lbl_Research").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd/lbl_Commd").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power/lbl_Power").gameObject.SetActive (false);
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch").gameObject.SetActive (false);
			
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You have to reach Level " + nextUnlockLevel.ToString () + " to Unlock.";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Expansionlvl").GetComponent<UILabel>().text = currentExpLevel.ToString ();
			// The expansion level is written into Expansionlvl and then hidden. The visible level
			// is the sentence placed in lbl_currentLevel just below.
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Expansionlvl").gameObject.SetActive (false);
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = "Your current Expansion Level is " + currentExpLevel.ToString () + ".";
			
			// Sets the background's BoxCollider to 1700 by 1500 in local units; NGUI routes
			// touches through colliders. The same size is used in every expansion and repair
			// layout.
			m_ptrPopupdisplay.transform.FindChild ("BG").GetComponent<BoxCollider>().size = new Vector3 (1700f, 1500f, 0);
			// NGUI's EventDelegate calls the method named by the string on the PopUpAction
			// component. Renaming that method in PopUpAction breaks the button with no compile
			// error.
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPopUpOK");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			// The same delegate is registered as the device back-button action, so pressing back
			// acts like pressing OK.
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
		} else if(!CheckResources ()){
			m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupTypeExpansion");		
			m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
			m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
			m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "INSUFFICIENT RESOURCES!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You don't have enough resources to Expand the Buildable Area!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").localPosition = Const.EXPANDPOPUP_POSITION;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = "Your current Expansion Level is " + currentExpLevel.ToString () + ".";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Reachlevel").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Expansionlvl").gameObject.SetActive (false);
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").gameObject.SetActive (true);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").GetComponent<UILabel>().text = "ADDITIONAL RESOURCE NEEDED:";
			
			// Each Additional*Required call reads MapExpansions and the HUD totals again, and each
			// returns the shortfall clamped at zero. A resource with zero shortfall has its icon
			// hidden, and the remaining icons are moved so they stay centred.
			if (AdditionalResearchRequired () > 0) {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch/lbl_Research").GetComponent<UILabel>().text = AdditionalResearchRequired ().ToString ();
				// If research is the only shortfall on the upper row, with no command shortfall,
				// the research icon is moved to the centre at (0, -340) instead of keeping its
				// paired position.
				if (AdditionalCommandRequired () == 0) {
					m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch").localPosition = new Vector3 (0f, -340f, 0f);
				}
			} else {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch").gameObject.SetActive (false);
			}
			if (AdditionalCommandRequired () > 0) {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd/lbl_Commd").GetComponent<UILabel>().text = AdditionalCommandRequired ().ToString ();
			} else {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd").gameObject.SetActive (false);
			}
			
			if (AdditionalPowerRequired () > 0) {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power/lbl_Power").GetComponent<UILabel>().text = AdditionalPowerRequired ().ToString ();
				
				// Power goes to (150, -315) when exactly one of command and research is short. It
				// goes to the centre (0, -315) when neither is. When both are short it keeps the
				// prefab position. Example: cost 500 research, 300 power, 0 command against
				// holdings 200, 100, 50 gives shortfalls 300, 200, 0. Research moves to the
				// centre, command hides, and power moves to (150, -315).
				if ((AdditionalCommandRequired () == 0 && AdditionalResearchRequired () > 0) || (AdditionalCommandRequired () > 0 && AdditionalResearchRequired () == 0)) {
					m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").localPosition = new Vector3 (150f, -315f, 0f);
				} else if (AdditionalCommandRequired () == 0 && AdditionalResearchRequired () == 0) {
					m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").localPosition = new Vector3 (0f, -315f, 0f);
				}
			} else {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").gameObject.SetActive (false);
			}
			
			// The level branch and this shortfall branch close through OnClickPopUpOK. Only the
			// confirmation branch below binds the YES and NO methods.
			m_ptrPopupdisplay.transform.FindChild ("BG").GetComponent<BoxCollider>().size = new Vector3 (1700f, 1500f, 0);
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPopUpOK");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
		} else {
			// Confirmation branch, reached only when CheckResources passed. It uses
			// POPUP2_POSITION and shows the full current cost for all three resources, including
			// any that are zero.
			m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupTypeExpansion");		
			m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
			m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
			m_ptrPopupdisplay.transform.localPosition = Const.POPUP2_POSITION;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "EXPANSION CONFIRMATION";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Do you want to spend the following resources to expand the buildable area?";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").localPosition = Const.EXPANDPOPUP_POSITION;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = "Your current Expansion Level is " + currentExpLevel.ToString () + ".";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Reachlevel").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").localPosition = Const.EXPANDPOPUP_POSITIONONE;
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Expansionlvl").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").gameObject.SetActive (true);
			
			// Costs are taken again from MapExpansions at display time. If the cost changes
			// between this point and the player pressing YES, the popup shows the older figure.
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch/lbl_Research").GetComponent<UILabel>().text = MapExpansions.GetSharedInstance().GetCurrentCost().research.ToString ();
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd/lbl_Commd").GetComponent<UILabel>().text = MapExpansions.GetSharedInstance().GetCurrentCost().command.ToString ();
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power/lbl_Power").GetComponent<UILabel>().text = MapExpansions.GetSharedInstance().GetCurrentCost().power.ToString ();
			
			m_ptrPopupdisplay.transform.FindChild ("BG").GetComponent<BoxCollider>().size = new Vector3 (1700f, 1500f, 0);
			// YES calls OnClickExpandYes. The OK button's label is changed to YES, and the spare
			// Btn_Empty button becomes NO.
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickExpandYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);


			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").transform.FindChild("lbl_OK").GetComponent<UILabel>().text = "YES";
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickExpandNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").transform.FindChild("lbl_OK").GetComponent<UILabel>().text = "NO";
			// Back is bound to the NO delegate, so pressing back cancels the expansion instead of
			// confirming it.
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		}
		
	}
	
	
	
	/// <summary>
	/// Same two-way layout as the expansion popup, but for repairing a room with the given Cost. It
	/// plays no sound and has no level gate. The check goes through
	/// HUDdisplay.CheckCostValuesFor3Resources, whose arguments are passed in the order command,
	/// research, power.
	/// </summary>
	public void CreateRepairConfirmationPopup (Cost costvalues)
	{
		g_PopupExists = true;
		if (!HUDdisplay.CheckCostValuesFor3Resources (costvalues.command, costvalues.research, costvalues.power)) {
			m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupTypeExpansion");		
			m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
			m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
			m_ptrPopupdisplay.transform.localPosition = Const.POPUP2_POSITION;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "INSUFFICIENT RESOURCES!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You don't have enough resources to repair room!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Reachlevel").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Expansionlvl").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").gameObject.SetActive (true);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").GetComponent<UILabel>().text = "ADDITIONAL RESOURCE NEEDED:";
			
			// Shortfalls start at zero and are counted only for a resource whose cost is positive
			// and above the current holding. Example: cost command 100, research 0, power 50 with
			// holdings 40, 500, 80 gives command 60, research 0, power 0. Only the command icon
			// stays visible.
			int commandAdditionCount = 0;
			int reserachAdditionCount = 0;
			int powerAdditionCount = 0;
			
			if (costvalues.command > 0 && costvalues.command > HUDdisplay.g_iCommand) {
				commandAdditionCount = costvalues.command - HUDdisplay.g_iCommand;
			}
			if (costvalues.research > 0 && costvalues.research > HUDdisplay.g_iResearch) {
				reserachAdditionCount = costvalues.research - HUDdisplay.g_iResearch;
			}
			if (costvalues.power > 0 && costvalues.power > HUDdisplay.g_iPower) {
				powerAdditionCount = costvalues.power - HUDdisplay.g_iPower;
			}
			if (reserachAdditionCount > 0) {
				// The label repeats the subtraction rather than using reserachAdditionCount; both
				// give the same value here because this line runs only when the count is positive.
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch/lbl_Research").GetComponent<UILabel>().text = (costvalues.research - HUDdisplay.g_iResearch).ToString ();
				if (commandAdditionCount == 0) {
					m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch").localPosition = new Vector3 (0f, -340f, 0f);
				}
			} else {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch").gameObject.SetActive (false);
			}
			if (commandAdditionCount > 0) {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd/lbl_Commd").GetComponent<UILabel>().text = (costvalues.command - HUDdisplay.g_iCommand).ToString ();
			} else {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd").gameObject.SetActive (false);
			}
			
			if (powerAdditionCount > 0) {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power/lbl_Power").GetComponent<UILabel>().text = (costvalues.power - HUDdisplay.g_iPower).ToString ();
				
				// The same icon placement rules as in CreatePopup, driven by the locally computed
				// counts instead of the expansion cost.
				if ((commandAdditionCount == 0 && reserachAdditionCount > 0) || (commandAdditionCount > 0 && reserachAdditionCount == 0)) {
					m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").localPosition = new Vector3 (150f, -315f, 0f);
				} else if (commandAdditionCount == 0 && reserachAdditionCount == 0) {
					m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").localPosition = new Vector3 (0f, -315f, 0f);
				}
			} else {
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power").gameObject.SetActive (false);
			}
			
			// The insufficient repair popup closes through OnClickPopUpOK, the same handler as the
			// insufficient expansion popup.
			m_ptrPopupdisplay.transform.FindChild ("BG").GetComponent<BoxCollider>().size = new Vector3 (1700f, 1500f, 0);
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPopUpOK");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
			
		} else {
			
			m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupTypeExpansion");		
			m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
			m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
			m_ptrPopupdisplay.transform.localPosition = Const.POPUP2_POSITION;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "REPAIR CONFIRMATION";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Do you want to spend the following resources to repair the room?";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").localPosition = Const.EXPANDPOPUP_POSITION;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").localPosition = Const.EXPANDPOPUP_POSITIONONE;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Reachlevel").gameObject.SetActive (false);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/Expansionlvl").gameObject.SetActive (false);
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_Cost").gameObject.SetActive (true);
			
			// The confirmation shows the raw repair cost. Unlike the expansion confirmation, it
			// reads the values from costvalues rather than from MapExpansions.
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_reserch/lbl_Research").GetComponent<UILabel>().text = costvalues.research.ToString ();
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd/lbl_Commd").GetComponent<UILabel>().text = costvalues.command.ToString ();
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_power/lbl_Power").GetComponent<UILabel>().text = costvalues.power.ToString ();
			
			m_ptrPopupdisplay.transform.FindChild ("BG").GetComponent<BoxCollider>().size = new Vector3 (1700f, 1500f, 0);
			// YES starts the repair through OnClickRepairInitate, while NO reuses OnClickExpandNo
			// from the expansion popup. Back is bound to NO.
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickRepairInitate");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").transform.FindChild("lbl_OK").GetComponent<UILabel>().text = "YES";
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickExpandNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").transform.FindChild("lbl_OK").GetComponent<UILabel>().text = "NO";
			
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		}
		
	}
	
	/// <summary>
	/// Returns true only when every holding is at least the current expansion cost; an exact match
	/// is enough. Example: research cost 500 with 500 held passes, but 499 held fails. Any single
	/// short resource makes the result false.
	/// </summary>
	public bool CheckResources ()
	{
		bool enoughResource = true;
		int currentExpPowerCost, currentExpCommandCost, currentExpResearchCost;
		int userResearchCost, userPowerCost, userCommandCost;
		// Each cost is turned into text and parsed back into an int. int.Parse throws if the
		// formatted value is not a plain integer.
		currentExpResearchCost = int.Parse (MapExpansions.GetSharedInstance().GetCurrentCost().research.ToString ());
		currentExpPowerCost = int.Parse (MapExpansions.GetSharedInstance().GetCurrentCost().power.ToString ());
		currentExpCommandCost = int.Parse (MapExpansions.GetSharedInstance().GetCurrentCost().command.ToString ());
		
		userResearchCost = HUDdisplay.g_iResearch;
		userPowerCost = HUDdisplay.g_iPower;
		userCommandCost = HUDdisplay.g_iCommand;
		if (userResearchCost < currentExpResearchCost) {
			enoughResource = false;
		}
		if (userPowerCost < currentExpPowerCost) {
			enoughResource = false;
		}
		if (userCommandCost < currentExpCommandCost) {
			enoughResource = false;
		}
		return enoughResource;
	}
	
	/// <summary>
	/// Shortfall in research for the current expansion, never negative. Example: cost 500 and 650
	/// held gives -150, which is clamped to 0. Cost 500 and 320 held gives 180.
	/// </summary>
	public int AdditionalResearchRequired ()
	{
		int currentExpResearchCost, userResearchCost, reqresarchCount;
		currentExpResearchCost = int.Parse (MapExpansions.GetSharedInstance().GetCurrentCost().research.ToString ());
		userResearchCost = HUDdisplay.g_iResearch;
		reqresarchCount = currentExpResearchCost - userResearchCost;
		if (reqresarchCount < 0) {
			reqresarchCount = 0;
		}
		
		return reqresarchCount;
	}
	
	/// <summary>
	/// Same rule for power: cost minus holding, clamped at zero.
	/// </summary>
	public int AdditionalPowerRequired ()
	{
		int currentExpPowerCost, userPowerCost, reqPowerCount;
		currentExpPowerCost = int.Parse (MapExpansions.GetSharedInstance().GetCurrentCost().power.ToString ());
		userPowerCost = HUDdisplay.g_iPower;
		reqPowerCount = currentExpPowerCost - userPowerCost;
		if (reqPowerCount < 0) {
			reqPowerCount = 0;
		}
		return reqPowerCount;
	}
	
	/// <summary>
	/// Same rule for command: cost minus holding, clamped at zero. CreatePopup uses its zero or
	/// non-zero result to position the other icons.
	/// </summary>
	public int AdditionalCommandRequired ()
	{
		int currentExpCommandCost, userCommandCost, reqCommandCount;
		currentExpCommandCost = int.Parse (MapExpansions.GetSharedInstance().GetCurrentCost().command.ToString ());
		userCommandCost = HUDdisplay.g_iCommand;
		reqCommandCount = currentExpCommandCost - userCommandCost;
		if (reqCommandCount < 0) {
			reqCommandCount = 0;
		}
		return reqCommandCount;
	}
	
	/// <summary>
	/// Builds a single-button information popup chosen by id. The level argument is used only by
	/// POPUP_ROOMLOCKED. An id that matches no branch keeps the prefab's text but still gets the
	/// generic OK handler.
	/// </summary>
	public void CreateOKpopups (int id, int level)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		// The PopupType1 prefab carries a third line in lbl_currentLevel; information popups blank
		// it so only the title and the message show.
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		// The delegate is declared once because two branches assign their own handler and return
		// early, and every other path assigns the generic handler at the end.
		EventDelegate eventDelegate;
		
		if (id == (int)POPUP_ID.POPUP_FREECREW_REQUIRED) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "FREE CREW REQUIRED";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = Const.FREE_CREW_MESSAGE;
		} else if (id == (int)POPUP_ID.POPUP_ROOMS_MAXLIMIT) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "ROOM LOCKED";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You cannot place rooms more than maximum limit!";
		} else if (id == (int)POPUP_ID.POPUP_ROOMLOCKED) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "LOCKED";
			// Example: level 12 gives "You have to reach level 12 to unlock the room."
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You have to reach level " + level.ToString () + " to unlock the room.";
		} else if (id == (int)POPUP_ID.POPUP_UNLOCKSIN_NEXTEXPANSION) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "ROOM LOCKED";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "UNLOCKS IN NEXT EXPANSION";
		} else if (id == (int)POPUP_ID.POPUP_INMISSION_OFFICER) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "OFFICER IS BUSY";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "When an Officer is busy, training and reassigning is not possible.";
		} else if (id == (int)POPUP_ID.POPUP_OFFICER_SICK) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "OFFICER IS SICK";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "When an Officer is sick, training and reassigning is not possible.";
		} else if (id == (int)POPUP_ID.POPUP_EXPAND_SHIPAREA_FOR_NOTILES) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "SORRY!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "PLEASE EXPAND GAME AREA!";
		} else if (id == (int)POPUP_ID.POPUP_OFFICER_ON_THE_WAY) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "OFFICER EN ROUTE";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "An officer is currently on their way to the assigned room.";
		} else if (id == (int)POPUP_ID.POPUP_INSUFFICIENT_RESOURCES) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = Const.INSUFFICIENT_RESOURCES;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Convert dilithium for insufficient resources.";
		} else if (id == (int)POPUP_ID.POPUP_INSUFFICIENT_HOLODECK_RESOURCES) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = Const.INSUFFICIENT_RESOURCES;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You don't have enough resouces to play this challenge.";
			// This branch binds its own OK handler and returns, so the generic OnClickOKpopup is
			// never added. Its close event,
			// EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK, takes the close path that
			// leaves drag and zoom as they are.
			eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickHolodeckChallengeInsufficientResourcesOKpopup");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
			
			return;
		} else if (id == (int)POPUP_ID.POPUP_INSUFFICIENT_ROOM_STORE_RESOURCES) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = Const.INSUFFICIENT_RESOURCES;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "You don't have enough resouces to place Room.";
		} else if (id == (int)POPUP_ID.POPUP_INSUFFICIENT_DILITHIUM) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = Const.INSUFFICIENT_DILITHIUM;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Please acquire more Dilithium from Store to proceed further.";
		} else if (id == (int)POPUP_ID.POPUP_HOLODECK_ACCEPT) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "SORRY!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Please select one challenge.";
			// Also returns early with its own handler, so this OK button is not bound to the
			// generic handler.
			eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickHolodeckSclectChallengeOKpopup");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
			
			return;
		} else if (id == (int)POPUP_ID.POPUP_INSUFFICIENT_DILITHIUM_FOR_HOLODECK) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = Const.INSUFFICIENT_DILITHIUM;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Please acquire more Dilithium from Store to unlock the Holodeck.";
		} else if (id == (int)POPUP_ID.POPUP_COMPLETED_NODE_TAP) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "Explored!";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "This node has been explored already.";
		} else if (id == (int)POPUP_ID.POPUP_ROOMCANNOT_BE_MOVED) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "ROOM CANNOT BE MOVED";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Either an Officer or Crewman is on the \n way to room. Try again later.";
		}else if (id == (int)POPUP_ID.POPUP_FULLY_TRAINED) {
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "FULLY TRAINED";
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "The selected officer is fully trained in this skill. Please selet another skill or officer.";
		}
		
		// Reached by every id except the two early returns. OnClickOKpopup's close path destroys
		// the popup and starts the 0.3 second scroll timer.
		eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOKpopup");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// Information popup with a caller-supplied title and message. It shares the generic OK handler
	/// and plays no sound.
	/// </summary>
	public void CreateComingSoonPopUp (string officerName, string message)
	{
		g_PopupExists = true;
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = officerName;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOKpopup");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// YES/NO popup for placing a room. The mainText and middleText parameters shadow the fields of
	/// the same name, so those fields are not changed here. Back is bound to NO.
	/// </summary>
	public void CreateRoomPlacePopup (string mainText, string middleText, string roomName, string roomId)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		// Stores the room id statically so PopUpAction or other code can read it through
		// GetRoomPlaceId after the click.
		m_SroomId = roomId;
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickRoomPlacePopupOK");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickRoomPlacePopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// Pack purchase confirmation. Only the POPUP_SERIESPACK_PURCHASE id sets text and binds
	/// buttons. Any other id shows whatever mainText and middleText hold from an earlier call, with
	/// no handlers.
	/// </summary>
	public void CreatePackPurchasePopUps (int id, Hashtable packInfo)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		// packInfo must contain an "order" entry whose text parses as an integer. A missing key
		// makes the Hashtable return null and ToString throw; non-numeric text makes int.Parse
		// throw. The parse runs before the id check, so this holds for every id.
		int order = int.Parse (packInfo ["order"].ToString ());
		if (id == (int)POPUP_ID.POPUP_SERIESPACK_PURCHASE) {
			mainText = "Series Pack Purchase";
			middleText = "Do you want to purchase " + packInfo ["packName"].ToString () + "?";
			// Order 1 binds the first pack's YES method and order 2 the second's. Every other
			// value, including 0, negatives and numbers above 3, binds the third pack's method.
			if (order == 1) {
				EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickFirstPackPurchaseYes");
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate1);
			} else if (order == 2) {
				EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSecondPackPurchaseYes");
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate1);
			} else {
				EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickThirdPackPurchaseYes");
				m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate1);
			}
			
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPackPurchaseNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		}
		// The labels are filled after the branch because mainText and middleText are fields set
		// inside it.
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
	}
	
	/// <summary>
	/// YES/NO confirmation for a six-hour boost that costs dil dilithium. Example: name "Lab" and
	/// dil 25 produce "...boost the Lab for 25 Dilithium?".
	/// </summary>
	public void CreateBoost6HConfirmation (string name, int dil)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		mainText = "BOOST CONFIRMATION";
		middleText = "Boost doubles the production for 6hrs. \nDo you want to boost the " + name + " for " + dil + " Dilithium?";
		
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickBoostConfirmationYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		
		
		// NO and back reuse OnClickPurchaseGalaxyShipHullNo, the same cancel method the purchase
		// popups use.
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		
		
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
	}
	
	/// <summary>
	/// YES/NO purchase and stop confirmations chosen by id. Each known id sets its text and binds
	/// its own YES method, and all of them cancel through OnClickPurchaseGalaxyShipHullNo. An
	/// unknown id leaves earlier text in the fields and binds no buttons.
	/// </summary>
	public void CreatePurchasePopUps (int id)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		if (id == (int)POPUP_ID.POPUP_PURCHASE_GALAXY_SHIPHULL) {
			mainText = "The Next Generation Purchase";
			middleText = "Do you want to purchase Next Generation Ship Hull?";
			
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		} else if (id == (int)POPUP_ID.POPUP_WRATHOFKHAN) {
			mainText = "Uniform Purchase";
			middleText = "Do you want to purchase The Wrath of Khan uniform pack?";
			
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickWrathofKhanPurchaseYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		} else if (id == (int)POPUP_ID.POPUP_NEXTGENERATION_UNIFORM) {
			mainText = "Uniform Purchase";
			
			middleText = "Do you want to purchase The Next Generation uniform pack?";
			
			// The Next Generation uniform binds the same YES method as The Wrath of Khan uniform.
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickWrathofKhanPurchaseYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		} else if (id == (int)POPUP_ID.POPUP_SERIESPACK_PURCHASE) {
			mainText = "Series Pack Purchase";
			middleText = "Do you want to purchase The Next Generation pack?";
			
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseSeriesPackYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		} else if (id == (int)POPUP_ID.POPUP_WORKSCHEDULE_STOP) {
			
			mainText = "Workschedule Stop";
			middleText = "Do you want to stop Workschedule?";
			
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickWorkscheduleStopPopupYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseGalaxyShipHullNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
		}
		// The labels are written once after the branch, from the fields just set.
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
	}
	
	/// <summary>
	/// Generic OK popup with a caller-supplied title and message. It finds GameUI by name instead
	/// of relying on Init, so it works before Init has run. It overwrites the cached panel and
	/// anchor, and later builders use those. GameObject.Find returns only active objects, so GameUI
	/// must be active.
	/// </summary>
	public void createPopUpWithTitleAndMessage (string title, string message)
	{
		g_PopupExists = true;
		
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "OK";
		// Here lbl_currentLevel is deactivated instead of having its text emptied; either way the
		// third line stays blank.
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").gameObject.SetActive (false);
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOKpopup");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// Same layout as createPopUpWithTitleAndMessage, but OK raises the low-dilithium officer
	/// handler, whose close case does not re-enable drag and zoom.
	/// </summary>
	public void CreateLessDilithiumPopUpForOfficers (string title, string message)
	{
		g_PopupExists = true;
		
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "OK";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").gameObject.SetActive (false);
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickLessDilithiumPopUpForOfficers");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// YES/NO confirmation for converting dilithium into a reward. It stores the reward name and
	/// amount in public fields for the code that handles the answer. dilithiumCost is not written
	/// to any label.
	/// </summary>
	public void LaunchRewardConversionPopup (string rewardName, int dilithiumCost, int rewards)
	{
		g_PopupExists = true;
		// The prompt sound plays only when SFX are enabled; most other builders call playSound
		// without this check.
		if (SoundManager.SharedInstance.isSFXEnable) {
			SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		}
		dilithiumConversionRewardType = rewardName;
		dilithiumConversionRewardAmount = rewards;
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "CONVERT DILITHIUM";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Are you sure you want to convert Dilithium to " + rewardName + "?";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").gameObject.SetActive (false);
		
		EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickConvertRewardPopupYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate1);
		
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickConvertRewardPopupNO");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// OK-only popup with a fixed title and a caller-supplied description. It plays a separate
	/// no-dilithium error sound instead of the prompt sound.
	/// </summary>
	public void LaunchInsufficientDilithiumPopup (string description)
	{
		g_PopupExists = true;
		
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_NoDilithiumErrorSound, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "INSUFFICIENT DILITHIUM";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = description;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").gameObject.SetActive (false);
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickInSufficientDilithiumPopupOk");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// YES/NO popup for a VIP purchase using the cached anchors, so Init must have run. Back is
	/// bound to NO.
	/// </summary>
	public void CreateVipPurchasePopUp (string mainText, string middleText)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickVIPPurchasePopupOK");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickVIPPurchasePopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// Same as the VIP purchase popup except YES calls the hire method. NO reuses the VIP purchase
	/// cancel method.
	/// </summary>
	public void CreateVipHirePopUp (string mainText, string middleText)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickVIPHirePopupOK");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickVIPPurchasePopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// YES/NO confirmation for an officer story speed-up using the cached anchors. Back is bound to
	/// NO.
	/// </summary>
	public void CreateOfficerStorySpeedupPopUp (string mainText, string middleText)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOfficerStorySpeedUpYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOfficerStorySpeedUpNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// Speed-up confirmation for the action selected by id; AssignSpeedUpEvents binds the buttons.
	/// When dilithium usage is switched off, it shows the restriction popup instead and returns
	/// before storing roomId.
	/// </summary>
	public void CreateRoomConstructionSpeedUpPopup (string mainText, string middleText, string roomName, string roomId, int id)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		
		// The confirm sound above has already played by this point, so it plays in both outcomes.
		if (!UIController.GetSharedInstance().isDilithiumUsageOn) {
			LaunchDilithiumUsageRestrictedPopup ();
			return;
		}
		
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		m_SroomId = roomId;
		// An id that AssignSpeedUpEvents does not recognise leaves both buttons unbound and
		// registers no back action.
		AssignSpeedUpEvents (id);
	}
	
	/// <summary>
	/// YES/NO popup for recruiting an officer using the cached anchors. Back is bound to NO.
	/// </summary>
	public void CreateOfficerRecruitPopup (string mainText, string middleText)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOfficerRecruitPopupOK");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOfficerRecruitPopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// YES/NO popup for a sick officer. Unlike the other builders it leaves g_PopupExists
	/// unchanged.
	/// </summary>
	public void CreateOfficerSickPopup (string mainText, string middleText)
	{
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = mainText;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = middleText;
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOfficerSickPopupOK");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOfficerSickPopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate2);
	}
	
	/// <summary>
	/// Builds the holodeck unlock popup from its own prefab at POPUP2_POSITION, showing the cost
	/// text in the command label. Its button wiring depends on the title.
	/// </summary>
	public void CreateHolodeckUnlockDilPopUp (string _title, string _message, string _cost)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupTypeUnlockHolodeck");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP2_POSITION;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = _title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = _message;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/tex_Commd/lbl_Commd").GetComponent<UILabel>().text = _cost;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		
		
		// The title is compared with a case-sensitive Equals, so only the exact text "UNLOCK
		// HOLODECK" gets YES and NO. YES calls the dilithium unlock method, while NO and back call
		// the generic OK handler.
		if (_title.Equals ("UNLOCK HOLODECK")) {
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOKpopup");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickHolodeckunlockDilYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else {
			// For any other title the popup acts as a notice: the NO label is emptied and left
			// unbound, and OK and back both call OnClickDilithiumUsagePopupOk.
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = string.Empty;
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "OK";
			
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickDilithiumUsagePopupOk");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		}
	}
	
	/// <summary>
	/// Offers three ways out of the locked holodeck: cancel, pay dilithium through the OK button,
	/// or like the game's page. It uses its own prefab and keeps the prefab's panel depth.
	/// </summary>
	public void CreateHolodeckPopup ()
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupTypeHolodeck");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		// Example: with an unlock cost of 40 the text reads "Unlock Holodeck with 40 Dilithium or
		// by Connecting to Facebook and Liking the ..." page. The same cost is repeated as the OK
		// button's label.
		string text = "Unlock Holodeck with " + RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost ().ToString () + " Dilithium or by Connecting to Facebook and Liking the \"" + Const.GAME_NAME + "\" page."; 
		
		
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = text;
		
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost ().ToString ();
		
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickOKpopup");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Cancel").GetComponent<UIButton>().onClick.Add (eventDelegate);
		
		EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickFBlike");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Like").GetComponent<UIButton>().onClick.Add (eventDelegate1);
		
		EventDelegate eventDelegate2 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickHolodeckDilithiumPurchase");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate2);
		
		
		// Back is bound to the cancel delegate. The EVENT_UNLOCKHOLODECK_WITHDILITHIUM case later
		// finds this popup by the name "PopupTypeHolodeck(Clone)", so renaming the prefab breaks
		// that lookup.
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}

	/// <summary>
	/// Builds the assignment popup in one of two modes. The start mode shows the objective,
	/// description and requirements with cheat and accept buttons. The completed mode shows a share
	/// button and a rewards button and stores the assignment's name, income and code for later
	/// reads.
	/// </summary>
	public void CreateAssignmentInitatePopup (string objective, string DescriptionText, string BottomDescriptionText, bool isComplete, Cost income, string Assgncode)
	{
		g_PopupExists = true;
		// Init runs first because the delegates below target the panel it finds, so
		// m_ptrGameObject must already be set.
		Init ();
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		// Instantiating returns a GameObject, so .gameObject gives back the same object.
		m_ptrInitiateAssignmentPopup = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/AssignmentInitiatePopup").gameObject;
		// Parented under UIController's own popup anchor, not this instance's. The close cases
		// find it under m_ptrPopupMenu by the name "AssignmentInitiatePopup(Clone)", so both must
		// resolve to the same anchor for those lookups to succeed.
		m_ptrInitiateAssignmentPopup.transform.parent = UIController.GetSharedInstance ().m_ptrPopupMenu.transform;
		m_ptrInitiateAssignmentPopup.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
		m_ptrInitiateAssignmentPopup.transform.localPosition = Vector3.zero;
		if (!isComplete) {
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Top/Text_Title").GetComponent<UILabel>().text = objective;
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Center/DescriptionText").GetComponent<UILabel>().text = "DESCRIPTION";
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Center/DescriptionData").GetComponent<UILabel>().text = DescriptionText;
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Bottom/DescriptionText").GetComponent<UILabel>().text = "REQUIREMENTS";
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Bottom/DescriptionData").GetComponent<UILabel>().text = BottomDescriptionText;
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickAssignmentInitiateCheat");
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Cheat").GetComponent<UIButton>().onClick.Add (eventDelegate);
			EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickAssignmentInitiateAccept");
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Accept").GetComponent<UIButton>().onClick.Add (eventDelegate1);
			// In start mode back is bound to the accept delegate, so pressing back accepts the
			// assignment.
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate1);
		} else {
			
			// In completed mode the cheat button becomes SHARE and the accept button becomes
			// REWARDS; both labels are set to font size 36.
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Top/Text_Title").GetComponent<UILabel>().text = "ASSIGNMENT COMPLETE";
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Center/DescriptionText").GetComponent<UILabel>().text = objective;
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Center/DescriptionData").GetComponent<UILabel>().text = DescriptionText;
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Bottom/DescriptionText").GetComponent<UILabel>().text = string.Empty;
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Bottom/DescriptionData").GetComponent<UILabel>().text = string.Empty;
			
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Cheat/Text_Cheat").GetComponent<UILabel>().text = "SHARE";
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Cheat/Text_Cheat").GetComponent<UILabel>().fontSize = 36;
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Accept/Text_Enagage").GetComponent<UILabel>().text = "REWARDS";
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Accept/Text_Enagage").GetComponent<UILabel>().fontSize = 36;
			// While the ship tutorial runs, the share button's collider is disabled so it cannot
			// be tapped. The same collider is disabled again further down.
			if (MainDriver.g_bIsShipTutorialRunning) {
				m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Cheat").GetComponent<BoxCollider>().enabled = false;
			}
			
			
			EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickAssignmentInitiateShare");
			
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Cheat").GetComponent<UIButton>().onClick.Add (eventDelegate);
			
			EventDelegate eventDelegate1 = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickAssignmentInitiateRewards");
			m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Accept").GetComponent<UIButton>().onClick.Add (eventDelegate1);
			
			// The statics are written only in this branch, so GetAssignmentName and the other
			// getters keep the last completed assignment's values across start-mode popups.
			assignmentName = objective;
			assignmentIncome = income;
			AssignCode = Assgncode;		
			
			// Back is bound to REWARDS, so pressing back collects the rewards.
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate1);
			
			if (MainDriver.g_bIsShipTutorialRunning) {
				m_ptrInitiateAssignmentPopup.transform.FindChild ("Right/btn_Cheat").collider.enabled = false;
			}
		}
	}

	
	/// <summary>
	/// OK popup explaining that dilithium use is switched off. It finds GameUI itself, so it can
	/// run without Init. It is also the EVENT_DILITHIUM_USAGE_RESTRICTED handler and the early exit
	/// of CreateRoomConstructionSpeedUpPopup.
	/// </summary>
	public void LaunchDilithiumUsageRestrictedPopup ()
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "OK";
		// ToUpper turns the lowercase literal into the title "DILITHIUM USAGE RESTRICTED".
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = ("dilithium usage restricted").ToUpper ();
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Please enable the Dilithium usage in Menu --> Settings";
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickDilithiumUsagePopupOk");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// YES/NO warning before deleting a screenshot. It finds GameUI itself. Back is bound to NO,
	/// and both answers close through the common path that re-enables drag and zoom.
	/// </summary>
	public void LaunchScreenShotDeletionConfirmation ()
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "Yes";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "warning".ToUpper ();
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Do you want to delete this image?";
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickScreenShotDeletionPopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickScreenShotDeletionPopupYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	/// <summary>
	/// OK notice for a quick task that cannot run. It reuses the dilithium-usage OK method for its
	/// button and for back.
	/// </summary>
	public void LaunchQuickTaskRoomUnavailablePopup (string roomName)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "OK";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = ("Cannot Complete Quick Task").ToUpper ();
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		// Example: roomName "Lab" gives "Lab rooms are either busy/damaged/ready to
		// collect/assigned crew is sick. Please try once they are available.", with a line break
		// before "available".
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = roomName + " rooms are either busy/damaged/ready to collect/assigned crew is sick. Please try once they are\navailable.";
		EventDelegate eventDelegate = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickDilithiumUsagePopupOk");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegate);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegate);
	}
	
	/// <summary>
	/// YES/NO prompt for saving a captured photo to the gallery. It plays no sound, sets the static
	/// screenshot flag, and renames the instance "Confirmation PopUp".
	/// </summary>
	public void CreateSnapShotSaveConfirmationPopUp ()
	{
		g_PopupExists = true;
		g_bScreenShopPopupCreated = true;
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		// The instance gets the same name as the sector unlock confirmation. Code that finds
		// popups by name cannot tell the two apart.
		m_ptrPopupdisplay.name = "Confirmation PopUp";
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "Captured Photo";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = "Do you want to save this image to the ship's gallery?";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().enabled = false;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickScreenShotPopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickScreenShotPopupYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	/// <summary>
	/// YES/NO confirmation for unlocking a sector, with a caller-supplied description. Its YES and
	/// NO events close it without re-enabling drag and zoom.
	/// </summary>
	public void CreateUnlockSectorConfirmationPopUp (string description)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		// The fixed name lets the popup be found by name instead of by the "(Clone)" suffix.
		m_ptrPopupdisplay.name = "Confirmation PopUp";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "CONFIRMATION";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = description;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().enabled = false;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSectorUnlockPopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSectorUnlockPopupYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	/// <summary>
	/// YES/NO confirmation for speeding up a sector unlock. It is named "Unlock Confirmation PopUp"
	/// so it differs from the plain sector confirmation.
	/// </summary>
	public void UnlockingSectorSpeedUpConfirmationPopUp (string description)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupMenuPanel = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
		m_ptrPopupMenu = m_ptrPopupMenuPanel.transform.FindChild ("Anchor - Center").gameObject;
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.name = "Unlock Confirmation PopUp";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = "CONFIRMATION";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = description;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().enabled = false;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = "YES";
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = "NO";
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickUnlockingSectorSpeedUpPopupNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickUnlockingSectorSpeedUpPopupYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	// Native FB, Twitter Library integration Code
	
	public void faceboockNativePopup (string title, string message, string positiveAction, string negativeAction)
	{
		
		// YES/NO popup that asks about connecting to Facebook, with button labels supplied by the
		// caller. YES is handled by the EVENT_FACEBOOK_POPUP_YES case, which logs in or shares
		// depending on where the request came from. NO and back close it.
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickConnectFacebookYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickConnectFacebookNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	/// <summary>
	/// YES/NO popup for Twitter with caller-supplied labels. YES is handled by the
	/// EVENT_TWITTER_POPUP_YES case, which posts only when the internet is available.
	/// </summary>
	public void twitterNativePopup (string title, string message, string positiveAction, string negativeAction)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickConnectTwitterYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickConnectTwitterNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	/// <summary>
	/// Single-action popup: the negative label is written but Btn_Empty gets no handler. Callers in
	/// this class pass string.Empty for it. OK and back both close through the default OK event.
	/// </summary>
	public void okNativePopup (string title, string message, string positiveAction, string negativeAction)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickDefaultPopUpOk");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateOK);
	}
	
	/// <summary>
	/// YES/NO quit prompt. YES closes the popup and re-enables drag and zoom, while NO only closes
	/// it. Back is bound to NO.
	/// </summary>
	public void quitGameNativePopup (string title, string message, string positiveAction, string negativeAction)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickQuitGamePopUpYes");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickQuitGamePopUpNo");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}
	
	/// <summary>
	/// Same single-action layout as okNativePopup, but OK raises the Facebook-like OK event.
	/// </summary>
	public void okNativePopupForFBLike (string title, string message, string positiveAction, string negativeAction)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickFBLikePopUpOk");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateOK);
	}
	
	/// <summary>
	/// Same single-action layout again; OK raises EVENT_NO_NETWORK, which closes the popup through
	/// the social close path.
	/// </summary>
	public void okNativeNoInternetPopup (string title, string message, string positiveAction, string negativeAction)
	{
		g_PopupExists = true;
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrPopupdisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrPopupdisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrPopupdisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrPopupdisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrPopupdisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegateOk = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickNoInternetPopUpOk");
		m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOk);
		
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateOk);
	}
	
	/// <summary>
	/// YES/NO tutorial alert stored in m_ptrTutorialPopUpDisplay, so it can appear over a popup
	/// held in m_ptrPopupdisplay. It sets both flags and quiets or hides running effects before it
	/// is shown.
	/// </summary>
	public void TutorialAlertForBackButton (string title, string message, string positiveAction, string negativeAction)
	{
		g_PopupExists = true;
		g_BackBtnTutorialPopupExists = true;
		// Sounds are stopped only when the challenge intro panel exists and is active; the null
		// test must come first because activeSelf would throw on a missing panel.
		if (ChallengeIntroPopUp.GetSharedInstance().m_ptrInitiateIntroChallengePanel != null
			&& ChallengeIntroPopUp.GetSharedInstance().m_ptrInitiateIntroChallengePanel.activeSelf) {
			SoundManager.SharedInstance.StopAllSounds ();
		}
		// No null check is made here, so UIController's away-mission character selection panel
		// must always be assigned when this runs.
		if (UIController.GetSharedInstance ().m_ptrAwayMissionCharacterSelectionPanel.activeSelf) {
			UIController.GetSharedInstance ().m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild ("GuestAnimation").gameObject.SetActive (false);
		}
		// The prompt sound is played after StopAllSounds, so it is still heard when the challenge
		// intro cleared other sounds.
		SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1f, false);
		m_ptrTutorialPopUpDisplay = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/PopUps/PopupType1");		
		m_ptrTutorialPopUpDisplay.transform.parent = m_ptrPopupMenu.transform;
		m_ptrTutorialPopUpDisplay.transform.localScale = Const.POPUP_SCALE;
		m_ptrTutorialPopUpDisplay.transform.localPosition = Const.POPUP1_POSITION;
		m_ptrTutorialPopUpDisplay.GetComponent<UIPanel>().depth = popupDepth;
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty/lbl_OK").GetComponent<UILabel>().text = negativeAction;
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok/lbl_OK").GetComponent<UILabel>().text = positiveAction;
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text = title;
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_currentLevel").GetComponent<UILabel>().text = string.Empty;
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text = message;
		
		EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickTutorialPopUpYes");
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
		
		EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickTutorialPopUpNo");
		m_ptrTutorialPopUpDisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
		// Back is bound to NO; both answers destroy only the tutorial popup and clear both flags.
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
	}

    /// <summary>
    /// Returns the income of the last completed assignment, or null if no completed popup has been
    /// built since the class was loaded.
    /// </summary>
    public static Cost GetassignmentIncomevalue(){
		return assignmentIncome;
    }

    /// <summary>
    /// Returns the code stored by the last completed assignment popup.
    /// </summary>
    public static string GetassignmentCompletedCode(){
        return AssignCode;
    }
    
	/// <summary>
	/// Returns the id stored by the last room place or room speed-up popup.
	/// </summary>
	public static string GetRoomPlaceId ()
	{
		return m_SroomId;
	}

	/// <summary>
	/// Returns the objective text of the last completed assignment.
	/// </summary>
	public static string GetAssignmentName(){
		return assignmentName;
	}
	
	/// <summary>
	/// Closes the right popup for each registered event. Most cases destroy m_ptrPopupdisplay and
	/// clear g_PopupExists. They differ in extra work: re-enabling drag and zoom (always, only
	/// outside away missions, or only in the main menu), restoring the back delegate for the
	/// current UI state, starting the 0.3 second scroll timer, or raising a follow-up event.
	/// </summary>
	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type) {
		// Drag and zoom come back only when no away mission is active, so an away-mission screen
		// stays locked after the popup closes.
		case EventId.EVENT_POPUPPANEL_CLICKOK:
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;

			if (AwayMissionControl.SharedInstance ().GetCurrentAwayMission () == null) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_DRAGANDZOOM);
			}
			break;
		case EventId.EVENT_POPUP_SHOW:
			
			break;
		case EventId.EVENT_UNLOCKHOLODECK_WITHDILITHIUM:
			// Restores the back-button action of the current UI state before removing the holodeck
			// popup by its clone name. This case leaves drag and zoom as they are.
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (UIController.GetSharedInstance ().GetCurrentDelegateState (UIController.GetSharedInstance ().GetCurrentUIState ()));
			if (m_ptrPopupMenu.transform.FindChild ("PopupTypeHolodeck(Clone)") != null) {
				GameObject.Destroy (m_ptrPopupMenu.transform.FindChild ("PopupTypeHolodeck(Clone)").gameObject);
				
			}
			
			g_PopupExists = false;
			break;
		case EventId.EVENT_DILITHIUM_ROLL_BACK:
			// A dilithium rollback removes the assignment popup and also hides the assignments
			// panel if it is open.
			if (m_ptrPopupMenu.transform.FindChild ("AssignmentInitiatePopup(Clone)") != null) {
				GameObject.Destroy (m_ptrPopupMenu.transform.FindChild ("AssignmentInitiatePopup(Clone)").gameObject);
			}
			if (UIController.GetSharedInstance ().m_ptrAssignmentsPanel.activeSelf) {
				UIController.GetSharedInstance ().m_ptrAssignmentsPanel.SetActive (false);
			}
			g_PopupExists = false;
			break;
		// The three assignment answers only remove the assignment popup by name; they do not touch
		// m_ptrPopupdisplay.
		case EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK:
		case EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK:
		case EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY:
			if (m_ptrPopupMenu.transform.FindChild ("AssignmentInitiatePopup(Clone)") != null) {
				GameObject.Destroy (m_ptrPopupMenu.transform.FindChild ("AssignmentInitiatePopup(Clone)").gameObject);
			}
			g_PopupExists = false;
			break;
			
		// The case labels up to the destroy call share one body; C# allows empty labels to stack.
		// Every one of these destroys m_ptrPopupdisplay and re-enables drag and zoom without
		// checking for an away mission.
		case EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES:
		case EventId.EVENT_HEALCREWPOPUP_CLICKNO:
		case EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_NO:
		case EventId.EVENT_PURCHASEOFFICER_SPEEDUPPOPUP_YES:
		case EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_NO:
		case EventId.EVENT_EXPLORATIONSPEEDUP_POPUPCLICK_YES:
		case EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKYES:
		case EventId.EVENT_GALAXYSHIPHULLPURCHASE_POPUPCLICKNO:
		case EventId.EVENT_WRATHOFKHAN_PURCHASEPOPUP_CLICKYES:
		case EventId.EVENT_NEXTGENERATION_PURCHASEPOPUP_CLICKYES:
		case EventId.EVENT_SERIESPACKPURCHASE_CLICKYES:
		case EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES:
		case EventId.EVENT_INSUFFICIENT_DILITHIUM_OK:
		case EventId.EVENT_INITIATE_MAPEXPANSION:
			
		case EventId.EVENT_DESTROY_POPUP:
		case EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALSPEEDUP:
			
		case EventId.EVENT_BOOST_ONCLICK:
			
		case EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES:
		case EventId.EVENT_PACK_PURCHASE_POPUPCLICKNO:
			
		case EventId.EVENT_ROOMREPAIRING_SPEEDUP:
		case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
		case EventId.EVENT_ROOMTRAINING_SPEEPUP:
		case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
		case EventId.EVENT_SCREENSHOT_SAVE_YES:
		case EventId.EVENT_SCREENSHOT_SAVE_NO:
		case EventId.EVENT_SCREENSHOT_DELETE_YES:
		case EventId.EVENT_SCREENSHOT_DELETE_NO:
		case EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKYES:
		case EventId.EVENT_INSTANTHEAL_OFFICERS_CLICKNO:
		case EventId.EVENT_INSTANTHEAL_CLICKYES:
		case EventId.EVENT_INITIATE_ROOMREPAIR:
			
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_DRAGANDZOOM);
			break;
		// Social and system answers: same body as the group above, kept as a separate list.
		case EventId.EVENT_FACEBOOK_POPUP_NO:
		case EventId.EVENT_TWITTER_POP_NO:
		case EventId.EVENT_NO_NETWORK:
		case EventId.EVENT_DEFAULT_POPUP_OK:
		case EventId.EVENT_QUIT_GAME_POPUP_YES:
		case EventId.EVENT_FB_LIKE_POPUP_OK:
			
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_DRAGANDZOOM);
			break;
		// Closes the Twitter prompt and then either posts or, without internet, shows the
		// no-network popup. That popup is built on UIController's shared popup instance after its
		// root is assigned and Init runs, because builders need the cached anchors.
		case EventId.EVENT_TWITTER_POPUP_YES:
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			Debug.Log ("TW Yes");
			
			if (!Utility.isInternetAvailable ()) {
				UIController.GetSharedInstance ().GetPopupSharedInstance ().m_ptrGameObject = UIController.GetSharedInstance ().ptrUIGameObject;
				UIController.GetSharedInstance ().GetPopupSharedInstance ().Init ();
				UIController.GetSharedInstance ().GetPopupSharedInstance ().okNativePopup (Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
			} else {
				ST_Twitter.getInstance ().postwithTwitterWeb ();
			}
			
			break;
		// Drag and zoom are re-enabled only in the main menu state. Then, if the request came from
		// the Facebook button, this logs in when online or shows the no-network popup when
		// offline. Otherwise it raises the share-image event when online and does nothing further
		// when offline.
		case EventId.EVENT_FACEBOOK_POPUP_YES:
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			if (UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.MainMenu) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_DRAGANDZOOM);
			}
			Debug.Log ("FB Yes");
			
			if (MenuSocialScreen.GetIsFromFacebookButton ()) {
				Debug.Log ("FB Loging.....2");
				if (Utility.isInternetAvailable ()) {
					Debug.Log ("FB Loging.....3");
					ST_FB.getInstance ().login ();
				} else {
					UIController.GetSharedInstance ().GetPopupSharedInstance ().m_ptrGameObject = UIController.GetSharedInstance ().ptrUIGameObject;
					UIController.GetSharedInstance ().GetPopupSharedInstance ().Init ();
					UIController.GetSharedInstance ().GetPopupSharedInstance ().okNativePopup (Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
				}
			} else if (!MenuSocialScreen.GetIsFromFacebookButton () && Utility.isInternetAvailable ()) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_FB_SHARE_IMAGE);
			}
			
			
			break;
		// Declining to quit closes the popup but leaves drag and zoom and the back delegate
		// unchanged.
		case EventId.EVENT_QUIT_GAME_POPUP_NO:
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			break;
		// Destroys only the tutorial popup, so any general popup underneath stays open, and clears
		// both the general flag and the tutorial flag.
		case EventId.EVENT_TUTORIAL_ALERT_POPUP_YES:
		case EventId.EVENT_TUTORIAL_ALERT_POPUP_NO:
			GameObject.Destroy (m_ptrTutorialPopUpDisplay);
			g_PopupExists = false;
			g_BackBtnTutorialPopupExists = false;
			break;
		// These answers close the popup without re-enabling drag and zoom or starting the scroll
		// timer.
		case EventId.EVENT_VIP_PURCHASE_POPUPPANEL_CLICK_NO:
		case EventId.EVENT_LESS_DILITHIUM_POPUP_FOR_OFFICERS:
		case EventId.EVENT_UNLOCK_SECTOR_YES:
		case EventId.EVENT_UNLOCK_SECTOR_NO:
		case EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES:
		case EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO:
		case EventId.EVENT_HOLODECK_SELECT_CHALLENGEPOPUP_OK:
		case EventId.EVENT_HOLODECK_CHALLENGE_INSUFFICIENT_RESOURCEPOPUP_OK:
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			break;
		// Restores the current UI state's back action, closes the popup and raises EVENT_FB_LIKE,
		// then calls EnableExplorationFreeCrewAssignmentsButtons with false.
		case EventId.EVENT_HOLODECK_FB_LIKE:
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (UIController.GetSharedInstance ().GetCurrentDelegateState (UIController.GetSharedInstance ().GetCurrentUIState ()));
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_FB_LIKE);
			UIController.GetSharedInstance ().EnableExplorationFreeCrewAssignmentsButtons (false);
			break;
		// Besides closing, starts a 0.3 second timer; when EVENT_TIMER_DESTROYED later carries
		// that timer, the scroll colliders are switched back on. Drag and zoom return only outside
		// away missions.
		case EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKNO:
		case EventId.EVENT_ROOM_CONSTRUCTION_SPEEDUPPOPUP_CLICKNO:
		case EventId.EVENT_OKPOPUP_CLICKOK:
			GameObject.Destroy (m_ptrPopupdisplay);
			m_Itimer = TimerController.SharedInstance ().AddTimer (0.3f, Const.NOTIFICATION_TYPE.NONE, null);
			g_PopupExists = false;
			if (AwayMissionControl.SharedInstance ().GetCurrentAwayMission () == null) {
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ENABLE_DRAGANDZOOM);
			}
			break;
		// Skipped when no general popup is held. Otherwise it closes the popup and starts the
		// scroll timer, then checks the unlock cost. If the cost exceeds the dilithium held and
		// the page is not liked, it shows the insufficient-dilithium popup. If not, it raises
		// EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK.
		case EventId.EVENT_UNLOCKHOLODECK_CLICKYES:
			if (null != m_ptrPopupdisplay) {
				UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (UIController.GetSharedInstance ().GetCurrentDelegateState (UIController.GetSharedInstance ().GetCurrentUIState ()));
				GameObject.Destroy (m_ptrPopupdisplay);
				m_Itimer = TimerController.SharedInstance ().AddTimer (0.3f, Const.NOTIFICATION_TYPE.NONE, null);
				g_PopupExists = false;
				int holoDeckcost = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost ();
				// Example: cost 50 with 30 dilithium and no like shows the insufficient popup. The
				// same balance with a like proceeds, and exactly 50 dilithium proceeds because 50
				// > 50 is false.
				if (holoDeckcost > HUDdisplay.g_iDilithium && !ST_FB.getInstance().CheckLike()) {

					// Records whether the holodeck prompt came from the room store or from room
					// info, so that later code can tell where it came from. These flags are set
					// only on the insufficient path.
					if (UIController.GetSharedInstance ().isRoomStore || UIController.GetSharedInstance ().isRoomInfo) {
						UIController.GetSharedInstance ().isFromHolodeckPopUp = true;
						if (UIController.GetSharedInstance ().isRoomStore) {
							UIController.GetSharedInstance ().isFromRoomStore = true;
							UIController.GetSharedInstance ().isFromRoomInfo = false;
						}
						if (UIController.GetSharedInstance ().isRoomInfo) {
							UIController.GetSharedInstance ().isFromRoomStore = false;
							UIController.GetSharedInstance ().isFromRoomInfo = true;
						}
						
					}
					// Unity destroys objects at the end of the frame. m_ptrPopupdisplay is
					// reassigned to the new popup here, so the earlier Destroy call does not
					// remove it.
					CreateOKpopups ((int)POPUP_ID.POPUP_INSUFFICIENT_DILITHIUM_FOR_HOLODECK, 0);
				} else {
					EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK);
				}
			}
			break;
		case EventId.EVENT_TIMER_DESTROYED:
			// data must be a Timer or null, or the cast throws. The reference comparison ignores
			// timers started elsewhere.
			if ((Timer)data == m_Itimer) {
				UIController.EnableScrollColliders(true);
				
				m_Itimer = null;
			}
			break;
			
		// Closes the conversion prompt and raises the success-popup event. The conversion itself
		// is left to whatever handles that event.
		case EventId.EVENT_CONVERT_REWARD_YES:
			
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			EventHandler.SharedInstance ().TriggerEvent(EventId.EVENT_CREATE_RESOURCE_CONVERSION_SUCCESS_POPUP);
			
			break;
		// Declining calls HUDdisplay.ConvertDilithium with false before closing. It plays the
		// confirm sound even though the popup closes.
		case EventId.EVENT_CONVERT_REWARD_NO:
			SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false);
			HUDdisplay.ConvertDilithium (false);
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
			break;
		// Opens the restriction popup on request from other code.
		case EventId.EVENT_DILITHIUM_USAGE_RESTRICTED:
			LaunchDilithiumUsageRestrictedPopup ();
			break;
		}
	}
	
	/// <summary>
	/// Unsubscribes from every event and clears the flag, but destroys no popup objects. Call
	/// DestroyPopup or DestroyAssignmentInitiatePopup first if one is open.
	/// </summary>
	public void Destroy ()
	{
		UnRegisterEvents ();
		g_PopupExists = false;
	}
	
	/// <summary>
	/// Destroys the assignment popup held in the field and clears the flag.
	/// </summary>
	public void DestroyAssignmentInitiatePopup ()
	{
		GameObject.Destroy (m_ptrInitiateAssignmentPopup);
		g_PopupExists = false;
	}
	
	/// <summary>
	/// Does nothing when no general popup is held or it is already destroyed; Unity's null check
	/// treats a destroyed object as null.
	/// </summary>
	public void DestroyPopup ()
	{
		if (m_ptrPopupdisplay != null) {
			GameObject.Destroy (m_ptrPopupdisplay);
			g_PopupExists = false;
		}
	}
	
	/// <summary>
	/// Binds YES, NO and back for a speed-up popup by the POPUP_ID value: 0 construction, 1
	/// training, 2 upgrading, 3 exploration, 4 repairing, 5 officer purchase, 12 instant heal, 13
	/// officer instant heal, 17 crew heal. Other ids bind nothing. Every branch binds back to its
	/// NO method.
	/// </summary>
	void AssignSpeedUpEvents (int id)
	{
		// Construction, training, upgrading, instant heal and repairing all cancel through
		// OnClickSpeedUppopUpNo and differ only in their YES method.
		if (id == 0) {
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSpeedUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSpeedUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 1) {
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickTrainingSpeedUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSpeedUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 2) {
			// Upgrading alone calls DisableCollidersforTiles with true before binding its buttons.
			UIController.GetSharedInstance ().DisableCollidersforTiles (true);
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickUpgradingSpeedUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSpeedUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 3) {
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickExplorationSpeedUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			// Exploration has its own NO method instead of the shared one.
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickExplorationSpeedUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 12) {
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickInstantHealyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSpeedUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 13) {
			// Officer instant heal has its own YES and NO methods.
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickInstantHealOfficerYes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickInstantHealOfficerNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 4) {
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickRepairingSpeedUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickSpeedUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 5) {
			// Officer purchase uses its own YES and NO methods.
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseSpeedUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickPurchaseSpeedUppopUpno");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		} else if (id == 17) {
			// Crew heal speed-up uses its own YES and NO methods and binds back to NO like the
			// other branches.
			EventDelegate eventDelegateOK = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickHealCrewSpeedUpUppopUpyes");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Ok").GetComponent<UIButton>().onClick.Add (eventDelegateOK);
			EventDelegate eventDelegateNo = new EventDelegate (m_ptrPopupMenuPanel.GetComponent<PopUpAction>(), "OnClickHealCrewSpeedUpUppopUpNo");
			m_ptrPopupdisplay.transform.FindChild ("InsufficientFund_Center/Btn_Empty").GetComponent<UIButton>().onClick.Add (eventDelegateNo);
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (eventDelegateNo);
		}
	}
}
