// Stand-in for the Unity engine's Caching: downloaded asset bundles kept by URL and version in
// Application.persistentDataPath/Caching/<hash of the URL>/<version>/<bundle file or folder>.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// The cache of downloaded asset bundles.
	public sealed class Caching
	{
		/// The cache can be used at once.
		public static bool ready
		{
			get { return true; }
		}

		/// True when this version of the bundle at url is in the cache.
		public static bool IsVersionCached(string url, int version)
		{
			return CachedBundlePath(VersionFolder(url, version)) != null;
		}

		/// The folder that holds one version of the bundle at url.
		internal static string VersionFolder(string url, int version)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url ?? string.Empty));
			string key = Convert.ToHexString(hash).ToLowerInvariant();
			return Path.Combine(Application.persistentDataPath, "Caching", key, version.ToString());
		}

		/// The cached bundle (file or folder) in a version folder, or null.
		internal static string CachedBundlePath(string versionFolder)
		{
			if (!Directory.Exists(versionFolder))
			{
				return null;
			}
			foreach (string entry in Directory.GetFileSystemEntries(versionFolder))
			{
				return entry;
			}
			return null;
		}

		/// Stores a downloaded bundle (zip bytes) as bundleName; returns its cached path.
		internal static string Store(string versionFolder, string bundleName, byte[] zipBytes)
		{
			string stage = StageFolder(versionFolder);
			File.WriteAllBytes(Path.Combine(stage, bundleName), zipBytes);
			return Commit(stage, versionFolder);
		}

		/// Stores a copy of a bundle folder or zip file on disk; returns its cached path.
		internal static string StoreCopy(string versionFolder, string sourcePath)
		{
			string stage = StageFolder(versionFolder);
			string target = Path.Combine(stage, Path.GetFileName(sourcePath.TrimEnd('/')));
			if (Directory.Exists(sourcePath))
			{
				CopyFolder(sourcePath, target);
			}
			else
			{
				File.Copy(sourcePath, target);
			}
			return Commit(stage, versionFolder);
		}

		private static string StageFolder(string versionFolder)
		{
			string stage = versionFolder + ".part-" + Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(stage);
			return stage;
		}

		/// Moves a finished stage folder into place (another download of the same version may have won).
		private static string Commit(string stage, string versionFolder)
		{
			try
			{
				Directory.Move(stage, versionFolder);
			}
			catch (IOException)
			{
				Directory.Delete(stage, true);
			}
			return CachedBundlePath(versionFolder);
		}

		private static void CopyFolder(string source, string target)
		{
			Directory.CreateDirectory(target);
			foreach (string file in Directory.GetFiles(source))
			{
				File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
			}
			foreach (string folder in Directory.GetDirectories(source))
			{
				CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
			}
		}
	}
}
