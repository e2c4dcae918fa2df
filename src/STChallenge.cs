using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A running challenge (ChallengeControl.GetCurrentChallenge). It plays the challenge's opening
/// story, shows its screen with the start overlay (IDLE), and plays it by its scenario's rules once
/// the player starts it (IN_CHALLENGE), until it ends in SUCCESS or FAILURE; then its closing story
/// plays, if it has one, and ChallengeControl ends it.
///
/// Which screen and which rules come from the scenario: a Scenarios_1_5_0 is a combat challenge
/// on ChallengeUI2014 (menus 1_5_0, or 1_5_3 for a training), any other an energy challenge on
/// ChallengeUI (menus 1_4_0 / 1_4_3).
///
/// Combat: the officers (character codes containing "oc110") and the enemies (the other codes)
/// have health. Cubes come in waves (an energy cube counts for both attack and defense); an attack
/// costs 5 attack cubes (character combat: tap an enemy and every standing officer fires a phaser
/// at it; space combat: tap an enemy ship, or the crosshair for the first one standing, and the
/// ship fires), a heal costs 5 defense cubes (tap an officer). Every timeIntervalForEnemyAttack
/// seconds an enemy fires at an officer. When no enemy stands the challenge is won, when no officer
/// stands it is lost (through ChallengeUI2014.InvokeResult).
///
/// Energy: neutral cubes come in waves and the screen spends them on progress and repairs; every
/// damageTime seconds the enemy adds damage on the screen; the screen wins the challenge when its
/// progress bar fills and loses it when its damage bar does. When the time limit runs out the
/// challenge is lost (EVENT_PLAY_FAIL_ANIM to the screen).
///
/// The challenge's own data (its entity) may name its stories: "storyFile" (a story file of the
/// stories bundle), "storyId" (the opening story; the file's first story when missing),
/// "successStoryId" and "failureStoryId" (closing stories; none when missing). Without a story the
/// characters simply take the stage: the officers on the left, the others facing them.
///
/// In the opening mission and the new-challenge tutorial the player's actions move the tutorial
/// on (EVENT_TUTORIAL_NEXT_STEP): an attack, a heal, and a tap on a step that only shows a message;
/// a tap on a step that sends cubes starts the tutorial's cube timer.
/// </summary>
public class STChallenge : IEventListener
{
	/** Cubes an attack or a heal takes (the combat screen shows its crosshair from this many attack cubes) */
	public const int CUBES_PER_ACTION = 5;

	/** The skill a difficulty level asks of the officers */
	private const int SKILL_PER_DIFFICULTY_LEVEL = 20;

	/** Health of each character of an energy challenge, where no scenario gives one */
	private const int DEFAULT_HEALTH = 100;

	/** The stage story of a challenge without a story: its background number names no image */
	private const string STAGE_BACKGROUND = "C0";

	/** The idle animation the characters stand in on the stage */
	private const string STAGE_ANIMATION = "o637";

	/** The music that plays while a challenge of each type is played */
	private static readonly Dictionary<EChallengeType, SoundManager.ALLSOUNDS> g_PlayMusic = new Dictionary<EChallengeType, SoundManager.ALLSOUNDS>
	{
		{ EChallengeType.SPACE_COMBAT, SoundManager.ALLSOUNDS.ID_SpaceCombatChallengeGameplay },
		{ EChallengeType.CHARACTER_COMBAT, SoundManager.ALLSOUNDS.ID_CharacterCombatChallengeGameplay },
		{ EChallengeType.DIPLOMACY, SoundManager.ALLSOUNDS.ID_DiplomacyChallengeGameplay },
		{ EChallengeType.ENGINEERING, SoundManager.ALLSOUNDS.ID_EngineeringChallengeGameplay },
		{ EChallengeType.MEDICAL, SoundManager.ALLSOUNDS.ID_MedicalChallengeGameplay },
		{ EChallengeType.SCIENCE, SoundManager.ALLSOUNDS.ID_ScienceChallengeGameplay },
	};

	public bool m_ChallengeOver;
	public ChallengeStory m_ChallengeStory;
	public bool m_AllowShowCrosshair;
	public int m_UnlockedAttackLevel;
	public int m_UnlockedRepairLevel;

	private ChallengeData m_ChallengeInfo;
	private List<string> m_pszCharacterCodes;
	private int m_iDifficulty;
	private BaseScenario m_Scenario;
	private EChallengeState m_eState;
	private bool m_bPaused;

	private List<Avatar> m_pszOfficers;
	private List<Avatar> m_pszEnemies;
	private List<int> m_pszOfficersHealth;
	private List<int> m_pszEnemiesHealth;

	private ChallengeCubeManager m_CubeManager;
	private Timer m_ChallengeTimer;
	private Timer m_EnemyAttackTimer;
	private bool m_bChallengeTimerHeld;

	private GameObject m_ChallengeRoot;
	private GameObject m_Background;
	private GameObject m_AvatarHolder;

	private StoryFile m_StoryFile;
	private int m_iSuccessStoryId;
	private int m_iFailureStoryId;
	private bool m_bClosingStoryPlaying;

