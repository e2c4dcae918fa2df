/*
 * Controls a collectible reward that drifts left until the player holds it with a touch. Start
 * hides the sprite and subscribes to touch and destroy events, and the sprite appears 0.5 seconds
 * later. While held, the reward moves toward the space ship trigger with a looping tractor-beam
 * sound and is tagged DestroyingReward. Otherwise it drifts left tagged Reward and is destroyed
 * past the screen's left edge. An EVENT_DESTROY_REWARD naming this object while it is held raises
 * EVENT_GENERATE_SCORE with its score and type, then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Reward : MonoBehaviour,IEventListener{
	
	public int m_iScore;
	public RewardManager.ERewardType m_eRewardType;	
	float generationTime;
	float timeGap = 0.5f;
	List<Vector2> m_touchStartPos = new List<Vector2>();
	/// <summary>
	/// Index of the touch holding this reward, or -1 when none; only the end of that same touch
	/// releases it.
	/// </summary>
	int touchIndex = -1;
	float minSwipeLength = 20;
	GameObject Temp;
	bool IsTouched;
	AudioSource m_RewardMovingSound;
	int i;
	
	// Use this for initialization
	public void Start ()
	{
		((SpriteRenderer)GetComponent<SpriteRenderer>()).enabled = false;
		generationTime = Time.time;
		RegisterEvents();
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if(((SpriteRenderer)GetComponent<SpriteRenderer>()).enabled == false &&
		   Time.time > generationTime + timeGap * 1)
		{
			((SpriteRenderer)GetComponent<SpriteRenderer>()).enabled = true;
		}	
		if(IsTouched)
			{
			// Held rewards close in at 400 units per second.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, Const.g_ptrSpaceShipTrigger.transform.position, 400* Time.deltaTime);
			gameObject.tag = "DestroyingReward";
				// The null check keeps one looping sound per reward rather than starting a new one
				// every frame.
				if(SoundManager.SharedInstance.isSFXEnable && m_RewardMovingSound == null)
				{
					m_RewardMovingSound = SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_Asteroid_Sequence_Tractor_Beam_3,  1 , true, 1, -1);
				}
			}
			
			if (IsTouched == false)
			{
				Transform t = this.gameObject.transform;
				t.Translate(Vector3.left * Time.deltaTime *  100, Space.World);
				gameObject.tag = "Reward";
				
				// World position of the screen's bottom-left corner; its x is the left edge used
				// for despawning.
				Vector3 initialPos = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0));
				
				if((t.position.x) < initialPos.x)
				{
					Destroy(gameObject);

					if(m_RewardMovingSound != null && m_RewardMovingSound.isPlaying)
					{
						SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_Asteroid_Sequence_Tractor_Beam_3,  true , false );
					}
				}
			}
		}



	public void SetRewardDetails(RewardManager.ERewardType rewardType , int score)
	{
		m_iScore 		= score;
		m_eRewardType	= rewardType;
	}
		
	public void OnDestroy()
	{
		UnRegisterEvents();
	}
	
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MULTITOUCH_START,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MULTITOUCH_END,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END,this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_REWARD,this);
	}
	
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MULTITOUCH_START,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MULTITOUCH_END,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END,this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_REWARD,this);
	}
	
	public void Event_Handler_Callback( EventId type , object data )
	{	
		switch(type)
		{
		case EventId.EVENT_MULTITOUCH_START:
		{	
			Vector2 m_touchStartPost = (Vector2)((Hashtable)data)["pos"];
			// The ray starts at z -2000 and runs 2000 units along +z, so it reaches z 0; only a
			// hit on this reward's own collider counts as a touch.
			Vector3 WorldPos = Camera.main.ScreenToWorldPoint(m_touchStartPost);
			WorldPos.z  = -2000.0f;
			RaycastHit hit = new RaycastHit();   
			//Checkign if the object is hitted or not.
			if (Physics.Raycast(WorldPos, Vector3.forward, out hit, 2000.0f) && hit.transform == transform )
			{
				IsTouched = true;
				touchIndex = (int)((Hashtable)data)["index"];
			}
		}
			break;
		case EventId.EVENT_MULTITOUCH_END:
		{
			if(touchIndex != (int)(-1))
			{
				if(touchIndex == (int)((Hashtable)data)["index"])
				{
						touchIndex = -1;
					IsTouched = false;
				}
			}
		}
			break;
		case EventId.EVENT_DESTROY_REWARD: 
		{ 
			// Every reward hears this event, so each one checks that the payload is its own object
			// and that it is still held.
			if(IsTouched && (GameObject)data == gameObject)
			{  
				int internalScore = m_iScore;
				RewardManager.ERewardType rewardType = m_eRewardType;
				Hashtable hash = new Hashtable();
				hash.Add("Score",   internalScore);
				hash.Add("RewardType", rewardType);
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GENERATE_SCORE, hash);
				Destroy(gameObject);

				if(m_RewardMovingSound != null && m_RewardMovingSound.isPlaying)
				{
					SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_Asteroid_Sequence_Tractor_Beam_3,  true , false );
				}
            }
		}
			break;
		}
	}	
}
