/*
 * Looks up per-room and officer-training cost data held in UIController's shared lists, keyed by a
 * code string, and turns boost times into dilithium counts. Room lookups scan m_pszBaseRooms,
 * match each entry by its exact runtime type and code, then pick the entry whose level threshold
 * is the highest one not above the level asked for. Results are cached in instance fields
 * (roomCost, requiredExpansion, trainCost, roomName), and some of those are handed back again when
 * a later search finds no match. The cost getters route the tier lookup through the lazily created
 * shared instance, so each lookup overwrites its level-selection fields.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// Not a MonoBehaviour; callers reach it through GetSharedInstance, though the public constructor
/// also allows separate instances with their own cached fields.
/// </summary>
public class RoomCostHelper
{
    /// <summary>
    /// Last cost entry chosen by GetBaseRoomCost; returned unchanged when a later call finds no
    /// room with the requested code.
    /// </summary>
    private RoomCost roomCost;
    /// <summary>
    /// Last expansion chosen by GetCurrentRoomExpansion, likewise returned when no room matches.
    /// </summary>
    private RoomExpansion requiredExpansion;
    private RoomExpansion requiredNextExpansion;
    /// <summary>
    /// Created by GetSharedInstance on first use and kept for the rest of the run.
    /// </summary>
    private static RoomCostHelper m_ptrICostHelper ;
    /// <summary>
    /// Index of the last cost entry picked; GetTrainingInfoCost and GetBaseRoomCost both reset and
    /// overwrite it, so it only describes the most recent of those calls, and -1 means nothing was
    /// picked.
    /// </summary>
    private int currentSelectedLevelIndex = -1;
    /// <summary>
    /// Level threshold of that entry; 0 before a pick, and the searches only accept thresholds
    /// strictly above it.
    /// </summary>
    private int currentSelectedLevel;
    /// <summary>
    /// Index of the expansion picked by GetCurrentRoomExpansion, -1 before a pick.
    /// </summary>
    private int currentSelectedLevelIndexExpansion = -1;
    private int currentSelectedNextLevelIndexExpansion = -1;
    /// <summary>
    /// unlockAtLevel of the expansion picked last; reset to 0 at the start of each expansion
    /// search.
    /// </summary>
    private int currentSelectedExpansion;
    private int currentSelectedNextExpansion;
    /// <summary>
    /// Per-type divisors for GetRequiredDilithium, stored as text and parsed with int.Parse on
    /// every call; they start null, and int.Parse throws on null or non-integer text, so each one
    /// that is read must already hold integer text.
    /// </summary>
    public static string g_SboostMinperDC_Exploration;
    public static string g_SboostMinperDC_InjuredOfficer;
    public static string g_SboostMinperDC_Mission;
    public static string g_SboostMinperDC_Repair;
    public static string g_SboostMinperDC_Upgrade;
    public static string g_SboostMinperDC_Build;
    public static string g_SboostMinperDC_SickCrew;
    public static string g_SboostMinperDC_Story;
    public static string g_SboostMinperDC_OfficerTraining;
    /// <summary>
    /// Read only by GetHolodeckUnlockCost, which substitutes 2 for a parsed value of zero or less.
    /// </summary>
    public static string g_SboostMinperDC_HolodeckUnlockCost;
    /// <summary>
    /// Written by the cost getters just before they return, so it holds the most recent result of
    /// its kind.
    /// </summary>
    private Cost upgradeCost;
    private Cost repairCost;
    /// <summary>
    /// Last result of GetTrainingInfoCost; unlike the room caches it is never returned on a failed
    /// search, which yields null instead.
    /// </summary>
    private OfficerTrainingCost trainCost;
    /// <summary>
    /// Last label found by GetRoomNamefromCode; it is also what that method returns when no return
    /// fires inside its loop.
    /// </summary>
    private string roomName;
    
    public RoomCostHelper()
    {
       
    }
    
    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static RoomCostHelper GetSharedInstance()
    {
        if (m_ptrICostHelper == null)
        {
            m_ptrICostHelper = new RoomCostHelper();
        }
        return m_ptrICostHelper;
    }
    
    /// <summary>
    /// Resolves the room's cost tier for the level HUDdisplay reports, through the shared instance
    /// rather than this one, then takes the UpgradeC entry at upgradelevel. Example: if the tier's
    /// UpgradeC has three entries, upgradelevel 0 to 2 are valid and any other value makes the
    /// indexer throw.
    /// </summary>
    public Cost GetCurrentUpgradeCost(string code,int upgradelevel) {
        RoomCost baseCost = GetSharedInstance().GetBaseRoomCost(code, HUDdisplay.GetCurrentLevel());
        // upgradeCost is cached on this instance, while the tier lookup above updated the shared
        // instance's selection fields.
        upgradeCost = baseCost.UpgradeC[upgradelevel];
        return upgradeCost;
    }
    
    /// <summary>
    /// Uses the same tier lookup as GetCurrentUpgradeCost but reads the first UpgradeRc entry of
    /// that tier.
    /// </summary>
    public Cost GetCurrentRepairCost(string code,int upgradelevel) {
        RoomCost baseCost = GetSharedInstance().GetBaseRoomCost(code, HUDdisplay.GetCurrentLevel());
        // repairCost caches the entry on this instance, the same way upgradeCost does for
        // upgrades.
        repairCost = baseCost.UpgradeRc[0];
        return repairCost;
    }
    
    
    /// <summary>
    /// Converts a duration into a dilithium count: the type selects a divisor string, the divisor
    /// is multiplied by 1000, and the quotient is rounded up. Example: divisor 5 and time 12000
    /// give 12000 / 5000 = 2 with remainder 2000, so the result is 3; time 10000 gives exactly 2.
    /// </summary>
    public int GetRequiredDilithium(int time,Const.k_Dilithium_Type type)
    {
        int perDilithium=0 ; 
        switch (type)
        {
            case Const.k_Dilithium_Type.kExploration:
                perDilithium = int.Parse(g_SboostMinperDC_Exploration) ;
                break;
            case Const.k_Dilithium_Type.kInjuredOfficer:
                perDilithium = int.Parse(g_SboostMinperDC_InjuredOfficer);
                break;
            case Const.k_Dilithium_Type.kMission:
                perDilithium = int.Parse(g_SboostMinperDC_Mission);
                break;
            case Const.k_Dilithium_Type.kRepair:
                perDilithium = int.Parse(g_SboostMinperDC_Repair);
                break;
            case Const.k_Dilithium_Type.kUpgrade:
                perDilithium = int.Parse(g_SboostMinperDC_Upgrade);
                break;
            case Const.k_Dilithium_Type.kBuild:
                perDilithium = int.Parse(g_SboostMinperDC_Build);
                break;
            case Const.k_Dilithium_Type.kSickCrew:
                perDilithium = int.Parse(g_SboostMinperDC_SickCrew);
                break;
            case Const.k_Dilithium_Type.kStory:
                perDilithium = int.Parse(g_SboostMinperDC_Story);
                break;
            case Const.k_Dilithium_Type.kOfficerTraining:
                perDilithium = int.Parse(g_SboostMinperDC_OfficerTraining);
                break;
             
            default:
                break;
        }
        
        // Integer division truncates, and the remainder check below turns that into a ceiling;
        // time 0 gives 0 with no remainder.
        int dilithium = time/(perDilithium*1000);
        // Convert.ToBoolean on an int is true for any nonzero value, so flag marks a partial block
        // of time.
        bool flag = Convert.ToBoolean(time%(perDilithium*1000));
        
        // Any leftover time shorter than one full block still costs one more dilithium.
        if (flag) {
            dilithium++;
        }
        return dilithium;
   }


    /// <summary>
    /// Finds the officer training entry whose code matches, then picks from its Costlist the entry
    /// with the highest level_id that does not exceed currentLevel. Example: level_ids 1, 5 and 10
    /// with currentLevel 7 give the entry for 5. Returns null only when no training entry has the
    /// code.
    /// </summary>
    public OfficerTrainingCost GetTrainingInfoCost(string code, int currentLevel)
    {
        for(int i=0 ; i < UIController.GetSharedInstance().m_pszOfficerTrainingInfos.Count ; i++  ){
            if(UIController.GetSharedInstance().m_pszOfficerTrainingInfos[i].code.Equals(code)){
            
                // Resetting the selection here keeps a previous lookup's index from being reused
                // for this training entry.
                OfficerTrainingInfo trainInfo = UIController.GetSharedInstance().m_pszOfficerTrainingInfos[i] ;
                currentSelectedLevel = 0;
                currentSelectedLevelIndex = -1;
                // Only level_ids above zero can win, since the running best starts at 0 and the
                // test is strict; among equal level_ids the first in the list is kept. If no entry
                // qualifies, the index stays -1 and the indexer below throws.
                for (int j = 0; j < trainInfo.Costlist.Count; j++)
                {
                    if (trainInfo.Costlist[j].level_id <= currentLevel && trainInfo.Costlist[j].level_id > currentSelectedLevel)
                    {
                        currentSelectedLevel = trainInfo.Costlist[j].level_id;
                        currentSelectedLevelIndex = j;
                    }
                }
                trainCost = trainInfo.Costlist[currentSelectedLevelIndex];
                return trainCost;
                
            }
        }      
        
        // No training entry had the code; trainCost keeps its previous value.
        return null;
    }
    
    /// <summary>
    /// Returns the label of the first room whose exact runtime type is one of the six handled info
    /// classes and whose code matches; subclasses of those classes are passed over because the test
    /// uses GetType() equality rather than is.
    /// </summary>
    public string GetRoomNamefromCode(string code)
    {
        List<BaseRoom> roomInfos = UIController.GetSharedInstance().m_pszBaseRooms;
        for (int i = 0; i < roomInfos.Count; i++)
        {
            if (roomInfos[i].GetType() == typeof(ResourceRoomInfo))
            {
                // string.Equals(string) compares ordinally, so code matching is exact and
                // case-sensitive.
                if (((ResourceRoomInfo)roomInfos[i]).code.Equals(code))
                {
                    roomName =  ((ResourceRoomInfo)roomInfos[i]).label;
                    return roomName;
                }
            }
         
            else if (roomInfos[i].GetType() == typeof(CrewRoomInfo))
            {
                if (((CrewRoomInfo)roomInfos[i]).code.Equals(code))
                {
                    roomName =  ((CrewRoomInfo)roomInfos[i]).label;
                    return roomName;
                }
            }
       
            else if (roomInfos[i].GetType() == typeof(TrainingRoomInfo))
            {
                if (((TrainingRoomInfo)roomInfos[i]).code.Equals(code))
                {
                    roomName =  ((TrainingRoomInfo)roomInfos[i]).label;
                    return roomName;
                }
            }
       
            else if (roomInfos[i].GetType() == typeof(ExamsRoomInfo))
            {
                if (((ExamsRoomInfo)roomInfos[i]).code.Equals(code))
                {
                    roomName =  ((ExamsRoomInfo)roomInfos[i]).label;
                }
            }
       
            else if (roomInfos[i].GetType() == typeof(BoostRoomInfo))
            {
                if (((BoostRoomInfo)roomInfos[i]).code.Equals(code))
                {
                    roomName =  ((BoostRoomInfo)roomInfos[i]).label;
                    return roomName;
                }
            }
           
            else if (roomInfos[i].GetType() == typeof(TraitRoomInfo))
            {
                if (((TraitRoomInfo)roomInfos[i]).code.Equals(code))
                {
                    roomName =  ((TraitRoomInfo)roomInfos[i]).label;
                    return roomName;
                }
            }
        }
        
        // Reached when no return fired; the result is whatever roomName holds at this point, null
        // if no label was ever stored.
        return roomName;
    } 

    
    /// <summary>
    /// True when every UpgradeC entry compares equal to Cost.zero under Cost's != operator, and
    /// also for an empty list; the first differing entry ends the scan with false.
    /// </summary>
    public bool ChecRoomCostZero(RoomCost current)
    {
        for (int i = 0; i < current.UpgradeC.Count; i++)
        {
            if (current.UpgradeC[i] != Cost.zero)
            {
                return false; 
            }
        }
        
        return true;
     } 
    
    /// <summary>
    /// Looks only at ResourceRoomInfo entries; rooms of the other five types, or an unknown code,
    /// give null.
    /// </summary>
    public List<string> GetRequiredRoomsList(string code) {
        for (int i = 0; i < UIController.GetSharedInstance().m_pszBaseRooms.Count; i++) {
            if ((UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ResourceRoomInfo)) && ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                // Returns on the first ResourceRoomInfo with the code, so later entries with the
                // same code are never reached.
                return (((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).requiredRooms);
            }
        }
        return null;
    }
    
    /// <summary>
    /// Reports whether expansion is the room's highest-unlocking one: it scans the matching room's
    /// objectUnlockingPattern.Expansions for the largest unlockAtLevel and compares. Example:
    /// unlock levels 2, 4 and 8 make only an expansion with unlockAtLevel 8 count as last. The
    /// comparison is by level value, so a different expansion object with the same level also
    /// yields true.
    /// </summary>
    public bool CheckWhetherLastExpansion(string code, RoomExpansion expansion) {
        // These locals shadow the fields of the same names, so this method leaves the shared
        // selection state untouched. The running maximum starts at 0, so if every unlockAtLevel is
        // 0 or less an expansion with level 0 counts as last.
        int currentSelectedLevel = 0;
        int currentSelectedLevelIndex = 0;
        for (int i = 0; i < UIController.GetSharedInstance().m_pszBaseRooms.Count; i++) {
            if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ResourceRoomInfo)) {
                if (((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {   
                    for (int j = 0; j < ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (currentSelectedLevel < ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel) {
                            currentSelectedLevel = ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                            currentSelectedLevelIndex = j;
                        }
                    }
                    // When the matching room's maximum differs, the method does not return here
                    // and keeps scanning the remaining rooms.
                    if (expansion.unlockAtLevel == currentSelectedLevel) {
                        return true;
                    }
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(CrewRoomInfo)) {
                if (((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {   
                    for (int j = 0; j < ((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (currentSelectedLevel < ((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel) {
                            currentSelectedLevel = ((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                            currentSelectedLevelIndex = j;
                        }
                    }
                    if (expansion.unlockAtLevel == currentSelectedLevel) {
                        return true;
                    }
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(TrainingRoomInfo)) {
                if (((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {   
                    for (int j = 0; j < ((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (currentSelectedLevel < ((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel) {
                            currentSelectedLevel = ((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                            currentSelectedLevelIndex = j;
                        }
                    }
                    if (expansion.unlockAtLevel == currentSelectedLevel) {
                        return true;
                    }
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ExamsRoomInfo)) {
                if (((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {   
                    for (int j = 0; j < ((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (currentSelectedLevel < ((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel) {
                            currentSelectedLevel = ((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                            currentSelectedLevelIndex = j;
                        }
                    }
                    if (expansion.unlockAtLevel == currentSelectedLevel) {
                        return true;
                    }
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(BoostRoomInfo)) {
                if (((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {   
                    for (int j = 0; j < ((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (currentSelectedLevel < ((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel) {
                            currentSelectedLevel = ((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                            currentSelectedLevelIndex = j;
                        }
                    }
                    if (expansion.unlockAtLevel == currentSelectedLevel) {
                        return true;
                    }
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(TraitRoomInfo)) {
                if (((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {   
                    for (int j = 0; j < ((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (currentSelectedLevel < ((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel) {
                            currentSelectedLevel = ((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                            currentSelectedLevelIndex = j;
                        }
                    }
                    if (expansion.unlockAtLevel == currentSelectedLevel) {
                        return true;
                    }
                }
            }
        }
        // Also the result when no room of the six types has the code.
        return false;
    }
   
    /// <summary>
    /// Returns the room expansion with the highest unlockAtLevel that does not exceed
    /// ExpansionLevel, using the same tier rule as GetBaseRoomCost. Example: unlock levels 1, 3 and
    /// 6 with ExpansionLevel 4 select the expansion for 3. The pick is stored in requiredExpansion
    /// and in the expansion index and level fields before returning.
    /// </summary>
    public RoomExpansion GetCurrentRoomExpansion(string code, int ExpansionLevel) {
        for (int i = 0; i < UIController.GetSharedInstance().m_pszBaseRooms.Count; i++) {
            if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ResourceRoomInfo)) {
                if (((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                    // Reset per search so a previous room's pick cannot leak in; only levels above
                    // 0 can be chosen, and if none qualifies the index stays -1 and the indexer
                    // below throws.
                    currentSelectedExpansion = 0;
                    currentSelectedLevelIndexExpansion = -1;
                    for (int j = 0; j < ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        // Thresholds above ExpansionLevel are skipped outright; the inner test
                        // then keeps the largest of the rest, the earliest one on ties.
                        if (((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel <= ExpansionLevel) {
                            if (((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel > currentSelectedExpansion) {
                                currentSelectedExpansion = ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                                currentSelectedLevelIndexExpansion = j;
                            }
                        }
                    }
                    // Cached before returning so a later search for an unknown code hands back
                    // this same expansion.
                    requiredExpansion = ((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[currentSelectedLevelIndexExpansion];
                    return requiredExpansion;
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(CrewRoomInfo)) {
                if (((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                    currentSelectedExpansion = 0;
                    currentSelectedLevelIndexExpansion = -1;
                    for (int j = 0; j < ((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel <= ExpansionLevel) {
                            if (((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel > currentSelectedExpansion) {
                                currentSelectedExpansion = ((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                                currentSelectedLevelIndexExpansion = j;
                            }
                        }
                    }
                    requiredExpansion = ((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[currentSelectedLevelIndexExpansion];
                    return requiredExpansion;
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(TrainingRoomInfo)) {
                if (((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                    currentSelectedExpansion = 0;
                    currentSelectedLevelIndexExpansion = -1;
                    for (int j = 0; j < ((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel <= ExpansionLevel) {
                            if (((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel > currentSelectedExpansion) {
                                currentSelectedExpansion = ((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                                currentSelectedLevelIndexExpansion = j;
                            }
                        }
                    }
                    requiredExpansion = ((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[currentSelectedLevelIndexExpansion];
                    return requiredExpansion;
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ExamsRoomInfo)) {
                if (((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                    currentSelectedExpansion = 0;
                    currentSelectedLevelIndexExpansion = -1;
                    for (int j = 0; j < ((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel <= ExpansionLevel) {
                            if (((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel > currentSelectedExpansion) {
                                currentSelectedExpansion = ((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                                currentSelectedLevelIndexExpansion = j;
                            }
                        }
                    }
                    requiredExpansion = ((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[currentSelectedLevelIndexExpansion];
                    return requiredExpansion;
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(BoostRoomInfo)) {
                if (((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                    currentSelectedExpansion = 0;
                    currentSelectedLevelIndexExpansion = -1;
                    for (int j = 0; j < ((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel <= ExpansionLevel) {
                            if (((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel > currentSelectedExpansion) {
                                currentSelectedExpansion = ((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                                currentSelectedLevelIndexExpansion = j;
                            }
                        }
                    }
                    requiredExpansion = ((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[currentSelectedLevelIndexExpansion];
                    return requiredExpansion;
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(TraitRoomInfo)) {
                if (((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code)) {
                    currentSelectedExpansion = 0;
                    currentSelectedLevelIndexExpansion = -1;
                    for (int j = 0; j < ((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions.Count; j++) {
                        if (((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel <= ExpansionLevel) {
                            if (((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel > currentSelectedExpansion) {
                                currentSelectedExpansion = ((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[j].unlockAtLevel;
                                currentSelectedLevelIndexExpansion = j;
                            }
                        }
                    }
                    requiredExpansion = ((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).objectUnlockingPattern.Expansions[currentSelectedLevelIndexExpansion];
                    return requiredExpansion;
                }
            }
        }
        // No room had the code: the expansion cached by the last successful call is returned, null
        // before any.
        return requiredExpansion;
    }

    
    /// <summary>
    /// Central tier lookup behind the upgrade and repair cost getters: finds the room by exact type
    /// and code, then scans that type's own cost list (resourceroomcost, crewRoomcost and so on)
    /// for the entry with the highest levelId not above currentLevel. Example: levelIds 1, 10 and
    /// 20 with currentLevel 15 select the levelId 10 entry. The result is cached in roomCost.
    /// </summary>
    public RoomCost GetBaseRoomCost(string code, int currentLevel) {
        for (int i = 0; i < UIController.GetSharedInstance().m_pszBaseRooms.Count; i++) {
            if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ResourceRoomInfo)) {
                if (((ResourceRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code))
               {
                   // The as cast cannot yield null here because the exact type was checked just
                   // above.
                   ResourceRoomInfo roomInfo = UIController.GetSharedInstance().m_pszBaseRooms[i] as ResourceRoomInfo ;
                   // Resetting both fields before each scan makes the pick independent of earlier
                   // lookups; an index still -1 afterwards, when no levelId lies in
                   // 1..currentLevel, makes the indexer below throw.
                   currentSelectedLevel = 0;
                   currentSelectedLevelIndex = -1;
                   for(int j = 0 ; j < roomInfo.resourceroomcost.Count ; j++  ){
                       // Both tests together keep the highest levelId in 1..currentLevel; with
                       // equal levelIds the earlier entry stays.
                       if( roomInfo.resourceroomcost[j].levelId <= currentLevel){
                           if( roomInfo.resourceroomcost[j].levelId > currentSelectedLevel){
                               currentSelectedLevel = roomInfo.resourceroomcost[j].levelId;
                               currentSelectedLevelIndex = j;
                           }
                       }
                   }
                   roomCost = roomInfo.resourceroomcost[currentSelectedLevelIndex];
                   return roomCost;
                }
            }
             
           else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(CrewRoomInfo))
           {
                if(((CrewRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code))
               {
                   CrewRoomInfo roomInfo = UIController.GetSharedInstance().m_pszBaseRooms[i] as CrewRoomInfo;
                   currentSelectedLevel = 0;
                   currentSelectedLevelIndex = -1;
                   for(int j = 0 ; j < roomInfo.crewRoomcost.Count ; j++  ){
                       if( roomInfo.crewRoomcost[j].levelId <= currentLevel){
                           if( roomInfo.crewRoomcost[j].levelId > currentSelectedLevel){
                               currentSelectedLevel = roomInfo.crewRoomcost[j].levelId;
                               currentSelectedLevelIndex = j;
                           }
                       }
                   }
                   roomCost = roomInfo.crewRoomcost[currentSelectedLevelIndex];
                   return roomCost;
                }
            }
             
           else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(TrainingRoomInfo))
           {
                if(((TrainingRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code))
               {
                   TrainingRoomInfo roomInfo = UIController.GetSharedInstance().m_pszBaseRooms[i] as TrainingRoomInfo;
                   currentSelectedLevel = 0;
                   currentSelectedLevelIndex = -1;
                   for (int j = 0; j < roomInfo.trainingroomcost.Count; j++)
                   {
                       if (roomInfo.trainingroomcost[j].levelId <= currentLevel)
                       {
                           if (roomInfo.trainingroomcost[j].levelId > currentSelectedLevel)
                           {
                               currentSelectedLevel = roomInfo.trainingroomcost[j].levelId;
                               currentSelectedLevelIndex = j;
                           }
                       }
                   }
                   roomCost = roomInfo.trainingroomcost[currentSelectedLevelIndex];
                   return roomCost;
                }
            }
             
           else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(ExamsRoomInfo))
           {
                if (((ExamsRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code))
               {
                   ExamsRoomInfo roomInfo = UIController.GetSharedInstance().m_pszBaseRooms[i] as ExamsRoomInfo;
                   currentSelectedLevel = 0;
                   currentSelectedLevelIndex = -1;
                   for (int j = 0; j < roomInfo.examroomcost.Count; j++)
                   {
                       if (roomInfo.examroomcost[j].levelId <= currentLevel)
                       {
                           if (roomInfo.examroomcost[j].levelId > currentSelectedLevel)
                           {
                               currentSelectedLevel = roomInfo.examroomcost[j].levelId;
                               currentSelectedLevelIndex = j;
                           }
                       }
                   }
                   roomCost = roomInfo.examroomcost[currentSelectedLevelIndex];
                   return roomCost;
                }
            }
             
          else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(BoostRoomInfo))
          {
                if (((BoostRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code))
               {
                   BoostRoomInfo roomInfo = UIController.GetSharedInstance().m_pszBaseRooms[i] as BoostRoomInfo;
                   currentSelectedLevel = 0;
                   currentSelectedLevelIndex = -1;
                   for (int j = 0; j < roomInfo.boostroomcost.Count; j++)
                   {
                       if (roomInfo.boostroomcost[j].levelId <= currentLevel)
                       {
                           if (roomInfo.boostroomcost[j].levelId > currentSelectedLevel)
                           {
                               currentSelectedLevel = roomInfo.boostroomcost[j].levelId;
                               currentSelectedLevelIndex = j;
                           }
                       }
                   }
                   roomCost = roomInfo.boostroomcost[currentSelectedLevelIndex];
                   return roomCost;
                }
            }
             
            else if (UIController.GetSharedInstance().m_pszBaseRooms[i].GetType() == typeof(TraitRoomInfo))
            {
                if (((TraitRoomInfo)UIController.GetSharedInstance().m_pszBaseRooms[i]).code.Equals(code))
               {
                   TraitRoomInfo roomInfo = UIController.GetSharedInstance().m_pszBaseRooms[i] as TraitRoomInfo;
                   currentSelectedLevel = 0;
                   currentSelectedLevelIndex = -1;
                   for (int j = 0; j < roomInfo.traitroomcost.Count; j++)
                   {
                       if (roomInfo.traitroomcost[j].levelId <= currentLevel)
                       {
                           if (roomInfo.traitroomcost[j].levelId > currentSelectedLevel)
                           {
                               currentSelectedLevel = roomInfo.traitroomcost[j].levelId;
                               currentSelectedLevelIndex = j;
                           }
                       }
                   }
                   roomCost = roomInfo.traitroomcost[currentSelectedLevelIndex];
                   return roomCost;
                }
            }
            
        }
        
        // No room matched: the previously cached roomCost is returned, null before any successful
        // call.
        return roomCost;
     }
    
    /// <summary>
    /// Parses the holodeck value on each call; zero or negative values yield 2 instead, while null
    /// or non-numeric text makes int.Parse throw.
    /// </summary>
    public int GetHolodeckUnlockCost() {
        int dilithium = int.Parse(g_SboostMinperDC_HolodeckUnlockCost);
        if (dilithium <= 0) {
            return 2;
        }
        return dilithium;
    }
       
}
