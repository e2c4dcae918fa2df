/*
 * Runs the popups and challenge that follow one officer's training. EnablePanel shows a "Training
 * Success" Captain's Log with the officer's avatar and an Accept button. Accept triggers
 * EVENT_INITIATECHALLENGE_AFTERTRAINING, and the handler for that event closes the popup and
 * starts a randomly picked challenge with the officer and three other officers. When that
 * challenge completes, the code raises EVENT_ADDSKILLS_AFTERTRAINING with a reward table.
 * EnableSkills takes a table with those keys, adds the skill points, shows a "Training Rewards"
 * popup whose OK button ends the flow, and saves the officer. The touch handler uses the stored
 * button colliders, and the completion handler uses the static challenge reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RoomTrainingCompleted : IEventListener
{
    /// <summary>
    /// Collider of the Accept button in the latest popup. The touch handler compares raycast hits
    /// against it to start the challenge.
    /// </summary>
    BoxCollider                             m_CaptainsLogAcceptButtonCollider;
    /// <summary>
    /// Collider of the OK button. EnableSkills sets it; EnablePanel leaves it as it was.
    /// </summary>
    BoxCollider                             m_CaptainsLogOKButtonCollider;
    /// <summary>
    /// The popup instance currently shown. Both EnablePanel and EnableSkills overwrite it without
    /// destroying the previous one.
    /// </summary>
    GameObject                              m_CaptainsLogPopUp;
    /// <summary>
    /// Training data read by key: "OfficerId", "TrainingId", "Premium", "Rewards", "Success",
    /// "Bonus" and "Earned". Each lookup assumes its key is present and of the cast type.
    /// </summary>
    Hashtable                               m_pszAvatarTraingInfo;
    /// <summary>
    /// Static, so the completion event can be matched to the challenge this class started,
    /// whichever instance handles it.
    /// </summary>
    public static ChallengeData             m_ptrItempChallengeData = null;
    /// <summary>
    /// Set true when the success popup opens and false when the rewards popup's OK is pressed.
    /// </summary>
    public static bool                      g_bisOfficerTrainingRunning;
    /// <summary>
    /// Read once from info["Premium"] in the constructor. SetAvatarTrainingInfo does not refresh
    /// it, so a later table's "Premium" value is ignored.
    /// </summary>
    bool                                    m_isPremium;

    /// <summary>
    /// The cast of info["Premium"] to bool throws if the key is missing or not a bool. Listeners
    /// are registered here, so touches and challenge events reach this instance from construction
    /// until Destroy.
    /// </summary>
    public RoomTrainingCompleted(Hashtable info)
    {
        m_pszAvatarTraingInfo   = info;
        m_isPremium             = (bool)info["Premium"];
        RegisterEvents();
    }
    /// <summary>
    /// Swaps the data table only. m_isPremium keeps the value taken in the constructor.
    /// </summary>
    public void SetAvatarTrainingInfo(Hashtable info)
    {
        m_pszAvatarTraingInfo = info;
    }
	void Start () 
    {
	}
	
	void Update () 
    {
	}
    /// <summary>
    /// Subscribes to touch input, challenge start and challenge completion. UnRegisterEvents must
    /// remove the same three ids.
    /// </summary>
    public void RegisterEvents ()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_FIRST, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_COMPLETED, this);
    }
    /// <summary>
    /// Disables HUD colliders so that touches reach the popup. Unlike EnableSkills, it does not
    /// change skills or save anything.
    /// </summary>
    public void EnablePanel()
    {
        UIController.GetSharedInstance().SetHudColliders(false);
        // Loads the Captain's Log prefab from Resources and parents it under the popup menu at
        // 0.75 scale.
        m_CaptainsLogPopUp  = GameObject.Instantiate((Resources.Load("UI/Prefabs/PopUps/Captains Log")) as GameObject) as GameObject;
        m_CaptainsLogPopUp.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
        m_CaptainsLogPopUp.transform.localPosition = Vector3.zero;
        m_CaptainsLogPopUp.transform.localScale = new Vector3(0.75f,0.75f,0.75f);

        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Text_Captain's Log").GetComponent<UILabel>().text = "Training Success";
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_Log").GetComponent<UILabel>().text = "The officer is ready for the holographic training \n Proceed with the test.";
        // Hides the skills panel and the OK button, so Accept is the only button on this popup.
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills").gameObject.SetActive(false);
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_OK").gameObject.SetActive(false);

        // Only the rewards popup's OK button clears this flag.
        g_bisOfficerTrainingRunning = true;

        m_CaptainsLogAcceptButtonCollider = m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();
        // The officer is found by code. A code with no avatar would fail at the next rank lookup.
        Avatar ptrCurAvatar         = Avatar.GetAvatarByOfficerCode(m_pszAvatarTraingInfo["OfficerId"].ToString());
        UILabel officerRank         = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/CenterPannel_011/Text_Captain").GetComponent<UILabel>();
        officerRank.text            = ptrCurAvatar.GetOfficerRankString();
        GameObject characterGload   = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/CharacterGlow").gameObject;
        // Depth -1 puts the glow sprite behind other widgets, so the avatar placed on it stays
        // visible.
        characterGload.GetComponent<UISprite>().depth = -1;
        // Saves the avatar's state before it is re-layered, re-parented and made inactive, so
        // RestoreToPreviousState can bring it back when a button is pressed.
        ptrCurAvatar.SaveStateToHolder();
        // Moves the avatar onto the NGUI layer so the UI camera renders it inside the popup.
        ptrCurAvatar.ChangeAvatarLayer(ptrCurAvatar.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));

        ptrCurAvatar.GetAvatarGameObject().SetActive(true);

        Vector3 characterPos            = characterGload.transform.position;
        // z = -1 sets the avatar's start position just in front of the glow before it is
        // re-parented.
        characterPos.z                  = -1.0f;
        ptrCurAvatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
        ptrCurAvatar.GetAvatarGameObject().transform.parent     = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center");
        ptrCurAvatar.GetAvatarGameObject().transform.position   = characterPos;
        // After the world position is set, a local offset of (1, 2, 0) and a 4.5 scale on x and y
        // fit the 3D avatar to the popup's scaled space.
        ptrCurAvatar.GetAvatarGameObject().transform.localPosition = ptrCurAvatar.GetAvatarGameObject().transform.localPosition + new Vector3(1.0f,2.0f,0);
        ptrCurAvatar.GetAvatarGameObject().transform.localScale = new Vector3(4.5f,4.5f,1);
    }
    /// <summary>
    /// Applies the skill rewards to the officer and shows them in a second popup. It reads
    /// "Rewards" as OfficerTrainingInfo, "Success" as bool, and "Bonus"/"Earned" as text.
    /// </summary>
    public void EnableSkills()
    {
        Avatar tempAvatar   = Avatar.GetAvatarByOfficerCode(m_pszAvatarTraingInfo["OfficerId"].ToString());
        // The training tile must be read before RemoveAvatrTrainingInfo below, because that call
        // drops the map's entry for this officer.
        Tile ptrOriginTile  = Map.GetSharedInstance().GetAvatarTrainingInfo(tempAvatar.GetOfficerInfo().code)["tile"] as Tile;
        // Marks the training tile Occupied with no assigned crew. The avatar is then moved back to
        // its origin tile and hidden until it is shown in the popup.
        ptrOriginTile.setTileState(Tile.ETileState.Occupied);
        ptrOriginTile.setAssignedCrew(null);

        tempAvatar.SetCurrentTile(tempAvatar.GetOriginTile(), true);
        tempAvatar.GetAvatarGameObject().SetActive(false);

        Map.GetSharedInstance().RemoveAvatrTrainingInfo(tempAvatar.GetOfficerInfo().code);

        m_CaptainsLogPopUp  = GameObject.Instantiate((Resources.Load("UI/Prefabs/PopUps/Captains Log")) as GameObject) as GameObject;
        m_CaptainsLogPopUp.transform.parent = UIController.GetSharedInstance().m_ptrPopupMenu.transform;
        m_CaptainsLogPopUp.transform.localPosition = Vector3.zero;
        m_CaptainsLogPopUp.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Text_Captain's Log").GetComponent<UILabel>().text = "Training Rewards";
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/DraggablePanel/Text_Log").GetComponent<UILabel>().text = "Congratulations";
        // Hides the Accept button but still stores its collider. The object is inactive, so
        // raycasts will not hit it, and OK becomes the only live button.
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_Accept").gameObject.SetActive(false);
        m_CaptainsLogAcceptButtonCollider = m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_Accept").GetComponent<BoxCollider>();

        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills").gameObject.SetActive(true);
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_OK").gameObject.SetActive(true);
        m_CaptainsLogOKButtonCollider = m_CaptainsLogPopUp.transform.FindChild("Anchor - Right/btn_OK").GetComponent<BoxCollider>();
        // "Bonus" and "Earned" are shown as given. On failure the completion handler sets "Bonus"
        // to "0".
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills/Text_SkillOne").GetComponent<UILabel>().text = "BONUS SKILLS : " + m_pszAvatarTraingInfo["Bonus"].ToString();
        m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills/Text_SkillTwo").GetComponent<UILabel>().text = "EARNED SKILLS : " + m_pszAvatarTraingInfo["Earned"].ToString();
        // The third line shows only for premium and repeats the "Bonus" text.
        if(m_isPremium)
        {
            m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills/Text_SkillThree").GetComponent<UILabel>().enabled = true;
            m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills/Text_SkillThree").GetComponent<UILabel>().text = "PREMIUM BONUS : " + m_pszAvatarTraingInfo["Bonus"].ToString();
        }
        else
        {
            m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/Skills/Text_SkillThree").GetComponent<UILabel>().enabled = false;
        }
        if (tempAvatar != null)
        {
            // Exposed statically so that achievement checks can see which officer's skills
            // changed.
            Avatar.m_AvatarForSkillAchievementCheck = tempAvatar;
            OfficerTrainingInfo trainingInfo = (OfficerTrainingInfo)m_pszAvatarTraingInfo["Rewards"];
            // Each skill is updated only if its reward is positive. The base reward is added
            // first, then premiumbonus once if "Success" is true and once more if premium. The
            // result is clamped to 0..300. For example, Engineering 290 with reward 10,
            // premiumbonus 5, success and premium gives 290+10+5+5 = 310, clamped to 300.
            if (trainingInfo.engineering > 0)
            {
                tempAvatar.GetOfficerInfo().Engineering += trainingInfo.engineering;
                if((bool)m_pszAvatarTraingInfo["Success"])
                {
                    tempAvatar.GetOfficerInfo().Engineering += trainingInfo.premiumbonus;
                }
                if(m_isPremium)
                {
                    tempAvatar.GetOfficerInfo().Engineering += trainingInfo.premiumbonus;
                }
                tempAvatar.GetOfficerInfo().Engineering = Mathf.Clamp(tempAvatar.GetOfficerInfo().Engineering, 0, 300);
                // Achievement checks run per skill, right after that skill is clamped, so each
                // check sees the final value.
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING, tempAvatar);
            }
            // Same rule as Engineering: reward, success bonus, premium bonus, then clamp to 300.
            if (trainingInfo.Combat > 0)
            {
                tempAvatar.GetOfficerInfo().Combat += trainingInfo.Combat;
                if ((bool)m_pszAvatarTraingInfo["Success"])
                {
                    tempAvatar.GetOfficerInfo().Combat += trainingInfo.premiumbonus;
                }
                if (m_isPremium)
                {
                    tempAvatar.GetOfficerInfo().Combat += trainingInfo.premiumbonus;
                }
                tempAvatar.GetOfficerInfo().Combat = Mathf.Clamp(tempAvatar.GetOfficerInfo().Combat, 0, 300);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMBAT, tempAvatar);
            }
            // Same rule as Engineering, applied to Diplomacy.
            if (trainingInfo.diplomacy > 0)
            {
                tempAvatar.GetOfficerInfo().Diplomacy += trainingInfo.diplomacy;
                if ((bool)m_pszAvatarTraingInfo["Success"])
                {
                    tempAvatar.GetOfficerInfo().Diplomacy += trainingInfo.premiumbonus;
                }
                if (m_isPremium)
                {
                    tempAvatar.GetOfficerInfo().Diplomacy += trainingInfo.premiumbonus;
                }
                tempAvatar.GetOfficerInfo().Diplomacy = Mathf.Clamp(tempAvatar.GetOfficerInfo().Diplomacy, 0, 300);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY, tempAvatar);
            }
            // Same rule as Engineering, applied to Science.
            if (trainingInfo.science > 0)
            {
                tempAvatar.GetOfficerInfo().Science += trainingInfo.science;
                if ((bool)m_pszAvatarTraingInfo["Success"])
                {
                    tempAvatar.GetOfficerInfo().Science += trainingInfo.premiumbonus;
                }
                if (m_isPremium)
                {
                    tempAvatar.GetOfficerInfo().Science += trainingInfo.premiumbonus;
                }
                tempAvatar.GetOfficerInfo().Science = Mathf.Clamp(tempAvatar.GetOfficerInfo().Science, 0, 300);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.SCIENCE, tempAvatar);
            }

            UILabel officerRank = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/CenterPannel_011/Text_Captain").GetComponent<UILabel>();
            officerRank.text = tempAvatar.GetOfficerRankString();
            GameObject characterGload = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center/CharacterGlow").gameObject;
            characterGload.GetComponent<UISprite>().depth = -1;
            // Shows the avatar the same way as EnablePanel. The state is saved again here because
            // the avatar was moved back to its origin tile above.
            tempAvatar.SaveStateToHolder();
            tempAvatar.ChangeAvatarLayer(tempAvatar.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));

            tempAvatar.GetAvatarGameObject().SetActive(true);

            Vector3 characterPos = characterGload.transform.position;
            characterPos.z = -1.0f;
            tempAvatar.SetState(E_AVATAR_STATES.STATE_INACTIVE);
            tempAvatar.GetAvatarGameObject().transform.parent = m_CaptainsLogPopUp.transform.FindChild("Anchor - Center");
            tempAvatar.GetAvatarGameObject().transform.position = characterPos;
            tempAvatar.GetAvatarGameObject().transform.localPosition = tempAvatar.GetAvatarGameObject().transform.localPosition + new Vector3(1.0f, 2.0f, 0);
            tempAvatar.GetAvatarGameObject().transform.localScale = new Vector3(4.5f, 4.5f, 1);

            // Persists the result after all skills are applied. The training record is removed,
            // then officer details and achievement details are saved.
            SessionManager.SharedInstance().RemoveTrainingInfo(tempAvatar);
            SessionManager.SharedInstance().SaveOfficerDetails(tempAvatar);
            SessionManager.SharedInstance().SaveAchievementDetailsDic();
        }

    }
    /// <summary>
    /// Handles the three registered events. The same instance serves both popups because it
    /// compares hits against whichever colliders were stored last.
    /// </summary>
    public void Event_Handler_Callback(EventId type, System.Object data)
    {
        switch(type)
        {
            case EventId.EVENT_FIRST:
                {
                    // data is the touch's screen position. The NGUI camera turns it into a world
                    // point, which is pulled 0.5 back on z so the forward ray starts in front of
                    // the popup's colliders.
                    Vector2 touchPos = (Vector2)data;
                    Vector3 pos = UIController.camera_nui.ScreenToWorldPoint(touchPos);
                    pos.z -= 0.5f;
                    RaycastHit hit;
                    if (Physics.Raycast(pos, Vector3.forward, out hit))
                    {
                        // Accept restores the avatar's saved state and flags the training
                        // challenge. It then raises the event that this class handles below to
                        // close the popup and start the challenge.
                        if (hit.collider == m_CaptainsLogAcceptButtonCollider)
                        {
                            Avatar avatarObject = Avatar.GetAvatarByOfficerCode(m_pszAvatarTraingInfo["OfficerId"].ToString());
                            avatarObject.RestoreToPreviousState();
                            MainDriver.GetSharedInstance().m_bIsTrainingChallenge = true;
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING);
                        }
                        else if(hit.collider == m_CaptainsLogOKButtonCollider)
                        {
                            // OK closes the Captain's Log, restores the avatar and clears the
                            // running flag. It then raises the officer-training assignment event
                            // with the training id and restarts the ship ambience loop.
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_CAPTAINLOGS);
                            Avatar avatarObject = Avatar.GetAvatarByOfficerCode(m_pszAvatarTraingInfo["OfficerId"].ToString());
                            avatarObject.RestoreToPreviousState();
                            g_bisOfficerTrainingRunning = false;
                            Hashtable trainingInfo = new Hashtable();
                            trainingInfo.Add("trainingId", m_pszAvatarTraingInfo["TrainingId"].ToString());
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_OFFICERTRAINING,trainingInfo);
                            SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, 1f, true, 1,-1);
                        }
                    }
                    break;
                }
            case EventId.EVENT_INITIATECHALLENGE_AFTERTRAINING:
                {
                    
                    // Destroys the success popup before the challenge takes over the screen.
                    UnityEngine.Object.Destroy(m_CaptainsLogPopUp);

                    Avatar avatarObject                     = Avatar.GetAvatarByOfficerCode(m_pszAvatarTraingInfo["OfficerId"].ToString());
                    List<string> officerTrainingChallenges  = UIController.GetSharedInstance().GetOfficerTrainingInfo(m_pszAvatarTraingInfo["TrainingId"].ToString()).alternativeChallenge;
                    int challengeCount                      = officerTrainingChallenges.Count;
                    // Random.Range with ints excludes the upper bound, so nChallenge is a valid
                    // index when there is at least one alternative challenge.
                    int nChallenge                          = UnityEngine.Random.Range(0, challengeCount);
                    List<string> characterList              = new List<string>();

                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HIDE_UI_AND_GAME);

                    // Participants are keyed as category code, a hyphen, then officer code. The
                    // trained officer is always first.
                    characterList.Add(avatarObject.GetOfficerInfo().categoryCode + "-" + avatarObject.GetOfficerInfo().code);
                    // Adds three other distinct officers chosen at random. The do-while redraws on
                    // the trained officer or a key already listed, so the officer list needs at
                    // least three others for the loop to finish.
                    for (int i = 0; i < 3; ++i)
                    {
                        Avatar otherAvatar;
                        do 
                        {
                            otherAvatar = CharacterControl.SharedInstance().m_pszOfficerAvatarList[UnityEngine.Random.Range(0, CharacterControl.SharedInstance().m_pszOfficerAvatarList.Count)];
                        } while (otherAvatar == avatarObject || characterList.Contains(otherAvatar.GetOfficerInfo().categoryCode + "-" + otherAvatar.GetOfficerInfo().code));
                        characterList.Add(otherAvatar.GetOfficerInfo().categoryCode + "-" + otherAvatar.GetOfficerInfo().code);
                    }

                    // Builds the challenge from the chosen code and keeps it statically, so
                    // EVENT_CHALLENGE_COMPLETED can recognise it.
                    ChallengeData challengeData = new ChallengeData(HashTableRetrieval.GetHashTableFromStringCode(officerTrainingChallenges[nChallenge]));
                    m_ptrItempChallengeData     = challengeData;
                    // Space and character combat each use their own Scenarios_1_5_0 setup. The
                    // other four types share one Scenarios_1_4_1 setup. A challenge type outside
                    // these cases starts nothing, but the challenge flag is still set.
                    switch (challengeData.challengeType)
                    {
                        case EChallengeType.SPACE_COMBAT:
                            ChallengeControl.SharedInstance().StartChallenge(challengeData, characterList, 1, new Scenarios_1_5_0(HashTableRetrieval.GetHashTableFromStringCode("oc127-o2497")));
                            break;
                        case EChallengeType.CHARACTER_COMBAT:
                            ChallengeControl.SharedInstance().StartChallenge(challengeData, characterList, 1, new Scenarios_1_5_0(HashTableRetrieval.GetHashTableFromStringCode("oc127-o2499")));
                            break;
                        case EChallengeType.DIPLOMACY:
                            ChallengeControl.SharedInstance().StartChallenge(challengeData, characterList, 1, new Scenarios_1_4_1(HashTableRetrieval.GetHashTableFromStringCode("oc111-o1832")));
                            break;
                        case EChallengeType.MEDICAL:
                            ChallengeControl.SharedInstance().StartChallenge(challengeData, characterList, 1, new Scenarios_1_4_1(HashTableRetrieval.GetHashTableFromStringCode("oc111-o1832")));
                            break;
                        case EChallengeType.SCIENCE:
                            ChallengeControl.SharedInstance().StartChallenge(challengeData, characterList, 1, new Scenarios_1_4_1(HashTableRetrieval.GetHashTableFromStringCode("oc111-o1832")));
                            break;
                        case EChallengeType.ENGINEERING:
                            ChallengeControl.SharedInstance().StartChallenge(challengeData, characterList, 1, new Scenarios_1_4_1(HashTableRetrieval.GetHashTableFromStringCode("oc111-o1832")));
                            break;
                    }
                    MainDriver.m_bisChallenge = true;
                    break;
                }
            case EventId.EVENT_CHALLENGE_COMPLETED:
                {
                    // data must be a Hashtable with "Challenge" and "Success". Completions of
                    // other challenges fail the comparison and are ignored.
                    Hashtable challengeInfo = (Hashtable)data;
                    if(m_ptrItempChallengeData == (ChallengeData)challengeInfo["Challenge"])
                    {
                        // Both branches build the keys EnableSkills reads. Success takes "Bonus"
                        // from the premium bonus description; failure sets it to "0". "Earned" is
                        // the training description either way.
                        if((bool)challengeInfo["Success"])
                        {
                            Hashtable succeessChallengeData = new Hashtable();
                            succeessChallengeData.Add("Rewards",UIController.GetSharedInstance().GetOfficerTrainingInfo(m_pszAvatarTraingInfo["TrainingId"].ToString()));
                            succeessChallengeData.Add("Success",true);
                            succeessChallengeData.Add("Bonus", UIController.GetSharedInstance().GetOfficerTrainingInfo(m_pszAvatarTraingInfo["TrainingId"].ToString()).premiumbonusdescription);
                            succeessChallengeData.Add("Earned", UIController.GetSharedInstance().GetOfficerTrainingInfo(m_pszAvatarTraingInfo["TrainingId"].ToString()).description);
                            succeessChallengeData.Add("OfficerId", m_pszAvatarTraingInfo["OfficerId"].ToString());
                            succeessChallengeData.Add("TrainingId", m_pszAvatarTraingInfo["TrainingId"].ToString());
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADDSKILLS_AFTERTRAINING,succeessChallengeData);
                        }
                        else
                        {
                            Hashtable failureChallengeData = new Hashtable();
                            failureChallengeData.Add("Rewards",UIController.GetSharedInstance().GetOfficerTrainingInfo(m_pszAvatarTraingInfo["TrainingId"].ToString()));
                            failureChallengeData.Add("Success",false);
                            failureChallengeData.Add("Bonus","0");
                            failureChallengeData.Add("Earned", UIController.GetSharedInstance().GetOfficerTrainingInfo(m_pszAvatarTraingInfo["TrainingId"].ToString()).description);
                            failureChallengeData.Add("OfficerId", m_pszAvatarTraingInfo["OfficerId"].ToString());
                            failureChallengeData.Add("TrainingId", m_pszAvatarTraingInfo["TrainingId"].ToString());
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADDSKILLS_AFTERTRAINING, failureChallengeData);
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Returns the challenge last started from here, or null if none has been started since the
    /// field was reset.
    /// </summary>
    public static ChallengeData GetchallengeData()
    {
        return m_ptrItempChallengeData;
    }
    public void Destroy()
    {
        // The popup may never have been created, or may already have been destroyed by the
        // challenge start. The null check skips destroying it in that case.
        if (m_CaptainsLogPopUp != null)
        {
            UnityEngine.Object.Destroy(m_CaptainsLogPopUp);
        }

        // Stops this instance from receiving touches and challenge events after teardown.
        UnRegisterEvents();
    }
}
