// Stand-in for the Orthello 2D sprite kit's OTCircleSprite: a sprite filled round a circle up to its fill factor.
using UnityEngine;

/// <summary>A sprite drawn as a circle filled up to a fraction (a radial progress ring).</summary>
public class OTCircleSprite : OTSprite
{
	private float m_fFillFactor = 1;

	/// <summary>The filled fraction of the circle, 0 to 1.</summary>
	public float fillFactor
	{
		get { return m_fFillFactor; }
		set { m_fFillFactor = Mathf.Clamp01(value); }
	}
}
