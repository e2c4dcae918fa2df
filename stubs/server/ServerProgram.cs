// Stand-in for the game's web servers, run in the foreground: `dotnet run --project stubs/server -- [port]`
// from the repo root serves stubs/server/files and Assets/Bundles, and stores POSTs under the temp folder.
using System;
using System.IO;
using System.Threading;

/// Runs the GameServer until Ctrl+C.
internal static class ServerProgram
{
	/// args: [port], default 8080.
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		string postsRoot = Path.Combine(Path.GetTempPath(), "gameserver-posts");
		GameServer server = new GameServer(Path.Combine("stubs", "server", "files"), postsRoot, Path.Combine("Assets", "Bundles"));
		int bound = server.Start(port);
		Console.WriteLine("listening on 127.0.0.1:" + bound);
		Console.WriteLine("POST bodies go to " + postsRoot);
		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
		{
			e.Cancel = true;
			stop.Set();
		};
		stop.WaitOne();
		server.Stop();
	}
}
