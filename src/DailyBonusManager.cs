/*
 * Runs the daily login bonus through a lazily created shared instance. CheckDailyBonus works out
 * the streak day from stored timestamps and queues that day's rewards in the static
 * m_bonusInfoList. Each Update steps a state machine: in None it tries to show the queued reward
 * on a panel, which moves the state to Started; the state then goes to Running and waits. When the
 * bonus animation completes, the event handler grants the queued amounts, clears the list and sets
 * m_CanShowDailyBonus false. That flag lets Running hide the panel, after which Completed returns
 * to None.
 */
using UnityEngine;
using System.Collections;

public class DailyBonusManager : IEventListener
{
	/// <summary>
	/// Backing field for GetSharedInstance, created on first request.
	/// </summary>
	private static DailyBonusManager m_Instance;

	/// <summary>
	/// None, Started, Running and Completed are the states Update cycles through.
	/// </summary>
	public enum EDailyBonus
	{
		None = 1,
		Started,
		Running,
		Completed,
		Count
	};

	public GameObject dailyBonusPanel;
	/// <summary>
	/// The reward queue and current state are static, so they are shared by every instance.
	/// </summary>
	public bool m_bIsDailyBonusPanelActive;
	public bool m_bDailyBonusDateChanged;
	/// <summary>
	/// Starts true, is set false when the bonus animation completes, and is set true again by
	/// CheckDailyBonus and the Started state. ShowDailyBonusReward does nothing while it is false.
	/// </summary>
	public bool m_CanShowDailyBonus = true;

	public DailyBonusManager ()
	{
		// Creating the manager subscribes it to the animation-completed event right away.
		RegisterEvents ();
	}

	public static ArrayList m_bonusInfoList = new ArrayList ();
	public static EDailyBonus m_eCurDailyBonusState = EDailyBonus.None;

	public static DailyBonusManager GetSharedInstance ()
	{
		if (null == m_Instance) {
			m_Instance = new DailyBonusManager ();
		}
		
		return m_Instance;
	}

	public void Destroy ()
	{
		UnRegisterEvents ();
	}
	
	public void CheckDailyBonus ()
	{
		int days = GetDayForDailyBonus ();
		// A zero day means no bonus is due, so nothing is queued.
		if (days != 0) {
			m_CanShowDailyBonus = true;
			ShowDailyBonusRewards (days);
		}
	}

	#region Event Functions
	
