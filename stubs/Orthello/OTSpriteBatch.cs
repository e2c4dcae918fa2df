// Stand-in for the Orthello 2D sprite kit's OTSpriteBatch: merges the sprites below it into one draw.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A batch of the sprites below its game object, drawn as one mesh in the kit. Here it keeps
/// the list of sprites it holds.</summary>
public class OTSpriteBatch : MonoBehaviour
{
	private List<OTSprite> m_Sprites = new List<OTSprite>();

	/// <summary>A copy made by Instantiate gets its own list.</summary>
	internal override void ResetForCopy()
	{
		base.ResetForCopy();
		m_Sprites = new List<OTSprite>(m_Sprites);
	}

	/// <summary>Takes every sprite below the game object into the batch.</summary>
	public void Build()
	{
		foreach (OTSprite sprite in GetComponentsInChildren<OTSprite>(true))
		{
			if (!m_Sprites.Contains(sprite))
			{
				m_Sprites.Add(sprite);
			}
		}
	}

	/// <summary>Empties the batch and builds it again from the sprites now below it.</summary>
	public void Reset()
	{
		m_Sprites.Clear();
		Build();
	}
}