	public STChallenge(ChallengeData _ChallengeInfo, List<string> _Characters, int _Difficulty, BaseScenario _Scenario)
	{
		m_ChallengeInfo = _ChallengeInfo;
		m_pszCharacterCodes = new List<string>(_Characters);
		m_iDifficulty = _Difficulty;
		m_Scenario = _Scenario;
		m_eState = EChallengeState.INTRODUCTION;
		m_AllowShowCrosshair = true;

		m_pszOfficers = new List<Avatar>();
		m_pszEnemies = new List<Avatar>();
		m_pszOfficersHealth = new List<int>();
		m_pszEnemiesHealth = new List<int>();
		// One health entry for each code, in the order of the codes; the story drops the entries of
		// the characters its scenes have no place for.
		for (int i = 0; i < m_pszCharacterCodes.Count; i++)
		{
			if (m_pszCharacterCodes[i].Contains("oc110"))
			{
				m_pszOfficersHealth.Add(GetFullOfficerHealth());
			}
			else
			{
				m_pszEnemiesHealth.Add(GetFullEnemyHealth());
			}
		}
	}

	/// <summary>
	/// Builds the stage and plays the opening story (the stage story when the challenge has none);
	/// the start overlay comes when it ends.
	/// </summary>
	public void Start()
	{
		RegisterEvents();

		m_ChallengeRoot = new GameObject("ChallengeRoot");
		m_ChallengeRoot.transform.localScale = new Vector3(6.25f, 6f, 1);
		m_ChallengeRoot.transform.position = Vector3.zero;
		m_Background = new GameObject("Background");
		m_Background.transform.parent = m_ChallengeRoot.transform;
		m_Background.transform.localPosition = Vector3.zero;
		m_Background.transform.localScale = new Vector3(6.25f, 6f, 1);
		m_AvatarHolder = new GameObject("Avatars");
		m_AvatarHolder.transform.parent = m_ChallengeRoot.transform;
		m_AvatarHolder.transform.localPosition = Vector3.zero;
		m_AvatarHolder.transform.localScale = new Vector3(6.25f, 6f, 1);

		Hashtable challengeData = HashTableRetrieval.GetHashTableFromStringCode(m_ChallengeInfo.categoryCode + "-" + m_ChallengeInfo.code);
		string storyFile = HashTableValues.GetText(challengeData, "storyFile").Trim();
		m_iSuccessStoryId = HashTableRetrieval.GetInt(challengeData, "successStoryId", -1);
		m_iFailureStoryId = HashTableRetrieval.GetInt(challengeData, "failureStoryId", -1);

		StoryData openingStory = null;
		if (storyFile.Length > 0)
		{
			m_StoryFile = new StoryFile(HashTableRetrieval.GetHashTableFromStringCode("Parse" + storyFile));
			int storyId = HashTableRetrieval.GetInt(challengeData, "storyId", -1);
			openingStory = storyId >= 0 ? m_StoryFile.GetStory(storyId) : (m_StoryFile.Stories.Count > 0 ? m_StoryFile.Stories[0] : null);
		}

		if (openingStory == null || openingStory.Scenes.Count == 0)
		{
			openingStory = GetStageStory();
		}
		m_eState = EChallengeState.INTRODUCTION;
		m_ChallengeStory = new ChallengeStory(m_ChallengeRoot, m_AvatarHolder, m_Background, m_pszCharacterCodes, this);
		m_ChallengeStory.LoadBackgroundAndCharacters(openingStory);
		MatchHealthToCharacters();
	}

	/// <summary>
	/// A one-second scene that puts every character on the stage, standing: the officers ("of1",
	/// "of2", ...) on the left, the others ("en1", ...) facing them on the right.
	/// </summary>
	private StoryData GetStageStory()
	{
		ArrayList characters = new ArrayList();
		int officers = 0;
		int others = 0;
		for (int i = 0; i < m_pszCharacterCodes.Count; i++)
		{
			Hashtable character = new Hashtable();
			character["AnimationType"] = STAGE_ANIMATION;
			if (m_pszCharacterCodes[i].Contains("oc110"))
			{
				officers++;
				character["OfficerId"] = "of" + officers;
				character["EndLoc"] = (2 + 6 * officers) + ",30";
			}
			else
			{
				others++;
				character["OfficerId"] = "en" + others;
				character["EndLoc"] = (28 + 6 * others) + ",26";
				character["isFlipped"] = "1";
			}
			characters.Add(character);
		}
		Hashtable scene = new Hashtable();
		scene["SceneDuration"] = "1";
		scene["Characters"] = characters;
		ArrayList scenes = new ArrayList();
		scenes.Add(scene);
		Hashtable story = new Hashtable();
		story["background_image_id"] = STAGE_BACKGROUND;
		story["Scenes"] = scenes;
		return new StoryData(story);
	}

	/// <summary>
	/// Runs every frame while the challenge is current: its story plays and its cubes move.
	/// </summary>
	public void Update()
	{
		m_ChallengeStory.Update();
		if (m_CubeManager != null && m_eState == EChallengeState.IN_CHALLENGE)
		{
			m_CubeManager.Update();
		}
	}

	#region Getters

	public ChallengeData GetChallengeInfo()
	{
		return m_ChallengeInfo;
	}

	public BaseScenario GetScenario()
	{
		return m_Scenario;
	}

	public int GetChallengeDifficultyLevel()
	{
		return m_iDifficulty;
	}

	public EChallengeState GetState()
	{
		return m_eState;
	}

	public bool GetIsPaused()
	{
		return m_bPaused;
	}

	public ChallengeStory GetChallengeStory()
	{
		return m_ChallengeStory;
	}

	public ChallengeCubeManager GetCubeManager()
	{
		return m_CubeManager;
	}

