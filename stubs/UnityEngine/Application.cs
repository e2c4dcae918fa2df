// Stand-in for the Unity engine's Application: data folders from settings, level loading through the player loop,
// Quit (EngineHost.Quit) and OpenURL (recorded in EngineHost); and AsyncOperation, the handle of an asynchronous
// level load.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>The running application.</summary>
	public sealed class Application
	{
		internal static int s_LoadedLevel;

		/// <summary>The game's data folder: the GAME_DATA_PATH setting, else "Assets" in the current folder.</summary>
		public static string dataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "Assets") : path;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		/// <summary>The writable folder: the GAME_PERSISTENT_PATH setting, else ~/.game-persistent (made if missing).</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-persistent");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Index of the level last loaded (0, the first scene, at start).</summary>
		public static int loadedLevel
		{
			get { return s_LoadedLevel; }
		}

		/// <summary>There are no scene files: a level's name is its index.</summary>
		public static string loadedLevelName
		{
			get { return s_LoadedLevel.ToString(); }
		}

		/// <summary>Loads the level at the start of the next frame (see EngineHost.LevelLoaded).</summary>
		public static void LoadLevel(int index)
		{
			EngineHost.RequestLoad(index, null);
		}

		/// <summary>Loads the level at the start of the next frame; the operation is done then.</summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(index, op);
			return op;
		}

		/// <summary>Ends the run as EngineHost.Quit does: OnApplicationQuit to the scripts, QuitRequested set.</summary>
		public static void Quit()
		{
			EngineHost.Quit();
		}

		/// <summary>Records the URL in EngineHost.OpenedUrls; no browser opens.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	/// <summary>An asynchronous level load.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		/// <summary>0.9 while held back by allowSceneActivation, 1 when done.</summary>
		public float progress
		{
			get { return m_IsDone ? 1f : (allowSceneActivation ? 0f : 0.9f); }
		}

		/// <summary>While false the load waits (the level is not switched).</summary>
		public bool allowSceneActivation { get; set; } = true;
	}
}
