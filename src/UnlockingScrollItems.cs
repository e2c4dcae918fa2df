/*
 * Refreshes the room store's scroll items whenever one of three events arrives, working from the
 * map of ScrollItem to BaseRoom that UIController supplies. For each item, setUnlockItems picks
 * the atlas and sprite, decides whether the item is shown enabled or locked with a "LEVEL n
 * REQUIRED" text, and updates cost visibility and the next-expansion and requires-rooms hints.
 * Rooms whose limit is expansion based are gated by their own unlocklevel and use limit index 1.
 * Other rooms are gated by a RoomExpansion looked up at the player's current level and use index
 * 0. Each level it shows is stored in a static dictionary that GetUnlockLevelforScrollItems serves
 * to other code. displayHudCostDetails writes the cost labels and blinks any cost the player
 * cannot cover; the constructor subscribes, so Destroy must be called to unsubscribe.
 */
#undef DEBUG_
using System;
using System.Collections;
using System.Collections.Generic;

public class UnlockingScrollItems : IEventListener
{
    private int nextunlock;
    private RoomExpansion roomExpansion;
    /// <summary>
    /// Reassigned from UIController at the start of every handled event, so it always reflects the
    /// store list as of the last event rather than anything captured at construction.
    /// </summary>
    private Dictionary<ScrollItem, BaseRoom> m_pszRoomsScroll;
    /// <summary>
    /// Static, so every instance shares it: room code mapped to the last unlock level displayed for
    /// it. Entries are overwritten on each refresh and never removed here; a later write for the
    /// same code replaces an earlier one within the same refresh.
    /// </summary>
    private static Dictionary<string, int> m_pszScrollItemsUnlockLevels = new Dictionary<string, int>();
    private bool isSetunlock = false;
    private int tempValue = 100;

    /// <summary>
    /// Registration happens here, so constructing an instance is enough to start receiving the
    /// three events; each instance must be paired with a Destroy call or it stays subscribed.
    /// </summary>
    public UnlockingScrollItems()
    {
        RegisterEvents();
    }

