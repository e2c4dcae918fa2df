/*
 * Runs the away-mission crew selection screen. It shows the eight assigned bridge officers on rank
 * buttons plus a guest-star slot, and lets the player pick as many officers as the current away
 * mission's officersRankCodes lists, starting the mission once that count is reached. Touches
 * arrive as EVENT_FIRST screen positions, are raycast onto NGUI colliders and sent to the click
 * handlers, which move each picked officer's live avatar into a slot while pausing its story and
 * timers, and undo that on deselect. m_OfficersSelected is the shared record of picks, and
 * m_bReset marks a visit ended by beam-out or exit so the next OnDisable and OnEnable rebuild the
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AwayMissionCharacterSelect : MonoBehaviour, IEventListener
{
	/// <summary>
	/// Maps each of the eight ranks to its button under OfficerPanels; each button holds the Active
	/// and Inactive toggles, an InfoIcon, a Text_Name label and, once built, the cloned
	/// AvatarImage.
	/// </summary>
	private Dictionary<EOfficerRank, GameObject> m_RankButton;
	private GameObject m_Officer1 = null;					//picture of the first one to be selected
	private GameObject m_Officer2 = null;					//picture of the second one to be selected
	private GameObject m_Officer3 = null;					//picture of the third one to be selected
	private GameObject m_Officer4 = null;					//picture of the fourth one to be selected
	private GameObject m_Officer5 = null;					//picture of the fifth one to be selected
	private GameObject m_Officer6 = null;					//picture of the sixth one to be selected
	/// <summary>
	/// Local positions of the Officer1 to Officer6 placeholders, read in Start before the
	/// placeholders are destroyed; a selected officer's avatar is moved to the first free one.
	/// </summary>
	private Vector3 m_Officer1Pos;
	private Vector3 m_Officer2Pos;
	private Vector3 m_Officer3Pos;
	private Vector3 m_Officer4Pos;
	private Vector3 m_Officer5Pos;
	private Vector3 m_Officer6Pos;
	
	
	/// <summary>
	/// Parent for the live avatars of selected officers; the slot positions above are local to it.
	/// </summary>
	private GameObject	m_OfficerRoot = null;
	
	
	/// <summary>
	/// Officers currently picked. The value is true for pre-assigned crew, which OnClickActive
	/// refuses to deselect, and false for player picks. Count compared with
	/// m_PreAssignedOfficers.Length drives the Engage button and the counter labels.
	/// </summary>
	private Dictionary<Avatar, bool> m_OfficersSelected;
	/// <summary>
	/// Codes from the current away mission; its Length is the number of officers required. Entries
	/// longer than one character are pre-assigned: a code containing a dash names a guest officer,
	/// any other names a rank.
	/// </summary>
	private string[] m_PreAssignedOfficers;
	
	private GameObject m_ButtonEngage;
	private GameObject m_ButtonExit;
	private GameObject m_ButtonGuestStar;
	private GameObject m_ButtonGuestStarReplace;
	private UIDraggablePanel m_ScrollingPanel;

	/// <summary>
	/// Set once the screen has been left by beam-out or exit; OnDisable and OnEnable only tear down
	/// and rebuild while it is true, and it also stops OnBeamOutFinish from running twice.
	/// </summary>
	private bool m_bReset = false;
	/// <summary>
	/// Guest officer currently chosen for the guest-star slot, whether or not it is in
	/// m_OfficersSelected yet.
	/// </summary>
	private Avatar m_SelectedGuestAvatar = null;
	
	/// <summary>
	/// Shared character info panel under the NGUI camera; ShowOfficerInfoPanel fills it for one
	/// officer.
	/// </summary>
	private GameObject m_ptrInfoPanel = null;
	
	private UILabel m_lblTrainText = null;
	private UILabel m_lblBuyText = null;
	
	private UILabel m_lblCostDilithium = null;
	private UILabel m_lblCostCommand = null;
	private UILabel m_lblCostResearch = null;
	private UILabel m_lblCostPower = null;
	
	private GameObject m_ptrTraitsImposed = null;
	private GameObject m_ptrTraitsRelaxed = null;
	
	private GameObject m_ptrThirdTrait = null;
	private GameObject m_ptrFourthTrait = null;
	private UILabel m_lblLockedDescription	= null;
	
	private GameObject m_ptrBackButton = null;
	/// <summary>
	/// Click delegates the info panel's Back and Assign buttons had at startup; only the target of
	/// the first entry is reused to build the replacement delegates.
	/// </summary>
	private List<EventDelegate> m_BackButtonOriginalDelegates = null;
	
	private GameObject m_ptrAssignButton = null;
	private List<EventDelegate> m_AssignButtonOriginalDelegates = null;
	
	private UILabel m_lblRank = null;
	
	private UILabel m_lblCombatNumeric = null;
	private UILabel m_lblDiplomacyNumeric = null;
	private UILabel m_lblScienceNumeric = null;
	private UILabel m_lblEngineeringNumeric = null;
	private UILabel m_lblCharacterName = null;
	private UILabel m_lblGender = null;
	
	private UILabel m_lblTraitOne = null;
	private UILabel m_lblTraitTwo = null;	
	private UILabel m_lblTraitThree = null;
	private UILabel m_lblTraitFour = null;
	
	private UISprite m_DiplomacyBar = null;
	private UISprite m_CombatBar = null;
	private UISprite m_ScienceBar = null;
	private UISprite m_EngineeringBar = null;
	
	private Avatar m_SelectedAvatarForInfoScreen;																						//the officer selected to be shown in CH info screen.
	
	private GameObject m_ptrCostActivePanel = null;
	private GameObject m_ptrCostInactivePanel = null;
	private GameObject m_OfficerImage = null;
	/// <summary>
	/// Clone of the officer shown on the info panel's left side, replaced on each
	/// ShowOfficerInfoPanel call.
	/// </summary>
	private GameObject avatarStaticVIP = null;
	
	private bool m_isEngaged = false;																									//flag to check if engage button is clicked.
	private bool m_isGuestStarPreSelected = false;																						//flag to check if guest star is pre-selected.
	/// <summary>
	/// Clone of the guest officer drawn inside the guest-star button; destroyed on guest deselect
	/// and on reset.
	/// </summary>
	private GameObject avatarStaticGuestStar = null;
	
	// Use this for initialization
	void Start ()
	{
		// The flags are cleared first because the pre-assignment loop at the end of Start calls
		// OnClickInActive and OnClickGuestStar, both of which return early while m_isEngaged is
		// set.
		m_isEngaged = false;
		m_isGuestStarPreSelected = false;
		InitOfficerInfoPanel();
		
		// The guest-star label is a TextMesh, so its draw order is set through its renderer's
		// sorting layer and order rather than by NGUI.
		m_ButtonGuestStar = transform.FindChild("GuestAnimation").gameObject;
		m_ButtonGuestStar.transform.FindChild("Panel/RightBox/Text-GuestStar").GetComponent<TextMesh>().renderer.sortingLayerName = "UI";
		m_ButtonGuestStar.transform.FindChild("Panel/RightBox/Text-GuestStar").GetComponent<TextMesh>().renderer.sortingOrder = 2;
		
		m_ButtonGuestStarReplace = m_ButtonGuestStar.transform.FindChild("Panel/ReplaceIcon").gameObject;
		
		m_ScrollingPanel = transform.FindChild("OfficerPanels").GetComponent<UIDraggablePanel>();
		// During the ship tutorial the officer list is frozen by disabling its drag component;
		// otherwise it is scrolled back to its start.
		if(!MainDriver.g_bIsShipTutorialRunning)
		{
			m_ScrollingPanel.ResetPosition();
		}
		else
		{
			m_ScrollingPanel.enabled = false;
		}
		
		// The eight keys added here are what the index loops below reach by casting 0 to 7 to
		// EOfficerRank, so those loops depend on the enum values matching these ranks.
		m_RankButton = new Dictionary<EOfficerRank, GameObject>();
		m_RankButton.Add(EOfficerRank.firstofficer, transform.FindChild("OfficerPanels/FirstOfficer").gameObject);
		m_RankButton.Add(EOfficerRank.captain, transform.FindChild("OfficerPanels/Captain").gameObject);
		m_RankButton.Add(EOfficerRank.security, transform.FindChild("OfficerPanels/Security").gameObject);
		m_RankButton.Add(EOfficerRank.medical, transform.FindChild("OfficerPanels/Medical").gameObject);
		m_RankButton.Add(EOfficerRank.engineer, transform.FindChild("OfficerPanels/Engineer").gameObject);
		m_RankButton.Add(EOfficerRank.helmsman, transform.FindChild("OfficerPanels/Helmsman").gameObject);
		m_RankButton.Add(EOfficerRank.counselor, transform.FindChild("OfficerPanels/Counselor").gameObject);
		m_RankButton.Add(EOfficerRank.comm, transform.FindChild("OfficerPanels/Comm").gameObject);
		
		
		
		
		// Each rank button shows its assigned officer's object name after Avatar.trimOfficerName;
		// GetAssignedOfficerAtRank has to return an officer for every rank here, as the result is
		// dereferenced directly.
		m_RankButton[EOfficerRank.firstofficer].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.firstofficer).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.captain].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.security].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.security).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.medical].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.medical).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.engineer].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.engineer).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.helmsman].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.helmsman).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.counselor].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.counselor).GetAvatarGameObject().name);
		m_RankButton[EOfficerRank.comm].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(Avatar.GetAssignedOfficerAtRank(EOfficerRank.comm).GetAvatarGameObject().name);
		
		
		// For each rank the live avatar is moved to the OTClip layer and its loader ring hidden
		// just while it is cloned, so the copy is made in that state; the original's ring and
		// layer are put back afterwards.
		for (int i = 0; i < 8; i++)
		{
			Avatar _Avatar = Avatar.GetAssignedOfficerAtRank((EOfficerRank)i);
			int originalLayer = _Avatar.GetAvatarGameObject().layer;
			
			_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("OTClip"));
			
			if (_Avatar.GetLoaderRing() != null)
			{
				_Avatar.GetLoaderRing().SetActive(false);
			}
			
			if (_Avatar != null)
			{
				// The clone is display only: it is renamed AvatarImage so OnDisable can find and
				// destroy it, loses its collider so it takes no touches, and plays stand on every
				// animated sprite under its first two children.
				GameObject newAvatar = Instantiate(_Avatar.GetAvatarGameObject()) as GameObject;
				newAvatar.name = "AvatarImage";
				
				Destroy(newAvatar.collider);
				
				foreach(OTAnimatingSprite ani in newAvatar.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>())
				{
					ani.Play("stand");
				}
				
				foreach(OTAnimatingSprite ani in newAvatar.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>())
				{
					ani.Play("stand");
				}
				
				
				newAvatar.transform.parent = m_RankButton[(EOfficerRank)i].transform;
				// The clone takes the place of the Officer02 sprite, which is hidden; the scale
				// 2.5, 2.2, 3 sets the portrait size inside the button.
				newAvatar.transform.localPosition = m_RankButton[(EOfficerRank)i].transform.FindChild("Officer02").transform.localPosition;
				m_RankButton[(EOfficerRank)i].transform.FindChild("Officer02").GetComponent<UISprite>().enabled = false;
				newAvatar.transform.localScale = new Vector3(2.5f, 2.2f, 3f);
				newAvatar.SetActive(true);
			}
			if (_Avatar.GetLoaderRing() != null)
			{
				_Avatar.GetLoaderRing().SetActive(true);
			}
			
			_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, originalLayer);
		}
		
		
		m_OfficerRoot = transform.FindChild("Officers").gameObject;
		
		// The Officer1 to Officer6 children only mark positions; their local positions are kept
		// and the objects destroyed so selected avatars can sit there instead.
		Transform _Officer1 = m_OfficerRoot.transform.FindChild("Officer1");
		Transform _Officer2 = m_OfficerRoot.transform.FindChild("Officer2");
		Transform _Officer3 = m_OfficerRoot.transform.FindChild("Officer3");
		Transform _Officer4 = m_OfficerRoot.transform.FindChild("Officer4");
		Transform _Officer5 = m_OfficerRoot.transform.FindChild("Officer5");
		Transform _Officer6 = m_OfficerRoot.transform.FindChild("Officer6");
		
		m_Officer1Pos = _Officer1.localPosition;
		m_Officer2Pos = _Officer2.localPosition;
		m_Officer3Pos = _Officer3.localPosition;
		m_Officer4Pos = _Officer4.localPosition;
		m_Officer5Pos = _Officer5.localPosition;
		m_Officer6Pos = _Officer6.localPosition;
		
		Destroy(_Officer1.gameObject);
		Destroy(_Officer2.gameObject);
		Destroy(_Officer3.gameObject);
		Destroy(_Officer4.gameObject);
		Destroy(_Officer5.gameObject);
		Destroy(_Officer6.gameObject);
		
		// The picks dictionary is created after the rank buttons are filled and before the
		// pre-assignment loop, which adds to it.
		m_PreAssignedOfficers = AwayMissionControl.SharedInstance().GetCurrentAwayMission().GetAwayMissionInfo().officersRankCodes;
		m_OfficersSelected = new Dictionary<Avatar, bool>();
		
		m_ButtonEngage = transform.FindChild("BottomAnchor/btn_Accept").gameObject;
		m_ButtonExit = transform.FindChild("BottomAnchor/btn_Reject").gameObject;
		
		
		
		// Engage starts disabled until enough officers are picked, and the replace icon stays
		// hidden until a guest is selected.
		SetEngageButtonActive(false);
		m_ButtonGuestStarReplace.SetActive(false);
		
		
		// Pre-assigned entries are selected as the player would, but with modifiable true so they
		// are stored as locked. Example: three entries where two are rank codes and one is a
		// single character give two locked picks and one free place, since Length still counts all
		// three.
		foreach(string _strOfficer in m_PreAssignedOfficers)
		{
			if(_strOfficer.Length > 1)
			{
				if (_strOfficer.Contains("-") == false)
				{
					// Before selecting, the officer's stories are paused with their loading and
					// notification icons hidden, and its quick-task timer and loader ring are
					// paused and hidden; OnClickInActive repeats these steps.
					Avatar _Avatar = Avatar.GetAssignedOfficerAtRank(_strOfficer);
					if (_Avatar != null)
					{
						for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
						{
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Avatar)
							{
								if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
						
						if (_Avatar.GetQuickTaskRingTimer() != null)
						{
							_Avatar.GetQuickTaskRingTimer().PauseTimer();
						}
						
						if (_Avatar.GetLoaderRing() != null)
						{
							_Avatar.GetLoaderRing().SetActive(false);
						}
						
						// Tapping the rank's Inactive toggle in code moves the officer into a
						// slot, swaps the button to Active and updates the counters.
						OnClickInActive(m_RankButton[_Avatar.GetOfficerRank()].transform.FindChild("Inactive").gameObject, true);
					}
				}
				else
				{
					// A dashed code is an officer code for the guest slot. OnClickGuestStar
					// selects it through OnClickInActive with modifiable left false, so the lock
					// comes from m_isGuestStarPreSelected instead; the replace icon that selection
					// shows is hidden again so the guest cannot be swapped.
					m_SelectedGuestAvatar = Avatar.GetAvatarByOfficerCode(_strOfficer);
					m_isGuestStarPreSelected = true;
					
					OnClickGuestStar();
					
					m_ButtonGuestStarReplace.SetActive(false);
				}
			}
		}
		
		m_bReset = false;
		
		// These two listeners live from Start to OnDestroy, unlike the touch and beam-out
		// listeners, which follow enable and disable.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AWAYMISSION_SELECT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AWAYMISSION_SELECT_BACK, this);
	}
	
	/// <summary>
	/// Caches labels, sprites and buttons of the shared character info panel by child path; a path
	/// that is not found throws here when .gameObject or GetComponent is used on the null result.
	/// </summary>
	private void InitOfficerInfoPanel()
	{
		m_ptrInfoPanel = UIController.camera_nui.transform.FindChild("Anchor/CharacterInfoPanel").gameObject;
		
		m_lblBuyText = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>();
		
		m_ptrTraitsImposed = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Imposing").gameObject;
		m_ptrTraitsRelaxed = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Relaxed").gameObject;
		
		m_ptrThirdTrait = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Third").gameObject;
		m_ptrFourthTrait = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Fourth").gameObject;
		
		m_lblLockedDescription = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_LockedDescription").GetComponent<UILabel>();
		
		m_ptrBackButton = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBBack_Pannel").gameObject;
		// The original onClick list object is kept; ShowOfficerInfoPanel assigns new lists instead
		// of editing it, so this reference still holds the startup delegates.
		m_BackButtonOriginalDelegates = m_ptrBackButton.GetComponent<UIButton>().onClick;
		
		m_ptrAssignButton = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel").gameObject;
		m_AssignButtonOriginalDelegates = m_ptrAssignButton.GetComponent<UIButton>().onClick;
		
		// The cost area has four numeric labels; only the dilithium one is filled, while
		// ShowOfficerInfoPanel hides the parents of the other three.
		m_lblCostCommand = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01a/Numeric").GetComponent<UILabel>();
		m_lblCostResearch = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01b/Numeric").GetComponent<UILabel>();
		m_lblCostPower = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01c/Numeric").GetComponent<UILabel>();
		m_lblCostDilithium = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01d/Numeric").GetComponent<UILabel>();
		
		m_ptrCostActivePanel = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").gameObject;
		m_ptrCostInactivePanel = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBEmpty_Pannel").gameObject;
		
		m_lblRank = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Captain").GetComponent<UILabel>();
		
		m_lblCombatNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Combat/Numeric_42").GetComponent<UILabel>();
		m_lblScienceNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Science/Numeric_25").GetComponent<UILabel>();
		m_lblEngineeringNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Engineering/Numeric_27").GetComponent<UILabel>();
		m_lblDiplomacyNumeric = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Diplomacy/Numeric_48").GetComponent<UILabel>();
		
		m_lblCharacterName = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Left/Text_CharacterName").GetComponent<UILabel>();
		m_lblGender = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_HumanMale").GetComponent<UILabel>();
		
		m_DiplomacyBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Diplomacy/DiplomacyBar_Color").GetComponent<UISprite>();
		m_CombatBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Combat/CombatBar_Color").GetComponent<UISprite>();
		m_ScienceBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Science/ScienceBar_Color").GetComponent<UISprite>();
		m_EngineeringBar = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Engineering/EngineeringBar_Color").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Runs on every activation, including the first, which comes before Start while m_bReset is
	/// still false. After a beam-out or exit it resets the guest button, exit collider, guest
	/// choice and scroll position, rebuilds the rank clones and reapplies the mission's
	/// pre-assigned officers, mirroring Start.
	/// </summary>
	private void OnEnable()
	{
		if (m_bReset == true)
		{
			if (avatarStaticGuestStar != null)
			{
				Destroy(avatarStaticGuestStar);
				avatarStaticGuestStar = null;
			}
			m_ButtonGuestStar.transform.FindChild("Panel/RightBox/GuestOfficer").GetComponent<UISprite>().enabled = true;
			m_ButtonGuestStar.transform.FindChild("Panel/RightBox/RightBoxBG").GetComponent<UISprite>().color = new Color32(104, 101, 12, 255);
			m_ButtonGuestStar.transform.FindChild("Panel/RightBox/Text-GuestStar").GetComponent<TextMesh>().text = "GUEST STAR";
			m_isEngaged = false;
			m_isGuestStarPreSelected = false;
			// The exit collider is only re-enabled outside the tutorial; the field is looked up
			// again if it is null.
			if(!MainDriver.g_bIsShipTutorialRunning)
			{
				if(m_ButtonExit == null)
				{
					m_ButtonExit =  transform.FindChild("BottomAnchor/btn_Reject").gameObject;
				}
				m_ButtonExit.collider.enabled = true;
			}
			
			
			m_bReset = false;
			
			if (m_SelectedGuestAvatar != null)
			{
				m_SelectedGuestAvatar = null;
			}
			
			// Dragging may have been disabled by the tutorial branch of Start; it is enabled here
			// and disabled again at the end of this block when the tutorial is running.
			m_ScrollingPanel.enabled = true;
			m_ScrollingPanel.ResetPosition();
			
			m_ButtonGuestStarReplace.SetActive(false);
			
			// The rebuild needs the rank buttons that Start creates.
			if (m_RankButton != null)
			{
				for (int i = 0; i < 8; i++)
				{
					Avatar _Avatar = Avatar.GetAssignedOfficerAtRank((EOfficerRank)i);
					
					//OFFICER SHOW
					m_RankButton[(EOfficerRank)i].transform.FindChild("Text_Name").GetComponent<UILabel>().text = Avatar.trimOfficerName(_Avatar.GetAvatarGameObject().name);
					
					//AVATAR ANIMATION
					int originalLayer = _Avatar.GetAvatarGameObject().layer;
			
					_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("OTClip"));
					
					if (_Avatar.GetLoaderRing() != null)
					{
						_Avatar.GetLoaderRing().SetActive(false);
					}
					
					if (_Avatar != null)
					{
						GameObject newAvatar = Instantiate(_Avatar.GetAvatarGameObject()) as GameObject;
						newAvatar.name = "AvatarImage";
						
						Destroy(newAvatar.collider);
						
						foreach(OTAnimatingSprite ani in newAvatar.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>())
						{
							ani.Play("stand");
						}
						
						foreach(OTAnimatingSprite ani in newAvatar.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>())
						{
							ani.Play("stand");
						}
						
						newAvatar.transform.parent = m_RankButton[(EOfficerRank)i].transform;
						newAvatar.transform.localPosition = m_RankButton[(EOfficerRank)i].transform.FindChild("Officer02").transform.localPosition;
						m_RankButton[(EOfficerRank)i].transform.FindChild("Officer02").GetComponent<UISprite>().enabled = false;
						newAvatar.transform.localScale = new Vector3(2.5f, 2.2f, 3f);
						newAvatar.SetActive(true);
					}
					if (_Avatar.GetLoaderRing() != null)
					{
						// As in Start, the live officer's loader ring is shown again after cloning
						// here.
						_Avatar.GetLoaderRing().SetActive(true);
					}
			
					_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, originalLayer);
				}
				
				// The codes are re-read from the current away mission info rather than reusing the
				// array from the earlier visit.
				m_PreAssignedOfficers = AwayMissionControl.SharedInstance().GetCurrentAwayMissionInfo().officersRankCodes;
				
				foreach(string _strOfficer in m_PreAssignedOfficers)
				{
					if(_strOfficer.Length > 1)
					{
						if (_strOfficer.Contains("-") == false)
						{
							Avatar _Avatar = Avatar.GetAssignedOfficerAtRank(_strOfficer);
							if (_Avatar != null)
							{
								for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
								{
									if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Avatar)
									{
										if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
								
								if (_Avatar.GetQuickTaskRingTimer() != null)
								{
									_Avatar.GetQuickTaskRingTimer().PauseTimer();
								}
								
								if (_Avatar.GetLoaderRing() != null)
								{
									_Avatar.GetLoaderRing().SetActive(false);
								}
								
								OnClickInActive(m_RankButton[_Avatar.GetOfficerRank()].transform.FindChild("Inactive").gameObject, true);
							}
						}
						else
						{
							m_SelectedGuestAvatar = Avatar.GetAvatarByOfficerCode(_strOfficer);
							m_isGuestStarPreSelected = true;
							
							OnClickGuestStar();
							
							m_ButtonGuestStarReplace.SetActive(false);
						}
					}
				}
			}
			
			if(MainDriver.g_bIsShipTutorialRunning)
			{
				transform.FindChild("OfficerPanels").GetComponent<UIDraggablePanel>().enabled = false;
			}	
		}
		
		// Each activation during the ship tutorial advances the tutorial one step.
		if(MainDriver.g_bIsShipTutorialRunning)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
		}
		
		// The device back button is routed to OnClickExit while this screen is shown.
		EventDelegate TempDelegate =new EventDelegate(this,"OnClickExit");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(TempDelegate);
		
		// Touch and beam-out listeners are added half a second later, so touches within that
		// interval do not reach this screen.
		Invoke("RegisterEvents", 0.5f);
	}
	
	/// <summary>
	/// When the screen closes after beam-out or exit, it destroys the rank clones, resets every
	/// rank button to Inactive and returns each selected officer to normal play before clearing the
	/// picks and slots. The touch listeners are removed on every disable.
	/// </summary>
	void OnDisable()
	{
		if (m_bReset == true)
		{
			for (int i = 0; i < 8; i++)
			{
				Avatar _Avatar = Avatar.GetAssignedOfficerAtRank((EOfficerRank)i);
				if(_Avatar != null)
				{
					// Only the clones named AvatarImage are destroyed; OnEnable creates new ones
					// on the next visit.
					Transform avatarImage = m_RankButton[(EOfficerRank)i].transform.FindChild("AvatarImage");
					if(avatarImage != null)
					{
						Destroy(avatarImage.gameObject);
					}
				}
			}
			SetEngageButtonActive(false);
			
			foreach(EOfficerRank _rank in m_RankButton.Keys)
			{
				GameObject _Button = m_RankButton[(EOfficerRank)_rank].transform.FindChild("Active").gameObject;
				
				_Button.GetComponent<UISprite>().enabled = false;
				_Button.GetComponent<BoxCollider>().enabled = false;
				
				_Button = m_RankButton[(EOfficerRank)_rank].transform.FindChild("Inactive").gameObject;
				
				_Button.GetComponent<UISprite>().enabled = true;
				_Button.GetComponent<BoxCollider>().enabled = true;
			}
			
			//return officers to their normal place
			foreach (Avatar _Officer in m_OfficersSelected.Keys)
			{
				// Quick-task timers and loader rings come back, and RestoreToPreviousState with
				// ResumeTimer undoes the SaveStateToHolder and ClearTimer done at selection; after
				// a beam-out OnBeamOutFinish has already called these two as well.
				if (_Officer.GetQuickTaskRingTimer() != null)
				{
					_Officer.GetQuickTaskRingTimer().ResumeTimer(true);
				}
				
				if (_Officer.GetLoaderRing() != null)
				{
					_Officer.GetLoaderRing().SetActive(true);
				}
				
				_Officer.RestoreToPreviousState();
				_Officer.ResumeTimer();
			}
			
			m_OfficersSelected.Clear();
			
			
			// Slots are emptied so the next selection fills from slot 1 again.
			m_Officer1 = null;
			m_Officer2 = null;
			m_Officer3 = null;
			m_Officer4 = null;
			m_Officer5 = null;
			m_Officer6 = null;
		}
		
		UnRegisterEvents();
		
	}
	
	/// <summary>
	/// Removes both sets of listeners so the shared EventHandler keeps no reference to this
	/// destroyed screen.
	/// </summary>
	public void OnDestroy()
	{
		UnRegisterEvents();
		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AWAYMISSION_SELECT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AWAYMISSION_SELECT_BACK, this);
	}
	
	
	/// <summary>
	/// Deselects an officer: target is either the guest-star button or a rank button's Active
	/// toggle. Locked picks and a pre-selected guest are left alone, and nothing happens during the
	/// tutorial or after Engage. A deselect resumes the officer's stories and timers, frees its
	/// slot, restores its previous state and disables Engage.
	/// </summary>
	public void OnClickActive(GameObject target)
	{
		if(MainDriver.g_bIsShipTutorialRunning || m_isEngaged)
		{
			return;
		}
		
		if (target == m_ButtonGuestStar)
		{
			Avatar _Avatar = m_SelectedGuestAvatar;
			
			// The guest has to be a key in m_OfficersSelected when this branch runs, since the
			// indexer reads its lock flag.
			if (m_OfficersSelected[_Avatar] == true || m_isGuestStarPreSelected == true)
			{
				return;
			}
			else
			{
				//sound effect here OfficerDeselect
				SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_OfficerDeselectSound, 1.0f, false);
			}
			
			
			// Each story tied to this officer is resumed and its loading and notification icons
			// shown again, reversing what OnClickInActive did.
			for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Avatar)
				{
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
			
			if (_Avatar.GetQuickTaskRingTimer() != null)
			{
				_Avatar.GetQuickTaskRingTimer().ResumeTimer(true);
			}
			
			if (_Avatar.GetLoaderRing() != null)
			{
				_Avatar.GetLoaderRing().SetActive(true);
			}
			
			m_OfficersSelected.Remove(_Avatar);
			
			// The slot holding this officer's avatar object is found by reference and emptied so a
			// later selection can reuse it.
			if (m_Officer1 == _Avatar.GetAvatarGameObject())
			{
				m_Officer1 = null;
			}
			else if (m_Officer2 == _Avatar.GetAvatarGameObject())
			{
				m_Officer2 = null;
			}
			else if (m_Officer3 == _Avatar.GetAvatarGameObject())
			{
				m_Officer3 = null;
			}
			else if (m_Officer4 == _Avatar.GetAvatarGameObject())
			{
				m_Officer4 = null;
			}
			else if (m_Officer5 == _Avatar.GetAvatarGameObject())
			{
				m_Officer5 = null;
			}
			else if (m_Officer6 == _Avatar.GetAvatarGameObject())
			{
				m_Officer6 = null;
			}
			
			
			_Avatar.RestoreToPreviousState();
			_Avatar.ResumeTimer();
			SetEngageButtonActive(false);
			
			// The guest button goes back to its empty look and the clone made in OnClickInActive
			// is destroyed.
			m_ButtonGuestStar.transform.FindChild("Panel/RightBox/GuestOfficer").GetComponent<UISprite>().enabled = true;
			m_ButtonGuestStar.transform.FindChild("Panel/RightBox/RightBoxBG").GetComponent<UISprite>().color = new Color32(104, 101, 12, 255);
			m_ButtonGuestStar.transform.FindChild("Panel/RightBox/Text-GuestStar").GetComponent<TextMesh>().text = "GUEST STAR";
			
			if (_Avatar != null && avatarStaticGuestStar != null)
			{
				Destroy(avatarStaticGuestStar);
				avatarStaticGuestStar = null;
			}
			
			return;
		}
		
		// The rank is found by matching target's parent against the rank buttons, so target has to
		// be a direct child of one of them.
		foreach(EOfficerRank _rank in m_RankButton.Keys)
		{
			if (m_RankButton[_rank] == target.transform.parent.gameObject)
			{
				EOfficerRank _CurrentRank = _rank;
				Avatar _Avatar = Avatar.GetAssignedOfficerAtRank(_CurrentRank);
				
				// A locked pre-assigned officer stops the loop with no change, though the counter
				// labels below are still rewritten.
				if(m_OfficersSelected.ContainsKey(_Avatar) && m_OfficersSelected[_Avatar])
				{
					break;
				}
				else
				{
					//sound effect here OfficerDeselect
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_OfficerDeselectSound, 1.0f, false);
				}
				
				for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
				{
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Avatar)
					{
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
				
				if (_Avatar.GetQuickTaskRingTimer() != null)
				{
					_Avatar.GetQuickTaskRingTimer().ResumeTimer(true);
				}
				
				if (_Avatar.GetLoaderRing() != null)
				{
					_Avatar.GetLoaderRing().SetActive(true);
				}
				
				m_OfficersSelected.Remove(_Avatar);
				
				if (m_Officer1 == _Avatar.GetAvatarGameObject())
				{
					m_Officer1 = null;
				}
				else if (m_Officer2 == _Avatar.GetAvatarGameObject())
				{
					m_Officer2 = null;
				}
				else if (m_Officer3 == _Avatar.GetAvatarGameObject())
				{
					m_Officer3 = null;
				}
				else if (m_Officer4 == _Avatar.GetAvatarGameObject())
				{
					m_Officer4 = null;
				}
				else if (m_Officer5 == _Avatar.GetAvatarGameObject())
				{
					m_Officer5 = null;
				}
				else if (m_Officer6 == _Avatar.GetAvatarGameObject())
				{
					m_Officer6 = null;
				}
				
				_Avatar.RestoreToPreviousState();
				_Avatar.ResumeTimer();
				SetEngageButtonActive(false);
				// The Active toggle is hidden and made unclickable and its sibling Inactive toggle
				// shown, so the next tap on this rank selects again.
				target.GetComponent<UISprite>().enabled = false;
				target.GetComponent<BoxCollider>().enabled = false;
				
				GameObject _Button = target.transform.parent.FindChild("Inactive").gameObject;
				
				_Button.GetComponent<UISprite>().enabled = true;
				_Button.GetComponent<BoxCollider>().enabled = true;
				break;
			}
		}
		
		// Counters read picks over required; for example, 2 picks of 3 gives ENERGIZE(2/3) and
		// SELECTED OFFICERS:(2/3).
		m_ButtonEngage.transform.GetChild(0).GetComponent<UILabel>().text = "ENERGIZE(" + m_OfficersSelected.Count + "/" + m_PreAssignedOfficers.Length + ")";
		m_ButtonGuestStar.transform.FindChild("Panel/OfficerPanelBorder/Panel01/Text-SelectedOfficers").GetComponent<UILabel>().text = "SELECTED OFFICERS:(" + m_OfficersSelected.Count + "/" + m_PreAssignedOfficers.Length + ")";
	}
	
	/// <summary>
	/// Selects an officer: target is either the guest-star button or a rank button's Inactive
	/// toggle, and modifiable is stored as the lock flag, true only for pre-assigned crew. Taps are
	/// ignored after Engage and once the required count is reached. A selected officer's stories
	/// and timers are paused and its state saved, and its live avatar is moved onto the NGUI layer
	/// under m_OfficerRoot.
	/// </summary>
	public void OnClickInActive(GameObject target, bool modifiable = false)
	{
		// Ignores clicked if engaged game has started.
		if(m_isEngaged)
		{
			return;
		}
		
		if (m_OfficersSelected.Count < m_PreAssignedOfficers.Length)
		{
			if (target == m_ButtonGuestStar)
			{
				Avatar _Avatar = m_SelectedGuestAvatar;
				
				// With no guest chosen nothing is added, but the count check and counter labels
				// below still run.
				if (_Avatar != null)
				{
					// The replace icon lets the player swap this guest; Start and OnEnable hide it
					// again for a pre-selected guest.
					m_ButtonGuestStarReplace.SetActive(true);
					
					//sound effect here OfficerSelect
					SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_OfficerSelectSound, 1.0f, false);
					
					for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
					{
						if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Avatar)
						{
							if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
					
					if (_Avatar.GetQuickTaskRingTimer() != null)
					{
						_Avatar.GetQuickTaskRingTimer().PauseTimer();
					}
					
					if (_Avatar.GetLoaderRing() != null)
					{
						_Avatar.GetLoaderRing().SetActive(false);
					}
					
					m_OfficersSelected.Add(_Avatar, modifiable);
					
					// The live avatar leaves normal play: its state is saved for
					// RestoreToPreviousState, its timer cleared and the avatar set inactive before
					// its object is drawn on the NGUI layer.
					LayerMask originalLayer = _Avatar.GetAvatarGameObject().layer;
					_Avatar.SaveStateToHolder();
					_Avatar.ClearTimer();
					_Avatar.SetActive(false);
					_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
					_Avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
					GameObject avatarImage = _Avatar.GetAvatarGameObject();
					avatarImage.SetActive(true);
					avatarImage.transform.parent = m_OfficerRoot.transform;
					
					// The guest only ever uses slot 4; if that slot is taken, the avatar keeps the
					// world position it had when it was reparented.
					if (m_Officer4 == null)
					{
						avatarImage.transform.localPosition = m_Officer4Pos;
						m_Officer4 = avatarImage;
					}
					
					avatarImage.transform.localScale = Vector3.one * 3;
					
					GameObject guestStarRIghtButton = m_ButtonGuestStar.transform.FindChild("Panel/RightBox").gameObject;
					GameObject guestStarRIghtButtonBG = m_ButtonGuestStar.transform.FindChild("Panel/RightBox/RightBoxBG").gameObject;
					GameObject guestStarRIghtButtonText = m_ButtonGuestStar.transform.FindChild("Panel/RightBox/Text-GuestStar").gameObject;
					
					_Avatar.SaveStateToHolder();
					LayerMask originalLayer1 = _Avatar.GetAvatarGameObject().layer;
					_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
					
					if (_Avatar != null)
					{
						_Avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
						
						if (avatarStaticGuestStar != null)
						{
							Destroy(avatarStaticGuestStar);
							avatarStaticGuestStar = null;
						}
						// A second, static copy of the guest is shown inside the guest-star
						// button; its first child's renderer goes to the UI sorting layer, and the
						// quick-task loader, notification icon and collider are stripped so it
						// only displays.
						avatarStaticGuestStar = Instantiate(_Avatar.GetAvatarGameObject()) as GameObject;
						avatarStaticGuestStar.name = "AvatarImage";
						avatarStaticGuestStar.transform.GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = "UI";
						avatarStaticGuestStar.SetActive(true);
						
						Transform _qtLoader = avatarStaticGuestStar.transform.FindChild("QuickTaskLoader");
						Transform _notificationIcon = avatarStaticGuestStar.transform.FindChild("NotificationIcon");
						
						if (_qtLoader != null)
						{
							Destroy(_qtLoader.gameObject);
						}
						if (_notificationIcon != null)
						{
							Destroy(_notificationIcon.gameObject);
						}
						
						Destroy(avatarStaticGuestStar.collider);
						
						avatarStaticGuestStar.transform.parent = guestStarRIghtButton.transform;
						avatarStaticGuestStar.transform.localPosition = guestStarRIghtButton.transform.FindChild("GuestOfficer").transform.localPosition;
						guestStarRIghtButton.transform.FindChild("GuestOfficer").GetComponent<UISprite>().enabled = false;
						avatarStaticGuestStar.transform.localScale = new Vector3(3, 3, 3);
						
						// A green background of 93, 184, 65 and the guest's trimmed name mark the
						// slot as filled; the resets elsewhere return it to 104, 101, 12 and GUEST
						// STAR.
						guestStarRIghtButtonBG.GetComponent<UISprite>().color = new Color32(93, 184, 65, 255);
						guestStarRIghtButtonText.GetComponent<TextMesh>().text = Avatar.trimOfficerName(_Avatar.GetAvatarGameObject().name);
						_Avatar.RestoreToPreviousState();
					}
				}
				
				// Engage is enabled as soon as the picks reach the number of codes, for example on
				// the third pick of three.
				if (m_OfficersSelected.Count >= m_PreAssignedOfficers.Length)
				{
					SetEngageButtonActive(true);
				}
			}
			else
			{
				foreach(EOfficerRank _rank in m_RankButton.Keys)
				{
					if (m_RankButton[_rank] == target.transform.parent.gameObject)
					{
						EOfficerRank _CurrentRank = _rank;
						
						// Disable actual active button until the very end of the shipyard tutorial
						if(MainDriver.g_bIsShipTutorialRunning)
						{
							// While the tutorial arrow sits at x 60 only the security rank
							// responds, and at x 305 only the medical rank; at any other arrow
							// position every rank is let through.
							Vector3 arrowPosition = TutorialController.getSharedInstance().getArrowPosition();
							if(arrowPosition.x == 60 && _CurrentRank != EOfficerRank.security)
							{
								return;
							}
							else if(arrowPosition.x == 305 && _CurrentRank != EOfficerRank.medical)
							{
								return;
							}
						}
						
						Avatar _Avatar = Avatar.GetAssignedOfficerAtRank(_CurrentRank);
						
						if (_Avatar != null)
						{
							//sound effect here OfficerSelect
							SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_OfficerSelectSound, 1.0f, false);
							
							for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
							{
								if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Avatar)
								{
									if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
							
							if (_Avatar.GetQuickTaskRingTimer() != null)
							{
								_Avatar.GetQuickTaskRingTimer().PauseTimer();
							}
							
							if (_Avatar.GetLoaderRing() != null)
							{
								_Avatar.GetLoaderRing().SetActive(false);
							}
							
							// With modifiable true this becomes a locked pick that OnClickActive
							// and the info panel treat as pre-assigned.
							m_OfficersSelected.Add(_Avatar, modifiable);
							
							LayerMask originalLayer = _Avatar.GetAvatarGameObject().layer;
							_Avatar.SaveStateToHolder();
							_Avatar.ClearTimer();
							_Avatar.SetActive(false);
							_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
							
							GameObject avatarImage = _Avatar.GetAvatarGameObject();
							avatarImage.SetActive(true);
							avatarImage.transform.parent = m_OfficerRoot.transform;
							
							// The avatar takes the first empty slot of six in order, and with all
							// six filled its position is left unchanged. Example: after slot 2 is
							// freed by a deselect while slots 1 and 3 stay filled, the next pick
							// goes to slot 2.
							if (m_Officer1 == null)
							{
								avatarImage.transform.localPosition = m_Officer1Pos;
								m_Officer1 = avatarImage;
							}
							else if (m_Officer2 == null)
							{
								avatarImage.transform.localPosition = m_Officer2Pos;
								m_Officer2 = avatarImage;
							}
							else if (m_Officer3 == null)
							{
								avatarImage.transform.localPosition = m_Officer3Pos;
								m_Officer3 = avatarImage;
							}
							else if (m_Officer4 == null)
							{
								avatarImage.transform.localPosition = m_Officer4Pos;
								m_Officer4 = avatarImage;
							}
							else if (m_Officer5 == null)
							{
								avatarImage.transform.localPosition = m_Officer5Pos;
								m_Officer5 = avatarImage;
							}
							else if (m_Officer6 == null)
							{
								avatarImage.transform.localPosition = m_Officer6Pos;
								m_Officer6 = avatarImage;
							}
							
							avatarImage.transform.localScale = Vector3.one * 3;
							
							// Sprites under Body and Head, inactive ones included, are set to the
							// stand animation while the avatar waits in its slot.
							foreach(OTAnimatingSprite ani in avatarImage.transform.FindChild("Body").GetComponentsInChildren<OTAnimatingSprite>(true))
							{
								ani.Play("stand");
							}
							
							foreach(OTAnimatingSprite ani in avatarImage.transform.FindChild("Head").GetComponentsInChildren<OTAnimatingSprite>(true))
							{
								ani.Play("stand");
							}
						}
						
						if (m_OfficersSelected.Count >= m_PreAssignedOfficers.Length)
						{
							SetEngageButtonActive(true);
						}
						
						// Inactive is hidden and made unclickable and Active is shown, so the next
						// tap on this rank deselects.
						target.GetComponent<UISprite>().enabled = false;
						target.GetComponent<BoxCollider>().enabled = false;
						
						GameObject _Button = target.transform.parent.FindChild("Active").gameObject;
						
						_Button.GetComponent<UISprite>().enabled = true;
						_Button.GetComponent<BoxCollider>().enabled = true;
						break;
					}
				}
				
				// Each rank tap that passes the arrow check advances the tutorial a step.
				if(MainDriver.g_bIsShipTutorialRunning)
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP);
				}
			}
			
			m_ButtonEngage.transform.GetChild(0).GetComponent<UILabel>().text = "ENERGIZE(" + m_OfficersSelected.Count + "/" + m_PreAssignedOfficers.Length + ")";
			m_ButtonGuestStar.transform.FindChild("Panel/OfficerPanelBorder/Panel01/Text-SelectedOfficers").GetComponent<UILabel>().text = "SELECTED OFFICERS:(" + m_OfficersSelected.Count + "/" + m_PreAssignedOfficers.Length + ")";
		}
	}
	
	/// <summary>
	/// Opens the info panel for the officer at the tapped InfoIcon's rank, passing whether that
	/// officer is a locked pick so the panel can show PRE-ASSIGNED.
	/// </summary>
	public void OnClickInfoIcon(GameObject target)
	{
		// Ignores clicked if engaged game has started.
		if(MainDriver.g_bIsShipTutorialRunning || m_isEngaged)
		{
			return;
		}
		
		foreach(EOfficerRank _rank in m_RankButton.Keys) 
		{
			if (m_RankButton[_rank] == target.transform.parent.gameObject)
			{
				EOfficerRank _CurrentRank = _rank;
				Avatar _Avatar = Avatar.GetAssignedOfficerAtRank(_CurrentRank);
				
				if (_Avatar != null)
				{
					ShowOfficerInfoPanel(_Avatar, m_OfficersSelected.ContainsKey(_Avatar) ? m_OfficersSelected[_Avatar] : false);
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the shared character info panel for one officer and switches the UI to it. For a free
	/// officer the Back and Assign buttons are rewired to this screen's back and select actions,
	/// and Assign reads SELECT or UNSELECT; a locked one gets no Assign handler and reads
	/// PRE-ASSIGNED. The officer is remembered for the later EVENT_AWAYMISSION_SELECT.
	/// </summary>
	private void ShowOfficerInfoPanel(Avatar _Officer, bool preSelected)
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
		
		m_lblRank.text = _Officer.GetOfficerRankString();
		m_lblCharacterName.text = _Officer.GetOfficerInfo().label;
		m_lblGender.text = _Officer.GetOfficerInfo().race + " " + _Officer.GetOfficerInfo().genderString;
		
		if(!preSelected)
		{
			List<EventDelegate> temDelegate = new List<EventDelegate>();
			// New delegates reuse the target of the original first delegate with this screen's
			// method names, and replace the button's list rather than editing the saved one.
			temDelegate.Add(new EventDelegate(m_BackButtonOriginalDelegates[0].target,"OnClickAwayMissionCharacterSelectBack"));
			m_ptrBackButton.GetComponent<UIButton>().onClick = temDelegate;
			UIController.GetSharedInstance().AddDeviceBackbuttondelegate(temDelegate[0]);
			
			List<EventDelegate> temDelegate1 = new List<EventDelegate>();
			temDelegate1.Add(new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickAwayMissionCharacterSelect"));
			m_ptrAssignButton.GetComponent<UIButton>().onClick = temDelegate1;
			
			if(m_OfficersSelected.ContainsKey(_Officer))
			{
				m_lblBuyText.text = "UNSELECT";
				m_ptrAssignButton.GetComponent<UIButton>().enabled = true;
			}
			else
			{
				m_lblBuyText.text = "SELECT";
				
				// Assign is disabled for an unpicked officer only when every place is filled, for
				// example 3 of 3.
				if(m_OfficersSelected.Count == m_PreAssignedOfficers.Length)
				{
					m_ptrAssignButton.GetComponent<UIButton>().enabled = false;
				}
				else
				{
					m_ptrAssignButton.GetComponent<UIButton>().enabled = true;
				}
			}
		}
		else
		{
			List<EventDelegate> temDelegate = new List<EventDelegate>();
			temDelegate.Add(new EventDelegate(m_BackButtonOriginalDelegates[0].target,"OnClickAwayMissionCharacterSelectBack"));
			m_ptrBackButton.GetComponent<UIButton>().onClick = temDelegate;
			UIController.GetSharedInstance().AddDeviceBackbuttondelegate(temDelegate[0]);
			
			
			// With no onClick list, Assign does nothing for a locked officer.
			m_ptrAssignButton.GetComponent<UIButton>().onClick = null;
			
			m_lblBuyText.text = "PRE-ASSIGNED";
		}
		
		// The cost area switches to its empty panel, and only the dilithium label is filled, from
		// cost.badges.
		m_ptrCostActivePanel.SetActive(false);
		m_ptrCostInactivePanel.SetActive(true);
		
		m_lblCostCommand.transform.parent.gameObject.SetActive(false);
		m_lblCostResearch.transform.parent.gameObject.SetActive(false);
		m_lblCostPower.transform.parent.gameObject.SetActive(false);
		
		m_lblCostDilithium.text = _Officer.GetOfficerInfo().cost.badges.ToString();
		
		m_lblCombatNumeric.text = _Officer.GetOfficerInfo().Combat.ToString();
		m_lblScienceNumeric.text = _Officer.GetOfficerInfo().Science.ToString();
		m_lblEngineeringNumeric.text = _Officer.GetOfficerInfo().Engineering.ToString();
		m_lblDiplomacyNumeric.text = _Officer.GetOfficerInfo().Diplomacy.ToString();
		
		// Bars fill relative to 300; for example, a Combat of 150 gives a fill of 0.5.
		m_CombatBar.fillAmount = (float)_Officer.GetOfficerInfo().Combat / 300.0f;
		m_ScienceBar.fillAmount = (float)_Officer.GetOfficerInfo().Science / 300.0f;
		m_EngineeringBar.fillAmount = (float)_Officer.GetOfficerInfo().Engineering / 300.0f;
		m_DiplomacyBar.fillAmount = (float)_Officer.GetOfficerInfo().Diplomacy / 300.0f;
		
		m_ptrTraitsImposed.SetActive(true);
		m_ptrTraitsRelaxed.SetActive(true);
		m_lblLockedDescription.gameObject.SetActive(false);
		
		// The first trait goes to the Text_Relaxed label and the second to Text_Imposing;
		// officerTraits has to hold at least one entry, while missing second to fourth traits
		// leave their labels empty.
		m_lblTraitOne = m_ptrTraitsRelaxed.GetComponent<UILabel>();
		m_lblTraitOne.text = _Officer.GetOfficerInfo().officerTraits[0].label + ":" + _Officer.GetOfficerInfo().officerTraits[0].traitDescription;
		
		m_lblTraitTwo = m_ptrTraitsImposed.GetComponent<UILabel>();
		
		if(_Officer.GetOfficerInfo().officerTraits.Count >= 2)
		{
			m_lblTraitTwo.text = _Officer.GetOfficerInfo().officerTraits[1].label + ":" + _Officer.GetOfficerInfo().officerTraits[1].traitDescription;
		}
		else
		{
			m_lblTraitTwo.text = string.Empty;
		}
		
		
		m_lblTraitThree = m_ptrThirdTrait.GetComponent<UILabel>();
		
		if(_Officer.GetOfficerInfo().officerTraits.Count >= 3)
		{
			m_lblTraitThree.text = _Officer.GetOfficerInfo().officerTraits[2].label + ":" + _Officer.GetOfficerInfo().officerTraits[2].traitDescription;
		}
		else
		{
			m_lblTraitThree.text = string.Empty;
		}
		
		
		
		m_lblTraitFour = m_ptrFourthTrait.GetComponent<UILabel>();
		
		if(_Officer.GetOfficerInfo().officerTraits.Count >= 4)
		{
			m_lblTraitFour.text = _Officer.GetOfficerInfo().officerTraits[3].label + ":" + _Officer.GetOfficerInfo().officerTraits[3].traitDescription;
		}
		else
		{
			m_lblTraitFour.text = string.Empty;
		}
		
		UIController.GetSharedInstance().SetState(UIController.EUIState.VIPPurchaseButtonClick);
		
		// The device back button is pointed at the info panel's CharacterInfoClickAction with the
		// same method name the rewired Back button uses.
		EventDelegate TempDelegate =new EventDelegate(UIController.GetSharedInstance().m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>(),"OnClickAwayMissionCharacterSelectBack");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(TempDelegate);
		
		m_SelectedAvatarForInfoScreen = _Officer;
		
		// The recruit arrows of the shared left panel are hidden while it shows an away-mission
		// officer.
		UIController.GetSharedInstance().m_ptrOfficerInfoLeftPanel.transform.FindChild("VIPRecruitArrows").gameObject.SetActive(false);
		
		m_OfficerImage = UIController.GetSharedInstance().m_ptrOfficerInfoLeftPanel;
		Avatar _Avatar = _Officer;
		int originalLayer = _Avatar.GetAvatarGameObject().layer;
		
		_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
		
		if (_Avatar != null)
		{
			// Only one portrait clone is kept: the previous one made here is destroyed or, if
			// there is none, any AvatarImage child already in the panel.
			if (avatarStaticVIP != null)
			{
				Destroy(avatarStaticVIP);
				avatarStaticVIP = null;
			}
			else
			{
				Transform _VIPAvatar = m_OfficerImage.transform.FindChild("AvatarImage");
				if(_VIPAvatar != null)
				{
					Destroy(_VIPAvatar.gameObject);
				}
			}
			
			// The clone is taken while the live avatar is on the NGUI layer, stripped of
			// quick-task loader, notification icon and collider, set to stand, and placed over the
			// hidden Avatar_01 sprite at scale 5.
			avatarStaticVIP = Instantiate(_Avatar.GetAvatarGameObject()) as GameObject;
			avatarStaticVIP.name = "AvatarImage";
			avatarStaticVIP.SetActive(true);
			
			Transform _qtLoader = avatarStaticVIP.transform.FindChild("QuickTaskLoader");
			Transform _notificationIcon = avatarStaticVIP.transform.FindChild("NotificationIcon");
			
			if (_qtLoader != null)
			{
				Destroy(_qtLoader.gameObject);
			}
			if (_notificationIcon != null)
			{
				Destroy(_notificationIcon.gameObject);
			}
			
			Destroy(avatarStaticVIP.collider);
			
			foreach(OTAnimatingSprite ani in avatarStaticVIP.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>())
			{
				ani.Play("stand");
			}
			
			foreach(OTAnimatingSprite ani in avatarStaticVIP.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>())
			{
				ani.Play("stand");
			}
			
			avatarStaticVIP.transform.parent = m_OfficerImage.transform;
			avatarStaticVIP.transform.localPosition = m_OfficerImage.transform.FindChild("Avatar_01").transform.localPosition;
			m_OfficerImage.transform.FindChild("Avatar_01").GetComponent<UISprite>().enabled = false;
			avatarStaticVIP.transform.localScale = new Vector3(5, 5, 5);
		}
		
		// The live avatar goes back to the layer it had before cloning.
		_Avatar.ChangeAvatarLayer(_Avatar.GetAvatarGameObject().transform, originalLayer);
	}
	
	/// <summary>
	/// Entry point for choosing a guest from outside this screen: stores the guest and selects it
	/// as a player pick, with modifiable false.
	/// </summary>
	public void SetGuestStar(Avatar _GuestStar)
	{
		m_SelectedGuestAvatar = _GuestStar;
		OnClickInActive(m_ButtonGuestStar);
	}
	
	/// <summary>
	/// Guest-star tap: with no guest and a place left, it hides this UI and switches to the
	/// StarBase state; with a guest, it toggles that guest's selection. With no guest and no place
	/// left only the sound plays.
	/// </summary>
	private void OnClickGuestStar()
	{
		// Ignores clicked if engaged game has started.
		if(MainDriver.g_bIsShipTutorialRunning || m_isEngaged)
		{
			return;
		}
		
		//sound effect here
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1.0f, false);
		
		
		//No Selected Officer Previously from Guest Star Window
		if(m_SelectedGuestAvatar == null && m_OfficersSelected.Count < m_PreAssignedOfficers.Length)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
			UIController.GetSharedInstance().SetState(UIController.EUIState.StarBase);
		}
		//There is Already Selected Officer; Either Select/Unselect Based on Existing Selection
		else if(m_SelectedGuestAvatar != null)
		{
			if(m_OfficersSelected.ContainsKey(m_SelectedGuestAvatar))
			{
				OnClickActive(m_ButtonGuestStar);
			}
			else
			{
				OnClickInActive(m_ButtonGuestStar);
			}
		}
	}
	
	/// <summary>
	/// Replace-icon tap: blocked for a pre-selected guest; otherwise the current guest is
	/// deselected if picked and then cleared, and OnClickGuestStar opens StarBase when a place is
	/// free.
	/// </summary>
	private void OnClickGuesStarReplace()
	{
		// Ignores clicked if engaged game has started.
		if(MainDriver.g_bIsShipTutorialRunning || m_isEngaged)
		{
			return;
		}
		
		if(m_isGuestStarPreSelected == true)
		{
			return;
		}
		
		if(m_SelectedGuestAvatar != null && m_OfficersSelected.ContainsKey(m_SelectedGuestAvatar))
		{
			OnClickActive(m_ButtonGuestStar);
		}
		
		m_SelectedGuestAvatar = null;
		
		OnClickGuestStar();
	}
	
	/// <summary>
	/// Starts the mission once. Each selected officer is set to STATE_FADE_OUT, and the
	/// EVENT_AVATAR_BEAMED_OUT that follows leads to OnBeamOutFinish.
	/// </summary>
	private void OnClickEngage()
	{
		if(m_isEngaged)
		{
			return;
		}
		
		//sound effect here OfficerEngage
		SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_Astrogator_on_Bridge, true, false);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_TOS_Transporter_Energize, 1.0f, false, 1, 0);
		
		// Set before any other work so a second Engage tap, and every other click handler here,
		// returns at once.
		m_isEngaged = true;
		
		// Send analytics event.
		if(EpisodeControl.SharedInstance().GetCurrentEpisode() == null)
		{
			Hashtable eventValues = new Hashtable();
			eventValues.Add("Item_name", AwayMissionControl.SharedInstance().GetCurrentAwayMissionInfo().label);
			eventValues.Add("Item_code", AwayMissionControl.SharedInstance().GetCurrentAwayMissionInfo().code);
			eventValues.Add("Category", AwayMissionControl.SharedInstance().GetCurrentAwayMissionInfo().categoryCode);
			eventValues.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
			
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Awaymission_Engage", eventValues);
		}
		
		foreach(Avatar _Officer in m_OfficersSelected.Keys)
		{
			// VIP officers whose VIP story is complete pass their cheat.badges value to
			// HUDdisplay.ChangeCostValues and log a VIP_Used_Mission event whose TaskCode joins
			// category and code with a dash.
			if(_Officer.GetVip() == true && _Officer.GetIsVIPStoryComplete() == true)
			{
				HUDdisplay.ChangeCostValues(
					false, 
					0,
					0,
					0,
					_Officer.GetOfficerInfo().cheat.badges, 
					0
				);
				
				// Send analytics event.
				Hashtable eventValues = new Hashtable();
				eventValues.Add("Officer_name", _Officer.GetOfficerInfo().label);
				eventValues.Add("Officer_type", _Officer.GetOfficerInfo().officerClass.ToString());
				eventValues.Add("Officer_code", _Officer.GetOfficerInfo().code);
				eventValues.Add("Category", _Officer.GetOfficerInfo().categoryCode);
				eventValues.Add("DilithiumCost", _Officer.GetOfficerInfo().cheat.badges.ToString());
				eventValues.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
				eventValues.Add("TaskCode", AwayMissionControl.SharedInstance().GetCurrentAwayMissionInfo().categoryCode + "-" +
					AwayMissionControl.SharedInstance().GetCurrentAwayMissionInfo().code);
				
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "VIP_Used_Mission", eventValues);
			}
			
			_Officer.SetState(E_AVATAR_STATES.STATE_FADE_OUT);
		}
		
		// Hide tutorial background so it appears to fade out with characters
		if(MainDriver.g_bIsShipTutorialRunning)
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
		}
	}
	
	/// <summary>
	/// Hands the picks to the away mission after beam-out. m_bReset is set first, so later
	/// beamed-out events are ignored and the next OnDisable and OnEnable reset the screen;
	/// m_OfficersSelected itself is only cleared in OnDisable.
	/// </summary>
	private void OnBeamOutFinish()
	{
		//sound effect here Transport
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AwayMissionBackgroundCutScene1, 1.0f, true);
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_TransporterBeamingOut, 1.0f, false);
		
		m_bReset = true;
		
		// The list follows the dictionary's enumeration order; each officer is restored and its
		// timer resumed before the mission moves to StartStory.
		List<Avatar> officersList = new List<Avatar>();
		
		//Return officers to original state after engaging.
		foreach (Avatar _Officer in m_OfficersSelected.Keys)
		{
			officersList.Add(_Officer);
			_Officer.RestoreToPreviousState();
			_Officer.ResumeTimer();
		}
		
		AwayMissionControl.SharedInstance().GetCurrentAwayMission().SetOfficersList(officersList);
		AwayMissionControl.SharedInstance().GetCurrentAwayMission().SetState(EAwayMissionStates.StartStory);
	}
	
	/// <summary>
	/// Leaves without engaging, from the exit button or the device back button. Stories, quick-task
	/// timers and loader rings of picked officers are resumed here, while RestoreToPreviousState is
	/// left to OnDisable, which runs its reset because m_bReset is set. A running episode is
	/// aborted if there is one, otherwise the current away mission, each with its failure popup.
	/// </summary>
	private void OnClickExit()
	{
		// Ignores clicked if engaged game has started.
		if(m_isEngaged)
		{
			return;
		}
		
		m_bReset = true;
		
		//Resume the selected officers' stories and timers.
		foreach (Avatar _Officer in m_OfficersSelected.Keys)
		{
			for (int i = 0; i < OfficerStoryControl.SharedInstance().m_pszOfficerStories.Count; i++)
			{
				if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_officerAvatar == _Officer)
				{
					if (OfficerStoryControl.SharedInstance().m_pszOfficerStories[i].m_LoadingIcon != null)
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
			
			if (_Officer.GetQuickTaskRingTimer() != null)
			{
				_Officer.GetQuickTaskRingTimer().ResumeTimer(true);
			}
			
			if (_Officer.GetLoaderRing() != null)
			{
				_Officer.GetLoaderRing().SetActive(true);
			}
			_Officer.ResumeTimer();
		}
		
		// The game and UI are hidden before the failure popup is created.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
		
		if (EpisodeControl.SharedInstance().GetCurrentEpisode() != null)
		{
			//sound effect here abort
			SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AbortButtonSound, 1.0f, false, -1, 0);
			EpisodeControl.SharedInstance().GetCurrentEpisode().Abort = true;
			EpisodeControl.SharedInstance().GetCurrentEpisode().CreateEpisodeFailurePopup();
		}
		else
		{
			AwayMissionControl.SharedInstance().GetCurrentAwayMission().Abort = true;
			AwayMissionControl.SharedInstance().GetCurrentAwayMission().CreateAwayMissionFailurePopup();
		}
	}
	
	/// <summary>
	/// Engage is usable only with its collider on, since taps reach it through the raycast; when
	/// disabled it is greyed to 120, 120, 120.
	/// </summary>
	private void SetEngageButtonActive(bool _val)
	{
		if (_val == true)
		{
			m_ButtonEngage.GetComponent<UISprite>().color = Color.white;
			m_ButtonEngage.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			m_ButtonEngage.GetComponent<UISprite>().color = new Color32(120, 120, 120, 255);
			m_ButtonEngage.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	
	/// <summary>
	/// Paired with UnRegisterEvents; OnEnable calls it by name through Invoke.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_AVATAR_BEAMED_OUT, this);
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_AVATAR_BEAMED_OUT, this);
	}
	
	/// <summary>
	/// Receives events from the shared EventHandler: touches, beam-out, and the select and back
	/// events.
	/// </summary>
	public void Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_FIRST:
				// EVENT_FIRST carries a screen position as a Vector2; the NGUI camera turns it
				// into a world point, which is pulled 100 units back on z and cast forward against
				// the NGUI layer only, so only the nearest collider hit is handled.
				Vector2 fpos = (Vector2)data;
				Vector3 spos = UIController.camera_nui.ScreenToWorldPoint(fpos); 
				spos.z -=100;
				RaycastHit hit;
				
				if(Physics.Raycast(spos, Vector3.forward, out hit, Mathf.Infinity,  1 << LayerMask.NameToLayer("NGUI")))
				{
					// Matches are tried in this order, by name for children shared across buttons
					// and by reference for single buttons; any collider named Active or Inactive
					// is passed on and matched to its rank through its parent in the handlers.
					if (hit.collider.gameObject.name == "InfoIcon")
					{
						OnClickInfoIcon(hit.collider.gameObject);
					}
					else if (hit.collider.gameObject.name == "ReplaceIcon")
					{
						OnClickGuesStarReplace();
					}
					else if (hit.collider.gameObject == m_ButtonGuestStar)
					{
						OnClickGuestStar();
					}
					else if (hit.collider.gameObject.name == "Active")
					{
						OnClickActive(hit.collider.gameObject);
					}
					else if (hit.collider.gameObject.name == "Inactive")
					{
						OnClickInActive(hit.collider.gameObject);
					}
					else if (hit.collider.gameObject == m_ButtonEngage)
					{
						OnClickEngage();
					}
					else if (hit.collider.gameObject == m_ButtonExit)
					{
						OnClickExit();
					}
				}
				break;
			
			case EventId.EVENT_AVATAR_BEAMED_OUT:
				// Beamed-out events after the first, or after an exit, are ignored because
				// m_bReset is already true.
				if(!m_bReset)
				{
					OnBeamOutFinish();
				}
				
				break;
 			
			// Back from the info panel only restores this screen's UI state.
			case EventId.EVENT_AWAYMISSION_SELECT_BACK:
				UIController.GetSharedInstance().SetState(UIController.EUIState.AwayMissionCharacterSelectionScreen);
			break; 
			    
			case EventId.EVENT_AWAYMISSION_SELECT:
				UIController.GetSharedInstance().SetState(UIController.EUIState.AwayMissionCharacterSelectionScreen);
				
				// Select from the info panel toggles the officer last shown there: a picked
				// officer is deselected through its Active toggle, otherwise selected through
				// Inactive, under the same rules as a tap.
				if (m_OfficersSelected.ContainsKey(m_SelectedAvatarForInfoScreen) == true)
				{
					OnClickActive(m_RankButton[m_SelectedAvatarForInfoScreen.GetOfficerRank()].transform.FindChild("Active").gameObject);
				}
				else
				{
					OnClickInActive(m_RankButton[m_SelectedAvatarForInfoScreen.GetOfficerRank()].transform.FindChild("Inactive").gameObject);
				}
				break;
		}
	}
	
}
