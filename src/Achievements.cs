/*
 * Holds one achievement definition built from a Hashtable of string fields, turning its type,
 * subtype and currency texts into enums. While it is built, each instance adds itself to the
 * AchievementManager list for its type. If its code appears in the session's completed list, it
 * also adds itself to the manager's completed list, so both shared instances must exist first. The
 * three static methods map the enums back to the same texts the constructor matches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class Achievements
{

    /// <summary>
    /// Each value other than UNKNOWN matches one type text in the constructor; UNKNOWN stands for
    /// text that matches none.
    /// </summary>
    public enum ACHIEVEMENT_TYPE
    {
        UNKNOWN,
        ROOM,
        OFFICER,
        EXPLORE,
        CREW,
        MINIGAME,
        EXPAND,
        PROBE,
        FRIEND_INVITE,
        SEND_GIFT,
        PLAYER_LEVEL_UP,
        DAILY_BONUS,
        CURRENCY_AMOUNT
    }
    public enum ACHIEVEMENT_SUB_TYPE
    {
        UNKNOWN,
        REPAIR,
        DESTROY,
        PURCHASE,
        COLLECT,
        EXPLORE_SYSTEM,
        EXPLORE_SECTOR,
        TYPE_SICK,
        _TYPE_DAMAGE
    }
    public enum ACHIEVEMENT_CURRENCY_TYPE
    {
        UNKNOWN,
        COMBAT,
        DIPLOMACY,
        ENGINEERING,
        SCIENCE,
        COMMAND,
        RESEARCH,
        POWER,
        DILITHIUM
    }
    public ACHIEVEMENT_TYPE acheivementtype;
    public ACHIEVEMENT_SUB_TYPE acheivementsubtype;
    public ACHIEVEMENT_CURRENCY_TYPE acheivementcurrencytype;

    public string barcolor;
    public string categoryCode;
    public string code;
    public string description;
    public string gamecenterPoints;
    public string gameCenterId;
    public string label;
    /// <summary>
    /// Kept as the raw text from the data; nothing here turns it into a number.
    /// </summary>
    public string numberofobject;
    public List<string> objects;
    public string title;
    /// <summary>
    /// If the <see cref="Achievements"/> has just been completed
    /// </summary>
    public bool newlyAddedAchievement;
    /// <summary>
    /// The constructor never sets these two, so they hold false and 0 until other code changes
    /// them.
    /// </summary>
    public bool achievementComplete;
    public int achievementCompletionPercentage;
    static Dictionary<string, int> m_types;
    static Dictionary<string, int> m_sub_types;
    static Dictionary<string, int> m_currency_types;
    /// <summary>
    /// Every key read below must be present in loadData, because a missing key gives null and
    /// ToString on it throws. Keys must match exactly, including the spellings gamecenterid and
    /// acheivementtype.
    /// </summary>
    public Achievements(Hashtable loadData)
    {
        // Each field stores the value's ToString text, so numeric-looking values such as
        // gamecenterPoints stay strings.
        barcolor = loadData["barcolor"].ToString();
        categoryCode = loadData["categoryCode"].ToString();
        code = loadData["code"].ToString();
        description = loadData["description"].ToString();
        gamecenterPoints = loadData["gamecenterPoints"].ToString();
        gameCenterId = loadData["gamecenterid"].ToString();
        label = loadData["label"].ToString();
        numberofobject = loadData["numberofobject"].ToString();
        title = loadData["title"].ToString();

        // Splits on commas without trimming, so "a, b" gives "a" and " b", and an empty value
        // gives a list holding one empty string.
        string[] _objects = loadData["objects"].ToString().Split(',');
        objects = new List<string>();
        for (int i = 0; i < _objects.Length; i++)
        {
            objects.Add(_objects[i]);
        }

        string temp = loadData["acheivementtype"].ToString();
        // Text must match a case exactly, including spaces and capitals. Each match also registers
        // this instance in the matching AchievementManager list. Text that matches nothing leaves
        // the type UNKNOWN and registers the instance nowhere.
        switch (temp)
        {
            case "Room State":
                acheivementtype = ACHIEVEMENT_TYPE.ROOM;
                AchievementManager.GetSharedInstance().m_RoomType.Add(this);
                break;

            case "CurrencyAmount":
                acheivementtype = ACHIEVEMENT_TYPE.CURRENCY_AMOUNT;
                AchievementManager.GetSharedInstance().m_CurrenyAmountType.Add(this);
                break;

            case "Invite Friends":
                acheivementtype = ACHIEVEMENT_TYPE.FRIEND_INVITE;
                AchievementManager.GetSharedInstance().m_FriendInviteType.Add(this);
                break;
            case "Explore":
                acheivementtype = ACHIEVEMENT_TYPE.EXPLORE;
                AchievementManager.GetSharedInstance().m_ExploreType.Add(this);

                break;
            case "Expand":
                acheivementtype = ACHIEVEMENT_TYPE.EXPAND;
                AchievementManager.GetSharedInstance().m_ExpandType.Add(this);

                break;

            case "Crew State":
                acheivementtype = ACHIEVEMENT_TYPE.CREW;
                AchievementManager.GetSharedInstance().m_CrewType.Add(this);

                break;

            case "Probes":
                acheivementtype = ACHIEVEMENT_TYPE.PROBE;
                AchievementManager.GetSharedInstance().m_ProbeType.Add(this);
                break;

            case "Officer State":
                acheivementtype = ACHIEVEMENT_TYPE.OFFICER;
                AchievementManager.GetSharedInstance().m_OfficerType.Add(this);

                break;
            case "MiniGame":
                acheivementtype = ACHIEVEMENT_TYPE.MINIGAME;
                AchievementManager.GetSharedInstance().m_MiniGameType.Add(this);
                break;
            case "Send Gift":
                acheivementtype = ACHIEVEMENT_TYPE.SEND_GIFT;
                AchievementManager.GetSharedInstance().m_SendGiftType.Add(this);
                break;
            case "PlayerLevelUp":
                acheivementtype = ACHIEVEMENT_TYPE.PLAYER_LEVEL_UP;
                AchievementManager.GetSharedInstance().m_PlayerLevelUpType.Add(this);
                break;
            case "DailyBonus":
                acheivementtype = ACHIEVEMENT_TYPE.DAILY_BONUS;
                AchievementManager.GetSharedInstance().m_DailyBonusType.Add(this);
                break;
            default:
                acheivementtype = ACHIEVEMENT_TYPE.UNKNOWN;
                break;
        }

        temp = loadData["acheivementsubtype"].ToString();
        // Only five texts are recognised here, so REPAIR, EXPLORE_SECTOR and _TYPE_DAMAGE never
        // come from data, and any other text gives UNKNOWN.
        switch (temp)
        {
            case "Collect":
                acheivementsubtype = ACHIEVEMENT_SUB_TYPE.COLLECT;
                break;
            case "Destroy":
                acheivementsubtype = ACHIEVEMENT_SUB_TYPE.DESTROY;
                break;
            case "Explore System":
                acheivementsubtype = ACHIEVEMENT_SUB_TYPE.EXPLORE_SYSTEM;
                break;
            case "Purchase":
                acheivementsubtype = ACHIEVEMENT_SUB_TYPE.PURCHASE;
                break;
            case "Sick State":
                acheivementsubtype = ACHIEVEMENT_SUB_TYPE.TYPE_SICK;
                break;
            default:
                acheivementsubtype = ACHIEVEMENT_SUB_TYPE.UNKNOWN;
                break;
        }

        temp = loadData["acheivementcurrencytype"].ToString();
        // DILITHIUM has no case, so data never produces it; unmatched text gives UNKNOWN.
        switch (temp)
        {
            case "Combat":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.COMBAT;
                break;
            case "Command":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.COMMAND;
                break;
            case "Diplomacy":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY;
                break;

            case "Engineering":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING;
                break;
            case "Power":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.POWER;
                break;
            case "Research":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.RESEARCH;
                break;
            case "Science":
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.SCIENCE;
                break;
            default:
                acheivementcurrencytype = ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN;
                break;
        }

        // Compares this code with each completed entry as text, fetching the session list again on
        // every pass. A code listed twice adds this instance to the completed list twice.
        for (int i = 0; i < SessionManager.SharedInstance().GetCompletedAchievements().Count; i++)
        {
            if (code == SessionManager.SharedInstance().GetCompletedAchievements()[i].ToString())
            {
                AchievementManager.GetSharedInstance().m_CompletedAchievements.Add(this);
            }
        }
    }

    /// <summary>
    /// Converts a <see cref="Achievements.ACHIEVEMENT_TYPE"/> to its <see cref="string"/> counterpart
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public static string AchievementTypeToString(ACHIEVEMENT_TYPE _type)
    {
        // Returns the same text the constructor matches, so ROOM gives "Room State" and parsing
        // that text gives ROOM again. UNKNOWN and any value outside the enum give an empty string.
        switch(_type)
        {
            case ACHIEVEMENT_TYPE.ROOM:
                return "Room State";
            case ACHIEVEMENT_TYPE.CURRENCY_AMOUNT:
                return "CurrencyAmount";
            case ACHIEVEMENT_TYPE.FRIEND_INVITE:
                return "Invite Friends";
            case ACHIEVEMENT_TYPE.EXPLORE:
                return "Explore";
            case ACHIEVEMENT_TYPE.EXPAND:
                return "Expand";
            case ACHIEVEMENT_TYPE.CREW:
                return "Crew State";
            case ACHIEVEMENT_TYPE.PROBE:
                return "Probes";
            case ACHIEVEMENT_TYPE.OFFICER:
                return "Officer State";
            case ACHIEVEMENT_TYPE.MINIGAME:
                return "MiniGame";
            case ACHIEVEMENT_TYPE.SEND_GIFT:
                return "Send Gift";
            case ACHIEVEMENT_TYPE.PLAYER_LEVEL_UP:
                return "PlayerLevelUp";
            case ACHIEVEMENT_TYPE.DAILY_BONUS:
                return "DailyBonus";
            default:
            case ACHIEVEMENT_TYPE.UNKNOWN:
                return string.Empty;
        }
    }

    public static string AchievementSubTypeToString(ACHIEVEMENT_SUB_TYPE _type)
    {
        // Reverses the subtype switch in the constructor. REPAIR, EXPLORE_SECTOR and _TYPE_DAMAGE
        // fall to the default and return an empty string, so they do not survive a round trip
        // through text.
        switch (_type)
        {
            case ACHIEVEMENT_SUB_TYPE.COLLECT:
                return "Collect";
            case ACHIEVEMENT_SUB_TYPE.DESTROY:
                return "Destroy";
            case ACHIEVEMENT_SUB_TYPE.EXPLORE_SYSTEM:
                return "Explore System";
            case ACHIEVEMENT_SUB_TYPE.PURCHASE:
                return "Purchase";
            case ACHIEVEMENT_SUB_TYPE.TYPE_SICK:
                return "Sick State";
            default:
            case ACHIEVEMENT_SUB_TYPE.UNKNOWN:
            case ACHIEVEMENT_SUB_TYPE.REPAIR:
                return string.Empty;
        }
    }

    public static string AchievementCurrencyTypeToString(ACHIEVEMENT_CURRENCY_TYPE _type)
    {
        // Reverses the currency switch in the constructor; DILITHIUM and UNKNOWN both return an
        // empty string.
        switch (_type)
        {
            case ACHIEVEMENT_CURRENCY_TYPE.COMBAT:
                return "Combat";
            case ACHIEVEMENT_CURRENCY_TYPE.COMMAND:
                return "Command";
            case ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY:
                return "Diplomacy";

            case ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING:
                return "Engineering";
            case ACHIEVEMENT_CURRENCY_TYPE.POWER:
                return "Power";
            case ACHIEVEMENT_CURRENCY_TYPE.RESEARCH:
                return "Research";
            case ACHIEVEMENT_CURRENCY_TYPE.SCIENCE:
                return "Science";
            default:
            case ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN:
                return string.Empty;
        }
    }

    public void Destroy()
    {

    }

}
