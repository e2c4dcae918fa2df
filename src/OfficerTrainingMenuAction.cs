/*
 * Runs the officer training screen: picking a training from a draggable list, showing a static
 * copy of the chosen officer, and checking and launching the training. OnEnable wires the bottom
 * back button and device back for the Starfleet or store route, and preselects the "o803" entry.
 * It also resolves the officer from OfficerScrollMenuAction's static id or
 * OfficerPanelInfo.g_SelectedOfficer and clones the avatar; OnDisable destroys the clone.
 * EVENT_FIRST taps on this screen pick another training. OnClickTrain checks the officer and the
 * cost in a fixed order and shows a numbered popup on the first failure; otherwise it raises
 * EVENT_TRAINOFFICER_CLICK and clears the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficerTrainingMenuAction : MonoBehaviour, IEventListener {
    private Camera gameCamera;
    /// <summary>
    /// Static list container found by path in OnEnable. ResetColors and the default selection both
    /// read it, so they need OnEnable to have run.
    /// </summary>
    private static UnityEngine.GameObject m_ptrdraggable;
    /// <summary>
    /// Tap gate for EVENT_FIRST. The training events clear it, and in this class only Update's
    /// timer sets it again.
    /// </summary>
    public static bool m_bIsenableTap;
    public static bool m_btimerfortap;
    public float m_fenableTap;
    private string TrainingId;
    private string OfficerId;
    /// <summary>
    /// Chooses which back handler OnEnable attaches; nothing in this class assigns it.
    /// </summary>
    public static bool m_bisstarfleet;
    private static string _trainingId = string.Empty;
    private UnityEngine.GameObject m_AvatarStatic;
    private UISprite m_TemplateAvatar;
    /// <summary>
    /// Filled lazily by GetSharedInstance.
    /// </summary>
    public static OfficerTrainingMenuAction m_ptrIofficerTrainingMenuAction;
    public void Start() {
        gameCamera = GameObject.Find("GameUI/Camera").camera;
    }

    public void RegisterEvents() {
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_TRAINOFFICER_CLICK, this);
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_OFFICERTRAINING_CLICK, this);
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_OFFICERTRAINING_BACKCLICK, this);
    }
    public void UnRegisterEvents() {
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_TRAINOFFICER_CLICK, this);
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_OFFICERTRAINING_CLICK, this);
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_OFFICERTRAINING_BACKCLICK, this);
    }

    /// <summary>
    /// True only when command, power and research are all zero; OnClickTrain then treats the cost
    /// as a dilithium (badges) cost. For example, all three at 0 gives true, while research 50
    /// gives false and the three-resource check is used.
    /// </summary>
    public bool CheckOfficerTrainingDilithiumCostZero(OfficerTrainingCost current)
    {
        if (current.cost.command == 0 && current.cost.power == 0 && current.cost.research == 0)
        {
            return true;
        }
        return false;
    }
    public void OnClickTrain() {
        // The scroll list's static id wins; the officer panel's selection is used only when that
        // id is null.
        if (OfficerScrollMenuAction.GetOfficerId() != null) {
            OfficerId = OfficerScrollMenuAction.GetOfficerId();
        }
        else {
            OfficerId = OfficerPanelInfo.g_SelectedOfficer;
        }

        Avatar avatar = Avatar.GetAvatarByOfficerCode(OfficerId);

        // flag marks the officer as busy: assigned to any mission, linked to any officer story,
        // holding a quick task, or under training on the map. Each loop stops at the first match.
        bool flag = false;
        for (int i = 0; i < MissionControl.SharedInstance().m_pszMissionList.Count; i++) {
            for (int j = 0; j < MissionControl.SharedInstance().m_pszMissionList[i].GetAssignedOfficers().Count; j++) {
                if (MissionControl.SharedInstance().m_pszMissionList[i].GetAssignedOfficers()[j] == avatar) {
                    flag = true;
                    break;
                }
            }
            if (flag) {
                break;
            }
        }

        // The flag check at the top skips this loop entirely once a mission match has been found.
        for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
            if (flag) {
                break;
            }
            if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
                flag = true;
                break;
            }
        }
        if (avatar.GetQuickTask() != null) {
            flag = true;

        }
        if (Map.GetSharedInstance().IsOfficerUnderTraining(avatar)) {
            flag = true;


        }

        // Busy is checked before sickness, so an officer who is both gets popup 21, not 22.
        if (flag == true) {
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();
            UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(21, 0);
            return;

        }
        if (avatar.GetAvatarIsSick()) {
            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
            UIController.GetSharedInstance().GetPopupSharedInstance().Init();
            UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(22, 0);
            return;
        }


        // With no training selected, the click ends silently, without a popup.
        if (TrainingId == null) {
            return;
        }


        {
            OfficerTrainingInfo current = UIController.GetSharedInstance().m_pszOfficerTrainingInfos.Find(x => x.code == TrainingId);
            // A training that raises one stat is refused with popup 35 when the officer already
            // has 300 or more in that stat. A training that raises all four is refused only when
            // all four are at 300 or more. For example, diplomacy 10 with the rest 0 and officer
            // Diplomacy 300 gives popup 35. A training that raises two or three stats matches no
            // branch and skips these checks.
            if (current.diplomacy > 0 && current.Combat == 0 && current.science == 0 && current.engineering == 0) {
                if (avatar.GetOfficerInfo().Diplomacy >= 300) {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(35, 0);
                    return;
                }
            }
            else if (current.diplomacy == 0 && current.Combat > 0 && current.science == 0 && current.engineering == 0) {
                if (avatar.GetOfficerInfo().Combat >= 300) {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(35, 0);
                    return;
                }
            }
            else if (current.diplomacy == 0 && current.Combat == 0 && current.science > 0 && current.engineering == 0) {
                if (avatar.GetOfficerInfo().Science >= 300) {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(35, 0);
                    return;
                }
            }

            else if (current.diplomacy == 0 && current.Combat == 0 && current.science == 0 && current.engineering > 0) {
                if (avatar.GetOfficerInfo().Engineering >= 300) {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(35, 0);
                    return;
                }
            }

            else if (current.diplomacy > 0 && current.Combat > 0 && current.science > 0 && current.engineering > 0) {
                if (avatar.GetOfficerInfo().Diplomacy >= 300 && avatar.GetOfficerInfo().Combat >= 300 && avatar.GetOfficerInfo().Science >= 300 && avatar.GetOfficerInfo().Engineering >= 300) {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(35, 0);
                    return;
                }
            }





            // The event data is built here but dropped if any cost check below returns.
            Hashtable hashData = new Hashtable();
            hashData.Add("TrainingId", TrainingId);
            hashData.Add("OfficerId", OfficerId);

            // The cost depends on both the training id and the current level from HUDdisplay.
            OfficerTrainingCost current1 = RoomCostHelper.GetSharedInstance().GetTrainingInfoCost(TrainingId, HUDdisplay.GetCurrentLevel());
            // A cost in command, power or research must be affordable in all three (popup 26). A
            // cost with all three at zero goes to dilithium, which needs dilithium usage switched
            // on and enough badges (popup 27).
            if (!CheckOfficerTrainingDilithiumCostZero(current1))
            {
                if (HUDdisplay.CheckCostValuesFor3Resources(current1.cost.command, current1.cost.research, current1.cost.power) == false)
                {
                    UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                    UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(26, 0);
                    return ;
                }
            }
            else
            {
                if (!UIController.GetSharedInstance().isDilithiumUsageOn)
                {
                    UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
                    return;
                }
                else
                {
                    if (HUDdisplay.DilithiumAvailable(current1.cost.badges) == false)
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(27, 0);
                        return;
                    }
                }
            }
            // The training room is the clicked tile when its room category is "oc114", else room
            // "oc114-o1921", else "oc114-o1875".
            if (Map.GetClickedTile() != null && Map.GetClickedTile().m_RoomData != null && Map.GetClickedTile().m_RoomData.roomCategoryCode == "oc114") {
                hashData.Add("tile", Map.GetClickedTile());
            }
            else {
                Tile room = QuickTask.GetRoom("oc114-o1921");
                if (room != null) {
                    hashData.Add("tile", room);
                }
                else {
                    room = QuickTask.GetRoom("oc114-o1875");
                    hashData.Add("tile", room);
                }
            }
            hashData.Add("isLoading", false);

            // The start time is sent as the timestamp's string form.
            hashData.Add("TrainingStartTime", TimerController.SharedInstance().GetTimeStamp().ToString());
            // This class also listens for EVENT_TRAINOFFICER_CLICK, so while registered its own
            // callback clears m_bIsenableTap. The lines after this clear both officer selections,
            // the highlights and TrainingId, so the next training needs a new pick.
            EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_TRAINOFFICER_CLICK, hashData);
            OfficerScrollMenuAction.SetOfficerId(null);
            OfficerPanelInfo.g_SelectedOfficer = null;
            ResetColors();
            TrainingId = null;
        }
    }

    /// <summary>
    /// While this class is registered, raising the back event first makes it unregister and
    /// switches off the scroll list's taps before the UI state changes.
    /// </summary>
    public void OnClickBackStarfleet() {
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_OFFICERTRAINING_BACKCLICK);
        UIController.GetSharedInstance().SetState(UIController.EUIState.OfficerTrainingScreen);
    }

    public void OnEnable() {
        m_ptrdraggable = GameObject.Find("GameUI/Camera/Anchor/CharacterTrainScreen/Center_Pannel/DraggablePanel").gameObject;
        RegisterEvents();
        // Any listeners already on BottomPannel_05 are cleared so each enable leaves a single back
        // handler on it; the list is then assigned back.
        List<EventDelegate> list = UIController.GetSharedInstance().m_ptrOfficerTrainingInfoPanel.transform.FindChild("Bottom_Pannel/BottomPannel_05").GetComponent<UIButton>().onClick;
        if (list.Count > 0) {
            list.Clear();
        }
        UIController.GetSharedInstance().m_ptrOfficerTrainingInfoPanel.transform.
            FindChild("Bottom_Pannel/BottomPannel_05").GetComponent<UIButton>().onClick = list;

        if (m_bisstarfleet) {
            // The delegate targets the OfficerTrainingMenuAction on the info panel, which may be a
            // different instance from this one. The same delegate is also registered for the
            // device back button.
            EventDelegate evntbackbtnlst_onclick = new EventDelegate(UIController.GetSharedInstance().m_ptrOfficerTrainingInfoPanel.GetComponent<OfficerTrainingMenuAction>(), "OnClickBackStarfleet");
            UIController.GetSharedInstance().m_ptrOfficerTrainingInfoPanel.transform.
           FindChild("Bottom_Pannel/BottomPannel_05").GetComponent<UIButton>().onClick.Add(evntbackbtnlst_onclick);
            UIController.GetSharedInstance().AddDeviceBackbuttondelegate(evntbackbtnlst_onclick);

        }
        else {
            EventDelegate evntbackbtnlst_onclick = new EventDelegate(UIController.GetSharedInstance().m_ptrOfficerTrainingInfoPanel.GetComponent<OfficerTrainingMenuAction>(), "OnClickBackStore");
            UIController.GetSharedInstance().m_ptrOfficerTrainingInfoPanel.transform.
                FindChild("Bottom_Pannel/BottomPannel_05").GetComponent<UIButton>().onClick.Add(evntbackbtnlst_onclick);
            UIController.GetSharedInstance().AddDeviceBackbuttondelegate(evntbackbtnlst_onclick);
        }
        // Preselects the "o803" entry: highlights it, takes its code label as TrainingId and
        // raises EVENT_TRAININGINFO_CLICK with that id.
        ResetColors();
        GameObject ptrobj = m_ptrdraggable.transform.FindChild("o803").gameObject;
        ptrobj.GetComponent<UISprite>().color = new Color32(244, 233, 233, 255);
        ptrobj.transform.FindChild("CombatTrainingPannel_02").GetComponent<UISprite>().color = new Color32(244, 233, 233, 255);
        TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
        TrainingId = ptrobj.transform.FindChild("code").GetComponent<UILabel>().text;
        Hashtable hashData = new Hashtable();
        hashData.Add("TrainingId", TrainingId);
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_TRAININGINFO_CLICK, hashData);

        if (OfficerScrollMenuAction.GetOfficerId() != null) {
            OfficerId = OfficerScrollMenuAction.GetOfficerId();
        }
        else {
            OfficerId = OfficerPanelInfo.g_SelectedOfficer;
        }

        Avatar avatar = Avatar.GetAvatarByOfficerCode(OfficerId);

        if (avatar != null) {
            // The template sprite is found and hidden once; it only supplies the parent and
            // position for each clone.
            if (m_TemplateAvatar == null) {
                m_TemplateAvatar = base.transform.FindChild("Left_Pannel/Avatar_01").GetComponent<UISprite>();
                m_TemplateAvatar.enabled = false;
            }
            // The live avatar is moved to the NGUI layer and set inactive only for the copy, so
            // the clone carries that layer and state. The original's layer and saved state are
            // restored afterwards.
            avatar.SaveStateToHolder();
            LayerMask prevLayer = avatar.GetAvatarGameObject().layer;
            avatar.ChangeAvatarLayer(avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));
            avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            m_AvatarStatic = UnityEngine.Object.Instantiate(avatar.GetAvatarGameObject()) as GameObject;
            // The quick-task loader and notification icon are stripped from the copy when present.
            Transform questTaskLoader = m_AvatarStatic.transform.FindChild("QuickTaskLoader");
            Transform notIconLoader = m_AvatarStatic.transform.FindChild("NotificationIcon");
            if (questTaskLoader != null) {

                UnityEngine.Object.Destroy(questTaskLoader.gameObject);
            }
            if (notIconLoader != null) {
                UnityEngine.Object.Destroy(notIconLoader.gameObject);
            }

            m_AvatarStatic.transform.parent = m_TemplateAvatar.transform.parent;
            m_AvatarStatic.transform.localPosition = m_TemplateAvatar.transform.localPosition;
            // The copy takes the template's place, scaled six times.
            m_AvatarStatic.transform.localScale = new Vector3(6, 6, 6);
            avatar.ChangeAvatarLayer(avatar.GetAvatarGameObject().transform, prevLayer);
            avatar.RestoreToPreviousState();
            m_AvatarStatic.SetActive(true);
        }
    }

    /// <summary>
    /// Destroying the copy here means each OnEnable builds a fresh one.
    /// </summary>
    public void OnDisable() {
        if (m_AvatarStatic != null) {
            UnityEngine.Object.Destroy(m_AvatarStatic);
        }
    }

    /// <summary>
    /// Returns to the officer button state and re-registers the officer panel's events when that
    /// panel exists.
    /// </summary>
    public void OnClickBackStore() {
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_OFFICERTRAINING_BACKCLICK);
        UIController.GetSharedInstance().SetState(UIController.EUIState.OfficerButtonClick);

        if (UIController.GetSharedInstance().m_ptrIOfficerpanelInfo != null)
            UIController.GetSharedInstance().m_ptrIOfficerpanelInfo.RegisterEvents();
    }

    public GameObject GetTrainingObject(Vector2 touchPos) {
        // Looks the camera up here if Start has not run yet.
        if (gameCamera == null) {
            gameCamera = GameObject.Find("GameUI/Camera").camera;
        }
        Ray ray = gameCamera.ScreenPointToRay(touchPos);
        RaycastHit RaycastHit;
        int layer_mask = 1 << LayerMask.NameToLayer("NGUI");

        if (Physics.Raycast(ray, out RaycastHit, float.PositiveInfinity)
            && (bool)RaycastHit.collider) {
            return RaycastHit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Same half-second re-enable timer as OfficerScrollMenuAction, but on this class's own
    /// statics.
    /// </summary>
    public void Update() {

        if (m_btimerfortap) {

            if (m_fenableTap < 0.5f) {
                m_fenableTap += 1.0f * Time.deltaTime;
            }
            else {
                m_fenableTap = 0.0f;
                m_btimerfortap = false;
                m_bIsenableTap = true;
            }
        }
    }
    /// <summary>
    /// Returns the static _trainingId, not the TrainingId field used elsewhere in this class.
    /// </summary>
    public static string GetTrainingID() {

        return _trainingId;
    }

    public void Event_Handler_Callback(EventId type, System.Object data) {
        switch (type) {
            case EventId.EVENT_FIRST:
                // Taps count only while the UI is in OfficerTrainScreenInfo.
                if (UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.OfficerTrainScreenInfo)
                    return;
                if (m_bIsenableTap) {
                    GameObject ptrGameObject = GetTrainingObject(Input.mousePosition);
                    // A hit without a "code" child changes nothing.
                    if (ptrGameObject != null)
                        if (ptrGameObject.transform.FindChild("code") != null) {
                            ResetColors();
                            ptrGameObject.GetComponent<UISprite>().color = new Color32(244, 233, 233, 255);
                            ptrGameObject.transform.FindChild("CombatTrainingPannel_02").GetComponent<UISprite>().color = new Color32(244, 233, 233, 255);
                            TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
                            TrainingId = ptrGameObject.transform.FindChild("code").GetComponent<UILabel>().text;

                            Hashtable hashData = new Hashtable();
                            hashData.Add("TrainingId", TrainingId);
                            EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_TRAININGINFO_CLICK, hashData);
                        }
                    ptrGameObject = null;
                }


                break;
            case EventId.EVENT_OFFICERTRAINING_CLICK:
            case EventId.EVENT_TRAINOFFICER_CLICK:
                m_bIsenableTap = false;
                break;
            case EventId.EVENT_OFFICERTRAININGINFO_CLICK:

                // The data must be a Hashtable with an "OfficerId" entry, as
                // OfficerScrollMenuAction.OnClickNext sends.
                Hashtable hashData1 = (Hashtable)data;
                OfficerId = hashData1["OfficerId"].ToString();
                break;
            case EventId.EVENT_OFFICERTRAINING_BACKCLICK:
                // Back also switches off the scroll list's taps; RegisterEvents runs again on the
                // next OnEnable.
                OfficerScrollMenuAction.m_bIsenableTap = false;
                UnRegisterEvents();
                break;

        }
    }

    /// <summary>
    /// Every child of the draggable needs a UISprite and a CombatTrainingPannel_02 child, or the
    /// loop fails partway.
    /// </summary>
    private void ResetColors() {

        foreach (Transform child in m_ptrdraggable.transform) {
            child.GetComponent<UISprite>().color = new Color32(176, 90, 91, 255);
            child.transform.FindChild("CombatTrainingPannel_02").GetComponent<UISprite>().color = new Color32(176, 90, 91, 255);
        }
    }
    void Destroy() {
        UnRegisterEvents();
    }
    /// <summary>
    /// Creates the instance with new when the static is null, and returns the same one afterwards.
    /// </summary>
    public static OfficerTrainingMenuAction GetSharedInstance() {
        if (object.ReferenceEquals(m_ptrIofficerTrainingMenuAction, null)) {
            m_ptrIofficerTrainingMenuAction = new OfficerTrainingMenuAction();
        }
        return m_ptrIofficerTrainingMenuAction;
    }
}
