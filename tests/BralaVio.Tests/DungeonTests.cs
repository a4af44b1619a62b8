using System;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace BralaVio.Tests {
	public class DungeonTests {
		[Fact]
		public void Probe() {
			Isolated.Run(typeof(DungeonTests), nameof(ProbeBody));
		}

		static void ProbeBody() {
			Game.StartAtHome();
			Console.WriteLine(Player.Screen.Show());
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Game.Frames(30);
			Console.WriteLine(Player.Screen.Show());
			Game.Tap("gongnengmoxinh/ditu01");
			Game.Frames(30);
			Console.WriteLine(Player.Screen.Show());
			Console.WriteLine("EXC: " + string.Join(" | ", PlayerLoop.exceptions));
		}
	}
}
