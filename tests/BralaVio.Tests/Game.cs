// Runs the program as the Player joins it: the game server stand-in on a free loopback port, GameMain on a GameObject
// named "GameMain", frames pumped; taps through the Player's touch stand-in.
using System;
using System.Threading;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Main;
using BrateLix.Net;
using UnityEngine;
using Object = UnityEngine.Object;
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

		// Runs frames until done() holds; frames spent waiting on a server reply or the local save (real time) don't count
		// against maxFrames, up to a minute of waiting.
		public static void RunUntil(Func<bool> done, int maxFrames = 3000) {
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; i < maxFrames && clock.Elapsed.TotalSeconds < 60; ) {
				PlayerLoop.RunFrame();
				if (done()) {
					return;
				}
				if (NetManager.Instance.isSending || NetManager.Instance.stopSendData) {
					Thread.Sleep(1);
				} else {
					i++;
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

		// A new player through the start screen, the intro and role creation (sex 1, a random name) to the home scene.
		public static void StartAtHome() {
			Start();
			RunUntil(() => BrateLix.Scene.Characters.RoleManager.Instance.AccountInfo.accountkey != string.Empty);
			Tap("StartWindow/Anchor/satrtGameBtn");
			RunUntil(() => Object.FindObjectOfType<PianTouWindow>() != null);
			for (int i = 0; i < 3; i++) {
				Tap("PianTouWindow");
				Frames(40);
			}
			RunUntil(() => Object.FindObjectOfType<CreateRoleWindow>() != null);
			Frames(100);
			Tap("sysshuigang");
			Tap("CreateRoleWindow/Anchor/offset/autoRoleName");
			Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			AtHome();
		}

		// Runs frames until the home scene is up with its windows.
		public static void AtHome() {
			RunUntil(() => BrateLix.Scene.SceneManager.Instance.CurrentSence is BralaVio.FightCorpse.Scene.HomeScene && Object.FindObjectOfType<HomeInfoWindow>() != null && !BrateLix.Scene.SceneManager.Instance.SceneLoadingShowing());
			Frames(30);
		}
	}
}
