/*
 * Lets the player pick an officer from a scrolling list by tapping. While enabled, it listens for
 * EVENT_FIRST, officer-training-info clicks and show-main-menu. On EVENT_FIRST it raycasts from
 * the mouse position; a hit object with a "code" child supplies the static OfficerId, is tinted
 * blue after its siblings are reset, and triggers EVENT_DISPLAYOFFICER_DETAILS. The other two
 * events switch tapping off, and Update can switch it back on after a half-second timer. OfficerId
 * is static, so other screens read and clear it through GetOfficerId and SetOfficerId.
 */
using System.Collections;
using UnityEngine;

public class OfficerScrollMenuAction : MonoBehaviour, IEventListener {
    private UIDraggablePanel m_ScrollingPanel;
    private Camera gameCamera;
    public static bool m_btimerfortap;
    public float m_fenableTap;
    /// <summary>
    /// Gate for tap handling in Event_Handler_Callback. OnEnable sets it; OnDisable and the
    /// training and main-menu events clear it.
    /// </summary>
    public static bool m_bIsenableTap = false;
    public static string OfficerId;

    public void Start() {
        gameCamera = GameObject.Find("GameUI/Camera").camera;
    }

    void OnEnable() {
        m_bIsenableTap = true;
        RegisterEvents();
        EventDelegate OnEscapePress = new EventDelegate(this, "OnClickExit");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(OnEscapePress);
    }
    void OnDestroy() {
        UnRegisterEvents();
    }
    void OnDisable() {
        m_bIsenableTap = false;
        UnRegisterEvents();
    }
    public void Update() {
        // Nothing in this class sets m_btimerfortap. Once it is true, the counter grows by
        // deltaTime until it reaches 0.5, then taps are re-enabled and the timer stops; at 60 fps
        // that takes about 30 frames.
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
    public void RegisterEvents() {
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
        EventHandler.SharedInstance().AddListener((EventId)EventId.EVENT_SHOW_MAINMENU, this);
    }
    public void UnRegisterEvents() {
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
        EventHandler.SharedInstance().RemoveListener((EventId)EventId.EVENT_SHOW_MAINMENU, this);
    }
    /// <summary>
    /// Returns the object of the first collider hit by a ray from the GameUI camera through the
    /// screen point, at any range, or null. gameCamera is set in Start, so this needs Start to have
    /// run.
    /// </summary>
    public GameObject GetOfficerObject(Vector2 touchPos) {
        Ray ray = gameCamera.ScreenPointToRay(touchPos);
        RaycastHit RaycastHit;
        int layer_mask = 1 << LayerMask.NameToLayer("NGUI");

        if (Physics.Raycast(ray, out RaycastHit, float.PositiveInfinity)
            && (bool)RaycastHit.collider) {
            return RaycastHit.collider.gameObject;
        }
        return null;
    }
    public void OnClickExit() {
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_SHOW_MAINMENU);

    }
    /// <summary>
    /// Sends the current static OfficerId, which may be null if nothing was picked, together with
    /// isStarfleet set to true.
    /// </summary>
    public void OnClickNext() {
        Hashtable hashData = new Hashtable();
        hashData.Add("OfficerId", OfficerId);
        hashData.Add("isStarfleet", true);
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_OFFICERTRAININGINFO_CLICK, hashData);
    }
    public void OnClickMove() {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1.0f, false, 1, -1);
        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_ROOMMOVE_START, Map.GetTiletoMove());
    }

    public static string GetOfficerId() {
        return OfficerId;
    }

    public static void SetOfficerId(string id) {
        OfficerId = id;
    }

    public void Event_Handler_Callback(EventId type, System.Object data) {
        switch (type) {
            case EventId.EVENT_FIRST:
                if (m_bIsenableTap) {
                    GameObject ptrGameObject = GetOfficerObject(Input.mousePosition);
                    // Colliders without a "code" child are ignored, so taps on other UI do
                    // nothing.
                    if (ptrGameObject != null && ptrGameObject.transform.FindChild("code") != null) {
                        OfficerId = ptrGameObject.transform.FindChild("code").GetComponent<UILabel>().text;
                        // Every sibling under the hit object's parent is reset before the hit one
                        // is tinted, so only one entry stays highlighted.
                        ResetColor(ptrGameObject.transform.parent.gameObject);
                        ptrGameObject.transform.FindChild("disable").GetComponent<UISprite>().color = new Color32(55, 115, 167, 255);
                        Hashtable hashData = new Hashtable();
                        hashData.Add("OfficerId", OfficerId);
                        EventHandler.SharedInstance().TriggerEvent((EventId)EventId.EVENT_DISPLAYOFFICER_DETAILS, hashData);
                        ptrGameObject = null;
                    }
                }
                break;
            case EventId.EVENT_SHOW_MAINMENU:
            case EventId.EVENT_OFFICERTRAININGINFO_CLICK:
                m_bIsenableTap = false;
                break;

        }
    }
    /// <summary>
    /// Each child of parent needs a "disable" child with a UISprite, or the lookup fails partway
    /// through the list.
    /// </summary>
    public static void ResetColor(GameObject parent) {
        foreach (Transform child in parent.transform) {
            child.transform.FindChild("disable").GetComponent<UISprite>().color = new Color32(21, 46, 68, 255);
        }
    }
}
