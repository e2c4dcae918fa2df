/*
 * Runs one red-alert encounter as a chain of popups driven by touch and challenge events. The
 * constructor blocks touch, records the mission, subscribes to events and shows the start popup; a
 * touch raycast on its Engage button removes that popup and starts the challenge. On challenge
 * completion a success popup (planet name or officer image) or a failure popup appears, and the
 * failure popup makes crew sick outside holodeck runs. Accept or Exit closes the popup, resumes
 * paused officer stories, broadcasts the result and has RedAlertControl stop the alert, which
 * unregisters this listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RedAlert : IEventListener
{

    /// <summary>
    /// Mission data read by every popup and sent with the completion events; it is also read
    /// through RedAlertControl when an abort is logged.
    /// </summary>
    public RedAlertInfo m_RedAlertInfo;
    private QuadrantSystemInfo m_quadrantSystemInfo;
    private string m_quadrantLabel;
    private string m_quadrantCode;
    private string m_OfficerCode;
    /// <summary>
    /// Officer avatar shown on the success popup; OnClickAccept and OnClickExit look it up again by
    /// code if it is still null.
    /// </summary>
    private Avatar officer;
    public GameObject m_RedAlertPopUp;
    public GameObject m_RedAlertSuccessPopUp;
    public GameObject m_RedAlertFailurePopUp;

    private UILabel m_RedAlertPopUpTitle;
    private UILabel m_RedAlertPopUpDescription;

    private UILabel m_RedAlertSuccessPopUpTitle;
    private UILabel m_RedAlertSuccessDescription;

    private UILabel m_RedAlertFailurePopUpTitle;
    private UILabel m_RedAlertFailureDescription;

    private UILabel m_RedAlertFailureCrewCount;
    private UILabel m_RedAlertFailureRoomCount;
    private UILabel m_RedAlertPlanetName;
    private UISprite m_RedAlertFailureSickCrew;
    private UISprite m_RedAlertFailureDamgaedRooms;

    /// <summary>
    /// Button colliders stay null until their popup is built; touch hits are compared against them
    /// by reference, so a null field never matches a hit.
    /// </summary>
    private BoxCollider m_RedAlertEngageButtonCollider;
    private BoxCollider m_RedAlertSuccessAcceptButtonCollider;
    private BoxCollider m_RedAlertFailureExitButtonCollider;

    /// <summary>
    /// True while one of the three popups is shown; Engage, Accept and Exit clear it when they
    /// close their popup.
    /// </summary>
    public bool m_bIsredAlertPopupenable;
    /// <summary>
    /// Set from outside this class; when true, a failed challenge is logged as an abort rather than
    /// a failure.
    /// </summary>
    public bool Abort;

    /// <summary>
    /// Avatars reported with a successful challenge; OnClickAccept sends them as Officers, and the
    /// field stays null if the challenge never succeeded.
    /// </summary>
    private List<Avatar> m_AllChallengeOfficers;

    public RedAlert(RedAlertInfo _Info, QuadrantSystemInfo _quadrantSyatemInfo, string _quadrantLabel, string _quadrantCode, string _officerName)
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_TOUCH);
        m_RedAlertInfo = _Info;
        m_quadrantSystemInfo = _quadrantSyatemInfo;
        m_quadrantLabel = _quadrantLabel;
        m_quadrantCode = _quadrantCode;
        m_OfficerCode = _officerName;
        Map.GetSharedInstance().m_state = Map.MMState.NONE;
		// Registers the alert's code and label as the current mission under the type RedAlert;
		// RedAlertControl.StopRedAlert later marks that mission completed.
		ChallengeControl.SharedInstance().setCurrentMissionCodeForDilithiumUsage(m_RedAlertInfo.code,m_RedAlertInfo.label,"RedAlert");
        // Listeners are added before the popup is shown, so a touch on Engage is handled as soon
        // as the popup appears.
        RegisterEvents();

        CreateRedAlertPopUp();

    }

 
    /// <summary>
    /// Loads the start prefab under the first child of the NGUI camera at 0.8 scale and caches its
    /// title, description and Engage collider, after clearing all UIController delegates.
    /// </summary>
    public void CreateRedAlertPopUp()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Red_Alert_Window_New, 1.0f, false,1, -1);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
        UIController.GetSharedInstance().ClearAlldelegates();

		m_RedAlertPopUp = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/PopUps/RedAlert");
        m_RedAlertPopUp.name = "RedAlert";
        m_RedAlertPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_RedAlertPopUp.transform.localPosition = Vector3.zero;
        m_RedAlertPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        // These child paths must match the prefab hierarchy; FindChild returns null for a missing
        // path and the GetComponent call then throws.
        m_RedAlertPopUpTitle = m_RedAlertPopUp.transform.FindChild("Toppannel/Text_Title").GetComponent<UILabel>();
        m_RedAlertPopUpDescription = m_RedAlertPopUp.transform.FindChild("CenterPanel/DraggablePanel/Text_Description").GetComponent<UILabel>();
        m_RedAlertEngageButtonCollider = m_RedAlertPopUp.transform.FindChild("Rightpannel/btn_Engage").GetComponent<BoxCollider>();

        m_RedAlertPopUpTitle.text = m_RedAlertInfo.popupTitle;
        m_RedAlertPopUpDescription.text = m_RedAlertInfo.startDescription;
        m_RedAlertPopUpDescription.fontSize = 50;

        m_bIsredAlertPopupenable = true;
    }

    /// <summary>
    /// Built from the EVENT_CHALLENGE_COMPLETED handler on success; the left panel takes its name
    /// from the first non-empty source among quadrant system info, quadrant label and officer code.
    /// </summary>
    public void CreateRedAlertSuccessPopUp()
    {

        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1.0f, false,1, -1);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		m_RedAlertSuccessPopUp = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/PopUps/RedAlertSuccessPopUp");
        m_RedAlertSuccessPopUp.name = "RedAlertSuccess";
        m_RedAlertSuccessPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_RedAlertSuccessPopUp.transform.localPosition = Vector3.zero;
        m_RedAlertSuccessPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        m_RedAlertSuccessPopUpTitle = m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
        m_RedAlertSuccessDescription = m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_SuccessDescription").GetComponent<UILabel>();
        m_RedAlertPlanetName = m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
        m_RedAlertSuccessAcceptButtonCollider = m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();

        m_RedAlertSuccessPopUpTitle.text = m_RedAlertInfo.popupTitle;
        m_RedAlertSuccessDescription.text = m_RedAlertInfo.successDescription;
        m_RedAlertSuccessDescription.fontSize = 50;

        // Takes the text two characters past the first colon, skipping the colon and one space: in
        // 'Sector: Vega' the colon is at 6, so Substring(8) gives 'Vega', shown as 'VEGA'.
        if (m_quadrantSystemInfo != null)
        {
            string _id = m_quadrantSystemInfo.label.Substring(m_quadrantSystemInfo.label.IndexOf(':') + 2);
            m_RedAlertPlanetName.text = _id.ToUpper();
        }
        else if (m_quadrantLabel != null && m_quadrantLabel.CompareTo(string.Empty) != 0)
        {
            // The cut position is found in HolodeckMenuAction.quadrantLabel and applied to
            // m_quadrantLabel; outside the holodeck the name is set blank.
            if (SessionManager.SharedInstance().isChallengeFromHolodeck)
            {
                string _id = m_quadrantLabel.Substring(HolodeckMenuAction.quadrantLabel.IndexOf(':') + 2);
                m_RedAlertPlanetName.text = _id.ToUpper();
            }
            else
            {
                string _id = string.Empty;
                m_RedAlertPlanetName.text = _id.ToUpper();
            }
        }
        else if (m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
        {
            // The officer's name comes from its data looked up by code, trimmed by
            // Avatar.trimOfficerName.
            var officerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
            m_RedAlertPlanetName.text = Avatar.trimOfficerName(officerInfo.label).ToUpper();

            officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);

            // If no avatar exists for the code, one is created on the tile at row 31, column 4, so
            // there is a model to copy.
            if (officer == null)
            {
                officer = CharacterControl.SharedInstance().InitAvatar(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);
            }

            if (officer != null)
            {
                // Every story owned by this officer is paused and its loading and notification
                // icons are hidden; OnClickAccept and OnClickExit undo this.
                for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
                {
                    if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
                    {
                        if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
                        {
                            OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(false);
                        }
                        if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
                        {
                            OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(false);
                        }
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].PauseStory();
                    }
                }

                // The avatar's state is saved, and it is moved to the NGUI layer and set inactive
                // before cloning, so the copy carries that layer; RestoreToPreviousState then
                // returns the original to its saved state.
                LayerMask prevLayer = officer.GetAvatarGameObject().layer;
                officer.SaveStateToHolder();
                officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));
                officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);
                GameObject AvatarImage = Object.Instantiate(officer.GetAvatarGameObject()) as GameObject;
                AvatarImage.name = "AvatarImage";
                AvatarImage.SetActive(true);

                // The copy loses its root collider, so the touch raycast cannot strike the image.
                Object.Destroy(AvatarImage.collider);
                AvatarImage.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
                // The image is placed at the planet sprite's position under the left anchor at 3.5
                // scale, and the planet sprite is then disabled so the officer image takes its
                // place.
                AvatarImage.transform.parent = m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Left").transform;
                AvatarImage.transform.localPosition = m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
                AvatarImage.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);

                m_RedAlertSuccessPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").GetComponent<UISprite>().enabled = false;
                officer.RestoreToPreviousState();
            }
        }

        m_bIsredAlertPopupenable = true;
    }

    /// <summary>
    /// Built on a failed or aborted challenge. Outside the holodeck it applies penalties: it picks
    /// crew to make sick, queries damaged rooms and fills both counters. In holodeck runs both
    /// counters are hidden.
    /// </summary>
    public void CreateRedAlertFailurePopUp()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Red_Alert_Window_New, 1.0f, false,1, -1);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		m_RedAlertFailurePopUp = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/PopUps/RedAlertFailurePopUp");
        m_RedAlertFailurePopUp.name = "RedAlertFailure";
        m_RedAlertFailurePopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_RedAlertFailurePopUp.transform.localPosition = Vector3.zero;
        m_RedAlertFailurePopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        m_RedAlertFailurePopUpTitle = m_RedAlertFailurePopUp.transform.FindChild("TopPanel/Text_Title").GetComponent<UILabel>();
        m_RedAlertFailureDescription = m_RedAlertFailurePopUp.transform.FindChild("CenterPanel/DraggablePanel/Text_Description").GetComponent<UILabel>();
        m_RedAlertFailureCrewCount = m_RedAlertFailurePopUp.transform.FindChild("CenterPanel/CrewSick/Text_SickCrewNumber").GetComponent<UILabel>();
        m_RedAlertFailureRoomCount = m_RedAlertFailurePopUp.transform.FindChild("CenterPanel/DamagedRooms/Text_DamagedRoomsNumber").GetComponent<UILabel>();
        m_RedAlertFailureDamgaedRooms = m_RedAlertFailurePopUp.transform.FindChild("CenterPanel/DamagedRooms").GetComponent<UISprite>();
        m_RedAlertFailureSickCrew = m_RedAlertFailurePopUp.transform.FindChild("CenterPanel/CrewSick").GetComponent<UISprite>();
        m_RedAlertFailureExitButtonCollider = m_RedAlertFailurePopUp.transform.FindChild("RightPanel/btn_Exit").GetComponent<BoxCollider>();

        m_RedAlertFailurePopUpTitle.text = m_RedAlertInfo.popupTitle;
        m_RedAlertFailureDescription.text = m_RedAlertInfo.failureDescription;
        m_RedAlertFailureDescription.fontSize = 50;

        if (!SessionManager.SharedInstance().isChallengeFromHolodeck)
        {
            // totalCrew is how many crew the mission's failure consequence asks to make sick; free
            // crew are drawn first and busy crew fill any shortfall.
            int crewCount = 0;
            int MAX_CREW_SICK = 4;
            int totalCrew = m_RedAlertInfo.failureCrewConsequence;
            int FreeCrew = CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Count;

            List<Avatar> sicklist = new List<Avatar>();
            List<Avatar> crewlist = CharacterControl.SharedInstance().m_pszFreeCrewAvatarList;


            // The cap of 4 is checked once against the existing sick list; when it is reached, no
            // crew are chosen and the sick-crew sprite is hidden.
            if (Avatar.GetSickCrewList().Count < MAX_CREW_SICK)
            {

                // With enough free crew, totalCrew random indices are drawn, re-rolling any avatar
                // already chosen. With 6 free and 3 required there are three draws; an avatar that
                // fails the idle check is skipped, not replaced, so fewer than 3 may fall sick.
                if (FreeCrew >= totalCrew)
                {
                    crewCount = totalCrew;
                    for (int i = 0; i < totalCrew; i++)
                    {
                        int _num = UnityEngine.Random.Range(0, FreeCrew);

                        do
                        {
                            _num = UnityEngine.Random.Range(0, FreeCrew);
                        } while (sicklist.Contains(crewlist[_num]));
                        // Only avatars with no quick task, not walking, and not standing on a tile
                        // being constructed, upgraded or repaired are made sick.
                        if (crewlist[_num].GetQuickTask() == null && crewlist[_num].GetState() != E_AVATAR_STATES.STATE_WALK && crewlist[_num].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Constructing && crewlist[_num].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Upgrading && crewlist[_num].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Repairing)
                        {
                            sicklist.Add(crewlist[_num]);
                        }
                    }
                }
                else
                {
                    // With too few free crew, each free avatar is checked in order and the
                    // shortfall is drawn from the busy list. With 5 required and 2 free, totalCrew
                    // becomes 3; 3 busy avatars are drawn if at least 3 exist, otherwise every
                    // busy avatar is checked.
                    crewCount = FreeCrew;
                    for (int i = 0; i < FreeCrew; i++)
                    {
                        if (crewlist[i].GetQuickTask() == null && crewlist[i].GetState() != E_AVATAR_STATES.STATE_WALK && crewlist[i].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Constructing && crewlist[i].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Upgrading && crewlist[i].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Repairing)
                        {
                            sicklist.Add(crewlist[i]);
                        }
                    }

                    if (CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Count > 0)
                    {
                        totalCrew = totalCrew - crewCount;
                        int BusyCrew = CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Count;

                        List<Avatar> crewlistbusy = CharacterControl.SharedInstance().m_pszBusyCrewAvatarList;

                        if (BusyCrew >= totalCrew)
                        {
                            crewCount = crewCount + totalCrew;

                            for (int i = 0; i < totalCrew; i++)
                            {
                                // The re-roll avoids any avatar already in sicklist, including
                                // busy ones added in earlier iterations.
                                int _num = UnityEngine.Random.Range(0, BusyCrew);

                                do
                                {
                                    _num = UnityEngine.Random.Range(0, BusyCrew);
                                } while (sicklist.Contains(crewlistbusy[_num]));
                                if (crewlistbusy[_num].GetQuickTask() == null && crewlistbusy[_num].GetState() != E_AVATAR_STATES.STATE_WALK && crewlistbusy[_num].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Constructing && crewlistbusy[_num].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Upgrading && crewlistbusy[_num].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Repairing)
                                {
                                    sicklist.Add(crewlistbusy[_num]);
                                }
                            }
                        }
                        else
                        {
                            crewCount = crewCount + BusyCrew;
                            for (int i = 0; i < BusyCrew; i++)
                            {
                                if (crewlistbusy[i].GetQuickTask() == null && crewlistbusy[i].GetState() != E_AVATAR_STATES.STATE_WALK && crewlistbusy[i].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Constructing && crewlistbusy[i].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Upgrading && crewlistbusy[i].GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Repairing)
                                {
                                    sicklist.Add(crewlistbusy[i]);
                                }
                            }
                        }
                    }
                }
            }
            // Sickness is applied only after all selection, so SetAvatarAsSick never runs on an
            // avatar that failed the idle check.
            for (int i = 0; i < sicklist.Count; i++)
            {
                sicklist[i].SetAvatarAsSick(true);
            }
            // Announces the sick crew and checks crew-sick achievements even when no one was
            // chosen.
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOWSICKCREW_INSICKBAY);
            AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CREW, Achievements.ACHIEVEMENT_SUB_TYPE.TYPE_SICK, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);

            int roomsDamageCount = 5;

            // Passes 5 to the map and shows whatever count it returns; the room-destroy
            // achievement check runs regardless of that result.
            int availableDamageRooms = Map.GetSharedInstance().getAvailabelDamageRoomsCount(roomsDamageCount);

            AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM, Achievements.ACHIEVEMENT_SUB_TYPE.DESTROY, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);
            // The label shows how many avatars actually fell sick, not the requested or counted
            // total.
            crewCount = sicklist.Count;
            if (crewCount > 0)
            {
                m_RedAlertFailureCrewCount.text = crewCount.ToString() + " Crew Sick";
            }
            else
            {
                m_RedAlertFailureSickCrew.enabled = false;
            }
            if (availableDamageRooms > 0)
            {
                // A count of one takes the singular label and a higher count the plural; any
                // positive count plays the rooms-damaged text animation.
                if (availableDamageRooms == 1)
                {
                    m_RedAlertFailureRoomCount.text = availableDamageRooms.ToString() + " Room Damaged";
                }
                else
                {
                    m_RedAlertFailureRoomCount.text = availableDamageRooms.ToString() + " Rooms Damaged";
                }
                LevelManager.SharedInstance().PlayTextAnimation(ETextAnimType.RoomsDamaged);
            }
            else
            {
                m_RedAlertFailureDamgaedRooms.enabled = false;
            }
        }
        else
        {
            m_RedAlertFailureSickCrew.enabled = false;
            m_RedAlertFailureDamgaedRooms.enabled = false;
        }

        // Binds the device back button to DeviceBackbutton.OnClickRedalertBack for this popup; the
        // start and success popups add no such delegate.
        EventDelegate del = new EventDelegate(DeviceBackbutton.Instance, "OnClickRedalertBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(del);
    }

    /// <summary>
    /// Closes the failure popup. It returns to the exploration map, or for holodeck runs resets the
    /// camera and shows the main menu, then resumes the officer's stories and reports the alert as
    /// failed.
    /// </summary>
    public void OnClickExit()
    {
        Object.Destroy(m_RedAlertFailurePopUp);
        if(!SessionManager.SharedInstance().isChallengeFromHolodeck)
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
        }
        else
        {
            MainDriver.GetSharedInstance().ResetCameraToPreviousState();
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
        }
        m_bIsredAlertPopupenable = false;

        // Reverses the story pausing done when the success popup showed an officer; the avatar is
        // looked up by code when the success popup never ran, as on this failure path.
        if (m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
        {
            if (officer == null)
            {
                officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
            }

            for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
            {
                if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
                {
                    if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(true);
                    }
                    if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(true);
                    }
                    OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
                }
            }
        }

        // Listeners of EVENT_REDALERT_COMPLETED get the alert data and Success false. StopRedAlert
        // runs last because it unregisters this object and drops the controller's reference to it.
        Hashtable _dataTable = new Hashtable();
        _dataTable.Add("RedAlert", m_RedAlertInfo);
        _dataTable.Add("Success", false);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REDALERT_COMPLETED, _dataTable);
        RedAlertControl.SharedInstance().StopRedAlert();
    }

    /// <summary>
    /// Closes the success popup with the same navigation and story resumption as OnClickExit, then
    /// reports success together with the challenge officers.
    /// </summary>
    public void OnClickAccept()
    {
        Object.Destroy(m_RedAlertSuccessPopUp);
        if(!SessionManager.SharedInstance().isChallengeFromHolodeck)
        {
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
        }
        else
        {
            MainDriver.GetSharedInstance().ResetCameraToPreviousState();
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
        }
        m_bIsredAlertPopupenable = false;

        if (m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
        {
            if (officer == null)
            {
                officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
            }

            for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
            {
                if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
                {
                    if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(true);
                    }
                    if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
                    {
                        OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(true);
                    }
                    OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
                }
            }
        }
        Hashtable _dataTable = new Hashtable();
        _dataTable.Add("RedAlert", m_RedAlertInfo);
        _dataTable.Add("Success", true);
        _dataTable.Add("Officers", m_AllChallengeOfficers);

        // Each assignment entry of red-alert type whose code matches this alert gets its own event
        // carrying the entry and its list index, before the completion event is sent.
        for (int i = 0; i < UIController.GetSharedInstance().m_pszAssignmentsData.Count; i++)
        {
            if (UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_REDALERT && UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code == m_RedAlertInfo.code)
            {
                Hashtable _hashTable = new Hashtable();
                _hashTable.Add("RedAlert", m_RedAlertInfo);
                _hashTable.Add("Code", UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code);
                _hashTable.Add("Assignment", UIController.GetSharedInstance().m_pszAssignmentsData[i]);
                _hashTable.Add("Index", i);

                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_RED_ALERT, _hashTable);
            }
	    }


	    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REDALERT_COMPLETED, _dataTable);
	    RedAlertControl.SharedInstance().StopRedAlert();
	}

    /// <summary>
    /// Logs the engage analytics, removes the start popup and starts the challenge; its completion
    /// later arrives as EVENT_CHALLENGE_COMPLETED in Event_Handler_Callback.
    /// </summary>
    public void OnClickEngage()
    {
        Hashtable _hashTable = new Hashtable();
        _hashTable.Add("Item_name", m_RedAlertInfo.label);
        _hashTable.Add("Item_code", m_RedAlertInfo.code);
        _hashTable.Add("Category", m_RedAlertInfo.categoryCode);
        _hashTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());

		Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Redalert_Engage",_hashTable);

        Object.Destroy(m_RedAlertPopUp);
        m_bIsredAlertPopupenable = false;
        // The avatar lists are refreshed before use. Copying officers into a new list keeps
        // AddRange from changing m_RedAlertInfo.officers, and aliens follow officers in the
        // combined list.
        m_RedAlertInfo.UpdateAvatarList();
        List<string> _avatars = new List<string>(m_RedAlertInfo.officers);
        _avatars.AddRange(m_RedAlertInfo.aliens);
        ChallengeControl.SharedInstance().StartChallenge(m_RedAlertInfo.challenge, _avatars, m_RedAlertInfo.difficulty, m_RedAlertInfo.scenarioType);
    }

    /// <summary>
    /// Called each frame through RedAlertControl.Update; it drives the challenge only while one is
    /// running.
    /// </summary>
    public void Update()
    {
        if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
        {
            ChallengeControl.SharedInstance().Update();
        }
    }



    /// <summary>
    /// Called from RedAlertControl.StopRedAlert; without it this object would keep receiving touch
    /// and challenge events after the alert ends.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
    }

    /// <summary>
    /// EVENT_FIRST data must be a Vector2 screen position, and EVENT_CHALLENGE_COMPLETED data a
    /// Hashtable with a bool Success; other data makes the cast or the lookup throw.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_FIRST:
                Vector2 _data = (Vector2)(data);
                // The screen point is converted through the NGUI camera, pulled back 0.5 along z
                // and cast forward; only the first collider struck is compared with the buttons.
                Vector3 pos = UIController.camera_nui.ScreenToWorldPoint(_data);
                pos.z -= 0.5f;
                RaycastHit hit;

                if (Physics.Raycast(pos, Vector3.forward, out hit, Mathf.Infinity))
                {
                    // Each button collider is compared by reference; fields whose popup was never
                    // built are null and cannot equal a hit collider.
                    if (hit.collider == m_RedAlertEngageButtonCollider)
                    {
                        OnClickEngage();
                    }
                    else if (hit.collider == m_RedAlertSuccessAcceptButtonCollider)
                    {
                        OnClickAccept();
                    }
                    else if (hit.collider == m_RedAlertFailureExitButtonCollider)
                    {
                        OnClickExit();
                    }
                }
                break;

            case EventId.EVENT_CHALLENGE_COMPLETED:
                Hashtable hashTable = data as Hashtable;
                // On success the reported characters are kept for OnClickAccept.
                if ((bool)hashTable["Success"])
                {
                    m_AllChallengeOfficers = hashTable["ChallengeCharacters"] as List<Avatar>;
                    Hashtable _dataTable = new Hashtable();
                    _dataTable.Add("Item_name", m_RedAlertInfo.label);
                    _dataTable.Add("Item_code", m_RedAlertInfo.code);
                    _dataTable.Add("Category", m_RedAlertInfo.categoryCode);
                    _dataTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());

                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Redalert_Success",_dataTable);
                    CreateRedAlertSuccessPopUp();
                }
                else
                {
                    // Abort chooses between failure and abort analytics, and both end in the
                    // failure popup. The abort branch reads the alert data through RedAlertControl
                    // rather than through this instance's field.
                    if (Abort == false)
                    {
                        Hashtable _dataTable = new Hashtable();
                        _dataTable.Add("Item_name", m_RedAlertInfo.label);
                        _dataTable.Add("Item_code", m_RedAlertInfo.code);
                        _dataTable.Add("Category", m_RedAlertInfo.categoryCode);
                        _dataTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());

                        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Redalert_Failed", _dataTable);
                    }
                    else
                    {
                        Hashtable _dataTable = new Hashtable();
                        _dataTable.Add("Item_name", RedAlertControl.SharedInstance().GetCurrentRedAlert().m_RedAlertInfo.label);
                        _dataTable.Add("Item_code", RedAlertControl.SharedInstance().GetCurrentRedAlert().m_RedAlertInfo.code);
                        _dataTable.Add("Category", RedAlertControl.SharedInstance().GetCurrentRedAlert().m_RedAlertInfo.categoryCode);
                        _dataTable.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());

                        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Redalert_Abort", _dataTable);
                    }
                    CreateRedAlertFailurePopUp();
                }
                break;


        }
    }
}
