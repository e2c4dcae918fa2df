/*
 * Fills a room detail screen from a room record and its cost, with all the work done in the
 * constructor. It finds the needed widgets under the given screen object by child path and rebinds
 * the back button. It then picks one branch by the record's exact runtime type, fills in the name,
 * description, sprite, timer and resource cost, and sets the build or upgrade button. Static
 * fields keep the code, name and flags of the room last shown, plus the cost panel parent that
 * ParseCost reads. That parent must be assigned before any ParseCost call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RoomScreenInfo
{

	/// <summary>
	/// Widget references resolved by path in the constructor; if a path no longer matches the
	/// prefab, FindChild yields null and the GetComponent call on it throws NullReferenceException.
	/// </summary>
	UILabel m_UIlabelroomName;
	UILabel m_UIlabelroomDescription;
	UISprite m_UIroomSprite;
	UILabel m_UIlabeltime;
	UILabel m_UIcommand;
	UILabel m_UIdilCost;
	UILabel m_UIresearch;
	UILabel m_UIpower;
	UILabel m_UIlabelCostText;
	GameObject m_ptrBuildbtn;
	GameObject m_ptrUpgradebtn;

	/// <summary>
	/// Static, so every construction overwrites these values for all instances; they always
	/// describe the room most recently shown.
	/// </summary>
	public static string m_SroomCode;
	public static string m_SroomName;
	public static bool m_bscrollEnable;
	public static bool m_brequireEnable;
	public static bool m_bmaxrequireEnable;
	/// <summary>
	/// Parent of the cost widgets; ParseCost passes it to the HUD cost display, so it has to be set
	/// before the type branches run.
	/// </summary>
	public static Transform _parentObject;
	/// <summary>
	/// Only the ExamsRoomInfo branch reads this; when true, the build button shows the unlock text
	/// from DisplayLikeText instead of the DisplayUnlocked state.
	/// </summary>
	public static bool g_bisdisplayLike;

	/// <summary>
	/// enable reaches DisplayUnlocked as isLocked, where false means locked. upgradeLevel indexes
	/// currentCost.UpgradeC only when isbuild is false. If the record's type matches none of the
	/// six branches, only the widget lookup, listener rebinding and atlas choice happen.
	/// </summary>
	public RoomScreenInfo(GameObject roomScreen, BaseRoom m_baseRoomData, bool isbuild, bool enable, bool requireEnable, bool maxrequireEnable, int upgradeLevel , bool _isRoomCanUpgrade,RoomCost currentCost )
	{
		m_UIlabelroomName = roomScreen.transform.FindChild ("Pannel/LabCenter/Text_Name").GetComponent<UILabel> ();
		m_UIlabelroomDescription = roomScreen.transform.FindChild ("Pannel/LabCenter/DraggablePanel/Text_Premium").GetComponent<UILabel> ();
		m_UIroomSprite = roomScreen.transform.FindChild ("Pannel/LabCenter/Room").GetComponent<UISprite> ();
		m_UIlabeltime = roomScreen.transform.FindChild ("Pannel/LabBottom/Text_Time").GetComponent<UILabel> ();
		m_UIlabelCostText = roomScreen.transform.FindChild( "Pannel/LabBottom/BottomPannel_01/Cost" ).GetComponent<UILabel>();
		_parentObject =  roomScreen.transform.FindChild( "Pannel/LabBottom/BottomPannel_01"); 
		m_UIcommand = roomScreen.transform.FindChild ("Pannel/LabBottom/BottomPannel_01/BottomPannel_01a/Numeric").GetComponent<UILabel> ();
		m_UIresearch = roomScreen.transform.FindChild ("Pannel/LabBottom/BottomPannel_01/BottomPannel_01b/Numeric").GetComponent<UILabel> ();
		m_UIpower = roomScreen.transform.FindChild ("Pannel/LabBottom/BottomPannel_01/BottomPannel_01c/Numeric").GetComponent<UILabel> ();

		m_ptrBuildbtn = roomScreen.transform.FindChild ("Pannel/LabBottom/BottomPannel_03").gameObject;
		m_ptrUpgradebtn = roomScreen.transform.FindChild ("Pannel/LabBottom/BottomPannel_05").gameObject;

		// Runs before any branch, so the back button is rebound for every room type, including one
		// that matches no branch.
		RemoveListerners(isbuild);

		//set atlasus to appropriate room

		if(m_baseRoomData.roomCode.StartsWith("o18"))
		{
			m_UIroomSprite.atlas=MainDriver.GetSharedInstance().roomAtlases[0];

		}else
		{
			m_UIroomSprite.atlas=MainDriver.GetSharedInstance().roomAtlases[1];
		}

		// Exact type comparison rather than "is", so a subclass of any listed type falls through
		// every branch.
		if (m_baseRoomData.GetType () == typeof(ResourceRoomInfo)) {
		
			m_UIlabelroomName.text = ((ResourceRoomInfo)m_baseRoomData).label.ToUpper ();
			m_UIlabelroomDescription.text = ((ResourceRoomInfo)m_baseRoomData).roominfodetails;
			m_UIroomSprite.spriteName = ((ResourceRoomInfo)m_baseRoomData).code;

			if(isbuild)
			{
				// In the build case only the build cost and build time are shown; the upgrade
				// table is not read.
				ParseCost(currentCost.cost);
				m_UIlabeltime.text = "BUILDS IN : "+GetFormattedTimeRemaining(currentCost.cost.time);

			}else
			{
				// During an upgrade speed-up the three cost numbers are blanked and ParseCost is
				// skipped; the timer label is not touched on this path, so it keeps whatever text
				// it already had.
				if( UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
				{
					m_UIcommand.text = string.Empty;
					m_UIresearch.text = string.Empty;
					m_UIpower.text = string.Empty;
					m_UIlabelCostText.enabled = false;

				}else 
				{
					ParseCost(currentCost.UpgradeC[upgradeLevel]);
					// A zero upgrade time hides both the timer and the cost caption; for example,
					// time 3725 instead shows "UPGRADES IN : 01:02:05" and shows the caption.
					if(currentCost.UpgradeC[upgradeLevel].time==0)
					{
						m_UIlabeltime.text =string.Empty;
						m_UIlabelCostText.enabled = false;
					}else
					{
						m_UIlabeltime.text = "UPGRADES IN : "+GetFormattedTimeRemaining(currentCost.UpgradeC[upgradeLevel].time);
						m_UIlabelCostText.enabled = true;
					}
				}
		
			}

			m_SroomCode = ((ResourceRoomInfo)m_baseRoomData).code;			
			// Takes the already upper-cased label, so the static name matches what the screen
			// shows.
			m_SroomName = m_UIlabelroomName.text;
			m_bscrollEnable = enable;
			m_brequireEnable = requireEnable;
			m_bmaxrequireEnable = maxrequireEnable;
			DisplayUnlocked(m_bscrollEnable ,m_brequireEnable,m_bmaxrequireEnable, m_ptrBuildbtn, m_ptrUpgradebtn,_isRoomCanUpgrade, isbuild);	
		}else if (m_baseRoomData.GetType () == typeof(CrewRoomInfo)) {

			m_UIlabelroomName.text = ((CrewRoomInfo)m_baseRoomData).label.ToUpper ();
			m_UIlabelroomDescription.text = ((CrewRoomInfo)m_baseRoomData).roominfodetails;
			m_UIroomSprite.spriteName = ((CrewRoomInfo)m_baseRoomData).code;

			// Crew rooms always start with the build time; in the upgrade case both arms below
			// then clear the timer, so no upgrade time is ever shown for them, and this branch has
			// no speed-up check.
			m_UIlabeltime.text = "BUILDS IN : "+GetFormattedTimeRemaining(currentCost.cost.time);

			if(isbuild)
			{
				ParseCost(currentCost.cost);
			}
			else
			{
				ParseCost(currentCost.UpgradeC[upgradeLevel]);
				if(currentCost.UpgradeC[upgradeLevel].time==0)
				{
					m_UIlabeltime.text =string.Empty;
					m_UIlabelCostText.enabled = false;
				}else
				{
					m_UIlabeltime.text =string.Empty;
					m_UIlabelCostText.enabled = false;
					// The nonzero-time arm differs from the zero-time arm only in also clearing
					// the command figure written by ParseCost just before.
					m_UIcommand.text =string.Empty;
				}
			}
			m_SroomCode = ((CrewRoomInfo)m_baseRoomData).code;
			m_SroomName = m_UIlabelroomName.text;
			m_bscrollEnable = enable;
			m_brequireEnable = requireEnable;
			m_bmaxrequireEnable = maxrequireEnable;
			DisplayUnlocked(m_bscrollEnable ,m_brequireEnable,m_bmaxrequireEnable, m_ptrBuildbtn, m_ptrUpgradebtn,_isRoomCanUpgrade, isbuild);	
		}else if (m_baseRoomData.GetType () == typeof(TrainingRoomInfo)) {

			m_UIlabelroomName.text = ((TrainingRoomInfo)m_baseRoomData).label.ToUpper ();
			m_UIlabelroomDescription.text = ((TrainingRoomInfo)m_baseRoomData).roominfodetails;
			m_UIroomSprite.spriteName = ((TrainingRoomInfo)m_baseRoomData).code;

			// Set before the isbuild test; the non-speed-up upgrade path replaces it, but during a
			// speed-up the "BUILDS IN" text stays on screen.
			m_UIlabeltime.text = "BUILDS IN : "+GetFormattedTimeRemaining(currentCost.cost.time);

			if(isbuild)
			{
				ParseCost(currentCost.cost);
			}
			else
			{
				if( UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
				{
					m_UIcommand.text = string.Empty;
					m_UIresearch.text = string.Empty;
					m_UIpower.text = string.Empty;
					m_UIlabelCostText.enabled = false;

				}else
				{
					ParseCost(currentCost.UpgradeC[upgradeLevel]);
					if(currentCost.UpgradeC[upgradeLevel].time==0)
					{
						m_UIlabeltime.text =string.Empty;
						m_UIlabelCostText.enabled = false;
					}else
					{
						m_UIlabeltime.text = "UPGRADES IN : "+GetFormattedTimeRemaining(currentCost.UpgradeC[upgradeLevel].time);
						m_UIlabelCostText.enabled = true;
					}
				}
			}
			m_SroomCode = ((TrainingRoomInfo)m_baseRoomData).code;
			m_SroomName = m_UIlabelroomName.text;
			m_bscrollEnable = enable;
			m_brequireEnable = requireEnable;
			m_bmaxrequireEnable = maxrequireEnable;
			DisplayUnlocked(m_bscrollEnable ,m_brequireEnable,m_bmaxrequireEnable, m_ptrBuildbtn, m_ptrUpgradebtn,_isRoomCanUpgrade, isbuild);

		}else if (m_baseRoomData.GetType () == typeof(ExamsRoomInfo)) {

			m_UIlabelroomName.text = ((ExamsRoomInfo)m_baseRoomData).label.ToUpper ();
			m_UIlabelroomDescription.text = ((ExamsRoomInfo)m_baseRoomData).roominfodetails;
			m_UIroomSprite.spriteName = ((ExamsRoomInfo)m_baseRoomData).code;

			m_UIlabeltime.text = "BUILDS IN : "+GetFormattedTimeRemaining(currentCost.cost.time);

			if(isbuild)
			{
				// Code "o1925" while the holodeck is still locked costs only badges: the cost is
				// zeroed and its badges set to the unlock cost. Any other exams room re-reads its
				// base cost for the player's current level, replacing the whole passed-in cost
				// object.
				if(((ExamsRoomInfo)m_baseRoomData).code.Equals("o1925") && !UIController.GetSharedInstance().isHolodeckUnlock) {
					currentCost.cost = Cost.zero;
					currentCost.cost.badges = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost();
				} else {
					currentCost.cost = Cost.zero;
					currentCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ExamsRoomInfo)m_baseRoomData).code, HUDdisplay.GetCurrentLevel());
				}
				// Shows the recomputed cost; the timer above was already formatted from the cost
				// passed in, before this replacement.
				ParseCost(currentCost.cost);
			}
			else
			{
				if( UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
				{
					m_UIcommand.text = string.Empty;
					m_UIresearch.text = string.Empty;
					m_UIpower.text = string.Empty;
					m_UIlabelCostText.enabled = false;

				}else
				{
					ParseCost(currentCost.UpgradeC[upgradeLevel]);

					if(currentCost.UpgradeC[upgradeLevel].time==0)
					{
						m_UIlabeltime.text =string.Empty;
						m_UIlabelCostText.enabled = false;
					}else
					{
						m_UIlabeltime.text = "UPGRADES IN : "+GetFormattedTimeRemaining(currentCost.UpgradeC[upgradeLevel].time);
						m_UIlabelCostText.enabled = true;
					}
				}
			}
			m_SroomCode = ((ExamsRoomInfo)m_baseRoomData).code;
			m_SroomName = m_UIlabelroomName.text;
			m_bscrollEnable = enable;
			m_brequireEnable = requireEnable;
			m_bmaxrequireEnable = maxrequireEnable;

			// Either the unlock text or the normal lock/limit state is shown, never both;
			// DisplayUnlocked is skipped entirely when the flag is set, so the upgrade button is
			// not updated in that case.
			if(g_bisdisplayLike)
			{
				DisplayLikeText(m_ptrBuildbtn);
			}else
			{
				DisplayUnlocked(m_bscrollEnable ,m_brequireEnable,m_bmaxrequireEnable, m_ptrBuildbtn, m_ptrUpgradebtn,_isRoomCanUpgrade, isbuild);
			}
		
		
		}else if (m_baseRoomData.GetType () == typeof(BoostRoomInfo)) {
			
			m_UIlabelroomName.text = ((BoostRoomInfo)m_baseRoomData).label.ToUpper ();
			m_UIlabelroomDescription.text = ((BoostRoomInfo)m_baseRoomData).roominfodetails;
			m_UIroomSprite.spriteName = ((BoostRoomInfo)m_baseRoomData).code;

			m_UIlabeltime.text = "BUILDS IN : "+GetFormattedTimeRemaining(currentCost.cost.time);

			if(isbuild)
			{
				ParseCost(currentCost.cost);
			}
			else
			{
				if( UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
				{
					m_UIcommand.text = string.Empty;
					m_UIresearch.text = string.Empty;
					m_UIpower.text = string.Empty;
					m_UIlabelCostText.enabled = false;

				}else
				{
					ParseCost(currentCost.UpgradeC[upgradeLevel]);
					if(currentCost.UpgradeC[upgradeLevel].time==0)
					{
						m_UIlabeltime.text =string.Empty;
						m_UIlabelCostText.enabled = false;
					}else
					{
						m_UIlabeltime.text = "UPGRADES IN : "+GetFormattedTimeRemaining(currentCost.UpgradeC[upgradeLevel].time);
						m_UIlabelCostText.enabled = true;
					}
				}
			}
			m_SroomCode = ((BoostRoomInfo)m_baseRoomData).code;
			m_SroomName = m_UIlabelroomName.text;
			m_bscrollEnable = enable;
			m_brequireEnable = requireEnable;
			m_bmaxrequireEnable = maxrequireEnable;
			DisplayUnlocked(m_bscrollEnable ,m_brequireEnable,m_bmaxrequireEnable, m_ptrBuildbtn, m_ptrUpgradebtn,_isRoomCanUpgrade, isbuild);
		}else if(m_baseRoomData.GetType() == typeof(TraitRoomInfo)){

			m_UIlabelroomName.text = ((TraitRoomInfo)m_baseRoomData).label.ToUpper ();
			m_UIlabelroomDescription.text = ((TraitRoomInfo)m_baseRoomData).roominfodetails;
			m_UIroomSprite.spriteName = ((TraitRoomInfo)m_baseRoomData).code;

			// Follows the same path as the resource room branch: build time only in the build
			// case, and a blank timer during a speed-up.
			if(isbuild)
			{
				ParseCost(currentCost.cost);
				m_UIlabeltime.text = "BUILDS IN : "+GetFormattedTimeRemaining(currentCost.cost.time);
			}else
			{
				if( UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
				{
					m_UIcommand.text = string.Empty;
					m_UIresearch.text = string.Empty;
					m_UIpower.text = string.Empty;
					m_UIlabelCostText.enabled = false;

				}else
				{
					ParseCost(currentCost.UpgradeC[upgradeLevel]);
					if(currentCost.UpgradeC[upgradeLevel].time==0)
					{
						m_UIlabeltime.text =string.Empty;
						m_UIlabelCostText.enabled = false;
					}else
					{
						m_UIlabeltime.text = "UPGRADES IN : "+GetFormattedTimeRemaining(currentCost.UpgradeC[upgradeLevel].time);
						m_UIlabelCostText.enabled = true;
					}
				}
			}
			m_SroomCode = ((TraitRoomInfo)m_baseRoomData).code;
			m_SroomName = m_UIlabelroomName.text;
			m_bscrollEnable = enable;
			m_brequireEnable = requireEnable;
			m_bmaxrequireEnable = maxrequireEnable;
			DisplayUnlocked(m_bscrollEnable ,m_brequireEnable,m_bmaxrequireEnable, m_ptrBuildbtn, m_ptrUpgradebtn,_isRoomCanUpgrade, isbuild);
		}
	}


	/// <summary>
	/// Always works on the screen held by UIController, not on the roomScreen passed to the
	/// constructor. Clearing first stops handlers from earlier openings from piling up, so one
	/// click calls one handler. The same delegate is also registered as the device back button
	/// handler.
	/// </summary>
	void RemoveListerners(bool isbuild)
	{
		List<EventDelegate> onclick = UIController.GetSharedInstance ().m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/BottomPannel_04").GetComponent<UIButton> ().onClick; 
		
		if (onclick.Count > 0) {
			onclick.Clear ();
		}
		
		
		UIController.GetSharedInstance ().m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/BottomPannel_04").GetComponent<UIButton> ().onClick = onclick;
		
		if(isbuild)
		{
			// The handler is looked up by method name on RoomScreenInfoMenuAction, so renaming
			// OnClickBackBuild or OnClickBackUpgrade breaks this binding without a compile error.
			EventDelegate tempdelegate=  new EventDelegate(UIController.GetSharedInstance ().m_ptrRoomScreenInfo.GetComponent<RoomScreenInfoMenuAction>()	,"OnClickBackBuild");//build
			UIController.GetSharedInstance ().m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/BottomPannel_04").GetComponent<UIButton> ().onClick.Add(tempdelegate);	
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate(tempdelegate);
		}else
		{
			EventDelegate tempdelegate=  new EventDelegate(UIController.GetSharedInstance ().m_ptrRoomScreenInfo.GetComponent<RoomScreenInfoMenuAction>()	,"OnClickBackUpgrade");//upgrade
			UIController.GetSharedInstance ().m_ptrRoomScreenInfo.transform.FindChild ("Pannel/LabBottom/BottomPannel_04").GetComponent<UIButton> ().onClick.Add(tempdelegate);	
			UIController.GetSharedInstance ().AddDeviceBackbuttondelegate(tempdelegate);
		}
		
		
	}



	/// <summary>
	/// In build mode only the build button changes, and in upgrade mode only the upgrade button.
	/// isLocked true means unlocked here.
	/// </summary>
	void DisplayUnlocked(bool isLocked, bool isLevelRequired,bool isMaxLimitReached , GameObject buildbtn, GameObject upgradebtn, bool canUpgrade, bool isBuild = false) {

		if(isBuild)
		{
			// IsAlreadyBuild means TRUE it is able to build ie it is already in DB and false if it is getting build
			if (!isLocked) {
				buildbtn.GetComponent<UIButton>().enabled = false;
				buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "LOCKED";
				buildbtn.GetComponent<UIButton>().disabledColor = Color.gray;
				buildbtn.GetComponent<UIButton>().UpdateColor(false, true);
			} else if (isLevelRequired)
			{
				buildbtn.GetComponent<UIButton>().enabled = false;
				buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "LOCKED";
				buildbtn.GetComponent<UIButton>().disabledColor = Color.gray;
				buildbtn.GetComponent<UIButton>().UpdateColor(false, true);

			} else {
				buildbtn.GetComponent<UIButton>().enabled = true;
				buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "BUILD ROOM";
				buildbtn.GetComponent<UIButton>().defaultColor = Color.white;
				buildbtn.GetComponent<UIButton>().UpdateColor(true, true);
				
			}
			// Not an else branch, so it overrides whichever of the three states above was just
			// applied.
			if(isMaxLimitReached)
			{
				buildbtn.GetComponent<UIButton>().enabled = false;
				buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "MAX LIMIT REACHED";
				buildbtn.GetComponent<UIButton>().disabledColor = Color.gray;
				buildbtn.GetComponent<UIButton>().UpdateColor(false, true);
			}
		}else
		{
			// When an upgrade is not possible but the screen was opened from an upgrade speed-up,
			// the button stays clickable with a custom default color instead of the gray disabled
			// look; the upgrade button's text is never changed.
			if(!(canUpgrade))
			{
				
				if( UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
				{
					upgradebtn.GetComponent<UIButton>().enabled = true;
					upgradebtn.GetComponent<UIButton>().defaultColor = new Color32 (163, 81, 138, 255);
					upgradebtn.GetComponent<UIButton>().UpdateColor(true, true);
				}else
				{
					upgradebtn.GetComponent<UIButton>().enabled = false;
					upgradebtn.GetComponent<UIButton>().disabledColor = Color.gray;
					upgradebtn.GetComponent<UIButton>().UpdateColor(false, true);
				}
			}else{
				upgradebtn.GetComponent<UIButton>().enabled = true;
				upgradebtn.GetComponent<UIButton>().defaultColor = Color.white;
				upgradebtn.GetComponent<UIButton>().UpdateColor(true, true);
			}
			
		}
		
	}


	/// <summary>
	/// Forces the build button clickable, including its collider and a white sprite, whatever the
	/// lock flags say. The text offers only a dilithium unlock when the UIController setting equals
	/// "1", and also offers the Facebook option for any other value.
	/// </summary>
	void DisplayLikeText(GameObject buildbtn)
	{
		
		buildbtn.GetComponent<UIButton> ().enabled = true;
		buildbtn.collider.enabled = true;
		buildbtn.GetComponent<UISprite>().color = Color.white;
		
	    // The same unlock cost is written into the cost badges by the exams branch, so the price
	    // on the button matches the price shown in the cost panel.
	    int badges = RoomCostHelper.GetSharedInstance ().GetHolodeckUnlockCost ();
		if (UIController.GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals ("1")) {
			buildbtn.transform.FindChild ("Text_Build").GetComponent<UILabel> ().text = "UNLOCK WITH " + badges + " DILITHIUM";
		} else {
			buildbtn.transform.FindChild ("Text_Build").GetComponent<UILabel> ().text = "'LIKE' TREXELS FACEBOOK PAGE" + "\n" + "OR UNLOCK WITH " + badges + " DILITHIUM";
		}
		
	}
	
	/// <summary>
	/// True only when command, power and research are all zero; badges and time are not checked, so
	/// a badge-only cost still counts as zero.
	/// </summary>
	bool CheckResourcesZero(Cost roomcost)
	{
		if(roomcost.command == 0 && roomcost.power==0 && roomcost.research==0)
		{
			return true;
		}
		
		return false;	
	}


	/// <summary>
	/// Hours come from TotalHours truncated to an int, so they run past 24 instead of wrapping into
	/// days. For example, 90061 seconds is 1 day 1:01:01, and TotalHours 25.0003 gives "25:01:01";
	/// 65 seconds gives "00:01:05".
	/// </summary>
	string GetFormattedTimeRemaining(int seconds) {
		TimeSpan timeInSeconds = new TimeSpan (0, 0, 0, seconds);
		int hours = (int)timeInSeconds.TotalHours;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, timeInSeconds.Minutes, timeInSeconds.Seconds);
	}



	/// <summary>
	/// Rendering is handed to the HUD's cost display, placed under the static _parentObject; this
	/// method only logs a marker before that call.
	/// </summary>
	void ParseCost(Cost currentCost)
	{

		Debug.Log("--------------ParseCost----------------");

		// Uses the static parent, so with more than one screen alive, cost details go under
		// whichever screen was constructed last.
		HUDdisplay.GetSharedInstance().displayHudCostDetails(currentCost,_parentObject);

		
	}
}
