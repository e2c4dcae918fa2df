using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts and stops challenges and hands back the current one; it also keeps count of the
/// dilithium the player spends during a mission (an episode, red alert or away mission).
///
/// When a challenge ends (won, lost or aborted) it raises EVENT_CHALLENGE_COMPLETED with a table:
/// "Challenge" (its ChallengeData), "Success" (bool) and "ChallengeCharacters" (the officers who
/// fought and are still on the ship). A challenge of an episode, red alert or away mission hides
/// its screens first (EVENT_HIDE_UI_AND_GAME) and leaves the next screen to its owner; the opening
/// mission's challenge then raises EVENT_FINISED_INTRO_CHALLENGE_TUTORIAL; any other challenge (a
/// training) returns to the ship with EVENT_CHALLENGE_EXIT first, so that the training's rewards log
/// comes over the ship and keeps the taps from its tiles (it narrows the main camera to layer 0 until
/// its OK). A challenge played in the new-challenge tutorial ends that tutorial
/// (EVENT_NEW_CHALLENGE_TUTORIAL_STOP).
/// </summary>
public class ChallengeControl
{
	/** Self instance */
	private static ChallengeControl m_Instance = null;

	/** The sound bundle of the music of each challenge type */
	private static readonly Dictionary<EChallengeType, BundleDownloader.BUNDLEID> g_MusicBundles = new Dictionary<EChallengeType, BundleDownloader.BUNDLEID>
	{
		{ EChallengeType.SPACE_COMBAT, BundleDownloader.BUNDLEID.SOUND_CHALLENGE_SPACECOMBACT },
		{ EChallengeType.CHARACTER_COMBAT, BundleDownloader.BUNDLEID.SOUND_CHALLENGE_CHARACTERCOMBACT },
		{ EChallengeType.DIPLOMACY, BundleDownloader.BUNDLEID.SOUND_CHALLENGE_DIPLOMACY },
		{ EChallengeType.ENGINEERING, BundleDownloader.BUNDLEID.SOUND_CHALLENGE_ENGINEERING },
		{ EChallengeType.MEDICAL, BundleDownloader.BUNDLEID.SOUND_CHALLENGE_MEDICAL },
		{ EChallengeType.SCIENCE, BundleDownloader.BUNDLEID.SOUND_CHALLENGE_SCIENCE },
	};

	private STChallenge m_CurrentChallenge;

	// The mission the dilithium is counted for
	private string m_strMissionCode;
	private string m_strMissionLabel;
	private string m_strMissionType;
	private int m_iDilithiumUsed;

	public ChallengeControl()
	{
	}

