/*
 * Draws one laser shot as a LineRenderer whose far end travels from a spawn point to an asteroid
 * or comet. The constructor plays the fire sound, builds the line under the given parent and shows
 * a muzzle effect. LaserManager calls Update each frame, and Update moves the beam's end toward
 * the target's current position. Within MIN_DISTANCE, the tap count chooses between a hit effect
 * and EVENT_DESTROY_ASTEROID, and EVENT_DESTROY_LASER asks LaserManager to remove the shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Laser  
{
	private const float 	MIN_DISTANCE 		 = 0.5f;
	private const float		DEPTH 				 = -10;

	private readonly Vector2	originPos;
	
	private readonly Transform					   	m_trAsteroid;
	/// <summary>
	/// Captured once in the constructor, so the hit effect appears where the target stood when the
	/// shot was fired.
	/// </summary>
	private readonly Vector2						    targetPos;	
	private Vector2 								movingPos;				

	private GameObject 								m_ptrILineObject;
	private LineRenderer 							m_ptrLine;
	private bool 									m_bIsTargetReached = false;

	private List<string>							m_pszShootingEffect;


	public Laser(Vector3 startPos, Transform asteroid, Transform laserParent)
	{
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_TNGPhaserFire,  1 , false, 1, -1);

		m_trAsteroid    = asteroid;
		originPos  	    = new Vector2(startPos.x, startPos.y);
		targetPos	    = new Vector2(asteroid.position.x, asteroid.position.y);

		SetLineRendererValues(laserParent);

		m_pszShootingEffect = new List<string>();	
		m_pszShootingEffect.Add("MiniGame/Prefabs/Blast/SmallShootingEffect");
		m_pszShootingEffect.Add("MiniGame/Prefabs/Blast/ShootingEffect");

		GenerateShootingEffect(startPos, 0.2f);
	}

	private void SetLineRendererValues(Transform parent)
	{
		m_ptrILineObject	 	= new GameObject("Laser");
		m_ptrILineObject.transform.position = new Vector3(0, 0, DEPTH);
		m_ptrILineObject.transform.parent = parent;

		m_ptrLine 				= m_ptrILineObject.AddComponent<LineRenderer>();

		Material myMaterial 	= Resources.Load<Material>("MiniGame/Images/Materials/LaserBeam");
		m_ptrLine.material 		= myMaterial;
				
		// Colors
		var c 					= new Color32(255, 218, 218, 255);
		m_ptrLine.SetColors(c, c);
		
		// Width
		m_ptrLine.SetWidth(20, 20);
		m_ptrLine.SetPosition(0, originPos);
		// movingPos is the travelling end of the beam; it starts at the origin so the line grows
		// out from zero length.
		movingPos 				= originPos;
	}

	public void Update()
	{
		if(m_ptrILineObject != null)
		{
			MoveLaserTargetPosition();
		}
	}

	public void Destroy()
	{
		if(m_ptrILineObject != null)
		{		
			GameObject.Destroy(m_ptrILineObject);
		}
		
		m_pszShootingEffect = null;
	}

	private void MoveLaserTargetPosition()
	{
		// Find out the targetPos is close to asteroid.
		Vector2 asteroidPos = new Vector2(m_trAsteroid.position.x, m_trAsteroid.position.y);
		// LaserTargetPosition advances movingPos on every call, and it is called here and again
		// below, so the end steps twice per frame at up to 1000 units per second each time.
		float distance 		= Vector2.Distance(asteroidPos, LaserTargetPosition());

		if(distance <= MIN_DISTANCE )
		{
			// These raise events while LaserManager is looping over its lasers; the manager only
			// queues the removal, so the line end is still set below.
			GenerateShootingEffectAtAsteroidPosition();
			DisableLaser();
		}
		
		Vector2 newPos 			= LaserTargetPosition();
		Vector3 endpos 			= new Vector3(newPos.x, newPos.y, DEPTH);
		m_ptrLine.SetPosition(1, endpos);
	}
	
	private void GenerateShootingEffect(Vector3 pos, float destroyTime = 0.2f)
	{
         SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Asteroid_Sequence_Asteroid_Explode_1,  1 , false, 0, 0);

		GameObject shootingEffect 		 = Utility.instantiateGameObjectFormBundle(null, m_pszShootingEffect[0]);
		pos.z							 = -2;

		shootingEffect.transform.position= pos;

		GameObject.Destroy(shootingEffect, destroyTime);
	}

	private Vector2 LaserTargetPosition()
	{
		Vector2 asteroid = new Vector2(m_trAsteroid.position.x, m_trAsteroid.position.y);
		movingPos = Vector2.MoveTowards(movingPos, asteroid, Time.deltaTime * 1000);
		return movingPos;
	}

	private void GenerateShootingEffectAtAsteroidPosition()
	{
		int touchedCount = AsteroidManager.SharedInstance().GetAsteroidTouchCount(m_trAsteroid.name);

		// If AsteroidManager needs three touches and the target has three taps recorded, the
		// destroy event fires; with two taps only a small effect plays.
		if(GetNoOfTap(m_trAsteroid) >= touchedCount)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_ASTEROID, m_trAsteroid);
		}
		else
			GenerateShootingEffect(targetPos, 0.1f);
	}

	private int		GetNoOfTap(Transform curAsteroid)
	{
		int tapCount = 0;

		// The counter is chosen by the target's tag: Comet-tagged targets use Comet's counter, and
		// anything else must carry an Asteroid.
		if(m_trAsteroid.tag == "Comet")
		{
			tapCount = curAsteroid.GetComponent<Comet>().GetNoOfTap();
		}
		else
		{
			tapCount = curAsteroid.GetComponent<Asteroid>().GetNoOfTap();
		}

		return tapCount;
	}
	
	private void DisableLaser()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_LASER , this);
	}
}
