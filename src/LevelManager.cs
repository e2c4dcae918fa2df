/*
 * Queues level-up and reward congratulations and plays them one at a time through a popup state
 * machine that advances once per Update call. CheckXp, VIPUnlocked, AssignmentCompleted,
 * PlayCongratulations and the assignment event each append a Congratulation entry.
 * LevelIncreasePopup takes the head entry and builds a level-up screen, a reward screen, or both,
 * waiting on timers or taps between stages. When the popup closes it grants the rewards, removes
 * the entry and restores the hidden UI panels. The reward screen reveals its panels in a fixed
 * order by polling IsRewardScreenAnimationOver, which covers each panel with a checker sprite for
 * one second. Timer expiry, touches, XP changes and HUD animations arrive through
 * Event_Handler_Callback, which clears timer fields and sets the flags the state machine polls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : IEventListener
{
	/// <summary>
	/// Duration given to TimerController for each stage timer of the level-up and reward screens;
	/// the checker reveal uses its own 1-second timer instead.
	/// </summary>
	const float	 TIME_PERIOD = 1.5f;
	const string str_COMMAND = "Command";
	const string str_RESEARCH = "Research";
	const string str_POWER = "Power";
	const string	str_DILITHIUM = "Dilithium";
	const string	str_CREW = "Crew";
	const string	str_XP = "Xp";
	const string	str_VIP = "VIP";
	const string str_Other = "Other";
	
	/// <summary>
	/// Stages of the congratulation popup. NONE waits for a queued entry, and the CREATE states
	/// build a screen in one frame. The STAGE states wait on m_ptrITimer, on taps or on the reveal
	/// sequence, and DESTROY tears down and returns to NONE.
	/// </summary>
	public enum EPopUpState
	{
		NONE,
		CREATE_LEVELUP_SCREEN,
		CREATE_CONGRATULATIONS_SCREEN,
		LEVELUP_SCREEN_STAGE1,
		LEVELUP_SCREEN_STAGE2,
		REWARD_SCREEN_STAGE1,
		REWARD_SCREEN_STAGE2,
		DESTROY,
		COUNT
	}

	/// <summary>
	/// Current stage read by LevelIncreasePopup. g_ePrevPopupState remembers the last stage passed
	/// to SetPopupState, so a repeat of that stage there is ignored.
	/// </summary>
	EPopUpState g_ePopUpState;
	EPopUpState g_ePrevPopupState;

	/// <summary>
	/// The order of the values is the order in which IsRewardScreenAnimationOver reveals panels.
	/// The field holding the step starts at Command because Command is the enum's zero value.
	/// </summary>
	public enum ERewardAnimation
	{
		None = -1,
		Command,
		Research,
		Power,
		Dilithium,
		Crew,
		Xp,
		VIP,
		Other,
		Count
	}

	/// <summary>
	/// Pending congratulations in arrival order. The head entry is shown and stays in the list
	/// until the DESTROY stage removes it, so entries added meanwhile wait their turn.
	/// </summary>
	List<Congratulation> g_pszCongratulationList = new List<Congratulation>();
		
	/// <summary>
	/// Set by EVENT_TOUCH_START and consumed by the stage-2 states to skip their wait. It is
	/// cleared whenever a stage moves on, so an earlier tap does not carry over.
	/// </summary>
	bool							m_bIsTap;

	/// <summary>
	/// Stage timer. Event_Handler_Callback sets it to null when TimerController reports it
	/// destroyed, so a null value means the wait has run out.
	/// </summary>
	Timer							m_ptrITimer;
	/// <summary>
	/// Root of the current congratulation screen. Reward panels are parented to it, and
	/// GetRewardPanel searches its direct children by name.
	/// </summary>
	GameObject					m_ptrRewards;
	GameObject					m_ptrLevelUpAnim;
	GameObject					m_ptrCongratulationsText;
	GameObject					m_ptrEmptryRoomPanel;
	/// <summary>
	/// Panels created for the current reward screen, in creation order, which decides each panel's
	/// layout slot; the list is cleared in DESTROY.
	/// </summary>
	List<GameObject>			m_ptrRewardList = new List<GameObject>();

	/// <summary>
	/// Consumed by the next GenerateRewardScreen, which resets it after showing the extra message
	/// line.
	/// </summary>
	public bool					m_bIsFromVideoAds;

	/// <summary>
	/// Read from the master table in Init and used only by ShowRateTheApp.
	/// </summary>
	int							m_iMinLevelToShowRateApp;
	int							m_iLevelGap;
	bool						m_iLevelUpCompleted;
	/// <summary>
	/// Entry currently on screen, taken from the head of g_pszCongratulationList. Its costValues
	/// drive both the reveal sequence and AddBonusRewards.
	/// </summary>
	Congratulation				m_eCurCongratulation;

	/// <summary>
	/// Name given to every reward icon so OnCheckerAnimationCompleted can find it under its panel.
	/// The panel names below are how GetRewardPanel locates each panel.
	/// </summary>
	string						m_strRewardIcon = "RewardIcon";
	string						m_strCommandPanelName = "CommandPanel";
	string						m_strResearchPanelName = "ResearchPanel";
	string						m_strPowerPanelName = "PowerPanel";
	string						m_strDilithiumPanelName = "DilithiumPanel";
	string						m_strCrewPanelName = "CrewPanel";
	string						m_strXpPanelName = "XpPanel";
	string						m_strVIPPanelName = "VIPPanel";
	string						m_strOtherPanelName = "OtherPanel";
	/// <summary>
	/// Gate for starting a new congratulation from the NONE stage. HUD update animations clear it,
	/// and their completion sets it again.
	/// </summary>
	bool						m_bEnableCongratulationAnimation = true;

	Dictionary<GameObject, bool>	goState;
	bool						m_bWasEmptyRoomEnabled;
	public bool					isLevelUpScreen;
	public bool					m_bIsCongratulationScreen;
	ERewardAnimation			m_eRewardAnimation;
	/// <summary>
	/// Checker timer, checker object and the panel it covers; all three belong to the single reveal
	/// step in progress.
	/// </summary>
	Timer						m_ptrCheckerTimer;
	GameObject					m_ptrChecker;
	GameObject					m_ptrCurPanel;
	/// <summary>
	/// Reveal handshake flags. Started is set when a checker is spawned for the current step.
	/// Completed is set by OnCheckerAnimationCompleted, or directly when a step has nothing to
	/// show, and then the sequence moves to the next ERewardAnimation value.
	/// </summary>
	bool						m_bIsRewardAnimationStarted;
	bool						m_bIsCurRewardAnimationCompleted;

	/// <summary>
	/// Init runs first, so a missing or non-integer master value throws before any listener is
	/// registered.
	/// </summary>
	public LevelManager()
	{
		Init();
		RegisterEvents();
	}
	
	public List<Congratulation> GetCongratulationsList()
	{
		return g_pszCongratulationList;
	}

	// instance
	static LevelManager m_instance = null;
	/// <summary>
	/// Creates the instance on the first call and returns the same object afterwards; its
	/// constructor has already registered the event listeners.
	/// </summary>
	public static LevelManager SharedInstance() 
	{
		if (m_instance == null)
		{
			m_instance = new LevelManager (); 
			
		}
		return m_instance; 
	} 
	 void Init()
	{
		// Both master values go through int.Parse. The level limit is the first level that can
		// show the rating prompt, and the chunk is the spacing between later prompts.
		m_iMinLevelToShowRateApp = int.Parse (MainDriver.GetSharedInstance().g_hashMasterValue["levelLimitForAppRating"].ToString());
		m_iLevelGap = int.Parse (MainDriver.GetSharedInstance().g_hashMasterValue["levelChunkForAppRating"].ToString());
	}
	List<bool> gameObjectStatus;

	/// <summary>
	/// Called with true, it records the active state of each child of Camera/Anchor and hides every
	/// child except selectedPanel. Called with false, it restores those states by index. The
	/// restore relies on the list from the earlier true call and on the children keeping the same
	/// count and order in between.
	/// </summary>
	public void DisablePanels(bool disableGos, GameObject selectedPanel){

		if(disableGos){
			gameObjectStatus = new List<bool> ();
		}

	GameObject positionsParent = GameObject.Find ("GameUI").transform.FindChild ("Camera/Anchor").gameObject;

		for (int i = 0; i < positionsParent.transform.childCount; i++) {        
			       GameObject child = positionsParent.transform.GetChild (i).gameObject;
			if(disableGos){
				gameObjectStatus.Add(child.activeSelf);
				if (child != selectedPanel) {
					child.SetActive(false);
				}
			}
		else{
			child.SetActive(gameObjectStatus[i]);
		}
		}
		// Clearing after a restore makes the next hide call rebuild the list from the current
		// states.
		if(!disableGos){
		gameObjectStatus.Clear();
		}
	}

	/// <summary>
	/// Runs one step of the popup state machine per call. No step runs while checkLevelshoworNot
	/// reports a blocking popup, so a popup already on screen also pauses at its current stage.
	/// </summary>
	public void Update()
	{
		if (!checkLevelshoworNot ())
			return;

		LevelIncreasePopup ();
	}
	/// <summary>
	/// Resets isLevelUpScreen, then shows the rating panel only on levels spaced by the configured
	/// gap from the minimum level.
	/// </summary>
	void ShowRateTheApp()
	{
		isLevelUpScreen = false;

		// Example with minimum 10 and gap 5: level 20 gives 10 % 5 = 0 and can show the prompt.
		// Level 7 gives -3 and returns here. Level 5 gives 0 here but fails the level check below.
		int iGapBetweenLevels = (HUDdisplay.g_icurrentLevel - m_iMinLevelToShowRateApp) % m_iLevelGap;
		if (iGapBetweenLevels != 0)
			return;

		if (HUDdisplay.g_icurrentLevel >= m_iMinLevelToShowRateApp &&
		    !MainDriver.GetSharedInstance ().IsGameRatedAlredy () && iGapBetweenLevels == 0)
		{
			UIController.GetSharedInstance ().SetPanel (
				UIController.GetSharedInstance ().g_ptrRateTheAppPanel, true);
			EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SHOW_RATE_APP);
		}
	}

	/// <summary>
	/// Returns false when any other popup or mode is active. That covers story or mission popups; a
	/// current red alert, episode or away mission; the assignment initiate popup; a mini game; the
	/// assignments or officers info panel; or officer training. Every check runs, with no early
	/// exit.
	/// </summary>
	bool checkLevelshoworNot()
	{
		bool islevelUPEnable = true;
		for(int i =0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count;i++)
		{
			if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_StoryInfoPopUp != null)
			{
				islevelUPEnable = false;
			}
		}
		for(int i =0; i<MissionControl.SharedInstance().m_pszMissionList.Count;i++)
		{
			if(MissionControl.SharedInstance().m_pszMissionList[i].m_MissionPopUp != null || MissionControl.SharedInstance().m_pszMissionList[i].m_MissionSuccessPopUp != null 
			   || MissionControl.SharedInstance().m_pszMissionList[i].m_MissionFailurePopUp != null || MissionControl.SharedInstance().m_pszMissionList[i].m_MissionInfoPopUp != null)
			{
				islevelUPEnable = false;
			}
		}
		if(RedAlertControl.SharedInstance().GetCurrentRedAlert()!= null)
		{
			islevelUPEnable = false;
		}
		if(EpisodeControl.SharedInstance().GetCurrentEpisode() != null)
		{
			islevelUPEnable = false;
		}
		if(AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
		{
			islevelUPEnable = false;
		}
		if(UIController.GetSharedInstance().m_ptrIpopUp != null && UIController.GetSharedInstance().m_ptrIpopUp.GetInitiateassignmentPopup() != null)
		{
			islevelUPEnable = false;
		}
		if(MainDriver.m_bisMiniGame)
		{
			islevelUPEnable = false;
		}
		if(UIController.GetSharedInstance().m_ptrAssignmentsPanel.activeSelf)
		{
			islevelUPEnable = false;
		}
		if(UIController.GetSharedInstance().m_ptrOfficersInfoPanel.activeSelf)
		{
			islevelUPEnable = false;
		}
		if(RoomTrainingCompleted.g_bisOfficerTrainingRunning)
		{
			islevelUPEnable = false;
		}
		return islevelUPEnable;
	}

	/// <summary>
	/// Compares XP with the points threshold in the current level's table entry. If the threshold
	/// is reached, it raises the level by exactly one and queues a LevelUp congratulation carrying
	/// the finished level's income. Example: at level 3 with a threshold of 500, XP 520 moves the
	/// player to level 4 and queues level 3's income; XP itself is left unchanged.
	/// </summary>
	public void CheckXp()
	{
		int xp = HUDdisplay.g_iXP;
		int level = HUDdisplay.g_icurrentLevel;

		// Level data is looked up by the key "level" plus the number, so level 3 reads "level3".
		LevelArrayStructs levelList = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + level));

		if (xp >= levelList.points)
		{
			LevelArrayStructs oldLevelUpArray = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + HUDdisplay.g_icurrentLevel));
			HUDdisplay.g_icurrentLevel++;
			Congratulation c = new Congratulation();
			c.congratulationType = ECongratulationType.LevelUp;
			c.levelArray = oldLevelUpArray;
			c.costValues = oldLevelUpArray.income;
			g_pszCongratulationList.Add(c);

			// Tile and HUD colliders are turned off as soon as the level-up is queued.
			UIController.GetSharedInstance().DisableCollidersforTiles(false);
			UIController.GetSharedInstance().SetHudColliders(false);

			// Analytics
			Hashtable parameter = new Hashtable();
			parameter.Add("Current_level", HUDdisplay.GetCurrentLevel());
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Level_Up", parameter);
			parameter.Clear();
			// EOF Analytics
		}
	}
	
	public void VIPUnlocked(string vip, string vipName)
	{
		Congratulation c = new Congratulation();
		
		c.congratulationType = ECongratulationType.VIP_Unlocked;
		// A non-null path makes the VIP panel appear in GenerateRewardScreen; a null path
		// would skip it.
		c.vipImagePath = vip;
		c.vipName = vipName;
		
		g_pszCongratulationList.Add(c);
	}
	/// <summary>
	/// Queues a congratulation carrying the assignment's rewards. During the ship tutorial it first
	/// turns off tile colliders.
	/// </summary>
	public void AssignmentCompleted(Cost costValues)
	{
		if (MainDriver.g_bIsShipTutorialRunning)
		{
			UIController.GetSharedInstance().DisableCollidersforTiles(false);
		}

		Congratulation c = new Congratulation ();
		
		c.congratulationType = ECongratulationType.AssignmentCompleted;
		c.costValues = costValues;
		
		g_pszCongratulationList.Add (c);
	}
	
	//For mission rewards
	public  void PlayCongratulations (Cost costValues, Avatar officerReward = null)
	{
		// Queued as UnCategorized, which the NONE stage sends to the reward screen; a non-null
		// officerReward adds an avatar panel there.
		Congratulation c = new Congratulation ();

		c.congratulationType = ECongratulationType.UnCategorized;
		c.costValues = costValues;
		c.officerReward = officerReward;
		
		g_pszCongratulationList.Add (c);
	}

	/// <summary>
	/// Mission rewards take the same UnCategorized path; this method does not set the
	/// MissionCompleted type.
	/// </summary>
	public void MissionCompleted (Cost costValues)
	{
		PlayCongratulations (costValues, null);
	}

	/// <summary>
	/// Shows a two-line floating text for the chosen type. Types not listed in the switch leave
	/// both lines empty, and the default parameter is ProbeLaunched.
	/// </summary>
	public void PlayTextAnimation(ETextAnimType textAnimType = ETextAnimType.ProbeLaunched)
	{
		string textMessage1 = string.Empty;
		string textMessage2 = string.Empty;

		switch (textAnimType)
		{
			case ETextAnimType.NewEpisode:
			   textMessage1 = "New Episode";
			   textMessage2 = string.Empty;
			   break;
			
			case ETextAnimType.NewMission:
			   textMessage1 = "New Mission";
			   textMessage2 = string.Empty;
			   break;
			
			case ETextAnimType.RoomsDamaged:
			   textMessage1 = "Rooms";
			   textMessage2 = "Damaged";
			   break;
			
			case ETextAnimType.TrainingSuccess:
			   textMessage1 = "training";
			   textMessage2 = "success";
			   break;
			
			case ETextAnimType.StoryCompleted:
			   textMessage1 = "story";
			   textMessage2 = "completed";
			   break;
			
			case ETextAnimType.ProbeLaunched:
			   textMessage1 = "probe";
			   textMessage2 = "launched";
			   break;
			
			case ETextAnimType.MissionCompleted:
			   textMessage1 = "mission";
			   textMessage2 = "completed";
			   break;
			
			case ETextAnimType.ExplorationCompleted:
			   textMessage1 = "exploration";
			   textMessage2 = "completed";
			   break;
			
			case ETextAnimType.SystemComplete:
			   textMessage1 = "system";
			   textMessage2 = "completed";
			   break;
			
			default:
				break;
		}
		
		GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/Prefabs/Probe Lunched_Text")) as GameObject;
		
		go.transform.localPosition = new Vector3(0, -0.12f, 0f);
		go.transform.FindChild("Text_Probe").GetComponent<UILabel>().text = textMessage1.ToUpper();
		go.transform.FindChild("Text_Lunched").GetComponent<UILabel>().text = textMessage2.ToUpper();
		// The object's lifetime equals the length of the prefab's legacy animation clip, so the
		// text is removed when its animation finishes.
		Object.Destroy(go, go.animation.clip.length);
	}

	/// <summary>
	/// Only unregisters the listeners; screen objects and queued entries are left as they are.
	/// </summary>
	public void Destroy()
	{
		UnRegisterEvents ();
	}

	GameObject GetRewardsParent()
	{
		return m_ptrRewards;
	}

	GameObject LevelUpObjects()
	{
		return m_ptrLevelUpAnim;
	}

	/// <summary>
	/// Builds the level-up popup under the popup menu showing the new level number. It also starts
	/// the TIME_PERIOD timer that LEVELUP_SCREEN_STAGE1 waits on. The share sprite is hidden during
	/// the ship tutorial. Setting isLevelUpScreen lets DESTROY later consider the rating prompt.
	/// </summary>
	void GenerateLevelUpScreen()
	{
		isLevelUpScreen = true;
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Levelup_2, 1.0f, false, 1, -1);

		m_ptrLevelUpAnim = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/Level Up");
		m_ptrLevelUpAnim.transform.Find("Text-Level27").GetComponent<UILabel>().text = "Level " + HUDdisplay.GetCurrentLevel();
		m_ptrLevelUpAnim.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
		m_ptrLevelUpAnim.transform.localScale = new Vector3 (1.3f, 1.56f, 1);
		m_ptrLevelUpAnim.transform.localPosition = new Vector3 (100, 40, 0);
		if(MainDriver.g_bIsShipTutorialRunning){
			m_ptrLevelUpAnim.transform.FindChild("Sprite_FBShare").gameObject.SetActive(false);
		}
		else{
			m_ptrLevelUpAnim.transform.FindChild("Sprite_FBShare").gameObject.SetActive(true);
		}
		m_ptrITimer = TimerController.SharedInstance().AddTimer(TIME_PERIOD, Const.NOTIFICATION_TYPE.NONE);
	}

	/// <summary>
	/// Places an icon inside a reward panel, sized through OTAnimatingSprite when that component is
	/// present and by local scale otherwise. The icon is renamed to m_strRewardIcon and hidden
	/// until its checker reveal finishes.
	/// </summary>
	void SetIconValues(GameObject icon, GameObject panel)
	{
		icon.transform.parent = panel.transform;
		icon.transform.localPosition = new Vector3 (2, 4, 1);
		if (icon.GetComponent<OTAnimatingSprite>() != null)
			icon.GetComponent<OTAnimatingSprite>()._size = new Vector3 (300, 300, 1);
		else
			icon.transform.localScale = new Vector3(220, 220, 2);
		icon.layer = LayerMask.NameToLayer ("NGUI");
		icon.name = m_strRewardIcon;
		icon.SetActive(false);

		if (icon.GetComponent<SpriteRenderer>() != null)
		   icon.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
	}

	/// <summary>
	/// Creates one reward panel under m_ptrRewards, so m_ptrRewards has to exist first. The label
	/// stays hidden until the reveal step, and panelName is the key GetRewardPanel later searches
	/// for.
	/// </summary>
	GameObject GenerateRewardPanel (string panelName, string rewardName)
	{
		// 1. Create panel and set values - Ex: "Command"
		GameObject rewardPanel = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Reward");
		rewardPanel.transform.Find("Text_Count").GetComponent<UILabel>().text = rewardName;
		rewardPanel.transform.Find("Text_Count").gameObject.SetActive (false);
		rewardPanel.transform.parent = m_ptrRewards.transform;
		rewardPanel.transform.localPosition = Vector3.zero;
		rewardPanel.name = panelName;
		rewardPanel.transform.localScale = new Vector3(0.6f, 0.6f, 0.7f);

		return rewardPanel;
	}

	/// <summary>
	/// Fires the popup OK event with isDirect set; this is how the level-up path closes an open
	/// expansion popup.
	/// </summary>
	void DestroyExpansionPopups()
	{
		Hashtable ht = new Hashtable();
		bool isDirect = true;
		ht.Add("isDirect", isDirect);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK,ht);
	}

	/// <summary>
	/// Fallback used when the popup controller holds no assignment popup: it finds the clone by
	/// name under the centre anchor and destroys it.
	/// </summary>
	void DestoryAssign()
	{
			GameObject anchorCenter = UIController.GetSharedInstance().ptrUIGameObject.transform.FindChild ("Camera/Anchor/PopUpPanel/Anchor - Center").gameObject;
				if (anchorCenter.transform.FindChild ("AssignmentInitiatePopup(Clone)") != null) {
						Object.Destroy (anchorCenter.transform.FindChild ("AssignmentInitiatePopup(Clone)").gameObject);
				}
		}
	/// <summary>
	/// Both checks look for a clone by its instantiated name under the same centre anchor.
	/// </summary>
	public bool ChkAssignmentsPopup()
	{
		GameObject anchorCenter = UIController.GetSharedInstance().ptrUIGameObject.transform.FindChild ("Camera/Anchor/PopUpPanel/Anchor - Center").gameObject;
		if (anchorCenter.transform.FindChild ("AssignmentInitiatePopup(Clone)") != null) {
			return true;
		}
		return false;
	}

	public bool ChkCongratulations()
	{
		GameObject anchorCenter = UIController.GetSharedInstance().ptrUIGameObject.transform.FindChild ("Camera/Anchor/PopUpPanel/Anchor - Center").gameObject;
		if (anchorCenter.transform.FindChild ("CongratulationScreen(Clone)") != null) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Builds the congratulation screen for one entry and enters REWARD_SCREEN_STAGE1. It makes a
	/// panel for each positive resource in a fixed order, then VIP, officer and other panels when
	/// those are present. The order of m_ptrRewardList decides each panel's slot in the layout
	/// below.
	/// </summary>
	void GenerateRewardScreen (Congratulation _curCongratulation)
	{
		// Any open popup display is destroyed first and its reference cleared.
		if (UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay != null) {
			Object.Destroy(UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay);
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay = null;
		}

		m_bIsCongratulationScreen = true;
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_XPGain_Sample, 1.0f, false, 1, -1);
		
		Cost costValues = _curCongratulation.costValues;
		
		if (MainDriver.g_bIsShipTutorialRunning)
		{
			UIController.GetSharedInstance().DisableCollidersforTiles(false);
		}

		// Tints for the first four resource panels only; the crew, XP, VIP, officer and other
		// panels keep their prefab colours.
		Color32 commandColor = new Color32(255, 255, 0, 255);
		Color32 researchColor= new Color32(71, 125, 163, 255);
		Color32 powerColor = new Color32(255, 0, 0, 255);
		Color32 badgesColor = new Color32(196, 90, 156, 255);
		
		// Reached from CREATE_CONGRATULATIONS_SCREEN, this moves the machine on, so the screen is
		// built only once. Reached from LEVELUP_SCREEN_STAGE2, the stage is already set and
		// SetPopupState ignores the repeat.
		SetPopupState (EPopUpState.REWARD_SCREEN_STAGE1);
		m_ptrITimer = TimerController.SharedInstance().AddTimer(TIME_PERIOD, Const.NOTIFICATION_TYPE.NONE);
		
		m_ptrRewards = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/CongratulationScreen");
		
		m_ptrRewards.transform.position = Vector3.zero;
		m_ptrRewards.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
		
		m_ptrCongratulationsText = m_ptrRewards.transform.FindChild("Congratulations").gameObject;
		
		if(m_bIsFromVideoAds)
		{
			m_bIsFromVideoAds = false;
			// The extra message line appears only for rewards flagged as coming from video ads.
			m_ptrRewards.transform.FindChild("Congratulations/Text_Message").gameObject.SetActive(true);
		}
		
		// 1. Command
		if (costValues.command > 0)
		{

			GameObject rewardPanel = GenerateRewardPanel (m_strCommandPanelName,
			                                              "+" + costValues.command + " Command");
			
			GameObject RewardIcon = (GameObject)Utility.instantiateGameObjectFormBundle(null, 
			                                                                 "UI/Prefabs/Powers/Command");
			
			SetIconValues (RewardIcon, rewardPanel);
			
			SetColorOfPanel (rewardPanel, commandColor);
			
			m_ptrRewardList.Add (rewardPanel);
		}
		
		// 2. Power
		if (costValues.power > 0)
		{
			GameObject rewardPanel = GenerateRewardPanel (m_strPowerPanelName, 
			                                              "+" + costValues.power + " Power");
			
			GameObject rewardIcon = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/Powers/Power");
			
			SetIconValues (rewardIcon, rewardPanel);
			
			SetColorOfPanel(rewardPanel, powerColor);
			
			m_ptrRewardList.Add(rewardPanel);
		}
		
		// 3. Research
		if (costValues.research > 0)
		{
			GameObject rewardPanel = GenerateRewardPanel (m_strResearchPanelName, "+" + costValues.research + " Research");
			
			GameObject rewardIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/Research");
			
			SetIconValues (rewardIcon, rewardPanel);

			SetColorOfPanel(rewardPanel, researchColor);
			
			m_ptrRewardList.Add(rewardPanel);
		}

       //4.dilithium
		if ( costValues.badges > 0)
		{
			// Dilithium amounts come from costValues.badges, the same field the reveal step and
			// AddBonusRewards read.
			GameObject rewardPanel = GenerateRewardPanel (m_strDilithiumPanelName, "+" + costValues.badges + " Dilithium");
			
			GameObject rewardIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/Dilithium");
			
			SetIconValues (rewardIcon, rewardPanel);
			
			SetColorOfPanel(rewardPanel, badgesColor);
			
			m_ptrRewardList.Add(rewardPanel);
		}
		
		// 5. Crew
		if (costValues.crew > 0)
		{
			GameObject rewardPanel = GenerateRewardPanel (m_strCrewPanelName, "+" + costValues.crew + " Crew");

			GameObject RewardIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/Crew");
			
			SetIconValues (RewardIcon, rewardPanel);
			
			m_ptrRewardList.Add(rewardPanel);
		}
		
		// 6. Points
		if (costValues.points > 0)
		{
			// The XP panel is driven by costValues.points.
			GameObject rewardPanel = GenerateRewardPanel (m_strXpPanelName, "+" + costValues.points + " Xp");
			
			GameObject rewardIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/xp_new");
			
			SetIconValues (rewardIcon, rewardPanel);
			
			m_ptrRewardList.Add(rewardPanel);
			// Applied after SetIconValues, this replaces the scale chosen there with a smaller one
			// for the XP icon.
			rewardIcon.transform.localScale = new Vector3(200, 200, 1);
		}
		
		// 7. VIP
		if (_curCongratulation.vipImagePath != null)
		{
			GameObject rewardPanel = GenerateRewardPanel (m_strVIPPanelName, _curCongratulation.vipName);
			
			GameObject rewardIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/" + _curCongratulation.vipImagePath);
			
			SetIconValues (rewardIcon, rewardPanel);
			
			m_ptrRewardList.Add(rewardPanel);
		}

		// The officer panel is named after the avatar object and is not part of the reveal
		// sequence, so its label is shown right away.
		if (_curCongratulation.officerReward != null )
		{
			GameObject rewardPanel = GenerateRewardPanel (_curCongratulation.officerReward.GetAvatarGameObject().name, _curCongratulation.officerReward.GetAvatarGameObject().name);

			// The avatar is switched to the NGUI layer and activated only for the copy, so the
			// clone inherits both. The source then gets its old layer back and is deactivated.
			LayerMask prevLayer = (LayerMask)_curCongratulation.officerReward.GetAvatarGameObject().layer;
			_curCongratulation.officerReward.ChangeAvatarLayer (_curCongratulation.officerReward.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
			_curCongratulation.officerReward.GetAvatarGameObject().SetActive (true);
			GameObject RewardIcon = Object.Instantiate (_curCongratulation.officerReward.GetAvatarGameObject()) as GameObject;
			_curCongratulation.officerReward.ChangeAvatarLayer (_curCongratulation.officerReward.GetAvatarGameObject().transform, prevLayer);
			_curCongratulation.officerReward.GetAvatarGameObject().SetActive (false);

			SetIconValues (RewardIcon, rewardPanel);
			
			m_ptrRewardList.Add (rewardPanel);

			// SetIconValues hid the clone, and no checker step reveals it, so it is reactivated
			// here.
			RewardIcon.SetActive (true);

			RewardIcon.transform.localScale = new Vector3 (3, 3, 3);
			RewardIcon.transform.localPosition = new Vector3 (RewardIcon.transform.localPosition.x, RewardIcon.transform.localPosition.y, -5);
			rewardPanel.transform.Find("Text_Count").gameObject.SetActive (true);
		}
		
		// 8. Other
		if (_curCongratulation.animPath != null)
		{
			// Other entries use animPath as the prefab name under UI/Prefabs/Powers.
			GameObject rewardPanel = GenerateRewardPanel (m_strOtherPanelName, str_Other);
			
			GameObject rewardIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/" + _curCongratulation.animPath);
			
			SetIconValues (rewardIcon, rewardPanel);
			
			m_ptrRewardList.Add(rewardPanel);
		}
		
		// Arrange the images
		float xDistance = 230;
		float yDistance = 100;
		
		// With three or fewer panels the title sits lower.
		if (m_ptrRewardList.Count <= 3)
			m_ptrCongratulationsText.transform.localPosition = new Vector3 (0, -100, 0);
		else
			m_ptrCongratulationsText.transform.localPosition = new Vector3 (0, -80, 0);
		
		// Layout: 2 rewards sit at x = -115 and +115. With 4 rewards, the first two take y = 50
		// and the last two take y = -150, both at x = ±115. An odd count N centres on zero; for N
		// = 3, x is -230, 0 and 230 at y = -65. Larger even counts use the same two rows,
		// each holding half the rewards centred on zero.
		if (m_ptrRewardList.Count % 2 == 0)
		{
			if (m_ptrRewardList.Count / 2 == 1)
			{
				float pos = -0.5f;
				foreach (GameObject item in m_ptrRewardList)
				{
					Vector3 p = item.transform.position;
					item.transform.localPosition = p + new Vector3 (pos * xDistance, -50, 0);

					pos += 1;
				}
			}
			else
			{
				int i = 1;
				int sign = 1;
				// With 6 panels, pos starts at -(3 - 1) / 2 = -1, so the first three land at x =
				// -230, 0 and 230 with y = 100 - 50 = 50. After the third panel i reaches 4, pos
				// resets, and the last three take y = -150.
				float pos = -(m_ptrRewardList.Count / 2 - 1) / 2f;
				foreach (GameObject item in m_ptrRewardList)
				{
					Vector3 p = item.transform.position;
					item.transform.localPosition = p + new Vector3 (pos * xDistance, (yDistance * sign - 50), 0);

					pos += 1;
					i++;
					if (i > m_ptrRewardList.Count / 2 && sign == 1)
					{
						pos = -(m_ptrRewardList.Count / 2 - 1) / 2f;
						sign = -1;
					}
				}
			}
		}
		else
		{
			// With 5 panels pos runs from -2 to 2, giving x = -460, -230, 0, 230 and 460; a single
			// panel sits at x = 0.
			int pos = (m_ptrRewardList.Count - 1) / 2;
			pos = -1* pos;

			foreach (GameObject item in m_ptrRewardList)
			{
				Vector3 p = item.transform.position;
				item.transform.localPosition = p + new Vector3 (pos * xDistance, -65, 0);
				pos += 1;
			}
		}
	}

	/// <summary>
	/// Runs when the checker timer is destroyed. It shows the current panel's label and icon,
	/// removes the checker and marks the step complete, so the next poll of
	/// IsRewardScreenAnimationOver moves on.
	/// </summary>
	void OnCheckerAnimationCompleted()
	{
		m_ptrCheckerTimer = null;

		m_ptrCurPanel.transform.Find ("Text_Count").gameObject.SetActive (true);
		m_ptrCurPanel.transform.Find (m_strRewardIcon).gameObject.SetActive (true);

		Object.Destroy (m_ptrChecker);

		m_bIsCurRewardAnimationCompleted = true;
	}

	/// <summary>
	/// Covers a panel with the checker sprite and starts a 1-second timer. Only one checker and one
	/// panel are tracked at a time, so reveal steps run strictly one after another.
	/// </summary>
	void GenerateCheckerAnimation (GameObject panel)
	{
		m_ptrChecker = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/Checker");
		m_ptrChecker.transform.parent = panel.transform;
		m_ptrChecker.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
		Vector3 localPos = new Vector3(2, 4, 0f);
		Vector3 localScale = new Vector3 (144, 150, 1);
		m_ptrChecker.transform.localPosition = localPos;
		m_ptrChecker.transform.localScale = localScale;

		m_ptrCurPanel = panel;
		m_ptrCheckerTimer = TimerController.SharedInstance().AddTimer(1f,Const.NOTIFICATION_TYPE.NONE);
	}

	/// <summary>
	/// Polled every frame in REWARD_SCREEN_STAGE1, and each call handles only the current
	/// ERewardAnimation step. A step with a reward starts its checker once and waits for the
	/// checker timer to finish. A step with nothing to show advances on the same call, so empty
	/// steps pass at one per frame. Returns true only when the Other step finishes.
	/// </summary>
	bool IsRewardScreenAnimationOver()
	{
		bool bIsOver = false;

		switch (m_eRewardAnimation)
		{
			case ERewardAnimation.Command:
				GameObject panel = GetRewardPanel(m_strCommandPanelName);

				// The Command step checks only the amount, not the panel; GenerateRewardScreen
				// creates the Command panel whenever that amount is positive.
				if (m_eCurCongratulation.costValues.command > 0 )
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				else
				{
					m_bIsCurRewardAnimationCompleted = true;
				}

				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.Power;
				}
				break;

			case ERewardAnimation.Power:
				panel = GetRewardPanel(m_strPowerPanelName);
				
				if (m_eCurCongratulation.costValues.power > 0 && panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				else
				{
					m_bIsCurRewardAnimationCompleted = true;
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.Research;
				}
				break;

			case ERewardAnimation.Research:
				panel = GetRewardPanel(m_strResearchPanelName);
				
				if (m_eCurCongratulation.costValues.research > 0 && panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				else
				{
					m_bIsCurRewardAnimationCompleted = true;
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.Dilithium;
				}
				break;

			case ERewardAnimation.Dilithium:
				panel = GetRewardPanel(m_strDilithiumPanelName);
				
				if (m_eCurCongratulation.costValues.badges > 0 && panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				else
				{
					m_bIsCurRewardAnimationCompleted = true;
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.Crew;
				}
				break;
			case ERewardAnimation.Crew:
				panel = GetRewardPanel(m_strCrewPanelName);
				
				if (m_eCurCongratulation.costValues.crew > 0 && panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				else
				{
					m_bIsCurRewardAnimationCompleted = true;
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.Xp;
				}
				break;

			case ERewardAnimation.Xp:
				panel = GetRewardPanel(m_strXpPanelName);
				
				if (m_eCurCongratulation.costValues.points > 0 && panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				else
				{
					m_bIsCurRewardAnimationCompleted = true;
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.VIP;
				}
				break;
			case ERewardAnimation.VIP:
				panel = GetRewardPanel(m_strVIPPanelName);
				
				// VIP and Other have no else branch. When their panel is absent they still
				// advance, because the completed flag is still true from the previous step's
				// hand-off.
				if (panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					m_eRewardAnimation = ERewardAnimation.Other;
				}
				break;

			case ERewardAnimation.Other:
				panel = GetRewardPanel(m_strOtherPanelName);
				
				if (panel != null)
				{
					if (!m_bIsRewardAnimationStarted)
					{
						m_bIsRewardAnimationStarted = true;
						m_bIsCurRewardAnimationCompleted = false;
						GenerateCheckerAnimation(panel);
					}
				}
				
				if (m_bIsCurRewardAnimationCompleted)
				{
					m_bIsRewardAnimationStarted = false;
					m_bIsCurRewardAnimationCompleted = true;
					// Resetting to Command prepares the sequence for the next reward screen.
					m_eRewardAnimation = ERewardAnimation.Command;
					bIsOver = true;
				}
				break;
		}

		return bIsOver;
	}

	/// <summary>
	/// Searches only the direct children of m_ptrRewards and returns the first name match, or null.
	/// </summary>
	GameObject GetRewardPanel(string panelName)
	{
		GameObject panelFound = null;

		foreach (Transform child in m_ptrRewards.transform)
		{
			if (child.name == panelName)
			{
				panelFound = child.gameObject;
				break;
			}
		}

		return panelFound;
	}
	

	/// <summary>
	/// Tints every direct child that carries a UISprite; deeper children keep their colours.
	/// </summary>
	void SetColorOfPanel (GameObject panel, Color32 panelColor)
	{
		GameObject rewardObject = panel;
		
		Transform childTransform = rewardObject.transform;
		
		foreach (Transform child in childTransform)
		{
			if (child.GetComponent<UISprite>() != null)
			{
				child.GetComponent<UISprite>().color = panelColor;
			}
		}
	}

	/// <summary>
	/// Ignores a stage equal to the last one set through this method. States assigned directly to
	/// g_ePopUpState in the NONE branch do not update g_ePrevPopupState.
	/// </summary>
	void SetPopupState (EPopUpState popupState)
	{
		if (popupState == g_ePrevPopupState)
		{
			return;
		}

		g_ePrevPopupState = popupState;
		g_ePopUpState = popupState;
	}

	/// <summary>
	/// Advances the popup by one step. A LevelUp entry goes from NONE to CREATE_LEVELUP_SCREEN,
	/// then through both level-up stages and both reward stages, then DESTROY and back to NONE. The
	/// other listed types go from NONE to CREATE_CONGRATULATIONS_SCREEN and then straight to
	/// REWARD_SCREEN_STAGE1.
	/// </summary>
	void LevelIncreasePopup()
	{
				switch (g_ePopUpState)
				{
				case EPopUpState.NONE:
						// A new entry starts only when the queue is non-empty, no HUD animation
						// has paused it and no mini game is running. The head entry is read here,
						// not removed.
						if (g_pszCongratulationList.Count > 0 && m_bEnableCongratulationAnimation && !MiniGameManager.IsRunning())
						{
								m_eCurCongratulation = g_pszCongratulationList[0];

								if (m_eCurCongratulation.congratulationType == ECongratulationType.LevelUp)
								{
										g_ePopUpState = EPopUpState.CREATE_LEVELUP_SCREEN;
								}
								else if (m_eCurCongratulation.congratulationType == ECongratulationType.AssignmentCompleted)
								{
										g_ePopUpState = EPopUpState.CREATE_CONGRATULATIONS_SCREEN;
								}
								else if (m_eCurCongratulation.congratulationType == ECongratulationType.VIP_Unlocked)
								{
										g_ePopUpState = EPopUpState.CREATE_CONGRATULATIONS_SCREEN;
								}
								else if (m_eCurCongratulation.congratulationType == ECongratulationType.MissionCompleted)
								{
										g_ePopUpState = EPopUpState.CREATE_CONGRATULATIONS_SCREEN;
								}
								else if (m_eCurCongratulation.congratulationType == ECongratulationType.UnCategorized)
								{
										g_ePopUpState = EPopUpState.CREATE_CONGRATULATIONS_SCREEN;
								}

								// Everything under Camera/Anchor except PopUpPanel stays hidden
								// until DESTROY restores it.
								GameObject anchorPopUpPanel = GameObject.Find("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
								DisablePanels(true, anchorPopUpPanel);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PLAY_CONGRATULATION_ANIMATION);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_EXPLORATION_PLANETS);
						
						}
								break;


				case EPopUpState.CREATE_LEVELUP_SCREEN:
						if (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.OfficersScreen)
						{
								OfficersMenuAction.RestoreAllAvatars();
						}

						//DESTROY ASSIGNMENT POPUP
						if (UIController.GetSharedInstance().GetPopupSharedInstance().GetInitiateassignmentPopup() != null)
						{
								UIController.GetSharedInstance().GetPopupSharedInstance().DestroyAssignmentInitiatePopup();
						}
						else
						{
								DestoryAssign();
						}
						//EXPANSION POPUP
						if (UIController.GetSharedInstance().GetPopupSharedInstance().GetCurrentPopup() != null)
						{
								DestroyExpansionPopups();
						}
						GenerateLevelUpScreen ();
						SetPopupState (EPopUpState.LEVELUP_SCREEN_STAGE1);
						// During the ship tutorial a level-up also advances the tutorial. At
						// tutorial index 15 or 14 with step count 4, the same block also sets the
						// ship tutorial counters and flags and hides the tutorial view.
						if (MainDriver.g_bIsShipTutorialRunning)
						{
							if(TutorialController.getSharedInstance().getCurrentTutorialIndex() == 15 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 4){

								TutorialController.getSharedInstance().shipTutorialStepsCount = 4;
								TutorialController.getSharedInstance().shipTutorialStepsIndex = 11;

								TutorialController.getSharedInstance().setNewChallengeTutorialCount(16);
								TutorialController.getSharedInstance().setIsShipTutorial(true);
								TutorialController.getSharedInstance().setIsNewChallengeTutorial(false);
								TutorialController.getSharedInstance().setIsChallengeTutorial(false);
								MainDriver.g_bIsIntroMissionFinished = true;
								MainDriver.g_bIsShipTutorialRunning = true;
								
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
							}else if(TutorialController.getSharedInstance().getCurrentTutorialIndex() == 14 && TutorialController.getSharedInstance().getCurrentTutorialStepCount() == 4){

								TutorialController.getSharedInstance().shipTutorialStepsCount = 4;
								TutorialController.getSharedInstance().shipTutorialStepsIndex = 11;

								TutorialController.getSharedInstance().setNewChallengeTutorialCount(16);
								TutorialController.getSharedInstance().setIsShipTutorial(true);
								TutorialController.getSharedInstance().setIsNewChallengeTutorial(false);
								TutorialController.getSharedInstance().setIsChallengeTutorial(false);
								MainDriver.g_bIsIntroMissionFinished = true;
								MainDriver.g_bIsShipTutorialRunning = true;
								
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
							}else{
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
							}
						}
						
						break;
						
				case EPopUpState.CREATE_CONGRATULATIONS_SCREEN:
						if (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.OfficersScreen)
						{
								OfficersMenuAction.RestoreAllAvatars();
						}
						
						GenerateRewardScreen (m_eCurCongratulation);
						break;
						
				// Waits for the timer started in GenerateLevelUpScreen, then starts a second one.
				// Any tap made during the first wait is cleared so it cannot skip stage 2.
				case EPopUpState.LEVELUP_SCREEN_STAGE1:
						if (m_ptrITimer == null) {
								m_ptrITimer = TimerController.SharedInstance().AddTimer(TIME_PERIOD, Const.NOTIFICATION_TYPE.NONE);
								SetPopupState(EPopUpState.LEVELUP_SCREEN_STAGE2);
								if(m_bIsTap)
									m_bIsTap = false;
						}
						break;
						
				// Leaves this stage on a tap or when the second timer ends, but only once no other
				// popup exists. The level-up object is destroyed before the reward screen is
				// built.
				case EPopUpState.LEVELUP_SCREEN_STAGE2:
						if (m_bIsTap || m_ptrITimer == null)
						{
								if (PopUp.g_PopupExists == false)
								{
										if (LevelUpObjects () != null)
										{
												Object.Destroy (LevelUpObjects ());
										}
										
										SetPopupState (EPopUpState.REWARD_SCREEN_STAGE1);
										
										GenerateRewardScreen (m_eCurCongratulation);
										
										m_bIsTap = false;
								}
						}
						break;
						
				// Stays here until the reveal sequence ends, then starts the timer that
				// REWARD_SCREEN_STAGE2 waits on.
				case EPopUpState.REWARD_SCREEN_STAGE1:
						if (IsRewardScreenAnimationOver ())
						{
								SetPopupState (EPopUpState.REWARD_SCREEN_STAGE2);
								
								m_ptrITimer = TimerController.SharedInstance().AddTimer(TIME_PERIOD, Const.NOTIFICATION_TYPE.NONE);
								if(m_bIsTap)
									m_bIsTap = false;
						}
						break;
						
				case EPopUpState.REWARD_SCREEN_STAGE2:
						if (m_bIsTap || m_ptrITimer == null)
						{
								SetPopupState (EPopUpState.DESTROY);
								m_bIsTap = false;
						}
						break;
						
				// Teardown runs in this order: state back to NONE, screens destroyed, rewards
				// granted, entry removed, panels restored, officer touch re-enabled, then events
				// fired. Rewards are granted only here, after the popup is dismissed.
				case EPopUpState.DESTROY:
						SetPopupState (EPopUpState.NONE);
						if (LevelUpObjects () != null)
						{
								Object.Destroy (LevelUpObjects ());
						}
						if (GetRewardsParent () != null)
						{
								Object.Destroy (GetRewardsParent ());
						}
						
						AddBonusRewards ();
						
						// Removes the first entry equal to the one shown, which is the head entry
						// taken in NONE.
						g_pszCongratulationList.Remove (m_eCurCongratulation);
						m_ptrRewardList.Clear ();

						GameObject anchorPopUp = GameObject.Find("GameUI").transform.FindChild ("Camera/Anchor/PopUpPanel").gameObject;
						DisablePanels(false, anchorPopUp);
						OfficerStory.m_bCanOfficerTakeTouch = true;

						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TRIGGER_ASSIGNMENTS_AFTERLEVELUP);
				    	EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CONGRATULATION_ANIMATION_COMPLETED);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_EXPLORATION_PLANETS);
						// Runs only after a level-up screen, and ShowRateTheApp clears
						// isLevelUpScreen again.
						if(isLevelUpScreen)
						ShowRateTheApp();
						break;
				}
	}

	/// <summary>
	/// Adds the entry's command, research, power and badges through HUDdisplay.ChangeCostValues.
	/// Points go straight into HUDdisplay.g_iXP, and the score update event follows.
	/// </summary>
	void AddBonusRewards()
	{
		HUDdisplay.ChangeCostValues (true,
		                             m_eCurCongratulation.costValues.command,
		                             m_eCurCongratulation.costValues.research,
		                             m_eCurCongratulation.costValues.power,
		                             m_eCurCongratulation.costValues.badges,
		                             0);
		
		if (m_eCurCongratulation.costValues.points > 0)
		{
			HUDdisplay.g_iXP += m_eCurCongratulation.costValues.points;
		}

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
	}

	/// <summary>
	/// UnRegisterEvents removes exactly this set of listeners.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_XP_INCREASED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TOUCH_END, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_XP_INCREASED, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_TOUCH_END, this);
	}
	
	/// <summary>
	/// Timer, touch and HUD events only set fields that LevelIncreasePopup and
	/// IsRewardScreenAnimationOver poll. The XP and assignment events queue congratulations.
	/// </summary>
	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type)
		{
			case EventId.EVENT_TIMER_DESTROYED:
				// Only the two timers stored by this class are recognised; other destroyed timers
				// are ignored.
				if ((Timer)data == m_ptrITimer)
				{
					m_ptrITimer = null;
				}
				else if ((Timer)data == m_ptrCheckerTimer)
				{
					OnCheckerAnimationCompleted();
				}
				break;
				
			case EventId.EVENT_TOUCH_START:
				m_bIsTap = true;
				break;

			case EventId.EVENT_TOUCH_END:
				break;
				
			case EventId.EVENT_XP_INCREASED:
				CheckXp();
				break;
				
			case EventId.EVENT_RESOURCE_ROOM_TILE_ANIMATION_STARTED:
			case EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED:
				// Outside the ship tutorial a HUD animation stops a new congratulation from
				// starting. One already on screen keeps running, because the gate is read only in
				// the NONE stage.
				if (!MainDriver.g_bIsShipTutorialRunning)
				{
					m_bEnableCongratulationAnimation = false;
				}
				
				break;
				
			case EventId.EVENT_RESOURCE_ROOM_TILE_ANIMATION_COMPLETED:
			case EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED:
				m_bEnableCongratulationAnimation = true;
				
				break;

			case EventId.EVENT_ASSIGNMENT_CONGRATULATION_PLAY:
				if (UIController.GetSharedInstance().GetPreviousState() == UIController.EUIState.ExplorationMap)
				{
					// A culling mask of 1 makes the main camera render only layer 0.
					UIController.camera_main.cullingMask = 1;
				}
		
				//Destroy assignment

				if (UIController.GetSharedInstance().GetPopupSharedInstance().GetInitiateassignmentPopup() != null)
				{
						UIController.GetSharedInstance().GetPopupSharedInstance().DestroyAssignmentInitiatePopup();
				}
				else
				{
						DestoryAssign();
				}
				// Officer touch stays off until the DESTROY stage turns it back on.
				OfficerStory.m_bCanOfficerTakeTouch = false;
				// data is cast to Cost and queued as the assignment's rewards.
				AssignmentCompleted((Cost)data);
				if (MainDriver.g_bIsShipTutorialRunning)
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
				}
				break;
		}
	}
}
