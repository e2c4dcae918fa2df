using System;
using System.IO;

/// <summary>
/// Starts the game as the engine would: `dotnet run --project start -- [frames] [--offline]`, run
/// from the repository's root. The game server's stand-in runs in the same process unless --offline.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 0;
		bool offline = false;
		foreach (string arg in args)
		{
			if (arg == "--offline")
			{
				offline = true;
			}
			else
			{
				frames = int.Parse(arg);
			}
		}
		GameServer server = null;
		if (!offline)
		{
			server = GameStart.StartServer(Path.Combine(Path.GetTempPath(), "gameserver-posts"));
		}
		else
		{
			// the server is down: its address answers nothing, and no request leaves this machine
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		}
		GameStart.Boot();
		GameStart.Run(frames);
		if (server != null)
		{
			server.Stop();
		}
		return 0;
	}
}
