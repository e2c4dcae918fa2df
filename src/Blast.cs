/*
 * Plays the spriteImage frames once at 0.1 seconds each and then destroys its own game object, so
 * eight frames make a blast of about 0.8 seconds.
 */
using UnityEngine;

public class Blast : MonoBehaviour 
{
	
	public Sprite[] 	spriteImage; 
	private SpriteRenderer		sRender;		
	
	private int m_iCounter = 0;
		
	// Use this for initialization
	void Start () 
	{
		 sRender = this.renderer as SpriteRenderer;
		AnimateBlast();
	}
	
	
	void AnimateBlast()
	{
		sRender.sprite = spriteImage[m_iCounter];
		m_iCounter++;
		
		if(m_iCounter < spriteImage.Length)
			Invoke("AnimateBlast", 0.1f);
		else 
			Destroy(gameObject);
	}
}
