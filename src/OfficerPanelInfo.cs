/*
 * Drives an officer detail screen built from NGUI objects. The constructor finds the panel's child
 * objects, registers for events, and picks which officer to show in one of three modes: one named
 * officer, the reserved officers of a rank category, or a list of reserved or mission officers.
 * SetOfficersInfo fills the labels and skill bars, then moves the officer's avatar object into the
 * left panel while pausing its story, ring timer and loader. Before another officer is shown or
 * the screen closes, the code resumes those and calls RestoreToPreviousState, which pairs with
 * SaveStateToHolder in SetOfficersInfo. Event callbacks handle wrap-around arrow navigation,
 * assign and reassign, training, exit and mission reward collection, and most of them end by
 * unregistering this listener.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registered with the shared EventHandler as an IEventListener, so Event_Handler_Callback receives
/// the seven event IDs added in RegisterEvents until UnRegisterEvents runs.
/// </summary>
public class OfficerPanelInfo : IEventListener
{
	/*-------------------------------------------------------------------------+
    | PRIVATE VARS                                                             |
    +-------------------------------------------------------------------------*/
	private 	bool 			m_ReassignMenu = false;
	/// <summary>
	/// Can be null. When it is set, SetOfficersInfo shows a reward label for the mission's skill
	/// type, and the collect event passes it to StopMission. The constructor's officer-list mode
	/// reads its skill type without a null check, so that mode needs a mission.
	/// </summary>
	private		Mission			m_Mission;
	private		UILabel			lbl_rank;
	private		UILabel			lbl_CombatNumeric;
	private		UILabel			lbl_DiplomacyNumeric;
	private		UILabel			lbl_ScienceNumeric;
	private		UILabel			lbl_EngineeringNumeric;
	/// <summary>
	/// Reward markers beside each skill row. SetOfficersInfo activates only the one matching the
	/// mission skill type, and the collect event hides all four.
	/// </summary>
	private		GameObject		lbl_CombatReward;
	private		GameObject		lbl_DiplomacyReward;
	private		GameObject		lbl_ScienceReward;
	private		GameObject		lbl_EngineeringReward;
	private		GameObject		reward_Bottom_Panel;
	/// <summary>
	/// The arrow pairs of the three arrow groups under CharacterInfoScreen_Left. ShowArrows toggles
	/// all six together.
	/// </summary>
	private 	GameObject 		leftArrow_Officers;
	private 	GameObject 		leftArrow_Recruit;
	private 	GameObject 		leftArrow_VIP;
	private 	GameObject 		rightArrow_Officers;
	private 	GameObject 		rightArrow_Recruit;
	private 	GameObject 		rightArrow_VIP;
	/// <summary>
	/// The Assign and Train panels and the two sick panels are switched in opposite ways by
	/// SetOfficersInfo, depending on whether the shown avatar is sick.
	/// </summary>
	private 	GameObject 		m_AssignButton;
	private		GameObject		m_TrainButton;
	private 	GameObject 		m_SickOfficersPanel;
	private 	GameObject 		m_SickTimerPanel;
	private 	UILabel 		lbl_SickTimer;
	private		UILabel			lbl_TraitTwo;
	private		UILabel			lbl_TraitOne;
	private		UILabel			lbl_TraitThree;
	private		UILabel			lbl_TraitFour;
	private		UILabel         lbl_CharacterName;
	private		UILabel			lbl_Gender;
	private		UISprite		m_DefaultAvatar;
	/// <summary>
	/// The officer currently on the panel. Every path that replaces it first resumes its story and
	/// restores its previous state, undoing what SetOfficersInfo did when it was displayed.
	/// </summary>
	private 	Avatar			avatar;
	private		EOfficerRank	rank;
	/// <summary>
	/// Looked up again on every SetOfficersInfo call from the left panel's OfficerArrows group and
	/// switched by its enableArrow argument.
	/// </summary>
	private		GameObject		m_ptrLeftarrow;
	private		GameObject		m_ptrRightarrow;
	/// <summary>
	/// Position in lst_ReservedOfficers of the officer on screen. The arrow events move it and wrap
	/// at both ends.
	/// </summary>
	private		int				m_ireservedOfficersIndex;
	private		List<Avatar>	lst_ReservedOfficers;
	private		UISprite 		diplomacyBar;
	private		UISprite 		combatBar;
	private		UISprite 		scienceBar;
	private		UISprite 		engineeringBar;
	private		Transform		m_ptrcenterPanel;
	private		Transform		m_ptrleftPanel; 
	private 	Transform 		m_ptrBottomPanel;
	/// <summary>
	/// Public static so other code can read the officer chosen for training. The train event sets
	/// it to the officer's code just before raising the training info event.
	/// </summary>
	public		static string	g_SelectedOfficer;
	
	/*-------------------------------------------------------------------------+
    | PRIVATE STATIC VARS                                                      |
    +-------------------------------------------------------------------------*/
	private static Dictionary<string, int> zw;
	private static Dictionary<string, int> zx;
	
	/*-------------------------------------------------------------------------+
    | PUBLIC METHODS                                                           |
    +-------------------------------------------------------------------------*/
	public OfficerPanelInfo (string officerName, string catg, Transform centerPanel, Transform leftPanel, List<Avatar> officerList, Mission _mission)
	{
		// The bottom panel is found as a sibling of the center panel under their shared parent, so
		// the panels must keep that layout.
		m_ptrcenterPanel = centerPanel;
		m_ptrleftPanel = leftPanel;
		m_ptrBottomPanel = centerPanel.transform.parent.FindChild("CharacterInfoScreen_Bottom").transform;
		m_Mission = _mission;
		
		//************ Searching thru the panels to get proper GameObjects ************//
		m_DefaultAvatar = leftPanel.FindChild("Avatar_01").GetComponent<UISprite>();
		// The placeholder sprite is hidden, but its transform still serves as the template for the
		// real avatar's position and scale in SetOfficersInfo.
		m_DefaultAvatar.enabled = false;
		lbl_CombatReward = centerPanel.transform.FindChild("Text_Combat/Reward").gameObject;
		lbl_DiplomacyReward = centerPanel.transform.FindChild("Text_Diplomacy/Reward").gameObject;
		lbl_ScienceReward = centerPanel.transform.FindChild("Text_Science/Reward").gameObject;
		lbl_EngineeringReward = centerPanel.transform.FindChild("Text_Engineering/Reward").gameObject;
		reward_Bottom_Panel = centerPanel.transform.parent.FindChild("CharacterRewardScreen_Bottom").gameObject;
		leftArrow_Officers = centerPanel.transform.parent.FindChild("CharacterInfoScreen_Left/OfficerArrows/OfficerInfoShape_06").gameObject;
		rightArrow_Officers = centerPanel.transform.parent.FindChild("CharacterInfoScreen_Left/OfficerArrows/OfficerInfoShape_05").gameObject;
		leftArrow_Recruit = centerPanel.transform.parent.FindChild("CharacterInfoScreen_Left/RecruitArrows/OfficerInfoShape_06").gameObject;
		rightArrow_Recruit =centerPanel.transform.parent.FindChild("CharacterInfoScreen_Left/RecruitArrows/OfficerInfoShape_05").gameObject;
		leftArrow_VIP = centerPanel.transform.parent.FindChild("CharacterInfoScreen_Left/VIPRecruitArrows/OfficerInfoShape_06").gameObject;
		rightArrow_VIP = centerPanel.transform.parent.FindChild("CharacterInfoScreen_Left/VIPRecruitArrows/OfficerInfoShape_05").gameObject;
		GameObject RewardText = centerPanel.transform.parent.FindChild("CharacterRewardScreen_Bottom/CIBEmpty_Pannel/RewardLabel").gameObject;
		m_AssignButton = m_ptrBottomPanel.transform.FindChild("CIBAssign_Pannel").gameObject;
		m_TrainButton = m_ptrBottomPanel.transform.FindChild("CIBTrain_Pannel").gameObject;
		m_SickTimerPanel = m_ptrBottomPanel.transform.FindChild("CIBSickTimer_Pannel").gameObject;
		m_SickOfficersPanel = m_ptrBottomPanel.transform.FindChild("CIBSickOfficer_Pannel").gameObject;
		lbl_SickTimer = m_SickTimerPanel.transform.FindChild("Text_Assign").GetComponent<UILabel>();
		// Arrows start visible. The single-officer cases below hide them again.
		ShowArrows (true);
		//****************************************************/
		
		// Register to events
		RegisterEvents();
		
		// The mode is chosen by precedence: a non-null officerName wins over catg, and officerList
		// is consulted only when both are null.
		if (officerName != null)
		{
			avatar = Avatar.GetAvatarByOfficerName(officerName);
			ShowArrows (false);
			RewardText.GetComponent <UILabel>().text = string.Empty;
			// If the name matches no avatar, only the lookups above have run and the panel fields
			// keep their previous content.
			if (avatar != null)
			{
				SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, false);
				// The named-officer mode labels the button RE ASSIGN. The category and
				// reserved-list modes set it to ASSIGN.
				m_ptrBottomPanel.transform.FindChild("CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>().text = "RE ASSIGN";
			}
			else {
				Debug.Log ("Not found");
			}
		}
		else if (catg != null) // advance side
		{
			// Any category containing "1st officer", in any letter case, maps to firstofficer.
			// Other text is parsed as an EOfficerRank name ignoring case, and Enum.Parse throws
			// ArgumentException for a name that does not match.
			if (catg.ToLower().Contains("1st officer")) {		
				rank = EOfficerRank.firstofficer;
			}
			else {
			rank = (EOfficerRank) System.Enum.Parse(typeof(EOfficerRank), catg, true);
			}
			lst_ReservedOfficers = Avatar.GetReservedOfficersListAtRank (rank);
			
			int _count = lst_ReservedOfficers.Count;
			// With no reserved officers at this rank, EVENT_NOOFFICERS_PANEL is raised and avatar
			// stays null, so nothing is drawn.
			if (_count == 0)
			{
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_NOOFFICERS_PANEL);
			}
			else
			{
				m_ireservedOfficersIndex = 0;
				avatar = lst_ReservedOfficers [m_ireservedOfficersIndex];
				SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
			}
			
			// Exactly one officer hides the arrows. Zero or several leave them as set at
			// construction.
			if (_count == 1)
			{
				ShowArrows (false);
			}
			
			RewardText.GetComponent <UILabel>().text = string.Empty;
			
			m_ptrBottomPanel.transform.FindChild("CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>().text = "ASSIGN";
		}// end of advance side
		else if (officerName == null && catg == null)
		{
			// A null officerList shows the global reserved list. A supplied list is the mission
			// reward view, which also shows the reward text and bottom panel.
			if (officerList == null)
			{
				lst_ReservedOfficers = Avatar.GetReservedOfficersList();
				m_ireservedOfficersIndex = 0;
				// Index 0 is read without a count check, so this mode requires at least one
				// reserved officer.
				avatar = lst_ReservedOfficers[m_ireservedOfficersIndex];
				SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				
				m_ptrBottomPanel.transform.FindChild("CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>().text = "ASSIGN";
				RewardText.GetComponent <UILabel>().text = string.Empty;
			}
			else
			{
				// Looks up the same RewardText object again by the same path it was first found
				// by.
				RewardText = centerPanel.transform.parent.FindChild("CharacterRewardScreen_Bottom/CIBEmpty_Pannel/RewardLabel").gameObject;
				lst_ReservedOfficers = officerList;
				m_ireservedOfficersIndex = 0;
				avatar = lst_ReservedOfficers [m_ireservedOfficersIndex];
				SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				// The Assign and Train bottom panel is swapped for the reward bottom panel, so the
				// reward view offers collection instead of assignment.
				m_ptrBottomPanel.gameObject.SetActive(false);
				reward_Bottom_Panel.SetActive(true);
				string _str = string.Empty;
				// Builds the reward line from the mission's points. For example, skillType
				// "Combat" with skillPointsReward 20 gives "+20 COMBAT REWARD". A skill type not
				// listed leaves the label text and color unchanged.
				switch (m_Mission.m_MissionInfo.skillType)
				{
				case "Science":
					_str = "+" + m_Mission.m_MissionInfo.skillPointsReward + " SCIENCE REWARD";
					RewardText.GetComponent <UILabel>().text = _str;
					RewardText.GetComponent <UILabel>().color = new Color32(0,154,238,255);
					break;
					
				case "Engineering":
					_str = "+" + m_Mission.m_MissionInfo.skillPointsReward + " ENGINEERING REWARD";
					RewardText.GetComponent <UILabel>().text = _str;
					RewardText.GetComponent <UILabel>().color = new Color32(235,7,19,255);
					break;
					
				case "Combat":
					_str = "+" + m_Mission.m_MissionInfo.skillPointsReward + " COMBAT REWARD";
					RewardText.GetComponent <UILabel>().text = _str;
					RewardText.GetComponent <UILabel>().color = new Color32(250,237,0,255);
					break;
					
				case "Diplomacy":
					_str = "+" + m_Mission.m_MissionInfo.skillPointsReward + " DIPLOMACY REWARD";
					RewardText.GetComponent <UILabel>().text = _str;	
					RewardText.GetComponent <UILabel>().color = new Color32(182,65,138,255);
					break;

				// "All" uses the same label color as Diplomacy.
				case "All":
					_str = "+" + m_Mission.m_MissionInfo.skillPointsReward + " SKILLS REWARD";
					RewardText.GetComponent <UILabel>().text = _str;	
					RewardText.GetComponent <UILabel>().color = new Color32(182,65,138,255);
					break;
				}
			}

			// Hides the arrows when only one officer can be browsed. With several, they stay
			// visible from the constructor's ShowArrows(true) call.
			if (lst_ReservedOfficers.Count == 1)
			{
				ShowArrows (false);
			}

		}
		
	}
	//End of constructor
	
	/**
	* Checks if Avatar is Sick and update sick timer label
	*/
	public void Update()
	{
		// Refreshes the countdown only while the shown avatar is sick and has a heal timer.
		// Otherwise the label keeps its last text.
		if (avatar != null && avatar.GetAvatarIsSick () && avatar.m_ptrOfficerHealtimer != null) {
			lbl_SickTimer.text = avatar.m_ptrOfficerHealtimer.GetFormattedTimeRemaining().formattedTime;
		}
	}
	
	// Chang/hides panel arrows
	
	public void ShowArrows (bool isShow)
	{
		// All three groups are switched together, whichever one the current view belongs to.
		leftArrow_Officers.SetActive(isShow);
		leftArrow_Recruit.SetActive(isShow);
		leftArrow_VIP.SetActive(isShow);
		rightArrow_Officers.SetActive(isShow);
		rightArrow_Recruit.SetActive(isShow);
		rightArrow_VIP.SetActive (isShow);
	}
	
	// Panel Info Display method
	
	/// <summary>
	/// Changes the panel info from one officer to other through arrows.
	/// </summary>
	/// <param name="officerName">Officer name.</param>
	/// <param name="catg">Catg.</param>
	/// <param name="enableArrow">lets the function call from advances, enabling right and left arrows for reserved officers check</param>
	public void ChangePanelInfo (string officerName, string catg, bool enableArrow = false)
	{
		// Undoes SetOfficersInfo's changes to the avatar being replaced. It shows its story icons,
		// resumes its story, ring timer and loader, and restores its saved state. This must run
		// before avatar is reassigned below.
		if (avatar != null)
		{
				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
						}
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
						}
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
					}
				}
			if (avatar.GetQuickTaskRingTimer() != null) {
				avatar.GetQuickTaskRingTimer().ResumeTimer (true); // in lift off, resetting timer after pausing
			}
			if (avatar.GetLoaderRing() != null) {
				avatar.GetLoaderRing().SetActive (true);
			}
			avatar.RestoreToPreviousState();
		}
		
		
		if (officerName != null)
		{
			avatar = Avatar.GetAvatarByOfficerName(officerName);
			// The enableArrow argument decides the officer arrows here, unlike the category and
			// reserved branches, which always pass true.
			SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, enableArrow);
		}
		else if (catg != null) // advanced part here takes catg and has the entire ranked officers infinite looping
		{
			// Here only an exact, case-insensitive "1st officer" is rewritten to "firstofficer",
			// and the rest is parsed as an enum name. This path receives rank strings from
			// GetOfficerRankString in the assign handler.
			if (catg.ToLower() == "1st officer")
			{
				catg = "firstofficer";
			}
				
			rank = (EOfficerRank) System.Enum.Parse(typeof(EOfficerRank), catg, true);
			lst_ReservedOfficers = Avatar.GetReservedOfficersListAtRank(rank);
			int _count = lst_ReservedOfficers.Count;
			// An empty rank list raises EVENT_NOOFFICERS_PANEL, and the previous avatar, already
			// restored above, stays referenced but is not redrawn.
			if (_count == 0)
			{
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_NOOFFICERS_PANEL);
			}
			else
			{
				m_ireservedOfficersIndex = 0;
				avatar = lst_ReservedOfficers [m_ireservedOfficersIndex];
				SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				// Arrow visibility follows the list size: one officer hides them and more than one
				// shows them.
				if (lst_ReservedOfficers.Count == 1)
				{
					ShowArrows (false);
				}
				if (lst_ReservedOfficers.Count > 1)
				{
					ShowArrows (true);
				}
			}
		}
		else if (officerName == null && catg == null)
		{
			// Resets to the first reserved officer without a count check and without changing the
			// arrow groups.
			lst_ReservedOfficers = Avatar.GetReservedOfficersList();
			m_ireservedOfficersIndex = 0;
			avatar = lst_ReservedOfficers[m_ireservedOfficersIndex];
			SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
		}
	}
	
	/// <summary>
	/// Requires avatar to be set, since its data is read from the rank label onward. Call it only
	/// after the previous avatar has been restored, because it saves and takes over the new
	/// avatar's state.
	/// </summary>
	public void SetOfficersInfo (Transform centerPanel, Transform leftPanel, bool enableArrow)
	{
		// Removes any AvatarImage child left in the left panel before the new officer is drawn.
		if (leftPanel.transform.FindChild("AvatarImage") != null)
		{
			GameObject.Destroy (leftPanel.transform.FindChild("AvatarImage").gameObject);
		}
		m_ptrLeftarrow  = leftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_05").gameObject;
		m_ptrRightarrow = leftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").gameObject;
		
		// Shows or hides both officer arrows according to enableArrow.
		if (!enableArrow)
		{	
			m_ptrLeftarrow.gameObject.SetActive(false);
			m_ptrRightarrow.gameObject.SetActive(false);
		}
		else
		{
			m_ptrLeftarrow.gameObject.SetActive(true);
			m_ptrRightarrow.gameObject.SetActive(true);
		}
		
		// Setting Rank 
		lbl_rank = centerPanel.transform.FindChild("Text_Captain").GetComponent<UILabel>();
		lbl_rank.text = avatar.GetOfficerRankString();
		
		//Setting Skill Points
		lbl_CombatNumeric = centerPanel.transform.FindChild("Text_Combat/Numeric_42").GetComponent<UILabel>();
		// Skill values are written as plain numbers. The bars below scale the same values.
		lbl_CombatNumeric.text = avatar.GetOfficerInfo().Combat.ToString();
		
		lbl_DiplomacyNumeric = centerPanel.transform.FindChild("Text_Diplomacy/Numeric_48").GetComponent<UILabel>();
		lbl_DiplomacyNumeric.text = avatar.GetOfficerInfo().Diplomacy.ToString();
		
		lbl_ScienceNumeric = centerPanel.transform.FindChild("Text_Science/Numeric_25").GetComponent<UILabel>();
		lbl_ScienceNumeric.text = avatar.GetOfficerInfo().Science.ToString();
		
		lbl_EngineeringNumeric = centerPanel.transform.FindChild("Text_Engineering/Numeric_27").GetComponent<UILabel>();
		lbl_EngineeringNumeric.text = avatar.GetOfficerInfo().Engineering.ToString();
		
		//Character Name
		lbl_CharacterName = leftPanel.transform.FindChild("Text_CharacterName").GetComponent<UILabel>();
		// The name label shows the avatar GameObject's name, not a field of the officer info.
		lbl_CharacterName.text = avatar.GetAvatarGameObject().name;
		
		//Gender,Race
		lbl_Gender = centerPanel.transform.FindChild("Text_HumanMale").GetComponent<UILabel>();
		lbl_Gender.text = avatar.GetOfficerInfo().race + " " + avatar.GetOfficerInfo().genderString;
		
		// A suffix is appended only for the three generation codes listed. Any other code leaves
		// the race and gender text alone.
		if (avatar.GetOfficerInfo().officerGeneration == "o882")
		{
			lbl_Gender.text += " (TOS)";
		}
		else if (avatar.GetOfficerInfo().officerGeneration == "o932")
		{
			lbl_Gender.text += " (TNG)";
		}
		else if (avatar.GetOfficerInfo().officerGeneration == "o1826"){
			lbl_Gender.text += " (WOK)";
		}
		
//		Officer Traits
		
		lbl_TraitOne = centerPanel.transform.FindChild("Text_Relaxed").GetComponent<UILabel>();
		// The first trait is read unconditionally, so each officer needs at least one trait.
		// Traits two to four are blanked when missing; for example, an officer with two traits
		// gets empty third and fourth labels.
		lbl_TraitOne.text = avatar.GetOfficerInfo().officerTraits[0].label + ":" + avatar.GetOfficerInfo().officerTraits[0].traitDescription;
		
		lbl_TraitTwo = centerPanel.transform.FindChild("Text_Imposing").GetComponent<UILabel>();
		if (avatar.GetOfficerInfo().officerTraits.Count >= 2)
		{
			lbl_TraitTwo.text = avatar.GetOfficerInfo().officerTraits[1].label + ":" + avatar.GetOfficerInfo().officerTraits[1].traitDescription;
		}
		else
		{
			lbl_TraitTwo.text = string.Empty;
		}
		
		lbl_TraitThree = centerPanel.transform.FindChild("Text_Third").GetComponent<UILabel>();
		if (avatar.GetOfficerInfo().officerTraits.Count >= 3)
		{
			lbl_TraitThree.text = avatar.GetOfficerInfo().officerTraits[2].label + ":" + avatar.GetOfficerInfo().officerTraits[2].traitDescription;
		}
		else
		{
			lbl_TraitThree.text = string.Empty;
		}
		
		lbl_TraitFour= centerPanel.transform.FindChild("Text_Fourth").GetComponent<UILabel>();
		if (avatar.GetOfficerInfo().officerTraits.Count >= 4)
		{
			lbl_TraitFour.text = avatar.GetOfficerInfo().officerTraits[3].label + ":" + avatar.GetOfficerInfo().officerTraits[3].traitDescription;
		}
		else
		{
			lbl_TraitFour.text = string.Empty;
		}
		
		
		//Setting sprites
		
		// skills
		diplomacyBar = centerPanel.transform.FindChild("Text_Diplomacy/DiplomacyBar_Color").GetComponent<UISprite>();
		// Each bar fills in proportion to the skill out of 300. Diplomacy 150 gives 150 / 300f =
		// 0.5, a half-filled bar.
		diplomacyBar.fillAmount = avatar.GetOfficerInfo().Diplomacy / 300f;
		
		combatBar = centerPanel.transform.FindChild("Text_Combat/CombatBar_Color").GetComponent<UISprite>();
		combatBar.fillAmount = avatar.GetOfficerInfo().Combat / 300f;
		
		scienceBar = centerPanel.transform.FindChild("Text_Science/ScienceBar_Color").GetComponent<UISprite>();
		scienceBar.fillAmount = avatar.GetOfficerInfo().Science / 300f;
		
		engineeringBar = centerPanel.transform.FindChild("Text_Engineering/EngineeringBar_Color").GetComponent<UISprite>();
		engineeringBar.fillAmount = avatar.GetOfficerInfo().Engineering / 300f;
		// panel avatar
		leftPanel.FindChild("OfficerInfoShape_02").GetComponent<UISprite>().color = new Color32(49,64,102,255);
		leftPanel.FindChild("OfficerInfoShape_04").GetComponent<UISprite>().color = new Color32(49,64,102,255);
		leftPanel.FindChild("OfficerInfoShape_03").GetComponent<UISprite>().color = new Color32(107,116,146,255);
		leftPanel.FindChild("OfficerInfoShape_01").GetComponent<UISprite>().color = new Color32(152,169,201,255);
		
		// avatar of officer		
		if (avatar != null)
		{

				// Mirrors the resume loop in ChangePanelInfo and the event handlers. It hides the
				// story icons and pauses every story whose avatar is the one being displayed.
				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (false);
						}
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (false);
						}
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].PauseStory();
					}
				}
			
			if (avatar.GetQuickTaskRingTimer() != null) {
				avatar.GetQuickTaskRingTimer().PauseTimer();
			}
			if (avatar.GetLoaderRing() != null) {
				avatar.GetLoaderRing().SetActive (false);
			}
			// A sick officer gets the sick panels and countdown instead of the Assign and Train
			// buttons. Update refreshes the countdown.
			if (!avatar.GetAvatarIsSick())
			{
				m_SickTimerPanel.SetActive(false);
				m_SickOfficersPanel.SetActive(false);
				m_AssignButton.SetActive(true);
				m_TrainButton.SetActive(true);
			}
			else
			{
				m_SickTimerPanel.SetActive(true);
				m_SickOfficersPanel.SetActive(true);
				m_AssignButton.SetActive(false);
				m_TrainButton.SetActive(false);
			}
			// The avatar's state is saved before it is reparented and moved. The other paths later
			// call RestoreToPreviousState or RemoveCurrentStateFromHolder on it.
			avatar.SaveStateToHolder();
			avatar.GetAvatarGameObject().transform.parent = leftPanel;
			// Takes the placeholder's local position with z set to -50, and six times its scale.
			// For example, a placeholder scale of (1,1,1) gives the avatar (6,6,6).
			Vector3 _v = m_DefaultAvatar.transform.localPosition;
			_v.z = -50;
			avatar.GetAvatarGameObject().transform.localPosition = _v;
			avatar.GetAvatarGameObject().transform.localScale = m_DefaultAvatar.transform.localScale * 6f;
			// Switches the avatar's transform hierarchy to the layer named NGUI, then activates it
			// and leaves it in STATE_INACTIVE with its timer cleared while it is on the panel.
			avatar.ChangeAvatarLayer(avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
			avatar.GetAvatarGameObject().SetActive(true);
			avatar.ClearTimer();
			avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
			
			//Reward labels
			
			if (m_Mission != null)
			{
				OfficerInfo _info = avatar.GetOfficerInfo();
				
				switch (m_Mission.m_MissionInfo.skillType)
				{
				case "Science":
					lbl_ScienceReward.SetActive(true);
					if (_info.Science >= 300)
					{
						lbl_ScienceReward.GetComponent <UILabel>().text = "MAXED OUT";					
					}
					else
					{
						lbl_ScienceReward.GetComponent <UILabel>().text = "+" + m_Mission.m_MissionInfo.skillPointsReward.ToString();
					}
					break;
				case "Engineering":
					lbl_EngineeringReward.SetActive(true);
					if (_info.Engineering >= 300)
					{
						lbl_EngineeringReward.GetComponent <UILabel>().text = "MAXED OUT";					
					}
					else
					{
						lbl_EngineeringReward.GetComponent <UILabel>().text = "+" + m_Mission.m_MissionInfo.skillPointsReward.ToString();
					}
					break;
					
				case "Combat":
					lbl_CombatReward.SetActive(true);
					if (_info.Combat >= 300)
					{
						lbl_CombatReward.GetComponent <UILabel>().text = "MAXED OUT";					
					}
					else
					{
						lbl_CombatReward.GetComponent <UILabel>().text = "+" + m_Mission.m_MissionInfo.skillPointsReward.ToString();
					}
					break;
					
				case "Diplomacy":
					lbl_DiplomacyReward.SetActive(true);
					if (_info.Diplomacy >= 300)
					{
						lbl_DiplomacyReward.GetComponent <UILabel>().text = "MAXED OUT";					
					}
					else
					{
						lbl_DiplomacyReward.GetComponent <UILabel>().text = "+" + m_Mission.m_MissionInfo.skillPointsReward.ToString();
					}
					break;
				}
			}
			//----------------------------------------------------
		}
		// End of Panel avatar
	}
	//End of setter
	
	// Registers events
	public void RegisterEvents()
	{
		// These seven IDs must match the ones removed in UnRegisterEvents, or this instance keeps
		// receiving events after the panel closes.
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICERINFO_LEFTARROW_CLICK, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICERINFO_RIGHTARROW_CLICK, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICERINFO_ASSIGN_CLICK, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICERSINFO_EXIT, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICERSINFO_REASSIGN, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICER_TRAIN, this);
		EventHandler.SharedInstance().AddListener (EventId.EVENT_OFFICERINFO_COLLECT_CLICK, this);
	}
	
	// Unregisters events
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICERINFO_LEFTARROW_CLICK, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICERINFO_RIGHTARROW_CLICK, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICERINFO_ASSIGN_CLICK, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICERSINFO_EXIT, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICERSINFO_REASSIGN, this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICER_TRAIN,this);
		EventHandler.SharedInstance().RemoveListener (EventId.EVENT_OFFICERINFO_COLLECT_CLICK, this);
	}
	
	// Handles the Events
	public void Event_Handler_Callback (EventId type, object data)
	{
		// The VIP arrow cases are not among the IDs registered by this class.
		switch (type)
		{
		case EventId.EVENT_OFFICERINFO_LEFTARROW_CLICK:
			// The left arrow restores the current officer, then steps back with wrap-around. With
			// three officers at index 0, it moves to index 2.
			if ((lst_ReservedOfficers != null) && (lst_ReservedOfficers.Count > 0))
			{
				if (avatar != null)
				{

					for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
							}
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
								OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
							}
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
						}
					}
					avatar.RestoreToPreviousState();
				}
				if ((m_ireservedOfficersIndex) > 0)
				{
					m_ireservedOfficersIndex--;
					avatar = lst_ReservedOfficers[m_ireservedOfficersIndex];
					SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				}
				else
				{
					m_ireservedOfficersIndex = lst_ReservedOfficers.Count - 1;
					avatar = lst_ReservedOfficers[m_ireservedOfficersIndex];
					SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				}
			}
			break;
			
		// The right arrow steps forward with wrap-around. With three officers at index 2, it moves
		// back to index 0.
		case EventId.EVENT_OFFICERINFO_RIGHTARROW_CLICK:
			if ((lst_ReservedOfficers != null) && (lst_ReservedOfficers.Count > 0)) 
			{
				if (avatar != null)
				{

					for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
							}
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
								OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
							}
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
						}
					}
					avatar.RestoreToPreviousState();
				}
				if ((m_ireservedOfficersIndex) < lst_ReservedOfficers.Count - 1)
				{
					m_ireservedOfficersIndex++;
					avatar = lst_ReservedOfficers[m_ireservedOfficersIndex];
					SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				}
				else
				{
					m_ireservedOfficersIndex = 0;
					avatar = lst_ReservedOfficers[m_ireservedOfficersIndex];
					SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, true);
				}

			}

			// While the ship tutorial runs, a right-arrow click raises EVENT_TUTORIAL_NEXT_STEP,
			// except when the tutorial is at step index 3 with a step count of 0.
			if (TutorialController.getSharedInstance().shipTutorialStepsIndex == 3 && TutorialController.getSharedInstance().shipTutorialStepsCount == 0)
			{
					
			}
			else
			{
				if(MainDriver.g_bIsShipTutorialRunning)
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);	
					return;
				}
			}
			
			break;
			
		case EventId.EVENT_VIPINFO_LEFTARROW_CLICK:
			break;
			
		case EventId.EVENT_VIPINFO_RIGHTARROW_CLICK:
			break;
			
		// On exit, an officer that is not the assigned one at its rank gets its story resumed and
		// its state restored. The assigned officer instead only drops its current saved state,
		// when more than one is held.
		case EventId.EVENT_OFFICERSINFO_EXIT:
			if (avatar != null)
			{
				if (avatar != Avatar.GetAssignedOfficerAtRank(avatar.GetOfficerRank()))
				{
					for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
							}
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
								OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
							}
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
						}
					}
					avatar.RestoreToPreviousState();
				}
				else if (avatar.GetStateCount() > 1)
				{
					avatar.RemoveCurrentStateFromHolder();
				}
			}
			m_ReassignMenu = false;
			UnRegisterEvents();
			break;
			
		// Resumes the shown officer's story in every case. It restores the state only if the
		// officer is not now the assigned one, so a newly assigned officer keeps its current
		// state.
		case EventId.EVENT_OFFICERSINFO_REASSIGN:
			if (avatar != null)
			{
				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
						}
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
						}
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
					}
				}

				if (avatar != Avatar.GetAssignedOfficerAtRank(avatar.GetOfficerRank()))
				{
					avatar.RestoreToPreviousState();
				}
			}
			
			
			m_ReassignMenu = false;
			UnRegisterEvents();
			break;
			
		// Assignment is refused if any check finds the officer busy: assigned to a mission, linked
		// to an officer story (it or the current holder of the rank), walking outside the
		// tutorial, under map training, or holding a quick task.
		case EventId.EVENT_OFFICERINFO_ASSIGN_CLICK:
			if (avatar != null)
			{
				bool _isTraining = false;
				// checking for all missions under training, if exists, generates popup
				for (int i = 0; i < MissionControl.SharedInstance().m_pszMissionList.Count; i++) {
					for (int j = 0; j < MissionControl.SharedInstance().m_pszMissionList[i].GetAssignedOfficers().Count; j++) {
						if (MissionControl.SharedInstance().m_pszMissionList[i].GetAssignedOfficers()[j] == avatar) {
							_isTraining = true;
							break;
						}
					}
					if (_isTraining) {
						break;
					}
				}
				
				// if currently assigned officer overrides
				Avatar _assignedOfficer = Avatar.GetAssignedOfficerAtRank(avatar.GetOfficerRank());
				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
					if ((OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) || (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _assignedOfficer)) {
						_isTraining = true;
						break;
					}
				}
				
				// To make sure a officer walking around do not select it
				if (!MainDriver.g_bIsShipTutorialRunning)
				{   if ((avatar.GetTargetTile() != null && avatar.GetTargetTile().m_AvatarsWalkingList.Count > 0) || (_assignedOfficer!=null && _assignedOfficer.GetTargetTile () != null && _assignedOfficer.GetTargetTile().m_AvatarsWalkingList.Count > 0)) {
						Debug.Log ("Walking Walking Walking");
						_isTraining = true;
					}
				}
				
				// In case he is being used  or assigned
				if ((m_ReassignMenu) ||( _assignedOfficer != avatar))
				{
					if(Map.GetSharedInstance().IsOfficerUnderTraining( _assignedOfficer))
					{
						_isTraining = true;
					}

					if(!MainDriver.g_bIsShipTutorialRunning)
					if(_assignedOfficer != null && _assignedOfficer.GetQuickTask()!=null)
					{
						_isTraining = true;
					}
				}
				
				if(Map.GetSharedInstance().IsOfficerUnderTraining( avatar))
				{
					_isTraining = true;
				}
				if(avatar.GetQuickTask()!=null)
				{
					_isTraining = true;
				}

				if (!_isTraining)
				{
					for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
							}
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
								OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
							}
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
						}
					}
					
					
					m_ptrBottomPanel.transform.FindChild("CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>().text = "ASSIGN";

					// Clicking Assign on the officer already holding the rank enters reassign
					// mode. It restores that officer and reloads the panel with the rank's
					// reserved officers via ChangePanelInfo, using the rank string as the
					// category.
					if (avatar == Avatar.GetAssignedOfficerAtRank(avatar.GetOfficerRank()))
					{
						m_ReassignMenu = true;
						avatar.RestoreToPreviousState();

						if (Avatar.GetReservedOfficersListAtRank(avatar.GetOfficerRank()) != null)
							{
								ChangePanelInfo(null, avatar.GetOfficerRankString());
							}
					}
					else
					{
						// Both follow-up events are among those this instance listens to, so their
						// handlers here restore the officer as needed and unregister the listener.
						Avatar.SetAssignedOfficerAtRank(avatar, true);
						if (m_ReassignMenu)
						{	
							//till here : Assigning New Current Officer
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_OFFICERSINFO_REASSIGN);
						}
						else	
						{
							EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_OFFICERSINFO_EXIT);
						}
					}
				}
				else
				{
					// displays popup  whr officer are going under training
					UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
					UIController.GetSharedInstance().GetPopupSharedInstance().Init();
					// The same OK popup is used for every busy reason, whether the officer is on a
					// mission, in a story, walking or training.
					UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(21, 0);
				}
			}
			break;
		// Collect stops the mission and saves each officer in lst_ReservedOfficers, which in the
		// reward view is the mission's officer list. It then restores the shown avatar, hides all
		// reward markers, unregisters and raises EVENT_SHOW_EXPLORATIONMAPPANEL.
		case EventId.EVENT_OFFICERINFO_COLLECT_CLICK:
			MissionControl.SharedInstance ().StopMission (m_Mission);
			for (int i = 0; i < lst_ReservedOfficers.Count; i++)
			{
				Avatar _cAvatar = lst_ReservedOfficers[i];
				SessionManager.SharedInstance().SaveOfficerDetails(_cAvatar);
			}
			if (avatar != null) {
				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null) {
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon.SetActive (true);
						}
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon != null) {
							OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_NotificationIcon.SetActive (true);
						}
						OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].ResumeStory();
					}
				}
				if (avatar.GetQuickTaskRingTimer() != null) {
					// On collect the ring timer is resumed, as ChangePanelInfo does.
					avatar.GetQuickTaskRingTimer().ResumeTimer (true);
				}
				if (avatar.GetLoaderRing() != null) {
					avatar.GetLoaderRing().SetActive (true);
				}
				avatar.RestoreToPreviousState();
			}
			m_ReassignMenu = false;

			lbl_CombatReward.SetActive(false);
			lbl_DiplomacyReward.SetActive(false);
			lbl_ScienceReward.SetActive(false);
			lbl_EngineeringReward.SetActive(false);
			
			
			reward_Bottom_Panel.SetActive(false);
			UnRegisterEvents();
			EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
			
			break;


		// Training uses the same busy checks as assigning, with two differences: any officer story
		// for this avatar counts, and walking counts even during the tutorial. When the officer is
		// free, it raises EVENT_OFFICERTRAININGINFO_CLICK with a Hashtable of OfficerId set to the
		// officer code and isStarfleet set to false, then unregisters.
		case EventId.EVENT_OFFICER_TRAIN: 
			if (avatar !=  null)
			{
				bool _isTraining = false;

				for (int i = 0; i < MissionControl.SharedInstance().m_pszMissionList.Count; i++) {
					for (int j = 0; j < MissionControl.SharedInstance().m_pszMissionList[i].GetAssignedOfficers().Count; j++) {
						if (MissionControl.SharedInstance().m_pszMissionList[i].GetAssignedOfficers()[j] == avatar) {
							_isTraining = true;
							break;
						}
					}
					if (_isTraining) {
						break;
					}
				}

				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++) {
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == avatar) {
						_isTraining = true;
						break;
					}
				}

				if(Map.GetSharedInstance().IsOfficerUnderTraining( avatar))
				{
					_isTraining = true;
				}
				if(avatar.GetQuickTask()!=null)
				{
					_isTraining = true;
				}
				if (avatar.GetTargetTile () != null && avatar.GetTargetTile().m_AvatarsWalkingList.Count > 0) {
					_isTraining = true;
				}

				if (!_isTraining)
				{
					OfficerScrollMenuAction.SetOfficerId (null);
					Hashtable _cMap = new Hashtable();
					g_SelectedOfficer = avatar.GetOfficerInfo().code;
					_cMap.Add ("OfficerId", g_SelectedOfficer);
					_cMap.Add ("isStarfleet", false);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERTRAININGINFO_CLICK, _cMap);
					UnRegisterEvents();
				}
				else
				{
					UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
					UIController.GetSharedInstance().GetPopupSharedInstance().Init();
					UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups(21, 0);
				}
			}
			break;
		}
	}
	//End of event handler callback
	
	/// <summary>
	/// Unregisters the events
	/// </summary>
	public void Destroy()
	{
		// Only removes the event listeners. It does not restore the displayed avatar or resume its
		// story.
		UnRegisterEvents();
	}
}
//--------------------------------------------------------------------------------
//End of file
//--------------------------------------------------------------------------------
