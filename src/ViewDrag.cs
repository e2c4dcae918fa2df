/*
 * Pans a camera-bearing object in response to touch-drag events and turns single taps on ship
 * tiles into follow-up events, all driven by callbacks from the shared EventHandler. Start
 * subscribes to a list of event ids and OnDestroy unsubscribes the same ids, and every subscribed
 * event arrives in Event_Handler_Callback, which switches on the id. Touch start stores the screen
 * point and camera position as a drag anchor, touch moving offsets the camera from that anchor,
 * and a tap is acted on only when no drag has happened since the last touch start. Two flags gate
 * input: m_bDisableTouch, toggled by EnableTouch, blocks both dragging and tapping, while the
 * static m_benabledrag blocks dragging alone when true. Update clamps the object into a fixed
 * rectangle every frame, and GetCameraPositionForDrag applies the same rectangle as a static
 * helper.
 */
using UnityEngine;
using System.Collections;

public class ViewDrag : MonoBehaviour, IEventListener
{
	/// <summary>
	/// Camera bounds in world units; the x limits are ints and the y limits floats, and both Update
	/// and GetCameraPositionForDrag clamp to this same rectangle.
	/// </summary>
	private const int xMax = 3800;
	private const int xMin = -5825;
	private const float yMax = 1500.0f;
	private const float yMin = -750.0f;
	private float z;
	/// <summary>
	/// Despite the name, true blocks dragging: the touch-moving case only moves the camera while
	/// this is false. It is static, so one value is shared across instances and is open to other
	/// classes.
	/// </summary>
	public static bool m_benabledrag=false;
	public static bool m_bchknearPos = false;
	/// <summary>
	/// Screen-space touch point recorded at touch start; every later move is measured against it
	/// rather than against the previous move event.
	/// </summary>
	private Vector3 hit_position= Vector3.zero;
	private	Vector3 current_position= Vector3.zero;
	/// <summary>
	/// Object position at touch start; the dragged position is this plus the finger's world-space
	/// offset, so the pan does not drift over many move events.
	/// </summary>
	private	Vector3 camera_position	= Vector3.zero;
	/// <summary>
	/// Set once a drag has moved the camera and cleared on the next touch start; the tap handler
	/// ignores taps while it is true, so releasing a drag does not also open a room.
	/// </summary>
	private bool m_bIsshipMoving=false;
	private Vector2 offsetPos = Vector2.zero;
	private bool m_bIsDoubleTouchDone = false;
	private Vector3 savedCamPrevPos = Vector3.zero;
	/// <summary>
	/// When true, both dragging and tap handling return early; only EnableTouch writes it.
	/// </summary>
	private bool m_bDisableTouch = false;
	
	/// <summary>
	/// Subscribing in Start and unsubscribing in OnDestroy keeps the shared handler from calling
	/// back into this component after it is destroyed.
	/// </summary>
	void Start () 
	{
		RegisterEvents();
	}
	
	void OnDestroy()
	{
		UnRegisterEvents();
	}

	/// <summary>
	/// Clamps each axis independently and leaves z untouched; the vector is a struct passed by
	/// value, so the caller's copy is not changed. For example (-6000, 200, -10) comes back as
	/// (-5825, 200, -10), and (4000, 2000, -10) as (3800, 1500, -10).
	/// </summary>
	public static Vector3 GetCameraPositionForDrag(Vector3 camCurPos)
	{
		if (camCurPos.x > xMax)
		{
			camCurPos.x = xMax;
		}
		else if (camCurPos.x < xMin)
		{
			camCurPos.x = xMin;
		}

		if (camCurPos.y > yMax)
		{
			camCurPos.y = yMax;
		}
		else if(camCurPos.y < yMin)
		{
			camCurPos.y = yMin;
		}

		return camCurPos;
	}
	// Update is called once per frame
	void Update () 
	{
		// Runs every frame, so a pan that overshoots is pulled back to the bounds on the next
		// Update. camCurPos is refreshed after each y clamp so the x clamps below keep the
		// corrected y: from (4000, 1600, z) the y clamp gives (4000, 1500, z) and the x clamp then
		// gives (3800, 1500, z).
		Vector3 camCurPos = transform.position;
		if(transform.position.y > yMax)
		{
			transform.position = new Vector3(camCurPos.x, yMax, camCurPos.z);
			camCurPos = transform.position;
		}
		
		if(transform.position.y < yMin)
		{
			transform.position = new Vector3(camCurPos.x, yMin, camCurPos.z);
			camCurPos = transform.position;
		}
		
		if(transform.position.x < xMin)
		{
			transform.position = new Vector3(xMin, camCurPos.y, camCurPos.z);
		}
		
		if(transform.position.x > xMax)
		{
			transform.position = new Vector3(xMax, camCurPos.y, camCurPos.z);
		}
	}
	
