/*
 * Fills a three-slot uniform screen from the uniform entity group in MainDriver.g_hashEntityGroups
 * and the player's HUD details from SessionManager, and reacts to purchase events for those
 * uniforms. A single shared instance is created on the first GetSharedInstance call, and its
 * constructor registers the event listeners, finds the panel under the NUI camera and fills the
 * screen once. SetValuesToScreen and UpdateLocalisedCost both map the first three entity keys to
 * slots. Each slot then shows EQUIP, ACTIVE or a price, and a price comes from a JSON map saved in
 * PlayerPrefs under LocalisedCurrency when that map has the product's IAP id.
 * Event_Handler_Callback either switches the worn uniform or starts a store purchase, then saves
 * the HUD details and redraws the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IEventListener so EventHandler can deliver the registered purchase events to
/// Event_Handler_Callback.
/// </summary>
public class UniformSelectionManager : IEventListener
{
	/// <summary>
	/// Set on the first GetSharedInstance call and returned on every later call.
	/// </summary>
	private static UniformSelectionManager m_Instance = null;
	/// <summary>
	/// Static, so the panel found by the latest constructor call is shared by every instance; every
	/// label lookup is a path below it.
	/// </summary>
	private static GameObject m_uniformSelectionPanel;
	
	/// <summary>
	/// Order matters here: the panel must be assigned before SetValuesToScreen runs, because that
	/// method reads it for every lookup.
	/// </summary>
	public UniformSelectionManager()
	{
		RegisterEvents();	
		// Takes the first child of the NUI camera's transform and finds SpecialUniformScreen by
		// name below it.
		m_uniformSelectionPanel = UIController.camera_nui.transform.GetChild(0).FindChild("SpecialUniformScreen").gameObject;
		SetValuesToScreen();
	}
	
	/// <summary>
	/// Creates the instance on the first call only, which also registers the listeners and fills
	/// the screen.
	/// </summary>
	public static UniformSelectionManager GetSharedInstance()
	{
		if(m_Instance == null)
		{
			m_Instance = new UniformSelectionManager();
		}
		return m_Instance;
	}
	
	/// <summary>
	/// Rebuilds every slot label from current data, so it can be called again after any change to
	/// owned or worn uniforms.
	/// </summary>
	public void SetValuesToScreen()
	{
		// Slot labels are found by fixed scene paths; node names such as Text_$9.99 are just
		// names, and their text is overwritten below.
		GameObject package1Name        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_02/Text_the orignal").gameObject;
		GameObject package2Name        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_03/Text_Warth").gameObject;
		GameObject package3Name        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_04/Text_Next Gen").gameObject;
		GameObject package1cost        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_09/Text_Active").gameObject;
		GameObject package2cost        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_010/Text_$9.99").gameObject;
		GameObject package3cost        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_011/Text_Equip").gameObject;
		
		// uiCode
		GameObject package1uiCode      = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_09/Label_UniformCode").gameObject;
		GameObject package2uiCode      = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_010/Label_UniformCode").gameObject;
		GameObject package3uiCode      = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_011/Label_UniformCode").gameObject;
		
		// The code labels receive the uniform codes below but are disabled, so NGUI does not draw
		// them.
		package1uiCode.GetComponent<UILabel>().enabled = false;
		package2uiCode.GetComponent<UILabel>().enabled = false;
		package3uiCode.GetComponent<UILabel>().enabled = false;
		
		// The node named package1ToEquip is the Centerpannel_010 panel, which also holds the
		// second slot's cost label; package2ToEquip is the Centerpannel_011 panel of the third
		// slot.
		GameObject package1ToEquip     = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_010").gameObject;
		GameObject package2ToEquip     = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_011").gameObject;
	
		// Entities are keyed by uniform code, which is why uniformData[package2Code] later finds
		// the same record.
		Hashtable uniformData = ((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"] as Hashtable;
		
		int counter = 0;
		string package1Code = string.Empty;
		string package2Code = string.Empty;
		string package3Code = string.Empty;
		// Stays empty when no LocalisedCurrency key is saved, so every price falls back to
		// convertCost.
		Hashtable localisedCurrency = new Hashtable();
		if(PlayerPrefs.HasKey("LocalisedCurrency"))
		{
			PListManager.ParseJSONText(PlayerPrefs.GetString("LocalisedCurrency"),ref localisedCurrency);
		}
		
		// Hashtable enumeration has no defined order, so the slot each uniform lands in follows
		// the table's internal order. Keys after the third are ignored, and slots with no key keep
		// an empty code.
		foreach(string key in uniformData.Keys)
		{
			Hashtable item = uniformData[key] as Hashtable;
			int order = int.Parse(item["order"].ToString());
			counter++;
			if(counter == 1)
			{
				package1Name.GetComponent<UILabel>().text = item["packageName"].ToString();
				package1uiCode.GetComponent<UILabel>().text = item["code"].ToString();
				package1Code = item["code"].ToString();
			}
			else if(counter == 2)
			{
				package2Name.GetComponent<UILabel>().text = item["packageName"].ToString();
				package2uiCode.GetComponent<UILabel>().text = item["code"].ToString();
				package2Code = item["code"].ToString();
			}
			else if(counter == 3)
			{
				package3Name.GetComponent<UILabel>().text = item["packageName"].ToString();
				package3uiCode.GetComponent<UILabel>().text = item["code"].ToString();
				package3Code = item["code"].ToString();
			}
		}
		
		//toget the acquired uniform list from the sessterdata.
		ArrayList uniformList = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["GenerationCodes"] as ArrayList;
		string currentUniform = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["officersDressCode"].ToString();
		// Slot one is never checked against the owned list; it shows EQUIP unless it is the worn
		// uniform.
		package1cost.GetComponent<UILabel>().text = "EQUIP";
		
		// For an owned second uniform, this shows EQUIP and sets both the sprite colour and the
		// button default colour. Otherwise it shows the price and tints only the sprite.
		if(uniformList != null && uniformList.Contains(package2Code))
		{
			Debug.Log(" SetValuesToScreen EQUIP "+ package2Code);
			package2cost.GetComponent<UILabel>().text = "EQUIP";
			package1ToEquip.GetComponent<UISprite>().color = new Color32 (187, 130, 184, 255);
			package1ToEquip.GetComponent<UIButton>().defaultColor = new Color32 (187, 130, 184, 255);
		}
		else 
		{
			Debug.Log(" SetValuesToScreen cost "+ package2Code);

			// An IAP id equal to UNIFORM_IAP_IDENTIFIER is remapped, so its price is looked up
			// under UNIFORM_IAP_IDENTIFIER_NEW.
			string iapid = ((Hashtable)uniformData[package2Code])["iapidentifier"].ToString();
			if(iapid.Equals(Const.UNIFORM_IAP_IDENTIFIER))
			{
				iapid = Const.UNIFORM_IAP_IDENTIFIER_NEW;
			}	

			// If localisedCurrency holds the remapped id, that string is shown; if it does not,
			// the entity's convertCost string is shown.
			string price = localisedCurrency.ContainsKey(iapid)?localisedCurrency[iapid].ToString():((Hashtable)uniformData[package2Code])["convertCost"].ToString();
			package2cost.GetComponent<UILabel>().text = price;
			package1ToEquip.GetComponent<UISprite>().color = new Color32 (187, 130, 184, 255);
		}
		
		// Same steps as for the second slot, with the other colour applied to the Centerpannel_011
		// panel.
		if(uniformList != null && uniformList.Contains(package3Code))
		{
			Debug.Log(" SetValuesToScreen EQUIP "+ package3Code);
			package3cost.GetComponent<UILabel>().text = "EQUIP";
			package2ToEquip.GetComponent<UISprite>().color = new Color32 (242, 132, 26, 255);
			package2ToEquip.GetComponent<UIButton>().defaultColor = new Color32 (242, 132, 26, 255);
		}
		else 
		{
			Debug.Log(" SetValuesToScreen cost "+ package3Code);
			
			
			string iapid = ((Hashtable)uniformData[package3Code])["iapidentifier"].ToString();
			if(iapid.Equals(Const.UNIFORM_IAP_IDENTIFIER))
			{
				iapid = Const.UNIFORM_IAP_IDENTIFIER_NEW;
			}	
			string price = localisedCurrency.ContainsKey(iapid)?localisedCurrency[iapid].ToString():((Hashtable)uniformData[package3Code])["convertCost"].ToString();
			package3cost.GetComponent<UILabel>().text = price;
			package2ToEquip.GetComponent<UISprite>().color = new Color32 (242, 132, 26, 255);
		}
		
		// Runs last so ACTIVE overrides the EQUIP or price set above; with else-if, only the first
		// matching slot is marked, and slot one is checked first.
		if(currentUniform.CompareTo(package1Code) == 0)
		{
			package1cost.GetComponent<UILabel>().text = "ACTIVE";
		}
		else if(currentUniform.CompareTo(package2Code) == 0)
		{
			package2cost.GetComponent<UILabel>().text = "ACTIVE";
		}
		else if(currentUniform.CompareTo(package3Code) == 0)
		{
			package3cost.GetComponent<UILabel>().text = "ACTIVE";
		}
	}
	
	/// <summary>
	/// Refreshes only the price labels, for when the LocalisedCurrency map is saved after the
	/// screen was filled; without that key it changes nothing.
	/// </summary>
	public void UpdateLocalisedCost()
	{
		if(PlayerPrefs.HasKey("LocalisedCurrency"))
		{
			GameObject package1cost        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_09/Text_Active").gameObject;
			GameObject package2cost        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_010/Text_$9.99").gameObject;
			GameObject package3cost        = m_uniformSelectionPanel.transform.FindChild("Pannel/CenterPannel/Centerpannel_011/Text_Equip").gameObject;
			
			string package1Code = string.Empty;
			string package2Code = string.Empty;
			string package3Code = string.Empty;
			Hashtable uniformData = ((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"] as Hashtable;		
			int counter = 0;
			// Uses the same first-three-keys slot mapping as SetValuesToScreen, so both methods
			// place the same code in the same slot.
			foreach(string key in uniformData.Keys)
			{
				Hashtable item = uniformData[key] as Hashtable;
				int order = int.Parse(item["order"].ToString());
				counter++;
				if(counter == 1)
				{
					package1Code = item["code"].ToString();
				}
				else if(counter == 2)
				{
					package2Code = item["code"].ToString();
				}
				else if(counter == 3)
				{
					package3Code = item["code"].ToString();
				}
			}
		
		
			//toget the acquired uniform list from the sessterdata.
			ArrayList uniformList = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["GenerationCodes"] as ArrayList;
			string currentUniform = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["officersDressCode"].ToString();			
			
			Hashtable localisedCurrency = new Hashtable();
			PListManager.ParseJSONText(PlayerPrefs.GetString("LocalisedCurrency"),ref localisedCurrency);
			
			// Unlike SetValuesToScreen, a null owned list leaves both prices untouched here, and
			// EQUIP and ACTIVE labels are never changed.
			if(uniformList != null && !uniformList.Contains(package2Code))
			{
				string iapid = ((Hashtable)uniformData[package2Code])["iapidentifier"].ToString();
				if(iapid.Equals(Const.UNIFORM_IAP_IDENTIFIER))
				{
					iapid = Const.UNIFORM_IAP_IDENTIFIER_NEW;
				}	

				string price = localisedCurrency.ContainsKey(iapid)?localisedCurrency[iapid].ToString():((Hashtable)uniformData[package2Code])["convertCost"].ToString();
				package2cost.GetComponent<UILabel>().text = price;
				
				}
			
			if(uniformList != null && !uniformList.Contains(package3Code))
			{
				string iapid = ((Hashtable)uniformData[package3Code])["iapidentifier"].ToString();
				if(iapid.Equals(Const.UNIFORM_IAP_IDENTIFIER))
				{
					iapid = Const.UNIFORM_IAP_IDENTIFIER_NEW;
				}	

				string price = localisedCurrency.ContainsKey(iapid)?localisedCurrency[iapid].ToString():((Hashtable)uniformData[package3Code])["convertCost"].ToString();
				package3cost.GetComponent<UILabel>().text = price;
				}
		}
	}
	
	/// <summary>
	/// Removes the four listeners added by RegisterEvents; m_Instance still refers to this object
	/// afterwards.
	/// </summary>
	public void Destroy()
	{
		UnRegisterEvents();
	}
	
	/// <summary>
	/// Only EVENT_REAL_PURCHASE_UNIFORM and EVENT_REAL_PURCHASE_UNIFORM_ORIGINAL have cases in
	/// Event_Handler_Callback; the other two events only trigger the save and redraw at its end.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REAL_PURCHASE_UNIFORM_WRATH_OF_KHAN, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REAL_PURCHASE_UNIFORM_NEXT_GENERATION, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REAL_PURCHASE_UNIFORM_ORIGINAL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REAL_PURCHASE_UNIFORM, this);
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REAL_PURCHASE_UNIFORM_WRATH_OF_KHAN, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REAL_PURCHASE_UNIFORM_NEXT_GENERATION, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REAL_PURCHASE_UNIFORM_ORIGINAL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REAL_PURCHASE_UNIFORM, this);
	}
	
	/// <summary>
	/// Reads the owned codes and the worn code once before the switch, so both cases compare
	/// against the state at the time of the event.
	/// </summary>
	public void Event_Handler_Callback(EventId type, object data)
	{
		Hashtable userinfo = SessionManager.SharedInstance().RetrieveHUDDetailsValue();
		ArrayList uniformList = userinfo["GenerationCodes"] as ArrayList;
		string currentUniform = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["officersDressCode"].ToString();
		
		switch(type)
		{
			case EventId.EVENT_REAL_PURCHASE_UNIFORM:
			// data must be a Hashtable with a code key; that code selects the uniform entity whose
			// IAP id and category build the purchase arguments.
			Hashtable purchaseItem = data as Hashtable;
			string code = purchaseItem["code"].ToString();
			Hashtable item = (((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"] as Hashtable)[code] as Hashtable;
			string iapid = item["iapidentifier"].ToString();
			string productCode = item["code"].ToString();
			string categoryCode = item["categoryCode"].ToString();
			// For example, a categoryCode of c1 and a code of u2 give c1-u2, which is passed to
			// purchase together with the IAP id.
			string cashfreeCode = categoryCode + "-" + productCode;
			
			Debug.Log("IAP Event triggered EVENT_REAL_PURCHASE_UNIFORM_WRATH_OF_KHAN");
			// Nothing happens when the requested uniform is already worn.
			if(currentUniform.CompareTo(code) != 0)
			{
					if(uniformList.Contains(code))
					{					
						// Hashtable.Add throws if the key already exists, so the old entry is
						// removed first.
						userinfo.Remove("officersDressCode");
						userinfo.Add("officersDressCode",code);
					
						List<Avatar> avatarlist1 = CharacterControl.SharedInstance().m_pszOfficerAvatarList;
						List<Avatar> avatarlist2 = CharacterControl.SharedInstance().m_pszCrewAvatarList;
						// Crew avatars are refreshed before officers, and each avatar gets
						// SetUniformCode and then SetUniformColor.
						foreach(Avatar obj in avatarlist2 )
						{
							obj.SetUniformCode();
							obj.SetUniformColor();
						}
						foreach(Avatar obj in avatarlist1 )
						{
							obj.SetUniformCode();
							obj.SetUniformColor();
						}
					}
					else
					{
						// The uniform is not owned, so a store purchase is started; the dress code
						// is not changed here.
						ST_GPIAP.getInstance().purchase(iapid, cashfreeCode);
			
					}
				}
		break;
		case EventId.EVENT_REAL_PURCHASE_UNIFORM_ORIGINAL:
		
		Debug.Log("IAP Event triggered EVENT_REAL_PURCHASE_UNIFORM_ORIGINAL");
		// The fixed code o882 is equipped only if it is already owned; this case never starts a
		// purchase.
		if(currentUniform.CompareTo("o882") != 0)
		{
				if(uniformList.Contains("o882"))
				{
					userinfo.Remove("officersDressCode");
					userinfo.Add("officersDressCode","o882");
				
					List<Avatar> avatarlist1 = CharacterControl.SharedInstance().m_pszOfficerAvatarList;
					List<Avatar> avatarlist2 = CharacterControl.SharedInstance().m_pszCrewAvatarList;
					foreach(Avatar obj in avatarlist2 )
					{
						obj.SetUniformCode();
						obj.SetUniformColor();
					}
					foreach(Avatar obj in avatarlist1 )
					{
						obj.SetUniformCode();
						obj.SetUniformColor();
					}
				}
			}
		break;
		}
		
		// Runs for every event, including ones without a case: it saves the HUD details and
		// redraws all three slots.
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		SetValuesToScreen();
	}
	
	public void Update()
	{
		
	}
}
