using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Finds a table of the parsed game data from its string code, and reads typed values out of
/// parsed tables. The game data is the one MainDriver keeps after initSession.
/// </summary>
public class HashTableRetrieval
{
	/// <summary>
	/// Returns the table a code names, or null when nothing has that code. Four kinds of code are
	/// understood:
	///   "ocN-oM"       entity oM of group ocN: entityDict["ocN"]["entities"]["oM"];
	///   "levelN"       element N of levelArray;
	///   "grid A,B"     the gridInfo entry whose "code" is "grid A,B";
	///   "Parse" + name the story plist "name" of the stories bundle, parsed afresh.
	/// Entity, level and grid tables are the live objects of the game data, so a change made to one
	/// is seen by every later lookup.
	/// </summary>
	public static Hashtable GetHashTableFromStringCode(string code)
	{
		if (string.IsNullOrEmpty(code))
		{
			return null;
		}

		if (code.StartsWith("Parse"))
		{
			return GetStoryFile(code.Substring("Parse".Length));
		}
		if (code.StartsWith("grid "))
		{
			return GetGrid(code);
		}
		if (code.StartsWith("level"))
		{
			int levelIndex;
			if (int.TryParse(code.Substring("level".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out levelIndex))
			{
				return GetLevel(levelIndex);
			}
			return null;
		}

		int dash = code.IndexOf('-');
		if (!code.StartsWith("oc") || dash < 0)
		{
			return null;
		}
		return GetEntity(code.Substring(0, dash).Trim(), code.Substring(dash + 1).Trim());
	}

	/// <summary>
	/// entityDict[group]["entities"][key], or null when the group, its entities or the key is
	/// missing.
	/// </summary>
	private static Hashtable GetEntity(string group, string key)
	{
		if (MainDriver.g_hashEntityGroups == null)
		{
			return null;
		}
		Hashtable groupTable = MainDriver.g_hashEntityGroups[group] as Hashtable;
		if (groupTable == null)
		{
			return null;
		}
		Hashtable entities = groupTable["entities"] as Hashtable;
		if (entities == null)
		{
			return null;
		}
		return entities[key] as Hashtable;
	}

	/// <summary>
	/// Element levelIndex of levelArray, or null outside the array.
	/// </summary>
	private static Hashtable GetLevel(int levelIndex)
	{
		ArrayList levels = MainDriver.GetSharedInstance().g_pszLevelArray;
		if (levels == null || levelIndex < 0 || levelIndex >= levels.Count)
		{
			return null;
		}
		return levels[levelIndex] as Hashtable;
	}

	/// <summary>
	/// The gridInfo entry whose "code" equals gridCode (codes carry the "grid " prefix).
	/// </summary>
	private static Hashtable GetGrid(string gridCode)
	{
		Hashtable grids = MainDriver.GetSharedInstance().g_hashGridInfo;
		if (grids == null)
		{
			return null;
		}
		foreach (object value in grids.Values)
		{
			Hashtable grid = value as Hashtable;
			if (grid != null && gridCode == GetString(grid, "code"))
			{
				return grid;
			}
		}
		return null;
	}

	/// <summary>
	/// Parses the story plist named fileName from the stories bundle. Before the opening mission
	/// the bundle reader prefers a tutorial copy from Resources.
	/// </summary>
	private static Hashtable GetStoryFile(string fileName)
	{
		TextAsset storyAsset = BundleDownloader.GetSharedInstance().getTextAsset(BundleDownloader.BUNDLEID.STORIES, fileName);
		if (storyAsset == null)
		{
			return null;
		}
		Hashtable story = new Hashtable();
		PListManager.ParsePListText(storyAsset.text, ref story);
		return story;
	}

	#region Value readers

	/// <summary>
	/// The value under key as text, or null when the table or the key is missing.
	/// </summary>
	public static string GetString(Hashtable table, string key)
	{
		if (table == null || table[key] == null)
		{
			return null;
		}
		return table[key].ToString();
	}

	/// <summary>
	/// The value under key as a whole number. Values come as strings of digits, boxed numbers or
	/// reals ("12.0" gives 12); a missing or blank value gives defaultValue.
	/// </summary>
	public static int GetInt(Hashtable table, string key, int defaultValue = 0)
	{
		return ToInt(table == null ? null : table[key], defaultValue);
	}

	/// <summary>
	/// Converts one parsed value to a whole number; null or blank gives defaultValue.
	/// </summary>
	public static int ToInt(object value, int defaultValue = 0)
	{
		if (value == null)
		{
			return defaultValue;
		}
		if (value is int)
		{
			return (int)value;
		}
		string text = value.ToString().Trim();
		if (text.Length == 0)
		{
			return defaultValue;
		}
		int result;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return (int)double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The value under key as a real number; a missing or blank value gives defaultValue.
	/// </summary>
	public static float GetFloat(Hashtable table, string key, float defaultValue = 0f)
	{
		if (table == null || table[key] == null)
		{
			return defaultValue;
		}
		string text = Convert.ToString(table[key], CultureInfo.InvariantCulture).Trim();
		if (text.Length == 0)
		{
			return defaultValue;
		}
		return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The value under key as a flag: a plist boolean, or the text "true", "yes" or "1" in any
	/// case. Anything else, or a missing key, is false.
	/// </summary>
	public static bool GetBool(Hashtable table, string key)
	{
		if (table == null || table[key] == null)
		{
			return false;
		}
		if (table[key] is bool)
		{
			return (bool)table[key];
		}
		string text = table[key].ToString().Trim().ToLowerInvariant();
		return text == "true" || text == "yes" || text == "1";
	}

	/// <summary>
	/// The array under key, or an empty array when the key is missing. A single table where an
	/// array is expected counts as an array of that one table.
	/// </summary>
	public static ArrayList GetArray(Hashtable table, string key)
	{
		if (table == null || table[key] == null)
		{
			return new ArrayList();
		}
		ArrayList list = table[key] as ArrayList;
		if (list != null)
		{
			return list;
		}
		list = new ArrayList();
		if (table[key] is Hashtable)
		{
			list.Add(table[key]);
		}
		return list;
	}

	/// <summary>
	/// The list of texts under key: an array of values, or one string split at separator. Items are
	/// trimmed and empty items dropped. A missing key gives an empty list.
	/// </summary>
	public static List<string> GetStringList(Hashtable table, string key, char separator = ',')
	{
		List<string> result = new List<string>();
		if (table == null || table[key] == null)
		{
			return result;
		}
		ArrayList array = table[key] as ArrayList;
		if (array != null)
		{
			foreach (object item in array)
			{
				if (item != null && item.ToString().Trim().Length > 0)
				{
					result.Add(item.ToString().Trim());
				}
			}
			return result;
		}
		string[] parts = table[key].ToString().Split(separator);
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i].Trim().Length > 0)
			{
				result.Add(parts[i].Trim());
			}
		}
		return result;
	}

	/// <summary>
	/// The list of whole numbers under key, read as GetStringList does ("5,10,15" or an array).
	/// </summary>
	public static List<int> GetIntList(Hashtable table, string key)
	{
		List<int> result = new List<int>();
		foreach (string item in GetStringList(table, key))
		{
			result.Add(ToInt(item));
		}
		return result;
	}

	/// <summary>
	/// The GridInfo a grid reference names. The reference may carry the "grid " prefix or not
	/// ("58,3" and "grid 58,3" are the same cell). Null when the reference is blank or unknown.
	/// </summary>
	public static GridInfo GetGridInfo(string gridReference)
	{
		if (string.IsNullOrEmpty(gridReference) || gridReference.Trim().Length == 0)
		{
			return null;
		}
		string gridCode = gridReference.Trim().StartsWith("grid ") ? gridReference.Trim() : "grid " + gridReference.Trim();
		Hashtable grid = GetHashTableFromStringCode(gridCode);
		return grid == null ? null : new GridInfo(grid);
	}

	#endregion
}
