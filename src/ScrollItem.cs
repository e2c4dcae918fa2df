/*
 * Builds and drives one entry in a room-building scroll list. The constructor instantiates the
 * ItemOne prefab under a scroll grid, caches its child widgets, tints its line by scroll view and
 * fills the labels from the room data. The check methods read the shared room-count table
 * Map.m_pszRoomcount and the RoomExpansion limits from RoomCostHelper, then show or hide the
 * max-limit and requires-rooms overlays and report whether the room can be placed.
 * checkRequiresRoomsExist stores the required room code and count that enableRequiresRooms later
 * prints, so it has to run first. A type argument of 1 selects the map expansion level, and any
 * other value selects the HUD level.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollItem { 
	GameObject scrollitem;
	UILabel m_ptrUIlabeldesc;
	public UILabel m_ptrUIlabelPowerdesc;
	public UILabel m_ptrDisable;
	UILabel m_ptrCode;
	public UILabel m_ptrDilithiumLabel;
	public UISprite m_ptrImage;
	GameObject m_ptremptyRoomobject;
	public UILabel m_ptrUIlabelResearchNo;
	public UILabel m_ptrUIlabelCommandNo;
	public UILabel m_ptrUIlabelPowerNo;
	public GameObject m_ptrGameObjenable;
	public GameObject m_ptrGameObjdisable;
	public GameObject m_ptrCommandSprite;
	public GameObject m_ptrResearchSprite;
	public GameObject m_ptrPowerSprite;
	public GameObject m_ptrdilithiumCost;
	public GameObject m_ptrMaxLimitReached;
	public GameObject m_ptrRequiresRooms;
	public UILabel m_ptrlblRequireRooms;
	UISprite m_ptrDetectionLine;
	/// <summary>
	/// Scratch value overwritten by each check method that looks up a placed-room count, so it only
	/// reflects the most recent lookup.
	/// </summary>
	int cnt;
	bool m_bchkRequireRooms;
	/// <summary>
	/// Set only by checkRequiresRoomsExist when the required list is non-empty; enableRequiresRooms
	/// reads it together with requiredRoomcode.
	/// </summary>
	int requiredRoomsCnt;
	string requiredRoomcode;
	bool m_bchkMaxlimit;
	/// <summary>
	/// objparent must sit four levels below the object that holds EmptyRoomClickAction, and the
	/// name of objparent's own parent picks the line tint. Each FindChild path must match the
	/// ItemOne prefab, because a missing child returns null and the following GetComponent call
	/// throws.
	/// </summary>
	public ScrollItem(GameObject objparent ,Vector3 pos,BaseRoom m_baseRoomData)
	{
		scrollitem = Utility.instantiateGameObjectFormBundle (null,"UI/Prefabs/ItemOne");
		scrollitem.transform.parent = objparent.transform;
		scrollitem.transform.localScale = Vector3.one;
		scrollitem.transform.localPosition = pos;
		scrollitem.transform.tag = "Roomscroll";
		m_ptremptyRoomobject = objparent.transform.parent.parent.parent.parent.gameObject;
		// The exclamation button is linked to the ancestor's handler by the method name string, so
		// that method name must stay OnClickExclamation.
		EventDelegate eventdlgt = new EventDelegate (m_ptremptyRoomobject.GetComponent<EmptyRoomClickAction> (), "OnClickExclamation");
		scrollitem.transform.FindChild ("Exclamation").GetComponent<UIButton> ().onClick.Add (eventdlgt);

		m_ptrUIlabeldesc = scrollitem.transform.FindChild ("UILabelDescription").GetComponent<UILabel> ();
		m_ptrUIlabelPowerdesc = scrollitem.transform.FindChild ("UILabelPowerDescription").GetComponent<UILabel> ();
		m_ptrDisable = scrollitem.transform.FindChild ("UIdisable").transform.FindChild ("lbl_level").GetComponent<UILabel> ();
		m_ptrImage = scrollitem.transform.FindChild ("UIenable").GetComponent<UISprite>();
		m_ptrCode = scrollitem.transform.FindChild ("code").GetComponent<UILabel>();
		m_ptrGameObjdisable = scrollitem.transform.FindChild ("UIdisable").gameObject;
		m_ptrGameObjenable = scrollitem.transform.FindChild ("UIenable").gameObject;
		m_ptrUIlabelResearchNo = m_ptrGameObjenable.transform.FindChild ("lbl_bdata").GetComponent<UILabel>();
		m_ptrUIlabelPowerNo= m_ptrGameObjenable.transform.FindChild ("lbl_pdata").GetComponent<UILabel>();
		m_ptrUIlabelCommandNo= m_ptrGameObjenable.transform.FindChild ("lbl_ydata").GetComponent<UILabel>();
		m_ptrCommandSprite = scrollitem.transform.FindChild ("produceSprite/produceCommand").gameObject;
		m_ptrPowerSprite = scrollitem.transform.FindChild ("produceSprite/producePower").gameObject;
		m_ptrResearchSprite = scrollitem.transform.FindChild ("produceSprite/produceResearch").gameObject;
		m_ptrdilithiumCost = m_ptrGameObjenable.transform.FindChild ("lbl_dilithiumcost").gameObject;
		m_ptrDilithiumLabel = m_ptrdilithiumCost.GetComponent<UILabel> ();

		m_ptrMaxLimitReached = scrollitem.transform.FindChild ("UIMaxLimit").gameObject;
		m_ptrRequiresRooms = scrollitem.transform.FindChild ("UIRequires").gameObject;
		m_ptrlblRequireRooms = m_ptrRequiresRooms.transform.FindChild ("lbl_RoomsRequired").GetComponent<UILabel> ();
		m_ptrDetectionLine = scrollitem.transform.FindChild ("UILine").GetComponent<UISprite>();
		// A parent scroll view with any other name leaves the line sprite at its prefab color.
		if (objparent.transform.parent.name == "ScrollViewForOperations") {
			m_ptrDetectionLine.color = new Color32 (252, 238, 0, 255);
		} else if (objparent.transform.parent.name == "ScrollViewForPersonnel") {
			m_ptrDetectionLine.color = new Color32 (253, 135, 0, 255);
		} else if (objparent.transform.parent.name == "ScrollViewForScience") {
			m_ptrDetectionLine.color = new Color32 (0, 153, 243, 255);
		} else if (objparent.transform.parent.name == "ScrollViewForSecurity") {
			m_ptrDetectionLine.color = new Color32 (242, 0, 5, 255);
		}
		// Uses exact type comparison, so a subclass of one of these room types matches no branch
		// and the labels keep their prefab text. Only resource rooms can show a produce icon;
		// every other listed kind hides all three icons.
		if (m_baseRoomData.GetType () == typeof(ResourceRoomInfo)) {
			m_ptrUIlabeldesc.text = (m_baseRoomData as ResourceRoomInfo).label.ToUpper ();
			m_ptrUIlabelPowerdesc.text = (m_baseRoomData as ResourceRoomInfo).description.ToUpper ();
			m_ptrDisable.text = (m_baseRoomData as ResourceRoomInfo).roominfodetails;
			m_ptrCode.text = (m_baseRoomData as ResourceRoomInfo).code;
			// Passes the already upper-cased description, which is why enableResourcesSprite
			// compares against upper-case strings.
			enableResourcesSprite(m_ptrUIlabelPowerdesc.text);
		}	
		else if (m_baseRoomData.GetType () == typeof(CrewRoomInfo)) {
			m_ptrUIlabeldesc.text = (m_baseRoomData as CrewRoomInfo).label.ToUpper ();
			m_ptrUIlabelPowerdesc.text = (m_baseRoomData as CrewRoomInfo).description.ToUpper ();
			m_ptrDisable.text = (m_baseRoomData as CrewRoomInfo).roominfodetails;
			m_ptrCode.text = (m_baseRoomData as CrewRoomInfo).code;
			disableResources ();
		}
		else if (m_baseRoomData.GetType () == typeof(TrainingRoomInfo)) {
			m_ptrUIlabeldesc.text = (m_baseRoomData as TrainingRoomInfo).label.ToUpper ();
			m_ptrUIlabelPowerdesc.text = (m_baseRoomData as TrainingRoomInfo).description.ToUpper ();
			m_ptrDisable.text = (m_baseRoomData as TrainingRoomInfo).roominfodetails;
			m_ptrCode.text = (m_baseRoomData as TrainingRoomInfo).code;
			disableResources ();
		}
		else if (m_baseRoomData.GetType () == typeof(ExamsRoomInfo)) {
			m_ptrUIlabeldesc.text = (m_baseRoomData as ExamsRoomInfo).label.ToUpper ();
			m_ptrUIlabelPowerdesc.text = (m_baseRoomData as ExamsRoomInfo).description.ToUpper ();
			m_ptrDisable.text = (m_baseRoomData as ExamsRoomInfo).roominfodetails;
			m_ptrCode.text = (m_baseRoomData as ExamsRoomInfo).code;
			disableResources ();
		}
		else if (m_baseRoomData.GetType ()  == typeof(BoostRoomInfo)) {
			m_ptrUIlabeldesc.text = (m_baseRoomData as BoostRoomInfo).label.ToUpper ();
			m_ptrUIlabelPowerdesc.text = (m_baseRoomData as BoostRoomInfo).description.ToUpper ();
			m_ptrDisable.text = (m_baseRoomData as BoostRoomInfo).roominfodetails;
			m_ptrCode.text = (m_baseRoomData as BoostRoomInfo).code;
			disableResources ();
		}
		else if (m_baseRoomData.GetType () == typeof(TraitRoomInfo)) {
			m_ptrUIlabeldesc.text = (m_baseRoomData as TraitRoomInfo).label.ToUpper ();
			m_ptrUIlabelPowerdesc.text = (m_baseRoomData as TraitRoomInfo).description.ToUpper ();
			m_ptrDisable.text = (m_baseRoomData as TraitRoomInfo).roominfodetails;
			m_ptrCode.text = (m_baseRoomData as TraitRoomInfo).code;
			disableResources ();
		}
	}	

	void disableResources()
	{
		m_ptrCommandSprite.gameObject.SetActive (false);
		m_ptrPowerSprite.gameObject.SetActive (false);
		m_ptrResearchSprite.gameObject.SetActive (false);
	}
	/// <summary>
	/// Relies on checkRequiresRoomsExist having set requiredRoomcode and requiredRoomsCnt. For
	/// example, a count of 2 and a required room whose label is "Lab" produce "+ 2 LAB ROOMS!!!".
	/// </summary>
	public void enableRequiresRooms(bool enable)
	{

		if (enable) {
			m_ptrRequiresRooms.gameObject.SetActive(true);
			string requireRoomLabel = UIController.GetSharedInstance().GetBaseRoom(requiredRoomcode).roomLabel.ToUpper();
			m_ptrlblRequireRooms.text = "+ " + requiredRoomsCnt + " " + requireRoomLabel + " ROOMS!!!";
		}
		else {
			m_ptrRequiresRooms.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Returns true while the placed count for code is below the current expansion's
	/// maxObjectsCount, or when that maximum is -1 (uncapped). A code absent from the count table
	/// counts as 0. For example, a max of 3 with 3 placed gives false. No widget changes here.
	/// </summary>
	public bool checkForEntityLockStatus(string code,int type)
	{
		bool status = false;
		if (Map.m_pszRoomcount.ContainsKey (code)) {
			cnt = (int)Map.m_pszRoomcount [code];
		} else {
			cnt = 0;
		}
		RoomExpansion roomExpansion = null;
		if (type == 1) {
			roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (code, MapExpansions.GetSharedInstance ().Expansionlevel);
		} else {
			roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (code, HUDdisplay.g_icurrentLevel);
		} 
		if (cnt < roomExpansion.maxObjectsCount  || roomExpansion.maxObjectsCount == -1) {
			status = true;
		}
		else {
			status = false;
		}
		return status;
	}

	/// <summary>
	/// Acts only when the current expansion is the last one for this code. There, a count at or
	/// above the cap shows the max-limit overlay, hides requires-rooms and returns true, while a
	/// count below the cap hides both overlays. Before the last expansion, nothing changes and the
	/// result is false.
	/// </summary>
	public bool checkForLimitCompletion(string code,int type)
	{
		bool status = false;
		RoomExpansion roomExpansion = null;
		if (type == 1) {
			roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (code, MapExpansions.GetSharedInstance ().Expansionlevel);
		} else {
			roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (code, HUDdisplay.g_icurrentLevel);
		} 
		if (RoomCostHelper.GetSharedInstance().CheckWhetherLastExpansion(code, roomExpansion)) {
			if (Map.m_pszRoomcount.ContainsKey (code)) {
				cnt = (int)Map.m_pszRoomcount [code];
			} else {
				cnt = 0;
			}
			if (cnt >= 0) {
				if (cnt >= roomExpansion.maxObjectsCount) {
					alphaChanged (true);
					enableRequiresRooms (false);
					status = true;
				} else {
					m_ptrRequiresRooms.gameObject.SetActive (false);
					alphaChanged (false);
				}
			} else {
				m_ptrRequiresRooms.gameObject.SetActive (false);
				alphaChanged (false);
			}
		}
		return status;
	}
	/// <summary>
	/// When enabled, shows the requires-rooms overlay. On the last expansion, a reached cap swaps
	/// it for the max-limit overlay, and a count below the cap leaves the widgets as they were.
	/// Before the last expansion, the label says how many expansions remain until nextUnlockLevel.
	/// </summary>
	public void enableUnlocksinNextexpansion(bool enable,string code,int type)
	{
		if (enable) { 
			m_ptrRequiresRooms.gameObject.SetActive (true);
			RoomExpansion roomExpansion = null;
			if (type == 1) {
				roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (code, MapExpansions.GetSharedInstance ().Expansionlevel);
			} else {
				roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (code, HUDdisplay.g_icurrentLevel);
			} 
			if (RoomCostHelper.GetSharedInstance().CheckWhetherLastExpansion(code, roomExpansion)) {
				if (Map.m_pszRoomcount.ContainsKey (code)) {
					cnt = (int)Map.m_pszRoomcount [code];
				} else {
					cnt = 0;
				}
				if (cnt >= 0) {
					if (cnt >= roomExpansion.maxObjectsCount) {
						alphaChanged (true);
						enableRequiresRooms (false);
					}
				} else {
					m_ptrRequiresRooms.gameObject.SetActive (false);
					alphaChanged (false);
				}
			} else {
				cnt = 0;
				if (Map.m_pszRoomcount.Contains (code)) {
					cnt = (int)Map.m_pszRoomcount [code];
				}
				if (cnt >= 0) {
					// Always subtracts the map expansion level, even when type picked the HUD
					// level for roomExpansion. For example, nextUnlockLevel 5 at map level 3 gives
					// rem 2 and the plural text; rem 1 or less uses the singular.
					int rem = roomExpansion.nextUnlockLevel - MapExpansions.GetSharedInstance ().Expansionlevel;
					if (rem > 1) {
						m_ptrlblRequireRooms.text = "UNLOCKS AFTER " + rem + " MORE EXPANSIONS.";
					} else {
						m_ptrlblRequireRooms.text = "UNLOCKS AFTER " + rem + " MORE EXPANSION.";
					}
					alphaChanged (false);
				} else {
					m_ptrRequiresRooms.gameObject.SetActive (false);
					alphaChanged (false);
				}
			}
		} else { 
			m_ptrRequiresRooms.gameObject.SetActive (false);
			alphaChanged (false);
		}
	}
	/// <summary>
	/// Multiplies the two values to get the number of finished required rooms needed.
	/// </summary>
	private int CountforPlacing(int i,int j)
	{
		int val = i * j;
		return val;
	}
	/// <summary>
	/// Returns true when more required rooms must be built, and false when none are required or
	/// enough exist. Only the first list entry's code is used, taken as the second '-'-separated
	/// piece, while the list's length is the per-room multiplier. For example, with two entries and
	/// one roomCode already placed, (1+1)*2 = 4 non-constructing rooms are needed; with roomCode
	/// unplaced, the threshold is 2*2 = 4.
	/// </summary>
	public bool checkRequiresRoomsExist(string roomCode)
	{
		List<string> requireRooms = RoomCostHelper.GetSharedInstance().GetRequiredRoomsList(roomCode);
		if (requireRooms.Count == 0)
			m_bchkRequireRooms = false;
		else {
			string[] splitvalues = requireRooms [0].Split (new char[] {'-'});
			requiredRoomcode = splitvalues [1];
			requiredRoomsCnt = requireRooms.Count;
			if (Map.m_pszRoomcount.ContainsKey (requiredRoomcode) && Map.m_pszRoomcount.ContainsKey (roomCode)) {
				List<Tile> rooms = QuickTask.GetRoomsofRespectiveCode (requiredRoomcode);
				int noofrooms = 0;
				for (int i = 0; i < rooms.Count; i++) {
					// Rooms still under construction do not count toward the requirement.
					if (rooms [i].getTileState () != Tile.ETileState.Constructing) {
						noofrooms++;
					}
				}
				int currentRoomobj = (int)Map.m_pszRoomcount [roomCode];
				if (noofrooms >= CountforPlacing (currentRoomobj + 1, requiredRoomsCnt)) {
					m_bchkRequireRooms = false;
				} else {
					m_bchkRequireRooms = true;
				}
			} else if (Map.m_pszRoomcount.ContainsKey (requiredRoomcode)) {
				List<Tile> rooms = QuickTask.GetRoomsofRespectiveCode (requiredRoomcode);
				int noofrooms = 0;
				for (int i = 0; i < rooms.Count; i++) {
					if (rooms [i].getTileState () != Tile.ETileState.Constructing) {
						noofrooms++;
					}
				}
				if (noofrooms < CountforPlacing (2, requiredRoomsCnt)) {
					m_bchkRequireRooms = true;
				} else {
					m_bchkRequireRooms = false;
				}
			} else {
				// No room of the required code has been placed yet, so the requirement is unmet.
				m_bchkRequireRooms = true;
			}
		}
		return m_bchkRequireRooms;
	}
	/// <summary>
	/// Serves as the on/off switch for the max-limit state used by the check methods; false
	/// restores the plain white tint and hides the marker.
	/// </summary>
	public void alphaChanged(bool enable)
	{

		if (enable) {
			m_ptrGameObjenable.GetComponent<UISprite> ().color = new Color32 (255, 0, 0, 255);
			m_ptrMaxLimitReached.gameObject.SetActive(true);
		}
		else {
			m_ptrGameObjenable.GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 255);
			m_ptrMaxLimitReached.gameObject.SetActive(false);
		}
	}	
	/// <summary>
	/// Returns true when another room fits: a max of -1 means uncapped, a max of 0 always blocks,
	/// and otherwise the count must be below the max. For example, a max of 2 with 1 placed gives
	/// true, and with 2 placed gives false. Touches no widgets; the result is also kept in
	/// m_bchkMaxlimit.
	/// </summary>
	public bool checkMaxLimitReached(string roomCode,int type)
	{
		RoomExpansion roomExpansion = null;
		if (type == 1) {
			roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (roomCode, MapExpansions.GetSharedInstance ().Expansionlevel);
		} else {
			roomExpansion = RoomCostHelper.GetSharedInstance ().GetCurrentRoomExpansion (roomCode, HUDdisplay.g_icurrentLevel);
		} 
		int count = 0;
		if (Map.m_pszRoomcount.Contains (roomCode)) {
			count = (int)Map.m_pszRoomcount [roomCode];
		}
		if (roomExpansion.maxObjectsCount != -1) {
			if (roomExpansion.maxObjectsCount != 0) {
				if (count < roomExpansion.maxObjectsCount) {
					m_bchkMaxlimit = true;
				} else {
					m_bchkMaxlimit = false;
				}
			} else {
				m_bchkMaxlimit = false;
			}
		} else if (roomExpansion.maxObjectsCount == -1) {
			m_bchkMaxlimit = true;
		}
		return m_bchkMaxlimit;
	}
	/// <summary>
	/// Passing true makes all three cost numbers visible, and false hides them together.
	/// </summary>
	public void disableResourceText(bool enable)
	{
		m_ptrUIlabelResearchNo.gameObject.SetActive (enable);
		m_ptrUIlabelCommandNo.gameObject.SetActive (enable);
		m_ptrUIlabelPowerNo.gameObject.SetActive (enable);
	}
	/// <summary>
	/// Fills the three cost labels from cost.cost; their visibility is controlled separately by
	/// disableResourceText.
	/// </summary>
	public void ParseResourceText(RoomCost cost)
	{
		m_ptrUIlabelResearchNo.text = cost.cost.research.ToString();
		m_ptrUIlabelCommandNo.text = cost.cost.command.ToString();
		m_ptrUIlabelPowerNo.text = cost.cost.power.ToString();
	}

	/// <summary>
	/// Shows the icon matching one exact upper-case description; any other text leaves all three
	/// icons in their prefab state.
	/// </summary>
	void enableResourcesSprite(string text)
	{
		if (text.Equals ("PRODUCES COMMAND")) {
			m_ptrCommandSprite.gameObject.SetActive (true);
			m_ptrPowerSprite.gameObject.SetActive (false);
			m_ptrResearchSprite.gameObject.SetActive (false);
		}
		else if (text.Equals ("PRODUCES RESEARCH")) {
			m_ptrCommandSprite.gameObject.SetActive(false);
			m_ptrPowerSprite.gameObject.SetActive(false);
			m_ptrResearchSprite.gameObject.SetActive(true);
		}
		else if (text.Equals ("PRODUCES POWER")) {
			m_ptrCommandSprite.gameObject.SetActive(false);
			m_ptrPowerSprite.gameObject.SetActive(true);
			m_ptrResearchSprite.gameObject.SetActive(false);
		}
	}
}
