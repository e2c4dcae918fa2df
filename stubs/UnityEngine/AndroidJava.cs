// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException): no Java behind it; only the zip plugin's class works, with the framework's zip classes.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// A Java object. There is no Java here: a call answers the empty value of its type (a blank
	/// object for AndroidJavaObject, else default: false, 0, null). The one class that works is the
	/// zip plugin's (ZipManagerPlugin).
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		private readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return EmptyAnswer<T>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (m_className == ZipManagerPlugin.CLASS_NAME)
			{
				ZipManagerPlugin.CallStatic(methodName, args);
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return EmptyAnswer<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return EmptyAnswer<T>();
		}

		public void Dispose()
		{
		}

		private static T EmptyAnswer<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(string.Empty);
			}
			return default(T);
		}
	}

	/// <summary>
	/// A Java class, for its static methods and fields.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	/// <summary>
	/// An exception thrown by Java code.
	/// </summary>
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// The game's zip plugin class, com.zipzap.zipunzippackage.ZipManager: "unzip" (zip file,
	/// folder) extracts a zip into a folder, overwriting files; "zip" (file paths, zip file) writes
	/// those files into a new zip, each entry named by its file name.
	/// </summary>
	internal static class ZipManagerPlugin
	{
		public const string CLASS_NAME = "com.zipzap.zipunzippackage.ZipManager";

		public static void CallStatic(string methodName, object[] args)
		{
			if (methodName == "zip")
			{
				Zip((string[])args[0], (string)args[1]);
			}
			else if (methodName == "unzip")
			{
				ZipFile.ExtractToDirectory((string)args[0], (string)args[1], true);
			}
		}

		private static void Zip(string[] files, string zipFileName)
		{
			if (File.Exists(zipFileName))
			{
				File.Delete(zipFileName);
			}
			using (ZipArchive archive = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
			{
				foreach (string file in files)
				{
					if (File.Exists(file))
					{
						archive.CreateEntryFromFile(file, Path.GetFileName(file));
					}
				}
			}
		}
	}
}
