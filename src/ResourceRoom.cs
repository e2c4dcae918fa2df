/*
 * Runs one resource-producing room on a tile. Construction loads the room's configured info,
 * starts a construction timer, subscribes to game events and picks the room's resource type from
 * its id. Assigning a crew member starts a production timer whose bar, power icon and XP image are
 * refreshed through UpdateTimerBar. A collect event pays out dilithium, command, research or power
 * plus XP in proportion to the timer's current time, with doubling and a side-by-boost bonus, and
 * shows floating bonus text removed by a short timer. All outside requests (assign, reassign,
 * collect, speed-ups, work schedule) arrive through Event_Handler_Callback, filtered by the tile
 * they name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// A Room that also listens on the shared EventHandler. Destroy only unregisters the listeners that
/// RegisterEvents added, so both lists must be kept in step when an event id is added.
/// </summary>
public class ResourceRoom : Room, IEventListener
{
		/// <summary>
		/// Object that contain configurable resource room info
		/// </summary>					
		public ResourceRoomInfo m_ptrIResourceRoomInfo;

		/// <summary>
		/// Check if the resource room have any people to auto generate points or not
		/// </summary>
		public bool m_bRoomAssigned;

		/// <summary>
		/// Type of power being generated
		/// </summary>
		private string m_strPowerType;

		/// <summary>
		/// Running totals of command, research and power collected by every resource room together,
		/// because the fields are static. CollectResources is the only code here that changes them,
		/// and it only adds to them.
		/// </summary>
		public static int m_iCollectedCommand;
		public static int m_iCollectResearch;
		public static int m_iCollectPower;

		/// <summary>
		/// earnedIncome and extra hold the last payout and its bonus between CollectResources and
		/// SetBonusTxt. timerDestroy is the short timer that removes the floating texts.
		/// </summary>
		private int earnedIncome;
		private int earnedXp;
		private float extra;
		private Timer timerDestroy;
		private GameObject bonusText, XPText, ExtraEarned;
		/// <summary>
		/// Set when an "ExtraEarned" text was spawned, so that the cleanup in the timer-destroyed
		/// handler looks for that child as well.
		/// </summary>
		private bool m_bisearnedextra;
		private Avatar m_AssignedAvatar;
		private RESOURCETYPE m_eResourcetype;
		/// <summary>
		/// Progress of the production timer as a percentage. The power icon appears once it passes
		/// 10.
		/// </summary>
		private float timerPercent;
		/// <summary>
		/// The size of the power icon image
		/// </summary>
		private Vector3 m_v3IconSize = new Vector3(0.35f, 0.45f, 1.0f);

		/// <summary>
		/// The icon for the power
		/// </summary>
		public GameObject m_ptrIcon;

		/// <summary>
		/// The image for the xp text above the icon
		/// </summary>
		public GameObject m_ptrXpTextImage;

		/// <summary>
		/// scale the xp text image should be
		/// </summary>
		private Vector3 m_v3XpSize = new Vector3(0.25f, 0.25f, 0.25f);

		/// <summary>
		/// The position offset for the icon
		/// </summary>
		private Vector3 m_v3IconPosOffset = new Vector3(15, 5, 0);

		private List<int> m_pszLevelNoList = new List<int>();
		/// <summary>
		/// Resource Room Constructor
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="id"></param>
		public ResourceRoom (Tile tile, string id) 
		{
				// The tile is stored first because Init reads its room type and writes room data
				// back onto it. SetResourceType runs last and depends only on the id.
				m_ptrITile = tile;
				this.Init (id);
				RegisterEvents();
				SetResourceType(id);
		}

		// Init Resource Room
		public void Init (string id)
		{						
				// Non-resource tiles leave the room uninitialised: no info, no construction timer,
				// and m_ptrIResourceRoomInfo stays null.
				if (m_ptrITile.GetRoomType() == Tile.ERoomType.ResourceRoom)
				{
						m_ptrIResourceRoomInfo = UIController.GetSharedInstance().GetBaseRoom (id) as ResourceRoomInfo;
						this.Init (m_ptrIResourceRoomInfo);
						// This needs m_ptrIResourceRoomInfo loaded on the line above, because it
						// reads its cost table.
						TypeOfPowerGeneration();
						m_ptrITile.m_RoomData = m_ptrIResourceRoomInfo;
						m_ptrITile.m_HotSpots = m_ptrIResourceRoomInfo.hotspots;
						// The construction time comes from the base cost for this id at the
						// current HUD level, and a timer is started with it straight away.
						RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(id, HUDdisplay.g_icurrentLevel);
						RoomConstruction(roomCost.cost.time);
						m_AssignedAvatar = null;
				}
		}
		/// <summary>
		/// Set the resource room Type.
		/// </summary>
		/// <param name='id'>
		/// Identifier.
		/// </param>
		void SetResourceType(string id){
			// Three groups of three room codes map to command, power and research. Any other id
			// leaves m_eResourcetype at its default enum value.
			if (id.Equals ("o1863") || id.Equals ("o1885") || id.Equals ("o1886")) {
					m_eResourcetype = RESOURCETYPE.COMMAND;
			} else if (id.Equals ("o1890") || id.Equals ("o1891") || id.Equals ("o1892")) {
					m_eResourcetype = RESOURCETYPE.POWER;
			} else if (id.Equals ("o1887") || id.Equals ("o1888") || id.Equals ("o1889")) {
					m_eResourcetype = RESOURCETYPE.RESEARCH;
			}
		}
		/// <summary>
		/// Returns the type of the Resource room.
		/// </summary>
		/// <returns>
		/// The resourcetype.
		/// </returns>
		public RESOURCETYPE getResourcetype(){
				return m_eResourcetype;
		}
		/// <summary>
		/// Picks the cost entry for the current level. diffValue starts at 0, so the test only
		/// passes when levelId equals the level exactly, and the last exact match wins. Example:
		/// with levelIds [1, 3, 5], level 5 gives index 2, while level 4 matches nothing and
		/// returns 0.
		/// </summary>
		int GetRequiredCostDataIndex ()
		{
				int levelNumber = HUDdisplay.GetCurrentLevel ();
				int diffValue = 0;
				int costDataIndex = 0;
				for (int j = 0; j < m_ptrIResourceRoomInfo.resourceroomcost.Count; j++) {						
						RoomCost roomCostTemp = m_ptrIResourceRoomInfo.resourceroomcost [j];
						if (levelNumber >= roomCostTemp.levelId && (levelNumber - roomCostTemp.levelId) <= diffValue) {
								costDataIndex = j;
								diffValue = (levelNumber - roomCostTemp.levelId);
						}
				}

				return costDataIndex;
		}

		private void TypeOfPowerGeneration()
		{
				// The current upgrade's cost decides the produced resource. The checks run in a
				// fixed order, badges, then command, then research, then power, so the first
				// non-zero field wins.
				Cost cost = m_ptrIResourceRoomInfo.resourceroomcost[GetRequiredCostDataIndex()].Upgrade [m_iUpgradeCount];
				if(cost.badges > 0)
				{
					m_strPowerType = "Dilithium";
						timerBarColor = timerBarDilithiumColor;
				}
				else if(cost.command > 0)
				{

						m_strPowerType = "Command";
						timerBarColor = timerBarCommandColor;
				}
				else if(cost.research > 0)
				{
						m_strPowerType = "Research";
						timerBarColor = timerBarResearchColor;
				}
				else if(cost.power > 0)
				{
						m_strPowerType = "Power";
						timerBarColor = timerBarPowerColor;
				}
				else
				{
						// With no matching cost the type is empty. The icon spawn checks then
						// never pass, and timerBarColor keeps whatever value it had.
						m_strPowerType = string.Empty;
				}
		}
		
		
		/// <summary>
		/// Returns the bar colour chosen by the latest TypeOfPowerGeneration call.
		/// </summary>
		public	Color32 GetPowerColor()
		{
			
				return timerBarColor;
		}

		public override void Destroy ()
		{
				UnRegisterEvents ();
		}

		/// <summary>
		/// Update Timer
		/// </summary>
		public override void Update ()
		{
				// All per-update work for this room is the timer bar and icon refresh.
				UpdateTimerBar ();
		}

		/// <summary>
		/// Starts a production cycle. If no avatar is passed, the closest free crew member on a
		/// path to this tile is taken. A non-zero startTime resumes a saved cycle from that
		/// timestamp instead of starting a fresh one.
		/// </summary>
		public void ResourceRoomAssignment (Avatar assignedAvatar = null, int startTime = 0)
		{
				// if given, use one of the available crewmembers

				if (assignedAvatar == null) {
						m_AssignedAvatar = CharacterControl.SharedInstance ().SetClosestFreeCrewMemberOnPath (m_ptrITile, false);
				}else{
						this.m_AssignedAvatar =  assignedAvatar;
				}
			
				// check if there are any available crew members
				if (m_AssignedAvatar != null) {
						// Clears the crew member's link to the tile it came from before it is
						// attached here.
						m_AssignedAvatar.GetOriginTile().setAssignedCrew(null);
						TypeOfPowerGeneration();
						RoomCost roomCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(Map.GetRoomCodefromOTFrameName(m_ptrITile), HUDdisplay.GetCurrentLevel());

						//check for a timestamp
						int tempTime = (startTime == 0)? TimerController.SharedInstance().GetTimeStamp() : startTime;
						if (startTime != 0) {
								// Upgrade levels count from 1 while the Upgrade array counts from
								// 0. So level 1 uses Upgrade[0].time, and level 0 would index out
								// of range.
								m_tileTimer = TimerController.SharedInstance().StartTimerFromTimeStamp (tempTime, roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].time);
						} else {
								// A new assignment starts a full-length timer.
								m_tileTimer = TimerController.SharedInstance ().AddTimer (roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].time, Const.NOTIFICATION_TYPE.OFFICER_ASSIGN, m_ptrITile);
						}
						
						// With automatic destruction off, the timer-destroyed handler keeps the
						// bar full and frees the crew member rather than deleting the bar.
						m_bDestroyTimerBarAutomatically = false;
						m_bRoomAssigned = true;
						m_ptrITile.setTileState (Tile.ETileState.ResourceAssign);
						
						// set crew member as being the assigned crew in the room
						m_ptrITile.setAssignedCrew (m_AssignedAvatar);
						// ResetBlockNo and InstantiateItems prepare the bar state for the new
						// cycle after the tile is marked as assigned.
						ResetBlockNo();
						InstantiateItems();

				} else {
						// if not crew available, show warning message
						Hashtable data = new Hashtable();
						// The event payload carries only an "id" key selecting which OK popup to
						// show.
						data.Add("id",10);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_OKPOPUPS,data);
				}
		}

		/// <summary>
		/// Ends the current cycle. SetRemainingTimetoCurrent runs on the timer before the reference
		/// is dropped, so nothing can be called on it afterwards.
		/// </summary>
		public void ResourceRoomReassignment ()
		{
				GameObject.Destroy (m_ptrTimerBar);
				m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
				m_tileTimer = null;
				m_AssignedAvatar = null;
		}

		/// <summary>
		/// Starts an upgrade timer for the given duration, then hands over to the base Upgrading
		/// logic.
		/// </summary>
		public void RoomUpgrading (float timevalue)
		{
				m_tileTimer = TimerController.SharedInstance ().AddTimer (timevalue, Const.NOTIFICATION_TYPE.ROOM_UPGRADE, m_ptrITile);
				base.Upgrading ();
		}
				
		/// <summary>
		/// Spawns one floating TextMesh under the tile's "Room" child. The bonusText field is
		/// overwritten on every call, so later cleanup finds texts by their child name, not through
		/// this field.
		/// </summary>
		private void SpawnBonusTxt (string name, Vector3 position, string text, Tile tilePtr, Color32 textColor)
		{
				
				bonusText = GameObject.Instantiate(Resources.Load("UI/Prefabs/BonusText")) as GameObject;
				bonusText.GetComponent<TextMesh> ().characterSize = 0.05f;
				bonusText.transform.name  = name;  
				bonusText.transform.parent = tilePtr.m_pGameObjectPtr.transform.FindChild ("Room");
				bonusText.transform.localPosition = position;
		
				bonusText.transform.localScale = Const.BONUSTEXT_SCALE;
		
				bonusText.GetComponent<TextMesh> ().text = text;
				bonusText.GetComponent<TextMesh>().color = textColor;
		
				bonusText.GetComponent<TextMesh> ().fontSize = 44;
		
				bonusText.GetComponent<TextMesh> ().offsetZ = (float)(-350);
		
		}
		/// <summary>
		/// A negative count skips that line of text; CollectResources passes -1 for extra when
		/// there is no bonus. XP text always uses a fixed pale colour, whatever colour is passed.
		/// </summary>
		private void SetBonusTxt (Tile tilePtr, int textCnt, int xp, int extra, Color32 textColor)
		{
				if (textCnt >= 0) {
						string text = "+" + textCnt;
						SpawnBonusTxt ("BonusText", new Vector3 (0, 0.2f, 0), text, tilePtr, textColor);
				}
				if (extra >= 0) {
						string text = "+" + extra + " Bonus";
						SpawnBonusTxt ("ExtraEarned", new Vector3 (0, -0.3f, 0), text, tilePtr, textColor);
						m_bisearnedextra = true;
				}
				if (xp >= 0) {
						textColor = new Color32 (255, 227, 227, 255);
						string text = "+" + xp + " XP";
						SpawnBonusTxt ("XPText", new Vector3 (0, -0.05f, 0), text, tilePtr, textColor);
				}
				// If an earlier text timer is still pending, its destroyed event is raised first
				// so the handler removes the old texts. Then a new 2.5 timer is started for the
				// new ones.
				if (timerDestroy != null) {
						EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TIMER_DESTROYED, timerDestroy);
				}
				timerDestroy = TimerController.SharedInstance ().AddTimer (2.5f, Const.NOTIFICATION_TYPE.NONE, null);
		
		}

		/// <summary>
		/// Creates the timer to set construction of a ressource room
		/// </summary>
		/// <param name="timevalue">Construction time</param>
		private void RoomConstruction(float timevalue)
		{
				// Registers a construction timer. During the ship tutorial it starts paused, so
				// construction waits until the tutorial resumes it.
				m_tileTimer = TimerController.SharedInstance().AddTimer (timevalue, Const.NOTIFICATION_TYPE.ROOM_CONSTRUCTION, m_ptrITile);
				base.RoomConstruction ();
				if (MainDriver.g_bIsShipTutorialRunning) {
						m_tileTimer.PauseTimer();
				}
		}
		
		/// <summary>
		/// initiates the repair of the ressource room
		/// </summary>
		/// <param name="time">the time repair the ressource room</param>
		public void Repair(float time)
		{
				// Starts a repair timer for the given duration, then hands over to the base
				// Repairing logic.
				m_tileTimer = TimerController.SharedInstance().AddTimer (time, Const.NOTIFICATION_TYPE.ROOM_REPAIR, m_ptrITile);
				
				base.Repairing();
		}


		/// <summary>
		/// The tutorial version of the icon spawn. It pins timerPercent to 20 so the over-10 test
		/// passes regardless of real progress, and places the icon without the small extra offsets
		/// used in UpdateTimerBar.
		/// </summary>
		protected void ShowresourceBarfortutorial(){
				timerPercent = 20;
				//render icon if the room is resource and is being constructed
				if (timerPercent > 10 && m_ptrIcon==null && m_bRoomAssigned && m_strPowerType != string.Empty) {
						// The icon prefab path is built from m_strPowerType, e.g. "Command" loads
						// "UI/Prefabs/Powers/Command".
						m_ptrIcon = Utility.instantiateGameObjectFormBundle(null, "UI/Prefabs/Powers/"+m_strPowerType);
						m_ptrIcon.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room").transform;
						m_ptrIcon.transform.localScale = m_v3IconSize;
						// The physics components are stripped from the icon, leaving only a
						// visual.
						GameObject.Destroy (m_ptrIcon.GetComponent<Rigidbody>());
						GameObject.Destroy (m_ptrIcon.GetComponent<BoxCollider>());
						m_ptrIcon.transform.position = new Vector3(m_ptrITile.getTileGameObject().transform.position.x + m_ptrITile.getTileGameObject().transform.lossyScale.x/4,
						                                           m_ptrITile.getTileGameObject().transform.position.y + m_ptrITile.getTileGameObject().transform.lossyScale.y/4,
						                                           m_ptrITile.getTileGameObject().transform.position.z - 2)
						+ m_v3IconPosOffset;
						
						m_ptrXpTextImage = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/OT_XP");
						m_ptrXpTextImage.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild("Room").transform;
						m_ptrXpTextImage.GetComponent<OTAnimatingSprite>().size = new Vector2(m_v3XpSize.x, m_v3XpSize.y);
						m_ptrXpTextImage.GetComponent<OTAnimatingSprite>().position = new Vector2(-0.37f,0.29f);
						m_ptrXpTextImage.GetComponent<OTAnimatingSprite>().depth = (int)(m_ptrITile.getTileGameObject().transform.position.z - 2);
				}
		}
		protected override void UpdateTimerBar ()
		{
						// While the tutorial runs and the tile is in the assigned state, the
						// tutorial variant of the bar is drawn instead of the normal one.
						if (MainDriver.g_bIsShipTutorialRunning && m_ptrITile.getTileState()==Tile.ETileState.ResourceAssign) {
							    base.Resourcebarfortutorial ();
						} else {
								base.UpdateTimerBar ();
						}
						if (m_tileTimer != null) {if (!MainDriver.g_bIsShipTutorialRunning)
						{
								// Progress is current time over duration. Example: a current time
								// of 15 against a duration of 100 gives 15, which passes the
								// threshold, so the icon is created.
								timerPercent = (m_tileTimer.GetCurrentTime () / m_tileTimer.GetDuration ()) * 100;
										//render icon if the room is resource and is being constructed
								if (timerPercent > 10 && m_ptrIcon == null && m_bRoomAssigned && m_strPowerType != string.Empty) {
										m_ptrIcon = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/Powers/" + m_strPowerType);
										m_ptrIcon.transform.parent = m_ptrITile.getTileGameObject ().transform.FindChild ("Room").transform;
										m_ptrIcon.transform.localScale = m_v3IconSize;
										GameObject.Destroy (m_ptrIcon.GetComponent<Rigidbody> ());
										GameObject.Destroy (m_ptrIcon.GetComponent<BoxCollider> ());
										m_ptrIcon.transform.position = new Vector3 (m_ptrITile.getTileGameObject ().transform.position.x + m_ptrITile.getTileGameObject ().transform.lossyScale.x / 4 + 0.0373291f,
										m_ptrITile.getTileGameObject ().transform.position.y + m_ptrITile.getTileGameObject ().transform.lossyScale.y / 4 + 0.0586643f,
										m_ptrITile.getTileGameObject ().transform.position.z - 2)
									+ m_v3IconPosOffset;
				
										m_ptrXpTextImage = Utility.instantiateGameObjectFormBundle (null, "Common/Prefabs/OT_XP");
										m_ptrXpTextImage.transform.parent = m_ptrITile.getTileGameObject ().transform.FindChild ("Room").transform;
										m_ptrXpTextImage.GetComponent<OTAnimatingSprite> ().size = new Vector2 (m_v3XpSize.x, m_v3XpSize.y);
										m_ptrXpTextImage.GetComponent<OTAnimatingSprite> ().position = new Vector2 (-0.37f, 0.29f);
										m_ptrXpTextImage.GetComponent<OTAnimatingSprite> ().depth = (int)(m_ptrITile.getTileGameObject ().transform.position.z - 2);

								}
				
						}
						else
						{
								ShowresourceBarfortutorial();
						}
						 }
		}
		/// <summary>
		/// Pays out for one collection. The timer's current time is cast to int and integer-divided
		/// by 1000, then divided by the upgrade time as a float. Example: a current time of 30000
		/// gives 30, and 30 / 60 * 100 total gives 50, capped at the total.
		/// </summary>
		private void CollectResources(bool sideByboost, int boostCnt, RoomCost roomCost) {
						float upgradeTime = roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].time;
						int totalEarned = 0;
						int secondsRemaining = (int)this.m_tileTimer.GetCurrentTime () / 1000;
						// Dilithium is paid without the boost doubling and without the
						// side-by-boost bonus that the other three resources get.
						if (roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].badges > 0) {
								resourceTextColor = timerBarDilithiumColor;
								totalEarned = roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].badges;
								this.earnedIncome = (int)((secondsRemaining / upgradeTime) * totalEarned);
								if (earnedIncome > totalEarned) {
										this.earnedIncome = totalEarned;
								}
								HUDdisplay.g_iDilithium += this.earnedIncome;
						} else if (roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].command > 0) {
								resourceTextColor = timerBarCommandColor;
								totalEarned = roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].command;
								this.earnedIncome = (int)((secondsRemaining / upgradeTime) * totalEarned);
								// check for mission tutorial so that we can do a manually pump up
								if (MainDriver.g_bIsShipTutorialRunning && earnedIncome < 80) {
										earnedIncome = 80;
								}
								if (earnedIncome > totalEarned) {
										this.earnedIncome = totalEarned;
								}

								// Doubling happens after the cap, so a boosted payout can reach
								// twice the configured total. The command branch resets the
								// before-complete flag to 1 in both cases.
								if (m_ptrITile.m_bboost6Henable == 2) {
										earnedIncome *= 2;
										m_ptrITile.m_boost6hResourceAssignBeforeComplete6h = 1;
								}
								else if (m_ptrITile.m_boost6hResourceAssignBeforeComplete6h == 2) {
										earnedIncome *= 2;
										m_ptrITile.m_boost6hResourceAssignBeforeComplete6h = 1;
								}
								if (sideByboost) {
										// The bonus is 10% computed in integer arithmetic before
										// it is stored as float. Example: 55 earned gives 550 /
										// 100 = 5.
										this.extra = (10 * earnedIncome) / 100;
								} else {
										this.extra = 0;
								}
								HUDdisplay.g_iCommand += earnedIncome + (int)extra;

								ResourceRoom.m_iCollectedCommand += earnedIncome + (int)extra;
					
						} else if (roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].research > 0) {
								resourceTextColor = timerBarResearchColor;
								totalEarned = roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].research;
								this.earnedIncome = (int)((secondsRemaining / upgradeTime) * totalEarned);
								if (earnedIncome > totalEarned) {
										this.earnedIncome = totalEarned;
								}
								// Unlike the command branch, a plain boost here leaves
								// m_boost6hResourceAssignBeforeComplete6h unchanged; only the
								// second case resets it.
								if (m_ptrITile.m_bboost6Henable == 2) {
										earnedIncome *= 2;
								} 
								else if (m_ptrITile.m_boost6hResourceAssignBeforeComplete6h == 2) {
										earnedIncome *= 2;
										m_ptrITile.m_boost6hResourceAssignBeforeComplete6h = 1;
								}
								if (sideByboost) {
										this.extra = (10 * earnedIncome) / 100;
								} else {
										this.extra = 0;
								}
								HUDdisplay.g_iResearch += earnedIncome + (int)extra;
								ResourceRoom.m_iCollectResearch += earnedIncome + (int)extra;
					
						} else if (roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].power > 0) {
								resourceTextColor = timerBarPowerColor;
								totalEarned = roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].power;
								this.earnedIncome = (int)((secondsRemaining / upgradeTime) * totalEarned);
								if (earnedIncome > totalEarned) {
										this.earnedIncome = totalEarned;
								}
								if (m_ptrITile.m_bboost6Henable == 2) {
										earnedIncome *= 2;
								} else if (m_ptrITile.m_boost6hResourceAssignBeforeComplete6h == 2) {
										earnedIncome *= 2;
										m_ptrITile.m_boost6hResourceAssignBeforeComplete6h = 1;
								}
								if (sideByboost) {
										this.extra = (10 * earnedIncome) / 100;
								} else {
										this.extra = 0;
								}
								HUDdisplay.g_iPower +=earnedIncome + (int)extra;
					
								ResourceRoom.m_iCollectPower +=  earnedIncome + (int)extra;

				
						}
		
		
		
				
						// XP is scaled from the upgrade's points in the same way as the resource,
						// with a tutorial floor of 2 applied before the cap.
						totalEarned = roomCost.Upgrade [m_ptrITile.getUpgradeLevel () - 1].points;
						int earnXp = (int)((secondsRemaining / upgradeTime) * totalEarned);
						// we are using mission tutorial to make a manual pay
						if (MainDriver.g_bIsShipTutorialRunning && earnXp < 2) {
								earnXp = 2;
						}
						if (earnXp > totalEarned) {
								earnXp = totalEarned;
						}
		
						HUDdisplay.g_iXP += earnXp;
		
						// extra is cleared after use so that a later collection in the dilithium
						// branch, which never sets it, does not show a stale bonus.
						if (extra > 0) {
								SetBonusTxt (m_ptrITile, earnedIncome, earnXp, (int)extra, resourceTextColor);
								extra = 0;
						} else {
								SetBonusTxt (m_ptrITile, earnedIncome, earnXp, -1, resourceTextColor);
						}

						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE, m_ptrITile);

						// If time remains, the timer restarts for another cycle and every bar
						// child is shown again. Otherwise the assignment ends: the tile becomes
						// Occupied and the bar is removed.
						if (m_tileTimer.GetTimeRemaining () > 0) {
								this.m_tileTimer.Reset ();
								ResetBlockNo();
								for (int i = 0; i < this.m_ptrTimerBar.transform.childCount; i++) {
										m_ptrTimerBar.transform.GetChild (i).gameObject.SetActive (true);
								}
						} else if (m_tileTimer.GetTimeRemaining () <= 0) {
								m_ptrITile.setTileState (Tile.ETileState.Occupied); // set the tile to occupied
								m_bRoomAssigned = false;
								GameObject.Destroy (m_ptrTimerBar);
								m_ptrTimerBar = null;
						}
						// The icon and XP image go in both cases, so the next collect waits until
						// UpdateTimerBar spawns a new icon.
						GameObject.Destroy (m_ptrIcon);
						m_ptrIcon = null;
						GameObject.Destroy (m_ptrXpTextImage);
						m_ptrXpTextImage = null;
		}

		/// <summary>
		/// Destroy after the collect in resource
		/// </summary>
		void DestroyCollectResourcesfortutorial(){
				// After a tutorial collection the assignment ends at once. The crew-unassigned
				// event is raised while m_AssignedAvatar still holds the crew member, and only
				// then is it cleared.
				m_bRoomAssigned = false;
				GameObject.Destroy (m_ptrTimerBar);
				m_tileTimer = null;
				m_ptrITile.setTileState (Tile.ETileState.Occupied);
				
				EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_CREW_UNASSIGNED, m_AssignedAvatar);
				m_AssignedAvatar = null;
		}
		/// <summary>
		/// Register Events
		/// </summary>
		public void RegisterEvents ()
		{
				// Ten event ids are registered here; UnRegisterEvents removes the same ten.
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_TIMER_DESTROYED, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_ASSIGN_ROOM, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_COLLECT_RESOURCES, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
				EventHandler.SharedInstance ().AddListener (EventId.EVENT_REASSIGN_ROOM, this);
				EventHandler.SharedInstance().AddListener(EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES, this);
		}

		/// <summary>
		/// UN Register Events
		/// </summary>
		public void UnRegisterEvents ()
		{
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TIMER_DESTROYED, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_COLLECT_RESOURCES, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ASSIGN_ROOM, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITATE_ROOMUPGRADE, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMUPGRADATION_SPEEDUP, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_INITIATE_ROOMREPAIR, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ROOMREPAIRING_SPEEDUP, this);
				EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_REASSIGN_ROOM, this);
				EventHandler.SharedInstance().RemoveListener(EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES, this);
		}

		/// <summary>
		/// Made the modifications for collect resources in case of boost6h enabled
		/// Code is added to check for boost6h in collect resources.
		/// </summary>
		/// <param name="m_ptrITile">the tile of the room to collect from</param>
		private void BoosAffectonRooms (Tile m_ptrITile)
		{
				
				// sideByboost becomes true only when boost tiles exist around the tile and
				// isBesideBoostRoom also agrees.
				bool sideByboost=false;
				RoomCost roomCost = RoomCostHelper.GetSharedInstance ().GetBaseRoomCost (Map.GetRoomCodefromOTFrameName (m_ptrITile), HUDdisplay.GetCurrentLevel ());

				if (Map.GetSharedInstance ().GetBoostAroundTiles (m_ptrITile).Count > 0) {
						if (Map.GetSharedInstance ().isBesideBoostRoom (m_ptrITile))
								sideByboost = true;

						// When boost tiles surround the tile, collection only happens if the
						// tile's current room has the same resource type as this room. Otherwise
						// nothing is paid.
						ResourceRoom tempRoom = (m_ptrITile.m_ptrICurrentRoom as ResourceRoom);
						if (m_eResourcetype == tempRoom.m_eResourcetype) {
								CollectResources (sideByboost,Map.GetSharedInstance().GetBoostAroundTiles(m_ptrITile).Count, roomCost);
						}

				} else {
						CollectResources (sideByboost,0,roomCost);
				}
			
		
		}
		/// <summary>
		/// Event Listener
		/// </summary>
		/// <param name="type">EventId</param>
		/// <param name="data">EventData</param>
		public void Event_Handler_Callback (EventId type, object data)
		{
				// Each case acts only when the event's tile or timer belongs to this room, because
				// every resource room receives every event.
				switch (type) {

				case EventId.EVENT_TIMER_DESTROYED:	
						if (data == this.m_tileTimer) {
								// A finished construction, upgrade or repair removes its bar. A
								// finished production cycle keeps the bar shown full, frees the
								// crew member and, outside the tutorial, returns to the main menu
								// if the move menu is open.
								if (m_bDestroyTimerBarAutomatically) {
										GameObject.Destroy (m_ptrTimerBar);
										m_tileTimer = null;
								} else {
										if (m_ptrTimerBar != null) {
												m_ptrTimerBar.transform.GetChild(0).GetComponent<OTClipSprite>().clipFactor = 1;
										}
										m_ptrITile.setTileState (Tile.ETileState.Occupied); // set the tile to occupied
					
										EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_CREW_UNASSIGNED, m_AssignedAvatar);
										if (UIController.GetSharedInstance ().m_ptrMoveMenu.activeSelf && !MainDriver.g_bIsShipTutorialRunning) {
												EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_SHOW_MAINMENU, null);
										}
										m_AssignedAvatar = null;
								}
						}

						// The bonus texts are found by child name under "Room". Any exception,
						// such as a name not found, is swallowed, and the timer reference is still
						// cleared below.
						if (data == this.timerDestroy) {
								try{
										this.bonusText = m_ptrITile.m_pGameObjectPtr.transform.FindChild ("Room").FindChild ("BonusText").gameObject;
										this.XPText = m_ptrITile.m_pGameObjectPtr.transform.FindChild ("Room").FindChild ("XPText").gameObject;
										if (this.m_bisearnedextra) {
												this.ExtraEarned = m_ptrITile.m_pGameObjectPtr.transform.FindChild ("Room").FindChild ("ExtraEarned").gameObject;
												GameObject.Destroy (ExtraEarned);
												m_bisearnedextra = false;
										}
										GameObject.Destroy (this.bonusText);
										GameObject.Destroy (this.XPText);
								}catch(Exception){
										
								}

								timerDestroy = null;
						
						}	
						break;
			
				case EventId.EVENT_COLLECT_RESOURCES:
						// Collection needs an assigned room and a spawned icon, so it is refused
						// until the cycle has passed the 10% point.
						if (m_ptrITile == (Tile)data && m_bRoomAssigned && m_ptrIcon != null) {
								BoosAffectonRooms(m_ptrITile);

								//playemaker
								Hashtable notificationData = new Hashtable();
								notificationData.Add("tile",m_ptrITile);
								EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_COLLECT, notificationData);
								
								//achievement
								AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.ROOM, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND);
								//this is the tutorial Check
								if (MainDriver.g_bIsShipTutorialRunning) {
										DestroyCollectResourcesfortutorial ();
										EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_TUTORIAL_NEXT_STEP, null);
								}
						}
						break;
				case EventId.EVENT_WORKSCHEDULEPOPUP_CLICKYES:
						// The payload is a Hashtable whose "tile" entry names the tile. It acts
						// only while that tile's room still has a timer.
						Hashtable datatable = data as Hashtable;

						Tile tile = datatable["tile"] as Tile;
						if(tile == m_ptrITile && tile.m_ptrICurrentRoom.GetTileTimer ()!=null){
								GameObject.Destroy(tile.m_ptrICurrentRoom.GetTimerBarObject());
								GameObject.Destroy((tile.m_ptrICurrentRoom as ResourceRoom).m_ptrIcon);
								GameObject.Destroy((tile.m_ptrICurrentRoom as ResourceRoom).m_ptrXpTextImage);
								// The timer's remaining time is recorded before it is detached,
								// the same order used in ResourceRoomReassignment.
								tile.m_ptrICurrentRoom.GetTileTimer().SetRemainingTimetoCurrent(m_ptrITile);
								tile.m_ptrICurrentRoom.SetTimer(null);
								m_bRoomAssigned = false;							
						}
							
	
						break;

				case EventId.EVENT_STOP_RESOURCES: //call from workschedule when slottype is none
						if (m_ptrITile == (Tile)data) {
								m_ptrIcon = Utility.instantiateGameObjectFormBundle (null,"UI/Prefabs/Powers/" + m_strPowerType);
								m_ptrIcon.transform.parent = m_ptrITile.getTileGameObject().transform.FindChild ("Room");
								GameObject.Destroy (m_ptrIcon.GetComponent<Rigidbody> ());
								GameObject.Destroy (m_ptrIcon.GetComponent<BoxCollider> ());
								m_ptrIcon.transform.position = new Vector3 (m_ptrITile.getTileGameObject ().transform.position.x + m_ptrITile.getTileGameObject ().transform.lossyScale.x / 4 + 0.0373291f,
						                                            m_ptrITile.getTileGameObject ().transform.position.y + m_ptrITile.getTileGameObject ().transform.lossyScale.y / 4 + 0.0586643f,
						                                            m_ptrITile.getTileGameObject ().transform.position.z - 2)
										+ m_v3IconPosOffset;
			
								m_ptrXpTextImage = Utility.instantiateGameObjectFormBundle (null, "Common/Prefabs/OT_XP");
								m_ptrXpTextImage.transform.parent = m_ptrITile.getTileGameObject ().transform.FindChild ("Room");
								m_ptrXpTextImage.GetComponent<OTAnimatingSprite> ().size = new Vector2 (m_v3XpSize.x, m_v3XpSize.y);
								m_ptrXpTextImage.GetComponent<OTAnimatingSprite> ().position = new Vector2 (m_ptrITile.getTileGameObject ().transform.position.x - m_ptrITile.getTileGameObject ().transform.lossyScale.x / 4, m_ptrITile.getTileGameObject ().transform.position.y + m_ptrITile.getTileGameObject ().transform.lossyScale.y / 4);
								m_ptrXpTextImage.GetComponent<OTAnimatingSprite> ().depth = (int)(m_ptrITile.getTileGameObject ().transform.position.z - 2);
								GameObject.Destroy (m_ptrIcon);
								m_ptrIcon = null;
								GameObject.Destroy (m_ptrXpTextImage);
								m_ptrXpTextImage = null;
								// This path leaves the tile Normal, whereas the collect, reassign
								// and timer paths leave it Occupied.
								m_bRoomAssigned = false;
								m_ptrITile.setTileState (Tile.ETileState.Normal);

						}
						break;

				case EventId.EVENT_REASSIGN_ROOM:
						if (m_ptrITile == (Tile)data) {
								// Collection runs before ResourceRoomReassignment because
								// CollectResources reads m_tileTimer, which the reassignment sets
								// to null.
								BoosAffectonRooms(m_ptrITile);
								m_bRoomAssigned = false;
								m_ptrITile.setTileState (Tile.ETileState.Occupied);
								ResourceRoomReassignment ();
								SessionManager.SharedInstance ().AddPlacedObject (m_ptrITile);
						}
						break;

				case EventId.EVENT_ASSIGN_ROOM:
						if (m_ptrITile == (Tile)data) {
								// No avatar is passed, so the closest free crew member is picked.
								// The tile is then recorded as a placed object in the session.
								ResourceRoomAssignment ();
								SessionManager.SharedInstance ().AddPlacedObject (m_ptrITile);
						}
						break;

				case EventId.EVENT_ROOMCONSTRUCTION_SPEEDUP:
						Hashtable listArray=(Hashtable)data;
						Tile ptrTile = listArray["tile"] as Tile;
						if(MainDriver.g_bIsShipTutorialRunning && ptrTile == m_ptrITile)
						{
							// In the tutorial, the dilithium cost is charged here by the room on
							// the sped-up tile.
							int dilithium=int.Parse(listArray["dil"].ToString());
							// The "dil" value is parsed as an int, so a non-numeric value throws
							// here before any speed-up happens.
							HUDdisplay.ChangeCostValues(false,0,0,0,dilithium,0);
						}
						if (ptrTile == m_ptrITile) {
								// The tutorial uses the plain speed-up. Other speed-ups use the
								// variant that keeps the remaining time in step.
								if(MainDriver.g_bIsShipTutorialRunning)
									base.SpeedUp (ptrTile);
								else
										base.SpeedUpforSettimeRemain(ptrTile);
						}
						break;

				case EventId.EVENT_ROOMUPGRADATION_SPEEDUP:
						Hashtable listArray2=(Hashtable)data;
						Tile ptrTile2 = listArray2["tile"] as Tile;
						if (ptrTile2 == m_ptrITile) {
				
								m_bRoomAssigned = false;
					
								// The room takes over the tile's upgrade timer and ends the
								// production assignment, so collect events are refused until a new
								// assignment.
								m_tileTimer = ptrTile2.timeToupgrade;
					
								m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
						}
						break;

				case EventId.EVENT_ROOMREPAIRING_SPEEDUP:
						Hashtable dataArr=(Hashtable)data;
						Tile tileData = dataArr["tile"] as Tile;
						if (tileData == m_ptrITile) {
				
								// The room takes over the tile's repair timer and applies its
								// remaining time, in the same way as the upgrade speed-up.
								m_tileTimer = tileData.timeTorepair;
				
								m_tileTimer.SetRemainingTimetoCurrent (m_ptrITile);
						}
						
						break;

				case EventId.EVENT_INITIATE_ROOMREPAIR:
						// These registered events need no handling here, since upgrading and
						// repair start through RoomUpgrading and Repair.
						break;

				case EventId.EVENT_INITATE_ROOMUPGRADE:
						break;
				default:
						break;
				}		
		}
}
