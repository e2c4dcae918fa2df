using UnityEngine;

/// <summary>
/// Loops through SpriteImage every 0.1 s, optionally setting a z rotation per frame from zRot.
/// </summary>
public class SpriteAnimations : MonoBehaviour 
{

public Sprite[] SpriteImage;
/// <summary>
/// When non-empty, must be at least as long as SpriteImage, as it is read with the same index.
/// </summary>
public int[] zRot;
private SpriteRenderer sRenderer;

private int m_iCounter;
// Use this for initialization
void Start() 
{
    sRenderer = GetComponent<SpriteRenderer>();
	m_iCounter = 0;

    AnimateImage();
}

// Method gets called every 0.1f sec and changes the sprite of the thumb
private void AnimateImage()
{
    
	// With no sprites the loop is never scheduled, so the animation stops for good.
	if (SpriteImage.Length == 0) {
		return;
	}

	RotateReward ();
    // change the sprite
    sRenderer.sprite = SpriteImage[m_iCounter];

    // Increment the counter
    m_iCounter++;

	// Wraps to the first frame, e.g. with 4 sprites the order is 0,1,2,3,0.
	if (m_iCounter == SpriteImage.Length) {
		m_iCounter = 0;
	}

    // Call the function again by changing the thumb image - giving slow motion effect
    // Increase the value for delay for slower effect
    Invoke("AnimateImage", 0.1f);
}

    void RotateReward() 
	{
		if (zRot.Length > 0) 
		{
			sRenderer.sprite = SpriteImage[m_iCounter];
			Vector3 _rot  =  transform.eulerAngles;
			_rot.z = zRot[m_iCounter];
			transform.eulerAngles = _rot;
		}
    }
	
}