	public void RegisterEvents ()
	{
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_DAILY_BONUS_ANIMATION_COMPLETED, this);
	}
	
	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_DAILY_BONUS_ANIMATION_COMPLETED, this);
	}
	
	public void Event_Handler_Callback (EventId type, object data)
	{
		
		switch (type) {
		case EventId.EVENT_DAILY_BONUS_ANIMATION_COMPLETED: 
			// Only the first queued entry is granted, and then the whole list is cleared. A
			// missing key counts as zero.
			if (m_bonusInfoList.Count > 0) {
				Hashtable d = m_bonusInfoList [0] as Hashtable;
				int com = 0;
				int res = 0;
				int pow = 0;
				int buddyBadge = 0;
				if (d.ContainsKey ("command")) {
					com = int.Parse (d ["command"].ToString ());
				}
				if (d.ContainsKey ("research")) {
					res = int.Parse (d ["research"].ToString ());
				}
				if (d.ContainsKey ("power")) {
					pow = int.Parse (d ["power"].ToString ());
				}
				if (d.ContainsKey ("badges")) {
					buddyBadge = int.Parse (d ["badges"].ToString ());
				}
				// Badges are passed as the fourth value, and the last argument is always 0.
				HUDdisplay.ChangeCostValues (true, com, res, pow, buddyBadge, 0);
				m_bonusInfoList.Clear ();
			}
			SessionManager.SharedInstance ().SaveAchievementDetailsDic ();
			// Clearing this flag lets the Running state hide the panel on the next Update.
			m_CanShowDailyBonus = false;
			// Tile colliders, the main menu and the assignments panel were switched off when the
			// panel opened. These calls switch them back on.
			UIController.GetSharedInstance ().DisableCollidersforTiles (true);
			UIController.GetSharedInstance ().m_ptrMainMenu.SetActive (true);
			UIController.GetSharedInstance ().m_ptrAssignmentsPanel.SetActive (true);
			
			
			break;
		}
	}
	
	#endregion
	
	
	
	public void Update ()
	{
		// The state advances one step per call. For example, None with a queued reward becomes
		// Started, then Running on the next frame, stays Running until the animation event clears
		// the flag, then goes to Completed and back to None.
		switch (m_eCurDailyBonusState) {
		case EDailyBonus.None:
			ShowDailyBonusReward ();
			break;
		case EDailyBonus.Started:
			// Setting the flag here keeps Running waiting until the animation-completed event
			// clears it.
			m_CanShowDailyBonus = true;
			m_eCurDailyBonusState = EDailyBonus.Running;
			break;
		case EDailyBonus.Running:
			if (m_CanShowDailyBonus == false) {
				dailyBonusPanel.SetActive (false);
				m_eCurDailyBonusState = EDailyBonus.Completed;
				
			}
			break;
		case EDailyBonus.Completed:
			m_eCurDailyBonusState = EDailyBonus.None;
			
			break;
		}
                
	}
        #region DailyBonus
	public void ShowDailyBonusRewards (int currentDay)
	{
		int cmd = 0;
		int res = 0;
		int dil = 0;
		int BadgesCount = 0;
		
		// Per-day rewards are read from the "oc125" entity group. The first entity whose dayNumber
		// equals currentDay supplies the first cost entry's income.
		Hashtable dailyBonusDetail = ((Hashtable)MainDriver.g_hashEntityGroups ["oc125"]) ["entities"] as Hashtable;
		foreach (string s in dailyBonusDetail.Keys) {
			
		
			Hashtable h = dailyBonusDetail [s] as Hashtable;
			int days = int.Parse (h ["dayNumber"].ToString ());
			if (days == currentDay) {
				
				ArrayList cost = h ["cost"] as ArrayList;
				Hashtable income = ((Hashtable)cost [0]) ["income"] as Hashtable;
				// The local names are crossed: dil holds command, and cmd holds power. Each value
				// is still stored below under the same key it was read from, so the queued table's
				// keys match the configuration.
				dil = int.Parse (income ["command"].ToString ());
				res = int.Parse (income ["research"].ToString ());
				cmd = int.Parse (income ["power"].ToString ());
				BadgesCount = int.Parse (income ["badges"].ToString ());
				break;
			}
		}
		Hashtable h1 = new Hashtable ();
		// Zero amounts are left out of the table, and readers treat a missing key as 0. If no day
		// matches, only dayNumber is queued.
		if (dil != 0) {
			h1.Add ("command", dil);
		}
		if (cmd != 0) {
			h1.Add ("power", cmd);
		}
		if (res != 0) {
			h1.Add ("research", res);
		}
		if (BadgesCount != 0) {
			h1.Add ("badges", BadgesCount);
		}
		h1.Add ("dayNumber", currentDay);
		m_bonusInfoList.Add (h1);
	}
	
	public void ShowDailyBonusReward ()
	{
		// The guards run in order: the show flag, intro mission finished, no ship tutorial
		// running. After that, the UI must be in the main game or exploration map, and a reward
		// must be queued.
		if (!m_CanShowDailyBonus) {
			return;
		}
		if (!MainDriver.g_bIsIntroMissionFinished) {
			return;
		}
		
		if (MainDriver.g_bIsShipTutorialRunning) {
			return;
		}
		
		
		if ((UIController.EUIState.MainGameUI == UIController.GetSharedInstance ().GetCurrentUIState ()) || (UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.ExplorationMap)) {
			if (m_bonusInfoList.Count > 0) 
                {
                        Debug.Log("Daily Bonus.....");
				Hashtable d = m_bonusInfoList [0] as Hashtable;
				int cmd = 0;
				int res = 0;
				int pow = 0;
				int dil = 0;
				if (d.ContainsKey ("command")) {
					cmd = int.Parse (d ["command"].ToString ());
				}
				if (d.ContainsKey ("research")) {
					res = int.Parse (d ["research"].ToString ());
				}
				if (d.ContainsKey ("power")) {
					pow = int.Parse (d ["power"].ToString ());
				}
				if (d.ContainsKey ("badges")) {
					// Badges are shown in the Dilithium label and icon.
					dil = int.Parse (d ["badges"].ToString ());
				}
				int currentDay = int.Parse (d ["dayNumber"].ToString ());
				
			
			
				// The panel is looked up under the first child of the UI camera. If it is not
				// found, the previously stored panel is used.
				if (UIController.camera_nui.transform.GetChild (0).FindChild ("DailyBonus") != null) {
					dailyBonusPanel = UIController.camera_nui.transform.GetChild (0).FindChild ("DailyBonus").gameObject;
				}
			
				GameObject text = null;
				if (dailyBonusPanel != null) {
					text = dailyBonusPanel.transform.FindChild ("CenterAnchor/Text-Day1(Orange)").gameObject;
				}
				text.GetComponent<UILabel> ().text = "DAY " + currentDay;
				
				// Five star sprites track the streak. Stars up to currentDay turn gold and the
				// rest white, so day 3 gives three gold stars and two white ones.
				for (int i = 1; i <= 5; i++) {
					GameObject Star = dailyBonusPanel.transform.FindChild ("CenterAnchor/StarTrekLogo0" + i).gameObject;
					if (i <= currentDay) {
						Star.GetComponent<UISprite> ().color = new Color32 (220, 170, 2, 255);
					} else {
						Star.GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 255);
					}
					
				}
			
				GameObject command = dailyBonusPanel.transform.FindChild ("BottomAnchor/CommandText").gameObject;
				GameObject research = dailyBonusPanel.transform.FindChild ("BottomAnchor/ResearchText").gameObject;
				GameObject power = dailyBonusPanel.transform.FindChild ("BottomAnchor/PowerText").gameObject;
				GameObject dilithium = dailyBonusPanel.transform.FindChild ("BottomAnchor/DilithiumText").gameObject;
				
				GameObject commandImage = dailyBonusPanel.transform.FindChild ("BottomAnchor/Command").gameObject;
				GameObject researchImage = dailyBonusPanel.transform.FindChild ("BottomAnchor/Research").gameObject;
				GameObject powerImage = dailyBonusPanel.transform.FindChild ("BottomAnchor/Power").gameObject;
				GameObject dilithiumImage = dailyBonusPanel.transform.FindChild ("BottomAnchor/Dilithium").gameObject;
				
				command.GetComponent<UILabel> ().text = cmd.ToString ();
				research.GetComponent<UILabel> ().text = res.ToString ();
				power.GetComponent<UILabel> ().text = pow.ToString ();
				dilithium.GetComponent<UILabel> ().text = dil.ToString ();
				
				// Each reward's icon and label are shown only when its amount is nonzero.
				if (cmd != 0) {
					commandImage.SetActive (true);
					command.SetActive (true);
				} else {
					commandImage.SetActive (false);
					command.SetActive (false);
				}
				if (res != 0) {
					researchImage.SetActive (true);
					research.SetActive (true);
				} else {
					researchImage.SetActive (false);
					research.SetActive (false);
				}
				if (pow != 0) {
					powerImage.SetActive (true);
					power.SetActive (true);
				} else {
					powerImage.SetActive (false);
					power.SetActive (false);
				}
				if (dil != 0) {
					dilithiumImage.SetActive (true);
					dilithium.SetActive (true);
				} else {
					dilithiumImage.SetActive (false);
					dilithium.SetActive (false);
				}
				// SWAP LOGIC..
				{
					// These cases set x positions from which rewards are present. With command,
					// power and research, the icons sit at -72, 110 and 292 and the labels at 0,
					// 184 and 368. With two of them, the icons sit at 25 and 220 and the labels at
					// 95 and 290.
					if (cmd != 0 && pow != 0 && res != 0) {
						Vector3 v = commandImage.transform.localPosition;
						v.x = -72;
						commandImage.transform.localPosition = v;
                                    
						Vector3 v1 = powerImage.transform.localPosition;
						v1.x = 110.0f;
						powerImage.transform.localPosition = v1;
                                    
						Vector3 v2 = researchImage.transform.localPosition;
						v2.x = 292;
						researchImage.transform.localPosition = v2;
                                    
						Vector3 v3 = command.transform.localPosition;
						v3.x = 0;
						command.transform.localPosition = v3;
                                    
						Vector3 v4 = power.transform.localPosition;
						v4.x = 184;
						power.transform.localPosition = v4;
                                    
						Vector3 v5 = research.transform.localPosition;
						v5.x = 368;
						research.transform.localPosition = v5;
					}
					if (cmd != 0 && pow != 0 && res == 0) {
						Vector3 v = commandImage.transform.localPosition;
						v.x = 25;
						commandImage.transform.localPosition = v;
                                    
						Vector3 v1 = powerImage.transform.localPosition;
						v1.x = 220.0f;
						powerImage.transform.localPosition = v1;
                                    
						Vector3 v3 = command.transform.localPosition;
						v3.x = 95;
						command.transform.localPosition = v3;
                                    
						Vector3 v4 = power.transform.localPosition;
						v4.x = 290;
						power.transform.localPosition = v4;
					}
					if (cmd == 0 && pow != 0 && res != 0) {
						Vector3 v = researchImage.transform.localPosition;
						v.x = 25;
						researchImage.transform.localPosition = v;
                                    
						Vector3 v1 = powerImage.transform.localPosition;
						v1.x = 220.0f;
						powerImage.transform.localPosition = v1;
                                    
						Vector3 v3 = research.transform.localPosition;
						v3.x = 95;
						research.transform.localPosition = v3;
                                    
						Vector3 v4 = power.transform.localPosition;
						v4.x = 290;
						power.transform.localPosition = v4;
					}
					if (cmd != 0 && pow == 0 && res != 0) {
						Vector3 v = commandImage.transform.localPosition;
						v.x = 25;
						commandImage.transform.localPosition = v;
						
						Vector3 v1 = researchImage.transform.localPosition;
						v1.x = 220.0f;
						researchImage.transform.localPosition = v1;
                                    
						Vector3 v2 = command.transform.localPosition;
						v2.x = 95;
						command.transform.localPosition = v2;
                                    
						Vector3 v3 = research.transform.localPosition;
						v3.x = 290;
						research.transform.localPosition = v3;
					}
					
					// A single reward is centred, with its icon at 110 and its label at 184, only
					// when all other amounts are zero. Combinations not listed, such as badges
					// with another reward, keep the positions the objects already had.
					if (cmd != 0 && pow == 0 && res == 0 && dil == 0) {
						Vector3 v = commandImage.transform.localPosition;
						v.x = 110;
						commandImage.transform.localPosition = v;
                                    
						Vector3 v1 = command.transform.localPosition;
						v1.x = 184;
						command.transform.localPosition = v1;
					}
					if (cmd == 0 && pow != 0 && res == 0 && dil == 0) {
						Vector3 v1 = powerImage.transform.localPosition;
						v1.x = 110;
						powerImage.transform.localPosition = v1;
                                    
						Vector3 v2 = power.transform.localPosition;
						v2.x = 184;
						power.transform.localPosition = v2;
					}
					if (cmd == 0 && pow == 0 && res != 0 && dil == 0) {
						Vector3 v2 = researchImage.transform.localPosition;
						v2.x = 110;
						researchImage.transform.localPosition = v2;
                                    
						Vector3 v3 = research.transform.localPosition;
						v3.x = 184;
						research.transform.localPosition = v3;
					}
					if (cmd == 0 && pow == 0 && res == 0 && dil != 0) {
						Vector3 v4 = dilithiumImage.transform.localPosition;
						v4.x = 110.0f;
						dilithiumImage.transform.localPosition = v4;
                                    
						Vector3 vv = dilithium.transform.localPosition;
						vv.x = 184;
						dilithium.transform.localPosition = vv;
					}
					
				}
				
				// Moving to Started stops Update from calling this method again until the cycle
				// returns to None. The reward stays queued until the animation-completed event
				// grants it.
				m_eCurDailyBonusState = EDailyBonus.Started;
				dailyBonusPanel.SetActive (true);
				UIController.GetSharedInstance ().DisableCollidersforTiles (false);
				UIController.GetSharedInstance ().m_ptrMainMenu.SetActive (false);
				UIController.GetSharedInstance ().m_ptrAssignmentsPanel.SetActive (false);
			}
		}
	}
	
	public int GetDayForDailyBonus ()
	{
		// The streak day and the time of the last claim are kept in the session under BONUS_DAY
		// and BONUS_REF_TIME, both as strings.
		int currentTime = TimerController.SharedInstance ().GetTimeStamp ();
		Hashtable dailyBonusDetail = SessionManager.SharedInstance ().GetDailyBonusDetail ();
		string resolution;
		string refTime;
		// On the first run, day 0 is stored with the current time as reference, so the elapsed
		// time is 0 and no bonus is given.
		if (null == dailyBonusDetail) {
			resolution = string.Empty + 0;
			refTime = currentTime.ToString ();
			Hashtable dailyBonusData = new Hashtable ();
			dailyBonusData.Add ("BONUS_DAY", resolution);
			dailyBonusData.Add ("BONUS_REF_TIME", refTime);
			SessionManager.SharedInstance ().AddDailyBonusDetails (dailyBonusData);
		} else {
			resolution = dailyBonusDetail ["BONUS_DAY"].ToString ();
			refTime = dailyBonusDetail ["BONUS_REF_TIME"].ToString ();
		}
                
		int bonusok = int.Parse (refTime);
		int daynumber = int.Parse (resolution);
		int remaingTime = currentTime - bonusok;
		// Elapsed time is divided by 86400, one day if timestamps are in seconds. For example,
		// 90000 elapsed gives 1 full day and 200000 gives 2.
		int totalNoOFDays = remaingTime / 86400;
		if (totalNoOFDays < 1) {
			return 0;
		} else if (totalNoOFDays >= 2) {
			Hashtable dailyBonusDict = new Hashtable ();
			string timeStamp = TimerController.SharedInstance ().GetTimeStamp ().ToString ();
			daynumber = 0;
			dailyBonusDict.Add ("BONUS_DAY", daynumber.ToString ());
			dailyBonusDict.Add ("BONUS_REF_TIME", timeStamp);
			SessionManager.SharedInstance ().AddDailyBonusDetails (dailyBonusDict);

			return 0;
		} else {
                        
			// Exactly one full day advances the streak, wrapping after 5, so stored day 5 becomes
			// 1. The reference time is reset to now, so the next bonus needs another full day.
			daynumber++;
			if (daynumber > 5) {
				daynumber = 1;
			}
			Hashtable dailyBonusDict = new Hashtable ();
			string timeStamp = TimerController.SharedInstance ().GetTimeStamp ().ToString ();
			dailyBonusDict.Add ("BONUS_DAY", daynumber.ToString ());
			dailyBonusDict.Add ("BONUS_REF_TIME", timeStamp);
			SessionManager.SharedInstance ().AddDailyBonusDetails (dailyBonusDict);

			return daynumber;
		}
	}
        #endregion
}
