/*
 * Turns raw touches into game events once per frame. Update asks TouchManager to process touches
 * and then reads the phase of touch 0. With one finger it tracks swipe direction and drag distance
 * from the recorded start point; with two fingers it computes the change in pinch distance and
 * each finger's speed. On release it emits end, swipe, tap or double-tap events. Swipe state
 * persists across frames and is reset only when touch 0 ends. When the static
 * m_IsMultiTouchEnabled flag is set, a second pass reports begin and tap for fingers 0 to 4,
 * sharing m_touchStartPos with the single-touch code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputManager
{
	//-----------------------------------------------
	// Swipe
    public const float SWIPE_DIAGONAL_RANGE = 45;
    public const float SWIPE_HORIZONTAL_RANGE = 45;
    public const float SWIPE_VERTICAL_RANGE = 45;
    /// <summary>
    /// A touch must move this far from its start before a swipe direction is fixed. A release
    /// closer than this counts as a tap.
    /// </summary>
    public const float SWIPE_MIN_LENGTH = 20;
    /// <summary>
    /// Distance from the start at which a valid swipe fires while the finger is still moving.
    /// </summary>
    public static readonly float SWIPE_TRIGGER_LENGTH = 30.0f;
	//-----------------------------------------------

    public Vector2 CurDist { get; protected set; }
    /// <summary>
    /// PrevDist, CurDist, TouchDelta and the two speeds are written only by the two-finger branch
    /// of Update. They keep their last values otherwise.
    /// </summary>
    public Vector2 PrevDist { get; protected set; }
    public float TouchDelta { get; protected set; }
    public float SpeedTouch0 { get; protected set; }
    public float SpeedTouch1 { get; protected set; }
    public float HorizDelta { get; protected set; }
    public float VertDelta { get; protected set; }

    private bool m_enabled = true;
    public bool enabled
    {
        get { return m_enabled; }
        set { m_enabled = value; }
    }
    /// <summary>
    /// Static, so the flag is shared by every InputManager; MiniGameManager sets it on construction
    /// and clears it in Destroy.
    /// </summary>
    public  static bool m_IsMultiTouchEnabled;
    public InputManager()
    {
        m_swipeDirection = SwipeDirection.SWIPE_INVALID;
        m_validSwipe = false;
        // Seeds slot 0 so that Update's writes to m_touchStartPos[0] never go out of range.
        m_touchStartPos.Add(Vector2.zero);
        m_touchStartTime = 0.0f;
    }
    private SwipeDirection m_swipeDirection;
    private bool m_validSwipe;
    private float m_touchStartTime;
    private List<Vector2> m_touchStartPos = new List<Vector2>();
    /// <summary>
    /// Converts the drag vector to an angle in degrees, shifts negative Atan2 results into 0 to
    /// 360, and picks one of eight 45-degree sectors centred on multiples of 45. Example: start
    /// (0,0) and end (10,10) give 45 degrees, SWIPE_RIGHT_TOP; end (0,-20) gives -90, shifted to
    /// 270, SWIPE_BOTTOM. A zero vector gives 0, which is SWIPE_RIGHT.
    /// </summary>
    private SwipeDirection GetSwipeDirection(Vector2 touchStartPoint, Vector2 touchEndPoint)
    {
        Vector2 diff = touchEndPoint - touchStartPoint;
        float angle = Mathf.Rad2Deg * Mathf.Atan2(diff.y, diff.x);

        if (angle < 0)
        {
            angle = 360 + angle;
        }

        SwipeDirection dir = SwipeDirection.SWIPE_INVALID;

        // The right sector wraps around 0 degrees, so it is tested with ||. Every other sector is
        // the half-open range from centre minus 22.5 to centre plus 22.5.
        if (angle < (0 + 22.5f) || angle >= 360 - 22.5f)
            dir = SwipeDirection.SWIPE_RIGHT;
        else if (angle < (45.0f + 22.5f) && angle >= (45.0f - 22.5f))
            dir = SwipeDirection.SWIPE_RIGHT_TOP;
        else if (angle < (90 + 22.5f) && angle >= (90 - 22.5f))
            dir = SwipeDirection.SWIPE_TOP;
        else if (angle < (135 + 22.5f) && angle >= (135 - 22.5f))
            dir = SwipeDirection.SWIPE_LEFT_TOP;
        else if (angle < (180 + 22.5f) && angle >= (180 - 22.5f))
            dir = SwipeDirection.SWIPE_LEFT;
        else if (angle < (225 + 22.5f) && angle >= (225 - 22.5f))
            dir = SwipeDirection.SWIPE_LEFT_BOTTOM;
        else if (angle < (270 + 22.5f) && angle >= (270 - 22.5f))
            dir = SwipeDirection.SWIPE_BOTTOM;
        else if (angle < (315 + 22.5f) && angle >= (315 - 22.5f))
            dir = SwipeDirection.SWIPE_RIGHT_BOTTOM;
        return dir;
    }

    public void Update()
    {
        // A disabled manager also skips TouchManager.ProcessTouches.
        if (!enabled) return;

      

        TouchManager.ProcessTouches();
        float swipeMinLength = SWIPE_MIN_LENGTH;
        float swipeTriggerLength = SWIPE_TRIGGER_LENGTH;
        // A swipe counts on release only if the finger lifts within one second of BEGAN.
        float maxSwipeTime = 1.0f;

        TouchPhaseEnum tp;
        TouchManager.GetTouchPhase(0, out tp);

        switch (tp)
        {
            case TouchPhaseEnum.BEGAN:

                Vector2 touchStart;
                TouchManager.GetTouchPos(0, out touchStart);
                m_touchStartPos[0] = touchStart;
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_START, m_touchStartPos[0]);
                m_touchStartTime = Time.time;
                break;
            case TouchPhaseEnum.MOVED:
                // The finger count comes from Unity's Input, while phases and positions come from
                // TouchManager.
                if (Input.touchCount == 1)
                {
                    Vector2 touchPos = new Vector2();
                    TouchManager.GetTouchPos(0, out touchPos);

                    // The direction is fixed once, on the first frame the finger is 20 units from
                    // the start. If a later frame's direction differs, the swipe is dropped for
                    // the rest of this touch.
                    if (m_swipeDirection == SwipeDirection.SWIPE_INVALID && (touchPos - m_touchStartPos[0]).magnitude >= swipeMinLength)
                    {
                        m_swipeDirection = GetSwipeDirection(m_touchStartPos[0], touchPos);
                        m_validSwipe = true;
                    }
                    else if (m_validSwipe && m_swipeDirection != GetSwipeDirection(m_touchStartPos[0], touchPos))
                    {
                        m_validSwipe = false;
                    }

                    // Example: start (100,100), finger at (125,100) fixes SWIPE_RIGHT, and at
                    // (135,100) the distance 35 reaches 30, so one swipe fires with swipeMagnitude
                    // 35.
                    if (m_validSwipe && ((touchPos - m_touchStartPos[0]).magnitude >= swipeTriggerLength))
                    {
                        m_validSwipe = false; // dont want multiple swipe trigger
                        Hashtable data = new Hashtable();
                        data.Add("touchPoint", m_touchStartPos[0]);
                        data.Add("swipeDirection", m_swipeDirection);
                        data.Add("swipeMagnitude", (touchPos - m_touchStartPos[0]).magnitude);
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_SWIPE, data);

                    }
                    var data2 = new Hashtable();
                    data2.Add("touchPos", touchPos);
                    data2.Add("touchPoint", m_touchStartPos[0]);
                    data2.Add("deltaPos", touchPos - m_touchStartPos[0]);
                    data2.Add("swipeDirection", m_swipeDirection);

                    // Moving events start at 12 units, below the 20 needed to fix a direction, so
                    // early moving events can carry SWIPE_INVALID.
                    if ((touchPos - m_touchStartPos[0]).magnitude >= 12.0f)
                    {
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_MOVING, data2);
                    }
                }
                else if (Input.touchCount == 2)
                {
                    Vector2 touch0Pos = new Vector2();
                    TouchManager.GetTouchPos(0, out touch0Pos);
                    Vector2 touch1Pos = new Vector2();
                    TouchManager.GetTouchPos(1, out touch1Pos);
                    Vector2 touch0Change = new Vector2();
                    TouchManager.GetTouchDeltaPos(0, out touch0Change);
                    Vector2 touch1Change = new Vector2();
                    TouchManager.GetTouchDeltaPos(1, out touch1Change);
                    CurDist = touch0Pos - touch1Pos;
                    // The previous positions are rebuilt by subtracting each finger's frame delta.
                    // TouchDelta is positive when the fingers spread: 100 apart now and 90 before
                    // gives +10.
                    PrevDist = (touch0Pos - touch0Change) - (touch1Pos - touch1Change);
                    TouchDelta = CurDist.magnitude - PrevDist.magnitude;
                    // Speed is distance per second of each touch's own deltaTime; a zero deltaTime
                    // gives an infinite or NaN float rather than an exception.
                    SpeedTouch0 = touch0Change.magnitude / Input.GetTouch(0).deltaTime;
                    SpeedTouch1 = touch1Change.magnitude / Input.GetTouch(1).deltaTime;
                    Hashtable speedData = new Hashtable();
                    speedData.Add("speedTouch0", SpeedTouch0);
                    speedData.Add("speedTouch1", SpeedTouch1);
                    speedData.Add("touchDelta", TouchDelta);
                    // Pinch data goes out under EVENT_TOUCH_DOUBLE_TAP as a Hashtable. A real
                    // double tap further down sends a Vector2 on the same id, so listeners must
                    // check the payload type.
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_DOUBLE_TAP, speedData);
                    
                }
                break;
            case TouchPhaseEnum.ENDED:
                // EVENT_TOUCH_END is raised on every release, before the swipe or tap decision.
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_END, null);
                Vector2 endPos = new Vector2();
                TouchManager.GetTouchPos(0, out endPos);
                float timeTaken = Time.time - m_touchStartTime;

                // m_validSwipe is still true here only if the swipe did not already fire while
                // moving, since firing clears it. This covers quick flicks that fixed a direction
                // at 20 units but never reached 30. This payload has no swipeMagnitude.
                if (m_validSwipe && timeTaken <= maxSwipeTime)
                {
                    Hashtable data = new Hashtable();
                    data.Add("touchPoint", m_touchStartPos[0]);
                    data.Add("swipeDirection", m_swipeDirection);

                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_SWIPE, data);
                }
                else if ((endPos - m_touchStartPos[0]).magnitude < swipeMinLength)
                {
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FIRST, endPos);
                }

                // Reset here so that the next touch starts with no direction.
                m_validSwipe = false;
                m_swipeDirection = SwipeDirection.SWIPE_INVALID;

                if (Input.touchCount == 1)
                {
                    switch (Input.GetTouch(0).tapCount)
                    {
                        case 1:
                            // single tap
                            break;
                        case 2:
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TOUCH_DOUBLE_TAP, endPos);
                            break;
                    }
                }

                break;
        }
        // This pass runs every frame in addition to the switch above, so finger 0 can produce
        // events from both.
        if (m_IsMultiTouchEnabled)
        {
            for (int i = 0; i < TouchManager.touchCount; i++)
            {

                // Touch indices 5 and above are ignored.
                if (i < 5)
                {
                    TouchPhaseEnum touchPhase;
                    TouchManager.GetTouchPhase(i, out touchPhase);
                    switch (touchPhase)
                    {
                        case TouchPhaseEnum.BEGAN:
                            // When the list's last slot is i, one more slot is appended so that
                            // slot i+1 is ready. Slot i is then overwritten with this finger's
                            // start.
                            if (m_touchStartPos.Count - 1 == i)
                            {
                                m_touchStartPos.Add(Vector2.zero);
                            }
                            Hashtable data = new Hashtable();

                            Vector2 touchOne;

                            TouchManager.GetTouchPos(i, out touchOne);

                            m_touchStartPos[i] = touchOne;

                            data.Add("pos", touchOne);
                            data.Add("index", i);

                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MULTITOUCH_START, data);

                            break;

                        case TouchPhaseEnum.ENDED:
                            Vector2 endPos;

                            TouchManager.GetTouchPos(i, out endPos);

                            Hashtable data2 = new Hashtable();
                            data2.Add("pos", endPos);
                            data2.Add("index", i);

                            // Only fingers lifted within 20 units of their start raise events: a
                            // Vector2 tap event, then a Hashtable end event with the index. A
                            // finger that moved farther reports no end.
                            if ((endPos - m_touchStartPos[i]).magnitude < swipeMinLength)
                            {
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MULTITOUCH_TAP, endPos);
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MULTITOUCH_END, data2);
                            }
                            break;
                    }
                }
            }
        }
    }

}
