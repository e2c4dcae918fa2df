/*
 * Runs the asteroid mini-game: Init builds spawn tables from the MiniGame records in entity group
 * "oc103", and Update then spawns, moves and culls asteroids each frame. Spawning rolls once per
 * 1.5 seconds for each spawning-rate group, picks a code from that group and instantiates a prefab
 * just past the right screen edge. Taps, comet collisions and destroy requests arrive through the
 * event system and turn into tap counts, blast effects and reward events. Init must run before
 * Update, and Destroy tears everything down and unregisters the listeners.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AsteroidManager : IEventListener
{
		public AsteroidManager ()
		{
		}
	
		#region VARIABLES
	
		const string COMET1 = "o1536";
		const string COMET2 = "o1537";
		const string COMET3 = "o1676";
		/// <summary>
		/// Multiplies every per-code speed in MoveAsteroids.
		/// </summary>
		int m_iAsteroidSpeedOffset = 5;//default base is 5
		/// <summary>
		/// Static, so it keeps counting across Init/Destroy cycles; MoveAsteroids increments it for
		/// each child removed past the left edge.
		/// </summary>
		public static int m_iDestroyedPirateCount = 0;
	
		List<GameObject> m_pszAsteroid; 
		bool m_IsInitialized = false;
		/// <summary>
		/// Parent for spawned non-comet objects and all blast effects; destroying it in Destroy
		/// takes its children with it.
		/// </summary>
		GameObject m_ptrAsteroids;//parent game object
		GameObject m_ptrComets;
		Vector3 MultiTouchPos;
		Vector3 m_v3CometInitialPos;
		System.Random sysRand ;
		 
		//the new way
		List<MiniGame> m_structMinigame;
		static AsteroidManager m_instance;
		/// <summary>
		/// Time.time at which the next spawn roll is due; starting at zero makes the first Update
		/// roll at once.
		/// </summary>
		float m_fGenerateTime_Asteroids;
		/// <summary>
		/// Highest spawningRate among the records; SelectRandomValue measures each rate against it.
		/// </summary>
		int maxSpawnningRate  = 0;
		float m_fTimeSinceMiniGameStarted;
		List<string>m_pszAsteroidCode;
		/// <summary>
		/// Item count per rate group, in descending rate order; the sums of earlier counts give
		/// each group's start in m_pszAsteroidCode.
		/// </summary>
		List<int>m_pszNoOfItemsOfSpawningRate;
		/// <summary>
		/// Distinct non-empty spawning rates, descending, index-aligned with m_pszInitialValue and
		/// the leading counts above.
		/// </summary>
		List<int>m_pszSpawningRateList;
		/// <summary>
		/// One random target per rate group, drawn once at Init; a spawn roll fires when it equals
		/// this value.
		/// </summary>
		List<int>m_pszInitialValue;
		int m_iNoOfTouch;
		int m_iPrevObjectInstaceId;
		GameObject m_ptrTouchedReward;
		bool m_bIsTouched;
		bool m_bIsTap;
		/// <summary>
		/// Last transform passed to OnDestroyingPerticularAsteroid, used to drop a repeated request
		/// for the same object.
		/// </summary>
		Transform m_trSavedDestroyingAsteroid = null;
		float m_fDilithiumGeneratingTime;
		float m_fPowerGeneratingTime;
		float m_fResearchGeneratingTime;
		/// <summary>
		/// Self asteroid pulled toward the spaceship trigger each frame.
		/// </summary>
		GameObject m_ptrSelfAsteroid;
		#endregion
		
		#region FUNCTIONS

		public static AsteroidManager SharedInstance ()
		{
				if (m_instance == null) {
						m_instance = new AsteroidManager ();
				}
				return m_instance;
		}
	
		public bool IsInitialized ()
		{
				return m_IsInitialized;
		}

		public void Init ()
		{
				// Sets the flag before the tables are built, so IsInitialized reports true even if
				// a later step throws.
				m_IsInitialized = true;
				sysRand = new System.Random ();

				m_ptrAsteroids = new GameObject ("Asteroids");
				m_ptrComets = new GameObject ("Comets");

				Hashtable hash = ((Hashtable)MainDriver.g_hashEntityGroups ["oc103"]) ["entities"] as Hashtable;

				m_structMinigame = new List<MiniGame> ();
		
				m_pszSpawningRateList = new List<int> ();
		
				m_pszNoOfItemsOfSpawningRate = new List<int> ();
		
				m_pszAsteroidCode = new List<string> ();
		
				m_pszInitialValue = new List<int> ();
		
				// Hashtable key order is unspecified, so the order of codes within one rate group
				// follows its enumeration.
				foreach (string key in hash.Keys) {
						Hashtable h = HashTableRetrieval.GetHashTableFromStringCode ("oc103-" + key);
						MiniGame s = new MiniGame (h);
						m_structMinigame.Add (s);
				}
		
				// Needs sysRand and m_structMinigame set above, since it draws the initial values.
				InitializeAsteroidList ();

				SetScreenPosition ();
				RegisterEvents ();
		}
			
		void SetScreenPosition ()
		{
				Const.g_v3OutOfScreenRight = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (Camera.main.pixelWidth, 0, 0));
				Const.g_v3OutOfScreenLeft = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, 0, 0));
				Const.g_v3OutOfScreenUp = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, Camera.main.pixelHeight, 0));
				Const.g_v3OutOfScreenDown = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, 0, 0));
		}

		/// <summary>
		/// After this the lists are null, so Update must not run again until Init is called.
		/// </summary>
		public void Destroy ()
		{
				UnityEngine.Object.Destroy (m_ptrAsteroids);
				UnityEngine.Object.Destroy (m_ptrComets);
				UnityEngine.Object.Destroy (m_ptrSelfAsteroid);
				UnRegisterEvents ();

				m_pszAsteroid = null;
				m_pszAsteroidCode = null;
				sysRand = null;
				m_structMinigame = null;
				m_pszNoOfItemsOfSpawningRate = null;
				m_pszSpawningRateList = null;
				m_pszInitialValue = null;
				m_IsInitialized = false;
		}

		public void Update ()
		{
				m_fTimeSinceMiniGameStarted += Time.deltaTime;

				// Rolls at most once per 1.5 seconds, however many frames pass.
				if (Time.time > m_fGenerateTime_Asteroids) {
						m_fGenerateTime_Asteroids = Time.time + 1.5f;
						GenerateAsteroids ();
				}

				MoveAsteroids ();

				SelfAsteroidMovement ();
		}

		/// <summary>
		/// Groups codes by descending spawning rate. Example with rates 3, 1, 3: the i=3 pass adds
		/// both rate-3 codes, counts [2], rates [3]; the i=2 pass finds none, so curIndex stays 1;
		/// the i=1 pass writes count 1 at index 1. The counts end as [2,1,0], with a trailing zero
		/// for the empty pass that is never read. Records with a rate of zero or below are never
		/// added, so they never spawn.
		/// </summary>
		void InitializeAsteroidList ()
		{
				maxSpawnningRate = 0;
				int curIndex = 0;
				int prevSpawningRate = 0;
				foreach (MiniGame values in m_structMinigame) {
						if (maxSpawnningRate < values.spawningRate) {
								maxSpawnningRate = values.spawningRate;
						}
				}
		
				int CurSpawnRate = maxSpawnningRate;
				// Each pass appends a zero count, but curIndex advances only after a non-empty
				// pass, so empty rates leave only trailing zeros.
				for (int i = maxSpawnningRate; i > 0; i--) {
						int noOfItems = 0;
						m_pszNoOfItemsOfSpawningRate.Add (0);
						for (int j = 0; j < m_structMinigame.Count; j++) {
								if (m_structMinigame [j].spawningRate == CurSpawnRate) { 
										noOfItems++;
										m_pszNoOfItemsOfSpawningRate [curIndex] = noOfItems;
										m_pszAsteroidCode.Add (m_structMinigame [j].code);
                                        
										// Compares with the last recorded rate so each rate enters
										// m_pszSpawningRateList and m_pszInitialValue once.
										if (prevSpawningRate != CurSpawnRate) {
												prevSpawningRate = CurSpawnRate;
												m_pszSpawningRateList.Add (CurSpawnRate);
												m_pszInitialValue.Add (SelectRandomValue (CurSpawnRate));
										}
								}
						}
						if (m_pszNoOfItemsOfSpawningRate [curIndex] > 0) {
								curIndex++;
						}
						CurSpawnRate--;
				}
		}

		/// <summary>
		/// Gets the initial asteroid touching count.
		/// </summary>
		/// <returns>The asteroid touch count.</returns>
		/// <param name="asteroidCode">Asteroid code from spreadsheet.</param>
		public int GetAsteroidTouchCount (string asteroidCode)
		{
				foreach (MiniGame values in m_structMinigame) {
						if (values.code == asteroidCode)
								return values.hitPoint;
				} 
				return 0;
		}
	
		/// <summary>
		/// Gets the asteroid speed.
		/// </summary>
		/// <returns>The asteroid speed.</returns>
		/// <param name="asteroidCode">asteroid code from spreadsheet.</param>
		int GetAsteroidSpeed (string asteroidCode)
		{
				foreach (MiniGame values in m_structMinigame) {
						if (values.code == asteroidCode)
								return values.speed;
				}
				/* cant return null so return error value */
				return 0;
		}

		string GetAsteroidName (string asteroidCode)
		{
				foreach (MiniGame values in m_structMinigame) {
						if (values.code == asteroidCode)
								return values.objectType;
				}
				/* cant return null so return error value */
				return string.Empty;
		}

		void GenerateAsteroids ()
		{
				// Each rate group rolls independently, so several groups can spawn on the same
				// tick.
				for (int i = 0; i < m_pszSpawningRateList.Count; i++) {
						int spawningRate = m_pszSpawningRateList [i];
						/*to generate the correct combinations*/
						if (SelectRandomValue (spawningRate) == m_pszInitialValue [i]) {
								SpawnAsteroidOfSpawnrateType (spawningRate, i);
						}
				}
		}

		/// <summary>
		/// Next excludes its upper bound, so the result lies in 1 .. big-1. With max 3: rate 3
		/// gives big 6, values 1-5, a 1-in-5 match per tick; rate 1 gives big 12, values 1-11, a
		/// 1-in-11 match. Higher rates therefore spawn more often.
		/// </summary>
		int SelectRandomValue (int spawnRate)
		{
				int bigRandomValue = (maxSpawnningRate - spawnRate + 2) * 3;
				int randomValue = sysRand.Next (1, bigRandomValue);
				return randomValue;
		}

		void SpawnAsteroidOfSpawnrateType (int spawnRate, int curIndex)
		{
				// Sums the counts of earlier groups. With counts [2,1] and curIndex 1, StartIndex
				// is 2 and EndIndex 3, so code index 2 is chosen.
				int StartIndex = 0;
				for (int i = 0; i < curIndex; i++) {
						StartIndex += m_pszNoOfItemsOfSpawningRate [i];
				}  
				int EndIndex = StartIndex + m_pszNoOfItemsOfSpawningRate [curIndex];
				int RandomIndex = sysRand.Next (StartIndex, EndIndex);
				string astroidCode = m_pszAsteroidCode [RandomIndex];

				string objectType = GetAsteroidName (astroidCode);

				// Rare objects spawn only while MiniGameManager.CanGenerateLithium is set, and
				// clear it, so one spawns per enable. The suffix 1-11 picks among prefabs
				// rare1..rare11.
				if (objectType == "rare") {
						if (!MiniGameManager.CanGenerateLithium)
								return;
						objectType += sysRand.Next (1, 12);
			
						MiniGameManager.CanGenerateLithium = false;
				} else if (objectType == "comet") {
						// Picks prefab comet1 or comet2.
						objectType += sysRand.Next (1, 3);
				}
			

				// If loading or instantiating throws, the exception is swallowed and nothing
				// spawns this tick.
				try {
						GameObject gmAsteroid = GameObject.Instantiate (Resources.Load ("MiniGame/Prefabs/Asteroids/" + objectType)) as GameObject;

						if (objectType.Contains ("comet")) {
								// Comets go under their own parent, so MoveAsteroids does not move
								// or cull them.
								gmAsteroid.transform.parent = m_ptrComets.transform;
								SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Comet_Approaching, 1F, false, 1, -1);
						} else {
								gmAsteroid.transform.parent = m_ptrAsteroids.transform;
						}

						gmAsteroid.transform.position = GetPosition ();
						// The name is set to the code, as later lookups (speed, reward) search by
						// name.
						gmAsteroid.name = astroidCode;

				} catch (Exception) {
				}
		}

		/// <summary>
		/// Spawns 50 units past the right edge, at a random height between 5% and 88% of screen
		/// height, inset by 70 units at both ends.
		/// </summary>
		Vector3 GetPosition ()
		{
				float maxYPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, Camera.main.pixelHeight - Camera.main.pixelHeight * 0.12f, 0)).y;
				float minYPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, Camera.main.pixelHeight * 0.05f, 0)).y;
				float maxXPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (Camera.main.pixelWidth, 0, 0)).x;
				float minXPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, 0, 0)).x;
				float randomYpos = UnityEngine.Random.Range (minYPos + 70, maxYPos - 70);
				Vector3 AsteroidPosition = new Vector3 (maxXPos + 50, randomYpos, 0);
		
				return AsteroidPosition;
		}

		string GetPathType (string asteroidCode)
		{
				foreach (MiniGame values in m_structMinigame) {
						if (values.code == asteroidCode)
								return values.pathType;
				}
				return string.Empty;
		}

		void MoveAsteroids ()
		{
				float maxYPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, Camera.main.pixelHeight, 0)).y;
				float minYPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, 0, 0)).y;
				float maxXPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (Camera.main.pixelWidth, 0, 0)).x;
				// Culling line sits 500 units left of the screen, so objects leave view before
				// removal.
				float minXPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, 0, 0)).x - 500;
		
				Vector3 ShipPos = CurrentObject.GetWorldPosForScreenPoint (new Vector3 (0, 0, 0));

				// Object.Destroy is deferred to frame end, so childCount and the indices stay
				// stable during this loop.
				for (int i = 0; i < m_ptrAsteroids.transform.childCount; i++) {
						Transform t = m_ptrAsteroids.transform.GetChild (i);

						// Uses half the local x scale to remove an object only once its right side
						// passes the line.
						if (t.position.x < minXPos + t.localScale.x / 2) {
								UnityEngine.Object.Destroy (t.gameObject);
								m_iDestroyedPirateCount++;
                    AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.MINIGAME,Achievements.ACHIEVEMENT_SUB_TYPE.DESTROY,Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN,null);

						} else if (t.name.Contains ("Pirate") && t.GetComponent < SpriteRenderer> ().enabled == true) {
								// Moves at code speed times m_iAsteroidSpeedOffset per second; a
								// child whose name matches no code gets speed 0 and does not move.
								t.Translate (Vector3.left * GetAsteroidSpeed (t.name) * m_iAsteroidSpeedOffset * Time.deltaTime, Space.World);	
						} else {
								t.Translate (Vector3.left * GetAsteroidSpeed (t.name) * m_iAsteroidSpeedOffset * Time.deltaTime, Space.World);
						}

				}
		}
	
		/// <summary>
		/// Uses the recurringIncome of the first cost entry; an unknown code falls back to the
		/// first record's first cost.
		/// </summary>
		Cost RewardSelection (string asteroidCode)
		{
				foreach (MiniGame values in m_structMinigame) {
						if (values.code == asteroidCode) {
								MiniGame.MiniGameCost min = values.miniGamecost [0];
								return min.recurringIncome; 
						}
				}
				return m_structMinigame [0].miniGamecost [0].recurringIncome;
		}
	
		void OnDestroyingPerticularAsteroid (Transform destroyingObject)
		{
				// Only the last transform is remembered, so an object is processed again if
				// another one was destroyed in between.
				if (destroyingObject == m_trSavedDestroyingAsteroid) {
						return;
				}
				m_trSavedDestroyingAsteroid = destroyingObject;
				if (destroyingObject.tag != "SelfAsteroid" && destroyingObject.tag != "Comet" &&
			    destroyingObject.tag != "Pirate") {
						destroyingObject.collider.enabled = false;
						destroyingObject.GetComponent < SpriteRenderer> ().enabled = false;
						GenerateAsteroidBlast (destroyingObject.position);
				} else if (destroyingObject.tag == "SelfAsteroid") {
						// Not hidden or blasted; it is stored and then pulled toward the spaceship
						// by SelfAsteroidMovement.
						m_ptrSelfAsteroid = destroyingObject.gameObject;
				} else if (destroyingObject.tag == "Comet") {
						destroyingObject.collider.enabled = false;
						destroyingObject.GetComponent < SpriteRenderer> ().enabled = false;
						// Destroys the comet's parent object one second later, leaving time for
						// the blast.
						UnityEngine.Object.Destroy (destroyingObject.parent.gameObject, 1f);
						GenerateCometBlast (destroyingObject.position);
				} else if (destroyingObject.tag == "Pirate") {
						destroyingObject.collider.enabled = false;
						destroyingObject.GetComponent < SpriteRenderer> ().enabled = false;
						GeneratePirateBlast (destroyingObject.position);
				}
				// Every tag except SelfAsteroid raises a reward at its position.
				if (destroyingObject.tag != "SelfAsteroid")
						GeneratePower (destroyingObject.gameObject);
		}
	
		void GeneratePirateBlast (Vector3 pos)
		{
				Vector3 initPos = new Vector3 (pos.x, pos.y, 0);
				GameObject AsteroidBlast = Utility.instantiateGameObjectFormBundle (BundleDownloader.BUNDLEID.MINIGAME_PREFAB, "Prefabs/Blast/PirateBlast");
				AsteroidBlast.transform.position = initPos;
				AsteroidBlast.transform.parent = m_ptrAsteroids.transform;
		}
	
		void GenerateCometBlast (Vector3 pos)
		{
				Vector3 initPos = new Vector3 (pos.x, pos.y, 0);
				GameObject AsteroidBlast = Utility.instantiateGameObjectFormBundle (BundleDownloader.BUNDLEID.MINIGAME_PREFAB, "Prefabs/Blast/CometBlast");
				AsteroidBlast.transform.position = initPos;
				AsteroidBlast.transform.parent = m_ptrAsteroids.transform;
		}

		void GenerateAsteroidBlast (Vector3 pos)
		{
				// The z of -2 differs from the other blasts, which use 0.
				Vector3 initPos = new Vector3 (pos.x, pos.y, -2);
				GameObject AsteroidBlast = Utility.instantiateGameObjectFormBundle (BundleDownloader.BUNDLEID.MINIGAME_PREFAB, "Prefabs/Blast/AsteroidBlast");
				AsteroidBlast.transform.position = initPos;
				AsteroidBlast.transform.parent = m_ptrAsteroids.transform;
		}
	
		void SelfAsteroidMovement ()
		{
				if (m_ptrSelfAsteroid == null)
						return;
		
				if (m_ptrSelfAsteroid != null) {
						// Moves at up to 500 units per second and stops exactly on the trigger
						// position.
						m_ptrSelfAsteroid.transform.position = Vector3.MoveTowards (m_ptrSelfAsteroid.transform.position, Const.g_ptrSpaceShipTrigger.transform.position, Time.deltaTime * 500);
				}
		}

		void GeneratePower (GameObject touchedObject)
		{
				// Unity's bool conversion is false for destroyed objects as well as null.
				if (touchedObject) {
						Hashtable hashTable = new Hashtable ();
						hashTable.Add ("RewardDetails", RewardSelection (touchedObject.name));//name is equal to power code
						hashTable.Add ("hitobjectpos", touchedObject.transform.position);

						// Listeners receive the recurring-income Cost under "RewardDetails" and
						// the world position under "hitobjectpos".
						EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_GENERATE_REWARD, hashTable);
				}
		}
	
		#region MULTITOUCH
		public void RegisterEvents ()
		{
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_MULTITOUCH_TAP, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_COMET_COLLIDED, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_DESTROY_ASTEROID, this);
		}
	
		public void UnRegisterEvents ()
		{       
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_MULTITOUCH_TAP, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_COMET_COLLIDED, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_DESTROY_ASTEROID, this);
		}
		
		public void Event_Handler_Callback (EventId type, object data)
		{
				switch (type) {
						case EventId.EVENT_MULTITOUCH_TAP:
								// Data must be a screen position as Vector2; the ray starts at z
								// -2000 and travels 2000 units forward.
								var wp = Camera.main.ScreenToWorldPoint ((Vector2)data);
								wp.z = -2000f;
								RaycastHit hit;
								if (Physics.Raycast (wp, Vector3.forward, out hit, 2000)) {
										GameObject ptrHittedObject = hit.transform.gameObject;
										if (ptrHittedObject.name.Contains ("Tile")) {
												return;
										}
		                          
										// Touched objects are published through
										// Const.g_ptrTouchedAsteroid and EVENT_ASTEROID_TOUCHED
										// before their tap count changes.
										if (ptrHittedObject.tag != "Reward" && ptrHittedObject.tag != "DestroyingReward" && !ptrHittedObject.name.Contains ("SpaceShipTrigger")) {
												int remainingTouch = 0;
												if (ptrHittedObject.tag != "Reward" && !ptrHittedObject.name.Contains ("SpaceShipTrigger")) {
														Const.g_ptrTouchedAsteroid = ptrHittedObject;
														EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_ASTEROID_TOUCHED, ptrHittedObject.transform);
												}
                                                                                                
												// Comet is checked by tag first; other objects count
												// taps only if they carry an Asteroid component.
												if (ptrHittedObject.tag == "Comet") {
														ptrHittedObject.GetComponent<Comet> ().SetNoOfTap ();
														remainingTouch = ptrHittedObject.GetComponent<Comet> ().GetNoOfTap ();
												} else if (ptrHittedObject.GetComponent<Asteroid> () != null) {
														ptrHittedObject.GetComponent<Asteroid> ().SetNoOfTap ();
														remainingTouch = ptrHittedObject.GetComponent<Asteroid> ().GetNoOfTap ();
												} else {
														Debug.Log ("asteroid without Asteroid/Comet script attached asteroid name: " + ptrHittedObject.name);
												}

										} else if (ptrHittedObject.tag == "Reward") {
												EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_REWARD_TOUCHED, ptrHittedObject);
										}
								}

								break;
						case EventId.EVENT_COMET_COLLIDED:
								// Expects a Hashtable holding a Vector3 under "Pos".
								Hashtable hash = data as Hashtable;
								GenerateCometBlast ((Vector3)hash ["Pos"]);
								break;
						case EventId.EVENT_DESTROY_ASTEROID:
								// Expects a Transform; a different type throws
								// InvalidCastException.
								Transform destroyingObject = (Transform)data;
								OnDestroyingPerticularAsteroid (destroyingObject);
								break;
						default:
								break;
				}  
		}
	
		#endregion
		#endregion
}
