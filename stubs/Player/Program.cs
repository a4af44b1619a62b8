// Stand-in of the Unity host (the Android player): builds the first scene (GameObject "GameMain" carrying GameMain), runs frames and takes the commands of standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using BralaVio.FightCorpse.Main;
using BrateLix.Net;
using UnityEngine;

namespace BralaVio.Player
{
	public static class Program
	{
		static readonly HashSet<string> shown = new HashSet<string>();

		public static int Main(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) Environment.SetEnvironmentVariable("BRALAVIO_DATA_PATH", args[++i]);
				else if (args[i] == "--server" && i + 1 < args.Length) Environment.SetEnvironmentVariable("BRALAVIO_SERVER_URL", args[++i]);
				else
				{
					Console.Error.WriteLine("usage: Player [--data <dir>] [--server <url>]");
					return 2;
				}
			}
			Console.OutputEncoding = Encoding.UTF8;
			new GameObject("GameMain").AddComponent<GameMain>();
			if (Console.IsInputRedirected) Scripted(); else Interactive();
			if (Application.isQuitRequested) Console.WriteLine("(the game quit)");
			return 0;
		}

		// Input from a file: each line is done once the game has settled, so a session is the same on every run.
		static void Scripted()
		{
			Settle();
			string line;
			while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!Do(line)) return;
				Settle();
			}
		}

		// Input from a terminal: frames run at 30 a second; a typed line is done between two frames.
		static void Interactive()
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() => {
				string l;
				while ((l = Console.ReadLine()) != null) lines.Add(l);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			Stopwatch clock = Stopwatch.StartNew();
			TimeSpan next = TimeSpan.Zero, step = TimeSpan.FromSeconds(PlayerLoop.fixedStep);
			while (!Application.isQuitRequested)
			{
				Frame();
				string line;
				while (lines.TryTake(out line)) if (!Do(line)) return;
				if (lines.IsCompleted) return;
				next += step;
				TimeSpan wait = next - clock.Elapsed;
				if (wait > TimeSpan.Zero) Thread.Sleep(wait); else next = clock.Elapsed;
			}
		}

		// At least 60 frames, then until the display stays the same for 30 frames and no server request is on its way (10 s at most).
		static void Settle()
		{
			string last = Screen.Show();
			int frames = 0, same = 0;
			Stopwatch since = Stopwatch.StartNew();
			while (!Application.isQuitRequested)
			{
				Frame();
				frames++;
				string now = Screen.Show();
				if (now != last) { last = now; same = 0; since.Restart(); } else same++;
				bool sending = NetManager.Instance.isSending || NetManager.Instance.stopSendData;
				if (frames >= 60 && same >= 30 && (!sending || since.Elapsed.TotalSeconds > 10)) return;
				if (sending) Thread.Sleep(1);
			}
		}

		static bool Do(string line)
		{
			shown.Clear();
			string[] w = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			int n;
			if (w.Length == 0) return true;
			if (w[0] == "quit") return false;
			if (w[0] == "show")
			{
				string text = Screen.Show();
				Console.Write(text.Length > 0 ? text : "(no open window)\n");
			}
			else if (w[0] == "tap" && arg.Length > 0)
			{
				if (!Screen.Tap(arg)) Console.WriteLine("tap: no active object at " + arg);
			}
			else if (w[0] == "type" && arg.Length > 0)
			{
				string[] a = arg.Split(new char[] { ' ' }, 2);
				if (!Screen.Type(a[0], a.Length > 1 ? a[1] : "")) Console.WriteLine("type: no active input at " + a[0]);
			}
			else if ((w[0] == "press" || w[0] == "release") && arg.Length > 0)
			{
				if (!Screen.Press(arg, w[0] == "press")) Console.WriteLine(w[0] + ": no active object at " + arg);
			}
			else if (w[0] == "key" && arg == "back") Input.PressKey(KeyCode.Escape);
			else if (w[0] == "wait" && int.TryParse(arg, out n))
			{
				for (int i = 0; i < n && !Application.isQuitRequested; i++) Frame();
			}
			else Console.WriteLine("commands: show | tap <path> | press <path> | release <path> | type <path> <text> | key back | wait <frames> | quit");
			return true;
		}

		// One frame; the game's exceptions (the engine logs each with its trace) are listed once per command.
		static void Frame()
		{
			PlayerLoop.RunFrame();
			foreach (Exception e in PlayerLoop.exceptions)
			{
				string head = e.GetType().Name + ": " + e.Message;
				if (shown.Add(head + e.StackTrace)) Console.WriteLine("! exception " + head);
			}
			PlayerLoop.exceptions.Clear();
		}
	}
}
