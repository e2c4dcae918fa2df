/*
 * Fills a ship-series pack screen with up to three packs and handles buying, unlocking and showing
 * details for them through the event system. The constructor registers every listener, caches the
 * panel and fills the screen, so GetSharedInstance is the normal way in. Pack data comes from the
 * "oc128" entity group and ownership from the session's "PurchasedPacks" list.
 * Event_Handler_Callback rebuilds the slot-to-pack fields on each call, acts on the event, then
 * redraws the screen. UnlockPackDetails grants a pack's officers, ships and uniforms to the
 * session lists and then marks the pack as owned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class SeriesPackManager : IEventListener
{

	/// <summary>
	/// Lazily created singleton; it and the panel below are static, so every caller shares one
	/// listener and one cached screen.
	/// </summary>
	static SeriesPackManager m_Instance = null;
	static GameObject m_seriesPackSelectionPanel;
	/// <summary>
	/// Fields for the pack in the current purchase or info event and for the packs in slots one to
	/// three; Event_Handler_Callback overwrites code1–3 and iapIdentifier1–3 on every call, so they
	/// only hold values between callbacks.
	/// </summary>
	string code;
	string code1;
	string code2;
	string code3;
	string iapIdentifier;
	string iapIdentifier1;
	string iapIdentifier2;
	string iapIdentifier3;
	string categoryCode;

	public SeriesPackManager ()
	{
		RegisterEvents ();
		// The panel is looked up under the first child of the NGUI camera, so that hierarchy must
		// exist before the first GetSharedInstance call.
		m_seriesPackSelectionPanel = UIController.camera_nui.transform.GetChild (0).FindChild ("ShipsSeriesScreen").gameObject;
		SetValuesToScreen ();
	}

	public static SeriesPackManager GetSharedInstance ()
	{
		// The first call builds the instance, which also registers listeners and fills the screen;
		// later calls return that same object.
		if (m_Instance == null) {
			m_Instance = new SeriesPackManager ();
		}
		return m_Instance;
	}

	/// <summary>
	/// Redraws the three pack slots from the entity table, the session's owned list and any cached
	/// localised prices.
	/// </summary>
	public void SetValuesToScreen ()
	{
		GameObject label_No_Pack = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Text_No_Pack").gameObject;

		GameObject center_Pannel_02 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_02").gameObject;
		GameObject center_Pannel_03 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_03").gameObject;
		GameObject center_Pannel_04 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_04").gameObject;

		GameObject center_Pannel_09 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_09").gameObject;
		GameObject center_Pannel_010 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_010").gameObject;
		GameObject center_Pannel_011 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_011").gameObject;

		GameObject code_Label_09 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_09/Label_Code").gameObject;
		GameObject code_Label_010 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_010/Label_Code").gameObject;
		GameObject code_Label_011 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_011/Label_Code").gameObject;

		GameObject pack_Image_09 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/first_Pack_Image").gameObject;
		GameObject pack_Image_010 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/second_Pack_Image").gameObject;
		GameObject pack_Image_011 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/third_Pack_Image").gameObject;

		// Every slot's button and code label is switched off first, so a slot that gets no pack
		// below stays inert; filled slots re-enable only their button, and code labels get text
		// but stay disabled.
		center_Pannel_09.GetComponent<UIButton> ().enabled = false;
		center_Pannel_010.GetComponent<UIButton> ().enabled = false;
		center_Pannel_011.GetComponent<UIButton> ().enabled = false;

		code_Label_09.GetComponent<UILabel> ().enabled = false;
		code_Label_010.GetComponent<UILabel> ().enabled = false;
		code_Label_011.GetComponent<UILabel> ().enabled = false;
	

		Hashtable seriesPacksHashtable = (Hashtable)(((Hashtable)(MainDriver.g_hashEntityGroups ["oc128"])) ["entities"]);

		ArrayList packsOwned = (ArrayList)SessionManager.SharedInstance ().RetrieveHUDDetailsValue () ["PurchasedPacks"];

		// The "no pack" text is hidden whenever the table has any entry, even if every entry's
		// status is "0".
		if (seriesPacksHashtable.Count > 0) {
			label_No_Pack.SetActive (false);
		}
		int index = 0;

		// Empty when the PlayerPrefs key is missing, so every price then falls back to the pack's
		// own "iapCost" field.
		Hashtable localeCurrency = new Hashtable ();
		if (PlayerPrefs.HasKey ("LocalisedCurrency")) {
			PListManager.ParseJSONText (PlayerPrefs.GetString ("LocalisedCurrency"), ref localeCurrency);
		}

		foreach (string key in seriesPacksHashtable.Keys) {

			Hashtable packContent = (Hashtable)seriesPacksHashtable [key];

			int order = int.Parse (packContent ["order"].ToString ());
			string packName = packContent ["packName"].ToString ();
			// The localised map is keyed by IAP identifier; if the map holds a price for this pack
			// it wins over the static "iapCost" value.
			string iapCost =localeCurrency.ContainsKey(packContent["iapidentifier"].ToString())? localeCurrency[packContent["iapidentifier"].ToString()].ToString():packContent ["iapCost"].ToString ();
			string pack_Code = packContent ["code"].ToString ();
			string packAvailable = packContent ["status"].ToString ();

			// Status "0" packs are skipped without using up a slot. Slots fill in the Hashtable's
			// enumeration order: with statuses "1","0","1","1","1" in that order, the first, third
			// and fourth entries land in slots 1–3 and the fifth is not shown.
			if (packAvailable.Equals("0")) {
				
			}else{
				index = index + 1;
				if (index == 1) {
					// Slot 1 uses Centerpannel_02 for the name but Centerpannel_09,
					// first_Pack_Image and code_Label_09 for the cost, code and image; slots 2 and
					// 3 follow the same split with 03/010 and 04/011.
					GameObject pack_Name_09 = center_Pannel_02.transform.FindChild ("Label").gameObject;
					pack_Name_09.GetComponent<UILabel> ().text = packName;
					pack_Name_09.SetActive (true);

					GameObject pack_Cost_09 = center_Pannel_09.transform.FindChild ("Label").gameObject;
					pack_Cost_09.SetActive (true);

					code_Label_09.GetComponent<UILabel> ().text = pack_Code;
					// Ownership is tested with the entity table key, and an owned pack shows
					// "OWNED" in place of a price.
					if (packsOwned.Contains (key)) {
						pack_Cost_09.GetComponent<UILabel> ().text = "OWNED";
					} else {
						pack_Cost_09.GetComponent<UILabel> ().text = iapCost;
					}

					pack_Image_09.SetActive (true);
					pack_Image_09.GetComponent<UISprite> ().atlas = MainDriver.packsAtlas;
					// The sprite name is the pack code with "_1" appended, looked up in
					// MainDriver.packsAtlas.
					pack_Image_09.GetComponent<UISprite> ().spriteName = pack_Code + "_1";
					center_Pannel_09.GetComponent<UIButton> ().enabled = true;
				} else if (index == 2) {
					GameObject pack_Name_010 = center_Pannel_03.transform.FindChild ("Label").gameObject;
					pack_Name_010.GetComponent<UILabel> ().text = packName;
					pack_Name_010.SetActive (true);

					GameObject pack_Cost_010 = center_Pannel_010.transform.FindChild ("Label").gameObject;
					pack_Cost_010.SetActive (true);

					code_Label_010.GetComponent<UILabel> ().text = pack_Code;
					if (packsOwned.Contains (key)) {
						pack_Cost_010.GetComponent<UILabel> ().text = "OWNED";
					} else {
						pack_Cost_010.GetComponent<UILabel> ().text = iapCost;
					}

					pack_Image_010.SetActive (true);
					pack_Image_010.GetComponent<UISprite> ().atlas = MainDriver.packsAtlas;
					pack_Image_010.GetComponent<UISprite> ().spriteName = pack_Code + "_1";
					center_Pannel_010.GetComponent<UIButton> ().enabled = true;

				} else if (index == 3) {
					GameObject pack_Name_011 = center_Pannel_04.transform.FindChild ("Label").gameObject;
					pack_Name_011.GetComponent<UILabel> ().text = packName;
					pack_Name_011.SetActive (true);

					GameObject pack_Cost_011 = center_Pannel_011.transform.FindChild ("Label").gameObject;
					pack_Cost_011.SetActive (true);

					code_Label_011.GetComponent<UILabel> ().text = pack_Code;
					if (packsOwned.Contains (key)) {
						pack_Cost_011.GetComponent<UILabel> ().text = "OWNED";
					} else {
						pack_Cost_011.GetComponent<UILabel> ().text = iapCost;
					}

					pack_Image_011.SetActive (true);
					pack_Image_011.GetComponent<UISprite> ().atlas = MainDriver.packsAtlas;
					pack_Image_011.GetComponent<UISprite> ().spriteName = pack_Code + "_1";
					center_Pannel_011.GetComponent<UIButton> ().enabled = true;
				}

			}
		}
	}

	/// <summary>
	/// Rewrites only the cost labels and buttons once localised prices are cached; names and images
	/// are left as SetValuesToScreen drew them. It does nothing while the "LocalisedCurrency" key
	/// is absent.
	/// </summary>
	public void UpdateLocalisedCost(){
		if (PlayerPrefs.HasKey ("LocalisedCurrency")) 
		{

			Debug.Log("SSS UpdateLocalisedCost 1" +PlayerPrefs.GetString ("LocalisedCurrency"));
			GameObject center_Pannel_09 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_09").gameObject;
			GameObject center_Pannel_010 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_010").gameObject;
			GameObject center_Pannel_011 = m_seriesPackSelectionPanel.transform.FindChild ("Centerpannel/Centerpannel_011").gameObject;

			Hashtable seriesPacksHashtable = (Hashtable)(((Hashtable)(MainDriver.g_hashEntityGroups ["oc128"])) ["entities"]);

			ArrayList packsOwned = (ArrayList)SessionManager.SharedInstance ().RetrieveHUDDetailsValue () ["PurchasedPacks"];

			Hashtable localeCurrency = new Hashtable ();
			PListManager.ParseJSONText (PlayerPrefs.GetString ("LocalisedCurrency"), ref localeCurrency);
			int index = 0;
			// Uses the same table and the same status rule as SetValuesToScreen, so slot numbers
			// line up as long as the table hasn't changed between the two calls.
			foreach (string key in seriesPacksHashtable.Keys) {

				Hashtable categoryContent = (Hashtable)seriesPacksHashtable [key];
				string packCode = categoryContent ["iapidentifier"].ToString ();
				string packAvailable = categoryContent ["status"].ToString ();
				string shipCode = categoryContent ["code"].ToString ();
				if (packAvailable.Equals("0")) {

				}else
				{
					index = index + 1;
					if (index == 1) {
						GameObject pack_Cost_09 = center_Pannel_09.transform.FindChild ("Label").gameObject;
						pack_Cost_09.SetActive (true);
						if (packsOwned.Contains (key)) {
							pack_Cost_09.GetComponent<UILabel> ().text = "OWNED";
						} else {
							// Without a localised price, the fallback reads "convertCost" from a
							// nested table stored under the pack's own code key, not the "iapCost"
							// field used by SetValuesToScreen.
							string iapCost =localeCurrency.ContainsKey(packCode)?localeCurrency[packCode].ToString():((Hashtable) categoryContent[shipCode])["convertCost"].ToString ();
							pack_Cost_09.GetComponent<UILabel> ().text = iapCost;
						}
						center_Pannel_09.GetComponent<UIButton> ().enabled = true;
					} else if (index == 2) {
						GameObject pack_Cost_010 = center_Pannel_010.transform.FindChild ("Label").gameObject;
						pack_Cost_010.SetActive (true);
						if (packsOwned.Contains (key)) {
							pack_Cost_010.GetComponent<UILabel> ().text = "OWNED";
						} else {
							string iapCost =localeCurrency.ContainsKey(packCode)?localeCurrency[packCode].ToString():((Hashtable) categoryContent[shipCode])["convertCost"].ToString ();
							pack_Cost_010.GetComponent<UILabel> ().text = iapCost;
						}
						center_Pannel_010.GetComponent<UIButton> ().enabled = true;

					} else if (index == 3) {
						GameObject pack_Cost_011 = center_Pannel_011.transform.FindChild ("Label").gameObject;
						pack_Cost_011.SetActive (true);
						if (packsOwned.Contains (key)) {
							pack_Cost_011.GetComponent<UILabel> ().text = "OWNED";
						} else {
							string iapCost =localeCurrency.ContainsKey(packCode)?localeCurrency[packCode].ToString():((Hashtable) categoryContent[shipCode])["convertCost"].ToString ();
							pack_Cost_011.GetComponent<UILabel> ().text = iapCost;

						}
						center_Pannel_011.GetComponent<UIButton> ().enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only removes the listeners; m_Instance is not cleared, so GetSharedInstance keeps returning
	/// this object afterwards.
	/// </summary>
	public void Destroy ()
	{
		UnRegisterEvents ();
	}

	/// <summary>
	/// Each id added here has a matching RemoveListener in UnRegisterEvents; keep the two lists in
	/// step.
	/// </summary>
	public void RegisterEvents ()
	{
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_REAL_PURCHASE_SERIES_PACK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_REAL_PURCHASE_FIRST_PACK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_REAL_PURCHASE_SECOND_PACK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_REAL_PURCHASE_THIRD_PACK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_FIRST_PACK_ENABLE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SECOND_PACK_ENABLE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_THIRD_PACK_ENABLE, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_SERIES_PACK_INFO, this);
	}

	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_REAL_PURCHASE_SERIES_PACK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_REAL_PURCHASE_FIRST_PACK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_REAL_PURCHASE_SECOND_PACK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_REAL_PURCHASE_THIRD_PACK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_FIRST_PACK_ENABLE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SECOND_PACK_ENABLE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_THIRD_PACK_ENABLE, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_SERIES_PACK_INFO, this);

	}

	/// <summary>
	/// Handles every registered event and then always redraws the screen, whatever the event type.
	/// </summary>
	public void Event_Handler_Callback (EventId type, object data)
	{

		Hashtable sessionSaveLoadHashTable = SessionManager.SharedInstance ().RetrieveHUDDetailsValue ();

		ArrayList packsOwned = (ArrayList)sessionSaveLoadHashTable ["PurchasedPacks"];

		Hashtable seriesPacksHashtable = (Hashtable)(((Hashtable)(MainDriver.g_hashEntityGroups ["oc128"])) ["entities"]);

		Hashtable confirmPack = new Hashtable ();
		Hashtable firstPack = new Hashtable ();
		Hashtable secondPack = new Hashtable ();
		Hashtable thirdPack = new Hashtable ();

		// Maps packs to slots by their "order" field: 1 and 2 go to the first and second slots,
		// and any other value goes to the third, so with several such packs the last one
		// enumerated wins.
		foreach (string key in seriesPacksHashtable.Keys) {
			Hashtable packsContent = (Hashtable)seriesPacksHashtable [key];
			int order = int.Parse (packsContent ["order"].ToString ());

			if (order == 1) {
				code1 = packsContent ["code"].ToString ();
				iapIdentifier1 = packsContent ["iapidentifier"].ToString ();
				firstPack = packsContent;
			} else if (order == 2) {
				code2 = packsContent ["code"].ToString ();
				iapIdentifier2 = packsContent ["iapidentifier"].ToString ();
				secondPack = packsContent;
			} else {
				code3 = packsContent ["code"].ToString ();
				iapIdentifier3 = packsContent ["iapidentifier"].ToString ();
				thirdPack = packsContent;
			}
		}

		switch (type) {

		case EventId.EVENT_REAL_PURCHASE_SERIES_PACK:
				
			Hashtable packInfo = data as Hashtable;
			// The event payload must be a Hashtable whose "code" value is a key of the entity
			// table; otherwise the lookup yields null and the next line throws.
			Hashtable selectedSeriesPack = (Hashtable)seriesPacksHashtable [packInfo ["code"]];

			code = selectedSeriesPack ["code"].ToString ();
			iapIdentifier = selectedSeriesPack ["iapidentifier"].ToString ();
			categoryCode = selectedSeriesPack ["categoryCode"].ToString ();
			confirmPack = selectedSeriesPack;
			// The store item id joins the category and pack codes with a dash, e.g. category "C1"
			// and code "P2" give "C1-P2"; the slot purchase cases below pass the bare pack code
			// instead.
			string itemId = categoryCode + "-" + code;

				// A purchase is started only if the pack code isn't already in the owned list.
				if (!packsOwned.Contains (code)) {
					((ST_GPIAP)ST_GPIAP.getInstance ()).purchase (iapIdentifier, itemId);
				}

			break;
		case EventId.EVENT_REAL_PURCHASE_FIRST_PACK:
			Hashtable packInfoFirst = data as Hashtable;
			Hashtable selectedSeriesPackFirst = (Hashtable)seriesPacksHashtable [packInfoFirst ["code"]];

			code1 = selectedSeriesPackFirst ["code"].ToString ();
			iapIdentifier1 = selectedSeriesPackFirst ["iapidentifier"].ToString ();
			firstPack = selectedSeriesPackFirst;

			if (!packsOwned.Contains (code1)) {
				((ST_GPIAP)ST_GPIAP.getInstance ()).purchase (iapIdentifier1, code1);
			}

			break;
		case EventId.EVENT_REAL_PURCHASE_SECOND_PACK:
			Hashtable packInfoSecond = data as Hashtable;
			Hashtable selectedSeriesPackSecond = (Hashtable)seriesPacksHashtable [packInfoSecond ["code"]];

			code2 = selectedSeriesPackSecond ["code"].ToString ();
			iapIdentifier2 = selectedSeriesPackSecond ["iapidentifier"].ToString ();
			secondPack = selectedSeriesPackSecond;

			if (!packsOwned.Contains (code2)) {
				((ST_GPIAP)ST_GPIAP.getInstance ()).purchase (iapIdentifier2, code2);
			}

			break;
		case EventId.EVENT_REAL_PURCHASE_THIRD_PACK:
			Hashtable packInfoThird = data as Hashtable;
			Hashtable selectedSeriesPackThird = (Hashtable)seriesPacksHashtable [packInfoThird ["code"]];

			code3 = selectedSeriesPackThird ["code"].ToString ();
			iapIdentifier3 = selectedSeriesPackThird ["iapidentifier"].ToString ();
			thirdPack = selectedSeriesPackThird;

			if (!packsOwned.Contains (code3)) {
				((ST_GPIAP)ST_GPIAP.getInstance ()).purchase (iapIdentifier3, code3);
			}

			break;

		case EventId.EVENT_PACK_PURCHASE_POPUPCLICKYES:
			// Calls OnBuyClick on the first OfferManager found under the camera root, inactive
			// ones included, before the confirmed pack is unlocked.
			UIController.camera_nui.transform.GetChild (0).GetComponentsInChildren<OfferManager> (true) [0].OnBuyClick ();

			Hashtable packInfoConfirm = data as Hashtable;
			Hashtable selectedSeriesPackConfirm = (Hashtable)seriesPacksHashtable [packInfoConfirm ["code"]];

			// The confirmed pack is written into the slot-one fields, so firstPack holds it for
			// UnlockPackDetails and the info panel.
			code1 = selectedSeriesPackConfirm ["code"].ToString ();
			iapIdentifier1 = selectedSeriesPackConfirm ["iapidentifier"].ToString ();
			firstPack = selectedSeriesPackConfirm;

			UnlockPackDetails (firstPack);
			UIController.GetSharedInstance ().SetPackInfoValues (firstPack);
			break;
		case EventId.EVENT_SERIES_PACK_INFO:

			Hashtable packInfoEnable = data as Hashtable;
			Hashtable selectedSeriesPackEnable = (Hashtable)seriesPacksHashtable [packInfoEnable ["code"]];

			confirmPack = selectedSeriesPackEnable;

			UIController.GetSharedInstance ().SetPackInfoValues (confirmPack);

			break;
		
		// The three enable events show the pack that the order loop above just placed in that
		// slot, so they follow the current "order" values.
		case EventId.EVENT_FIRST_PACK_ENABLE:

			UIController.GetSharedInstance ().SetPackInfoValues (firstPack);

			break;
		case EventId.EVENT_SECOND_PACK_ENABLE:

			UIController.GetSharedInstance ().SetPackInfoValues (secondPack);

			break;
		case EventId.EVENT_THIRD_PACK_ENABLE:

			UIController.GetSharedInstance ().SetPackInfoValues (thirdPack);

			break;

		}
		SetValuesToScreen ();
	}

	/// <summary>
	/// Grants everything a pack contains and records the pack as owned; an already-owned pack code
	/// returns at once, so a repeated call grants nothing twice.
	/// </summary>
	public void UnlockPackDetails (Hashtable packInfo)
	{
		Hashtable sessionSaveLoadHashTable = SessionManager.SharedInstance ().RetrieveHUDDetailsValue ();

		ArrayList packsOwned = (ArrayList)sessionSaveLoadHashTable ["PurchasedPacks"];
		ArrayList shipsPurchased = (ArrayList)sessionSaveLoadHashTable ["PurchasedShipCodes"];
		ArrayList generationPurchased = (ArrayList)sessionSaveLoadHashTable ["GenerationCodes"];

		string packCode = packInfo ["code"].ToString ();

		if (packsOwned.Contains (packCode)) {
			return;
		}

		// "ships", "uniform" and "officers" are comma-separated code lists; an empty string skips
		// that section.
		string ships = packInfo ["ships"].ToString ();
		string uniforms = packInfo ["uniform"].ToString ();
		string officers = packInfo ["officers"].ToString ();

		if (officers.Length > 0) {
			string[] pszOfficer = officers.Split (',');
			for (int i = 0; i < pszOfficer.Length; i++) {
				string officerCode = pszOfficer [i];
				// Officers that already have an avatar are skipped; new ones get an avatar that is
				// added to the character list and saved to the session.
				if (Avatar.GetAvatarByOfficerCode(officerCode) == null) {
					Avatar avatar = CharacterControl.SharedInstance().InitAvatar(officerCode, true);
					CharacterControl.SharedInstance().m_pszOfficerAvatarList.Add(avatar);
					string[] totalOfficerCode = officerCode.Split('-');
					// Uses the segment after the first dash as the key into the "oc110" officer
					// entities, e.g. "a-b-c" gives "b"; a code without a dash throws here.
					string packagesSaveFilesOfficerCode = totalOfficerCode[1];
					Hashtable entitiesOfficer = ((Hashtable)((Hashtable)(MainDriver.g_hashEntityGroups)["oc110"])["entities"]);
					Hashtable officersContent = entitiesOfficer[packagesSaveFilesOfficerCode] as Hashtable;
					ArrayList cosCollection = officersContent["cost"] as ArrayList;
					Hashtable unitySettings = cosCollection[0] as Hashtable;
					Hashtable costcotnent = unitySettings["cost"] as Hashtable;
					// Hashtable.Add throws on an existing key, so the old "badges" entry is
					// removed before the zero cost is added.
					costcotnent.Remove("badges");
					costcotnent.Add("badges", "0");
					SessionManager.SharedInstance ().AddPurchasedOfficers (avatar);
					SessionManager.SharedInstance ().SaveReservedOfficer(avatar);

					Debug.Log(officerCode);
					// The officer is dropped from the recruit list, if that list exists, once it
					// is owned.
					if (RecruitPanelInfo.lst_RecruitOfficers != null && RecruitPanelInfo.lst_RecruitOfficers.Contains(officerCode)){
						RecruitPanelInfo.lst_RecruitOfficers.Remove(officerCode);
					}
				}
			}
		}

		if (ships.Length > 0) {
			string[] pszShips = ships.Split (',');
			for (int i = 0; i < pszShips.Length; i++) {
				string shipCode = pszShips [i];
				string[] totalShipCode = shipCode.Split ('-');
				// As with officers, the second dash-separated segment is stored; the list is
				// appended without its own duplicate check and relies on the owned-pack check
				// above.
				string packagesSaveFilesShipCode = totalShipCode [1];
				shipsPurchased.Add (packagesSaveFilesShipCode);
			}
			// The ship and uniform screens are redrawn right after their lists change so they show
			// the new items.
			ShipSelectionManager.GetSharedInstance ().SetValuesToScreen ();
		}

		if (uniforms.Length > 0) {
			string[] pszUniforms = uniforms.Split (',');
			for (int i = 0; i < pszUniforms.Length; i++) {
				string uniformCode = pszUniforms [i];
				string[] totaluniformCode = uniformCode.Split ('-');
				string packagesSaveFilesUniformCode = totaluniformCode [1];
				generationPurchased.Add (packagesSaveFilesUniformCode);

			}
			UniformSelectionManager.GetSharedInstance ().SetValuesToScreen ();
		}

		// The pack is marked owned only after all grants succeed, so an exception earlier leaves
		// it unowned; UpdateHUDDetailsKey runs after every list has been changed.
		packsOwned.Add (packCode);
		SessionManager.SharedInstance ().UpdateHUDDetailsKey ();
	}
}
