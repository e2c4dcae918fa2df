/*
 * Looks up room, officer-training and ship-capability records by code, and fills several UI panels
 * from them and from session data. The lookups scan m_pszBaseRooms, m_pszOfficerTrainingInfos and
 * m_pszShipCapabilites in order and return the first match, and some store the hit in shared
 * fields. SetRoomInfoDisplayData combines room info, map upgrade rules, free crew, player level
 * and resources to set the upgrade button's label, colour and enabled state, along with the flags
 * _isRoomCanUpgrade, isCostDetails and isFromRoomUpgradeSpeedUp. The speed-up panel and the shop
 * and ship screens find their labels by child path and fill them in. InitMaprootObject has to run
 * before GetMaprootObject or SetHullShip1Zorder are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This class is used for displaying UI in game and perform button action events

public partial class UIController : IEventListener
{
	//method used to get the Officer training info for the given code
	public OfficerTrainingInfo GetOfficerTrainingInfo(string code)
	{
		// The tempInfo field is replaced on every call, so a code with no match returns a new
		// default OfficerTrainingInfo and not the previous result.
		tempInfo = new OfficerTrainingInfo();

		for (int i = 0; i < m_pszOfficerTrainingInfos.Count; i++) {
			if(m_pszOfficerTrainingInfos[i].code.Equals(code)) {
				tempInfo = m_pszOfficerTrainingInfos[i];
				return tempInfo;
			}
		}
		return tempInfo;
	}

	public bool checkisResourceRoom(string code)
	{
		for (int i = 0; i < m_pszBaseRooms.Count; i++) {
			// The test matches the exact runtime type, so a subclass of ResourceRoomInfo is not
			// counted even if its code matches.
			if(m_pszBaseRooms[i].GetType() == typeof(ResourceRoomInfo) && ((ResourceRoomInfo)m_pszBaseRooms[i]).code.Equals(code)) {
				return true;
			}
		}

		return false;
	}

	public Type GetRoomType(string code)
	{
		Type roomType=null;
		for (int j = 0; j < m_pszBaseRooms.Count; j++)
		{
			// Unlike the other lookups, this one compares roomCode on any room type and returns
			// the runtime type of the first match, or null if nothing matches.
			if(m_pszBaseRooms[j].roomCode == code)
			{
				roomType = m_pszBaseRooms[j].GetType();
				break;
			}
		}
		return roomType;
	}

	//method used to set the ShipCapabilties info 
	public ShipCapabilities GetCurrentShipCapability(string code)
	{
		// On a match the record is stored in m_tempShipCapability; with no match, the method
		// returns whatever that field already held from an earlier call.
		foreach (ShipCapabilities obj in m_pszShipCapabilites) {
			if(obj.code.Equals(code))
			{
				m_tempShipCapability=obj;
				return m_tempShipCapability;
			}
		}
		return m_tempShipCapability;
	}

	public bool OfficerStorySpeedUpPanelAnim(bool playInverse, bool forceDown = false)
	{
		// If any step of the dilithium lookup throws, the caught exception leaves this default of
		// 1, so the panel still shows a price.
		int reqdDlth = 1;
		try
		{
			reqdDlth = RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)OfficerStoryControl.SharedInstance().m_SelectedOfficerStory.GetStoryTimer().GetTimeRemaining(), Const.k_Dilithium_Type.kStory);
		}
		catch (Exception e)
		{

		}
		
		// The displayed flag is set before the early return, so it follows playInverse even when
		// the call returns false.
		isOfficerStorySpeedPanelDisplayed = !playInverse;
		int directionToPlay = playInverse ? -1 : 1;
		// An animation that is already playing is not restarted unless forceDown is true, and the
		// caller gets false.
		if (m_ptrOfficerStorySpeedupPanel.animation.IsPlaying("OfficerStorySpeedUp") && forceDown == false)
		{
			return false;
		}

		if (playInverse)
		{
			// Reverse play needs the clip to start at its end, because speed is set to -1 below
			// and the clip then runs back to time zero.
			m_ptrOfficerStorySpeedupPanel.animation["OfficerStorySpeedUp"].time = m_ptrOfficerStorySpeedupPanel.animation["OfficerStorySpeedUp"].length;
		}
		m_ptrOfficerStorySpeedupPanel.transform.FindChild("SpeedUpBar/SpeedUpText").GetComponent<UILabel>().text = reqdDlth + " DILITHIUM TO SPEED UP";
		// The comparison is against the global dilithium balance. For example, a balance of 5
		// against a cost of 8 shows INSUFFICIENT DILITHIUM and disables the button.
		if (HUDdisplay.g_iDilithium < reqdDlth)
		{
			m_ptrOfficerStorySpeedupPanel.transform.FindChild("SpeedUp/SpeedUpText").GetComponent<UILabel>().text = "INSUFFICIENT DILITHIUM";

			//disable speedup button
			m_ptrOfficerStorySpeedupPanel.transform.FindChild("SpeedUp").GetComponent<UIButton>().enabled = false;
		}
		else
		{
			m_ptrOfficerStorySpeedupPanel.transform.FindChild("SpeedUp/SpeedUpText").GetComponent<UILabel>().text = "SPEED UP";
			m_ptrOfficerStorySpeedupPanel.transform.FindChild("SpeedUp").GetComponent<UIButton>().enabled = true;
		}

		m_ptrOfficerStorySpeedupPanel.animation["OfficerStorySpeedUp"].wrapMode = WrapMode.Once;
		m_ptrOfficerStorySpeedupPanel.animation["OfficerStorySpeedUp"].speed = directionToPlay;
		m_ptrOfficerStorySpeedupPanel.animation.Play("OfficerStorySpeedUp");

		return true;
		}
	//set the room information in the Ui based on the room code
	void SetRoomInfoDisplayData(string roomCode, Tile tile,GameObject _infoUpgradeButton)
	{
		m_bIsRoomPlaced=true;
		List<int> unlockLevels = new List<int>();
		BaseRoom roomInfo = tile.m_ptrICurrentRoom.m_ptrIRoomInfo;
		// Only ResourceRoomInfo and TraitRoomInfo (exact types) supply unlock levels. Any other
		// room keeps the empty list, so maxLevels stays 0 and the button is greyed out below.
		if(roomInfo.GetType() == typeof(ResourceRoomInfo)) {
			unlockLevels = ((ResourceRoomInfo)roomInfo).upgradeUnlocklevel;
		} else if(roomInfo.GetType() == typeof(TraitRoomInfo)) {
			unlockLevels = ((TraitRoomInfo)roomInfo).upgradeUnlocklevel;

		} 
		int maxLevels=0;
		
		bool isEnabled = Map.GetSharedInstance().CanUpgradetoNextlevel(roomCode, tile);
		int currentroomlvl = tile.getUpgradeLevel();
		
		int nextreqlevel=Map.GetSharedInstance().GetnextUpgradeLevel();

		if(unlockLevels != null)
			maxLevels=unlockLevels.Count;
		int numberOfCrewAssigned = CharacterControl.SharedInstance().GetFreeCrewAvatarList().Count;
		// A level past the last unlock is clamped to maxLevels + 1 and written back to the tile.
		// For example, with 3 unlock levels, a stored level of 7 becomes 4, which later selects
		// FULLY UPGRADED.
		if(currentroomlvl > maxLevels) 
		{
			currentroomlvl = maxLevels + 1;
			tile.setUpgradeLevel(currentroomlvl);
		}
		// The cost is read for the clamped level, so it is looked up after the write-back above.
		Cost currentCost = RoomCostHelper.GetSharedInstance().GetCurrentUpgradeCost(roomCode, currentroomlvl);

		Transform _upgradeLabelText;
		_upgradeLabelText = _infoUpgradeButton.transform.FindChild("Text_Upgrade");
		UILabel _lblUpgrade = _upgradeLabelText.GetComponent< UILabel > ();
		_lblUpgrade.text = "UPGRADE";
		// The label and colour are reset first so that the look from an earlier call does not
		// carry over into a branch that only changes some of them.
		_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);

		if((unlockLevels == null) || (maxLevels==0)) 
		{
			isCostDetails = false;
			isFromRoomUpgradeSpeedUp = false;
			_isRoomCanUpgrade = false;
			_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
			_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = Color.gray;
		} 
		else 
		{
			// The branches are checked in priority order: free crew, then player level, then
			// resources or an upgrade in progress, then crew still walking in, and finally ready.
			// A tile that is upgrading or assigning resources skips the free-crew check.
			if(numberOfCrewAssigned == 0 && tile.getTileState() != Tile.ETileState.Upgrading && tile.getTileState() != Tile.ETileState.ResourceAssign) {

				_lblUpgrade.text = "FREE CREW REQUIRED";
				_isRoomCanUpgrade = false;
				isCostDetails = false;
				isFromRoomUpgradeSpeedUp = false;
				_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
				_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = Color.gray;
			} else if(nextreqlevel > HUDdisplay.g_icurrentLevel) {
				isFromRoomUpgradeSpeedUp = false;
				_isRoomCanUpgrade=false;
				isCostDetails = false;
				_lblUpgrade.text = "REQUIRES LEVEL " + nextreqlevel;
				_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
				_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = Color.gray;
			} else if(!HUDdisplay.CheckCostValuesFor3Resources(currentCost.command, currentCost.research, currentCost.power) || tile.getTileState() == Tile.ETileState.Upgrading) {
				if(tile.getTileState()==Tile.ETileState.Upgrading)
				{
					isFromRoomUpgradeSpeedUp = true;
					// The speed-up price comes from the remaining time of m_ptrItimer, converted
					// to an int, and not from the tile itself.
					_lblUpgrade.text="SPEED UP\n"+RoomCostHelper.GetSharedInstance().GetRequiredDilithium((int)m_ptrItimer.GetTimeRemaining(),Const.k_Dilithium_Type.kUpgrade).ToString()+" DILITHIUM";
					isCostDetails=false;
					// Speed-up stays disabled while avatars are still walking to the tile.
					if(tile.m_AvatarsWalkingList.Count>0)
					{
						_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
						_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = new Color32(128, 128, 128, 255);
					}
					else
					{
						_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = true;
						_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = new Color32(163, 81, 138, 255);
					}
				}
				else if(!HUDdisplay.CheckCostValuesFor3Resources(currentCost.command, currentCost.research, currentCost.power))
				{
					isFromRoomUpgradeSpeedUp = false;
					_isRoomCanUpgrade=false;
					// isCostDetails is set to true only in this branch, where the cost cannot be
					// paid.
					isCostDetails=true;
					_lblUpgrade.text="INSUFFICIENT RESOURCES";
					_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
					_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = Color.gray;
				}
			} else if(tile.getTileState()==Tile.ETileState.ResourceAssign && tile.m_AvatarsWalkingList.Count>0){
				isFromRoomUpgradeSpeedUp = false;
				_isRoomCanUpgrade=false;
				_lblUpgrade.text="UPGRADE";
				_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
				_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = Color.gray;
			} else {
				isFromRoomUpgradeSpeedUp = false;
				_isRoomCanUpgrade=true;
				_lblUpgrade.text="UPGRADE";
				_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled=true;
				_infoUpgradeButton.gameObject.GetComponent<UISprite>().color=Color.white;
			}

			// This check comes last, so a fully upgraded room overrides whatever label and state
			// the branches above chose.
			if(currentroomlvl>maxLevels)
			{
				_lblUpgrade.text="FULLY UPGRADED";
				isCostDetails=false;
				_isRoomCanUpgrade=false;
				isFromRoomUpgradeSpeedUp = false;
				_infoUpgradeButton.gameObject.GetComponent<UIButton>().enabled = false;
				_infoUpgradeButton.gameObject.GetComponent<UISprite>().color = Color.gray;
			}
		}
	}
	//gets the base room
	public BaseRoom GetBaseRoom(string code)
	{
		// Each of the six listed room types is matched by exact type and its own code field.
		// Entries of any other type are skipped, and null is returned when nothing matches.
		for (int i = 0; i < m_pszBaseRooms.Count; i++)
		{
			if(m_pszBaseRooms[i].GetType() == typeof(ResourceRoomInfo))
			{
				if(((ResourceRoomInfo)m_pszBaseRooms[i]).code.Equals(code))
				{
					return m_pszBaseRooms[i];
				}

			}else if(m_pszBaseRooms[i].GetType() == typeof(CrewRoomInfo))
			{
				if(((CrewRoomInfo)m_pszBaseRooms[i]).code.Equals(code))
				{
					return m_pszBaseRooms[i];
				}
			}else if(m_pszBaseRooms[i].GetType() == typeof(TrainingRoomInfo))
			{
				if(((TrainingRoomInfo)m_pszBaseRooms[i]).code.Equals(code))
				{
					return m_pszBaseRooms[i];
				}
			}else if(m_pszBaseRooms[i].GetType() == typeof(ExamsRoomInfo))
			{
				if(((ExamsRoomInfo)m_pszBaseRooms[i]).code.Equals(code))
				{
					return m_pszBaseRooms[i];
				}
			}else if(m_pszBaseRooms[i].GetType() == typeof(BoostRoomInfo))
			{
				if(((BoostRoomInfo)m_pszBaseRooms[i]).code.Equals(code))
				{
					return m_pszBaseRooms[i];
				}
			}else if(m_pszBaseRooms[i].GetType() == typeof(TraitRoomInfo))
			{
				if(((TraitRoomInfo)m_pszBaseRooms[i]).code.Equals(code))
				{
					return m_pszBaseRooms[i];
				}
			}

		}

		return null;
	}


	public void InitMaprootObject()
	{
		// The lookups are by name and path and throw if MapRootObject or the ship child is
		// missing, which leaves the cached references unset.
		m_ptrMaprootObject = GameObject.Find("MapRootObject").gameObject;
		m_ptrhullShip1 = m_ptrMaprootObject.transform.FindChild ("CompleteShip_New/Ship_TOS/Ship1").gameObject;
	}
	
	public void SetHullShip1Zorder(float size)
	{
		// Only the local z changes, and x and y are kept, so this moves the hull's draw depth
		// without moving it on screen.
		m_ptrhullShip1.transform.localPosition = new Vector3 (m_ptrhullShip1.transform.localPosition.x, 
		                                                      m_ptrhullShip1.transform.localPosition.y, size);
	}


	public GameObject GetMaprootObject (){
		return m_ptrMaprootObject;
	}
	
	//Shopcode
	public void SetPackInfoValues(Hashtable packInfo)
	{
		GameObject packname =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Center/Text_Next Generation Pack").gameObject;
		GameObject description =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Center/Text_Message").gameObject;
		GameObject enddate =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Bottom/Numeric_Date").gameObject;
		GameObject purchase =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Bottom/BottomPanel_04/Text_Buy").gameObject;
		GameObject price =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Bottom/BottomPanel_02/Numeric_1.99").gameObject;
		GameObject buildCost =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Bottom/BottomPanel_01/Text_Cost").gameObject;
		GameObject m_ptrexpiretext =  m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Bottom/Text_Expires").gameObject;
		GameObject temppackname =  m_ptrNextGenerationScreen.transform.FindChild ("Label").gameObject;

		// packInfo must contain packName, description, code and iapCost, because each value is
		// converted with ToString directly.
		packname.GetComponent<UILabel> ().text = packInfo ["packName"].ToString();
		description.GetComponent<UILabel> ().text = packInfo ["description"].ToString();
		string packcode = packInfo ["code"].ToString ();
		
		// With no endDate, both the date and the expiry label are hidden.
		string packenddate = packInfo["endDate"] != null ? packInfo["endDate"].ToString () : null;
		if (packenddate != null) {
			enddate.GetComponent<UILabel> ().text = packenddate;

		} else {
			enddate.SetActive (false);
			m_ptrexpiretext.SetActive (false);
		}
		ArrayList purchasedpacks = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["PurchasedPacks"] as ArrayList;
		// The price starts as iapCost and is replaced by the localised string saved under
		// LocalisedCurrency when that JSON has an entry for the pack's iapidentifier.
		string _localPrice=packInfo ["iapCost"].ToString ();

		if (PlayerPrefs.HasKey ("LocalisedCurrency")) {
			Hashtable _localisedCurrencies=new Hashtable();
			PListManager.ParseJSONText(PlayerPrefs.GetString("LocalisedCurrency"),ref _localisedCurrencies);
			if(_localisedCurrencies.ContainsKey(packInfo["iapidentifier"].ToString()))
			{
				_localPrice=_localisedCurrencies[packInfo ["iapidentifier"].ToString()].ToString();
			}
		}
		price.GetComponent<UILabel> ().text = _localPrice;
		purchase.GetComponent<UILabel>().text="BUY";

		// A pack code found in the session's PurchasedPacks list shows OWNED and hides both price
		// labels.
		if (purchasedpacks != null && purchasedpacks.Contains (packcode)) {
			
			purchase.GetComponent<UILabel>().text="OWNED";
			buildCost.SetActive (false);
			price.SetActive (false);
		}

		temppackname.GetComponent<UILabel> ().text = packcode;
		m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Center/ship").GetComponent<UISprite> ().atlas = MainDriver.packsAtlas;
		// The sprite name is the pack code with _1 appended, looked up in MainDriver.packsAtlas.
		// For example, code X gives sprite X_1.
		m_ptrNextGenerationScreen.transform.FindChild ("Anchor_Center/ship").GetComponent<UISprite> ().spriteName = packcode+"_1";
	}
		
	public void SetOriginalShipInfoValues()
	{
		GameObject packname =  m_ptrOriginalSeriesShipInfo.transform.FindChild("Anchor_Center/Text_Next Generation Pack").gameObject;
		GameObject description =  m_ptrOriginalSeriesShipInfo.transform.FindChild("Anchor_Center/Text_Message").gameObject;
		GameObject purchase = m_ptrOriginalSeriesShipInfo.transform.FindChild ("Anchor_Bottom/BottomPanel_04/Text_Buy").gameObject;
		
		// The ship record is read from entity group oc129, entry o2444, in the global entity table
		// loaded by MainDriver.
		Hashtable packInfodata = (Hashtable)MainDriver.g_hashEntityGroups["oc129"];
		Hashtable entitydetails = packInfodata["entities"] as Hashtable;
		
		Hashtable packInfo = entitydetails["o2444"] as Hashtable;
		
		packname.GetComponent<UILabel>().text = packInfo["shipName"].ToString();
		description.GetComponent<UILabel>().text = packInfo["description"].ToString();
		
		ArrayList purchasedpacks = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["PurchasedShipCodes"] as ArrayList;
		string shipCode=SessionManager.SharedInstance().RetrieveHUDDetailsValue()["shipCode"].ToString();
		// The label shows EQUIP by default and changes to ACTIVE only when the session's current
		// shipCode is o2444.
		purchase.GetComponent<UILabel>().text="EQUIP";
		
		if (shipCode.CompareTo("o2444") == 0)
		{
			purchase.GetComponent<UILabel>().text="ACTIVE";
		}
		
	}
	
	public void SetNextGenShipInfoValues()
	{
		GameObject packname =  m_ptrNextGenerationShipInfo.transform.FindChild("Anchor_Center/Text_Next Generation Pack").gameObject;
		GameObject description =  m_ptrNextGenerationShipInfo.transform.FindChild("Anchor_Center/DraggablePanel/Text_Message").gameObject;
		GameObject purchase = m_ptrNextGenerationShipInfo.transform.FindChild ("Anchor_Bottom/BottomPanel_04/Text_Buy").gameObject;
		GameObject localCost = m_ptrNextGenerationShipInfo.transform.FindChild ("Anchor_Bottom/BottomPanel_02/Text_price").gameObject;
		GameObject StandardCost = m_ptrNextGenerationShipInfo.transform.FindChild ("Anchor_Bottom/BottomPanel_01/Text_Buy").gameObject;
		
		Hashtable packInfodata = (Hashtable)MainDriver.g_hashEntityGroups["oc129"];
		Hashtable entitydetails = packInfodata["entities"] as Hashtable;
		
		// This uses the same entity group as the original-series screen, but entry o2445.
		Hashtable packInfo = entitydetails["o2445"] as Hashtable;
		
		packname.GetComponent<UILabel>().text = packInfo["shipName"].ToString();
		description.GetComponent<UILabel>().text = packInfo["description"].ToString();
		localCost.GetComponent<UILabel>().text = packInfo["iapCost"].ToString(); 

		ArrayList purchasedpacks = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["PurchasedShipCodes"] as ArrayList;
		string shipCode=SessionManager.SharedInstance().RetrieveHUDDetailsValue()["shipCode"].ToString();
		
		// An owned ship shows EQUIP and hides both cost labels. Otherwise it shows BUY.
		if (purchasedpacks != null && purchasedpacks.Contains ("o2445")) 
		{		
			purchase.GetComponent<UILabel>().text="EQUIP";
			localCost.SetActive (false);
			StandardCost.SetActive (false);
		} 
		else 
		{
			purchase.GetComponent<UILabel>().text="BUY";

		}
		
		// ACTIVE overrides either label when this ship is the one currently set in the session.
		if (shipCode.CompareTo("o2445") == 0)
		{
			purchase.GetComponent<UILabel>().text="ACTIVE";
		}
}

	}
