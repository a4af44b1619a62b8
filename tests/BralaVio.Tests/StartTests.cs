using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using SDK.Reference;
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

		static void CreateRoleAndReachHome() {
			Game.StartAtHome();
			Assert.NotNull(Object.FindObjectOfType<MainInfoWindow>());
			Assert.NotEqual(string.Empty, RoleManager.Instance.roleBaseInfo.name);
			Assert.Equal(1, RoleManager.Instance.roleBaseInfo.sex);
		}

		static void ReturnHome() {
			Game.StartScreen();
			Assert.Equal(GiftManager.Instance.GetVersion(), Game.Label("StartWindow/Anchor/labVersion"));
			Assert.Equal((string)BrateLix.Local.BaseModle.StaticM("zb_user")["accountkey"], RoleManager.Instance.AccountInfo.accountkey);
			Game.Tap("StartWindow/Anchor/satrtGameBtn");
			Game.AtHome();
			Assert.Null(Object.FindObjectOfType<CreateRoleWindow>());
		}
	}
}
