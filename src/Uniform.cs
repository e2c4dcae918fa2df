using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A uniform: the atlas code of its sprites and the colours it tints them with. Built from an
/// entity with the keys code, bodyColors and legColors; each colour list names "oc55" colours
/// ("oc55-o136" or "o136"), comma separated or as an array. Body colours 0, 2 and 4 tint the
/// body, logo and sleeves; a list the data leaves out is null.
/// </summary>
public class Uniform
{
	public string code;
	public List<STColor> bodyColors;
	public List<STColor> legColors;

	public Uniform(Hashtable uniformData)
	{
		code = HashTableRetrieval.GetString(uniformData, "code");
		bodyColors = ReadColors(uniformData, "bodyColors");
		legColors = ReadColors(uniformData, "legColors");
	}

	private static List<STColor> ReadColors(Hashtable uniformData, string key)
	{
		if (uniformData[key] == null)
		{
			return null;
		}
		List<STColor> colors = new List<STColor>();
		foreach (string colorCode in HashTableRetrieval.GetStringList(uniformData, key))
		{
			colors.Add(new STColor(HashTableRetrieval.GetHashTableFromStringCode(colorCode.StartsWith("oc") ? colorCode : "oc55-" + colorCode)));
		}
		return colors;
	}
}
