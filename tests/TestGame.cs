using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game for a test as start/ does, in a state as fresh as a new process: the game's
/// static fields are set back to their first values, the engine is emptied and the saved game lives
/// in a folder of the test's own. One server stand-in serves every test, reached through http_proxy.
/// </summary>
public static class TestGame
{
	static GameServer s_Server;
	static int s_Port;
	public static string Root;
	public static string Posts;

	static TestGame()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.sln")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		Root = dir;
		Directory.SetCurrentDirectory(Root);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Root, "Assets"));
		Posts = Path.Combine(Path.GetTempPath(), "game-tests-posts-" + Guid.NewGuid().ToString("N"));
		s_Server = GameStart.StartServer(Posts);
		s_Port = int.Parse(Environment.GetEnvironmentVariable("http_proxy").Substring("http://127.0.0.1:".Length));
	}

	/// <summary>Takes the server stand-in down, or brings it back up on the same port.</summary>
	public static void ServerUp(bool up)
	{
		if (!up)
		{
			s_Server.Stop();
		}
		else
		{
			s_Server = new GameServer(Path.Combine("stubs", "server", "files"), Posts, Path.Combine("Assets", "Bundles"));
			s_Server.Start(s_Port);
		}
	}

	/// <summary>
	/// A new start of the game on the saved game in persistentDir (a new empty folder when null).
	/// Returns the folder.
	/// </summary>
	public static string Start(string persistentDir = null)
	{
		EngineHost.Reset();
		ClearStaticEvents(typeof(EngineHost).Assembly);
		ResetStatics(typeof(MainDriver).Assembly);
		if (persistentDir == null)
		{
			persistentDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistentDir);
		GameStart.Boot();
		return persistentDir;
	}

	/// <summary>True when a label of the running game shows the text.</summary>
	public static bool Shows(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<UILabel>().Any(label => label.text == text);
	}

	/// <summary>True once the loader's screen is gone and the game shows.</summary>
	public static bool LoaderGone()
	{
		GameObject loader = MainDriver.GetSharedInstance().m_ptrLoaderUiRoot;
		return loader != null && !loader.activeSelf;
	}

	/// <summary>
	/// A saved game past the opening mission: a first start up to the intro challenge's captain's
	/// log, then, through the game's own saved game, a Command Center on tile (24,3), the opening
	/// mission and ship tutorial done, level 3 with 4321 command. Returns its folder.
	/// </summary>
	public static string NewSavedGame()
	{
		string saved = Start();
		Assert.True(RunUntil(() => Shows("CAPTAIN'S LOG"), 3000), string.Join("\n", EngineHost.Exceptions));
		Tile tile = Map.m_pszTileArray.Find(t => t.getRow() == 24 && t.getCol() == 3);
		tile.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1863");
		SessionManager.SharedInstance().AddPlacedObject(tile);
		SessionManager.SharedInstance().updateOpeningMissionStatus(true);
		SessionManager.SharedInstance().updateTutorialStatus(-1);
		HUDdisplay.g_icurrentLevel = 3;
		HUDdisplay.g_iCommand = 4321;
		SessionManager.SharedInstance().UpdateHUDDetailsKey();
		return saved;
	}

	/// <summary>A start on a new saved game (NewSavedGame) run to the ship view. Returns its folder.</summary>
	public static string StartOnShipView()
	{
		string saved = NewSavedGame();
		Start(saved);
		Assert.True(RunUntil(LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
		ReleasePassedOverCaptains();
		return saved;
	}

	/// <summary>
	/// The captains a new game has besides the one serving leave the ship and the saved game, as
	/// the ship tutorial's first stage lets them go.
	/// </summary>
	public static void ReleasePassedOverCaptains()
	{
		Avatar captain = Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain);
		foreach (Avatar candidate in Avatar.GetAllOfficersBasedOnRank(EOfficerRank.captain))
		{
			if (candidate != captain)
			{
				SessionManager.SharedInstance().RemovePurchasedOfficer(candidate);
				candidate.Destroy();
			}
		}
	}

	/// <summary>Runs frames until the condition holds; false when it never did within maxFrames.</summary>
	public static bool RunUntil(Func<bool> condition, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition())
			{
				return true;
			}
			EngineHost.RunFrame();
			// a frame takes a moment of real time, so the game's worker threads (the game info's
			// parse) keep up with its frames as on a device
			Thread.Sleep(1);
		}
		return condition();
	}

	/// <summary>
	/// The listeners of the stand-ins' static events (the SDKs' callbacks) dropped, as in a new
	/// process: the game's earlier start subscribed its helpers to them.
	/// </summary>
	static void ClearStaticEvents(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !type.IsGenericTypeDefinition)
				{
					field.SetValue(null, null);
				}
			}
		}
	}

	/// <summary>Every static field of the game's classes back to the value a new process gives it.</summary>
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// the static constructor runs once a process; a call of its own runs it again
				DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				((Action)rerun.CreateDelegate(typeof(Action)))();
			}
		}
	}
}
