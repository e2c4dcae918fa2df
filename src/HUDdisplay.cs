/*
 * Keeps the player's resource totals (command, research, power, dilithium), level, XP, crew and
 * probe counts in static fields, and mirrors them onto UI labels under "Anchor - Top/Panel" of the
 * panel passed to the constructor. Static helpers check and change the totals directly without
 * touching labels. Update then lets a state machine compare each total with the value last shown
 * and animate the differences one resource at a time. Each animation step waits on a
 * TimerController timer, whose end is detected when EVENT_TIMER_DESTROYED nulls the stored
 * reference. Crew, probe, score and conversion events reach Event_Handler_Callback once the
 * constructor registers it. The cost-panel methods compare prices with the same static totals.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The one instance lives in m_instance. As an IEventListener it receives the events listed in
/// RegisterEvents through Event_Handler_Callback.
/// </summary>
public class HUDdisplay : IEventListener
{
    /// <summary>
    /// Seconds given to each resource step's timer. The LevelCheck and Xp steps wait twice this
    /// long.
    /// </summary>
    private const float ANIMATION_TIME = 1;

    /// <summary>
    /// Stays null until SetSharedInstance runs; GetSharedInstance returns it unchanged.
    /// </summary>
    private static HUDdisplay m_instance;
    private UILabel m_ptrCommandCount;
    private UILabel m_ptrResearchCount;
    private UILabel m_ptrPowerCount;
    private UILabel m_ptrDilithiumCount;
    public UILabel m_ptrLevelCount;
    public UILabel m_ptrXpCount;
    private UILabel m_ptrActiveCrewCount;
    private UILabel m_ptrActiveCrewReq;
    private UILabel m_ptrExploration;
    private UILabel m_ptrAssignment;
    private UILabel m_TotalProbesCount;
    private UILabel m_AvailableProbesCount;

    /// <summary>
    /// Game-wide totals that other code reads and writes directly. ChangeCostValues clamps the four
    /// resources at zero, while ConvertDilithium and IncreaseLevel add to them without clamping.
    /// </summary>
    public static int g_iCommand;
    public static int g_iPower;
    public static int g_iResearch;
    public static int g_iDilithium;
    public static int g_icurrentLevel;
    public static int g_iXP;

    /// <summary>
    /// Shown as "available/total". Assigning crew lowers only the available count, and unassigning
    /// raises it again.
    /// </summary>
    public static int g_iTotalCrew = 0;
    public static int g_iAvailableCrew = 0;

    /// <summary>
    /// Shown as "available/total" on m_TotalProbesCount. Sending a probe lowers only the available
    /// count, and its return raises it.
    /// </summary>
    public static int g_iTotalProbes;
    public static int g_iAvailableProbes;


    /// <summary>
    /// RewardsAnimation visits these states in the order None, Command, Research, Power, Dilithium,
    /// LevelCheck, Xp, then back to None. Xp comes before LevelCheck in the enum but is visited
    /// after it, and Count is never entered by RewardsAnimation.
    /// </summary>
    public enum RewardAnimation	{ None = -1,Command, Research	, Power, Dilithium, Xp, LevelCheck, Count };
    private RewardAnimation m_eCurAnimationState = RewardAnimation.None;
    /// <summary>
    /// Holds the last state set. SetRewardAnimationState ignores a request for that same state, so
    /// repeated requests within one step change nothing.
    /// </summary>
    private RewardAnimation m_ePrevAnimationState = RewardAnimation.None;

    /// <summary>
    /// Backgrounds are tinted white while their resource's delta is shown, then given back the
    /// colors captured in the constructor.
    /// </summary>
    private UISprite m_ptrCommandBg;
    private UISprite m_ptrResearchBg;
    private UISprite m_ptrPowerBg;
    private UISprite m_ptrDilithiumBg;

    private UILabel m_ptrCommand;
    private UILabel m_ptrResearch;
    private UILabel m_ptrPower;
    private UILabel m_ptrDilithium;

    private UISprite m_ptrCommandSymbol;
    private UISprite m_ptrResearchSymbol;
    private UISprite m_ptrPowerSymbol;
    private UISprite m_ptrDilithiumSymbol;

    /// <summary>
    /// Data for the current level. Its income is added on the next regular IncreaseLevel, just
    /// before it is replaced by the next level's data.
    /// </summary>
    private LevelArrayStructs m_levelData;
    private bool loadOnce = false;

    /// <summary>
    /// Rate-app rule read from master values: prompt at this level, then every m_iLevelGap levels
    /// after it.
    /// </summary>
    private int m_iMinLevelToShowRateApp;
    private int m_iLevelGap;
    private bool m_bIsRateAppShouldBePlayed = false;

    /// <summary>
    /// The values the HUD last showed. RewardsAnimation starts whenever a static total differs from
    /// one of these and syncs each back as it animates. CreateRewardsCollectedAtTile reports the
    /// gap between them and the totals.
    /// </summary>
    private int m_iPrevCommandCount;
    private int m_iPrevResearchCount;
    private int m_iPrevPowerCount;
    private int m_iPrevDilithiumCount;
    private int m_iPrevXpCount;
    private int m_iPrevLevelCount;

    /// <summary>
    /// Conversion amounts staged by ConvertDilithiumWithReward. They stay in place until
    /// ConvertDilithium(false) zeroes them or a new call replaces them.
    /// </summary>
    private static int g_iCommandToConvert;
    private static int g_iResearchToConvert;
    private static int g_iPowerToConvert;
    private static int g_iDilithiumToConvert;


    /// <summary>
    /// Timer of the current animation step. Null means no wait is pending, because
    /// EVENT_TIMER_DESTROYED clears this reference when the timer ends.
    /// </summary>
    private Timer m_ptrIAnimationTimer = null;



    /// <summary>
    /// Original background colors captured at construction, so a white tint can be undone.
    /// </summary>
    private Color32 commandColor;
    private Color32 researchColor;
    private Color32 powerColor;
    private Color32 dilithiumColor;

    /// <summary>
    /// The floating "+N"/"-N" label. At most one exists; it is parented under the resource being
    /// animated and destroyed when that resource's step ends.
    /// </summary>
    private GameObject m_ptrAddedRewardText;
    private Vector3 m_v3RewardLblPos = new Vector3(-60, 45, 0);

    /// <summary>
    /// Timer matching the 2.5-second life of the grey reward tile. m_bIsResourceRoomAnimTileDeleted
    /// stays false until it ends.
    /// </summary>
    private Timer m_ptrITileTimer = null;

    private bool m_bIsResourceRoomAnimTileDeleted = true;

    /// <summary>
    /// Set when the sequence returns to None. UpdateXPIncreased consumes it to raise the completion
    /// event once.
    /// </summary>
    private bool m_bIsRewardUpdated = false;

    /// <summary>
    /// Every lookup uses a fixed child path. If a child is renamed, FindChild returns null and the
    /// following GetComponent throws, so the prefab's hierarchy must match these strings exactly.
    /// </summary>
    public HUDdisplay(GameObject mainmenuPanel, LevelArrayStructs levelData)
    {
        m_levelData = levelData;
        m_ptrCommandCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_01/Text_CommandNo")
			          				   .GetComponent<UILabel>();
        g_iCommand = 0;
        m_ptrCommandCount.text = convertHUDValues(g_iCommand);

        m_ptrResearchCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_02/Text_ResearchNo")
				            			.GetComponent<UILabel>();
        g_iResearch = 0;
        m_ptrResearchCount.text = convertHUDValues(g_iResearch);

        m_ptrPowerCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_03/Text_PowerNo")
			          				.GetComponent<UILabel>();
        g_iPower = 0;
        m_ptrPowerCount.text = convertHUDValues(g_iPower);

        m_ptrDilithiumCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_04/Text_DilithiumNo")
			          					.GetComponent<UILabel>();
        g_iDilithium = 0;
        m_ptrDilithiumCount.text = convertHUDValues(g_iDilithium);

        m_ptrLevelCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a/Text_LevelNo")
									.GetComponent<UILabel>();
        // Parses the digits after the last lowercase 'l' of the label. For example, "level7" has
        // its last 'l' at index 4, so Substring(5) is "7" and the level is 7. A label without 'l'
        // gives index -1, so the whole label is parsed.
        g_icurrentLevel = int.Parse(levelData.label.Substring(levelData.label.LastIndexOf('l') + 1));
        m_ptrLevelCount.text = levelData.label.ToUpper();
        // Matching the starting level here stops LevelCheck from raising EVENT_LEVEL_INCREASED for
        // the level the game loaded at.
        m_iPrevLevelCount = g_icurrentLevel;
       
        m_ptrXpCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_05b/Text_XpNo")
									.GetComponent<UILabel>();
        g_iXP = 0;
        m_ptrXpCount.text = g_iXP.ToString();

        m_ptrActiveCrewCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_06/Text_ActiveCrewNo")
			          						.GetComponent<UILabel>();
        g_iTotalCrew = 0;

        m_ptrActiveCrewReq = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_06/Text_ActiveCrewReq")
			          						.GetComponent<UILabel>();
        g_iAvailableCrew = 0;
        // Both crew counts are reset to zero, so the label starts as "0/0" and crew events count
        // up from there.
        m_ptrActiveCrewReq.text = g_iAvailableCrew + "/" + g_iTotalCrew;
       
        m_ptrExploration = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_07/Text_ExplorationNo")
		          					.GetComponent<UILabel>();
        // Shows zero until RecalculateExplorationCount counts ready systems.
        m_ptrExploration.text = "0";

        m_ptrAssignment = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_08/Text_AssignmentNo")
			          				.GetComponent<UILabel>();
        m_ptrAssignment.text = "0 ";

        m_AvailableProbesCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_06a/Text_Req")
									.GetComponent<UILabel>();
        g_iAvailableProbes = 1;

        m_TotalProbesCount = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_06a/Text_Current")
									.GetComponent<UILabel>();
        g_iTotalProbes = 1;
        // Both probe counts start at 1, so the label reads "1/1" before any probe event.
        m_TotalProbesCount.text = g_iAvailableProbes + "/" + g_iTotalProbes;

		m_ptrCommandBg = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_01").GetComponent<UISprite>();
		m_ptrResearchBg = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_02").GetComponent<UISprite>();
		m_ptrPowerBg = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_03").GetComponent<UISprite>();
		m_ptrDilithiumBg = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_04").GetComponent<UISprite>();

		m_ptrCommand = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_01/Text_Command").GetComponent<UILabel>();
		m_ptrResearch = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_02/Text_Research").GetComponent<UILabel>();
		m_ptrPower = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_03/Text_Power").GetComponent<UILabel>();
		m_ptrDilithium = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_04/Text_Dilithium").GetComponent<UILabel>();

		m_ptrCommandSymbol = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_01/Command Symbol").GetComponent<UISprite>();
		m_ptrResearchSymbol = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_02/Research Symbol").GetComponent<UISprite>(); 
		m_ptrPowerSymbol = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_03/Power Symbol").GetComponent<UISprite>();
		m_ptrDilithiumSymbol = mainmenuPanel.transform.FindChild("Anchor - Top/Panel/HudTopShape_04/Dilithium Symbol").GetComponent<UISprite>();
        
        // Both values come from the master hashtable as text. A missing key gives null, and
        // ToString on it throws, so construction fails.
        m_iMinLevelToShowRateApp = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["levelLimitForAppRating"].ToString());
        m_iLevelGap = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["levelChunkForAppRating"].ToString());
		
		// Captured before any animation can tint the backgrounds white.
		commandColor = m_ptrCommandBg.color;
		researchColor = m_ptrResearchBg.color;
		powerColor = m_ptrPowerBg.color;
		dilithiumColor = m_ptrDilithiumBg.color;

        // Registering here pairs with Destroy, which unregisters the same events.
        RegisterEvents();
    }

    /// <summary>
    /// Only the first call creates the HUD. Later calls are ignored even if they pass a different
    /// panel or level data.
    /// </summary>
    public static void SetSharedInstance(GameObject mainmenuPanel, LevelArrayStructs levelData)
    {
        if (m_instance == null)
        {
            m_instance = new HUDdisplay(mainmenuPanel, levelData);
        }
    }
    public static HUDdisplay GetSharedInstance()
    {
        return m_instance;
    }

    /// <summary>
    /// Integer division truncates rather than rounds. For example, 2,750,000 gives "2M",
    /// 1,500,000,000 gives "1B" and 999,999 prints in full. Billions are tested first because any
    /// billion value also passes the million test. Negative values fall through to the plain
    /// number.
    /// </summary>
    public String convertHUDValues(int value)
    {
        string hudValueConverted;
        int million = value / 1000000;
        int billion = value / 1000000000;
        if ((double)billion >= 1)
        {
            hudValueConverted = billion.ToString() + "B";
        }
        else if ((double)million >= 1)
        {
            hudValueConverted = million.ToString() + "M";
        }
        else
        {
            hudValueConverted = value.ToString();
        }
        return hudValueConverted;
    }

    /// <summary>
    /// Affordable only if every total is at least its cost; an equal amount counts as enough.
    /// </summary>
    public static bool CheckCostValues(int _command, int _research, int _power, int _dilithium)
    {
        if (g_iCommand >= _command &&
            g_iResearch >= _research &&
            g_iPower >= _power &&
            g_iDilithium >= _dilithium)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Same test as CheckCostValues, with dilithium left out.
    /// </summary>
    public static bool CheckCostValuesFor3Resources(int _command, int _research, int _power)
    {
        if (g_iCommand >= _command &&
            g_iResearch >= _research &&
            g_iPower >= _power)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when the current dilithium total covers the required amount, including an exact match.
    /// </summary>
    public static bool DilithiumAvailable(int requiredDilithium)
    {
        if (requiredDilithium <= g_iDilithium)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With true, the staged amounts are applied once and a sound plays for each nonzero amount.
    /// The staged values are not zeroed on this path, and there is no clamping or saving here; the
    /// EVENT_CONVERT_REWARD_YES handler saves afterwards. With false, all four staged amounts are
    /// zeroed.
    /// </summary>
    public static void ConvertDilithium(bool flag)
    {
        if (flag == true)
        {
            g_iDilithium -= g_iDilithiumToConvert;
            g_iCommand += g_iCommandToConvert;
            g_iResearch += g_iResearchToConvert;
            g_iPower += g_iPowerToConvert;

            if (g_iCommandToConvert > 0)
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Room_Collection_Dilithium);
            if (g_iPowerToConvert > 0)
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_PowerDeduction);
            if (g_iResearchToConvert > 0)
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ResearchDeduction);
            if (g_iDilithiumToConvert > 0)
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_PowerDeduction);
        }
        else
        {
            g_iCommandToConvert = 0;
            g_iDilithiumToConvert = 0;
            g_iResearchToConvert = 0;
            g_iPowerToConvert = 0;
        }
    }

    /// <summary>
    /// Only stores the amounts. The totals change when EVENT_CONVERT_REWARD_YES calls
    /// ConvertDilithium(true).
    /// </summary>
    public static void ConvertDilithiumWithReward(int command, int research, int power, int dilithium)
    {
        g_iDilithiumToConvert = dilithium;
        g_iCommandToConvert = command;
        g_iResearchToConvert = research;//research
        g_iPowerToConvert = power;
    }

    /// <summary>
    /// Changes all four totals in one direction, clamps each at zero and saves HUD details. No
    /// label is touched here; the next Update sees the totals differ from the previous counts and
    /// animates the change.
    /// </summary>
    public static void ChangeCostValues(bool _IsIncrease, int _command, int _research, int _power, int _dilithium, int discount = 0)
    {
        if (_IsIncrease == true)
        {
            g_iCommand += _command;
            g_iResearch += _research;
            g_iPower += _power;
            g_iDilithium += _dilithium;
        }
        else
        {
            g_iCommand -= _command;
            g_iResearch -= _research;
            g_iPower -= _power;

            if (discount > 0)
            {
                // Only reached when decreasing. The charge becomes discount percent of the price
                // with integer division: 50 at 20 charges 10, and 5 at 30 charges 1.
                _dilithium = (_dilithium * discount) / 100;  // calculate the discount value
                g_iDilithium -= _dilithium;
            }
            else
            {
                g_iDilithium -= _dilithium;
            }
        }

        // Clamping means a decrease can remove less than asked. For example, 30 command minus 50
        // gives -20, which is set to 0.
        if (g_iCommand < 0)
        {
            g_iCommand = 0;
        }

        if (g_iPower < 0)
        {
            g_iPower = 0;
        }

        if (g_iResearch < 0)
        {
            g_iResearch = 0;
        }

        if (g_iDilithium < 0)
        {
            g_iDilithium = 0;
        }
        // No session write happens while the ship tutorial runs, so tutorial spending is not saved
        // through this path.
        if(!MainDriver.g_bIsShipTutorialRunning)
        {
            SessionManager.SharedInstance().UpdateHUDDetailsKey();
        }
    }

    /// <summary>
    /// Only stops event delivery. The static totals and m_instance stay as they are.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }

    public static int GetCurrentLevel()
    {
        return g_icurrentLevel;
    }
    /// <summary>
    /// Counts exploration map entries under camera_nui, including inactive ones (the true
    /// argument), whose status is MISSION_READY or REPORT_READY.
    /// </summary>
    public void RecalculateExplorationCount()
    {
        ExplorationMapMenuAction[] ptrExploreMenuActionArray = UIController.camera_nui.transform.GetComponentsInChildren<ExplorationMapMenuAction>(true);
        int counter = 0;
        for (int i = 0; i < ptrExploreMenuActionArray.Length; ++i)
        {
            if (ptrExploreMenuActionArray[i].GetSystemStatus() == ESystemStatus.MISSION_READY || ptrExploreMenuActionArray[i].GetSystemStatus() == ESystemStatus.REPORT_READY)
            {
                ++counter;
            }
        }
        m_ptrExploration.text = counter.ToString();
    }

    public void IncreaseLevel()
    {
        // The first level-up after load goes to the else branch when the saved HUD details hold at
        // least 15 entries. That branch restores the level from the session. Either branch sets
        // loadOnce, so later level-ups only increment.
        if (loadOnce || SessionManager.SharedInstance().RetrieveHUDDetailsValue().Count < 15)
        {
            ++g_icurrentLevel;
            AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.PLAYER_LEVEL_UP, Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);

            // Builds the next level's data from its string code, for example "level4" after moving
            // from level 3.
            LevelArrayStructs obj = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + g_icurrentLevel));

            // Adds the income of m_levelData, which still describes the level just finished. It is
            // replaced at the end of this branch, so reaching level 4 pays level 3's income.
            g_iCommand += m_levelData.income.command;
            g_iResearch += m_levelData.income.research;
            g_iPower += m_levelData.income.power;
            g_iDilithium += m_levelData.income.badges;
            g_iXP += m_levelData.income.points;

            m_ptrXpCount.text = g_iXP.ToString();
            m_ptrLevelCount.text = obj.label.ToUpper();
            m_ptrCommandCount.text = convertHUDValues(g_iCommand);
            m_ptrResearchCount.text = convertHUDValues(g_iResearch);
            m_ptrPowerCount.text = convertHUDValues(g_iPower);
            m_ptrDilithiumCount.text = convertHUDValues(g_iDilithium);



            // Syncing the previous counts here shows these gains without the delta animation. The
            // new level is only announced at LevelCheck the next time some resource change runs
            // the animation sequence.
            m_iPrevCommandCount = g_iCommand;
            m_iPrevResearchCount = g_iResearch;
            m_iPrevPowerCount = g_iPower;
            m_iPrevDilithiumCount = g_iDilithium;
            m_iPrevXpCount = g_iXP;

            m_levelData = obj;

            SessionManager.SharedInstance().UpdateHUDDetailsKey();
            // A new game's first call has nothing to restore; later level-ups only increment.
            loadOnce = true;
        }
        else
        {
            // Restores the saved state. If LevelNumber, CommandNumber, ResearchNumber,
            // PowerNumber, BadgeNumber or ExperiencePoints is missing, ToString on null throws.
            Hashtable hudDetailsValue = SessionManager.SharedInstance().RetrieveHUDDetailsValue();
            int currentLevel = int.Parse(hudDetailsValue["LevelNumber"].ToString());

            // The level is set to the saved value, not incremented.
            g_icurrentLevel = currentLevel;
            AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.PLAYER_LEVEL_UP, Achievements.ACHIEVEMENT_SUB_TYPE.UNKNOWN, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);

            LevelArrayStructs obj = new LevelArrayStructs(HashTableRetrieval.GetHashTableFromStringCode("level" + g_icurrentLevel));

            // Saved amounts are added to whatever totals exist at this moment. Starting from the
            // constructor's zeros, this gives exactly the saved amounts.
            g_iCommand += int.Parse(hudDetailsValue["CommandNumber"].ToString());
            g_iResearch += int.Parse(hudDetailsValue["ResearchNumber"].ToString());
            g_iPower += int.Parse(hudDetailsValue["PowerNumber"].ToString());
            g_iDilithium += int.Parse(hudDetailsValue["BadgeNumber"].ToString());
            g_iXP += int.Parse(hudDetailsValue["ExperiencePoints"].ToString());

            m_ptrXpCount.text = g_iXP.ToString();
            m_ptrLevelCount.text = obj.label.ToUpper();
            m_ptrCommandCount.text = convertHUDValues(g_iCommand);
            m_ptrResearchCount.text = convertHUDValues(g_iResearch);
            m_ptrPowerCount.text = convertHUDValues(g_iPower);
            m_ptrDilithiumCount.text = convertHUDValues(g_iDilithium);


            m_iPrevCommandCount = g_iCommand;
            m_iPrevResearchCount = g_iResearch;
            m_iPrevPowerCount = g_iPower;
            m_iPrevDilithiumCount = g_iDilithium;
            m_iPrevXpCount = g_iXP;

            m_levelData = obj;

            SessionManager.SharedInstance().UpdateHUDDetailsKey();
            loadOnce = true;
        }
    }

    /// <summary>
    /// The class has no frame loop of its own, so nothing animates unless a caller invokes this.
    /// Each call advances the reward animation by at most one state change and then checks for
    /// completion.
    /// </summary>
    public void Update()
    {
        RewardsAnimation();
        UpdateXPIncreased();
    }
    private void SetActive(GameObject go, bool flag)
    {
        m_ptrCommandCount.GetComponent<UILabel>().enabled = flag;
        go.transform.Find("").GetComponent<UILabel>().enabled = flag;
    }

    /// <summary>
    /// Each resource state has two phases. While the total differs from its previous count, it
    /// shows the delta, hides the count, name and symbol, whitens the background, syncs the count
    /// and starts a timer. Once the timer is gone, it restores the display and moves on. A further
    /// change during the wait takes the first phase again, showing a new delta and restarting the
    /// timer.
    /// </summary>
    private void RewardsAnimation()
    {
        switch (m_eCurAnimationState)
        {
            // Picks the first changed value in the order command, research, power, dilithium;
            // later resources are reached anyway by the chain. A change in XP alone jumps straight
            // to Xp without a timer. No change leaves the state at None.
            case RewardAnimation.None:
                if (g_iCommand != m_iPrevCommandCount)
                {
                    SetRewardAnimationState(RewardAnimation.Command);
                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                    // Raised once per sequence. The matching completion event comes from
                    // UpdateXPIncreased after the Xp state returns to None.
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED);
                }
                else if (g_iResearch != m_iPrevResearchCount)
                {
                    SetRewardAnimationState(RewardAnimation.Research);
                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED);
                }
                else if (g_iPower != m_iPrevPowerCount)
                {
                    SetRewardAnimationState(RewardAnimation.Power);

                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED);
                }
                else if (g_iDilithium != m_iPrevDilithiumCount)
                {
                    SetRewardAnimationState(RewardAnimation.Dilithium);
                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED);
                }
                else if (g_iXP != m_iPrevXpCount)
                {
                    SetRewardAnimationState(RewardAnimation.Xp);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HUD_UPDATE_ANIMATION_STARTED);
                }
                break;

            case RewardAnimation.Command:

                // The field is not set to null after GameObject.Destroy. This test relies on
                // Unity's == treating a destroyed object as null, which holds once the deferred
                // destruction has happened.
                if (m_ptrAddedRewardText == null)
                {
                    m_ptrAddedRewardText = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/Lbl_AddedReward");
                    m_ptrAddedRewardText.transform.parent = m_ptrCommand.transform;
                    m_ptrAddedRewardText.transform.localPosition = m_v3RewardLblPos;
                }

                if (g_iCommand != m_iPrevCommandCount)
                {
                    string added = string.Empty;
                    // For example, previous 120 and now 150 shows "+30" in the command color.
                    // Previous 150 and now 100 shows "-50" in red.
                    if (m_iPrevCommandCount < g_iCommand)
                    {
                        added = "+" + (g_iCommand - m_iPrevCommandCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = commandColor;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Room_Collection_Command);
                    }
                    else
                    {
                        added = "-" + (-g_iCommand + m_iPrevCommandCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = Color.red;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_CommandDeduction);
                    }

                    m_ptrCommandBg.color = Color.white;

                    // Hides the count, name and symbol so only the floating delta shows on the
                    // white background.
                    m_ptrCommandCount.enabled = false;
                    m_ptrCommand.enabled = false;
                    m_ptrCommandSymbol.enabled = false;

                    m_ptrAddedRewardText.GetComponent<UILabel>().text = added;
                    // The count gets its new text while hidden, so it appears already updated when
                    // it is re-enabled.
                    m_ptrCommandCount.text = convertHUDValues(g_iCommand);
                    AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND, null);
                    // With the count synced, later calls take the wait branch until the timer ends
                    // or the total changes again.
                    m_iPrevCommandCount = g_iCommand;

                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                }
                else if (m_ptrIAnimationTimer == null)
                {
                    m_ptrCommandBg.color = commandColor;

                    m_ptrCommand.enabled = true;
                    m_ptrCommandCount.enabled = true;
                    m_ptrCommandSymbol.enabled = true;

                    GameObject.Destroy(m_ptrAddedRewardText);
                    // Moves to Research even when research has not changed. That state then
                    // creates its label, finds nothing to show and no timer, and moves on in the
                    // next call.
                    SetRewardAnimationState(RewardAnimation.Research);
                }

                break;

            case RewardAnimation.Research:

                // An unchanged resource still creates this label and destroys it again within its
                // brief pass through the state.
                if (m_ptrAddedRewardText == null)
                {
                    m_ptrAddedRewardText = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/Lbl_AddedReward");
                    m_ptrAddedRewardText.transform.parent = m_ptrResearch.transform;
                    m_ptrAddedRewardText.transform.localPosition = m_v3RewardLblPos;
                }

                if (g_iResearch != m_iPrevResearchCount)
                {
                    string added = string.Empty;
                    if (m_iPrevResearchCount < g_iResearch)
                    {
                        added = "+" + (g_iResearch - m_iPrevResearchCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = researchColor;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Room_Collection_Research);
                    }
                    else
                    {
                        added = "-" + (-g_iResearch + m_iPrevResearchCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = Color.red;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ResearchDeduction);
                    }

                    m_ptrResearchBg.color = Color.white;

                    m_ptrResearch.enabled = false;
                    m_ptrResearchCount.enabled = false;
                    m_ptrResearchSymbol.enabled = false;
                    m_ptrAddedRewardText.GetComponent<UILabel>().text = added;
                    m_ptrResearchCount.text = convertHUDValues(g_iResearch);
                    AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH, null);
                    m_iPrevResearchCount = g_iResearch;


                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                }
                else if (m_ptrIAnimationTimer == null)
                {
                    m_ptrResearchBg.color = researchColor;

                    m_ptrResearch.enabled = true;
                    m_ptrResearchCount.enabled = true;
                    m_ptrResearchSymbol.enabled = true;

                    GameObject.Destroy(m_ptrAddedRewardText);
                    SetRewardAnimationState(RewardAnimation.Power);
                }

                break;

            case RewardAnimation.Power:

                if (m_ptrAddedRewardText == null)
                {
                    m_ptrAddedRewardText = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/Lbl_AddedReward");
                    m_ptrAddedRewardText.transform.parent = m_ptrPower.transform;
                    m_ptrAddedRewardText.transform.localPosition = m_v3RewardLblPos;
                }

                if (g_iPower != m_iPrevPowerCount)
                {
                    string added = string.Empty;
                    if (m_iPrevPowerCount < g_iPower)
                    {
                        added = "+" + (g_iPower - m_iPrevPowerCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = powerColor;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Room_Collection_Power);
                    }
                    else
                    {
                        added = "-" + (-g_iPower + m_iPrevPowerCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = Color.red;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_PowerDeduction);
                    }

                    m_ptrPowerBg.color = Color.white;

                    m_ptrPower.enabled = false;
                    m_ptrPowerCount.enabled = false;
                    m_ptrPowerSymbol.enabled = false;

                    m_ptrAddedRewardText.GetComponent<UILabel>().text = added;
                    m_ptrPowerCount.text = convertHUDValues(g_iPower);
                    AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CURRENCY_AMOUNT, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER, null);
                    m_iPrevPowerCount = g_iPower;


                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                }
                else if (m_ptrIAnimationTimer == null)
                {
                    m_ptrPowerBg.color = powerColor;

                    m_ptrPower.enabled = true;
                    m_ptrPowerCount.enabled = true;
                    m_ptrPowerSymbol.enabled = true;

                    GameObject.Destroy(m_ptrAddedRewardText);
                    SetRewardAnimationState(RewardAnimation.Dilithium);
                }

                break;

            case RewardAnimation.Dilithium:

                if (m_ptrAddedRewardText == null)
                {
                    m_ptrAddedRewardText = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/Lbl_AddedReward");
                    m_ptrAddedRewardText.transform.parent = m_ptrDilithium.transform;
                    m_ptrAddedRewardText.transform.localPosition = m_v3RewardLblPos;
                }

                if (g_iDilithium != m_iPrevDilithiumCount)
                {
                    string added = string.Empty;
                    if (m_iPrevDilithiumCount < g_iDilithium)
                    {
                        added = "+" + (g_iDilithium - m_iPrevDilithiumCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = dilithiumColor;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Room_Collection_Dilithium);
                    }
                    else
                    {
                        added = "-" + (-g_iDilithium + m_iPrevDilithiumCount);
                        m_ptrAddedRewardText.GetComponent<UILabel>().color = Color.red;
                        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_DilithiumDeduction);
                    }

                    m_ptrDilithiumBg.color = Color.white;

                    m_ptrDilithium.enabled = false;
                    m_ptrDilithiumCount.enabled = false;
                    m_ptrDilithiumSymbol.enabled = false;

                    m_ptrAddedRewardText.GetComponent<UILabel>().text = added;
                    m_ptrDilithiumCount.text = convertHUDValues(g_iDilithium);
                    m_iPrevDilithiumCount = g_iDilithium;

                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME, Const.NOTIFICATION_TYPE.NONE, null);
                }
                else if (m_ptrIAnimationTimer == null)
                {
                    m_ptrDilithiumBg.color = dilithiumColor;

                    m_ptrDilithium.enabled = true;
                    m_ptrDilithiumCount.enabled = true;
                    m_ptrDilithiumSymbol.enabled = true;

                    GameObject.Destroy(m_ptrAddedRewardText);
                    SetRewardAnimationState(RewardAnimation.LevelCheck);
                }

                break;

            // Fires EVENT_LEVEL_INCREASED once per level change. When the rate-app rule matches,
            // it waits two animation times before moving to Xp.
            case RewardAnimation.LevelCheck:

                if (m_iPrevLevelCount != g_icurrentLevel)
                {
                    m_iPrevLevelCount = g_icurrentLevel;
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_LEVEL_INCREASED);
                    if (g_icurrentLevel >= m_iMinLevelToShowRateApp && !MainDriver.GetSharedInstance().IsGameRatedAlredy())
                    {
                        // For example, with a start of 5 and a gap of 3, levels 5, 8 and 11 give 0
                        // and match, while level 6 gives 1. A gap of zero would make % throw
                        // DivideByZeroException.
                        int levelNumber = (g_icurrentLevel - m_iMinLevelToShowRateApp) % m_iLevelGap;

                        if (levelNumber == 0)
                        {
                            m_bIsRateAppShouldBePlayed = true;
                            m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME * 2, Const.NOTIFICATION_TYPE.NONE, null);
                        }
                    }
                }
                else if (m_ptrIAnimationTimer == null)
                {
                    if (m_bIsRateAppShouldBePlayed == true)
                    {
                        m_bIsRateAppShouldBePlayed = false;
                    }
                    SetRewardAnimationState(RewardAnimation.Xp);
                }
                break;
            // The XP label is not written here; IncreaseLevel or EVENT_SCORE_UPDATE has already
            // set it. This state syncs the count, waits two animation times, then returns to None
            // and flags completion.
            case RewardAnimation.Xp:
                if (m_iPrevXpCount != g_iXP)
                {
                    m_iPrevXpCount = g_iXP;
                    m_ptrIAnimationTimer = TimerController.SharedInstance().AddTimer(ANIMATION_TIME * 2, Const.NOTIFICATION_TYPE.NONE, null);
                }
                else if (m_iPrevXpCount == g_iXP && m_ptrIAnimationTimer == null)
                {
                    SetRewardAnimationState(RewardAnimation.None);
                    m_bIsRewardUpdated = true;
                }
                break;
        }
    }

    /// <summary>
    /// Completion needs both the finished sequence and the end of any reward tile timer. Resetting
    /// the flag makes the event fire once per sequence.
    /// </summary>
    private void UpdateXPIncreased()
    {
        if (m_bIsResourceRoomAnimTileDeleted == true && m_bIsRewardUpdated == true)
        {
            m_bIsRewardUpdated = false;
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HUD_UPDATE_ANIMATION_COMPLETED);
        }
    }

    /// <summary>
    /// Places a grey tile 300 units in front of the given tile, with a label listing only the
    /// totals that rose since they were last shown. It runs from EVENT_SCORE_UPDATE, before
    /// RewardsAnimation syncs the counts. The tile destroys itself after 2.5 seconds, and a timer
    /// of the same length marks it gone for UpdateXPIncreased.
    /// </summary>
    private void CreateRewardsCollectedAtTile(Tile tile)
    {
        float fTileDestoryDuration = 2.5f;
        m_bIsResourceRoomAnimTileDeleted = false;
        m_ptrITileTimer = TimerController.SharedInstance().AddTimer(fTileDestoryDuration, Const.NOTIFICATION_TYPE.NONE, null);

        GameObject TileAtRoomPos = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/GreyTile");
        TileAtRoomPos.transform.parent = tile.m_pGameObjectPtr.transform;
        TileAtRoomPos.transform.localPosition = new Vector3(0, 0, -300);

        GameObject labelReward = Utility.instantiateGameObjectFormBundle(null, "Common/Prefabs/Label_Reward");
        labelReward.transform.parent = TileAtRoomPos.transform;
        labelReward.transform.localPosition = new Vector3(-65, 0, -1);
        labelReward.transform.localScale = new Vector3(1f, 1f, 1f);
        UILabel ptrLblReward = labelReward.GetComponent<UILabel>();

        // XP prev 40 and now 55, with command prev 100 and now 130, gives "+15 XP\n+30 Command\n".
        // Decreases are not listed.
        if (m_iPrevXpCount != g_iXP && g_iXP > m_iPrevXpCount)
        {
            ptrLblReward.text = "+" + (g_iXP - m_iPrevXpCount) + " XP\n";
        }
        if (m_iPrevCommandCount != g_iCommand && g_iCommand > m_iPrevCommandCount)
        {
            ptrLblReward.text = ptrLblReward.text + "+" + (g_iCommand - m_iPrevCommandCount) + " Command\n";
        }
        if (m_iPrevResearchCount != g_iResearch && g_iResearch > m_iPrevResearchCount)
        {

            ptrLblReward.text = ptrLblReward.text + "+" + (g_iResearch - m_iPrevResearchCount) + " Research\n";
        }
        if (m_iPrevPowerCount != g_iPower && g_iPower > m_iPrevPowerCount)
        {

            ptrLblReward.text = ptrLblReward.text + "+" + (g_iPower - m_iPrevPowerCount) + " Power\n";
        }

        if (m_iPrevDilithiumCount != g_iDilithium && g_iDilithium > m_iPrevDilithiumCount)
        {

            ptrLblReward.text = ptrLblReward.text + "+" + (g_iDilithium - m_iPrevDilithiumCount) + " Dilithium";
        }

        GameObject.Destroy(TileAtRoomPos, fTileDestoryDuration);
    }

    /// <summary>
    /// After every accepted change, the current and previous states are equal, so this guard only
    /// drops a request for the state already active.
    /// </summary>
    private void SetRewardAnimationState(RewardAnimation curAnimState)
    {
        if (curAnimState == m_ePrevAnimationState)
            return;
        m_eCurAnimationState = curAnimState;
        m_ePrevAnimationState = curAnimState;
    }
    /// <summary>
    /// Registers 14 events. UnRegisterEvents removes the same 14, so both lists must change
    /// together.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CREW_ADDED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CREW_REMOVED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CREW_ASSIGNED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CREW_UNASSIGNED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_PROBE_ADDED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_PROBE_REMOVED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_PROBE_SENT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_PROBE_RETURNED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SCORE_UPDATE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOWSICKCREW_INSICKBAY, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CONVERT_REWARD_YES, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_COST_REFRESH, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CREATE_RESOURCE_CONVERSION_SUCCESS_POPUP, this);
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREW_ADDED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREW_REMOVED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREW_ASSIGNED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREW_UNASSIGNED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PROBE_ADDED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PROBE_REMOVED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PROBE_SENT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PROBE_RETURNED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCORE_UPDATE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOWSICKCREW_INSICKBAY, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CONVERT_REWARD_YES, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_COST_REFRESH, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREATE_RESOURCE_CONVERSION_SUCCESS_POPUP, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_TIMER_DESTROYED:
                // data is the destroyed Timer. Reference comparison tells which wait ended, and
                // other timers are ignored.
                if ((Timer)data == m_ptrIAnimationTimer)
                {
                    m_ptrIAnimationTimer = null;
                }
                else if ((Timer)data == m_ptrITileTimer)
                {
                    m_ptrITileTimer = null;
                    m_bIsResourceRoomAnimTileDeleted = true;
                }
                break;
            // Applies the conversion staged by ConvertDilithiumWithReward, then saves the totals.
            case EventId.EVENT_CONVERT_REWARD_YES:
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Confirm);
                ConvertDilithium(true);
                SessionManager.SharedInstance().UpdateHUDDetailsKey();
                break;
            case EventId.EVENT_CREATE_RESOURCE_CONVERSION_SUCCESS_POPUP:

                // Reads the reward type and amount left on the popup instance and registers a
                // back-button delegate for the current UI state. It then binds the popup to the UI
                // root before Init and shows the message, for example "You have successfully
                // converted 500 Command."
                string reward = UIController.GetSharedInstance().GetPopupSharedInstance().dilithiumConversionRewardType;
                int rewardCount = UIController.GetSharedInstance().GetPopupSharedInstance().dilithiumConversionRewardAmount;
                UIController.GetSharedInstance().AddDeviceBackbuttondelegate(UIController.GetSharedInstance().GetCurrentDelegateState(UIController.GetSharedInstance().GetCurrentUIState()));
                UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
                UIController.GetSharedInstance().GetPopupSharedInstance().Init();
                UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup("Congratulations", "You have successfully converted " + rewardCount + " " + reward + ".", "Ok", string.Empty);
                break;

            // A new crew member counts toward both the total and the available number.
            case EventId.EVENT_CREW_ADDED:
                ++g_iTotalCrew;
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.CREW, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);

                ++g_iAvailableCrew;
                m_ptrActiveCrewReq.text = g_iAvailableCrew + "/" + g_iTotalCrew;
                break;
            case EventId.EVENT_CREW_ASSIGNED:
                // The available count is kept from going below zero.
                if (g_iAvailableCrew > 0)
                {
                    g_iAvailableCrew--;

                }
                m_ptrActiveCrewReq.text = g_iAvailableCrew + "/" + g_iTotalCrew;
                break;
            case EventId.EVENT_CREW_UNASSIGNED:
                ++g_iAvailableCrew;
                m_ptrActiveCrewReq.text = g_iAvailableCrew + "/" + g_iTotalCrew;
                break;
            case EventId.EVENT_CREW_REMOVED:
                // The total is lowered without a floor, while the available count is floored at
                // zero.
                g_iTotalCrew--;
                if (g_iAvailableCrew > 0)
                {
                    g_iAvailableCrew--;

                }
                m_ptrActiveCrewReq.text = g_iAvailableCrew + "/" + g_iTotalCrew;
                break;
            case EventId.EVENT_SHOWSICKCREW_INSICKBAY:
                break;
            case EventId.EVENT_PROBE_ADDED:
                ++g_iTotalProbes;
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.PROBE, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN, null);

                ++g_iAvailableProbes;
                m_TotalProbesCount.text = g_iAvailableProbes + "/" + g_iTotalProbes;
                break;
            // Both probe counts are floored at zero.
            case EventId.EVENT_PROBE_REMOVED:
                if (g_iTotalProbes > 0)
                    g_iTotalProbes--;
                if (g_iAvailableProbes > 0)
                    g_iAvailableProbes--;
                m_TotalProbesCount.text = g_iAvailableProbes + "/" + g_iTotalProbes;
                break;
            // Only the available count changes. The total stays the same while the probe is away.
            case EventId.EVENT_PROBE_SENT:
                g_iAvailableProbes--;
                m_TotalProbesCount.text = g_iAvailableProbes + "/" + g_iTotalProbes;
                break;
            case EventId.EVENT_PROBE_RETURNED:
                ++g_iAvailableProbes;
                m_TotalProbesCount.text = g_iAvailableProbes + "/" + g_iTotalProbes;
                break;
            // Labels update at once, but the previous counts do not, so RewardsAnimation still
            // shows these changes as deltas. data may be a Tile, which gets a reward summary, or
            // null.
            case EventId.EVENT_SCORE_UPDATE:
                m_ptrCommandCount.text = convertHUDValues(g_iCommand);
                m_ptrResearchCount.text = convertHUDValues(g_iResearch);
                m_ptrPowerCount.text = convertHUDValues(g_iPower);
                m_ptrDilithiumCount.text = convertHUDValues(g_iDilithium);
                m_ptrXpCount.text = g_iXP.ToString();
                UIController.GetSharedInstance().SetAssignmentcount(AssignmentManager.GetSharedInstance().GetCurrentLevelAssignments(GetCurrentLevel()).Count);
                if (((Tile)data) != null)
                    CreateRewardsCollectedAtTile((Tile)data);

                // Announces the XP change and saves the new totals.
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_XP_INCREASED);
                SessionManager.SharedInstance().UpdateHUDDetailsKey();
                break;
            case EventId.EVENT_COST_REFRESH:
                break;

            default:
                break;
        }
    }
    public UILabel GetAvailableCrewText()
    {
        return m_ptrActiveCrewReq;
    }

    /// <summary>
    /// Fills the four cost panels BottomPannel_01a to 01d under the parent. Blink clones left from
    /// an earlier display are removed first. An unaffordable amount blinks through TextBlink, a
    /// zero cost leaves the label empty, and any other cost shows the plain number. The dilithium
    /// panel stays hidden unless the cost is dilithium only.
    /// </summary>
    public void displayHudCostDetails(Cost _cost, Transform _parentObject)
    {
        bool flag = false;
        // A cost of 0/0/0/25 sets the flag, so the command panel is hidden and the dilithium panel
        // shown in its place.
        if (_cost.command == 0 && _cost.research == 0 &&
            _cost.power == 0 && _cost.badges != 0)
        {
            flag = true;
        }

        Transform ptrCost_CommandPanel_Obj = _parentObject.FindChild("BottomPannel_01a");
        ptrCost_CommandPanel_Obj.gameObject.SetActive(true);

        UILabel ptrCost_CommandCount_Obj = ptrCost_CommandPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
        ptrCost_CommandCount_Obj.text = string.Empty;
        string str_CommandRequired = _cost.command.ToString();

        // Removes a blink clone left by an earlier call, so a stale blinking amount does not sit
        // over the new one.
        if (ptrCost_CommandPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
        {
            GameObject.Destroy(ptrCost_CommandPanel_Obj.FindChild("Text Blink(Clone)").gameObject);
        }

        Transform ptrCost_ResearchPanel_Obj = _parentObject.FindChild("BottomPannel_01b");
        UILabel ptrCost_ResearchCount_Obj = ptrCost_ResearchPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
        ptrCost_ResearchCount_Obj.text = string.Empty;
        string str_ResearchRequired = _cost.research.ToString();

        if (ptrCost_ResearchPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
        {
            GameObject.Destroy(ptrCost_ResearchPanel_Obj.FindChild("Text Blink(Clone)").gameObject);
        }

        Transform ptrCost_PowerPanel_Obj = _parentObject.FindChild("BottomPannel_01c");
        UILabel ptrCost_PowerCount_Obj = ptrCost_PowerPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
        ptrCost_PowerCount_Obj.text = string.Empty;
        string str_PowerRequired = _cost.power.ToString();

        if (ptrCost_PowerPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
        {
            GameObject.Destroy(ptrCost_PowerPanel_Obj.FindChild("Text Blink(Clone)").gameObject);
        }

        Transform ptrCost_DilithiumPanel_Obj = _parentObject.FindChild("BottomPannel_01d");
        UILabel ptrCost_DilithiumCount_Obj = null;
        string str_DilithiumRequired = null;

        // The dilithium panel is optional. Without it the string stays null and the dilithium step
        // below is skipped.
        if (ptrCost_DilithiumPanel_Obj != null)
        {
            ptrCost_DilithiumPanel_Obj.gameObject.SetActive(false);
            ptrCost_DilithiumCount_Obj = ptrCost_DilithiumPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
            ptrCost_DilithiumCount_Obj.text = string.Empty;
            str_DilithiumRequired = _cost.badges.ToString();

            if (ptrCost_DilithiumPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
            {
                GameObject.Destroy(ptrCost_DilithiumPanel_Obj.FindChild("Text Blink(Clone)").gameObject);
            }
        }
        if (flag)
        {
            ptrCost_CommandPanel_Obj.gameObject.SetActive(false);
            ptrCost_DilithiumPanel_Obj.gameObject.SetActive(true);
            str_DilithiumRequired = _cost.badges.ToString();

        }

        // With 80 command, a cost of 100 blinks "100". A cost of 0 leaves the label empty, and a
        // cost of 60 shows "60".
        if (g_iCommand < int.Parse(str_CommandRequired))
        {
            TextBlink.getSharedInstance().setParentObject(ptrCost_CommandPanel_Obj);
            TextBlink.getSharedInstance().playBlinkAnimation(str_CommandRequired, ptrCost_CommandCount_Obj);
        }
        else if (int.Parse(str_CommandRequired) == 0)
        {
            ptrCost_CommandCount_Obj.text = string.Empty;
        }
        else
            ptrCost_CommandCount_Obj.text = str_CommandRequired;

        if (g_iResearch < int.Parse(str_ResearchRequired))
        {
            TextBlink.getSharedInstance().setParentObject(ptrCost_ResearchPanel_Obj);
            TextBlink.getSharedInstance().playBlinkAnimation(str_ResearchRequired, ptrCost_ResearchCount_Obj);
        }
        else if (int.Parse(str_ResearchRequired) == 0)
        {
            ptrCost_ResearchCount_Obj.text = string.Empty;
        }
        else
            ptrCost_ResearchCount_Obj.text = str_ResearchRequired;

        if (g_iPower < int.Parse(str_PowerRequired))
        {
            TextBlink.getSharedInstance().setParentObject(ptrCost_PowerPanel_Obj);
            TextBlink.getSharedInstance().playBlinkAnimation(str_PowerRequired, ptrCost_PowerCount_Obj);
        }
        else if (int.Parse(str_PowerRequired) == 0)
        {
            ptrCost_PowerCount_Obj.text = string.Empty;
        }
        else
            ptrCost_PowerCount_Obj.text = str_PowerRequired;

        // A zero or absent dilithium cost leaves the dilithium label empty, as cleared above.
        if (str_DilithiumRequired != null && int.Parse(str_DilithiumRequired) != 0)
        {
            if (g_iDilithium < int.Parse(str_DilithiumRequired))
            {
                TextBlink.getSharedInstance().setParentObject(ptrCost_DilithiumPanel_Obj);
                TextBlink.getSharedInstance().playBlinkAnimation(str_DilithiumRequired, ptrCost_DilithiumCount_Obj);
            }
            else if (int.Parse(str_DilithiumRequired) == 0)
            {
                ptrCost_DilithiumCount_Obj.text = string.Empty;
            }
            else
                ptrCost_DilithiumCount_Obj.text = str_DilithiumRequired;
        }
    }

    /// <summary>
    /// Reads back the amounts currently shown, from the Numeric label or from a blink clone's Text
    /// child, and checks them against the current totals. Amounts that are now affordable stop
    /// blinking. Returns true only when no shown amount is still unaffordable, and an empty label
    /// counts as affordable.
    /// </summary>
    public bool refreshCostDetails(Transform _parentObject)
    {
        bool flag = false;
        bool commandFlag = true, researchFlag = true, powerFlag = true, dilithiumFlag = true;

        Transform ptrCost_CommandPanel_Obj = _parentObject.FindChild("BottomPannel_01a");
        UILabel ptrCost_CommandCount_Obj = ptrCost_CommandPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
        string tempCommand = ptrCost_CommandCount_Obj.text;
        if (ptrCost_CommandPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
        {
            GameObject textBlink = ptrCost_CommandPanel_Obj.FindChild("Text Blink(Clone)").gameObject;
            UILabel lblCommand = textBlink.transform.FindChild("Text").GetComponent<UILabel>();
            // Unity's bool conversion on the component is false for a missing or destroyed label,
            // which keeps the Numeric text.
            if (lblCommand)
            {
                tempCommand = lblCommand.text;
            }
        }

        Transform ptrCost_ResearchPanel_Obj = _parentObject.FindChild("BottomPannel_01b");
        UILabel ptrCost_ResearchCount_Obj = ptrCost_ResearchPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
        string tempResearch = ptrCost_ResearchCount_Obj.text;

        if (ptrCost_ResearchPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
        {
            GameObject textBlink = ptrCost_ResearchPanel_Obj.FindChild("Text Blink(Clone)").gameObject;
            UILabel lblResearch = textBlink.transform.FindChild("Text").GetComponent<UILabel>();
            if (lblResearch)
            {
                tempResearch = lblResearch.text;
            }
        }

        Transform ptrCost_PowerPanel_Obj = _parentObject.FindChild("BottomPannel_01c");
        UILabel ptrCost_PowerCount_Obj = ptrCost_PowerPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
        string tempPower = ptrCost_PowerCount_Obj.text;

        if (ptrCost_PowerPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
        {
            GameObject textBlink = ptrCost_PowerPanel_Obj.FindChild("Text Blink(Clone)").gameObject;
            UILabel lblPower = textBlink.transform.FindChild("Text").GetComponent<UILabel>();
            if (lblPower)
            {
                tempPower = lblPower.text;
            }
        }

        Transform ptrCost_DilithiumPanel_Obj = _parentObject.FindChild("BottomPannel_01d");
        UILabel ptrCost_DilithiumCount_Obj = null;
        String tempDilithium = null;

        if (ptrCost_DilithiumPanel_Obj != null)
        {
            ptrCost_DilithiumCount_Obj = ptrCost_DilithiumPanel_Obj.FindChild("Numeric").GetComponent<UILabel>();
            tempDilithium = ptrCost_DilithiumCount_Obj.text;

            if (ptrCost_DilithiumPanel_Obj.FindChild("Text Blink(Clone)") != null as GameObject)
            {
                GameObject textBlink = ptrCost_DilithiumPanel_Obj.FindChild("Text Blink(Clone)").gameObject;
                UILabel lblDilithium = textBlink.transform.FindChild("Text").GetComponent<UILabel>();
                if (lblDilithium != null)
                {
                    tempDilithium = lblDilithium.text;
                }
            }
        }

        // For example, a blinking "100" with 120 command now passes. The blink is removed and the
        // label shows "100" again.
        if (tempCommand != null && tempCommand.Length != 0)
        {
            if (g_iCommand >= int.Parse(tempCommand))
            {
                TextBlink.getSharedInstance().setParentObject(ptrCost_CommandPanel_Obj);
                // removeParentObject takes no panel, so setParentObject must come first to say
                // which panel's blink to remove.
                TextBlink.getSharedInstance().removeParentObject();

                if (int.Parse(tempCommand) == 0)
                {
                    ptrCost_CommandCount_Obj.text = string.Empty;
                }
                else
                    ptrCost_CommandCount_Obj.text = tempCommand;
            }
            else
            {
                commandFlag = false;
            }

        }
        if (tempResearch != null && tempResearch.Length != 0)
        {
            if (g_iResearch >= int.Parse(tempResearch))
            {
                TextBlink.getSharedInstance().setParentObject(ptrCost_ResearchPanel_Obj);
                TextBlink.getSharedInstance().removeParentObject();

                if (int.Parse(tempResearch) == 0)
                {
                    ptrCost_ResearchCount_Obj.text = string.Empty;
                }
                else
                    ptrCost_ResearchCount_Obj.text = tempResearch;
            }
            else
            {
                researchFlag = false;
            }

        }
        if (tempPower != null && tempPower.Length != 0)
        {
            if (g_iPower >= int.Parse(tempPower))
            {
                TextBlink.getSharedInstance().setParentObject(ptrCost_PowerPanel_Obj);
                TextBlink.getSharedInstance().removeParentObject();

                if (int.Parse(tempPower) == 0)
                {
                    ptrCost_PowerCount_Obj.text = string.Empty;
                }
                else
                    ptrCost_PowerCount_Obj.text = tempPower;
            }
            else
            {
                powerFlag = false;
            }
        }
        // The dilithium amount is checked whenever its label holds text, whether or not its panel
        // is active.
        if (tempDilithium != null && tempDilithium.Length != 0)
        {
            if (g_iDilithium >= int.Parse(tempDilithium))
            {
                TextBlink.getSharedInstance().setParentObject(ptrCost_DilithiumPanel_Obj);
                TextBlink.getSharedInstance().removeParentObject();

                if (int.Parse(tempDilithium) == 0)
                {
                    ptrCost_DilithiumCount_Obj.text = string.Empty;
                }
                else
                    ptrCost_DilithiumCount_Obj.text = tempDilithium;
            }
            else
            {
                dilithiumFlag = false;
            }
        }

        // One still-unaffordable resource is enough to return false.
        if (commandFlag == true && researchFlag == true && powerFlag == true && dilithiumFlag == true)
        {
            flag = true;
        }

        return flag;
    }
}