	/**
	 *  Get shared instance of ChallengeControl.
	 */
	public static ChallengeControl SharedInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new ChallengeControl();
		}
		return m_Instance;
	}

	/// <summary>
	/// Starts a challenge with its characters (officer codes, then enemy codes), difficulty level
	/// and scenario. Without a scenario, combat types get the combat rules (1.5.0) and the other
	/// types the energy rules (1.4.1), with their defaults. A challenge still running is taken down
	/// without a result. The music of the challenge's type is loaded until the challenge ends.
	/// </summary>
	public void StartChallenge(ChallengeData _Challenge, List<string> _Characters, int _Difficulty, BaseScenario _Scenario)
	{
		if (m_CurrentChallenge != null)
		{
			STChallenge oldChallenge = m_CurrentChallenge;
			m_CurrentChallenge = null;
			oldChallenge.Close();
		}
		if (_Scenario == null)
		{
			if (_Challenge.challengeType == EChallengeType.SPACE_COMBAT || _Challenge.challengeType == EChallengeType.CHARACTER_COMBAT)
			{
				_Scenario = new Scenarios_1_5_0(null);
			}
			else
			{
				_Scenario = new Scenarios_1_4_1(null);
			}
		}
		// The music of its type, which its screens play
		BundleDownloader.BUNDLEID music;
		if (g_MusicBundles.TryGetValue(_Challenge.challengeType, out music))
		{
			SoundManager.SharedInstance.loadSounds(music);
		}
		// Current before it starts: its story and screens ask for it.
		m_CurrentChallenge = new STChallenge(_Challenge, _Characters, _Difficulty, _Scenario);
		m_CurrentChallenge.Start();
	}

	/// <summary>
	/// Ends the current challenge: lost unless it was won (an abort is a loss). The owner may start
	/// the next challenge while the completion is announced.
	/// </summary>
	public void StopChallenge()
	{
		if (m_CurrentChallenge == null)
		{
			return;
		}
		STChallenge challenge = m_CurrentChallenge;
		m_CurrentChallenge = null;
		bool success = challenge.Close();
		SoundManager.SharedInstance.unloadSounds(SoundManager.SOUND_CATEGORY.CHALLENGE_GAME_PLAY);
		MainDriver.GetSharedInstance().m_bIsTrainingChallenge = false;

		bool isOwned = EpisodeControl.SharedInstance().GetCurrentEpisode() != null ||
			RedAlertControl.SharedInstance().GetCurrentRedAlert() != null ||
			AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null;
		bool isIntroMission = TutorialController.getSharedInstance().getIsChallengeTutorial();
		bool isNewChallengeTutorial = TutorialController.getSharedInstance().getIsNewChallengeTutorial();

		if (isOwned || isIntroMission)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CHALLENGE_EXIT);
		}

		// Characters made only for the challenge are gone by now.
		List<Avatar> officers = challenge.GetAllOfficersList().FindAll(x => x.GetAvatarRole() != EAvatarRole.INDIVIDUAL_AVATAR && x.GetAvatarRole() != EAvatarRole.ALIEN);
		Hashtable data = new Hashtable();
		data.Add("Challenge", challenge.GetChallengeInfo());
		data.Add("Success", success);
		data.Add("ChallengeCharacters", officers);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CHALLENGE_COMPLETED, data);

		if (isNewChallengeTutorial)
		{
			// The tutorial played the challenge as if the opening mission were not finished.
			MainDriver.g_bIsIntroMissionFinished = true;
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEW_CHALLENGE_TUTORIAL_STOP);
		}
		if (isIntroMission)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FINISED_INTRO_CHALLENGE_TUTORIAL);
		}
	}

	public STChallenge GetCurrentChallenge()
	{
		return m_CurrentChallenge;
	}

	public void Update()
	{
		if (m_CurrentChallenge != null)
		{
			m_CurrentChallenge.Update();
		}
	}

	#region Dilithium usage

	/// <summary>
	/// A mission begins: the dilithium spent from now on is counted for it.
	/// </summary>
	public void setCurrentMissionCodeForDilithiumUsage(string _Code, string _Label, string _Type)
	{
		m_strMissionCode = _Code;
		m_strMissionLabel = _Label;
		m_strMissionType = _Type;
		m_iDilithiumUsed = 0;
	}

	/// <summary>
	/// Dilithium spent in a challenge (cube boosts).
	/// </summary>
	public void dilithiumUsed(int _Dilithium)
	{
		m_iDilithiumUsed += _Dilithium;
	}

	/// <summary>
	/// The mission ended: what it cost in dilithium is logged and the count closed.
	/// </summary>
	public void setCurrentMissionCompleted()
	{
		if (m_strMissionCode != null && m_iDilithiumUsed > 0)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add("Item_name", m_strMissionLabel);
			parameters.Add("Item_code", m_strMissionCode);
			parameters.Add("Category", m_strMissionType);
			parameters.Add("DilithiumCost", m_iDilithiumUsed.ToString());
			parameters.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Mission_Dilithium_Usage", parameters);
		}
		m_strMissionCode = null;
		m_strMissionLabel = null;
		m_strMissionType = null;
		m_iDilithiumUsed = 0;
	}

	/// <summary>
	/// A mission whose count is still open though nothing runs any more (it was dropped without
	/// being completed) gives the dilithium spent in it back to the player, and its count is closed.
	/// </summary>
	public void returnAllUnusedCurrenciesToUser()
	{
		if (m_strMissionCode == null || m_CurrentChallenge != null ||
			EpisodeControl.SharedInstance().GetCurrentEpisode() != null ||
			RedAlertControl.SharedInstance().GetCurrentRedAlert() != null ||
			AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
		{
			return;
		}
		if (m_iDilithiumUsed > 0)
		{
			HUDdisplay.ChangeCostValues(true, 0, 0, 0, m_iDilithiumUsed, 0);
		}
		m_strMissionCode = null;
		m_strMissionLabel = null;
		m_strMissionType = null;
		m_iDilithiumUsed = 0;
	}

	#endregion
}
