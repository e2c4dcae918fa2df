/*
 * Builds a starfield of 25 randomly chosen star prefabs on a jittered 5x5 grid over the screen,
 * all parented under one "stars" object. Each frame it scrolls them left and wraps any star that
 * passes the left screen edge back to the right edge at a random height. Construction does all the
 * spawning, Update must run every frame to scroll, and Destroy removes the parent and with it
 * every star. The event callback accepts only the application-start event and takes no action for
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarManager : IEventListener
{
	GameObject m_ptrStars;	
	/// <summary>
	/// Prefab paths; one is picked at random for each spawned star.
	/// </summary>
	List<string> m_pszStars;
	
	public StarManager()
	{		
		if( m_ptrStars != null)
		{
			return;
		}
		m_ptrStars = new GameObject("stars");		
		InitializeStars();
		GenerateStars();
	}
	

	void InitializeStars()
	{
		m_pszStars = new List<string>();
		m_pszStars.Add("Prefabs/Stars/Star_Blue");
		m_pszStars.Add("Prefabs/Stars/Star_BlueGlow");
		m_pszStars.Add("Prefabs/Stars/Star_Brinjal");
		m_pszStars.Add("Prefabs/Stars/Star_cyan");
		m_pszStars.Add("Prefabs/Stars/Star_DarkGrey");
		m_pszStars.Add("Prefabs/Stars/Star_DarkRed");
		m_pszStars.Add("Prefabs/Stars/Star_green");
		m_pszStars.Add("Prefabs/Stars/Star_Grey");
		m_pszStars.Add("Prefabs/Stars/Star_LightBrinjal");
		m_pszStars.Add("Prefabs/Stars/Star_LightGrey");
		m_pszStars.Add("Prefabs/Stars/Star_LightYellow");
		m_pszStars.Add("Prefabs/Stars/Star_MediumBigYellow");
		m_pszStars.Add("Prefabs/Stars/Star_MediumYellow");
		m_pszStars.Add("Prefabs/Stars/Star_OrangeGlow");
		m_pszStars.Add("Prefabs/Stars/Star_RectDarkGrey");
		m_pszStars.Add("Prefabs/Stars/Star_RectDarkGrey 1");
		m_pszStars.Add("Prefabs/Stars/Star_RedGlow");
		m_pszStars.Add("Prefabs/Stars/Star_SkyBlue");
		m_pszStars.Add("Prefabs/Stars/Star_SmallYellow");
	}

	public void Destroy()
	{
		GameObject.Destroy(m_ptrStars);
	}
	
	public void Update()
	{		
		TranslateStars();
	}

	void GenerateStars()
	{
		for(int i= 1; i <= 5; ++i)
		{
			// i runs from 1 to 5, so rows sit at 20%, 40% … 100% of the pixel height; at 1080 px
			// that is 216, 432, 648, 864 and 1080, each jittered by up to 50 px.
			float screenY = (Camera.main.pixelHeight * (0.2f * i));
			for(int j= 1; j <= 5; ++j)
			{
				float screenX = (Camera.main.pixelWidth * (0.2f * j));

				float randomX = Random.Range(screenX - 50, screenX + 50);
				float randomY = Random.Range(screenY - 50, screenY + 50);
				
				Vector3 spawnPosition = CurrentObject.GetWorldPosForScreenPoint(new Vector3(randomX, randomY, 0));
				// Depth is forced to 50, replacing whatever z the screen-to-world conversion
				// returned.
				spawnPosition.z = 50;
				
				// The integer overload of Random.Range excludes the maximum, so the index stays
				// within 0 to Count-1.
				int randStarIndex = Random.Range(0, m_pszStars.Count);
				GameObject star = Utility.instantiateGameObjectFormBundle(BundleDownloader.BUNDLEID.MINIGAME_PREFAB, m_pszStars[randStarIndex]);

				star.transform.position = spawnPosition;
				star.transform.parent = m_ptrStars.transform; 
			}
		}
	}

	/// <summary>
	/// Returns the right screen edge's world x with a random y between the bottom and top edges,
	/// keeping the star's own z.
	/// </summary>
	public Vector3 GetRandomPos(Vector3 starCurPos)
	{
		float positionY = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, Camera.main.pixelHeight, 0)).y;
		float leftPositionY = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0)).y;
		float positionX = CurrentObject.GetWorldPosForScreenPoint(new Vector3(Camera.main.pixelWidth, 0, 0)).x;
		float newY = Random.Range(leftPositionY, positionY);		
	
		return new Vector3(positionX, newY, starCurPos.z);
	}

	void TranslateStars()
	{
		for(int i = 0; i < m_ptrStars.transform.childCount; ++i)
		{
			Vector3 starCurPos = m_ptrStars.transform.GetChild(i).position;
			float leftPositionX = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0)).x;			
			
			// The left edge is recomputed for every star, so wrapping follows the current camera
			// view.
			if(starCurPos.x <= leftPositionX)
			{				
				starCurPos = GetRandomPos(starCurPos);				
			}		

			// Speed is 150 world units per second regardless of frame rate; a star that has just
			// wrapped also takes this step in the same frame.
			starCurPos.x -= 150 * Time.deltaTime;	
			m_ptrStars.transform.GetChild(i).position = starCurPos;
		}
	}

	public void RegisterEvents()
	{		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_START, this);			
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_START, this);	
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_APPLICATION_START:
			break;			
		}	
	}
}