	public void SetCubeManager(ChallengeCubeManager _CubeManager)
	{
		m_CubeManager = _CubeManager;
	}

	/// <summary>
	/// The clock of an energy challenge's time limit; null before the start, after the time ran out
	/// and for combat challenges, which have none.
	/// </summary>
	public Timer GetRemainingTime()
	{
		return m_ChallengeTimer;
	}

	public List<Avatar> GetAllOfficersList()
	{
		return m_pszOfficers;
	}

	public List<Avatar> GetAllEnemiesList()
	{
		return m_pszEnemies;
	}

	public List<int> GetAllOfficersHealthList()
	{
		return m_pszOfficersHealth;
	}

	public List<int> GetAllEnemiesHealthList()
	{
		return m_pszEnemiesHealth;
	}

	/// <summary>
	/// The officers followed by the enemies, the order the story lists its characters in.
	/// </summary>
	public List<Avatar> GetAllChallengeCharactersList()
	{
		List<Avatar> characters = new List<Avatar>(m_pszOfficers);
		characters.AddRange(m_pszEnemies);
		return characters;
	}

	/// <summary>
	/// The health of GetAllChallengeCharactersList's characters, in the same order.
	/// </summary>
	public List<int> GetAllChallengeCharactersHealthList()
	{
		List<int> health = new List<int>(m_pszOfficersHealth);
		health.AddRange(m_pszEnemiesHealth);
		return health;
	}

	/// <summary>
	/// Each officer's skill for the type (0 for one without officer info).
	/// </summary>
	public List<int> GetOfficersSkillList(EChallengeType _Type)
	{
		List<int> skills = new List<int>();
		for (int i = 0; i < m_pszOfficers.Count; i++)
		{
			skills.Add(m_pszOfficers[i].GetOfficerSkillForType(_Type));
		}
		return skills;
	}

	/// <summary>
	/// The enemies still standing.
	/// </summary>
	public int GetEnemyCount()
	{
		int count = 0;
		for (int i = 0; i < m_pszEnemies.Count; i++)
		{
			if (GetHealth(m_pszEnemiesHealth, i) > 0)
			{
				count++;
			}
		}
		return count;
	}

	public List<SceneCharacterBind> GetSceneCharacterBindList()
	{
		return m_ChallengeStory.GetSceneCharacterBind();
	}

	/// <summary>
	/// A combat challenge (scenario 1.5.0): attack and defense cubes, health, the ChallengeUI2014
	/// screen.
	/// </summary>
	public bool IsCombatChallenge()
	{
		return m_Scenario is Scenarios_1_5_0;
	}

	/// <summary>
	/// Cubes a perk adds to each wave: the "Additional Icons" perk of the energy screen, while it
	/// runs.
	/// </summary>
	public int GetAdditionalCubesPerWave()
	{
		if (IsCombatChallenge())
		{
			return 0;
		}
		return GetChallengeMenu().GetComponent<ChallengeUI>().GetNumberOfAdditionalCubesToBeSpawned();
	}

	#endregion

	#region State

	/// <summary>
	/// IN_CHALLENGE starts the play from the start overlay (or resumes a pause); SUCCESS and
	/// FAILURE end the challenge. Other states are taken as they are.
	/// </summary>
	public void SetState(EChallengeState _State)
	{
		switch (_State)
		{
			case EChallengeState.IN_CHALLENGE:
				if (m_eState == EChallengeState.IDLE)
				{
					BeginPlay();
				}
				else if (m_bPaused)
				{
					ResumeChallenge();
				}
				break;
			case EChallengeState.PAUSED:
				PauseChallenge();
				break;
			case EChallengeState.SUCCESS:
				EndChallenge(true);
				break;
			case EChallengeState.FAILURE:
				EndChallenge(false);
				break;
			default:
				m_eState = _State;
				break;
		}
	}

	/// <summary>
	/// Stops the play: the clock, the enemies, the cubes and the story stand still until
	/// ResumeChallenge. The state stays IN_CHALLENGE, as the game's callers expect (the tutorial's
	/// back-key prompt resumes an IN_CHALLENGE challenge on No); GetIsPaused tells the pause.
	/// </summary>
	public void PauseChallenge()
	{
		if (m_eState != EChallengeState.IN_CHALLENGE || m_bPaused)
		{
			return;
		}
		m_bPaused = true;
		if (m_ChallengeTimer != null)
		{
			m_ChallengeTimer.PauseTimer();
		}
		if (m_EnemyAttackTimer != null)
		{
			m_EnemyAttackTimer.PauseTimer();
		}
		if (m_CubeManager != null)
		{
			m_CubeManager.SetFrozen(true);
		}
		m_ChallengeStory.PauseScene();
	}

	/// <summary>
	/// Lets a paused play go on; the clock stays held while the tutorial holds it.
	/// </summary>
	public void ResumeChallenge()
	{
		if (!m_bPaused)
		{
			return;
		}
		m_bPaused = false;
		if (m_ChallengeTimer != null && !m_bChallengeTimerHeld)
		{
			m_ChallengeTimer.ResumeTimer(true);
		}
		if (m_EnemyAttackTimer != null)
		{
			m_EnemyAttackTimer.ResumeTimer(true);
		}
		if (m_CubeManager != null)
		{
			m_CubeManager.SetFrozen(false);
		}
		m_ChallengeStory.ResumeScene();
	}

