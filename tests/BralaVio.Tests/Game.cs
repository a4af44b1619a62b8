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
