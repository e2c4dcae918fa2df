// Stand-in for the Orthello 2D sprite kit's OTObjectType: the kinds of object OT.CreateObject can make.

/// <summary>The kinds of object OT.CreateObject makes.</summary>
public enum OTObjectType
{
	/// <summary>A plain sprite (a game object with an OTSprite).</summary>
	Sprite
}
