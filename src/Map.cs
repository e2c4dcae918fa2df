/*
 * Builds the ship's tile grid and reacts to gameplay events on it. A single shared instance reads
 * a tile map layer, creates one Tile per cell with its door and path node, and restores placed
 * rooms, timers and crew from the saved session, all inside the CreateMap coroutine. After that,
 * Event_Handler_Callback turns touch, placement, construction, upgrade, repair, destruction,
 * boost, training, expansion and zoom events into changes of Tile state, the session and the HUD.
 * Many fields are static, among them the tile list, room list, room counts and the tile being
 * moved, so other classes read them through static getters. A room move spans several events:
 * EVENT_ROOMMOVE_START pauses timers, touch events drag and drop the room sprite, and
 * setRoomendProperties then moves room data, crew and timers to the destination tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IEventListener so RegisterEvents can subscribe this instance; every subscribed event
/// arrives in Event_Handler_Callback.
/// </summary>
public class Map : IEventListener
{
	public const int MAIN_SHIP_LAYER = 0;

	/// <summary>
	/// Map states read by Update. MAP_CREATION starts the map build, MAP_SWIPE_STOP falls back to
	/// MAP_NORMAL, and MAP_ZOOMIN, MAP_ZOOMOUT and MAP_EXPAND animate the camera; the remaining
	/// states do nothing in Update. NONE is -1, so the members after it are numbered from 0.
	/// </summary>
	public enum MMState
	{
		NONE = -1,
		MAP_CREATION,
		MAP_NORMAL,
		MAP_CLICKDRAG,
		MAP_SWIPE,
		MAP_DRAG,
		MAP_SWIPE_STOP,
		MAP_ZOOMIN,
		MAP_ZOOMOUT,
		MAP_EXPAND,
		MAP_MOVEPOS
	}
	
	/// <summary>
	/// Every Tile created by CreateMap, appended row by row (the outer loop runs over rows).
	/// Lookups in this class scan it in order. Destroy sets it to null and CreateMap recreates it.
	/// </summary>
	public static List<Tile> m_pszTileArray = new List<Tile>(); 
	public static GameObject g_sMapRootObject;
    /// <summary>
    /// Tiles that carry a placed room. Restored rooms and new placements are added; a move swaps
    /// the source tile for the destination through UpdateRoomslist.
    /// </summary>
    public static List<Tile> g_ptrRoomList = new List<Tile>();
    /// <summary>
    /// Occupied rooms gathered on load and on construction complete; room destruction removes its
    /// tile.
    /// </summary>
    public static List<Tile> g_ptrTotalRoomsDamage = new List<Tile>();
	public static  bool g_bEditMode = true;
	/// <summary>
	/// Room code mapped to the number of rooms placed with that code. Load and placement add one,
	/// and destruction subtracts one but never goes below zero.
	/// </summary>
	public static Hashtable m_pszRoomcount = new Hashtable();
	private MedicalRoomInfo m_ptrISickBayRoom;
	public MMState m_state;
	/// <summary>
	/// Resource tiles that currently get a boost bonus. InitiateBoostTilesforText rebuilds and
	/// returns this same list, so every caller holds a reference to the shared list.
	/// </summary>
	public static List<Tile> m_pszBoostTiles = new List<Tile>();
	public static List<Tile> m_pszBoostAroundTiles = new List<Tile>();
	/// <summary>
	/// Boost tiles saved when a boost room is moved, so their bonus texts are still removed when
	/// the 2.5 second text timer ends.
	/// </summary>
	public static List<Tile> m_pszTempBoostTilesafterMove = new List<Tile>();
	/// <summary>
	/// Camera size that MAP_EXPAND eases toward. It is 2760 after the first build and the current
	/// size plus 23 when the map expands.
	/// </summary>
	public static float m_fOldOrthographicSize;
	private List<StaticRoomInfo> m_pszStaticRooms = new List<StaticRoomInfo>();
	private Vector2 m_mapSize = new Vector2(0f,0f);
	private  Vector2 m_tileSize = new Vector2(0f,0f);
	public List<ShipCapabilities> m_pszCurrentShipCapabilities = new List<ShipCapabilities>();
    private int currentExpansionLevel = 1;
	private int m_iNewRow;
	private int m_iNewCol;
	public static int ROOM_IDENTIFIER = 10;
	private Tile tempTile = null;
	private Tile temptileToMove = null;
	private Tile tempInittileTomove = null;
	/// <summary>
	/// Tile whose room is being moved or dragged right now. Touch start sets it, a drop on an empty
	/// tile replaces it with the destination, and setRoomendProperties clears it.
	/// </summary>
	private static Tile tileTomove = null;
	/// <summary>
	/// Tile the room sat on when the move began. It is recorded in EVENT_ROOMMOVE_START before any
	/// properties move and is the source when data is handed to the destination.
	/// </summary>
	private static Tile tempTileforTimer = null;
	/// <summary>
	/// World position of the tile touched last; SwapTiles places its second tile here.
	/// </summary>
	private Vector3 temptileToMoveInitialPos = new Vector3(0f,0f,0f);
	private bool m_istilemoveEnd = false;
	public static bool g_benableRoomMove = false;
	/// <summary>
	/// When set, Update counts up to half a second and then calls ResetalltilesTowalkable. Drops,
	/// resets and swaps set it.
	/// </summary>
	private bool m_bresetforWalkable = false;
	private float m_fresetforWalkable = 0f;
	/// <summary>
	/// Tile returned by the previous raycast. GetTilePtrForTouch returns it again while a room info
	/// panel is open.
	/// </summary>
	static private Tile lastClickedTile = null;
	private static string g_strRoomId;
	private Tile m_ptrTrainingTile = null;
	private Tile m_ptrTileswap = null;
	private string trainingtaskCode = null;
	private Timer timerDestroy = null;
	private GameObject bonusText = null;
	/// <summary>
	/// Room type of the moving tile, recorded at the moment its room moves onto an empty tile.
	/// </summary>
	private Tile.ERoomType m_eTempRoomtype;
	/// <summary>
	/// State the tile had before the move. setMovetilefinal puts it back on the destination through
	/// setTileStateafterMove.
	/// </summary>
	private Tile.ETileState m_eTiletoMoveTempState;
	/// <summary>
	/// Tile state strings keyed by tile, open to other classes. No method shown here reads or
	/// writes it.
	/// </summary>
	public Dictionary<Tile,string> m_pszTileStatesbfrMove = new Dictionary<Tile, string>();
	private Hashtable tempTrainingInfo = null;
	/// <summary>
	/// Timer paused at move start (construct, upgrade, repair, train or resource).
	/// AssigntimerafterMove resumes it on the destination.
	/// </summary>
	private Timer m_eTiletoMoveTemptimer = null;
	/// <summary>
	/// Training request hashtable for each officer id. Only the first request for an id is kept;
	/// later ones do not overwrite it.
	/// </summary>
	public Dictionary<string,Hashtable> m_pszTrainOfficerInfo = new Dictionary<string, Hashtable>();
	private bool m_bisSwapExplicit = false;
	private bool m_bisInitiateBoostText = false;
	private Timer requirefreeCrewtimer = null;
	private bool m_bLoading;
	/// <summary>
	/// Avatars whose quick task or officer story was paused because their room started moving. They
	/// are rebound to the destination or resumed, then the list is cleared.
	/// </summary>
	private List<Avatar> m_eTempTaskavatars = new List<Avatar>();
	private MonoBehaviour m_MapLoadThread = null;
	private static Map m_ptrIMapInstance = null;
	/// <summary>
	/// Counts how many times the constructor has run.
	/// </summary>
	private static int i = 0;
	private static Tile ptrRoomPlace;
	private static string g_sRoomcode;
	private Tile m_ptrPrevClickedTile;
	private static Tile ptrTileClick;
	/// <summary>
	/// The single highlight object this class tracks. Creating a new highlight overwrites the
	/// reference, so only the latest one can be destroyed through it.
	/// </summary>
	private GameObject m_ptrPrevBlinkingTile;
	/// <summary>
	/// Set by EVENT_FIRST and consumed by the next CheckingTouch call in Update.
	/// </summary>
	private bool m_bTouch;
	private RaycastHit hit;
	/// <summary>
	/// Parent object of the fixed room highlighted last, used to tell a second tap on the same room
	/// from a tap on another.
	/// </summary>
	private GameObject m_ptrPrevClickedFixedRoom;
	private OTTileMap m_tileMap;
	private OTTileMapLayer m_tileMapLayer;
	/// <summary>
	/// Copy of the tile map layer's values, filled during the first pass of CreateMap and released
	/// right after it.
	/// </summary>
	private int[] m_tileArray;
	private string spriteName;
	private bool chk;
	private int nextIndex;
	private GameObject tilesRoot;
	private Vector3 screenPoint;
	private Vector3 offset;
	/// <summary>
	/// Result cached by CanUpgradetoNextlevel. For tile states that method does not evaluate, it
	/// returns this value unchanged.
	/// </summary>
	private bool m_bcanUpgrade;
	/// <summary>
	/// Player level needed for the tile's next upgrade. CanUpgradetoNextlevel updates it only when
	/// the tile's level has an entry in the unlock list.
	/// </summary>
	private int nextUpgradeLevel;
	public List<Tile> boosttempTiles = new List<Tile>();
	/// <summary>
	/// Multiplier on the zoom lerp. It is 5 for a normal zoom and drops to 2 for the second leg of
	/// a room to room zoom.
	/// </summary>
	private int zoomSpeed = 5;
	/// <summary> Gets the shared map instance and creates one if it doesn't exist already.  Singleton.</summary>
	public static Map GetSharedInstance()
	{
		// Lazy creation. The constructor reads MainDriver.g_hashEntityGroups and subscribes to
		// events, so the first call needs that data loaded already.
		if(m_ptrIMapInstance == null)
		{
			m_ptrIMapInstance = new Map();	
		}
		return m_ptrIMapInstance;
	}
		
	public string GetTrainingTaskCode()
	{
		return trainingtaskCode;
	}

	public Tile GetTrainingTile()
	{
		return m_ptrTrainingTile;
	}
		
	public static string GetRoomId()
	{
		return g_strRoomId;
	}
	
	//constructor
	public Map () 
	{
		// StaticRoomDetails runs first so the static room list exists before any tile is built.
		// The state is set to MAP_CREATION so the next Update starts CreateMap.
		StaticRoomDetails();
		
		i++;
		
        m_state = MMState.MAP_CREATION;
        // If no object named MapRootObject exists, this is null, and Update instantiates the
        // prefab before building.
        g_sMapRootObject = GameObject.Find("MapRootObject");
        
        RegisterEvents();
		
			
	}
	
	
	private void StaticRoomDetails()
	{
		// Reads the entity group "oc3". If the group or its "entities" table is missing, the
		// indexer on a null reference throws here.
		Hashtable rooms = ((MainDriver.g_hashEntityGroups["oc3"] as Hashtable)["entities"] as Hashtable);
		
		foreach(string key in rooms.Keys)
		{
			// Each entity key is prefixed with the group code and a hyphen to fetch that static
			// room's data.
			Hashtable staticroom = HashTableRetrieval.GetHashTableFromStringCode("oc3-"+key);
			StaticRoomInfo rm = new StaticRoomInfo(staticroom);
			m_pszStaticRooms.Add(rm);
		}
		
		// The sick bay is loaded separately as a MedicalRoomInfo, and PlaceDoorInStaticRoom checks
		// it last.
		Hashtable sickBay = HashTableRetrieval.GetHashTableFromStringCode("oc118-o1882");
		m_ptrISickBayRoom=new MedicalRoomInfo(sickBay);
		
	}
	
	//places a door only on the lowest tile of a static room
	private void PlaceDoorInStaticRoom(Tile newTile)
	{
		// Static rooms cover several tiles, so only a tile matching a room's lowestPoint row and
		// column gets a door. The sick bay is tested only when no static room matched.
		bool doorPlaced = false;
		foreach(StaticRoomInfo staticRoom in m_pszStaticRooms)
		{
			if(staticRoom.lowestPoint != null && newTile.getRow() == staticRoom.lowestPoint.row && newTile.getCol() == staticRoom.lowestPoint.col)
			{
				CreateDoorforTiles(newTile);
				doorPlaced = true;
				break;
			}
		}
		
		if(!doorPlaced && newTile.getRow() == m_ptrISickBayRoom.lowestPoint.row && newTile.getCol() == m_ptrISickBayRoom.lowestPoint.col)
		{
			CreateDoorforTiles(newTile);
		}
	}
	
	public void Init()
	{
	}
	
	/// <summary>
	/// Destroys every tile, nulls the static tile list and unsubscribes. GetSharedInstance still
	/// returns this same instance afterwards, and CreateMap rebuilds the list if it is null.
	/// </summary>
	public void Destroy()
	{
		if(m_pszTileArray != null)
		{
			for(int i = 0; i < m_pszTileArray.Count; i++)
			{
				m_pszTileArray[i].Destroy();
			}
			m_pszTileArray = null;
		}
		UnRegisterEvents();
	}
	
	/// <summary>
	/// While a room move is enabled, only Empty and Normal tiles stay clickable (false means the
	/// click is not disabled). With no move active, every tile is clickable.
	/// </summary>
	public bool CheckDisableClick(Tile tileptr)
	{
		if(g_benableRoomMove)
		{	
			if(tileptr.getTileType() == Tile.ETileType.Empty || tileptr.getTileType() == Tile.ETileType.Normal)
			{
				return false;
			}
			else
			{
				return true;
			}	
		}
		return false;
	}
	
	/// <summary>
	/// Resolves a screen point to a tile in three stages. While a room has been placed and a room
	/// info, special room or destruction panel is open (outside the ship tutorial), it returns
	/// lastClickedTile so the panel stays bound to its tile. A hit on an NGUI widget returns null.
	/// Otherwise a game camera ray hits a tile collider, and a linear scan of m_pszTileArray finds
	/// the tile that owns it. Returns null when nothing is hit.
	/// </summary>
	public static Tile GetTilePtrForTouch(Vector2 touchPos)
	{
		// The unbraced inner if runs only when the outer condition holds, so both conditions
		// together decide the early return.
		if(!MainDriver.g_bIsShipTutorialRunning && UIController.GetSharedInstance().m_bIsRoomPlaced)
		if(UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.activeSelf || UIController.GetSharedInstance().m_ptrRoomScreenInfo.activeSelf || UIController.GetSharedInstance().m_ptrRoomDestructionPanel.activeSelf)
				return Map.lastClickedTile;		
		
		Camera cam = CameraManager.SharedInstance().GetGameCamera().camera;
		
		Ray ray = cam.ScreenPointToRay(touchPos);
		RaycastHit rose;

		Camera camNui = UIController.camera_nui;
		// UI widgets are tested first so a tap on a panel over the map never selects the tile
		// behind it.
		if(camNui != null)
		{
			Ray ray_nui = camNui.ScreenPointToRay(touchPos);
			RaycastHit n_hit;
			if(Physics.Raycast(ray_nui.origin,ray_nui.direction,out n_hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("NGUI")))
				return null;
		}
		
		// Because & binds tighter than |, this mask selects the TileLayer and MovingTile layers,
		// so a tile being dragged can still be hit.
		int layerMask = ~(1<<LayerMask.NameToLayer("NGUI")) & (1 << LayerMask.NameToLayer("TileLayer")) | (1 << LayerMask.NameToLayer("MovingTile"));
		if(Physics.Raycast(ray, out rose,cam.farClipPlane, layerMask))
		{
		 	 if(rose.collider)
		 	 {
		 	 	foreach(Tile tile in m_pszTileArray)
				{
		 	 		if(tile.IsTouched(rose.collider))
					{
						// Tapping a Blocked tile while the construct menu is open closes the menu
						// and brings back the bottom panel.
						if(tile.getTileType() == Tile.ETileType.Blocked && UIController.GetSharedInstance().m_ptrConstructRoomsMenu.activeSelf)
						{
							UIController.GetSharedInstance().m_ptrConstructRoomsMenu.gameObject.SetActive(false);
							UIController.GetSharedInstance().m_ptrMainMenuBottomPanel.gameObject.SetActive(true);
						}
						Debug.Log("tile Row= " +tile.getRow()+    "tile Col= " +tile.getCol() + "  tile Type "
						+tile.getTileType() + " Tile State "+tile.getTileState() + "Tile Type : " +tile.GetRoomType());
						// Recorded so later calls can return this tile while a room panel is open.
						lastClickedTile = tile;
						return tile;
					}
		 	 	}
		 	 }
		}

		return null;
	}
	
	public static Tile GetTileforRoomPlace()
	{
		return ptrRoomPlace;
	}
	 
	 public static Tile GetTiletoMove()
	{
		return tileTomove;
	}

	public static Tile GetTiletoMovebeforePropertiesSet()
	{
		return tempTileforTimer;
	}
	
	/// <summary>
	/// Reads the room code from the frame name of the tile's "Room" child sprite. The code is the
	/// text before the first underscore, so the frame "abc_2" gives "abc" and a name with no
	/// underscore is returned whole. The result is also cached in g_sRoomcode. Returns null when
	/// the tile has no Room child.
	/// </summary>
	public static string GetRoomCodefromOTFrameName(Tile tile)
	{
		GameObject frameRoom = null;
		if(tile.getTileGameObject().transform.FindChild("Room") != null)
		{
		 frameRoom = tile.getTileGameObject().transform.FindChild("Room").gameObject;
		}
	
		if (frameRoom != null)
		{
			string[] roomCode = frameRoom.GetComponent<OTSprite>().frameName.Split('_');
			g_sRoomcode = roomCode[0];
			return roomCode[0];			
		}
		
		return null;
	}
	
	
	public static void SetTileforRoomPlace(Tile _RoomPlace)
	{
       ptrRoomPlace = _RoomPlace;
	}

	/// <summary>
	/// Only tiles whose room is Occupied or assigning resources react. A tap on a new tile replaces
	/// the current highlight. A repeat tap on the same tile destroys it, and because
	/// m_ptrPrevClickedTile stays the same, further taps on that tile add no highlight until
	/// another tile is tapped. Every tapped tile, whatever its state, becomes ptrTileClick.
	/// </summary>
	private void SetTileClicked(Tile _tileClick)
	{

		if (_tileClick.getTileState() == Tile.ETileState.ResourceAssign || _tileClick.getTileState() == Tile.ETileState.Occupied)
		{
			string roomType = GetRoomCodefromOTFrameName(_tileClick);
			
			if (!( m_ptrPrevClickedTile == _tileClick))
			{
				if (GetBlinkingTile() != null)
				{
					UnityEngine.Object.Destroy(GetBlinkingTile());
				}

				GenerateBlinkingTile(_tileClick);
				m_ptrPrevClickedTile = _tileClick;
			}
			else if (m_ptrPrevClickedTile == _tileClick && GetBlinkingTile() != null)
			{
				UnityEngine.Object.Destroy(GetBlinkingTile());
			}

			// Training rooms also fire the challenge event. Every qualifying tile then fires the
			// quick task reward collection event.
			if (UIController.GetSharedInstance().GetRoomType(roomType) == typeof(TrainingRoomInfo))
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TRIGGER_CHALLENGE, _tileClick);
			}
				
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COLLECT_QUICKTASK_REWARDS, _tileClick);
		}	
		ptrTileClick = _tileClick;
	}
	
	/// <summary>
	/// Toggles the highlight for a fixed room collider. A different room gets a fresh highlight and
	/// becomes the remembered room; the same room loses its highlight.
	/// </summary>
	private void GenerateBlinkingTileForFixedRoom(GameObject touchedObject)
	{
		if (m_ptrPrevClickedFixedRoom != GetBlinkingTile().transform.parent.gameObject)
		{
			if (GetBlinkingTile() != null)
			{
				UnityEngine.Object.Destroy(GetBlinkingTile());
			}
			
			GenerateBlinkingTile(touchedObject);
			m_ptrPrevClickedFixedRoom = touchedObject.transform.parent.gameObject;
		}
		else if (m_ptrPrevClickedFixedRoom == GetBlinkingTile().transform.parent.gameObject && GetBlinkingTile() != null)
		{
			UnityEngine.Object.Destroy(GetBlinkingTile());
		}
	}
	

	private GameObject GetBlinkingTile()
	{
		return m_ptrPrevBlinkingTile;
	}
	
	/// <summary>
	/// Runs from Update once after each EVENT_FIRST. Any tap first destroys the current highlight,
	/// including tile highlights from SetTileClicked. The ray then looks only at the FixedRoom
	/// layer up to 3000 units, and the hit collider's parent identifies the room.
	/// </summary>
	private void CheckingTouch()
	{

		
		if(m_bTouch)
		{
			Ray ray  = Camera.main.ScreenPointToRay(Input.mousePosition);
			UnityEngine.Object.Destroy(GetBlinkingTile());
			// Casts the ray and get the first game object hit
			int layerMask = (1<<LayerMask.NameToLayer("FixedRoom"));
			if(Physics.Raycast(ray,out hit,3000f,layerMask))
			{
				GameObject touchedObject = hit.transform.gameObject;
				// Fixed room hits are recognised by the collider's name containing "RoomCollider".
				// Other FixedRoom objects are ignored.
				if(touchedObject.name.Contains("RoomCollider"))
				{
					if (GetBlinkingTile() == null)
					{
						if (m_ptrPrevClickedFixedRoom != touchedObject.transform.parent.gameObject)
						{
							UnityEngine.Object.Destroy(GetBlinkingTile());
							GenerateBlinkingTile(touchedObject);
							m_ptrPrevClickedFixedRoom = touchedObject.transform.parent.gameObject;
						}
					}
					else if (GetBlinkingTile() != null)
					{
						if (m_ptrPrevClickedFixedRoom != touchedObject.transform.parent.gameObject)
						{
							UnityEngine.Object.Destroy(GetBlinkingTile());
							GenerateBlinkingTile(touchedObject);
							m_ptrPrevClickedFixedRoom = touchedObject.transform.parent.gameObject;
						}
						else if (m_ptrPrevClickedFixedRoom == touchedObject.transform.parent.gameObject)
						{
							UnityEngine.Object.Destroy(GetBlinkingTile());
						}
					}
				}
			}
			m_bTouch = false;
		}
	}

	/// <summary>
	/// The highlight copies the collider's local x and y position and its x and y scale, so it
	/// covers the fixed room's collider. The z of -50 keeps it in front, and it is recorded as the
	/// current highlight.
	/// </summary>
	private void GenerateBlinkingTile(GameObject colliderClicked)
	{
		GameObject blinkingTile = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/GreyBlinkingTile");
		blinkingTile.transform.parent = colliderClicked.transform.parent;
		blinkingTile.animation.Play();
		Vector3 clickedPosition = colliderClicked.transform.localPosition;
		float blinkingTileZ = -50f;
		clickedPosition = new Vector3(clickedPosition.x, clickedPosition.y, blinkingTileZ);
		Vector3 clickedLocalScale = colliderClicked.transform.localScale;
		blinkingTile.transform.localScale = new Vector3(clickedLocalScale.x, clickedLocalScale.y, blinkingTile.transform.localScale.z);
		blinkingTile.transform.localPosition = clickedPosition;
		m_ptrPrevBlinkingTile = blinkingTile;
	}

	/// <summary>
	/// Tile version: the highlight is parented under the tile's Room child and placed at the tile's
	/// world x and y with z -50. Its own scale is kept.
	/// </summary>
	public void GenerateBlinkingTile(Tile tileClicked)
	{
		blinkingTile = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/GreyBlinkingTile");
		blinkingTile.transform.parent = tileClicked.m_pGameObjectPtr.transform.FindChild("Room");
		blinkingTile.animation.Play();
		Vector3 clickedPosition = tileClicked.m_pGameObjectPtr.transform.position;
		float blinkingTileZ = -50f;
		clickedPosition = new Vector3(clickedPosition.x, clickedPosition.y, blinkingTileZ);
		blinkingTile.transform.position = clickedPosition;
		m_ptrPrevBlinkingTile = blinkingTile;
	}

	/// <summary>
	/// Adds a grey overlay to a boosted tile unless one already sits under Room, so repeated calls
	/// do not stack overlays. It is placed at z -250 in front of the room and destroys itself after
	/// 2.5 seconds, the same span as the bonus text timer in SetBonusTxt.
	/// </summary>
	public void GenerateBlinkingTileforBoost(Tile tileClicked)
	{	
		if(tileClicked.m_pGameObjectPtr.transform.FindChild("Room/GreyTile(Clone)") == null)
		{
			blinkingTileboost = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/GreyTile");
			blinkingTileboost.transform.parent = tileClicked.m_pGameObjectPtr.transform.FindChild("Room");
			blinkingTileboost.transform.parent = tileClicked.m_pGameObjectPtr.transform.FindChild("Room");
			Vector3 blinkposboost = tileClicked.m_pGameObjectPtr.transform.position;
			float blinkBoostZ = -250f;
			blinkposboost = new Vector3(blinkposboost.x, blinkposboost.y, blinkBoostZ);
			blinkingTileboost.transform.position = blinkposboost;
			GameObject.Destroy(blinkingTileboost,2.5f);
		}
	}

	private GameObject blinkingTile = null;
	private GameObject blinkingTileboost = null;
	/// <summary>
	/// Returns the last tapped tile. If no tile has been tapped yet, it returns the first Walkable
	/// Empty tile in list order, or null when there is none.
	/// </summary>
	public static Tile GetClickedTile()
	{
        if( ptrTileClick != null )
        {
            return ptrTileClick;
        }

        return GetSharedInstance().GetRandomTilefromArray();
	}
	
	/// <summary>
	/// Same as GetClickedTile but without the fallback, so it is null until a tile has been tapped.
	/// </summary>
	public static Tile GetClickedTileForViewDrag()
	{
        if( ptrTileClick != null )
        {
            return ptrTileClick;
        }

        return null;
	}

	/// <summary>
	/// Resolves the tile for a tap. Its only effects are those of GetTilePtrForTouch, such as
	/// recording lastClickedTile or closing the construct menu.
	/// </summary>
	void OnTap(Vector2 touchPos)
	{
		Tile tilePtr = GetTilePtrForTouch(touchPos);
		
		if(tilePtr != null)
		{
			return;
		}
	}

	//reads the tile map layer used to build the tiles
	public void getTileFromMap()
	{
		
		// Needs a scene object named "TileMap" with an OTTileMap component. Only layer 0 is read,
		// and m_tileArray is sized to match that layer.
		m_tileMap = GameObject.Find("TileMap").GetComponent<OTTileMap>();
		m_mapSize = m_tileMap.mapSize;
		m_tileSize = m_tileMap.mapTileSize;
		m_tileMapLayer = m_tileMap.layers[0];
		m_tileArray = new int[m_tileMapLayer.tiles.Length];
	}
		
	//for creating doors for a tiles
	void CreateDoorforTiles (Tile newTile )
	{
		// checkDoorObject makes the method idempotent, so an expansion can call it again on tiles
		// that already have a door. Rows 27 and 16 never get a door.
		if(!checkDoorObject(newTile) )
		{					
			if(newTile.getRow() == 27 || newTile.getRow() == 16)
			{
				return;
			}
			else
			{
				UnityEngine.Object prefab = Resources.Load("GamePlay/Prefabs/Door1");
				GameObject door;
				// The door is parented to the tile and placed with a fixed local offset and scale.
				// Its DoorAnim component is added before the strip is set up.
				door = Utility.instantiateGameObjectFormBundle(prefab);
				door.transform.parent = newTile.m_pGameObjectPtr.transform;
				door.transform.localPosition = new Vector3(-0.4274942f,-0.1085959f,-5f);
				door.transform.localScale = new Vector3(1f,1.237508f,1f);
				door.AddComponent<DoorAnim>();
				CreateDoorStrip(door.transform,newTile);
				
				//new door patch for door in 4th column and 31th row(viz 04_31 obj 3 in worldmap)
				if(newTile.getRow() == 31 && newTile.getCol() == 4)
				{
					door.transform.localPosition = new Vector3(-0.41f, -0.1085959f, -5f);
				}

				//hiding the door for tiles 05_18 (obj 50 in worldmap) and door 01_17 (obj 29 in world map)
				if(newTile.getRow() == 5 && newTile.getCol() == 18)
				{
					door.gameObject.SetActive(false);
				}
				if(newTile.getRow() == 1 && newTile.getCol() == 17)
				{
					door.gameObject.SetActive(false);
				}
			}
		}
	}
	
	
	//createing empty door strips
	public void CreateDoorStrip(Transform door, Tile tile)
	{
		
		if(tile.getTileState() != Tile.ETileState.Occupied)
		{
			if(tile.getTileType() == Tile.ETileType.Expand)
			{
				spriteName = "ExpandRooms_Green_Door";
			}
			else if(tile.getTileType() == Tile.ETileType.Empty)
			{
				spriteName = "ExpandRooms_Door";
			}
		    else if(tile.getTileType() == Tile.ETileType.SickBay)
			{
				spriteName = "ExpandRooms_Door";	
			}
			else if(tile.getTileType() == Tile.ETileType.Teleporting)
			{
				spriteName = "o213_door";
			}
			else if(tile.getTileType() == Tile.ETileType.BridgeRoom)
			{
				spriteName = "o210_door";
			}
			else if(tile.getTileType() == Tile.ETileType.ConferenceRoom)
			{
				spriteName = "o214_door";
			}
			else if(tile.getTileType() == Tile.ETileType.ShuttleBay)
			{
				spriteName = "ExpandRooms_Door";
			}
			else if(tile.getTileType() == Tile.ETileType.EngineeringRoom)
			{
				spriteName = "o215_door";
				
				//setting blackpatch gameobject false for this tile
				door.FindChild("Blackpatch").gameObject.SetActive(false);
			}
			
			((OTSprite)door.GetChild(2).GetComponent<OTSprite>()).frameName = spriteName;
		}
		
		((OTSprite)door.GetChild(2).GetComponent<OTSprite>()).size = new Vector2(0.048f,0.5f);
		((OTSprite)door.GetChild(2).GetComponent<OTSprite>()).depth = Const.DOORPATCH_DEPTH;
		
	}
	
	//change the strip code when we load the game from existing tiles
	public void ChangeDoorStripCode(Transform door, Tile tile, bool occ)
	{
		
		if(occ)
		{
			string roomCode = GetRoomCodefromOTFrameName(tile); 
			spriteName = roomCode+"_door";
		}
		else
		{
			spriteName = "ExpandRooms_Door";
		}
		
		if(spriteName != null)
			((OTSprite)door.GetComponentInChildren<OTSprite>()).frameName = spriteName ;
		
	} 
		
	//changing door layer according to room requirement
	public void SetDoorPatchSortingLayer(bool layer, Tile tile)
	{
		GameObject door = null;
		if(checkDoorObject(tile))
		{		
			if(layer == false)
			{
				door = tile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)").gameObject;
				((SpriteRenderer)door.transform.FindChild("L Door").GetComponent<SpriteRenderer>()).sortingOrder = 0;
		    }
			else
			{
				door = tile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)").gameObject;
				((SpriteRenderer)door.transform.FindChild("L Door").GetComponent<SpriteRenderer>()).sortingOrder = 1;
			}
		
		 }		
	}
	
	//changing door layer according to room requirement many at once
	public void SetSortingLayer(bool isSort)
	{
		if(isSort)
		{
			for(int i=0; i < m_pszTileArray.Count;i++)
	   		{
			   if(m_pszTileArray[i].getTileType() != Tile.ETileType.Blocked && checkDoorObject(m_pszTileArray[i]))
			      SetDoorPatchSortingLayer(false,m_pszTileArray[i]);
			}
		}else
		{
			for(int i=0; i < m_pszTileArray.Count;i++)
	   		{
			   if(m_pszTileArray[i].getTileType() != Tile.ETileType.Blocked && checkDoorObject(m_pszTileArray[i]))
			      SetDoorPatchSortingLayer(true,m_pszTileArray[i]);
			}
		}				
		
	}
	
	//for checking whether door object is present in tile or not
	bool checkDoorObject(Tile tile)
	{
		if(tile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)")!=null)
		{
			
			return true;
		}
		return false;
	}
	
	//contains the functionality of map creation
	IEnumerator CreateMap(Vector3 vOffset,bool bInitalization)
	{
	    bool isIntroMissionFinished = SessionManager.SharedInstance().getOpeningMissionStatus();
        float perc = 0;
		float totalMapData = 0;
		float loadedMapData = 0;
		
		
		m_bLoading = true;
		
		getTileFromMap();

		int x = 0;
		int y = 0;
		int z = 100;
		int tempVar = 0;
		int tileOffset = 0;
		
		perc += 0.05f;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER,perc);
		
		for (int r = 0; r < Const.g_sTotalRows; r++)
		{
			for (int c = 0; c < Const.g_sTotalCols; c++)
			{
				// The layer is stored column by column: index = g_sTotalRows * c + r. If
				// g_sTotalRows were 30, row 2 column 1 would read index 32.
				m_tileArray[Const.g_sTotalRows * c + r] = m_tileMapLayer.tiles[Const.g_sTotalRows * c + r];
				int tileMapIndex = Const.g_sTotalRows * c + r;
				int tileMapValue = m_tileArray[tileMapIndex];
				
				if(m_tileArray[tileMapIndex] == 6)
				{
					tempVar = r;
				}
				// Rows run along x at 180 units and columns along y at 120 units. The y value is
				// later subtracted from g_sTotalCols * 120, so column 0 ends up at the top.
				x = (r) * 180 ;

				y = c * 120 ;
				
				// The int cast applies to vOffset.x before the division, so an x offset of 80
				// gives 40 and 81 also gives 40. tileOffset is never reset, so every later row
				// keeps the shift of the last special row. With 40: rows 0 to 15 get 0, row 16
				// gets 40, rows 17 to 26 get 100, row 27 gets 120, and rows 28 onward get 197.
				int liftOffsetValue = (int)vOffset.x/2;
				if(r ==  16)
					tileOffset = liftOffsetValue;
				if(r ==  17)
					tileOffset = liftOffsetValue * 2  + 20;
				if(r ==  27)
					tileOffset = liftOffsetValue * 3 ;
				if(r ==  28)
					tileOffset = liftOffsetValue * 4 +15+22;
				//any tile position change need to change the map and change in this calucation too
				Vector3 tilePos = new Vector3(x + vOffset.x - tileOffset, Const.g_sTotalCols * 120 - y + vOffset.y,z);
				
				// Tiles are parented under tilesRoot. That field is set only when BeginMapCreation
				// or Update finds an existing map root.
				Tile newTile = new Tile(r, c, tileMapValue, tilesRoot, tilePos);
				
				if(newTile.getTileType() == Tile.ETileType.Blocked && newTile.getTileType() == Tile.ETileType.Boundary)
				{
					continue;
				}
				
				// Every tile gets a PathNode now. Its connections are filled in the path pass
				// below, after all tiles exist.
				newTile.getTileGameObject().AddComponent<PathNode>();	// The node component is added to each tile gameobject
				newTile.setPathNode(newTile.getTileGameObject().GetComponent<PathNode>());
				
				//Here we are given a hack , 26_3 row /col tile is given as a crew quater tile as per requirement
				//Normally this was a blocked tile
				if(newTile.getRow() == 26 && newTile.getCol() ==3)
				{
					newTile.setTileType(Tile.ETileType.CrewQuarter);
				}
				else
				{
			    	// The raw tile map value is cast straight to ETileType, so the map's values
			    	// must line up with the enum's numbering.
			    	newTile.setTileType((Tile.ETileType)m_tileArray[tileMapIndex]);
				}
				
				// Every tile starts as a Walkable tile with no room; restoration below may change
				// both.
				newTile.setTileState(Tile.ETileState.Walkable);
				
				newTile.SetRoomType(Tile.ERoomType.None);
									
				// The list is recreated here because Destroy sets it to null.
				if (m_pszTileArray == null)
					m_pszTileArray = new List<Tile>();
				m_pszTileArray.Add(newTile);
				

			    //special case for room placed
			    //tiles other than blocked or room placed will create a door object
				if(newTile.getTileType() != Tile.ETileType.Blocked && newTile.getTileType() != Tile.ETileType.Boundary && newTile.getTileType() != Tile.ETileType.ConferenceRoom && newTile.getTileType() != Tile.ETileType.BridgeRoom && newTile.getTileType() != Tile.ETileType.ShuttleBay && newTile.getTileType() != Tile.ETileType.Teleporting && newTile.getTileType() != Tile.ETileType.SickBay && newTile.getTileType() != Tile.ETileType.EngineeringRoom)
			    {
					CreateDoorforTiles(newTile);
				}
			    else if(newTile.getTileType() == Tile.ETileType.BridgeRoom || newTile.getTileType() == Tile.ETileType.ConferenceRoom || newTile.getTileType() == Tile.ETileType.ShuttleBay || newTile.getTileType() == Tile.ETileType.EngineeringRoom || newTile.getTileType() == Tile.ETileType.Teleporting || newTile.getTileType() == Tile.ETileType.SickBay)
			    {
					PlaceDoorInStaticRoom(newTile);
					//if we dont remove it , creates a trouble during tile.collider turning on in editor
					((MeshRenderer)newTile.m_pGameObjectPtr.GetComponent<MeshRenderer>()).enabled = false;
				}
				
				// Before the intro mission is finished, restoring placed rooms waits for the
				// second pass.
				if(!isIntroMissionFinished)
					continue;
				////////////
				// SECTION TO CHECK ALREADY PLACED OBJECT(s) IN LEVEL//
				///////////
				GridInfo grid = GridInfo.GetGridInfoFromTile(newTile);
				// Only session entries whose TypeofRoom is 0 are restored as rooms here.
				if(SessionManager.SharedInstance().Contains(grid) && grid.TypeofRoom == 0)
				{
					PlacedObjectsInfo placedTile = SessionManager.SharedInstance().GetPlacedObject(grid);
					g_strRoomId = placedTile.code;
					newTile.setFrameIndex(placedTile.code);
					// The room sprite shares the tile's sprite container. It is named "Room" so
					// the FindChild("Room") lookups across this class find it, and it is put on
					// RoomLayer.
					OTSprite roomToPlace =   OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
					
					roomToPlace.spriteContainer = newTile.getTileOTSprite().spriteContainer;

					roomToPlace.frameIndex = newTile.setFrameIndex(placedTile.code);
					
					//First we have to change parent of room then only position changes
					roomToPlace.transform.parent = newTile.getTileGameObject().transform;
					roomToPlace.transform.localPosition = Vector3.zero;
				
					roomToPlace.position = Vector2.zero;
					roomToPlace.depth = -1;
					newTile.SetRoomGameObject(roomToPlace.gameObject);
					roomToPlace.transform.localScale = Vector3.one;
					roomToPlace.size = Vector2.one;
					roomToPlace.transform.name = "Room";
					roomToPlace.gameObject.layer = LayerMask.NameToLayer("RoomLayer");
					PlaceTypeOfRoom(newTile,UIController.GetSharedInstance().GetRoomType(placedTile.code));
				
					// Counts one more room of this code; the first room of a code adds the key
					// with 1.
					if(m_pszRoomcount.ContainsKey(placedTile.code))
					{	
						int m_CurntRoomcount = (int)m_pszRoomcount[placedTile.code];
						m_CurntRoomcount = m_CurntRoomcount +1;
						m_pszRoomcount[placedTile.code] =  m_CurntRoomcount ; 
					}
					else
					{
						m_pszRoomcount.Add(placedTile.code,1);
					}
					
					// The tile state is rebuilt from the saved task name, and the branches below
					// depend on it.
					newTile.setTileState(newTile.TaskNameCodeToTileState(placedTile.TaskName));
					
					newTile.m_bboost6Henable = placedTile.boostUpgradeRate;
					// A saved boost rate of 2 is also copied into
					// m_boost6hResourceAssignBeforeComplete6h.
					if(placedTile.boostUpgradeRate == 2)
					{
						newTile.m_boost6hResourceAssignBeforeComplete6h = placedTile.boostUpgradeRate;
					}
					
				    if(placedTile.boostUpgradeTimer > 0 )
					{
						// A running boost is restarted from its saved timestamp with a 21600
						// second (six hour) length.
						newTile.m_ptrboosttimer = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.boostUpgradeTimer,21600); 
					}
						
					// Only an Occupied room gets the Normal type; rooms in any other state get
					// Someting.
					if (newTile.getTileState() != Tile.ETileState.Occupied)
						newTile.setTileType(Tile.ETileType.Someting);
					else
						newTile.setTileType(Tile.ETileType.Normal);
					
					newTile.setUpgradeLevel(placedTile.level_id);
					
					g_ptrRoomList.Add(newTile);
					
					// Rooms that are not under construction drop the construct timer and set up
					// what their type needs.
					if(newTile.getTileState()!= Tile.ETileState.Constructing)
					{
						newTile.timeToconstruct = null;
						
						if(newTile.GetRoomType() == Tile.ERoomType.TraitRoom)
						{
							TraitRoom traitroom = newTile.m_ptrICurrentRoom as TraitRoom;
							// The capability code is the text after the first hyphen of the first
							// comma-separated entry, so "a-b,c-d" gives "b".
							string[] allTraitsInRoom = traitroom.m_ptrITraitRoomInfo.specialability.Split(',');
							string[] reqcode = allTraitsInRoom[0].Split('-');
							ShipCapabilities shipCapab = UIController.GetSharedInstance().GetCurrentShipCapability(reqcode[1]);
						    m_pszCurrentShipCapabilities.Add(shipCapab);
						}
						else if(newTile.GetRoomType() == Tile.ERoomType.CrewRoom)
						{
							Avatar avatarInit = CharacterControl.SharedInstance().InitCrewFromSession(newTile,EAvatarRole.CREW,"o22",placedTile.crewPositionCode);
							newTile.setAssignedCrewAfterConstr(avatarInit);
							CrewRoom tempcrewroom = newTile.m_ptrICurrentRoom as CrewRoom;
							tempcrewroom.m_ptrAvatar = avatarInit;
							// Restored crew avatars get this fixed scale.
							avatarInit.GetAvatarGameObject().transform.localScale = new Vector3(0.006200397f,0.008267196f,1f);
						}
						if(newTile.GetRoomType() == Tile.ERoomType.BoostRoom)
						{
							boosttempTiles = InitiateBoostTilesforText(newTile);
						}
						if((GetRoomCodefromOTFrameName(newTile)).Equals("o1898"))
						{
							ExplorationControl.SharedInstance().AddProbe();
						}
						
						if(newTile.getTileState() == Tile.ETileState.Occupied)
						{
							g_ptrTotalRoomsDamage.Add(newTile);
						}
					}
					else
					{
						// The construction timer restarts from the saved timestamp. Its length is
						// the duration of the timer the tile already holds, divided by 1000.
						newTile.timeToconstruct = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,newTile.timeToconstruct.GetDuration()/1000f);
						newTile.m_ptrICurrentRoom.SetTimer(newTile.timeToconstruct);
					}
					
					if(newTile.getTileState()!= Tile.ETileState.Repairing)
					{
						newTile.timeTorepair = null;
					}
					else
					{
					    // Repair time is half of the room's base cost time at the current HUD
					    // level.
					    newTile.timeTorepair = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,(RoomCostHelper.GetSharedInstance().GetBaseRoomCost(newTile.m_RoomData.roomCode,HUDdisplay.g_icurrentLevel)).cost.time/2);
						newTile.m_ptrICurrentRoom.SetTimer(newTile.timeTorepair);	
					}
					
					if(newTile.getTileState()!= Tile.ETileState.Upgrading)
					{
						newTile.timeToupgrade = null;
					}
					else
					{								
				       // Upgrade time comes from the upgrade cost at the saved room level.
				       newTile.timeToupgrade = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,RoomCostHelper.GetSharedInstance().GetCurrentUpgradeCost(newTile.m_RoomData.roomCode,placedTile.level_id).time);
						newTile.m_ptrICurrentRoom.SetTimer(newTile.timeToupgrade);
					}
					
					if(newTile.getTileState() != Tile.ETileState.ResourceAssign)
					{
						
					}
					else
					{
						// A resource assignment restarts with a 180 second timer from its saved
						// timestamp.
						newTile.m_ptrICurrentRoom.SetTimer(TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,180f));
					}
					
					if(newTile.getTileState() == Tile.ETileState.Occupied)
					{
						// Finished rooms show no timer bar.
						GameObject.Destroy(newTile.m_ptrICurrentRoom.GetTimerBarObject());
					}
				}	
			}
		}
		// The layer copy and layer reference are no longer needed once every tile exists.
		m_tileArray = null;
		m_tileMapLayer = null;
		perc += 0.05f;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER,perc);
	
		
		// Second pass: the same restoration as above, with a yield after each tile. This pass also
		// clears room timers for idle states and removes the timer object of the forced crew
		// quarter tile.
		if(!isIntroMissionFinished)
		{
			for(int count=0; count < m_pszTileArray.Count;++count){
				Tile newTile = m_pszTileArray[count];
				GridInfo grid = GridInfo.GetGridInfoFromTile(newTile);
				if(SessionManager.SharedInstance().Contains(grid) && grid.TypeofRoom == 0)
				{
					PlacedObjectsInfo placedTile = SessionManager.SharedInstance().GetPlacedObject(grid);
					g_strRoomId = placedTile.code;
					newTile.setFrameIndex(placedTile.code);
					OTSprite roomToPlace =   OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
					
					roomToPlace.spriteContainer = newTile.getTileOTSprite().spriteContainer;

					roomToPlace.frameIndex = newTile.setFrameIndex(placedTile.code);
					
					//First we have to change parent of room then only position changes
					roomToPlace.transform.parent = newTile.getTileGameObject().transform;
					roomToPlace.transform.localPosition = Vector3.zero;
				
					roomToPlace.position = Vector2.zero;
					roomToPlace.depth = -1;
					newTile.SetRoomGameObject(roomToPlace.gameObject);
					roomToPlace.transform.localScale = Vector3.one;
					roomToPlace.size = Vector2.one;
					roomToPlace.transform.name = "Room";
					roomToPlace.gameObject.layer = LayerMask.NameToLayer("RoomLayer");
					PlaceTypeOfRoom(newTile,UIController.GetSharedInstance().GetRoomType(placedTile.code));
				
					if(m_pszRoomcount.ContainsKey(placedTile.code))
					{	
						int m_CurntRoomcount = (int)m_pszRoomcount[placedTile.code];
						m_CurntRoomcount = m_CurntRoomcount +1;
						m_pszRoomcount[placedTile.code] =  m_CurntRoomcount ; 
					}
					else
					{
						m_pszRoomcount.Add(placedTile.code,1);
					}
					
					newTile.setTileState(newTile.TaskNameCodeToTileState(placedTile.TaskName));
					
					newTile.m_bboost6Henable = placedTile.boostUpgradeRate;
					if(placedTile.boostUpgradeRate == 2)
					{
						newTile.m_boost6hResourceAssignBeforeComplete6h = placedTile.boostUpgradeRate;
					}
					
				    if(placedTile.boostUpgradeTimer > 0 )
					{
						newTile.m_ptrboosttimer = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.boostUpgradeTimer,21600); 
					}
						
					if (newTile.getTileState() != Tile.ETileState.Occupied)
						newTile.setTileType(Tile.ETileType.Someting);
					else
						newTile.setTileType(Tile.ETileType.Normal);
					
					newTile.setUpgradeLevel(placedTile.level_id);
					
					g_ptrRoomList.Add(newTile);
					
					if(newTile.getTileState()!= Tile.ETileState.Constructing)
					{
						newTile.timeToconstruct = null;
						
						if(newTile.GetRoomType() == Tile.ERoomType.TraitRoom)
						{
							TraitRoom traitroom = newTile.m_ptrICurrentRoom as TraitRoom;
							string[] allTraitsInRoom = traitroom.m_ptrITraitRoomInfo.specialability.Split(',');
							string[] reqcode = allTraitsInRoom[0].Split('-');
							ShipCapabilities shipCapab = UIController.GetSharedInstance().GetCurrentShipCapability(reqcode[1]);
						    m_pszCurrentShipCapabilities.Add(shipCapab);
						}
						else if(newTile.GetRoomType() == Tile.ERoomType.CrewRoom)
						{
							Avatar avatarInit = CharacterControl.SharedInstance().InitCrewFromSession(newTile,EAvatarRole.CREW,"o22",placedTile.crewPositionCode);
							newTile.setAssignedCrewAfterConstr(avatarInit);
							CrewRoom tempcrewroom = newTile.m_ptrICurrentRoom as CrewRoom;
							tempcrewroom.m_ptrAvatar = avatarInit;
							avatarInit.GetAvatarGameObject().transform.localScale = new Vector3(0.006200397f,0.008267196f,1f);
						}
						if(newTile.GetRoomType() == Tile.ERoomType.BoostRoom)
						{
							boosttempTiles = InitiateBoostTilesforText(newTile);
						}
						if((GetRoomCodefromOTFrameName(newTile)).Equals("o1898"))
						{
							ExplorationControl.SharedInstance().AddProbe();
						}
						
						if(newTile.getTileState() == Tile.ETileState.Occupied)
						{
							g_ptrTotalRoomsDamage.Add(newTile);
						}
					}
					else
					{
						newTile.timeToconstruct = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,newTile.timeToconstruct.GetDuration()/1000f);
						newTile.m_ptrICurrentRoom.SetTimer(newTile.timeToconstruct);
					}
					
					if(newTile.getTileState()!= Tile.ETileState.Repairing)
					{
						newTile.timeTorepair = null;
					}
					else
					{
					    newTile.timeTorepair = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,(RoomCostHelper.GetSharedInstance().GetBaseRoomCost(newTile.m_RoomData.roomCode,HUDdisplay.g_icurrentLevel)).cost.time/2);
						newTile.m_ptrICurrentRoom.SetTimer(newTile.timeTorepair);	
					}
					
					if(newTile.getTileState()!= Tile.ETileState.Upgrading)
					{
						newTile.timeToupgrade = null;
					}
					else
					{								
				       newTile.timeToupgrade = TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,RoomCostHelper.GetSharedInstance().GetCurrentUpgradeCost(newTile.m_RoomData.roomCode,placedTile.level_id).time);
						newTile.m_ptrICurrentRoom.SetTimer(newTile.timeToupgrade);
					}
					
					if(newTile.getTileState() != Tile.ETileState.ResourceAssign)
					{
						// Unlike the first pass, this pass clears the room timer for any tile that
						// is not assigning resources, constructing, repairing or upgrading.
						if(newTile.getTileState() != Tile.ETileState.Constructing && newTile.getTileState() != Tile.ETileState.Repairing && newTile.getTileState() != Tile.ETileState.Upgrading)
							newTile.m_ptrICurrentRoom.SetTimer(null);
					}
					else
					{
						newTile.m_ptrICurrentRoom.SetTimer(TimerController.SharedInstance().StartTimerFromTimeStamp(placedTile.timeStamp,180f));
					}
					
					if (newTile.getTileState() != Tile.ETileState.Occupied)
					{
						newTile.setTileType(Tile.ETileType.Someting);
					}
					else
					{
						newTile.setTileType(Tile.ETileType.Normal);
						GameObject.Destroy(newTile.m_ptrICurrentRoom.GetTimerBarObject());
					}
					
					// Tile 26/3 is turned into a crew quarter in the first pass, and any leftover
					// timer object under its room is removed.
					if((newTile.getRow() == 26 && newTile.getCol() ==3 ) && 
					   (newTile.m_pGameObjectPtr.transform.FindChild("Room")).transform.FindChild("TimerObject(Clone)") != null)
					{
						GameObject.Destroy(((newTile.m_pGameObjectPtr.transform.FindChild("Room")).transform.FindChild("TimerObject(Clone)")).gameObject);	
					}
				}
				
				// yield return null resumes on the next frame, so restoring one tile per frame
				// keeps the loading screen responsive.
				yield return null;
			}
		}
		
		
		
		//two step validation for paths and crew assignment
		int addcount = 0;
		int newIndex = m_iNewRow * m_iNewCol;
		// Path graph: a Lift tile links to all four neighbours, while any other tile links only to
		// row plus or minus one, its horizontal neighbours. Column changes therefore happen only
		// through lifts. Both tiles must be active, and each tile adds its own links.
		for(int count = 0;count < m_pszTileArray.Count ; ++count)
		{	
			Tile currentTile = m_pszTileArray[count];
			int row = currentTile.getRow();
			int col = currentTile.getCol();
			
				
			if(currentTile.getTileType() == Tile.ETileType.Lift)
			{	
				if(Tile.getTilePtr(row + 1, col) != null && currentTile.getTileGameObject().activeSelf && Tile.getTilePtr(row + 1, col).getTileGameObject().activeSelf)
					currentTile.getPathNode().connections.Add(Tile.getTilePtr(row + 1, col).getPathNode()	);
				if(Tile.getTilePtr(row - 1, col) != null && currentTile.getTileGameObject().activeSelf && Tile.getTilePtr(row - 1, col).getTileGameObject().activeSelf)
					currentTile.getPathNode().connections.Add(Tile.getTilePtr(row - 1, col).getPathNode());
				if(Tile.getTilePtr(row ,col + 1) != null  && currentTile.getTileGameObject().activeSelf && Tile.getTilePtr(row, col + 1).getTileGameObject().activeSelf)
					currentTile.getPathNode().connections.Add(Tile.getTilePtr(row, col + 1).getPathNode());
				if(Tile.getTilePtr(row, col - 1) != null && currentTile.getTileGameObject().activeSelf && Tile.getTilePtr(row, col - 1).getTileGameObject().activeSelf)
					currentTile.getPathNode().connections.Add(Tile.getTilePtr(row, col - 1).getPathNode());
				
			}else 
			{	
				if(Tile.getTilePtr(row + 1, col) != null && currentTile.getTileGameObject().activeSelf && Tile.getTilePtr(row + 1, col).getTileGameObject().activeSelf)
					currentTile.getPathNode().connections.Add(Tile.getTilePtr(row + 1, col).getPathNode()	);
				if(Tile.getTilePtr(row - 1, col) != null && currentTile.getTileGameObject().activeSelf && Tile.getTilePtr(row - 1, col).getTileGameObject().activeSelf)
					currentTile.getPathNode().connections.Add(Tile.getTilePtr(row - 1, col).getPathNode());
			}
			
			// Before the intro mission is finished, this pass also yields after each tile.
			if(!isIntroMissionFinished){ 
				yield return null;
			}
			
		}
		perc += 0.05f;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER,perc);
	
	
		// Rebinds saved crew to rooms that are busy. The saved AvatarID is parsed as an int, so a
		// non-numeric id throws here.
		for(int count =0;count<m_pszTileArray.Count;count++)
		{
			Tile currentTile = m_pszTileArray[count];
			GridInfo grid = GridInfo.GetGridInfoFromTile(currentTile);
			
			//code for particular tile attaching to avatar
			if(currentTile.getTileState() == Tile.ETileState.Constructing || currentTile.getTileState()== Tile.ETileState.Repairing || currentTile.getTileState()== Tile.ETileState.Upgrading)
			{
				PlacedObjectsInfo tilePlacedObject = SessionManager.SharedInstance().GetPlacedObject(grid);
				
				Avatar _avatar = Avatar.GetCrewByUniqueId(int.Parse(tilePlacedObject.AvatarID));
			
				if (_avatar != null)
				{
					// The avatar is placed in the room, taken off the tile's walking list and
					// moved from the free crew list to the busy one. Each rebinding fires
					// EVENT_CREW_ASSIGNED.
					_avatar.SetCurrentTile(currentTile, true);
					currentTile.m_AvatarsWalkingList.Remove(_avatar);
					currentTile.setAssignedCrew(_avatar);
					// The timer bar sits just below the room at y -0.47 with depth -155.
					currentTile.m_ptrICurrentRoom.GetTimerBarObject().GetComponent<OTSprite>().position = new Vector2(0f,-0.47f);
					currentTile.m_ptrICurrentRoom.GetTimerBarObject().GetComponent<OTSprite>().depth = -155;
					//placing timer color according
					if(currentTile.getTileState() == Tile.ETileState.Repairing)
					{
						// Repair bars use the power colour and upgrade bars the research colour;
						// construction keeps the bar's default colour.
						currentTile.m_ptrICurrentRoom.GetTimerBarObject().transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = Const.timerBarPowerColor;
						
					}else if(currentTile.getTileState()== Tile.ETileState.Upgrading)
					{
						currentTile.m_ptrICurrentRoom.GetTimerBarObject().transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = Const.timerBarResearchColor;
						
					}
					_avatar.GetAvatarPathFinder().solvedPath.Clear();
					CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove(_avatar);	
					CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Add(_avatar);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ASSIGNED);
				}
			}
			else if(currentTile.getTileState() == Tile.ETileState.ResourceAssign)
			{
				PlacedObjectsInfo tilePlacedObject = SessionManager.SharedInstance().GetPlacedObject(grid);
				Avatar _avatar = Avatar.GetCrewByUniqueId(int.Parse(tilePlacedObject.AvatarID));
				
				if (_avatar != null)
				{	
					ResourceRoom room = currentTile.m_ptrICurrentRoom as ResourceRoom;
					// Resource rooms restart their assignment from the saved timestamp, and the
					// avatar is placed inside the room at z -15.
					room.ResourceRoomAssignment(_avatar, tilePlacedObject.timeStamp);
					currentTile.m_AvatarsWalkingList.Remove(_avatar);
					_avatar.SetCurrentTile(currentTile, true);
					currentTile.setAssignedCrew(_avatar);
					currentTile.m_ptrICurrentRoom.GetTimerBarObject().GetComponent<OTSprite>().position = new Vector2(0f,-0.47f);
					currentTile.m_ptrICurrentRoom.GetTimerBarObject().GetComponent<OTSprite>().depth = -155;
					_avatar.GetAvatarPathFinder().solvedPath.Clear();
					_avatar.GetAvatarPathFinder().start = currentTile.getTileGameObject();
					_avatar.GetAvatarGameObject().transform.localPosition = new Vector3(0f,0f,-15f);
					CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove(_avatar);	
					CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Add(_avatar);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ASSIGNED);
				}
			}
			
			// Every state that holds a room switches its door strip to that room's own strip.
			if (currentTile.getTileState() == Tile.ETileState.Occupied || currentTile.getTileState() == Tile.ETileState.ResourceAssign ||
				currentTile.getTileState() == Tile.ETileState.Constructing	 || currentTile.getTileState() == Tile.ETileState.Repairing ||
				currentTile.getTileState() == Tile.ETileState.Damaged || currentTile.getTileState() == Tile.ETileState.Upgrading
			   )
			{	
				if(checkDoorObject(currentTile))
				{
					ChangeDoorStripCode(currentTile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),currentTile,true);
				}
			}
			
			if(!isIntroMissionFinished){ 
				yield return null;
			}
		}
		
		//initial setup of map position and zoom
		if(bInitalization)
		{
			// Only the first build sets the fixed root position and camera size. The size is also
			// stored for the expand zoom.
			g_sMapRootObject.transform.position = new Vector3(-3250f,-1000f,0f);
			m_fOldOrthographicSize = Camera.main.orthographicSize = 2760f;
		}
		perc += 0.05f;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER,perc);
	
		// Loading progress is reported as 0.2 in total, the sum of the four steps above.
		perc = 0.2f;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MAP_LOADED, perc);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MAP_CREATED);
		// Clearing the flag lets Update resume tile updates and input.
		m_bLoading = false;
	}

	public bool GetLoading()
	{
		return m_bLoading;
	}
		
	/// <summary>
	/// Linear search for the list index of a tile at row r and column c; returns -1 when no tile
	/// matches.
	/// </summary>
	public static int getIndexfromRowandColumn(int r, int c)
	{
		for(int i = 0; i < m_pszTileArray.Count;i++)
		{
			if(m_pszTileArray[i].getRow() == r && m_pszTileArray[i].getCol() == c)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Sets up the map root before the build. It instantiates the prefab when no root is known;
	/// otherwise it looks the root up again and binds tilesRoot. The state becomes NONE, so Update
	/// does not start CreateMap itself.
	/// </summary>
	public void BeginMapCreation()
	{
		if (g_sMapRootObject == null)
            g_sMapRootObject = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/MapRootObject");
        else
        {
            g_sMapRootObject = GameObject.Find("MapRootObject");
            tilesRoot = g_sMapRootObject.transform.FindChild("TileMap/Tiles").gameObject;
        }
		
        m_state = MMState.NONE;
	}

	/// <summary>
	/// Runs per frame in this order: nothing while CreateMap is loading, then fixed room taps, then
	/// an early return while UI is shown. After that come tile updates, the one-time start of map
	/// creation, the delayed walkable reset and the camera animation for the current state.
	/// </summary>
	public void Update () 
	{
		if(m_bLoading)
		{
			return;
		}
		
		// Fixed room taps are handled before the UI check, so they still register while UI is
		// enabled.
		CheckingTouch();
		
		if (Utility.isUIEnabled())	// If the UI is drawn on the screen - skip this
			return;
		
		/////////////////////
		// Update all tiles//
		/////////////////////
		if (m_pszTileArray != null && m_pszTileArray.Count > 0)
		{
			foreach(Tile temp in m_pszTileArray)
			{
				temp.Update();
			}
		}
		////////////////
		// Handle Zoom//
		////////////////
		if(Camera.mainCamera != null && m_state == MMState.MAP_CREATION)
		{
			if(g_sMapRootObject == null)
	        {   
				Debug.Log("UPDATE 1131 ");
				g_sMapRootObject = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/MapRootObject");
				Debug.Log("UPDATE 1132 ");
			}
	        else
	        {
	        	Debug.Log("UPDATE 1133 ");
	            g_sMapRootObject = GameObject.Find("MapRootObject");
            	tilesRoot = g_sMapRootObject.transform.FindChild("TileMap/Tiles").gameObject;
				Debug.Log("UPDATE 1134 ");
			}
			m_state = MMState.NONE;
			
			
			MainDriver.GetSharedInstance().StartExternalCoroutine(CreateMap(new Vector3(80, 0, 0),true));
		}
		
		if(m_bresetforWalkable)
		{
			// Waits half a second of accumulated frame time before resetting; at 60 frames per
			// second that is about 30 frames.
			if(m_fresetforWalkable < 0.5f)
			{
				m_fresetforWalkable += (1 * Time.deltaTime);
			}
			else
			{
				m_fresetforWalkable = 0;
				ResetalltilesTowalkable();
			}
		}		


		switch (m_state)
		{
			case MMState.MAP_CREATION:
				break;
			case MMState.MAP_NORMAL:
				break;
			case MMState.MAP_CLICKDRAG:
				break;
			case MMState.MAP_SWIPE:
				break;
			case MMState.MAP_DRAG:
				break;
			case MMState.MAP_SWIPE_STOP:
				m_state = MMState.MAP_NORMAL;
				break;
			
			case MMState.MAP_ZOOMIN:
				Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 200, Time.smoothDeltaTime);
				if(Camera.main.orthographicSize >= 3600)
				{
                    m_state = MMState.MAP_NORMAL;
                }
				break;
			case MMState.MAP_ZOOMOUT:
				// Zooms toward a room. Each frame the camera size eases toward 100 and the camera
				// toward the tile at z -1000, by a factor of fixedDeltaTime times zoomSpeed. With
				// 0.02 and speed 5 the factor is 0.1, so a size of 2760 becomes 2494. The zoom
				// ends when the size is at most 105 and the camera is within 5 units of the tile.
				Vector3 currTilePostion = new Vector3 (GetTileforZoom().getPosition().x,GetTileforZoom().getPosition().y, -1000);
				
				if(Camera.main.orthographicSize <= 105 && 
				   Vector3.Distance(currTilePostion,Camera.main.transform.position) < 5)
				{
					// Room to room zooms start a slower second leg toward the target tile. A
					// single zoom returns to MAP_NORMAL with the normal speed restored.
					if(tileForSecondZoom == null)
					{
						zoomSpeed = 5;
						m_state = MMState.MAP_NORMAL;
					}
					else
					{
						zoomSpeed = 2;
						tileforzoom = tileForSecondZoom;
						tileForSecondZoom = null;
					}
				}
				else
				{
					Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 100, Time.fixedDeltaTime * zoomSpeed);
	                Tile currTile = GetTileforZoom();
	                Vector3 currentTilePostion = new Vector3(currTile.getPosition().x, currTile.getPosition().y, -1000);
	                Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, currentTilePostion, Time.fixedDeltaTime * zoomSpeed);
	            }
			
				break;
			case MMState.MAP_EXPAND:
				// Eases the camera size toward m_fOldOrthographicSize. The state lasts until
				// another event changes m_state.
				Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, m_fOldOrthographicSize, Time.fixedDeltaTime);
				break;
			case MMState.MAP_MOVEPOS:
				break;
			default:
				break;
		}
		}
	
	/// <summary>
	/// Subscribes this instance to the event IDs below, whose callbacks arrive in
	/// Event_Handler_Callback. The constructor calls this, so constructing another Map would
	/// subscribe another listener.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_SWIPE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_PINCH, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_DRAG, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_MOVING, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_EXPAND_MAP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENABLE_ROOMMOVE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMMOVE_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMMOVE_CLOSE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ZOOM_ON_ROOM, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLIACTION_QUIT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMCONSTRUCTION_COMPLETE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOM_ASSIGN_YES, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMUPGRADATION_COMPLETE, this);		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TRAINOFFICER_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_MAPEXPANSION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_BOOST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_DAMAGEDROOMS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMREPAIR, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATE_ROOMREPAIRING_COMPLETE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SWAPTILE_AFTER_EMPTYTILE_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ZOOM_ROOM_TO_ROOM,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RECRUITSCREEN_ENABLE,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_START,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_BOOST_ONCLICK,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_UPDATEROOM_STRIPS,this);
	}
	
	/// <summary>
	/// Called from Destroy to unsubscribe this instance.
	/// </summary>
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_SWIPE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_PINCH, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_DRAG, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_MOVING, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_EXPAND_MAP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENABLE_ROOMMOVE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMMOVE_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMMOVE_CLOSE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ZOOM_ON_ROOM, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMCONSTRUCTION_COMPLETE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOM_ASSIGN_YES, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITATE_ROOMUPGRADE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMUPGRADATION_COMPLETE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TRAINOFFICER_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_MAPEXPANSION, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMDESTRUCTION,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_BOOST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_DAMAGEDROOMS, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMREPAIR, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATE_ROOMREPAIRING_COMPLETE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SWAPTILE_AFTER_EMPTYTILE_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ZOOM_ROOM_TO_ROOM,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RECRUITSCREEN_ENABLE,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_START,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_BOOST_ONCLICK,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPDATEROOM_STRIPS,this);
	}
	
	
	
	//Created for saving tiles with its type
	private void PlaceTypeOfRoom(Tile tile, Type roomType)
	{
		if (roomType == typeof(ResourceRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.ResourceRoom);
		}
		else if (roomType == typeof(CrewRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.CrewRoom);
		}
		else if (roomType == typeof(TrainingRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.TrainingRoom);
		}
		else if (roomType == typeof(TraitRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.TraitRoom);
		}
		else if(roomType == typeof(BoostRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.BoostRoom);
		}
		else if(roomType == typeof(MedicalRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.MedicalRoom);
		}
		else if(roomType == typeof(ExamsRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.ExamRoom);
		}
		else if(roomType == typeof(StarBaseRoomInfo))
		{
			tile.SetRoomType(Tile.ERoomType.StarBaseRoom);
		}
	}
	
	//getting touched object for ray cast 
	 public  GameObject GetRoomMoveObject(Vector2 touchPos)
	{
		Camera cam = CameraManager.SharedInstance().GetGameCamera().camera;
		
		Ray ray = cam.ScreenPointToRay(touchPos);
		RaycastHit rose;
		
		int layerMask = (1 << LayerMask.NameToLayer("RoomLayer"));
		if(Physics.Raycast(ray, out rose,Mathf.Infinity))
		{
			if(rose.collider)
			{
				 return rose.collider.gameObject;
			}
		}
			
		return null;
	}
	
	//setting bonus text for boostrooms
	private void SetBonusTxt(Tile tilePtr, Color32 textColor)
	{
		GenerateBlinkingTileforBoost(tilePtr);
		// This local shadows the bonusText field, so the field is not changed.
		GameObject bonusText = UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/BonusText")) as GameObject;
		bonusText.transform.name = "BonusText";
		bonusText.GetComponent<TextMesh>().characterSize = 0.05f ; 
		
		bonusText.transform.position = tilePtr.m_pGameObjectPtr.transform.position;
		bonusText.transform.name = "BonusText"; 
		bonusText.transform.parent = tilePtr.m_pGameObjectPtr.transform;
		bonusText.transform.localScale = Const.BONUSTEXT_SCALE;
		bonusText.GetComponent<TextMesh>().text = "+ 10% Bonus";
		bonusText.GetComponent<TextMesh>().fontSize = 50;
		// offsetZ -350 draws the text in front of the room and its overlay.
		bonusText.GetComponent<TextMesh>().offsetZ = -350;
		bonusText.GetComponent<TextMesh>().color = textColor;
		timerDestroy = TimerController.SharedInstance().AddTimer(2.5f,Const.NOTIFICATION_TYPE.NONE,null);
	}
	
	/// <summary>
	/// Dispatch for all subscribed events. Every event, including completion events, is ignored
	/// while Utility.isUIEnabled() is true.
	/// </summary>
	public void Event_Handler_Callback(EventId type, object data)
	{
		if(Utility.isUIEnabled())
		{
			return;
		}
		
		switch(type)
		{
		case EventId.EVENT_FIRST:
			// Marks a tap for CheckingTouch and checks the move panel. "close" sends the room back
			// to its source tile through the swap event, and "place" completes the move where the
			// room is.
			m_bTouch = true;
			GameObject moveObject = GetRoomMoveObject(Input.mousePosition);
			if(moveObject != null)
			{
				if(moveObject.name == "close")
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SWAPTILE_AFTER_EMPTYTILE_CLICK, tempTileforTimer);
				}
				else if(moveObject.name == "place")
				{
					setRoomendProperties();
				}
			}
			break;
			
		// Resets the room sprite offset and depth on every Occupied tile.
		case EventId.EVENT_RECRUITSCREEN_ENABLE:
			for(int count = 0; count < m_pszTileArray.Count; count++)
			{
				if(m_pszTileArray[count].getTileState() == Tile.ETileState.Occupied)
				{
					m_pszTileArray[count].m_pGameObjectPtr.transform.FindChild("Room").GetComponent<OTSprite>().position = new Vector2(0f,0f);
					m_pszTileArray[count].m_pGameObjectPtr.transform.FindChild("Room").GetComponent<OTSprite>().depth = -1;
				}
			}
			break;
			
		// Switches door strips to each room's own strip, using the same state list as the end of
		// CreateMap.
		case EventId.EVENT_UPDATEROOM_STRIPS:
			foreach(Tile stripTile in m_pszTileArray)
			{
				if(stripTile.getTileState() == Tile.ETileState.Occupied || stripTile.getTileState() == Tile.ETileState.ResourceAssign ||
				   stripTile.getTileState() == Tile.ETileState.Constructing || stripTile.getTileState() == Tile.ETileState.Repairing ||
				   stripTile.getTileState() == Tile.ETileState.Damaged || stripTile.getTileState() == Tile.ETileState.Upgrading)
				{
					if(checkDoorObject(stripTile))
					{
						ChangeDoorStripCode(stripTile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),stripTile,true);
					}
				}
			}
			break;
			
		case EventId.EVENT_BOOST_ONCLICK:
			Hashtable boostClickInfo = data as Hashtable;
			Tile boostClickTile = boostClickInfo["tile"] as Tile;
			// Starts the six hour boost: the flag becomes 2 and a 21600 second timer starts. The
			// boost button stops taking clicks. The boost cost is charged in the fifth argument of
			// ChangeCostValues, the position that destruction refunds as badges. The session is
			// saved only when the map is not loading.
			boostClickTile.m_bboost6Henable = 2;
			boostClickTile.m_ptrboosttimer = TimerController.SharedInstance().AddTimer(21600f,Const.NOTIFICATION_TYPE.NONE,null);
			UIController.GetSharedInstance().GetBoost6Hbutton().collider.enabled = false;
			HUDdisplay.ChangeCostValues(false,0,0,0,UIController.GetSharedInstance().GetBoostSpeedCnt(),0);
			if(!GetLoading())
			{
				SessionManager.SharedInstance().AddPlacedObject(boostClickTile);
			}
			Hashtable boostAnalytics = new Hashtable();
			boostAnalytics.Add("Item_code",GetRoomCodefromOTFrameName(boostClickTile));
			boostAnalytics.Add("Item_name",UIController.GetSharedInstance().GetBaseRoom(GetRoomCodefromOTFrameName(boostClickTile)).roomLabel);
			boostAnalytics.Add("Current_level",HUDdisplay.GetCurrentLevel());
			boostAnalytics.Add("Dilithiumcost",UIController.GetSharedInstance().GetBoostSpeedCnt().ToString());
			boostAnalytics.Add("Room_level",boostClickTile.getUpgradeLevel());
			boostAnalytics.Add("Category",UIController.GetSharedInstance().GetBaseRoom(GetRoomCodefromOTFrameName(boostClickTile)).roomCategoryCode);
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Room_Production_Boost",boostAnalytics);
			boostAnalytics.Clear();
			break;
			
		case EventId.EVENT_SWAPTILE_AFTER_EMPTYTILE_CLICK:
			// The event data is the target tile. The Room child of the first tile in Moving state
			// is moved under the target. If the target is Empty, the room's type, state and room
			// object move to it in the same way as a drop, and the move is then completed. The
			// explicit swap flag is on only around this code.
			m_ptrTileswap = data as Tile;
			m_bisSwapExplicit = true;
			if(m_bisSwapExplicit)
			{
				Tile movingTile = GetMovingTileafterEmptyTileClick();
				movingTile.m_pGameObjectPtr.transform.FindChild("Room").transform.parent = m_ptrTileswap.m_pGameObjectPtr.transform;
				m_ptrTileswap.m_pGameObjectPtr.transform.FindChild("Room").localPosition = Vector3.zero;
				tileTomove = movingTile;
				tempTile = m_ptrTileswap;
				if(tempTile.getTileType() == Tile.ETileType.Empty)
				{
					m_bresetforWalkable = true;
					m_eTempRoomtype = GetTiletoMove().GetRoomType();
					tempTile.setTileType(GetTiletoMove().getTileType());
					GetTiletoMove().setTileType(Tile.ETileType.Empty);
					tempTile.SetRoomGameObject(GetTiletoMove().GetRoomGameObject());
					tempTile.GetRoomGameObject().transform.localPosition = Vector3.zero;
					GetTiletoMove().setTileState(tempTile.getTileState());
					tempTile.setTileState(Tile.ETileState.Moving);
					tempTile.SetRoomType(GetTiletoMove().GetRoomType());
					tileTomove = tempTile;
				}
				setRoomendProperties();
				m_bisSwapExplicit = false;
			}
			break;
			
		case EventId.EVENT_TOUCH_SWIPE:
			// Swipe data is read but does not change the map. The float unboxing throws when the
			// magnitude entry is missing or of another type, and the empty catch swallows that.
			Hashtable swipeInfo = (Hashtable)data;
			Vector2 swipeTouchPoint = (Vector2)swipeInfo["touchPoint"];
			SwipeDirection swipeDirection = (SwipeDirection)(int)swipeInfo["swipeDirection"];
			try
			{
				float swipeMagnitude = (float)swipeInfo["swipeMagnitude"];
			}
			catch(Exception)
			{
			}
			break;
			
		case EventId.EVENT_TOUCH_PINCH:
			break;
			
		case EventId.EVENT_INITIATE_MAPEXPANSION:
			// Expansion grids get frame index 8, the Expand type, a door and a strip. Opened grids
			// get frame 12 and become Empty, or Normal when already Occupied.
			foreach(GridInfo expandGrid in MapExpansions.GetSharedInstance().listRoomsToexpand)
			{
				Tile expandTile = Tile.getTilePtr(expandGrid.row, expandGrid.col);
				expandTile.getTileGameObject().GetComponent<OTSprite>().frameIndex = expandTile.getFrameIndex(8);
				expandTile.setTileType(Tile.ETileType.Expand);
				CreateDoorforTiles(expandTile);
				CreateDoorStrip(expandTile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),expandTile);
			}
			foreach(GridInfo openGrid in MapExpansions.GetSharedInstance().listRoomsToOpen)
			{
				Tile openTile = Tile.getTilePtr(openGrid.row, openGrid.col);
				openTile.getTileGameObject().GetComponent<OTSprite>().frameIndex = openTile.getFrameIndex(12);
				if(openTile.getTileState() != Tile.ETileState.Occupied)
				{
					openTile.setTileType(Tile.ETileType.Empty);
				}
				else
				{
					openTile.setTileType(Tile.ETileType.Normal);
				}
				CreateDoorforTiles(openTile);
				CreateDoorStrip(openTile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),openTile);
			}
			break;
			
		case EventId.EVENT_INITIATE_DAMAGEDROOMS:
			// Only Occupied rooms in the list become Damaged. The single-room and multi-room
			// branches apply the same rule.
			Hashtable damageInfo = (Hashtable)data;
			List<Tile> damagedTiles = (List<Tile>)damageInfo["damagedRoomsTile"];
			if(damagedTiles.Count > 0)
			{
				if(damagedTiles.Count == 1)
				{
					if(damagedTiles[0].getTileState() == Tile.ETileState.Occupied)
					{
						damagedTiles[0].setTileState(Tile.ETileState.Damaged);
					}
				}
				else if(damagedTiles.Count > 1)
				{
					for(int damageIndex = 0; damageIndex < damagedTiles.Count; damageIndex++)
					{
						if(damagedTiles[damageIndex].getTileState() == Tile.ETileState.Occupied)
						{
							damagedTiles[damageIndex].setTileState(Tile.ETileState.Damaged);
						}
					}
				}
			}
			break;
			
		case EventId.EVENT_TIMER_DESTROYED:
			// Bonus texts are removed only when the destroyed timer is the latest one from
			// SetBonusTxt. Boost tiles saved after a move are cleaned too, and that list is
			// emptied.
			if((Timer)data == timerDestroy)
			{
				foreach(Tile boostTile in m_pszBoostTiles)
				{
					if(boostTile.m_pGameObjectPtr.transform.FindChild("Room/GreyBlinkingTile(Clone)") != null)
					{
						GameObject.Destroy(boostTile.m_pGameObjectPtr.transform.FindChild("Room/GreyBlinkingTile(Clone)").gameObject);
					}
					if(boostTile.m_pGameObjectPtr.transform.FindChild("BonusText") != null)
					{
						GameObject.Destroy(boostTile.m_pGameObjectPtr.transform.FindChild("BonusText").gameObject);
					}
				}
				if(m_pszTempBoostTilesafterMove.Count > 0)
				{
					foreach(Tile movedBoostTile in m_pszTempBoostTilesafterMove)
					{
						if(movedBoostTile.m_pGameObjectPtr.transform.FindChild("BonusText") != null)
						{
							GameObject.Destroy(movedBoostTile.m_pGameObjectPtr.transform.FindChild("BonusText").gameObject);
						}
					}
					m_pszTempBoostTilesafterMove.Clear();
				}
				timerDestroy = null;
			}
			// When the free-crew wait timer ends, popup id 10 is shown, the same popup repair
			// shows when no crew is free.
			if((Timer)data == requirefreeCrewtimer)
			{
				Hashtable freeCrewPopup = new Hashtable();
				freeCrewPopup.Add("id",10);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS,freeCrewPopup);
			}
			break;
			
		case EventId.EVENT_INITIATE_BOOST:
			Hashtable boostInfo = (Hashtable)data;
			Tile boostRoomTile = boostInfo["tile"] as Tile;
			// Recomputes the boosted neighbours and shows the active or inactive boost UI
			// depending on whether any exist.
			boosttempTiles = InitiateBoostTilesforText(boostRoomTile);
			if(boosttempTiles.Count > 0)
			{
				UIController.GetSharedInstance().m_ptrBoostactive.SetActive(true);
				UIController.GetSharedInstance().m_ptrBoostInactive.SetActive(false);
				UIController.GetSharedInstance().m_ptrWorkScheduleCompleteTime.SetActive(false);
				UIController.GetSharedInstance().m_ptrWorkScheduleText.SetActive(false);
			}
			else
			{
				UIController.GetSharedInstance().m_ptrBoostactive.SetActive(false);
				UIController.GetSharedInstance().m_ptrBoostInactive.SetActive(true);
				UIController.GetSharedInstance().m_ptrWorkScheduleCompleteTime.SetActive(false);
				UIController.GetSharedInstance().m_ptrWorkScheduleText.SetActive(false);
			}
			foreach(Tile boostedTile in boosttempTiles)
			{
				if(boostRoomTile.GetRoomType() == Tile.ERoomType.BoostRoom)
				{
					BoostRoom boostRoom = boostRoomTile.m_ptrICurrentRoom as BoostRoom;
					ResourceRoom boostedResource = boostedTile.m_ptrICurrentRoom as ResourceRoom;
					Color32 bonusColor = new Color32(255,227,227,255);
					// Single-resource boosts colour the text by resource. Combined boosts keep the
					// default colour set above.
					switch(boostRoom.GetBoostType())
					{
					case BOOSTTYPE.COMMAND:
						if(boostedResource.getResourcetype() == RESOURCETYPE.COMMAND)
						{
							bonusColor = new Color32(255,255,0,255);
							SetBonusTxt(boostedTile,bonusColor);
						}
						break;
					case BOOSTTYPE.POWER:
						if(boostedResource.getResourcetype() == RESOURCETYPE.POWER)
						{
							bonusColor = new Color32(225,32,55,255);
							SetBonusTxt(boostedTile,bonusColor);
						}
						break;
					case BOOSTTYPE.RESEARCH:
						if(boostedResource.getResourcetype() == RESOURCETYPE.RESEARCH)
						{
							bonusColor = new Color32(0,116,179,255);
							SetBonusTxt(boostedTile,bonusColor);
						}
						break;
					case BOOSTTYPE.COMMANDANDPOWER:
						if(boostedResource.getResourcetype() == RESOURCETYPE.COMMAND || boostedResource.getResourcetype() == RESOURCETYPE.POWER)
						{
							SetBonusTxt(boostedTile,bonusColor);
						}
						break;
					case BOOSTTYPE.COMMANDANDRESEARCH:
						if(boostedResource.getResourcetype() == RESOURCETYPE.COMMAND || boostedResource.getResourcetype() == RESOURCETYPE.RESEARCH)
						{
							SetBonusTxt(boostedTile,bonusColor);
						}
						break;
					case BOOSTTYPE.RESEARCHANDPOWER:
						if(boostedResource.getResourcetype() == RESOURCETYPE.RESEARCH || boostedResource.getResourcetype() == RESOURCETYPE.POWER)
						{
							SetBonusTxt(boostedTile,bonusColor);
						}
						break;
					}
				}
			}
			break;
			
		case EventId.EVENT_INITIATE_ROOMDESTRUCTION:
			Hashtable destructionInfo = (Hashtable)data;
			Tile destroyTile = (Tile)destructionInfo["tile"];
			// GameObject.Destroy is deferred to the end of the frame, so the room code can still
			// be read from the Room child afterwards in this same call.
			GameObject.Destroy(destroyTile.m_pGameObjectPtr.transform.FindChild("Room").gameObject);
			string destroyRoomCode = GetRoomCodefromOTFrameName(destroyTile);
			RoomCost destroyRoomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(destroyRoomCode,HUDdisplay.g_icurrentLevel);
			Cost refund = destroyRoomCost.cost;
			// Refunds half of each base cost part at the current level. The first argument true
			// adds to the HUD, while placement passes false to spend.
			HUDdisplay.ChangeCostValues(true,refund.command/2,refund.research/2,refund.power/2,refund.badges/2,0);
			if(GetRoomCodefromOTFrameName(destroyTile).Equals("o1898"))
			{
				ExplorationControl.SharedInstance().removeProbe();
			}
			// This code's room is handled as a CrewRoom, so its avatar is destroyed and the
			// crew-removed event fires.
			if(GetRoomCodefromOTFrameName(destroyTile).Equals("o1922"))
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_REMOVED);
				Avatar crewAvatar = ((CrewRoom)destroyTile.m_ptrICurrentRoom).m_ptrAvatar;
				crewAvatar.Destroy();
				destroyTile.setAssignedCrewAfterConstr(null);
			}
			if(m_pszRoomcount.ContainsKey(destroyRoomCode))
			{
				int roomCount = (int)m_pszRoomcount[destroyRoomCode];
				if(roomCount >= 1)
				{
					roomCount--;
				}
				m_pszRoomcount[destroyRoomCode] = roomCount;
			}
			// The tile returns to an empty, walkable, level 1 tile. Its room leaves
			// Room.g_RoomMap, the damage list, the free room list and the session. A boost flag of
			// 2 drops back to 1.
			destroyTile.setTileState(Tile.ETileState.Walkable);
			destroyTile.SetRoomType(Tile.ERoomType.None);
			destroyTile.setTileType(Tile.ETileType.Empty);
			destroyTile.setUpgradeLevel(1);
			Room.g_RoomMap.Remove(destroyTile.m_ptrICurrentRoom.GetIdentifier());
			ChangeDoorStripCode(destroyTile.m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),destroyTile,false);
			if(destroyTile.m_bboost6Henable == 2)
			{
				destroyTile.m_bboost6Henable = 1;
			}
			destroyTile.m_ptrICurrentRoom.Destroy();
			destroyTile.m_ptrICurrentRoom = null;
			destroyTile.m_RoomData = null;
			g_ptrTotalRoomsDamage.Remove(destroyTile);
			MainDriver.GetSharedInstance().m_ptrIQuickTask.m_pszFreeAvailableRoomList.Remove(destroyTile);
			SessionManager.SharedInstance().RemovePlacedObject(destroyTile);
			break;
			
		case EventId.EVENT_TOUCH_START:
			// Records the touched tile and its position. tileTomove was just set to this tile, so
			// the comparison below always holds and any touched tile arms dragging.
			// EVENT_TOUCH_MOVING still drags only a tile in Moving state.
			tempInittileTomove = GetTilePtrForTouch(Input.mousePosition);
			if(tempInittileTomove != null)
			{
				tileTomove = tempInittileTomove;
				temptileToMoveInitialPos = tempInittileTomove.getTileGameObject().transform.position;
				SetTileClicked(tempInittileTomove);
				if(GetTiletoMove() == tempInittileTomove)
				{
					m_istilemoveEnd = true;
				}
			}
			break;
			
		case EventId.EVENT_TOUCH_MOVING:
			// Dragging needs a move in progress, an armed touch and a tile in Moving state. The
			// room sprite follows the pointer at z -250 with depth -3, and its avatar is drawn at
			// the same depth.
			if(g_benableRoomMove && GetTiletoMove() != null && m_istilemoveEnd && GetTiletoMove().getTileState() == Tile.ETileState.Moving)
			{
				ViewDrag.m_benabledrag = true;
				Vector3 dragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				dragPosition.z = -250f;
				GetTiletoMove().GetRoomGameObject().GetComponent<OTSprite>().worldPosition = dragPosition;
				GetTiletoMove().GetRoomGameObject().GetComponent<OTSprite>().depth = -3;
				GetTiletoMove().GetRoomGameObject().transform.position = dragPosition;
				if(GetTiletoMove().getAssignedAvatar() != null)
				{
					GetTiletoMove().getAssignedAvatar().SetOTDepth(-250);
				}
			}
			break;
			
		case EventId.EVENT_ROOMMOVE_CLOSE:
			break;
			
		case EventId.EVENT_ENABLE_ROOMMOVE:
			break;
			
		case EventId.EVENT_INITIATE_ROOMREPAIRING_COMPLETE:
			Hashtable repairCompleteInfo = (Hashtable)data;
			Tile repairedTile = (Tile)repairCompleteInfo["tile"];
			// Removes the repair marker and frees the crew only when the tile was still Repairing.
			// The room then becomes Occupied with its door strip in front.
			if(repairedTile.getTileState() == Tile.ETileState.Repairing)
			{
				GameObject.Destroy(repairedTile.getTileGameObject().transform.FindChild("Room").FindChild("Repair").gameObject);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_UNASSIGNED,repairedTile.getAssignedAvatar());
			}
			SetDoorPatchSortingLayer(true,repairedTile);
			repairedTile.setAssignedCrew(null);
			repairedTile.setTileType(Tile.ETileType.Someting);
			repairedTile.setTileState(Tile.ETileState.Occupied);
			break;
			
		case EventId.EVENT_ROOMCONSTRUCTION_COMPLETE:
			Hashtable constructionInfo = (Hashtable)data;
			Tile constructedTile = (Tile)constructionInfo["tile"];
			// The construction marker is removed. Every room except the code "o1922" frees its
			// builder, since that code is placed without one.
			if(constructedTile.getTileState() == Tile.ETileState.Constructing)
			{
				GameObject.Destroy(constructedTile.getTileGameObject().transform.FindChild("Room").FindChild("Construct").gameObject);
				if(GetRoomCodefromOTFrameName(constructedTile) != "o1922")
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_UNASSIGNED,constructedTile.getAssignedAvatar());
				}
			}
			// Crew rooms spawn their own avatar at completion; other rooms clear the assigned
			// crew.
			if(constructedTile.GetRoomType() == Tile.ERoomType.CrewRoom)
			{
				Avatar newCrew = CharacterControl.SharedInstance().InitAvatar(constructedTile,EAvatarRole.CREW,"o22",true);
				constructedTile.setAssignedCrewAfterConstr(newCrew);
				CrewRoom newCrewRoom = constructedTile.m_ptrICurrentRoom as CrewRoom;
				newCrewRoom.m_ptrAvatar = newCrew;
			}
			else
			{
				constructedTile.setAssignedCrewAfterConstr(null);
			}
			constructedTile.setTileState(Tile.ETileState.Occupied);
			constructedTile.setTileType(Tile.ETileType.Someting);
			if(constructedTile.GetRoomType() == Tile.ERoomType.BoostRoom)
			{
				boosttempTiles = InitiateBoostTilesforText(constructedTile);
			}
			if(GetRoomCodefromOTFrameName(constructedTile).Equals("o1898"))
			{
				ExplorationControl.SharedInstance().AddProbe();
			}
			// The state was set to Occupied just above, so every completed room is added to the
			// damage list. The session is uploaded after the event fires.
			if(constructedTile.getTileState() == Tile.ETileState.Occupied)
			{
				g_ptrTotalRoomsDamage.Add(constructedTile);
			}
			SetDoorPatchSortingLayer(true,constructedTile);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_BUILD,constructionInfo);
			SessionManager.SharedInstance().zipAndUploadFiles();
			break;
			
		case EventId.EVENT_ROOMPLACEPOPUPPANEL_CLICKYES:
			Hashtable placeInfo = (Hashtable)data;
			g_strRoomId = placeInfo["roomId"].ToString();
			Avatar builder = null;
			UIController.GetSharedInstance().DisableCollidersforTiles(true);
			// Every room needs the nearest free crew member as builder, except the code "o1922",
			// which is built without one.
			if(g_strRoomId != "o1922")
			{
				builder = CharacterControl.SharedInstance().SetClosestFreeCrewMemberOnPath(GetTileforRoomPlace(),true);
			}
			if(builder != null || g_strRoomId == "o1922")
			{
				// Builds the room sprite like restoration does but with Const.ROOM_SCALE. The tile
				// enters Constructing with boost flag 1 and its builder, its count and capability
				// are updated, the session is saved and the cost is spent. The zoom, achievement
				// check and analytics follow.
				OTSprite newRoom = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
				newRoom.spriteContainer = GetTileforRoomPlace().getTileOTSprite().spriteContainer;
				newRoom.frameIndex = GetTileforRoomPlace().setFrameIndex(g_strRoomId);
				newRoom.transform.parent = GetTileforRoomPlace().getTileGameObject().transform;
				newRoom.transform.localPosition = Vector3.zero;
				newRoom.position = Vector2.zero;
				newRoom.depth = -1;
				GetTileforRoomPlace().SetRoomGameObject(newRoom.gameObject);
				newRoom.transform.localScale = Const.ROOM_SCALE;
				newRoom.size = Vector2.one;
				newRoom.transform.name = "Room";
				newRoom.gameObject.layer = LayerMask.NameToLayer("RoomLayer");
				PlaceTypeOfRoom(GetTileforRoomPlace(),UIController.GetSharedInstance().GetRoomType(g_strRoomId));
				ChangeDoorStripCode(GetTileforRoomPlace().m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),GetTileforRoomPlace(),true);
				GetTileforRoomPlace().setTileState(Tile.ETileState.Constructing);
				GetTileforRoomPlace().m_bboost6Henable = 1;
				GetTileforRoomPlace().setAssignedCrew(builder);
				Hashtable placeZoomInfo = new Hashtable();
				placeZoomInfo.Add("tile",GetTileforRoomPlace());
				g_ptrRoomList.Add(GetTileforRoomPlace());
				if(m_pszRoomcount.ContainsKey(g_strRoomId))
				{
					int placedRoomCount = (int)m_pszRoomcount[g_strRoomId];
					placedRoomCount++;
					m_pszRoomcount[g_strRoomId] = placedRoomCount;
				}
				else
				{
					m_pszRoomcount.Add(g_strRoomId,1);
				}
				if(GetTileforRoomPlace().GetRoomType() == Tile.ERoomType.TraitRoom)
				{
					TraitRoom placedTraitRoom = GetTileforRoomPlace().m_ptrICurrentRoom as TraitRoom;
					string[] placedTraits = placedTraitRoom.m_ptrITraitRoomInfo.specialability.Split(',');
					string[] placedReqCode = placedTraits[0].Split('-');
					ShipCapabilities placedCapability = UIController.GetSharedInstance().GetCurrentShipCapability(placedReqCode[1]);
					m_pszCurrentShipCapabilities.Add(placedCapability);
				}
				SessionManager.SharedInstance().AddPlacedObject(GetTileforRoomPlace());
				RoomCost placeCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(g_strRoomId,HUDdisplay.g_icurrentLevel);
				HUDdisplay.ChangeCostValues(false,placeCost.cost.command,placeCost.cost.research,placeCost.cost.power,placeCost.cost.badges,0);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM,placeZoomInfo);
				AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM,Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE,Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN,null);
				Hashtable placeAnalytics = new Hashtable();
				placeAnalytics.Add("Item_code",GetRoomCodefromOTFrameName(GetTileforRoomPlace()));
				placeAnalytics.Add("Item_name",UIController.GetSharedInstance().GetBaseRoom(GetRoomCodefromOTFrameName(GetTileforRoomPlace())).roomLabel);
				placeAnalytics.Add("Current_level",HUDdisplay.GetCurrentLevel());
				placeAnalytics.Add("Dilithiumcost",placeCost.cost.badges.ToString());
				placeAnalytics.Add("Category",UIController.GetSharedInstance().GetBaseRoom(GetRoomCodefromOTFrameName(GetTileforRoomPlace())).roomCategoryCode);
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Room_Construction",placeAnalytics);
				placeAnalytics.Clear();
			}
			else
			{
				// With no free builder, nothing is placed; a 0.5 second timer later shows popup id
				// 10 in EVENT_TIMER_DESTROYED.
				requirefreeCrewtimer = TimerController.SharedInstance().AddTimer(0.5f,Const.NOTIFICATION_TYPE.NONE,null);
			}
			break;
			
		case EventId.EVENT_TRAINOFFICER_CLICK:
			// Only the first request per officer is stored. The trainee is sent to the training
			// tile, which becomes UnderTraining, and the avatar is parented under the room at unit
			// scale.
			tempTrainingInfo = (Hashtable)data;
			string officerId = tempTrainingInfo["OfficerId"].ToString();
			if(!m_pszTrainOfficerInfo.ContainsKey(officerId))
			{
				m_pszTrainOfficerInfo.Add(officerId,tempTrainingInfo);
			}
			trainingtaskCode = tempTrainingInfo["TrainingId"].ToString();
			Avatar trainee = Avatar.GetAvatarByOfficerCode(officerId);
			m_ptrTrainingTile = (Tile)tempTrainingInfo["tile"];
			trainee.SetTargetTile(m_ptrTrainingTile,false,true);
			m_ptrTrainingTile.setTileState(Tile.ETileState.UnderTraining);
			m_ptrTrainingTile.setAssignedCrew(trainee);
			trainee.SetCurrentTile(m_ptrTrainingTile,true);
			trainee.GetAvatarGameObject().transform.localScale = Vector3.one;
			trainee.GetAvatarGameObject().SetActive(true);
			trainee.GetAvatarGameObject().transform.parent = m_ptrTrainingTile.m_pGameObjectPtr.transform.FindChild("Room").transform;
			// Restored trainings pass isLoading true and skip the cost, analytics, session save
			// and zoom.
			if(!(bool)tempTrainingInfo["isLoading"])
			{
				Hashtable trainingZoomInfo = new Hashtable();
				trainingZoomInfo.Add("tile",m_ptrTrainingTile);
				OfficerTrainingCost trainingCost = RoomCostHelper.GetSharedInstance().GetTrainingInfoCost(trainingtaskCode,HUDdisplay.GetCurrentLevel());
				Hashtable trainingAnalytics = new Hashtable();
				trainingAnalytics.Add("Officer_code",trainee.GetOfficerInfo().code);
				trainingAnalytics.Add("Officer_name",trainee.GetOfficerInfo().label);
				trainingAnalytics.Add("Officer_type",trainee.GetOfficerInfo().officerClass.ToString());
				trainingAnalytics.Add("Dilithiumcost",trainingCost.cost.badges.ToString());
				trainingAnalytics.Add("Current_level",HUDdisplay.g_icurrentLevel.ToString());
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS,"Officer_Train",trainingAnalytics);
				HUDdisplay.ChangeCostValues(false,trainingCost.cost.command,trainingCost.cost.research,trainingCost.cost.power,trainingCost.cost.badges,0);
				SessionManager.SharedInstance().AddTrainingInfo(trainee,trainingtaskCode);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM,trainingZoomInfo);
			}
			break;
			
		case EventId.EVENT_INITIATE_ROOMREPAIR:
			Avatar repairCrew = null;
			Hashtable repairInfo = (Hashtable)data;
			Tile repairTile = (Tile)repairInfo["tile"];
			// Repair needs the nearest free crew member. Repair time is half the base cost time at
			// the current HUD level.
			repairCrew = CharacterControl.SharedInstance().SetClosestFreeCrewMemberOnPath(repairTile,false);
			if(repairCrew != null)
			{
				repairTile.setAssignedCrew(repairCrew);
				RoomCost repairCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(GetRoomCodefromOTFrameName(repairTile),HUDdisplay.g_icurrentLevel);
				// Matching is by exact runtime type, so a subclass of these room classes gets no
				// Repair call. The tile still becomes Repairing.
				if(repairTile.m_ptrICurrentRoom.GetType() == typeof(ResourceRoom))
				{
					((ResourceRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				else if(repairTile.m_ptrICurrentRoom.GetType() == typeof(TrainingRoom))
				{
					((TrainingRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				else if(repairTile.m_ptrICurrentRoom.GetType() == typeof(BoostRoom))
				{
					((BoostRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				else if(repairTile.m_ptrICurrentRoom.GetType() == typeof(ExamRoom))
				{
					((ExamRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				else if(repairTile.m_ptrICurrentRoom.GetType() == typeof(TraitRoom))
				{
					((TraitRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				else if(repairTile.m_ptrICurrentRoom.GetType() == typeof(MedicalRoom))
				{
					((MedicalRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				else if(repairTile.m_ptrICurrentRoom.GetType() == typeof(StarBaseRoom))
				{
					((StarBaseRoom)repairTile.m_ptrICurrentRoom).Repair(repairCost.cost.time/2);
				}
				repairTile.setTileState(Tile.ETileState.Repairing);
				Hashtable repairZoomInfo = new Hashtable();
				repairZoomInfo.Add("tile",repairTile);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM,repairZoomInfo);
			}
			else
			{
				Hashtable noCrewPopup = new Hashtable();
				noCrewPopup.Add("id",10);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS,noCrewPopup);
			}
			break;
			
		case EventId.EVENT_INITATE_ROOMUPGRADE:
			// Crew is taken for the tile from GetTileforRoomPlace and only if that tile has none;
			// the upgrade below works on the tile from the event data.
			if(GetTileforRoomPlace().getAssignedAvatar() == null)
			{
				Avatar upgradeCrew = CharacterControl.SharedInstance().SetClosestFreeCrewMemberOnPath(GetTileforRoomPlace(),false);
				if(upgradeCrew != null)
				{
					GetTileforRoomPlace().setAssignedCrew(upgradeCrew);
				}
			}
			Hashtable upgradeInfo = (Hashtable)data;
			g_strRoomId = upgradeInfo["roomId"].ToString();
			Tile upgradeTile = (Tile)upgradeInfo["tile"];
			// Resource rooms receive their upgrade time for the current level. The other listed
			// types start their upgrade without a time, and unlisted types only change state.
			if(upgradeTile.m_ptrICurrentRoom.GetType() == typeof(ResourceRoom))
			{
				float upgradeTime = RoomCostHelper.GetSharedInstance().GetCurrentUpgradeCost(GetRoomCodefromOTFrameName(upgradeTile),upgradeTile.getUpgradeLevel()).time;
				((ResourceRoom)upgradeTile.m_ptrICurrentRoom).RoomUpgrading(upgradeTime);
			}
			else if(upgradeTile.m_ptrICurrentRoom.GetType() == typeof(TrainingRoom))
			{
				((TrainingRoom)upgradeTile.m_ptrICurrentRoom).RoomUpgrading();
			}
			else if(upgradeTile.m_ptrICurrentRoom.GetType() == typeof(BoostRoom))
			{
				((BoostRoom)upgradeTile.m_ptrICurrentRoom).RoomUpgrading();
			}
			else if(upgradeTile.m_ptrICurrentRoom.GetType() == typeof(ExamRoom))
			{
				((ExamRoom)upgradeTile.m_ptrICurrentRoom).RoomUpgrading();
			}
			else if(upgradeTile.m_ptrICurrentRoom.GetType() == typeof(TraitRoom))
			{
				((TraitRoom)upgradeTile.m_ptrICurrentRoom).RoomUpgrading();
			}
			upgradeTile.setTileState(Tile.ETileState.Upgrading);
			ResourceRoom upgradedResourceRoom = upgradeTile.m_ptrICurrentRoom as ResourceRoom;
			// A resource room loses its assignment while it upgrades.
			if(upgradedResourceRoom != null)
			{
				upgradedResourceRoom.m_bRoomAssigned = false;
			}
			Hashtable upgradeZoomInfo = new Hashtable();
			upgradeZoomInfo.Add("tile",upgradeTile);
			UIController.GetSharedInstance().DisableCollidersforTiles(true);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ZOOM_ON_ROOM,upgradeZoomInfo);
			break;
			
		case EventId.EVENT_ROOMUPGRADATION_COMPLETE:
			Hashtable upgradeCompleteInfo = (Hashtable)data;
			Tile upgradedTile = (Tile)upgradeCompleteInfo["tile"];
			// The level rises even when the tile is no longer in Upgrading state; the marker
			// removal and crew release need that state.
			int upgradeLevel = upgradedTile.getUpgradeLevel();
			upgradeLevel++;
			upgradedTile.setUpgradeLevel(upgradeLevel);
			if(upgradedTile.getTileState() == Tile.ETileState.Upgrading)
			{
				GameObject.Destroy(upgradedTile.getTileGameObject().transform.FindChild("Room").transform.FindChild("Upgrade").gameObject);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_UNASSIGNED,upgradedTile.getAssignedAvatar());
			}
			if(upgradedTile.GetRoomType() == Tile.ERoomType.CrewRoom)
			{
				Avatar upgradedCrew = CharacterControl.SharedInstance().InitAvatar(upgradedTile,EAvatarRole.CREW,"o22",true);
				upgradedTile.setAssignedCrewAfterConstr(upgradedCrew);
			}
			else
			{
				upgradedTile.setAssignedCrewAfterConstr(null);
			}
			upgradedTile.setTileState(Tile.ETileState.Occupied);
			upgradedTile.setTileType(Tile.ETileType.Someting);
			SetDoorPatchSortingLayer(true,upgradedTile);
			Hashtable upgradeResult = new Hashtable();
			upgradeResult.Add("tile",upgradedTile);
			upgradeResult.Add("upgrade",upgradedTile.getUpgradeLevel());
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_UPGRADE,upgradeResult);
			break;
			
		case EventId.EVENT_ROOM_ASSIGN_YES:
			// Assignment starts only when no popup is open, using GetClickedTile and its fallback.
			if(!PopUp.g_PopupExists)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGN_ROOM,GetClickedTile());
			}
			break;
			
		case EventId.EVENT_ROOMMOVE_START:
			Tile moveStartTile = (Tile)data;
			if(moveStartTile != null)
			{
				// For each busy state, pauses that state's timer and keeps it in
				// m_eTiletoMoveTemptimer for the destination. The source tile is recorded. All
				// states except Constructing also pause quick tasks and officer stories bound to
				// the tile.
				m_eTiletoMoveTempState = moveStartTile.getTileState();
				if(m_eTiletoMoveTempState == Tile.ETileState.Constructing)
				{
					moveStartTile.timeToconstruct.PauseTimer();
					m_eTiletoMoveTemptimer = moveStartTile.timeToconstruct;
					tempTileforTimer = moveStartTile.m_ptrICurrentRoom.m_ptrITile;
				}
				else if(m_eTiletoMoveTempState == Tile.ETileState.Upgrading)
				{
					moveStartTile.timeToupgrade.PauseTimer();
					m_eTiletoMoveTemptimer = moveStartTile.timeToupgrade;
					tempTileforTimer = moveStartTile.m_ptrICurrentRoom.m_ptrITile;
					SetQuickTaskNOfficerStory(moveStartTile);
				}
				else if(m_eTiletoMoveTempState == Tile.ETileState.Repairing)
				{
					moveStartTile.timeTorepair.PauseTimer();
					m_eTiletoMoveTemptimer = moveStartTile.timeTorepair;
					tempTileforTimer = moveStartTile.m_ptrICurrentRoom.m_ptrITile;
					SetQuickTaskNOfficerStory(moveStartTile);
				}
				else if(m_eTiletoMoveTempState == Tile.ETileState.UnderTraining)
				{
					moveStartTile.timeTotrain.PauseTimer();
					m_eTiletoMoveTemptimer = moveStartTile.timeTotrain;
					tempTileforTimer = moveStartTile.m_ptrICurrentRoom.m_ptrITile;
					SetQuickTaskNOfficerStory(moveStartTile);
				}
				else if(m_eTiletoMoveTempState == Tile.ETileState.ResourceAssign)
				{
					moveStartTile.m_ptrICurrentRoom.GetTileTimer().PauseTimer();
					m_eTiletoMoveTemptimer = moveStartTile.m_ptrICurrentRoom.GetTileTimer();
					tempTileforTimer = moveStartTile.m_ptrICurrentRoom.m_ptrITile;
					SetQuickTaskNOfficerStory(moveStartTile);
				}
				else if(m_eTiletoMoveTempState == Tile.ETileState.Occupied || m_eTiletoMoveTempState == Tile.ETileState.Damaged)
				{
					tempTileforTimer = moveStartTile.m_ptrICurrentRoom.m_ptrITile;
					SetQuickTaskNOfficerStory(moveStartTile);
				}
				// The tile enters Moving state and moving is enabled; dragging is armed without a
				// new touch start.
				moveStartTile.setTileState(Tile.ETileState.Moving);
				g_benableRoomMove = true;
				m_istilemoveEnd = true;
			}
			// The move panel is placed 15 units above the tile and parented to the room sprite, so
			// it travels with the drag. It is named "Move" for setMovetilefinal to destroy.
			GameObject movePanel = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/AddMovePanel");
			movePanel.layer = LayerMask.NameToLayer("RoomLayer");
			movePanel.transform.position = new Vector3(moveStartTile.getTileGameObject().transform.position.x, moveStartTile.getTileGameObject().transform.position.y + 15f, -5f);
			movePanel.transform.parent = moveStartTile.GetRoomGameObject().transform;
			movePanel.transform.localScale = Const.ADDMOVEPANEL_SCALE;
			movePanel.transform.name = "Move";
			// Occupied and Damaged tiles lose their colliders so the drop raycast cannot choose
			// them. Other active tiles get colliders back.
			for(int count = 0; count < m_pszTileArray.Count; count++)
			{
				if(m_pszTileArray[count].getTileState() == Tile.ETileState.Occupied || m_pszTileArray[count].getTileState() == Tile.ETileState.Damaged)
				{
					m_pszTileArray[count].m_pGameObjectPtr.collider.enabled = false;
				}
				else if(m_pszTileArray[count].m_pGameObjectPtr.activeSelf)
				{
					m_pszTileArray[count].m_pGameObjectPtr.collider.enabled = true;
				}
			}
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOMMOVE_CLOSE);
			break;
			
		case EventId.EVENT_TOUCH_END:
			if(m_state == MMState.MAP_CLICKDRAG)
			{
				m_state = MMState.MAP_NORMAL;
			}
			// Drops the room. A ray from the room sprite along +z finds the tile under it on
			// TileLayer within 2000 units.
			if(GetTiletoMove() != null && GetTiletoMove().getTileState() == Tile.ETileState.Moving)
			{
				ViewDrag.m_benabledrag = false;
				m_istilemoveEnd = false;
				RaycastHit dropHit;
				if(Physics.Raycast(GetTiletoMove().GetRoomGameObject().transform.position, Vector3.forward, out dropHit, 2000f, 1 << LayerMask.NameToLayer("TileLayer")))
				{
					if(dropHit.collider)
					{
						foreach(Tile dropTile in m_pszTileArray)
						{
							if(dropTile.IsTouched(dropHit.collider))
							{
								tempTile = dropTile;
								Tile.ETileState previousState = tempTile.getTileState();
								// A drop is accepted only on an Empty tile that is not busy. The
								// room's type, room object and Moving state go to the new tile,
								// the old tile takes the new tile's previous state, and tileTomove
								// follows the room.
								if(tempTile.getTileType() == Tile.ETileType.Empty)
								{
									if(tempTile.getTileState() != Tile.ETileState.Constructing && tempTile.getTileState() != Tile.ETileState.Upgrading &&
									   tempTile.getTileState() != Tile.ETileState.Repairing && tempTile.getTileState() != Tile.ETileState.Damaged &&
									   tempTile.getTileState() != Tile.ETileState.ResourceAssign && tempTile.getTileState() != Tile.ETileState.UnderTraining)
									{
										m_bresetforWalkable = true;
										m_eTempRoomtype = GetTiletoMove().GetRoomType();
										tempTile.setTileType(GetTiletoMove().getTileType());
										GetTiletoMove().setTileType(Tile.ETileType.Empty);
										tempTile.SetRoomGameObject(GetTiletoMove().GetRoomGameObject());
										tempTile.GetRoomGameObject().transform.localPosition = Vector3.zero;
										GetTiletoMove().setTileState(tempTile.getTileState());
										tempTile.setTileState(Tile.ETileState.Moving);
										tempTile.SetRoomType(GetTiletoMove().GetRoomType());
										tileTomove = tempTile;
									}
									else
									{
										// Any other target or a ray that hits nothing puts the
										// room back on its tile through ResetTiletoMove.
										tempTile.setTileState(previousState);
										ResetTiletoMove();
									}
								}
								else
								{
									tempTile.setTileState(previousState);
									ResetTiletoMove();
								}
							}
						}
					}
				}
				else
				{
					ResetTiletoMove();
				}
			}
			break;
			
		case EventId.EVENT_EXPAND_MAP:
			// Rebuilds the map at the root's current position without the first-build camera
			// setup. The camera then eases toward its current size plus 23.
			MainDriver.GetSharedInstance().StartExternalCoroutine(CreateMap(new Vector3(g_sMapRootObject.transform.position.x, g_sMapRootObject.transform.position.y, 0f), false));
			m_fOldOrthographicSize = Camera.main.orthographicSize + 23f;
			m_state = MMState.MAP_EXPAND;
			break;
			
		case EventId.EVENT_MINIGAME_START:
			m_state = MMState.MAP_NORMAL;
			break;
			
		case EventId.EVENT_ZOOM_ON_ROOM:
			// Single zoom onto one tile; the room to room case below adds a second target reached
			// after the first.
			m_state = MMState.MAP_ZOOMOUT;
			Hashtable zoomInfo = (Hashtable)data;
			tileforzoom = (Tile)zoomInfo["tile"];
			tileForSecondZoom = null;
			break;
			
		case EventId.EVENT_ZOOM_ROOM_TO_ROOM:
			m_state = MMState.MAP_ZOOMOUT;
			Hashtable roomToRoomInfo = (Hashtable)data;
			tileforzoom = (Tile)roomToRoomInfo["source"];
			tileForSecondZoom = (Tile)roomToRoomInfo["target"];
			break;
		}
	}

	//Room move functionality	
	private void ResetTiletoMove()
	{
		GetTiletoMove().GetRoomGameObject().transform.localPosition = Vector3.zero;
		GetTiletoMove().setTileState(Tile.ETileState.Moving);
		m_bresetforWalkable = true;
	}
	
	private Tile GetTileforZoom()
	{
		return tileforzoom;		
	}
	
	/// <summary>
	/// Hands a moved room over from the source tile (m_ptrItempTile) to the destination (tile), by
	/// the destination's restored state. Each branch replaces the source's session entry with the
	/// destination's, moves and resumes the paused timer, points the room object back at its new
	/// tile and moves room data and crew. Rooms with the code "o1922" keep no builder. If the room
	/// was dropped back on its own tile, timers, quick tasks and stories simply resume.
	/// </summary>
	private void AssigntimerafterMove(Tile tile , Timer temptimer,Tile m_ptrItempTile)
	{
		if(tile != m_ptrItempTile)
		{
			if(tile.getTileState() == Tile.ETileState.Constructing)
			{
				SessionManager.SharedInstance().RemovePlacedObject(m_ptrItempTile);
				tile.timeToconstruct = temptimer;
				tile.timeToconstruct.ResumeTimer(true);
				tile.m_ptrICurrentRoom = m_ptrItempTile.m_ptrICurrentRoom;
				tile.m_ptrICurrentRoom.m_ptrITile = tile;
				tile.m_RoomData = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
				// Door order 0 for rooms that are building, upgrading or repairing, and 1 for
				// training, assigning or finished rooms; Damaged rooms get 0.
				SetDoorPatchSortingLayer(false,tile);
				m_ptrItempTile.m_RoomData = null;
				
				if((GetRoomCodefromOTFrameName(tile)) != "o1922")
				{
					tile.setAssignedCrew(m_ptrItempTile.getAssignedAvatar());
					tile.getAssignedAvatar().SetCurrentTile(tile,false);
					m_ptrItempTile.setAssignedCrew(null);
				}
				
				m_ptrItempTile.timeToconstruct = null;
				SessionManager.SharedInstance().AddPlacedObject(tile);
				SetOfficerStoryandQuickTaskEndProperties(tile);
			}
			else if (tile.getTileState() == Tile.ETileState.Upgrading)
			{
				SessionManager.SharedInstance().RemovePlacedObject(m_ptrItempTile);
				tile.timeToupgrade = temptimer;
				tile.timeToupgrade.ResumeTimer(true);
				tile.m_ptrICurrentRoom = m_ptrItempTile.m_ptrICurrentRoom;
				tile.m_ptrICurrentRoom.m_ptrITile = tile;
				tile.m_RoomData = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
				SetDoorPatchSortingLayer(false,tile);
				m_ptrItempTile.m_RoomData = null;
				
				if((GetRoomCodefromOTFrameName(tile)) != "o1922")
				{
					tile.setAssignedCrew(m_ptrItempTile.getAssignedAvatar());
					tile.getAssignedAvatar().SetCurrentTile(tile,false);
					m_ptrItempTile.setAssignedCrew(null);
				}
				
				m_ptrItempTile.timeToupgrade = null;
				SessionManager.SharedInstance().AddPlacedObject(tile);
				SetOfficerStoryandQuickTaskEndProperties(tile);
			}
			else if (tile.getTileState() == Tile.ETileState.Repairing)
			{
				SessionManager.SharedInstance().RemovePlacedObject(m_ptrItempTile);
				tile.timeTorepair = temptimer;
				tile.timeTorepair.ResumeTimer(true);
				tile.m_ptrICurrentRoom = m_ptrItempTile.m_ptrICurrentRoom;
				tile.m_ptrICurrentRoom.m_ptrITile = tile;
				tile.m_RoomData = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
				SetDoorPatchSortingLayer(false,tile);
				m_ptrItempTile.m_RoomData = null;
				
				if((GetRoomCodefromOTFrameName(tile)) != "o1922")
				{
					tile.setAssignedCrew(m_ptrItempTile.getAssignedAvatar());
					tile.getAssignedAvatar().SetCurrentTile(tile,false);
					m_ptrItempTile.setAssignedCrew(null);
				}
				
				m_ptrItempTile.timeTorepair = null;
				SessionManager.SharedInstance().AddPlacedObject(tile);
				SetOfficerStoryandQuickTaskEndProperties(tile);

			}
			else if(tile.getTileState() == Tile.ETileState.UnderTraining)
			{
				SessionManager.SharedInstance().RemovePlacedObject(m_ptrItempTile);
				tile.timeTotrain = temptimer;
				tile.timeTotrain.ResumeTimer(true);
				tile.m_ptrICurrentRoom = m_ptrItempTile.m_ptrICurrentRoom;
				tile.m_ptrICurrentRoom.m_ptrITile = tile;
				tile.m_RoomData = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
				SetDoorPatchSortingLayer(true,tile);
				Map.GetSharedInstance().m_ptrTrainingTile = tile;
				m_ptrItempTile.m_RoomData = null;
				
				if((GetRoomCodefromOTFrameName(tile)) != "o1922")
				{
					tile.setAssignedCrew(m_ptrItempTile.getAssignedAvatar());
					tile.getAssignedAvatar().SetCurrentTile(tile,false);
					// The officer's training entry is pointed at the new tile before the training
					// is saved again.
					UpdateTrainingTileinAvatarTrainingInfo(tile, m_ptrItempTile.getAssignedAvatar().GetAvatarInfo().code);
					SessionManager.SharedInstance().AddTrainingInfo(tile.getAssignedAvatar());
					m_ptrItempTile.setAssignedCrew(null);
				}
				
				m_ptrItempTile.timeTotrain = null;
				SessionManager.SharedInstance().AddPlacedObject(tile);
				SetOfficerStoryandQuickTaskEndProperties(tile);

			}
			else if (tile.getTileState() == Tile.ETileState.ResourceAssign)
			{
				SessionManager.SharedInstance().RemovePlacedObject(m_ptrItempTile);
				tile.m_ptrICurrentRoom = m_ptrItempTile.m_ptrICurrentRoom;
				tile.m_ptrICurrentRoom.m_ptrITile = tile;
				tile.m_ptrICurrentRoom.GetTileTimer().ResumeTimer(true);
				tile.m_RoomData = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
				SetDoorPatchSortingLayer(true,tile);
				// Leftover XP and bonus texts under the room are cleared once the resource
				// assignment resumes.
				checkXPandBonustext(tile);
				m_ptrItempTile.m_RoomData = null;
				
				if((GetRoomCodefromOTFrameName(tile)) != "o1922")
				{
					tile.setAssignedCrew(m_ptrItempTile.getAssignedAvatar());
					tile.getAssignedAvatar().SetCurrentTile(tile,false);
					m_ptrItempTile.setAssignedCrew(null);
				}
				
				SessionManager.SharedInstance().AddPlacedObject(tile);
				SetOfficerStoryandQuickTaskEndProperties(tile);

			}
			else if(tile.getTileState() == Tile.ETileState.Occupied || tile.getTileState() == Tile.ETileState.Damaged)
			{
				SessionManager.SharedInstance().RemovePlacedObject(m_ptrItempTile);
				tile.m_ptrICurrentRoom = m_ptrItempTile.m_ptrICurrentRoom;
				tile.m_ptrICurrentRoom.m_ptrITile = tile;
				tile.m_RoomData = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
				if(tile.getTileState() != Tile.ETileState.Damaged)
				{
					SetDoorPatchSortingLayer(true,tile);
				}
						
				else
				{
					SetDoorPatchSortingLayer(false,tile);
				}
					
				m_ptrItempTile.m_RoomData = null;
				
				// A crew room's own avatar follows only when it is not walking and not sick, and
				// only if it still occupied the source tile. A sick avatar is only pointed at the
				// new tile.
				if(tile.m_ptrICurrentRoom.GetType() == typeof(CrewRoom))
                {
                    Avatar a = (tile.m_ptrICurrentRoom as CrewRoom).m_ptrAvatar;
                    if (a != null)
                    {
                        if(a.GetState() != E_AVATAR_STATES.STATE_WALK && !a.GetAvatarIsSick())
						{
							if(a.GetCurrentOccupiedTile() == m_ptrItempTile)
							{
								a.SetCurrentTile(tile, true);
								tile.setAssignedCrew(a);
							}
						
							a.UpdateCrewUniqueId();
							SessionManager.SharedInstance().AddPlacedObject(a.GetCurrentOccupiedTile());
						}
						else if(a.GetAvatarIsSick())
						{
							a.SetCurrentOccupiedTile(tile);
						}
                    }
                }
				
				SessionManager.SharedInstance().AddPlacedObject(tile);
				SetOfficerStoryandQuickTaskEndProperties(tile);
			
             }
		}
		else
		{
			if(tile.m_ptrICurrentRoom.GetTileTimer() != null)
				tile.m_ptrICurrentRoom.GetTileTimer().ResumeTimer(true);
			
			// Room left in place: quick task timers resume, and stories whose officer occupies
			// this tile resume.
			for(int count = 0; count < m_eTempTaskavatars.Count ; count++)
			{
				
				if(m_eTempTaskavatars[count].GetQuickTask() != null)
				{
					m_eTempTaskavatars[count].GetQuickTaskRingTimer().ResumeTimer(true);
				}
				else
				{
					int officerStorycount = OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count;
	    			for(int a = 0; a < officerStorycount ; a++)
		    		{
		    			if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[a].m_officerAvatar.GetCurrentOccupiedTile() == tile)
		    			{
		    				OfficerStoryControl.SharedInstance().m_pszOfficerStories[a].ResumeStory();
		    			}
		    		}		
				}
			}
			m_eTempTaskavatars.Clear();	
						
			SetDoorPatchSortingLayer(false,tile);
		}
	}
	
	//xp and bonus text resume for prev tile
	private void checkXPandBonustext(Tile tile)
	{
		GameObject XpText = null;
		GameObject BonusText = null;
		Transform room = tile.m_pGameObjectPtr.transform.FindChild("Room");
		if(room.FindChild("XPText") != null)
		{
			XpText = room.FindChild("XPText").gameObject;
			GameObject.Destroy(XpText);
		}
		if(room.FindChild("BonusText") != null)
	   	{
	   		BonusText = room.FindChild("BonusText").gameObject;
			GameObject.Destroy(BonusText);
	   	}
	}
	 /// <summary>
	 /// Rebinds each paused avatar to the destination tile. A quick task gets the new tile, a path
	 /// start there, a resumed ring timer and a fresh session record. Otherwise the avatar's
	 /// current tile changes and its stories get the new destination, resume and are saved as in
	 /// progress.
	 /// </summary>
	 private void SetOfficerStoryandQuickTaskEndProperties(Tile tile)
	 {
	 	for(int count = 0; count < m_eTempTaskavatars.Count ; count++)
		{
			
			if(m_eTempTaskavatars[count].GetQuickTask() != null)
			{
				m_eTempTaskavatars[count].SetQuickTaskTile(tile);
				m_eTempTaskavatars[count].GetAvatarPathFinder().start = tile.m_pGameObjectPtr;
				m_eTempTaskavatars[count].GetQuickTaskRingTimer().ResumeTimer(true);
				SessionManager.SharedInstance().AddQuickTaskDetails(GridInfo.GetGridInfoFromTile(tile),m_eTempTaskavatars[count]);
			}
			else
			{	
				m_eTempTaskavatars[count].SetCurrentTile(tile,false);
				
				int officerStorycount = OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count;
	    		for(int a = 0; a < officerStorycount ; a++)
		    	{
		    		if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[a].m_officerAvatar == m_eTempTaskavatars[count])
		    		{
		    			OfficerStoryControl.SharedInstance().m_pszOfficerStories[a].m_DestinationRoom = tile;
		    			OfficerStoryControl.SharedInstance().m_pszOfficerStories[a].m_officerAvatar.GetAvatarPathFinder().start = tile.m_pGameObjectPtr;
		    			OfficerStoryControl.SharedInstance().m_pszOfficerStories[a].ResumeStory();
						SessionManager.SharedInstance().SaveStorySession(OfficerStoryControl.SharedInstance().m_pszOfficerStories[a],"InProgress");
		    		}
		    	}
				SessionManager.SharedInstance().AddPlacedObject(tile);
			}		
		}
		m_eTempTaskavatars.Clear();
	 }
	 
	 /// <summary>
	 /// Completes a move in order. Hot spots, crew, the saved state, room list entry, door strip,
	 /// boost data and level go from the source to the destination, and the source level resets to
	 /// 1. AssigntimerafterMove must run before resetTileToEmptyTileAfterMoving, because it still
	 /// reads the source's room, timers and avatar. Last, the move panel is removed, moving is
	 /// disabled and Occupied and Damaged colliders come back.
	 /// </summary>
	 private void setMovetilefinal()
	 {
	 	if(GetTiletoMove() != tempTileforTimer && tempTileforTimer.m_HotSpots != null)
		{
			GetTiletoMove().m_HotSpots = new List<HotSpots>(tempTileforTimer.m_HotSpots);
			tempTileforTimer.m_HotSpots = null;
		}
		if(tempTileforTimer.getAssignedAvatar() != null && !tempTileforTimer.getAssignedAvatar().GetAvatarIsSick())
		{
			GetTiletoMove().setAssignedCrew(tempTileforTimer.getAssignedAvatar());
		}
		
		if(GetTiletoMove().getAssignedAvatar() != null && !GetTiletoMove().getAssignedAvatar().GetAvatarIsSick())
		{
			GetTiletoMove().getAssignedAvatar().GetAvatarPathFinder().start = GetTiletoMove().m_pGameObjectPtr;
			GetTiletoMove().getAssignedAvatar().GetAvatarPathFinder().end = GetTiletoMove().m_pGameObjectPtr;
			GetTiletoMove().getAssignedAvatar().SetCurrentTile(GetTiletoMove(),false);
			GetTiletoMove().getAssignedAvatar().SetOTDepth(-5);
		}
	
		GetTiletoMove().getTileGameObject().layer = LayerMask.NameToLayer("TileLayer");
		
		GetTiletoMove().setTileStateafterMove(m_eTiletoMoveTempState);
		Vector3 tempvect = GetTiletoMove().m_pGameObjectPtr.transform.FindChild("Room").localPosition;
		// The room sprite gets z -1 so it sits just in front of its tile again.
		GetTiletoMove().m_pGameObjectPtr.transform.FindChild("Room").localPosition = new Vector3(tempvect.x,tempvect.y,-1f);
		
		UpdateRoomslist(GetTiletoMove(),tempTileforTimer);
		
		ChangeDoorStripCode(GetTiletoMove().m_pGameObjectPtr.transform.FindChild("Door1(Clone)"),
		                    GetTiletoMove(),true);
		
		// All door orders go to 1 here; AssigntimerafterMove then sets the moved tile's own order.
		SetSortingLayer(false);		
		
		GetTiletoMove().m_bboost6Henable = tempTileforTimer.m_bboost6Henable;
		GetTiletoMove().setUpgradeLevel(tempTileforTimer.getUpgradeLevel());
		tempTileforTimer.setUpgradeLevel(1);
		if(tempTileforTimer.m_ptrboosttimer != null)
		{
			GetTiletoMove().m_ptrboosttimer = tempTileforTimer.m_ptrboosttimer;
		}		
		
		AssigntimerafterMove(GetTiletoMove(),m_eTiletoMoveTemptimer,tempTileforTimer);

		if(GetTiletoMove() != tempTileforTimer)
		{
			
			resetTileToEmptyTileAfterMoving();
		}

		GameObject.Destroy(GetTiletoMove().GetRoomGameObject().transform.FindChild("Move").gameObject);
		GetTiletoMove().m_bIsMovable = false;
		g_benableRoomMove = false;
		for(int count = 0; count < m_pszTileArray.Count; count++)
		{
			if(m_pszTileArray[count].getTileState() == Tile.ETileState.Occupied || m_pszTileArray[count].getTileState() == Tile.ETileState.Damaged ) 
			{
				m_pszTileArray[count].m_pGameObjectPtr.collider.enabled = true;
			}	
		}
	 }

	 /// <summary>
	 /// Clears every room, timer and hot spot reference from the source tile and makes it an empty
	 /// walkable tile.
	 /// </summary>
	 private void resetTileToEmptyTileAfterMoving()
	 {
		tempTileforTimer.SetRoomType(Tile.ERoomType.None);
		tempTileforTimer.setTileState(Tile.ETileState.Walkable);
		tempTileforTimer.setTileType(Tile.ETileType.Empty);
		tempTileforTimer.m_HotSpots = null;
		tempTileforTimer.m_ptrICurrentRoom = null;
		tempTileforTimer.m_ptrRoomPlaced = null;		
		tempTileforTimer.m_RoomData = null;
		tempTileforTimer.timeToconstruct = null;
		tempTileforTimer.timeTorepair = null;
		tempTileforTimer.timeTotrain = null;
		tempTileforTimer.timeToupgrade = null;
	 }
	
	 //final function for setting movable tile properites
	private void setRoomendProperties()
	{
		try{
			if(GetTiletoMove().getTileState() == Tile.ETileState.Moving)
			{
				setMovetilefinal();
			}
			else
			{
				tileTomove = GetMovingTileafterEmptyTileClick();
				setMovetilefinal();
			}
		}catch(Exception)
		{
			tileTomove = GetMovingTileafterEmptyTileClick();
			setMovetilefinal();
		}
		if(GetTiletoMove().GetRoomType() == Tile.ERoomType.BoostRoom)
		{
		   if(m_pszBoostTiles.Count >0)
		   {
		   		foreach(Tile temp in m_pszBoostTiles)
				{
					m_pszTempBoostTilesafterMove.Add(temp);
				}
		   }
		   InitiateBoostTilesforText(GetTiletoMove());
		}
		
		tileTomove = null;
		tempTile = null;
		temptileToMove = null;
		tempTileforTimer = null;
	}
	
	//updates room lists in g_ptrRoomList
	private void UpdateRoomslist(Tile tiletomove, Tile tempTile)
	{
		for(int i = 0; i < g_ptrRoomList.Count ; i++)
		{
			if(g_ptrRoomList[i].getCol() == tempTile.getCol() && g_ptrRoomList[i].getRow() == tempTile.getRow())
			{
				g_ptrRoomList.Remove(tempTile);
				g_ptrRoomList.Add(tiletomove);
			}
		}
	}
	
	/// <summary>
	/// Only Selected tiles go back to Walkable with no room type. Constructing and Occupied tiles
	/// are skipped, and other states are left as they are.
	/// </summary>
	public void ResetalltilesTowalkable()
	{	
		
		foreach(Tile TempTile in m_pszTileArray)
		{
			if(TempTile.m_eTileState == Tile.ETileState.Constructing || TempTile.m_eTileState == Tile.ETileState.Occupied)
			{
				//Skip those tiles
			}
			else if(TempTile.m_eTileState == Tile.ETileState.Selected)
			{
					TempTile.setTileState(Tile.ETileState.Walkable);
					TempTile.SetRoomType(Tile.ERoomType.None);
			}
		}
		
		m_bresetforWalkable = false;
	}
	
	//check beside Boostroom in game
	public bool isBesideBoostRoom(Tile tile)
	{
		int tileRow = tile.getRow();
		int tileColumn = tile.getCol();
		bool returnval = false;
		for(int row = 0; row < 3; row++)
		{
			if(returnval == true)
			{
				break;
			}
			for(int column = 0; column < 3 ; column++)
			{
				if(row == 1 && column==1)
				{
					continue;
				}
				
				Tile tileptr = Tile.getTilePtr(tileRow + (row-1),tileColumn + (column-1));
				if(tileptr.GetRoomType() == Tile.ERoomType.BoostRoom)
				{
					BoostRoom tileBoostRoom = tileptr.m_ptrICurrentRoom as BoostRoom;
					ResourceRoom tileResource = tile.m_ptrICurrentRoom as ResourceRoom;
					if(tileBoostRoom.GetBoostType() == BOOSTTYPE.COMMAND && tileResource.getResourcetype() == RESOURCETYPE.COMMAND)
					{
						returnval = true;
						break;
					}
					else if(tileBoostRoom.GetBoostType() == BOOSTTYPE.RESEARCH && tileResource.getResourcetype() == RESOURCETYPE.RESEARCH)
					{
						returnval = true;
						break;
					}
					else if(tileBoostRoom.GetBoostType() == BOOSTTYPE.POWER && tileResource.getResourcetype() == RESOURCETYPE.POWER)
					{
						returnval = true;
						break;
					}
					else if(tileBoostRoom.GetBoostType() == BOOSTTYPE.COMMANDANDPOWER)
					{
						if(tileResource.getResourcetype() == RESOURCETYPE.COMMAND || tileResource.getResourcetype() == RESOURCETYPE.POWER)
						{
							returnval = true;
							break;
						}
					}
					else if(tileBoostRoom.GetBoostType() == BOOSTTYPE.COMMANDANDRESEARCH)
					{
						if(tileResource.getResourcetype() == RESOURCETYPE.COMMAND || tileResource.getResourcetype() == RESOURCETYPE.RESEARCH)
						{
							returnval = true;
							break;
						}
					}
					else if(tileBoostRoom.GetBoostType() == BOOSTTYPE.RESEARCHANDPOWER)
					{
						if(tileResource.getResourcetype() == RESOURCETYPE.RESEARCH || tileResource.getResourcetype() == RESOURCETYPE.POWER)
						{
							returnval = true;
							break;
						}
					}
					returnval = false;
				}
				
			}
		}
		return returnval;	
	}

	
   //to get around boost tiles in (3*3)
	public List<Tile> GetBoostAroundTiles(Tile tile)
	{
		if(m_pszBoostAroundTiles.Count > 0)
		{
			m_pszBoostAroundTiles.Clear();
		}
		int tileRow = tile.getRow();
		int tileColumn = tile.getCol();
		
		foreach(Tile tempTile in m_pszTileArray)
		{
			if(tempTile.getTileState() == Tile.ETileState.Occupied && tempTile.GetRoomType() == Tile.ERoomType.BoostRoom )
			{
				if(tempTile.getCol() == tileColumn-1 && tempTile.getRow() == tileRow)
				{
				  	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn+1 && tempTile.getRow() == tileRow)
				{
				 	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn && tempTile.getRow() == tileRow+1)
				{
				 	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn  && tempTile.getRow() == tileRow-1)
				{
				  	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn-1 && tempTile.getRow() == tileRow+1)
				{
				  	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn+1 && tempTile.getRow() == tileRow-1)
				{
				  	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn-1 && tempTile.getRow() == tileRow-1)
				{
				  	m_pszBoostAroundTiles.Add(tempTile);
				}
				else if(tempTile.getCol() == tileColumn+1 && tempTile.getRow() == tileRow+1)
				{
				  	m_pszBoostAroundTiles.Add(tempTile);
				}
			}
		}
		
		return m_pszBoostAroundTiles;
	}
	
	//to show text in boost rooms
	public List<Tile> InitiateBoostTilesforText(Tile tile)
	{
		if(m_pszBoostTiles.Count > 0)
		{
			foreach( Tile tempTile in m_pszBoostTiles)
			{
				Transform temptransform = tempTile.m_pGameObjectPtr.transform.FindChild("BonusText");
				if(temptransform != null)
				{
					GameObject.Destroy(temptransform.gameObject);	
				}
			}
			m_pszBoostTiles.Clear();
			
		}
		int tileRow = tile.getRow();
		int tileColumn = tile.getCol();
		foreach(Tile tempTile in m_pszTileArray)
		{
			if(tempTile.getTileState() == Tile.ETileState.Occupied || tempTile.getTileState() == Tile.ETileState.ResourceAssign)
			{
				if(tempTile.getRow() == tileRow-1 && tempTile.getCol() == tileColumn-1 ||
				   tempTile.getRow() == tileRow && tempTile.getCol()== tileColumn-1 ||
				   tempTile.getRow() == tileRow+1 && tempTile.getCol() == tileColumn-1 ||
				   tempTile.getRow() == tileRow-1 && tempTile.getCol() == tileColumn ||
				   tempTile.getRow() == tileRow+1 && tempTile.getCol() == tileColumn ||
				   tempTile.getRow() == tileRow-1 && tempTile.getCol() == tileColumn+1 ||
				   tempTile.getRow() == tileRow && tempTile.getCol()== tileColumn+1 ||
				   tempTile.getRow() == tileRow+1 && tempTile.getCol()== tileColumn+1)
				{
				if(tempTile.GetRoomType() == Tile.ERoomType.ResourceRoom && tile.GetRoomType() == Tile.ERoomType.BoostRoom)
				{
					BoostRoom tileBoostRoom = tile.m_ptrICurrentRoom as BoostRoom;
					ResourceRoom tileResource = tempTile.m_ptrICurrentRoom as ResourceRoom;
					switch (tileBoostRoom.GetBoostType())
					{
					case BOOSTTYPE.COMMAND:
					 	if(tileResource.getResourcetype() == RESOURCETYPE.COMMAND) m_pszBoostTiles.Add(tempTile);
						
						break;
					case BOOSTTYPE.RESEARCH:
						if(tileResource.getResourcetype() == RESOURCETYPE.RESEARCH) m_pszBoostTiles.Add(tempTile); 
						break;
					case BOOSTTYPE.POWER:
						if(tileResource.getResourcetype() == RESOURCETYPE.POWER)m_pszBoostTiles.Add(tempTile);
						break;
 					case BOOSTTYPE.COMMANDANDRESEARCH:
						if(tileResource.getResourcetype() == RESOURCETYPE.COMMAND || tileResource.getResourcetype()== RESOURCETYPE.RESEARCH)m_pszBoostTiles.Add(tempTile);
						break;
					case BOOSTTYPE.COMMANDANDPOWER:
						if(tileResource.getResourcetype() == RESOURCETYPE.COMMAND || tileResource.getResourcetype()== RESOURCETYPE.POWER)m_pszBoostTiles.Add(tempTile);
						break;
					case BOOSTTYPE.RESEARCHANDPOWER:
						if(tileResource.getResourcetype() == RESOURCETYPE.POWER || tileResource.getResourcetype()== RESOURCETYPE.RESEARCH)m_pszBoostTiles.Add(tempTile);
						break;
					default: 
					 break;
					}
					
				}
				
				}
				
			}
		}
		
	return m_pszBoostTiles;
	}
	
	//returns number of rooms to be damaged randomly
	public int getAvailabelDamageRoomsCount(int _maxDamagedRooms)
	{
		List<Tile> temlist = new List<Tile>();
		List<Tile> crewroomlist = new List<Tile>();
		List<Tile> resourceRoomList = new List<Tile>();
		
		// The global count is reset before the event, and its value after the event is what the
		// method returns.
		MainDriver.g_iDamagedRoomsCount= 0;
		int count= 0;
		int availableRoomscount = 0;
		for(int i = 0;i < g_ptrRoomList.Count ; i++ )
		{
			Tile temptile = g_ptrRoomList[i];
			
			if(temptile.getTileState() == Tile.ETileState.Constructing || 
		   	temptile.getTileState() == Tile.ETileState.Repairing ||
		   	temptile.getTileState() == Tile.ETileState.Upgrading||
		   	temptile.getTileState() == Tile.ETileState.Damaged||
		   	temptile.getTileState() == Tile.ETileState.UnderTraining)
			{	
			    continue;
			}
			
            if (temptile.GetRoomType() != Tile.ERoomType.CrewRoom)
            {
				crewroomlist.Add(g_ptrRoomList[i]);
			}
		}
		
		if(_maxDamagedRooms == crewroomlist.Count )
		{
			_maxDamagedRooms--;
		}
		
		if(_maxDamagedRooms > crewroomlist.Count )
		{
			_maxDamagedRooms = crewroomlist.Count ;
		}
		
		for(int i= 0 ; i < _maxDamagedRooms ; i++)
		{
			if(CheckRoomcanbeDamagedorNot(crewroomlist[i]))
			{
				count ++;
				resourceRoomList.Add(crewroomlist[i]);
			}
		}
		
		Debug.Log("_availableRooms :" +count);
		
		int numberofroomstodamage = count; 
		if(count > 1)
		{
			// Unity's integer Random.Range excludes the upper bound, so 3 eligible rooms give 0 to
			// 2 damaged rooms. A single eligible room is always damaged.
			numberofroomstodamage = UnityEngine.Random.Range(0,count);
		}
		
		for(int i = 0; i < numberofroomstodamage ; i++)
		{
			availableRoomscount++;
			temlist.Add(resourceRoomList[i]);
		}
		
		if(availableRoomscount > 0 )
		{
			 Hashtable damages = new Hashtable();
			 damages.Add("count",availableRoomscount);
			 damages.Add("damagedRoomsTile",temlist);
			 EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATE_DAMAGEDROOMS,damages);
		}

		availableRoomscount = MainDriver.g_iDamagedRoomsCount;
		
		return availableRoomscount;

	}
	
	// returns hashtable gor particluar training offiver
	 public Hashtable GetAvatarTrainingInfo(string code)
	 {
	 	if(m_pszTrainOfficerInfo.ContainsKey(code))
		{
			 return m_pszTrainOfficerInfo[code];
		}	
		return null;
	 }
	 
	 //changing training tile during training room movement
	 public void UpdateTrainingTileinAvatarTrainingInfo(Tile tile,string code)
	 {
	 	if(m_pszTrainOfficerInfo.ContainsKey(code))
		{
			Hashtable temphash = m_pszTrainOfficerInfo[code];
			
			if(temphash.ContainsKey("tile"))
			{
				temphash["tile"] = tile;
			}
		}
	 }
	 
	 //reomving training task on completion
	 public void RemoveAvatrTrainingInfo(string code)
	 {
	 	if(m_pszTrainOfficerInfo.ContainsKey(code))
		{
			m_pszTrainOfficerInfo.Remove(code);
		}	
	 }
	 
	 //giving empty tile after office move
	 public Tile GetRandomTilefromArray()
	 {
	 	for(var i = 0; i  < m_pszTileArray.Count ; ++i)
		{
			if(m_pszTileArray[i].getTileState() == Tile.ETileState.Walkable && m_pszTileArray[i].getTileType() == Tile.ETileType.Empty )
			{
				return m_pszTileArray[i];
			}
		}
		
		return null;
	 }
	 
	 //returns moving tile after empty tile click
	 public Tile GetMovingTileafterEmptyTileClick()
	 {
	      for(int i =0;i<m_pszTileArray.Count; ++i)
		  {
			if(m_pszTileArray[i].getTileState() == Tile.ETileState.Moving)
			{
				return  m_pszTileArray[i];  
			}
		  }
			
		return null;
	 }
	
	
	//check availability of resource level to upgrade
	 public bool CanUpgradetoNextlevel(string roomCode, Tile tile)
	 {
	 	List<int> UnlockList = new List<int>();
		if(tile.getTileState() == Tile.ETileState.Occupied || tile.getTileState() == Tile.ETileState.ResourceAssign || tile.getTileState() == Tile.ETileState.Upgrading)
		{
			BaseRoom tileRoom = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
			
			if(tileRoom.GetType() == typeof(ResourceRoomInfo))
			{
				UnlockList = (tileRoom as ResourceRoomInfo).upgradeUnlocklevel;
			}
			else if (tileRoom.GetType() == typeof(TraitRoomInfo))
			{
				UnlockList = (tileRoom as TraitRoomInfo).upgradeUnlocklevel;
			}
			
			if(UnlockList != null)
			{
				if(UnlockList.Count == 0)
				{
					m_bcanUpgrade = false;
					return m_bcanUpgrade;
				}
				else
				{
					int ulistCount = UnlockList.Count;
					int tilelevel = tile.getUpgradeLevel();
					int curntlevel = HUDdisplay.GetCurrentLevel();
					
					if(tilelevel <= ulistCount)
					{
						nextUpgradeLevel = UnlockList[tilelevel-1];
					}
					
					
					if(nextUpgradeLevel <= curntlevel && tilelevel <= ulistCount)
					{
						m_bcanUpgrade = true;
					}
					else
					{
						m_bcanUpgrade = false;
					}
				}
			}
			else
			{
				m_bcanUpgrade = false;
			}
		
		}
		else if(tile.getTileState() == Tile.ETileState.ResourceAssign)
		{
			m_bcanUpgrade = true;
		}
		
		if(tile.getTileState() == Tile.ETileState.Upgrading)
		{
			return false;
		}
		
		return m_bcanUpgrade;
	 }
	 
	 //returns empty tile on click
	 public void SetMovingTileClick()
	 {
		if(g_benableRoomMove)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SWAPTILE_AFTER_EMPTYTILE_CLICK,tempTileforTimer);
		}
	 }
	 
	 public int GetnextUpgradeLevel()
	 {
		 return nextUpgradeLevel;
	 }
	 
	 //checks a room can be decided to be a random damaged room
	 private bool CheckRoomcanbeDamagedorNot(Tile tile)
	 {
	 	if( tile.getTileState() != Tile.ETileState.Walkable && tile.getTileState() != Tile.ETileState.UnderTraining &&
		    tile.getTileState() != Tile.ETileState.ResourceAssign &&  tile.m_ptrICurrentRoom.GetRoomState() == ERoomState.ROOM_STATE_NONE && 
		    tile.getTileType() != Tile.ETileType.CrewQuarter && !(Map.GetSharedInstance().CheckWhetherOfficerStoryorQuicktaskRunning(tile)))
			{   
				return true;
			}	
		return false;
	 }
	 
	 //checks avatar is alread yundergoing training or not
	 public bool IsOfficerUnderTraining(Avatar _avatar)
	 {
		for(int i = 0 ; i < g_ptrRoomList.Count ; i++)
		{
			if( g_ptrRoomList[i].GetRoomType() == Tile.ERoomType.TrainingRoom)
			{
				Tile TrainingTile = g_ptrRoomList[i];
				if(TrainingTile.getTileState() == Tile.ETileState.UnderTraining ||
				   TrainingTile.getTileState() == Tile.ETileState.TrainingCompleted)
				{
					if(TrainingTile.getAssignedAvatar() == _avatar)
					{
						return true;
					}
				}
			}
		}
	 
		return false;
	 }
	 
	
     //checks starfleet academy avaialble
	 public string SearchforStarfleetAcademy()
	 {
	 	Tile temptile = null;
		
		for(int i = 0 ; i < g_ptrRoomList.Count ; i++)
		{
			if( g_ptrRoomList[i].GetRoomType() == Tile.ERoomType.TrainingRoom)
			{
				temptile = g_ptrRoomList[i];
				if(g_ptrRoomList[i].getTileState() == Tile.ETileState.Occupied )
				{
					return "TRAIN";
				}
			}
		}
			
		if(temptile != null)
		{
			return "STARFLEET ACADEMY BUSY";
		}
		
		return "NO STARFLEET ACADEMY FOUND";
		
	 }
	 
	  
	 
	 //setting tile to officers running story and quick task
	 private void SetQuickTaskNOfficerStory(Tile tile)
	 {
	 	
	 	for(int i= 0 ; i < CharacterControl.SharedInstance().m_pszAvatarList.Count ; i++)
		{
			if(CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTask() != null)
			{
				if(CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTaskRingTimer() != null )
				{	
					if(CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTaskTile() == tile)
					{
						CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTaskRingTimer().PauseTimer();
						
						if(!m_eTempTaskavatars.Contains(CharacterControl.SharedInstance().m_pszAvatarList[i]))
						{
							m_eTempTaskavatars.Add(CharacterControl.SharedInstance().m_pszAvatarList[i]);
							
							SessionManager.SharedInstance().RemoveQuickTaskDetails(GridInfo.GetGridInfoFromTile(tile));
						}
					}
					
				}
			}
		}
		
		for(int i = 0 ; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count ; i++)
		{
			if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_DestinationRoom == tile )
			{	
				if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_IsStoryComplete == false)
				{
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].PauseStory();
					if(!m_eTempTaskavatars.Contains(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar))
					{
						m_eTempTaskavatars.Add(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar);
					}
				}
			}
		}	
	 }
	 
	 // checking a room has reward collected or not
	 public bool CheckQuicktaskRewards(Tile tile)
	 {
	 	Transform roomtransform = tile.m_pGameObjectPtr.transform.FindChild("Room"); 
		if(roomtransform != null)
		{
			if(roomtransform.transform.FindChild("Rewards_") != null)
			{
				return true;
			}
		} 
		return false;
	 }
	 
	
	//checking a tile running any officer story or quicktask
	 public bool CheckWhetherOfficerStoryorQuicktaskRunning(Tile tile)
	 {
	 	bool returnValue = false;
		for(int i = 0 ; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count ; i++)
		{
			if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_DestinationRoom == tile )
			{
				returnValue = true;
			}
		}
		
		for(int i= 0 ; i < CharacterControl.SharedInstance().m_pszAvatarList.Count ; i++)
		{
			if(CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTask() != null)
			{
				if(CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTaskRingTimer() != null )
				{
					if(CharacterControl.SharedInstance().m_pszAvatarList[i].GetQuickTaskTile() == tile)
					{
						returnValue = true;
					}
				}
			}
		}
	   return returnValue;	
	 }
	 
	
     /// <summary>
     /// First target of a room zoom.
     /// </summary>
     private Tile tileforzoom = null;
	 /// <summary>
	 /// Optional second target, zoomed to after the first.
	 /// </summary>
	 private Tile tileForSecondZoom = null;
	 /// <summary>
	 /// Swaps two tiles in the grid: row and column, object names, positions and path links. The
	 /// first path connection of lhs must exist, since its name is read first.
	 /// </summary>
	 public void SwapTiles(Tile lhs, Tile rhs)
     {
        GameObject neighborTileObj = lhs.getPathNode().connections[0].gameObject;
        string s = neighborTileObj.name;

        int tileCol, tileRow;
        
		int swapTileRow = lhs.getRow();
	    int swapTileCol = lhs.getCol();
	    
		int moveTileRow = rhs.getRow();
	    int moveTileCol = rhs.getCol();

        lhs.setRow(moveTileRow); lhs.setColumn(moveTileCol);
        rhs.setRow(swapTileRow); rhs.setColumn(swapTileCol);

        lhs.getTileGameObject().name = "TileR" + moveTileRow + "C" + moveTileCol;
        rhs.getTileGameObject().name = "TileR" + swapTileRow + "C" + swapTileCol;

        Tile.ETileState tempState1 = lhs.getTileState();
        Tile.ETileState tempState2 = rhs.getTileState();

        try
        {
            // Neighbour names follow "TileR{row}C{col}". "TileR5C12" gives column 12; with "C12"
            // removed, "TileR5" gives row 5. When a suffix follows an underscore, as in
            // "TileR5C12_x", parsing throws, and the fallback parses the text before the
            // underscore.
            tileCol = int.Parse(s.Substring(s.IndexOf('C') + 1));
            s = s.Replace("C" + tileCol, string.Empty);
            tileRow = int.Parse(s.Substring(s.IndexOf('R') + 1));
        }
        catch (System.Exception)
        {
        	string[] newTileStr = s.Split('_');
        	s = newTileStr[0];
        	tileCol = int.Parse(s.Substring(s.IndexOf('C') + 1));
        	s = s.Replace("C" + tileCol, string.Empty);
            tileRow = int.Parse(s.Substring(s.IndexOf('R') + 1));
        }


        Vector3 t = neighborTileObj.transform.position;
        if (tileCol < swapTileCol)
            t.y -= 120f;
        else if (tileCol > swapTileCol)
            t.y += 120f;
        else if (tileRow < swapTileRow)
            t.x += 180f;
        else if (tileRow > swapTileRow)
            t.x -= 180f;

        Vector3 temp_Pos = rhs.getPosition();
        // lhs takes rhs's position, and rhs moves to the position recorded at the last touch
        // start.
        lhs.setPosition(temp_Pos);
        rhs.setPosition(temptileToMoveInitialPos);

        // The two connection lists are exchanged through a copy, so each tile takes the other's
        // neighbours.
        List<PathNode> swapTileNeighbors = new List<PathNode>();
        foreach (PathNode pn in rhs.getPathNode().Connections)
            swapTileNeighbors.Add(pn);

        rhs.getPathNode().Connections.Clear();

        foreach (PathNode pn_firstTile in lhs.getPathNode().Connections)
        {
            rhs.getPathNode().Connections.Add(pn_firstTile);
        }

        lhs.getPathNode().Connections.Clear();

        foreach (PathNode pn_lastTile in swapTileNeighbors)
        {
            lhs.getPathNode().Connections.Add(pn_lastTile);
        }

        // Neighbours that still pointed at the other tile's node are pointed at the node that now
        // occupies their side.
        foreach (PathNode pn in lhs.getPathNode().Connections)
        {
            if (pn.Connections.Contains(rhs.getPathNode()))
            {
                pn.Connections.Remove(rhs.getPathNode());
                pn.Connections.Add(lhs.getPathNode());
            }
        }

        foreach (PathNode pn in rhs.getPathNode().Connections)
        {
            if (pn.Connections.Contains(lhs.getPathNode()))
            {
                pn.Connections.Remove(lhs.getPathNode());
                pn.Connections.Add(rhs.getPathNode());
            }
        }

        // Walking crew get their targets again so their paths are recalculated over the changed
        // links.
        foreach (Avatar a in CharacterControl.SharedInstance().m_pszCrewAvatarList)
        {
            if (a.GetState() == E_AVATAR_STATES.STATE_WALK)
            {
                a.SetTargetTile(a.GetTargetTile(), false, true);
            }
		}
		rhs.SetTileasDrag(false);
		
		lhs.getTileGameObject().layer = LayerMask.NameToLayer("TileLayer");
		// lhs goes back onto TileLayer in Moving state, and the walkable reset is scheduled.
		lhs.setTileState(Tile.ETileState.Moving);
		m_bresetforWalkable = true;
    }
}
