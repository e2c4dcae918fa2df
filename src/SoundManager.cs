/*
 * Plays game audio from clips loaded out of downloaded asset bundles, through one shared instance.
 * Every sound has a single global ALLSOUNDS id. getCategory maps that id to a category by range,
 * and getLocalSoundID turns it into an index into that category's clip array and name array.
 * loadSounds fills a category's clip array from a bundle slot held by BundleDownloader. playSound
 * then creates a GameObject named after the clip, puts an AudioSource on it and records it in a
 * loop or non-loop list, and stopSound later finds that object again by the same name. The music,
 * effects and door preference flags decide whether playSound produces anything, and unloadSounds
 * drops a category's clip references.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml.Serialization;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Sealed with a private constructor, so the only instance is the static one exposed through
/// SharedInstance; all clip arrays, flags and tracking lists below belong to that one object.
/// </summary>
public sealed class SoundManager
{
	/// <summary>
	/// Global sound ids, made by joining the category enums below end to end in SOUND_CATEGORY
	/// order: UI 0–43, exploration 44–76, the six challenge groups of four each 77–100, narration
	/// 101–105, minigame 106–111. getCategory and getLocalSoundID depend on these ranges, so an
	/// entry added here must also go into the matching category enum and name array at the same
	/// relative position.
	/// </summary>
	public enum ALLSOUNDS
	{
		ID_ShipNoiseLoop_ShipView = 0, 
		ID_CommandDeduction, 
		ID_Computerbeep_6_3, 
		ID_DilithiumDeduction, 
		ID_DilithiumSpent, 
		ID_Door_Open, 
		ID_Exploration, 
		ID_Game_Start_Loading_Done, 
		ID_HUD_Button_Close, 
		ID_HUD_Button_Confirm, 
		ID_HUD_Button_Open, 
		ID_HUD_Button_Prompt, 
		ID_HUD_Display_Initialization, 
		ID_HUD_Button_Warning, 
		ID_InfoTap, 
		ID_Levelup_2, 
		ID_NoDilithiumErrorSound, 
		ID_Notification, 
		ID_Officer_Options_Window_Close, 
		ID_Officer_Options_Window_Open, 
		ID_Officer_Training_Window_Open, 
		ID_OfficerDeselectSound, 
		ID_OfficerSelectSound, 
		ID_Officer_Skill_Reward, 
		ID_PlanetTapSound, 
		ID_PowerDeduction, 
		ID_ResearchDeduction, 
		ID_Room_Collection_Command, 
		ID_Room_Collection_Dilithium, 
		ID_Room_Collection_Power, 
		ID_Room_Collection_Research, 
		ID_Room_Placement_Confirm, 
		ID_Room_Placement_Move, 
		ID_Room_Sold, 
		ID_ShipView, 
		ID_TransporterBeamingOut, 
		ID_UniformSelectionSound, 
		ID_XPGain_Sample, 
		ID_AbortButtonSound, 
		ID_AbortMission, 
		ID_AchievementSound_3, 
		ID_Advanced_Targeting, 
		ID_AssignmentClose, 
		ID_BadgeTap, 
		ID_Astrogator_on_Bridge, 
		ID_IntroBackground, 
		ID_NodeTap, 
		ID_Emergency_Repair, 
		ID_Enemy_Ship_Destroyed, 
		ID_Enemy_Ship_Fire, 
		ID_ChallengeProgressBarLevelFull, 
		ID_DeadBeep, 
		ID_FastBeep, 
		ID_FirePhaserSound1, 
		ID_PhaserFIre, 
		ID_Healing, 
		ID_Medipack, 
		ID_MedicalTricorderSound, 
		ID_Red_Alert_Window_New, 
		ID_SlowBeep, 
		ID_SpecialAbilitySound, 
		ID_StartMission, 
		ID_VisualSequencePopUpSound, 
		ID_TOS_Transporter_Energize, 
		ID_Target_Locked, 
		ID_AwayMissionBackgroundCutScene1, 
		ID_AwayMissionBackgroundCutScene2, 
		ID_AwayMissionBackgroundCutScene3, 
		ID_ShipShakeSound1, 
		ID_ShipShakeSound2, 
		ID_ShipShakeSound3, 
		ID_ShipExplosion, 
		ID_ShipFlyingIn, 
		ID_FirePhaserSound2, 
		ID_FirePhaserSound3, 
		ID_FireShipMultiplePhaserSound, 
		ID_FireShipPhaserSound, 
		ID_CharacterChallengeSuccess, 
		ID_CharacterCombatChallengeFailure, 
		ID_CharacterCombatChallengeGameplay, 
		ID_CharacterCombatChallengeIntro, 
		ID_DiplomacySuccess, 
		ID_DiplomacyChallengeFailure, 
		ID_DiplomacyChallengeGameplay, 
		ID_DiplomacyChallengeIntro, 
		ID_EngineeringChallengeSuccess, 
		ID_EngineeringChallengeFailure, 
		ID_EngineeringChallengeGameplay, 
		ID_EngineeringChallengeIntro, 
		ID_MedicalChallengeSuccess, 
		ID_MedicalChallangeFailure, 
		ID_MedicalChallengeGameplay, 
		ID_MedicalChallengeIntro, 
		ID_ScienceChallengeSuccess, 
		ID_ScienceChallengeFailure, 
		ID_ScienceChallengeGameplay, 
		ID_ScienceChallengeIntro, 
		ID_SpaceChallengeSuccess, 
		ID_SpaceCombatChallengeFailure, 
		ID_SpaceCombatChallengeGameplay, 
		ID_SpaceCombatChallengeIntro, 
		ID_ButBeWarned, 
		ID_AdditionallyYour, 
		ID_GreetingsAdmiral, 
		ID_PleaseBeAware, 
		ID_YouveBeen, 
		ID_ShipNoiseLoop_Minigame, 
		ID_Comet_Approaching, 
		ID_Asteroid_Sequence_Asteroid_Explode_1, 
		ID_Asteroid_Sequence_Shield_Collision, 
		ID_Asteroid_Sequence_Tractor_Beam_3, 
		ID_TNGPhaserFire
	};
	/// <summary>
	/// Local indices for the UI clips; each value is a position in commonUISoundFiles and
	/// audioCommonUI. MAX_VALUE is the count, 44. Because this block starts ALLSOUNDS at 0, a UI
	/// id's global value equals its local index.
	/// </summary>
	public enum COMMON_UI_SOUNDS
	{
		ID_ShipNoiseLoop_ShipView = 0, 
		ID_CommandDeduction, 
		ID_Computerbeep_6_3, 
		ID_DilithiumDeduction, 
		ID_DilithiumSpent, 
		ID_Door_Open, 
		ID_Exploration, 
		ID_Game_Start_Loading_Done, 
		ID_HUD_Button_Close, 
		ID_HUD_Button_Confirm, 
		ID_HUD_Button_Open, 
		ID_HUD_Button_Prompt, 
		ID_HUD_Display_Initialization, 
		ID_HUD_Button_Warning, 
		ID_InfoTap, 
		ID_Levelup_2, 
		ID_NoDilithiumErrorSound, 
		ID_Notification, 
		ID_Officer_Options_Window_Close, 
		ID_Officer_Options_Window_Open, 
		ID_Officer_Training_Window_Open, 
		ID_OfficerDeselectSound, 
		ID_OfficerSelectSound, 
		ID_Officer_Skill_Reward, 
		ID_PlanetTapSound, 
		ID_PowerDeduction, 
		ID_ResearchDeduction, 
		ID_Room_Collection_Command, 
		ID_Room_Collection_Dilithium, 
		ID_Room_Collection_Power, 
		ID_Room_Collection_Research, 
		ID_Room_Placement_Confirm, 
		ID_Room_Placement_Move, 
		ID_Room_Sold, 
		ID_ShipView, 
		ID_TransporterBeamingOut, 
		ID_UniformSelectionSound, 
		ID_XPGain_Sample, 
		ID_AbortButtonSound, 
		ID_AbortMission, 
		ID_AchievementSound_3, 
		ID_Advanced_Targeting, 
		ID_AssignmentClose, 
		ID_BadgeTap, 
		MAX_VALUE
	};
	public enum COMMON_EXPLORATION_SOUNDS
	{
		ID_Astrogator_on_Bridge = 0, 
		ID_IntroBackground, 
		ID_NodeTap, 
		ID_Emergency_Repair, 
		ID_Enemy_Ship_Destroyed, 
		ID_Enemy_Ship_Fire, 
		ID_ChallengeProgressBarLevelFull, 
		ID_DeadBeep, 
		ID_FastBeep, 
		ID_FirePhaserSound1, 
		ID_PhaserFIre, 
		ID_Healing, 
		ID_Medipack, 
		ID_MedicalTricorderSound, 
		ID_Red_Alert_Window_New, 
		ID_SlowBeep, 
		ID_SpecialAbilitySound, 
		ID_StartMission, 
		ID_VisualSequencePopUpSound, 
		ID_TOS_Transporter_Energize, 
		ID_Target_Locked, 
		ID_AwayMissionBackgroundCutScene1, 
		ID_AwayMissionBackgroundCutScene2, 
		ID_AwayMissionBackgroundCutScene3, 
		ID_ShipShakeSound1, 
		ID_ShipShakeSound2, 
		ID_ShipShakeSound3, 
		ID_ShipExplosion, 
		ID_ShipFlyingIn, 
		ID_FirePhaserSound2, 
		ID_FirePhaserSound3, 
		ID_FireShipMultiplePhaserSound, 
		ID_FireShipPhaserSound, 
		MAX_VALUE
	};
	/// <summary>
	/// The six challenge enums share one layout (success, failure, gameplay, intro) with MAX_VALUE
	/// 4. That is why every challenge group can load into the same four-slot audioChallengeGamePlay
	/// array.
	/// </summary>
	public enum CHARACTER_COMBACT_GAME_PLAY_MUSIC
	{
		ID_CharacterChallengeSuccess = 0, 
		ID_CharacterCombatChallengeFailure, 
		ID_CharacterCombatChallengeGameplay, 
		ID_CharacterCombatChallengeIntro, 
		MAX_VALUE
	};
	public enum DIPLOMACY_GAME_PLAY_MUSIC
	{
		ID_DiplomacySuccess = 0, 
		ID_DiplomacyChallengeFailure, 
		ID_DiplomacyChallengeGameplay, 
		ID_DiplomacyChallengeIntro, 
		MAX_VALUE
	};
	public enum ENGINEERING_GAME_PLAY_MUSIC
	{
		ID_EngineeringChallengeSuccess = 0, 
		ID_EngineeringChallengeFailure, 
		ID_EngineeringChallengeGameplay, 
		ID_EngineeringChallengeIntro, 
		MAX_VALUE
	};
	
	public enum MEDICAL_GAME_PLAY_MUSIC
	{
		ID_MedicalChallengeSuccess = 0, 
		ID_MedicalChallangeFailure, 
		ID_MedicalChallengeGameplay, 
		ID_MedicalChallengeIntro, 
		MAX_VALUE
	};
	public enum SCIENCE_GAME_PLAY_MUSIC
	{
		ID_ScienceChallengeSuccess = 0, 
		ID_ScienceChallengeFailure, 
		ID_ScienceChallengeGameplay, 
		ID_ScienceChallengeIntro, 
		MAX_VALUE
	};
	public enum SPACE_COMBACT_GAME_PLAY_MUSIC
	{
		ID_SpaceChallengeSuccess = 0, 
		ID_SpaceCombatChallengeFailure, 
		ID_SpaceCombatChallengeGameplay, 
		ID_SpaceCombatChallengeIntro, 
		MAX_VALUE
	};
	public enum NARRATION_SOUNDS
	{
		ID_ButBeWarned = 0, 
		ID_AdditionallyYour, 
		ID_GreetingsAdmiral, 
		ID_PleaseBeAware, 
		ID_YouveBeen, 
		MAX_VALUE
	};
	public enum MINIGAME_SOUNDS
	{
		ID_ShipNoiseLoop_Minigame = 0, 
		ID_Comet_Approaching, 
		ID_Asteroid_Sequence_Asteroid_Explode_1, 
		ID_Asteroid_Sequence_Shield_Collision, 
		ID_Asteroid_Sequence_Tractor_Beam_3, 
		ID_TNGPhaserFire, 
		MAX_VALUE
	};
	/// <summary>
	/// The declaration order matters: playSound and loadSounds test the challenge groups as a
	/// contiguous range from CHALLENGE_CHARACTER_COMBACT to CHALLENGE_SPACE_COMBACT.
	/// CHALLENGE_GAME_PLAY is never returned by getCategory; only unloadSounds accepts it, as a way
	/// to clear the shared challenge array.
	/// </summary>
	public enum SOUND_CATEGORY
	{
		COMMON_UI = 0, 
		COMMON_EXPLORATION, 
		CHALLENGE_CHARACTER_COMBACT, 
		CHALLENGE_DIPLOMACY, 
		CHALLENGE_ENGINEERING, 
		CHALLENGE_MEDICAL, 
		CHALLENGE_SCIENCE, 
		CHALLENGE_SPACE_COMBACT, 
		NARRATION, 
		MINIGAME, 
		CHALLENGE_GAME_PLAY
	};

	private const int CHALLENGE_TYPE_CHARACTERCOMBAT = 0;
	private const int CHALLENGE_TYPE_DIPLOMACY = 1;
	private const int CHALLENGE_TYPE_ENGINEERING = 2;
	private const int CHALLENGE_TYPE_MEDICAL = 3;
	private const int CHALLENGE_TYPE_SCIENCE = 4;
	private const int CHALLENGE_TYPE_SPACE = 5;
	/// <summary>
	/// Length of audioChallengeGamePlay and the loop bound unloadSounds uses to clear it, matching
	/// the four clips in each challenge group.
	/// </summary>
	private const int MAX_MUSIC_CHALLENGE = 4;
	
	/// <summary>
	/// All four flags default to enabled. setSoundSettingPreferences overwrites the first three
	/// from PlayerPrefs, while the elevator flag only changes through its property.
	/// </summary>
	bool m_isSFXEnabled = true;
	bool m_isMusicEanbled = true;
	bool m_isDoorSFXEnabled = true;
	bool m_isElivatorSoundEnabled = true;
	
	/// <summary>
	/// Indexed directly by the global ALLSOUNDS value, which is valid only because the UI ids start
	/// at 0.
	/// </summary>
	private AudioClip[] audioCommonUI;

	/// <summary>
	/// Asset names looked up inside the UI bundle, in the same order as COMMON_UI_SOUNDS. The same
	/// strings, prefixed with "AUDIO: ", become the GameObject names that stopSound searches for,
	/// so renaming an entry changes both lookups.
	/// </summary>
	private string[] commonUISoundFiles = 
	{
		"ShipNoiseLoop_ShipView",
		"CommandDeduction",
		"Computerbeep_6_3",
		"DilithiumDeduction",
		"DilithiumSpent",
		"Door Open",
		"Exploration",
		"Game Start Loading Done",
		"HUD Button Close",
		"HUD Button Confirm",
		"HUD Button Open",
		"HUD Button Prompt",
		"HUD Display Initialization",
		"HUD_Button_Warning",
		"InfoTap",
		"Levelup_2",
		"NoDilithiumErrorSound",
		"Notification",
		"Officer Options Window Close",
		"Officer Options Window Open",
		"Officer Training Window Open",
		"OfficerDeselectSound",
		"OfficerSelectSound",
		"Officer_Skill_Reward",
		"PlanetTapSound",
		"PowerDeduction",
		"ResearchDeduction",
		"Room Collection Command",
		"Room Collection Dilithium",
		"Room Collection Power",
		"Room Collection Research",
		"Room Placement Confirm",
		"Room Placement Move",
		"Room Sold",
		"ShipView",
		"TransporterBeamingOut",
		"UniformSelectionSound",
		"XPGain_Sample",
		"AbortButtonSound",
		"AbortMission",
		"AchievementSound_3",
		"Advanced Targeting",
		"AssignmentClose",
		"BadgeTap"
	};

	private AudioClip[] audioCommonExploration;

	private string[] commonExplorationSoundFiles = 
	{
		"Astrogator on Bridge",
		"IntroBackground",
		"NodeTap",
		"Emergency Repair",
		"Enemy Ship Destroyed",
		"Enemy Ship Fire",
		"ChallengeProgressBarLevelFull",
		"DeadBeep",
		"FastBeep",
		"FirePhaserSound1",
		"PhaserFIre",
		"Healing",
		"Medipack",
		"MedicalTricorderSound",
		"Red Alert Window New",
		"SlowBeep",
		"SpecialAbilitySound",
		"StartMission",
		"VisualSequencePopUpSound",
		"TOS Transporter Energize",
		"Target Locked",
		"AwayMissionBackgroundCutScene1",
		"AwayMissionBackgroundCutScene2",
		"AwayMissionBackgroundCutScene3",
		"ShipShakeSound1",
		"ShipShakeSound2",
		"ShipShakeSound3",
		"ShipExplosion",
		"ShipFlyingIn",
		"FirePhaserSound2",
		"FirePhaserSound3",
		"FireShipMultiplePhaserSound",
		"FireShipPhaserSound"
	};

	/// <summary>
	/// Holds the four clips of whichever challenge group was loaded last; loading another challenge
	/// bundle replaces the whole array.
	/// </summary>
	private AudioClip[] audioChallengeGamePlay;
	
	private string[] CharacterChallengeSoundFiles = 
	{
		"CharacterChallengeSuccess",
		"CharacterCombatChallengeFailure",
		"CharacterCombatChallengeGameplay",
		"CharacterCombatChallengeIntro"
	};
	
	private string[] DiplomacySoundFiles = 
	{
		"DiplomacySuccess",
		"DiplomacyChallengeFailure",
		"DiplomacyChallengeGameplay",
		"DiplomacyChallengeIntro"
	};
	
	private string[] EngineeringSoundFiles = 
	{
		"EngineeringChallengeSuccess",
		"EngineeringChallengeFailure",
		"EngineeringChallengeGameplay",
		"EngineeringChallengeIntro"
	};
	
	private string[] MedicalSoundFiles = 
	{
		"MedicalChallengeSuccess",
		"MedicalChallangeFailure",
		"MedicalChallengeGameplay",
		"MedicalChallengeIntro"
	};
	
	private string[] ScienceSoundFiles = 
	{
		"ScienceChallengeSuccess",
		"ScienceChallengeFailure",
		"ScienceChallengeGameplay",
		"ScienceChallengeIntro"
	};
	
	private string[] SpaceSoundFiles = 
	{
		"SpaceChallengeSuccess",
		"SpaceCombatChallengeFailure",
		"SpaceCombatChallengeGameplay",
		"SpaceCombatChallengeIntro"
	};
	
	private AudioClip[] audioNarration;
	private string[] narrationSoundFiles = 
	{
		"ButBeWarned",
		"AdditionallyYour",
		"GreetingsAdmiral",
		"PleaseBeAware",
		"YouveBeen"
	};
	
	private AudioClip[] audioMinigame;
	private string[] minigameSoundFiles = 
	{
		"ShipNoiseLoop_Minigame",
		"Comet_Approaching",
		"Asteroid Sequence Asteroid Explode 1",
		"Asteroid Sequence Shield Collision",
		"Asteroid Sequence Tractor Beam 3",
		"TNGPhaserFire"
	};
	
	// singleton accessor
	private static readonly SoundManager m_instance = new SoundManager();
	/// <summary>
	/// Overwritten with the challengeType argument on every playSound call.
	/// </summary>
	int m_challengeType;
	
	/// <summary>
	/// Looping sources stay in this list until stopSound or StopAllSounds handles them. Non-looping
	/// sources are added to the second list and destroyed on a timer, so that list can hold
	/// references Unity reports as null.
	/// </summary>
	List <GameObject> m_ptrLoopSounds;
	List <GameObject> m_ptrNonLoopSounds;

	int challengeType;

	/// <summary>
	/// Returns the instance created by the static initializer, which also runs the constructor and
	/// so reads PlayerPrefs on first access.
	/// </summary>
	public static SoundManager SharedInstance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// The lists must exist before playSound or stopSound run. The preference read here gives the
	/// flags their stored values without the caller having to invoke it.
	/// </summary>
	private SoundManager()
	{
		m_ptrLoopSounds = new List<GameObject>();
		m_ptrNonLoopSounds = new List <GameObject>();
		setSoundSettingPreferences();
	}
	/// <summary>
	/// Public so the flags can be refreshed after the stored preferences change. A key that is
	/// missing leaves its flag as it was.
	/// </summary>
	public void setSoundSettingPreferences()
	{
		if(PlayerPrefs.HasKey("soundEffects"))
		{
			// The preference is stored as an int: 1 enables the effect, and any other stored value
			// disables it.
			m_isSFXEnabled = (PlayerPrefs.GetInt("soundEffects") == 1);
		}
		if(PlayerPrefs.HasKey("music"))
		{
			m_isMusicEanbled = (PlayerPrefs.GetInt("music") == 1);
		}
		if(PlayerPrefs.HasKey("doorSound"))
		{
			m_isDoorSFXEnabled = (PlayerPrefs.GetInt("doorSound") == 1);
		}
	}
	
	/// <summary>
	/// The setters below change only the in-memory flags; nothing in this class writes them back to
	/// PlayerPrefs.
	/// </summary>
	public bool isSFXEnable
	{
		get
		{
			return m_isSFXEnabled;
		}
		set
		{
			m_isSFXEnabled = value;
		}
	}
	
	public bool isMusicEnable
	{
		get
		{
			return m_isMusicEanbled;
		}
		set
		{
			m_isMusicEanbled = value;
		}
	}
	
	public bool isDoorSFXEnable
	{
		get
		{
			return m_isDoorSFXEnabled;
		}
		set
		{
			m_isDoorSFXEnabled = value;
		}
	}
	
	/// <summary>
	/// Not read from PlayerPrefs and not checked anywhere in playSound.
	/// </summary>
	public bool isElivatorSoundEnable
	{
		get
		{
			return m_isElivatorSoundEnabled;
		}
		set
		{
			m_isElivatorSoundEnabled = value;
		}
	}
	/// <summary>
	/// Only asks the downloader to load the bundle and fills no clip array; loadSounds reads the
	/// clips out of the downloader's bundle slots.
	/// </summary>
	public void loadSoundBundle(BundleDownloader.BUNDLEID bundleID, int challengeType)
	{
		BundleDownloader.GetSharedInstance().loadBundle(bundleID);
	}

	/// <summary>
	/// The bundle for the given id has to already sit in the m_bundles slot this method reads,
	/// since each case calls Load on that slot directly. challengeType defaults to -1 here.
	/// </summary>
	public void loadSounds(BundleDownloader.BUNDLEID bundleID, int challengeType = -1)
	{
		//713 : Add check for music if music opt is off then no need to load music bundle.
		if(bundleID >= BundleDownloader.BUNDLEID.SOUND_CHALLENGE_CHARACTERCOMBACT && bundleID <= BundleDownloader.BUNDLEID.SOUND_CHALLENGE_SPACECOMBACT)
		{
			// The challenge bundles hold only music, so they are skipped while music is off. The
			// minigame bundle mixes music and effects, so it is skipped only when both are off.
			// Any other bundle id is always loaded.
			if(!isMusicEnable)
				return;
		}
		else if(bundleID == BundleDownloader.BUNDLEID.SOUND_MINIGAME && (!isSFXEnable && !isMusicEnable))
			return;

		// Each case allocates a new clip array, replacing any earlier one, and loops over exactly
		// as many names as that category's enum MAX_VALUE. `as AudioClip` stores null for an asset
		// that is missing or is not a clip, and playSound later treats a null slot as unplayable.
		switch(bundleID)
		{
		case BundleDownloader.BUNDLEID.SOUND_COMMON_UI:
			// 44 matches both commonUISoundFiles and COMMON_UI_SOUNDS.MAX_VALUE; keep all three in
			// step.
			audioCommonUI = new AudioClip[44];

			for(int i = 0; i < 44; i++)
			{
				// The slot number is a fixed position in BundleDownloader.m_bundles, and each
				// category reads its own hard-coded position.
				audioCommonUI[i] = BundleDownloader.GetSharedInstance().m_bundles[3].Load(commonUISoundFiles[i]) as AudioClip;
			}
			break;

		case BundleDownloader.BUNDLEID.SOUND_COMMON_EXPLORATION:
			// 33 matches commonExplorationSoundFiles and COMMON_EXPLORATION_SOUNDS.MAX_VALUE.
			audioCommonExploration = new AudioClip[33];

			for (int i = 0; i < 33; i++) 
			{
				audioCommonExploration[i] = BundleDownloader.GetSharedInstance().m_bundles[4].Load(commonExplorationSoundFiles[i]) as AudioClip;
			}
			break;

		case BundleDownloader.BUNDLEID.SOUND_CHALLENGE_CHARACTERCOMBACT:
			// All six challenge cases write into the same array, so only one challenge group's
			// clips are available at a time.
			audioChallengeGamePlay = new AudioClip[4];
				for (int i = 0; i < 4; i++) 
				{
					audioChallengeGamePlay[i] = BundleDownloader.GetSharedInstance().m_bundles[5].Load(CharacterChallengeSoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_CHALLENGE_DIPLOMACY:
				audioChallengeGamePlay = new AudioClip[4];
				for (int i = 0; i < 4; i++) 
				{
					audioChallengeGamePlay[i] = BundleDownloader.GetSharedInstance().m_bundles[6].Load(DiplomacySoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_CHALLENGE_ENGINEERING:
				audioChallengeGamePlay = new AudioClip[4];
				for (int i = 0; i < 4; i++) 
				{
					audioChallengeGamePlay[i] = BundleDownloader.GetSharedInstance().m_bundles[7].Load(EngineeringSoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_CHALLENGE_MEDICAL:
				audioChallengeGamePlay = new AudioClip[4];
				for (int i = 0; i < 4; i++) 
				{
					audioChallengeGamePlay[i] = BundleDownloader.GetSharedInstance().m_bundles[8].Load(MedicalSoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_CHALLENGE_SCIENCE:
				audioChallengeGamePlay = new AudioClip[4];
				for (int i = 0; i < 4; i++) 
				{
					audioChallengeGamePlay[i] = BundleDownloader.GetSharedInstance().m_bundles[9].Load(ScienceSoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_CHALLENGE_SPACECOMBACT:
				audioChallengeGamePlay = new AudioClip[4];
				for (int i = 0; i < 4; i++) 
				{
					audioChallengeGamePlay[i] = BundleDownloader.GetSharedInstance().m_bundles[2].Load(SpaceSoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_MINIGAME:

				// Six entries, matching minigameSoundFiles and MINIGAME_SOUNDS.MAX_VALUE. The log
				// line below reports each name before it is loaded.
				audioMinigame = new AudioClip[6];
				for(int i = 0; i < 6; i++)
				{
					Debug.Log ("Loading : " + minigameSoundFiles [i]);
				audioMinigame[i] = BundleDownloader.GetSharedInstance().m_bundles[10].Load(minigameSoundFiles[i]) as AudioClip;
				}
			break;

		case BundleDownloader.BUNDLEID.SOUND_NARRATION:

				// Five entries, matching narrationSoundFiles and NARRATION_SOUNDS.MAX_VALUE.
				audioNarration = new AudioClip[5];
				for (int i = 0; i < 5; i++) 
				{
					audioNarration[i] = BundleDownloader.GetSharedInstance().m_bundles[11].Load(narrationSoundFiles[i]) as AudioClip;
				}
			break;

		}
	}
	/// <summary>
	/// Clears every slot and then the array reference for the chosen category, so a later playSound
	/// on that category hits a null array and returns null. UI and exploration categories fall
	/// through with no action, and any exception is logged instead of propagated.
	/// </summary>
	public void unloadSounds(SOUND_CATEGORY category)
	{

		try 
		{
			switch (category) {
			case SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT:
			case SOUND_CATEGORY.CHALLENGE_DIPLOMACY:
			case SOUND_CATEGORY.CHALLENGE_ENGINEERING:
			case SOUND_CATEGORY.CHALLENGE_MEDICAL:
			case SOUND_CATEGORY.CHALLENGE_SCIENCE:
			case SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT:
			case SOUND_CATEGORY.CHALLENGE_GAME_PLAY:
				// Every challenge category, including CHALLENGE_GAME_PLAY, clears the same shared
				// array, whichever group was loaded.
				if (audioChallengeGamePlay != null) {
					for (int i = 0; i < MAX_MUSIC_CHALLENGE; i++) {
						audioChallengeGamePlay [i] = null;
					}
					audioChallengeGamePlay = null;
				}

				break;

			case SOUND_CATEGORY.MINIGAME:
				if (audioMinigame != null) {
					for (int i = 0; i < (int)MINIGAME_SOUNDS.MAX_VALUE; i++) {
						audioMinigame [i] = null;
					}
					audioMinigame = null;
				}
				break;

			case SOUND_CATEGORY.NARRATION:
				// Returning here has the same effect as the break in the other cases, since
				// nothing follows the switch except the catch.
				if (audioNarration == null)
					return;
				for (int i = 0; i < (int)NARRATION_SOUNDS.MAX_VALUE; i++) {
					audioNarration [i] = null;
				}
				audioNarration = null;
				break;	
			}	
		} catch (Exception ex) 
		{
			Debug.Log(ex.ToString());
		}



	}

	/// <summary>
	/// Finds the category by comparing against the first id of each following block. Example:
	/// ID_DiplomacyChallengeGameplay is 83; it is not below 81 (ID_DiplomacySuccess) but is below
	/// 85 (ID_EngineeringChallengeSuccess), so it returns CHALLENGE_DIPLOMACY. Any value of 106 or
	/// more, including out-of-range casts, falls through to MINIGAME.
	/// </summary>
	private SOUND_CATEGORY getCategory(ALLSOUNDS soundID)
	{
		if ((int)soundID < (int)(ALLSOUNDS.ID_Astrogator_on_Bridge))
			return SOUND_CATEGORY.COMMON_UI;
		if ((int)soundID < (int)(ALLSOUNDS.ID_CharacterChallengeSuccess))
			return SOUND_CATEGORY.COMMON_EXPLORATION;
		if ((int)soundID < (int)(ALLSOUNDS.ID_DiplomacySuccess))
			return SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT;
		if ((int)soundID < (int)(ALLSOUNDS.ID_EngineeringChallengeSuccess))
			return SOUND_CATEGORY.CHALLENGE_DIPLOMACY;
		if ((int)soundID < (int)(ALLSOUNDS.ID_MedicalChallengeSuccess))
			return SOUND_CATEGORY.CHALLENGE_ENGINEERING;
		if ((int)soundID < (int)(ALLSOUNDS.ID_ScienceChallengeSuccess))
			return SOUND_CATEGORY.CHALLENGE_MEDICAL;
		if ((int)soundID < (int)(ALLSOUNDS.ID_SpaceChallengeSuccess))
			return SOUND_CATEGORY.CHALLENGE_SCIENCE;
		if ((int)soundID < (int)(ALLSOUNDS.ID_ButBeWarned))
			return SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT;
		if ((int)soundID < (int)(ALLSOUNDS.ID_ShipNoiseLoop_Minigame))
			return SOUND_CATEGORY.NARRATION;

		return SOUND_CATEGORY.MINIGAME;
	}

	/// <summary>
	/// Subtracts the first global id of the category's block. Example: 83 − 81 = 2, which indexes
	/// "DiplomacyChallengeGameplay". There is no COMMON_UI case, so UI ids return -1; callers index
	/// UI arrays with the raw ALLSOUNDS value instead.
	/// </summary>
	public int getLocalSoundID(ALLSOUNDS id)
	{
		int result = -1;

		switch ((int)getCategory (id)) {
		case (int)(SOUND_CATEGORY.COMMON_EXPLORATION):
			result = (int)id - (int)(ALLSOUNDS.ID_Astrogator_on_Bridge);
			break;
		case (int)(SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT):
			result = (int)id - (int)(ALLSOUNDS.ID_CharacterChallengeSuccess);
			break;
		case (int)(SOUND_CATEGORY.CHALLENGE_DIPLOMACY):
			result = (int)id - (int)(ALLSOUNDS.ID_DiplomacySuccess);
			break;
		case (int)(SOUND_CATEGORY.CHALLENGE_ENGINEERING):
			result = (int)id - (int)(ALLSOUNDS.ID_EngineeringChallengeSuccess);
			break;
		case (int)(SOUND_CATEGORY.CHALLENGE_MEDICAL):
			result = (int)id - (int)(ALLSOUNDS.ID_MedicalChallengeSuccess);
			break;
		case (int)(SOUND_CATEGORY.CHALLENGE_SCIENCE):
			result = (int)id - (int)(ALLSOUNDS.ID_ScienceChallengeSuccess);
			break;
		case (int)(SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT):
			result = (int)id - (int)(ALLSOUNDS.ID_SpaceChallengeSuccess);
			break;
		case (int)(SOUND_CATEGORY.NARRATION):
			result = (int)id - (int)(ALLSOUNDS.ID_ButBeWarned);
			break;
		case (int)(SOUND_CATEGORY.MINIGAME):
			result = (int)id - (int)(ALLSOUNDS.ID_ShipNoiseLoop_Minigame);
			break;
		}

		return result;
	}

	/// <summary>
	/// Returns the new AudioSource, or null when the sound is disabled by a preference or could not
	/// be created. priority is assigned to AudioSource.priority as given.
	/// </summary>
	public AudioSource playSound(ALLSOUNDS soundID, float volume = 1.0f, bool loop = false, int priority = 1, int challengeType = 0)
	{
		// Stored on the shared instance, so the last call's value is what remains.
		m_challengeType = challengeType;
		SOUND_CATEGORY soundCategory = getCategory (soundID);
		// Challenge music and the two background loops below first stop an existing looping copy
		// of the same name. Without this, replaying them would stack a second copy. Only the loop
		// list is searched.
		if (soundCategory >= SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT && soundCategory <= SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT)
		{
			stopSound(soundID, true, false);
		}
		if (soundCategory == SOUND_CATEGORY.COMMON_UI && (int)(soundID) == (int)(ALLSOUNDS.ID_ShipNoiseLoop_ShipView) ||  soundCategory == SOUND_CATEGORY.COMMON_EXPLORATION  && (int)(soundID) == (int)(ALLSOUNDS.ID_Astrogator_on_Bridge))
		{
			stopSound (soundID, true, false);
		}

		// These ids count as music and are silenced when music is off: every challenge clip, the
		// first cutscene background, the astrogator and both ship-noise loops. Narration falls
		// into neither branch, so no flag silences it.
		if (soundCategory >= SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT && soundCategory <= SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT || soundID == ALLSOUNDS.ID_AwayMissionBackgroundCutScene1 || soundID == ALLSOUNDS.ID_Astrogator_on_Bridge || (int)(soundID) == (int)(ALLSOUNDS.ID_ShipNoiseLoop_ShipView) || soundID == ALLSOUNDS.ID_ShipNoiseLoop_Minigame)
		{
			//If music opt is set to off. Play no music.
			if(!isMusicEnable)
				return null;
		}
		else if(soundCategory == SOUND_CATEGORY.COMMON_UI || 
			soundCategory == SOUND_CATEGORY.COMMON_EXPLORATION ||
			soundCategory == SOUND_CATEGORY.MINIGAME)
		{
			// The door sound is exempt from the effects flag and is governed only by the door flag
			// below.
			if(soundID != ALLSOUNDS.ID_Door_Open)
			{
				if(!isSFXEnable)
					return null;
			}
			
		}

		if(soundID == ALLSOUNDS.ID_Door_Open)
		{
			if(!isDoorSFXEnable)
				return null;
		}

		//Create audio source that will played;
		AudioSource audioSource = null;
		GameObject newAudioSource = null;
		AudioClip currentAudioClip = null;

		try 
		{

			// If the category's clip array is unset, indexing it throws. If the slot holds null,
			// newAudioSource stays null and AddComponent throws. Either way the catch logs the
			// error and the method returns null.
			switch (soundCategory) 
			{
			// UI ids index the arrays with the raw enum value because getLocalSoundID returns -1
			// for this category.
			case SOUND_CATEGORY.COMMON_UI:

				if(audioCommonUI[(int)soundID] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + commonUISoundFiles[(int)soundID].ToString());
					currentAudioClip = audioCommonUI[(int)soundID];
				}
				break;

			// The GameObject name is "AUDIO: " plus the asset name; stopSound builds the same
			// string to find this object later.
			case SOUND_CATEGORY.COMMON_EXPLORATION:
				if(audioCommonExploration[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + commonExplorationSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioCommonExploration[getLocalSoundID(soundID)];
				}
				break;

			case SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT:
				if(audioChallengeGamePlay[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + CharacterChallengeSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioChallengeGamePlay[getLocalSoundID(soundID)];

				}
				break;

			case SOUND_CATEGORY.CHALLENGE_DIPLOMACY:
				if(audioChallengeGamePlay[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + DiplomacySoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioChallengeGamePlay[getLocalSoundID(soundID)];
				}
				break;

			case SOUND_CATEGORY.CHALLENGE_ENGINEERING:
				if(audioChallengeGamePlay[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + EngineeringSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioChallengeGamePlay[getLocalSoundID(soundID)];
				}
				break;

			case SOUND_CATEGORY.CHALLENGE_MEDICAL:
				if(audioChallengeGamePlay[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + MedicalSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioChallengeGamePlay[getLocalSoundID(soundID)];
				}
				break;
				
			case SOUND_CATEGORY.CHALLENGE_SCIENCE:
				if(audioChallengeGamePlay[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + ScienceSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioChallengeGamePlay[getLocalSoundID(soundID)];
				}
				break;
				
			case SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT:
				if(audioChallengeGamePlay[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + SpaceSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioChallengeGamePlay[getLocalSoundID(soundID)];
				}

				break;

			case SOUND_CATEGORY.NARRATION:
				if(audioNarration[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + narrationSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioNarration[getLocalSoundID(soundID)];
				}
				break;

			case SOUND_CATEGORY.MINIGAME:
				if(audioMinigame[getLocalSoundID(soundID)] != null)
				{
					newAudioSource = new GameObject("AUDIO: " + minigameSoundFiles[getLocalSoundID(soundID)].ToString());
					currentAudioClip = audioMinigame[getLocalSoundID(soundID)];
				}
				break;		
			}
			//Init audio source
			Object.DontDestroyOnLoad(newAudioSource);

			// DontDestroyOnLoad, just above, keeps the object alive across scene loads, so looping
			// music continues until stopSound or StopAllSounds destroys it.
			audioSource = newAudioSource.AddComponent<AudioSource>();
			audioSource.clip = currentAudioClip;
			audioSource.loop = loop;
			audioSource.volume = volume;
			audioSource.priority = priority;
			
			//Play sound
			if(audioSource.isPlaying == false)
				audioSource.Play();
			else
				return null;
			// A one-shot source is scheduled for destruction after its clip length in seconds. Its
			// list entry is not removed, and afterwards it compares equal to null under Unity's
			// object equality.
			if (loop == false)
			{
				m_ptrNonLoopSounds.Add(newAudioSource);
				Object.Destroy(newAudioSource, audioSource.clip.length);
			}
			else if (newAudioSource != null)
			{
				// Looping sources have no timer and stay in the loop list until stopped by name or
				// by StopAllSounds.
				m_ptrLoopSounds.Add(newAudioSource);
			}
		}
		
		catch(Exception exceptionDetail)
		{
			// Reached for clips or arrays that were never loaded and for any other failure while
			// creating the source. audioSource is then either null or the source created before
			// the failure.
			Debug.LogError ("exception arised in SoundManager.playSound() methodSoundId :" + soundID + "ChalleneID" + challengeType + "ex" + exceptionDetail);
		}


		
		return audioSource;
	}

	/// <summary>
	/// Walks both lists from the end, stopping and destroying every object that still exists.
	/// Destroyed entries fail the existence check and are skipped. The lists are not cleared, so
	/// their entries read as null afterwards.
	/// </summary>
	public void StopAllSounds()
	{
		for (int i = m_ptrLoopSounds.Count - 1; i >= 0; --i) 
		{
			GameObject soundToStop = m_ptrLoopSounds[i];
			if (soundToStop) 
			{
				soundToStop.audio.Stop();
				Object.Destroy (soundToStop);
			}
		}

		for (int i = m_ptrNonLoopSounds.Count - 1; i >= 0; --i) 
		{
			GameObject soundToStop = m_ptrNonLoopSounds[i];
			if (soundToStop) 
			{
				soundToStop.audio.Stop();
				Object.Destroy (soundToStop);
			}
		}
	}

	/// <summary>
	/// Rebuilds the "AUDIO: " name exactly as playSound did, then searches only the list chosen by
	/// isLoop. Example: stopSound(ID_Astrogator_on_Bridge, true) looks in the loop list for "AUDIO:
	/// Astrogator on Bridge".
	/// </summary>
	public void stopSound(ALLSOUNDS soundID, bool isLoop, bool isPause = false)
	{
		try 
		{

			SOUND_CATEGORY soundCategory = getCategory (soundID);
			// An id whose category has no case keeps this empty name, so no list entry will match.
			string soundname = string.Empty;
			switch (soundCategory)
			{
			case SOUND_CATEGORY.COMMON_UI:
				soundname = "AUDIO: " + commonUISoundFiles [(int)soundID].ToString ();
				break;
				
			case SOUND_CATEGORY.COMMON_EXPLORATION:
				soundname = "AUDIO: " + commonExplorationSoundFiles [getLocalSoundID (soundID)].ToString ();
				break;				

			case SOUND_CATEGORY.CHALLENGE_CHARACTER_COMBACT:
					soundname = "AUDIO: " + CharacterChallengeSoundFiles[getLocalSoundID(soundID)].ToString();
				break;
				
			case SOUND_CATEGORY.CHALLENGE_DIPLOMACY:
					soundname = "AUDIO: " + DiplomacySoundFiles[getLocalSoundID(soundID)].ToString();
				break;
				
			case SOUND_CATEGORY.CHALLENGE_ENGINEERING:
					soundname = "AUDIO: " + EngineeringSoundFiles[getLocalSoundID(soundID)].ToString();
				break;
				
			case SOUND_CATEGORY.CHALLENGE_MEDICAL:
					soundname = "AUDIO: " + MedicalSoundFiles[getLocalSoundID(soundID)].ToString();
				break;
				
			case SOUND_CATEGORY.CHALLENGE_SCIENCE:
					soundname = "AUDIO: " + ScienceSoundFiles[getLocalSoundID(soundID)].ToString();
				break;
				
			case SOUND_CATEGORY.CHALLENGE_SPACE_COMBACT:
					soundname = "AUDIO: " + SpaceSoundFiles[getLocalSoundID(soundID)].ToString();
				break;

			case SOUND_CATEGORY.NARRATION:
				soundname = "AUDIO: " + narrationSoundFiles[getLocalSoundID(soundID)].ToString();
				break;

			case SOUND_CATEGORY.MINIGAME:
				soundname = "AUDIO: " + minigameSoundFiles[getLocalSoundID(soundID)].ToString();
				break;		
			}

			int index = -1;
			
			if(isLoop)
			{
				// Searching from the end finds the most recently started copy. Only that one is
				// stopped; older copies with the same name stay in the list.
				for(int i = m_ptrLoopSounds.Count - 1 ; i > -1 ; --i)
				{
					// Entries whose objects Unity has destroyed compare equal to null and are
					// skipped.
					if(m_ptrLoopSounds[i] == null)
						continue;
					if(m_ptrLoopSounds[i].name.Equals(soundname))
					{
						m_ptrLoopSounds[i].audio.Stop();
						index = i;
						break;
					}
				}
				// The entry is removed from the list before the object is destroyed, so the list
				// does not keep a reference that would later read as null.
				if (index != -1)
				{
					GameObject soundToRemove = m_ptrLoopSounds[index];
					m_ptrLoopSounds.RemoveAt(index);
					Object.Destroy(soundToRemove);
				}
			}
			else
			{
				for(int i = m_ptrNonLoopSounds.Count  - 1;i > -1 ;--i)
				{
					if(m_ptrNonLoopSounds[i] == null)
						continue;
					if(m_ptrNonLoopSounds[i].name.Equals(soundname))
					{
						m_ptrNonLoopSounds[i].audio.Stop();
						index = i;
						break;
					}
				}
				if (index != -1)
				{
					GameObject soundToRemove = m_ptrNonLoopSounds[index];
					m_ptrNonLoopSounds.RemoveAt(index);
					Object.Destroy(soundToRemove);
				}
				else
				{
					// Logged only for the non-loop search; a missing looping sound is ignored
					// without a message.
					Debug.Log(" there is no sound " + soundname + " Playing");
				}
			}
		} catch (Exception ex) 
		{
			Debug.Log(ex.ToString());
		}


	}

	//This method is not implemented
	public AudioSource playSFXSound(ALLSOUNDS soundId, int volume = 1, bool isLoop = false)
	{
		// Returns null for every argument and creates nothing; playSound is the member that
		// creates and plays audio.
		return null;
	}
	//This method is not implemented
	public AudioSource playMusicSound(ALLSOUNDS soundId, int volume = 1, bool isLoop = false)
	{
		return null;
	}

}
