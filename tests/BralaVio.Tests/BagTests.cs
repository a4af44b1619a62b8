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
	public class BagTests {
		[Fact]
		public void Scratch() {
			Isolated.Run(typeof(BagTests), nameof(ScratchBody));
		}

		static void ScratchBody() {
			Game.StartAtHome();
			Console.WriteLine(Player.Screen.Show());
			HomeScene home = (HomeScene)SceneManager.Instance.CurrentSence;
			home.OnClickObject(GameObject.Find("shubao01"));
			Game.Frames(30);
			System.IO.File.WriteAllText("/tmp/b13/show.txt", Player.Screen.Show() + "\nEXC:\n" + string.Join("\n", PlayerLoop.exceptions));
		}
	}
}
