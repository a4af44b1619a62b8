// Runs the program as the Player joins it: the game server stand-in on a free loopback port, GameMain on a GameObject
// named "GameMain", frames pumped; taps through the Player's touch stand-in.
using System;
using System.Threading;
using BralaVio.FightCorpse.Main;
using BrateLix.Net;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests {
	public static class Game {
		public static GameServer.Server Server;

		public static GameMain Start() {
			Server = new GameServer.Server(1, null);
			Server.Start(0);
			Environment.SetEnvironmentVariable("BRALAVIO_SERVER_URL", Server.Url);
			return new GameObject("GameMain").AddComponent<GameMain>();
		}

		// Runs frames until done() holds (a server reply may take a moment of real time); fails after maxFrames.
		public static void RunUntil(Func<bool> done, int maxFrames = 3000) {
			for (int i = 0; i < maxFrames; i++) {
				PlayerLoop.RunFrame();
				if (done()) {
					return;
				}
				if (NetManager.Instance.isSending) {
					Thread.Sleep(2);
				}
			}
			Assert.Fail("not reached after " + maxFrames + " frames; exceptions: " + string.Join(" | ", PlayerLoop.exceptions));
		}

		public static void Frames(int n) {
			for (int i = 0; i < n; i++) {
				PlayerLoop.RunFrame();
			}
		}

		public static void Tap(string path) {
			Assert.True(Player.Screen.Tap(path), "nothing to tap at " + path);
			Frames(2);
		}

		public static GameObject Window(string name) {
			return GameObject.Find(name);
		}
	}
}
