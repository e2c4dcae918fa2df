/*
 * Runs one VIP room screen, either the federation room or the cantina, chosen by the object's
 * name. Init builds m_VipsInRoom from the children of "Sprites", taking each officer's info from
 * the owned VIP list if there is a match and from a hashtable lookup if not. Taps arrive as
 * EVENT_FIRST and are raycast against the NGUI layer: a "_Locked" sprite opens
 * ShowAvatarLockedInfoScreen, and an owned sprite opens ShowAvatarPurchasedInfoScreen. Both fill
 * and rewire the shared CharacterInfoPanel, and the arrow, select, purchase, hire and blink events
 * then act on m_SelectedOfficerInfo. Events are handled only while the static currentRoom equals
 * this instance's m_RoomType.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VIPRoomAction : MonoBehaviour, IEventListener {
	
	/// <summary>
	/// A null value here means Init has not run yet. Awake, CheckVip and UnlockVip test it so that
	/// Init runs only once, whichever of them is called first.
	/// </summary>
	GameObject			m_ptrInfoPanel = null;
	UILabel 			m_lblTrainText;
	UILabel 			m_lblBuyText;
	
	UILabel 			m_lblCostDilithium;
	UILabel 			m_lblCostCommand;
	UILabel 			m_lblCostResearch;
	UILabel 			m_lblCostPower;

	GameObject			m_ptrTraitsImposed;
	GameObject			m_ptrTraitsRelaxed;
	GameObject			m_ptrThirdTrait;
	GameObject			m_ptrFourthTrait;
	UILabel 			m_lblLockedDescription;
	
	GameObject			m_ptrBackButton;
	/// <summary>
	/// Holds the back button's onClick list as Init found it. OnEnable puts it back after the info
	/// screens have swapped in their own lists, and the info screens use its first entry's target
	/// for new delegates, so the list must not be empty.
	/// </summary>
	List<EventDelegate> m_BackButtonOriginalDelegates;
	
	GameObject			m_ptrAssignButton;
	
	/// <summary>
	/// Holds the assign button's original onClick list. Its first entry's target receives the
	/// assign and both arrow delegates built by the info screens, so the list needs at least one
	/// entry.
	/// </summary>
	List<EventDelegate> m_AssignButtonOriginalDelegates;
	
	/// <summary>
	/// OnEnable writes this back to the left arrow's onClick.
	/// </summary>
	List<EventDelegate> m_leftArrowbuttonOriginalDelegates;

	/// <summary>
	/// OnEnable writes this back to the right arrow's onClick.
	/// </summary>
	List<EventDelegate> m_rightArrowbuttonOriginalDelegates;

	UILabel				m_lblRank;
	UILabel				m_lblCombatNumeric;
	UILabel				m_lblDiplomacyNumeric;
	UILabel				m_lblScienceNumeric;
	UILabel				m_lblEngineeringNumeric;
	UILabel				m_lblCharacterName;
	
	UILabel				m_lblGender;	
	UISprite 			m_DiplomacyBar;
	UISprite			m_CombatBar;
	UISprite			m_ScienceBar;
	UISprite			m_EngineeringBar;

	/// <summary>
	/// Its sprite is kept disabled. Its parent hosts the cloned "AvatarImage", and its
	/// localPosition and localScale place and size that clone.
	/// </summary>
	UISprite 			m_TemplateAvatar;
	/// <summary>
	/// Holds the VIP currently shown on the info panel. Taps, arrow events and purchases set it,
	/// and the select, purchase, hire and blink handlers read it.
	/// </summary>
	OfficerInfo 		m_SelectedOfficerInfo;
	GameObject			m_ptrSprites;

	GameObject			m_ptrVIPleftArrow;
	GameObject			m_ptrVIPrightArrow;

	GameObject    		m_ptrCostActivePanel;
	GameObject    		m_ptrCostInactivePanel;

	/// <summary>
	/// Holds one entry per non-"_Locked" child of Sprites, in child order. The arrow handlers cycle
	/// through this order, and a purchase replaces an entry at the same index so the order does not
	/// change.
	/// </summary>
	List<OfficerInfo>	m_VipsInRoom;
	int 				m_iVipsIndex;
	/// <summary>
	/// This field is static, so every room instance shares it. Event_Handler_Callback ignores all
	/// events unless it matches the instance's own m_RoomType.
	/// </summary>
	public static UIController.EUIState currentRoom;
	/// <summary>
	/// Init sets this from gameObject.name. Any other name leaves the enum's default value.
	/// </summary>
	UIController.EUIState m_RoomType;
	
	/// <summary>
	/// Set to true when the arrow events led to an info screen. Both info screens then stop the
	/// officers panel's Animation.
	/// </summary>
	bool				m_bIsFromVipArrows;

	#region			MONO
	/// <summary>
	/// Unity calls Awake before OnEnable on the same component, so the panel references OnEnable
	/// reads are already filled in.
	/// </summary>
	public void Awake()
	{
		if (m_ptrInfoPanel == null)
		{
			Init ();
		}
	}
	
	/// <summary>
	/// Caches references found by fixed paths under the NGUI camera's "Anchor/CharacterInfoPanel"
	/// and under this object's "Sprites". Every path must exist, because each lookup is followed
	/// directly by .gameObject or GetComponent. Init then builds the VIP list, picks the room type
	/// and registers the event listeners.
	/// </summary>
	public void Init()
	{
		m_ptrInfoPanel = UIController.camera_nui.transform.FindChild("Anchor/CharacterInfoPanel").gameObject;
		
		m_lblBuyText = m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel/Text_Assign").GetComponent<UILabel>();
		
		m_ptrTraitsImposed = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Imposing").gameObject;
		m_ptrTraitsRelaxed = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Relaxed").gameObject;
		
		m_ptrThirdTrait 			= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Third").gameObject;
		m_ptrFourthTrait 			= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Fourth").gameObject;
		m_lblLockedDescription      = m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_LockedDescription").GetComponent<UILabel>();
		
		m_ptrBackButton 			= m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBBack_Pannel").gameObject;
		// Assigns a reference to the button's current list. The info screens later assign new
		// lists to onClick rather than editing this one, so the stored list stays as Init found
		// it.
		m_BackButtonOriginalDelegates = m_ptrBackButton.GetComponent<UIButton>().onClick;
		
		m_ptrAssignButton 			= m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel").gameObject;
		
		m_AssignButtonOriginalDelegates = m_ptrAssignButton.GetComponent<UIButton>().onClick;
	
		m_lblCostCommand				= m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01a/Numeric").GetComponent<UILabel>();
		m_lblCostResearch 				= m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01b/Numeric").GetComponent<UILabel>();
		m_lblCostPower 					= m_ptrInfoPanel.transform.FindChild("CharacterVIPInfoScreen_Bottom/CIBCost_Panel/BottomPannel_01c/Numeric").GetComponent<UILabel>();
		
		m_lblRank						= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Captain").GetComponent<UILabel>(); 
		m_lblCombatNumeric				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Combat/Numeric_42").GetComponent<UILabel>(); 
		m_lblDiplomacyNumeric			= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Diplomacy/Numeric_48").GetComponent<UILabel>(); 
		m_lblScienceNumeric				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Science/Numeric_25").GetComponent<UILabel>(); 
		m_lblEngineeringNumeric			= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Engineering/Numeric_27").GetComponent<UILabel>(); 
		m_lblCharacterName				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Left/Text_CharacterName").GetComponent<UILabel>(); 
		
		m_lblGender						= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_HumanMale").GetComponent<UILabel>(); 
		m_DiplomacyBar					= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Diplomacy/DiplomacyBar_Color").GetComponent<UISprite>(); 
		m_CombatBar						= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Combat/CombatBar_Color").GetComponent<UISprite>(); 
		m_ScienceBar					= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Science/ScienceBar_Color").GetComponent<UISprite>(); 
		m_EngineeringBar				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Center/Text_Engineering/EngineeringBar_Color").GetComponent<UISprite>();
		
		m_ptrVIPleftArrow				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Left/VIPRecruitArrows/OfficerInfoShape_06").gameObject;
		m_ptrVIPrightArrow				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Left/VIPRecruitArrows/OfficerInfoShape_05").gameObject;

		m_TemplateAvatar				= m_ptrInfoPanel.transform.FindChild("CharacterInfoScreen_Left/Avatar_01").GetComponent<UISprite>(); 
		m_TemplateAvatar.enabled		= false;
		
		// Removes any "AvatarImage" clone left by an earlier display, so only one clone sits under
		// the template's parent.
		if ( m_TemplateAvatar.transform.parent.FindChild("AvatarImage") != null )
		{
			Destroy( m_TemplateAvatar.transform.parent.FindChild("AvatarImage").gameObject );
		}
		
		m_ptrSprites		= transform.FindChild("Sprites").gameObject;

		m_ptrCostActivePanel	= m_ptrInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").gameObject;
		m_ptrCostInactivePanel	= m_ptrInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom/CIBEmpty_Pannel").gameObject;

		m_VipsInRoom = new List <OfficerInfo>();
		//FILL LIST
		for (int i = 0 ; i < m_ptrSprites.transform.childCount ; i++)
		{
			// Each VIP is expected to have two siblings, "code" and "code_Locked". Only the
			// unlocked name is used as the key, so each VIP is added once.
			if (!m_ptrSprites.transform.GetChild (i).name.Contains("_Locked"))
			{
				bool found = false;
				// For each owned avatar whose code matches this child, the locked sprite is
				// hidden, the unlocked one is shown, and the owned OfficerInfo goes into the list.
				foreach (Avatar _avatar in CharacterControl.SharedInstance ().m_pszOwnedVIPList)
				{
					OfficerInfo _officerInfo = _avatar.GetOfficerInfo ();
					
					if (_officerInfo.code.CompareTo (m_ptrSprites.transform.GetChild (i).name) == 0)
					{
						m_ptrSprites.transform.FindChild (_officerInfo.code + "_Locked").gameObject.SetActive (false);
						m_ptrSprites.transform.FindChild (_officerInfo.code).gameObject.SetActive (true);
						m_VipsInRoom.Add (_officerInfo);
						found = true;
					}
				}
				// A VIP that is not owned gets a fresh OfficerInfo from the hashtable for "oc110-"
				// plus the child name. EVENT_VIP_PURCHASED passes the same prefix to InitAvatar.
				if (!found)
				{
					m_VipsInRoom.Add (new OfficerInfo(HashTableRetrieval.GetHashTableFromStringCode ("oc110-" + m_ptrSprites.transform.GetChild (i).name)));
				}


				
			}
		}
		
		// The room type comes from the object name and is compared with currentRoom for every
		// event.
		if (gameObject.name == "FederationRoom")
		{
			m_RoomType = UIController.EUIState.FederationRoom;
		}
		else if (gameObject.name == "TrexilianCantina")
		{
			m_RoomType = UIController.EUIState.TrexilianCantina;
		}

		// These listeners stay registered until OnDestroy. The EVENT_FIRST tap listener is handled
		// separately through RegisterTap.
		RegisterEvents();
	}

	/// <summary>
	/// Restores the original button delegates and trait visibility that the info screens replace.
	/// It then re-adds the tap listener and makes the device back button call OnClickBack.
	/// </summary>
	public void OnEnable()
	{
		//REGISTER ON CLICK DELEGATES FOR BUTTONS
		m_ptrBackButton.GetComponent<UIButton>().onClick = m_BackButtonOriginalDelegates;
		m_ptrAssignButton.GetComponent<UIButton>().onClick = m_AssignButtonOriginalDelegates;
		m_ptrVIPleftArrow.GetComponent<UIButton>().onClick = m_leftArrowbuttonOriginalDelegates;
		m_ptrVIPrightArrow.GetComponent<UIButton>().onClick = m_rightArrowbuttonOriginalDelegates;
		
		m_lblLockedDescription.gameObject.SetActive(false);
		m_ptrTraitsImposed.SetActive(true);
		m_ptrTraitsRelaxed.SetActive(true);
		m_ptrThirdTrait.SetActive(true);
		m_ptrFourthTrait.SetActive(true);
		// The select handler can remove EVENT_FIRST while a popup is open, so it is added again
		// each time the room is enabled.
		RegisterTap();

		// ADD DELEGATES FOR BACK BUTTON ON MOBILE
		EventDelegate onClickBackButtonDelegate = new EventDelegate(this,"OnClickBack");
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(onClickBackButtonDelegate);
	}
	
	/// <summary>
	/// Destroys the cloned avatar so it does not stay under the shared info panel after this room
	/// is disabled.
	/// </summary>
	public void OnDisable()
	{
		if ( m_TemplateAvatar.transform.parent.FindChild("AvatarImage") != null )
		{
			Destroy( m_TemplateAvatar.transform.parent.FindChild("AvatarImage").gameObject );
		}
	}

	public void OnDestroy()
	{
		UnRegisterEvents();
	}

	/// <summary>
	/// Plays the close sound, clears any blinking text and returns the UI to the StarBase state.
	/// </summary>
	public void OnClickBack()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close, 1f,false,1,-1);
		TextBlink.getSharedInstance ().DestroyBlinkingAnimations (null);
		UIController.GetSharedInstance().SetState(UIController.EUIState.StarBase);
	}


	#endregion

	#region			EVENTS
	/// <summary>
	/// Listens for the VIP events shown here. EVENT_FIRST is left to RegisterTap because the select
	/// flow removes it and adds it back.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIP_SELECT_CLICKED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIP_PURCHASED , this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIP_HIRE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIPINFO_LEFTARROW_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIPINFO_RIGHTARROW_CLICK, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIP_UNLOCKED_COST_CHECK_FOR_BLINK , this);
	}
	
	/// <summary>
	/// Removes the tap listener along with the other events, since RegisterTap and the delayed
	/// Invoke calls may have added it again.
	/// </summary>
	public void UnRegisterEvents()
	{
		// The arrow events removed here are the VIPINFO ones added in RegisterEvents.
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this );
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIP_SELECT_CLICKED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIP_PURCHASED , this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIP_HIRE , this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIPINFO_LEFTARROW_CLICK , this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIPINFO_RIGHTARROW_CLICK, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIP_UNLOCKED_COST_CHECK_FOR_BLINK, this);
	}
	/// <summary>
	/// This method is public so that Invoke can call it by name 0.5 seconds after a purchase or
	/// hire.
	/// </summary>
	public void RegisterTap()
	{
		EventHandler.SharedInstance().AddListener( EventId.EVENT_FIRST, this );
	}
	#endregion
	
	#region			FUNCTIONS
	/// <summary>
	/// Runs Init first if needed. Returns true when Sprites has a child named exactly _Code, and
	/// false otherwise.
	/// </summary>
	public  bool CheckVip(string _Code)
	{
		if (m_ptrInfoPanel == null)
		{
			Init ();
		}
		
		if (m_ptrSprites.transform.FindChild(_Code) != null)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Hides the "_Locked" sprite and shows the unlocked one. Both children must exist for this
	/// code.
	/// </summary>
	public void UnlockVip(string _Code)
	{
		if (m_ptrInfoPanel == null)
		{
			Init ();
		}
		m_ptrSprites.transform.FindChild (_Code + "_Locked").gameObject.SetActive (false);
		m_ptrSprites.transform.FindChild (_Code).gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Fills the shared panel for a VIP the player does not own; m_SelectedOfficerInfo must already
	/// be set. It points the back, assign and arrow buttons at new delegates, shows stats, cost and
	/// where the VIP is trapped, clones the locked sprite as the avatar, and switches the UI to
	/// VIPPurchaseButtonClick.
	/// </summary>
	public void ShowAvatarLockedInfoScreen()
	{	
	
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

		//CHANGE EVENT DELEGATES FOR BUTTONS
		List<EventDelegate> newBackButtonDelegate = new List<EventDelegate>();
		// Keeps the original delegate's target but calls OnClickVipInfoBack on it, so back closes
		// the info view instead of the room.
		newBackButtonDelegate.Add (new EventDelegate(m_BackButtonOriginalDelegates[0].target,"OnClickVipInfoBack"));
		m_ptrBackButton.GetComponent<UIButton>().onClick = newBackButtonDelegate;

		//ADD DELEGATES FOR BACK BUTTON ON MOBILE
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(newBackButtonDelegate[0]);

		List<EventDelegate> newdelegate = new List<EventDelegate>();
		newdelegate.Add (new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickVipAssign"));
		m_ptrAssignButton.GetComponent<UIButton>().onClick = newdelegate;

		List<EventDelegate> vipLeftArrowdelegate = new List<EventDelegate>();
		// The arrows call OnClickVIPleftArrow and OnClickVIPrightArrow on the assign button's
		// original target.
		vipLeftArrowdelegate.Add (new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickVIPleftArrow"));
		m_ptrVIPleftArrow.GetComponent<UIButton>().onClick = vipLeftArrowdelegate;

		List<EventDelegate> vipRightArrowdelegate = new List<EventDelegate>();
		vipRightArrowdelegate.Add (new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickVIPrightArrow"));
		m_ptrVIPrightArrow.GetComponent<UIButton>().onClick = vipRightArrowdelegate;
		
		m_lblRank.text 			= "VIP";
		m_lblCharacterName.text = m_SelectedOfficerInfo.label;

		m_lblBuyText.text 		= "BEAM ABROAD NOW\nWITH DILITHIUM";
		
		// Hides the three per-resource cost boxes. displayHudCostDetails then shows the officer's
		// cost in CIBCost_Panel.
		m_lblCostCommand.transform.parent.gameObject.SetActive (false);
		m_lblCostResearch.transform.parent.gameObject.SetActive (false);
		m_lblCostPower.transform.parent.gameObject.SetActive (false);


		HUDdisplay.GetSharedInstance().displayHudCostDetails(m_SelectedOfficerInfo.cost, m_ptrInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").transform);

		m_lblCombatNumeric.text			= m_SelectedOfficerInfo.Combat.ToString();
		m_lblScienceNumeric.text		= m_SelectedOfficerInfo.Science.ToString();
		m_lblEngineeringNumeric.text	= m_SelectedOfficerInfo.Engineering.ToString();
		
		m_lblDiplomacyNumeric.text		= m_SelectedOfficerInfo.Diplomacy.ToString();

		// A bar's fill is the stat divided by 300, so a Combat of 150 gives 0.5 and a Combat of
		// 300 gives a full bar.
		m_CombatBar.fillAmount 		= m_SelectedOfficerInfo.Combat/300f; //combat button sprite
		m_ScienceBar.fillAmount		= m_SelectedOfficerInfo.Science/300f; //science button sprite
		m_EngineeringBar.fillAmount	= m_SelectedOfficerInfo.Engineering/300f; //engineer button sprite
		m_DiplomacyBar.fillAmount	= m_SelectedOfficerInfo.Diplomacy/300f; //dipo button sprite

		// A locked VIP shows its rescue description in place of the four trait labels.
		m_ptrTraitsImposed.SetActive(false);
		m_ptrTraitsRelaxed.SetActive(false);
		m_ptrThirdTrait.SetActive(false);
		m_ptrFourthTrait.SetActive(false);
		m_lblLockedDescription.gameObject.SetActive(true);
		m_ptrCostActivePanel.SetActive (true);
		m_ptrCostInactivePanel.SetActive (false);
		
		// Looks up the sector by associatedSector, then the system inside it by associatedPlanet,
		// and uses both labels in the description text.
		ExplorationInfo _exploration = ExplorationInfo.GetExplorationFromStringCode (m_SelectedOfficerInfo.associatedSector);
		QuadrantSystemInfo _quadrant = _exploration.GetQuadrantSystemFromStringCode (m_SelectedOfficerInfo.associatedPlanet);
		m_lblLockedDescription.text = "'" + m_SelectedOfficerInfo.label + "' is trapped in the '" + m_SelectedOfficerInfo.plantName + "' (" + _quadrant.label + ") system inside '" + _exploration.label + "' ! Explore that system to rescue this VIP.";


		m_lblGender.text = m_SelectedOfficerInfo.race + " " + m_SelectedOfficerInfo.genderString;
		
		// When race and genderString are equal, the race is shown once. For example, "X" and "X"
		// give "X" instead of "X X".
		if (m_SelectedOfficerInfo.race == m_SelectedOfficerInfo.genderString)
		{
			m_lblGender.text = m_SelectedOfficerInfo.race;
		}
		
		// Remove Previous
		if ( m_TemplateAvatar.transform.parent.FindChild("AvatarImage") != null )
		{
			Destroy( m_TemplateAvatar.transform.parent.FindChild("AvatarImage").gameObject );
		}


		
		// Clones the VIP's "_Locked" sprite. If that child does not exist, no avatar image is
		// shown.
		Transform _avatarTransform = m_ptrSprites.transform.FindChild(m_SelectedOfficerInfo.code +"_Locked");
		
		if ( _avatarTransform != null )
		{
		GameObject newSprite = Instantiate(_avatarTransform.gameObject) as GameObject;
		newSprite.name = "AvatarImage";
		newSprite.transform.parent = m_TemplateAvatar.transform.parent;
		
		// The clone is renamed "AvatarImage" and its collider is destroyed, so taps on it give no
		// raycast hit.
		Destroy (newSprite.collider);
		m_TemplateAvatar.enabled = false;
		
		// A sprite taller than it is wide is divided by 250, otherwise by 325. For example, a
		// localScale of (500, 750, 1) becomes (2, 3, 0.004).
		if (newSprite.transform.localScale.y > newSprite.transform.localScale.x)
		{
			newSprite.transform.localScale /= 250;
		}
		else
		{
			newSprite.transform.localScale /= 325;
		}
		newSprite.transform.localPosition = m_TemplateAvatar.transform.localPosition;
		}

		// After the state change, the device back button is pointed at
		// CharacterInfoClickAction.OnClickVipInfoBack on the officers info panel.
		UIController.GetSharedInstance().SetState(UIController.EUIState.VIPPurchaseButtonClick);
		
		//ADD DELEGATES FOR BACK BUTTON ON MOBILE
		EventDelegate onClickBackButtonDelegate = new EventDelegate(UIController.GetSharedInstance ().m_ptrOfficersInfoPanel.GetComponent<CharacterInfoClickAction>(),"OnClickVipInfoBack");
		UIController.GetSharedInstance ().AddDeviceBackbuttondelegate (onClickBackButtonDelegate);

		// When the user arrived here with the arrows, the officers panel's animation is stopped.
		if (m_bIsFromVipArrows)
		{
			UIController.GetSharedInstance ().m_ptrOfficersInfoPanel.GetComponent<Animation>().Stop();
		}

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);
	}

	/// <summary>
	/// Fills the shared panel for a VIP the player owns, with its story status, hire cost, traits
	/// and a clone of its live avatar. It rewires the buttons like the locked screen does and
	/// switches the UI to VIPPurchaseButtonClick.
	/// </summary>
	public void ShowAvatarPurchasedInfoScreen()
	{

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
				
		m_lblRank.text 			= "VIP";
		m_lblCharacterName.text = m_SelectedOfficerInfo.label;
		
		m_ptrCostActivePanel.SetActive (false);
		m_ptrCostInactivePanel.SetActive (true);
		
		// Finds the owned avatar whose OfficerInfo equals the selected one.
		Avatar _avatar = CharacterControl.SharedInstance().m_pszOwnedVIPList.Find(x => x.GetOfficerInfo() == m_SelectedOfficerInfo );

		// With no away mission, the button reads START STORY when no story has begun, IN PROGRESS
		// while one runs, and COMPLETE once finished. During an away mission, the same cases read
		// INCOMPLETE, IN PROGRESS and SELECT VIP. The running flag is tested before the complete
		// flag.
		if (AwayMissionControl.SharedInstance().GetCurrentAwayMission () == null)
		{
			if (!_avatar.GetIsVIPStoryComplete()  && !_avatar.GetIsVIPStoryRunning())
			{
				m_lblBuyText.text 		= "START\nSTORY";
			}
			else if (_avatar.GetIsVIPStoryRunning ())
			{
				m_lblBuyText.text 		= "STORY\nIN PROGRESS";			
			}
			else if (_avatar.GetIsVIPStoryComplete ())
			{
				m_lblBuyText.text 		= "STORY\nCOMPLETE";
			}
		}
		else
		{
			if (!_avatar.GetIsVIPStoryComplete()  && !_avatar.GetIsVIPStoryRunning())
			{
				m_lblBuyText.text 		= "STORY\nINCOMPLETE";
			}
			else if (_avatar.GetIsVIPStoryRunning ())
			{
				m_lblBuyText.text 		= "STORY\nIN PROGRESS";			
			}
			else if (_avatar.GetIsVIPStoryComplete ())
			{
				// Only a finished story during an away mission shows a price, and that price is
				// the cheat cost, the one the hire flow charges.
				m_lblBuyText.text 		= "SELECT\nVIP";
				m_ptrCostActivePanel.SetActive (true);
				m_ptrCostInactivePanel.SetActive (false);

				HUDdisplay.GetSharedInstance().displayHudCostDetails(m_SelectedOfficerInfo.cheat, m_ptrInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").transform);
			}


		}

		// Hides and clears the per-resource cost boxes in every case, including after the cheat
		// cost has been shown above.
		m_lblCostCommand.transform.parent.gameObject.SetActive (false);
		m_lblCostResearch.transform.parent.gameObject.SetActive (false);
		m_lblCostPower.transform.parent.gameObject.SetActive (false);

		m_lblCostCommand.text			= string.Empty; 
		m_lblCostResearch.text			= string.Empty;
		m_lblCostPower.text				= string.Empty;
		
		m_lblCombatNumeric.text			= m_SelectedOfficerInfo.Combat.ToString();
		m_lblScienceNumeric.text		= m_SelectedOfficerInfo.Science.ToString();
		m_lblEngineeringNumeric.text	= m_SelectedOfficerInfo.Engineering.ToString();
		
		m_lblDiplomacyNumeric.text		= m_SelectedOfficerInfo.Diplomacy.ToString();
		
		m_CombatBar.fillAmount 		= m_SelectedOfficerInfo.Combat/300f; //combat button sprite
		m_ScienceBar.fillAmount			= m_SelectedOfficerInfo.Science/300f; //science button sprite
		m_EngineeringBar.fillAmount		= m_SelectedOfficerInfo.Engineering/300f; //engineer button sprite		
		m_DiplomacyBar.fillAmount		= m_SelectedOfficerInfo.Diplomacy/300f; //dipo button sprite
		
		// The first trait is read without a count check, so an owned VIP needs at least one entry
		// in officerTraits.
		m_ptrTraitsImposed.transform.GetComponent<UILabel>().text		= _avatar.GetOfficerInfo().officerTraits[0].label + ":" + _avatar.GetOfficerInfo().officerTraits[0].traitDescription;
		
		
		m_lblGender.text = _avatar.GetOfficerInfo().race + " " + _avatar.GetOfficerInfo().genderString;
		
		if (m_SelectedOfficerInfo.race == m_SelectedOfficerInfo.genderString)
		{
			m_lblGender.text = m_SelectedOfficerInfo.race;
		}
		
		// Traits two to four get text only when they exist. Otherwise their labels are cleared, so
		// a VIP with two traits shows two lines and two empty ones.
		if(_avatar.GetOfficerInfo().officerTraits.Count >= 2)
			m_ptrTraitsRelaxed.transform.GetComponent<UILabel>().text		= _avatar.GetOfficerInfo().officerTraits[1].label + ":" + _avatar.GetOfficerInfo().officerTraits[1].traitDescription;
		else
			m_ptrTraitsRelaxed.transform.GetComponent<UILabel>().text = string.Empty;
		
		if(_avatar.GetOfficerInfo().officerTraits.Count >= 3)
		{
			m_ptrThirdTrait.transform.GetComponent<UILabel>().text		= _avatar.GetOfficerInfo().officerTraits[2].label + ":" + _avatar.GetOfficerInfo().officerTraits[2].traitDescription;
		}
		else
			m_ptrThirdTrait.transform.GetComponent<UILabel>().text = string.Empty;
		
		if(_avatar.GetOfficerInfo().officerTraits.Count >= 4)
			m_ptrFourthTrait.transform.GetComponent<UILabel>().text		= _avatar.GetOfficerInfo().officerTraits[3].label + ":" + _avatar.GetOfficerInfo().officerTraits[3].traitDescription;
		else
			m_ptrFourthTrait.transform.GetComponent<UILabel>().text = string.Empty;
		
		m_ptrTraitsImposed.SetActive(true);
		m_ptrTraitsRelaxed.SetActive(true);
		m_ptrThirdTrait.SetActive(true);
		m_ptrFourthTrait.SetActive(true);
		
		m_lblLockedDescription.gameObject.SetActive(false);
		
		UIController.GetSharedInstance().SetState(UIController.EUIState.VIPPurchaseButtonClick);

		if (m_bIsFromVipArrows)
		{
			UIController.GetSharedInstance ().m_ptrOfficersInfoPanel.GetComponent<Animation>().Stop();
		}
		
		
		// Builds new assign, back and arrow delegates. They use the same targets and method names
		// as in ShowAvatarLockedInfoScreen.
		List<EventDelegate> newdelegate = new List<EventDelegate>();
		newdelegate.Add (new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickVipAssign"));
		m_ptrAssignButton.GetComponent<UIButton>().onClick = newdelegate;
		
		List<EventDelegate> newBackButtonDelegate = new List<EventDelegate>();
		newBackButtonDelegate.Add (new EventDelegate(m_BackButtonOriginalDelegates[0].target,"OnClickVipInfoBack"));
		m_ptrBackButton.GetComponent<UIButton>().onClick = newBackButtonDelegate;
		
		//ADD DELEGATES FOR BACK BUTTON ON MOBILE
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(newBackButtonDelegate[0]);
		
		List<EventDelegate> vipLeftArrowdelegate = new List<EventDelegate>();
		vipLeftArrowdelegate.Add (new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickVIPleftArrow"));
		m_ptrVIPleftArrow.GetComponent<UIButton>().onClick = vipLeftArrowdelegate;
		
		List<EventDelegate> vipRightArrowdelegate = new List<EventDelegate>();
		vipRightArrowdelegate.Add (new EventDelegate(m_AssignButtonOriginalDelegates[0].target,"OnClickVIPrightArrow"));
		m_ptrVIPrightArrow.GetComponent<UIButton>().onClick = vipRightArrowdelegate;

		if ( m_TemplateAvatar.transform.parent.FindChild("AvatarImage") != null )
		{
			Destroy( m_TemplateAvatar.transform.parent.FindChild("AvatarImage").gameObject );
		}
		
		// Saves the live avatar's state, moves it to the NGUI layer and sets it inactive before
		// cloning, so the clone carries that layer and state. RestoreToPreviousState then returns
		// the original to the state saved by SaveStateToHolder.
		if (_avatar != null)
		{
			int _orgLayer = _avatar.GetAvatarGameObject().layer;
			_avatar.SaveStateToHolder();

			_avatar.ChangeAvatarLayer (_avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer ("NGUI"));
			_avatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);

			GameObject newSprite = Instantiate(_avatar.GetAvatarGameObject()) as GameObject;
			// Removes the QuickTaskLoader and NotificationIcon children from the clone, if
			// present, so the portrait shows only the avatar.
			Transform _qtl = newSprite.transform.FindChild("QuickTaskLoader");
			Transform _notification = newSprite.transform.FindChild("NotificationIcon");
			
			if (_qtl != null)
			{
				Destroy(_qtl.gameObject);
			}
			if (_notification != null)
			{
				Destroy(_notification.gameObject);
			}

			newSprite.name = "AvatarImage";
			newSprite.transform.parent = m_TemplateAvatar.transform.parent;
			newSprite.SetActive(true);
			
			Destroy (newSprite.collider);
			m_TemplateAvatar.enabled = false;
			
			// Sizes the clone from the template's scale. For example, a template scale of (100,
			// 100, 1) gives (550, 550, 5.5).
			newSprite.transform.localScale = m_TemplateAvatar.transform.localScale * 5.5f;
			newSprite.transform.localPosition = m_TemplateAvatar.transform.localPosition;
		
			_avatar.RestoreToPreviousState();
		}	

		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_CDRP_BUTTONS);

	}

	#endregion
	
	#region			EVENT CALLBACKS
	/// <summary>
	/// Handles every registered event only while currentRoom matches this room. Otherwise the call
	/// does nothing.
	/// </summary>
	public void Event_Handler_Callback(EventId type, System.Object data)
	{
		if (currentRoom == m_RoomType)
		{
			switch(type)
			{
				case EventId.EVENT_FIRST:
					// Handles taps only while the UI is in one of the two room states, so taps on
					// other screens pass through.
					if (UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.TrexilianCantina 
					    && UIController.GetSharedInstance().GetCurrentUIState() != UIController.EUIState.FederationRoom)
					{
						return;
					}
					RaycastHit hit;
					// data must be a screen-space Vector2. The point is moved 5 units back on z,
					// and the ray is cast along +z against the NGUI layer only.
					Vector3 _location = UIController.camera_nui.ScreenToWorldPoint((Vector2)data);
					_location.z-=5f;
					
					if (Physics.Raycast(_location, Vector3.forward, out hit, float.PositiveInfinity,1 << LayerMask.NameToLayer("NGUI")))
					{
						//ADD VIP TO POSSESSED BY CLICK
						if (hit.collider != null)
						{
							// For a locked sprite, the officer code is the text before the first
							// underscore, so "abc_Locked" gives "abc". Nothing happens while
							// PopUp.g_PopupExists is true.
							if (hit.collider.name.Contains("_Locked"))
							{
								Debug.Log(PopUp.g_PopupExists);
								if (!PopUp.g_PopupExists)
								{
									m_SelectedOfficerInfo = m_VipsInRoom.Find(x => x.code == hit.collider.name.Split('_')[0]);
								
									// A purchasable VIP opens the locked info screen. Any other
									// VIP shows the coming-soon popup with its lockedVIPMessage.
									if (m_SelectedOfficerInfo.isPurchasable)
									{
										SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1f,false,1,-1);
										SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1f,false,1,-1);
										m_bIsFromVipArrows = false;
										ShowAvatarLockedInfoScreen();
									}
									else
									{
										Hashtable _ht = new Hashtable();

										_ht.Add ("OfficerId", m_SelectedOfficerInfo.code);
										_ht.Add ("OfficerName", m_SelectedOfficerInfo.label);
										_ht.Add ("LockedMessage", m_SelectedOfficerInfo.lockedVIPMessage);

										EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COMINSOON_POPUP,_ht);
									}
								}
							}
							//VIPS Requirements
							else if (hit.collider.name.StartsWith ("o"))
							{
								// A name starting with "o" is treated as an unlocked VIP sprite.
								// The owned list is matched against trimmed codes and the last
								// match wins; with no match, m_SelectedOfficerInfo keeps its
								// previous value. A VIP with an introductoryChallenge opens the
								// owned screen, and one without shows the popup with
								// unlockedVIPMessage.
								for (int i = 0 ; i < CharacterControl.SharedInstance().m_pszOwnedVIPList.Count ; i++)
								{
									if (CharacterControl.SharedInstance ().m_pszOwnedVIPList[i].GetOfficerInfo().code.Trim() == hit.collider.name)
									{
										m_SelectedOfficerInfo = CharacterControl.SharedInstance().m_pszOwnedVIPList[i].GetOfficerInfo();
									}
								}
								//CHECK THE OFFICER, WITH CODE, HAS IT'S CHALLENGE
								if (m_SelectedOfficerInfo.introductoryChallenge != null)
								{
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Display_Initialization, 1f,false,1,-1);
									SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Open, 1f,false,1,-1);
									m_bIsFromVipArrows = false;
									ShowAvatarPurchasedInfoScreen();
								}
								else
								{
									Hashtable _ht = new Hashtable();
									
									_ht.Add ("OfficerId", m_SelectedOfficerInfo.code);
									_ht.Add ("OfficerName", m_SelectedOfficerInfo.label);
									_ht.Add ("LockedMessage", m_SelectedOfficerInfo.unlockedVIPMessage);
									
									EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_COMINSOON_POPUP,_ht);
								}
							}
						}
					}
					break;
				
				// Steps back one place, wrapping below zero to the last index, and skips VIPs that
				// are not purchasable. For example, with 4 entries and index 0 selected it goes to
				// 3, or to 2 if index 3 is not purchasable. If the selection is not in the list,
				// IndexOf gives -1 and the result starts from the last index.
				case EventId.EVENT_VIPINFO_LEFTARROW_CLICK:
					m_bIsFromVipArrows = true;
					int _index = m_VipsInRoom.IndexOf (m_SelectedOfficerInfo);
					_index -- ;
					
					if (_index < 0)
					{
						_index = m_VipsInRoom.Count - 1;
					}
					
					while (!m_VipsInRoom [_index].isPurchasable)
					{
						_index -- ;
						if (_index < 0)
						{
							_index = m_VipsInRoom.Count - 1;
						}
					}
					
					m_SelectedOfficerInfo = m_VipsInRoom [_index];
				
					// A VIP not found in the owned list gets the locked screen, and an owned one
					// gets the purchased screen.
					if (CharacterControl.SharedInstance().m_pszOwnedVIPList.Find(x => x.GetOfficerInfo() == m_SelectedOfficerInfo ) == null)
					{
						ShowAvatarLockedInfoScreen();
					}
					else
					{
						ShowAvatarPurchasedInfoScreen();
					}
					
					break;
					
				// Mirrors the left arrow: it steps forward, wraps past the end to 0 and skips VIPs
				// that are not purchasable. If the selection is missing, IndexOf gives -1 and the
				// result starts from index 0.
				case EventId.EVENT_VIPINFO_RIGHTARROW_CLICK:
					m_bIsFromVipArrows = true;
					int _index2 = m_VipsInRoom.IndexOf (m_SelectedOfficerInfo);
					
					_index2 ++;
					
					if (_index2 > m_VipsInRoom.Count - 1)
					{
						_index2 = 0;
					}
					while (!m_VipsInRoom [_index2].isPurchasable)
					{
						_index2 ++;
						if (_index2 > m_VipsInRoom.Count - 1)
						{
							_index2 = 0;
						}
					}
					m_SelectedOfficerInfo = m_VipsInRoom [_index2];
					
					if (CharacterControl.SharedInstance().m_pszOwnedVIPList.Find(x => x.GetOfficerInfo() == m_SelectedOfficerInfo ) == null)
					{
						ShowAvatarLockedInfoScreen();
					}
					else
					{
						ShowAvatarPurchasedInfoScreen();
					}
					
					break;

					
				// Picks one of three flows. An unowned VIP is offered for purchase. An owned VIP
				// with an unfinished story starts that story when there is no away mission. A
				// finished VIP is offered for hire during an away mission. Any other case does
				// nothing.
				case EventId.EVENT_VIP_SELECT_CLICKED:
					if (m_SelectedOfficerInfo != null)
					{
						bool _bIsOwned = false;
						bool _bIsVipStoryComplete = false;
						Avatar _avatar = null;
						
						for(int i = 0; i < CharacterControl.SharedInstance().m_pszOwnedVIPList.Count; i++)
						{
							if (CharacterControl.SharedInstance().m_pszOwnedVIPList[i].GetOfficerInfo() == m_SelectedOfficerInfo)
							{
								_bIsOwned = true;
								_avatar = CharacterControl.SharedInstance().m_pszOwnedVIPList[i];
								_bIsVipStoryComplete = _avatar.GetIsVIPStoryComplete();
								break;
							}
						}
						
						// Purchase flow. If the balance covers cost.badges, the tap listener is
						// removed and a confirmation popup opens. Otherwise an error sound plays
						// and the insufficient-dilithium popup opens.
						if (!_bIsOwned)
						{
							if (!UIController.GetSharedInstance().isDilithiumUsageOn)
							{
								UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
								return;
							}
							PopUp _popupMain = UIController.GetSharedInstance().GetPopupSharedInstance();
							UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().m_ptrPopupMenu, true);
							_popupMain.m_ptrGameObject  = UIController.GetSharedInstance().ptrUIGameObject;
							_popupMain.Init();

							if (HUDdisplay.g_iDilithium >= m_SelectedOfficerInfo.cost.badges)
							{
								EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
								_popupMain.CreateVipPurchasePopUp("CONFIRMATION", "Do you want to beam aboard VIP for " + m_SelectedOfficerInfo.cost.badges +" Dilithium?");
							}
							else
							{
								SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_NoDilithiumErrorSound, 1f,false,1,-1);
								_popupMain.CreateLessDilithiumPopUpForOfficers(Const.INSUFFICIENT_DILITHIUM, "Please purchase more Dilithium to unlock this VIP.");
							}
						}
						//ACTION FOR NEW OFFICER
						else if (AwayMissionControl.SharedInstance().GetCurrentAwayMission () == null && _bIsOwned && !_bIsVipStoryComplete)
						{
							// The story starts only when the VIP has a challenge and it is not
							// already running. Setting the running flag keeps a second click from
							// starting it again.
							if (_avatar.GetOfficerInfo().introductoryChallenge != null && !_avatar.GetIsVIPStoryRunning())
							{
								OfficerStoryControl.SharedInstance().StartOfficerStory(_avatar.GetOfficerInfo().introductoryChallenge,null,null);
								_avatar.SetIsVIPStoryRunning(true);
							}
						}
						//ACTION FOR HIRING
						else if (_bIsVipStoryComplete && AwayMissionControl.SharedInstance().GetCurrentAwayMission () != null)
						{
							// On the hire path the restricted popup returns early, as on the unlock
							// path, so the balance check and the hire or insufficient popup do not run.
							if (!UIController.GetSharedInstance().isDilithiumUsageOn)
							{
								UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
								return;
							}
							// On the hire path, the tap listener is removed before the balance
							// check, so both popups stop room taps. The price here is
							// cheat.badges, not cost.badges.
							EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this );
							PopUp _popupMain = UIController.GetSharedInstance().GetPopupSharedInstance();
							_popupMain.m_ptrGameObject  = UIController.GetSharedInstance().ptrUIGameObject;
							_popupMain.Init();
							
							if (HUDdisplay.g_iDilithium >= m_SelectedOfficerInfo.cheat.badges)
							{
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);
								UIController.GetSharedInstance().SetPanel(UIController.GetSharedInstance().m_ptrPopupMenu, true);
								_popupMain.CreateVipHirePopUp("CONFIRMATION", "Do you want to hire VIP for " + m_SelectedOfficerInfo.cheat.badges +" Dilithium?");
							}
							else
							{
								SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_NoDilithiumErrorSound, 1f,false,1,-1);
								_popupMain.CreateLessDilithiumPopUpForOfficers(Const.INSUFFICIENT_DILITHIUM, "Please purchase more Dilithium to hire this VIP.");
							}
							
						}
					}
					break;
				
				// Runs after a confirmed purchase. It adds the tap listener back after 0.5
				// seconds, returns the UI to the room, swaps the sprites, creates the owned avatar
				// and charges the cost. It then records the VIP in CharacterControl and
				// SessionManager and logs analytics.
				case EventId.EVENT_VIP_PURCHASED:
					if (m_SelectedOfficerInfo != null)
					{				
						Invoke ("RegisterTap",0.5f);
						UIController.GetSharedInstance().SetState(currentRoom);
						
						m_ptrSprites.transform.FindChild (m_SelectedOfficerInfo.code + "_Locked").gameObject.SetActive (false);
						m_ptrSprites.transform.FindChild (m_SelectedOfficerInfo.code).gameObject.SetActive (true);
						
						Avatar _avatar = CharacterControl.SharedInstance().InitAvatar("oc110-" + m_SelectedOfficerInfo.code,false);
						
						// The fresh OfficerInfo goes in at the old entry's index, so arrow order
						// and neighbours stay the same.
						int _currentInVip = m_VipsInRoom.IndexOf(m_SelectedOfficerInfo);
						m_VipsInRoom.RemoveAt (_currentInVip);
						m_VipsInRoom.Insert (_currentInVip, _avatar.GetOfficerInfo ());
						
						m_SelectedOfficerInfo = _avatar.GetOfficerInfo();
						Cost newCost = m_SelectedOfficerInfo.cost;
						// The cost is read after m_SelectedOfficerInfo has been replaced, so it
						// comes from the new avatar's OfficerInfo.
						HUDdisplay.g_iDilithium -= newCost.badges;
						SessionManager.SharedInstance().UpdateHUDDetailsKey();
						
						_avatar.SetVIP(true);
						
						CharacterControl.SharedInstance().m_pszOwnedVIPList.Add (_avatar);
						SessionManager.SharedInstance ().AddOwnedVip (_avatar);
						SessionManager.SharedInstance ().AddInIntroMissionVIPsOfficers(_avatar);

						// ANALYTICS
						Hashtable analyticsTable = new Hashtable();
						analyticsTable.Add("Officer_name", _avatar.GetOfficerInfo().label);
						analyticsTable.Add("Officer_type",_avatar.GetOfficerInfo().officerClass.ToString());
						analyticsTable.Add("Officer_code",_avatar.GetOfficerInfo().code);
						analyticsTable.Add("Category", _avatar.GetOfficerInfo().categoryCode);
						analyticsTable.Add("DilithiumCost", newCost.badges.ToString());
						analyticsTable.Add("Current_level",HUDdisplay.g_icurrentLevel.ToString());
						Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "VIP Purchase", analyticsTable);
	
						// A linkedVip starting with "oc110" is unlocked in the same purchase. The
						// room entry is found by comparing categoryCode + "-" + code with it, so
						// categoryCode "oc110" and code "v2" match "oc110-v2".
						if (m_SelectedOfficerInfo.linkedVip.StartsWith ("oc110"))
						{
							Avatar _avatarLinked = CharacterControl.SharedInstance().InitAvatar(m_SelectedOfficerInfo.linkedVip,false);
							
							m_ptrSprites.transform.FindChild (_avatarLinked.GetOfficerInfo().code + "_Locked").gameObject.SetActive (false);
							m_ptrSprites.transform.FindChild (_avatarLinked.GetOfficerInfo().code).gameObject.SetActive (true);

							int _linkedInVip = m_VipsInRoom.FindIndex(x => x.categoryCode + "-" + x.code == m_SelectedOfficerInfo.linkedVip);
							m_VipsInRoom.RemoveAt (_linkedInVip);
							m_VipsInRoom.Insert (_linkedInVip, _avatarLinked.GetOfficerInfo ());
							
							_avatarLinked.SetVIP(true);
							// The linked VIP is marked story-complete and added to
							// SessionManager's unlocked list as well as the owned lists, with no
							// charge of its own.
							_avatarLinked.SetIsVIPStoryComplete(true);
							CharacterControl.SharedInstance().m_pszOwnedVIPList.Add (_avatarLinked);
							SessionManager.SharedInstance ().AddOwnedVip (_avatarLinked);
							SessionManager.SharedInstance ().AddUnlockedVip (_avatarLinked);
						}

					}
					break;
				
				// Runs after a confirmed hire. It adds the tap listener back after a delay, moves
				// to the away mission selection screen and sets the matching owned avatar as the
				// guest star on the first AwayMissionCharacterSelect found.
				case EventId.EVENT_VIP_HIRE:
					if (m_SelectedOfficerInfo != null)
					{
						Invoke ("RegisterTap",0.5f);
						UIController.GetSharedInstance().SetState(UIController.EUIState.AwayMissionCharacterSelectionScreen);
						for(int i = 0; i < CharacterControl.SharedInstance().m_pszOwnedVIPList.Count; i++)
						{
							if (CharacterControl.SharedInstance().m_pszOwnedVIPList[i].GetOfficerInfo() == m_SelectedOfficerInfo)
							{
								FindObjectOfType <AwayMissionCharacterSelect >().SetGuestStar (CharacterControl.SharedInstance().m_pszOwnedVIPList[i]);
								break;
							}
						}
					}
					break;

				// Clears the blinking text, then shows the cost again. An unowned VIP shows its
				// purchase cost, an owned VIP with a finished story shows its cheat cost, and an
				// owned VIP with an unfinished story shows nothing.
				case EventId.EVENT_VIP_UNLOCKED_COST_CHECK_FOR_BLINK:
					TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);

					if (CharacterControl.SharedInstance ().m_pszOwnedVIPList.Find(x => x.GetOfficerInfo() == m_SelectedOfficerInfo ) == null)
					{
						HUDdisplay.GetSharedInstance().displayHudCostDetails(m_SelectedOfficerInfo.cost, m_ptrInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").transform);
					}
					else
					{
						Avatar _avatar = CharacterControl.SharedInstance().m_pszOwnedVIPList.Find(x => x.GetOfficerInfo() == m_SelectedOfficerInfo );

						if (_avatar.GetIsVIPStoryComplete())
						{
							HUDdisplay.GetSharedInstance().displayHudCostDetails(m_SelectedOfficerInfo.cheat, m_ptrInfoPanel.transform.FindChild ("CharacterVIPInfoScreen_Bottom/CIBCost_Panel").transform);

						}
					}

					break;
			}
		}
	}
	#endregion
}
