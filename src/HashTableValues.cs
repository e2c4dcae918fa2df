using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The readers the avatar, task and tutorial records need beside HashTableRetrieval's: text that is
/// never null, a part of an entity's "cost" entry, a point, a list read by position and the
/// scenario a code names.
/// </summary>
public static class HashTableValues
{
	/// <summary>
	/// The text of a key, or an empty string when the table or the key is missing.
	/// </summary>
	public static string GetText(Hashtable data, string key)
	{
		string text = HashTableRetrieval.GetString(data, key);
		return text != null ? text : string.Empty;
	}

	/// <summary>
	/// A list whose items count by position (one per step of an episode): an array, or a
	/// comma-separated string. Items are trimmed and an empty item keeps its place; a missing or
	/// blank value is an empty list.
	/// </summary>
	public static List<string> GetListByPosition(Hashtable data, string key)
	{
		List<string> list = new List<string>();
		ArrayList array = data != null ? data[key] as ArrayList : null;
		if (array != null)
		{
			foreach (object item in array)
			{
				list.Add(item.ToString().Trim());
			}
		}
		else if (GetText(data, key).Trim().Length > 0)
		{
			foreach (string item in GetText(data, key).Split(','))
			{
				list.Add(item.Trim());
			}
		}
		return list;
	}

	/// <summary>
	/// One part ("cost", "income", "cheat") of an entity's "cost" entry. That entry is an array
	/// whose first element holds the parts, as for officers (oc110) and the daily bonus (oc125), or
	/// the dict of parts itself, as a story's session keeps it. A missing part is a zero cost.
	/// </summary>
	public static Cost GetCost(Hashtable data, string part)
	{
		Hashtable parts = data != null ? data["cost"] as Hashtable : null;
		ArrayList rows = data != null ? data["cost"] as ArrayList : null;
		if (rows != null && rows.Count > 0)
		{
			parts = rows[0] as Hashtable;
		}
		return new Cost(parts != null ? parts[part] as Hashtable : null);
	}

	/// <summary>
	/// A point written "x,y" or "x,y,z", optionally in braces as plists write points ("{x, y}").
	/// Missing coordinates are 0.
	/// </summary>
	public static Vector3 GetVector(Hashtable data, string key)
	{
		string[] values = GetText(data, key).Trim().TrimStart('{').TrimEnd('}').Split(',');
		float[] xyz = new float[3];
		for (int i = 0; i < values.Length && i < 3; i++)
		{
			if (values[i].Trim().Length > 0)
			{
				xyz[i] = float.Parse(values[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
		}
		return new Vector3(xyz[0], xyz[1], xyz[2]);
	}

	/// <summary>
	/// The challenge scenario an "ocN-oM" code names: oc127 entities are 1.5.0 scenarios and oc111
	/// entities 1.4.1 scenarios (as the training challenges pick them). Any other code, an empty one
	/// included, names no scenario and gives null.
	/// </summary>
	public static BaseScenario GetScenario(string code)
	{
		code = code.Trim();
		if (code.StartsWith("oc127-"))
		{
			return new Scenarios_1_5_0(HashTableRetrieval.GetHashTableFromStringCode(code));
		}
		if (code.StartsWith("oc111-"))
		{
			return new Scenarios_1_4_1(HashTableRetrieval.GetHashTableFromStringCode(code));
		}
		return null;
	}
}
