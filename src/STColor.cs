using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A colour of the game data (group "oc55": hair, skin and uniform colours). Built from an entity
/// whose "color" is "R,G,B" or "R,G,B,A" with each part from 0 to 255 (alpha 255 when left out).
/// </summary>
public class STColor
{
	public Color color;

	public STColor(Hashtable colorData)
	{
		string[] parts = HashTableRetrieval.GetString(colorData, "color").Split(',');
		float alpha = parts.Length > 3 ? Part(parts[3]) : 1f;
		color = new Color(Part(parts[0]), Part(parts[1]), Part(parts[2]), alpha);
	}

	private static float Part(string value)
	{
		return float.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) / 255f;
	}
}
