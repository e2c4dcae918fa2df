// Stand-in for the Orthello 2D sprite kit's OTClipSprite: a sprite shown in part, up to its clip factor.
using UnityEngine;

/// <summary>A sprite drawn only up to a fraction of its width (a progress bar).</summary>
public class OTClipSprite : OTSprite
{
	private float m_fClipFactor = 1;

	/// <summary>The shown fraction of the sprite, 0 to 1.</summary>
	public float clipFactor
	{
		get { return m_fClipFactor; }
		set { m_fClipFactor = Mathf.Clamp01(value); }
	}
}
