/*
 * Builds and runs the exploration map: six sector pages, the star base, and the flow that unlocks
 * one sector at a time with resources, a timer or dilithium. A single instance comes from
 * SharedInstance, and EventHandler routes touch, popup and timer events to it through
 * Event_Handler_Callback. ShowExplorationPanel builds the sector objects once, then replays the
 * saved sector status from SessionManager. All status changes go through SetSectorStatus, which
 * keeps one shared status value and runs OnSectorStatusChanged only when that value changes.
 * m_pszUnlockedSectorNames works as a queue whose first element is the sector now offered for
 * unlock, and m_iCurrentUnlockedSectorNumber is that sector's index in
 * ExplorationInfo.ExplorationInfoCollection. Update is a plain method, so the timer label, the
 * deferred success popup and the level check only advance while something calls it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Not a MonoBehaviour: the class only receives EventHandler callbacks and direct calls, so it owns
/// no frame loop of its own.
/// </summary>
public class ExplorationControl : IEventListener
{
	//Collections
	public List<string> m_pszUnlockedSectorNames = new List<string>();
	/// <summary>
	/// Index into ExplorationInfoCollection of the sector at the front of m_pszUnlockedSectorNames.
	/// It starts at 1 because index 0 is the star base. It is raised in the same step that removes
	/// the queue front, so the two stay aligned: list[0] is collection[1] at first, then
	/// collection[2], and so on.
	/// </summary>
	private int m_iCurrentUnlockedSectorNumber = 1;
	
	//Minimal Setup
    private ExplorationInfo m_currentExploration;
    /// <summary>
    /// Static, so the panel is built at most once per run even if another instance is made. It also
    /// gates EVENT_FIRST, because the colliders and explorationPanel are unset until the build.
    /// </summary>
    private static bool m_bExplorationPanelCreated;
    /// <summary>
    /// Total and available probe counts. Both start at 1 in the constructor, and ReturnProbe keeps
    /// available at or below total.
    /// </summary>
    public int m_TotalProbes;
    public int m_AvailableProbes;
    /// <summary>
    /// 1-based sector page chosen by the setSectorPageNumber helpers. It is 0 until one of them
    /// runs.
    /// </summary>
    private int m_iPageNumber;
	/// <summary>
	/// True until ShowExplorationPanel has replayed the saved status. While true, status changes
	/// neither save nor log analytics, and CreateExplorationTimer resumes the timer from the saved
	/// start time instead of starting a new one.
	/// </summary>
	private bool m_bLoading = true;
	/// <summary>
	/// Challenge info objects gathered by SetCompletedTasks. Only episode, red alert and away
	/// mission types are added.
	/// </summary>
	public List<BaseTasks> m_pszCompletedTasks;
	/// <summary>
	/// Set to false when the unlock timer runs out. The next Update sees false, sets it back to
	/// true and opens the success popup, so the popup is created from Update and not from inside
	/// the timer event.
	/// </summary>
	private bool m_CanCreateExplorationSuccessPopup = true;
	
	//Game Objects
	private GameObject newQuadrant;
    private GameObject newExploration;
    /// <summary>
    /// GridView transform that holds one child per sector, named by sector label. It stays null
    /// until ShowExplorationPanel runs, and most lookups here call FindChild on it.
    /// </summary>
    private Transform explorationPanel ;
    // Timer running while a sector is being unlocked
	private Timer m_System_Timer;
	
	// Screen for locked sector
	public GameObject m_sectorLockedScreen;
	// Name whih we will be shown when sector is locked 
	public GameObject m_LockedScreenName;
    /// UNLOCK PANEL
    public GameObject m_UnlockPanel;
   	// Pop up object for unlcock sector confirmation
	public GameObject m_ConfirmationPopUp;
	// Unlock sector confirmation popup
	public GameObject m_Unlock_ConfirmationPopUp;
	// Popup for the succesfully unlocking sector
	public GameObject m_SuccessPopUp;
	// Timer which is shown while unlocking the sector
	public GameObject m_ExplorationTimer;
	
	// UI objects assigning
	// Command cost text
	 private UILabel m_CommandCost ;
    // Research Cost text
    private UILabel m_ResearchCost ;
    // Power cost text
    private UILabel m_PowerCost ;
    // Text to indicate present sector name 
    private UILabel m_SectorName;
    // Text to display the level 
    private UILabel m_LevelRequired ;
    // One of the pannel shown when locked sector
    private GameObject m_levelAchieved;
    // One of the pannel shown when locked sector	
    private GameObject m_LevelNotReached;
    // Dilithium cost text
    private UILabel m_DilithiumCost;
    
    // UI for sector unlocking confirmation pop up
	private UILabel m_Confirmation;
    // UI for sector unlocking confirmation pop up
	private UILabel m_Confirmation_Info;
	// UI for sector unlocking confirmation pop up
	private UILabel m_Confirmation_No;
	// UI for sector unlocking confirmation pop up
	private UILabel m_Confirmation_Yes;
	// UI for sector unlocking confirmation pop up
	private UILabel m_Confirmation_Bottom_Info;
	
	// UI for speed up sector unlocking confirmation pop up
    private UILabel m_Unlock_Confirmation;
    // UI for speed up sector unlocking confirmation pop up
    private UILabel m_Unlock_Confirmation_Info;
	// UI for success pop up
	private UILabel m_SuccessTitle;
	// UI for success pop up
	private UILabel m_SuccessDescription;
	
	// UI for Timer pop up 
	private UILabel m_Timer_Time;
	// UI for Timer pop up
	private UILabel m_Timer_Cost;
	
	// Button boxcollider which check whether sector is to be revealed
	private BoxCollider m_RevealSectorButtonCollider;
	// Confirmation pop up Yes button
	private BoxCollider m_Confirmation_Yes_ButtonCollider;
    // Confirmation pop up Yes button
	private BoxCollider m_Confirmation_No_ButtonCollider;
	// Speedup sector unlocking Confrimation panel Yes button
	private BoxCollider m_Unlock_Confirmation_Yes_Collider;
	// Speedup sector unlocking Confrimation panel No button
	private BoxCollider m_Unlock_Confirmation_No_Collider;
	// Success pop up panel's accept button
    private BoxCollider m_AcceptButtonCollider;
    // Locked sector's unlock sector button collider check
    private BoxCollider m_UnlockSectorButtonCollider;
    // While timer's speed up button collider check
	private BoxCollider m_AfterUnlockBuyWithDilithiumCollider;

    //End of Minimal Setup 
    private int m_sectorNumber;
    private int m_Unlocking_duration;
	// To handle the sectors status ie locked, unexplored, explored ..
    private ESectorStatus m_sectorStatus = ESectorStatus.NONE;

    /// <summary>
    /// Star base planet action, stored when sector 0 is built.
    /// </summary>
    private static ExplorationMapMenuAction m_StarBase;

    private static Dictionary<string, int> aah;

    /// <summary>
    /// Reads the "oc7" entity group to find the highest numbered key and sets up exploration data
    /// from it. SetCompletedTasks needs m_pszCompletedTasks to exist first, and event registration
    /// happens last.
    /// </summary>
    public ExplorationControl()
    {
        // MainDriver.g_hashEntityGroups must already hold "oc7" with an "entities" table, or this
        // line throws; SharedInstance runs it on first use.
        Hashtable sample = ((Hashtable)MainDriver.g_hashEntityGroups["oc7"])["entities"] as Hashtable;

        int lastIndex = 0;

        //sample data are not in order. So we need to get the last data in list.
        foreach(string key in sample.Keys)
        {
            // TrimStart strips every leading 'o' and the rest must be digits. For keys "o3", "o12"
            // and "o7" the loop keeps 12, since the keys come back in no set order.
            int currentIndex = int.Parse(key.TrimStart('o'));
            if(currentIndex > lastIndex) lastIndex = currentIndex;
        }

        m_pszCompletedTasks = new List<BaseTasks>();
        SetCompletedTasks();
        // Continuing the example, this looks up "oc7-o12".
        Hashtable hashtable = HashTableRetrieval.GetHashTableFromStringCode("oc7-o" + lastIndex.ToString());

		ExplorationInfo sampleInfo = new ExplorationInfo(hashtable);	//just calling for setting things up
        // ExplorationInfoCollection must hold at least one entry by now, or the index throws.
        // Entry 0 is the star base sector.
        m_currentExploration = ExplorationInfo.ExplorationInfoCollection[0];

        // The player starts with one probe, and it is available.
        m_TotalProbes = 1;
        m_AvailableProbes = 1;

        // Listening starts as soon as the instance exists. Destroy is the only place that removes
        // these listeners.
        RegisterEvents();
    }
    
    private static ExplorationControl m_instance = null;
    /// <summary>
    /// Lazy singleton. The first call runs the constructor, with all its table reads and event
    /// registration, and later calls return the same object even after Destroy.
    /// </summary>
    public static ExplorationControl SharedInstance()
    {
        if (m_instance == null)
        {
            m_instance = new ExplorationControl();
        }
        return m_instance;
    }
	// Displays the completed challenge items that are basically completed episodes changed from user's reputation
	public void SetCompletedTasks()
    {
        // Keyed by system code. Each value is an ArrayList, and only its first element is read.
        Hashtable CompletedChallenges = SessionManager.SharedInstance().GetFinishedChallengesList();

        // The "oc29" entities supply the display label for each challenge's system code.
        Hashtable QuadrantSystems = ((Hashtable)MainDriver.g_hashEntityGroups["oc29"])["entities"] as Hashtable;


        if (CompletedChallenges != null)
        {
            foreach (string systemCode in CompletedChallenges.Keys)
            {
                ArrayList currentChallengeArray = CompletedChallenges[systemCode] as ArrayList;

                Hashtable currentChallengeHashTable = currentChallengeArray[0] as Hashtable;

                // The challenge's type and code are joined with a dash to form the lookup key, so
                // type "oc11" with code X becomes "oc11-X".
                string challengeCode = currentChallengeHashTable["challengeCode"].ToString();
                string challengeType = currentChallengeHashTable["challengeType"].ToString();
                string hashTableString = challengeType + "-" + challengeCode;
                string quadrantSystemCode = currentChallengeHashTable["challengeSystemCode"].ToString();
                Hashtable completedChallengeData = HashTableRetrieval.GetHashTableFromStringCode(hashTableString);

                // Each case of the switch reads this table's "label", so every challengeSystemCode
                // must be a key here.
                Hashtable hashtable = QuadrantSystems[quadrantSystemCode] as Hashtable;

				// completed episode items creation in Mission Success panel
                switch (challengeType)
                {
                    case "oc11": //episode
                        EpisodesInfo info = new EpisodesInfo(completedChallengeData);
                        info.quadrantCode = quadrantSystemCode;
                        info.quadrantLabel = hashtable["label"].ToString();
                        m_pszCompletedTasks.Add(info);
                        break;
                    case "oc12": //red alert
                        RedAlertInfo raInfo = new RedAlertInfo(completedChallengeData);
                        raInfo.quadrantCode = quadrantSystemCode;
                        raInfo.quadrantLabel = hashtable["label"].ToString();
                        m_pszCompletedTasks.Add(raInfo);
                        break;
                    case "oc13": //away mission
                        AwayMissionInfo amInfo = new AwayMissionInfo(completedChallengeData);
                        amInfo.quadrantCode = quadrantSystemCode;
                        amInfo.quadrantLabel = hashtable["label"].ToString();
                        m_pszCompletedTasks.Add(amInfo);
                        break;
                }
            }
        }
    }

	// returns the quadrant system of the clicked planet
    public QuadrantSystemInfo GetCurrentExplorationInfo()
    {
        // Reads the static clicked planet, which a planet click sets; before any click this
        // dereferences whatever that field holds.
        return ExplorationMapMenuAction.g_ptrClickedPlanet.GetQuadrantSystemInfo();
    }

    /// <summary>
    /// Only stops event delivery. The built panel, the static flag and m_instance stay as they are.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }
	
	// When the sector status changes then this function is called 
	public void OnSectorStatusChanged(string sector)
	{
		// based on the sector status the corresponding UI's will be Enabled and Disabled
		switch(m_sectorStatus)
		{
		// when the sector is unexplored this code is called ex: when sector 2 is locked 
		case ESectorStatus.UNEXPLORED:
			// Sector objects are found by label, because ShowExplorationPanel names each one after
			// ExplorationInfo.label.
			Transform unexplored = explorationPanel.FindChild (sector);
			if(unexplored != null)
			{
				GameObject currentExploration = unexplored.gameObject;	
				// enable the pannel in which locked screen is there
				currentExploration.transform.FindChild("LockedScreenPurchase").gameObject.SetActive(true);
				
				// disable the sector name when locked
				currentExploration.transform.FindChild ("SectorName").gameObject.SetActive (false);
				
				// Enables the locked screen
				currentExploration.transform.FindChild ("Locked Screen").gameObject.SetActive (true);
				
				// Takes the text from the label's last '0' onward. For "Trexelian Sector 003" that
				// is "03", which gives 3, and then 2 as the collection index.
				int sectorNumber = (int.Parse (sector.Substring (sector.LastIndexOf ('0'))) - 1);
				// Sets the current exploration so the unlock button path and refreshCostDetails
				// use this sector's cost.
				m_currentExploration = ExplorationInfo.ExplorationInfoCollection[sectorNumber];
				// Based on the users present level the panel anchoring on the uper left corner will be changed 
				LevelCheck (sector);
				
			}
			break;
		// When the sector is being locked
		case ESectorStatus.LOCKED:
			// A locked sector shows its name and the locked art but hides the purchase panel.
			Transform locked = explorationPanel.FindChild (sector);
			if(locked != null)
			{
				GameObject currentExploration = locked.gameObject;	
				// Disables the unlock sector panel 
				currentExploration.transform.FindChild("LockedScreenPurchase").gameObject.SetActive(false);
				// Enables the sector named pannel
				currentExploration.transform.FindChild ("SectorName").gameObject.SetActive (true);
				// Enables the Locked Exploration Screen
				currentExploration.transform.FindChild ("Locked Screen").gameObject.SetActive (true);
			}
			break;
		// When the sector is explored	
		case ESectorStatus.EXPLORED:
			// Explored: the three overlay objects are removed for good, and the status is saved
			// unless the map is still loading.
			Transform explored = explorationPanel.FindChild (sector);
			if(explored != null)
			{
				GameObject currentExploration = explored.gameObject;
				// Destroys all the unlock pannem, locked sector parnel... when the sector is explored
				if(currentExploration.transform.FindChild("LockedScreenPurchase") != null && currentExploration.transform.FindChild ("SectorName") != null && currentExploration.transform.FindChild ("Locked Screen") != null) 
				{
				    GameObject unLockPannel = currentExploration.transform.FindChild("LockedScreenPurchase").gameObject;
				    GameObject nameOfSector = currentExploration.transform.FindChild ("SectorName").gameObject;
				    GameObject lockedSector = currentExploration.transform.FindChild ("Locked Screen").gameObject;
				    
				    // Detaching before Destroy matters because Unity destroys objects only at the
				    // end of the frame. Once detached they drop out of FindChild at once, so
				    // LevelCheck and the SHOW_PLANETS child loop, which can run in the same frame,
				    // no longer see them.
				    unLockPannel.transform.parent = null;
				    nameOfSector.transform.parent = null;
				    lockedSector.transform.parent = null;
				    
				    GameObject.Destroy(unLockPannel);
				    GameObject.Destroy(nameOfSector);
				    GameObject.Destroy(lockedSector);
				    
				}
				if (!m_bLoading)
				{
					// Uses only the label's final character: "Trexelian Sector 003" gives '3', so
					// index 2.
					SessionManager.SharedInstance().SaveExplorationSectorStatus(ExplorationInfo.ExplorationInfoCollection[int.Parse(sector.Substring(sector.Length - 1)) - 1], "statusExplored");
				}
			}
			break;
		// While unlocking the sector state changes to SHOW_PLANETS, which shows the planets in the sector
		// when the timer is out state is changed and the planets will be displayed 
		case ESectorStatus.SHOW_PLANETS:
			// Reveals every child of the sector as a planet. It depends on EXPLORED having already
			// detached the overlays, which both CreateSuccessPopUp and the loading replay do
			// first.
			Transform unlocking = explorationPanel.FindChild (sector);
			if(unlocking != null)
			{
				// Get the sector which is in Show planets state and enable the planets to be shown 
				GameObject currentExploration = unlocking.gameObject;
				for (int childCount = 0; childCount <currentExploration.transform.childCount; childCount++) 
				{
					ShowPlanets(currentExploration.transform.GetChild(childCount).gameObject);
				}
				// Advances the unlock queue. The loading replay visits saved codes in sorted
				// order, so this removal assumes sectors are explored in queue order.
				m_pszUnlockedSectorNames.RemoveAt(0);
				m_iCurrentUnlockedSectorNumber++;
			}
			break;
		// After unlocking the sector with resources, state will be changed to PROBE_LAUNCHED
		case ESectorStatus.PROBE_LAUNCHED:
			// The timer is created both on a fresh unlock and on resume. Only a fresh unlock logs
			// and saves "statusExploring", and its DilithiumCost is "0" because resources were
			// spent instead.
			CreateExplorationTimer();
			if (!m_bLoading)
			{
				Hashtable customData = new Hashtable();
				// The analytics fields come from the current unlock index, while the save below
				// uses the index taken from the sector name.
				customData.Add ("Item_name", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].label);
				customData.Add ("Item_code", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].code);
				customData.Add ("Category", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].categoryCode);
				customData.Add ("DilithiumCost", "0");
				customData.Add ("Current_level", HUDdisplay.g_icurrentLevel.ToString());
				
				Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Sector_Explored", customData);
				//Saving exploration exploring status by quadrant system code.
				SessionManager.SharedInstance().SaveExplorationSectorStatus(ExplorationInfo.ExplorationInfoCollection[int.Parse(sector.Substring(sector.Length - 1)) - 1], "statusExploring");
			}
			break;
		}
	}
	/// <summary>
	/// Returns null when no child has that name. explorationPanel must already be built.
	/// </summary>
	public GameObject GetSectorGameObject (string _sectorName)
	{
		Transform sector = explorationPanel.FindChild ( _sectorName );
		
		if ( sector != null )
		{	
			return sector.gameObject;
		}
		
		return null;
	}
	/// <summary>
	/// One status field serves every sector. A call with the same status as the call before is
	/// dropped, even for a different sector name, so callers alternate statuses to get each change
	/// handled.
	/// </summary>
	public void SetSectorStatus( ESectorStatus _status, string _sectorName )
	{	
		if ( m_sectorStatus != _status )
		{
			m_sectorStatus = _status;
			OnSectorStatusChanged( _sectorName );			
		}	
	}
	
	
    #region EVENT_HANDLING
    /// <summary>
    /// Eight event ids. UnRegisterEvents removes the same eight, so both lists must change
    /// together.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_MOVING, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCK_SECTOR_YES, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCK_SECTOR_NO, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_MOVING, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCK_SECTOR_YES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCK_SECTOR_NO, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO, this);
    }

    /// <summary>
    /// Event dispatcher. Each case either acts in place or forwards to one of the click handlers
    /// below.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
	        case EventId.EVENT_SHOW_EXPLORATIONMAPPANEL:
	            ShowExplorationPanel();
	            break;
	        
	        case EventId.EVENT_TOUCH_MOVING:
	        	
	        	//if in tutorial this event may be triggered while changing curvemain control to the SP overview curvecontrol, as such is been put in tutorial check. 
	            if (MainDriver.g_bIsShipTutorialRunning) return;

	            // Dragging in any of these five exploration states sends the UI back to
	            // ExplorationMissionReady.
	            if(UIController.GetSharedInstance().GetCurrentUIState()
	                               == UIController.EUIState.ExplorationMap
	               || UIController.GetSharedInstance().GetCurrentUIState() ==  UIController.EUIState.ExplorationMissionReady
				   || UIController.GetSharedInstance().GetCurrentUIState() ==  UIController.EUIState.ExplorationProbe
				   || UIController.GetSharedInstance().GetCurrentUIState() ==  UIController.EUIState.ExplorationStartexplored
				   || UIController.GetSharedInstance().GetCurrentUIState() ==  UIController.EUIState.ExplorationSystemCompleted )
				{
					UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMissionReady);
				}

	            break;
	        
	        case EventId.EVENT_FIRST:

				// Touches are ignored until the panel exists, because the colliders and
				// explorationPanel are still unset.
				if ( m_bExplorationPanelCreated )
				{
					RaycastHit hitObject;
					// The EVENT_FIRST payload must be a boxed Vector2 screen position, or the
					// unboxing throws.
					Vector2 	eventPosition   		= (Vector2)data;
					Vector3 	screenPosition  		= UIController.camera_nui.ScreenToWorldPoint(new Vector3(eventPosition.x, eventPosition.y, 0f));
					
					// The ray starts 0.5 units behind the touch point and goes along +z, so
					// colliders lying on the UI plane are hit.
					screenPosition.z = screenPosition.z -0.5f;
					if ( Physics.Raycast(screenPosition,Vector3.forward,out hitObject,float.PositiveInfinity) )
					{
						// Compared by name, not by reference. ShowUnexploredPanel overwrites this
						// field for each sector, so after the build it holds the last sector's
						// button, and only the shared prefab name lets any sector's button match.
						if ( m_RevealSectorButtonCollider != null && hitObject.collider.name == m_RevealSectorButtonCollider.name)
						{
						   	
							// When dilithium use is turned off, the restriction popup is shown and
							// the touch goes no further.
							if ( !PopUp.g_PopupExists  && !UIController.GetSharedInstance().isDilithiumUsageOn)
	                        {
	                            UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
	                            return;
	                        }
							// The purchase always targets the front of the unlock queue, whichever
							// sector's button was touched.
							Transform currentExploration = explorationPanel.FindChild (m_pszUnlockedSectorNames[0]);
					    	// The price is the current sector's badges cost. With enough
					    	// dilithium, the purchase panel is hidden while the confirmation is
					    	// up, and OnClickUnlockSectorPopUpNo shows it again.
					    	if (!PopUp.g_PopupExists && HUDdisplay.g_iDilithium >= ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].cost.badges)
					        {
					            currentExploration.transform.FindChild ("LockedScreenPurchase").gameObject.SetActive(false);

					            string _message =  "Do you want to instantly probe this sector for "+ ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].cost.badges +" Dilithium?";
					            UIController.GetSharedInstance().GetPopupSharedInstance().CreateUnlockSectorConfirmationPopUp(_message);
					        }
					        else if(!PopUp.g_PopupExists)
							{
					            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_NoDilithiumErrorSound, 1f, false, 1);
					        	UIController.GetSharedInstance().GetPopupSharedInstance().createPopUpWithTitleAndMessage(Const.INSUFFICIENT_DILITHIUM, "Please purchase more dilithium to unlock this sector immediately.");
					        }
						}
						else if ( hitObject.collider == m_AcceptButtonCollider )
						{
							SoundManager.SharedInstance.playSound( SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false, 1 );
							OnClickAccept();
						}
						else if (m_UnlockSectorButtonCollider != null && hitObject.collider.name == m_UnlockSectorButtonCollider.name)
						{
							// Same name parsing as in OnSectorStatusChanged: "Trexelian Sector
							// 002" gives index 1. This is the queue front's cost, and
							// OnClickUnlockSector spends it.
							int unlockedSectorIndex = int.Parse(m_pszUnlockedSectorNames[0].Substring (m_pszUnlockedSectorNames[0].LastIndexOf('0'))) - 1;
							m_currentExploration = ExplorationInfo.ExplorationInfoCollection[unlockedSectorIndex];
							
							// Checks command, research and power only; the dilithium part is 0 for
							// this path.
							if ( !PopUp.g_PopupExists && HUDdisplay.CheckCostValues(m_currentExploration.cost.command, m_currentExploration.cost.research, m_currentExploration.cost.power, 0))
							{
								OnClickUnlockSector();
							}
                            else if(!PopUp.g_PopupExists)
                            {
                                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                                UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                                UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups( 26 , 0 );
                            }
						}
						else if (hitObject.collider == m_AfterUnlockBuyWithDilithiumCollider)
						{
							if ( !PopUp.g_PopupExists  && !UIController.GetSharedInstance().isDilithiumUsageOn)
	                        {
	                            UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
	                            return;
	                        }
							// The price is the text Update last wrote into the timer cost label,
							// so it follows the remaining time.
							if ( !PopUp.g_PopupExists && HUDdisplay.CheckCostValues(0,0,0,int.Parse(m_Timer_Cost.text)))
					        {
					        	// The timer is hidden while the speed-up confirmation is up;
					        	// OnClickUnlockingSectorSpeedUpNo shows it again.
					        	m_ExplorationTimer.SetActive(false);
					            string _message =  "Do you want to want to speed it up with "+ m_Timer_Cost.text+ " Dilithium?";
					            UIController.GetSharedInstance().GetPopupSharedInstance().UnlockingSectorSpeedUpConfirmationPopUp(_message);
					        }
					        else if(!PopUp.g_PopupExists)
					        {
					            UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
					            UIController.GetSharedInstance().GetPopupSharedInstance().Init();
					            UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups( 27 , 0 );
					        }
						}
			        }
			        
			        // During the ship tutorial on the map, a touch at steps 0 or 1 with a step
			        // count of 3 moves the tutorial on.
			        if (MainDriver.g_bIsShipTutorialRunning && UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.ExplorationMap)
	                {
	                    if (TutorialController.getSharedInstance().getCurrentTutorialStepIndex() == 0
	                            || TutorialController.getSharedInstance().getCurrentTutorialStepIndex() == 1)
	                    {
	                        if (TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 3)
	                        {
	                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
	                        }
	                    }
	                }
	                
	            }
	            break;
			
			case EventId.EVENT_UNLOCK_SECTOR_YES:
				OnClickUnlockSectorPopUpYes();
				break;
				
			case EventId.EVENT_UNLOCK_SECTOR_NO:
				OnClickUnlockSectorPopUpNo();
				break;
				
			case EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_YES:
		
				OnClickUnlockingSectorSpeedUpYes();
				break;
				
			case EventId.EVENT_UNLOCKING_SECTOR_SPEEDUP_POPUP_NO:
				OnClickUnlockingSectorSpeedUpNo();
				break;
				
			case EventId.EVENT_TIMER_DESTROYED:
				// Reference check, so events for other timers are ignored.
				if ( (Timer)data == m_System_Timer )
				{
					// Time at or below zero means the timer ran out on its own: the timer UI goes,
					// and Update opens the success popup. When the event comes from OnClickAccept
					// after a speed-up, time is left, so only the reference is cleared.
					if ( m_System_Timer.GetTimeRemaining() <= 0 )
					{
						GameObject.Destroy(m_ExplorationTimer);
						m_CanCreateExplorationSuccessPopup = false;
					}
					
					m_System_Timer = null;
				}
				break;
        }
    }
    #endregion
    
    #region PROBE_MANAGEMENT

    /// <summary>
    /// Returns false and changes nothing when no probe is available. Otherwise it spends one,
    /// switches the launch/new-probe hints to match the count left and raises EVENT_PROBE_SENT.
    /// </summary>
    public bool SendProbe()
    {
        if (m_AvailableProbes > 0)
        {
            m_AvailableProbes--;
			//For Tutorial
            if (m_AvailableProbes > 0)
            {
                HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.LAUNCH_PROBE);    
                 HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_PROBE);
            }
            else
            {     
                 HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.LAUNCH_PROBE);
                 HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.NEW_PROBE);
            }
			
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBE_SENT);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing when every probe is already home, so available never goes above total.
    /// </summary>
    public void ReturnProbe()
    {
        if (m_AvailableProbes < m_TotalProbes)
        {
            m_AvailableProbes++;
            HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.LAUNCH_PROBE);    
            HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_PROBE);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBE_RETURNED);
        }
    }
    
    /// <summary>
    /// Lowers both counts by one with no lower bound, then raises EVENT_PROBE_REMOVED.
    /// </summary>
    public void removeProbe()
    {
        m_TotalProbes--;
        m_AvailableProbes--;
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBE_REMOVED);
    }
    
    /// <summary>
    /// Adds one probe that is usable at once, so the launch hint replaces the new-probe hint.
    /// </summary>
    public void AddProbe()
    {
        m_TotalProbes++;
        m_AvailableProbes++;
        //For Tutorial
        HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.LAUNCH_PROBE);    
        HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_PROBE);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PROBE_ADDED);
    }
    #endregion //PROBE_MANAGEMENT

   

	/// <summary>
	/// Shows the exploration panel.
	/// </summary>
    public void ShowExplorationPanel()
    {
        #region CODEGEN CODE
       // Runs at most once per run because the flag is static. Later calls do nothing.
       if ( !m_bExplorationPanelCreated )
       {
            // Builds sectors 0 to 5. Sector 0 is the star base and is never queued for unlock.
            m_sectorNumber = 0;
           // Shows the each sector one by one 
            while(m_sectorNumber < 6)
            {
                #region ANCHOR-HARDCODED CODE
                UIController.camera_nui.transform.FindChild("Anchor/ExplorationMapPanel/Anchor - BottomLeft").GetComponent<UIAnchor>().uiCamera = UIController.camera_nui;
                #endregion

                m_currentExploration = ExplorationInfo.ExplorationInfoCollection[m_sectorNumber];

                // Set inside the first pass, so EVENT_FIRST handling is on from here.
                m_bExplorationPanelCreated = true;
				
				explorationPanel = UIController.camera_nui.transform.FindChild ( "Anchor/ExplorationMapPanel/Anchor - BottomLeft/DraggablePanel/GridView" );

                // Turned off because positions are set by hand further down, and the grid must not
                // rearrange the children.
                explorationPanel.GetComponent<UIGrid>().enabled = false;
				
				newExploration = new GameObject();
                newExploration.transform.parent = explorationPanel;
                newExploration.transform.localScale = Vector3.one;
                // The label becomes the object name, and every FindChild by sector name depends on
                // it.
                newExploration.name = m_currentExploration.label;
                newExploration.gameObject.layer = LayerMask.NameToLayer("NGUI");
                
                newExploration.AddComponent<UIDragPanelContents>();

                BoxCollider bc = newExploration.AddComponent<BoxCollider>();
                bc.isTrigger = true;
                bc.center = new Vector3(570, 410, -125);
                #region HARDCODED_BC_STATEMENT
                // Large trigger box over the whole sector page, with UIDragPanelContents, so drags
                // anywhere on the page scroll the panel.
                bc.size = new Vector3(1230, 530, -125);

                #endregion
                #region SectorLocked
				//Logic for locked sector screen , based on sector index it shows a from sector 1
                m_sectorLockedScreen = new GameObject();
                m_sectorLockedScreen.AddComponent<SpriteRenderer>();
                // Locked art is loaded per sector as "Sector N", with N being the index plus one.
                m_sectorLockedScreen.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Exploration/Images/Locked Sectors/Sector " + (m_sectorNumber+1));
                m_sectorLockedScreen.GetComponent<SpriteRenderer>().sortingOrder = -1;
                m_sectorLockedScreen.transform.parent = newExploration.transform;
                m_sectorLockedScreen.layer = LayerMask.NameToLayer("NGUI");
                m_sectorLockedScreen.name = "Locked Screen";
                m_sectorLockedScreen.transform.localPosition = new Vector3 (600,415,0);
                m_sectorLockedScreen.transform.localScale = new Vector3 (0.0205f, 0.015f, 0.01f);
                #endregion
				
				// Order matters: ShowUnexploredPanel assigns m_UnlockPanel, and ShowLockedPanel
				// starts by hiding it. Both overlays start inactive until a status change shows
				// them.
				ShowUnexploredPanel();//Show the panel at left corner of the screen when sector is locked 
                ShowLockedPanel();
				//Sectors after the star base sector start unexplored
                if(m_sectorNumber > 0)
                {
                	// Add the sector name when sector is unlocked
                    m_pszUnlockedSectorNames.Add(m_currentExploration.label);
                    // Given the same-status rule in SetSectorStatus, sector 1 ends this loop
                    // UNEXPLORED with its purchase panel, and every later sector ends LOCKED.
                    SetSectorStatus(ESectorStatus.UNEXPLORED, m_currentExploration.label);
                }
				//Shows locked sectors other than sector 1 and 2
                if(m_sectorNumber > 1)
                {
                    SetSectorStatus(ESectorStatus.LOCKED, m_currentExploration.label);
                }

                for (int i=0; i<m_currentExploration.quadrantSystems.Count ; i++)
                {
                    QuadrantSystemInfo currentQuadrant =  m_currentExploration.quadrantSystems[i];
                    newQuadrant = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/TemplatePlanet");
                    newQuadrant.transform.parent = newExploration.transform;
                    newQuadrant.transform.localScale = Vector3.one;

                    // The planet sprite name is the system code plus "_1".
                    newQuadrant.GetComponent<UISprite>().spriteName = currentQuadrant.code+"_1";
                    #region localsize_license
                    newQuadrant.GetComponent<UISprite>().MakePixelPerfect();
                    newQuadrant.GetComponent<UISprite>().depth =  -2;
                    float width = newQuadrant.GetComponent<UISprite>().localSize.x;
                    float height = newQuadrant.GetComponent<UISprite>().localSize.y;
                    // The collider gets a minimum size so small planets stay easy to tap: a 50x40
                    // sprite gets an 80x60 box, while a 120x90 one keeps its own size.
                    if (width <= 80) width = 80;
                    if (height <= 60) height = 60;
                    newQuadrant.GetComponent<BoxCollider>().size = new Vector3(width,height,1);
                    newQuadrant.GetComponent<BoxCollider>().center = Vector3.zero;
                    #endregion license

                    newQuadrant.AddComponent<UIDragPanelContents>();

                    // Planets outside the star base sector start hidden and non-interactive until
                    // SHOW_PLANETS reveals them.
                    if(m_sectorNumber > 0)
                    {
                    	// hides the planets of the sector once the sector is locked 
                        HidePlanets(newQuadrant);
                    }
                    newQuadrant.AddComponent<ExplorationMapMenuAction>();
                    newQuadrant.GetComponent<ExplorationMapMenuAction>().SetQuadrantSystem(m_currentExploration,currentQuadrant);

                    EventDelegate eventDelegate = new EventDelegate(newQuadrant.GetComponent<ExplorationMapMenuAction>(), "OnPlanetClicked");
                    newQuadrant.GetComponent<UIButton>().onClick.Add(eventDelegate);
                    newQuadrant.name = currentQuadrant.label;

                    newQuadrant.transform.localScale = new Vector3(1.45f, 1.45f, 1.45f);
                    // Grid cells map to local units of 20.6 by 21, so grid (10, 20) lands at (206,
                    // 420).
                    newQuadrant.transform.localPosition = new Vector3(currentQuadrant.grid.x * 20.6f, currentQuadrant.grid.y * 21+ 0, 0);
                  
					//Adjust the planets want to show in Overlay range and not to hide
                     if(newQuadrant.transform.localPosition.y > 610)
				    {
				        newQuadrant.transform.localPosition = new Vector3(newQuadrant.transform.localPosition.x, 580, 0);
				    }
				    else if(newQuadrant.transform.localPosition.y < 200)
				    {
				        newQuadrant.transform.localPosition = new Vector3(newQuadrant.transform.localPosition.x, 205, 0);
				    }
					//For the planet having two board
					 if(newQuadrant.name.ToLower().Contains("inem") || newQuadrant.name.ToLower().Contains("doorl"))
				    {
				        newQuadrant.GetComponent<BoxCollider>().size = new Vector3(width, height, 300);
				    }
				    
                }
				// Sector 0 also gets the star base button and is saved as explored on every build.
				if(m_sectorNumber == 0) //star base 
                {
                	SessionManager.SharedInstance().SaveExplorationSectorStatus(ExplorationInfo.ExplorationInfoCollection[0], "statusExplored");
                	
                    newQuadrant = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/TemplatePlanet");
                    newQuadrant.transform.parent = newExploration.transform;
                    newQuadrant.GetComponent<UISprite>().spriteName = "STARBASE_exploration Map";
                    #region localsize_license
                    newQuadrant.GetComponent<UISprite>().MakePixelPerfect();
                    newQuadrant.GetComponent<UISprite>().depth = -2;
                    float width = newQuadrant.GetComponent<UISprite>().localSize.x;
                    float height = newQuadrant.GetComponent<UISprite>().localSize.y;
                    if (width <= 80) width = 80;
                    if (height <= 60) height = 60;
                    newQuadrant.GetComponent<BoxCollider>().size = new Vector3(width,height,1);
                    newQuadrant.GetComponent<BoxCollider>().center = Vector3.zero;
                    #endregion
                    newQuadrant.AddComponent<ExplorationMapMenuAction>();
                    newQuadrant.GetComponent<ExplorationMapMenuAction>().SetStarBase();

                    m_StarBase = newQuadrant.GetComponent<ExplorationMapMenuAction>();

                    EventDelegate eventDelegate = new EventDelegate(newQuadrant.GetComponent<ExplorationMapMenuAction>(), "OnPlanetClicked");
                    newQuadrant.GetComponent<UIButton>().onClick.Add(eventDelegate);
                    newQuadrant.name = "StarBase";
                    newQuadrant.transform.localScale = new Vector3(1.25f, 1.25f, 1);
                    newQuadrant.transform.localPosition = new Vector3(450, 200, 0);
                    newQuadrant.AddComponent<UIDragPanelContents>();


                }
               // Each sector sits one viewport width further right: sector 0 at x 0.04, sector 3
               // at 3.04.
               newExploration.transform.position = UIController.camera_nui.ViewportToWorldPoint(new  Vector3( m_sectorNumber+0.04f,   -0.075f, 0));

                m_sectorNumber++;
            }
			//for adding the Warning screen object
            newExploration = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/WarningScreen");
            newExploration.transform.parent = explorationPanel;
            newExploration.name = "ZWarningScreen";
            newExploration.transform.localScale = Vector3.one;
            //Handles the swipe action of the sectors 
            newExploration.AddComponent<UIDragPanelContents>();
            //Added box collider for detecting the sector received touch
            BoxCollider  warningScreenBc = newExploration.AddComponent<BoxCollider>();
            warningScreenBc.isTrigger = true;
            warningScreenBc.center = new Vector3(570, 410, -125);
            warningScreenBc.size = new Vector3(1230, 530, -125);
            newExploration.transform.position = UIController.camera_nui.ViewportToWorldPoint(new Vector3( m_sectorNumber+0.04f, -0.075f, 0));
            
            // Saved status per sector system code. Each entry holds a "Status" and, while
            // exploring, "ExplorationStartSeconds".
            Hashtable sectorStatusList = SessionManager.SharedInstance().GetSystemExplorationStatus();
			List<string> sectorSystemCodeList = new List<string>();
			
			foreach ( string sectorSystemCode in sectorStatusList.Keys )
			{
				sectorSystemCodeList.Add(sectorSystemCode);
			}
			// sorts the sector system based on the name 
			sectorSystemCodeList.Sort();
			//Checks if sectorStatusList is not null
            if ( sectorStatusList != null )
            {
	            // Handles at most six codes: 4 saved codes are all processed, 9 are cut to 6.
	            for ( int sectorSystemCodeListIndex = 0, sectorCount = (sectorSystemCodeList.Count < 7) ? sectorSystemCodeList.Count : (6); sectorSystemCodeListIndex < sectorCount; sectorSystemCodeListIndex++ )
	            {
					int explorationIndex = 0;
	            	string sectorSystemCode = sectorSystemCodeList[sectorSystemCodeListIndex];
	            	
	            	if ( ((Hashtable)sectorStatusList[sectorSystemCode])["Status"].ToString() == "statusExplored" )
	            	{
	            		// Maps the saved code back to its collection index; IndexOf gives -1 when
	            		// no match is found.
	            		explorationIndex = ExplorationInfo.ExplorationInfoCollection.IndexOf( ExplorationInfo.GetExplorationFromStringCode("oc7-"+sectorSystemCode) );
	            		
	            		// index 0 is the star base, which is always explored
						if ( explorationIndex != 0 )
						{
		            		Debug.Log ("Explored : " + sectorSystemCode + ", " + explorationIndex);
						

							// Names are rebuilt from the index: index 2 gives "Trexelian Sector
							// 003" as explored and "Trexelian Sector 004" as the next one. The
							// "00" prefix only covers single-digit numbers.
							string exploredSector = "Trexelian Sector 00" + (explorationIndex + 1);
	                        string unExploredSector = "Trexelian Sector 00" + (explorationIndex + 2);

							// Three different statuses in a row, so SetSectorStatus runs each one:
							// remove the overlays, open the next sector's purchase panel, then
							// reveal the planets and advance the queue. The next saved sector
							// starts again with EXPLORED, which differs from SHOW_PLANETS.
							SetSectorStatus(ESectorStatus.EXPLORED, exploredSector);
							SetSectorStatus(ESectorStatus.UNEXPLORED, unExploredSector);
							//when the sector is already explored then we should show its planets
							SetSectorStatus(ESectorStatus.SHOW_PLANETS, exploredSector);
						}
	            	}
	            	else if ( ((Hashtable)sectorStatusList[sectorSystemCode])["Status"].ToString() == "statusExploring" )
	            	{
	            		explorationIndex = ExplorationInfo.ExplorationInfoCollection.IndexOf( ExplorationInfo.GetExplorationFromStringCode("oc7-"+sectorSystemCode) );
	            		
	            		if ( explorationIndex != 0 )
						{
		            		// Resumes whatever sector is at the queue front, not explorationIndex,
		            		// which relies on the replay above having already consumed the
		            		// explored sectors.
		            		ResmumeUnlockingSector();
		            	}
	            	}
	            }
            }
            
            // From now on status changes save and log, and new timers start fresh.
            m_bLoading = false;
            
        }
        #endregion
    }
    
    /// <summary>
    /// Expects the planet prefab to carry UISprite, BoxCollider and UIButton, with at least three
    /// children. All of them are turned off, so a hidden planet is neither drawn nor clickable.
    /// </summary>
    public void HidePlanets(GameObject planet)
    {
        planet.GetComponent<UISprite>().enabled = false;
        planet.GetComponent<BoxCollider>().enabled =false;
        //Disable Buttons
        planet.GetComponent<UIButton>().enabled = false;
        //Disable All Childs
        planet.transform.GetChild(0).gameObject.SetActive(false);
        planet.transform.GetChild(1).gameObject.SetActive(false);
        planet.transform.GetChild(2).gameObject.SetActive(false);
        
    }
    
    /// <summary>
    /// Undoes HidePlanets and also resets the sprite and button default colours to white.
    /// </summary>
    public void ShowPlanets(GameObject planet)
    {
		
        planet.GetComponent<UISprite>().enabled = true;
        planet.GetComponent<UISprite>().color = Color.white;
        planet.GetComponent<BoxCollider>().enabled = true; ;
		// Enable the planet and its related info before it is exolored.
        planet.transform.GetChild(0).gameObject.SetActive(true);
        planet.transform.GetChild(1).gameObject.SetActive(true);
        planet.transform.GetChild(2).gameObject.SetActive(true);
        
        planet.GetComponent<UIButton>().enabled = true;

        planet.GetComponent<UIButton>().defaultColor = Color.white;
        //Hack to update Button state and its color
        planet.GetComponent<UIButton>().UpdateColor(true, true);
    }
    // Shows the Second pannel Locked sector pannel 
    public void ShowLockedPanel()
    {
		//Disables first panel
    	m_UnlockPanel.SetActive(false);
        //Locked Sector Name
        m_LockedScreenName = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/SectorName");
        m_LockedScreenName.transform.parent = newExploration.transform;
        m_LockedScreenName.name = "SectorName";
        // Set as a world position right after reparenting, so it does not depend on where the
        // sector page sits.
        m_LockedScreenName.transform.position = new Vector3(1.3f, 1.111f, 0);
        m_LockedScreenName.transform.localScale = Vector3.one;

       	// sector Name text 
        m_SectorName = m_LockedScreenName.transform.FindChild("Number").GetComponent<UILabel>();
        m_SectorName.text = m_currentExploration.label.ToUpper();
        
        
        m_LockedScreenName.SetActive(false);
    }

   
    public void ShowUnexploredPanel()
    {
        
        // The fields set here are overwritten for each sector, so after the build they refer to
        // the last sector's panel. This is why EVENT_FIRST matches the button colliders by name.
        m_UnlockPanel = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/LockedScreenPurchase");
        m_UnlockPanel.name = "LockedScreenPurchase";
        m_UnlockPanel.transform.parent = newExploration.transform;
        m_UnlockPanel.transform.position = new Vector3(1.6f, 1.1f, 0.25f);
        m_UnlockPanel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        m_LevelRequired = m_UnlockPanel.transform.FindChild("CenterMidPanel/Text_Level_Number").GetComponent<UILabel>();
        m_LevelNotReached = m_UnlockPanel.transform.FindChild("CenterMidPanel").gameObject;
        // CenterMidPanel shows the level still needed, and CenterMidPanel2 holds the resource
        // unlock button. LevelCheck shows exactly one of them.
        m_levelAchieved = m_UnlockPanel.transform.FindChild("CenterMidPanel2").gameObject;
        m_RevealSectorButtonCollider = m_UnlockPanel.transform.FindChild("CenterBotPanel").GetComponent<BoxCollider>();
        m_UnlockSectorButtonCollider = m_levelAchieved.GetComponent<BoxCollider>();
        m_RevealSectorButtonCollider.isTrigger = true;
        	//// Checks if it has a dragpanelcontents to scroll the the screen 
        if(m_RevealSectorButtonCollider.gameObject.GetComponent<UIDragPanelContents>() == null)
        {
            m_RevealSectorButtonCollider.gameObject.AddComponent<UIDragPanelContents>();
        }
        // Buttons get UIDragPanelContents, when not already present, so a drag that starts on a
        // button still scrolls the sectors.
        if(m_UnlockSectorButtonCollider.gameObject.GetComponent<UIDragPanelContents>() == null)
        {
            m_UnlockSectorButtonCollider.gameObject.AddComponent<UIDragPanelContents>();
        }
        // Shows the level this sector needs; the costs are filled in next.
        m_LevelRequired.text = m_currentExploration.level_id.ToString();
		// Display cost to unlock the sector
        displayHudCostDetails(m_currentExploration.cost, m_UnlockPanel.transform);


        m_UnlockPanel.SetActive(false);
		
    }
	// checks the present user's level and displays the respective panel to the left corner
	public void LevelCheck(string sector)
	{
		// Uses the full path from the NUI camera. A name that is not found throws when .gameObject
		// is read.
		GameObject unexploredSector = UIController.camera_nui.transform.FindChild ("Anchor/ExplorationMapPanel/Anchor - BottomLeft/DraggablePanel/GridView/" + sector).gameObject;
                        // The level is compared with the current unlock sector's level_id, not
                        // with the sector passed in. Update calls this each frame with the queue
                        // front, so the two match in that path.
                        if(HUDdisplay.g_icurrentLevel >= ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].level_id ) 
                        {
                            // Skipped once the sector's purchase panel is gone, for example after
                            // EXPLORED destroyed it, and always for the warning page.
                            if(unexploredSector.transform.FindChild("LockedScreenPurchase") != null &&unexploredSector.name !="ZWarningScreen")
                            {
                                unexploredSector.transform.FindChild("LockedScreenPurchase/CenterMidPanel2").gameObject.SetActive(true);
                                unexploredSector.transform.FindChild("LockedScreenPurchase/CenterMidPanel").gameObject.SetActive(false);
                            }
                        }
                        else 
                        {
                            if(unexploredSector.transform.FindChild("LockedScreenPurchase") != null && unexploredSector.name !="ZWarningScreen" )
                            {
                                unexploredSector.transform.FindChild("LockedScreenPurchase/CenterMidPanel2").gameObject.SetActive(false);
                                unexploredSector.transform.FindChild("LockedScreenPurchase/CenterMidPanel").gameObject.SetActive(true);
                            }
                        }
	}
	
	/// <summary>
	/// Confirmed dilithium purchase: it logs the speed-up, takes the current sector's badges cost
	/// from the HUD, marks the sector explored through the success popup, then removes the
	/// confirmation popup.
	/// </summary>
	public void OnClickUnlockSectorPopUpYes ()
    {
    	//Here we are logging for instant sector speedup
        #region ANALYTICS_LOGGING
        Hashtable customData = new Hashtable();
        customData.Add ("Item_name", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].label);
        customData.Add ("Item_code", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].code);
        customData.Add ("Category", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].categoryCode);
        customData.Add ("DilithiumCost", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].cost.badges);
        customData.Add ("Current_level", HUDdisplay.g_icurrentLevel.ToString());
		
        Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Instant_Sector_Exploration_Speedup", customData);
		#endregion
		
        // The badges cost goes in the dilithium position; the command, research and power amounts
        // are zero.
        HUDdisplay.ChangeCostValues(false, 0, 0, 0, ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].cost.badges, 0);
        
        CreateSuccessPopUp();
        
        Transform currentExploration = explorationPanel.FindChild (m_pszUnlockedSectorNames[0].ToString());
        GameObject.Destroy(m_ConfirmationPopUp);
        
    }
    
    /// <summary>
    /// Declining brings back the purchase panel that was hidden when the confirmation opened.
    /// </summary>
    public void OnClickUnlockSectorPopUpNo ()
    {
        Transform currentExploration = explorationPanel.FindChild (m_pszUnlockedSectorNames[0]);
        currentExploration.transform.FindChild("LockedScreenPurchase").gameObject.SetActive(true);
    }
	//Shows the Exploration success screen after the sector is unlocked 
    public void CreateSuccessPopUp()
    {
    	//Sets the sector status to explored
        SetSectorStatus(ESectorStatus.EXPLORED, m_pszUnlockedSectorNames[0]);
		// if the sector is the last sector then there is no need of setting the sector status to unexplored
        if (m_pszUnlockedSectorNames.Count > 1)
        {
            SetSectorStatus(ESectorStatus.UNEXPLORED, m_pszUnlockedSectorNames[1]);
        }

        // Needs an ExplorationPanelParallaxControl in the scene. OnClickAccept turns its
        // background back on.
        GameObject.FindObjectOfType<ExplorationPanelParallaxControl>().DisableBg();
        m_SuccessPopUp = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/PopUps/MissionSuccessPopUp");
        m_SuccessPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
        m_SuccessPopUp.name = "ExplorationSuccessPopUp";
        m_SuccessPopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        m_SuccessPopUp.transform.localPosition = Vector3.zero;
        
        m_SuccessTitle = m_SuccessPopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
        m_SuccessDescription = m_SuccessPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
        m_AcceptButtonCollider = m_SuccessPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
        //Device Back button Event Registration For Success Popup.
        DeviceBackbutton.Instance.m_SelectedSectorExploration = this;
         EventDelegate ed1 = new EventDelegate(DeviceBackbutton.Instance, "OnClickSectorExplorationAccept");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(ed1);
        
        m_SuccessTitle.text = "SECTOR EXPLORED";
		//Explored information about sector will be enabled int the success title 
        m_SuccessDescription.text = "SECTOR EXPLORED SUCCESSFULLY.";
        // Description colour as RGBA (65, 195, 255, 255).
        m_SuccessDescription.color = new Color32((byte)65, (byte)195, (byte)255, (byte)255);
        
        GameObject planetPicture = m_SuccessPopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
        planetPicture.SetActive(true); 
        planetPicture.GetComponent<UISprite>().spriteName = "FederationLogo";
        planetPicture.transform.localScale = new Vector3(2.0f,1.5f,1f);
    }
	//OnClick accept button in the success popup
    public void OnClickAccept()
    {
        GameObject.FindObjectOfType<ExplorationPanelParallaxControl>().EnableBg();
        GameObject.Destroy(m_SuccessPopUp);
        SetSectorStatus(ESectorStatus.SHOW_PLANETS, m_pszUnlockedSectorNames[0]);
        UIController.GetSharedInstance().SetState(UIController.EUIState.ExplorationMap);
        if (m_System_Timer != null)
        {

            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED, m_System_Timer);
        }
    }

    /// <summary>
    /// Resource unlock: it spends command, research and power, clears all three overlays, then
    /// switches to PROBE_LAUNCHED, which starts the unlock timer. Any status other than
    /// PROBE_LAUNCHED before the call lets the change through.
    /// </summary>
    public void OnClickUnlockSector()
    {
        HUDdisplay.ChangeCostValues(false, m_currentExploration.cost.command, m_currentExploration.cost.research, m_currentExploration.cost.power, 0, 0);
        
        Transform currentExploration = explorationPanel.FindChild (m_pszUnlockedSectorNames[0]);
        currentExploration.transform.FindChild("LockedScreenPurchase").gameObject.SetActive(false);
        currentExploration.transform.FindChild ("Locked Screen").gameObject.SetActive (false);
        currentExploration.transform.FindChild ("SectorName").gameObject.SetActive (false);
        SetSectorStatus(ESectorStatus.PROBE_LAUNCHED, m_pszUnlockedSectorNames[0]);
    }
    
    /// <summary>
    /// Used while loading a sector saved as exploring. It clears the overlays like a fresh unlock
    /// but spends nothing, and because m_bLoading is still true the timer resumes from the saved
    /// start.
    /// </summary>
    public void ResmumeUnlockingSector()
    {
        Transform currentExploration = explorationPanel.FindChild (m_pszUnlockedSectorNames[0]);
        currentExploration.transform.FindChild("LockedScreenPurchase").gameObject.SetActive(false);
        currentExploration.transform.FindChild ("Locked Screen").gameObject.SetActive (false);
        currentExploration.transform.FindChild ("SectorName").gameObject.SetActive (false);
        SetSectorStatus(ESectorStatus.PROBE_LAUNCHED, m_pszUnlockedSectorNames[0]);
    }
    
    // Unlocking a sector creates the exploration timer
    public void CreateExplorationTimer()
    {
        // The timer UI is parented to the queue front sector, so it scrolls with that page.
        m_ExplorationTimer = Utility.instantiateGameObjectFormBundle(null,"Exploration/Prefabs/ExplorationTimer");
        m_ExplorationTimer.transform.parent = explorationPanel.FindChild(m_pszUnlockedSectorNames[0]);
        m_ExplorationTimer.name = "ExplorationTimer";
        m_ExplorationTimer.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        m_ExplorationTimer.transform.localPosition = new Vector3(550,450,0);
        
        m_Timer_Time = m_ExplorationTimer.transform.FindChild("CenterMidPanel/Text_Timer").GetComponent<UILabel>();
        m_Timer_Cost = m_ExplorationTimer.transform.FindChild("BottomPanel/Text_Cost").GetComponent<UILabel>();
        
        
        // timer starting for the sectors from sector 2 
        if (!m_bLoading)
        {
        	// Fresh unlock: a new timer for the sector's explorationDuration, with no
        	// notification.
        	m_System_Timer = TimerController.SharedInstance().AddTimer(ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].explorationDuration,Const.NOTIFICATION_TYPE.NONE,null);
        }
        else
        {
        	// Resumes the timer from the saved start time of the sector
        	Hashtable currentSectorStatus = SessionManager.SharedInstance().GetSystemExplorationStatus();
        	// Reads the saved start stamp for this sector's code; int.Parse needs it present and
        	// numeric.
        	int sectorStartTicks = int.Parse (((Hashtable)currentSectorStatus[ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].code])["ExplorationStartSeconds"].ToString());

			m_System_Timer = TimerController.SharedInstance().StartTimerFromTimeStamp(sectorStartTicks, ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].explorationDuration);
        }
        

        // Written once here so the label is not blank before the next Update.
        m_Timer_Time.text = m_System_Timer.GetFormattedTimeRemaining().formattedTime;
        m_AfterUnlockBuyWithDilithiumCollider = m_ExplorationTimer.transform.FindChild("BottomPanel").GetComponent<BoxCollider>();
    }
    
    // when the timer pop up is displayed and speed up button button is pressed then this function is called
    public void OnClickUnlockingSectorSpeedUpYes()
    {
        // Charges the dilithium shown on the timer, which is the value Update last wrote.
        HUDdisplay.ChangeCostValues(false, 0, 0, 0, int.Parse(m_Timer_Cost.text), 0);
		
		#region ANALYTICS_LOGGING
		Hashtable customData = new Hashtable();
        customData.Add ("Item_name", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].label);
        customData.Add ("Item_code", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].code);
        customData.Add ("Category", ExplorationInfo.ExplorationInfoCollection[m_iCurrentUnlockedSectorNumber].categoryCode);
        customData.Add ("DilithiumCost", m_Timer_Cost.text);
        customData.Add ("Current_level", HUDdisplay.g_icurrentLevel.ToString());
		
        Analytics.Instance.onLogEvent (Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Sector_Exploration_Speedup", customData);
		#endregion
		
        // Only the timer UI goes here. m_System_Timer stays set until OnClickAccept reports it
        // through EVENT_TIMER_DESTROYED.
        GameObject.Destroy(m_ExplorationTimer);
        
        CreateSuccessPopUp();
        
    }
    
    public void OnClickUnlockingSectorSpeedUpNo()
    {
        m_ExplorationTimer.SetActive(true);
    }

    
    /// <summary>
    /// Each call does three things: opens a success popup deferred from the timer callback,
    /// refreshes the timer labels, and keeps the front sector's level panels in line with the
    /// player's level.
    /// </summary>
    public void Update()
    {
		if ( !m_CanCreateExplorationSuccessPopup )
		{
			m_CanCreateExplorationSuccessPopup = true;
			
			CreateSuccessPopUp();
		}
    	
	    // Timer updating while updateingd
	    if (m_System_Timer != null)
	    {
	        Time_HHMMSS time = m_System_Timer.GetFormattedTimeRemaining();
	
	        m_Timer_Time.text = time.formattedTime;
	        
	        // remaining time divided by 15 mins converting to dilitihum
	        m_Timer_Cost.text = Mathf.CeilToInt(m_System_Timer.GetTimeRemaining() / (15 * 60 * 1000.0f)).ToString();
	    }
		
		//For Popup update based on level when new sectors uncovered.Method invoke approperiately
		if(m_pszUnlockedSectorNames.Count > 0)
		{
			// Runs every call, so reaching the needed level swaps in the unlock button without
			// reopening the map.
			LevelCheck(m_pszUnlockedSectorNames[0]);
		}
    }
	
    #region PAGE_NUMBER INFO
    /// <summary>
    /// Sets the page to the 1-based position of the sector with this code. An unknown code leaves
    /// page 1.
    /// </summary>
    public void setSectorPageNumberWithSectorCode(string sectorCode)
    {
        //By default set first page except you were given sector name
        setPageNumber(1);


        for (int i = 0; i < ExplorationInfo.ExplorationInfoCollection.Count; i++)
        {
            ExplorationInfo sector = ExplorationInfo.ExplorationInfoCollection[i];

            if (sector.code.Equals(sectorCode))
            {
                setPageNumber(i + 1);
                break;
            }
        }
    }

    /// <summary>
    /// Sets the page to the sector that holds this system code, stopping at the first match; an
    /// unknown code leaves page 1.
    /// </summary>
    public void setSectorPageNumberWithSystemCode(string systemCode)
    {
        //By default set first page except you were given sector name
        setPageNumber(1);


        for (int i = 0; i < ExplorationInfo.ExplorationInfoCollection.Count; i++)
        {
            ExplorationInfo sector = ExplorationInfo.ExplorationInfoCollection[i];
            List<QuadrantSystemInfo> systems = sector.quadrantSystems;
            for (int j = 0; j < systems.Count; j++)
            {
                QuadrantSystemInfo system = systems[j];
                string systemName = system.code;

                if (systemName.Equals(systemCode))
                {
                    setPageNumber(i + 1);
                    return;
                }
            }
        }
    }

    public void setPageNumber(int _pageNumber)
    {
        m_iPageNumber = _pageNumber;
    }

    public int getPageNumber()
    {
        return m_iPageNumber;
    }
    #endregion

    #region Populating data
    /*
     * COST_TYPE.COMMAND = 0,
     * COST_TYPE.RESEARCH = 1,
     * COST_TYPE.POWER = 2,
     * COST_TYPE.DILITHIUM = 3
     */
    public void displayHudCostDetails(Cost _cost, Transform _parentObject)
    {
        bool bDilithiumCase = false;

        if (_cost.command == 0 && _cost.research == 0 && _cost.power == 0 && _cost.badges != 0)
        {
            bDilithiumCase = true;
        }
        

        // Each of the three resource panels follows the same steps: clear its label, destroy any
        // "Text Blink(Clone)" left by an earlier call, then show either a blinking amount or plain
        // text below.
        Transform commandObject = _parentObject.FindChild("CenterTopPanel01");
        // Only the command panel is forced active here; the research and power panels keep their
        // current active state.
        commandObject.gameObject.SetActive(true);
        UILabel commandCost = commandObject.FindChild("Text_Command").GetComponent<UILabel>();

        commandCost.text = string.Empty;

        string commandAmount = _cost.command.ToString();

        if (commandObject.FindChild("Text Blink(Clone)") != null)
        {
            GameObject textBlink = commandObject.FindChild("Text Blink(Clone)").gameObject;

            GameObject.Destroy(textBlink);
        }


        Transform researchObject = _parentObject.FindChild("CenterTopPanel02");
        UILabel researchCost = researchObject.FindChild("Text_Research").GetComponent<UILabel>();

        researchCost.text = string.Empty;

        string researchAmount = _cost.research.ToString();

        if (researchObject.FindChild("Text Blink(Clone)") != null)
        {
            GameObject textBlink = researchObject.FindChild("Text Blink(Clone)").gameObject;

            GameObject.Destroy(textBlink);
        }

        Transform powerObject = _parentObject.FindChild("CenterTopPanel03");
        UILabel powerCost = powerObject.FindChild("Text_Power").GetComponent<UILabel>();

        powerCost.text = string.Empty;

        string powerAmount = _cost.power.ToString();

        if (powerObject.FindChild("Text Blink(Clone)") != null)
        {
            GameObject textBlink = powerObject.FindChild("Text Blink(Clone)").gameObject;

            GameObject.Destroy(textBlink);
        }

        Transform dilithiumObject = _parentObject.FindChild("CenterBotPanel");
        UILabel dilithiumCost = null;
        string dilithiumAmount = null;

        if (dilithiumObject != null)
        {
            dilithiumObject.gameObject.SetActive(true);
            dilithiumCost = dilithiumObject.FindChild("Text_Cost").GetComponent<UILabel>();
            dilithiumCost.text = string.Empty;

            dilithiumAmount = _cost.badges.ToString();
        }

        // Same cleanup for the dilithium panel, so an older blink does not stay on top of the new
        // amount.
        if (dilithiumObject.FindChild("Text Blink(Clone)") != null)
        {
            GameObject textBlink = dilithiumObject.FindChild("Text Blink(Clone)").gameObject;

            GameObject.Destroy(textBlink);
        }
        //Creation of BLINK! 
        #region SHOW BLINK CASE IF YOU DONT HAVE ENOUGH
        if (HUDdisplay.g_iCommand < int.Parse(commandAmount))
        {
            TextBlink.getSharedInstance().setParentObject(commandObject);
            TextBlink.getSharedInstance().playBlinkAnimation(commandAmount, commandCost);
        }
        else
        {
            if (int.Parse(commandAmount) == 0)
            {
                commandCost.text = string.Empty;
            }
            else
            {
                commandCost.text = commandAmount;
            }
        }

        if (HUDdisplay.g_iResearch < int.Parse(researchAmount))
        {
            TextBlink.getSharedInstance().setParentObject(researchObject);
            TextBlink.getSharedInstance().playBlinkAnimation(researchAmount, researchCost);
        }
        else
        {
            if (int.Parse(researchAmount) == 0)
            {
                researchCost.text = string.Empty;
            }
            else
            {
                researchCost.text = researchAmount;
            }
        }

        if (HUDdisplay.g_iPower < int.Parse(powerAmount))
        {
            TextBlink.getSharedInstance().setParentObject(powerObject);
            TextBlink.getSharedInstance().playBlinkAnimation(powerAmount, powerCost);
        }
        else
        {
            if (int.Parse(powerAmount) == 0)
            {
                powerCost.text = string.Empty;
            }
            else
            {
                powerCost.text = powerAmount;
            }
        }

        // Dilithium is shown only for a nonzero cost. When short, the label moves to x 170 at font
        // size 40 and blinks; when affordable, the plain amount sits at x 190.
        if (dilithiumAmount != null && int.Parse(dilithiumAmount) != 0)
        {
            if (HUDdisplay.g_iDilithium < int.Parse(dilithiumAmount) )
            {
                dilithiumCost.transform.localPosition = new Vector3( 170.0f , 1.0f , 0.0f );
                dilithiumCost.fontSize = 40;
                TextBlink.getSharedInstance().setParentObject(dilithiumObject);
                TextBlink.getSharedInstance().playBlinkAnimation(dilithiumAmount, dilithiumCost);
            }
            else
            {
                if (int.Parse(dilithiumAmount) == 0)
                {
                    dilithiumCost.text = string.Empty;
                }
                else
                {
                    dilithiumCost.text = dilithiumAmount;
                    dilithiumCost.transform.localPosition = new Vector3( 190.0f , 1.0f , 0.0f );
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Redraws the costs of the current exploration under the given panel, for example after the
    /// player's resources change.
    /// </summary>
    public void refreshCostDetails(Transform _parentObject)
    {
        displayHudCostDetails(m_currentExploration.cost, _parentObject);    
    }
    
    // To handle the sectors status ie locked, unexplored, explored ..
    public enum ESectorStatus
    {
        /// <summary>
        /// NONE is the starting value and differs from every real status, so the first
        /// SetSectorStatus call is always handled.
        /// </summary>
        NONE = -1,
        LOCKED = 0,
        UNEXPLORED,
        EXPLORED,
        SHOW_PLANETS,
        PROBE_LAUNCHED,
        COUNT
    };
    #endregion
}