	void DisableNGUITouches(bool flag)
	{
	}
	
	/// <summary>
	/// Each id added here must also be removed in UnRegisterEvents, and each one a case in the
	/// callback relies on must be listed here, or that case never runs.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_MOVING, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPAND_MAP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMMOVE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMMOVE_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMMOVE_CLOSE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_EXITCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_MAINMENU, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPLORATIONEXIT_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HIDE_UI_AND_GAME, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ASSIGNMENTPANEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PLAY_CONGRATULATION_ANIMATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DISABLE_TOUCH, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_TOUCH, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_GALLERY_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ACHIEVEMENT_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERTRAINING_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PLAY_VIDEO_ADS,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_EXPLORATION_PLANETS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIPOFFICERSSCREEN_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MENU_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DISABLE_DRAGANDZOOM, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_DRAGANDZOOM, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SET_UI_PREVIOUSSTATE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ROOMSCREENINFO, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_HOLODECK_ROOMCLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EMPTYROOMPANEL_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_RATE_APP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMSCREEN_INFO_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UPGRADEPANEL_CLOSE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_STORE_EXIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TRAINOFFICER_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_QUIT_GAME_POPUP_NO, this);
	}
	
	/// <summary>
	/// Removes the same ids RegisterEvents added; a listener left registered would keep receiving
	/// callbacks for a destroyed object.
	/// </summary>
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_MOVING, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPAND_MAP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMMOVE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMMOVE_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMMOVE_CLOSE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TELEPORT_EXITCLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_EXITCLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_MAINMENU, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPLORATIONEXIT_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HIDE_UI_AND_GAME, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ASSIGNMENTPANEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASSIGNMENTSPANEL_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PLAY_CONGRATULATION_ANIMATION, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DISABLE_TOUCH, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_TOUCH, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GALLERY_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERTRAINING_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ACHIEVEMENT_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PLAY_VIDEO_ADS,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_EXPLORATION_PLANETS, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIPOFFICERSSCREEN_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MENU_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DISABLE_DRAGANDZOOM, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_DRAGANDZOOM, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SET_UI_PREVIOUSSTATE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ROOMSCREENINFO, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOLODECK_ROOMCLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EMPTYROOMPANEL_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_RATE_APP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMSCREEN_INFO_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPGRADEPANEL_CLOSE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STORE_EXIT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TRAINOFFICER_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_QUIT_GAME_POPUP_NO, this);
	}
	
	/// <summary>
	/// Stores the inverse of flag in m_bDisableTouch, so EnableTouch(false) blocks dragging and
	/// tapping until some event calls EnableTouch(true).
	/// </summary>
	void EnableTouch(bool flag)
	{
		if(flag)
		{
			m_bDisableTouch = false;
		}
		else
		{
			m_bDisableTouch = true;
		}
	}
	
	/// <summary>
	/// Single entry point for all subscribed events; data is only read by the touch-moving case.
	/// Cases that end in return instead of break leave the whole method, which has the same effect
	/// here since nothing follows the switch.
	/// </summary>
	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type) 
		{
		case EventId.EVENT_DISABLE_TOUCH:
			EnableTouch(false);
			break;
		case EventId.EVENT_ENABLE_TOUCH:
			EnableTouch(true);
			break;
		// Starts a new gesture: clears the moving and double-touch flags and captures the anchor
		// points used by the touch-moving case.
		case EventId.EVENT_TOUCH_START:
			m_bIsshipMoving = false;
			Zoom.g_bIsDoubleTouch = false; 
			hit_position = Input.mousePosition;
			camera_position = transform.position;
			break;
		// Blocks dragging while the exploration map panel is shown, unless
		// MainMenuAction.getLCARSFlag() returns true, in which case dragging stays allowed.
		case EventId.EVENT_SHOW_EXPLORATIONMAPPANEL:
			if(!MainMenuAction.getLCARSFlag())
			{
				m_benabledrag = true;
			}
			else
			{
				m_benabledrag = false;
			}
			break;
		// These three ids block dragging without touching m_bDisableTouch, so taps are still
		// handled.
		case EventId.EVENT_MINIGAME_START:
		case EventId.EVENT_DISABLE_DRAGANDZOOM:
		case EventId.EVENT_HIDE_UI_AND_GAME:
			m_benabledrag = true;
			break;
		// Touch stays blocked until EVENT_CONGRATULATION_ANIMATION_COMPLETED or another enabling
		// event arrives.
		case EventId.EVENT_PLAY_CONGRATULATION_ANIMATION:
			UIController.GetSharedInstance().DisableCollidersforTiles(false);
			EnableTouch(false);
			break;
		case EventId.EVENT_PLAY_VIDEO_ADS:
		case EventId.EVENT_SHOW_RATE_APP:
		case EventId.EVENT_ACHIEVEMENT_CLICK:
		case EventId.EVENT_HOLODECK_ROOMCLICK:
		case EventId.EVENT_MENU_CLICK:
		case EventId.EVENT_ASSIGNMENT_INITIATE_PANEL_ENABLE:
		case EventId.EVENT_OFFICERTRAINING_CLICK:
			// While the ship tutorial runs, these clicks leave touch as it is.
			if(!MainDriver.g_bIsShipTutorialRunning)
			{
				EnableTouch(false);
			}
			break;
		case EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED:
		case EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED:
			EnableTouch(true);
			break;
		// Re-enables touch and then raises EVENT_ENABLE_DRAGANDZOOM, which this class also listens
		// for, so the drag block is cleared through the ENABLE_DRAGANDZOOM case below when no
		// tutorial is running.
		case EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED:
			EnableTouch(true);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
			break;
		case EventId.EVENT_GALLERY_CLICK:
			// CancelInvoke stops all Invoke calls pending on this component before touch is
			// blocked.
			CancelInvoke();
			EnableTouch(false);
			break;
		// Blocks both dragging and touch while these info panels are open; the exit events below
		// restore them.
		case EventId.EVENT_SHOW_ROOMSCREENINFO:
		case EventId.EVENT_SHOW_ASSIGNMENTPANEL:
		case EventId.EVENT_SHOW_ROOMSCREENINFO_FORRESOURCE:
			m_benabledrag = true;
			EnableTouch(false);
			break;
		case EventId.EVENT_TRAINOFFICER_CLICK:
			EnableTouch(true);
			break;
		case EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED:
			EnableTouch(true);
			break;
		case EventId.EVENT_VIPOFFICERSSCREEN_EXIT:
		case EventId.EVENT_EXPLORATIONEXIT_CLICK:
		case EventId.EVENT_ASSIGNMENTSPANEL_EXIT:
		case EventId.EVENT_INITIATE_ASSIGNMENT_CHEATCLICK:
		case EventId.EVENT_INITIATE_ASSIGNMENT_ACCEPTCLICK:
		case EventId.EVENT_ENABLE_DRAGANDZOOM:
		case EventId.EVENT_INITIATE_ROOMDESTRUCTION:
		case EventId.EVENT_INITATE_ROOMUPGRADE:
		case EventId.EVENT_SET_UI_PREVIOUSSTATE:
		case EventId.EVENT_ENABLE_EXPLORATION_PLANETS:
			// Outside the ship tutorial these events unblock dragging and touch together; during
			// the tutorial both flags keep their current values.
			if(!MainDriver.g_bIsShipTutorialRunning)
			{
				m_benabledrag = false;
				EnableTouch(true);
				DisableNGUITouches(false);
			}
			break;
		case EventId.EVENT_CHALLENGE_EXIT:
		case EventId.EVENT_TELEPORT_EXITCLICK:
		case EventId.EVENT_MINIGAME_EXITCLICK:
		case EventId.EVENT_SHOW_MAINMENU:
		case EventId.EVENT_EMPTYROOMPANEL_EXIT:
		case EventId.EVENT_ROOMMOVE_CLOSE:
		case EventId.EVENT_UPGRADEPANEL_CLOSE:
		case EventId.EVENT_ROOMSCREEN_INFO_EXIT:
		case EventId.EVENT_STORE_EXIT:
			// Touch and drag are unblocked even during the tutorial; only the follow-up
			// EVENT_ENABLE_DRAGANDZOOM broadcast is skipped then.
			EnableTouch(true);
			m_benabledrag = false;
			if(!MainDriver.g_bIsShipTutorialRunning)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
			}
			break;
		case EventId.EVENT_QUIT_GAME_POPUP_NO:
			// Acts only after the intro mission is finished and outside the ship tutorial;
			// otherwise declining the quit popup leaves input as it was.
			if(MainDriver.g_bIsIntroMissionFinished && !MainDriver.g_bIsShipTutorialRunning)
			{
				EnableTouch(true);
				m_benabledrag = false;
			}
			break;
		case EventId.EVENT_CHALLENGE_COMPLETED:
			// Ignored unless a challenge is active; it then switches back to ship view, unblocks
			// dragging and asks the MainDriver found in the scene to restore its earlier camera.
			if(MainDriver.m_bisChallenge)
			{
				MainDriver.m_bisChallenge = false;
				MainDriver.m_bisShipView = true;
				m_benabledrag = false;
				FindObjectOfType<MainDriver>().ResetCameraToPreviousState();
			}
			break;
		case EventId.EVENT_TOUCH_END:
			// Resets per-gesture state so the next gesture starts clean.
			offsetPos = Vector2.zero;
			m_bIsDoubleTouchDone = false;
			break;
		case EventId.EVENT_TOUCH_MOVING:
			// Multi-touch, a blocked touch, or a double touch flagged by Zoom end the handler, so
			// a pinch is not also read as a pan.
			if(Input.touchCount >= 2 || m_bDisableTouch == true || Zoom.g_bIsDoubleTouch == true)
				return;
			// A drag leaves the zoomed-out map state, except during the ship tutorial.
			if(Map.GetSharedInstance().m_state == Map.MMState.MAP_ZOOMOUT && !MainDriver.g_bIsShipTutorialRunning)
				Map.GetSharedInstance().m_state = Map.MMState.MAP_NORMAL;
			current_position = Input.mousePosition;
			// The world-space distance the finger has travelled since touch start, negated so the
			// camera moves opposite to the finger and the content appears to follow it. With the
			// anchor camera at x = 100 and the finger 20 world units to the right, move.x is 80.
			Vector3 move_temp = Camera.main.ScreenToWorldPoint(current_position) -
					Camera.main.ScreenToWorldPoint(hit_position);
			move_temp *= -1;
			Vector3 move = camera_position + move_temp;
			// data must be a Hashtable holding a Vector2 under "deltaPos" and an int under
			// "swipeDirection"; any other payload throws on these casts.
			Hashtable hash = (Hashtable)data;
			Vector2 deltaPos = (Vector2)hash["deltaPos"];
			SwipeDirection swipedir = (SwipeDirection)((int)hash["swipeDirection"]);
			// The four corner tiles of the grid, taken from row 0 and the last row and from column
			// 0 and the last column, are projected to screen space so they can be compared with
			// the screen edges.
			Tile tempTopLeftStart = Tile.getTilePtr(0,0);
			Tile tempBottomRightStart = Tile.getTilePtr(Const.g_sTotalRows-1,Const.g_sTotalCols-1);
			Tile tempBottomLeftStart = Tile.getTilePtr(Const.g_sTotalRows-1,0);
			Tile tempTopRightStart = Tile.getTilePtr(0,Const.g_sTotalCols-1);
			Vector3 pos = Camera.main.WorldToScreenPoint(tempBottomRightStart.getPosition());
			Vector3 pos1 = Camera.main.WorldToScreenPoint(tempTopLeftStart.getPosition());
			Vector3 pos2 = Camera.main.WorldToScreenPoint(tempBottomLeftStart.getPosition());
			Vector3 pos3 = Camera.main.WorldToScreenPoint(tempTopRightStart.getPosition());
			// Pixel margins that shrink as orthographicSize grows; with a size of 500, maxX is
			// 15000 * 1.5 / 500 = 45 and maxY is 15000 * 0.9 / 500 = 27.
			float maxX = 15000 * 1.5f/Camera.main.orthographicSize;
			float maxY = 15000 * 0.9f/Camera.main.orthographicSize;
			// The camera is only panned while dragging is not blocked. The chain below tests the
			// swipe direction against where the corner tiles sit on screen.
			if(m_benabledrag == false)
			{
				if(pos.y <= maxY && swipedir == SwipeDirection.SWIPE_TOP){
					transform.position = new Vector3(transform.position.x,move.y, transform.position.z);
				}else if(pos1.y > Screen.height-maxX && swipedir == SwipeDirection.SWIPE_BOTTOM){
					transform.position = new Vector3(transform.position.x,move.y, transform.position.z);
				}else if(pos2.x < 0 && swipedir == SwipeDirection.SWIPE_RIGHT){
					transform.position = new Vector3(move.x, transform.position.y, transform.position.z);
				}else if(pos3.x > Screen.width && swipedir == SwipeDirection.SWIPE_LEFT){
					transform.position = new Vector3(move.x, transform.position.y, transform.position.z);
				}else if(pos2.x < 0 && pos.y <= maxY && swipedir == SwipeDirection.SWIPE_RIGHT_TOP){
					transform.position = new Vector3(move.x, move.y, transform.position.z);
				}else if(pos3.x > Screen.width && pos.y <= maxY && swipedir == SwipeDirection.SWIPE_LEFT_TOP){
					transform.position = new Vector3(move.x, move.y, transform.position.z);
				}else if(pos2.x < 0 && pos1.y > Screen.height-maxX && swipedir == SwipeDirection.SWIPE_RIGHT_BOTTOM){
					transform.position = new Vector3(move.x, move.y, transform.position.z);
				}else if(pos3.x > Screen.width && pos1.y > Screen.height-maxX && swipedir == SwipeDirection.SWIPE_LEFT_BOTTOM){
					transform.position = new Vector3(move.x, move.y, transform.position.z);
				}
				// Assigns the full anchor-plus-offset position and marks the gesture as a drag,
				// which makes the tap handler ignore taps until the next touch start.
				transform.position = move;
				m_bIsshipMoving = true;
			}
			break;
		// A tap is ignored while touch is blocked, while MainMenuAction.g_bisDummy or the LCAR
		// progress status is set, after a drag in the same gesture, or while the main camera's
		// culling mask equals 1. Otherwise the tile under the pointer decides which event is
		// raised, by its state and type.
		case EventId.EVENT_FIRST:
			if(m_bDisableTouch == true)
				return;
			if (MainMenuAction.g_bisDummy || MainMenuAction.getLCARProgressStatus())
				return;
			if(!m_bIsshipMoving && UIController.camera_main.cullingMask != 1){
				// null means the pointer is not over a tile, and nothing happens.
				Tile tile = Map.GetTilePtrForTouch(Input.mousePosition);
				if(tile != null)
				{
					// Walkable tiles are dispatched by tile type; all other states fall to the
					// else branch and are dispatched by state.
					if(tile.m_eTileState == Tile.ETileState.Walkable)
					{
						if(tile.getTileType() == Tile.ETileType.Empty)
						{
							if(!MainMenuAction.g_bscreenshotPopupenable)
							{
								// With room move mode off, an empty tile opens the empty-room
								// flow; with it on, the tile is passed on as the swap target
								// instead.
								if(Map.g_benableRoomMove == false)
								{
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1, false, 1, -1);
									EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMCLICK, tile);	
								}
								else
								{
									EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SWAPTILE_AFTER_EMPTYTILE_CLICK, tile);	
								}
							}
						}
						else if(tile.getTileType() == Tile.ETileType.Expand && Map.g_benableRoomMove == false)
						{
							if(!MainMenuAction.g_bscreenshotPopupenable)
							{
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUP_SHOW);
							}
						}
						else if(tile.getTileType() == Tile.ETileType.BridgeRoom || tile.getTileType() == Tile.ETileType.ConferenceRoom
						   || tile.getTileType() == Tile.ETileType.Teleporting || tile.getTileType() == Tile.ETileType.ShuttleBay
						   || tile.getTileType() == Tile.ETileType.EngineeringRoom || tile.getTileType() == Tile.ETileType.SickBay
						   || tile.getTileType() == Tile.ETileType.CrewQuarter)
						{
							if(Map.g_benableRoomMove == false)
							{
								// The static room's type name is sent as "roomName", for example
								// "SickBay" for Tile.ETileType.SickBay, since Enum.ToString
								// returns the member name.
								Hashtable param = new Hashtable();
								string st = tile.getTileType().ToString();
								param.Add("roomName", st);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_STATICROOM_CLICK, param);
							}
						}
					}
					else
					{
						// Occupied and resource-assigned tiles are routed by the code from
						// Map.GetRoomCodefromOTFrameName: the two codes in the first test raise
						// the officer-training click, the third code the holodeck click, and any
						// other code is handled as a resource room. Every branch here requires
						// room move mode to be off.
						if((tile.getTileState() == Tile.ETileState.Occupied || tile.getTileState() == Tile.ETileState.ResourceAssign) && Map.g_benableRoomMove == false)
						{
							if(Map.GetRoomCodefromOTFrameName( tile ).Equals("o1921") || Map.GetRoomCodefromOTFrameName( tile ).Equals("o1875"))
							{
								Hashtable param = new Hashtable();
								param.Add("tile", tile);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERTRAINING_CLICK, param);
							}
							else if(Map.GetRoomCodefromOTFrameName( tile ).Equals("o1925"))
							{
								SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
								// If an officer story already targets this tile, the method
								// returns after the sound has played, raising no holodeck event
								// and leaving touch enabled.
								if(OfficerStoryControl.SharedInstance().m_pszOfficerStories.Find(x => x.m_DestinationRoom == tile) != null)
									return;
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOLODECK_ROOMCLICK);
								if(!MainDriver.g_bIsShipTutorialRunning)
								{
									EnableTouch(false);
								}
							}
							else
							{
								// A room that is not a ResourceRoom, or the already clicked tile
								// whose resource room shows no icon, enters room move mode;
								// otherwise the resources are collected and the tile is recorded
								// with the SessionManager.
								ResourceRoom rm = tile.m_ptrICurrentRoom as ResourceRoom;
								if(rm == null)
								{
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
									EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_ROOMMOVE, tile);
								}
								else if(Map.GetClickedTile() == tile && rm.m_ptrIcon == null)
								{
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
									EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_ROOMMOVE, tile);
								}
								else
								{
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
									EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COLLECT_RESOURCES,tile);
									SessionManager.SharedInstance().AddPlacedObject(tile); //place object feturemap
								}	
							}
						}
						else if(tile.getTileState() == Tile.ETileState.Constructing && Map.g_benableRoomMove == false)
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
							Hashtable param = new Hashtable();
							// The remaining construction time is truncated toward zero by the int
							// cast before being sent with the timer and the tile.
							param.Add("remainTime", (int)tile.timeToconstruct.GetTimeRemaining());
							param.Add("timer", tile.timeToconstruct);
							param.Add("tile", tile);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_CONSTRUCTIONPANEL, param);
						}
						else if(tile.getTileState() == Tile.ETileState.UnderTraining && Map.g_benableRoomMove == false)
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
							Hashtable param = new Hashtable();
							param.Add("tile", tile);
							param.Add("timer",tile.timeTotrain);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_ROOMTRAINPANEL, param);
						}
						else if(tile.getTileState() == Tile.ETileState.TrainingCompleted && Map.g_benableRoomMove == false)
						{
							Hashtable param = Map.GetSharedInstance().GetAvatarTrainingInfo(tile.getAssignedAvatar().GetOfficerInfo().code);
							// Sets "Premium" by assignment when the key exists, because
							// Hashtable.Add throws on a duplicate key; the value is true only when
							// the room code equals the first code tested above.
							bool isprm = (tile.m_RoomData.roomCode == "o1921")?true:false;
							if(!param.ContainsKey("Premium"))
							{
								param.Add("Premium", isprm);
							}
							else
							{
								param["Premium"] = isprm;
							}
							// Removes the training icon child from the room before raising the
							// completion event.
							GameObject.Destroy(tile.m_pGameObjectPtr.transform.FindChild("Room/TrainingIcon(Clone)").gameObject);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_AVATARTRAINCOMPLETED, param);
						}
						else if(tile.getTileState() == Tile.ETileState.Upgrading && Map.g_benableRoomMove == false)
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
							Hashtable param = new Hashtable();
							param.Add("tile", tile);
							param.Add("timer",tile.timeToupgrade);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_ROOMUPGRADEPANEL, param);
						}
						else if(tile.getTileState() == Tile.ETileState.Damaged  && Map.g_benableRoomMove == false)
						{
							// Damaged tiles send only the tile; the constructing, training,
							// upgrading and repairing branches also send their timer.
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
							Hashtable param = new Hashtable();
							param.Add("tile", tile);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_ROOMDAMAGEDPANEL, param);
						}
						else if(tile.getTileState() == Tile.ETileState.Repairing  && Map.g_benableRoomMove == false)
						{
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Notification, 1f, false, 1, -1);
							Hashtable param = new Hashtable();
							param.Add("tile", tile);
							param.Add("timer",tile.timeTorepair);
							EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_ROOMREPAIRINGPANEL, param);
						}
					}
				}
			}
			break;
		}
	}
}
