/*
 * Tracks player achievements and shows their progress and completion. Pending achievements sit in
 * one list per category, and CheckAchievements sends each request to a Type* checker. The checker
 * compares live game counters (HUD totals, mini-game scores, map tiles, officers) with each
 * entry's numeric target. A met entry joins m_CompletedAchievements, is set to 100 percent, is
 * saved through SessionManager, is queued for a banner, is reported to Google Play and is removed
 * from its list. An unmet one goes through ShowAchievementProgress, which redraws that row's
 * percentage and bar. DisplayAchievements builds the scrollable rows once and RecreateAchievements
 * refreshes them later. Update must be called repeatedly: its state machine shows queued banners
 * one at a time and waits for the animation-completed event, which arrives through the listeners
 * the constructor registers, before moving on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Implements IEventListener so that EventHandler can deliver the two achievement events registered
/// in the constructor to Event_Handler_Callback.
/// </summary>
public class AchievementManager : IEventListener
{	
	/// <summary>
	/// Singleton backing field. It stays null until the first GetSharedInstance call constructs the
	/// instance, and no method of this class sets it back to null, Destroy included.
	/// </summary>
	private static AchievementManager m_Instance = null;
	/// <summary>
	/// First gate in checkCanShowAchievements. While it is false, banners stay in
	/// m_CompletedAchievementsQueue and Update keeps polling without showing any, so queued items
	/// are held back rather than dropped.
	/// </summary>
	public bool m_CanShowAchievement = false;
	
	//Achievements list
	public List<Achievements> m_RoomType = new List<Achievements>();
	/// <summary>
	/// Pending achievements, one list per category, m_RoomType above included. Each Type* method
	/// walks only its own list, and an entry is removed from its list as soon as its goal is met,
	/// so later checks skip it. Entries already present in m_CompletedAchievements can still sit
	/// here; the next check that finds their goal met removes them without a new banner.
	/// </summary>
	public List<Achievements> m_OfficerType = new List<Achievements>();
	public List<Achievements> m_ExploreType = new List<Achievements>();
	public List<Achievements> m_CrewType = new List<Achievements>();
	public List<Achievements> m_MiniGameType = new List<Achievements>();
	public List<Achievements> m_ExpandType = new List<Achievements>();
	public List<Achievements> m_ProbeType = new List<Achievements>();
	public List<Achievements> m_FriendInviteType = new List<Achievements>();
	public List<Achievements> m_SendGiftType = new List<Achievements>();
	public List<Achievements> m_PlayerLevelUpType = new List<Achievements>();
	public List<Achievements> m_DailyBonusType = new List<Achievements>();
	/// <summary>
	/// Walked by TypeCurrencyAmount, which matches entries on currency type alone and never looks
	/// at their sub type.
	/// </summary>
	public List<Achievements> m_CurrenyAmountType = new List<Achievements>();
	
	//Already Completed Achievements
	public List<Achievements> m_CompletedAchievements = new List<Achievements>();
	
	//Achievement Queue
	//<title, subtitle>
	public List<Hashtable> m_CompletedAchievementsQueue = new List<Hashtable>();
	
	/// <summary>
	/// Banner display states used by Update. They cycle None, Started, Running, Completed and back
	/// to None, and each Update call moves at most one step. None is numbered 1, and Update's
	/// switch has no case for Count.
	/// </summary>
	public enum EAchievement {
		None = 1,
		Started,
		Running,
		Completed,
		Count,
	};	
	
	/// <summary>
	/// Begins at None, so the very first Update call already tries to start a banner from the
	/// queue.
	/// </summary>
	private EAchievement m_eCurAchievementState = EAchievement.None;	
	/// <summary>
	/// achievementPanel and anim are set by ShowAchievementCompletionPanel and read again by Update
	/// in the Running state, which stops the animation and hides the panel. Running is reachable
	/// only after Started, which ShowAchievementQueue sets just before that call, so both fields
	/// are assigned by then.
	/// </summary>
	private GameObject achievementPanel = null;
	private Animation anim;	
	/// <summary>
	/// Set true by Update when a banner enters Running. The EVENT_ACHIEVEMENT_ANIMATION_COMPLETED
	/// handler clears it, and Update keeps the banner on screen for as long as it stays true.
	/// </summary>
	public bool m_bIsAchievementRunning = false;
	
	//skill values
	private int diplomacySkillValue = 0;
	/// <summary>
	/// Running best values per officer skill, kept by GetAvatarMaxSkillValue across calls. All four
	/// start at 0, only ever grow, and are never reset in this class, so the skill amount fed to
	/// officer progress bars does not drop for the life of the instance.
	/// </summary>
	private int scienceSkillValue = 0; 
	private int combatSkillValue = 0; 
	private int engineeringSkillValue = 0;
	
	/// <summary>
	/// Every construction registers both event listeners. An instance made directly rather than
	/// through GetSharedInstance therefore also receives the events until Destroy is called on it.
	/// </summary>
	public AchievementManager()
	{
		RegisterEvents();		
	}
	
	/// <summary>
	/// Creates the instance on the first call, which also registers its listeners, and returns that
	/// same object on every later call.
	/// </summary>
	public static AchievementManager GetSharedInstance()
	{
		if(m_Instance == null)
		{
			m_Instance = new AchievementManager();
		}
		
		return m_Instance;
	}
	
	/// <summary>
	/// Translates an internal achievement code into the Google Play achievement id that
	/// ST_GPAchievements uses and that UpdateAllAchievements compares with GPAchievement.id. The
	/// table maps 47 codes to 47 distinct ids, and any code outside it yields string.Empty.
	/// </summary>
	public string getGoogleAchievementID(string code)
	{
		// The cases are not in code order and no id is computed from a code's digits, so each new
		// achievement needs its own explicit case.
		switch(code)
		{
			case "o1720":
				return "ACHIEVEMENT_ID_01";
			case "o1721":
				return "ACHIEVEMENT_ID_02";
			case "o1722":
				return "ACHIEVEMENT_ID_03";
			case "o1723":
				return "ACHIEVEMENT_ID_04";
			case "o1724":
				return "ACHIEVEMENT_ID_05";
			case "o1725":
				return "ACHIEVEMENT_ID_06";
			case "o1726":
				return "ACHIEVEMENT_ID_07";
			case "o1727":
				return "ACHIEVEMENT_ID_08";
			case "o1728":
				return "ACHIEVEMENT_ID_09";
			case "o1729":
				return "ACHIEVEMENT_ID_10";
			case "o1801":
				return "ACHIEVEMENT_ID_11";
			case "o1730":
				return "ACHIEVEMENT_ID_12";
			case "o1731":
				return "ACHIEVEMENT_ID_13";
			case "o1732":
				return "ACHIEVEMENT_ID_14";
			case "o1733":
				return "ACHIEVEMENT_ID_15";
			case "o1734":
				return "ACHIEVEMENT_ID_16";
			case "o1735":
				return "ACHIEVEMENT_ID_17";
			case "o1736":
				return "ACHIEVEMENT_ID_18";
			case "o1737":
				return "ACHIEVEMENT_ID_19";
			case "o1738":
				return "ACHIEVEMENT_ID_20";
			case "o1739":
				return "ACHIEVEMENT_ID_21";
			case "o1702":
				return "ACHIEVEMENT_ID_22";
			case "o1704":
				return "ACHIEVEMENT_ID_23";
			case "o1705":
				return "ACHIEVEMENT_ID_24";
			case "o1706":
				return "ACHIEVEMENT_ID_25";
			case "o1707":
				return "ACHIEVEMENT_ID_26";
			case "o1708":
				return "ACHIEVEMENT_ID_27";
			case "o1709":
				return "ACHIEVEMENT_ID_28";
			case "o1740":
				return "ACHIEVEMENT_ID_29";
			case "o1741":
				return "ACHIEVEMENT_ID_30";
			case "o1742":
				return "ACHIEVEMENT_ID_31";
			case "o1743":
				return "ACHIEVEMENT_ID_32";
			case "o1744":
				return "ACHIEVEMENT_ID_33";
			case "o1745":
				return "ACHIEVEMENT_ID_34";
			case "o1746":
				return "ACHIEVEMENT_ID_35";
			case "o1747":
				return "ACHIEVEMENT_ID_36";
			case "o1748":
				return "ACHIEVEMENT_ID_37";
			case "o1710":
				return "ACHIEVEMENT_ID_38";
			case "o1711":
				return "ACHIEVEMENT_ID_39";
			case "o1712":
				return "ACHIEVEMENT_ID_40";
			case "o1713":
				return "ACHIEVEMENT_ID_41";
			case "o1714":
				return "ACHIEVEMENT_ID_42";
			case "o1715":
				return "ACHIEVEMENT_ID_43";
			case "o1716":
				return "ACHIEVEMENT_ID_44";
			case "o1717":
				return "ACHIEVEMENT_ID_45";
			case "o1718":
				return "ACHIEVEMENT_ID_46";
			case "o1719":
				return "ACHIEVEMENT_ID_47";
			// Callers pass this result straight on to incrementAchievement without checking it.
			default:
				return string.Empty;
		}
	}
	
	/// <summary>
	/// Refreshes rows that DisplayAchievements has already created, without instantiating anything.
	/// It sorts the shared g_AllAchievements list by completion percentage, then rewrites each
	/// row's name, texts, colors and bar in that order, and finally recomputes the total and gained
	/// point labels. Rows keep their screen positions; only their content moves between them.
	/// </summary>
	public void RecreateAchievements(GameObject parentObject)
	{	
		
		// totalPoints sums gamecenterPoints over every achievement, and receivedPoints sums only
		// those at 100 percent or more. Both use int.Parse, so a gamecenterPoints string that is
		// not an integer throws midway through the loop, leaving the panel partly updated and the
		// collider still detached.
		int totalPoints = 0;
		int receivedPoints = 0;
		Transform draggablePanelContainer;
		// The container is found through camera_nui's first child, while rows are indexed through
		// parentObject. The indexing below relies on both paths reaching the same DraggablePanel.
		draggablePanelContainer = UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel");
		GameObject DraggablePanelCollider = UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel/DraggablePanelCollider").gameObject;
		// Ascending sort, so the least complete achievement ends up at index 0. The shared list is
		// sorted in place, so other code holding indexes into g_AllAchievements sees the new
		// order. List.Sort is not stable, so entries with equal percentages may swap places
		// between refreshes.
		MainDriver.GetSharedInstance().g_AllAchievements.Sort((Achievements x, Achievements y)=>{
			return x.achievementCompletionPercentage.CompareTo(y.achievementCompletionPercentage);
		});
		// The collider is detached so that DraggablePanel's children are only achievement rows
		// while the loop addresses them by index. It is reattached after the loop, which makes it
		// the last child again.
		DraggablePanelCollider.transform.parent = null;
		for (int i = 0; i < MainDriver.GetSharedInstance().g_AllAchievements.Count; i++)
		{
			// Fills rows from the last child backwards. With 3 achievements, i = 0 (lowest
			// percentage) goes to child 2 and i = 2 (highest) goes to child 0. DisplayAchievements
			// placed child 0 at the top, so the most complete achievement appears first.
			GameObject achievement = parentObject.transform.FindChild("DraggablePanel").GetChild(MainDriver.GetSharedInstance().g_AllAchievements.Count-(i+1)).gameObject;
			
			//Assign Information to individual tabs
			achievement.name = MainDriver.GetSharedInstance().g_AllAchievements[i].code;
			// The row was renamed to the achievement code just above because UpdateAchievements
			// and ShowAchievementProgress find rows by the path DraggablePanel/<code>. After a
			// re-sort, a row's name follows whichever achievement now occupies it.
			achievement.transform.FindChild("MainBar/Text_Title").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_AllAchievements[i].title;
			achievement.transform.FindChild("MainBar/Text_Description").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_AllAchievements[i].description;
			// For gamecenterPoints "25" this shows "+25", with "Points" on the next line.
			achievement.transform.FindChild("PointBox/Text_int_Points").GetComponent<UILabel>().text = "+" + MainDriver.GetSharedInstance().g_AllAchievements[i].gamecenterPoints + "\nPoints";
			// This label is written before the completed-list correction below. If that correction
			// raises the value to 100, the label is hidden anyway, so the older number never
			// shows.
			achievement.transform.FindChild("ProgressBox/Text_Percentage").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_AllAchievements[i].achievementCompletionPercentage + "%";
			
			//Count total number of achievement points
			totalPoints += int.Parse(MainDriver.GetSharedInstance().g_AllAchievements[i].gamecenterPoints);
			// An achievement already in m_CompletedAchievements counts as earned even if its
			// stored percentage is lower, so its points and completed look do not depend on a
			// saved percentage having reached 100. Contains relies on Achievements' equality,
			// which is reference equality unless that class overrides Equals.
			if (m_CompletedAchievements.Contains(MainDriver.GetSharedInstance().g_AllAchievements[i]))
			{
				if (MainDriver.GetSharedInstance().g_AllAchievements[i].achievementCompletionPercentage < 100) 
				{
					//Reassign achievement value to completed.
					MainDriver.GetSharedInstance().g_AllAchievements[i].achievementCompletionPercentage = 100;			
				}
				
			}
			
			//Change visual representation of achievements based on whether it has been earned or not
			if (MainDriver.GetSharedInstance().g_AllAchievements[i].achievementCompletionPercentage >= 100)
			{
				// Earned style: both boxes take the completed color, the percentage text is hidden
				// and the logo sprite is shown in its place.
				achievement.transform.FindChild("PointBox").GetComponent<UISprite>().color = new Color32(0, 154, 143, 255);
				achievement.transform.FindChild("ProgressBox").GetComponent<UISprite>().color = new Color32(0, 154, 143, 255);
				
				achievement.transform.FindChild("ProgressBox/Text_Percentage").GetComponent<UILabel>().enabled = false;
				achievement.transform.FindChild("ProgressBox/logo").GetComponent<UISprite>().enabled = true;
				//Count total points gained, if the achievement has been completed to 100%
				receivedPoints += int.Parse(MainDriver.GetSharedInstance().g_AllAchievements[i].gamecenterPoints);
			}
			else{
				// Unearned style: two grey tones, percentage shown, logo hidden. Each branch sets
				// both the label and the logo flag, so a reused row never keeps the other state's
				// look.
				achievement.transform.FindChild("PointBox").GetComponent<UISprite>().color = new Color32(142, 136, 137, 255);
				achievement.transform.FindChild("ProgressBox").GetComponent<UISprite>().color = new Color32(159, 152, 152, 255);
				
				achievement.transform.FindChild("ProgressBox/Text_Percentage").GetComponent<UILabel>().enabled = true;
				achievement.transform.FindChild("ProgressBox/logo").GetComponent<UISprite>().enabled = false;
			}
			//Refresh progress bar
			GameObject parentObj = achievement.transform.FindChild("ProgressBar").gameObject;
			// Integer division turns the percentage into a count of lit segments: 47 percent
			// lights 4 and 100 percent lights 10. Segments below that count get the completed
			// color and the rest the dim color. If the bar has fewer than 10 children, a high
			// percentage simply lights all of them.
			int value = (MainDriver.GetSharedInstance().g_AllAchievements[i].achievementCompletionPercentage/10);
			int progressBarLength =  parentObj.transform.childCount;
			for (int loopIndex = 0; loopIndex < progressBarLength; ++loopIndex)
			{	
				if (loopIndex < value)
				{
					achievement.transform.FindChild("ProgressBar").GetChild(loopIndex).GetComponent<UISprite>().color = new Color32(0, 154, 143, 255);
				}
				else
				{
					achievement.transform.FindChild("ProgressBar").GetChild(loopIndex).GetComponent<UISprite>().color = new Color32(57, 78, 89, 255);
				}
			}
			
		}
		// Puts the collider back under the container found at the start. This restores the layout
		// of one extra child that DisplayAchievements' childCount == 1 check and the childCount >
		// 1 checks elsewhere expect.
		DraggablePanelCollider.transform.parent = draggablePanelContainer;
		// Gained points are recomputed from scratch here, replacing whatever AddScore has added to
		// the same label.
		parentObject.transform.FindChild("LeftPanel/LeftPanel01/Text_Total_Points").GetComponent<UILabel>().text = totalPoints.ToString();
		parentObject.transform.FindChild("LeftPanel/LeftPanel01/Text_Gained_Points").GetComponent<UILabel>().text = receivedPoints.ToString();
	}
	
	/*
	 * 			Display Achievements
	 * */
	public void DisplayAchievements(GameObject parentObject)
	{
		// Builds one row per achievement, but only while DraggablePanel holds nothing except its
		// collider (childCount == 1). Once rows exist, later calls do nothing, and
		// RecreateAchievements is the way to refresh them. After building, it runs a fixed set of
		// checks so that ShowAchievementProgress can fill in the new rows.
		int totalPoints = 0;
		if (UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel").childCount == 1)
		{
			Debug.Log("Creating New Achievement Items");
			for (int i = 0; i < MainDriver.GetSharedInstance().g_AllAchievements.Count; i++)
			{
				// Each prefab copy is created without a parent and attached to DraggablePanel
				// next. Assigning a parent keeps world scale, which is why local scale is reset
				// further down.
				GameObject achievement = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/SingleAchievement");
				GameObject DraggablePanelCollider = UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel/DraggablePanelCollider").gameObject;
				
				achievement.transform.parent = parentObject.transform.FindChild("DraggablePanel");
				achievement.name = MainDriver.GetSharedInstance().g_AllAchievements[i].code;
				
				achievement.layer = LayerMask.NameToLayer("NGUI");
				// Rows are stacked 190 units apart from y = 130 downwards, so rows 0, 1 and 2 sit
				// at 130, -60 and -250.
				achievement.transform.localPosition = new Vector3(10,  130 - (190 * i),  0);
				
				// The scroll collider grows with each row to a height of 190 times the rows so
				// far. Its center is placed at 330 minus half that height, so its top edge stays
				// at 330. With 3 rows the height is 570 and the center is at 45, covering 330 down
				// to -240.
				DraggablePanelCollider.transform.GetComponent<BoxCollider>().size = new Vector3(830, 190 * (i + 1), 1);
				DraggablePanelCollider.transform.localPosition = new Vector3(0, -(DraggablePanelCollider.transform.GetComponent<BoxCollider>().size.y/2) + 330, 1);
				
				//Disable collider
				achievement.GetComponent<BoxCollider>().enabled = false;
				
				// Reset after parenting: assigning the parent preserves world scale, which would
				// otherwise leave the row's local scale skewed by the panel's own scale.
				achievement.transform.localScale = Vector3.one;
				
				//Assign Information to individual tabs
				achievement.transform.FindChild("MainBar/Text_Title").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_AllAchievements[i].title;
				achievement.transform.FindChild("MainBar/Text_Description").GetComponent<UILabel>().text = MainDriver.GetSharedInstance().g_AllAchievements[i].description;
				achievement.transform.FindChild("PointBox/Text_int_Points").GetComponent<UILabel>().text = "+" + MainDriver.GetSharedInstance().g_AllAchievements[i].gamecenterPoints + "\nPoints";
				// Every new row starts at 0%. The checks below overwrite this through
				// ShowAchievementProgress for the categories they cover.
				achievement.transform.FindChild("ProgressBox/Text_Percentage").GetComponent<UILabel>().text = "0%";
				
				//Count total number of achievement points
				totalPoints += int.Parse(MainDriver.GetSharedInstance().g_AllAchievements[i].gamecenterPoints);
			}
			// Only the total is set here. The gained-points label keeps its prefab text until
			// RecreateAchievements or AddScore writes it.
			parentObject.transform.FindChild("LeftPanel/LeftPanel01/Text_Total_Points").GetComponent<UILabel>().text = totalPoints.ToString();
			
			// These run after the rows exist because ShowAchievementProgress only touches rows
			// when DraggablePanel has more than one child. Daily bonus, explore, mini-game and
			// send-gift checks are not in this set, so those rows keep 0% until another caller
			// checks them. The officer skill checks pass no avatar, so they scan every officer.
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.PROBE, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.PLAYER_LEVEL_UP, Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.EXPAND, Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CREW, Achievements.ACHIEVEMENT_SUB_TYPE.TYPE_SICK, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CREW, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.SCIENCE);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMBAT);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
			CheckAchievements(Achievements.ACHIEVEMENT_TYPE.FRIEND_INVITE, Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
		
		}	
	}
	
	/*
	 * 			Update Achievements
	 * */
	public void UpdateAchievements()
	{
		// Forces every completed achievement to 100 percent and, when rows exist, lights every
		// segment of its row's bar; the percentage label and logo are left for
		// RecreateAchievements. The first completed code with no matching row ends the whole
		// method at once, so entries after it in the list are not visited in that call.
		for (int i = 0; i < m_CompletedAchievements.Count; i++)
		{
			m_CompletedAchievements[i].achievementCompletionPercentage = 100;
			if (MainDriver.GetSharedInstance().g_AllAchievements.Contains(m_CompletedAchievements[i]))
			{
				
				// More than one child means rows have been built alongside the collider.
				if (UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel").childCount > 1)
				{
					if (UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel/" + m_CompletedAchievements[i].code) == null) {
						return;
					}
					GameObject targetAchievement = UIController.camera_nui.transform.GetChild(0).FindChild("Achievements/DraggablePanel/" + m_CompletedAchievements[i].code).gameObject;
					GameObject parentObj = targetAchievement.transform.FindChild("ProgressBar").gameObject;
					
					//Refresh progress bar
					for (int loopIndex = 0; loopIndex < parentObj.transform.childCount; ++loopIndex)
					{
						// Every segment gets the completed color, however many segments the bar
						// has.
						targetAchievement.transform.FindChild("ProgressBar").GetChild(loopIndex).GetComponent<UISprite>().color = new Color32(0, 154, 143, 255);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Pushes local percentages to Google Play. For each pair of a Google Play achievement and a
	/// local one whose code maps to its id, it increments by the gap between the local percentage
	/// and the current steps, skipping achievements whose steps already reached the total. Example:
	/// local 60 with 25 of 100 steps sends 35. It runs on EVENT_ACHIEVEMENT_UPDATE_ALL_ACHIEVEMENTS
	/// and opens the Google Play achievements screen afterwards when
	/// MenuButtonAction.fromAchievementButton is set.
	/// </summary>
	public void UpdateAllAchievements()
	{
		foreach(string key in GooglePlayManager.instance.achievements.Keys)
		{
			for (int i = 0; i < MainDriver.GetSharedInstance().g_AllAchievements.Count; i++)
			{
				Debug.Log("-----------------------------------");
				GPAchievement a = GooglePlayManager.instance.GetAchievement(key);
				// Every key is tried against every local achievement, so the id match is what
				// pairs each key with its local entry. Steps are treated as percent units, the
				// same scale as the 100 that AddAchievementCompletionPanel sends on completion.
				if(a.id == getGoogleAchievementID(MainDriver.GetSharedInstance().g_AllAchievements[i].code) && a.currentSteps < a.totalSteps)
				{
					ST_GPAchievements.getInstance().incrementAchievement(a.id,MainDriver.GetSharedInstance().g_AllAchievements[i].achievementCompletionPercentage - a.currentSteps);
				}
			}
		}
		// The flag is cleared before the screen opens, so a later update event does not open it
		// again unless the flag is set anew.
		if(MenuButtonAction.fromAchievementButton)
		{
			MenuButtonAction.fromAchievementButton = false;
			ST_GPAchievements.getInstance().showAchivmentsUI();
		}
	}
	
	/*
	 * 			Check Achievements
	 * */
	public void CheckAchievements(Achievements.ACHIEVEMENT_TYPE _type, Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType, Avatar _avatarForSkillCheck = null)
	{	
		
		// Routes the request to the checker for _type. _avatarForSkillCheck reaches only the
		// officer checker, and any type without a case here is ignored.
		switch (_type)
		{
			case Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT: TypeCurrencyAmount(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.CREW: 			TypeCrew(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.DAILY_BONUS: 	TypeDailyBonus(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.EXPAND: 			TypeExpand(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.EXPLORE: 		TypeExplore(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.FRIEND_INVITE:	TypeInviteFriends(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.MINIGAME: 		TypeMiniGame(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.OFFICER: 		TypeOfficers(_subType, _currencyType, _avatarForSkillCheck); break;
			case Achievements.ACHIEVEMENT_TYPE.PLAYER_LEVEL_UP: TypePlayerLevelUp(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.PROBE: 			TypeProbe(_subType, _currencyType); break;
			case Achievements.ACHIEVEMENT_TYPE.ROOM: 			TypeRooms(_subType, _currencyType); break;
			// TypeSendGift has an empty body, so SEND_GIFT requests change nothing.
			case Achievements.ACHIEVEMENT_TYPE.SEND_GIFT:		TypeSendGift(_subType, _currencyType); break;
		};
	}
	
	
	/// <summary>
	/// Checks currency-total achievements against HUDdisplay's command, research and power totals.
	/// Only the COLLECT sub type and those three currency types do anything, and entries are
	/// matched on currency type alone.
	/// </summary>
	public void TypeCurrencyAmount(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_CurrenyAmountType.Count; ++loopIndex)
		{		
			switch (_subType) 
			{
				case Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT:
				{
					switch (_currencyType)
					{
						case Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND:
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND == m_CurrenyAmountType[loopIndex].acheivementcurrencytype)
							{
								// Completion path shared by every checker. An entry already in
								// m_CompletedAchievements gets no new banner (shouldAddToQueue is
								// false) and is only raised to 100 and saved if needed. A new one
								// is added to that list, UpdateAchievements recolors its row, and
								// it is set to 100 and saved. Either way
								// AddAchievementCompletionPanel runs, which still reports to
								// Google Play, and the entry leaves this list.
								if (HUDdisplay.g_iCommand >= int.Parse(m_CurrenyAmountType[loopIndex].numberofobject))
								{
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_CurrenyAmountType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_CurrenyAmountType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_CurrenyAmountType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_CurrenyAmountType[loopIndex]);
										// The entry is added before this call so that
										// UpdateAchievements already recolors its row's bar.
										// UpdateAchievements also sets every completed entry to
										// 100, which the assignment after it repeats for this one.
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_CurrenyAmountType[loopIndex].achievementCompletionPercentage = 100;
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_CurrenyAmountType[loopIndex].title, m_CurrenyAmountType[loopIndex].description, m_CurrenyAmountType[loopIndex].gamecenterPoints, m_CurrenyAmountType[loopIndex].code, shouldAddToQueue);
									// Removing at loopIndex shifts later entries down by one, so
									// the index steps back and the loop's ++ lands on the same
									// slot again. Removing at index 2 of 5 makes the former entry
									// 3 the next one checked.
									m_CurrenyAmountType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									
									// Goal not yet met: ShowAchievementProgress recomputes and
									// stores the percentage, but only while the rows exist. The
									// session save comes after it so that it holds the new value.
									ShowAchievementProgress(m_CurrenyAmountType[loopIndex], int.Parse(m_CurrenyAmountType[loopIndex].numberofobject), HUDdisplay.g_iCommand);
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
								}
							}
							break;
						case Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH:
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH == m_CurrenyAmountType[loopIndex].acheivementcurrencytype)
							{
								// Same flow as the command case, using the HUD research total.
								if (HUDdisplay.g_iResearch >= int.Parse(m_CurrenyAmountType[loopIndex].numberofobject))
								{
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_CurrenyAmountType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_CurrenyAmountType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_CurrenyAmountType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_CurrenyAmountType[loopIndex]);										
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_CurrenyAmountType[loopIndex].achievementCompletionPercentage = 100;	
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_CurrenyAmountType[loopIndex].title, m_CurrenyAmountType[loopIndex].description, m_CurrenyAmountType[loopIndex].gamecenterPoints, m_CurrenyAmountType[loopIndex].code, shouldAddToQueue);
									m_CurrenyAmountType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									
									ShowAchievementProgress(m_CurrenyAmountType[loopIndex], int.Parse(m_CurrenyAmountType[loopIndex].numberofobject), HUDdisplay.g_iResearch);
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
								}
							}
							break;
						case Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER:
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER == m_CurrenyAmountType[loopIndex].acheivementcurrencytype)
							{
								// Same flow again, using the HUD power total.
								if (HUDdisplay.g_iPower >= int.Parse(m_CurrenyAmountType[loopIndex].numberofobject))
								{
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_CurrenyAmountType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_CurrenyAmountType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_CurrenyAmountType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_CurrenyAmountType[loopIndex]);										
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_CurrenyAmountType[loopIndex].achievementCompletionPercentage = 100;
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_CurrenyAmountType[loopIndex].title, m_CurrenyAmountType[loopIndex].description, m_CurrenyAmountType[loopIndex].gamecenterPoints, m_CurrenyAmountType[loopIndex].code, shouldAddToQueue);
									m_CurrenyAmountType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									
									ShowAchievementProgress(m_CurrenyAmountType[loopIndex], int.Parse(m_CurrenyAmountType[loopIndex].numberofobject), HUDdisplay.g_iPower);
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CurrenyAmountType[loopIndex]);
								}
							}
							break;
					}
					// Leaves the sub type switch. A sub type other than COLLECT matches no case
					// here, so nothing happens for any entry.
					break;
				}
				
		 	};
		}
	}
	
	/// <summary>
	/// Crew achievements. PURCHASE compares the total crew with each PURCHASE entry's target.
	/// TYPE_SICK completes when the sick crew list is at least as large as the total crew, that is,
	/// when every crew member is sick. Entries whose sub type differs from the requested one are
	/// skipped.
	/// </summary>
	public void TypeCrew(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_CrewType.Count; ++loopIndex)
		{		  
			 switch (_subType) 
			 {
				case Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE:
				{
					if (Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE == m_CrewType[loopIndex].acheivementsubtype)
					{
						 // Example: 12 crew against a target of 15 shows 80 percent through the
						 // else branch below.
						 if ( HUDdisplay.g_iTotalCrew>= int.Parse(m_CrewType[loopIndex].numberofobject))
						{
							bool shouldAddToQueue = true;
							if (m_CompletedAchievements.Contains(m_CrewType[loopIndex]))
							{
								shouldAddToQueue = false;
								if (m_CrewType[loopIndex].achievementCompletionPercentage < 100)
								{
									//Reassign achievement value to completed.
									m_CrewType[loopIndex].achievementCompletionPercentage = 100;
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CrewType[loopIndex]);
								}
							}
							else
							{
								//Add a new entry to completed achievements
								m_CompletedAchievements.Add(m_CrewType[loopIndex]);										
								UpdateAchievements();
								
								//Reassign achievement value to completed.
								m_CrewType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CrewType[loopIndex]);
							}
							AddAchievementCompletionPanel(m_CrewType[loopIndex].title, m_CrewType[loopIndex].description, m_CrewType[loopIndex].gamecenterPoints, m_CrewType[loopIndex].code, shouldAddToQueue);
							m_CrewType.RemoveAt(loopIndex);
							--loopIndex;
						}
						else
						{
							
							ShowAchievementProgress(m_CrewType[loopIndex], int.Parse(m_CrewType[loopIndex].numberofobject), HUDdisplay.g_iTotalCrew);	
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CrewType[loopIndex]);
						}						

					}
					break;
				}
				case Achievements.ACHIEVEMENT_SUB_TYPE.TYPE_SICK:
				{
					if (Achievements.ACHIEVEMENT_SUB_TYPE.TYPE_SICK == m_CrewType[loopIndex].acheivementsubtype)
					{
						
						// Both counts must be non-zero, so an empty crew never counts as all sick.
						// With 8 crew, 8 sick completes it and 3 sick does not.
						if ( (Avatar.GetSickCrewList().Count != 0) && (HUDdisplay.g_iTotalCrew != 0) && (Avatar.GetSickCrewList().Count >= HUDdisplay.g_iTotalCrew))
						{
							bool shouldAddToQueue = true;
							if (m_CompletedAchievements.Contains(m_CrewType[loopIndex]))
							{
								shouldAddToQueue = false;
								if (m_CrewType[loopIndex].achievementCompletionPercentage < 100)
								{
									//Reassign achievement value to completed.
									m_CrewType[loopIndex].achievementCompletionPercentage = 100;
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CrewType[loopIndex]);
								}
							}
							else
							{
								//Add a new entry to completed achievements
								m_CompletedAchievements.Add(m_CrewType[loopIndex]);										
								UpdateAchievements();
								
								//Reassign achievement value to completed.
								m_CrewType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CrewType[loopIndex]);
							}
							AddAchievementCompletionPanel(m_CrewType[loopIndex].title, m_CrewType[loopIndex].description, m_CrewType[loopIndex].gamecenterPoints, m_CrewType[loopIndex].code, shouldAddToQueue);
							m_CrewType.RemoveAt(loopIndex);
							--loopIndex;
						}
						else if ( HUDdisplay.g_iTotalCrew != 0 ) 
						{							
							// Progress uses the crew total as the target and the sick count as the
							// amount, so 3 of 8 sick shows 37 percent. The enclosing check for a
							// non-zero crew keeps ShowAchievementProgress from dividing by zero.
							ShowAchievementProgress(m_CrewType[loopIndex],  HUDdisplay.g_iTotalCrew, Avatar.GetSickCrewList().Count);	
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_CrewType[loopIndex]);
						}						
						
					}
					break;
				}
		 }
		}
	}
	
	/// <summary>
	/// Expansion achievements compare MapExpansions' expansion level with each entry's target.
	/// Neither parameter is used, so every entry in m_ExpandType is evaluated on any EXPAND check.
	/// </summary>
	public void TypeExpand(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_ExpandType.Count; ++loopIndex)
		{		  
			// Example: level 2 against a target of 5 shows 40 percent; level 5 or more completes
			// the entry.
			if (MapExpansions.GetSharedInstance().Expansionlevel >= int.Parse(m_ExpandType[loopIndex].numberofobject))	
			{	
				bool shouldAddToQueue = true;
				if (m_CompletedAchievements.Contains(m_ExpandType[loopIndex]))
				{
					shouldAddToQueue = false;
					if (m_ExpandType[loopIndex].achievementCompletionPercentage < 100)
					{
						//Reassign achievement value to completed.
						m_ExpandType[loopIndex].achievementCompletionPercentage = 100;
						SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ExpandType[loopIndex]);
					}
				}
				else
				{
					//Add a new entry to completed achievements
					m_CompletedAchievements.Add(m_ExpandType[loopIndex]);
					UpdateAchievements();
					
					//Reassign achievement value to completed.
					m_ExpandType[loopIndex].achievementCompletionPercentage = 100;
					SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ExpandType[loopIndex]);
				}
				AddAchievementCompletionPanel(m_ExpandType[loopIndex].title, m_ExpandType[loopIndex].description, m_ExpandType[loopIndex].gamecenterPoints, m_ExpandType[loopIndex].code, shouldAddToQueue);
				m_ExpandType.RemoveAt(loopIndex);
				--loopIndex;
			}
			else
			{
				
				ShowAchievementProgress(m_ExpandType[loopIndex], int.Parse(m_ExpandType[loopIndex].numberofobject), MapExpansions.GetSharedInstance().Expansionlevel);	
				SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ExpandType[loopIndex]);
			}
			
		}
	}
	
	/// <summary>
	/// Only EXPLORE_SYSTEM does anything, and entries' own sub types are not compared. For each
	/// entry, objects[0] is an exploration code, and the grid cell named after that exploration's
	/// label is found under the exploration map. The first quadrantSystems.Count of its
	/// ExplorationMapMenuAction components are counted when they report MISSION_READY, and the
	/// entry completes once all of them do.
	/// </summary>
	public void TypeExplore(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		switch (_subType)
		{
			case Achievements.ACHIEVEMENT_SUB_TYPE.EXPLORE_SYSTEM:
			{
				for (int loopIndex = 0; loopIndex < m_ExploreType.Count; ++loopIndex)
				{		
					// The lookup needs the exploration map panel and a cell for the exploration to
					// exist. Passing true includes inactive children, and at least
					// quadrantSystems.Count components must come back, since each one is read by
					// index.
					ExplorationMapMenuAction[] component = 
						UIController.camera_nui.transform.GetChild(0)
	                       .FindChild("ExplorationMapPanel/Anchor - BottomLeft/DraggablePanel/GridView")
	                       .FindChild(ExplorationInfo.GetExplorationFromStringCode(m_ExploreType[loopIndex].objects[0]).label)
						   .GetComponentsInChildren<ExplorationMapMenuAction>(true);
					int systemsFinishedCount = 0;
					for (int innerLoopIndex = 0; innerLoopIndex < ExplorationInfo.GetExplorationFromStringCode(m_ExploreType[loopIndex].objects[0]).quadrantSystems.Count; ++innerLoopIndex)
					{
						if (ESystemStatus.MISSION_READY == component[innerLoopIndex].GetSystemStatus())
						{
							systemsFinishedCount++;
						}
					}				
					if (systemsFinishedCount  >= ExplorationInfo.GetExplorationFromStringCode(m_ExploreType[loopIndex].objects[0]).quadrantSystems.Count)
					{
						bool shouldAddToQueue = true;
						if (m_CompletedAchievements.Contains(m_ExploreType[loopIndex]))
						{
							shouldAddToQueue = false;
							if (m_ExploreType[loopIndex].achievementCompletionPercentage < 100)
							{
								//Reassign achievement value to completed.
								m_ExploreType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ExploreType[loopIndex]);
							}
						}
						else
						{
							//Add a new entry to completed achievements
							m_CompletedAchievements.Add(m_ExploreType[loopIndex]);
							UpdateAchievements();
							
							//Reassign achievement value to completed.
							m_ExploreType[loopIndex].achievementCompletionPercentage = 100;
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ExploreType[loopIndex]);
						}
						AddAchievementCompletionPanel(m_ExploreType[loopIndex].title, m_ExploreType[loopIndex].description, m_ExploreType[loopIndex].gamecenterPoints, m_ExploreType[loopIndex].code, shouldAddToQueue);
						m_ExploreType.RemoveAt(loopIndex);
						--loopIndex;
					}
					else
					{
						// Progress is systems ready over systems in the quadrant, so 2 of 5 shows
						// 40 percent.
						ShowAchievementProgress(m_ExploreType[loopIndex], ExplorationInfo.GetExplorationFromStringCode(m_ExploreType[loopIndex].objects[0]).quadrantSystems.Count, systemsFinishedCount);
						SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ExploreType[loopIndex]);
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// This loop compares against the day reached in the daily bonus cycle, as DailyBonusManager
	/// saves it, 0 before the first bonus.
	/// </summary>
	public void TypeDailyBonus(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		Hashtable dailyBonusDetail = SessionManager.SharedInstance().GetDailyBonusDetail();
		// BONUS_DAY is read through ToString and int.Parse, so the stored value only needs to
		// print as an integer. With no detail table the day counts as 0, which completes only
		// entries whose target is 0 or less.
		int bonusDay = (null == dailyBonusDetail) ? 0 : int.Parse(dailyBonusDetail["BONUS_DAY"].ToString());
		for (int loopIndex = 0; loopIndex < m_DailyBonusType.Count; ++loopIndex)
		{		  
			Debug.Log("_subType: " + m_DailyBonusType[loopIndex].acheivementsubtype);
			Debug.Log("_currencyType: " + m_DailyBonusType[loopIndex].acheivementcurrencytype);
			Debug.Log("acheivementtype: " + m_DailyBonusType[loopIndex].acheivementtype);
			
			// The switch is on each entry's own type rather than on the parameters, so only
			// DAILY_BONUS entries in this list are evaluated and both parameters go unused.
			switch (m_DailyBonusType[loopIndex].acheivementtype)
			{	
				case Achievements.ACHIEVEMENT_TYPE.DAILY_BONUS:
					{
						if (bonusDay >= int.Parse(m_DailyBonusType[loopIndex].numberofobject))
						{
							Debug.Log("Type: " + m_DailyBonusType[loopIndex]);
							bool shouldAddToQueue = true;
							if (m_CompletedAchievements.Contains(m_DailyBonusType[loopIndex]))
							{
								shouldAddToQueue = false;
								if (m_DailyBonusType[loopIndex].achievementCompletionPercentage < 100)
								{
									//Reassign achievement value to completed.
									m_DailyBonusType[loopIndex].achievementCompletionPercentage = 100;
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_DailyBonusType[loopIndex]);
								}
							}
							else
							{
								//Add a new entry to completed achievements
								m_CompletedAchievements.Add(m_DailyBonusType[loopIndex]);
								
								UpdateAchievements();
								
								//Reassign achievement value to completed.
								m_DailyBonusType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_DailyBonusType[loopIndex]);
							}
							AddAchievementCompletionPanel(m_DailyBonusType[loopIndex].title, m_DailyBonusType[loopIndex].description, m_DailyBonusType[loopIndex].gamecenterPoints, m_DailyBonusType[loopIndex].code, shouldAddToQueue);
							m_DailyBonusType.RemoveAt(loopIndex);
							--loopIndex;
						}
						else
						{
							
							// Example: day 3 of a 7-day goal shows 42 percent.
							ShowAchievementProgress(m_DailyBonusType[loopIndex], int.Parse(m_DailyBonusType[loopIndex].numberofobject), bonusDay);	
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_DailyBonusType[loopIndex]);
						}
					}
					break;
			}	
		}
	}
	
	/// <summary>
	/// Friend invite achievements compare UIController's invited-friend count with each entry's
	/// target. As with the daily bonus checker, the switch is on the entry's own type, so only
	/// FRIEND_INVITE entries are evaluated and both parameters go unused.
	/// </summary>
	public void TypeInviteFriends(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_FriendInviteType.Count; ++loopIndex)
		{		  
			Debug.Log("_subType: " + m_FriendInviteType[loopIndex].acheivementsubtype);
			Debug.Log("_currencyType: " + m_FriendInviteType[loopIndex].acheivementcurrencytype);
			Debug.Log("acheivementtype: " + m_FriendInviteType[loopIndex].acheivementtype);
			
			switch (m_FriendInviteType[loopIndex].acheivementtype)
			{	
				case Achievements.ACHIEVEMENT_TYPE.FRIEND_INVITE:
					{
						if (UIController.GetSharedInstance().g_iNumberOfFriendsInvited >= int.Parse(m_FriendInviteType[loopIndex].numberofobject))
						{
							Debug.Log("Type: " + m_FriendInviteType[loopIndex]);
							bool shouldAddToQueue = true;
							if (m_CompletedAchievements.Contains(m_FriendInviteType[loopIndex]))
							{
								shouldAddToQueue = false;
								if (m_FriendInviteType[loopIndex].achievementCompletionPercentage < 100)
								{
									//Reassign achievement value to completed.
									m_FriendInviteType[loopIndex].achievementCompletionPercentage = 100;
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_FriendInviteType[loopIndex]);
								}
							}
							else
							{
								//Add a new entry to completed achievements
								m_CompletedAchievements.Add(m_FriendInviteType[loopIndex]);
								
								UpdateAchievements();
								
								//Reassign achievement value to completed.
								m_FriendInviteType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_FriendInviteType[loopIndex]);
							}
							AddAchievementCompletionPanel(m_FriendInviteType[loopIndex].title, m_FriendInviteType[loopIndex].description, m_FriendInviteType[loopIndex].gamecenterPoints, m_FriendInviteType[loopIndex].code, shouldAddToQueue);
							m_FriendInviteType.RemoveAt(loopIndex);
							--loopIndex;
						}
						else
						{
							
							// Example: 2 invites toward a target of 5 shows 40 percent.
							ShowAchievementProgress(m_FriendInviteType[loopIndex], int.Parse(m_FriendInviteType[loopIndex].numberofobject), UIController.GetSharedInstance().g_iNumberOfFriendsInvited);	
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_FriendInviteType[loopIndex]);
						}
					}
					break;
			}
			
		}
	}

	
	/// <summary>
	/// Mini-game checks. COLLECT filters by currency. DESTROY applies the destroyed-pirate count to
	/// every DESTROY-subtype entry in the list, whatever its currency type.
	/// </summary>
	public void TypeMiniGame(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_MiniGameType.Count; ++loopIndex)
		{		  
			switch (_subType) 
			{
				case Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT:
				{
					switch (_currencyType)
					{
						case Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND:
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND == m_MiniGameType[loopIndex].acheivementcurrencytype)
							{
								// COLLECT reads ScoreManager's mini-game totals, not the HUD
								// totals that TypeCurrencyAmount uses. An entry must carry the
								// requested currency type to be checked at all.
								if (ScoreManager.m_iMiniGameCommand >= int.Parse(m_MiniGameType[loopIndex].numberofobject))
								{
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_MiniGameType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_MiniGameType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_MiniGameType[loopIndex]);
										
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_MiniGameType[loopIndex].title, m_MiniGameType[loopIndex].description, m_MiniGameType[loopIndex].gamecenterPoints, m_MiniGameType[loopIndex].code, shouldAddToQueue);
									m_MiniGameType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									
									ShowAchievementProgress(m_MiniGameType[loopIndex], int.Parse(m_MiniGameType[loopIndex].numberofobject), ScoreManager.m_iMiniGameCommand);	
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
								}
							}
							break;
						case Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH:
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH == m_MiniGameType[loopIndex].acheivementcurrencytype)
							{
								if (ScoreManager.m_iMiniGameResearch >= int.Parse(m_MiniGameType[loopIndex].numberofobject))
								{
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_MiniGameType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_MiniGameType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_MiniGameType[loopIndex]);
										
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_MiniGameType[loopIndex].title, m_MiniGameType[loopIndex].description, m_MiniGameType[loopIndex].gamecenterPoints, m_MiniGameType[loopIndex].code, shouldAddToQueue);
									m_MiniGameType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									
									ShowAchievementProgress(m_MiniGameType[loopIndex], int.Parse(m_MiniGameType[loopIndex].numberofobject), ScoreManager.m_iMiniGameResearch);	
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
								}
							}
							break;
						case Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER:
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER == m_MiniGameType[loopIndex].acheivementcurrencytype)
							{
								if (ScoreManager.m_iMiniGamePower >= int.Parse(m_MiniGameType[loopIndex].numberofobject))
								{
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_MiniGameType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_MiniGameType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_MiniGameType[loopIndex]);
										
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_MiniGameType[loopIndex].title, m_MiniGameType[loopIndex].description, m_MiniGameType[loopIndex].gamecenterPoints, m_MiniGameType[loopIndex].code, shouldAddToQueue);
									m_MiniGameType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									
									ShowAchievementProgress(m_MiniGameType[loopIndex], int.Parse(m_MiniGameType[loopIndex].numberofobject), ScoreManager.m_iMiniGamePower);
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
								}
							}
							break;
					}
					break;
				}
				case Achievements.ACHIEVEMENT_SUB_TYPE.DESTROY:
				{
					// This break leaves only the switch, not the for loop. Entries of other sub
					// types are skipped and the scan moves on to the next entry.
					if (Achievements.ACHIEVEMENT_SUB_TYPE.DESTROY != m_MiniGameType[loopIndex].acheivementsubtype) break;
					if (AsteroidManager.m_iDestroyedPirateCount >= int.Parse(m_MiniGameType[loopIndex].numberofobject))
					{
						
						bool shouldAddToQueue = true;
						if (m_CompletedAchievements.Contains(m_MiniGameType[loopIndex]))
						{
							shouldAddToQueue = false;
							if (m_MiniGameType[loopIndex].achievementCompletionPercentage < 100)
							{
								//Reassign achievement value to completed.
								m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
							}
						}
						else
						{
							//Add a new entry to completed achievements
							m_CompletedAchievements.Add(m_MiniGameType[loopIndex]);
							
							UpdateAchievements();
							
							//Reassign achievement value to completed.
							m_MiniGameType[loopIndex].achievementCompletionPercentage = 100;
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
						}
						AddAchievementCompletionPanel(m_MiniGameType[loopIndex].title, m_MiniGameType[loopIndex].description, m_MiniGameType[loopIndex].gamecenterPoints, m_MiniGameType[loopIndex].code, shouldAddToQueue);
						m_MiniGameType.RemoveAt(loopIndex);
						--loopIndex;
					}
					else
					{
						ShowAchievementProgress(m_MiniGameType[loopIndex], int.Parse(m_MiniGameType[loopIndex].numberofobject), AsteroidManager.m_iDestroyedPirateCount);	
						SessionManager.SharedInstance().AddToAchievementDetailsDic(m_MiniGameType[loopIndex]);
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the larger of skillValue and the best value seen so far for that skill, storing
	/// skillValue as the new best when it is at least as large. Example: with a stored 5,
	/// skillValue 3 returns 5, and skillValue 7 stores and returns 7. A currency type other than
	/// the four skills passes skillValue through untouched.
	/// </summary>
	private int GetAvatarMaxSkillValue(int skillValue, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		int retValue = skillValue;
		
		if (_currencyType == Achievements.ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY)
		{
			if (diplomacySkillValue > retValue)
			{
				retValue = diplomacySkillValue;
			}			
			else
			{
				diplomacySkillValue = retValue;
			}
		}
		else if (_currencyType == Achievements.ACHIEVEMENT_CURRENCY_TYPE.SCIENCE)
		{
			if (scienceSkillValue > retValue)
			{
				retValue = scienceSkillValue;
			}			
			else
			{
				scienceSkillValue = retValue;
			}
		}
		else if (_currencyType == Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMBAT)
		{
			if (combatSkillValue > retValue)
			{
				retValue = combatSkillValue;
			}			
			else
			{
				combatSkillValue = retValue;
			}
		}
		else if (_currencyType == Achievements.ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING)
		{
			if (engineeringSkillValue > retValue)
			{
				retValue = engineeringSkillValue;
			}			
			else
			{
				engineeringSkillValue = retValue;
			}
		}	
		
		return retValue;
	}
	
	/// <summary>
	/// Officer achievements, PURCHASE sub type only. Skill entries compare an officer's skill in
	/// the requested currency with the entry's target, and UNKNOWN entries compare the number of
	/// officers. A non-null _avatarForSkillCheck limits the skill check to that one officer;
	/// otherwise every officer from Avatar.GetAllOfficerList is tried.
	/// </summary>
	public void TypeOfficers(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType, Avatar _avatarForSkillCheck)
	{
		switch (_subType)
		{
			case Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE:
			{
				switch(_currencyType)
				{
					case Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMBAT:
					case Achievements.ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY:
					case Achievements.ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING:
					case Achievements.ACHIEVEMENT_CURRENCY_TYPE.SCIENCE:
					{
						// Single-officer path: each entry of the requested skill completes if this
						// officer meets its target. Otherwise its progress shows the best skill
						// value seen so far, not just this officer's.
						if (_avatarForSkillCheck != null)
						{
							for (int loopIndex = 0; loopIndex < m_OfficerType.Count; ++loopIndex)
							{	
								if (m_OfficerType[loopIndex].acheivementcurrencytype == _currencyType)
								{
									if (_avatarForSkillCheck.GetOfficerInfo().GetSkillForCurrencyType(_currencyType) >= int.Parse(m_OfficerType[loopIndex].numberofobject))
									{
										Debug.Log("Type: " + m_OfficerType[loopIndex]);
										bool shouldAddToQueue = true;
										if (m_CompletedAchievements.Contains(m_OfficerType[loopIndex]))
										{
											shouldAddToQueue = false;
											if (m_OfficerType[loopIndex].achievementCompletionPercentage < 100)
											{
												//Reassign achievement value to completed.
												m_OfficerType[loopIndex].achievementCompletionPercentage = 100;
												SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
											}
										}
										else
										{
											//Add a new entry to completed achievements
											m_CompletedAchievements.Add(m_OfficerType[loopIndex]);
											
											UpdateAchievements();
											
											//Reassign achievement value to completed.
											m_OfficerType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
										}
										AddAchievementCompletionPanel(m_OfficerType[loopIndex].title, m_OfficerType[loopIndex].description, m_OfficerType[loopIndex].gamecenterPoints, m_OfficerType[loopIndex].code, shouldAddToQueue);
										m_OfficerType.RemoveAt(loopIndex);
										--loopIndex;
									}
									else
									{
										// Example: with a target of 10, this officer at 4 and an
										// earlier best of 6, the bar shows 60 percent.
										int retValue = GetAvatarMaxSkillValue(_avatarForSkillCheck.GetOfficerInfo().GetSkillForCurrencyType(_currencyType), _currencyType);
										ShowAchievementProgress(m_OfficerType[loopIndex], int.Parse(m_OfficerType[loopIndex].numberofobject), retValue);	
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
									}
								}
							}
						}
						else
						{
							// All-officers path: officers are tried in list order for each entry.
							// The first one meeting the target completes it, and each officer
							// below the target before that reports progress using the running
							// best.
							List<Avatar> myAvatarList = Avatar.GetAllOfficerList();
							for (int loopIndex = 0; loopIndex < m_OfficerType.Count; ++loopIndex)
							{
								for (int i = 0; i < myAvatarList.Count; ++i)
								{
									if (m_OfficerType[loopIndex].acheivementcurrencytype == _currencyType)
									{
										if (myAvatarList[i].GetOfficerInfo().GetSkillForCurrencyType(_currencyType) >= int.Parse(m_OfficerType[loopIndex].numberofobject))
										{
											bool shouldAddToQueue = true;
											if (m_CompletedAchievements.Contains(m_OfficerType[loopIndex]))
											{
												shouldAddToQueue = false;
												if (m_OfficerType[loopIndex].achievementCompletionPercentage < 100)
												{
													//Reassign achievement value to completed.
													m_OfficerType[loopIndex].achievementCompletionPercentage = 100;
													SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
												}
											}
											else
											{
												//Add a new entry to completed achievements
												m_CompletedAchievements.Add(m_OfficerType[loopIndex]);
												
												UpdateAchievements();
												
												//Reassign achievement value to completed.
												m_OfficerType[loopIndex].achievementCompletionPercentage = 100;
												SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
											}
											AddAchievementCompletionPanel(m_OfficerType[loopIndex].title, m_OfficerType[loopIndex].description, m_OfficerType[loopIndex].gamecenterPoints, m_OfficerType[loopIndex].code, shouldAddToQueue);
											m_OfficerType.RemoveAt(loopIndex);
											--loopIndex;
											// Stops trying officers for the removed entry. Because
											// loopIndex was stepped back, the outer loop resumes
											// at the entry that moved into this slot.
											break;
										}
										else
										{
											int retValue = GetAvatarMaxSkillValue(myAvatarList[i].GetOfficerInfo().GetSkillForCurrencyType(_currencyType), _currencyType);
											ShowAchievementProgress(m_OfficerType[loopIndex], int.Parse(m_OfficerType[loopIndex].numberofobject), retValue);	
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
										}
									}									
								}
							}
						}
						break;
					}
					case Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN:
					{
						// Officer count achievements: the size of the full officer list is the
						// amount compared with each target.
						List<Avatar> myAvatarList = Avatar.GetAllOfficerList();
						for (int loopIndex = 0; loopIndex < m_OfficerType.Count; ++loopIndex)
						{	
							if (Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN == m_OfficerType[loopIndex].acheivementcurrencytype)
							{
								// Example: 3 officers against a target of 4 shows 75 percent.
								if (myAvatarList.Count >= int.Parse(m_OfficerType[loopIndex].numberofobject))
								{
									Debug.Log("Type2: " + m_OfficerType[loopIndex]);
									bool shouldAddToQueue = true;
									if (m_CompletedAchievements.Contains(m_OfficerType[loopIndex]))
									{
										shouldAddToQueue = false;
										if (m_OfficerType[loopIndex].achievementCompletionPercentage < 100)
										{
											//Reassign achievement value to completed.
											m_OfficerType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
										}
									}
									else
									{
										//Add a new entry to completed achievements
										m_CompletedAchievements.Add(m_OfficerType[loopIndex]);
										
										UpdateAchievements();
										
										//Reassign achievement value to completed.
										m_OfficerType[loopIndex].achievementCompletionPercentage = 100;
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
									}
									AddAchievementCompletionPanel(m_OfficerType[loopIndex].title, m_OfficerType[loopIndex].description, m_OfficerType[loopIndex].gamecenterPoints, m_OfficerType[loopIndex].code, shouldAddToQueue);
									m_OfficerType.RemoveAt(loopIndex);
									--loopIndex;
								}
								else
								{
									ShowAchievementProgress(m_OfficerType[loopIndex], int.Parse(m_OfficerType[loopIndex].numberofobject), myAvatarList.Count);	
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_OfficerType[loopIndex]);
								}							
								// This break leaves the for loop, so only the first
								// UNKNOWN-currency entry in list order is evaluated per call.
								// Later UNKNOWN entries are reached only after the ones before
								// them have been removed.
								break;
							}
						}
						break;
					}
				}
				break;
			}
	 	};
	}
	
	/// <summary>
	/// Level achievements compare HUDdisplay's current level with each target, and both parameters
	/// go unused. Level 12 against a target of 20 shows 60 percent.
	/// </summary>
	public void TypePlayerLevelUp(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_PlayerLevelUpType.Count; ++loopIndex)
		{			
			if (HUDdisplay.g_icurrentLevel >= int.Parse(m_PlayerLevelUpType[loopIndex].numberofobject))
			{
				bool shouldAddToQueue = true;
				if (m_CompletedAchievements.Contains(m_PlayerLevelUpType[loopIndex]))
				{
					shouldAddToQueue = false;
					if (m_PlayerLevelUpType[loopIndex].achievementCompletionPercentage < 100)
					{
						//Reassign achievement value to completed.
						m_PlayerLevelUpType[loopIndex].achievementCompletionPercentage = 100;
						SessionManager.SharedInstance().AddToAchievementDetailsDic(m_PlayerLevelUpType[loopIndex]);
					}
				}
				else
				{
					//Add a new entry to completed achievements
					m_CompletedAchievements.Add(m_PlayerLevelUpType[loopIndex]);
					
					UpdateAchievements();
					
					//Reassign achievement value to completed.
					m_PlayerLevelUpType[loopIndex].achievementCompletionPercentage = 100;
					SessionManager.SharedInstance().AddToAchievementDetailsDic(m_PlayerLevelUpType[loopIndex]);
				}
				AddAchievementCompletionPanel(m_PlayerLevelUpType[loopIndex].title, m_PlayerLevelUpType[loopIndex].description, m_PlayerLevelUpType[loopIndex].gamecenterPoints, m_PlayerLevelUpType[loopIndex].code, shouldAddToQueue);
				m_PlayerLevelUpType.RemoveAt(loopIndex);
				--loopIndex;
			}
			else
			{
				
				ShowAchievementProgress(m_PlayerLevelUpType[loopIndex], int.Parse(m_PlayerLevelUpType[loopIndex].numberofobject), HUDdisplay.g_icurrentLevel);	
				SessionManager.SharedInstance().AddToAchievementDetailsDic(m_PlayerLevelUpType[loopIndex]);
			}
		}
	}
	
	/// <summary>
	/// Probe achievements. Only the PURCHASE sub type is handled, and it compares the total probe
	/// count with every entry's target whatever that entry's own sub type.
	/// </summary>
	public void TypeProbe(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		switch (_subType)
		{
			case Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE:
				for (int loopIndex = 0; loopIndex < m_ProbeType.Count; ++loopIndex)
				{
					// Example: 4 probes toward a target of 10 shows 40 percent.
					if( HUDdisplay.g_iTotalProbes >= int.Parse( m_ProbeType[loopIndex].numberofobject ) )
					{
						bool shouldAddToQueue = true;
						if (m_CompletedAchievements.Contains(m_ProbeType[loopIndex]))
						{
							shouldAddToQueue = false;
							if (m_ProbeType[loopIndex].achievementCompletionPercentage < 100)
							{
								//Reassign achievement value to completed.
								m_ProbeType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ProbeType[loopIndex]);
							}
						}
						else
						{
							//Add a new entry to completed achievements
							m_CompletedAchievements.Add(m_ProbeType[loopIndex]);
							
							UpdateAchievements();
							
							//Reassign achievement value to completed.
							m_ProbeType[loopIndex].achievementCompletionPercentage = 100; 
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ProbeType[loopIndex]);
						}
						AddAchievementCompletionPanel(m_ProbeType[loopIndex].title, m_ProbeType[loopIndex].description, m_ProbeType[loopIndex].gamecenterPoints, m_ProbeType[loopIndex].code, shouldAddToQueue);					
						m_ProbeType.RemoveAt(loopIndex);
						--loopIndex;
					}
					else
					{
						
						ShowAchievementProgress(m_ProbeType[loopIndex], int.Parse(m_ProbeType[loopIndex].numberofobject), HUDdisplay.g_iTotalProbes );	
						SessionManager.SharedInstance().AddToAchievementDetailsDic(m_ProbeType[loopIndex]);
					}
				}
			break;
	 	};
	}
	
	/// <summary>
	/// Room achievements by sub type. COLLECT counts resources collected in the current room.
	/// PURCHASE requires every listed room to exist or, for entries without listed objects, a
	/// number of occupied map tiles. DESTROY does nothing.
	/// </summary>
	public void TypeRooms(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		for (int loopIndex = 0; loopIndex < m_RoomType.Count; ++loopIndex)
		{		  
			switch (_subType) 
			{
				case Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT:
				{
					if (Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT == m_RoomType[loopIndex].acheivementsubtype)
					{
						switch (_currencyType)
						{
							case Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND:
								// The entry's objects[0] is split on '-', and its second part must
								// equal the current room id, so "A-B" matches room B only; an
								// objects[0] without a '-' throws IndexOutOfRangeException. The
								// entry's currency type is not compared here; _currencyType alone
								// picks which ResourceRoom counter is used.
								if (Map.GetRoomId() == m_RoomType[loopIndex].objects[0].Split('-')[1])
								{
									if (ResourceRoom.m_iCollectedCommand >= int.Parse(m_RoomType[loopIndex].numberofobject))
									{
										bool shouldAddToQueue = true;
										if (m_CompletedAchievements.Contains(m_RoomType[loopIndex]))
										{
											shouldAddToQueue = false;
											if (m_RoomType[loopIndex].achievementCompletionPercentage < 100)
											{
												//Reassign achievement value to completed.
												m_RoomType[loopIndex].achievementCompletionPercentage = 100;
												SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
											}
										}
										else
										{
											//Add a new entry to completed achievements
											m_CompletedAchievements.Add(m_RoomType[loopIndex]);
											
											UpdateAchievements();
											
											//Reassign achievement value to completed.
											m_RoomType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
										}
										AddAchievementCompletionPanel(m_RoomType[loopIndex].title, m_RoomType[loopIndex].description, m_RoomType[loopIndex].gamecenterPoints, m_RoomType[loopIndex].code, shouldAddToQueue);
										m_RoomType.RemoveAt(loopIndex);
										--loopIndex;
									}
									else
									{
										ShowAchievementProgress(m_RoomType[loopIndex], int.Parse(m_RoomType[loopIndex].numberofobject), ResourceRoom.m_iCollectedCommand);	
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
									}
								}
							break;
							case Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH:
								if (Map.GetRoomId() == m_RoomType[loopIndex].objects[0].Split('-')[1])
								{
									if (ResourceRoom.m_iCollectResearch >= int.Parse(m_RoomType[loopIndex].numberofobject))
									{
										bool shouldAddToQueue = true;
										if (m_CompletedAchievements.Contains(m_RoomType[loopIndex]))
										{
											shouldAddToQueue = false;
											if (m_RoomType[loopIndex].achievementCompletionPercentage < 100)
											{
												//Reassign achievement value to completed.
												m_RoomType[loopIndex].achievementCompletionPercentage = 100;
												SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
											}
										}
										else
										{
											//Add a new entry to completed achievements
											m_CompletedAchievements.Add(m_RoomType[loopIndex]);
											
											UpdateAchievements();
											
											//Reassign achievement value to completed.
											m_RoomType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
										}
										AddAchievementCompletionPanel(m_RoomType[loopIndex].title, m_RoomType[loopIndex].description, m_RoomType[loopIndex].gamecenterPoints, m_RoomType[loopIndex].code, shouldAddToQueue);
										m_RoomType.RemoveAt(loopIndex);
										--loopIndex;
									}
									else
									{
										
										ShowAchievementProgress(m_RoomType[loopIndex], int.Parse(m_RoomType[loopIndex].numberofobject), ResourceRoom.m_iCollectResearch);
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
									}
								}
							break;
							case Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER:
								if (Map.GetRoomId() == m_RoomType[loopIndex].objects[0].Split('-')[1])
								{
									if (ResourceRoom.m_iCollectPower >= int.Parse(m_RoomType[loopIndex].numberofobject))
									{
										bool shouldAddToQueue = true;
										if (m_CompletedAchievements.Contains(m_RoomType[loopIndex]))
										{
											shouldAddToQueue = false;
											if (m_RoomType[loopIndex].achievementCompletionPercentage < 100)
											{
												//Reassign achievement value to completed.
												m_RoomType[loopIndex].achievementCompletionPercentage = 100;
												SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
											}
										}
										else
										{
											//Add a new entry to completed achievements
											m_CompletedAchievements.Add(m_RoomType[loopIndex]);
											
											UpdateAchievements();
											
											//Reassign achievement value to completed.
											m_RoomType[loopIndex].achievementCompletionPercentage = 100;
											SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
										}
										AddAchievementCompletionPanel(m_RoomType[loopIndex].title, m_RoomType[loopIndex].description, m_RoomType[loopIndex].gamecenterPoints, m_RoomType[loopIndex].code, shouldAddToQueue);
										m_RoomType.RemoveAt(loopIndex);
										--loopIndex;
										
									}
									else
									{
										
										ShowAchievementProgress(m_RoomType[loopIndex], int.Parse(m_RoomType[loopIndex].numberofobject), ResourceRoom.m_iCollectPower);	
										SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
									}
								}
							break;
						}
					}
					break;
				}
				case Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE:
				{
					//Every room achievement must be done within this if else, else generic function must be created first
					if (Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE == m_RoomType[loopIndex].acheivementsubtype && m_RoomType[loopIndex].objects.Count > 0)
					{
						// Completion requires QuickTask.GetRoom to return a room for every listed
						// object after trimming spaces, and the first missing room stops the scan.
						// No progress is shown for this kind of entry while it is incomplete.
						bool tempAchievementCompletion = true;
						int tilesCount = 0;
						for (int innerLoopIndex = 0; innerLoopIndex < m_RoomType[loopIndex].objects.Count; ++innerLoopIndex)
						{							
							if (QuickTask.GetRoom(m_RoomType[loopIndex].objects[innerLoopIndex].Trim()) == null)
							{
								tempAchievementCompletion = false;
								break;
							}
						}
						if (tempAchievementCompletion)
						{
							bool shouldAddToQueue = true;
							if (m_CompletedAchievements.Contains(m_RoomType[loopIndex]))
							{
								shouldAddToQueue = false;
								if (m_RoomType[loopIndex].achievementCompletionPercentage < 100)
								{
									//Reassign achievement value to completed.
									m_RoomType[loopIndex].achievementCompletionPercentage = 100;
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
								}
							}
							else
							{
								//Add a new entry to completed achievements
								m_CompletedAchievements.Add(m_RoomType[loopIndex]);
								
								UpdateAchievements();
								
								//Reassign achievement value to completed.
								m_RoomType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
							}
							AddAchievementCompletionPanel(m_RoomType[loopIndex].title, m_RoomType[loopIndex].description, m_RoomType[loopIndex].gamecenterPoints, m_RoomType[loopIndex].code, shouldAddToQueue);
							m_RoomType.RemoveAt(loopIndex);
							--loopIndex;
							
						}
					}
					else if (Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE == m_RoomType[loopIndex].acheivementsubtype)
					{
						// Counts map tiles in the Occupied state. For example, 6 occupied tiles
						// against a target of 10 shows 60 percent.
						int roomsUnlocked = 0;
						for (int tileIndex = 0; tileIndex < Map.m_pszTileArray.Count; ++tileIndex)
						{
							if (Map.m_pszTileArray[tileIndex].getTileState() == Tile.ETileState.Occupied)
							{
								roomsUnlocked++;
							}
						}
						if (roomsUnlocked >= int.Parse(m_RoomType[loopIndex].numberofobject))
						{
							bool shouldAddToQueue = true;
							if (m_CompletedAchievements.Contains(m_RoomType[loopIndex]))
							{
								shouldAddToQueue = false;
								if (m_RoomType[loopIndex].achievementCompletionPercentage < 100)
								{
									//Reassign achievement value to completed.
									m_RoomType[loopIndex].achievementCompletionPercentage = 100;
									SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
								}
							}
							else
							{
								//Add a new entry to completed achievements
								m_CompletedAchievements.Add(m_RoomType[loopIndex]);
								
								UpdateAchievements();
								
								//Reassign achievement value to completed.
								m_RoomType[loopIndex].achievementCompletionPercentage = 100;
								SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
							}
							AddAchievementCompletionPanel(m_RoomType[loopIndex].title, m_RoomType[loopIndex].description, m_RoomType[loopIndex].gamecenterPoints, m_RoomType[loopIndex].code, shouldAddToQueue);
							m_RoomType.RemoveAt(loopIndex);
							--loopIndex;
							
						}
						else
						{
							
							ShowAchievementProgress(m_RoomType[loopIndex], int.Parse(m_RoomType[loopIndex].numberofobject), roomsUnlocked);	
							SessionManager.SharedInstance().AddToAchievementDetailsDic(m_RoomType[loopIndex]);
						}
					}
					break;
				}
				case Achievements.ACHIEVEMENT_SUB_TYPE.DESTROY:
				{
					
					// DESTROY room entries are left in the list untouched.
					break;
				}
			}
		}	
	}
	
	/// <summary>
	/// Empty body: SEND_GIFT checks have no effect, and m_SendGiftType is never walked here.
	/// </summary>
	public void TypeSendGift(Achievements.ACHIEVEMENT_SUB_TYPE _subType, Achievements.ACHIEVEMENT_CURRENCY_TYPE _currencyType)
	{
		
	}
	
	/// <summary>
	/// Adds point to the gained-points number on the achievements screen by parsing the label's
	/// current text, so the label must already hold an integer string or int.Parse throws.
	/// GameObject.Find only returns active objects, so GameUI must be active.
	/// </summary>
	public void AddScore(int point)
	{
		GameObject scoreObject = UnityEngine.GameObject.Find("GameUI").transform.FindChild("Camera/Anchor/Achievements/LeftPanel/LeftPanel01/Text_Gained_Points").gameObject;
		string temp = scoreObject.GetComponent<UILabel>().text;
		int currentScore =  int.Parse(temp);
		currentScore += point;
		scoreObject.GetComponent<UILabel>().text =  string.Empty + currentScore;
	}
	
	/// <summary>
	/// Queues a banner and reports completion to Google Play. A title already waiting in the queue
	/// makes the call return before anything else, so the duplicate is neither queued nor reported.
	/// With toBeShown false nothing is queued, but the 100-step report still goes out when
	/// connected.
	/// </summary>
	public void AddAchievementCompletionPanel(string title, string subTitle, string points, string code, bool toBeShown)
	{
		foreach (Hashtable queueController in m_CompletedAchievementsQueue)
		{
			string tempAchievementTitle = queueController["Title"].ToString();
			if (title.CompareTo(tempAchievementTitle) == 0)
			{
				//Already contains achievement, don't add!!!!
				return;	
			}
		}
		if (toBeShown) {
			Hashtable achievementQueue = new Hashtable();	
			achievementQueue.Add("Title", title);
			achievementQueue.Add("SubTitle", subTitle);
			
			//Add achievements into queue.
			m_CompletedAchievementsQueue.Add(achievementQueue);
		}
		
		if(ST_GPAchievements.getInstance().isConnected())
		{
			// Sends a full 100 steps, the same percent scale ShowAchievementProgress uses for its
			// partial increments.
			ST_GPAchievements.getInstance().incrementAchievement(getGoogleAchievementID(code), 100);
		}
	}
	
	/// <summary>
	/// Removes the first queued banner whose title matches. A title that is not found leaves the
	/// queue unchanged.
	/// </summary>
	public void RemoveAchievementQueue(string title)
	{
		foreach (Hashtable queueController in m_CompletedAchievementsQueue)
		{
			string tempAchievementTitle = queueController["Title"].ToString();
			if (tempAchievementTitle.CompareTo(title) == 0)
			{
				m_CompletedAchievementsQueue.Remove(queueController);	
				// The break right after Remove is required: changing a List inside foreach makes
				// the enumerator's next step throw InvalidOperationException.
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows one banner. It finds the panel, places the subtitle, activates the panel, sets both
	/// texts, plays AchievementAnim and removes the banner from the queue. Because removal happens
	/// as the banner starts, the same title can be queued again while it is still on screen.
	/// </summary>
	public void ShowAchievementCompletionPanel(string title, string subTitle)
	{
		achievementPanel = UnityEngine.GameObject.Find("GameUI").transform.FindChild("Camera/Anchor/AchievementPanel").gameObject;
		anim = achievementPanel.GetComponent<Animation>();
		GameObject subTitleObject = achievementPanel.transform.FindChild("subTitle").gameObject;
		// The subtitle's x offset grows by 16 units per title character starting from -413, so a
		// 20-character title puts it at -93.
		int subTitleLocation = title.Length * 16 - 413;
		subTitleObject.transform.localPosition = new Vector2(subTitleLocation, 300);
		achievementPanel.SetActive(true);
		achievementPanel.transform.FindChild("Title").GetComponent<UILabel>().text = title;
		subTitleObject.GetComponent<UILabel>().text = subTitle;
		anim.Play("AchievementAnim");
		
		RemoveAchievementQueue(title);			
	}
	
	/// <summary>
	/// Starts showing the head of the queue, without removing it here, only when
	/// checkCanShowAchievements allows it and the UI is on the game board or exploration map.
	/// Setting the state to Started makes Update stop polling until this banner finishes.
	/// </summary>
	public void ShowAchievementQueue()
	{
		if (!checkCanShowAchievements())
		{
			return;
		}
		if (UIController.EUIState.GameBoard == UIController.GetSharedInstance().GetCurrentUIState() ||
			UIController.EUIState.ExplorationMap == UIController.GetSharedInstance().GetCurrentUIState()) 
		{
			if (m_CompletedAchievementsQueue.Count > 0)
			{
				Hashtable queueController = m_CompletedAchievementsQueue[0];
				
				string tempAchievementTitle = queueController["Title"].ToString();
				string tempAchievementSubTitle = queueController["SubTitle"].ToString();
				
				m_eCurAchievementState = EAchievement.Started;
				ShowAchievementCompletionPanel(tempAchievementTitle, tempAchievementSubTitle);
			}
		}
	}
	
	/// <summary>
	/// All of these must hold: the display flag is on, the intro mission has finished, the ship
	/// tutorial is not running, no hint loop is running or waiting, and no announcement is showing.
	/// Any failed check only delays the banner to a later Update.
	/// </summary>
	private bool checkCanShowAchievements()
	{
		if (!m_CanShowAchievement)
		{
			return false;	
		}
		if (!MainDriver.g_bIsIntroMissionFinished)
		{
			return false;	
		}
		if (MainDriver.g_bIsShipTutorialRunning)
		{
			return false;	
		}
		if (HintLoopManager.GetSharedInstance().m_bIsHintLoopRunning || HintLoopManager.GetSharedInstance().m_iHintLoopToBeShownCount > 0)
		{
			return false;	
		}
		if(UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.AnnouncementShow)
		{
			return false;	
		}
		return true;
	}
	
	/// <summary>
	/// Advances banners one step per call and does nothing on its own, so something must call it
	/// repeatedly. Trace: call 1 in None starts a banner (Started), and call 2 sets the running
	/// flag (Running). Calls then wait until the animation-completed event clears the flag; the
	/// next call stops the animation and hides the panel (Completed), one more returns to None, and
	/// the call after that can start the next queued banner.
	/// </summary>
	public void Update()
	{
		switch (m_eCurAchievementState)
		{
			case EAchievement.None:
			{
				ShowAchievementQueue();
				break;
			}
			case EAchievement.Started:
			{
				// lock the screen
				m_bIsAchievementRunning = true;
				m_eCurAchievementState = EAchievement.Running;
				break;
			}
			case EAchievement.Running:
			{
				if (!m_bIsAchievementRunning)
				{
					// anim and achievementPanel were assigned when this banner started, before the
					// state could reach Running.
					anim.Stop ("AchievementAnim");
					achievementPanel.SetActive(false);
					m_eCurAchievementState = EAchievement.Completed;					
				}
				break;
			}
			case EAchievement.Completed:
			{
				// unlock the screen
				m_eCurAchievementState = EAchievement.None;
				break;
			}
		};
	}
	
	public void Destroy()
	{
		// Removes the two listeners the constructor added. m_Instance still refers to this object
		// afterwards.
		UnRegisterEvents();
	}
	public void RegisterEvents() 
	{
		// EVENT_ACHIEVEMENT_ANIMATION_COMPLETED ends the current banner, and
		// EVENT_ACHIEVEMENT_UPDATE_ALL_ACHIEVEMENTS triggers the Google Play sync.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ACHIEVEMENT_ANIMATION_COMPLETED, this);		
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ACHIEVEMENT_UPDATE_ALL_ACHIEVEMENTS, this);		
	}
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ACHIEVEMENT_ANIMATION_COMPLETED, this);		
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ACHIEVEMENT_UPDATE_ALL_ACHIEVEMENTS, this);		
	}
	
	/// <summary>
	/// Handles the two registered events and ignores data. Clearing m_bIsAchievementRunning is what
	/// lets Update leave the Running state.
	/// </summary>
	public void Event_Handler_Callback(EventId type, System.Object data)
    {
		switch (type)
        {
			case EventId.EVENT_ACHIEVEMENT_ANIMATION_COMPLETED: 
			{
				m_bIsAchievementRunning = false;
				break;
			}
			case EventId.EVENT_ACHIEVEMENT_UPDATE_ALL_ACHIEVEMENTS:
			{
				UpdateAllAchievements();
				break;
			}
        };
    }
	
	/// <summary>
	/// Recomputes an achievement's percentage and redraws its row, but only when rows exist and one
	/// is named after its code. Otherwise it returns without touching the stored percentage, so the
	/// caller's save that follows keeps the old value.
	/// </summary>
	public void ShowAchievementProgress(Achievements _currentAchievement, int _achievementTarget, int _userAccomplished)
	{
		UnityEngine.GameObject parentObject = UnityEngine.GameObject.Find("GameUI").transform.FindChild("Camera/Anchor/Achievements/DraggablePanel").gameObject;
		if (parentObject.transform.childCount > 1)
		{
			//Refresh progress bar
			if (UIController.camera_nui.transform.FindChild("Anchor/Achievements/DraggablePanel/" + _currentAchievement.code) == null) {
				return;
			}
			GameObject targetAchievement = UIController.camera_nui.transform.FindChild("Anchor/Achievements/DraggablePanel/" + _currentAchievement.code).gameObject;
			GameObject parentObj = targetAchievement.transform.FindChild("ProgressBar").gameObject;
			
			//Calculate percentage based on values;
			int completionPercentage =  (_userAccomplished * 100 / _achievementTarget);
			if (completionPercentage >= 100)
			{
				//Indicate achievements is to reach 100%.
				completionPercentage = 100;
			}
			
			//Report Percentage Gained Achievements to Google Play
			if(ST_GPAchievements.getInstance().isConnected())
			{
				// Sends only the gain since the last stored percentage, so this must run before
				// that value is overwritten below. A stored 20 and a new 35 sends 15.
				ST_GPAchievements.getInstance().incrementAchievement(getGoogleAchievementID(_currentAchievement.code), completionPercentage - _currentAchievement.achievementCompletionPercentage);
			}
			
			//Refresh percent label
			targetAchievement.transform.FindChild("ProgressBox/Text_Percentage").GetComponent<UILabel>().text = completionPercentage.ToString() + "%";
			
			// Lights completionPercentage/10 segments, so 35 percent lights 3 and the rest take
			// the dim color.
			int value = (completionPercentage/10);
			int progressBarLength =  parentObj.transform.childCount;
			for (int loopIndex = 0; loopIndex < progressBarLength; ++loopIndex)
			{	
				if (loopIndex < value)
				{
					targetAchievement.transform.FindChild("ProgressBar").GetChild(loopIndex).GetComponent<UISprite>().color = new Color32(0, 154, 143, 255);
				}
				else
				{
					targetAchievement.transform.FindChild("ProgressBar").GetChild(loopIndex).GetComponent<UISprite>().color = new Color32(57, 78, 89, 255);
				}
			}
			
			//Reassign achievement value
			_currentAchievement.achievementCompletionPercentage = completionPercentage;
		}
	}
}
