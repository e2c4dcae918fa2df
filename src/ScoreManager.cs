/*
 * Shows floating score text above the ship and adds the amounts to the HUD totals. Two events feed
 * it. A generate-score event is handled at once by the two-argument GenerateScore, which spawns a
 * positive popup, credits the HUD and minigame counters and checks achievements. A comet-collision
 * event queues the comet's threshold cost as negative entries in two parallel lists. Update moves
 * popups up and destroys them once they are past 150 units from the ship trigger, then shows one
 * queued entry whenever no popup is left.
 */
using UnityEngine;                          
using System.Collections;
using System.Collections.Generic;

public class ScoreManager : IEventListener
{
    private const string COMMAND = "command";
    private const string POWER = "power";
    private const string RESEARCH = "research";
    private const string DILITHIUM = "dilithium";

    private const string COMET1 = "o1536";
    private const string COMET2 = "o1537";
    private const string COMET3 = "o1676";

    private GameObject m_ptrScore;
    private string scoreFont;
    private float m_iRed;
    private float m_iGreen;
    private float m_iBlue;
    private string m_strRewardType;
    private Color scoreColor;

    /// <summary>
    /// Color32 components in 0–255 convert to Color's 0–1 range, so these are full-intensity
    /// yellow, cyan, red and black.
    /// </summary>
    private Color commandScoreColor = (Color32)new Color32( 255, 255, 0, 255 );
    private Color researchScoreColor = (Color32)new Color32( 0, 255, 255, 255 );
    private Color powerScoreColor = (Color32)new Color32( 255, 0, 0, 255 );
    private Color dilithiumScoreColor = (Color32)new Color32( 0, 0, 0, 255 );

    /// <summary>
    /// Holds one MiniGame per entity in the oc103 group; Init fills it and GetThresholdPoint
    /// searches it by code.
    /// </summary>
    private List<MiniGame> m_MinigameAstroidList = new List<MiniGame>();
    /// <summary>
    /// Parallel queue with m_pszScore: the same index in both lists is one pending popup, so
    /// entries must always be added and removed in both together.
    /// </summary>
    private List<string> m_pszScoreType = new List<string>();
    private List<int> m_pszScore = new List<int>();
    
    /// <summary>
    /// These totals are static, so they add up across every ScoreManager instance and nothing in
    /// this class resets them.
    /// </summary>
    public static int m_iMiniGamePower = 0;
    public static int m_iMiniGameCommand = 0;
    public static int m_iMiniGameResearch = 0;

    private int scoreIndex;

    public ScoreManager()
    {
        Init();
        RegisterEvents();
    }

    private void Init()
    {
        m_ptrScore = new GameObject("Scores");

        // Each key in the group's entities table is a minigame code; prefixing "oc103-" forms the
        // lookup code for its full hash table.
        Hashtable minigames = ((Hashtable)MainDriver.g_hashEntityGroups["oc103"])["entities"] as Hashtable;
        foreach(string entry in minigames.Keys)
        {
            Hashtable r2 = HashTableRetrieval.GetHashTableFromStringCode("oc103-" + entry);
            MiniGame bmg = new MiniGame(r2);

            m_MinigameAstroidList.Add(bmg);
        }

        scoreFont = "Common/Prefabs/Score";
    }

    public void Destroy()
    {
        GameObject.Destroy(m_ptrScore);
        UnRegisterEvents();
        m_MinigameAstroidList = null;
        m_pszScoreType = null;
        m_pszScore = null;
    }

    /// <summary>
    /// MoveScore runs first. Unity finishes Destroy only after the current frame, so a popup
    /// removed there still counts as a child in GenerateScore until the next frame.
    /// </summary>
    public void Update()
    {
        MoveScore();
        GenerateScore();
    }

