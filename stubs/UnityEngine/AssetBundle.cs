// Stand-in for the Unity engine's AssetBundle: a bundle is a folder named <name>.unity3d whose files are
// its assets, or a zip archive of one. Load gives a TextAsset for a text file of that name, else a
// blank placeholder of the asked type (a prefab when no type is asked); a missing text is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// A set of assets loaded together.
	public class AssetBundle : Object
	{
		private readonly string m_folder;
		private readonly string m_zipPath;
		private readonly byte[] m_zipBytes;
		private readonly List<string> m_entries = new List<string>();
		private readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
		private bool m_unloaded;

		private AssetBundle(string name, string folder, string zipPath, byte[] zipBytes)
		{
			this.name = name;
			m_folder = folder;
			m_zipPath = zipPath;
			m_zipBytes = zipBytes;
			if (folder != null)
			{
				foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					m_entries.Add(Path.GetRelativePath(folder, file).Replace('\\', '/'));
				}
			}
			else
			{
				using (ZipArchive zip = OpenZip())
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.Name.Length > 0)
						{
							m_entries.Add(entry.FullName);
						}
					}
				}
			}
			m_entries.Sort(StringComparer.Ordinal);
		}

		/// The bundle in a folder or zip file at path; null when it is neither.
		internal static AssetBundle Open(string path)
		{
			string name = Path.GetFileNameWithoutExtension(path.TrimEnd('/'));
			if (Directory.Exists(path))
			{
				return new AssetBundle(name, path, null, null);
			}
			if (File.Exists(path) && IsZipFile(path))
			{
				return new AssetBundle(name, null, path, null);
			}
			return null;
		}

		/// The bundle in zip bytes held in memory; null when they are not a zip.
		internal static AssetBundle Open(byte[] zipBytes, string name)
		{
			return AssetFiles.IsZip(zipBytes) ? new AssetBundle(name, null, null, zipBytes) : null;
		}

		private static bool IsZipFile(string path)
		{
			byte[] head = new byte[4];
			using (FileStream stream = File.OpenRead(path))
			{
				if (stream.Read(head, 0, 4) < 4)
				{
					return false;
				}
			}
			return AssetFiles.IsZip(head);
		}

		private ZipArchive OpenZip()
		{
			return m_zipPath != null ? ZipFile.OpenRead(m_zipPath) : new ZipArchive(new MemoryStream(m_zipBytes), ZipArchiveMode.Read);
		}

		/// The asset of that name, of whatever type it is.
		public Object Load(string name)
		{
			return Load(name, null);
		}

		/// The asset of that name and type.
		public Object Load(string name, Type type)
		{
			if (m_unloaded)
			{
				return null;
			}
			string key = name + "|" + (type == null ? string.Empty : type.FullName);
			Object asset;
			if (m_loaded.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}
			string entry = FindEntry(name, type);
			if (entry != null)
			{
				asset = AssetFiles.FromFile(name, entry, type, delegate { return ReadEntry(entry); });
			}
			else
			{
				asset = AssetFiles.Placeholder(name, type);
			}
			if (asset != null)
			{
				m_loaded[key] = asset;
			}
			return asset;
		}

		/// True when the bundle holds a file of that name.
		public bool Contains(string name)
		{
			return !m_unloaded && FindEntry(name, null) != null;
		}

		/// Frees the bundle; later loads from it give null. The assets already loaded are let go too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_unloaded = true;
			m_loaded.Clear();
		}

		/// The entry named name (file name or path, with or without extension) that fits the type.
		private string FindEntry(string name, Type type)
		{
			StringComparison[] passes = { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase };
			foreach (StringComparison comparison in passes)
			{
				foreach (string entry in m_entries)
				{
					string fileName = Path.GetFileName(entry);
					string withoutExtension = Path.ChangeExtension(entry, null);
					bool named = string.Equals(fileName, name, comparison)
						|| string.Equals(Path.GetFileNameWithoutExtension(fileName), name, comparison)
						|| string.Equals(entry, name, comparison)
						|| string.Equals(withoutExtension, name, comparison);
					if (named && AssetFiles.Fits(AssetFiles.KindOf(fileName), type))
					{
						return entry;
					}
				}
			}
			return null;
		}

		private byte[] ReadEntry(string entry)
		{
			if (m_folder != null)
			{
				return File.ReadAllBytes(Path.Combine(m_folder, entry));
			}
			using (ZipArchive zip = OpenZip())
			using (Stream stream = zip.GetEntry(entry).Open())
			{
				MemoryStream copy = new MemoryStream();
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}
	}
}
