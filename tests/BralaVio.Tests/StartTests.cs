using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests {
	public class StartTests {
		// A new player: start screen, intro, role creation, home; the next run of the same data reaches home directly.
		[Fact]
		public void NewPlayerCreatesARoleAndReachesHomeAndANewRunReturnsHome() {
			string data = Isolated.Run(typeof(StartTests), nameof(CreateRoleAndReachHome));
			Isolated.Run(typeof(StartTests), nameof(ReturnHome), data);
		}

		static void StartGame() {
			Game.Start();
			Game.RunUntil(() => RoleManager.Instance.AccountInfo.accountkey != string.Empty);
			Assert.Equal("1.0", Player.Screen.Find("StartWindow/Anchor/labVersion").GetComponent<UILabel>().text);
			Game.Tap("StartWindow/Anchor/satrtGameBtn");
		}

		static void CreateRoleAndReachHome() {
			Game.StartAtHome();
			Assert.NotNull(Object.FindObjectOfType<MainInfoWindow>());
			Assert.NotEqual(string.Empty, RoleManager.Instance.roleBaseInfo.name);
			Assert.Equal(1, RoleManager.Instance.roleBaseInfo.sex);
		}

		static void ReturnHome() {
			StartGame();
			Assert.Equal((string)BrateLix.Local.BaseModle.StaticM("zb_user")["accountkey"], RoleManager.Instance.AccountInfo.accountkey);
			Game.AtHome();
			Assert.Null(Object.FindObjectOfType<CreateRoleWindow>());
		}
	}
}
