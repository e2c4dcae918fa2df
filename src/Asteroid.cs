/*
 * Animates an asteroid sprite and, for the Pirate type, gathers rewards around itself. Start
 * creates a PirateShipReward container and finds MinigameRewards. Each Update then moves every
 * child of MinigameRewards under that container and pulls them toward the asteroid. When the
 * asteroid leaves the screen or is destroyed, m_bRendererDisabled flips, the gathered rewards go
 * back to MinigameRewards and the container is destroyed. Laser reads the tap counter kept here.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
	public enum EAsteroidType
	{
		None = -1,
	
		Pirate
	}
	
	/// <summary>
	/// Only Pirate turns on reward gathering; None makes OnTriggerEnter ignore every collider.
	/// </summary>
	public EAsteroidType	type;
	
	public Sprite[] 		SpriteImage;
	
	private 				SpriteRenderer sRenderer;
	private int 			m_iCounter = 0;
	private int 			m_iNoOfTap = 0;
	
	private GameObject		m_ptrPirateShipReward;							
	private GameObject		m_ptrRewards;							
	private bool			m_bRendererDisabled = false;

	
	// Use this for initialization
	void Start () 
	{
	
		if(type == EAsteroidType.Pirate)
		{
			m_ptrRewards			= GameObject.Find("MinigameRewards");
			m_ptrPirateShipReward	= new GameObject("PirateShipReward");
		}
	
		sRenderer = GetComponent <SpriteRenderer>();
		AnimateImage();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(type == EAsteroidType.Pirate)
		{
			ChangeParentOfRewards();
			PullRewards();
		}
	}
	
	public void SetNoOfTap()
	{
		m_iNoOfTap++;
	}

	public int GetNoOfTap()
	{
		return m_iNoOfTap;
	}
	
	
	/// <summary>
	/// Loops through SpriteImage one frame every 0.1 seconds by rescheduling itself with Invoke;
	/// with 4 sprites the counter runs 0, 1, 2, 3 and then wraps to 0.
	/// </summary>
	void AnimateImage()
	{
		if(SpriteImage.Length == 0) 
			return;
		
		sRenderer.sprite = SpriteImage[m_iCounter];

		m_iCounter++;
		
		if(m_iCounter == SpriteImage.Length )
		{
			m_iCounter = 0;
		}	
		
		Invoke("AnimateImage", 0.1f);
	}

	void ChangeParentOfRewards()
	{
		if(m_bRendererDisabled)
		{
			if(m_ptrPirateShipReward && m_ptrPirateShipReward.transform.childCount > 0)
			{
				// Walks down from the last child because each reparented child leaves this list,
				// so counting down keeps the remaining indices valid.
				for(int i = m_ptrPirateShipReward.transform.childCount - 1; i >= 0; --i)
				{
					Transform temp = m_ptrPirateShipReward.transform.GetChild(i);
					temp.parent = m_ptrRewards.transform;
				}
			}
		}
		else
		{
			if(m_ptrRewards.transform.childCount > 0)
			{
				for(int i = 0; i < m_ptrRewards.transform.childCount; ++i)
				{
					Transform temp = m_ptrRewards.transform.GetChild(i);
					temp.parent = m_ptrPirateShipReward.transform;
				}
			}
		}
	}

	void OnBecameInvisible() 
	{
		m_bRendererDisabled = true;
		ChangeParentOfRewards();
		Destroy(m_ptrPirateShipReward);
    }

	void OnDestroy()
	{
		m_bRendererDisabled = true;
		ChangeParentOfRewards();
		Destroy(m_ptrPirateShipReward);
	}

	void PullRewards()
	{
		if(!m_bRendererDisabled)
		{
			if(m_ptrPirateShipReward.transform.childCount > 0)
			{
				for(int i = 0; i < m_ptrPirateShipReward.transform.childCount; ++i)
				{
					Transform temp = m_ptrPirateShipReward.transform.GetChild(i);
					// Rewards close in at 700 units per second, so one that is 350 units away
					// arrives in half a second.
					temp.transform.position = Vector3.MoveTowards(temp.transform.position, transform.position, Time.deltaTime * 700);
				}
			}
		}
	}
	
	public void Destroy()
	{
	}

	void OnTriggerEnter(Collider other)
	{
	
		if(type == EAsteroidType.None)
			return;
		
		if(other.tag == "Reward" ||	other.tag == "DestroyingReward")
		{
			Destroy(other.gameObject);
		}
	}

}
