// Stand-in for the UI kit's UISprite: a widget that shows one named sprite of an atlas.
using UnityEngine;

/// Keeps its atlas and sprite name; nothing is drawn.
public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	/// Atlas the sprite is taken from.
	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	/// Name of the sprite in the atlas.
	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