	/// <summary>
	/// The tutorial's timer popup holds the clock, and the cubes can't be collected meanwhile.
	/// </summary>
	public void pauseChallengeTimer()
	{
		m_bChallengeTimerHeld = true;
		if (m_ChallengeTimer != null)
		{
			m_ChallengeTimer.PauseTimer();
		}
		if (m_CubeManager != null)
		{
			m_CubeManager.m_CollectCubeEnabled = false;
		}
	}

	public void resumeChallengeTimer()
	{
		m_bChallengeTimerHeld = false;
		if (m_ChallengeTimer != null && !m_bPaused)
		{
			m_ChallengeTimer.ResumeTimer(true);
		}
		if (m_CubeManager != null)
		{
			m_CubeManager.m_CollectCubeEnabled = true;
		}
	}

	/// <summary>
	/// Replaces the timer whose end makes the enemy strike (null: the enemy holds fire).
	/// </summary>
	public void SetEnemyAttackTimer(Timer _Timer)
	{
		if (m_EnemyAttackTimer != null && m_EnemyAttackTimer != _Timer)
		{
			m_EnemyAttackTimer.Destroy();
		}
		m_EnemyAttackTimer = _Timer;
		if (m_EnemyAttackTimer != null && m_bPaused)
		{
			m_EnemyAttackTimer.PauseTimer();
		}
	}

	/// <summary>
	/// The start overlay: the cubes are made ready, the stage is saved, and the challenge's screen
	/// shows its overlay, waiting for the player to start.
	/// </summary>
	private void ShowStartOverlay()
	{
		m_eState = EChallengeState.IDLE;
		if (m_CubeManager == null)
		{
			m_CubeManager = new ChallengeCubeManager(this);
		}
		// The screens' start puts every character back to the state saved last: the stage as the
		// opening story left it.
		List<Avatar> characters = GetAllChallengeCharactersList();
		for (int i = 0; i < characters.Count; i++)
		{
			characters[i].SaveStateToHolder();
		}

		UIController.GetSharedInstance().SetState(GetChallengeUIState());
		if (IsCombatChallenge())
		{
			GetChallengeMenu().GetComponent<ChallengeUI2014>().ShowStartOverlay();
		}
		else
		{
			GetChallengeMenu().GetComponent<ChallengeUI>().ShowStartOverlay();
		}
	}

	/// <summary>
	/// The player started: the clock (energy) and the enemy start, and the cubes come. In the
	/// opening mission and the new-challenge tutorial the tutorial sets the enemy's timer itself.
	/// </summary>
	private void BeginPlay()
	{
		m_eState = EChallengeState.IN_CHALLENGE;
		m_ChallengeOver = false;
		if (m_CubeManager != null)
		{
			m_CubeManager.SetFrozen(false);
		}
		if (!IsCombatChallenge())
		{
			m_ChallengeTimer = TimerController.SharedInstance().AddTimer(((Scenarios_1_4_1)m_Scenario).totalChallengeTime / 1000f, Const.NOTIFICATION_TYPE.NONE, null);
		}
		if (MainDriver.g_bIsIntroMissionFinished)
		{
			SetEnemyAttackTimer(TimerController.SharedInstance().AddTimer(GetEnemyAttackInterval(), Const.NOTIFICATION_TYPE.NONE, null));
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CHALLENGE_GAME_STARTED);
	}

	/// <summary>
	/// The challenge is won or lost: the play stops and the closing story plays, if there is one;
	/// then ChallengeControl ends the challenge.
	/// </summary>
	private void EndChallenge(bool _Success)
	{
		if (m_eState == EChallengeState.SUCCESS || m_eState == EChallengeState.FAILURE)
		{
			return;
		}
		m_eState = _Success ? EChallengeState.SUCCESS : EChallengeState.FAILURE;
		m_ChallengeOver = true;
		m_bPaused = false;
		StopPlay();

		StoryData closingStory = null;
		int storyId = _Success ? m_iSuccessStoryId : m_iFailureStoryId;
		if (m_StoryFile != null && storyId >= 0)
		{
			closingStory = m_StoryFile.GetStory(storyId);
		}
		if (closingStory != null && closingStory.Scenes.Count > 0)
		{
			m_bClosingStoryPlaying = true;
			m_ChallengeStory.LoadBackgroundAndCharacters(closingStory);
		}
		else
		{
			ChallengeControl.SharedInstance().StopChallenge();
		}
	}

	/// <summary>
	/// Stops the clock, the enemy and the cubes, and the play's music.
	/// </summary>
	private void StopPlay()
	{
		if (m_ChallengeTimer != null)
		{
			m_ChallengeTimer.Destroy();
			m_ChallengeTimer = null;
		}
		SetEnemyAttackTimer(null);
		if (m_CubeManager != null)
		{
			m_CubeManager.Destroy();
			m_CubeManager = null;
		}
		SoundManager.ALLSOUNDS music;
		if (g_PlayMusic.TryGetValue(m_ChallengeInfo.challengeType, out music))
		{
			SoundManager.SharedInstance.stopSound(music, true, false);
		}
	}

