/*
 * Models one cell of a ship grid. Each cell keeps its row and column, its type and state, its
 * sprite GameObject, any placed room object, door and assigned crew, and the timers for
 * construction, upgrade, repair, training and boost. The constructor builds either an inactive
 * placeholder or a collidable OT sprite, and the sprite path also registers the tile for timer
 * events. setTileType binds fixed room types to shared room info. setTileState attaches overlay
 * prefabs under the tile's "Room" child, creates room logic through GenerateRoom, and records the
 * tile with SessionManager when no map is loading. Event_Handler_Callback compares each finished
 * timer with the tile's timer fields and raises the matching completion events. Destroy removes
 * the event registration again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IEventListener so that EventHandler can deliver the events subscribed in
/// RegisterEvents to Event_Handler_Callback.
/// </summary>
public class Tile : IEventListener
{
    #region EnumDefinition

    /// <summary>
    /// The numeric values matter because setUpgradeLevel compares raw ints against LevelFour to cap
    /// the stored level.
    /// </summary>
    public enum ETileUpgradeLevel
    {
        None        = 0,
        LevelOne    = 1,
        LevelTwo    = 2,
        LevelThree  = 3,
        LevelFour   = 4
    }

    /// <summary>
    /// A state set through setTileState can trigger prefabs, room creation and session recording,
    /// while setTileStateafterMove only stores it. TileState_MAX is a sentinel and not a real
    /// state.
    /// </summary>
    public enum ETileState
    {
        Invalid = 0,
        Normal,
        Occupied,
        Selected,
        Constructing,
            UnderTraining,
        TrainingCompleted ,
        Upgrading,
        Walkable,
        Repairing,
        Damaged,
        Wall,
        Moving,
        ResourceAssign,
        TileState_MAX
    }

    /// <summary>
    /// setTileType maps any value without its own case, such as CrewQuarter or UnAssigned, to
    /// Normal. TileType_MAX is a sentinel.
    /// </summary>
    public enum ETileType
    {
        Invalid = 0,
        Boundary,
        BridgeRoom,
        Normal,
        EngineeringRoom,
        ConferenceRoom,
        Lift,
        ShuttleBay,
        Expand,
        SickBay,
        Teleporting,
        Blocked,
        Empty,
        Someting,
        AnotherSomething,
        CrewQuarter,
        ResourceRoom,
        UnAssigned,
        TileType_MAX
    };

    /// <summary>
    /// GenerateRoom uses these values to pick the Room subclass. None (-1) and Count fall through
    /// to its default case and create nothing.
    /// </summary>
    public enum ERoomType
    {
        None = -1,

        ResourceRoom = 0,
        CrewRoom,
        TrainingRoom,
        TraitRoom,
        BoostRoom,
        MedicalRoom,
        ExamRoom,
        StarBaseRoom,

        Count,
    };

    /// <summary>
    /// These values index m_pNeighbourTiles, and NeighbourTile_MAX (4) sizes that array.
    /// </summary>
    public enum ENeighbourTile 
    {
        NeighbourTile_right = 0,
        NeighbourTile_left,
        NeighbourTile_top,
        NeighbourTile_bottom,

        NeighbourTile_MAX
    };

    #endregion

    #region Memeber Variables

    /// <summary>
    /// Stored by setIndex and returned by getIndex. getTilePtr does not use it; it computes its
    /// index from row and column.
    /// </summary>
    private int m_index;
    /// <summary>
    /// Static, so every tile shares one height value.
    /// </summary>
    public static float g_fTileHeight;               //tile height
    public ETileState m_eTileState;                 //tiles state
    private ETileType m_eTileType;                 //tiles type 
    private OTSprite m_IOTsprite;
    private OTSpriteAtlasCocos2D m_pOTContainer;
    public GameObject m_pGameObjectPtr;            // OT gameobject
    
    private ERoomType m_eRoomType;
    /// <summary>
    /// Holds one slot per direction (right, left, top, bottom). Nothing in this class fills the
    /// slots.
    /// </summary>
    private Tile[] m_pNeighbourTiles = new Tile[(int)ENeighbourTile.NeighbourTile_MAX];
    private PathNode m_PathNodePtr;

    /// <summary>
    /// Stays at -1 only until the constructor stores the row and column passed to it.
    /// </summary>
    private int m_iRow = -1;
    private int m_iCol = -1;

    private Avatar m_ptrAssignedCrew;            //assigned crew

    public bool m_bIsMovable;                   // is movable
    public bool m_bIsAvatarWalking;			// avatar walking
    /// <summary>
    /// Avatars currently walking on this tile. This class only declares the list; other code fills
    /// it.
    /// </summary>
    public List<Avatar> m_AvatarsWalkingList = new List<Avatar>();
    public BaseRoom m_RoomData;                    //room related data, for display purpose

    /// <summary>
    /// Positions stored here are converted to world space by getHotSpotToTilePosition.
    /// </summary>
    public List<HotSpots> m_HotSpots;    //If any hotspot exixts store here
    /// <summary>
    /// The timer fields are compared by reference in Event_Handler_Callback, and each is set to
    /// null once its completion has been handled.
    /// </summary>
    public Timer timeToconstruct;                  // timer needed for the construction
    public Timer timeToupgrade;                     //timer needed for the upgrade process
    public Timer timeTorepair;                     //Timer need for repairing process
    public Timer timeTotrain;                           //training timer
    public Room m_ptrICurrentRoom;                 //Reference to the current room type
    /// <summary>
    /// Static counter shared by all tiles. Nothing in this class changes it.
    /// </summary>
    static int m_currentRoomcount = 0;             //total rooms count

    /// <summary>
    /// SetRoomGameObject parents this object under the tile. It is also the preferred base position
    /// in getHotSpotToTilePosition.
    /// </summary>
    public GameObject m_ptrRoomPlaced;         ///created room object
    GameObject m_ptrDoor;                   //created door object
    public Timer m_ptrboosttimer;

    /// <summary>
    /// Starts at 1, not at ETileUpgradeLevel.None (0).
    /// </summary>
    private int upgradeLevel = 1;
    /// <summary>
    /// These int flags are only set by the boost timer branch of Event_Handler_Callback, which
    /// writes 1 and 2.
    /// </summary>
    public int m_bboost6Henable = 1;
    public int m_boost6hResourceAssignBeforeComplete6h = 1;
    /// <summary>
    /// Set once in the constructor to the creation position and not updated by setPosition.
    /// </summary>
    public Vector3 m_initialPosition;

    #endregion

    #region Constructor/Reset/SetFrame

    /// <summary>
    /// tileType arrives as a raw int and is cast to ETileType. The constructor does not store it in
    /// m_eTileType; that field is written only by setTileType.
    /// </summary>
    public Tile(int row, int col, int tileType, GameObject tilesRoot, Vector3 tilePos)
	{
		m_iRow = row;
		m_iCol = col;

        // Invalid and Boundary cells get a bare, inactive GameObject with no sprite and no event
        // registration. Their m_IOTsprite stays null, so getTileOTSprite returns null for them.
        if ( tileType == (int) Tile.ETileType.Invalid || tileType == (int) Tile.ETileType.Boundary )
        {
            m_pGameObjectPtr = new GameObject( "TileR" + row + "C" + col );
            m_pGameObjectPtr.transform.parent = tilesRoot.transform;
            m_pGameObjectPtr.SetActive( false );
        }
        else
        {
            // On a newly constructed instance this field is always null, so every sprite tile runs
            // the GameObject.Find lookup for the shared atlas.
            if ( null == m_pOTContainer )
            {
                m_pOTContainer = GameObject.Find( "OT/Containers/ShipRooms" ).GetComponent<OTSpriteAtlasCocos2D>();
            }
            m_pGameObjectPtr = OT.CreateObject( OTObjectType.Sprite );
            m_IOTsprite = m_pGameObjectPtr.GetComponent<OTSprite>();
            m_IOTsprite.collidable = true;
            m_IOTsprite.position = tilePos;
            m_IOTsprite.depth = -3;
            m_pGameObjectPtr.transform.position = tilePos;

            // Tiles in rows 16 and 27 are made fully transparent but stay collidable, so touches
            // can still hit them.
            if ( row == 16 || row == 27 )
            {
                m_IOTsprite.alpha = 0;
            }

            m_initialPosition = tilePos;
            // This registration pairs with UnRegisterEvents, which Destroy calls. Only sprite
            // tiles register.
            this.RegisterEvents();
            // Lift tiles use Const.v3LiftTileScale; every other type uses Const.v3TileScale.
            switch ( (ETileType) tileType )
            {
            case ETileType.Lift:
                    m_pGameObjectPtr.transform.localScale = Const.v3LiftTileScale;
                break;
            default:
                    m_pGameObjectPtr.transform.localScale = Const.v3TileScale;
                break;
            }
       
            m_IOTsprite.spriteContainer = m_pOTContainer;
            // The frame comes from getFrameIndex. For example, Expand gives frame 0, Blocked gives
            // 2, and any other type gives 1.
            m_IOTsprite.frameIndex = getFrameIndex(tileType);
            m_bIsMovable = false;
            m_pGameObjectPtr.name = "TileR" + row + "C" + col;
            m_pGameObjectPtr.SetActive( true );
            m_pGameObjectPtr.transform.parent = tilesRoot.transform;
            // The "TileLayer" layer is the one IsTouched builds its raycast mask from, so without
            // it the tile could not be touched.
            m_pGameObjectPtr.layer = LayerMask.NameToLayer("TileLayer");
        }
    }
	public static float g_fTileWidth = 0;

    /// <summary>
    /// Caps only from above: 7 becomes 4 (LevelFour). Values of 0 or below are stored unchanged.
    /// </summary>
    public void setUpgradeLevel(int level)
    {
        if (level > (int)ETileUpgradeLevel.LevelFour)
        {        
            level = (int)ETileUpgradeLevel.LevelFour;
        } 
        upgradeLevel = level;
    }
    public int getUpgradeLevel()
    {
        return upgradeLevel;
    }
    /// <summary>
    /// Despite its name, this only returns the atlas index of the frame named roomid + "_1" (for
    /// example "abc" gives "abc_1") and changes no sprite. m_pOTContainer is assigned only on the
    /// sprite path of the constructor.
    /// </summary>
    public int setFrameIndex(string roomid)
    {
        return m_pOTContainer.GetFrameIndex(roomid + "_1" );
    }
    /// <summary>
    /// Writes the frame on the OTSprite component of the tile's own GameObject, not on the room
    /// object.
    /// </summary>
    public void setOTFrameIndex(int index)
    {
        getTileGameObject().GetComponent<OTSprite>().frameIndex= index;
    }

    /// <summary>
    /// Acts on the placed room object, so SetRoomGameObject must have been called first.
    /// </summary>
    public void SetTileasDrag(bool isDrag)
    {
        OTSprite o = GetRoomGameObject().GetComponent<OTSprite>();
        o.draggable = isDrag;
    }
    
    /// <summary>
    /// The index starts at 1 and only two types change it: Blocked to 2 and Expand to 0. Every
    /// other type, listed or not, returns 1.
    /// </summary>
    public int getFrameIndex(int type)
    {
        int index = 1;
        switch((ETileType) type)
        {
            case ETileType.Blocked:         index = 2;      break;
            case ETileType.Boundary:                        break;
            case ETileType.BridgeRoom:                      break;
            case ETileType.ConferenceRoom:                   break;
            case ETileType.Empty:           index = 1;       break;
            case ETileType.EngineeringRoom:                 break;
            case ETileType.Expand:          index = 0;       break;
            case ETileType.Lift:                            break;
            case ETileType.Normal:                          break;
            case ETileType.SickBay:                         break;
            case ETileType.ShuttleBay:                      break;
            case ETileType.Teleporting:                     break;
            case ETileType.ResourceRoom:                    break;
        }
        return index;
    }
    
    /// <summary>
    /// Listed types map to "Tile" plus the type name, for example Lift gives "TileLift". Unlisted
    /// types such as ResourceRoom or CrewQuarter return "Invalid".
    /// </summary>
    public string getTileAnimation(int type)
    {
        string index = "Invalid";
        switch ((ETileType) type)
        {
            case ETileType.Blocked:             index = "TileBlocked";          break;
            case ETileType.Boundary:             index = "TileBoundary";         break;
            case ETileType.BridgeRoom:             index = "TileBridgeRoom";       break;
            case ETileType.ConferenceRoom:         index = "TileConferenceRoom";   break;
            case ETileType.Empty:                index = "TileEmpty";             break;
            case ETileType.EngineeringRoom:         index = "TileEngineeringRoom";  break;
            case ETileType.Expand:                index = "TileExpand";           break;
            case ETileType.Lift:                index = "TileLift";             break;
            case ETileType.Normal:                index = "TileNormal";           break;
            case ETileType.SickBay:                index = "TileSickBay";          break;
            case ETileType.ShuttleBay:                index = "TileShuttleBay";       break;
            case ETileType.Teleporting:            index = "TileTeleporting";      break;
        }
        return index;
    }

    /// <summary>
    /// Returns false for the fixed types listed. Any other type, such as ResourceRoom, CrewQuarter,
    /// Expand, Boundary or UnAssigned, is treated as movable.
    /// </summary>
    public bool canMoveTile()
    {
        if (m_eTileType == ETileType.Blocked ||m_eTileType == ETileType.BridgeRoom ||m_eTileType == ETileType.ConferenceRoom||m_eTileType == ETileType.Empty 
            ||m_eTileType == ETileType.EngineeringRoom||m_eTileType == ETileType.SickBay||m_eTileType == ETileType.ShuttleBay||m_eTileType == ETileType.Invalid 
            ||m_eTileType == ETileType.Lift ||m_eTileType == ETileType.Teleporting ||m_eTileType == ETileType.Normal )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Destroys the tile's GameObject, and with it any room, door and crew objects parented beneath
    /// it. It does not unregister events; Destroy does that.
    /// </summary>
    public void reset()
    {
        Object.DestroyObject( m_pGameObjectPtr );
    }

    public int getRow()
    {
        return m_iRow;
    }

    public int getCol()
    {
        return m_iCol;
    }

    public ETileType getTileType()
    {
        return m_eTileType;
    }

    public ERoomType GetRoomType()
    {
        return m_eRoomType;
    }

    public void SetRoomType( ERoomType roomType )
    {
        m_eRoomType = roomType;
    }
	/// <summary>
	/// Stores the type, then binds m_RoomData to shared room info for BridgeRoom, ConferenceRoom,
	/// EngineeringRoom, ShuttleBay, Teleporting and SickBay. Other types leave m_RoomData as it
	/// was. The per-case reassignments store the same value again, except in the default case.
	/// </summary>
	public void setTileType(ETileType tileType)
	{
        m_eTileType = tileType;
        switch (m_eTileType)
        {
            case ETileType.Boundary:
			m_eTileType = ETileType.Boundary;
                break;
            case ETileType.Blocked:
			m_eTileType = ETileType.Blocked;
                 break;
            case ETileType.Invalid:
			m_eTileType = ETileType.Invalid;
                break;
            case ETileType.BridgeRoom:
			m_eTileType = ETileType.BridgeRoom;
			// Only the first tile of each type builds the info from its hashtable code. Later
			// tiles of that type receive the same cached object, so a change through one tile's
			// m_RoomData is visible through all of them.
			if(!StaticRoomInfo.g_StaticRooms.ContainsKey(ETileType.BridgeRoom))
				StaticRoomInfo.g_StaticRooms.Add(ETileType.BridgeRoom,new StaticRoomInfo(HashTableRetrieval.GetHashTableFromStringCode("oc3-o210")));
			m_RoomData = StaticRoomInfo.g_StaticRooms[ETileType.BridgeRoom];
                break;
            case ETileType.ConferenceRoom:
			m_eTileType = ETileType.ConferenceRoom;
                if(!StaticRoomInfo.g_StaticRooms.ContainsKey(ETileType.ConferenceRoom))
					StaticRoomInfo.g_StaticRooms.Add(ETileType.ConferenceRoom,new StaticRoomInfo(HashTableRetrieval.GetHashTableFromStringCode("oc3-o214")));
                m_RoomData = StaticRoomInfo.g_StaticRooms[ETileType.ConferenceRoom];
                break;
            case ETileType.EngineeringRoom:
			m_eTileType = ETileType.EngineeringRoom;
                if(!StaticRoomInfo.g_StaticRooms.ContainsKey(ETileType.EngineeringRoom))
                    StaticRoomInfo.g_StaticRooms.Add(ETileType.EngineeringRoom,new StaticRoomInfo(HashTableRetrieval.GetHashTableFromStringCode("oc3-o215")));
                m_RoomData = StaticRoomInfo.g_StaticRooms[ETileType.EngineeringRoom];
                break;
            case ETileType.Lift:
			m_eTileType = ETileType.Lift;
                break;
            case ETileType.Normal:
			m_eTileType = ETileType.Normal;
                break;
            case ETileType.ShuttleBay:
			m_eTileType = ETileType.ShuttleBay;
                if(!StaticRoomInfo.g_StaticRooms.ContainsKey(ETileType.ShuttleBay))
                    StaticRoomInfo.g_StaticRooms.Add(ETileType.ShuttleBay,new StaticRoomInfo(HashTableRetrieval.GetHashTableFromStringCode("oc3-o212")));
                m_RoomData = StaticRoomInfo.g_StaticRooms[ETileType.ShuttleBay];
                break;
            case ETileType.Teleporting:
			m_eTileType = ETileType.Teleporting;
                if(!StaticRoomInfo.g_StaticRooms.ContainsKey(ETileType.Teleporting))
                    StaticRoomInfo.g_StaticRooms.Add(ETileType.Teleporting,new StaticRoomInfo(HashTableRetrieval.GetHashTableFromStringCode("oc3-o213")));
                m_RoomData = StaticRoomInfo.g_StaticRooms[ETileType.Teleporting];
                break;
            case ETileType.Empty:
			m_eTileType = ETileType.Empty;
                break;
            case ETileType.ResourceRoom:
			m_eTileType = ETileType.ResourceRoom;
                break;
            case ETileType.Expand:
			m_eTileType = ETileType.Expand;
                break;
            case ETileType.SickBay:
                m_eTileType = ETileType.SickBay;
                if (!StaticRoomInfo.g_StaticRooms.ContainsKey(ETileType.SickBay))
                    StaticRoomInfo.g_StaticRooms.Add(ETileType.SickBay, new MedicalRoomInfo(HashTableRetrieval.GetHashTableFromStringCode("oc118-o1882")));
                m_RoomData = StaticRoomInfo.g_StaticRooms[ETileType.SickBay];
                break;
            // Any value without its own case collapses to Normal; for example, CrewQuarter is
            // stored as Normal.
            default:
			m_eTileType = ETileType.Normal;
                break;

        }
    }

    /// <summary>
    /// Maps the current state to a UI task code. Normal, Occupied and every unlisted state
    /// (Selected, Moving, Walkable, Wall and others) give 0.
    /// </summary>
    public int TileStateToTaskNameCode()
    {
        switch ( m_eTileState )
        {
            case ETileState.Constructing:
                return (int) EUITaskNameCode.Constructing;
            case ETileState.Damaged:
                return (int) EUITaskNameCode.Damaged;

           case ETileState.Repairing:
                return (int) EUITaskNameCode.Repairing;
           case ETileState.Normal:
               return 0; 
            case ETileState.Upgrading:
                return (int) EUITaskNameCode.Upgrading;            
            case ETileState.UnderTraining:
                return (int) EUITaskNameCode.UnderTraining;
            case ETileState.TrainingCompleted:
                return (int) EUITaskNameCode.TrainingCompleted;
            case ETileState.Occupied:
                return 0;
            case ETileState.ResourceAssign:
                return (int) EUITaskNameCode.ResourceAssign;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Not an exact inverse of TileStateToTaskNameCode. Normal becomes 0, and 0, like every other
    /// unknown code, maps back to Occupied.
    /// </summary>
    public ETileState TaskNameCodeToTileState( int taskNameCode )
    {
        switch ( taskNameCode )
        {
            case (int) EUITaskNameCode.Constructing:
                return ETileState.Constructing;
           
            case (int) EUITaskNameCode.Repairing:
                return ETileState.Repairing;
            case (int) EUITaskNameCode.Upgrading:
                return ETileState.Upgrading;
            case (int) EUITaskNameCode.Damaged:
                return ETileState.Damaged;
            case (int) EUITaskNameCode.Occupied:
                return ETileState.Occupied;
            case (int) EUITaskNameCode.ResourceAssign:
                return ETileState.ResourceAssign;
            case (int) EUITaskNameCode.UnderTraining:
                return ETileState.UnderTraining;
            case (int) EUITaskNameCode.TrainingCompleted:
                return ETileState.TrainingCompleted;
            default:
                return ETileState.Occupied;
        }
    }

    /// <summary>
    /// Sets the assigned.
    /// </summary>
    public void setAssignedCrew(Avatar _crewAvatar)
    {
        // The field is stored even when null, which clears the assignment. A non-null avatar also
        // clears the ASSIGN_CREW hint and is reparented under the room object, which must already
        // exist.
        m_ptrAssignedCrew = _crewAvatar;
        if(_crewAvatar!=null)
        {
            // remove ASSIGN_CREW hintloop type
            HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.ASSIGN_CREW);
            m_ptrAssignedCrew.GetAvatarGameObject().transform.parent = GetRoomGameObject().transform; 
        }
    }

    /// <summary>
    /// Same as setAssignedCrew, except the avatar is parented under the tile object itself and the
    /// ASSIGN_CREW hint is left alone.
    /// </summary>
    public void setAssignedCrewforSickBay(Avatar _crewAvatar)
    {
        m_ptrAssignedCrew = _crewAvatar;
        if (_crewAvatar != null)
        {
            m_ptrAssignedCrew.GetAvatarGameObject().transform.parent = getTileGameObject().transform;
        }
    }

    /// <summary>
    /// Reparents under the room object like setAssignedCrew, but leaves the ASSIGN_CREW hint in
    /// place.
    /// </summary>
    public void setAssignedCrewAfterConstr(Avatar _crewAvatar)
    {
        m_ptrAssignedCrew = _crewAvatar;
        if(_crewAvatar!=null)
            m_ptrAssignedCrew.GetAvatarGameObject().transform.parent = GetRoomGameObject().transform; 
    }

    /// <summary>
    /// Moves both the sprite's 2D world position and the transform. Depth is reset to -3 to match
    /// the constructor, and z only reaches the transform.
    /// </summary>
    public void setPosition(float x, float y, float z)
	{
        m_IOTsprite.worldPosition = new Vector2(x, y );
        m_IOTsprite.depth = -3;
        m_pGameObjectPtr.transform.position = new Vector3(x, y, z);
    }

	public void setPosition(Vector3 pos)
	{
        m_IOTsprite.worldPosition = pos;
        m_IOTsprite.depth = -3;
        m_pGameObjectPtr.transform.position = pos;
    }

    /// <summary>
    /// setRow and setColumn change only the stored indices. They do not move the object or its slot
    /// in Map.m_pszTileArray.
    /// </summary>
    public void setRow(int row)
    {
        m_iRow = row;
    }

    public void setColumn(int column)
    {
        m_iCol = column;
    }


    public Avatar getAssignedAvatar()
    {
        return m_ptrAssignedCrew;
    }

	public Vector3 getPosition()
	{
		return m_pGameObjectPtr.transform.position;
	}

    public void setIndex(int id)
    {
        m_index = id;
    }

    public int getIndex()
    {
        return m_index;
    }

    /// <summary>
    /// Uses a row-major index, Const.g_sTotalCols * u + v. With 40 columns, (2, 3) gives index 83.
    /// Only the combined index is range-checked, so a column past the end reads from the next row.
    /// </summary>
    public static Tile getTilePtr(int u, int v)
    {
        int index = (Const.g_sTotalCols * u + v);

        // An index outside the array returns null, so callers that dereference the result need
        // coordinates inside the array.
        if(index < 0 || index >= Map.m_pszTileArray.Count )
        {
            return null;
        }
        Tile TilePtr = Map.m_pszTileArray[ index ] ;
        if (TilePtr != null)
        {
            return TilePtr;
        }
        // A null entry inside the range falls back to the tile at index 0.
        return Map.m_pszTileArray[0];
    }

    public GameObject getTileGameObject()
    {
        // Unity's overloaded equality treats a destroyed GameObject as null, so after reset this
        // returns null.
        if (m_pGameObjectPtr != null)
            return m_pGameObjectPtr;
        return null;
    }

    public OTSprite getTileOTSprite()
    {
        if (m_IOTsprite != null)
            return m_IOTsprite;
        return null;
    }

	public ETileState getTileState()
	{
		return m_eTileState;
	}

    /// <summary>
    /// The base is the room object's position if one is placed, otherwise the tile's position,
    /// shifted by (-90, -60). The hotspot offset is then scaled in. For example, base (200, 100)
    /// with hotspot (138, 130) gives (200 - 90 + 100, 100 - 60 + 100, -5) = (210, 140, -5).
    /// </summary>
    public Vector3 getHotSpotToTilePosition( HotSpots _hotSpot)
    {
        Vector3 tileZeroPos;
        if (m_ptrRoomPlaced == null)
        {
            tileZeroPos = m_pGameObjectPtr.transform.position;
        }
        else
        {
            tileZeroPos = m_ptrRoomPlaced.transform.position;
        }
        tileZeroPos.x = tileZeroPos.x - 90.0f;
        tileZeroPos.y = tileZeroPos.y - 60.0f;
        tileZeroPos.z = -3.0f;

        Vector3 v3Position = tileZeroPos;
        v3Position.x = v3Position.x + _hotSpot.position.x / 1.38f;
        v3Position.z = -5;
        // Matches on tile identity against Map entries. The tiles at (5,18) and (1,17) get the
        // same y scaling as the default case.
        if (this == Map.m_pszTileArray[Map.getIndexfromRowandColumn(5,18)] || this == Map.m_pszTileArray[Map.getIndexfromRowandColumn(1,17)])
        {
            v3Position.y = v3Position.y + _hotSpot.position.y / 1.30f;
        }
        else if (this == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
        {
            v3Position = tileZeroPos;
            v3Position.x = v3Position.x + _hotSpot.position.x/2.25f;
            v3Position.y = v3Position.y + _hotSpot.position.y /5.5f;
            v3Position.z = -80.0f;
        }
        else
        {
            v3Position.y = v3Position.y + _hotSpot.position.y / 1.30f;
        }

        return v3Position;
    }

    public void SetDoor(GameObject door)
    {
        m_ptrDoor = door;
    }

    public GameObject GetDoor()
    {
        return m_ptrDoor;
    }

    public void setPathNode( PathNode pathNode )
    {
        m_PathNodePtr = pathNode;
    }

    public PathNode getPathNode()
    {
        return m_PathNodePtr;
    }

    /// <summary>
    /// This overload ignores the position and always returns Invalid.
    /// </summary>
    public ETileType isSpecialRoomSelected(Vector2 pos)
    {
        return ETileType.Invalid;
    }

	/// <summary>
	/// Determines whether this instance is special room selected.
	/// </summary>
	/// <returns>The type of the room</returns>
    public ETileType isSpecialRoomSelected( int u, int v )
    {
        Tile ptrTile = Tile.getTilePtr( u, v );
        return ptrTile.m_eTileType;
    }

    /// <summary>
    /// A tile counts as blocked only in the Occupied or Wall state. Constructing, Damaged and all
    /// other states count as passable.
    /// </summary>
    public static bool isTileBlocked( int u, int v )
    {
        Tile tempTile = Tile.getTilePtr( u, v );
        if (tempTile.m_eTileState == ETileState.Occupied || tempTile.m_eTileState  == ETileState.Wall)
            return true;
        return false;
    }

    /// <summary>
    /// Casts a ray from Camera.mainCamera, limited to the game camera's far clip distance and to
    /// TileLayer. Physics.Raycast reports only the nearest hit, so a nearer tile on that layer
    /// makes this return false.
    /// </summary>
    public bool IsTouched( Vector2 screenPos )
    {
        bool result = false;
        Ray ray = Camera.mainCamera.ScreenPointToRay( screenPos );
        RaycastHit hit;
        int mask = ( 1 << LayerMask.NameToLayer( "TileLayer" ) );

        GameObject mainCameraObject = CameraManager.SharedInstance().GetGameCamera();
        if ( Physics.Raycast (ray, out hit, mainCameraObject.camera.farClipPlane, mask ) )
        {
            if ( hit.collider && hit.collider == m_pGameObjectPtr.collider)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// A direct reference comparison with this tile's collider, for callers that have already done
    /// the raycast.
    /// </summary>
    public bool IsTouched(Collider touchedCollider)
    {
        return (touchedCollider == m_pGameObjectPtr.collider);
    }

    /// <summary>
    /// TileStateUpdate has no action in any case, so the per-call work is forwarding to the current
    /// room's Update.
    /// </summary>
    public void Update()
    {
        TileStateUpdate();
        RoomTypeUpdate();
    }

    private void TileStateUpdate()
    {
        switch ( m_eTileState )
        {
             case ETileState.Constructing:
                 break;
            case ETileState.Moving:
                     break;
             case ETileState.Normal:
                 break;
             case ETileState.Occupied:
                 break;
             case ETileState.Selected:
                 break;
             case ETileState.Upgrading:
                 break;
        }
    }

    private void RoomTypeUpdate()
    {
        // Forwards only when GenerateRoom has created room logic.
        if (m_ptrICurrentRoom != null)
            m_ptrICurrentRoom.Update();
    }
    
    #endregion

    #region Instantiating Room,Door Type

    /// <summary>
    /// DestroyRoom has an empty body, so the effect here is removing the event listeners. The
    /// GameObject is only destroyed by reset.
    /// </summary>
    public void Destroy()
    {
        DestroyRoom();
        UnRegisterEvents();
    }

    private void DestroyRoom() 
    {
    }

	/// <summary>
	/// Parenting makes the room, and any crew reparented under it, follow the tile when it moves.
	/// </summary>
	public void SetRoomGameObject( GameObject _roomObject )
	{
        m_ptrRoomPlaced = _roomObject;
        m_ptrRoomPlaced.transform.parent = m_pGameObjectPtr.transform;
	}

    public GameObject GetRoomGameObject()
    {
        return m_ptrRoomPlaced;
    }

    /// <summary>
    /// Each call builds a new Room subclass with a new id from Map.GetRoomId and replaces
    /// m_ptrICurrentRoom. None and Count change nothing. It never sets m_RoomData.
    /// </summary>
    public void GenerateRoom( ERoomType roomType )
    {
        switch (roomType)
        {
            case ERoomType.BoostRoom:
                m_ptrICurrentRoom = new BoostRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.CrewRoom:
                m_ptrICurrentRoom = new CrewRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.ExamRoom:
                m_ptrICurrentRoom = new ExamRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.MedicalRoom:
                m_ptrICurrentRoom = new MedicalRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.ResourceRoom:
                m_ptrICurrentRoom = new ResourceRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.StarBaseRoom:
                m_ptrICurrentRoom = new StarBaseRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.TrainingRoom:
                m_ptrICurrentRoom = new TrainingRoom( this, Map.GetRoomId() );
                break;
            case ERoomType.TraitRoom:
                m_ptrICurrentRoom = new TraitRoom( this, Map.GetRoomId() );
                break;
            default:
                break;
        }
    }

    #endregion

    #region setters and getters

    /// <summary>
    /// Only stores the state: no prefabs, no room creation and no session recording.
    /// </summary>
    public void setTileStateafterMove( ETileState tileState )
    {
        m_eTileState = tileState;
    }

    public void setTileState( ETileState tileState )
    {
        // The state is written before the switch because CheckStateTile reads the new state to
        // decide which overlay name to look for.
        m_eTileState = tileState;
        switch (m_eTileState)
        {
            case ETileState.Constructing:
                // This runs only where setTileType bound no static info. GenerateRoom does not
                // fill m_RoomData, so each such call creates a fresh room object.
                if (m_RoomData == null)
                    GenerateRoom(GetRoomType());

                // The overlay is parented under the tile's "Room" child, which must exist. Its
                // name "Construct" is what CheckStateTile searches for. This branch, unlike
                // Upgrading, Damaged and Repairing, adds its overlay without consulting
                // CheckStateTile.
                GameObject prefabObj = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/Construction_OT");
                prefabObj.layer = LayerMask.NameToLayer( "TileLayer" );
                prefabObj.transform.parent = getTileGameObject().transform.FindChild("Room");
                prefabObj.transform.localPosition = new Vector3(0.002f, 0.03f, -28);
                prefabObj.transform.localScale = new Vector3(0.975f, 0.9f,1);
                prefabObj.GetComponent<OTSprite>().depth = -260;

                prefabObj.GetComponent<OTSprite>().size = new Vector3(0.975f, 0.9f, 1);
                prefabObj.transform.name = "Construct"; 

                Map.GetSharedInstance().SetDoorPatchSortingLayer(false, this);
                // Tiles set up during a map load skip AddPlacedObject; only states set outside a
                // load are recorded with the session.
                if ( !Map.GetSharedInstance().GetLoading() )
                {
                    SessionManager.SharedInstance().AddPlacedObject(this);
                }
                break;

            case ETileState.Moving:
                // Entering Moving makes the room sprite draggable, resets the tile's z to -3, sets
                // the room child's local z to -0.1, updates the door strip of the "Door1(Clone)"
                // child and switches the map sorting layer.
                m_bIsMovable = true;
                SetTileasDrag(m_bIsMovable);
                getTileGameObject().transform.position = new Vector3(getTileGameObject().transform.position.x, getTileGameObject().transform.position.y, -3);
                ((Transform)getTileGameObject().transform.FindChild("Room")).transform.localPosition = new Vector3(0.0f, 0.0f, -.1f);
                
                Map.GetSharedInstance().ChangeDoorStripCode(m_pGameObjectPtr.transform.FindChild("Door1(Clone)"), this, false);

                Map.GetSharedInstance().SetSortingLayer(true);
               
                break;

            case ETileState.Normal:
                if (m_RoomData == null)
                    GenerateRoom(GetRoomType());

                if ( !Map.GetSharedInstance().GetLoading() )
                {
                    SessionManager.SharedInstance().AddPlacedObject(this);
                }
                break;

            case ETileState.Selected:
                break;

            case ETileState.Invalid:
                break;

            case ETileState.Occupied:
                if (m_RoomData == null)
                    GenerateRoom(GetRoomType());

                if ( !Map.GetSharedInstance().GetLoading() )
                {
                    SessionManager.SharedInstance().AddPlacedObject(this);
                }
                break;

            case ETileState.Walkable:
                break;

            case ETileState.Upgrading:
                if (m_RoomData == null)
                    GenerateRoom(GetRoomType());

                // The guard stops a repeated Upgrading call from adding a second "Upgrade" overlay
                // or recording the tile again.
                if ( !CheckStateTile( this ) )
                {
                    GameObject upgradeObj  = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/Upgrade_OT");
                    upgradeObj.layer = LayerMask.NameToLayer( "TileLayer" );
                    
                    upgradeObj.transform.parent = getTileGameObject().transform.FindChild("Room");
                    upgradeObj.transform.localPosition = new Vector3(0.002f, 0.03f, -28);
                    upgradeObj.transform.localScale = new Vector3(0.975f, 0.9f, 1);
                    upgradeObj.GetComponent<OTSprite>().depth = -260;

                    upgradeObj.GetComponent<OTSprite>().size = new Vector3(0.975f, 0.9f, 1);
                    upgradeObj.transform.name = "Upgrade"; 

                    Map.GetSharedInstance().SetDoorPatchSortingLayer(false, this);
                    if ( !Map.GetSharedInstance().GetLoading() )
                    {
                        SessionManager.SharedInstance().AddPlacedObject(this);
                    }
                }
                break;

            case ETileState.Damaged:
                if ( m_RoomData == null )
                    GenerateRoom( GetRoomType() );
                if ( !CheckStateTile( this ) )
                {
                    GameObject damageObj = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/Damaged_OT");
                    damageObj.layer = LayerMask.NameToLayer( "TileLayer" );
                    damageObj.transform.parent = getTileGameObject().transform.FindChild( "Room" );
                    damageObj.transform.localPosition = new Vector3(0.002f, 0.03f, -28);
                    damageObj.transform.localScale = new Vector3(0.975f, 0.9f, 1);
                    damageObj.GetComponent<OTSprite>().depth = -260;

                    damageObj.GetComponent<OTSprite>().size = new Vector3(0.975f, 0.9f, 1);
                    damageObj.transform.name = "Damage"; 

                    Map.GetSharedInstance().SetDoorPatchSortingLayer(false, this);
                    
                    // Incremented only when a new Damage overlay is created, so repeated Damaged
                    // calls on the same tile count once. The Repairing branch does not decrement
                    // it.
                    MainDriver.g_iDamagedRoomsCount++;
                    if ( !Map.GetSharedInstance().GetLoading() )
                    {
                        SessionManager.SharedInstance().AddPlacedObject(this);
                    }
                }
                break;

            case ETileState.Repairing:
                if ( m_RoomData == null )
                    GenerateRoom( GetRoomType() );
                if ( !CheckStateTile( this ) )
                {
                    // Removes any "Damage" overlay before adding "Repair", so the two never show
                    // together.
                    Transform transform = getTileGameObject().transform.FindChild( "Room" ).transform.FindChild( "Damage" );
                    if ( transform != null )
                    {
                        GameObject.Destroy( transform.gameObject );
                    }
                    GameObject refObj = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/Repair_OT");
                    refObj.layer = LayerMask.NameToLayer( "TileLayer" );
                    refObj.transform.parent = getTileGameObject().transform.FindChild( "Room" );
                    refObj.transform.localPosition = new Vector3(0.002f, 0.03f, -28);
                    refObj.transform.localScale = new Vector3(0.975f, 0.9f, 1);
                    refObj.GetComponent<OTSprite>().depth = -260;

                    refObj.GetComponent<OTSprite>().size = new Vector3(0.975f, 0.9f, 1);
                    refObj.transform.name = "Repair"; 

                    Map.GetSharedInstance().SetDoorPatchSortingLayer(false, this);
                    if ( !Map.GetSharedInstance().GetLoading() )
                    {
                        SessionManager.SharedInstance().AddPlacedObject(this);
                    }
                }
                break;

            case ETileState.ResourceAssign:
                if ( m_RoomData == null )
                    GenerateRoom( GetRoomType() );
                if ( !Map.GetSharedInstance().GetLoading() )
                {
                    SessionManager.SharedInstance().AddPlacedObject(this);
                }
                break;

            case ETileState.UnderTraining:
                // Only ensures room logic exists. No overlay or session record is made, and
                // TrainingCompleted has no case at all, so that state is only stored.
                if ( m_RoomData == null )
                    GenerateRoom( GetRoomType() );
                break;

        }
    }

    //Postcondition: finds if tile has something attached to the game object like construction,repair, upgrade bfore settin the state
    bool CheckStateTile(Tile tileptr)
    { 
        // Reports whether the overlay matching the tile's current state is already a child of
        // "Room": Construct, Upgrade, Repair or Damage. A missing "Room" child, or any other
        // state, gives false.
        Transform roomTransform = tileptr.m_pGameObjectPtr.transform.FindChild( "Room" );

       if(tileptr.getTileState() == ETileState.Constructing)
        {
            if ( roomTransform != null && roomTransform.transform.FindChild( "Construct" ) != null )
            {
                return true;
            }
            return false;
        }
        else if (tileptr.getTileState() == ETileState.Upgrading)
        {
            if ( roomTransform != null && roomTransform.transform.FindChild( "Upgrade" ) != null )
            {
                return true;
            }
            return false;
        }
        else if (tileptr.getTileState() == ETileState.Repairing)
        {
            if ( roomTransform != null && roomTransform.transform.FindChild( "Repair" ) != null )
            {
                return true;
            }
            return false;
        }
        else if (tileptr.getTileState() == ETileState.Damaged)
        {
            if ( roomTransform != null && roomTransform.transform.FindChild( "Damage" ) != null )
            {
                return true;
            }
            return false;
        }

        return false;
    }

    #endregion

    #region TimerControll

    /// <summary>
    /// Event registration
    /// </summary>
    public void RegisterEvents()
    {
        // Called from the constructor for sprite tiles only. Both listeners must be removed again
        // by UnRegisterEvents.
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
    }

    /// <summary>
    /// Event Un-registration
    /// </summary>
    public void UnRegisterEvents()
    {
        // After this, timers that finish no longer reach this tile.
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
    }

    /// <summary>
    /// Events the handler callback.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="data">Data.</param>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_TIMER_DESTROYED:
                // The payload is cast to Timer and compared by reference with each timer field in
                // turn. The checks are independent ifs, not else-ifs.
                if ( ( Timer )data == timeToconstruct )
                {
                    // Construction completes only with an assigned crew member or the room code
                    // "o1922". Otherwise timeToconstruct stays set and no completion fires.
                    if( m_ptrAssignedCrew != null || Map.GetRoomCodefromOTFrameName(this).Equals("o1922"))
                    {
                        Hashtable tileTable = new Hashtable();
                        tileTable.Add( "tile", this );
                        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_ROOMCONSTRUCTION_COMPLETE, tileTable );
                        // The panel-close event is raised only when no episode, away mission, red
                        // alert or challenge is active.
                        if ( EpisodeControl.SharedInstance().GetCurrentEpisode() == null && AwayMissionControl.SharedInstance().GetCurrentAwayMission() == null && RedAlertControl.SharedInstance().GetCurrentRedAlert() == null && ChallengeControl.SharedInstance().GetCurrentChallenge() == null )
                        {
                            EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_CONSTRUCTIONPANEL_CLOSE );
                        }
                        timeToconstruct = null;
                    }
                }

                if ( (Timer)data == timeToupgrade )
                {
                    Hashtable tileTable = new Hashtable();
                    tileTable.Add( "tile", this );
                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_ROOMUPGRADATION_COMPLETE, tileTable );
                    if ( EpisodeControl.SharedInstance().GetCurrentEpisode() == null && AwayMissionControl.SharedInstance().GetCurrentAwayMission() == null && RedAlertControl.SharedInstance().GetCurrentRedAlert() == null && ChallengeControl.SharedInstance().GetCurrentChallenge() == null )
                    {
                        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_UPGRADEPANEL_CLOSE );
                    }
                    timeToupgrade = null;
                }
                if ( (Timer)data == timeTotrain )
                {
                    // setTileState has no TrainingCompleted case, so this only stores the state
                    // before the icon is spawned.
                    setTileState( Tile.ETileState.TrainingCompleted );
                    SpawnTrainingIcon( this );
                    if ( EpisodeControl.SharedInstance().GetCurrentEpisode() == null && AwayMissionControl.SharedInstance().GetCurrentAwayMission() == null && RedAlertControl.SharedInstance().GetCurrentRedAlert() == null && ChallengeControl.SharedInstance().GetCurrentChallenge() == null )
                    {
                        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_TRAININGPANEL_CLOSE );
                    }
                    timeTotrain = null;
                }
                if ( (Timer)data == timeTorepair )
                {
                    Hashtable tileTable = new Hashtable();
                    tileTable.Add( "tile", this );
                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_INITIATE_ROOMREPAIRING_COMPLETE, tileTable );
                    if ( EpisodeControl.SharedInstance().GetCurrentEpisode() == null && AwayMissionControl.SharedInstance().GetCurrentAwayMission() == null && RedAlertControl.SharedInstance().GetCurrentRedAlert() == null && ChallengeControl.SharedInstance().GetCurrentChallenge() == null )
                    {
                        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_REPAIRINGPANEL_CLOSE );
                    }
                    timeTorepair = null;
                }
                if((Timer)data == m_ptrboosttimer)
                {
                    // Resets the boost flags. If the room is a ResourceRoom, the boost button is
                    // re-enabled using the remaining time on the room's own timer.
                    m_bboost6Henable = 1;
                    m_boost6hResourceAssignBeforeComplete6h = 2;
                    m_ptrboosttimer = null;
                    ResourceRoom res = m_ptrICurrentRoom as ResourceRoom;
                    if (res != null )
                    {
                        float remainingTime = res.GetTileTimer().GetTimeRemaining();
                        UIController.GetSharedInstance().setBoostRoomButtonEnable(true, remainingTime);
                    }
                }
                break;

            case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
                // The speed-up event is subscribed but takes no action here.
                break;
        }
    }

    void SpawnTrainingIcon( Tile tileptr )
    {
        // Each call adds another icon under the "Room" child with fixed local offset and scale; it
        // does not check for an existing icon.
        GameObject trainingIconPFB = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/TrainingIcon");
        trainingIconPFB.transform.parent = tileptr.m_pGameObjectPtr.transform.FindChild("Room").transform;
        trainingIconPFB.transform.localPosition = new Vector3(0.34f, 0.27f, -1f);
        trainingIconPFB.transform.localScale = new Vector3(0.2f,0.3f,1f);
    }
    #endregion
}
