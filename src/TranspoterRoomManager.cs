/*
 * Drives a VIP officers panel with two tabs, one for active officers and one for available
 * officers, each with its own scroll view. The Create methods build one list item per officer from
 * a prefab and put a clone of the officer's avatar into it. They can also select that item.
 * Selecting an item stores its code label in VIPofficerId and fills the info area through
 * SetVIPofficerInfo. Clicks arrive through Event_Handler_Callback: tab clicks swap the scroll
 * views and button colours and reselect the first item, and a pick raycasts from the mouse
 * position. Story, star base and exit clicks destroy the list items and unregister the listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives events from EventHandler.SharedInstance through Event_Handler_Callback, for the six ids
/// added in RegisterEvents.
/// </summary>
public class TranspoterRoomManager : IEventListener
{
	/// <summary>
	/// Root of the panel; every child lookup here uses a path relative to it, and a path that does
	/// not exist makes the following .gameObject or GetComponent access throw.
	/// </summary>
	private GameObject m_ptrVIPofficersPanel;
    /// <summary>
    /// Initiate Story button; shown on the active tab, hidden on the available tab, and enabled
    /// only for an officer whose story is not running.
    /// </summary>
    private GameObject m_ptrInitiateStory;
    /// <summary>
    /// Star base button, shown only on the available tab.
    /// </summary>
    private GameObject m_ptrStarBase;
    /// <summary>
    /// Tab button whose default colour is swapped with the other tab button's whenever the tab
    /// changes.
    /// </summary>
    private GameObject m_ptrActiveOfficer;
    private GameObject m_ptrAvailableOfficer;
    private GameObject m_ptrdraggable;
    private GameObject m_ptrdraggable1;
    /// <summary>
    /// Item built most recently by a Create method; each call overwrites it, so it refers only to
    /// the last item.
    /// </summary>
    private GameObject infoItem;
    /// <summary>
    /// Active and available scroll views; the tab handlers keep exactly one of them visible, and
    /// DestroyVIPofficersItems destroys their children.
    /// </summary>
    private GameObject activedraggable;
    private GameObject availabledraggable;
    /// <summary>
    /// Found on first use in GetVIPOfficerObject and cached.
    /// </summary>
    private Camera  gameCamera;
    /// <summary>
    /// Officer code of the selected item, read from its "code" label; Avatar.GetAvatarByOfficerCode
    /// turns it back into an avatar for the info area and for starting a story.
    /// </summary>
    private string VIPofficerId;
    /// <summary>
    /// The single avatar clone shown in the info area; SetVIPofficerInfo destroys it before making
    /// a new one.
    /// </summary>
    private GameObject avatarStatic;
    /// <summary>
    /// Read here only for its Count, to choose between VIPsPanel and NoVIPsAvailable when the
    /// available tab is clicked.
    /// </summary>
    public List<Avatar> listavailableVips = new List<Avatar>();
    /// <summary>
    /// Read here only for its Count, which picks the panel and whether Initiate Story is enabled on
    /// the active tab.
    /// </summary>
    public List<Avatar> listActiveVips = new List<Avatar>();
    /// <summary>
    /// Items built by the Create methods; the tab handlers select the first entry, and
    /// DestroyVIPofficersItems removes entries as it destroys them.
    /// </summary>
    private List<GameObject> listAvailableVipObjects = new List<GameObject>();
    private List<GameObject> listActiveVipObjects = new List<GameObject>();
    public TranspoterRoomManager(GameObject vipOfficersPanel)
    {
        // Finds the buttons and both scroll views once by fixed path; the colours below give the
        // active tab's look, matching EVENT_ONCLICK_ACTIVEVIPS, and registration comes last so
        // these fields are set before the callback can run.
        m_ptrVIPofficersPanel = vipOfficersPanel;
        m_ptrInitiateStory = m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel06").gameObject;
        m_ptrStarBase = m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel08").gameObject;
        m_ptrActiveOfficer = m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel05").gameObject;
        m_ptrAvailableOfficer = m_ptrVIPofficersPanel.transform.FindChild("BottomAnchor/Bottom Panel03").gameObject;
        activedraggable = m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/ScrollPanel/ScrollViewForActiveOfficers").gameObject;
        availabledraggable = m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/ScrollPanel/ScrollViewForAvailableOfficers").gameObject;

        m_ptrAvailableOfficer.GetComponent<UIButton>().defaultColor = new Color32(72, 148, 243, 255);
        m_ptrAvailableOfficer.GetComponent<UIButton>().UpdateColor(true, true);

        m_ptrActiveOfficer.GetComponent<UIButton>().defaultColor = new Color32(255, 255, 255, 255);
        m_ptrActiveOfficer.GetComponent<UIButton>().UpdateColor(true, true);
        RegisterEvents();
    }
 
    /// <summary>
    /// Builds one row in the active scroll view with the same steps as
    /// CreateAvailableVIPofficerItem, but it also makes the active scroll view the visible one.
    /// </summary>
    public void CreateActiveVIPofficerItem(GameObject objparent, Vector3 pos, Avatar avatarInfo,bool isFirst)
    {
        // Instantiates the item prefab and parents it to the active scroll view under objparent,
        // found by path on each call rather than through activedraggable.
        infoItem = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/VipOfficerItem");
        infoItem.transform.parent = objparent.transform.FindChild("CenterAnchor/VIPsPanel/ScrollPanel/ScrollViewForActiveOfficers");
        infoItem.transform.localScale = new Vector3(1f, 0.8f, 1f);
        infoItem.transform.localPosition = pos;
        // The "enable" child marks the selected item; new items start unselected and ResetDisable
        // turns it on for one item.
        infoItem.transform.FindChild("enable").gameObject.SetActive(false);
        infoItem.transform.FindChild("TextName").GetComponent<UILabel>().text = Avatar.trimOfficerName(avatarInfo.GetAvatarGameObject().name);
        // The "code" label holds the officer code; every selection path later reads this text back
        // as the key for Avatar.GetAvatarByOfficerCode.
        infoItem.transform.FindChild("code").GetComponent<UILabel>().text = avatarInfo.GetOfficerInfo().code;
        //-- Create a copy of officer
        Avatar avatarHolder = avatarInfo;
        // State is saved before the layer and state change, so RestoreToPreviousState at the end
        // can undo them on the live avatar.
        avatarHolder.SaveStateToHolder();
        LayerMask layerHolder = avatarHolder.GetAvatarGameObject().layer;
        // The layer is changed before Instantiate so the clone is created on the OTClip layer.
        avatarHolder.ChangeAvatarLayer(avatarHolder.GetAvatarGameObject().transform, LayerMask.NameToLayer("OTClip"));
        if (avatarHolder != null)
        {
            avatarHolder.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            // Instantiate clones the avatar's GameObject; only the clone is moved into the item,
            // and the original keeps its parent.
            var o_newAvatar = GameObject.Instantiate(avatarHolder.GetAvatarGameObject()) as GameObject;
            o_newAvatar.name = "AvatarImage";
            o_newAvatar.SetActive(true);

            var QuickTaskLoader = o_newAvatar.transform.FindChild("QuickTaskLoader");
            var NotificationIcon = o_newAvatar.transform.FindChild("NotificationIcon");

            // Removes the loader and notification children from the clone when they exist, so they
            // do not appear in the row.
            if (QuickTaskLoader != null)
            {
                GameObject.Destroy(QuickTaskLoader.gameObject);
            }
            if (NotificationIcon != null)
            {
                GameObject.Destroy(NotificationIcon.gameObject);
            }

            // Without its collider the clone cannot be the object the raycast in
            // GetVIPOfficerObject hits.
            GameObject.Destroy(o_newAvatar.collider);
            o_newAvatar.transform.parent = infoItem.transform;

            // Places the clone relative to the Officer1_1 placeholder: a placeholder at (0, 0, 0)
            // puts the clone at (20, -26, 0); the placeholder sprite is then hidden.
            Vector3 origin = infoItem.transform.FindChild("Officer1_1").transform.localPosition;
            o_newAvatar.transform.localPosition = new Vector3(origin.x + 20, origin.y - 26, origin.z);
            infoItem.transform.FindChild("Officer1_1").GetComponent<UISprite>().enabled = false;
            o_newAvatar.transform.localScale = new Vector3(3f, 2.6f, 3f);

        }
        // Only the item flagged first is selected: its code becomes VIPofficerId, it gets the
        // highlight, and the info area is filled for it.
        if (isFirst)
        {
            VIPofficerId = infoItem.transform.FindChild("code").GetComponent<UILabel>().text;
            ResetDisable(infoItem);
            //Set Face of Active VIP Officer:
            SetVIPofficerInfo(VIPofficerId);
        }
        
        // Shows the active list and hides the available one on every call, not only for the first
        // item.
        activedraggable.gameObject.SetActive(true);
        availabledraggable.gameObject.SetActive(false);

        //-- Restore Avatar which is copied.
        avatarHolder.RestoreToPreviousState();

        // Tracked so EVENT_ONCLICK_ACTIVEVIPS can reselect the first item and
        // DestroyVIPofficersItems can remove it.
        listActiveVipObjects.Add(infoItem);
    }

    /// <summary>
    /// Same steps as CreateActiveVIPofficerItem for the available scroll view, except that it
    /// leaves the visible scroll view unchanged.
    /// </summary>
    public void CreateAvailableVIPofficerItem(GameObject objparent, Vector3 pos, Avatar avatarInfo,bool isFirst)
    {
        // Stores the available scroll view under objparent in m_ptrdraggable1, and the new item is
        // parented to it.
        m_ptrdraggable1 = objparent.transform.FindChild("CenterAnchor/VIPsPanel/ScrollPanel/ScrollViewForAvailableOfficers").gameObject;
        infoItem = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/VipOfficerItem");
        infoItem.transform.parent = m_ptrdraggable1.transform;
        infoItem.transform.localScale = new Vector3(1f, 0.8f, 1f);
        infoItem.transform.localPosition = pos;
        infoItem.transform.FindChild("enable").gameObject.SetActive(false);
        infoItem.transform.FindChild("TextName").GetComponent<UILabel>().text = Avatar.trimOfficerName(avatarInfo.GetAvatarGameObject().name);
        infoItem.transform.FindChild("code").GetComponent<UILabel>().text = avatarInfo.GetOfficerInfo().code;
        //-- Create a copy of officer
        Avatar avatarHolder = avatarInfo;
        avatarHolder.SaveStateToHolder();
        LayerMask layerHolder = avatarHolder.GetAvatarGameObject().layer;
        avatarHolder.ChangeAvatarLayer(avatarHolder.GetAvatarGameObject().transform, LayerMask.NameToLayer("OTClip"));
        if (avatarHolder != null)
        {
            avatarHolder.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            var o_newAvatar = GameObject.Instantiate(avatarHolder.GetAvatarGameObject()) as GameObject;
            o_newAvatar.name = "AvatarImage";
            o_newAvatar.SetActive(true);

            var QuickTaskLoader = o_newAvatar.transform.FindChild("QuickTaskLoader");
            var NotificationIcon = o_newAvatar.transform.FindChild("NotificationIcon");

            if (QuickTaskLoader != null)
            {
                GameObject.Destroy(QuickTaskLoader.gameObject);
            }
            if (NotificationIcon != null)
            {
                GameObject.Destroy(NotificationIcon.gameObject);
            }

            GameObject.Destroy(o_newAvatar.collider);
            o_newAvatar.transform.parent = infoItem.transform;

            Vector3 origin = infoItem.transform.FindChild("Officer1_1").transform.localPosition;
            o_newAvatar.transform.localPosition = new Vector3(origin.x+20, origin.y-26, origin.z);
            infoItem.transform.FindChild("Officer1_1").GetComponent<UISprite>().enabled = false;
            o_newAvatar.transform.localScale = new Vector3(3f, 2.6f, 3f);
        }
        // As in the active version, only the first item is highlighted and shown in the info area.
        if(isFirst)
        {
            VIPofficerId = infoItem.transform.FindChild("code").GetComponent<UILabel>().text;
            ResetDisable(infoItem);
            SetVIPofficerInfo(VIPofficerId);
        }
        //-- Restore Avatar which is copied.
        avatarHolder.RestoreToPreviousState();
        // Tracked so EVENT_ONCLICK_AVAILABLEVIPS can reselect the first item and
        // DestroyVIPofficersItems can remove it.
        listAvailableVipObjects.Add(infoItem);
    }

    private void Update()
    {}

    /// <summary>
    /// Returns the VIP list item under a screen point, or null when none is hit.
    /// </summary>
    public GameObject GetVIPOfficerObject(Vector2 touchPos)
    {
        if (gameCamera == null)
        {
            gameCamera = GameObject.Find("GameUI/Camera").camera;
        }

        Ray ray = gameCamera.ScreenPointToRay(touchPos);
        RaycastHit hit;

        int layermask = 1 << LayerMask.NameToLayer("NGUI");

        // Raycast reports the nearest collider along the ray; if that collider is not tagged
        // VIPofficerItem the result is null, even when an item lies behind it.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
        {
            if (hit.collider && hit.collider.tag == "VIPofficerItem")
                return hit.collider.gameObject;

            else
                return null;
        }

        return null;
    }

    /// <summary>
    /// Subscribes to six event ids, and UnRegisterEvents removes the same six; both are public, so
    /// RegisterEvents can be called again after DestroyVIPofficersItems has unregistered.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ONCLICK_AVAILABLEVIPS, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ONCLICK_ACTIVEVIPS, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ONCLICK_STARBASE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ONCLICK_INITATESTORY, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ONCLICK_AVAILABLEVIPS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ONCLICK_ACTIVEVIPS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ONCLICK_STARBASE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ONCLICK_INITATESTORY, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
    }
    /// <summary>
    /// Dispatches on the event id; no case reads the data argument.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            // Available tab: shows star base instead of Initiate Story, swaps the scroll views and
            // tab colours, then picks the list panel or NoVIPsAvailable by
            // listavailableVips.Count.
            case EventId.EVENT_ONCLICK_AVAILABLEVIPS:
                {
                    m_ptrStarBase.gameObject.SetActive(true);
                    m_ptrInitiateStory.gameObject.SetActive(false);
                    activedraggable.gameObject.SetActive(false);
                    availabledraggable.gameObject.SetActive(true);

                    m_ptrAvailableOfficer.GetComponent<UIButton>().defaultColor = new Color32(255, 255, 255, 255);
                    m_ptrAvailableOfficer.GetComponent<UIButton>().UpdateColor(true, true);

                    m_ptrActiveOfficer.GetComponent<UIButton>().defaultColor = new Color32(248, 240, 0, 255);
                    m_ptrActiveOfficer.GetComponent<UIButton>().UpdateColor(true, true);

                    if (listavailableVips.Count > 0)
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(true);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(false);
                    }
                    else
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(false);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(true);
                    }
                    // Selects the first built item, if there is one, so the info area matches the
                    // shown list; this checks built items, not listavailableVips.
                    if (listAvailableVipObjects.Count > 0)
                    {
                        GameObject x = listAvailableVipObjects[0];
                        VIPofficerId = x.transform.FindChild("code").GetComponent<UILabel>().text;
                        ResetDisable(x);
                        SetVIPofficerInfo(VIPofficerId);
                    }
                }
                break;
            // Active tab: reverses the available tab's changes and restores the colours the
            // constructor set.
            case EventId.EVENT_ONCLICK_ACTIVEVIPS:
                {
                    m_ptrStarBase.gameObject.SetActive(false);
                    m_ptrInitiateStory.gameObject.SetActive(true);
                     activedraggable.gameObject.SetActive(true );
                    availabledraggable.gameObject.SetActive(false);

                    m_ptrAvailableOfficer.GetComponent<UIButton>().defaultColor = new Color32(72, 148, 243, 255);
                    m_ptrAvailableOfficer.GetComponent<UIButton>().UpdateColor(true, true);

                    m_ptrActiveOfficer.GetComponent<UIButton>().defaultColor = new Color32(255, 255, 255, 255);
                    m_ptrActiveOfficer.GetComponent<UIButton>().UpdateColor(true, true);
                    // With no active VIPs the Initiate Story button is also disabled and greyed;
                    // otherwise it is enabled, though SetVIPofficerInfo below can disable it again
                    // for an officer whose story is running.
                    if (listActiveVips.Count > 0)
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(true);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(false);

                        m_ptrInitiateStory.GetComponent<UIButton>().enabled = true;
                        m_ptrInitiateStory.GetComponent<UIButton>().defaultColor = new Color32(228, 124, 0, 255);
                        m_ptrInitiateStory.GetComponent<UIButton>().UpdateColor(true, true);

                    }
                    else
                    {
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").gameObject.SetActive(false);
                        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/NoVIPsAvailable").gameObject.SetActive(true);

                        m_ptrInitiateStory.GetComponent<UIButton>().enabled = false;
                        m_ptrInitiateStory.GetComponent<UIButton>().defaultColor = new Color32(135, 135, 135, 255);
                        m_ptrInitiateStory.GetComponent<UIButton>().UpdateColor(true, true);

                    }
                    if (listActiveVipObjects.Count > 0)
                    {
                        GameObject x = listActiveVipObjects[0];
                        VIPofficerId = x.transform.FindChild("code").GetComponent<UILabel>().text;
                        ResetDisable(x);
                        SetVIPofficerInfo(VIPofficerId);
                      
                    }
                }
                break;
            // Switches the UI state, then removes the items and unregisters.
            case EventId.EVENT_ONCLICK_STARBASE:
                {
                    UIController.GetSharedInstance().SetState(UIController.EUIState.StarBase);
                    DestroyVIPofficersItems();
                }
                break;
            case EventId.EVENT_ONCLICK_INITATESTORY:
                {
                    // Starts the selected officer's introductory challenge only when the code
                    // finds an avatar whose story is not running; setting the flag afterwards
                    // stops a second click from starting it again.
                    Avatar _avatar = Avatar.GetAvatarByOfficerCode(VIPofficerId);
                    if (_avatar != null && !_avatar.GetIsVIPStoryRunning())
                    {
                        OfficerStoryControl.SharedInstance().StartOfficerStory(_avatar.GetOfficerInfo().introductoryChallenge, null, null);

                        //--If story is created, disable infrm button.
                        _avatar.SetIsVIPStoryRunning(true);
                        // After a story starts, the items are destroyed and the listener
                        // unregistered.
                        DestroyVIPofficersItems();
                    }
                }
                break;
             
            // Pick event: raycasts from the current mouse position and, on a hit, plays the select
            // sound and selects that item the same way the tab handlers do.
            case EventId.EVENT_FIRST:
                {
                    GameObject go = GetVIPOfficerObject(Input.mousePosition);
                    if (go != null)
                    {
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_OfficerSelectSound, 1f, false, 1, -1);

                        VIPofficerId = go.transform.FindChild("code").GetComponent<UILabel>().text;
                        ResetDisable(go);
                        SetVIPofficerInfo(VIPofficerId);
                        go = null;
                    }
                }
                break;
            // Exit removes the items and unregisters, with no UI state change here.
            case EventId.EVENT_TELEPORT_EXITCLICK:
                {
                    DestroyVIPofficersItems();
                }
                break;
        }
    }

    //Set the Specific Active VIP Officer Face
    private void SetVIPofficerInfo(string code)
    {
        // The code must match an avatar and the officer must have at least two traits, because
        // traits 0 and 1 are read without a check.
        Avatar _avatar = Avatar.GetAvatarByOfficerCode(code);
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Text-TrainOfficers").GetComponent<UILabel>().text = _avatar.GetAvatarGameObject().name;
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescone").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().officerTraits[0].label + ":" + _avatar.GetOfficerInfo().officerTraits[0].traitDescription;
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDesctwo").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().officerTraits[1].label + ":" + _avatar.GetOfficerInfo().officerTraits[1].traitDescription;

        // Traits 2 and 3 are optional: with three traits the third label shows trait 2 and the
        // fourth is active but empty; with two or fewer, both labels are cleared and hidden.
        if (_avatar.GetOfficerInfo().officerTraits.Count > 2)
        {
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescthree").gameObject.SetActive(true);
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescfour").gameObject.SetActive(true);
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescthree").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().officerTraits[2].label + ":" + _avatar.GetOfficerInfo().officerTraits[2].traitDescription;
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescfour").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().officerTraits.Count > 3 ? _avatar.GetOfficerInfo().officerTraits[3].label + ":" + _avatar.GetOfficerInfo().officerTraits[3].traitDescription : string.Empty;
           
        }
        else
        {
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescthree").GetComponent<UILabel>().text = string.Empty;
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescfour").GetComponent<UILabel>().text = string.Empty;
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescthree").gameObject.SetActive(false);
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/DraggablePanel/TextDescfour").gameObject.SetActive(false);
        }
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Diplomacy Bar/Text").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().Diplomacy.ToString();
        // Each bar fills to value / 300: a Diplomacy of 150 gives a fill of 0.5.
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Diplomacy Bar/Pink").GetComponent<UISprite>().fillAmount = _avatar.GetOfficerInfo().Diplomacy / 300f;
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Combat Bar/Text").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().Combat.ToString();
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Combat Bar/Yellow").GetComponent<UISprite>().fillAmount = _avatar.GetOfficerInfo().Combat / 300f;
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Science Bar/Text").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().Science.ToString();
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Science Bar/Blue").GetComponent<UISprite>().fillAmount = _avatar.GetOfficerInfo().Science / 300f;
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Engineering Bar/Text").GetComponent<UILabel>().text = _avatar.GetOfficerInfo().Engineering.ToString();
        m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Engineering Bar/Red").GetComponent<UISprite>().fillAmount = _avatar.GetOfficerInfo().Engineering / 300f;

        //-- Set Avatar into InfoBar;
        //-- Create a copy of officer
        Avatar avatarHolder = _avatar;
        // As in the Create methods, state is saved and the layer set (here NGUI) before cloning,
        // and the state is restored afterwards.
        avatarHolder.SaveStateToHolder();
        LayerMask layerHolder = avatarHolder.GetAvatarGameObject().layer;
        avatarHolder.ChangeAvatarLayer(avatarHolder.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));
        if (avatarHolder != null)
        {
            // Destroys the previous clone first, so the info area holds only one avatar.
            if (avatarStatic != null)
            {
                GameObject.Destroy(avatarStatic);
                avatarStatic = null;
            }
            avatarHolder.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            avatarStatic = GameObject.Instantiate(avatarHolder.GetAvatarGameObject()) as GameObject;
            avatarStatic.name = "AvatarImage";
            avatarStatic.SetActive(true);
            var QuickTaskLoader = avatarStatic.transform.FindChild("QuickTaskLoader");
            var NotificationIcon = avatarStatic.transform.FindChild("NotificationIcon");

            if (QuickTaskLoader != null)
            {
                GameObject.Destroy(QuickTaskLoader.gameObject);
            }
            if (NotificationIcon != null)
            {
                GameObject.Destroy(NotificationIcon.gameObject);
            }

            GameObject.Destroy(avatarStatic.collider);
            // The clone takes the Officer1 placeholder's position at four times scale, and the
            // placeholder sprite is hidden.
            avatarStatic.transform.parent = m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel").transform;
            avatarStatic.transform.localPosition = m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Officer1").transform.localPosition;
            m_ptrVIPofficersPanel.transform.FindChild("CenterAnchor/VIPsPanel/Officer1").GetComponent<UISprite>().enabled = false;
            avatarStatic.transform.localScale = new Vector3(4f, 4f, 4f);
        }
        //-- Restore Avatar which is copied.
        avatarHolder.RestoreToPreviousState();
        
        // Initiate Story is greyed and disabled while this officer's story runs, and enabled
        // otherwise.
        if (_avatar != null)
        {
            if (_avatar.GetIsVIPStoryRunning())
            {
                m_ptrInitiateStory.GetComponent<UIButton>().enabled = false;
                m_ptrInitiateStory.GetComponent<UIButton>().defaultColor = new Color32(135, 135, 135, 255);
                m_ptrInitiateStory.GetComponent<UIButton>().UpdateColor(true, true);

            }
            else
            {
                m_ptrInitiateStory.GetComponent<UIButton>().enabled = true;
                m_ptrInitiateStory.GetComponent<UIButton>().defaultColor = new Color32(228, 124, 0, 255);
                m_ptrInitiateStory.GetComponent<UIButton>().UpdateColor(true, true);
            }
        }
    }

    /// <summary>
    /// Destroys every child of both scroll views and drops each from its list, then unregisters;
    /// Unity defers Destroy to the end of the frame, so the loop sees every child, and
    /// avatarStatic, a child of VIPsPanel, is kept.
    /// </summary>
    private void DestroyVIPofficersItems()
    {
        foreach (Transform item1 in activedraggable.transform)
        {
            listActiveVipObjects.Remove(item1.gameObject);
            GameObject.Destroy(item1.gameObject);
        }
        foreach (Transform item2 in availabledraggable.transform)
        {
            listAvailableVipObjects.Remove(item2.gameObject);
            GameObject.Destroy(item2.gameObject);
        }
        //-- After destroying remove the call back.
        UnRegisterEvents();
    }
    /// <summary>
    /// Clears the "enable" highlight on every sibling under the item's parent, then sets the item's
    /// own, so one item per scroll view is highlighted; each sibling needs an "enable" child.
    /// </summary>
    private void ResetDisable(GameObject item)
    {
        foreach (Transform _item in item.transform.parent)
        {
            _item.transform.FindChild("enable").gameObject.SetActive(false);
        }
        item.transform.FindChild("enable").gameObject.SetActive(true);
    }
    /// <summary>
    /// Only unregisters; unlike DestroyVIPofficersItems it leaves the items in place.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }
}
