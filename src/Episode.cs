/*
 * Runs one episode as a chain of behaviours (challenges, away missions and story scenes) in the
 * order of the episode info's behaviour list, framed by popups. The constructor registers for
 * events and shows the start popup. Accepting it plays a cutscene, whose end may show an intro
 * animation held by a timer, and then the captain's log, whose accept button starts the current
 * behaviour. Each completion event either advances m_CurrentBehaviourIndex and starts the next
 * behaviour, or shows a result popup. Destroy later reads that index and Abort to report success,
 * failure or abort.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Through IEventListener, the event handler calls Event_Handler_Callback for each id added in
/// RegisterEvents, so every popup tap and behaviour result reaches this one object until
/// UnRegisterEvents runs.
/// </summary>
public class Episode : IEventListener
{
	/// <summary>
	/// Source of the episode content read here: titles, descriptions, behaviours with their
	/// parallel difficulty, scenarioType and behaviourStrings entries, the captain's log character
	/// and the reward.
	/// </summary>
	public EpisodesInfo m_EpisodeInfo;
	/// <summary>
	/// When not null, this takes precedence over the quadrant label, quadrant code and officer code
	/// for the name and picture on each result popup.
	/// </summary>
	private QuadrantSystemInfo m_QuadrantSystemInfo;
	/// <summary>
	/// Used only when m_QuadrantSystemInfo is null and this label is neither null nor empty;
	/// m_QuadrantCode then names the picture.
	/// </summary>
	private string m_QuadrantLabel;
	private string m_QuadrantCode;
	/// <summary>
	/// Last fallback for the popup's left side, where a copy of the officer's avatar replaces the
	/// planet picture.
	/// </summary>
	private string m_OfficerCode;
	/// <summary>
	/// Set only when a popup took the officer branch; later used to find that officer's story and
	/// show its icons and resume it when the episode is rejected or ended.
	/// </summary>
	private Avatar officer;
	
	/// <summary>
	/// Fixed running order of behaviours. m_CurrentBehaviourIndex indexes this list and also the
	/// difficulty, scenarioType and behaviourStrings entries of the episode info, which must line
	/// up with it.
	/// </summary>
	private List<BaseEpisodeBehaviour> m_pszEpisodeBehaviourList;
	/// <summary>
	/// Starts as a copy of the same behaviours, and each completed behaviour is removed from it.
	/// </summary>
	private List<BaseEpisodeBehaviour> m_RemainingBehaviours;
	private BaseEpisodeBehaviour m_CurrentBehaviour;
	/// <summary>
	/// Officer codes given to each challenge this episode starts, taken once when the episode is
	/// built.
	/// </summary>
	private List<string> m_pszOfficers;

	/// <summary>
	/// Counts completed behaviours. It reaches the list count only after the last one succeeds,
	/// which is how Destroy tells success from failure. With three behaviours, three successes
	/// leave 3, while a failure on the second leaves 1.
	/// </summary>
	private int m_CurrentBehaviourIndex;


	
	//Uiframework
	public GameObject m_CaptainsLogPopUp;
	private UILabel m_CaptainsLogCharacterRank;
	private UILabel m_CaptainsLogDescription;
	/// <summary>
	/// Compared by reference with the collider that a tap's raycast hits; a hit on the accept
	/// collider starts the current behaviour.
	/// </summary>
	private BoxCollider m_CaptainsLogAcceptButtonCollider;
	private BoxCollider m_CaptainsLogRejectButtonCollider;

	public GameObject m_EpisodePopUp;
	private UILabel m_EpisodeTitle;
	private UILabel m_EpisodeDescription;
	private UILabel m_EpisodePlanetName;
	private GameObject m_PlanetSprite;
	/// <summary>
	/// The start, failure and success popups each reassign this, so it refers to the accept button
	/// of whichever popup was built last.
	/// </summary>
	private BoxCollider m_EpisodeAcceptButtonCollider;
	private BoxCollider m_EpisodeRejectButtonCollider;
	private BoxCollider m_EpisodeShareButtonCollider;
	/// <summary>
	/// Intro animation shown between the cutscene and the captain's log; it is destroyed when
	/// m_EpisodeBackgroundTimer's destruction event arrives.
	/// </summary>
	private GameObject m_EpisodeDescriptionBackground;


	private Vector3 planetImageScaleValue = new Vector3(1.5f , 1.5f ,1.5f);
	private Color32 planetImageColor = new Color32(255, 255, 255, 255);
	/// <summary>
	/// Records which popup is on screen, and Event_Handler_Callback routes taps by it. NONE makes
	/// taps ignored, and Episode_Background has no tap case, so taps during the intro animation do
	/// nothing.
	/// </summary>
	public PopupType m_PopupType;
	/// <summary>
	/// Non-null only while the intro animation plays; its destruction event is matched by reference
	/// to open the captain's log.
	/// </summary>
	private Timer m_EpisodeBackgroundTimer;
	public enum PopupType
	{
		NONE = -1,
		Episode_Start,
		Episode_Success,
		Episode_Fail,
		Captains_Log,
		Episode_Background,
		COUNT
	}

	/// <summary>
	/// Set when the start popup is rejected; Destroy reads it to log an abort rather than a failure
	/// when the episode did not finish.
	/// </summary>
	public bool Abort;

	/// <summary>
	/// Story scene currently on stage, non-null from the start of a story behaviour until its
	/// completion event clears it.
	/// </summary>
	private ChallengeStory m_IntroStory;
		
	

	/// <summary>
	/// Touch is disabled and events are registered before the start popup exists, so its buttons
	/// are handled as soon as it appears. The constructor ends by building the start popup, which
	/// sets m_PopupType to Episode_Start.
	/// </summary>
	public Episode(EpisodesInfo _EpisodeInfo, QuadrantSystemInfo _QuadrantSystem, string quadrantLabel, string quadrantCode, string _OfficerName)
	{
		EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_DISABLE_TOUCH);
		//Register events
		RegisterEvents ();

		m_EpisodeInfo = _EpisodeInfo;
		Debug.Log (m_EpisodeInfo.code);

		m_QuadrantSystemInfo = _QuadrantSystem;
		m_QuadrantLabel = quadrantLabel;
		m_QuadrantCode = quadrantCode;
		m_OfficerCode = _OfficerName;


		// Registers the episode's code and label as the current mission for dilithium spending,
		// under the kind "Episode".
		ChallengeControl.SharedInstance().setCurrentMissionCodeForDilithiumUsage(m_EpisodeInfo.code, m_EpisodeInfo.label,"Episode");

		Map.GetSharedInstance().m_state = Map.MMState.NONE;
		m_CurrentBehaviourIndex = 0;
		
		// Both lists are copies, so removing completed entries leaves the episode info's own
		// collection untouched.
		m_pszEpisodeBehaviourList = new List<BaseEpisodeBehaviour>(_EpisodeInfo.behaviour);
		m_RemainingBehaviours = new List<BaseEpisodeBehaviour>(_EpisodeInfo.behaviour);
		// Element 0 is read directly, so an episode with no behaviours throws here.
		m_CurrentBehaviour = _EpisodeInfo.behaviour[m_CurrentBehaviourIndex];
		m_pszOfficers = _EpisodeInfo.UpdateOfficers();
		m_PopupType = PopupType.NONE;

		CreateEpisodeDescriptionPopUp();
	}


	/// <summary>
	/// Builds the start popup with its title, start description and left side, and hooks the device
	/// back button to the episode back handler. The Episode_Start tap case compares hits against
	/// the accept and reject colliders stored here.
	/// </summary>
	void CreateEpisodeDescriptionPopUp()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1f, false, 1, - 1);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1f, false, 1, - 1);
		EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
		
		m_EpisodePopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/StartEpisodePopup");
		// This back-button delegate stays registered until accepting the popup clears all
		// delegates.
		EventDelegate newEpEvent = new EventDelegate(DeviceBackbutton.Instance, "OnClickEpisodeBack");
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (newEpEvent);

		m_EpisodePopUp.name = "StartEpisode";
		m_EpisodePopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
		m_EpisodePopUp.transform.localPosition = Vector3.zero;
		m_EpisodePopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);


		m_EpisodePopUp.transform.localPosition = new Vector3(260f, 310f, 0f);
		m_EpisodeTitle = m_EpisodePopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_EpisodeDescription = m_EpisodePopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		m_EpisodePlanetName = m_EpisodePopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		m_PlanetSprite = m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
		m_PlanetSprite.SetActive(true);
		m_PlanetSprite.GetComponent<UISprite>().color = planetImageColor;
		
		m_EpisodeTitle.text = m_EpisodeInfo.popupTitle.ToUpper();
		m_EpisodeDescription.text = m_EpisodeInfo.startDescription;
		m_EpisodeDescription.fontSize = 50;
		
		if (m_QuadrantSystemInfo != null)
		{
			// Keeps the text that follows the first colon and the character after it. For "Sector:
			// Alpha", IndexOf gives 6, so Substring(8) yields "Alpha", which is shown as "ALPHA".
			string temp = m_QuadrantSystemInfo.label.Substring(m_QuadrantSystemInfo.label.IndexOf(':') + 2);
			m_EpisodePlanetName.text = temp.ToUpper();
			// The picture's sprite name is the system code plus "_3", so code "q12" selects sprite
			// "q12_3".
			m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantSystemInfo.code + "_3";
		}
		else if (m_QuadrantLabel != null && m_QuadrantLabel.CompareTo(string.Empty) != 0)
		{
			// Second choice when no system info was given: the quadrant label gives the name and
			// the quadrant code gives the picture.
			m_EpisodePlanetName.text = m_QuadrantLabel.ToUpper();
			m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantCode + "_3";
		}
		else if(m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
		{
			// In the officer branch the planet picture is hidden, and a copy of the officer's
			// avatar is placed where the picture was.
			m_PlanetSprite.SetActive(false);

			OfficerInfo _OfficerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
			
			m_EpisodePlanetName.text = _OfficerInfo.label.ToUpper();
			// Looks up an existing avatar first. If none exists, one is created on a fixed map
			// tile so there is something to copy.
			officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
			if (officer == null)
			{
				officer = CharacterControl.SharedInstance().InitAvatar(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);
			}
	
			// Hides the loading and notification icons of each story belonging to this officer and
			// pauses it while the popup shows. OnClickDelay and the result popup's accept button
			// show the icons again and resume the story.
			for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
				{
					if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(false);
					}
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(false);
					}
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].PauseStory();
				}
			}
			// The avatar's state is saved, its layer set to NGUI and its state set to inactive
			// before cloning, so the copy carries these settings. RestoreToPreviousState then
			// returns the original avatar to its saved state.
			officer.SaveStateToHolder();
			LayerMask _CurrentLayer = officer.GetAvatarGameObject().layer;
			officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));


			if (officer != null)
			{
				officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);
				
				// A clone is shown instead of the avatar itself, so the original stays where it
				// was. Destroying the clone's collider means the image gives the tap raycast
				// nothing to hit.
				GameObject _temp = GameObject.Instantiate(officer.GetAvatarGameObject()) as GameObject;
				_temp.name = "AvatarImage";
				_temp.SetActive(true);
				GameObject.Destroy(_temp.collider);
				_temp.transform.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
				Transform _parent = m_EpisodePopUp.transform.FindChild("Anchor - Left").transform;
				_temp.transform.parent = _parent;
				_temp.transform.localPosition = m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
				_temp.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
	
			}

			officer.RestoreToPreviousState();
		}

		// Applied after every branch, including when the sprite was hidden.
		m_PlanetSprite.transform.localScale = planetImageScaleValue;
		
		m_EpisodeAcceptButtonCollider = m_EpisodePopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		m_EpisodeRejectButtonCollider = m_EpisodePopUp.transform.FindChild("Anchor - Right/btn_Reject").GetComponent<BoxCollider>();
		
		// Enables the Episode_Start tap case.
		m_PopupType = PopupType.Episode_Start;
	}


	
	
	/// <summary>
	/// Shows the captain's log with its text and character, then waits for the accept tap. Unlike
	/// the episode popups, it reparents the character's own avatar rather than a clone, so the
	/// accept handler must restore or destroy that avatar.
	/// </summary>
	void CreateCaptainsLogPopUp()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1f, false, 1, - 1);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1f, false, 1, - 1);
		EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
		
		m_CaptainsLogPopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/Captains Log");
		m_CaptainsLogPopUp.name = "CaptainsLog";
		m_CaptainsLogPopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
		m_CaptainsLogPopUp.transform.localPosition = Vector3.zero;
		m_CaptainsLogPopUp.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

		m_CaptainsLogCharacterRank = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/CenterPannel_011/Text_Captain").GetComponent<UILabel>();
		// A non-VIP character is labelled with its rank string; a VIP character is labelled with
		// its officer label in upper case.
		if(m_EpisodeInfo.captainsLogCharacter.GetVip() == false)
		{
			m_CaptainsLogCharacterRank.text = m_EpisodeInfo.captainsLogCharacter.GetOfficerRankString();
		}
		else
		{
			m_CaptainsLogCharacterRank.text = m_EpisodeInfo.captainsLogCharacter.GetOfficerInfo().label.ToUpper();
		}
		m_CaptainsLogDescription = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_Log").GetComponent<UILabel>();
		m_CaptainsLogDescription.text = m_EpisodeInfo.captainsLog;
		m_CaptainsLogAcceptButtonCollider = m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		m_CaptainsLogRejectButtonCollider = m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_Reject").GetComponent<BoxCollider>();

		Avatar _CaptainsLogAvatar = m_EpisodeInfo.captainsLogCharacter;
		// The state is saved before the avatar is moved into the popup. The accept handler later
		// calls RestoreToPreviousState or destroys the avatar.
		_CaptainsLogAvatar.SaveStateToHolder();
		_CaptainsLogAvatar.ChangeAvatarLayer(_CaptainsLogAvatar.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));
		_CaptainsLogAvatar.ChangeAvatarSortingOrder(_CaptainsLogAvatar.GetAvatarGameObject().transform, 2);
		_CaptainsLogAvatar.GetAvatarGameObject().SetActive(true);
		GameObject _Glow = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/CharacterGlow").gameObject;
		_Glow.GetComponent<UISprite>().depth = 0;
		// Reading position gives a copy of the Vector3, so setting z to -1 changes only the value
		// used to place the avatar, not the glow itself.
		Vector3 _GlowPosition = _Glow.transform.position;
		_GlowPosition.z = -1.0f;
		
		_CaptainsLogAvatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
		_CaptainsLogAvatar.GetAvatarGameObject().transform.parent = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center");
		// Places the avatar at the glow in world space, then offsets it by (1, 2, 0) in its
		// parent's local space.
		_CaptainsLogAvatar.GetAvatarGameObject().transform.position = _GlowPosition;
		_CaptainsLogAvatar.GetAvatarGameObject().transform.localPosition += new Vector3(1.0f, 2.0f, 0.0f);
		_CaptainsLogAvatar.GetAvatarGameObject().transform.localScale = new Vector3(4.5f, 4.5f, 1f);
	
		
		m_PopupType = PopupType.Captains_Log;
		// Advances the ship tutorial once the log is on screen.
		if (MainDriver.g_bIsShipTutorialRunning == true)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
		}

		// Hides the avatar while the back-button tutorial popup is up.
		if (PopUp.g_BackBtnTutorialPopupExists)
			_CaptainsLogAvatar.GetAvatarGameObject().SetActive(false);
		
	}
	
	/// <summary>
	/// Shows the failure popup. It is reached when a challenge or away mission reports failure,
	/// with m_CurrentBehaviourIndex still on the failed behaviour. Its accept button, handled in
	/// the Episode_Fail tap case, ends the episode.
	/// </summary>
	public void CreateEpisodeFailurePopup()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false, 1, - 1);
		// Also starts the officer-training hint loop.
		HintLoopManager.GetSharedInstance().ShowHintType(EHintLoopType.TRAIN_OFFICER);
		EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);

		m_EpisodePopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionFailurePopUp");
		m_EpisodePopUp.name = "EpisodeFail";
		m_EpisodePopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
		m_EpisodePopUp.transform.localPosition = Vector3.zero;
		m_EpisodePopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		m_EpisodePopUp.transform.localPosition = new Vector3(240f, 360f, 0f);
		m_EpisodeTitle = m_EpisodePopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_EpisodeDescription = m_EpisodePopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		m_EpisodePlanetName = m_EpisodePopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		m_PlanetSprite = m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
		m_PlanetSprite.SetActive(true);
		m_PlanetSprite.GetComponent<UISprite>().color = planetImageColor;
		m_EpisodeAcceptButtonCollider = m_EpisodePopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		
		m_EpisodeTitle.text = m_EpisodeInfo.popupTitle.ToUpper();
		m_EpisodeDescription.text = m_EpisodeInfo.failureDescription;
		m_EpisodeDescription.fontSize = 50;
		
		if (m_QuadrantSystemInfo != null)
		{
			string temp = m_QuadrantSystemInfo.label.Substring(m_QuadrantSystemInfo.label.IndexOf(':') + 2);
			m_EpisodePlanetName.text = temp.ToUpper();
			m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantSystemInfo.code + "_3";
		}else if (m_QuadrantLabel != null && m_QuadrantLabel.CompareTo(string.Empty) != 0)
		{
			m_EpisodePlanetName.text = m_QuadrantLabel.ToUpper();
			m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantCode + "_3";
		}
		else if(m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
		{
			m_PlanetSprite.SetActive(false);
			OfficerInfo _OfficerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
			
			m_EpisodePlanetName.text = _OfficerInfo.label.ToUpper();
			officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
			if (officer == null)
			{
				officer = CharacterControl.SharedInstance().InitAvatar(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);

			}

			// Remembers the last matching story so it can be resumed once the avatar copy is made.
			// Unlike the start popup, this popup resumes the story itself.
			OfficerStory temp = null;

			for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
				{
					if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(false);
					}
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(false);
					}
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].PauseStory();
					temp = OfficerStoryControl.SharedInstance().m_pszOfficerStories[i];
				}
			}
			officer.SaveStateToHolder();
			LayerMask _CurrentLayer = officer.GetAvatarGameObject().layer;
			officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));


			if (officer != null)
			{
				officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);
				
				GameObject _temp = GameObject.Instantiate(officer.GetAvatarGameObject()) as GameObject;
				_temp.name = "AvatarImage";
				_temp.SetActive(true);
				GameObject.Destroy(_temp.collider);
				_temp.transform.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
				Transform _parent = m_EpisodePopUp.transform.FindChild("Anchor - Left").transform;
				_temp.transform.parent = _parent;
				_temp.transform.localPosition = m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
				_temp.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
			}

			officer.RestoreToPreviousState();


			if (temp != null)
			{
				temp.ResumeStory();
			}
		}
		
		m_PlanetSprite.transform.localScale = planetImageScaleValue;
		
		m_EpisodeAcceptButtonCollider = m_EpisodePopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		
		m_PopupType = PopupType.Episode_Fail;
	}
	
	/// <summary>
	/// Shows the success popup. It is reached when the last behaviour's completion moves
	/// m_CurrentBehaviourIndex to the list count.
	/// </summary>
	public void CreateEpisodeSuccessPopup()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false, 1, - 1);
		EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
		
		m_EpisodePopUp = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/PopUps/MissionSuccessPopUp");
		m_EpisodePopUp.name = "EpisodeSuccess";
		m_EpisodePopUp.transform.parent = UIController.camera_nui.transform.GetChild(0);
		m_EpisodePopUp.transform.localPosition = Vector3.zero;
		m_EpisodePopUp.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		m_EpisodeTitle = m_EpisodePopUp.transform.FindChild("Anchor - Top/Text_Title").GetComponent<UILabel>();
		m_EpisodeDescription = m_EpisodePopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_EpisodeDescription").GetComponent<UILabel>();
		m_EpisodePlanetName = m_EpisodePopUp.transform.FindChild("Anchor - Left/Text_PlanetName").GetComponent<UILabel>();
		m_PlanetSprite = m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").gameObject;
		m_PlanetSprite.SetActive(true);
		m_PlanetSprite.GetComponent<UISprite>().color = planetImageColor;

		m_EpisodeAcceptButtonCollider = m_EpisodePopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		
		m_EpisodeTitle.text = m_EpisodeInfo.popupTitle.ToUpper();
		m_EpisodeDescription.text = m_EpisodeInfo.successDescription;
		m_EpisodeDescription.fontSize = 50;

		// This popup is the only one that recolours the description.
		m_EpisodeDescription.color = new Color32 (56, 194, 255, 255);
		
		if (m_QuadrantSystemInfo != null)
		{
			string temp = m_QuadrantSystemInfo.label.Substring(m_QuadrantSystemInfo.label.IndexOf(':') + 2);
			m_EpisodePlanetName.text = temp.ToUpper();
			m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantSystemInfo.code + "_3";
		}
		else if (m_QuadrantLabel != null && m_QuadrantLabel.CompareTo(string.Empty) != 0)
		{
			m_EpisodePlanetName.text = m_QuadrantLabel.ToUpper();
			m_PlanetSprite.GetComponent<UISprite>().spriteName = m_QuadrantCode + "_3";
		}
		else if(m_OfficerCode != null && m_OfficerCode.CompareTo(string.Empty) != 0)
		{
			m_PlanetSprite.SetActive(false);
			
			OfficerInfo _OfficerInfo = new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode(m_OfficerCode));
			
			// Unlike the other popups, the officer name passes through Avatar.trimOfficerName
			// before it is upper-cased.
			m_EpisodePlanetName.text = Avatar.trimOfficerName (_OfficerInfo.label).ToUpper ();
			officer = Avatar.GetAvatarByOfficerCode(m_OfficerCode);
			if (officer == null)
			{
				officer = CharacterControl.SharedInstance().InitAvatar(Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)], EAvatarRole.OFFICER, m_OfficerCode, true);

			}

			OfficerStory temp = null;

			for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
				{
					if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(false);
					}
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(false);
					}
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].PauseStory();
					temp = OfficerStoryControl.SharedInstance().m_pszOfficerStories[i];
				}
			}

			officer.SaveStateToHolder();
			LayerMask _CurrentLayer = officer.GetAvatarGameObject().layer;
			officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));


			if (officer != null)
			{
				officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);
				
				GameObject _temp = GameObject.Instantiate(officer.GetAvatarGameObject()) as GameObject;
				_temp.name = "AvatarImage";
				_temp.SetActive(true);
				GameObject.Destroy(_temp.collider);
				_temp.transform.GetComponentInChildren<MeshRenderer>().sortingLayerID = 5;
				Transform _parent = m_EpisodePopUp.transform.FindChild("Anchor - Left").transform;
				_temp.transform.parent = _parent;
				_temp.transform.localPosition = m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").transform.localPosition;
				_temp.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);

				// Besides hiding the picture's object, the success popup also disables its sprite
				// component.
				m_EpisodePopUp.transform.FindChild("Anchor - Left/Sprite_PlanetSprite").GetComponent<UISprite>().enabled = false;
			}

			officer.RestoreToPreviousState();

			if (temp != null)
			{
				temp.ResumeStory();
			}
		}
		
		m_PlanetSprite.transform.localScale = planetImageScaleValue;
		
		m_EpisodeAcceptButtonCollider = m_EpisodePopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
		
		
		m_PopupType = PopupType.Episode_Success;
	}
	
	
	/// <summary>
	/// Ends the episode. It stops listening, stops a challenge or away mission that is the current
	/// behaviour and still running, and then reports the result. The result comes from the index,
	/// not from which popup was seen: an index at or past the behaviour count means success, and
	/// anything lower means failure or abort, chosen by Abort. Both branches fire
	/// EVENT_EPISODE_COMPLETED.
	/// </summary>
	public void Destroy()
	{
		// Listeners are removed before the running behaviour is stopped, so this episode no longer
		// handles events once stopping begins.
		UnRegisterEvents();

		// GetType compares exact types, so only an object whose type is exactly ChallengeData
		// stops the challenge; AwayMissionInfo below is checked the same way.
		if (m_CurrentBehaviour.GetType() == typeof(ChallengeData) && ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
		{
			//Complete the challenge
			ChallengeControl.SharedInstance().StopChallenge();
		}

		if (m_CurrentBehaviour.GetType() == typeof(AwayMissionInfo) && AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
		{
			//Complete the away mission
			AwayMissionControl.SharedInstance().StopAwayMission();
		}

		if (m_CurrentBehaviourIndex >= m_pszEpisodeBehaviourList.Count)
		{
			Hashtable _EpisodeData = new Hashtable();
			_EpisodeData.Add("Episode", m_EpisodeInfo);
			_EpisodeData.Add("Success", true);
			// m_OfficerList is null unless an away mission assigned it, so an episode made only
			// of challenges or story scenes reports null officers.
			_EpisodeData.Add("Officers", m_OfficerList);

			// A reward avatar is created only when the reward code starts with the checked prefix
			// and no avatar with that code exists yet, so a repeated reward does not create a
			// second avatar.
			if (m_EpisodeInfo.officerReward.StartsWith("oc110") && Avatar.GetAvatarByOfficerCode(m_EpisodeInfo.officerReward) == null)
			{
				_EpisodeData.Add("Reward", CharacterControl.SharedInstance().InitAvatar(m_EpisodeInfo.officerReward, true));
			}
			// Fires one assignment event for each assignment of episode action type whose code
			// matches this episode, passing its position in the list as Index.
			for(int i = 0; i < UIController.GetSharedInstance ().m_pszAssignmentsData.Count; ++ i)
			{
				if(UIController.GetSharedInstance ().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_EPISODE)
				{
					if(UIController.GetSharedInstance ().m_pszAssignmentsData[i].entities.code == m_EpisodeInfo.code )
					{
	        			Hashtable _Hash = new Hashtable();
						_Hash.Add("Episode", m_EpisodeInfo);
						_Hash.Add("Code", UIController.GetSharedInstance ().m_pszAssignmentsData[i].entities.code);
						_Hash.Add("Assignment", UIController.GetSharedInstance ().m_pszAssignmentsData[i]);
						_Hash.Add("Index", i);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_EPISODE, _Hash);
					}
				}
			}
			Hashtable _payload = new Hashtable();
			_payload.Add("Item_name", m_EpisodeInfo.label);
			_payload.Add("Item_code", m_EpisodeInfo.code);
			_payload.Add("Category", m_EpisodeInfo.categoryCode);
			_payload.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
			// Success, failure and abort each log the same four fields, each under its own event
			// name.
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Episode_Success", _payload);

			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EPISODE_COMPLETED, _EpisodeData);
		}
		else
		{
			if(!Abort)
			{
				Hashtable _payload = new Hashtable();
				_payload.Add("Item_name", m_EpisodeInfo.label);
				_payload.Add("Item_code", m_EpisodeInfo.code);
				_payload.Add("Category", m_EpisodeInfo.categoryCode);
				_payload.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Episode_Failed", _payload);

			}
			else
			{
				Hashtable _payload = new Hashtable();
				_payload.Add("Item_name", m_EpisodeInfo.label);
				_payload.Add("Item_code", m_EpisodeInfo.code);
				_payload.Add("Category", m_EpisodeInfo.categoryCode);
				_payload.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Episode_Abort", _payload);
			}
			// Failure and abort send the same completion payload, with Success false and no
			// officers.
			Hashtable _EpisodeData = new Hashtable();
			_EpisodeData.Add("Episode", m_EpisodeInfo);
			_EpisodeData.Add("Success", false);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EPISODE_COMPLETED, _EpisodeData);
		}
	}

	
	List<Avatar> m_OfficerList;
	List<Avatar> m_StoryCharacterList;


	/// <summary>
	/// Builds the stage for a story behaviour: a root object with Background and Avatars children,
	/// all at the origin. The three objects are handed to ChallengeStory and destroyed when the
	/// story completes. Each story behaviour builds a fresh set, overwriting these fields.
	/// </summary>
	void IntializeAwayMission()
	{
		m_ChallengeRoot = new GameObject ("ChallengeRoot");
		m_ChallengeRoot.transform.localScale = new Vector3(6.25f , 6f ,1);
		m_ChallengeRoot.transform.position = new Vector3 (0, 0, 0);
		m_Background = new GameObject ("Background");
		m_Background.transform.parent = m_ChallengeRoot.transform;
		m_Background.transform.localPosition = new Vector3 (0, 0, 0);
		m_Background.transform.localScale = new Vector3(6.25f , 6f ,1);
		m_Avatar = new GameObject ("Avatars");
		m_Avatar.transform.parent = m_ChallengeRoot.transform;
		m_Avatar.transform.localPosition = new Vector3 (0, 0, 0);
		m_Avatar.transform.localScale = new Vector3(6.25f , 6f ,1);
	}

	/// <summary>
	/// Rejects the episode from the start popup's reject button, and does nothing while the ship
	/// tutorial runs. It shows the officer story's icons and resumes the story that the start popup
	/// paused, then closes the popup. It returns to the map panel, or to the main menu for a
	/// holodeck challenge, and stops the episode.
	/// </summary>
	public void OnClickDelay()
	{
		if (MainDriver.g_bIsShipTutorialRunning == true)
		{
			return;
		}

		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AbortMission, 1f, false, 1, - 1);
		
		if (officer != null)
		{
			for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
				{
					if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(true);
					}
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
					{
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(true);
					}
					OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
				}
			}
		}


		GameObject.Destroy(m_EpisodePopUp);
		if(!SessionManager.SharedInstance().isChallengeFromHolodeck)
			EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
		else
		{
			MainDriver.GetSharedInstance().ResetCameraToPreviousState();
			EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_MAINMENU);
		}

		// Destroy reads Abort to choose the abort analytics event, so it is set before the episode
		// is stopped.
		Abort = true;
		
		EpisodeControl.SharedInstance().StopEpisode();
	}

	/// <summary>
	/// Subscribes to touches, timer expiry, challenge and away mission completion, cutscene end and
	/// story end. Each id here is removed again in UnRegisterEvents, so the two lists must be kept
	/// in step.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_STORY_COMPLETE, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AWAY_MISSION_COMPLETED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CUTSCENE_VIDEO_FINISHED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_STORY_COMPLETE, this);

	}

	GameObject m_ChallengeRoot;
	GameObject m_Background;
	GameObject m_Avatar;


	/// <summary>
	/// Drives the episode from events. The cutscene end opens the intro or the log, taps are routed
	/// by m_PopupType, the timer opens the log, and each completion event for the current behaviour
	/// either advances to the next behaviour or shows a result popup.
	/// </summary>
	public void Event_Handler_Callback(EventId type, System.Object data)
	{
		switch (type)
		{
		case EventId.EVENT_CUTSCENE_VIDEO_FINISHED:
		{
			Hashtable _data = data as Hashtable;
			// The index arrives as an object and is parsed from its string form. Only 3, the id
			// passed when the start popup's accept plays its cutscene, lets the flow continue.
			int _index = int.Parse(_data["index"].ToString());
			
			if(_index != 3)
			{
				break;
			}
			else
			{
				// The intro animation uses the first away mission behaviour only. If the
				// episode has none, no timer is set and the captain's log opens at once.
				foreach(BaseEpisodeBehaviour behaviour in m_EpisodeInfo.behaviour)
				{
					if(behaviour.GetType() == typeof(AwayMissionInfo))
					{
						SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipFlyingIn, 1f, false, 1, - 1);
						
						HintLoopManager.GetSharedInstance().RemoveHintType(EHintLoopType.NEW_MISSION);
						
						AwayMissionInfo _behaviour = behaviour as AwayMissionInfo;
						m_EpisodeDescriptionBackground = Utility.instantiateGameObjectFormBundle(null, "Exploration/Prefabs/AwayMissionIntroAnim");
						m_EpisodeDescriptionBackground.transform.parent = UIController.camera_nui.transform.GetChild(0);
						m_EpisodeDescriptionBackground.transform.localScale = Vector3.one;
						m_EpisodeDescriptionBackground.transform.localPosition = Vector3.zero;
						m_EpisodeDescriptionBackground.layer = LayerMask.NameToLayer("NGUI");
						
						SpriteRenderer _picture = m_EpisodeDescriptionBackground.transform.FindChild("PlanetBehind").GetComponent<SpriteRenderer>();
						// The planet picture is loaded from the away mission's challenge bundle
						// under its code plus "_1", so code "am5" loads "am5_1".
						_picture.sprite = Utility.instantiateGameObjectFormBundle(BundleDownloader.GetSharedInstance().getChallengeBundleFomeCode(_behaviour.code), _behaviour.code + "_1", 0);
						UILabel _Title = m_EpisodeDescriptionBackground.transform.FindChild("Text-ProdigalSon").GetComponent<UILabel>();
						_Title.text = m_EpisodeInfo.popupTitle.ToUpper();
						UILabel _NewEpisodeLabel = m_EpisodeDescriptionBackground.transform.FindChild("Text-NewEpisode").GetComponent<UILabel>();
						_NewEpisodeLabel.text = "NEW EPISODE";
						m_EpisodeDescriptionBackground.animation.Play("NewEpisode-Animation");
						
						// Stored so that its destruction event can be matched by reference in the
						// EVENT_TIMER_DESTROYED case.
						m_EpisodeBackgroundTimer = TimerController.SharedInstance().AddTimer(5, Const.NOTIFICATION_TYPE.NONE, null);
						break;
					}
				}
				// Set even when no animation started, so taps stay ignored until the log popup
				// changes this state.
				m_PopupType = PopupType.Episode_Background;
				if (m_EpisodeBackgroundTimer == null)
				{
					CreateCaptainsLogPopUp();
				}
			}
		}
		
			break;
		case EventId.EVENT_FIRST:
		{
			if(m_PopupType != Episode.PopupType.NONE)
			{

					
					// The tap arrives as a Vector2 screen point and is converted to world space
					// through the NGUI camera.
					Vector2 _MousePosition = (Vector2)data;
					Vector3 _wsMousePosition = UIController.camera_nui.ScreenToWorldPoint(_MousePosition);
					// Moves the origin 0.5 back along z before casting toward positive z, so
					// colliders lying in the converted point's plane are ahead of the ray's start.
					_wsMousePosition.z -= 0.5f;
					//Defines where the ray goes

					RaycastHit ray;
				
					//Creates a ray from the mouse position  
					
					if (Physics.Raycast(_wsMousePosition, Vector3.forward, out ray, Mathf.Infinity))
					{

						switch (m_PopupType)
						{
							case Episode.PopupType.Captains_Log:
							{	
								if (ray.collider == m_CaptainsLogAcceptButtonCollider)
								{
								
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1f, false, 1, - 1);
									// Individual and alien characters are destroyed and the field
									// is cleared; any other character gets back the state saved
									// when the log opened.
									if (m_EpisodeInfo.captainsLogCharacter.GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR
									    || m_EpisodeInfo.captainsLogCharacter.GetAvatarRole() == EAvatarRole.ALIEN)
									{
										m_EpisodeInfo.captainsLogCharacter.Destroy();
										m_EpisodeInfo.captainsLogCharacter = null;
									}
									else
									{
										m_EpisodeInfo.captainsLogCharacter.RestoreToPreviousState();
									}
									
									// NONE is set at once, so further taps are ignored while the
									// behaviour starts.
									m_PopupType = PopupType.NONE;
									GameObject.Destroy(m_CaptainsLogPopUp);

									//Check if ship tutorial
									if(MainDriver.g_bIsShipTutorialRunning == true)
									{
										EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
									}
									
								
									// Starts the current behaviour, which is element 0 unless the
									// index has already moved on. A challenge also receives the
									// difficulty and scenarioType entries at the same index.
									if (m_CurrentBehaviour.GetType() == typeof(ChallengeData))
									{
										ChallengeData _NewChallengeData = m_CurrentBehaviour as ChallengeData;
										ChallengeControl.SharedInstance().StartChallenge(_NewChallengeData, m_pszOfficers, m_EpisodeInfo.difficulty[m_CurrentBehaviourIndex], m_EpisodeInfo.scenarioType[m_CurrentBehaviourIndex]);
									}
									else if (m_CurrentBehaviour.GetType() == typeof(AwayMissionInfo))
									{
										AwayMissionControl.SharedInstance().StartAwayMission(m_CurrentBehaviour as AwayMissionInfo, m_QuadrantSystemInfo, string.Empty, string.Empty, string.Empty);
									}
									else if (m_CurrentBehaviour.GetType() == typeof(StoryInfo))
									{
										// Prepare the stage
										IntializeAwayMission();
										
										List<string> officers = new List<string>(m_EpisodeInfo.UpdateOfficers());
										
										m_IntroStory = new ChallengeStory(m_ChallengeRoot, m_Avatar, m_Background, officers);
										EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
										
										StoryFile parse = new StoryFile(HashTableRetrieval.GetHashTableFromStringCode("Parse" + ((StoryInfo)m_CurrentBehaviour).storyFile));
										
										Debug.Log(((StoryInfo)m_CurrentBehaviour).storyFile + ", " + parse.Stories.Count);
										
										// The story id is the third dash-separated field of the
										// behaviour string at the current index, so "a-b-7" gives
										// 7. A string with fewer than three fields throws here.
										int story = int.Parse (m_EpisodeInfo.behaviourStrings[m_CurrentBehaviourIndex].Split('-')[2]);
										
										// Each story whose id matches is loaded. With no match
										// nothing is loaded, but the story object still exists.
										for (int i=0; i<parse.Stories.Count; i++)
										{
											if (parse.Stories[i].story_id == story)
											{
												m_IntroStory.LoadBackgroundAndCharacters (parse.Stories[i]);
											}
										}
										
										// Copies the story's characters so that
										// EVENT_STORY_COMPLETE can destroy or restore each one.
										m_StoryCharacterList = new List<Avatar>(m_IntroStory.GetStoryCharacters());
				
							
								
									}
									

								}
								else if (ray.collider == m_CaptainsLogRejectButtonCollider)
								{
								}
								break;
							}
							case Episode.PopupType.Episode_Start:
							{
								if (ray.collider == m_EpisodeAcceptButtonCollider)
								{
									// Clears the back-button delegate added with this popup before
									// the cutscene plays.
									UIController.GetSharedInstance().ClearAlldelegates ();
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false, 1, - 1);
									Hashtable _payload = new Hashtable();
									_payload.Add("Item_name", m_EpisodeInfo.label);
									_payload.Add("Item_code", m_EpisodeInfo.code);
									_payload.Add("Category", m_EpisodeInfo.categoryCode);
									_payload.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
									Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Episode_Engage", _payload);

									GameObject.Destroy(m_EpisodePopUp);
									SoundManager.SharedInstance.StopAllSounds();

									//Check if ship tutorial
									if(MainDriver.g_bIsShipTutorialRunning == true)
									{
										EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
									}

									// load the cutscene for the current episode
									MediaPlayer.getInstance().playVideo(MainDriver.GetSharedInstance().videosCutScene[3], "3", MainDriver.GetSharedInstance().m_mediaPlayerObj, false);

								}
								else if (ray.collider == m_EpisodeRejectButtonCollider)
								{
									OnClickDelay();
								}
								break;
							}
							case Episode.PopupType.Episode_Success:
							case Episode.PopupType.Episode_Fail:
							{
								// Success and failure share one accept handler; the only
								// difference is the extra tutorial step on failure.
								if (ray.collider == m_EpisodeAcceptButtonCollider)
								{
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm, 1f, false, 1, - 1);

									// Need to set tutorial step count here to proceed to next official
									//Check if ship tutorial
									if(MainDriver.g_bIsShipTutorialRunning == true)
									{
										//Test new tutorial officer's sequence
										TutorialController.getSharedInstance().shipTutorialStepsCount = 4;
										TutorialController.getSharedInstance().shipTutorialStepsIndex = 11;
										TutorialController.getSharedInstance().setNewChallengeTutorialCount(16);
										TutorialController.getSharedInstance().setIsShipTutorial(true);
										TutorialController.getSharedInstance().setIsNewChallengeTutorial(false);
										TutorialController.getSharedInstance().setIsChallengeTutorial(false);
										MainDriver.g_bIsIntroMissionFinished = true;
										MainDriver.g_bIsShipTutorialRunning = true;
										// In the ship tutorial, the tutorial controller's counters
										// and flags are set before exploration is exited; a
										// failure then also advances the tutorial step.
										EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EXPLORATIONEXIT_CLICK);

										//If it's failure popup window just go to next step dialog popup.
										if(m_PopupType == PopupType.Episode_Fail)
										{
											EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
										}
									}

									// Shows the icons again and resumes the story of the officer
									// that the start popup paused.
									if (officer != null)
									{
										for (int i=0; i<OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
										{
											if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == officer)
											{
												if(OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
												{
													OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive(true);
												}
												if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null)
												{
													OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive(true);
												}
												OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
											}
										}
									}
									GameObject.Destroy(m_EpisodePopUp);
									if(!SessionManager.SharedInstance().isChallengeFromHolodeck)
										EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
									else
									{
										MainDriver.GetSharedInstance().ResetCameraToPreviousState();
										EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_MAINMENU);
									}

									// Stopping the episode comes last, after the popup is gone and
									// the next screen has been requested.
									EpisodeControl.SharedInstance().StopEpisode();
								}
								break;
							}
						}

					}
			}
			break;
		}
		case EventId.EVENT_TIMER_DESTROYED:
		{
			// Only the intro timer counts here, and other timers' destruction is ignored. The
			// field is cleared afterwards so it no longer matches.
			if (m_EpisodeBackgroundTimer == (Timer)data)
			{
				m_PopupType = PopupType.NONE;
				GameObject.Destroy(m_EpisodeDescriptionBackground);
				CreateCaptainsLogPopUp();
				m_EpisodeBackgroundTimer = null;
			}
			break;
		}
		case EventId.EVENT_CHALLENGE_COMPLETED:
		{
			Hashtable _data = data as Hashtable;
			// Completions of challenges other than the current behaviour are ignored; the match is
			// by reference.
			if ((ChallengeData)_data["Challenge"] == (m_CurrentBehaviour as ChallengeData))
			{
				if ((bool)_data["Success"])
				{
					// On success the index moves on. If it is still inside the list, the next
					// behaviour starts at once without a captain's log; past the end, the success
					// popup shows.
					m_RemainingBehaviours.Remove(m_CurrentBehaviour);
					m_CurrentBehaviourIndex++;
					
					if(m_CurrentBehaviourIndex < m_pszEpisodeBehaviourList.Count)
					{
						m_CurrentBehaviour = m_pszEpisodeBehaviourList[m_CurrentBehaviourIndex];
						
						if (m_CurrentBehaviour.GetType() == typeof(AwayMissionInfo))
						{
							AwayMissionControl.SharedInstance().StartAwayMission(m_CurrentBehaviour as AwayMissionInfo, m_QuadrantSystemInfo, string.Empty, string.Empty, string.Empty);
						}
						else if (m_CurrentBehaviour.GetType() == typeof(ChallengeData))
						{
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
							ChallengeControl.SharedInstance().StartChallenge(m_CurrentBehaviour as ChallengeData, m_pszOfficers, m_EpisodeInfo.difficulty[m_CurrentBehaviourIndex], m_EpisodeInfo.scenarioType[m_CurrentBehaviourIndex]);
						}
						else if (m_CurrentBehaviour.GetType() == typeof(StoryInfo))
						{
							// Prepare the stage
							IntializeAwayMission();
							
							List<string> officers = new List<string>(m_EpisodeInfo.UpdateOfficers());
							
							m_IntroStory = new ChallengeStory(m_ChallengeRoot, m_Avatar, m_Background, officers);
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
							
							StoryFile parse = new StoryFile(HashTableRetrieval.GetHashTableFromStringCode("Parse" + ((StoryInfo)m_CurrentBehaviour).storyFile));
							
							Debug.Log(((StoryInfo)m_CurrentBehaviour).storyFile + ", " + parse.Stories.Count);
							
							int story = int.Parse (m_EpisodeInfo.behaviourStrings[m_CurrentBehaviourIndex].Split('-')[2]);
							
							for (int i=0; i<parse.Stories.Count; i++)
							{
								if (parse.Stories[i].story_id == story)
								{
									m_IntroStory.LoadBackgroundAndCharacters (parse.Stories[i]);
								}
							}
													
							m_StoryCharacterList = new List<Avatar>(m_IntroStory.GetStoryCharacters());
						}
					}
					else
					{
						CreateEpisodeSuccessPopup();
					}
				}
				else
				{
					// On failure the index stays where it is, so Destroy later reports a failure.
					EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
					CreateEpisodeFailurePopup();
				}
			}
			break;
		}
		case EventId.EVENT_AWAY_MISSION_COMPLETED:
		{
			Hashtable _data = data as Hashtable;
			if ((AwayMissionInfo)_data["AwayMission"] == (m_CurrentBehaviour as AwayMissionInfo))
			{
				if ((bool)_data["Success"])
				{
					// Officers from the last successful away mission; Destroy includes them in the
					// success payload.
					m_OfficerList = _data["Officers"] as List<Avatar>;
					// The finished away mission is removed from exploration's completed tasks if
					// it is there.
					if (ExplorationControl.SharedInstance().m_pszCompletedTasks.Contains(m_CurrentBehaviour as BaseTasks))
					{
						ExplorationControl.SharedInstance().m_pszCompletedTasks.Remove(m_CurrentBehaviour as BaseTasks);
					}
					m_RemainingBehaviours.Remove(m_CurrentBehaviour);
					m_CurrentBehaviourIndex++;

					if(m_CurrentBehaviourIndex < m_pszEpisodeBehaviourList.Count)
					{
						m_CurrentBehaviour = m_pszEpisodeBehaviourList[m_CurrentBehaviourIndex];

						if (m_CurrentBehaviour.GetType() == typeof(AwayMissionInfo))
						{
							AwayMissionControl.SharedInstance().StartAwayMission(m_CurrentBehaviour as AwayMissionInfo, m_QuadrantSystemInfo, string.Empty, string.Empty, string.Empty);
						}
						else if (m_CurrentBehaviour.GetType() == typeof(ChallengeData))
						{
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
							ChallengeControl.SharedInstance().StartChallenge(m_CurrentBehaviour as ChallengeData, m_pszOfficers, m_EpisodeInfo.difficulty[m_CurrentBehaviourIndex], m_EpisodeInfo.scenarioType[m_CurrentBehaviourIndex]);
						}
						else if (m_CurrentBehaviour.GetType() == typeof(StoryInfo))
						{
							// Prepare the stage
							IntializeAwayMission();
							
							List<string> officers = new List<string>(m_EpisodeInfo.UpdateOfficers());
							
							m_IntroStory = new ChallengeStory(m_ChallengeRoot, m_Avatar, m_Background, officers);
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
							
							StoryFile parse = new StoryFile(HashTableRetrieval.GetHashTableFromStringCode("Parse" + ((StoryInfo)m_CurrentBehaviour).storyFile));
							
							Debug.Log(((StoryInfo)m_CurrentBehaviour).storyFile + ", " + parse.Stories.Count);
							
							int story = int.Parse (m_EpisodeInfo.behaviourStrings[m_CurrentBehaviourIndex].Split('-')[2]);
							
							for (int i=0; i<parse.Stories.Count; i++)
							{
								if (parse.Stories[i].story_id == story)
								{
									m_IntroStory.LoadBackgroundAndCharacters (parse.Stories[i]);
								}
							}

							m_StoryCharacterList = new List<Avatar>(m_IntroStory.GetStoryCharacters());
						}
					}
					else
					{
						CreateEpisodeSuccessPopup();
					}
				}
				else
				{
					EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
					CreateEpisodeFailurePopup();
				}
			}
			break;
		}

		case EventId.EVENT_STORY_COMPLETE:
		{
			// Only a completion with null data is handled, and only while a story is running.
			if (data == null &&  m_IntroStory != null)
			{
				// Story characters are cleaned up the same way as the captain's log character:
				// individual and alien avatars are destroyed, and the others are restored.
				for (int i = 0; i < m_StoryCharacterList.Count; i++)
				{
					Avatar avatar = m_StoryCharacterList[i];
					if (avatar.GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR
					    || avatar.GetAvatarRole() == EAvatarRole.ALIEN)
					{
						avatar.Destroy();
					}
					else
					{
						avatar.RestoreToPreviousState();
					}
				}
				
				// Then clean stage.
				GameObject.Destroy(m_ChallengeRoot);
				GameObject.Destroy(m_Background);
				GameObject.Destroy(m_Avatar);
				m_IntroStory.Destroy();
				// Clearing the story stops Update from driving it and makes a second completion
				// event do nothing.
				m_IntroStory = null;

				// A completed story always counts as success, since this event has no failure
				// branch.
				m_RemainingBehaviours.Remove(m_CurrentBehaviour);
				m_CurrentBehaviourIndex++;
				
				if(m_CurrentBehaviourIndex < m_pszEpisodeBehaviourList.Count)
				{
					m_CurrentBehaviour = m_pszEpisodeBehaviourList[m_CurrentBehaviourIndex];
					
					if (m_CurrentBehaviour.GetType() == typeof(AwayMissionInfo))
					{
						AwayMissionControl.SharedInstance().StartAwayMission(m_CurrentBehaviour as AwayMissionInfo, m_QuadrantSystemInfo, string.Empty, string.Empty, string.Empty);
					}
					else if (m_CurrentBehaviour.GetType() == typeof(ChallengeData))
					{
						EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
						ChallengeControl.SharedInstance().StartChallenge(m_CurrentBehaviour as ChallengeData, m_pszOfficers, m_EpisodeInfo.difficulty[m_CurrentBehaviourIndex], m_EpisodeInfo.scenarioType[m_CurrentBehaviourIndex]);
					}
					else if (m_CurrentBehaviour.GetType() == typeof(StoryInfo))
					{
						// Prepare the stage
						IntializeAwayMission();
						
						List<string> officers = new List<string>(m_EpisodeInfo.UpdateOfficers());
						
						m_IntroStory = new ChallengeStory(m_ChallengeRoot, m_Avatar, m_Background, officers);
						EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_HIDE_UI_AND_GAME);
						
						StoryFile parse = new StoryFile(HashTableRetrieval.GetHashTableFromStringCode("Parse" + ((StoryInfo)m_CurrentBehaviour).storyFile));
						
						Debug.Log(((StoryInfo)m_CurrentBehaviour).storyFile + ", " + parse.Stories.Count);
						
						int story = int.Parse (m_EpisodeInfo.behaviourStrings[m_CurrentBehaviourIndex].Split('-')[2]);
						
						for (int i=0; i<parse.Stories.Count; i++)
						{
							if (parse.Stories[i].story_id == story)
							{
								m_IntroStory.LoadBackgroundAndCharacters (parse.Stories[i]);
							}
						}
						
						m_StoryCharacterList = new List<Avatar>(m_IntroStory.GetStoryCharacters());
					}
				}
				else
				{
					CreateEpisodeSuccessPopup();
				}
			}
			
			break;
		}
		}
	}
	/// <summary>
	/// Adds the reward to the episode info's income through Cost's addition.
	/// </summary>
	public void AddReward(Cost _Reward)
	{
		m_EpisodeInfo.income += _Reward;
	}
	
	/// <summary>
	/// Forwards the per-frame update to the controller for the current behaviour's kind, or to the
	/// running story. Because the checks compare exact types, a behaviour of any other type gets no
	/// update.
	/// </summary>
	public void Update()
	{
		if(m_CurrentBehaviour.GetType() == typeof(ChallengeData))
		{
			ChallengeControl.SharedInstance().Update();
		}
		else if(m_CurrentBehaviour.GetType() == typeof(AwayMissionInfo))
		{
			AwayMissionControl.SharedInstance().Update();
		}
		else if (m_CurrentBehaviour.GetType() == typeof(StoryInfo))
		{
			if (m_IntroStory != null)
				m_IntroStory.Update();
		}
	}
}
