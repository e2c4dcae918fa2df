/*
 * Models a room placed on a tile, giving each instance a unique id and adding it to a shared
 * static map as it is constructed. A timer is handed in through SetTimer, after which
 * RoomConstruction, Upgrading, Training or Repairing copies it onto the matching tile field and
 * builds a progress bar from one prefab, tinted per activity and parented under the tile's Room
 * child. UpdateTimerBar then refreshes that bar's fill in steps while the timer runs, and the
 * speed-up methods take the tile's construction timer back as the room's own.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A state tag that SetRoomState stores and GetRoomState returns; no method in Room branches on it.
/// </summary>
public enum ERoomState{
	ROOM_STATE_NONE = 0,
	ROOM_STATE_CONSTRUCTION,
	ROOM_STATE_UPGRADING,
	ROOM_STATE_TRAINING,
	ROOM_STATE_REPAIRING,
	ROOM_STATE_MAX
};

public class Room {

	/// <summary>
	/// Every constructed Room adds itself here under the id returned by GetIdentifier.
	/// </summary>
	public static Dictionary<int, Room> g_RoomMap = new Dictionary<int, Room> ();

	public Tile m_ptrITile;
	protected GameObject m_ptrTimerBar;
    protected Timer m_tileTimer;
    /// <summary>
    /// Set by each bar-building method: RoomConstruction stores its argument, while Upgrading,
    /// Training and Repairing always store true.
    /// </summary>
    protected bool m_bDestroyTimerBarAutomatically;
	private ERoomState m_eRoomState;

	protected int m_iUpgradeCount = 0;
    public BaseRoom m_ptrIRoomInfo;
	private int m_iUniqueIdentifier;

	/// <summary>
	/// Color32 byte channels convert implicitly to Color, so 255 becomes 1.0 and 116 becomes about
	/// 0.455.
	/// </summary>
	protected Color timerBarCommandColor = new Color32((byte)(255),(byte)(255),(byte)(0),(byte)(255));
	protected Color timerBarResearchColor  = new Color32((byte)(0),(byte)(116),(byte)(179),(byte)(255));
	protected Color timerBarPowerColor  = new Color32((byte)(225),(byte)(32),(byte)(55),(byte)(255));
    protected Color timerBarDilithiumColor = new Color32((byte)(193), (byte)(90), (byte)(54), (byte)(255));
	protected Color timerBarColor = new Color32((byte)(255),(byte)(255),(byte)(0),(byte)(255));
	protected Color timerBarBlue = new Color32((byte)(55),(byte)(147),(byte)(169),(byte)(255));
	protected Color resourceTextColor = new Color32((byte)(255),(byte)(255),(byte)(0),(byte)(255));

	/// <summary>
	/// Only x and y feed the bar size; added to the size offset they give 1.0064 by 0.0764.
	/// </summary>
	private Vector3 m_v3TimeBarSize = new Vector3 (0.0064f, 0.0064f, 0.01f);
    private Vector2 m_v2TimerBarSizeOffset = new Vector2(1.0f, 0.07f);
    private Vector2 m_v2TimerBarPosOffset = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// Step counter for UpdateTimerBar; it starts at 0, and ResetBlockNo sets it to 1.
    /// </summary>
    private int blockNo;
    private int m_iSpeedUpCost;
	private bool m_bIsRoomAvailable = true;

    public Room()
    {
        // Pre-increment, so a counter at 0 gives this room id 1; Dictionary.Add throws
        // ArgumentException if that id is already in g_RoomMap.
        m_iUniqueIdentifier = ++Map.ROOM_IDENTIFIER;

        g_RoomMap.Add (m_iUniqueIdentifier, this);
    }


    public Timer GetTileTimer()
    {
        return m_tileTimer;
    }

    public GameObject GetTimerBarObject()
    {
        return m_ptrTimerBar;
    }

    /// <summary>
    /// After a reset the next stepped redraw waits until the fill passes 1 × 0.033 + 0.02 = 0.053.
    /// </summary>
    public void ResetBlockNo()
    {
        blockNo = 1;
    }

	public int GetIdentifier()
	{
		return m_iUniqueIdentifier;
	}

    protected void Init(BaseRoom roomInfo)
    {
        m_ptrIRoomInfo = roomInfo;
    }

    public virtual void Update()
    {
    }

    protected virtual void SpeedUp(Tile _tile)
    {
        // The tile's construction timer is adopted first, so listeners of EVENT_TIMER_DESTROYED
        // receive that same object; the notification is then cancelled under the id of the tile's
        // current room, as a string.
        m_tileTimer = _tile.timeToconstruct;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED, m_tileTimer);

        Utility.cancleNotification(_tile.m_ptrICurrentRoom.GetIdentifier().ToString());
    }

    protected virtual void SpeedUpforSettimeRemain(Tile _tile)
    {
        m_tileTimer = _tile.timeToconstruct;

        // Unlike SpeedUp, this raises no event and cancels no notification; the adopted timer is
        // only passed the tile.
        m_tileTimer.SetRemainingTimetoCurrent(_tile);
    }

	public void SetRoomAvailability(bool isAvailable)
	{
		m_bIsRoomAvailable = isAvailable;
	}

	public bool GetRoomAvailability()
	{
		return m_bIsRoomAvailable;
	}

    protected void InstantiateItems()
    {
        m_ptrTimerBar = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/TimerObject");
        // The explicit cast requires the tile's current room to be a ResourceRoom, or it throws
        // InvalidCastException; the tint comes from that room instead of from a colour field here.
        m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = ((ResourceRoom)m_ptrITile.m_ptrICurrentRoom).GetPowerColor();


        // The depth is the tile's z minus 155, truncated to int: a tile at z 200.7 gives depth 45.
        m_ptrTimerBar.GetComponent<OTSprite>().depth = (int)(m_ptrITile.getTileGameObject().transform.position.z - 155);
        m_ptrTimerBar.GetComponent<OTSprite>().size = new Vector2(m_v3TimeBarSize.x, m_v3TimeBarSize.y) + m_v2TimerBarSizeOffset;
        // The bar is centred on the tile's x, at its bottom edge (y minus half its world height),
        // raised by the bar height 0.0764 × 50 = 3.82.
        m_ptrTimerBar.GetComponent<OTSprite>().position = new Vector2(m_ptrITile.getTileGameObject().transform.position.x, m_ptrITile.getTileGameObject().transform.position.y - m_ptrITile.getTileGameObject().transform.lossyScale.y / 2 + m_ptrTimerBar.GetComponent<OTSprite>().size.y * 50) + m_v2TimerBarPosOffset;
        // When the tile has no Room child, FindChild returns null and the bar stays at the scene
        // root.
        m_ptrTimerBar.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room");
    }

    protected virtual void RoomConstruction(bool destroy = true)
    {
        GameObject door = m_ptrITile.GetDoor();

        m_bDestroyTimerBarAutomatically = destroy;

        // The tile gets the timer even during the ship tutorial, so SetTimer must run first or the
        // tile receives whatever timer was stored last, possibly null.
        m_ptrITile.timeToconstruct = m_tileTimer;

        // In the ship tutorial no bar is made, so m_ptrTimerBar keeps its previous value, which
        // UpdateTimerBar uses, or skips when it is null.
        if (!MainDriver.g_bIsShipTutorialRunning)
        {
            m_ptrTimerBar = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/TimerObject");
            m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = timerBarCommandColor;

            m_ptrTimerBar.GetComponent<OTSprite>().depth = (int)(m_ptrITile.getTileGameObject().transform.position.z - 155);
            m_ptrTimerBar.GetComponent<OTSprite>().size = new Vector2(m_v3TimeBarSize.x, m_v3TimeBarSize.y) + m_v2TimerBarSizeOffset;
            m_ptrTimerBar.GetComponent<OTSprite>().position = new Vector2(m_ptrITile.getTileGameObject().transform.position.x, m_ptrITile.getTileGameObject().transform.position.y - m_ptrITile.getTileGameObject().transform.lossyScale.y / 2 + m_ptrTimerBar.GetComponent<OTSprite>().size.y * 50) + m_v2TimerBarPosOffset;
            m_ptrTimerBar.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room");
        }
    }

    public virtual void Destroy()
    {
    }

    protected virtual void UpdateTimerBar()
    {
        // Skips when there is no timer or no bar, when remaining time is negative, or when the
        // timer's status flag is true.
        if (m_tileTimer != null && m_tileTimer.GetTimeRemaining() >= 0 && m_ptrTimerBar != null && !m_tileTimer.GetTimerStatus())
        {
            float minSize = 0.02f;
            float perBlock = 0.033f;
            // Both values are cast to float so the elapsed fraction is not cut to 0 by integer
            // division.
            float ClipFactor = (float)m_tileTimer.GetCurrentTime() / (float)m_tileTimer.GetDuration();
            int n = (int)(ClipFactor * 100);

            // Threshold for the next redraw: with blockNo 1 it is 0.053, so a ClipFactor of 0.06
            // writes the fill and moves the threshold to 0.086, giving steps of 0.033 instead of a
            // write on every call.
            float nshift = blockNo * perBlock + minSize;

            // Below 0.02 the fill is written without advancing blockNo; after a jump past several
            // thresholds blockNo rises by one per call, so the fill is rewritten on each call
            // until it catches up.
            if (ClipFactor > nshift || ClipFactor < minSize)
            {
                m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().clipFactor = ClipFactor;

                if (ClipFactor > minSize)
                {
                    blockNo++;
                }
            }
        }
    }

	protected virtual void Resourcebarfortutorial()
	{
		float ClipFactor = 0.4835f;
		// Needs a bar that is already built, and sets a fixed fill that does not depend on any
		// timer.
		m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().clipFactor = ClipFactor;
	}

    public virtual void Upgrading()
    {
        m_bDestroyTimerBarAutomatically = true;

        // The timer goes on the tile's upgrade field, kept apart from the construction, training
        // and repair fields that the sibling methods use.
        m_ptrITile.timeToupgrade = m_tileTimer;

        m_ptrTimerBar = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/TimerObject");
        m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = timerBarResearchColor;

        m_ptrTimerBar.GetComponent<OTSprite>().depth = (int)(m_ptrITile.getTileGameObject().transform.position.z - 155);
        m_ptrTimerBar.GetComponent<OTSprite>().size = new Vector2(m_v3TimeBarSize.x, m_v3TimeBarSize.y) + m_v2TimerBarSizeOffset;
        m_ptrTimerBar.GetComponent<OTSprite>().position = new Vector2(m_ptrITile.getTileGameObject().transform.position.x, m_ptrITile.getTileGameObject().transform.position.y - m_ptrITile.getTileGameObject().transform.lossyScale.y / 2 + m_ptrTimerBar.GetComponent<OTSprite>().size.y * 50) + m_v2TimerBarPosOffset;
        m_ptrTimerBar.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room");

        // Set after the tint is applied, so it does not change this bar's colour; only code that
        // reads timerBarColor later sees blue.
        timerBarColor = timerBarBlue;
    }

    public virtual void Training()
    {
        m_bDestroyTimerBarAutomatically = true;

        m_ptrITile.timeTotrain = m_tileTimer;

        m_ptrTimerBar = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/TimerObject");
        // Training reuses the construction yellow, while Repairing below uses the red power
        // colour.
        m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = timerBarCommandColor;

        m_ptrTimerBar.GetComponent<OTSprite>().depth = (int)(m_ptrITile.getTileGameObject().transform.position.z - 155);
        m_ptrTimerBar.GetComponent<OTSprite>().size = new Vector2(m_v3TimeBarSize.x, m_v3TimeBarSize.y) + m_v2TimerBarSizeOffset;
        m_ptrTimerBar.GetComponent<OTSprite>().position = new Vector2(m_ptrITile.getTileGameObject().transform.position.x, m_ptrITile.getTileGameObject().transform.position.y - m_ptrITile.getTileGameObject().transform.lossyScale.y / 2 + m_ptrTimerBar.GetComponent<OTSprite>().size.y * 50) + m_v2TimerBarPosOffset;
        m_ptrTimerBar.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room");
    }

    public virtual void Repairing()
    {
        m_bDestroyTimerBarAutomatically = true;

        m_ptrITile.timeTorepair = m_tileTimer;

        m_ptrTimerBar = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/Tiles/TimerObject");
        m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().tintColor = timerBarPowerColor;

        m_ptrTimerBar.GetComponent<OTSprite>().depth = (int)(m_ptrITile.getTileGameObject().transform.position.z - 155);
        m_ptrTimerBar.GetComponent<OTSprite>().size = new Vector2(m_v3TimeBarSize.x, m_v3TimeBarSize.y) + m_v2TimerBarSizeOffset;
        m_ptrTimerBar.GetComponent<OTSprite>().position = new Vector2(m_ptrITile.getTileGameObject().transform.position.x, m_ptrITile.getTileGameObject().transform.position.y - m_ptrITile.getTileGameObject().transform.lossyScale.y / 2 + m_ptrTimerBar.GetComponent<OTSprite>().size.y * 50) + m_v2TimerBarPosOffset;
        m_ptrTimerBar.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room");
    }

	public void SetRoomState(ERoomState state)
	{
		m_eRoomState = state;
	}

	public ERoomState GetRoomState()
	{
		return m_eRoomState;
	}

    public void SetTimer(Timer timer)
    {
        // Call this before the bar-building methods, because they copy m_tileTimer onto the tile.
        m_tileTimer = timer;
    }
}
