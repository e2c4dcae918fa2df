// Stand-in for the UI kit's UITexture: a widget that shows a whole texture.
using UnityEngine;

/// Keeps the texture it shows; nothing is drawn.
public class UITexture : UIBasicSprite
{
	Texture mTexture;

	/// Texture shown by the widget.
	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