    /// <summary>
    /// Subscribes this instance to the unlock, after-cost-check and room-cost events that
    /// Event_Handler_Callback switches on; the three ids must match the ones removed in
    /// UnRegisterEvents.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCK_SCROLLITEMS, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_UPDATE_ROOM_COST, this);
    }

    /// <summary>
    /// Removes exactly the three listeners added by RegisterEvents.
    /// </summary>
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCK_SCROLLITEMS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_UPDATE_ROOM_COST, this);
    }

    /// <summary>
    /// The data argument is ignored; every case pulls the current scroll map from UIController
    /// itself and walks all of its keys, so each event refreshes the whole list rather than a
    /// single item.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_UNLOCK_SCROLLITEMS:
                // Full refresh: every item goes through setUnlockItems, which recomputes lock
                // state, hints and costs from the current player level and expansion level.
                m_pszRoomsScroll = UIController.GetSharedInstance().GetRoomScrollInfo();
                foreach (ScrollItem scrollItem in m_pszRoomsScroll.Keys)
                {
                    setUnlockItems(m_pszRoomsScroll[scrollItem], scrollItem);
                }
                break;

            case EventId.EVENT_UNLOCKHOLODECK_AFTERCOSTCHECK:
                // Pushes the holodeck dilithium cost to the HUD before the list is refreshed.
                updateDilithiumCostToUnlockHolodeck();
                m_pszRoomsScroll = UIController.GetSharedInstance().GetRoomScrollInfo();
                foreach (ScrollItem scrollItem in m_pszRoomsScroll.Keys)
                {
                    BaseRoom baseRoom = m_pszRoomsScroll[scrollItem];
                    // The match needs the exact runtime type ExamsRoomInfo (GetType equality, so
                    // subclasses do not match) and the room code "o1925"; only then are the
                    // holodeck flags raised.
                    if (baseRoom.GetType() == typeof(ExamsRoomInfo) && baseRoom.roomCode == "o1925")
                    {
                        // Setting isHolodeckUnlock before setUnlockItems runs for this same item
                        // matters: the exams branch reads the flag and takes its open path instead
                        // of the locked prompt.
                        UIController.GetSharedInstance().isHolodeckUnlock = true;
                        SessionManager.SharedInstance().SetHolodeckunlockStatus(true);
                        // If the room info panel is open, an empty-room click is raised and both
                        // panel flags are cleared, so the open panel does not keep showing the
                        // locked state.
                        if (UIController.GetSharedInstance().isRoomInfo)
                        {
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EMPTYROOMCLICK);
                            UIController.GetSharedInstance().isRoomStore = false;
                            UIController.GetSharedInstance().isRoomInfo = false;
                        }
                    }
                    // Runs for every item, not just the matched one, so the whole list is redrawn
                    // with the new holodeck state.
                    setUnlockItems(baseRoom, scrollItem);
                }
                break;

            // Refreshes only the cost labels. No lock state, sprite or hint is touched on this
            // path.
            case EventId.EVENT_UPDATE_ROOM_COST:
                m_pszRoomsScroll = UIController.GetSharedInstance().GetRoomScrollInfo();
                foreach (ScrollItem scrollItem in m_pszRoomsScroll.Keys)
                {
                    // Only the six concrete room types below supply a code. For any other BaseRoom
                    // subclass the code stays string.Empty and is still passed to displayCost
                    // unchanged.
                    string code = string.Empty;
                    // Exact type comparisons, so at most one of these six checks can match a given
                    // room.
                    if (m_pszRoomsScroll[scrollItem].GetType() == typeof(ResourceRoomInfo))
                    {
                        code = ((ResourceRoomInfo)m_pszRoomsScroll[scrollItem]).code;
                    }

                    if (m_pszRoomsScroll[scrollItem].GetType() == typeof(CrewRoomInfo))
                    {
                        code = ((CrewRoomInfo)m_pszRoomsScroll[scrollItem]).code;
                    }

                    if (m_pszRoomsScroll[scrollItem].GetType() == typeof(TraitRoomInfo))
                    {
                        code = ((TraitRoomInfo)m_pszRoomsScroll[scrollItem]).code;
                    }

                    if (m_pszRoomsScroll[scrollItem].GetType() == typeof(ExamsRoomInfo))
                    {
                        code = ((ExamsRoomInfo)m_pszRoomsScroll[scrollItem]).code;
                    }

                    if (m_pszRoomsScroll[scrollItem].GetType() == typeof(BoostRoomInfo))
                    {
                        code = ((BoostRoomInfo)m_pszRoomsScroll[scrollItem]).code;
                    }

                    if (m_pszRoomsScroll[scrollItem].GetType() == typeof(TrainingRoomInfo))
                    {
                        code = ((TrainingRoomInfo)m_pszRoomsScroll[scrollItem]).code;
                    }

                    // Called once per item, whether or not a code was found.
                    displayCost(scrollItem, code);
                }

                break;

        }
    }

    /// <summary>
    /// Fetches the holodeck unlock cost, converts it to a string and parses it back, which gives
    /// the same int, then passes it as the fifth value to ChangeCostValues with false and zeros for
    /// the rest.
    /// </summary>
    public void updateDilithiumCostToUnlockHolodeck()
    {
        int i_dilithiumCost = int.Parse(RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost().ToString());
        HUDdisplay.ChangeCostValues(false,0,0,0,i_dilithiumCost,0);
    }

    /// <summary>
    /// Insert or overwrite: a repeated code replaces the stored level, so the last call during a
    /// refresh wins.
    /// </summary>
    private void SetUnlocklevelsforScrollItems(string code, int unlock)
    {
        if (m_pszScrollItemsUnlockLevels.ContainsKey(code))
        {
            m_pszScrollItemsUnlockLevels[code] = unlock;
        }
        else
        {
             m_pszScrollItemsUnlockLevels.Add(code, unlock);
        }
    }

    /// <summary>
    /// Returns -1 for a code never recorded, for example before the first unlock refresh has run,
    /// so callers must treat -1 as unknown rather than as a level. A recorded value may be a
    /// nextUnlockLevel rather than the room's base unlock level, depending on which branch wrote
    /// it.
    /// </summary>
    public static int GetUnlockLevelforScrollItems(string code)
    {
        if (m_pszScrollItemsUnlockLevels.ContainsKey(code))
        {
            return m_pszScrollItemsUnlockLevels[code];
        }
        else
        {
            return -1;
        }
    }
        

    /// <summary>
    /// For example, unlock 12 produces "LEVEL 12 REQUIRED" on the item's disable label.
    /// </summary>
    private void DisplayLevelrequired(ScrollItem scrollItem, int unlock)
    {
        scrollItem.m_ptrDisable.text = "LEVEL " + unlock + " REQUIRED";
    }

     /// <summary>
     /// Keeps x and z and moves the disable label to y -150 at font size 34, and the power
     /// description label to y -218.6, to fit the multi-line holodeck prompt. Nothing in this class
     /// moves them back, so the new layout remains on that item after later refreshes.
     /// </summary>
     private void DisplayHolodeckLevelrequired(ScrollItem scrollItem, string text)
    {
        scrollItem.m_ptrDisable.transform.localPosition = new UnityEngine.Vector3(scrollItem.m_ptrDisable.transform.localPosition.x, -150f, scrollItem.m_ptrDisable.transform.localPosition.z);
        scrollItem.m_ptrDisable.text = text;
        scrollItem.m_ptrDisable.fontSize = 34;
        scrollItem.m_ptrUIlabelPowerdesc.transform.localPosition = new UnityEngine.Vector3(scrollItem.m_ptrUIlabelPowerdesc.transform.localPosition.x, -218.6f, scrollItem.m_ptrUIlabelPowerdesc.transform.localPosition.z);
    }

    private void displayCost(ScrollItem scrollItem, string code)
    {
        // Base cost for the room at the player's current level; this object is what gets
        // displayed, after the adjustment below.
        RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(code, HUDdisplay.g_icurrentLevel);
        // Applies only to code "o1925" while the holodeck is still locked and the UIController
        // setting is the string "1". Then the cost is replaced by Cost.zero with only badges set
        // to the holodeck unlock cost, so the item shows a dilithium-only price.
        if (code.Equals("o1925") && !UIController.GetSharedInstance().isHolodeckUnlock && UIController.GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals("1"))
        {
            roomcost.cost = Cost.zero;
            roomcost.cost.badges = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost();
        }
        // With command, power and research left at zero after the replacement, CheckResourcesZero
        // is true inside displayHudCostDetails, so the dilithium cost object is shown.
        displayHudCostDetails(roomcost, scrollItem);
    }

    /// <summary>
    /// Lays out one store item for one room. It resets to the enabled look first so that each
    /// branch only needs to flip to the disabled look when the room is locked. Branch order: room
    /// type, then whether the limit is expansion based, then the level gate, then the max-limit
    /// check. Rooms of a type not listed below keep only the reset and the atlas choice.
    /// </summary>
    private void setUnlockItems(BaseRoom m_baseRoomData, ScrollItem scrollItem)
    {
        scrollItem.m_ptrGameObjenable.SetActive(true);
        scrollItem.m_ptrGameObjdisable.SetActive(false);
        // Codes starting with "o18" use atlas 0 and every other code uses atlas 1; the sprite name
        // set later must exist in the chosen atlas.
        if (m_baseRoomData.roomCode.StartsWith("o18"))
        {
            scrollItem.m_ptrImage.atlas = MainDriver.GetSharedInstance().roomAtlases[0];
        }
        else
        {
            scrollItem.m_ptrImage.atlas = MainDriver.GetSharedInstance().roomAtlases[1];
        }

        // Resource rooms are the only type that shows the requires-rooms indicator; every other
        // branch hides m_ptrRequiresRooms outright.
        if (m_baseRoomData.GetType() == typeof(ResourceRoomInfo))
        {
            RoomExpansion tempExp = null;

            if (((ResourceRoomInfo)m_baseRoomData).isExpansionBasedLimit)
            {
                // Expansion-based rooms look up their expansion by the map's expansion level, not
                // by the player level; the level gate below still uses the room's own unlocklevel.
                tempExp =  RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((ResourceRoomInfo)m_baseRoomData).code, MapExpansions.GetSharedInstance().Expansionlevel);
                // Fetched before the level gate; it is only used to decide dilithium-cost
                // visibility in the branch where checkMaxLimitReached is false.
                RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ResourceRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
               
                // For example, unlocklevel 5 at player level 5 passes; at level 4 the item is
                // locked with "LEVEL 5 REQUIRED".
                if (((ResourceRoomInfo)m_baseRoomData).unlocklevel <= HUDdisplay.g_icurrentLevel)
                {
                        // Limit index 1 is used throughout the expansion-based paths and 0
                        // throughout the level-based ones. On true the item stays enabled with no
                        // next-expansion hint, and requires-rooms is shown only if
                        // checkRequiresRoomsExist agrees.
                        if (scrollItem.checkMaxLimitReached(((ResourceRoomInfo)m_baseRoomData).code, 1))
                        {
                            scrollItem.enableUnlocksinNextexpansion(false, ((ResourceRoomInfo)m_baseRoomData).code, 1);
                            scrollItem.m_ptrGameObjenable.SetActive(true);
                            scrollItem.m_ptrGameObjdisable.SetActive(false);
                            if (scrollItem.checkRequiresRoomsExist(((ResourceRoomInfo)m_baseRoomData).code))
                            {
                                scrollItem.enableRequiresRooms(true);
                            }
                            else
                            {
                                scrollItem.enableRequiresRooms(false);
                            }

                        }
                        else
                        {
                            // On this path requires-rooms is always hidden, and the next-expansion
                            // hint is turned on only when checkForEntityLockStatus returns false.
                            scrollItem.enableRequiresRooms(false);
                            if(!scrollItem.checkForEntityLockStatus(((ResourceRoomInfo)m_baseRoomData).code,1))
                            {
                                scrollItem.enableUnlocksinNextexpansion(true, ((ResourceRoomInfo)m_baseRoomData).code, 1);
                            }
                            // Any nonzero command, power or research cost hides the dilithium
                            // cost. When all three are zero, dilithium is shown and the resource
                            // text is switched off.
                            if (!CheckResourcesZero(roomcost))
                            {
                                scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                            }
                            else
                            {
                                scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                                scrollItem.disableResourceText(false);
                            }
                        }

                        // Runs for both limit outcomes. displayHudCostDetails then sets the
                        // dilithium visibility again from the cost it receives, so for this code
                        // it applies the same rule as just above.
                        displayCost(scrollItem, ((ResourceRoomInfo)m_baseRoomData).code);
                        scrollItem.m_ptrImage.spriteName = ((ResourceRoomInfo)m_baseRoomData).code;
                    }
                    else
                    {
                        // Locked by level: hints hidden, disabled look shown, and the required
                        // text uses the room's own unlocklevel. The sprite name is not set on this
                        // path.
                        scrollItem.enableUnlocksinNextexpansion(false, ((ResourceRoomInfo)m_baseRoomData).code, 1);
                        scrollItem.enableRequiresRooms(false);
                        scrollItem.m_ptrGameObjenable.SetActive(false);
                        scrollItem.m_ptrGameObjdisable.SetActive(true);
                        DisplayLevelrequired(scrollItem, ((ResourceRoomInfo)m_baseRoomData).unlocklevel);
                    }

                    // Recorded whether the item ended locked or unlocked, so lookups for
                    // expansion-based rooms always return unlocklevel.
                    SetUnlocklevelsforScrollItems(((ResourceRoomInfo)m_baseRoomData).code, ((ResourceRoomInfo)m_baseRoomData).unlocklevel);
             }
            else
            {
            // Level-based rooms get their expansion tier for the current player level. The tier
            // supplies the gate (unlockAtLevel) and the next gate (nextUnlockLevel).
            tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((ResourceRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
            int unlock = tempExp.unlockAtLevel;

            // For example, unlockAtLevel 8 at player level 7 falls to the else branch, which shows
            // "LEVEL 8 REQUIRED" and records 8.
            if (HUDdisplay.g_icurrentLevel >= unlock)
            {
                RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ResourceRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                // Index 0 selects the level-based limit. On true the item is enabled and its costs
                // are drawn through displayCost.
                if (scrollItem.checkMaxLimitReached(((ResourceRoomInfo)m_baseRoomData).code, 0))
                {
                    scrollItem.enableUnlocksinNextexpansion(false, ((ResourceRoomInfo)m_baseRoomData).code, 0);
                    scrollItem.m_ptrGameObjenable.SetActive(true);
                    scrollItem.m_ptrGameObjdisable.SetActive(false);
                    if (scrollItem.checkRequiresRoomsExist(((ResourceRoomInfo)m_baseRoomData).code))
                    {
                        scrollItem.enableRequiresRooms(true);
                    }
                    else
                    {
                        scrollItem.enableRequiresRooms(false);
                    }
                    // Only this sub-branch refreshes the cost labels. The other one below sets
                    // dilithium visibility but leaves the label numbers as they were.
                    displayCost(scrollItem, ((ResourceRoomInfo)m_baseRoomData).code);
                }
                else
                {
                    scrollItem.enableRequiresRooms(false);
                   
                    // Same visibility rule as the expansion path: dilithium is shown only when
                    // command, power and research are all zero.
                    if (!CheckResourcesZero(roomcost))
                    {
                        scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                    }
                    else
                    {
                        scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                        scrollItem.disableResourceText(false);
                    }
                    // When checkForLimitCompletion returns false, the item is locked again at the
                    // next tier. For example, nextUnlockLevel 15 shows "LEVEL 15 REQUIRED" and
                    // overwrites the stored level with 15. When it returns true, no level is
                    // recorded on this path.
                    if(!scrollItem.checkForLimitCompletion(((ResourceRoomInfo)m_baseRoomData).code,0))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((ResourceRoomInfo)m_baseRoomData).code, 0);
                        scrollItem.m_ptrGameObjenable.SetActive(false);
                        scrollItem.m_ptrGameObjdisable.SetActive(true);
                        DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                        SetUnlocklevelsforScrollItems(((ResourceRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                    }
                }

                // The sprite is set in both sub-branches of the passed gate, even if the item was
                // just re-locked above.
                scrollItem.m_ptrImage.spriteName = ((ResourceRoomInfo)m_baseRoomData).code;
            }
            else
            {
                // Locked by the tier gate: the stored level becomes unlockAtLevel, matching the
                // text shown.
                scrollItem.enableUnlocksinNextexpansion(false, ((ResourceRoomInfo)m_baseRoomData).code, 0);
                scrollItem.enableRequiresRooms(false);
                scrollItem.m_ptrGameObjenable.SetActive(false);
                scrollItem.m_ptrGameObjdisable.SetActive(true);
                DisplayLevelrequired(scrollItem, unlock);
                SetUnlocklevelsforScrollItems(((ResourceRoomInfo)m_baseRoomData).code, unlock);

            }

            }
        }
        
        else if (m_baseRoomData.GetType() == typeof(CrewRoomInfo))
        {
            // The requires-rooms indicator is hidden for crew rooms up front. The rest of this
            // branch mirrors the resource branch without its requires-rooms checks.
            scrollItem.m_ptrRequiresRooms.gameObject.SetActive(false);
            RoomExpansion tempExp = null;
            if (((CrewRoomInfo)m_baseRoomData).isExpansionBasedLimit)
            {
                // Tier looked up by map expansion level; the gate below uses the room's own
                // unlocklevel.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((CrewRoomInfo)m_baseRoomData).code, MapExpansions.GetSharedInstance().Expansionlevel);
                if (((CrewRoomInfo)m_baseRoomData).unlocklevel <= HUDdisplay.g_icurrentLevel)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((CrewRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // On true the item is enabled with no next-expansion hint. Costs are drawn by
                    // the displayCost call after this if/else.
                    if (scrollItem.checkMaxLimitReached(((CrewRoomInfo)m_baseRoomData).code, 1))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((CrewRoomInfo)m_baseRoomData).code, 1);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                    }
                    else
                    {
                        // Hint shown only when checkForEntityLockStatus returns false for index 1.
                        if (!scrollItem.checkForEntityLockStatus(((CrewRoomInfo)m_baseRoomData).code, 1))
                        {
                            scrollItem.enableUnlocksinNextexpansion(true, ((CrewRoomInfo)m_baseRoomData).code, 1);
                        }
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }

                    }
                    // Shared by both limit outcomes, so the labels are always refreshed once the
                    // level gate passes.
                    displayCost(scrollItem, ((CrewRoomInfo)m_baseRoomData).code);
                    scrollItem.m_ptrImage.spriteName = ((CrewRoomInfo)m_baseRoomData).code;
                }
                else
                {
                    // Below unlocklevel: disabled look with the base unlock level in the text.
                    scrollItem.enableUnlocksinNextexpansion(false, ((CrewRoomInfo)m_baseRoomData).code, 1);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, ((CrewRoomInfo)m_baseRoomData).unlocklevel);
                }

                // Stored after the if/else, so the base unlocklevel is recorded whether or not the
                // item was locked.
                SetUnlocklevelsforScrollItems(((CrewRoomInfo)m_baseRoomData).code, ((CrewRoomInfo)m_baseRoomData).unlocklevel);
            }
            else
            {
                // Level-based crew rooms: tier for the current player level, gate on
                // unlockAtLevel.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((CrewRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                int unlock = tempExp.unlockAtLevel;
                if (HUDdisplay.g_icurrentLevel >= unlock)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((CrewRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 0 limit check; only the true side calls displayCost.
                    if (scrollItem.checkMaxLimitReached(((CrewRoomInfo)m_baseRoomData).code, 0))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((CrewRoomInfo)m_baseRoomData).code, 0);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                        displayCost(scrollItem, ((CrewRoomInfo)m_baseRoomData).code);
                    }
                    else
                    {
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }
                        // checkForLimitCompletion false re-locks the item at nextUnlockLevel and
                        // records that level in place of any earlier one.
                        if (!scrollItem.checkForLimitCompletion(((CrewRoomInfo)m_baseRoomData).code, 0))
                        {
                            scrollItem.enableUnlocksinNextexpansion(false, ((CrewRoomInfo)m_baseRoomData).code, 0);
                            scrollItem.m_ptrGameObjenable.SetActive(false);
                            scrollItem.m_ptrGameObjdisable.SetActive(true);
                            DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                            SetUnlocklevelsforScrollItems(((CrewRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                        }
                    }

                    scrollItem.m_ptrImage.spriteName = ((CrewRoomInfo)m_baseRoomData).code;

                }
                else
                {
                    // Locked by tier: text and stored level both use unlockAtLevel.
                    scrollItem.enableUnlocksinNextexpansion(false, ((CrewRoomInfo)m_baseRoomData).code, 0);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, unlock);
                    SetUnlocklevelsforScrollItems(((CrewRoomInfo)m_baseRoomData).code, unlock);
                }
            }
            
        }
        else if (m_baseRoomData.GetType() == typeof(TrainingRoomInfo))
        {
            // Training rooms: requires-rooms hidden, then the same two-way split on
            // isExpansionBasedLimit.
            scrollItem.m_ptrRequiresRooms.gameObject.SetActive(false);
            RoomExpansion tempExp = null;
            if (((TrainingRoomInfo)m_baseRoomData).isExpansionBasedLimit)
            {
                // Tier looked up by map expansion level for expansion-based training rooms.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((TrainingRoomInfo)m_baseRoomData).code, MapExpansions.GetSharedInstance().Expansionlevel);
                if (((ResourceRoomInfo)m_baseRoomData).unlocklevel <= HUDdisplay.g_icurrentLevel)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((TrainingRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 1 limit check; true keeps the item enabled with the hint off.
                    if (scrollItem.checkMaxLimitReached(((TrainingRoomInfo)m_baseRoomData).code, 1))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((TrainingRoomInfo)m_baseRoomData).code, 1);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                    }
                    else
                    {
                        // Hint shown only when checkForEntityLockStatus returns false.
                        if (!scrollItem.checkForEntityLockStatus(((TrainingRoomInfo)m_baseRoomData).code, 1))
                        {
                            scrollItem.enableUnlocksinNextexpansion(true, ((TrainingRoomInfo)m_baseRoomData).code, 1);
                        }
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }

                    }
                    // Costs drawn once the level gate passes, for both limit outcomes.
                    displayCost(scrollItem, ((TrainingRoomInfo)m_baseRoomData).code);
                    scrollItem.m_ptrImage.spriteName = ((TrainingRoomInfo)m_baseRoomData).code;
                }
                else
                {
                    scrollItem.enableUnlocksinNextexpansion(false, ((TrainingRoomInfo)m_baseRoomData).code, 1);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, ((ResourceRoomInfo)m_baseRoomData).unlocklevel);
                }

                SetUnlocklevelsforScrollItems(((TrainingRoomInfo)m_baseRoomData).code, ((ResourceRoomInfo)m_baseRoomData).unlocklevel);
            }
            else
            {
                // Level-based training rooms: tier for the current player level.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((TrainingRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                int unlock = tempExp.unlockAtLevel;

                // Same gate as the other level-based branches: player level at or above
                // unlockAtLevel.
                if (HUDdisplay.g_icurrentLevel >= unlock)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((TrainingRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 0 limit check; only the true side goes through displayCost.
                    if (scrollItem.checkMaxLimitReached(((TrainingRoomInfo)m_baseRoomData).code, 0))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((TrainingRoomInfo)m_baseRoomData).code, 0);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                        displayCost(scrollItem, ((TrainingRoomInfo)m_baseRoomData).code);
                    }
                    else
                    {
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                            // Training rooms are the only ones that also pass the cost to
                            // ParseResourceText when some resource cost is nonzero. The other
                            // branches leave the resource text as it was on this path.
                            scrollItem.ParseResourceText(roomcost);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }
                        // checkForLimitCompletion false re-locks at nextUnlockLevel and records
                        // it.
                        if(!scrollItem.checkForLimitCompletion(((TrainingRoomInfo)m_baseRoomData).code,0))
                        {
                            scrollItem.enableUnlocksinNextexpansion(false, ((TrainingRoomInfo)m_baseRoomData).code, 0);
                            scrollItem.m_ptrGameObjenable.SetActive(false);
                            scrollItem.m_ptrGameObjdisable.SetActive(true);
                            DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                            SetUnlocklevelsforScrollItems(((TrainingRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                        }
                    }
                    scrollItem.m_ptrImage.spriteName = ((TrainingRoomInfo)m_baseRoomData).code;
                }

                else
                {
                    // Locked by tier: text and stored level both use unlockAtLevel.
                    scrollItem.enableUnlocksinNextexpansion(false, ((TrainingRoomInfo)m_baseRoomData).code, 0);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, unlock);
                    SetUnlocklevelsforScrollItems(((TrainingRoomInfo)m_baseRoomData).code, unlock);
                }
            }
        }
        else if (m_baseRoomData.GetType() == typeof(ExamsRoomInfo))
        {
            // Exams rooms: requires-rooms hidden. The level-based path adds holodeck gating on top
            // of the usual tier and limit checks.
            scrollItem.m_ptrRequiresRooms.gameObject.SetActive(false);
             RoomExpansion tempExp = null;
            if (((ExamsRoomInfo)m_baseRoomData).isExpansionBasedLimit)
            {
                 // Expansion-based exams rooms follow the same pattern as crew rooms, with no
                 // holodeck handling.
                 tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((ExamsRoomInfo)m_baseRoomData).code, MapExpansions.GetSharedInstance().Expansionlevel);
                if (((ExamsRoomInfo)m_baseRoomData).unlocklevel <= HUDdisplay.g_icurrentLevel)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ExamsRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 1 limit check; true keeps the item enabled with the hint off.
                    if (scrollItem.checkMaxLimitReached(((ExamsRoomInfo)m_baseRoomData).code, 1))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 1);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                    }
                    else
                    {
                        // Hint shown only when checkForEntityLockStatus returns false.
                        if (!scrollItem.checkForEntityLockStatus(((ExamsRoomInfo)m_baseRoomData).code, 1))
                        {
                            scrollItem.enableUnlocksinNextexpansion(true, ((ExamsRoomInfo)m_baseRoomData).code, 1);
                        }
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }
                      
                    }
                    // Costs drawn once the level gate passes, for both limit outcomes.
                    displayCost(scrollItem, ((ExamsRoomInfo)m_baseRoomData).code);
                    scrollItem.m_ptrImage.spriteName = ((ExamsRoomInfo)m_baseRoomData).code;
                }
                else
                {
                    scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 1);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, ((ExamsRoomInfo)m_baseRoomData).unlocklevel);
                }

                // Base unlocklevel recorded whether the item is locked or not.
                SetUnlocklevelsforScrollItems(((ExamsRoomInfo)m_baseRoomData).code, ((ExamsRoomInfo)m_baseRoomData).unlocklevel);
            }
            else
            {
                // Level-based exams rooms: tier for the current player level. Passing the tier
                // gate leads into one of two holodeck modes chosen by
                // m_sUnlockHolodeckOnlyWithDilithium.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((ExamsRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                int unlock = tempExp.unlockAtLevel;
                if (HUDdisplay.g_icurrentLevel >= unlock)
                {
                        // Any value other than "1": the item opens when the tier has
                        // maxObjectsCount 0, when the holodeck is already unlocked, or when
                        // CheckLike returns true. Otherwise the combined prompt below is shown.
                        if (!UIController.GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals("1")) 
                        {
                            if ((tempExp.maxObjectsCount == 0) || (UIController.GetSharedInstance().isHolodeckUnlock || ST_FB.getInstance().CheckLike()))
                            {
                                RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ExamsRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                                // Static flag written false on the open paths and true on both
                                // prompt paths, so after a refresh it holds the value from the
                                // last exams item processed.
                                RoomScreenInfo.g_bisdisplayLike = false;
                                if (scrollItem.checkMaxLimitReached(((ExamsRoomInfo)m_baseRoomData).code, 0))
                                {
                                    scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 0);
                                    scrollItem.m_ptrGameObjenable.SetActive(true);
                                    // Re-enables the enable object's UISprite, which the
                                    // dilithium-only locked path turns off; without this the item
                                    // would stay without that sprite once opened.
                                    scrollItem.m_ptrGameObjenable.GetComponent<UISprite>().enabled = true;
                                    scrollItem.m_ptrGameObjdisable.SetActive(false);
                                    displayCost(scrollItem, ((ExamsRoomInfo)m_baseRoomData).code);
                                    // Every refresh that reaches this point with the flag set logs
                                    // the dilithium unlock event and writes the status to
                                    // SessionManager again.
                                    if(UIController.GetSharedInstance().isHolodeckUnlock)
                                    {
                                        Hashtable dict = new Hashtable();
                                        dict.Add("Crrent_Level", HUDdisplay.g_icurrentLevel);
                                        dict.Add("UserName", DownloadContentManager.getInstance().getSKUserID());
                                        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Holodeck_Unlock_With_Dilithium", dict);
                                        UIController.GetSharedInstance().isHolodeckUnlock = true;
                                        SessionManager.SharedInstance().SetHolodeckunlockStatus(true);
                                    }

                                    // When CheckLike is true, the flag is raised and persisted
                                    // here. A refresh that arrives while both conditions hold logs
                                    // both events.
                                    if(ST_FB.getInstance().CheckLike())
                                    {
                                        Hashtable dict = new Hashtable();
                                        dict.Add("Crrent_Level", HUDdisplay.g_icurrentLevel);
                                        dict.Add("UserName", DownloadContentManager.getInstance().getSKUserID());
                                        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Holodeck_Unlock_With_FBLike", dict);
                                        UIController.GetSharedInstance().isHolodeckUnlock = true;
                                        SessionManager.SharedInstance().SetHolodeckunlockStatus(true);
                                    }
                                }
                                else
                                {
                                    // Same dilithium visibility rule as the other branches.
                                    if (!CheckResourcesZero(roomcost))
                                    {
                                        scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                                        scrollItem.disableResourceText(false);
                                    }
                                    // checkForLimitCompletion false re-locks at nextUnlockLevel
                                    // and records it.
                                    if (!scrollItem.checkForLimitCompletion(((ExamsRoomInfo)m_baseRoomData).code, 0))
                                    {
                                        scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 0);
                                        scrollItem.m_ptrGameObjenable.SetActive(false);
                                        scrollItem.m_ptrGameObjdisable.SetActive(true);
                                        DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                                        SetUnlocklevelsforScrollItems(((ExamsRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                                    }
                                }
                                // Sprite set on both open sub-branches; the prompt path below
                                // leaves it as it was.
                                scrollItem.m_ptrImage.spriteName = ((ExamsRoomInfo)m_baseRoomData).code;
                            }

                            else
                            {
                                // Locked prompt: lbl_locked under the disable object is cleared,
                                // and the disable label is repositioned to show a two-line text
                                // ending with the cost, for example a cost of 50 gives "...OR
                                // UNLOCK WITH 50 DILITHIUM". No unlock level is recorded on this
                                // path.
                                int i_dilithiumCost = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost();
                                scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 0);
                                scrollItem.m_ptrGameObjenable.SetActive(false);
                                scrollItem.m_ptrGameObjdisable.SetActive(true);
                                scrollItem.m_ptrGameObjdisable.transform.FindChild("lbl_locked").GetComponent<UILabel>().text = string.Empty;

                                RoomScreenInfo.g_bisdisplayLike = true;

                                string LockHolodeck = "'LIKE' TREXELS FACEBOOK PAGE\nOR UNLOCK WITH " + i_dilithiumCost + " DILITHIUM";
                                DisplayHolodeckLevelrequired(scrollItem, LockHolodeck);
                            }
                        }
                        else if (UIController.GetSharedInstance().m_sUnlockHolodeckOnlyWithDilithium.Equals("1"))
                        {
                            if (tempExp.maxObjectsCount == 0 || UIController.GetSharedInstance().isHolodeckUnlock)
                            {
                                RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ExamsRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                                RoomScreenInfo.g_bisdisplayLike = false;
                                if (scrollItem.checkMaxLimitReached(((ExamsRoomInfo)m_baseRoomData).code, 0))
                                {
                                    scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 0);
                                    scrollItem.m_ptrGameObjenable.SetActive(true);
                                    scrollItem.m_ptrGameObjenable.GetComponent<UISprite>().enabled = true;
                                    scrollItem.m_ptrGameObjdisable.SetActive(false);
                                    displayCost(scrollItem, ((ExamsRoomInfo)m_baseRoomData).code);
                                    // isHolodeckUnlock is already true on this path, so only the
                                    // session status and the analytics event are written.
                                    if(UIController.GetSharedInstance().isHolodeckUnlock)
                                    {
                                        SessionManager.SharedInstance().SetHolodeckunlockStatus(true);
                                        Hashtable dict = new Hashtable();
                                        dict.Add("Crrent_Level", HUDdisplay.g_icurrentLevel);
                                        dict.Add("UserName", DownloadContentManager.getInstance().getSKUserID());
                                        Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Holodeck_Unlock_With_Dilithium", dict);
                                    }
                                }
                                else
                                {
                                    // Same dilithium visibility rule as the other branches.
                                    if (!CheckResourcesZero(roomcost))
                                    {
                                        scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                                        scrollItem.disableResourceText(false);
                                    }
                                    // checkForLimitCompletion false re-locks at nextUnlockLevel
                                    // and records it.
                                    if (!scrollItem.checkForLimitCompletion(((ExamsRoomInfo)m_baseRoomData).code, 0))
                                    {
                                        scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 0);
                                        scrollItem.m_ptrGameObjenable.SetActive(false);
                                        scrollItem.m_ptrGameObjdisable.SetActive(true);
                                        DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                                        SetUnlocklevelsforScrollItems(((ExamsRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                                    }
                                }
                                scrollItem.m_ptrImage.spriteName = ((ExamsRoomInfo)m_baseRoomData).code;
                            }

                            else
                            {
                                // Priced lock: the item shows only the holodeck dilithium price,
                                // built the same way as in displayCost. Both the enable and
                                // disable objects are active, with the enable sprite, the
                                // lbl_level label and lbl_locked text suppressed, and
                                // alphaChanged(false) applied. No unlock level is recorded here.
                                scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                                RoomScreenInfo.g_bisdisplayLike = true;
                                RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ExamsRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                                roomcost.cost = Cost.zero;
                                roomcost.cost.badges = RoomCostHelper.GetSharedInstance().GetHolodeckUnlockCost();
                                displayHudCostDetails(roomcost, scrollItem);

                                scrollItem.m_ptrGameObjdisable.SetActive(true);
                                scrollItem.m_ptrGameObjdisable.transform.FindChild("lbl_locked").GetComponent<UILabel>().text = string.Empty;
                                scrollItem.m_ptrGameObjdisable.transform.FindChild("lbl_level").GetComponent<UILabel>().enabled = false;
                                scrollItem.m_ptrGameObjenable.SetActive(true);
                                scrollItem.m_ptrGameObjenable.GetComponent<UISprite>().enabled = false;
                                scrollItem.alphaChanged(false);
                            }
                        }
                  }
                else
                {
                    // Below the tier gate: locked with unlockAtLevel, which is also recorded. This
                    // happens before any holodeck check is reached.
                    scrollItem.enableUnlocksinNextexpansion(false, ((ExamsRoomInfo)m_baseRoomData).code, 0);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, unlock);
                    SetUnlocklevelsforScrollItems(((ExamsRoomInfo)m_baseRoomData).code, unlock);
                }

                // Runs after every level-based exams outcome. If at least one "o1925" room is
                // already counted on the map, the item gets alphaChanged(true) and requires-rooms
                // is hidden, which overrides the alphaChanged(false) of the priced lock.
                if (((ExamsRoomInfo)m_baseRoomData).code == "o1925" && Map.m_pszRoomcount.Contains(((ExamsRoomInfo)m_baseRoomData).code))
                {
                    int i_value = (int)Map.m_pszRoomcount[((ExamsRoomInfo)m_baseRoomData).code];
                    if (i_value >= 1)
                    {
                        scrollItem.alphaChanged(true);
                        scrollItem.m_ptrRequiresRooms.gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (m_baseRoomData.GetType() == typeof(BoostRoomInfo))
        {
            // Boost rooms: requires-rooms hidden; the structure matches the crew branch.
            scrollItem.m_ptrRequiresRooms.gameObject.SetActive(false);
            RoomExpansion tempExp = null;
            if (((BoostRoomInfo)m_baseRoomData).isExpansionBasedLimit)
            {
                // Tier looked up by map expansion level for expansion-based boost rooms.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((BoostRoomInfo)m_baseRoomData).code, MapExpansions.GetSharedInstance().Expansionlevel);
                if (((BoostRoomInfo)m_baseRoomData).unlocklevel <= HUDdisplay.g_icurrentLevel)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((BoostRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 1 limit check; true keeps the item enabled with the hint off.
                    if (scrollItem.checkMaxLimitReached(((BoostRoomInfo)m_baseRoomData).code, 1))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((BoostRoomInfo)m_baseRoomData).code, 1);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                    }
                    else
                    {
                        // Hint shown only when checkForEntityLockStatus returns false.
                        if (!scrollItem.checkForEntityLockStatus(((BoostRoomInfo)m_baseRoomData).code, 1))
                        {
                            scrollItem.enableUnlocksinNextexpansion(true, ((BoostRoomInfo)m_baseRoomData).code, 1);
                        }
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }

                    }
                    // Costs drawn once the level gate passes, for both limit outcomes.
                    displayCost(scrollItem, ((BoostRoomInfo)m_baseRoomData).code);
                    scrollItem.m_ptrImage.spriteName = ((BoostRoomInfo)m_baseRoomData).code;
                }
                else
                {
                    scrollItem.enableUnlocksinNextexpansion(false, ((BoostRoomInfo)m_baseRoomData).code, 1);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, ((BoostRoomInfo)m_baseRoomData).unlocklevel);
                }
                // Base unlocklevel recorded whether the item is locked or not.
                SetUnlocklevelsforScrollItems(((BoostRoomInfo)m_baseRoomData).code, ((BoostRoomInfo)m_baseRoomData).unlocklevel);
            }
            else
            {
                // Level-based boost rooms: tier for the current player level.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((BoostRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                int unlock = tempExp.unlockAtLevel;

                if (HUDdisplay.g_icurrentLevel >= unlock)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((BoostRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 0 limit check; only the true side calls displayCost.
                    if (scrollItem.checkMaxLimitReached(((BoostRoomInfo)m_baseRoomData).code, 0))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((BoostRoomInfo)m_baseRoomData).code, 0);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                        displayCost(scrollItem, ((BoostRoomInfo)m_baseRoomData).code);
                    }
                    else
                    {
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }
                        // checkForLimitCompletion false re-locks at nextUnlockLevel and records
                        // it.
                        if (!scrollItem.checkForLimitCompletion(((BoostRoomInfo)m_baseRoomData).code, 0))
                        {
                            scrollItem.enableUnlocksinNextexpansion(false, ((BoostRoomInfo)m_baseRoomData).code, 0);
                            scrollItem.m_ptrGameObjenable.SetActive(false);
                            scrollItem.m_ptrGameObjdisable.SetActive(true);
                            DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                            SetUnlocklevelsforScrollItems(((BoostRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                        }
                    }

                    scrollItem.m_ptrImage.spriteName = ((BoostRoomInfo)m_baseRoomData).code;

                }
                else
                {
                    // Locked by tier: text and stored level both use unlockAtLevel.
                    scrollItem.enableUnlocksinNextexpansion(false, ((BoostRoomInfo)m_baseRoomData).code, 0);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, unlock);
                    SetUnlocklevelsforScrollItems(((BoostRoomInfo)m_baseRoomData).code, unlock);
                }
            }

        }
        else if (m_baseRoomData.GetType() == typeof(TraitRoomInfo))
        {
            // Trait rooms: requires-rooms hidden, then the usual split on isExpansionBasedLimit.
            RoomExpansion tempExp = null;
            scrollItem.m_ptrRequiresRooms.gameObject.SetActive(false);
            if (((TraitRoomInfo)m_baseRoomData).isExpansionBasedLimit)
            {
               // Tier looked up by map expansion level for expansion-based trait rooms.
               tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((TraitRoomInfo)m_baseRoomData).code, MapExpansions.GetSharedInstance().Expansionlevel);
                if (((TraitRoomInfo)m_baseRoomData).unlocklevel <= HUDdisplay.g_icurrentLevel)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((TraitRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 1 limit check; true keeps the item enabled with the hint off.
                    if (scrollItem.checkMaxLimitReached(((TraitRoomInfo)m_baseRoomData).code, 1))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((TraitRoomInfo)m_baseRoomData).code, 1);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                    }
                    else
                    {
                        // Unlike the other types, trait rooms turn the next-expansion hint on
                        // without consulting checkForEntityLockStatus.
                        scrollItem.enableUnlocksinNextexpansion(true, ((TraitRoomInfo)m_baseRoomData).code, 1);
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }
                       
                    }
                    // Costs drawn once the level gate passes, for both limit outcomes.
                    displayCost(scrollItem, ((TraitRoomInfo)m_baseRoomData).code);
                    scrollItem.m_ptrImage.spriteName = ((TraitRoomInfo)m_baseRoomData).code;
                }
                else
                {
                    scrollItem.enableUnlocksinNextexpansion(false, ((TraitRoomInfo)m_baseRoomData).code, 1);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, ((TraitRoomInfo)m_baseRoomData).unlocklevel);
                }
                // Base unlocklevel recorded whether the item is locked or not.
                SetUnlocklevelsforScrollItems(((TraitRoomInfo)m_baseRoomData).code, ((TraitRoomInfo)m_baseRoomData).unlocklevel);
            }
            else
            {
                // Level-based trait rooms: tier for the current player level.
                tempExp = RoomCostHelper.GetSharedInstance().GetCurrentRoomExpansion(((TraitRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                int unlock = tempExp.unlockAtLevel;
                if (HUDdisplay.g_icurrentLevel >= unlock)
                {
                    RoomCost roomcost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((TraitRoomInfo)m_baseRoomData).code, HUDdisplay.g_icurrentLevel);
                    // Index 0 limit check; only the true side calls displayCost.
                    if (scrollItem.checkMaxLimitReached(((TraitRoomInfo)m_baseRoomData).code, 0))
                    {
                        scrollItem.enableUnlocksinNextexpansion(false, ((TraitRoomInfo)m_baseRoomData).code, 0);
                        scrollItem.m_ptrGameObjenable.SetActive(true);
                        scrollItem.m_ptrGameObjdisable.SetActive(false);
                        displayCost(scrollItem, ((TraitRoomInfo)m_baseRoomData).code);
                    }
                    else
                    {
                        if (!CheckResourcesZero(roomcost))
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(false);
                        }
                        else
                        {
                            scrollItem.m_ptrdilithiumCost.gameObject.SetActive(true);
                            scrollItem.disableResourceText(false);
                        }
                        // checkForLimitCompletion false re-locks at nextUnlockLevel and records
                        // it.
                        if (!scrollItem.checkForLimitCompletion(((TraitRoomInfo)m_baseRoomData).code, 0))
                        {
                            scrollItem.enableUnlocksinNextexpansion(false, ((TraitRoomInfo)m_baseRoomData).code, 0);
                            scrollItem.m_ptrGameObjenable.SetActive(false);
                            scrollItem.m_ptrGameObjdisable.SetActive(true);
                            DisplayLevelrequired(scrollItem, tempExp.nextUnlockLevel);
                            SetUnlocklevelsforScrollItems(((TraitRoomInfo)m_baseRoomData).code, tempExp.nextUnlockLevel);
                        }
                    }
                    scrollItem.m_ptrImage.spriteName = ((TraitRoomInfo)m_baseRoomData).code;
                }
                else
                {
                    // Locked by tier: text and stored level both use unlockAtLevel.
                    scrollItem.enableUnlocksinNextexpansion(false, ((TraitRoomInfo)m_baseRoomData).code, 0);
                    scrollItem.m_ptrGameObjenable.SetActive(false);
                    scrollItem.m_ptrGameObjdisable.SetActive(true);
                    DisplayLevelrequired(scrollItem, unlock);
                    SetUnlocklevelsforScrollItems(((TraitRoomInfo)m_baseRoomData).code, unlock);
                }
            }

        }
    }

    /// <summary>
    /// Must be called when the instance is no longer needed, because the constructor subscribed it
    /// and nothing else here unsubscribes.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }

    /// <summary>
    /// Badges are ignored: a cost of 0 command, 0 power, 0 research and 30 badges returns true,
    /// while 10 command with everything else zero returns false. The result decides whether the
    /// dilithium cost object is shown.
    /// </summary>
    private bool CheckResourcesZero(RoomCost roomcost)
    {
        if ((roomcost.cost.command == 0) && (roomcost.cost.power == 0) && (roomcost.cost.research == 0))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets dilithium versus resource visibility from the cost, then fills four labels in a fixed
    /// order: command, research, power and dilithium. Each figure is compared with the player's
    /// matching HUD stock; a cost above the stock blinks, and otherwise the number is written, or
    /// the label is blanked when the cost is zero.
    /// </summary>
    public void displayHudCostDetails(RoomCost _roomCost, ScrollItem scrollItem)
    {
        UILabel ptrlabelCommandNo    = scrollItem.m_ptrUIlabelCommandNo;
        UILabel ptrlabelResearchNo   = scrollItem.m_ptrUIlabelResearchNo;
        UILabel ptrlabelPowerNo      = scrollItem.m_ptrUIlabelPowerNo;
        UILabel ptrDilithiumLabel    = scrollItem.m_ptrDilithiumLabel;
        UnityEngine.GameObject dilithiumCost = scrollItem.m_ptrdilithiumCost;
        
        // Any nonzero resource cost hides the dilithium object and calls
        // disableResourceText(true). All three zero shows dilithium and calls
        // disableResourceText(false).
        if (!CheckResourcesZero(_roomCost))
        {
            dilithiumCost.gameObject.SetActive(false);
            scrollItem.disableResourceText(true);
        } 
        
        else 
        {
            dilithiumCost.gameObject.SetActive(true);
            scrollItem.disableResourceText(false);
        }
        
        Cost cost = _roomCost.cost;

        // Each value is turned into text here and parsed back below for comparison; the round trip
        // gives back the same integer.
        string s_renderCommandCost = cost.command.ToString();
        string s_renderResearchCost = cost.research.ToString();
        string s_renderPowerCost = cost.power.ToString();
        string s_renderCash = cost.badges.ToString();

        // TextBlink is one shared instance, re-parented to each label in turn. The branch that
        // does not blink detaches it again, so it stays attached only to labels that blink.
        TextBlink.getSharedInstance().setParentObject(ptrlabelCommandNo.transform);
        // For example, a command cost of 200 with 150 command in the HUD blinks "200"; with 250 in
        // the HUD the label simply reads "200".
        if (HUDdisplay.g_iCommand < Int32.Parse(s_renderCommandCost))
        {
            UnityEngine.Vector3 ptrPos = ptrlabelCommandNo.transform.position;
            TextBlink.getSharedInstance().playBlinkAnimationForRoomStore(s_renderCommandCost, ptrlabelCommandNo);
        }
        else
        {
            TextBlink.getSharedInstance().removeParentObject();
            // A zero cost leaves the label empty instead of showing "0", so only the costs that
            // apply are visible.
            if (Int32.Parse(s_renderCommandCost) == 0)
            {
                ptrlabelCommandNo.text = string.Empty;
            }

            else
            {
                ptrlabelCommandNo.text = s_renderCommandCost;
            }
        }

        // Same pattern for research against the HUD research stock.
        TextBlink.getSharedInstance().setParentObject(ptrlabelResearchNo.transform);
        if (HUDdisplay.g_iResearch < Int32.Parse(s_renderResearchCost))
        {
            UnityEngine.Vector3 ptrPos = ptrlabelResearchNo.transform.position;
            TextBlink.getSharedInstance().playBlinkAnimationForRoomStore(s_renderResearchCost, ptrlabelResearchNo);
        }
        else
        {
            TextBlink.getSharedInstance().removeParentObject();
            if (Int32.Parse(s_renderResearchCost) == 0)
            {
                ptrlabelResearchNo.text = string.Empty;
            }

            else
            {
                ptrlabelResearchNo.text = s_renderResearchCost;
            }
        }

        // Same pattern for power against the HUD power stock.
        TextBlink.getSharedInstance().setParentObject(ptrlabelPowerNo.transform);
        if (HUDdisplay.g_iPower < Int32.Parse(s_renderPowerCost))
        {

            UnityEngine.Vector3 ptrPos = ptrlabelResearchNo.transform.position;
            TextBlink.getSharedInstance().playBlinkAnimationForRoomStore(s_renderPowerCost, ptrlabelPowerNo);
        }
        else
        {
            TextBlink.getSharedInstance().removeParentObject();
            if (Int32.Parse(s_renderPowerCost) == 0)
            {
                ptrlabelPowerNo.text = string.Empty;
            }

            else
            {
                ptrlabelPowerNo.text = s_renderPowerCost;
            }
        }

        // Dilithium uses the badges figure and compares it with the HUD dilithium stock. For the
        // holodeck price this is the only nonzero figure, so it is the only label that can blink.
        TextBlink.getSharedInstance().setParentObject(ptrDilithiumLabel.transform);
        if (HUDdisplay.g_iDilithium < Int32.Parse(s_renderCash))
        {
            TextBlink.getSharedInstance().playBlinkAnimationForRoomStore(s_renderCash, ptrDilithiumLabel);
        }
        else
        {
            TextBlink.getSharedInstance().removeParentObject();
            if (Int32.Parse(s_renderCash) == 0)
            {
                ptrDilithiumLabel.text = string.Empty;
            }

            else
            {
                ptrDilithiumLabel.text = s_renderCash;
            }
        }
    }
}
