/*
 * Owns every live Laser and spawns one each time EVENT_ASTEROID_TOUCHED delivers a target
 * Transform. Lasers that reach their target raise EVENT_DESTROY_LASER while Update is iterating
 * m_pszLaser, so the callback only queues them. After the loop, Update destroys and removes the
 * queued lasers. This is not a MonoBehaviour, so its owner must call Update each frame and call
 * Destroy to release the spawn markers, lasers and event subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserManager : IEventListener 
{

	GameObject m_ptrUpperLaserPosition;
	GameObject m_ptrLowerLaserPosition;
	AudioSource m_LaserSound;

	List<Laser> m_pszLaser;
	/// <summary>
	/// Holds the last laser queued this frame; a non-null value means m_pszLaserToRemove has
	/// entries to process.
	/// </summary>
	Laser		m_ptrILaserToRemove;
	List<Laser> m_pszLaserToRemove;

	public LaserManager()
	{
		Init();
		RegisterEvents();
	}

	void Init()
	{
		m_pszLaser = new List<Laser>();
		m_pszLaserToRemove = new List<Laser>();

		m_ptrUpperLaserPosition = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/LaserSpawnAbovePoint");
		m_ptrLowerLaserPosition = Utility.instantiateGameObjectFormBundle(null, "MiniGame/Prefabs/SpaceShip/LaserSpawnBelowPoint");
	}

	public void Destroy()
	{
		GameObject.Destroy(m_ptrLowerLaserPosition);
		GameObject.Destroy(m_ptrUpperLaserPosition);

		foreach(Laser curLaser in m_pszLaser)
		{
			curLaser.Destroy();
		}

		m_pszLaser = null;

		UnRegisterEvents();
	}

	public void Update()
	{
		// Removing from m_pszLaser inside this foreach would throw, which is why removal waits for
		// the block below.
		foreach(Laser curLaser in m_pszLaser)
		{
			curLaser.Update();
		}

		// Every laser that raised the destroy event is removed here, then the pending list is cleared.
		if(m_ptrILaserToRemove != null)
		{
			foreach(Laser laserToRemove in m_pszLaserToRemove)
			{
				laserToRemove.Destroy();
				m_pszLaser.Remove(laserToRemove);
			}
			m_pszLaserToRemove.Clear();
			m_ptrILaserToRemove = null;
		}
	}

	void GenerateLaser(Transform asteroid)
	{
		Vector3 spawnPosition 	= Vector3.zero;
		Transform laserParent	= null;
	

		// Targets above y 0 fire from the upper spawn point; targets at exactly 0 or below use the
		// lower one.
		if(asteroid.position.y > 0)
		{
			spawnPosition = m_ptrUpperLaserPosition.transform.position;
			laserParent   = m_ptrUpperLaserPosition.transform;
		}	
		else
		{
			spawnPosition = m_ptrLowerLaserPosition.transform.position;
			laserParent   = m_ptrLowerLaserPosition.transform;
		}

		Laser newLaser = new Laser(spawnPosition, asteroid, laserParent);
		m_pszLaser.Add(newLaser);
	}
		
	public void RegisterEvents()
	{	
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ASTEROID_TOUCHED, this );		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_LASER, this );		
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ASTEROID_TOUCHED, this );		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_LASER, this );	
	}
	
	public void Event_Handler_Callback( EventId type , object data )
	{	
		switch(type)
		{
		case EventId.EVENT_ASTEROID_TOUCHED:
			GenerateLaser((Transform)data);
			break;
		case EventId.EVENT_DESTROY_LASER:
			m_ptrILaserToRemove = (Laser)data;
			m_pszLaserToRemove.Add(m_ptrILaserToRemove);
			break;
		}
	}
}
