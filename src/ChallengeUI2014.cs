/*
 * Drives the challenge HUD: an attack bar at the top and a defense bar at the bottom, each with
 * twelve cube slots, plus a start/pause overlay and its buttons. Each slot is a pair of sprites,
 * one active and one inactive, and enabling one while disabling the other shows the slot as filled
 * or empty. Awake caches the slot sprites and registers with the shared EventHandler, and
 * OnDestroy unregisters. Cube-collected events fill the slot at the new count, and action-used
 * events empty slots from Before down to After. The button handlers start, pause, resume or abort
 * the current challenge through ChallengeControl, and m_bPaused decides whether the start button
 * begins or resumes. In tutorial mode, starting adds a two-second timer; when that timer is
 * destroyed a character is fired, and three seconds later InvokeEvent spawns the tutorial cubes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IEventListener so the shared EventHandler can call Event_Handler_Callback for the
/// five event ids added in RegisterEvents.
/// </summary>
public class ChallengeUI2014 : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Parallel slot lists for each bar: index 0 is Panel01 and index 11 is Panel12. Index i in the
    /// active list and index i in the inactive list refer to the same slot, so every toggle changes
    /// both together.
    /// </summary>
    List<UISprite> m_pszInactiveAttackCubes;
    List<UISprite> m_pszInactiveDefenseCubes;
    List<UISprite> m_pszActiveAttackCubes;
    List<UISprite> m_pszActiveDefenseCubes;
    /// <summary>
    /// Hierarchy roots. The bars are found by path under this component's own transform.
    /// </summary>
    Transform m_ChallengeUIRoot;
    Transform m_AttackBarRoot;
    Transform m_DefenseBarRoot;

    GameObject m_ChallengeOverlay;
    UISprite m_PausedSprite;
    /// <summary>
    /// True from a pause in OnClickPause until the next resume. It makes ShowStartOverlay skip its
    /// skill setup and makes the start button resume instead of start. Aborting also clears it.
    /// </summary>
    bool m_bPaused;
    /// <summary>
    /// Set only when a tutorial challenge starts. EVENT_TIMER_DESTROYED compares its data with this
    /// field to recognise this component's own timer, and InvokeEvent clears it.
    /// </summary>
    public Timer m_tutorialTimer;
    /// <summary>
    /// Caches children by hierarchy path. Each path must exist, because Transform.Find returns null
    /// and the GetComponent call chained on it would then throw.
    /// </summary>
    void Awake()
    {
        m_ChallengeUIRoot = transform;
        m_AttackBarRoot = m_ChallengeUIRoot.FindChild("TopAnchor/Panel/CollectionBar");
        m_DefenseBarRoot = m_ChallengeUIRoot.FindChild("BottomAnchor/Panel/CollectionBar");

        m_pszInactiveAttackCubes = new List<UISprite>();
        m_pszActiveAttackCubes = new List<UISprite>();
        // Builds the names Panel01_inactive/_active through Panel12_inactive/_active under the
        // attack bar.
        for (int i = 1; i <= 12; i++)
        {
            string strPostFix = i.ToString();
            // Zero-pads single digits so that i = 3 gives "03" while i = 12 stays "12", matching
            // the child names.
            strPostFix = strPostFix.Length > 1 ? strPostFix : "0" + strPostFix;
            m_pszInactiveAttackCubes.Add(m_AttackBarRoot.Find("Panel" + strPostFix + "_inactive").GetComponent<UISprite>());
            m_pszActiveAttackCubes.Add(m_AttackBarRoot.Find("Panel" + strPostFix + "_active").GetComponent<UISprite>());
        }


        m_pszInactiveDefenseCubes = new List<UISprite>();
        m_pszActiveDefenseCubes = new List<UISprite>();
        // Same twelve-slot lookup as above, under the defense bar.
        for (int i = 1; i <= 12; i++)
        {
            string strPostFix = i.ToString();
            strPostFix = strPostFix.Length > 1 ? strPostFix : "0" + strPostFix;
            m_pszInactiveDefenseCubes.Add(m_DefenseBarRoot.Find("Panel" + strPostFix + "_inactive").GetComponent<UISprite>());
            m_pszActiveDefenseCubes.Add(m_DefenseBarRoot.Find("Panel" + strPostFix + "_active").GetComponent<UISprite>());
        }
        
        // The pause button's sprite is swapped between "ChallengeHUDPause" while the challenge
        // runs and "ChallengeHUDPlay" while the overlay is shown.
        m_PausedSprite = m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01/btn_Pause").GetComponent<UISprite>();
        // Gives the top panel its normal tint. The tutorial branch below overrides it with grey.
        m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01").GetComponent<UISprite>().color = (Color32)new Color32(255,179, 0, 255);

        // While the intro mission is unfinished, the top panel button starts disabled.
        // OnClickStartChallenge enables it and then disables it again in the same tutorial case.
        if (!MainDriver.g_bIsIntroMissionFinished)
        {
            m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01").GetComponent<UIButton>().enabled = false;
            m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01").GetComponent<UISprite>().color = Color.gray;
        }


        m_bPaused = false;

        // Registered last, after all four lists are filled, because the event callbacks index
        // straight into them.
        RegisterEvents();
    }

    void OnDestroy()
    {
        UnRegisterEvents();
    }

    /// <summary>
    /// Syncs both bars with the cube manager's current counts each time the HUD is shown. Slots
    /// with index below the count are filled; for example, 3 attack cubes fill Panel01 to Panel03.
    /// Slots above the count keep the empty state that OnDisable left.
    /// </summary>
    void OnEnable()
    {
        if (ChallengeControl.SharedInstance().GetCurrentChallenge() != null)
        {
            if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null)
            {
                int iAC = ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetAttackCubesCount();
                int iDC = ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetDefenseCubesCount();
                // With fewer than five attack cubes, the first child of RightAnchor is hidden. The
                // same icon is hidden when there is no current challenge or no cube manager.
                if (iAC < 5)
                {
                    GameObject attarckIcon = transform.FindChild("RightAnchor").GetChild(0).gameObject;
                    if (attarckIcon != null)
                    {
                        attarckIcon.GetComponent<UISprite>().enabled = false;
                    }
                }
                for (int i = 0; i < iAC; i++)
                {
                    m_pszActiveAttackCubes[i].enabled = true;
                    m_pszInactiveAttackCubes[i].enabled = false;
                }
                for (int i = 0; i < iDC; i++)
                {
                    m_pszActiveDefenseCubes[i].enabled = true;
                    m_pszInactiveDefenseCubes[i].enabled = false;
                }
            }
            else
            {
                GameObject attarckIcon = transform.FindChild("RightAnchor").GetChild(0).gameObject;
                if (attarckIcon != null)
                {
                    attarckIcon.GetComponent<UISprite>().enabled = false;
                }
            }
        }
        else
        {
            GameObject attarckIcon = transform.FindChild("RightAnchor").GetChild(0).gameObject;
            if (attarckIcon != null)
            {
                attarckIcon.GetComponent<UISprite>().enabled = false;
            }
        }
        
    }

    /// <summary>
    /// Resets all 24 slots to empty when the HUD is hidden, so that OnEnable can refill them purely
    /// from the counts.
    /// </summary>
    void OnDisable()
    {
        foreach (UISprite s in m_pszInactiveAttackCubes)
            s.enabled = true;
        foreach (UISprite s in m_pszInactiveDefenseCubes)
            s.enabled = true;
        foreach (UISprite s in m_pszActiveAttackCubes)
            s.enabled = false;
        foreach (UISprite s in m_pszActiveDefenseCubes)
            s.enabled = false;
    }

    /// <summary>
    /// Bound to the overlay's start button. Before the first start it starts the challenge; after
    /// OnClickPause has set m_bPaused it only resumes.
    /// </summary>
    public void OnClickStartChallenge()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_StartMission, 1,false,1,0);
        if (!m_bPaused)
        {
            // Every bound avatar is restored to its previous state before the challenge switches
            // to IN_CHALLENGE.
            foreach (SceneCharacterBind s in ChallengeControl.SharedInstance().GetCurrentChallenge().GetSceneCharacterBindList())
            {
                if (s.ObjectAvatar != null)
                {
                    s.ObjectAvatar.RestoreToPreviousState();
                }
            }
            ChallengeControl.SharedInstance().GetCurrentChallenge().SetState(EChallengeState.IN_CHALLENGE);
            // Re-enables the quick-fix and top panel buttons that ShowStartOverlay or Awake
            // disabled. The branches below may disable them again.
            transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = true;
            m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01").GetComponent<UIButton>().enabled = true;
            transform.FindChild("ChallengeOverlay").gameObject.SetActive(false);
            
            m_PausedSprite.spriteName = "ChallengeHUDPause";

            //when tutoiral overlay is still on and mission start button is pressed (should hide tutorial overlay)
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_TUTORIAL_VIEW);
            // Tutorial start: the 2 s timer's destruction is caught in Event_Handler_Callback.
            // Cube generation is paused so that only the tutorial cubes from InvokeEvent appear.
            // The quick-fix and top panel buttons, enabled just above, are disabled and greyed
            // again.
            if (!MainDriver.g_bIsIntroMissionFinished)
            {
                //activate the timer for gameplay sequence first person
                m_tutorialTimer = TimerController.SharedInstance().AddTimer(2f, Const.NOTIFICATION_TYPE.NONE, null); 
                ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().PauseCubeGeneration();
                
                transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = false;
                transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UISprite>().color = Color.gray;
                m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01").GetComponent<UIButton>().enabled = false;
                m_ChallengeUIRoot.FindChild("TopAnchor/Panel/topPanel01").GetComponent<UISprite>().color = Color.gray;
            }
            else if (!UIController.GetSharedInstance().isDilithiumUsageOn || HUDdisplay.g_iDilithium < 2)
            {
                transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = false;
                transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UISprite>().color = Color.gray;
            }
            // Checking if mission is of CC 
            if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
            {
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_CharacterCombatChallengeGameplay, 1f, true, 1, 0);
            }
            // Checking if mission is of SC 
            else if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT)
            {
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpaceCombatChallengeGameplay, 1f, true, 1, 0);
            }

        }
        else
        {
            // Resume path: the challenge resumes without restoring avatars or touching topPanel01.
            // The quick-fix button is enabled without the dilithium check used on the first start.
            ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
            transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = true;
            transform.FindChild("ChallengeOverlay").gameObject.SetActive(false);
            m_PausedSprite.spriteName = "ChallengeHUDPause";
            m_bPaused = false;

            // Checking if mission is of CC 
            if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
            {
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_CharacterCombatChallengeGameplay, 1f, true, 1, 0);
            }
            // Checking if mission is of SC 
            else if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT)
            {
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpaceCombatChallengeGameplay, 1f, true, 1, 0);
            }
        }
        
    }

    /// <summary>
    /// Sets Abort on the first of these that is active: red alert, then episode, then away mission.
    /// It then stops the challenge and clears the pause flag, so the next overlay is treated as a
    /// fresh start.
    /// </summary>
    public void OnClickAbortChallenge()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_AbortButtonSound, 1, false, 1, -1);
        if (RedAlertControl.SharedInstance().GetCurrentRedAlert() != null)
        {
            RedAlertControl.SharedInstance().GetCurrentRedAlert().Abort = true;
        }
        else if (EpisodeControl.SharedInstance().GetCurrentEpisode() != null)
        {
            EpisodeControl.SharedInstance().GetCurrentEpisode().Abort = true;
        }
        else if (AwayMissionControl.SharedInstance().GetCurrentAwayMission() != null)
        {
            AwayMissionControl.SharedInstance().GetCurrentAwayMission().Abort = true;
        }
        ChallengeControl.SharedInstance().StopChallenge();
        m_bPaused = false;
    }

    /// <summary>
    /// The spend sound plays before the check, so it is heard even when nothing is bought.
    /// </summary>
    public void OnClickMoreHeal()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_DilithiumSpent, 1, false, 1, -1); 
        // Without dilithium usage, or with fewer than 2 dilithium, the button is only greyed out
        // and disabled, and nothing is spent.
        if (!UIController.GetSharedInstance().isDilithiumUsageOn || HUDdisplay.g_iDilithium < 2)
        {
            transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = false;
            transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UISprite>().color = Color.gray;
        }
        else
        {
            // Applies the 2-dilithium cost, logs a "Challenge_Icon_Boost" analytics event with the
            // challenge's label, code, category, cost and current level, then generates 5 defense
            // and 5 attack cubes.
            HUDdisplay.ChangeCostValues(false, 0, 0, 0, 2, 0);
            Hashtable ht= new Hashtable();

            ht.Add("Item_name",ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().label);
            ht.Add("Item_code",ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().code);
            ht.Add("Category",ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().categoryCode);
            ht.Add("DilithiumCost","2");
            ht.Add("Current_level",HUDdisplay.g_icurrentLevel.ToString());
            Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Challenge_Icon_Boost",ht);
            ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GenerateCubesOfType(ECubeType.DEFENSE_CUBE, 5);
            ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GenerateCubesOfType(ECubeType.ATTACK_CUBE, 5);
            ChallengeControl.SharedInstance().dilithiumUsed(2);
        }
    }

    /// <summary>
    /// Shown before the first start and from OnClickPause. OnClickPause sets m_bPaused before
    /// calling, and afterwards overwrites this "START MISSION" label with "RESUME MISSION".
    /// </summary>
    public void ShowStartOverlay()
    {
        transform.FindChild("ChallengeOverlay/CenterAnchor/StartMissionButton/TextAbortMission").GetComponent<UILabel>().text = "START MISSION";
        transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = false;
        // Quick-fix is disabled and tinted while the overlay is up. In tutorial mode the tint is
        // grey instead. Starting or resuming enables it again.
        transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UISprite>().color = new Color32(170, 56, 123, 255);
        if (!MainDriver.g_bIsIntroMissionFinished) // Check if in tutorial mode, to disable the surger button
        {
            transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UISprite>().color = Color.gray; // disable surger button 
        }
        transform.FindChild("ChallengeOverlay").gameObject.SetActive(true);
        m_PausedSprite.spriteName = "ChallengeHUDPlay";

        ChallengeControl.SharedInstance().GetCurrentChallenge().DestroySpeechBubble();
        // Outside a training challenge, the abort button is enabled here. In tutorial mode the
        // next block disables it again, while a training challenge leaves it untouched.
        if (!MainDriver.GetSharedInstance().m_bIsTrainingChallenge)
        {
            transform.FindChild("ChallengeOverlay/CenterAnchor/AbortMissionButton").GetComponent<UIButton>().enabled = true;
        }
        //check status if tutorial then on completing this button click should move to next step
        if (!MainDriver.g_bIsIntroMissionFinished)
        {  
            if (!MainDriver.GetSharedInstance().m_bIsTrainingChallenge)
            {
                transform.FindChild("ChallengeOverlay/CenterAnchor/AbortMissionButton").GetComponent<UIButton>().enabled = false;
            }
            // In tutorial mode, showing the overlay advances the tutorial by one step.
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP,null);
        }
        // Runs only for the pre-start overlay, not on pause. It fills the requirement and
        // officer-average labels and sets unlock levels.
        if (!m_bPaused)
        {
            UILabel attackSkillValue = transform.FindChild("ChallengeOverlay/CenterAnchor/AttackSkillReq").GetComponent<UILabel>();
            UILabel defenseSkillValue = transform.FindChild("ChallengeOverlay/CenterAnchor/DefenseSkillReq").GetComponent<UILabel>();
            UILabel attackOfficerSkillValue = transform.FindChild("ChallengeOverlay/CenterAnchor/AttackSkillAverage").GetComponent<UILabel>();
            UILabel defenseOfficerSkillValue = transform.FindChild("ChallengeOverlay/CenterAnchor/DefenseSkillAverage").GetComponent<UILabel>();

            // Both requirements equal the difficulty times 20; for example, difficulty 3 shows
            // "60" on both labels.
            attackSkillValue.text = (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeDifficultyLevel() * 20).ToString();
            defenseSkillValue.text = (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeDifficultyLevel() * 20).ToString();

            // The divisor counts only officers whose GetOfficerInfo is non-null.
            int iNumOfOfficers = ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersList().FindAll(x => x.GetOfficerInfo() != null).Count;
            // Attack average: the character-combat skill list summed, then integer-divided by that
            // officer count. For example, 45 + 50 + 52 = 147 over 3 officers gives 49, and 148
            // over 3 also gives 49.
            List<int> atkSkillList = ChallengeControl.SharedInstance().GetCurrentChallenge().GetOfficersSkillList(EChallengeType.CHARACTER_COMBAT);

            int iTotalAttackSkillPts = 0;

            for (int i = 0; i < atkSkillList.Count; i++)
            {
                iTotalAttackSkillPts += atkSkillList[i];
            }

            iTotalAttackSkillPts /= iNumOfOfficers;
            attackOfficerSkillValue.text = iTotalAttackSkillPts.ToString();

            // The defense average uses the MEDICAL skill list, divided the same way.
            List<int> defSkillList = ChallengeControl.SharedInstance().GetCurrentChallenge().GetOfficersSkillList(EChallengeType.MEDICAL);

            int iTotalDefenseSkillPts = 0;

            for (int i = 0; i < defSkillList.Count; i++)
            {
                iTotalDefenseSkillPts += defSkillList[i];
            }

            iTotalDefenseSkillPts /= iNumOfOfficers;
            defenseOfficerSkillValue.text = iTotalDefenseSkillPts.ToString();

            // Plays the start button animation, hides the health bar and bar sprites, and resets
            // the bar to full and green for the coming run.
            transform.FindChild("ChallengeOverlay/CenterAnchor/StartMissionButton").animation.Play("StartChallengeButton");
            transform.FindChild("RightAnchor/HealthBar").GetComponent<UISprite>().enabled = false;
            transform.FindChild("RightAnchor/Bar").GetComponent<UISprite>().enabled = false;

            transform.FindChild("RightAnchor/Bar").GetComponent<UISprite>().fillAmount = 1f;
            transform.FindChild("RightAnchor/Bar").GetComponent<UISprite>().color = new Color32(0, 200, 000, 255); 

            // When the opening-mission status is false, both unlock levels start at 3, the cap
            // used below, so no capability can raise them further.
            if (!SessionManager.SharedInstance().getOpeningMissionStatus())
            {
                ChallengeControl.SharedInstance().GetCurrentChallenge().m_UnlockedAttackLevel = 3;
                ChallengeControl.SharedInstance().GetCurrentChallenge().m_UnlockedRepairLevel = 3;
            }

            // Each ship capability whose comma-separated type list contains this challenge's type
            // raises one level by one, capped at 3. "TUDamage" raises attack and "TUHealing"
            // raises repair. For example, attack level 1 with two matching TUDamage capabilities
            // ends at 3, and a third match leaves it at 3. A type listed twice in one capability
            // counts twice.
            string[] missionType;
            List<ShipCapabilities> iCapabilitiesList = Map.GetSharedInstance().m_pszCurrentShipCapabilities;
            for (int i = 0; i < iCapabilitiesList.Count; i++)
            {
                missionType = iCapabilitiesList[i].type.Split(',');
                for (int j = 0; j < missionType.Length; j++)
                {
                     if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == ChallengeData.GetChallengeTypeFromString(missionType[j]))
                    {
                        if (Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earningType == "TUDamage")
                        {
                            if (ChallengeControl.SharedInstance().GetCurrentChallenge().m_UnlockedAttackLevel < 3)
                            {
                                ChallengeControl.SharedInstance().GetCurrentChallenge().m_UnlockedAttackLevel++;
                            }
                        }
                        else if (Map.GetSharedInstance().m_pszCurrentShipCapabilities[i].earningType == "TUHealing")
                        {
                            if (ChallengeControl.SharedInstance().GetCurrentChallenge().m_UnlockedRepairLevel < 3)
                            {
                                ChallengeControl.SharedInstance().GetCurrentChallenge().m_UnlockedRepairLevel++;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles between pause and resume, driven by m_bPaused.
    /// </summary>
    public void OnClickPause()
    {

        if (!m_bPaused)
        {
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_InfoTap, 1f, false,1,-1);
            ChallengeControl.SharedInstance().GetCurrentChallenge().PauseChallenge();
            // The flag is set before ShowStartOverlay so that the overlay skips its skill and
            // unlock-level setup.
            m_bPaused = true;
            this.ShowStartOverlay();
            transform.FindChild("ChallengeOverlay/CenterAnchor/StartMissionButton/TextAbortMission").GetComponent<UILabel>().text = "RESUME MISSION";
            // Stops the looping music started for the current combat type.
            if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
                SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_CharacterCombatChallengeGameplay, true, false);
            else if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT)
                SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_SpaceCombatChallengeGameplay, true, false);
        }
        else
        {
            // Resume branch: the same steps as the resume path in OnClickStartChallenge.
            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_StartMission, 1,false,1,-1);
            ChallengeControl.SharedInstance().GetCurrentChallenge().ResumeChallenge();
            transform.FindChild("BottomAnchor/Panel/QuickFixPanel").GetComponent<UIButton>().enabled = true;
            transform.FindChild("ChallengeOverlay").gameObject.SetActive(false);
            m_PausedSprite.spriteName = "ChallengeHUDPause";
            m_bPaused = false;
            // Checking if mission is of CC 
            if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT)
            {
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_CharacterCombatChallengeGameplay, 1f, true, 1, 0);
            }
            // Checking if mission is of SC 
            else if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT)
            {
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_SpaceCombatChallengeGameplay, 1f, true, 1, 0);
            }
        }

    }

    /// <summary>
    /// Adds five listeners. UnRegisterEvents removes exactly the same five.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ATTACK_CUBE_COLLECTED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_DEFENSE_CUBE_COLLECTED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ATTACK_ACTION_USED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_DEFENSE_ACTION_USED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ATTACK_CUBE_COLLECTED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DEFENSE_CUBE_COLLECTED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ATTACK_ACTION_USED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DEFENSE_ACTION_USED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
    }

    /// <summary>
    /// Dispatches the five subscribed events. The type of data differs per event id, as each case's
    /// cast shows.
    /// </summary>
    public void Event_Handler_Callback(EventId type, System.Object data)
    {
        switch (type)
        {
            case EventId.EVENT_ATTACK_CUBE_COLLECTED:
                {
                    // data is the new 1-based cube count, and the slot at count − 1 is filled; for
                    // example, 4 fills Panel04. Counts above 12 are ignored, so the bar tops out
                    // at twelve.
                    int iNumOfCollectedCubes = (int)data;
                    if (iNumOfCollectedCubes <= m_pszInactiveAttackCubes.Count)
                    {
                        m_pszInactiveAttackCubes[iNumOfCollectedCubes - 1].enabled = false;
                        m_pszActiveAttackCubes[iNumOfCollectedCubes - 1].enabled = true;
                    }
                    break;
                }
            case EventId.EVENT_DEFENSE_CUBE_COLLECTED:
                {
                    // Same as the attack case, for the defense bar.
                    int iNumOfCollectedCubes = (int)data;
                    if (iNumOfCollectedCubes <= m_pszInactiveDefenseCubes.Count)
                    {
                        m_pszInactiveDefenseCubes[iNumOfCollectedCubes - 1].enabled = false;
                        m_pszActiveDefenseCubes[iNumOfCollectedCubes - 1].enabled = true;
                    }
                    break;
                }
            case EventId.EVENT_ATTACK_ACTION_USED:
                {
                    // data is a dictionary with "Before" and "After" counts. Slots are emptied
                    // from index Before − 1 down to After; for example, Before 7 and After 2 empty
                    // Panel07 through Panel03. When After is not below Before, nothing changes.
                    int iBefore = ((Dictionary<string, int>)data)["Before"];
                    int iAfter = ((Dictionary<string, int>)data)["After"];
                    for (int i = iBefore; i > iAfter; i--)
                    {
                        m_pszInactiveAttackCubes[i - 1].enabled = true;
                        m_pszActiveAttackCubes[i - 1].enabled = false;
                    }
                    break;
                }
            case EventId.EVENT_DEFENSE_ACTION_USED:
                {
                    // Same as the attack case, for the defense bar.
                    int iBefore = ((Dictionary<string, int>)data)["Before"];
                    int iAfter = ((Dictionary<string, int>)data)["After"];
                    for (int i = iBefore; i > iAfter; i--)
                    {
                        m_pszInactiveDefenseCubes[i - 1].enabled = true;
                        m_pszActiveDefenseCubes[i - 1].enabled = false;
                    }
                    break;
                }
            case EventId.EVENT_TIMER_DESTROYED:
                {
                    // Only this component's tutorial timer triggers the step. The IsInvoking check
                    // stops a second InvokeEvent from being scheduled while one is still pending.
                    if (m_tutorialTimer == (Timer)data)
                    {
                        if (!IsInvoking("InvokeEvent"))
                        {
                            Debug.Log("Called Timer");
                        
                            TutorialController.getSharedInstance().fireCharecter();
                            // InvokeEvent runs 3 s after the character is fired.
                            Invoke("InvokeEvent", 3); //This value should not exceed duration in step dialogue sequence for firing character
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Invoked by name from InvokeResult, 2 s after it is called.
    /// </summary>
    public void SetSuccess()
    {
        ChallengeControl.SharedInstance().GetCurrentChallenge().SetState(EChallengeState.SUCCESS);
    }

    /// <summary>
    /// Invoked by name from InvokeResult, 2 s after it is called.
    /// </summary>
    public void SetFailure()
    {
        ChallengeControl.SharedInstance().GetCurrentChallenge().SetState(EChallengeState.FAILURE);
    }

    /// <summary>
    /// Ends the run: destroys and clears the cube manager, clears the enemy attack timer, and
    /// schedules the named method on this component after 2 s.
    /// </summary>
    public void InvokeResult(string functionName)
    {
        if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null)
        {
            ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().Destroy();
            ChallengeControl.SharedInstance().GetCurrentChallenge().SetCubeManager(null);
        }
        ChallengeControl.SharedInstance().GetCurrentChallenge().SetEnemyAttackTimer(null);
        Invoke(functionName, 2);

        // Any name containing "Failure", such as "SetFailure", skips the healing effects.
        if (functionName.Contains("Failure"))
            return;
        // On success, each officer with health at or below 0 gets a healing effect parented to its
        // avatar. The health list and the officer list are matched by index.
        for (int i = 0; i < ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersHealthList().Count; i++)
        {
            if (ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersHealthList()[i] <= 0)
            {
                GameObject healing = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("GamePlay/Prefabs/ChallengeGamePrefabs/HealingEffect"));
                healing.transform.parent = ChallengeControl.SharedInstance().GetCurrentChallenge().GetAllOfficersList()[i].GetAvatarGameObject().transform;
                healing.GetComponent<OTAnimatingSprite>().position = new Vector2(20, -25);
                healing.GetComponent<OTAnimatingSprite>().rotation = 90;
                healing.renderer.sortingOrder = 3;
            }
        }
    }
   
    /// <summary>
    /// Spawns the tutorial cubes for the current tutorial step.
    /// </summary>
    public void InvokeEvent()
    {
        Debug.Log("Called Invoked");
        // Spawn point at 30% across and halfway up the main camera's viewport. The third component
        // is the distance from the camera.
        Vector3 tutorialCubePos = Camera.main.ViewportToWorldPoint(new Vector3(0.3f, 0.5f, -50));
        int nextIndex = TutorialController.getSharedInstance().getCurrentTutorialIndex();
        ECubeType Type = TutorialController.getSharedInstance().getCurrentTutorialIndexIconType();

        // A step with no icon type spawns attack cubes.
        if (Type == ECubeType.NONE) Type = ECubeType.ATTACK_CUBE;
        int spawnCount = 0;
        // Cube count by tutorial index: 0 and 3 give 5, 5 gives 9, 7 and 10 give 4. Any other
        // index leaves the count at 0.
        switch (nextIndex) { 
            case 0: spawnCount = 5; break;
            case 3: spawnCount = 5; break;
            case 5: spawnCount = 9; break;
            case 7: spawnCount = 4; break;
            case 10: spawnCount = 4; break;
        }

        ChallengeCube c = ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GenerateCubesOfTypeAtPos(Type, spawnCount, tutorialCubePos);

        // Pauses cube destruction so the spawned cubes stay until the tutorial step deals with
        // them. The returned cube is passed as the data of the next-step event.
        ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().PauseCubeDestruction();
        Hashtable cubeData = new Hashtable();
        cubeData.Add("cubeObject", c);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TUTORIAL_NEXT_STEP, c);
        // Cleared so that later timer-destroyed events no longer match this component's tutorial
        // timer.
        m_tutorialTimer = null;
    }
}
