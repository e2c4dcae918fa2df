/*
 * Spawns collectible reward objects for the minigame and tracks touch state, all driven by events
 * from the shared EventHandler. A generate-reward event carries a Cost and a hit position.
 * GenerateReward turns each positive currency in it into one sized reward object, plus an optional
 * bonus object from a ship capability. CreateReward builds each object from a bundle prefab and
 * parents it under one root GameObject. The self-asteroid event reads its Cost from a minigame
 * hash table and then follows the same path. The constructor loads prefabs and traits before
 * registering listeners, and Destroy removes the root and unregisters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RewardManager : IEventListener
{
    /// <summary>
    /// Dilithium sits at 0 and the size variants follow in declaration order, so Count equals 13.
    /// ScoreManager casts an int from event data straight to this type, so reordering members
    /// changes what the numbers sent in events mean.
    /// </summary>
    public enum ERewardType
    {
        None = -1,
        Dilithium = 0,
        Command,
        Command_Small,
        Command_Medium,
        Command_Large,
        Research,
        Research_Small,
        Research_Medium,
        Research_Large,
        Power,
        Power_Small,
        Power_Medium,
        Power_Large,

        Count,
    }

    /// <summary>
    /// Root container for every spawned reward; destroying it in Destroy takes all live rewards
    /// with it.
    /// </summary>
    private GameObject m_ptrRewards;
    private GameObject touchedReward;
    /// <summary>
    /// Prefab paths are read by index in GenerateReward: 0 dilithium, 1 command, 2 research, 3
    /// power. The order of the Add calls in Init fixes these indices.
    /// </summary>
    private List<string> m_pszRewards;
    private bool m_bIsTouched;

    /// <summary>
    /// Each trait field is null when the current ship has no capability with the matching
    /// earningType, and a null field turns off the bonus object for that currency.
    /// </summary>
    private ShipCapabilities m_ExtraCommandTrait;   // These are for the extra rewards we get for specific SetBuilder traits
    private ShipCapabilities m_ExtraResearchTrait;  // These are for the extra rewards we get for specific SetBuilder traits
    private ShipCapabilities m_ExtraPowerTrait;     // These are for the extra rewards we get for specific SetBuilder traits

    private AudioSource m_RewardMovingSound;


    /// <summary>
    /// Init runs before RegisterEvents so the prefab list and root exist before any event can reach
    /// GenerateReward.
    /// </summary>
    public RewardManager()
    {
        Init();
        RegisterEvents();
    }

    private void Init()
    {
        m_ExtraCommandTrait = Map.GetSharedInstance().m_pszCurrentShipCapabilities.Find(x => x.earningType == "CargoCommad");
        m_ExtraResearchTrait = Map.GetSharedInstance().m_pszCurrentShipCapabilities.Find(x => x.earningType == "CargoResearch");
        m_ExtraPowerTrait = Map.GetSharedInstance().m_pszCurrentShipCapabilities.Find(x => x.earningType == "CargoPower");

        m_ptrRewards = new GameObject("MinigameRewards");
        m_pszRewards = new List<string>();
        m_pszRewards.Add("UI/Prefabs/Powers/Dilithium_old");    // MinigameRewards
        m_pszRewards.Add("UI/Prefabs/Powers/Command_old");      // MinigameRewards
        m_pszRewards.Add("UI/Prefabs/Powers/Research_old");     // MinigameRewards
        m_pszRewards.Add("UI/Prefabs/Powers/Power_old");        // MinigameRewards
    }

    public void Destroy()
    {
        GameObject.Destroy(m_ptrRewards);
        UnRegisterEvents();
        m_pszRewards = null;
    }

    /// <summary>
    /// The owner must call this each frame, since this class is not a MonoBehaviour and gets no
    /// Unity callbacks of its own.
    /// </summary>
    public void Update()
    {
        MoveRewards();
        MoveRewardTowardSpaceShip();
    }

    private void MoveRewards()
    {
    }



    /// <summary>
    /// Handles each currency above zero in the order command, power, research, dilithium, and
    /// creates one reward sized by the amount. Up to 5 uses scale 0.6 and collider 160, 6 to 10
    /// uses 0.9 and 130, and above 10 uses 1.2 and 100. Example: command 7 and research 12 with no
    /// traits give a medium command reward at pos and a large research reward scattered beside it.
    /// Zero or negative amounts spawn nothing.
    /// </summary>
    private void GenerateReward(Cost rewardDetails, Vector3 pos)
    {
        Debug.Log("Generating Rewards");
        GameObject reward;
        // Starts at 1 so the first CreateReward call raises it to 2 and keeps the exact hit
        // position; only later rewards are scattered.
        int rewardCount = 1;

        if (rewardDetails.command > 0)
        {
            if (m_ExtraCommandTrait != null)
            {
                // The bonus always uses the small type and visuals and carries the trait's
                // earning, whatever the size of the main command amount.
                reward = CreateReward(m_pszRewards[1], 0.6f, 160f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Command_Small, m_ExtraCommandTrait.earning);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            if (rewardDetails.command <= 5)
            {
                reward = CreateReward(m_pszRewards[1], 0.6f, 160f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Command_Small, rewardDetails.command);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            else if (rewardDetails.command > 5 && rewardDetails.command <= 10)
            {
                reward = CreateReward(m_pszRewards[1], 0.9f, 130f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Command_Medium, rewardDetails.command);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            else
            {
                reward = CreateReward(m_pszRewards[1], 1.2f, 100f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Command_Large, rewardDetails.command);
                reward.layer = LayerMask.NameToLayer("Default");
            }
        }
        if (rewardDetails.power > 0)
        {
            if (m_ExtraPowerTrait != null)
            {
                reward = CreateReward(m_pszRewards[3], 0.6f, 160f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Power_Small, m_ExtraPowerTrait.earning);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            if (rewardDetails.power <= 5)
            {
                reward = CreateReward(m_pszRewards[3], 0.6f, 160f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Power_Small, rewardDetails.power);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            else if (rewardDetails.power > 5 && rewardDetails.power <= 10)
            {
                reward = CreateReward(m_pszRewards[3], 0.9f, 130f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Power_Medium, rewardDetails.power);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            else
            {
                reward = CreateReward(m_pszRewards[3], 1.2f, 100f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Power_Large, rewardDetails.power);
                reward.layer = LayerMask.NameToLayer("Default");
            }
        }
        if (rewardDetails.research > 0)
        {
            if (m_ExtraResearchTrait != null)
            {
                reward = CreateReward(m_pszRewards[2], 0.6f, 160f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Research_Small, m_ExtraResearchTrait.earning);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            if (rewardDetails.research <= 5)
            {
                reward = CreateReward(m_pszRewards[2], 0.6f, 160f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Research_Small, rewardDetails.research);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            else if (rewardDetails.research > 5 && rewardDetails.research <= 10)
            {
                reward = CreateReward(m_pszRewards[2], 0.9f, 130f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Research_Medium, rewardDetails.research);
                reward.layer = LayerMask.NameToLayer("Default");
            }
            else
            {
                reward = CreateReward(m_pszRewards[2], 1.2f, 100f, ref rewardCount, ref pos);
                reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Research_Large, rewardDetails.research);
                reward.layer = LayerMask.NameToLayer("Default");
            }
        }
        // Dilithium amounts come from the badges field and always use the medium visuals, with no
        // size tiers and no trait bonus.
        if (rewardDetails.badges > 0)
        {
            reward = CreateReward(m_pszRewards[0], 0.9f, 130f, ref rewardCount, ref pos);
            reward.AddComponent<Reward>().SetRewardDetails(ERewardType.Dilithium, rewardDetails.badges);
            reward.layer = LayerMask.NameToLayer("Default");
        }
    }

    /// <summary>
    /// rewardCount and pos are passed by reference so the count and the scattered position carry
    /// over between calls within one GenerateReward. From the second reward on, x moves up to 20
    /// either way from the previous reward's x, so offsets add up: a third reward can land up to 40
    /// from the hit point.
    /// </summary>
    private GameObject CreateReward(string prefab, float scale, float colliderSize, ref int rewardCount, ref Vector3 pos)
    {
        rewardCount++;
        if (rewardCount > 2)
        {
            pos = new Vector3(Random.Range(pos.x - 20f, pos.x + 20f), pos.y, pos.z);
        }
        GameObject reward = Utility.instantiateGameObjectFormBundle(null, prefab);
        // Only x and y are scaled; z keeps the prefab's own value.
        reward.transform.localScale = new Vector3(scale, scale, reward.transform.localScale.z);
        // BoxCollider size is in local space and is multiplied by the scale above, giving world
        // sizes of 96, 117 and 120 for the small, medium and large settings. The prefab must carry
        // a BoxCollider or this line throws a NullReferenceException.
        reward.GetComponent<BoxCollider>().size = new Vector3(colliderSize, colliderSize, colliderSize);
        // Parenting under the root lets Destroy remove every reward at once; the position is then
        // set in world coordinates.
        reward.transform.parent = m_ptrRewards.transform;
        reward.transform.position = pos;
        return reward;
    }

    private void DecreaseRewards( Cost rewardDetails)
    {
    }

    private void MoveRewardTowardSpaceShip()
    {
    }

    /// <summary>
    /// Takes the reward amounts from the recurring income of the first cost entry of the minigame
    /// built from this hash table. It then spawns at the given position through the normal
    /// GenerateReward path.
    /// </summary>
    private void GenerateRewardForSelfAsteroid(Vector3 self_pos)
    {
        Hashtable miniGameInfo = HashTableRetrieval.GetHashTableFromStringCode("oc103-o1652"); //o1652 is the only baby astroid exisiting at the moment
        MiniGame selfMinigame = new MiniGame(miniGameInfo);
        Cost rewardDetails = selfMinigame.miniGamecost[0].recurringIncome;

        GenerateReward(rewardDetails, self_pos);
    }

    private void DestroyReward()
    {
        GameObject.Destroy(touchedReward);
    }

    /// <summary>
    /// Each event added here has a matching removal in UnRegisterEvents; a new event needs an entry
    /// in both.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener( EventId.EVENT_GENERATE_REWARD, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_MULTITOUCH_TAP, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_REWARD_TOUCHED, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_TOUCH_START, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_TOUCH_END, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_GENERATE_SELFASTEROID_REWARD, this );
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_GENERATE_REWARD, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_MULTITOUCH_TAP, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_REWARD_TOUCHED, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_TOUCH_START, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_TOUCH_END, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_GENERATE_SELFASTEROID_REWARD, this );
    }
    
    /// <summary>
    /// EVENT_MULTITOUCH_TAP is registered but has no case of its own, so it falls to default and
    /// does nothing, as EVENT_REWARD_TOUCHED does.
    /// </summary>
    public void Event_Handler_Callback(EventId type, object data)
    {
        switch( type )
        {
            case EventId.EVENT_GENERATE_REWARD:
                {
                // The payload must be a Hashtable holding a Cost under "RewardDetails" and a
                // Vector3 under "hitobjectpos"; other payloads fail at these casts.
                Hashtable hData = data as Hashtable;
                Cost rewardDetail = (Cost)hData["RewardDetails"];
                Vector3 pos = (Vector3)hData["hitobjectpos"];
                    GenerateReward( rewardDetail, pos );
                }
                break;
            case EventId.EVENT_GENERATE_SELFASTEROID_REWARD:
                {
                    // Here the payload is the boxed spawn position itself, not a Hashtable.
                    GenerateRewardForSelfAsteroid( (Vector3)data );
                }
                break;
            case EventId.EVENT_REWARD_TOUCHED:
                break;
            case EventId.EVENT_TOUCH_START:
                // The touch flag is private and is written only by these two cases, set on touch
                // start and cleared on touch end.
                m_bIsTouched = true;
                break;
            case EventId.EVENT_TOUCH_END:
                m_bIsTouched = false;
                break;
            default:
                break;
        }
    }
}
