using System;
using BralaVio.FightCorpse.HUD.Windows;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace BralaVio.Tests {
	public class TaskTests {
		[Fact]
		public void Explore() {
			Isolated.Run(typeof(TaskTests), nameof(ExploreBody));
		}

		static void ExploreBody() {
			Game.StartAtHome();
			string log = "";
			foreach (string step in new[] { "NewStepWindow/anchorHand/offset/go/btnClick", "NewStepWindow/anchorHand/offset/go/btnClick", "HomeInfoWindow/Anchor/btnShop", "ShopWindow/Anchor/tabs/btn3", "MainInfoWindow/Anchor/windInfo/btnBack", "HomeInfoWindow/Anchor/btnChongZhi", "MainInfoWindow/Anchor/windInfo/btnBack", "HomeInfoWindow/Anchor/btnDialyCheck", "DialyCheckWindow/btnClose", "zuozi02" }) {
				bool ok = Player.Screen.Tap(step);
				Game.Frames(30);
				log += "=== " + step + " " + ok + " newstep=" + BralaVio.FightCorpse.Scene.NewStep.NewStepManager.Instance.CurStep + "\n" + Player.Screen.Show() + "\nEXC:" + string.Join("\n", PlayerLoop.exceptions) + "\n";
				PlayerLoop.exceptions.Clear();
			}
			System.IO.File.WriteAllText("/tmp/h14/ex2.txt", log);
		}
	}
}
