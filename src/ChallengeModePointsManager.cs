/*
 * Shows a floating point marker wherever a white cube is destroyed. The constructor creates a
 * PointsParent object and subscribes to EVENT_WHITE_CUBE_DESTROYED. Each event spawns a Point
 * prefab at the Vector3 it carries, parents it under PointsParent and destroys it after one
 * second. This is not a MonoBehaviour, so its owner must call Update each frame and Destroy when
 * done.
 */
using UnityEngine;

public class ChallengeModePointsManager : IEventListener 
{
	private GameObject m_ptrPointsParent; 

	public ChallengeModePointsManager()
	{
		Init();
		RegisterEvents();
	}

	void Init()
	{
		m_ptrPointsParent = new GameObject("PointsParent");
	}
	
	public void Destroy()
	{
		GameObject.Destroy(m_ptrPointsParent);
		UnRegisterEvents();
		
	}
	
	public void Update()
	{	
		MovePointsUpward();
	}
	
	void MovePointsUpward()
	{
		if(m_ptrPointsParent.transform.childCount > 0)
		{
			for(int i  = 0; i < m_ptrPointsParent.transform.childCount; ++i)
			{
				// Markers rise 100 units per second, so each climbs about 100 units during its
				// one-second life.
				m_ptrPointsParent.transform.GetChild(i).Translate(Vector3.up * Time.deltaTime * 100);
			}
		}
	}
	
	void GeneratePoint(Vector3 pos)
	{
		GameObject point = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/ChallengeGamePrefabs/Point");
		point.transform.position = pos;
		point.transform.parent = m_ptrPointsParent.transform;
		GameObject.Destroy(point, 1.0f);
	}
	
	public void RegisterEvents()
	{	
		EventHandler.SharedInstance().AddListener(EventId.EVENT_WHITE_CUBE_DESTROYED, this );
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_WHITE_CUBE_DESTROYED, this );		
	}
	
	public void Event_Handler_Callback( EventId type , object data )
	{	
	        switch(type)
		{
	        case EventId.EVENT_WHITE_CUBE_DESTROYED:
	                GeneratePoint((Vector3)data);
	        break;
	        }
	}

}