    /// <summary>
    /// Drains the queue one entry per popup. It acts only when no popup is on screen, and the break
    /// after the first pass means only the entry at index 0 is shown. Example: a comet threshold of
    /// command 3 and research 2 queues [command -3, research -2]. The first pass shows "-3" in
    /// yellow and subtracts 3 from the HUD command total. The research entry waits until that popup
    /// has risen past 150 units and been destroyed, about 1.5 seconds at 100 units per second.
    /// </summary>
    private void GenerateScore()
    {
        if ((m_ptrScore.transform.childCount == 0) && m_pszScore.Count > 0)
        {
            GameObject score = Utility.instantiateGameObjectFormBundle(null, scoreFont);
            score.transform.position = Const.g_ptrSpaceShipTrigger.transform.position;
            score.transform.parent = m_ptrScore.transform;

            foreach(string entry in m_pszScoreType)
            {
                // IndexOf returns the first match, which on the first pass is always 0.
                int index = m_pszScoreType.IndexOf(entry);

                TextMesh textObj = score.GetComponent<TextMesh>();
                // Queued values are already negative, so no sign is added here, unlike the "+"
                // used by the other overload.
                textObj.text = string.Empty + m_pszScore[index];

                score.name = m_pszScoreType[index];

                switch (m_pszScoreType[index])
                {
                    case COMMAND:
                        scoreColor = commandScoreColor;
                        HUDdisplay.g_iCommand += m_pszScore[index];
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
                        break;

                    case POWER:
                        scoreColor = powerScoreColor;
                        HUDdisplay.g_iPower += m_pszScore[index];
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
                        break;

                    case RESEARCH:
                        scoreColor = researchScoreColor;
                        HUDdisplay.g_iResearch += m_pszScore[index];
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
                        break;

                    case DILITHIUM:
                        scoreColor = dilithiumScoreColor;
                        HUDdisplay.g_iDilithium += m_pszScore[index];
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SCORE_UPDATE);
                        break;
                }
                score.GetComponent<TextMesh>().color = scoreColor;

                // Removing from a list inside its own foreach would throw on the next step, so the
                // break right after is what lets the loop end cleanly.
                m_pszScoreType.RemoveAt(index);
                m_pszScore.RemoveAt(index);
                break;
            }
        }
    }

    /// <summary>
    /// Handles one collected reward at once, without the queue. On Ship2 the amount is doubled and
    /// shown as two halves: score 5 becomes 10, the text reads "5+5" and 10 is credited. Other
    /// ships show "+5" and credit 5.
    /// </summary>
    private void GenerateScore( RewardManager.ERewardType rewardType, int score)
    {
        GameObject scoreObj = Utility.instantiateGameObjectFormBundle( null, scoreFont );
        scoreObj.transform.position = Const.g_ptrSpaceShipTrigger.transform.position;
        scoreObj.transform.parent = m_ptrScore.transform;

        string scoreString = string.Empty;

        if (SpaceShipManager.g_eCurSpaceShip == ESpaceShip.Ship2)
        {
            score = (score * 2);
            scoreString = ((score / 2) + "+" + (score / 2));
        }
        else
        {
            scoreString = "+" + score;
        }

        TextMesh textMesh = scoreObj.GetComponent<TextMesh>();
        textMesh.text = scoreString;

        // SetColor must run first because it fills m_strRewardType and the RGB fields used below.
        // A reward type without a case in SetColor keeps whatever the previous call left there.
        SetColor(rewardType);

        // SetColor gives Dilithium no RGB values, so its popup keeps the prefab's own text color.
        if (rewardType != RewardManager.ERewardType.Dilithium)
        {
            scoreObj.GetComponent<TextMesh>().color = new Color(m_iRed / 255f, m_iGreen / 255f, m_iBlue / 255f, 1f);
        }

        // Only command, power and research feed the static minigame totals and the achievement
        // checks; dilithium changes only the HUD total.
        switch (m_strRewardType)
        {
            case COMMAND:
                HUDdisplay.g_iCommand += score;
                m_iMiniGameCommand += score;
                AchievementManager.GetSharedInstance().CheckAchievements( Achievements.ACHIEVEMENT_TYPE.MINIGAME, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMMAND, null );
                break;

            case POWER:
                HUDdisplay.g_iPower += score;
                m_iMiniGamePower += score;
                AchievementManager.GetSharedInstance().CheckAchievements( Achievements.ACHIEVEMENT_TYPE.MINIGAME, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.POWER, null );
                break;

            case RESEARCH:
                HUDdisplay.g_iResearch += score;
                m_iMiniGameResearch += score;
                AchievementManager.GetSharedInstance().CheckAchievements( Achievements.ACHIEVEMENT_TYPE.MINIGAME, Achievements.ACHIEVEMENT_SUB_TYPE.COLLECT, Achievements.ACHIEVEMENT_CURRENCY_TYPE.RESEARCH, null );
                break;

            case DILITHIUM:
                HUDdisplay.g_iDilithium += score;
                break;
        }
        // One score update event is sent per collected reward, after the HUD total has changed.
        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_SCORE_UPDATE );

    }

    /// <summary>
    /// Each popup climbs 100 units per second and is destroyed once it is more than 150 units from
    /// the ship trigger. Because Destroy is deferred, childCount and the child indices stay stable
    /// for the rest of this loop.
    /// </summary>
    private void MoveScore()
    {
        if(m_ptrScore.transform.childCount > 0)
        {
            for(int i = 0; i < m_ptrScore.transform.childCount; i++)
            {
                Transform t = m_ptrScore.transform.GetChild(i);
                if(t)
                {
                    t.Translate(Vector3.up * 100f * Time.deltaTime);
                }

                if(Vector3.Distance(t.position,Const.g_ptrSpaceShipTrigger.transform.position) > 150.0f)
                {
                    DestroyScore(t.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Returns the threshold cost of the first minigame whose code matches. An unknown code falls
    /// back to the first minigame's threshold, and with an empty list that fallback throws.
    /// </summary>
    private Cost GetThresholdPoint(string cometCode)
    {  
        foreach(MiniGame game in m_MinigameAstroidList)
        {
            if(game.code == cometCode)
            {
                MiniGame.MiniGameCost msc = game.miniGamecost[0];
                return (msc.thresholdPoint);
            }
        }
        return (m_MinigameAstroidList[0].miniGamecost[0].thresholdPoint);
    }

    /// <summary>
    /// Queues one negative entry per positive threshold currency, in the order command, research,
    /// power, so a comet hit takes points away. Dilithium is never queued here. The scoreColor set
    /// here is overwritten when GenerateScore picks the entry up.
    /// </summary>
    private void PopulateRewardList(string cometCode)
    {
        Cost thresholdPoint = GetThresholdPoint(cometCode);
        int score = 0;
        if(thresholdPoint.command > 0)
        {
            score = thresholdPoint.command * -1;
            scoreColor = commandScoreColor;
            m_pszScoreType.Add(COMMAND);
            m_pszScore.Add(score);
        }

        if(thresholdPoint.research > 0)
        {
            score = thresholdPoint.research * -1;
            scoreColor = researchScoreColor;
            m_pszScoreType.Add(RESEARCH);
            m_pszScore.Add(score);
        }

        if(thresholdPoint.power > 0)
        {
            score = thresholdPoint.power * -1;
            scoreColor = powerScoreColor;
            m_pszScoreType.Add(POWER);
            m_pszScore.Add(score);
        }
    }

    private void DestroyScore(GameObject score)
    {
        GameObject.Destroy(score);
    }

    /// <summary>
    /// Maps a reward type to its currency string and to display RGB on a 0–255 scale. The small,
    /// medium and large variants of a currency share identical values.
    /// </summary>
    private void SetColor(RewardManager.ERewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardManager.ERewardType.Command_Large:
                m_strRewardType = COMMAND;
                scoreColor = commandScoreColor;
                m_iRed = 235; //yellow
                m_iGreen = 255;
                m_iBlue = 0;
                break;

            case RewardManager.ERewardType.Command_Medium:
                m_strRewardType = COMMAND;
                scoreColor = commandScoreColor;
                m_iRed = 235; //yellow
                m_iGreen = 255;
                m_iBlue = 0;
                break;

            case RewardManager.ERewardType.Command_Small:
                m_strRewardType = COMMAND;
                scoreColor = commandScoreColor;
                m_iRed = 235; //yellow
                m_iGreen = 255;
                m_iBlue = 0;
                break;

            case RewardManager.ERewardType.Dilithium:
                m_strRewardType = DILITHIUM;
                scoreColor = dilithiumScoreColor;
                break;

            case RewardManager.ERewardType.Research_Large:
                m_strRewardType = RESEARCH;
                scoreColor = researchScoreColor;
                m_iRed = 0;
                m_iGreen = 129; //baby blue
                m_iBlue = 238;
                break;

            case RewardManager.ERewardType.Research_Medium:
                m_strRewardType = RESEARCH;
                scoreColor = researchScoreColor;
                m_iRed = 0;
                m_iGreen = 129; //baby blue
                m_iBlue = 238;
                break;

            case RewardManager.ERewardType.Research_Small:
                m_strRewardType = RESEARCH;
                scoreColor = researchScoreColor;
                m_iRed = 0;
                m_iGreen = 129; //baby blue
                m_iBlue = 238;
                break;

            case RewardManager.ERewardType.Power_Large:
                m_strRewardType = POWER;
                scoreColor = powerScoreColor;
                m_iRed = 135; //Crimson red, RGB (135,0,0)
                m_iGreen = 0;
                m_iBlue = 0;
                break;

            case RewardManager.ERewardType.Power_Medium:
                m_strRewardType = POWER;
                scoreColor = powerScoreColor;
                m_iRed = 135; //Crimson red, RGB (135,0,0)
                m_iGreen = 0;
                m_iBlue = 0;
                break;

            case RewardManager.ERewardType.Power_Small:
                m_strRewardType = POWER;
                scoreColor = powerScoreColor;
                m_iRed = 135; //Crimson red, RGB (135,0,0)
                m_iGreen = 0;
                m_iBlue = 0;
                break;
        }
    }

    /// <summary>
    /// Both events added here have matching removals in UnRegisterEvents, and the two lists must
    /// stay in step.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_GENERATE_SCORE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_COMET_COLLIDED, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GENERATE_SCORE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_COMET_COLLIDED, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_GENERATE_SCORE:
                {
                    Hashtable hData = data as Hashtable;
                    // The payload carries the amount under "Score" and the reward type as an int
                    // under "RewardType", which is cast to ERewardType by value.
                    int scoreValue = (int)hData["Score"];
                    RewardManager.ERewardType rewardType = (RewardManager.ERewardType)(int)hData["RewardType"];

                    GenerateScore(rewardType, scoreValue);

                }
                break;

            case EventId.EVENT_COMET_COLLIDED:
                {
                    Hashtable hData = data as Hashtable;
                    // The comet name is used as a minigame code for the threshold lookup.
                    PopulateRewardList((string)hData["CometName"]);
                }
                break;
        }
    }
}
