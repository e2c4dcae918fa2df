/*
 * Lists sick officers eight at a time in fixed slots numbered 1 to 8, and finds each slot's labels
 * through child paths built from its number. ShowSickOfficerAvatars takes the sick list from
 * Avatar, writes the total dilithium cost into the Text_Dilithium label and draws page 0.
 * OnClickNext and OnClickPrev step pageNumber and redraw through ChangeOfficers. Every redraw
 * first clears all slots with RemoveOfficers, then DisplayAvatar fills each used slot. The officer
 * code written into a slot's Code label is read back by OnClickOfficerN and Update to find the
 * avatar, and the heal-all handlers parse the cost label back into a number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SickCrewPanelMenuAction : MonoBehaviour {

    /// <summary>
    /// Parent of the cloned avatar images. It is only looked up in ShowSickOfficerAvatars, so
    /// RemoveOfficers and HealAllOfficers depend on that method having run first.
    /// </summary>
    Transform avatarParent;
    /// <summary>
    /// Snapshot taken by ShowSickOfficerAvatars. Paging indexes into it and Update sums costs over
    /// it, so it stays null until that method runs.
    /// </summary>
    List<Avatar> lst_SickOfficers = null;
    GameObject nextButton, prevButton;
    /// <summary>
    /// Zero-based page being shown; page p covers list indices 8p to 8p+7.
    /// </summary>
    int pageNumber = 0;
    /// <summary>
    /// Holds the Text_Dilithium label, whose text has the form "&lt;number&gt; DILITHIUM". The
    /// leading number is parsed back by OnClickInstantHealOfficers and HealAllOfficers.
    /// </summary>
    GameObject DilithiumPannel;


    void Start() {

    }

    /// <summary>
    /// Rebuilds the whole panel from the current sick list and resets to page 0. It looks up its
    /// child objects again on every call, and HealOfficer reuses it as a full refresh.
    /// </summary>
    public void ShowSickOfficerAvatars() {

        avatarParent = transform.FindChild("CenterPannel/AvatarPannel");
        GameObject ptrNoOfficersText = transform.FindChild("CenterPannel/Text_NoOfficers").gameObject;
        GameObject ptrSickOfficersText = transform.FindChild("BottomPannel/BottomPannel_Text/HealPannel").gameObject;
        GameObject ptrSickOfficersAllText = transform.FindChild("BottomPannel/BottomPannel_Text/OffScrMainText_03").gameObject;
        nextButton = transform.FindChild("RightPannel_Normal/FrameRightShape_04/Next").gameObject;
        prevButton = transform.FindChild("LeftPannel_Normal/FrameLeftShape_02/Prev").gameObject;
        DilithiumPannel = transform.FindChild("BottomPannel/BottomPannel_Text/DilithiumPannel").gameObject;

        // Both paging buttons start hidden and disabled. Only Next is switched back on below, and
        // only when more than eight officers exist; Prev stays off because page 0 has nothing
        // before it.
        nextButton.SetActive(false);
        nextButton.GetComponent<UIButton>().enabled = false;
        prevButton.SetActive(false);
        prevButton.GetComponent<UIButton>().enabled = false;

        RemoveOfficers();

        lst_SickOfficers = Avatar.GetSickOfficerList();
        int totalSickOfficers = lst_SickOfficers.Count;

        int totalDilithiumForOfficers = 0;
        // Each officer with a heal timer adds the cost that RoomCostHelper gives for its remaining
        // time, truncated to whole units. Officers without a timer add nothing.
        for (int index = 0; index < totalSickOfficers; index++) {
            Avatar _Office = lst_SickOfficers[index];
            if (_Office != null && _Office.m_ptrOfficerHealtimer != null) {
                int m_requiredDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium(
                            (int)_Office.m_ptrOfficerHealtimer.GetTimeRemaining(),
                            Const.k_Dilithium_Type.kInjuredOfficer);

                totalDilithiumForOfficers += m_requiredDilithium;
            }
        }

        // For example, two officers costing 3 and 5 give the text "8 DILITHIUM". This runs even
        // when the list is empty, giving "0 DILITHIUM".
        DilithiumPannel.transform.FindChild("Text_Dilithium").GetComponent<UILabel>().text =  totalDilithiumForOfficers.ToString()+ " DILITHIUM";


        // With no sick officers, the "no officers" texts are shown, and the heal text and
        // dilithium panel are hidden with their buttons disabled.
        if(totalSickOfficers > 0) {
            ptrNoOfficersText.SetActive(false);
            ptrSickOfficersAllText.SetActive(false);
            ptrSickOfficersText.SetActive(true);

            ptrSickOfficersText.GetComponent<UIButton>().enabled = true;

            DilithiumPannel.SetActive(true);
            DilithiumPannel.GetComponent<UIButton>().enabled = true;
        } else {
            ptrNoOfficersText.SetActive(true);
            ptrSickOfficersAllText.SetActive(true);
            ptrSickOfficersText.SetActive(false);
            ptrSickOfficersText.GetComponent<UIButton>().enabled = false;

            DilithiumPannel.SetActive(false);
            DilithiumPannel.GetComponent<UIButton>().enabled = false;
        }

        // The first page shows everyone when there are eight or fewer officers; otherwise it shows
        // the first eight and turns on Next.
        int endLimit = totalSickOfficers;

        if (totalSickOfficers > 8) {
            endLimit = 8;
            nextButton.SetActive(true);
            nextButton.GetComponent<UIButton>().enabled = true;
            
        }

        pageNumber = 0;

        // Slot pos uses list index pos-1 and x = -725 + 168*pos, so slot 1 sits at -557 and slot 8
        // at 619.
        for (int pos = 1; pos <= endLimit; pos++) {
            Avatar _SickOfficer = lst_SickOfficers[pos - 1];  
            DisplayAvatar(-725 + (pos * 168), avatarParent, _SickOfficer, pos);
        }
    }


    /// <summary>
    /// Fills one slot with a display copy of the avatar; a null avatar leaves the slot blank. It
    /// saves the avatar's state and moves its object to the NGUI layer before cloning, then
    /// restores the saved state at the end. The clone loses its QuickTaskLoader and
    /// NotificationIcon children and its collider. It is then placed under _RankPos at local (posX,
    /// 140, -50) with scale 4. The index chooses the slot's labels by number, for example 3 gives
    /// AvatarTopShape_03, FrameTopShape_03, Avatar_Shine_3 and Officer3.
    /// </summary>
    void DisplayAvatar(int posX, Transform _RankPos, Avatar _avatar, int index) {
        if (_avatar != null) {
            _avatar.SaveStateToHolder();
            Vector3 _position = Vector3.zero;
            _position.z = -50;
            _position.y = 140;       
            _position.x = posX;

            _avatar.ChangeAvatarLayer(_avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));
            _avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);

            // The copy is made while the original is in the NGUI layer and the inactive state,
            // between the changes above and RestoreToPreviousState below.
            GameObject avatarImage = Instantiate(_avatar.GetAvatarGameObject()) as GameObject;
            avatarImage.name = "AvatarImage";
            avatarImage.SetActive(true);

            Transform QuickTaskLoaderObj = avatarImage.transform.FindChild("QuickTaskLoader");
            Transform NotifyTicon = avatarImage.transform.FindChild("NotificationIcon");

            if (QuickTaskLoaderObj != null) {
                Destroy(QuickTaskLoaderObj.gameObject);
            }

            if (NotifyTicon != null) {
                Destroy(NotifyTicon.gameObject);
            }

            Destroy(avatarImage.collider);


            avatarImage.transform.parent = _RankPos;
            avatarImage.transform.localPosition = _position;
            avatarImage.transform.localScale = new Vector3(4, 4, 4);

            // The fixed "_0" prefix builds two-digit names only for single-digit indices such as 1
            // to 8.
            string temp = "BottomPannel/BottomPannelTop_Normal/AvatarTopShape_0" + index + "/Text";
            transform.FindChild(temp).GetComponent<UILabel>().text = Avatar.trimOfficerName(_avatar.GetOfficerInfo().label);

            // Without a heal timer, the timer label keeps the empty text that RemoveOfficers
            // wrote.
            if (_avatar.m_ptrOfficerHealtimer != null) {
                
                string tempHealTimer = "TopPannel_Normal/FrameTopShape_0" + index + "/Text";
                transform.FindChild(tempHealTimer).GetComponent<UILabel>().text = _avatar.m_ptrOfficerHealtimer.GetFormattedTimeRemaining().formattedTime;
            }
            string temp3 = "CenterPannel/Avatar_Shine_" + index;
            transform.FindChild(temp3).gameObject.SetActive(true);

            string temp4 = "CenterPannel/Officer" + index + "/Code";
            // This code is the key that OnClickOfficerN and Update use to look the avatar up
            // again.
            transform.FindChild(temp4).GetComponent<UILabel>().text = _avatar.GetOfficerInfo().code;

            _avatar.RestoreToPreviousState();
        }
    }

    /// <summary>
    /// Empties the name, timer and code labels and hides the shine in all eight slots, then
    /// destroys every clone under avatarParent. An empty code label marks a slot as unused, and
    /// both the click handlers and Update skip such slots. Unity's Destroy is deferred to the end
    /// of the frame, so the children can be destroyed while iterating over them.
    /// </summary>
    void RemoveOfficers() {
        for (int pos = 1; pos <= 8; pos++) {
            string temp = "BottomPannel/BottomPannelTop_Normal/AvatarTopShape_0" + pos + "/Text";
            transform.FindChild(temp).GetComponent<UILabel>().text = string.Empty;

            string tempHealTimer = "TopPannel_Normal/FrameTopShape_0" + pos + "/Text";
            transform.FindChild(tempHealTimer).GetComponent<UILabel>().text = string.Empty;

            string temp4 = "CenterPannel/Officer" + pos + "/Code";
            transform.FindChild(temp4).GetComponent<UILabel>().text = string.Empty;

            string temp3 = "CenterPannel/Avatar_Shine_" + pos;
            transform.FindChild(temp3).gameObject.SetActive(false);
        }

        foreach (Transform child in avatarParent) {
            GameObject.Destroy(child.gameObject);
        }

    }


    /// <summary>
    /// Draws page `page`. Example with 20 officers: page 1 has 20 &gt; 16, so endLimit is 16 and
    /// Next and Prev are both shown. Page 2 has 20 &lt;= 24, so endLimit is 20, Next is hidden, and
    /// list positions 17 to 20 fill slots 1 to 4.
    /// </summary>
    void ChangeOfficers(int page) {

        RemoveOfficers();

        int endLimit = 0;
        int lstCount = lst_SickOfficers.Count;
        endLimit = lstCount;

        if (lstCount > (page + 1) * 8) {
            endLimit = (page + 1) * 8;
            nextButton.SetActive(true);
            nextButton.GetComponent<UIButton>().enabled = true;
        } else {
            nextButton.SetActive(false);
            nextButton.GetComponent<UIButton>().enabled = false;
        }

        if (page == 0) {
            prevButton.SetActive(false);
            prevButton.GetComponent<UIButton>().enabled = false;
        } else {
            prevButton.SetActive(true);
            prevButton.GetComponent<UIButton>().enabled = true;
        }


        // i is a 1-based list position, and the slot it fills is i - 8*page, so each page starts
        // again at slot 1.
        for (int i = (8 * page) + 1; i <= endLimit; i++) {
            Avatar _SickOfficer = lst_SickOfficers[i - 1];
            int pos = i - (page * 8);
            DisplayAvatar(-725 + (pos * 168), avatarParent, _SickOfficer, pos);
        }

    }



    public void OnClickSickCrewLeft() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKCREWPANEL_CLICKLEFT);
    }

    public void OnClickSickCrewRight() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKCREWPANEL_CLICKRIGHT);
    }

    /// <summary>
    /// Sends the speed-up popup request with no tile or room, id 12, and the amount from
    /// UIController. This handler itself checks neither the usage flag nor the balance.
    /// </summary>
    public void OnClickInstantHeal() {
        Hashtable _speedupdilardata = new Hashtable();
        _speedupdilardata.Add("tile", null);
        _speedupdilardata.Add("roomId", null);
        _speedupdilardata.Add("dil", UIController.GetSharedInstance().GetDilithiumCntforInstantHeal());
        _speedupdilardata.Add("id", 12);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, _speedupdilardata);
    }

    /// <summary>
    /// Passes the avatar currently selected in SickCrewManager and the healing time constant
    /// converted to float.
    /// </summary>
    public void OnClickIndividualCrewHeal() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Healing, 1, false); 
        Hashtable _speedupdilardata = new Hashtable();     
        _speedupdilardata.Add("Avatar", SickCrewManager.GetSharedInstance().GetSelectedAvatar());
        _speedupdilardata.Add("Duration", ((float)Const.g_SCrewHealing_Time));
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL, _speedupdilardata);
    }

    public void OnClickExit() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Prompt, 1, false); 
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Officer_Options_Window_Open, 1, false); 
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1, false); 


        //Send Event Exit Popup has been clicked
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKCREWPANEL_CLICKEXIT);
    }

    /// <summary>
    /// Each time the panel is enabled, OnClickExit is registered by name as the device back-button
    /// handler, so the back button acts like the exit button.
    /// </summary>
    void OnEnable() {
        EventDelegate dele = new EventDelegate(this, "OnClickExit");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(dele);
    }

    /// <summary>
    /// ChangeOfficers sets the visibility of both paging buttons from the new page number.
    /// </summary>
    public void OnClickNext() {
        pageNumber++;
        ChangeOfficers(pageNumber);
    }

    public void OnClickPrev() {
        pageNumber--;
        ChangeOfficers(pageNumber);
    }

    /// <summary>
    /// Parses the cost back from the label: "8 DILITHIUM" splits on the space into "8", which
    /// parses to 8. If dilithium usage is off, the restricted popup opens. If the cost exceeds
    /// HUDdisplay.g_iDilithium, the popup object is pointed at the UI root, initialised, and OK
    /// popup 27 is created. Otherwise the speed-up popup is requested with id 13 and the cost
    /// string; a cost equal to the balance is allowed. Update keeps rewriting the label while this
    /// screen is active, so the value follows the running timers.
    /// </summary>
    public void OnClickInstantHealOfficers() {       

        string requiredDilSTR = DilithiumPannel.transform.FindChild("Text_Dilithium").GetComponent<UILabel>().text;
        string[] arr = requiredDilSTR.Split(' ');
        string requiredDil = arr[0];

        int requiredDilCost = int.Parse(requiredDil);
        if (UIController.GetSharedInstance().isDilithiumUsageOn == false) {

            UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();

        } else if (requiredDilCost > HUDdisplay.g_iDilithium) {
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();
            UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(27, 0);
        } else {

            Hashtable _speedupdilardata = new Hashtable();
            _speedupdilardata.Add("tile", null);
            _speedupdilardata.Add("roomId", null);
            _speedupdilardata.Add("dil", requiredDil);
            _speedupdilardata.Add("id", 13);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, _speedupdilardata);
        }
    }

    public void HealOfficer() {
        ShowSickOfficerAvatars();
    }

    /// <summary>
    /// Clears all eight slots and their clones in the same way as RemoveOfficers. It then passes
    /// the cost parsed from the label as the fifth value of ChangeCostValues, and for each officer
    /// with a timer it logs an analytics event and sets the remaining time to the current time.
    /// </summary>
    public void HealAllOfficers() {
        for (int pos = 1; pos <= 8; pos++) {
            string temp = "BottomPannel/BottomPannelTop_Normal/AvatarTopShape_0" + pos + "/Text";
            transform.FindChild(temp).GetComponent<UILabel>().text = string.Empty;

            string tempHealTimer = "TopPannel_Normal/FrameTopShape_0" + pos + "/Text";
            transform.FindChild(tempHealTimer).GetComponent<UILabel>().text = string.Empty;

            string temp4 = "CenterPannel/Officer" + pos + "/Code";
            transform.FindChild(temp4).GetComponent<UILabel>().text = string.Empty;

            string temp3 = "CenterPannel/Avatar_Shine_" + pos;
            transform.FindChild(temp3).gameObject.SetActive(false);
        }

        foreach (Transform child in avatarParent) {
            GameObject.Destroy(child.gameObject);
        }

        // The cost is read before any timer is changed; Update would otherwise recompute the label
        // from the shortened timers.
        string requiredDilSTR = DilithiumPannel.transform.FindChild("Text_Dilithium").GetComponent<UILabel>().text;
        string[] arr = requiredDilSTR.Split(' ');
        string requiredDil = arr[0];
        HUDdisplay.ChangeCostValues(false, 0, 0, 0, int.Parse(requiredDil), 0);
        


        // SetRemainingTimetoCurrent may take the current entry out of the list. The loop never
        // removes anything itself, and steps past an entry that is still in place afterwards.
        int healIndex = 0;
        while (lst_SickOfficers.Count > healIndex) {
            Avatar healOfficer = lst_SickOfficers[healIndex];

            // Officers without a heal timer are neither logged nor changed. Every logged entry
            // carries the same total cost string, not a per-officer amount.
            if (healOfficer.m_ptrOfficerHealtimer != null) {
                Hashtable healspeedup = new Hashtable();
                healspeedup.Add("Officer_code", healOfficer.GetOfficerInfo().code);
                healspeedup.Add("Officer_name", healOfficer.GetOfficerInfo().label);
                healspeedup.Add("Officer_type", healOfficer.GetOfficerInfo().officerClass.ToString());
                healspeedup.Add("Dilithiumcost", requiredDil);
                healspeedup.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officer_Heal_Speed_Up", healspeedup);
                healOfficer.m_ptrOfficerHealtimer.SetRemainingTimetoCurrent(null);
            }

            if (healIndex < lst_SickOfficers.Count && lst_SickOfficers[healIndex] == healOfficer) {
                healIndex++;
            }
        }
    }

    /// <summary>
    /// Requests the speed-up popup with a fixed amount of "1" and id 17, with no tile or room.
    /// </summary>
    public void OnClickIndividualCrewHealSpeedUp() {
        Hashtable _speedupdilardata = new Hashtable();
        _speedupdilardata.Add("tile", null);
        _speedupdilardata.Add("roomId", null);
        _speedupdilardata.Add("dil", "1");
        _speedupdilardata.Add("id", 17);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUPPOPUP, _speedupdilardata);
    }

    //Selection Buttons

    public void OnClickActive() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERSCLICK);
    }

    public void OnClickReserve() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERSRESERVE_CLICK);
    }

    public void OnClickSick() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICERS_CLICK);
    }

    public void OnClickRecruits() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_RECRUITSCREEN_ENABLE);
    }

    public void OnClickFederationExchange() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_STORE);    
    }


    /// <summary>
    /// OnClickOfficer1 to OnClickOfficer8 differ only in the slot number in the path. Each reads
    /// the slot's code label; an empty code means the slot is unused and nothing happens. Otherwise
    /// it looks up the avatar by code and, if one is found, raises the info screen event with it.
    /// </summary>
    public void OnClickOfficer1() {
        string tempCode = "CenterPannel/Officer1/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer2() {
        string tempCode = "CenterPannel/Officer2/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer3() {
        string tempCode = "CenterPannel/Officer3/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer4() {
        string tempCode = "CenterPannel/Officer4/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer5() {
        string tempCode = "CenterPannel/Officer5/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer6() {
        string tempCode = "CenterPannel/Officer6/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer7() {
        string tempCode = "CenterPannel/Officer7/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    public void OnClickOfficer8() {
        string tempCode = "CenterPannel/Officer8/Code";
        string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

        if (officerCode.CompareTo(string.Empty) != 0) {
            Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);
            if (_avatar != null) {
                Hashtable _HashTable = new Hashtable();
                _HashTable.Add("avatar", _avatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICER_INFO_SCREEN, _HashTable);
            }
        }
    }

    /// <summary>
    /// Runs only while the UI state is SickOfficersScreen. On every frame it looks up each used
    /// slot's avatar by code again and rewrites its timer text. Slots whose avatar is missing or
    /// has no timer keep their last text.
    /// </summary>
    public void Update () {
        if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.SickOfficersScreen) {
        
         for (int pos = 1; pos <= 8; pos++) {

            string tempCode = "CenterPannel/Officer"+pos+"/Code";
            string officerCode = transform.FindChild(tempCode).GetComponent<UILabel>().text;

                        if (officerCode.CompareTo(string.Empty) != 0) {            
                string tempHealTimer = "TopPannel_Normal/FrameTopShape_0"+pos+"/Text";
                Avatar _avatar = Avatar.GetAvatarByOfficerCode(officerCode);

                if(_avatar != null && _avatar.m_ptrOfficerHealtimer != null) {
                    transform.FindChild(tempHealTimer).GetComponent<UILabel>().text = _avatar.m_ptrOfficerHealtimer.GetFormattedTimeRemaining().formattedTime;
                }                                       
            }
        }

         // Sums the same per-officer cost as ShowSickOfficerAvatars, over the whole list and not
         // just the visible page, so the label counts down with the timers.
         int totalDilithiumForOfficers = 0;
        for (int index = 0; index < lst_SickOfficers.Count; index++) {
            Avatar _Office = lst_SickOfficers[index];
            if (_Office != null && _Office.m_ptrOfficerHealtimer != null) {
                int m_requiredDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium(
                            (int)_Office.m_ptrOfficerHealtimer.GetTimeRemaining(),
                            Const.k_Dilithium_Type.kInjuredOfficer);

                totalDilithiumForOfficers += m_requiredDilithium;
            }
        }

        DilithiumPannel.transform.FindChild("Text_Dilithium").GetComponent<UILabel>().text =  totalDilithiumForOfficers.ToString()+ " DILITHIUM";
        }	
	}

}
