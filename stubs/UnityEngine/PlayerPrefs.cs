// Stand-in for the Unity engine's PlayerPrefs: small saved settings, kept in the file playerprefs.json under
// Application.persistentDataPath (read on first use, re-read when that folder or the file changes, and
// written after every change, so a fresh start of the game sees what the last one saved).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// Saved key/value settings.
	public sealed class PlayerPrefs
	{
		private const string kFileName = "playerprefs.json";

		/// One saved value: its type ("int", "float" or "string") and its text.
		private class Entry
		{
			public string type { get; set; }
			public string value { get; set; }
		}

		private static readonly object s_lock = new object();
		private static Dictionary<string, Entry> s_entries;
		private static string s_path;
		private static DateTime s_stamp;

		public static void SetInt(string key, int value)
		{
			Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, "string", value ?? string.Empty);
		}

		/// The int saved under key; defaultValue when there is none (or it is not an int).
		public static int GetInt(string key, int defaultValue = 0)
		{
			Entry entry = Get(key);
			int value;
			if (entry != null && entry.type == "int" && int.TryParse(entry.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return defaultValue;
		}

		/// The float saved under key; defaultValue when there is none (or it is not a float).
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			Entry entry = Get(key);
			float value;
			if (entry != null && entry.type == "float" && float.TryParse(entry.value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return defaultValue;
		}

		/// The string saved under key; defaultValue when there is none (or it is not a string).
		public static string GetString(string key, string defaultValue = "")
		{
			Entry entry = Get(key);
			return entry != null && entry.type == "string" ? entry.value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Get(key) != null;
		}

		public static void DeleteKey(string key)
		{
			lock (s_lock)
			{
				if (Load().Remove(key))
				{
					Write();
				}
			}
		}

		public static void DeleteAll()
		{
			lock (s_lock)
			{
				Load().Clear();
				Write();
			}
		}

		/// Every change is written at once, so there is nothing left to write.
		public static void Save()
		{
		}

		private static Entry Get(string key)
		{
			lock (s_lock)
			{
				Entry entry;
				return Load().TryGetValue(key, out entry) ? entry : null;
			}
		}

		private static void Set(string key, string type, string value)
		{
			lock (s_lock)
			{
				Entry entry = new Entry();
				entry.type = type;
				entry.value = value;
				Load()[key] = entry;
				Write();
			}
		}

		/// The saved values, (re)read when persistentDataPath or the file changed since the last read or write.
		private static Dictionary<string, Entry> Load()
		{
			string path = Path.Combine(Application.persistentDataPath, kFileName);
			DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
			if (s_entries == null || s_path != path || s_stamp != stamp)
			{
				s_entries = stamp == DateTime.MinValue
					? new Dictionary<string, Entry>()
					: JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>();
				s_path = path;
				s_stamp = stamp;
			}
			return s_entries;
		}

		private static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.WriteIndented = true;
			File.WriteAllText(s_path, JsonSerializer.Serialize(s_entries, options));
			s_stamp = File.GetLastWriteTimeUtc(s_path);
		}
	}
}
