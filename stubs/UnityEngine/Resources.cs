// Stand-in for the Unity engine's Resources: Load reads the file under Application.dataPath/Resources
// (a text file gives a TextAsset, an image a texture or sprite); art the repo does not hold comes back
// as a blank placeholder of the asked type (a prefab when no type is asked); a missing text is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// Assets kept with the game, loaded by path.
	public sealed class Resources
	{
		/// Each path and type gives the same asset every time, as in the engine.
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		/// The asset at path (relative to Resources/, without extension).
		public static Object Load(string path)
		{
			return Load(path, null);
		}

		/// The asset of type T at path.
		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// The asset of the given type at path.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Application.dataPath, "Resources", path);
			// an untyped load of a prefab is the same asset as a load of the prefab's GameObject
			Type keyType = systemTypeInstance == typeof(GameObject) ? null : systemTypeInstance;
			string key = full + "|" + (keyType == null ? string.Empty : keyType.FullName);
			Object asset;
			if (s_loaded.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}
			string name = Path.GetFileName(full);
			string file = FindFile(Path.GetDirectoryName(full), name, systemTypeInstance);
			if (file != null)
			{
				asset = AssetFiles.FromFile(name, file, systemTypeInstance, delegate { return File.ReadAllBytes(file); });
			}
			else
			{
				asset = AssetFiles.Placeholder(name, systemTypeInstance);
			}
			if (asset != null)
			{
				s_loaded[key] = asset;
			}
			return asset;
		}

		/// The file in folder named name (with any extension) that fits the type; exact case first.
		private static string FindFile(string folder, string name, Type type)
		{
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			StringComparison[] passes = { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase };
			foreach (StringComparison comparison in passes)
			{
				foreach (string file in files)
				{
					string fileName = Path.GetFileName(file);
					bool named = string.Equals(fileName, name, comparison)
						|| string.Equals(Path.GetFileNameWithoutExtension(fileName), name, comparison);
					if (named && AssetFiles.Fits(AssetFiles.KindOf(fileName), type))
					{
						return file;
					}
				}
			}
			return null;
		}
	}
}
