using UnityEngine;

/// <summary>
/// UIController.
/// </summary>
public partial class UIController : IEventListener
{
    /// <summary>
    /// Chkany screen visible.
    /// </summary>
    public bool ChkanyScreenVisible()
    {
        // The result starts false and becomes true only inside both checks below, so every other
        // path reports that no screen is open.
        bool lbReturn = false;
        // Any one open panel from this list makes the check succeed. A panel left out of the list
        // never counts, so a new screen that should block the game has to be added here.
        // activeSelf reads only the object's own active flag, so a panel switched on under an
        // inactive parent still counts as open. The || stops at the first open panel, and the
        // fields after it are not read in that call. Each field is dereferenced whenever the
        // panels before it are all closed, so every one must be assigned before this runs.
        if (m_ptrHolodeckRoommenuPanel.gameObject.activeSelf ||
            m_ptrNoOfficersPanel.gameObject.activeSelf ||
            m_ptrFederationRoom.gameObject.activeSelf ||
            m_ptrStarBase.gameObject.activeSelf ||
            m_ptrCredits.gameObject.activeSelf ||
            m_ptrCommandPanel.gameObject.activeSelf ||
            m_ptrResearchPanel.gameObject.activeSelf ||
            m_ptrPowerPanel.gameObject.activeSelf ||
            m_ptrDilithiumPanel.gameObject.activeSelf ||
            m_ptrMenu.gameObject.activeSelf || 
            m_ptrMenuSettings.gameObject.activeSelf ||
        m_ptrOfficersScreen.gameObject.activeSelf ||
        m_ptrGallery.gameObject.activeSelf ||
        m_ptrRoomDestructionCrewQuarter.gameObject.activeSelf ||
        m_ptrRoomDestructionPanel.gameObject.activeSelf||
        m_ptrStorePanel.gameObject.activeSelf ||
        m_ptrOfficerTrainingInfoPanel.gameObject.activeSelf||
        m_ptrRoomScreenInfo.gameObject.activeSelf ||
        m_ptrContactUs.gameObject.activeSelf ||
        m_ptrNotificationsPanel.gameObject.activeSelf||
        m_ptrAchievementPanel.gameObject.activeSelf ||
        m_ptrMenuSocial.gameObject.activeSelf||
        m_ptrSendMessagePanel.gameObject.activeSelf||
        m_ptrShipPanel.gameObject.activeSelf||
        m_ptrOriginalSeriesShipInfo.gameObject.activeSelf ||
        m_ptrShipseriesScreen.gameObject.activeSelf||
        m_ptrUniformsPanel.gameObject.activeSelf ||
        m_ptrNextGenerationShipInfo.gameObject.activeSelf ||
        m_ptrVIPofficersPanel.gameObject.activeSelf ||
        m_ptrNextGenerationScreen.gameObject.activeSelf ||
		m_ptrAwayMissionCharacterSelectionPanel.gameObject.activeSelf||
        m_ptrOfficerTrainingPanel.gameObject.activeSelf ||
        m_ptrSickOfficersPanel.gameObject.activeSelf ||
        m_ptrOfficersInfoPanel.gameObject.activeSelf)
        {
            // While the ship tutorial runs, this always returns false even if panels are open.
            // Callers therefore treat the game as having no menu up during the tutorial.
            if (!MainDriver.g_bIsShipTutorialRunning)
            {
                lbReturn = true;
            }
        }
        // False means either that no listed panel is active or that the ship tutorial is running,
        // and callers cannot tell which.
        return lbReturn;
    }
    /// <summary>
    /// Called by the HUD's video-ad button just before it raises EVENT_PLAY_VIDEO_ADS, whose
    /// listeners choose and play the ad; the UI itself has nothing to change first.
    /// </summary>
    public void PlayVidAd()
    {
    }
    /// <summary>
    /// E UI state.
    /// </summary>
    public enum EUIState
    {
        /// <summary>
        /// The none.
        /// </summary>
        None = -1,
        /// <summary>
        /// The main menu.
        /// </summary>
        MainMenu = 0,
        /// <summary>
        /// Names the callers use for the main ship view.
        /// </summary>
        GameBoard = MainMenu, MainGameUI = MainMenu, MainView = MainMenu, Normal = MainMenu, InvalidSettings = MainMenu,
        /// <summary>
        /// The mini game menu.
        /// </summary>
        MiniGameMenu,
        /// <summary>
        /// The game hud.
        /// </summary>
        GameHud,
        /// <summary>
        /// The story.
        /// </summary>
        Story,
        /// <summary>
        /// The challenge.
        /// </summary>
        Challenge,
        /// <summary>
        /// The challenge_ starfleet.
        /// </summary>
        Challenge_Starfleet,
        /// <summary>
        /// The challenge old.
        /// </summary>
        ChallengeOld,
        /// <summary>
        /// The challenge old_ starfleet.
        /// </summary>
        ChallengeOld_Starfleet,
        /// <summary>
        /// The challenge redalert.
        /// </summary>
        ChallengeRedalert,
        /// <summary>
        /// The room move menu.
        /// </summary>
        RoomMoveMenu,
        /// <summary>
        /// The construct room menu.
        /// </summary>
        ConstructRoomMenu,
        /// <summary>
        /// The empty room click menu.
        /// </summary>
        EmptyRoomClickMenu,
        /// <summary>
        /// The challenge sucess.
        /// </summary>
        ChallengeSucess,
        /// <summary>
        /// The pop up menu.
        /// </summary>
        PopUpMenu,
        /// <summary>
        /// The speed up popup.
        /// </summary>
        SpeedUpPopup,
        /// <summary>
        /// The store.
        /// </summary>
        Store,
        /// <summary>
        /// The exploration map.
        /// </summary>
        ExplorationMap,
        /// <summary>
        /// The help screen.
        /// </summary>
        HelpScreen,
        /// <summary>
        /// The static rooms menu.
        /// </summary>
        StaticRoomsMenu,
        /// <summary>
        /// The teleporting screen.
        /// </summary>
        TeleportingScreen,
        /// <summary>
        /// The officers screen.
        /// </summary>
        OfficersScreen,
        /// <summary>
        /// The no officers screen.
        /// </summary>
        NoOfficersScreen,
        /// <summary>
        /// The officer button click.
        /// </summary>
        OfficerButtonClick,
        /// <summary>
        /// The VIP purchase button click.
        /// </summary>
        VIPPurchaseButtonClick,
        /// <summary>
        /// The sick officers screen.
        /// </summary>
        SickOfficersScreen,
        /// <summary>
        /// The notifications.
        /// </summary>
        Notifications,
        /// <summary>
        /// The send message.
        /// </summary>
        SendMessage,
        /// <summary>
        /// The credits.
        /// </summary>
        Credits,
        /// <summary>
        /// The contact us.
        /// </summary>
        ContactUs,
        /// <summary>
        /// The ships screen.
        /// </summary>
        ShipsScreen,
        /// <summary>
        /// The assignments screen.
        /// </summary>
        AssignmentsScreen,
        /// <summary>
        /// The room screen info.
        /// </summary>
        RoomScreenInfo,
        /// <summary>
        /// The officer train screen info.
        /// </summary>
        OfficerTrainScreenInfo,
        /// <summary>
        /// The officer training screen.
        /// </summary>
        OfficerTrainingScreen,
        /// <summary>
        /// The deconstruction screen.
        /// </summary>
        DeconstructionScreen,
        /// <summary>
        /// The deconstruction screen for crew.
        /// </summary>
        DeconstructionScreenForCrew,
        /// <summary>
        /// The deconstruction screen for work schedule.
        /// </summary>
        DeconstructionScreenForWorkSchedule,
        /// <summary>
        /// The special room screen info.
        /// </summary>
        SpecialRoomScreenInfo,
        /// <summary>
        /// The settings.
        /// </summary>
        Settings,
        /// <summary>
        /// The pause.
        /// </summary>
        Pause,
        /// <summary>
        /// The game over.
        /// </summary>
        GameOver,
        /// <summary>
        /// The menu social.
        /// </summary>
        MenuSocial,
        /// <summary>
        /// The gallery.
        /// </summary>
        Gallery,
        /// <summary>
        /// The gallery_ image click.
        /// </summary>
        Gallery_ImageClick,
        /// <summary>
        /// The achievement screen.
        /// </summary>
        AchievementScreen,
        /// <summary>
        /// The achievement screen exit.
        /// </summary>
        AchievementScreenExit,
        /// <summary>
        /// The challenge BG menu.
        /// </summary>
        ChallengeBGMenu,
        /// <summary>
        /// The command menu.
        /// </summary>
        CommandMenu,
        /// <summary>
        /// The research menu.
        /// </summary>
        ResearchMenu,
        /// <summary>
        /// The holodeck room menu.
        /// </summary>
        HolodeckRoomMenu,
        /// <summary>
        /// The ship series screen.
        /// </summary>
        ShipSeriesScreen,
        /// <summary>
        /// The uniforms screen.
        /// </summary>
        UniformsScreen,
        /// <summary>
        /// The recruit screen.
        /// </summary>
        RecruitScreen,
        /// <summary>
        /// The sick officer info screen.
        /// </summary>
        SickOfficerInfoScreen,
        /// <summary>
        /// The exploration probe.
        /// </summary>
        ExplorationProbe,
        /// <summary>
        /// The exploration startexplored.
        /// </summary>
        ExplorationStartexplored,
        /// <summary>
        /// The exploration mission ready.
        /// </summary>
        ExplorationMissionReady,
        /// <summary>
        /// The exploration system completed.
        /// </summary>
        ExplorationSystemCompleted,
        /// <summary>
        /// The power menu.
        /// </summary>
        PowerMenu,
        /// <summary>
        /// The menu.
        /// </summary>
        Menu,
        /// <summary>
        /// The menu settings screen.
        /// </summary>
        MenuSettingsScreen,
        /// <summary>
        /// The dilithium menu.
        /// </summary>
        DilithiumMenu,
        /// <summary>
        /// The away mission character selection screen.
        /// </summary>
        AwayMissionCharacterSelectionScreen,
        /// <summary>
        /// The hide.
        /// </summary>
        Hide,
        /// <summary>
        /// The mission info screen.
        /// </summary>
        MissionInfoScreen,
        /// <summary>
        /// The next generation ship info screen.
        /// </summary>
        NextGenerationShipInfoScreen,
        /// <summary>
        /// The original series ship info screen.
        /// </summary>
        OriginalSeriesShipInfoScreen,
        /// <summary>
        /// The officer story info screen.
        /// </summary>
        OfficerStoryInfoScreen,
        /// <summary>
        /// The VIP officers screen.
        /// </summary>
        VIPofficersScreen,
        /// <summary>
        /// The cheat screen.
        /// </summary>
        CheatScreen,
        /// <summary>
        /// The federation room.
        /// </summary>
        FederationRoom,
        /// <summary>
        /// The trexilian cantina.
        /// </summary>
        TrexilianCantina,
        /// <summary>
        /// The star base.
        /// </summary>
        StarBase,
        /// <summary>
        /// The next generation pack screen.
        /// </summary>
        NextGenerationPackScreen,
        /// <summary>
        /// The screen shot popupenabled.
        /// </summary>
        ScreenShotPopupenabled,
        /// <summary>
        /// The announcement show.
        /// </summary>
        AnnouncementShow,
        /// <summary>
        /// The announcement exit.
        /// </summary>
        AnnouncementExit,
        /// <summary>
        /// The offer pack screen.
        /// </summary>
        OfferPackScreen,
        /// <summary>
        /// The screen shot save pop up.
        /// </summary>
        ScreenShotSavePopUp,

        /// <summary>
        /// Count follows every real state and is not a state itself. None is -1 and MainMenu is 0,
        /// so Count equals the number of states from MainMenu on and can size arrays or bound loops
        /// over them. Add new states just above Count. Inserting one higher up shifts the numeric
        /// value of every member after it, which changes any state stored or compared as a number.
        /// </summary>
        Count
    };
}
