// Stand-in of the game's HTTP server: the command line, e.g. `dotnet run --project stubs/GameServer -- --port 8090 --version 1 --files <dir>`.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8090, version = 1;
			string files = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port") port = int.Parse(args[++i]);
				else if (args[i] == "--version") version = int.Parse(args[++i]);
				else if (args[i] == "--files") files = args[++i];
			}
			Server server = new Server(version, files);
			server.Log = Console.Out;
			server.Start(port);
			Console.WriteLine("Game server stand-in at " + server.Url + " (version " + version + (files != null ? ", update files in " + files : string.Empty) + "); Ctrl+C stops it.");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}
	}
}
