/*
 * Turns touch colliders on and off across the HUD, the room scroll lists, the exploration map, the
 * officer screens and the ship tiles, so that only the controls allowed by the current screen or
 * tutorial step can be tapped. The scroll helpers act on whichever of the four room category
 * scroll views is active, checked in a fixed order, and change each direct child of its UIGrid.
 * SetMainCollidersforTutorial narrows input for each pair of tutorial index and step count.
 * SetMainCollidersTrueforTutorial turns those same controls back on when the tutorial ends. Tile
 * colliders follow Map.m_pszTileArray, and the tiles listed by SickCrewManager are kept off
 * whenever the rest are enabled. The last members read values back for other code: the training
 * challenge lists, the room scroll map and the dilithium labels of the construction and training
 * menus.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class UIController : IEventListener
{
	/// <summary>
	/// Acts only while the empty-room menu is active. When that menu is hidden the call does
	/// nothing, so the exit button keeps its old collider state, and a caller that disabled it must
	/// enable it again after the menu is shown. The button is found by path on every call, so
	/// renaming btn_exit or any of its parents makes this lookup return null and throw.
	/// </summary>
	public void EnableExitButton(bool enable)
	{
		if(m_ptrEmptyRoomClickMenu.activeSelf)
		{
			m_ptrEmptyRoomClickMenu.transform.FindChild("Anchor - Bottom/Panel/btn_exit").collider.enabled = enable;
		}
		
	}
	/// <summary>
	/// Toggles the collider on the Exclamation child of every row in the active room category
	/// scroll view. The views are checked in the order operations, personnel, science, security,
	/// and only the first active one is changed. If none is active the call does nothing. Every
	/// direct child of UIGrid must have an Exclamation child with a collider, or the loop throws
	/// partway and leaves the earlier rows already changed.
	/// </summary>
	void EnableCollidersforExclamation(bool enable)
	{
		if(m_ptrScrollviewforOperations.activeSelf)
		{
			
			// Enumerating a Transform visits only its direct children, so these are the grid rows
			// themselves and not anything nested inside them.
			foreach( Transform child in m_ptrScrollviewforOperations.transform.FindChild("UIGrid"))
			{
				child.transform.FindChild("Exclamation").collider.enabled = enable;
				
			}
			
		}
		else if(m_ptrScrollviewforPersonnel.activeSelf )
		{
			
			foreach( Transform child in m_ptrScrollviewforPersonnel.transform.FindChild("UIGrid"))
			{
				child.transform.FindChild("Exclamation").collider.enabled = enable;
				
			}
			
		}
		else if(m_ptrScrollviewforScience.activeSelf)
		{
			
			foreach( Transform child in m_ptrScrollviewforScience.transform.FindChild("UIGrid"))
			{
				child.transform.FindChild("Exclamation").collider.enabled = enable;
				
			}
			
		}
		else if(m_ptrScrollviewforSecurity.activeSelf)
		{
			
			foreach( Transform child in m_ptrScrollviewforSecurity.transform.FindChild("UIGrid"))
			{
				child.transform.FindChild("Exclamation").collider.enabled = enable;
				
			}
			
		}
	}
	
	/// <summary>
	/// Picks the view the same way as EnableCollidersforExclamation, but switches the collider on
	/// each grid row itself, which decides whether a room item can be tapped. Because the method is
	/// static, it reads the four scroll views through static fields and needs no instance. Each row
	/// must carry its own collider.
	/// </summary>
	public static void EnableScrollColliders(bool enable)
	{
		if(m_ptrScrollviewforOperations.activeSelf)
		{
			
			foreach( Transform child in m_ptrScrollviewforOperations.transform.FindChild("UIGrid"))
			{
				child.collider.enabled = enable;
				
			}
			
		}
		else if(m_ptrScrollviewforPersonnel.activeSelf )
		{
			
			foreach( Transform child in m_ptrScrollviewforPersonnel.transform.FindChild("UIGrid"))
			{
				child.collider.enabled = enable;
				
			}
			
		}
		else if(m_ptrScrollviewforScience.activeSelf)
		{
			
			foreach( Transform child in m_ptrScrollviewforScience.transform.FindChild("UIGrid"))
			{
				child.collider.enabled = enable;
				
			}
			
		}
		else if(m_ptrScrollviewforSecurity.activeSelf)
		{
			
			foreach( Transform child in m_ptrScrollviewforSecurity.transform.FindChild("UIGrid"))
			{
				child.collider.enabled = enable;
				
			}
			
		}
	}
	
	/// <summary>
	/// Does nothing unless the exploration map menu is active. It switches the collider of every
	/// direct child of GridView, so a child added under that grid without a collider makes the loop
	/// throw. It is called with false by tutorial steps, and with true when the tutorial ends or
	/// the assignments panel returns to the map.
	/// </summary>
	public void SetExplorationMapColliders(bool enable)
	{
		if(m_ptrExplorationMapMenu.activeSelf)
		{
			GameObject obj = m_ptrExplorationMapMenu.transform.FindChild("Anchor - BottomLeft/DraggablePanel/GridView").gameObject;
			
			foreach(Transform child in obj.transform)
			{
				child.collider.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Switches the main HUD buttons and three top shapes together, then sets the HUD colours and
	/// the officers button colour. Unlike SetHudColliders it includes the exploration button and
	/// leaves out the mini game button, the camera button and the bottom shapes. The video-ad
	/// collider changes only while isVideoAdsButtonActivated returns true. Otherwise it keeps its
	/// state.
	/// </summary>
	public void SetMainMenuColliders(bool enable)
	{
		m_ptrcommandbtn.collider.enabled = enable;
		m_ptrresearchbtn.collider.enabled = enable;
		m_ptrdilithiumbtn.collider.enabled = enable;
		m_ptrpowerbtn.collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07a").collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").collider.enabled = enable;
		m_ptrmenubtn.collider.enabled = enable;
		m_ptrStorebtn.collider.enabled = enable;
		m_ptrOfficersbtn.collider.enabled = enable;
		m_ptrbtnAssignment.collider.enabled = enable;
		m_ptrBtnXpCount.collider.enabled = enable;
		m_ptrBtnActiveCrew.collider.enabled = enable;

        if ( MainMenuAction.isVideoAdsButtonActivated() )
	        m_ptrvideoAd.collider.enabled = enable;

		m_ptrExplorationbtn.collider.enabled = enable;
		// The colours are first set from enable. The check below can set them again.
		UpdateHudButtonsColors(enable);
		// Example: with enable false and none of these seven panels open, the colliders go off,
		// but UpdateHudButtonsColors(true) then restores the enabled colours, so the HUD looks
		// normal while it cannot be tapped. With any one of the panels open, the colours stay as
		// enable set them, and EnableExplorationFreeCrewAssignmentsButtons(false) runs even when
		// enable is true. The panels are read through GetSharedInstance rather than through this
		// instance's fields.
		if (!GetSharedInstance().m_ptrOriginalSeriesShipInfo.activeSelf &&
            !GetSharedInstance().m_ptrNextGenerationShipInfo.activeSelf && 
			!GetSharedInstance().m_ptrEmptyRoomClickMenu.activeSelf &&     
		    !GetSharedInstance().m_ptrShipseriesScreen.activeSelf &&
			!GetSharedInstance().m_ptrShipPanel.activeSelf &&
			!GetSharedInstance().m_ptrOfficersInfoPanel.activeSelf &&
			!GetSharedInstance().m_ptrVIPofficersPanel.activeSelf
			)
		{
			UpdateHudButtonsColors(true);
		}
		else
		{
			EnableExplorationFreeCrewAssignmentsButtons(false);
		}
		
		// Skipped while the ship tutorial runs. Otherwise ChangeOfficersColorToGreen receives
		// false when GetAllSickOfficers is empty and true when it holds at least one officer.
		if(!MainDriver.g_bIsShipTutorialRunning)
		{
			if(Avatar.GetAllSickOfficers().Count == 0)
			{
				GetSharedInstance().ChangeOfficersColorToGreen(false);
			}
			else
			{
				GetSharedInstance().ChangeOfficersColorToGreen(true);
			}
		}
	
	}
	/// <summary>
	/// Only shows or hides the black background behind the bottom-right main menu. No collider or
	/// colour changes.
	/// </summary>
	public void EnableGos(bool flag) {
		m_ptrMainMenuBottomRightBlackBg.SetActive(flag);
	}
	/// <summary>
	/// Covers more than SetMainMenuColliders: it adds the mini game and camera buttons, top shapes
	/// 05a and 06, and bottom shape 07, but not the exploration button. The HUD colours always
	/// follow enable, with no check for open panels and no update of the officers colour. Tutorial
	/// steps call it with false before they reopen the one control the step needs.
	/// </summary>
	public void SetHudColliders(bool enable)
	{
		m_ptrcommandbtn.collider.enabled = enable;
		m_ptrresearchbtn.collider.enabled = enable;
		m_ptrdilithiumbtn.collider.enabled = enable;
		m_ptrpowerbtn.collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").collider.enabled = enable;
		m_ptrMainMenu.transform.FindChild("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_07").collider.enabled = enable;
		m_ptrmenubtn.collider.enabled = enable;
		m_ptrStorebtn.collider.enabled = enable;
		m_ptrOfficersbtn.collider.enabled = enable;
		m_ptrbtnAssignment.collider.enabled = enable;
		m_ptrBtnXpCount.collider.enabled = enable;  
		m_ptrBtnActiveCrew.collider.enabled = enable;
		m_ptrMiniGamePlaybtn.collider.enabled = enable;
		m_ptrBtnCamera.collider.enabled = enable;
		// Bottom shape 05 is set to false on every call, whatever enable is, so even
		// SetHudColliders(true) leaves it untappable.
		m_ptrMainMenu.transform.FindChild("Anchor - Bottom/HudBottomPanel/BottomRight/HudBottomShape_05").collider.enabled = false;
		m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07a").collider.enabled = enable;
		if ( MainMenuAction.isVideoAdsButtonActivated() )
			m_ptrvideoAd.collider.enabled = enable;
		UpdateHudButtonsColors(enable);
		
		
	}
	
	/// <summary>
	/// Called when EVENT_ENTIRE_TUTORIAL_FINISHED arrives. It turns on every collider that the
	/// steps in SetMainCollidersforTutorial switch off: the HUD, tiles, officer screen bars,
	/// character info buttons, room category and empty-room buttons, scroll rows, construction and
	/// move menus, exploration map, and the probing and away-mission panels. A control that a new
	/// tutorial step disables stays off after the tutorial unless it is also enabled here.
	/// </summary>
	public void SetMainCollidersTrueforTutorial()
	{
		
		SetHudColliders(true);
		
		// With true, this enables every active tile and then turns the tiles in SickCrewManager's
		// no-crew list back off.
		DisableCollidersforTiles(true);
		
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_01").collider.enabled = true;
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_02").collider.enabled = true;
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_03").collider.enabled = true;
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_04").collider.enabled = true;
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_05").collider.enabled = true;
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_06").collider.enabled = true;
		
		Transform BottomPannelTop_Normalchild = m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannelTop_Normal").transform;
		// Every direct child of the bottom bar and of the top bar must have a collider. These
		// loops set it without the null check that the officer panel loop further down uses.
		foreach( Transform child in BottomPannelTop_Normalchild)
		{
			child.collider.enabled = true;
			
		}
		
		Transform TopPannel_Normalchild = m_ptrOfficersScreen.transform.FindChild("TopPannel_Normal").transform;
		foreach( Transform child in TopPannel_Normalchild)
		{
			child.collider.enabled = true;
			
		}
		
		TopPannel_Normalchild.transform.FindChild("FrameTopShape_01").collider.enabled = true;
		
		m_ptrCharacterInfoBottom.transform.FindChild("CIBAssign_Pannel").collider.enabled = true;
		m_ptrCharacterInfoBottom.transform.FindChild("CIBBack_Pannel").collider.enabled = true;
		m_ptrCharacterInfoBottom.transform.FindChild("CIBTrain_Pannel").collider.enabled = true;
		m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").collider.enabled = true;
		
		m_ptrCharacterInfoBottom.transform.FindChild("CIBAssign_Pannel").collider.enabled = true;
		m_ptrCharacterInfoBottom.transform.FindChild("CIBBack_Pannel").collider.enabled = true;
		m_ptrCharacterInfoBottom.transform.FindChild("CIBTrain_Pannel").collider.enabled = true;
		m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").collider.enabled = true;
		m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_05").collider.enabled = true;
		// The left arrow gets a white default colour, the same colour step (3,0) gives the right
		// arrow.
		m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_05").GetComponent<UIButton>().defaultColor = Color.white;	
		m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_06").collider.enabled = true;
		
		m_ptrMenuBtnOperations.collider.enabled = true;
		m_ptrMenuBtnPersonnel.collider.enabled = true;
		m_ptrMenuBtnScience.collider.enabled = true;
		m_ptrMenuBtnSecurity.collider.enabled = true;
		m_ptrEmptyRoomClickMenu.transform.FindChild("Anchor - Bottom/Panel/btn_federation").collider.enabled = true;
		m_ptrEmptyRoomClickMenu.transform.FindChild("Anchor - Bottom/Panel/btn_exit").collider.enabled = true;
		EnableScrollColliders(true);
		EnableCollidersforExclamation(true);
		// GetChild(1) is the second row of the personnel grid, the one row step (1,1) leaves
		// enabled. The grid needs at least two rows or this throws.
		m_ptrScrollviewforPersonnel.transform.FindChild("UIGrid").transform.GetChild(1).collider.enabled = true;
				
		m_ptrConstructRoomsMenu.transform.FindChild("btnMove").collider.enabled = true;
		m_ptrConstructRoomsMenu.transform.FindChild("btn_Close").collider.enabled = true;
						
		m_ptrMoveMenu.transform.FindChild("btnMove").collider.enabled = true;
		m_ptrMoveMenu.transform.FindChild("borderTwo").collider.enabled = true;
		m_ptrMoveMenu.transform.FindChild("borderUpgrade").collider.enabled = true;
		m_ptrMoveMenu.transform.FindChild("btn_Close").collider.enabled = true;
		
		
		SetExplorationMapColliders(true);
		// Turns dragging of the personnel scroll view back on, which step (1,1) stopped.
		m_ptrScrollviewforPersonnel.GetComponent<UIDraggablePanel>().enabled = true;
		// Planets are switched through EVENT_ENABLE_EXPLORATION_PLANETS, the counterpart of the
		// disable event raised by steps (8,3), (2,3) and (1,3).
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_EXPLORATION_PLANETS);
		
		// Step (4,3) hid the probing time label by disabling its UILabel, so the component is
		// enabled here instead of a collider.
		m_ptrMainMenu.transform.FindChild("Anchor - Bottom/PannelProbing/BottomPannel_03/Text_Time").GetComponent<UILabel>().enabled = true;
		m_ptrPanelProbing.transform.FindChild("BottomPannel_05").collider.enabled = true;
		m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("BottomAnchor/btn_Reject").collider.enabled = true;
		
		Transform OfficerPanels = m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("OfficerPanels").transform;
		// Walks two levels, the officer panels and then their children, and skips any child
		// without a collider, so a panel may hold both plain sprites and buttons.
		foreach( Transform child in OfficerPanels)
		{
			foreach(Transform child1 in child)
			{
				Collider obj =  child1.collider;
				if(obj != null)
					obj.enabled = true;
			}
		}
		
		// Clears m_bIsAvatarWalking on the tile at row 28, column 3, which several tutorial steps
		// leave as the only tappable tile. getTilePtr must return a tile for that pair or the
		// assignment throws.
		Tile ptr = Tile.getTilePtr(28,3);
		ptr.m_bIsAvatarWalking = false;
		
	}
		
	
	/// <summary>
	/// Applies the input limits for one tutorial step, chosen by the pair (TutorialstepIndex,
	/// TutorialstepCount). The branches form a single else-if chain, so only the first matching
	/// pair runs. A pair with no branch changes nothing except the drag flag. Most branches first
	/// close a whole group, such as the HUD or all tiles, and then reopen the one control the step
	/// points at. Changes add up across steps until SetMainCollidersTrueforTutorial restores
	/// everything.
	/// </summary>
	public void SetMainCollidersforTutorial(int TutorialstepIndex,int TutorialstepCount)
	{
		
		// Drag is enabled on every call, before any branch is chosen, so no step turns view drag
		// off through this method.
		ViewDrag.m_benabledrag = true;
		
		// (0,0): the HUD goes off except the officers button, and all tile colliders go off.
		if(TutorialstepIndex == 0 && TutorialstepCount == 0)
		{			
			SetHudColliders(false);
			m_ptrOfficersbtn.collider.enabled = true;
			
			DisableCollidersforTiles(false);
		
		}
		else if(TutorialstepIndex == 0 && TutorialstepCount == 1) 
		{
			// (0,1) and (0,2) only close the exploration button. Other colliders keep what earlier
			// steps set.
			m_ptrExplorationbtn.collider.enabled = false;
		} 
		else if(TutorialstepIndex == 0 && TutorialstepCount == 2)
		{		
			m_ptrExplorationbtn.collider.enabled = false;
		}
		else if(TutorialstepIndex == 0 && TutorialstepCount == 3)
		{
			// (0,3) closes all tiles. (0,4) below closes the exploration map rows, which only has
			// an effect if that menu is active at that moment.
			DisableCollidersforTiles(false);
		}
		else if(TutorialstepIndex == 0 && TutorialstepCount == 4)
		{
			 SetExplorationMapColliders(false);			
		}
		
		
				
		else if(TutorialstepIndex == 1 && TutorialstepCount == 0)
		{
			// (1,0): the six officers screen bottom buttons and every child of the bottom and top
			// bars go off, and then a few controls are reopened.
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_01").collider.enabled = false;
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_02").collider.enabled = false;
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_03").collider.enabled = false;
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_04").collider.enabled = false;
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_05").collider.enabled = false;
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_06").collider.enabled = false;
			
			
			Transform BottomPannelTop_Normalchild = m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannelTop_Normal").transform;
			foreach( Transform child in BottomPannelTop_Normalchild)
			{
				child.collider.enabled = false;
				
			}

			Transform TopPannel_Normalchild = m_ptrOfficersScreen.transform.FindChild("TopPannel_Normal").transform;
			foreach( Transform child in TopPannel_Normalchild)
			{
				child.collider.enabled = false;
				
			}

			// FrameTopShape_01 is a child of TopPannel_Normal, so it must be enabled after the
			// loop that turned all its siblings off. Enabled before that loop, it would end up
			// disabled.
			TopPannel_Normalchild.transform.FindChild("FrameTopShape_01").collider.enabled = true;			
			m_ptrPanelUnexplored.transform.FindChild("BottomPannel_05").collider.enabled = true;
			m_ptrPanelProbing.transform.FindChild("BottomPannel_05").collider.enabled = true;
			m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("BottomAnchor/btn_Reject").collider.enabled = true;
		}
		else if(TutorialstepIndex == 2 && TutorialstepCount == 0)
		{
			// (2,0): every character info bottom button and the right officer arrow go off. (3,0)
			// reopens assign and the arrow.
			m_ptrCharacterInfoBottom.transform.FindChild("CIBAssign_Pannel").collider.enabled = false;
			m_ptrCharacterInfoBottom.transform.FindChild("CIBBack_Pannel").collider.enabled = false;
			m_ptrCharacterInfoBottom.transform.FindChild("CIBTrain_Pannel").collider.enabled = false;
			m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").collider.enabled = false;
		}
		
		else if(TutorialstepIndex == 3 && TutorialstepCount == 0)
		{
			m_ptrCharacterInfoBottom.transform.FindChild("CIBAssign_Pannel").collider.enabled = true;
			m_ptrCharacterInfoBottom.transform.FindChild("CIBBack_Pannel").collider.enabled = false;
			m_ptrCharacterInfoBottom.transform.FindChild("CIBTrain_Pannel").collider.enabled = false;
			
			m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").collider.enabled = true;
			// The arrow's default colour becomes white, and UpdateColor(true,true) applies it now,
			// so the arrow shows in white at once.
			m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").GetComponent<UIButton>().defaultColor = Color.white;	
			m_ptrOfficerInfoLeftPanel.transform.FindChild("OfficerArrows/OfficerInfoShape_06").GetComponent<UIButton>().UpdateColor(true,true);
		}
		
		else if(TutorialstepIndex == 4 && TutorialstepCount == 0)
		{
			// (4,0): the top frame goes off again and OffScr_06 is reopened.
			Transform TopPannel_Normalchild = m_ptrOfficersScreen.transform.FindChild("TopPannel_Normal").transform;
			TopPannel_Normalchild.transform.FindChild("FrameTopShape_01").collider.enabled = false;
			m_ptrOfficersScreen.transform.FindChild("BottomPannel/BottomPannel_Bottom/OffScr_06").collider.enabled = true;
		}
		
		else if(TutorialstepIndex == 4 && TutorialstepCount == 2)
		{
			// (4,2), (5,2), (6,2) and (7,2) all close every tile. The last three also close the
			// HUD, and (7,2) then reopens top shape 07.
			DisableCollidersforTiles(false);
		}
		else if(TutorialstepIndex == 5 && TutorialstepCount == 2)
		{
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			
		}
		else if(TutorialstepIndex == 7 && TutorialstepCount == 0)
		{
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			// The order matters: all tiles go off first, then EnableColliderforTiles reopens tile
			// 28,3, so it is the only tile that can be tapped. With the two calls reversed, that
			// tile would end off as well. (2,1) below does the same.
			EnableColliderforTiles(28,3,true);
			
		}
		
		else if(TutorialstepIndex == 1 && TutorialstepCount == 1)
		{
			// (1,1): the category buttons, empty-room buttons, every scroll row and every
			// exclamation go off. Then the second personnel row is reopened and scrolling is
			// stopped, so that one room item is the only one the player can pick.
			m_ptrMenuBtnOperations.collider.enabled = false;
			m_ptrMenuBtnPersonnel.collider.enabled = false;
			m_ptrMenuBtnScience.collider.enabled = false;
			m_ptrMenuBtnSecurity.collider.enabled = false;
			m_ptrEmptyRoomClickMenu.transform.FindChild("Anchor - Bottom/Panel/btn_federation").collider.enabled = false;
			m_ptrEmptyRoomClickMenu.transform.FindChild("Anchor - Bottom/Panel/btn_exit").collider.enabled = false;
			EnableScrollColliders(false);
			EnableCollidersforExclamation(false);
			m_ptrScrollviewforPersonnel.transform.FindChild("UIGrid").transform.GetChild(1).collider.enabled = true;
			
			m_ptrScrollviewforPersonnel.GetComponent<UIDraggablePanel>().enabled = false;
			
		}
		else if(TutorialstepIndex == 2 && TutorialstepCount == 1)
		{
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			EnableColliderforTiles(28,3,true);
			
		}
		else if(TutorialstepIndex == 3 && TutorialstepCount == 1)
		{
			// (3,1): in the construction menu, move and close go off and borderTwo is turned on,
			// and tile 28,3 is closed again.
			m_ptrConstructRoomsMenu.transform.FindChild("btnMove").collider.enabled = false;
			m_ptrConstructRoomsMenu.transform.FindChild("btn_Close").collider.enabled = false;
			m_ptrConstructRoomsMenu.transform.FindChild("borderTwo").collider.enabled = true;
			EnableColliderforTiles(28,3,false);
			
		}
		else if(TutorialstepIndex == 6 && TutorialstepCount == 1)
		{
			// (6,1): construction move goes off and tile 28,3 becomes the only open tile, with the
			// HUD closed.
			m_ptrConstructRoomsMenu.transform.FindChild("btnMove").collider.enabled = false;
			DisableCollidersforTiles(false);
			EnableColliderforTiles(28,3,true);
			SetHudColliders(false);
			
		}		
		else if(TutorialstepIndex == 1 && TutorialstepCount == 2)
		{
			// (1,2): the move menu loses move, upgrade and close, and all tiles go off. borderTwo
			// keeps its state until (2,2) turns it off.
			m_ptrMoveMenu.transform.FindChild("btnMove").collider.enabled = false;
			m_ptrMoveMenu.transform.FindChild("borderUpgrade").collider.enabled = false;
			m_ptrMoveMenu.transform.FindChild("btn_Close").collider.enabled = false;
			EnableColliderforTiles(28,3,false);
			DisableCollidersforTiles(false);
											
		}
		
		else if(TutorialstepIndex == 2 && TutorialstepCount == 2)
		{
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			EnableColliderforTiles(28,3,true);
			m_ptrMoveMenu.transform.FindChild("borderTwo").collider.enabled = false;
			
		}
		else if(TutorialstepIndex == 3 && TutorialstepCount == 2)
		{
			
			// (3,2) only reopens tile 28,3. Other tiles stay as the previous step set them.
			EnableColliderforTiles(28,3,true);
			
		}
		else if(TutorialstepIndex == 6 && TutorialstepCount == 2)
		{
			SetHudColliders(false);
			DisableCollidersforTiles(false);
		}
		
		else if(TutorialstepIndex == 8 && TutorialstepCount == 3)
		{
			// (8,3): the HUD and exploration map rows go off, planets are disabled through an
			// event, and the probing panel's BottomPannel_05 goes off.
			SetHudColliders(false);
			SetExplorationMapColliders(false);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_EXPLORATION_PLANETS);
			m_ptrPanelProbing.transform.FindChild("BottomPannel_05").collider.enabled = false;
		}
		
		else if(TutorialstepIndex == 7 && TutorialstepCount == 2)
		{
			
			SetHudColliders(false);
			DisableCollidersforTiles(false);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").collider.enabled = true;
		}
		else if(TutorialstepIndex == 2 && TutorialstepCount == 3)
		{
			// (2,3): like (8,3), but on the unexplored panel, closing both BottomPannel_04 and
			// BottomPannel_05.
			SetHudColliders(false);
			SetExplorationMapColliders(false);
			m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").collider.enabled = false;
			m_ptrPanelUnexplored.transform.FindChild("BottomPannel_05").collider.enabled = false;
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_EXPLORATION_PLANETS);
		}
		
		else if(TutorialstepIndex == 3 && TutorialstepCount == 3)
		{
			// (3,3): after EVENT_SET_SYSTEM_COLOR is sent, only BottomPannel_04 of the unexplored
			// panel is reopened.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SET_SYSTEM_COLOR);
			m_ptrPanelUnexplored.transform.FindChild("BottomPannel_04").collider.enabled = true;
			m_ptrPanelUnexplored.transform.FindChild("BottomPannel_05").collider.enabled = false;
		}
		
		
		else if(TutorialstepIndex == 4 && TutorialstepCount == 3)
		{
			// (4,3) closes the probing button and hides its time label by disabling the UILabel.
			m_ptrPanelProbing.transform.FindChild("BottomPannel_05").collider.enabled = false;
			m_ptrMainMenu.transform.FindChild("Anchor - Bottom/PannelProbing/BottomPannel_03/Text_Time").GetComponent<UILabel>().enabled = false;
		}
		
		
		else if(TutorialstepIndex == 6 && TutorialstepCount == 3)
		{
			// (6,3) only hides the tutorial view and returns without touching any collider.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
			return;
		}
		else if(TutorialstepIndex == 6 && TutorialstepCount == 4)
		{
			// (6,4): the reject button and every officer panel child go off, then only the
			// children of the Security group are reopened. (7,4) does the same for Medical, and
			// (8,4) leaves every group off.
			m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("BottomAnchor/btn_Reject").collider.enabled = false;
			Transform OfficerPanels = m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("OfficerPanels").transform;
			foreach( Transform child in OfficerPanels)
			{
				foreach(Transform child1 in child)
				{
					Collider obj =  child1.collider;
					if(obj != null)
						obj.enabled = false;
				}
			}
			
			// FindChild must find a Security child under OfficerPanels. A null result throws when
			// .transform is read.
			Transform Securityobj = OfficerPanels.transform.FindChild("Security").transform;
			foreach(Transform ch in Securityobj)
			{
				Collider obj =  ch.collider;
				if(obj != null)
					obj.enabled = true;
			}
			
			
		}
		else if(TutorialstepIndex == 7 && TutorialstepCount == 4)
		{
			Transform OfficerPanels = m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("OfficerPanels").transform;
			foreach( Transform child in OfficerPanels)
			{
				foreach(Transform child1 in child)
				{
					Collider obj =  child1.collider;
					if(obj != null)
						obj.enabled = false;
				}
			}
			
			Transform Medicalobj = OfficerPanels.transform.FindChild("Medical").transform;
			foreach(Transform ch in Medicalobj)
			{
				Collider obj =  ch.collider;
				if(obj != null)
					obj.enabled = true;
			}
		}
		else if(TutorialstepIndex == 8 && TutorialstepCount == 4)
		{
			Transform OfficerPanels = m_ptrAwayMissionCharacterSelectionPanel.transform.FindChild("OfficerPanels").transform;
			foreach( Transform child in OfficerPanels)
			{
				foreach(Transform child1 in child)
				{
					Collider obj =  child1.collider;
					if(obj != null)
						obj.enabled = false;
				}
			}
		}
		
		else if(TutorialstepIndex == 12 && TutorialstepCount == 4)
		{
			// (12,4): the assignments button is the only HUD control left open, exploration is
			// closed, and the four tutorial assignments are marked done.
			SetHudColliders(false);
			m_ptrbtnAssignment.collider.enabled = true;
			m_ptrExplorationbtn.collider.enabled = false;
			
			SetTutorialAssigmentsasComplete();
		}
		
		
		else if(TutorialstepCount == 5)
		{
			// Matches step count 5 with any index, because no earlier branch uses count 5. It does
			// the same as (12,4) and also sets the XP and active crew colliders to false.
			SetHudColliders(false);
			m_ptrbtnAssignment.collider.enabled = true;
			m_ptrExplorationbtn.collider.enabled = false;
			m_ptrBtnXpCount.collider.enabled = false; 
			m_ptrBtnActiveCrew.collider.enabled = false;
			SetTutorialAssigmentsasComplete();
		}
		else if(TutorialstepIndex == 1 && TutorialstepCount == 3)
		{
			// (1,3) comes after the count-5 branch and only disables the exploration planets.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_EXPLORATION_PLANETS);
		}
		
	}
	
	/// <summary>
	/// Marks four fixed assignment codes as done. For each code it fetches the data, updates the
	/// assignment manager, adds the code to m_pszCompletedAssignments and saves it through
	/// SessionManager. After the loop the assignment counter is refreshed once. GetAssignmentData
	/// must return data for every code, because the result is passed on without a check.
	/// </summary>
	public void SetTutorialAssigmentsasComplete()
	{
		string[] str = new string[4];
		str[0] = "e287";
		str[1] = "e31";
		str[2] = "e222";
		str[3] = "e248";
		
		for(int index = 0; index < str.Length; index++)
		{
			AssignmentsStructData assignData = AssignmentManager.GetSharedInstance().GetAssignmentData(str[index]);
			AssignmentManager.GetSharedInstance().UpdateAssignmentsasComplete(assignData);
			AssignmentManager.GetSharedInstance().m_pszCompletedAssignments.Add(str[index]);
			SessionManager.SharedInstance().SaveCompletedAssignment(assignData);
			
		}
		// The counter is set to the number of assignments for the current level, read after all
		// four updates.
		SetAssignmentcount(AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(HUDdisplay.GetCurrentLevel()).Count);
	}
	
	/// <summary>
	/// Despite the name, true enables tile colliders and false disables them. Only tiles whose game
	/// object is active change. Inactive tiles keep their collider state. When enabling, the tiles
	/// in listNocrewforworkSchedule are then set to !enable, which is false, so rooms with no crew
	/// for their work schedule stay untappable. Disabling skips that list.
	/// </summary>
	public void DisableCollidersforTiles(bool enable)
	{
		for(int index = 0; index < Map.m_pszTileArray.Count; index++)
		{
			if(Map.m_pszTileArray[index].m_pGameObjectPtr.activeSelf)
			{
				Map.m_pszTileArray[index].m_pGameObjectPtr.collider.enabled = enable;
			}
		}
		if(enable && SickCrewManager.GetSharedInstance().listNocrewforworkSchedule.Count > 0)
		{
			foreach(Tile tileobj in SickCrewManager.GetSharedInstance().listNocrewforworkSchedule)
			{
				tileobj.m_pGameObjectPtr.collider.enabled = !enable;
			}
		}
		
	}
	
	/// <summary>
	/// Sets one tile's collider by row and column, whether or not its game object is active, unlike
	/// DisableCollidersforTiles. getTilePtr must return a tile for the pair.
	/// </summary>
	public void EnableColliderforTiles(int row, int col, bool enable)
	{
		Tile tilePtr = Tile.getTilePtr(row,col);
		tilePtr.m_pGameObjectPtr.collider.enabled = enable;
	}
	
	
	
	/// <summary>
	/// Searches m_pszOfficerTrainingInfos in order for the first entry whose code equals the
	/// argument. It returns that entry's alternativeChallenge list as stored, or null when no entry
	/// matches, so callers must handle null. Each entry's code must be non-null, because Equals is
	/// called on it.
	/// </summary>
	List<string> GetChallengestoLoadafterTraining(string code)
	{
		for(int index = 0; index < m_pszOfficerTrainingInfos.Count; index++)
		{
			if(m_pszOfficerTrainingInfos[index].code .Equals (code))
			{
				return m_pszOfficerTrainingInfos[index].alternativeChallenge;	
			}	
			
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Returns the controller's own dictionary, not a copy, so a caller that changes it changes the
	/// room scroll data here.
	/// </summary>
	public Dictionary<ScrollItem,BaseRoom> GetRoomScrollInfo()
	{
		return m_pszRoomsScroll;
	}
	
	/// <summary>
	/// Reads the speed-up cost back as text from the construction menu label. It returns whatever
	/// was last written there, including the "1" forced during the tutorial.
	/// </summary>
	public string GetDilithiumCnt()
	{
		return m_ptrConstructRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text;
	}
	
	
	
	/// <summary>
	/// Does the same for the training menu label, which EVENT_ENABLE_ROOMTRAINPANEL fills from the
	/// training timer.
	/// </summary>
	public string GetDilithiumCntforTraining()
	{
		return m_ptrTrainRoomsMenu.transform.FindChild("borderTwo/lbl_SpeedupCnt").GetComponent<UILabel>().text;
	}
	
}
