/*
 * Runs the cube-collecting part of a challenge game. Once started, it spawns a white cube every
 * 1.5 s in the middle band of the screen, jitters each new cube for two seconds, and counts the
 * cubes the player taps. Taps raise the remaining-cube count shown in a UI label, and a cubes-used
 * event lowers it. Each frame, four buttons are tinted enabled or disabled depending on whether
 * that count reaches each button's required amount. Construction finds the UI and registers for
 * touch, start, exit and cubes-used events, Update does nothing before the start event, and
 * Destroy removes the cubes and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

public class WhiteCubes : IEventListener
{
	/// <summary>
	/// Set by a touch-start event and cleared by the next CheckTouch, so each touch is tested at
	/// most once.
	/// </summary>
	bool m_bTap;
	bool m_bGameStarted;
	GameObject m_ptrWhiteCubeParent;
	
	System.Random sysRand;	
	float m_fNextSpawnTime;
	float m_fNextMoveTime;
		
	/// <summary>
	/// Parallel to m_ptrCube, where index i in both lists refers to the same cube. Entries are
	/// never removed, so destroyed cubes stay in the list and MoveWhiteCubes skips them.
	/// </summary>
	List<float> m_pszCubeGenerationTime;
	List<GameObject> m_ptrCube;
	int m_iNoOfCubeSpawned;
	int m_iNoOfCubeDestroyed;
	int m_iNoOfRemainingCubes;
	/// <summary>
	/// Required counts for buttons 1 and 2 are parsed once in SetButtons; those for buttons 3 and 4
	/// are re-read every frame while those buttons are active.
	/// </summary>
	int m_iNoOfCubeForButton1;
	int m_iNoOfCubeForButton2;
	int m_iNoOfCubeForButton3;
	int m_iNoOfCubeForButton4;

	GameObject m_ptrGameUi;
	GameObject m_ptrCubeCount;
	
	GameObject m_ptrButton1;
	GameObject m_ptrButton2;
	GameObject m_ptrButton3;
	GameObject m_ptrButton4;
	GameObject m_ptrButton;

	GameObject m_ptrButton3CubeRequired;
	GameObject m_ptrButton4CubeRequired;

	/// <summary>
	/// Both are replaced in SetButtons with colours read from the UI.
	/// </summary>
	Color buttonEnableColor = new Color(1, 142f, 171f);
	Color buttonDisableColor = new Color(66f, 88f, 100f);
	Color defaultCol;

	RaycastHit hit;

	public WhiteCubes(GameObject parent)
	{		
		Init(parent);
		RegisterEvents();
	}

	void Init(GameObject parent)
	{
		m_ptrWhiteCubeParent = new GameObject("WhiteCubesParent");
		// Cubes hang under the caller's object, so destroying that object also removes them.
		m_ptrWhiteCubeParent.transform.parent = parent.transform;		
		m_pszCubeGenerationTime = new List<float>();		
		m_ptrCube = new List<GameObject>();
		sysRand = new System.Random();

		SetButtons();
	}
	
	public void Destroy()
	{		
		GameObject.Destroy(m_ptrWhiteCubeParent);
		UnRegisterEvents();
	}

	/// <summary>
	/// MoveWhiteCubes runs before GenerateWhiteCubes, so a cube spawned this frame is first moved
	/// on a later tick.
	/// </summary>
	public void Update()
	{
		if(!m_bGameStarted)
		{			
			return;
		}

		if(m_ptrWhiteCubeParent != null)
		{
			MoveWhiteCubes();
			GenerateWhiteCubes();		
		}		
		CheckTouch();
		CheckButtonsForColor();
	}

	void SetButtons()
	{
		m_ptrGameUi = GameObject.Find("GameUI");
		m_ptrCubeCount = m_ptrGameUi.transform.FindChild("Camera/Anchor/ChallengePanel/Anchor - Bottom/Panel/BGone/CubeCount").gameObject;
		m_ptrButton1 = m_ptrGameUi.transform.FindChild("Camera/Anchor/ChallengePanel/Anchor - Bottom/Panel/Button1").gameObject;
		m_ptrButton2 = m_ptrGameUi.transform.FindChild("Camera/Anchor/ChallengePanel/Anchor - Bottom/Panel/Button2").gameObject;
		m_ptrButton3 = m_ptrGameUi.transform.FindChild("Camera/Anchor/ChallengePanel/Anchor - Bottom/Panel/Button3").gameObject;
		m_ptrButton4 = m_ptrGameUi.transform.FindChild("Camera/Anchor/ChallengePanel/Anchor - Bottom/Panel/Button4").gameObject;
		m_ptrButton = m_ptrGameUi.transform.FindChild("Camera/Anchor/ChallengePanel/Anchor - Bottom/Panel/BGfive").gameObject;

		// The enabled tint comes from the BGfive sprite, and the disabled tint is whatever Button1
		// shows at setup.
		buttonEnableColor = m_ptrButton.GetComponent<UISprite>().color;
		buttonDisableColor = m_ptrButton1.GetComponent<UISprite>().color;

		// int.Parse throws if a label is not a whole number; these two reads have no try block,
		// unlike the per-frame reads for buttons 3 and 4.
		m_iNoOfCubeForButton1 = int.Parse(m_ptrButton1.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text);
		m_iNoOfCubeForButton2 = int.Parse(m_ptrButton2.transform.FindChild("lbl_CubeRequired").GetComponent<UILabel>().text);
		
		// The button is briefly activated around the lookup and then deactivated again, so its
		// visible state is unchanged.
		if(!m_ptrButton3.activeSelf)
		{
			m_ptrButton3.SetActive(true);
			m_ptrButton3CubeRequired = m_ptrButton3.transform.FindChild("lbl_CubeRequired").gameObject;
			m_ptrButton3.SetActive(false);
		}
		else
			m_ptrButton3CubeRequired = m_ptrButton3.transform.FindChild("lbl_CubeRequired").gameObject;

		if(!m_ptrButton4.activeSelf)
		{
			m_ptrButton4.SetActive(true);
			m_ptrButton4CubeRequired = m_ptrButton4.transform.FindChild("lbl_CubeRequired").gameObject;
			m_ptrButton4.SetActive(false);
		}
		else
			m_ptrButton4CubeRequired = m_ptrButton4.transform.FindChild("lbl_CubeRequired").gameObject;
	}


	void CheckButtonsForColor()
	{
		// Enabled when the count reaches the requirement. Otherwise the button is repainted only
		// if it currently shows the enabled tint, and any other colour is left alone. Example: if
		// 5 are required and 4 remain, an enabled button turns disabled.
		if(m_iNoOfRemainingCubes >= m_iNoOfCubeForButton1)
			m_ptrButton1.GetComponent<UISprite>().color = buttonEnableColor;
		else if(m_ptrButton1.GetComponent<UISprite>().color == buttonEnableColor)
			m_ptrButton1.GetComponent<UISprite>().color = buttonDisableColor;

		if(m_iNoOfRemainingCubes >= m_iNoOfCubeForButton2)
			m_ptrButton2.GetComponent<UISprite>().color = buttonEnableColor;
		else if(m_ptrButton2.GetComponent<UISprite>().color == buttonEnableColor)
			m_ptrButton2.GetComponent<UISprite>().color = buttonDisableColor;

		if(m_ptrButton3.activeSelf)
		{
			// A failed parse keeps the previous value, which starts at 0, and any count of 0 or
			// more meets that.
			try{m_iNoOfCubeForButton3 = int.Parse(m_ptrButton3CubeRequired.GetComponent<UILabel>().text);
			}
			catch(System.Exception)	{}

			if(m_iNoOfRemainingCubes >= m_iNoOfCubeForButton3)
				m_ptrButton3.GetComponent<UISprite>().color = buttonEnableColor;
			else if(m_ptrButton3.GetComponent<UISprite>().color == buttonEnableColor)
				m_ptrButton3.GetComponent<UISprite>().color = buttonDisableColor;
		}

		if(m_ptrButton4.activeSelf)
		{
			try{m_iNoOfCubeForButton4 = int.Parse(m_ptrButton4CubeRequired.GetComponent<UILabel>().text);
			}
			catch(System.Exception)	{}

			if(m_iNoOfRemainingCubes >= m_iNoOfCubeForButton4)
				m_ptrButton4.GetComponent<UISprite>().color = buttonEnableColor;
			else if(m_ptrButton4.GetComponent<UISprite>().color == buttonEnableColor)
				m_ptrButton4.GetComponent<UISprite>().color = buttonDisableColor;
		}
	}
	  
	void GenerateWhiteCubes()
	{		
		// m_fNextSpawnTime starts at 0, so the first cube spawns on the first frame after the game
		// starts.
		if(Time.time < m_fNextSpawnTime)
		{
			return;
		}

		m_fNextSpawnTime = Time.time + 1.5f;		
		GameObject cube = Utility.instantiateGameObjectFormBundle(null, "GamePlay/Prefabs/ChallengeGamePrefabs/WhiteCubes");		
		cube.transform.parent = m_ptrWhiteCubeParent.transform;
		cube.transform.position = GetSpawnPosition();		

		// Recorded at the same index as the cube, and MoveWhiteCubes relies on that pairing.
		m_pszCubeGenerationTime.Add(Time.time);
		m_ptrCube.Add(cube);
		
		m_iNoOfCubeSpawned++;
	}	

	Vector3 GetSpawnPosition()
	{
		// The vertical range is 20% to 80% of screen height; on a 1000 px screen that is pixel
		// rows 200 to 800, converted to world y.
		float positionY = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, Camera.main.pixelHeight - 	(0.2f * Camera.main.pixelHeight), 0)).y;
		float leftPositionY = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0 + (0.2f * Camera.main.pixelHeight) , 0)).y;

		float positionX = CurrentObject.GetWorldPosForScreenPoint(new Vector3(Camera.main.pixelWidth, 0, 0)).x;
		float leftPositionX = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0)).x;

		// System.Random.Next excludes its upper bound and takes ints, so spawn coordinates are
		// whole world units.
		int spawnPostionX = sysRand.Next((int)leftPositionX, (int)positionX);
		int spawnPostionY = sysRand.Next((int)leftPositionY, (int)positionY);
		int spawnPostionZ = -10;
		
		Vector3 spawnPosition = new Vector3(spawnPostionX, spawnPostionY, spawnPostionZ);
	
		return spawnPosition;
	}

	void MoveWhiteCubes()
	{	
		if(Time.time < m_fNextMoveTime)
		{
			return;
		}

		// Cubes move in steps every 0.2 s rather than every frame.
		m_fNextMoveTime = Time.time + 0.2f;
		if(m_ptrWhiteCubeParent.transform.childCount > 0)
		{
			for(int iChild = 0 ; iChild < m_ptrCube.Count ; ++iChild)				
			{
				if(!m_ptrCube[iChild])
				 continue;

				Transform curCube = m_ptrCube[iChild].transform;
				Vector3 maxSpawnPos = curCube.position;
				// The allowed area is recomputed for each cube: 10% to 90% of the width and 20% to
				// 80% of the height.
				float positionY = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, Camera.main.pixelHeight - (0.2f * Camera.main.pixelHeight), 0)).y;
				float leftPositionY = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0 + (0.2f * Camera.main.pixelHeight) , 0)).y;
				float positionX = CurrentObject.GetWorldPosForScreenPoint(new Vector3(Camera.main.pixelWidth - (0.1f * Camera.main.pixelWidth), 0, 0)).x;
				float leftPositionX = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0 + (0.1f * Camera.main.pixelWidth), 0, 0)).x;

				// Only cubes younger than two seconds jitter; older cubes stay where they last
				// landed.
				if(m_pszCubeGenerationTime[iChild] + 2.0f > Time.time)
				{
					// Each axis steps by -50 to +49 units. Example: a cube at x=300 with a right
					// bound of 320 that draws 340 keeps x=300 for this step.
					float minPositionX = sysRand.Next((int)maxSpawnPos.x - 50, (int)maxSpawnPos.x + 50);
					if(minPositionX < leftPositionX || minPositionX > positionX)
						minPositionX = maxSpawnPos.x;

					float minPositionY = sysRand.Next((int)maxSpawnPos.y - 50, (int)maxSpawnPos.y + 50);
					if(minPositionY < leftPositionY || minPositionY > positionY)
						minPositionY = maxSpawnPos.y;

					curCube.position = new Vector3(minPositionX, minPositionY, -10);
				}
			}
		}
	}

	void CheckTouch()
	{
		if(m_bTap)
		{			
			Ray ray;
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);			
			// Only the first collider hit within 2000 units counts, and it must carry the
			// WhiteCube tag.
			if (Physics.Raycast(ray, out hit, 2000f)) //USING 2000F AS OBJECT IS FAR
			{
				GameObject cube = hit.transform.gameObject;
				if(cube.tag == "WhiteCube")
				{
					// The cube's position is sent before it is destroyed below.
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_WHITE_CUBE_DESTROYED, cube.transform.position);
					m_iNoOfCubeDestroyed++;
					m_iNoOfRemainingCubes++;
					m_ptrCubeCount.GetComponent<UILabel>().text = string.Empty + m_iNoOfRemainingCubes;
					GameObject.Destroy(cube);
				}
			}
			// Cleared whether or not anything was hit.
			m_bTap = false;
		}
	}	

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START, this);		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_GAME_STARTED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_CUBESUSED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_EXIT, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_GAME_STARTED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_CUBESUSED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_EXIT, this);
	}
	
	public void Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_TOUCH_START:
				m_bTap = true;
				break;

			case EventId.EVENT_CHALLENGE_GAME_STARTED:
				m_bGameStarted = true;
				break;

			case EventId.EVENT_CHALLENGE_EXIT:
				// Stops spawning, moving and tap checks, but existing cubes and counts stay.
				m_bGameStarted = false;
				break;

			case EventId.EVENT_CHALLENGE_CUBESUSED:
				// The event data must be a boxed int, or this cast throws.
				int noOfCubesUsed = (int)data;
				m_iNoOfRemainingCubes -= noOfCubesUsed;
				m_ptrCubeCount.GetComponent<UILabel>().text = string.Empty + m_iNoOfRemainingCubes;
				break;
		}
	}
}
