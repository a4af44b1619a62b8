using System.Linq;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Characters;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace BralaVio.Tests {
	public class ArenaTests {
		static Transform Row(string name) {
			ArenaWindow w = Object.FindObjectOfType<ArenaWindow>();
			foreach (Transform row in w.listContent.transform) {
				Transform label = row.Find("labName");
				if (label != null && label.GetComponent<UILabel>().text == name) {
					return row;
				}
			}
			return null;
		}

		// K1-K4: the arena overview, its ranking and award view; a challenge of the other player, the fight and its result.
		[Fact]
		public void APlayerChallengesAnotherInTheArena() {
			GameServer.Server server = SocialTests.Host();
			try {
				Isolated.Run(typeof(ArenaTests), nameof(AlphaArrives));
				Isolated.Run(typeof(ArenaTests), nameof(BravoChallengesAlpha));
			} finally {
				server.Stop();
			}
		}

		static void AlphaArrives() {
			SocialTests.NewPlayer("Alpha");
			SocialTests.TapAndWait("HomeInfoWindow/Anchor/btnArena");
		}

		static void BravoChallengesAlpha() {
			SocialTests.NewPlayer("Bravo");
			SocialTests.TapAndWait("HomeInfoWindow/Anchor/btnArena");
			Assert.Equal("排名：2", Player.Screen.Find("ArenaWindow/Anchor/PlayerMsg/labRank").GetComponent<UILabel>().text);
			SocialTests.TapAndWait("ArenaWindow/Anchor/List/tabs/btn2");
			Assert.NotNull(Row("Alpha"));
			Assert.NotNull(Row("Bravo"));
			SocialTests.TapAndWait("ArenaWindow/Anchor/PlayerMsg/btnAward");
			Assert.Equal(1, Object.FindObjectOfType<ChallengeAwardWindow>().type);
			SocialTests.TapAndWait("ChallengeAwardWindow/btnClose");
			SocialTests.TapAndWait("ArenaWindow/Anchor/List/tabs/btn1");
			SocialTests.TapAndWait(Row("Alpha").Find("buttons/btnViewInfo").gameObject);
			Game.RunUntil(() => SceneManager.Instance.CurrentSence is ArenaScene && !SceneManager.Instance.SceneLoadingShowing());
			Assert.Equal("Alpha", ArenaManager.Instance.OtherPlayerBaseVO.name);
			Assert.Equal("Alpha", Player.Screen.Find("ArenaPanelWindow/Anchor_Top/otherPlayerInfoBar/labName").GetComponent<UILabel>().text);
		}

		// K5-K6: the challenge overview and the start of a challenge, which takes one try.
		[Fact]
		public void AChallengeStartsAndTakesATry() {
			GameServer.Server server = SocialTests.Host();
			try {
				Isolated.Run(typeof(ArenaTests), nameof(StartChallenge));
				Assert.Equal(GameServer.State.CHALLENGE_TIMES - 1, server.State.players.Single().leftTimes);
			} finally {
				server.Stop();
			}
		}

		static void StartChallenge() {
			SocialTests.NewPlayer("Alpha");
			SocialTests.TapAndWait("HomeInfoWindow/Anchor/btnChallenge");
			Assert.Equal("剩余次数：5/5", Player.Screen.Find("ChallengeWindow/Anchor_Content/right/labChallengeTime").GetComponent<UILabel>().text);
			SocialTests.TapAndWait("ChallengeWindow/Anchor_Content/right/btnChallenge");
			Game.RunUntil(() => SceneManager.Instance.CurrentSence is ChallengeScene && !SceneManager.Instance.SceneLoadingShowing());
		}
	}
}