	/// <summary>
	/// Takes the challenge down (ChallengeControl.StopChallenge): the play and the story stop, the
	/// characters made for it go and the others go back to what they were doing, the stage and the
	/// screens are hidden. Returns whether the challenge was won.
	/// </summary>
	public bool Close()
	{
		UnRegisterEvents();
		StopPlay();
		DestroySpeechBubble();

		List<Avatar> characters = GetAllChallengeCharactersList();
		foreach (Avatar avatar in m_ChallengeStory.GetStoryCharacters())
		{
			if (!characters.Contains(avatar))
			{
				characters.Add(avatar);
			}
		}
		m_ChallengeStory.Destroy();
		for (int i = 0; i < characters.Count; i++)
		{
			Avatar avatar = characters[i];
			if (avatar.GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR || avatar.GetAvatarRole() == EAvatarRole.ALIEN)
			{
				avatar.Destroy();
				continue;
			}
			avatar.RestoreToPreviousState();
			// The officer's own story waited while the challenge played.
			foreach (OfficerStory officerStory in OfficerStoryControl.SharedInstance().m_pszOfficerStories)
			{
				if (officerStory.m_officerAvatar == avatar)
				{
					if (officerStory.m_LoadingIcon != null)
					{
						officerStory.m_LoadingIcon.SetActive(true);
					}
					if (officerStory.m_NotificationIcon != null)
					{
						officerStory.m_NotificationIcon.SetActive(true);
					}
					officerStory.ResumeStory();
				}
			}
		}

		UnityEngine.Object.Destroy(m_ChallengeRoot);
		UIController ui = UIController.GetSharedInstance();
		ui.SetPanel(ui.m_ptrChallengeMenu_1_5_0, false);
		ui.SetPanel(ui.m_ptrChallengeMenu_1_5_3, false);
		ui.SetPanel(ui.m_ptrChallengeMenu_1_4_0, false);
		ui.SetPanel(ui.m_ptrChallengeMenu_1_4_3, false);

		return m_eState == EChallengeState.SUCCESS;
	}

	#endregion

	#region Characters

	/// <summary>
	/// Removes the speech bubbles of the story's characters.
	/// </summary>
	public void DestroySpeechBubble()
	{
		foreach (SpeechBubble bubble in UnityEngine.Object.FindObjectsOfType<SpeechBubble>())
		{
			UnityEngine.Object.Destroy(bubble.gameObject);
		}
	}

	/// <summary>
	/// Only the enemy at the index can be tapped (the tutorial points at it); the officers keep
	/// theirs.
	/// </summary>
	public void enableEnemiesColliders(int _Index)
	{
		for (int i = 0; i < m_pszEnemies.Count; i++)
		{
			SetAvatarCollider(m_pszEnemies[i], i == _Index);
		}
	}

	/// <summary>
	/// Every character can be tapped again.
	/// </summary>
	public void enableRemainColliders()
	{
		List<Avatar> characters = GetAllChallengeCharactersList();
		for (int i = 0; i < characters.Count; i++)
		{
			SetAvatarCollider(characters[i], true);
		}
	}

	private static void SetAvatarCollider(Avatar _Avatar, bool _Enabled)
	{
		BoxCollider box = _Avatar.GetAvatarGameObject().GetComponent<BoxCollider>();
		if (box != null)
		{
			box.enabled = _Enabled;
		}
	}

	/// <summary>
	/// One health entry for each officer and each enemy, so both lists line up with the characters:
	/// entries of codes that made no character go, characters without one get full health.
	/// </summary>
	private void MatchHealthToCharacters()
	{
		while (m_pszOfficersHealth.Count > m_pszOfficers.Count)
		{
			m_pszOfficersHealth.RemoveAt(m_pszOfficersHealth.Count - 1);
		}
		while (m_pszOfficersHealth.Count < m_pszOfficers.Count)
		{
			m_pszOfficersHealth.Add(GetFullOfficerHealth());
		}
		while (m_pszEnemiesHealth.Count > m_pszEnemies.Count)
		{
			m_pszEnemiesHealth.RemoveAt(m_pszEnemiesHealth.Count - 1);
		}
		while (m_pszEnemiesHealth.Count < m_pszEnemies.Count)
		{
			m_pszEnemiesHealth.Add(GetFullEnemyHealth());
		}
	}

	private int GetFullOfficerHealth()
	{
		return IsCombatChallenge() ? ((Scenarios_1_5_0)m_Scenario).officersHealthPoints : DEFAULT_HEALTH;
	}

	private int GetFullEnemyHealth()
	{
		return IsCombatChallenge() ? ((Scenarios_1_5_0)m_Scenario).enemiesHealthPoints : DEFAULT_HEALTH;
	}

	private static int GetHealth(List<int> _Health, int _Index)
	{
		return _Index >= 0 && _Index < _Health.Count ? _Health[_Index] : 0;
	}

	#endregion

	#region Rules

	private float GetEnemyAttackInterval()
	{
		if (IsCombatChallenge())
		{
			return ((Scenarios_1_5_0)m_Scenario).timeIntervalForEnemyAttack;
		}
		return ((Scenarios_1_4_1)m_Scenario).damageTime;
	}

