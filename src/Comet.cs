/*
 * Moves a comet sprite in a straight line from its start toward the space ship trigger, flattening
 * z to 0 each frame. It advances the sprite one frame on every Update, not on a timer. Start wraps
 * the comet in a rotated CometParent object aimed at the trigger. Destroy hides the comet and
 * turns off its collider at once, then deletes it a second later.
 */
using UnityEngine;

public class Comet : MonoBehaviour 
{
	private SpriteRenderer		sRender;		
	public Sprite[] 			SpriteImage;

	private int					m_iMoveSpeed = 100;
	private int m_iCounter = 0;
	private int m_iNoOfTap = 0;
	private Vector3	m_v3InitialPos;

	// Use this for initialization
	void Start () 
	{
		GameObject	parent = new GameObject("CometParent");
		parent.transform.position = transform.position;
		parent.transform.Rotate(Vector3.up * -90, Space.Self);
		transform.parent = parent.transform;
		parent.transform.LookAt(Const.g_ptrSpaceShipTrigger.transform);

		sRender = this.renderer as SpriteRenderer;
		m_v3InitialPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Move();
		AnimateImage();
	}
	
	void AnimateImage()
	{
		sRender.sprite = SpriteImage[m_iCounter];
		m_iCounter++;
		
		if(m_iCounter == SpriteImage.Length )
		{
			m_iCounter = 0;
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

	public void Destroy()
	{
		transform.collider.enabled = false;
		transform.GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Destroy(this.gameObject, 1.0f);
	}

	void Move()
	{
		if(Const.g_ptrSpaceShipTrigger == null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		// The heading comes from the fixed start position rather than the current one, and it is
		// normalized, so each frame moves 100 units per second along that line.
		Vector3 dir = (Const.g_ptrSpaceShipTrigger.transform.position - m_v3InitialPos).normalized;
		
		transform.position 	+= dir * m_iMoveSpeed * Time.deltaTime;

		transform.position 	= new Vector3(transform.position.x, transform.position.y, 0);
	}
}
