/*
 * Builds and drives the officer detail panel in two modes: browsing officers that can still be
 * recruited, or inspecting one sick officer. The constructor picks the mode, and both
 * SetOfficersInfo and SetSickOfficerInfo fill the same centre, left and bottom panel widgets from
 * an Avatar: labels, stat bars, the price or heal cost, and a 3D avatar placed in the left panel.
 * The static recruit list and the static avatar outlive any one panel, so HealOfficer and later
 * panel instances see the last state. Arrow clicks, purchase and heal confirmations and exits
 * reach the panel through the shared EventHandler, and Destroy only removes those listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class RecruitPanelInfo :IEventListener
{
	#region labels

	/// <summary>
	/// Widget references are looked up again on every Set call, so these fields only hold the most
	/// recent lookup.
	/// </summary>
	private UILabel lbl_rank;
	private UILabel lbl_CombatNumeric;
	private UILabel lbl_DiplomacyNumeric;
	private UILabel lbl_ScienceNumeric;
	private UILabel lbl_EngineeringNumeric;
	private UILabel lbl_TraitTwo;
	private UILabel lbl_TraitOne;
	private UILabel lbl_TraitThree;
	private UILabel lbl_TraitFour;
	private UILabel lbl_CharacterName;
	private UILabel lbl_Gender;
	private UILabel lbl_AvatarDilithium;
	private UILabel lbl_AvatarHeals;
	/// <summary>
	/// Kept hidden; its local position and scale only serve as the anchor for placing the 3D
	/// avatar.
	/// </summary>
	private UISprite m_DefaultAvatar;
	/// <summary>
	/// Static, so the avatar shown by the last panel stays reachable from the static HealOfficer
	/// and from later instances.
	/// </summary>
	private static Avatar avatar ;
	private EOfficerRank rank;
	private GameObject m_ptrLeftarrow;
	private GameObject m_ptrRightarrow;
	/// <summary>
	/// Position in lst_RecruitOfficers of the officer on display; the arrow handlers wrap it around
	/// at both ends.
	/// </summary>
	private int m_irecruitOfficersIndex ;
	private GameObject m_LockScreen;
	/// <summary>
	/// Static cache of recruitable officer codes; it is built once, and entries removed on purchase
	/// stay removed for later panels.
	/// </summary>
	public static List<string> lst_RecruitOfficers;
	/// <summary>
	/// the progress bars
	/// </summary>
	private UISprite diplomacyBar;
	private UISprite combatBar;
	private UISprite scienceBar;
	private UISprite engineeringBar;

	private Transform m_ptrcenterPanel;
	private Transform m_ptrleftPanel;
	private Transform m_ptrBottomPanel;
	/// <summary>
	/// Set only when the constructor receives an avatar; Update does nothing unless this is true.
	/// </summary>
	private bool isSickInfoScreen=false;
	#endregion

	/// <summary>
	/// Passing an avatar opens the sick officer view for it; passing null opens the recruit browser
	/// over the cached or freshly built officer list.
	/// </summary>
	public RecruitPanelInfo (Transform centerPanel, Transform leftPanel,  Transform bottomPanel,Avatar _avatar=null)
    {
        

		#region initialisation
        m_ptrcenterPanel = centerPanel;
        m_ptrleftPanel = leftPanel;
        m_ptrBottomPanel = bottomPanel;
        m_DefaultAvatar = m_ptrleftPanel.FindChild("Avatar_01").GetComponent<UISprite>();
        m_LockScreen = m_ptrleftPanel.FindChild("LockScreen").gameObject;
        m_LockScreen.SetActive(false);
        m_DefaultAvatar.enabled = false;
        // Listeners are added before the early returns below, so even a panel that shows no
        // officer is registered for events.
        RegisterEvents();
		m_irecruitOfficersIndex = 0;
		bool isRightLeftArrowsEnabled=false;
		// A list that was built earlier and has since been emptied by purchases goes straight to
		// the no-officers panel without rescanning the entity data.
		if (_avatar == null && lst_RecruitOfficers != null && lst_RecruitOfficers.Count == 0) {
			EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_NOOFFICERS_PANEL);
			return;
		}
 
        if (_avatar == null)
        {
			// The list is only built when it has never been built; a non-null list, even a stale
			// one, is reused as is.
			if (lst_RecruitOfficers == null) {
				lst_RecruitOfficers = new List<string>();
				// Each key of the "oc110" group's entities is a suffix; prefixing it with "oc110-"
				// gives the code used both for the lookup and for the list entry.
				Hashtable ht = MainDriver.g_hashEntityGroups ["oc110"] as Hashtable;
				Hashtable entities = ht ["entities"] as Hashtable;
				foreach(string prefix in entities.Keys)
				{
					Hashtable offierData = HashTableRetrieval.GetHashTableFromStringCode ("oc110-" + prefix);
					// Officers unlocked as rewards are never offered here.
					if (offierData ["unlocktype"].ToString () != "Reward")
                    {
						// The price is the "cost" table inside the first element of the officer's
						// "cost" array.
						Cost cost = new Cost( ((offierData["cost"] as ArrayList)[0] as Hashtable)["cost"] as Hashtable);
						// Only officers with a nonzero cost and no associated room pass; an
						// officer already bought in this session is then skipped as well.
						if (cost != Cost.zero && !offierData.ContainsKey("associatedRoom"))
						{
							if(!SessionManager.SharedInstance().GetIsOfficerPurchased(prefix))
							{
								// The order follows the Hashtable's key enumeration, so the list
								// is not sorted in any set way.
								lst_RecruitOfficers.Add("oc110-" +prefix);
							}
						}
					}
				}
			}
			// Browsing arrows only make sense with at least two candidates; with a single officer
			// they stay hidden.
			if (lst_RecruitOfficers.Count > 1)
			{
				isRightLeftArrowsEnabled = true;
			}
			// The filter above can leave the list empty, in which case the no-officers event fires
			// and no avatar is built.
			if (lst_RecruitOfficers != null && lst_RecruitOfficers.Count == 0) {
				EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_NOOFFICERS_PANEL);
				return;
			}
			// Always starts at index 0; the avatar is created for preview and stored in the static
			// field that SetOfficersInfo reads.
			avatar = CharacterControl.SharedInstance ().InitAvatar (lst_RecruitOfficers [m_irecruitOfficersIndex],false);
			SetOfficersInfo (m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, isRightLeftArrowsEnabled);
        }
        else
        {
            isSickInfoScreen = true;
			SetSickOfficerInfo (m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, _avatar);
        }
       
	
		#region shade lngear for the colours
		// These fixed tints repeat the ones the Set methods already apply, and they are skipped on
		// either early return above.
		leftPanel.transform.FindChild ("OfficerInfoShape_02").GetComponent<UISprite> ().color = new Color32 (163, 79, 136, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_04").GetComponent<UISprite> ().color = new Color32 (163, 79, 179, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_03").GetComponent<UISprite> ().color = new Color32 (210, 145, 172, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_01").GetComponent<UISprite> ().color = new Color32 (222,161,194,255);
		#endregion

		#endregion
	}//Ctr

	#region methods

	/// <summary>
	/// Fills every widget from the given sick avatar instead of the static one, with the browse
	/// arrows hidden; the 3D view is a clone, so the original avatar object stays where it is.
	/// </summary>
	public void SetSickOfficerInfo(Transform centerPanel, Transform leftPanel, Transform bottomPanel,Avatar _avatar)
	{
		//if new avatar chars
		if (leftPanel.transform.FindChild ("AvatarImage") != null)
						GameObject.Destroy (leftPanel.transform.FindChild ("AvatarImage").gameObject);
		
		m_ptrLeftarrow = leftPanel.transform.FindChild ("RecruitArrows/OfficerInfoShape_05").gameObject;
		m_ptrRightarrow = leftPanel.transform.FindChild ("RecruitArrows/OfficerInfoShape_06").gameObject;
		m_ptrLeftarrow.gameObject.SetActive (false);
		m_ptrRightarrow.gameObject.SetActive (false);
		
		lbl_rank = centerPanel.transform.FindChild ("Text_Captain").GetComponent<UILabel> ();
		lbl_rank.text = _avatar.GetOfficerRankString();

		lbl_CombatNumeric = centerPanel.transform.FindChild ("Text_Combat/Numeric_42").GetComponent<UILabel> ();
		lbl_CombatNumeric.text = _avatar.GetOfficerInfo().Combat.ToString();

		lbl_DiplomacyNumeric = centerPanel.transform.FindChild ("Text_Diplomacy/Numeric_48").GetComponent<UILabel> ();
		lbl_DiplomacyNumeric.text = _avatar.GetOfficerInfo().Diplomacy.ToString();

		lbl_ScienceNumeric = centerPanel.transform.FindChild ("Text_Science/Numeric_25").GetComponent<UILabel> ();
		lbl_ScienceNumeric.text = _avatar.GetOfficerInfo().Science.ToString();

		lbl_EngineeringNumeric = centerPanel.transform.FindChild ("Text_Engineering/Numeric_27").GetComponent<UILabel> ();
		lbl_EngineeringNumeric.text = _avatar.GetOfficerInfo().Engineering.ToString();

		lbl_CharacterName = leftPanel.transform.FindChild ("Text_CharacterName").GetComponent<UILabel> ();
		lbl_CharacterName.text = _avatar.GetAvatarGameObject ().name;

		lbl_Gender = centerPanel.transform.FindChild ("Text_HumanMale").GetComponent<UILabel> ();
        lbl_Gender.text = _avatar.GetOfficerInfo().race + " " + _avatar.GetOfficerInfo().genderString;
        // Only these three generation codes get a suffix appended after race and gender; any other
        // code leaves the text as race and gender alone.
        if (_avatar.GetOfficerInfo().officerGeneration == "o882")
        {
            lbl_Gender.text += " (TOS)";
        }
        else if (_avatar.GetOfficerInfo().officerGeneration == "o932")
        {
            lbl_Gender.text += " (TNG)";
        }
        else if (_avatar.GetOfficerInfo().officerGeneration == "o1826")
        {
            lbl_Gender.text += " (WOK)";
        }

        lbl_TraitOne = centerPanel.transform.FindChild("Text_Relaxed").GetComponent<UILabel>();
        // Indexes the first trait without a count check, so the avatar must have at least one
        // trait; traits two to four fall back to an empty label.
        lbl_TraitOne.text = _avatar.GetOfficerInfo().officerTraits[0].label + ":" + _avatar.GetOfficerInfo().officerTraits[0].traitDescription;

        lbl_TraitTwo = centerPanel.transform.FindChild("Text_Imposing").GetComponent<UILabel>();
        if (_avatar.GetOfficerInfo().officerTraits.Count >= 2)
        {
            lbl_TraitTwo.text = _avatar.GetOfficerInfo().officerTraits[1].label + ":" + _avatar.GetOfficerInfo().officerTraits[1].traitDescription;
        }
        else
        {
            lbl_TraitTwo.text = string.Empty;
        }

        lbl_TraitThree = centerPanel.transform.FindChild("Text_Third").GetComponent<UILabel>();
        if (_avatar.GetOfficerInfo().officerTraits.Count >= 3)
        {
            lbl_TraitThree.text = _avatar.GetOfficerInfo().officerTraits[2].label + ":" + _avatar.GetOfficerInfo().officerTraits[2].traitDescription;
        }
        else
        {
            lbl_TraitThree.text = string.Empty;
        }

        lbl_TraitFour = centerPanel.transform.FindChild("Text_Fourth").GetComponent<UILabel>();
        if (_avatar.GetOfficerInfo().officerTraits.Count >= 4)
        {
            lbl_TraitFour.text = _avatar.GetOfficerInfo().officerTraits[3].label + ":" + _avatar.GetOfficerInfo().officerTraits[3].traitDescription;
        }
        else
        {
            lbl_TraitFour.text = string.Empty;
        }
        #region bottom Panel

		#region heals panel

		lbl_AvatarHeals = bottomPanel.FindChild ("CIBTrain_Pannel/Text_Train").GetComponent<UILabel> ();

		// Stays 0 when there is no heal timer; in that case the heals label also keeps whatever
		// text it had.
		int requiredDilithium = 0; 
		if (_avatar != null && _avatar.m_ptrOfficerHealtimer != null)
		{
			// The cost is derived from the remaining heal time in whole seconds, cast from the
			// timer's value, so less time left normally means a lower price.
			requiredDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)_avatar.m_ptrOfficerHealtimer.GetTimeRemaining (),Const.k_Dilithium_Type.kInjuredOfficer);
			lbl_AvatarHeals.text="HEALS IN "+_avatar.m_ptrOfficerHealtimer.GetFormattedTimeRemaining().formattedTime;
		}

		#endregion

		#region heals dilithium pannel

		lbl_AvatarDilithium = bottomPanel.FindChild ("CIBDilithium_Pannel/Text_Assign").GetComponent<UILabel> ();
		lbl_AvatarDilithium.text = requiredDilithium+" DILITHIUM ";

		#endregion


		#endregion

		#region progress bar

		diplomacyBar = centerPanel.FindChild ("Text_Diplomacy/DiplomacyBar_Color").GetComponent<UISprite> ();
		// Stats are scaled against 300, so a Diplomacy of 150 fills half the bar and 300 fills it
		// completely.
		diplomacyBar.fillAmount = _avatar.GetOfficerInfo().Diplomacy / 300f;
		
		combatBar = centerPanel.FindChild ("Text_Combat/CombatBar_Color").GetComponent<UISprite> ();
		combatBar.fillAmount = _avatar.GetOfficerInfo().Combat / 300f;
		
		scienceBar = centerPanel.FindChild ("Text_Science/ScienceBar_Color").GetComponent<UISprite> ();
		scienceBar.fillAmount = _avatar.GetOfficerInfo().Science / 300f;
		
		engineeringBar = centerPanel.FindChild ("Text_Engineering/EngineeringBar_Color").GetComponent<UISprite> ();
		engineeringBar.fillAmount = _avatar.GetOfficerInfo().Engineering / 300f;

		#endregion

		#region shade lngear for the colours
		leftPanel.transform.FindChild ("OfficerInfoShape_02").GetComponent<UISprite> ().color = new Color32 (163, 79, 136, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_04").GetComponent<UISprite> ().color = new Color32 (163, 79, 179, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_03").GetComponent<UISprite> ().color = new Color32 (210, 145, 172, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_01").GetComponent<UISprite> ().color = new Color32 (222,161,194,255);
		#endregion
			//place and arrange the captain avatar
		if (_avatar != null)
		{
			// From here on the static avatar is the sick officer, which HealOfficer and Update
			// then act on.
			avatar=_avatar;
				_avatar.SaveStateToHolder ();
				// The layer is switched to NGUI before cloning so that the clone inherits that
				// layer and renders with the UI.
				_avatar.ChangeAvatarLayer (_avatar.GetAvatarGameObject ().transform, LayerMask.NameToLayer ("NGUI"));
				_avatar.SetState (E_AVATAR_STATES.STATE_INACTIVE);
				// A copy is shown rather than the avatar itself, leaving the original object where
				// it already is in the scene.
				avatarStatic = UnityEngine.GameObject.Instantiate(_avatar.GetAvatarGameObject()) as GameObject;
				avatarStatic.name = "AvatarImage";
				avatarStatic.SetActive (true);
				// The clone loses its collider so it cannot take clicks meant for the panel.
				GameObject.Destroy (avatarStatic.collider);
				Vector3 toSet = m_DefaultAvatar.transform.localPosition;
				// A z of -50 places the avatar in front of the panel sprites at the default
				// sprite's x and y.
				toSet.z = -50;
				avatarStatic.transform.parent = leftPanel;
				avatarStatic.transform.localPosition=toSet;
				avatarStatic.transform.localScale=new Vector3(6,6,6);
			
				// Undoes the state change saved above on the original avatar, now that the clone
				// has been taken.
				_avatar.RestoreToPreviousState ();
				 
			}
		
		}

	/// <summary>
	/// Renders the static avatar, so callers must set that field first; unlike the sick view it
	/// reparents the real avatar object into the left panel.
	/// </summary>
	public void SetOfficersInfo(Transform centerPanel, Transform leftPanel, Transform bottomPanel, bool enableArrow, bool isSickOfficer=false)
	{
        //if new avatar chars
        if (leftPanel.transform.FindChild("AvatarImage") != null)
            GameObject.Destroy(leftPanel.transform.FindChild("AvatarImage").gameObject);

        m_ptrLeftarrow = leftPanel.transform.FindChild("RecruitArrows/OfficerInfoShape_05").gameObject;
        m_ptrRightarrow = leftPanel.transform.FindChild("RecruitArrows/OfficerInfoShape_06").gameObject;

        // Arrows show only when the caller asks; the browse handlers always pass true.
        if(!enableArrow)
        {
			m_ptrLeftarrow.gameObject.SetActive(false);
        	m_ptrRightarrow.gameObject.SetActive(false);
        }
		else
		{
			m_ptrLeftarrow.gameObject.SetActive(true);
        	m_ptrRightarrow.gameObject.SetActive(true);
		}

        

		lbl_rank = centerPanel.transform.FindChild ("Text_Captain").GetComponent<UILabel> ();
		// Throws if the static avatar is null, so this must not run before an avatar has been
		// created.
		lbl_rank.text = avatar.GetOfficerRankString ();
 
	

		lbl_CombatNumeric = centerPanel.transform.FindChild ("Text_Combat/Numeric_42").GetComponent<UILabel> ();
		lbl_CombatNumeric.text = avatar.GetOfficerInfo().Combat.ToString();

		lbl_DiplomacyNumeric = centerPanel.transform.FindChild ("Text_Diplomacy/Numeric_48").GetComponent<UILabel> ();
		lbl_DiplomacyNumeric.text = avatar.GetOfficerInfo().Diplomacy.ToString();

		lbl_ScienceNumeric = centerPanel.transform.FindChild ("Text_Science/Numeric_25").GetComponent<UILabel> ();
		lbl_ScienceNumeric.text = avatar.GetOfficerInfo().Science.ToString();

		lbl_EngineeringNumeric = centerPanel.transform.FindChild ("Text_Engineering/Numeric_27").GetComponent<UILabel> ();
		lbl_EngineeringNumeric.text = avatar.GetOfficerInfo().Engineering.ToString();

		lbl_CharacterName = leftPanel.transform.FindChild ("Text_CharacterName").GetComponent<UILabel> ();
		lbl_CharacterName.text = avatar.GetAvatarGameObject ().name;

		lbl_Gender = centerPanel.transform.FindChild ("Text_HumanMale").GetComponent<UILabel> ();
        lbl_Gender.text = avatar.GetOfficerInfo().race + " " + avatar.GetOfficerInfo().genderString;
        if (avatar.GetOfficerInfo().officerGeneration == "o882")
        {
            lbl_Gender.text += " (TOS)";
        }
        else if (avatar.GetOfficerInfo().officerGeneration == "o932")
        {
            lbl_Gender.text += " (TNG)";
        }
        else if (avatar.GetOfficerInfo().officerGeneration == "o1826")
        {
            lbl_Gender.text += " (WOK)";
        }

        lbl_TraitOne = centerPanel.transform.FindChild("Text_Relaxed").GetComponent<UILabel>();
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

        lbl_TraitFour = centerPanel.transform.FindChild("Text_Fourth").GetComponent<UILabel>();
        if (avatar.GetOfficerInfo().officerTraits.Count >= 4)
        {
            lbl_TraitFour.text = avatar.GetOfficerInfo().officerTraits[3].label + ":" + avatar.GetOfficerInfo().officerTraits[3].traitDescription;
        }
        else
        {
            lbl_TraitFour.text = string.Empty;
        }
        #region bottom Panel
		// In recruit mode the bottom button is a purchase button; the sick branch reuses the same
		// button for the heal cost.
		if (!isSickOfficer)
		{
			//CIBDilithium_Pannel implies that we give recruit the officer
			lbl_AvatarDilithium = bottomPanel.FindChild ("CIBDilithium_Pannel/Text_Assign").GetComponent<UILabel> ();
			// Example: at level 5, an officer with startLevel 8 shows "UNLOCKS AT\nLEVEL 8", the
			// lock screen comes up and the purchase button stops taking input.
			if(HUDdisplay.g_icurrentLevel<avatar.GetOfficerInfo().startLevel)
			{
				lbl_AvatarDilithium.text = "UNLOCKS AT\nLEVEL "+avatar.GetOfficerInfo().startLevel;
				bottomPanel.FindChild ("CIBDilithium_Pannel").GetComponent<BoxCollider> ().enabled=false;
				m_LockScreen.SetActive(true);
				m_LockScreen.transform.FindChild("LevelText").GetComponent<UILabel>().text = "LEVEL "+avatar.GetOfficerInfo().startLevel;
				bottomPanel.FindChild ("CIBDilithium_Pannel").GetComponent<UIButton> ().enabled = false;
			}
			else
			{
				// The price shown is the officer's badges cost, the same value the purchase
				// confirmation checks and charges.
				int requiredDilithium = avatar.GetOfficerInfo().cost.badges;
				lbl_AvatarDilithium.text = requiredDilithium + " DILITHIUM ";
				// Both the collider and the UIButton are switched back on, because a previously
				// viewed locked officer may have disabled them.
				bottomPanel.FindChild ("CIBDilithium_Pannel").GetComponent<BoxCollider> ().enabled=true;
				bottomPanel.FindChild ("CIBDilithium_Pannel").GetComponent<UIButton> ().enabled = true;
				m_LockScreen.SetActive(false);
			}
			
			#endregion
		}
		else
		{
			#region heals panel
			
			lbl_AvatarHeals = bottomPanel.FindChild ("CIBTrain_Pannel/Text_Train").GetComponent<UILabel> ();
			
			int requiredDilithium = 0; 
			// Same heal cost rule as in SetSickOfficerInfo: 0 when there is no timer, otherwise
			// derived from the remaining seconds.
			if (avatar != null && avatar.m_ptrOfficerHealtimer != null)
			{
				requiredDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)avatar.m_ptrOfficerHealtimer.GetTimeRemaining (),Const.k_Dilithium_Type.kInjuredOfficer);
				lbl_AvatarHeals.text="HEALS IN "+avatar.m_ptrOfficerHealtimer.GetFormattedTimeRemaining().formattedTime;
			}
			
			#endregion
			
			#region heals dilithium pannel
			
			lbl_AvatarDilithium = bottomPanel.FindChild ("CIBDilithium_Pannel/Text_Assign").GetComponent<UILabel> ();
		    lbl_AvatarDilithium.text = requiredDilithium+" DILITHIUM ";
			
			#endregion
		}
       #endregion

        #region progress bar

        diplomacyBar = centerPanel.FindChild("Text_Diplomacy/DiplomacyBar_Color").GetComponent<UISprite>();
        // Same 300 scale as the sick view, so 75 gives a quarter bar.
        diplomacyBar.fillAmount = avatar.GetOfficerInfo().Diplomacy / 300f;
        
        combatBar = centerPanel.FindChild("Text_Combat/CombatBar_Color").GetComponent<UISprite>();  
        combatBar.fillAmount = avatar.GetOfficerInfo().Combat / 300f;
       
        scienceBar = centerPanel.FindChild("Text_Science/ScienceBar_Color").GetComponent<UISprite>();
        scienceBar.fillAmount = avatar.GetOfficerInfo().Science / 300f;

        engineeringBar = centerPanel.FindChild("Text_Engineering/EngineeringBar_Color").GetComponent<UISprite>();
        engineeringBar.fillAmount = avatar.GetOfficerInfo().Engineering / 300f;

        #endregion

		#region shade lngear for the colours
		leftPanel.transform.FindChild ("OfficerInfoShape_02").GetComponent<UISprite> ().color = new Color32 (163, 79, 136, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_04").GetComponent<UISprite> ().color = new Color32 (163, 79, 179, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_03").GetComponent<UISprite> ().color = new Color32 (210, 145, 172, 255);
		leftPanel.transform.FindChild ("OfficerInfoShape_01").GetComponent<UISprite> ().color = new Color32 (222,161,194,255);
		#endregion
			//place and arrange the captain avatar
		if (avatar != null)
			{
				// Saves the avatar's state before it is moved into the UI, so a later
				// RestoreToPreviousState has something to return to.
				avatar.SaveStateToHolder ();
				avatar.GetAvatarGameObject ().transform.parent = leftPanel;
				Vector3 toSet = m_DefaultAvatar.transform.localPosition;
				toSet.z = -50;
				avatar.GetAvatarGameObject().transform.localPosition = toSet;
				// Scale is six times the hidden default sprite's scale, while the sick view clone
				// uses a fixed scale of 6.
				avatar.GetAvatarGameObject ().transform.localScale = m_DefaultAvatar.transform.localScale * 6;
				avatar.ChangeAvatarLayer (avatar.GetAvatarGameObject ().transform, LayerMask.NameToLayer ("NGUI"));
				avatar.GetAvatarGameObject().SetActive(true);
				// The preview is set inactive and its timer cleared so that it stays still inside
				// the panel.
				avatar.SetState (E_AVATAR_STATES.STATE_INACTIVE);
				avatar.ClearTimer();
			}
		
	}

	#region event handling integration
	
	
	//register all the events
	public void RegisterEvents()
	{
		// These seven events cover both modes; UnRegisterEvents removes exactly the same seven.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RECRUITPANEL_CLICKLEFT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RECRUITPANEL_CLICKRIGHT,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_RECRUIT,this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_RECRUIT_POPUP, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_HEAL_OFFICER, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICERSINFO_EXIT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKOFFICERS_INFO_EXIT, this);
	}
	
	//unregister all the events
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RECRUITPANEL_CLICKLEFT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RECRUITPANEL_CLICKRIGHT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_RECRUIT,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_RECRUIT_POPUP,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICERSINFO_EXIT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_HEAL_OFFICER, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKOFFICERS_INFO_EXIT, this);
	}
	
	#endregion

    /// <summary>
    /// Static; the last price checked by the heal or recruit confirmation handler, whichever ran
    /// most recently.
    /// </summary>
    private static int officerPurchaseCost = 0;

    public static int OfficerPurchaseCostValue()
    {
        return officerPurchaseCost;
    }

    /// <summary>
    /// Static, so it works on whatever avatar the last panel stored; with no avatar it does
    /// nothing, and it returns 0 in every case.
    /// </summary>
    public static int HealOfficer()
    {
        
        if (avatar != null)
        {
            if (avatar.m_ptrOfficerHealtimer != null)
            {
				#region analytics
				Hashtable temp = new Hashtable();
				temp.Add("Officer_code", avatar.GetOfficerInfo().code);
				temp.Add("Officer_name", avatar.GetOfficerInfo().label);
				temp.Add("Officer_type", avatar.GetOfficerInfo().officerClass.ToString());
				// Logs the price that the heal confirmation handler last stored, not one
				// recomputed here.
				temp.Add("Dilithiumcost", officerPurchaseCost.ToString());
				temp.Add("Current_level",HUDdisplay.g_icurrentLevel.ToString());
				Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officer_Heal_Speed_Up", temp);
				#endregion
                // Sets the heal timer's remaining time to the current point and then clears the
                // sick flag, whether or not there was a timer.
                avatar.m_ptrOfficerHealtimer.SetRemainingTimetoCurrent();
				
            }
            avatar.SetAvatarAsSick(false);
        }
        return 0;
    }
    /// <summary>
    /// The clone made by SetSickOfficerInfo; it is parented under the left panel and removed by
    /// name the next time a Set method runs.
    /// </summary>
    private GameObject avatarStatic;
	
	/// <summary>
	/// The confirmation popup from the last heal or recruit request; the recruit handler destroys
	/// it after a purchase.
	/// </summary>
	private PopUp popup;
    #region implementation functions
    //to handle all the events to be handle by this class
    public void Event_Handler_Callback(EventId type, System.Object data)
    {
        switch (type)
        {
            // Moves back one officer and wraps around: with three officers, a left click at index
            // 0 goes to index 2.
            case EventId.EVENT_RECRUITPANEL_CLICKLEFT:
                {


                    if (lst_RecruitOfficers != null && lst_RecruitOfficers.Count > 0)
                    {
                        if (m_irecruitOfficersIndex > 0)
                        {
                            m_irecruitOfficersIndex--;
                            // The old preview avatar is destroyed before the next one is built, so
                            // only one preview exists at a time.
                            if (avatar != null)
                                avatar.Destroy();
                            avatar = CharacterControl.SharedInstance().InitAvatar(lst_RecruitOfficers[m_irecruitOfficersIndex],false);
                            SetOfficersInfo(m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, true);
                        }
                        else
                        {
                            m_irecruitOfficersIndex = lst_RecruitOfficers.Count - 1;
                            if (avatar != null)
                                avatar.Destroy();
                            avatar = CharacterControl.SharedInstance().InitAvatar(lst_RecruitOfficers[m_irecruitOfficersIndex],false);
                            SetOfficersInfo(m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, true);
                        }
                    }
                }
                break;

            // Moves forward one officer and wraps around: with three officers, a right click at
            // index 2 goes back to index 0.
            case EventId.EVENT_RECRUITPANEL_CLICKRIGHT:
                {


                    if (lst_RecruitOfficers != null && lst_RecruitOfficers.Count > 0)
                    {
                        if (m_irecruitOfficersIndex < lst_RecruitOfficers.Count - 1)
                        {
                            m_irecruitOfficersIndex++;
                            if (avatar != null)
                                avatar.Destroy();
                            avatar = CharacterControl.SharedInstance().InitAvatar(lst_RecruitOfficers[m_irecruitOfficersIndex], false);
                            SetOfficersInfo(m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, true);
                        }
                        else
                        {
                            m_irecruitOfficersIndex = 0;
                            if (avatar != null)
                                avatar.Destroy();
                            avatar = CharacterControl.SharedInstance().InitAvatar(lst_RecruitOfficers[m_irecruitOfficersIndex], false);
                            SetOfficersInfo(m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, true);
                        }
                    }


                }
                break;

            case EventId.EVENT_OFFICER_HEAL_OFFICER:
                {
                    // When dilithium spending is switched off, only the restriction popup is shown
                    // and nothing else happens.
                    if (!UIController.GetSharedInstance().isDilithiumUsageOn)
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
                        return;
                    }
                    int requiredDilithium = 0;
                    // Reads the static avatar's timer without a null check on the avatar, so this
                    // event needs an avatar to be on show.
                    if (avatar.m_ptrOfficerHealtimer!=null)
                    {
                        requiredDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)avatar.m_ptrOfficerHealtimer.GetTimeRemaining(),Const.k_Dilithium_Type.kInjuredOfficer);
                    }
                    // Stored before the funds check, so the static price holds this value even
                    // when the player cannot afford it.
                    officerPurchaseCost = requiredDilithium;
                    if (!HUDdisplay.DilithiumAvailable(requiredDilithium))
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                        UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                        UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups((int)PopUpMessegeType.InSufficentDilithium,0);
                        return;
                    }
                    popup = UIController.GetSharedInstance().GetPopupSharedInstance();
                    popup.m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                    popup.Init();
                    // Confirming this popup is handled outside this class; HealOfficer is the
                    // static entry point that performs the heal.
                    popup.CreateOfficerSickPopup("HEAL CONFIRMATION", "Do you want to heal officer " + avatar.GetOfficerInfo().label.ToUpper() + " for " + requiredDilithium + " Dilithium?");
                }

                break;
            case EventId.EVENT_OFFICER_RECRUIT_POPUP:
                {
                    if (!UIController.GetSharedInstance().isDilithiumUsageOn)
                    {
                        UIController.GetSharedInstance().GetPopupSharedInstance().LaunchDilithiumUsageRestrictedPopup();
                        return;
                    }
                    // Uses the same badges cost that the bottom panel displays for this officer.
                    int requiredDilithium = avatar.GetOfficerInfo().cost.badges;
                    officerPurchaseCost = requiredDilithium;
                    if (!HUDdisplay.DilithiumAvailable(requiredDilithium))
                    {
                       
						UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
						UIController.GetSharedInstance().GetPopupSharedInstance().Init();
						UIController.GetSharedInstance().GetPopupSharedInstance().CreateOKpopups((int)PopUpMessegeType.InSufficentDilithium,0);
                        return;
                    }
					popup = UIController.GetSharedInstance().GetPopupSharedInstance();
					popup.m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
					popup.Init();
                    // Confirming this popup is expected to raise EVENT_OFFICER_RECRUIT, which
                    // performs the purchase below.
                    popup.CreateOfficerRecruitPopup("PURCHASE CONFIRMATION", "Do you want to purchase officer " + avatar.GetOfficerInfo().label.ToUpper() + " for " + requiredDilithium + " Dilithium?");
                }

                break;
            case EventId.EVENT_OFFICER_RECRUIT:
                {
                    if (lst_RecruitOfficers != null)
                    {
                        // Full officer code as category code, dash and officer code, used to
                        // create the owned avatar.
                        string code = avatar.GetOfficerInfo().categoryCode + "-" + avatar.GetOfficerInfo().code;
                        string name = Avatar.trimOfficerName(avatar.GetAvatarGameObject().name);
						Hashtable arg = new Hashtable();
        				arg.Add("officerName", name);
						// Ranks not listed here add no "officerCatg" entry to the event arguments.
						switch (avatar.GetOfficerRank ()) {
						           case EOfficerRank.captain:
						               		arg.Add ("officerCatg", "CAPTAIN");
						                 break;
						           case EOfficerRank.firstofficer:
						                 	arg.Add ("officerCatg", "1ST OFFICER");
						                 break;
						           case EOfficerRank.medical:
						                	arg.Add ("officerCatg", "MEDICAL");
						                 break;
						           case EOfficerRank.engineer:
						                	arg.Add ("officerCatg", "ENGINEER");
						                 break;
						           case EOfficerRank.helmsman:
						                	arg.Add ("officerCatg", "HELMSMAN");
						                 break;
						           case EOfficerRank.security:
						                	arg.Add ("officerCatg", "SECURITY");
						                 break;
						           case EOfficerRank.comm:
						                	arg.Add ("officerCatg", "COMM");
						                 break;
						           case EOfficerRank.counselor:
						                	arg.Add ("officerCatg", "COUNSELOR");
						                 break;
						           }
					
                        //remove code from list, because recruited officer will not be seen in available officer's list
						
                        lst_RecruitOfficers.RemoveAt(m_irecruitOfficersIndex);
                        // Keeps the index in range after removal: with three officers at index 2,
                        // removing one leaves a count of 2, so the index steps back to 1.
                        if (m_irecruitOfficersIndex == lst_RecruitOfficers.Count)
						{
							m_irecruitOfficersIndex--;
						}

						// The arrow flag for the follow-up screens is based on how many reserved
						// officers share this rank, not on the recruit list.
						bool arrowEnabled = Avatar.GetReservedOfficersListAtRank(avatar.GetOfficerRank()).Count>1? true:false;
            			arg.Add("arrowEnabled",arrowEnabled);
                        // The preview avatar is destroyed and a second avatar is built from the
                        // code with the flag set to true; that one is registered in the officer
                        // list and saved in the session.
                        avatar.Destroy();
                        Avatar tempAvatar = CharacterControl.SharedInstance().InitAvatar(code,true);
                        CharacterControl.SharedInstance().m_pszOfficerAvatarList.Add(tempAvatar);
                        SessionManager.SharedInstance().AddPurchasedOfficers(tempAvatar);
						SessionManager.SharedInstance().SaveReservedOfficer(tempAvatar);


						#region analytics
						Hashtable temp = new Hashtable();
						temp.Add("Officer_code", tempAvatar.GetOfficerInfo().code);
						temp.Add("Officer_name", tempAvatar.GetOfficerInfo().label);
						temp.Add("Officer_type", tempAvatar.GetOfficerInfo().officerClass.ToString());
						// Logs the officer's badges cost as the price paid.
						temp.Add("Dilithiumcost",tempAvatar.GetOfficerInfo().cost.badges.ToString());
						temp.Add("Current_level",HUDdisplay.g_icurrentLevel.ToString());
						Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officer_Dilithium_Purchase", temp);
						#endregion


                        SetOfficersInfo(m_ptrcenterPanel, m_ptrleftPanel, m_ptrBottomPanel, true);
						// Uses the popup saved by the recruit popup handler, so a purchase is only
						// expected after that confirmation was opened.
						popup.Destroy();
						// Listeners come off before the follow-up events fire, so this panel
						// handles no further events after the purchase.
						Destroy();
						// Both events receive the same table of officer name, category and arrow
						// flag.
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICERCATG_CLICK, arg);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFICER_SET, arg);
                    }
                }
                break;
			case EventId.EVENT_OFFICERSINFO_EXIT:
					// Leaving the recruit view destroys the preview avatar, since it was created
					// only for display.
					m_LockScreen.SetActive(false);
					if(avatar!=null)
						avatar.Destroy();
					Destroy();
					break;
            case EventId.EVENT_SICKOFFICERS_INFO_EXIT:
			//switch avatar backto original state;
			avatar.RestoreToPreviousState();
			Destroy ();
			break;
        }
    }
    /// <summary>
    /// The class is not a MonoBehaviour, so Unity does not call this method; the owner has to call
    /// it every frame for the heal countdown to advance on screen.
    /// </summary>
    public void Update()
    {
        if (isSickInfoScreen)
        {
            // Recomputed on each call so that the price drops while the heal timer counts down.
            int requiredDilithium = 0; 	
		    if (avatar != null)
            {
           
                if (avatar.m_ptrOfficerHealtimer != null)
                {
                    requiredDilithium = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)avatar.m_ptrOfficerHealtimer.GetTimeRemaining(),Const.k_Dilithium_Type.kInjuredOfficer);
				    lbl_AvatarHeals.text="HEALS IN "+avatar.m_ptrOfficerHealtimer.GetFormattedTimeRemaining().formattedTime;
                }
                else
                {
                    // When the heal timer is gone, the officer counts as healed: the popup OK
                    // event fires with isDirect false, the sick flag is cleared and the sick
                    // officers event is raised.
                    Hashtable data = new Hashtable();
                    data.Add("isDirect", false);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POPUPPANEL_CLICKOK, data);
                    avatar.SetAvatarAsSick(false);
                    
                    avatar.RestoreToPreviousState();
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SICKOFFICERS_CLICK);
                }
            }
            // Once the timer is gone this writes a cost of 0.
            lbl_AvatarDilithium.text = requiredDilithium + " DILITHIUM ";	
        }
    }
    /// <summary>
    /// Only removes the event listeners; widgets, avatars and the static list are left untouched.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }
    #endregion
}
