// Stand-in for the UI kit's UIBasicSprite: what sprites and textures share (the fill amount).
using UnityEngine;

/// Base of the image widgets.
public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	/// Part of a filled image that is shown, 0 to 1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