	/// <summary>
	/// The time limit ran out before the progress bar filled: the energy screen plays its failure.
	/// </summary>
	private void OnTimeUp()
	{
		if (m_ChallengeOver || IsCombatChallenge())
		{
			return;
		}
		m_ChallengeOver = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PLAY_FAIL_ANIM, GetChallengeMenu().GetComponent<ChallengeUI>());
	}

	/// <summary>
	/// The enemy strikes: on the energy screen it adds damage; in character combat a standing enemy
	/// fires a phaser at a standing officer (the hit counts when it arrives); in space combat the
	/// ship is hit and a standing officer takes it.
	/// </summary>
	private void EnemyAttack()
	{
		if (!IsCombatChallenge())
		{
			GetChallengeMenu().GetComponent<ChallengeUI>().AddDamage();
			return;
		}

		List<int> shooters = new List<int>();
		for (int i = 0; i < m_pszEnemies.Count; i++)
		{
			if (GetHealth(m_pszEnemiesHealth, i) > 0 && m_pszEnemies[i].m_bCanMoveInChallenge)
			{
				shooters.Add(i);
			}
		}
		List<int> targets = new List<int>();
		for (int i = 0; i < m_pszOfficers.Count; i++)
		{
			if (GetHealth(m_pszOfficersHealth, i) > 0)
			{
				targets.Add(i);
			}
		}
		if (shooters.Count == 0 || targets.Count == 0)
		{
			return;
		}
		Avatar shooter = m_pszEnemies[shooters[Random.Range(0, shooters.Count)]];
		int target = targets[Random.Range(0, targets.Count)];
		if (m_ChallengeInfo.challengeType != EChallengeType.SPACE_COMBAT)
		{
			m_ChallengeStory.FirePhaser(shooter, m_pszOfficers[target], 1);
		}
		else
		{
			DamageOfficer(target, 1);
		}
	}

	/// <summary>
	/// An enemy's hit of the level: the scenario's enemy damage per level, never taking an officer
	/// below what defaultThresholdDamageValue leaves. An officer at no health falls; with none
	/// standing the challenge is lost.
	/// </summary>
	private void DamageOfficer(int _Index, int _AttackLevel)
	{
		if (_Index >= m_pszOfficersHealth.Count)
		{
			return;
		}
		Scenarios_1_5_0 scenario = (Scenarios_1_5_0)m_Scenario;
		int floor = scenario.officersHealthPoints * (100 - scenario.defaultThresholdDamageValue) / 100;
		int health = m_pszOfficersHealth[_Index];
		if (health <= floor)
		{
			return;
		}
		health = System.Math.Max(floor, health - scenario.enemyAttackDamage * _AttackLevel);
		m_pszOfficersHealth[_Index] = health;
		if (health <= 0)
		{
			m_pszOfficers[_Index].SetState(E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE);
			bool anyStanding = false;
			for (int i = 0; i < m_pszOfficers.Count; i++)
			{
				anyStanding |= GetHealth(m_pszOfficersHealth, i) > 0;
			}
			if (!anyStanding)
			{
				m_ChallengeOver = true;
				GetChallengeMenu().GetComponent<ChallengeUI2014>().InvokeResult("SetFailure");
			}
		}
	}

	/// <summary>
	/// An enemy takes damage; at no health it falls, and with none standing the challenge is won.
	/// </summary>
	private void DamageEnemy(int _Index, int _Damage)
	{
		if (_Index >= m_pszEnemiesHealth.Count || m_pszEnemiesHealth[_Index] <= 0)
		{
			return;
		}
		m_pszEnemiesHealth[_Index] = System.Math.Max(0, m_pszEnemiesHealth[_Index] - _Damage);
		if (m_pszEnemiesHealth[_Index] <= 0)
		{
			m_pszEnemies[_Index].SetState(E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE);
			if (GetEnemyCount() == 0)
			{
				m_ChallengeOver = true;
				GetChallengeMenu().GetComponent<ChallengeUI2014>().InvokeResult("SetSuccess");
			}
		}
	}

	/// <summary>
	/// An officer's shot: the scenario's officer damage per attack level, scaled by the officer's
	/// combat skill against what the difficulty asks (half to double).
	/// </summary>
	private int GetOfficerShotDamage(Avatar _Officer, int _AttackLevel)
	{
		Scenarios_1_5_0 scenario = (Scenarios_1_5_0)m_Scenario;
		float required = Mathf.Max(1, m_iDifficulty * SKILL_PER_DIFFICULTY_LEVEL);
		float skillFactor = Mathf.Clamp(_Officer.GetOfficerSkillForType(m_ChallengeInfo.challengeType) / required, 0.5f, 2f);
		return System.Math.Max(1, Mathf.RoundToInt(scenario.officerAttackDamage * _AttackLevel * skillFactor));
	}

	/// <summary>
	/// Character combat: the tapped enemy is fired at by every standing officer, for 5 attack cubes.
	/// </summary>
	private void AttackEnemy(int _Index)
	{
		if (m_CubeManager == null || m_CubeManager.GetAttackCubesCount() < CUBES_PER_ACTION || GetHealth(m_pszEnemiesHealth, _Index) <= 0)
		{
			return;
		}
		m_CubeManager.UseAttackCubes(CUBES_PER_ACTION);
		int attackLevel = 1 + m_UnlockedAttackLevel;
		for (int i = 0; i < m_pszOfficers.Count; i++)
		{
			if (GetHealth(m_pszOfficersHealth, i) <= 0)
			{
				continue;
			}
			m_ChallengeStory.FirePhaser(m_pszOfficers[i], m_pszEnemies[_Index], attackLevel);
		}
		NextTutorialStep();
	}

	/// <summary>
	/// Space combat: the ship fires at the enemy with every standing officer's shot, for 5 attack
	/// cubes. The viewscreen plays the explosion.
	/// </summary>
	private void AttackWithShip(int _Target)
	{
		if (m_CubeManager == null || m_CubeManager.GetAttackCubesCount() < CUBES_PER_ACTION || GetHealth(m_pszEnemiesHealth, _Target) <= 0)
		{
			return;
		}
		m_CubeManager.UseAttackCubes(CUBES_PER_ACTION);
		ShowCrosshair(false);

		int attackLevel = 1 + m_UnlockedAttackLevel;
		int damage = 0;
		for (int i = 0; i < m_pszOfficers.Count; i++)
		{
			if (GetHealth(m_pszOfficersHealth, i) > 0)
			{
				damage += GetOfficerShotDamage(m_pszOfficers[i], attackLevel);
			}
		}
		m_ChallengeStory.m_PlayExplosion = true;
		DamageEnemy(_Target, damage);
		NextTutorialStep();
	}

	/// <summary>
	/// The tapped officer is healed for 5 defense cubes: the scenario's heal, more for each repair
	/// level, up to full health. A fallen officer gets up.
	/// </summary>
	private void HealOfficer(int _Index)
	{
		int fullHealth = GetFullOfficerHealth();
		if (m_CubeManager == null || m_CubeManager.GetDefenseCubesCount() < CUBES_PER_ACTION ||
			_Index >= m_pszOfficersHealth.Count || m_pszOfficersHealth[_Index] >= fullHealth)
		{
			return;
		}
		m_CubeManager.UseDefenseCubes(CUBES_PER_ACTION);
		bool wasDown = m_pszOfficersHealth[_Index] <= 0;
		m_pszOfficersHealth[_Index] = System.Math.Min(fullHealth, m_pszOfficersHealth[_Index] + ((Scenarios_1_5_0)m_Scenario).healValue * (1 + m_UnlockedRepairLevel));
		if (wasDown)
		{
			m_pszOfficers[_Index].SetState(E_AVATAR_STATES.STATE_GET_UP_GROUND);
		}
		NextTutorialStep();
	}

	/// <summary>
	/// In the opening mission and the new-challenge tutorial, the player's action moves the
	/// tutorial on. Once the opening mission's tutorial shows its last step, the cubes come again
	/// and every character can be tapped, so the player can finish the challenge.
	/// </summary>
	private void NextTutorialStep()
	{
		if (MainDriver.g_bIsIntroMissionFinished)
		{
			return;
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
		if (TutorialController.b_IsChallengeTutorial && MainDriver.g_pszChallengeTutorialInfo != null &&
			TutorialController.getSharedInstance().currentStepCount >= MainDriver.g_pszChallengeTutorialInfo.Count - 1)
		{
			if (m_CubeManager != null)
			{
				m_CubeManager.ResumeCubeGeneration();
			}
			enableRemainColliders();
		}
	}

	/// <summary>
	/// A tap nothing of the challenge took, while a challenge tutorial runs: on a step that only
	/// shows a message (or before the first step) it moves the tutorial on; on a step that sends
	/// cubes it starts the tutorial's cube timer, as TutorialController does for its own
	/// "progressBarUpdate" steps. Steps with a trigger or pointing at a character wait for their
	/// own action.
	/// </summary>
	private void OnTutorialTap()
	{
		if (MainDriver.g_bIsIntroMissionFinished || !(TutorialController.b_IsChallengeTutorial || TutorialController.b_isNewChallengeTutorial))
		{
			return;
		}
		ChallengeTutorialStepsInfo step = TutorialController.getSharedInstance().m_challengeTutorialInfo;
		if (step.charecterId == null)
		{
			NextTutorialStep();
			return;
		}
		if (!string.IsNullOrEmpty(step.trigger) || !string.IsNullOrEmpty(step.triggerType) || int.Parse(step.charecterId) >= 0)
		{
			return;
		}
		if (step.iconType < 0)
		{
			NextTutorialStep();
		}
		else if (IsCombatChallenge())
		{
			ChallengeUI2014 challengeUI = GetChallengeMenu().GetComponent<ChallengeUI2014>();
			if (challengeUI.m_tutorialTimer == null && !challengeUI.IsInvoking("InvokeEvent"))
			{
				challengeUI.m_tutorialTimer = TimerController.SharedInstance().AddTimer(2f, Const.NOTIFICATION_TYPE.NONE, null);
				TutorialController.getSharedInstance().dismissTutorialView();
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TIMER_DESTROYED, challengeUI.m_tutorialTimer);
			}
		}
	}

	/// <summary>
	/// A tap in play: a cube is collected, an enemy attacked or an officer healed (combat), or, in
	/// space combat, the crosshair fires.
	/// </summary>
	private void OnTap(Vector2 _Position)
	{
		if (m_eState != EChallengeState.IN_CHALLENGE || m_ChallengeOver || m_bPaused)
		{
			return;
		}
		bool isSpaceCombat = IsCombatChallenge() && m_ChallengeInfo.challengeType == EChallengeType.SPACE_COMBAT;
		if (isSpaceCombat && IsCrosshairTapped(_Position))
		{
			if (m_AllowShowCrosshair)
			{
				AttackWithShip(m_pszEnemiesHealth.FindIndex(x => x > 0));
			}
			return;
		}

		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(_Position), out hit, Mathf.Infinity))
		{
			GameObject tapped = hit.collider.gameObject;
			ChallengeCube cube = m_CubeManager != null ? m_CubeManager.FindCube(tapped) : null;
			if (cube != null)
			{
				if (m_CubeManager.CollectCube(cube))
				{
					OnCubeCollected();
				}
				return;
			}
			for (Transform t = tapped.transform; t != null && IsCombatChallenge(); t = t.parent)
			{
				int enemy = m_pszEnemies.FindIndex(x => x.GetAvatarGameObject() == t.gameObject);
				if (enemy >= 0)
				{
					if (isSpaceCombat)
					{
						AttackWithShip(enemy);
					}
					else
					{
						AttackEnemy(enemy);
					}
					return;
				}
				int officer = m_pszOfficers.FindIndex(x => x.GetAvatarGameObject() == t.gameObject);
				if (officer >= 0)
				{
					HealOfficer(officer);
					return;
				}
			}
		}
		OnTutorialTap();
	}

	/// <summary>
	/// Space combat shows the crosshair once 5 attack cubes are held.
	/// </summary>
	private void OnCubeCollected()
	{
		if (m_ChallengeInfo.challengeType == EChallengeType.SPACE_COMBAT && IsCombatChallenge() &&
			m_AllowShowCrosshair && m_CubeManager.GetAttackCubesCount() >= CUBES_PER_ACTION)
		{
			ShowCrosshair(true);
		}
	}

	private GameObject GetCrosshair()
	{
		return GetChallengeMenu().transform.FindChild("RightAnchor").FindChild("CrossHair").gameObject;
	}

	private void ShowCrosshair(bool _Show)
	{
		GameObject crossHair = GetCrosshair();
		crossHair.GetComponent<UISprite>().enabled = _Show;
		crossHair.GetComponent<BoxCollider>().enabled = _Show;
	}

	/// <summary>
	/// The tap hit the crosshair of the combat screen (the UI camera's layer).
	/// </summary>
	private bool IsCrosshairTapped(Vector2 _Position)
	{
		BoxCollider crossHairBox = GetCrosshair().GetComponent<BoxCollider>();
		if (crossHairBox == null || !crossHairBox.enabled)
		{
			return false;
		}
		Vector3 position = UIController.camera_nui.ScreenToWorldPoint(_Position);
		position.z -= 0.5f;
		RaycastHit hit;
		return Physics.Raycast(position, Vector3.forward, out hit, Mathf.Infinity) && hit.collider == crossHairBox;
	}

	/// <summary>
	/// The screen of this challenge: by its scenario, and the training variant for a training.
	/// </summary>
	private GameObject GetChallengeMenu()
	{
		UIController ui = UIController.GetSharedInstance();
		bool training = MainDriver.GetSharedInstance().m_bIsTrainingChallenge;
		if (IsCombatChallenge())
		{
			return training ? ui.m_ptrChallengeMenu_1_5_3 : ui.m_ptrChallengeMenu_1_5_0;
		}
		return training ? ui.m_ptrChallengeMenu_1_4_3 : ui.m_ptrChallengeMenu_1_4_0;
	}

	private UIController.EUIState GetChallengeUIState()
	{
		bool training = MainDriver.GetSharedInstance().m_bIsTrainingChallenge;
		if (IsCombatChallenge())
		{
			return training ? UIController.EUIState.Challenge_Starfleet : UIController.EUIState.Challenge;
		}
		return training ? UIController.EUIState.ChallengeOld_Starfleet : UIController.EUIState.ChallengeOld;
	}

	#endregion

	#region EventHandler

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_STORY_COMPLETE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PHASER_REACHED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STORY_COMPLETE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PHASER_REACHED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		// A listener removed during a dispatch still gets that event; a closed challenge ignores it.
		if (ChallengeControl.SharedInstance().GetCurrentChallenge() != this)
		{
			return;
		}
		switch (type)
		{
			case EventId.EVENT_STORY_COMPLETE:
				// The story reports itself with its challenge as the data.
				if (data == this)
				{
					if (m_eState == EChallengeState.INTRODUCTION)
					{
						ShowStartOverlay();
					}
					else if (m_bClosingStoryPlaying)
					{
						m_bClosingStoryPlaying = false;
						ChallengeControl.SharedInstance().StopChallenge();
					}
				}
				break;
			case EventId.EVENT_TIMER_DESTROYED:
				if (data == m_ChallengeTimer && m_ChallengeTimer != null)
				{
					m_ChallengeTimer = null;
					OnTimeUp();
				}
				else if (data == m_EnemyAttackTimer && m_EnemyAttackTimer != null)
				{
					m_EnemyAttackTimer = null;
					if (m_eState == EChallengeState.IN_CHALLENGE && !m_ChallengeOver)
					{
						EnemyAttack();
						SetEnemyAttackTimer(TimerController.SharedInstance().AddTimer(GetEnemyAttackInterval(), Const.NOTIFICATION_TYPE.NONE, null));
					}
				}
				break;
			case EventId.EVENT_PHASER_REACHED:
				{
					PhaserFire phaser = data as PhaserFire;
					if (phaser == null || m_ChallengeOver || !IsCombatChallenge())
					{
						break;
					}
					int officer = m_pszOfficers.IndexOf(phaser.destination);
					int enemy = m_pszEnemies.IndexOf(phaser.destination);
					if (officer >= 0 && m_pszEnemies.Contains(phaser.source))
					{
						DamageOfficer(officer, phaser.attackLevel);
					}
					else if (enemy >= 0 && m_pszOfficers.Contains(phaser.source))
					{
						DamageEnemy(enemy, GetOfficerShotDamage(phaser.source, phaser.attackLevel));
					}
					break;
				}
			case EventId.EVENT_FIRST:
				if (data is Vector2)
				{
					OnTap((Vector2)data);
				}
				break;
		}
	}

	#endregion
}
