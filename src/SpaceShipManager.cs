/*
 * Loads one of two spaceship prefabs, chosen by the ship code in the session's HUD details, and
 * shakes it briefly whenever a comet collides. The constructor picks and instantiates the ship,
 * then registers for minigame-start and comet-collision events. The start event records the ship's
 * resting position, which the shake jitters around and later restores. Update must run every frame
 * so that each shake lasts one second and then ends. Destroy removes the ship and unregisters.
 */
using UnityEngine;

public class SpaceShipManager : IEventListener
{
	GameObject m_ptrSpaceShip = null;
	/// <summary>
	/// Holds a bundle path, not an object; a new clone of this prefab is spawned on every collision
	/// and removed two seconds later.
	/// </summary>
	string m_ptrEmptySpaceShip = null;
	/// <summary>
	/// Captured at minigame start and used as the centre of the shake and as the reset target;
	/// until that event it holds Vector3.zero.
	/// </summary>
	Vector3 m_v3SpaceShipActualPosition;
	float m_fShakeStartTime;
	bool m_bEnableShake;

	public SpaceShipManager()
	{		
		Init();				
		RegisterEvents();
	}
	
	/// <summary>
	/// Static, so every instance shares it. A code matching neither branch leaves the previous
	/// value, so on first use it stays Null and the switch below creates no ship.
	/// </summary>
	public static ESpaceShip g_eCurSpaceShip = ESpaceShip.Null;
	public void Init()
	{		
		string spaceShiprId = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["shipCode"].ToString();
		if(spaceShiprId.CompareTo("o2444")==0)
		{		
			g_eCurSpaceShip = ESpaceShip.Ship1;
		}
		else if(spaceShiprId.CompareTo("o2445")==0)
		{		
			g_eCurSpaceShip = ESpaceShip.Ship2;		
		}

		switch(g_eCurSpaceShip)		
		{			
			case ESpaceShip.Ship1:
				m_ptrSpaceShip = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/SpaceShip");
			 	m_ptrEmptySpaceShip="MiniGame/Prefabs/SpaceShip/EmptySpaceShip";
				break;			
			case ESpaceShip.Ship2:				
				m_ptrSpaceShip = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/SpaceShip_TNG");
				m_ptrEmptySpaceShip="MiniGame/Prefabs/SpaceShip/EmptySpaceShip_TNG";
				break;
		}			
	}

	public void Destroy()
	{
		GameObject.Destroy(m_ptrSpaceShip, 0.1f);		
		UnRegisterEvents();
	}

	public void Update()
	{	
		ShakeSpaceShip();
		DisableShake();
	}
	
	void GenerateEmptySpaceShip()
	{	
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipShakeSound1,1f,false,1,-1);

		GameObject m_ptrEmptySpaceShipClone = Utility.instantiateGameObjectFormBundle(null, m_ptrEmptySpaceShip);		
		GameObject.Destroy(m_ptrEmptySpaceShipClone, 2);
	}

	void ShakeSpaceShip()
	{
		// Example: a collision at t=10 shakes the ship until t=11, moving it each frame to a
		// random x and y within 3 units of the resting position while keeping its z.
		if(Time.time < (m_fShakeStartTime + 1) && m_bEnableShake)
		{
			float x = Random.Range(m_v3SpaceShipActualPosition.x + 3, m_v3SpaceShipActualPosition.x - 3);
			float y = Random.Range(m_v3SpaceShipActualPosition.y + 3, m_v3SpaceShipActualPosition.y - 3);

			m_ptrSpaceShip.transform.position = new Vector3(x, y, m_v3SpaceShipActualPosition.z);			
		}
	}

	void DisableShake()
	{
		// Runs once after the one-second window ends, clearing the flag and snapping the ship back
		// to its resting position.
		if(m_bEnableShake && Time.time > (m_fShakeStartTime + 1) )
		{
			m_bEnableShake = false;
			m_ptrSpaceShip.transform.position = m_v3SpaceShipActualPosition;
		}
	}

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_COMET_COLLIDED, this);
    	EventHandler.SharedInstance().AddListener(EventId.EVENT_MINIGAME_START, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_COMET_COLLIDED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MINIGAME_START, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_MINIGAME_START:
			m_v3SpaceShipActualPosition = m_ptrSpaceShip.transform.position;			
			break;

			case EventId.EVENT_COMET_COLLIDED:
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Asteroid_Sequence_Shield_Collision, 1, false, 1, -1);
			m_bEnableShake = true;	
			GenerateEmptySpaceShip();						
			// The window's start is set after the ghost ship spawns; a second collision during a
			// shake restarts the full second.
			m_fShakeStartTime = Time.time;
			break;
		}
	}
}
