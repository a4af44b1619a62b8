// Runs the program as the Player joins it: the game server stand-in on a free loopback port, GameMain on a GameObject
// named "GameMain", frames pumped; taps through the Player's touch stand-in.
using System;
using System.Reflection;
using System.Threading;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Main;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD.Windows;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace BralaVio.Tests
{
	public static class Game
	{
		public static GameServer.Server Server;

		// A game server stand-in on a free loopback port (its version and update files folder), set as the server of the programs started after it.
		public static GameServer.Server Host(int version = 1, string files = null)
		{
			GameServer.Server server = new GameServer.Server(version, files);
			server.Start(0);
			Environment.SetEnvironmentVariable("BRALAVIO_SERVER_URL", server.Url);
			return server;
		}

		// GameMain started on a GameObject named "GameMain"; host: against a game server of its own, else against the one
		// hosted outside the run.
		public static GameMain Start(bool host = true)
		{
			if (host)
			{
				Server = Host();
			}
			return new GameObject("GameMain").AddComponent<GameMain>();
		}

		// The start screen up with the config data loaded and the account read, before the start button is tapped.
		public static void StartScreen(bool host = true)
		{
			Start(host);
			RunUntil(() => RoleManager.Instance.AccountInfo.accountkey != string.Empty);
		}

		// A returning player (the run's data folder) from the start screen back at home.
		public static void ReturnHome(bool host = true)
		{
			StartScreen(host);
			Tap("StartWindow/Anchor/satrtGameBtn");
			AtHome();
		}

		// Runs frames until done() holds; frames spent waiting on a server reply or the local save (real time) don't count
		// against maxFrames, up to a minute of waiting.
		public static void RunUntil(Func<bool> done, int maxFrames = 3000)
		{
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; i < maxFrames && clock.Elapsed.TotalSeconds < 60; )
			{
				PlayerLoop.RunFrame();
				if (done())
				{
					return;
				}
				if (NetManager.Instance.isSending || NetManager.Instance.stopSendData)
				{
					Thread.Sleep(1);
				}
				else
				{
					i++;
				}
			}
			Assert.Fail("not reached after " + maxFrames + " frames; exceptions: " + string.Join(" | ", PlayerLoop.exceptions));
		}

		// Runs frames until no command waits or is on its way, every answer has been handled and the local save is done.
		public static void Settle()
		{
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			for (int idle = 0; clock.Elapsed.TotalSeconds < 30; )
			{
				PlayerLoop.RunFrame();
				idle = NetManager.Instance.isSending || NetManager.Instance.stopSendData || Queued("_netSendCmdQueue") > 0 || Queued("_netRecivCmdQueue") > 0 ? 0 : idle + 1;
				if (idle > 3)
				{
					return;
				}
				if (idle == 0)
				{
					Thread.Sleep(1);
				}
			}
			Assert.Fail("no answer; exceptions: " + string.Join(" | ", PlayerLoop.exceptions) + "\n" + Player.Screen.Show());
		}

		static int Queued(string name)
		{
			return ((System.Collections.ICollection)typeof(NetManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NetManager.Instance)).Count;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				PlayerLoop.RunFrame();
			}
		}

		public static void Tap(string path)
		{
			Assert.True(Player.Screen.Tap(path), "nothing to tap at " + path);
			Frames(2);
		}

		// From the start screen (GameMain started) through the intro to the create-role window.
		public static void ToCreateRole()
		{
			RunUntil(() => RoleManager.Instance.AccountInfo.accountkey != string.Empty);
			Tap("StartWindow/Anchor/satrtGameBtn");
			RunUntil(() => Object.FindObjectOfType<PianTouWindow>() != null);
			for (int i = 0; i < 3; i++)
			{
				Tap("PianTouWindow");
				Frames(40);
			}
			RunUntil(() => Object.FindObjectOfType<CreateRoleWindow>() != null);
			Frames(100);
		}

		// A new player through the start screen, the intro and role creation (sex 1, a random name) to the home scene.
		public static void StartAtHome()
		{
			Start();
			ToCreateRole();
			Tap("sysshuigang");
			Tap("CreateRoleWindow/Anchor/offset/autoRoleName");
			Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			AtHome();
		}

		// Runs frames until the home scene is up with its windows.
		public static void AtHome()
		{
			RunUntil(() => SceneManager.Instance.CurrentSence is HomeScene && Object.FindObjectOfType<HomeInfoWindow>() != null && !SceneManager.Instance.SceneLoadingShowing());
			Frames(30);
		}

		// Taps a home building. The stand-in engine has no scenes: the home scene holds its buildings on the mapsystem layer.
		public static void TapBuilding(string name)
		{
			Tap("gongnengmoxinh/" + name);
			Frames(20);
		}

		// From home: the map building, the city, the dungeon's row and its start button, into the fight.
		public static void EnterDungeon(int city, int map)
		{
			TapBuilding("ditu01");
			Tap("WorldMap/Anchor/cities/city" + city);
			Tap("FuBenWindow/Anchor_Left/MapList/ScrollView/content/" + map);
			Tap("FuBenWindow/Anchor_Left/MapInfo/btnStart");
			InDungeon();
		}

		// Runs frames until the dungeon's fight is up with its HUD.
		public static void InDungeon()
		{
			RunUntil(() => SceneManager.Instance.CurrentSence is NGameSence && Open("Joystick") && !SceneManager.Instance.SceneLoadingShowing());
			Frames(2);
		}

		public static bool Open(string path)
		{
			return Player.Screen.Find(path) != null;
		}

		public static string Label(string path)
		{
			return Player.Screen.Find(path).GetComponent<UILabel>().text;
		}

		// The tip that flows up, or null.
		public static string Tip()
		{
			FlowFontTips tips = Object.FindObjectOfType<FlowFontTips>();
			return tips == null ? null : tips.labMsg.text;
		}

		public static PlayerBaseVo Role { get { return RoleManager.Instance.roleBaseInfo; } }

		// A number of the player's saved row.
		public static int Saved(string field)
		{
			return int.Parse(BaseModle.StaticM("player")[field].ToString());
		}
	}
}
