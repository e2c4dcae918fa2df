/*
 * Reads dilithium counts from menu labels, greys out or restores room and HUD buttons, opens
 * room-placement and resource popups, and routes the Android device back key.
 * OnClickdeviceBackButton works through a priority chain: screens that swallow the key, tutorial
 * and intro handling, the rate-the-app screen, a toast for finished events, the main-menu quit
 * prompt, challenge pause or abort, detail panels, the mini game, and finally the delegate on the
 * back-button object. That button's onClick list holds one delegate at a time.
 * AddDeviceBackbuttondelegate stores the outgoing delegate in m_pszEventdelegateSave under the
 * current UI state, and GetCurrentDelegateState reads it back. GetPopupSharedInstance creates the
 * shared PopUp once; each later call also fires the disable drag-and-zoom event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class UIController : IEventListener
{
	/// <summary>
	/// Returns the label text as displayed rather than computing a cost, so the result is whatever
	/// was last written into the upgrade menu's speed-up label.
	/// </summary>
	public string GetDilithiumCntforUpgrade()
	{
		UILabel gUpgradeDilithiumLabel = m_ptrUpgradeMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>();

		return gUpgradeDilithiumLabel.text;
	}

	/// <summary>
	/// Same label-reading pattern as the upgrade getter, but for the probing panel's bottom
	/// dilithium label.
	/// </summary>
	public string GetDilithiumCntforExlplorationSpeedup()
	{
		UILabel gUpgradeDilithiumLabel = m_ptrPanelProbing.transform.FindChild("BottomPannel_04/Text_DilithiumCnt").GetComponent<UILabel>();

		return gUpgradeDilithiumLabel.text;
	}

	/// <summary>
	/// Unlike the other getters, this one writes before it reads: the label is overwritten with the
	/// sick-crew count, so 3 sick crew members give "3". The value returned is that count, not a
	/// figure read from the panel.
	/// </summary>
	public string GetDilithiumCntforInstantHeal()
	{
		UILabel gUpgradeDilithiumLabel = m_ptrSickCrewPanel.transform.FindChild("BottomAnchor/BottomPanel04/Text:3").GetComponent<UILabel>();
		int sickcrewcount = Avatar.GetSickCrewList().Count;
		
		gUpgradeDilithiumLabel.text = sickcrewcount.ToString();
		return gUpgradeDilithiumLabel.text;
	}

	public string GetDilithiumCntforRepair()
	{
		// Reads the repair menu's speed-up label, which has the same child path as the upgrade
		// menu's label.
		UILabel gUpgradeDilithiumLabel = m_ptrRepair.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>();
		return gUpgradeDilithiumLabel.text;
	}	

	public string GetDilithiumCntforOfficerPurchase()
	{
		// Reads the recruit panel's dilithium label text unchanged.
		UILabel gUpgradeDilithiumLabel = m_ptrCharacterInfoRecruit.transform.FindChild("CIBDilithium_Pannel/Text_Assign").GetComponent<UILabel>();
		return gUpgradeDilithiumLabel.text;
	}

	public void SetAssignmentcount(int count)
	{
		// Writes the count as decimal text, so 5 is shown as "5".
		m_ptrassignmentCnt.GetComponent<UILabel>().text = count.ToString();
	}

	/// <summary>
	/// Toggles the colliders of the borderTwo and borderReassign buttons and recolours them. The
	/// boost button's state depends on the tile returned by Map.GetClickedTile: a m_bboost6Henable
	/// value of 2 keeps boost disabled, and any other value enables it.
	/// </summary>
	void GetAssignButtonDisable(GameObject panel, bool enable, Tile tile)
	{
		GameObject gButtonObject = panel.transform.FindChild("btnMove").gameObject;
		GameObject gButtonObject1 = panel.transform.FindChild("borderTwo").gameObject;
		GameObject gButtonObject2 = panel.transform.FindChild("borderReassign").gameObject;
		gButtonObject1.collider.enabled = enable;
		gButtonObject2.collider.enabled = enable;
		if (enable)
		{
			// Sets the enabled tint (233,178,79) as the default colour, then calls UpdateColor so
			// the button shows it at once.
			gButtonObject1.GetComponent<UIButton>().defaultColor = new Color32 (233, 178, 79, 255);
			gButtonObject1.GetComponent<UIButton>().UpdateColor(true,true);
			gButtonObject2.GetComponent<UIButton>().defaultColor = new Color32 (233, 178, 79, 255);
			gButtonObject2.GetComponent<UIButton>().UpdateColor(true,true);

			if(Map.GetClickedTile().m_bboost6Henable == 2)
			{
				Boost6HEnable(panel.transform.FindChild("borderboost").gameObject, false);
			}
			else
			{
				Boost6HEnable(panel.transform.FindChild("borderboost").gameObject, true);

			}
		}
		else
		{
			// In the disabled case both buttons turn grey, and the boost button is always disabled
			// whatever the tile's boost value is.
			gButtonObject1.GetComponent<UIButton>().disabledColor = Color.gray;
			gButtonObject1.GetComponent<UIButton>().UpdateColor(false,false);
			gButtonObject2.GetComponent<UIButton>().disabledColor = Color.gray;
			gButtonObject2.GetComponent<UIButton>().UpdateColor(false,false);
			
			Boost6HEnable(panel.transform.FindChild("borderboost").gameObject, false);
		}

	}

	/// <summary>
	/// Sets the collider, sprite colour and button colour together: purple (163,81,138) when
	/// enabled and grey when disabled. The sprite colour is set directly as well as the button
	/// colour.
	/// </summary>
	void Boost6HEnable(GameObject btnboostObject,bool enable)
	{
		btnboostObject.collider.enabled = enable;
		if(enable)
		{
			btnboostObject.collider.enabled = true;
			btnboostObject.GetComponent<UISprite>().color = new Color32 (163, 81, 138, 255);
			btnboostObject.GetComponent<UIButton>().defaultColor = new Color32 (163, 81, 138, 255);
			btnboostObject.GetComponent<UIButton>().UpdateColor(true,true);
		}
		else
		{
			btnboostObject.collider.enabled = false;
			btnboostObject.GetComponent<UISprite>().color = Color.gray;
			btnboostObject.GetComponent<UIButton>().disabledColor = Color.gray;
			btnboostObject.GetComponent<UIButton>().UpdateColor(false,true);
		}
	}

	/// <summary>
	/// Compares the cost with the current balance in HUDdisplay.g_iDilithium. With a cost of 10 and
	/// a balance of 7, the button turns grey. With a cost of 7 and a balance of 7, it stays purple
	/// and its collider is enabled. The grey branch changes only colours and leaves the collider as
	/// it was.
	/// </summary>
	void speedButtonEnable(GameObject speedUpButtonObject,int dilithium)
	{
		if(dilithium > HUDdisplay.g_iDilithium)
		{
			speedUpButtonObject.GetComponent<UISprite>().color = Color.gray;
			speedUpButtonObject.GetComponent<UIButton>().defaultColor = Color.gray;
			speedUpButtonObject.GetComponent<UIButton>().UpdateColor(true,true);
		}
		else
		{
			speedUpButtonObject.collider.enabled = true;
			speedUpButtonObject.GetComponent<UISprite>().color = new Color32 (163, 81, 138, 255);
			speedUpButtonObject.GetComponent<UIButton>().defaultColor = new Color32 (163, 81, 138, 255);
			speedUpButtonObject.GetComponent<UIButton>().UpdateColor(true,true);
		}
	}

	/// <summary>
	/// Only borderTwo's collider is toggled. The enabled path tints both btnMove and borderTwo,
	/// while the disabled path greys only borderTwo. No UpdateColor call is made here, so the
	/// change is visible through the sprite colours.
	/// </summary>
	void GetMoveButtonDisable(GameObject panel,bool enable)
	{
		GameObject gButtonObject = panel.transform.FindChild("btnMove").gameObject;
		GameObject gButtonObject1 = panel.transform.FindChild("borderTwo").gameObject;
		gButtonObject1.collider.enabled = enable;
		if(enable)
		{
			gButtonObject.GetComponent<UISprite>().color = new Color32 (233, 178, 79, 255);
			gButtonObject1.GetComponent<UISprite>().color = new Color32 (233, 178, 79, 255);
			gButtonObject.GetComponent<UIButton>().defaultColor = new Color32 (233, 178, 79, 255);
		}
		else
		{
			gButtonObject1.GetComponent<UISprite>().color = new Color32 (128, 128, 128, 255);
			gButtonObject1.GetComponent<UIButton>().defaultColor = new Color32 (128, 128, 128, 255);
		}
	}

	public GameObject GetSickCrewBayPanel()
	{
		return m_ptrSickCrewPanel;
	}

	/// <summary>
	/// Returns the holodeckunlock flag, which is set only through SetIsFromHolodeckPopup in this
	/// code.
	/// </summary>
	public bool GetIsFromHolodeckPopup (){
		return holodeckunlock;
	}

	public void SetIsFromHolodeckPopup(bool isfromHolodeckPopup){
		holodeckunlock = isfromHolodeckPopup;
	}

	/// <summary>
	/// Teardown here consists only of unregistering event listeners.
	/// </summary>
	public void Destroy()
	{
		UnRegisterEvents();
	}

	public void DestroyCheatsPanel()
	{
		// Destroys every child under the three cheat containers. Unity's Object.Destroy takes
		// effect at the end of the frame, so the children are still in the hierarchy for the rest
		// of this frame.
		foreach(Transform child in m_ptrAwayMissions.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach(Transform child in m_ptrRedalerts.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach(Transform child in m_ptrEpisodes.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// After destroying the challenge item the reference is set to null, so a second call skips
		// it.
		if(m_ptrIcheatchallengeItem != null)
		{
			m_ptrIcheatchallengeItem.Destroy();
			m_ptrIcheatchallengeItem = null;
		}
	}

	/// <summary>
	/// When requireenable is true, this only raises the locked-room event, with the default
	/// "REQUIRES ROOMS :" text if none is given. Otherwise the checks run in order. A badge cost of
	/// 0 together with CheckCostValuesFor3Resources returning false shows OK popup 30. A badge cost
	/// above the balance (for example 5 against 3) shows popup 27. Any other case opens the
	/// placement confirmation.
	/// </summary>
	void CheckRequiresRoomsPopup(PopUp m_ptrIpopUp, bool requireenable, string name, string roomid,string text,RoomCost roomCost)
	{
		if(requireenable)
		{
			Hashtable popupValue = new Hashtable();
			if(text == null)
			{
				text = "REQUIRES ROOMS :";
			}
			popupValue.Add("text", text);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ROOM_LOCKEDPOPUP,popupValue);
		}
		else
		{
			if(CheckZeroDilithum(roomCost.cost.badges) && !HUDdisplay.CheckCostValuesFor3Resources(roomCost.cost.command,roomCost.cost.research,roomCost.cost.power))
			{
				// The shared popup is pointed at ptrUIGameObject and re-initialised before each OK
				// popup. The m_ptrIpopUp parameter is used only for the placement confirmation.
				GetPopupSharedInstance().m_ptrGameObject = ptrUIGameObject;
				GetPopupSharedInstance().Init();
				GetPopupSharedInstance().CreateOKpopups(30,0);
			}
			
			else if(roomCost.cost.badges > HUDdisplay.g_iDilithium)
			{	
				GetPopupSharedInstance().m_ptrGameObject = ptrUIGameObject;
				GetPopupSharedInstance().Init();
				GetPopupSharedInstance().CreateOKpopups(27,0);
			}
			else
			{
				m_ptrIpopUp.CreateRoomPlacePopup("Place Room", "Do you want to place the " + name + " ? ", name, roomid);
			}
		}
	}

	/// <summary>
	/// Returns true only for exactly 0; negative values return false.
	/// </summary>
	bool CheckZeroDilithum(int dilithiumValue)
	{
		if(dilithiumValue == 0)
			return true;
		else
			return false;
	}
	
	public GameObject GetBoost6Hbutton()
	{
		return m_ptrBoostbtn;
	}
	/// <summary>
	/// Returns the cost stored by the enabled branch of setBoostRoomButtonEnable. The disabled
	/// branch leaves the stored value unchanged.
	/// </summary>
	public int GetBoostSpeedCnt()
	{
		return boostCost;
	}

	/// <summary>
	/// The collider and the boost labels follow _isEnable. lbl_boost_Cost is hidden first in every
	/// case and is shown again only in the disabled branch, where it reads "BOOST".
	/// </summary>
	public void setBoostRoomButtonEnable(bool _isEnable , float _time)
	{
		m_ptrBoostbtn.collider.enabled = _isEnable;
		m_ptrBoostbtn.transform.FindChild("lbl_boost").GetComponent<UILabel>().enabled = _isEnable;
		m_ptrBoostbtn.transform.FindChild("lbl_boost_Cost").GetComponent<UILabel>().enabled = false;
		m_ptrBoostbtn.transform.FindChild("dilithium").GetComponent<UISprite>().enabled = _isEnable;
		m_ptrBoostbtn.transform.FindChild("lbl_SpeedupCnt").GetComponent<UILabel>().enabled = _isEnable;


		if(_isEnable)
		{
			// The (int) cast drops the fraction, so a _time of 3600.9 is priced as 3600 with the
			// build dilithium type.
			boostCost = RoomCostHelper.GetSharedInstance().GetRequiredDilithium ((int)_time,Const.k_Dilithium_Type.kBuild);
			m_ptrBoostbtn.transform.FindChild("lbl_SpeedupCnt").GetComponent<UILabel>().text = boostCost.ToString();
			m_ptrBoostbtn.transform.FindChild("lbl_boost_Cost").GetComponent<UILabel>().text = string.Empty;
			m_ptrBoostbtn.transform.FindChild("lbl_boost").GetComponent<UILabel>().text = "BOOST 6H";
		}
		else
		{
			m_ptrBoostbtn.transform.FindChild("lbl_boost_Cost").GetComponent<UILabel>().enabled = true;
			m_ptrBoostbtn.transform.FindChild("lbl_boost_Cost").GetComponent<UILabel>().text = "BOOST";
			m_ptrBoostbtn.transform.FindChild("lbl_boost").GetComponent<UILabel>().text = string.Empty;
			// Boost6HEnable(false) then greys the button and turns its collider off.
			Boost6HEnable(m_ptrBoostbtn,false);
		}
	}

	/// <summary>
	/// Requires the tile to have a current room. The type check uses exact GetType equality, so
	/// subclasses of ResourceRoomInfo or TraitRoomInfo, like any other room type, keep the empty
	/// list and return false. A null or empty unlock list also returns false.
	/// </summary>
	bool isRoomHaveUpgrade(Tile tile)
	{
		BaseRoom roomInfo = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
		List<int> list = new List<int>();
		if(roomInfo.GetType()==typeof(ResourceRoomInfo))
		{
			
			list = ((ResourceRoomInfo)roomInfo).upgradeUnlocklevel;
			
		}
		else if(roomInfo.GetType()==typeof(TraitRoomInfo))
		{
			list = ((TraitRoomInfo)roomInfo).upgradeUnlocklevel;
		}
		
		if(list == null || list.Count == 0)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Switches the officers button's default colour between green (112,178,40) and its normal tint
	/// (165,137,176) and repaints it immediately.
	/// </summary>
	public void ChangeOfficersColorToGreen(bool isGreen)
	{
		if(isGreen)
		{
			m_ptrOfficersbtn.transform.GetComponent<UIButton>().defaultColor = new Color32 (112, 178, 40, 255);
			m_ptrOfficersbtn.transform.GetComponent<UIButton>().UpdateColor(true, true);
			
		}
		else
		{
			m_ptrOfficersbtn.transform.GetComponent<UIButton>().defaultColor = new Color32 (165, 137, 176, 255);
			m_ptrOfficersbtn.transform.GetComponent<UIButton>().UpdateColor(true, true);
		}
	}
	/// <summary>
	/// Sets the VIP flags and creates a new instance of the VIP prefab from the bundle, then places
	/// it with a fixed scale and local position. Each call replaces the stored m_ptrVIPTextImage
	/// reference.
	/// </summary>
	public void InstantiateVIPIcon()
	{
		m_bVIPIconZoomed = false;
		m_bisVIPiconplaced = true;
		
		Vector3 scale = new Vector3(500,500,100);
		Tile gTile = Tile.getTilePtr(31,2); 
		
		m_ptrVIPTextImage = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/VIP Rotation");
		m_ptrVIPTextImage.transform.localScale = scale;
		m_ptrVIPTextImage.transform.localPosition =  new Vector3(2180,1060,0);
		
	}

    /// <summary>
    /// Creates the PopUp on the first call only. Every later call fires the disable drag-and-zoom
    /// event, so code that calls this several times, as CheckCanRaiseQuitPrompt does, fires the
    /// event each time.
    /// </summary>
    public PopUp GetPopupSharedInstance()
	{
		if(m_ptrIpopUp == null)
		{
			m_ptrIpopUp = new PopUp();
		}
		else
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_DRAGANDZOOM);
		}
		return m_ptrIpopUp;
	}
	
	public bool GetAssignmentInitiatePopup()
	{
		// Looks for a direct child by name. Unity adds "(Clone)" to the names of instantiated
		// objects, so this matches an instantiated AssignmentInitiatePopup prefab that has not
		// been renamed. The child's active state is not checked.
		if (m_ptrPopupMenu.transform.FindChild("AssignmentInitiatePopup(Clone)") != null)
		{
			return true;
		}		
		return false;
	}

	bool CheckUnlocklevel(string roomcode)
    {
        // Returns true when the unlock level is at or below the current level, so an item
        // unlocking at level 5 counts as available at level 5.
        if (UnlockingScrollItems.GetUnlockLevelforScrollItems(roomcode) <= HUDdisplay.GetCurrentLevel())
        {
            return true;
        }
        return false;
    }
	/// <summary>
	/// Returns true when the tile is busy assigning, upgrading or repairing, or when Map reports an
	/// officer story, quick task or pending quick-task rewards. Because || short-circuits, the Map
	/// checks run only when the state is none of the three.
	/// </summary>
	public bool ChkDeconstruct(Tile	tile)
	{
		if(tile.getTileState() == Tile.ETileState.ResourceAssign || tile.getTileState() == Tile.ETileState.Upgrading || 
		   tile.getTileState() ==	Tile.ETileState.Repairing || Map.GetSharedInstance().CheckWhetherOfficerStoryorQuicktaskRunning(tile) || Map.GetSharedInstance().CheckQuicktaskRewards(tile))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void OnClickdeviceBackButton()
	{

		// On the level-up or congratulation screens, or while the screenshot popup is enabled but
		// not yet created, the key is ignored unless some popup exists. If one exists, handling
		// continues below.
		if(LevelManager.SharedInstance().isLevelUpScreen || LevelManager.SharedInstance().m_bIsCongratulationScreen || ((MainMenuAction.g_bscreenshotPopupenable  && !PopUp.g_bScreenShopPopupCreated) ))
		{
			if(!PopUp.g_PopupExists)
			{
				return;
			}
		}
        // During the ship tutorial or before the intro mission is finished, none of the later
        // branches run. The key either shows the exit alert or is passed to the back-button
        // delegate.
        if (MainDriver.g_bIsShipTutorialRunning || !MainDriver.g_bIsIntroMissionFinished)
        {
            // When the assignment initiation popup is showing and no tutorial back alert exists
            // yet, the exit alert is shown over it and nothing else is paused.
            if (GetSharedInstance().GetPopupSharedInstance().m_ptrInitiateAssignmentPopup != null && GetSharedInstance().GetPopupSharedInstance().m_ptrInitiateAssignmentPopup.activeSelf && PopUp.g_BackBtnTutorialPopupExists == false)
			{
				Debug.Log("<----- You can't go back at this stage ----->");
				m_ptrIpopUp = GetPopupSharedInstance();
				m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
				m_ptrIpopUp.Init();
				m_ptrIpopUp.TutorialAlertForBackButton("Exit","Do you want to close the game?","Yes","No");
				return;
			}
            // When no popup exists, the exit alert is shown and any running intro story, captain's
            // log avatar, mission description avatar or challenge scene is paused or hidden behind
            // it.
            if (!PopUp.g_PopupExists)
			{
				m_ptrIpopUp = GetPopupSharedInstance();
				m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
				m_ptrIpopUp.Init();
				m_ptrIpopUp.TutorialAlertForBackButton("Exit","Do you want to close the game?","Yes","No");
				if(AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null && AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_IntroStory != null)
				{
					AwayMissionControl.SharedInstance().GetCurrentAwayMission().DestroySpeechBubble();
					AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_IntroStory.PauseScene();
				}
				if(EpisodeControl.SharedInstance().GetCurrentEpisode() != null && EpisodeControl.SharedInstance().GetCurrentEpisode().m_CaptainsLogPopUp != null &&
				   EpisodeControl.SharedInstance().GetCurrentEpisode().m_CaptainsLogPopUp.activeSelf && EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo != null)
				{
					EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodeInfo.captainsLogCharacter.GetAvatarGameObject().SetActive(false);
				}
				if(AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null && AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionPopUp != null &&
				   AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionCharacter != null)
				{
					AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_DescriptionCharacter.GetAvatarGameObject().SetActive(false);	
				}
				// In the intro, success or failure states, the listed six challenge types have
				// their story scene paused. In the in-challenge state space combat is left out,
				// and the challenge itself is paused instead of a story scene.
				if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
				{
					if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.INTRODUCTION ||  ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.SUCCESS || ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.FAILURE)
					{
						if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT ||
						    ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.COMMAND ||  ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.MEDICAL ||  ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SCIENCE || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.ENGINEERING)
						{
							ChallengeControl.SharedInstance().GetCurrentChallenge().DestroySpeechBubble();
							ChallengeControl.SharedInstance().GetCurrentChallenge().m_ChallengeStory.PauseScene();
						}
					}
					else if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.IN_CHALLENGE)
					{
						if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT ||  ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.COMMAND ||  ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.MEDICAL ||  ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SCIENCE || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.ENGINEERING)
						{
							ChallengeControl.SharedInstance().GetCurrentChallenge().DestroySpeechBubble();
							ChallengeControl.SharedInstance().GetCurrentChallenge().PauseChallenge();
						}
					}
				}
			}
			else
			{
				// When a popup already exists, the key is forwarded to whatever delegate
				// AddDeviceBackbuttondelegate last installed.
				EventDelegate.Execute(m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick);	
			}
		}
        else if (m_bIsRateTheAppScreen && !PopUp.g_PopupExists)
        {
            // Closing rate-the-app clears the review text, hides every screen, records the game as
            // not rated, and restores tile colliders, HUD colliders and the main menu. Ship view
            // then returns to the MainMenu state with dragging enabled; otherwise the exploration
            // map panel is shown again.
            g_ptrRateTheAppPanel.transform.FindChild("Screen_2/ReviewMsg").GetComponent<UIInput>().value = string.Empty;
            g_ptrRateTheAppPanel.transform.FindChild("Screen_1").gameObject.SetActive(false);
            g_ptrRateTheAppPanel.transform.FindChild("Screen_2").gameObject.SetActive(false);
            g_ptrRateTheAppPanel.transform.FindChild("RateTheAppBg").gameObject.SetActive(false);
            g_ptrRateTheAppPanel.SetActive(false);
			m_bIsRateTheAppScreen = false;
			MainDriver.GetSharedInstance().SetGameRatedStatus(false);
			GetSharedInstance().DisableCollidersforTiles(true);
			GetSharedInstance().SetHudColliders(true);
			GetSharedInstance().SetPanel(GetSharedInstance().m_ptrMainMenu,true);
			
			if(MainDriver.m_bisShipView)
			{
				GetSharedInstance().SetState(UIController.EUIState.MainMenu);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
			}
			else
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_EXPLORATIONMAPPANEL);
			}
        }
		else if(canShowToastMessage())
		{
			// A toast is shown while a red alert popup, an episode success or failure popup, or an
			// away-mission-complete popup is up, and the key does nothing else.
			EtceteraAndroid.showToast("You can't go back at this stage.", true);
		}
		else if(CheckCanRaiseQuitPrompt())
		{
			// The quit prompt appears only on the main menu when no popup, panel or menu listed in
			// CheckCanRaiseQuitPrompt is open.
			m_ptrIpopUp = GetPopupSharedInstance();
			m_ptrIpopUp.m_ptrGameObject = m_ptrGameObject;
			m_ptrIpopUp.Init();
			m_ptrIpopUp.quitGameNativePopup("Exit","Do you want to close the game?","Yes","No");
		}
		else if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
		{
			// Whenever a challenge exists, this branch ends the chain. States other than paused or
			// in-challenge do nothing, and the later panel checks are skipped.
			if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.PAUSED)
			{
				if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
				{
                    // In a training challenge the menu is null, so back does nothing while paused.
                    // Otherwise combat types abort through ChallengeUI2014 and other types exit
                    // through ChallengeUI.
                    GameObject tempChallengeMenu = MainDriver.GetSharedInstance().m_bIsTrainingChallenge ? null :  m_ptrChallengeMenu_1_5_0;
                    if (tempChallengeMenu != null)
                        tempChallengeMenu.GetComponent<ChallengeUI2014>().OnClickAbortChallenge();
 
				}
				else
                { 
                    GameObject tempChallengeMenu = MainDriver.GetSharedInstance().m_bIsTrainingChallenge ? null : m_ptrChallengeMenu_1_4_0;
                    if (tempChallengeMenu != null)
					tempChallengeMenu.GetComponent<ChallengeUI>().ExitButton();
				}
 
			}
			else if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.IN_CHALLENGE)
			{
				if(ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
				{
                    // While a challenge runs, back pauses it. Training challenges use the 1_5_3 or
                    // 1_4_3 menus and normal ones use 1_5_0 or 1_4_0, split by combat type as
                    // above.
                    GameObject tempEvent = !MainDriver.GetSharedInstance().m_bIsTrainingChallenge ? m_ptrChallengeMenu_1_5_0 : m_ptrChallengeMenu_1_5_3;
                    tempEvent.GetComponent<ChallengeUI2014>().OnClickPause();
                }
                else
                { 
                    GameObject tempEvent = !MainDriver.GetSharedInstance().m_bIsTrainingChallenge ? m_ptrChallengeMenu_1_4_0 : m_ptrChallengeMenu_1_4_3;
					tempEvent.GetComponent<ChallengeUI>().PauseButton();
				}
			}
		}
		else if(m_ptrCrewbtnPanel.transform.FindChild("CrewDetails").gameObject.activeSelf || m_ptrXpPanel.transform.FindChild("XPDetails").gameObject.activeSelf)
		{
			// Both detail panels are closed together, even if only one was open.
			m_ptrCrewbtnPanel.transform.FindChild("CrewDetails").gameObject.SetActive(false);
			m_ptrXpPanel.transform.FindChild("XPDetails").gameObject.SetActive(false);
		}
		else if(m_ptrMiniGamePanel.activeSelf)
		{
			// Closing the mini game re-enables its exit button and installs that button's first
			// onClick delegate as the back action, which stores the current back delegate under
			// the current state. The list must not be empty, or the index read throws.
			m_ptrMiniGameExitbtn.GetComponent<UIButton>().enabled = true;	
			m_bMiniGamePanelShow = false;
			m_ptrMiniGamePanel.SetActive(false);
			List<EventDelegate> ptrTempclickdelegatelist = m_ptrMiniGameExitbtn.GetComponent<UIButton>().onClick;
			AddDeviceBackbuttondelegate(ptrTempclickdelegatelist[0]);
			// Asteroid generation restarts only when the UI state is still the mini game menu.
			if(GetCurrentUIState() == EUIState.MiniGameMenu)
			{
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MINIGAME_START_ASTEROID_GENERATION);
			}
		}
		else
		{
			// In every remaining case the key runs the delegate currently on the back-button
			// object.
			EventDelegate.Execute(m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick);
		}
	}

	/// <summary>
	/// Returns true only in the MainMenu state with no popup display, assignment popup, video ad
	/// popup or screenshot popup active, and none of the listed detail panels or room menus active.
	/// </summary>
	bool CheckCanRaiseQuitPrompt()
	{
		bool isQuitPrompt = false;
		if(GetSharedInstance().GetCurrentUIState() == UIController.EUIState.MainMenu)
		{
			if(!(GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay != null && GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay.activeSelf))
			{
				if(!(GetSharedInstance().GetPopupSharedInstance().m_ptrInitiateAssignmentPopup != null && GetSharedInstance().GetPopupSharedInstance().m_ptrInitiateAssignmentPopup.activeSelf))
				{
					if(!AdQueueController.SharedInstance().m_bVideoAdPopUpActive && !MainMenuAction.g_bscreenshotPopupenable && !m_ptrCrewbtnPanel.transform.FindChild("CrewDetails").gameObject.activeSelf
						&& !m_ptrXpPanel.transform.FindChild("XPDetails").gameObject.activeSelf && !m_ptrStaticRoomsMenu.activeSelf
						&& !m_ptrMoveMenu.activeSelf && !m_ptrConstructRoomsMenu.activeSelf && !m_ptrUpgradeMenu.activeSelf
						&& !m_ptrTrainRoomsMenu.activeSelf && !m_ptrRepair.activeSelf && !m_ptrDamage.activeSelf )
					{
						isQuitPrompt = true;
					}
				}
			}
		}
		return isQuitPrompt;
	}

	bool canShowToastMessage()
	{
		bool canshow = false;
		// Returns true if any of three popups is showing: a red alert popup, an episode popup of
		// the success or fail type, or an away-mission popup in the complete state.
		if((RedAlertControl.SharedInstance().GetCurrentRedAlert() != null && RedAlertControl.SharedInstance().GetCurrentRedAlert().m_bIsredAlertPopupenable)||
           (EpisodeControl.SharedInstance().GetCurrentEpisode() != null && EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodePopUp != null && EpisodeControl.SharedInstance().GetCurrentEpisode().m_EpisodePopUp.activeSelf && (EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType == Episode.PopupType.Episode_Success || EpisodeControl.SharedInstance().GetCurrentEpisode().m_PopupType == Episode.PopupType.Episode_Fail))||
           (AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null && AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_AwayMissionPopUp != null && AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_AwayMissionPopUp.activeSelf && AwayMissionControl.SharedInstance().GetCurrentAwayMission().m_CurrentState == EAwayMissionStates.AwayMissionComplete))
		{
			canshow = true;
		}
		return canshow;
	}

    /// <summary>
    /// Empties the onClick list in place. Delegates saved per state in m_pszEventdelegateSave are
    /// left untouched.
    /// </summary>
    public void ClearAlldelegates()
	{
		List<EventDelegate> ptrTempclickdelegateList = m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick;
		if(ptrTempclickdelegateList.Count >0 )
		{
			ptrTempclickdelegateList.Clear();
		}
	}

	/// <summary>
	/// Stores one delegate for each UI state, keyed by the current m_eState, and a later save
	/// overwrites an earlier one. Two saves while in MainMenu keep only the second.
	/// </summary>
	public void SaveDelegatePreviousState(EventDelegate m_ptrClickdelegate)
	{
		if(!m_pszEventdelegateSave.ContainsKey(m_eState))
		{
			m_pszEventdelegateSave.Add(m_eState, m_ptrClickdelegate);
		}
		else
		{
			m_pszEventdelegateSave[m_eState] = m_ptrClickdelegate;
		}
	}

	/// <summary>
	/// Returns null when nothing has been saved for that state.
	/// </summary>
	public EventDelegate GetCurrentDelegateState(EUIState currenstate)
	{
		if(m_pszEventdelegateSave.ContainsKey(currenstate))
		{
			return m_pszEventdelegateSave[currenstate];
		}
		return null;
	}

	/// <summary>
	/// Keeps at most one delegate on the button. With a list of [A] in the MainMenu state, adding B
	/// saves A under MainMenu and leaves [B]. Any entries after the first are dropped by Clear
	/// without being saved.
	/// </summary>
	public void AddDeviceBackbuttondelegate(EventDelegate m_ptrClickdelegate)
	{
		List<EventDelegate> ptrTempclickdelegateList = m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick;
		if(ptrTempclickdelegateList.Count > 0)
		{
			SaveDelegatePreviousState(ptrTempclickdelegateList[0]);
			ptrTempclickdelegateList.Clear();
		}
		// Assigns the same list object back to onClick before adding the new delegate.
		m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick = ptrTempclickdelegateList;
		m_ptrdeviceBackbutton.GetComponent<UIButton>().onClick.Add(m_ptrClickdelegate);
	}

	/// <summary>
	/// Toggles the colliders of four HUD buttons, then recolours the HUD buttons to match through
	/// UpdateHudButtonsColors.
	/// </summary>
	public void EnableExplorationFreeCrewAssignmentsButtons(bool enable)
	{
		m_ptrBtnXpCount.collider.enabled = enable;
		m_ptrBtnActiveCrew.collider.enabled = enable;
		m_ptrbtnAssignment.collider.enabled = enable;
		m_ptrExplorationbtn.collider.enabled = enable;
		UpdateHudButtonsColors	(enable);

	}

}
