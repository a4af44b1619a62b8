using System.Collections.Generic;
using System.Linq;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Local;
using BrateLix.Scene;
using BrateLix.Scene.Arena;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Characters;
using UnityEngine;

using Xunit;
using Object = UnityEngine.Object;

namespace BralaVio.Tests
{
	public class ArenaTests
	{
		static Transform Row(string name)
		{
			ArenaWindow w = Object.FindObjectOfType<ArenaWindow>();
			foreach (Transform row in w.listContent.transform)
			{
				Transform label = row.Find("labName");
				if (label != null && label.GetComponent<UILabel>().text == name)
				{
					return row;
				}
			}
			return null;
		}

		// a player past the guide (home then reopens the arena or challenge window on return)
		static void PastTheGuide()
		{
			BaseModle.StaticM("player")["newstep"] = RoleManager.Instance.roleBaseInfo.newstep = NewStepManager.Instance.CurStep = NEW_STEP.STEP_END;
		}

		// The arena overview, its ranking and award view; challenges of the other player: a fight lost on
		// time and one won, their results.
		[Fact]
		public void APlayerChallengesAnotherInTheArena()
		{
			GameServer.Server server = Game.Host();
			try
			{
				Isolated.Run(typeof(ArenaTests), nameof(AlphaArrives));
				Isolated.Run(typeof(ArenaTests), nameof(BravoChallengesAlpha));
			}
			finally
			{
				server.Stop();
			}
		}

		static void AlphaArrives()
		{
			SocialTests.NewPlayer("Alpha");
			SocialTests.TapAndWait("HomeInfoWindow/Anchor/btnArena");
		}

		static void BravoChallengesAlpha()
		{
			SocialTests.NewPlayer("Bravo");
			PastTheGuide();
			SocialTests.TapAndWait("HomeInfoWindow/Anchor/btnArena");
			Assert.Equal("排名：2", Game.Label("ArenaWindow/Anchor/PlayerMsg/labRank"));
			SocialTests.TapAndWait("ArenaWindow/Anchor/List/tabs/btn2");
			Assert.NotNull(Row("Alpha"));
			Assert.NotNull(Row("Bravo"));
			ArenaManager.Instance.arenaRankAwardList.Add(new ArenaRankAwardVO { rank = "1", award = "100" });	// a tier (the stand-in serves none)
			SocialTests.TapAndWait("ArenaWindow/Anchor/PlayerMsg/btnAward");
			ChallengeAwardWindow award = Object.FindObjectOfType<ChallengeAwardWindow>();
			Assert.Equal(1, award.type);
			Assert.Equal("Alpha", award.listContent.transform.Cast<Transform>().Single().Find("labRecod").GetComponent<UILabel>().text);
			SocialTests.TapAndWait("ChallengeAwardWindow/btnClose");
			SocialTests.TapAndWait("ArenaWindow/Anchor/List/tabs/btn1");
			SocialTests.TapAndWait(Row("Alpha").Find("buttons/btnViewInfo").gameObject);
			Game.RunUntil(() => SceneManager.Instance.CurrentSence is ArenaScene && !SceneManager.Instance.SceneLoadingShowing());
			Assert.Equal("Alpha", ArenaManager.Instance.OtherPlayerBaseVO.name);
			Assert.Equal("Alpha", Game.Label("ArenaPanelWindow/Anchor_Top/otherPlayerInfoBar/labName"));
			// the count-down, then the fight clock runs out (set to its end): lost, shown and saved; back home the arena reopens
			Game.RunUntil(() => !Game.Open("ArenaPanelWindow/Anchor/labTimer"), 600);
			Object.FindObjectOfType<ArenaPanelWindow>().fightTime = System.DateTime.Now;
			Game.RunUntil(() => Game.Open("ArenaResultWindow"), 600);
			Assert.Equal("积分：0", Game.Label("ArenaResultWindow/Anchor/bg/player1/labScore"));
			Assert.Equal("荣誉：2", Game.Label("ArenaResultWindow/Anchor/bg/player1/labHonour"));
			Assert.Equal(2, RoleManager.Instance.roleBaseInfo.honour);
			Assert.Equal("2", BaseModle.StaticM("player")["honour"].ToString());
			Game.Tap("ArenaResultWindow/Anchor/btnOK");
			Game.AtHome();
			Game.Settle();
			// again: Bravo's shots bring Alpha down and the fight is won
			SocialTests.TapAndWait(Row("Alpha").Find("buttons/btnViewInfo").gameObject);
			Game.RunUntil(() => SceneManager.Instance.CurrentSence is ArenaScene && !Game.Open("ArenaPanelWindow/Anchor/labTimer"), 600);
			DungeonTests.Fight(() => Game.Open("ArenaResultWindow"));
			Assert.Equal("积分：10", Game.Label("ArenaResultWindow/Anchor/bg/player1/labScore"));
			Assert.Equal("荣誉：10", Game.Label("ArenaResultWindow/Anchor/bg/player1/labHonour"));
			Assert.Equal(10, RoleManager.Instance.roleBaseInfo.arena_score);
			Assert.Equal("12", BaseModle.StaticM("player")["honour"].ToString());
		}

		// For a player past the first city's dungeons and star reward (level 3; the challenge opens at level 2): the
		// challenge overview, the start of a challenge, which takes one try, its fight and result.
		[Fact]
		public void AChallengeStartsAndTakesATry()
		{
			string data = Isolated.Run(typeof(DungeonTests), nameof(DungeonTests.FirstDungeon));
			Isolated.Run(typeof(DungeonTests), nameof(DungeonTests.SecondDungeon), data);
			GameServer.Server server = Game.Host();
			try
			{
				Isolated.Run(typeof(ArenaTests), nameof(StartChallenge), data);
				Assert.Equal(GameServer.State.CHALLENGE_TIMES - 1, server.State.players.Single().leftTimes);
				Assert.Equal(1, server.State.players.Single().wave);
			}
			finally
			{
				server.Stop();
			}
		}

		static void StartChallenge()
		{
			Game.ReturnHome(false);
			PastTheGuide();
			SocialTests.TapAndWait("HomeInfoWindow/Anchor/btnChallenge");
			Assert.Equal("剩余次数：5/5", Game.Label("ChallengeWindow/Anchor_Content/right/labChallengeTime"));
			SocialTests.TapAndWait("ChallengeWindow/Anchor_Content/right/btnChallenge");
			Game.RunUntil(() => SceneManager.Instance.CurrentSence is ChallengeScene && !SceneManager.Instance.SceneLoadingShowing());
			// the fight: the area's three monsters shot down, then leaving (Exit) submits the result; the result window, home
			HashSet<Character> seen = new HashSet<Character>();
			DungeonTests.Fight(() => { BaseAIController.monsterList.ForEach(m => seen.Add(m)); return seen.Count == 3 && BaseAIController.monsterList.Count == 0; });
			Game.Tap("ControlPanelWindow/Anchor_TopRight/btnFuBen");
			Game.Tap("ExitWindow/Anchor/btnExit");
			Game.RunUntil(() => Game.Open("ChallengeResultWindow"), 600);
			Assert.Equal("完成1轮", Game.Label("ChallengeResultWindow/Anchor/labLun/value"));
			int score = ChallengeManager.Instance.playerChallengeInfoVO.score;
			Assert.Equal("获得积分：" + score, Game.Label("ChallengeResultWindow/Anchor/labScore/value"));
			Assert.InRange(score, 135, 145);	// a wave 100, the three kills 30, the best streak 5 a kill
			Game.Tap("ChallengeResultWindow/Anchor/btnOK");
			Game.AtHome();
			Game.Settle();
			Assert.StartsWith("剩余次数：4/5", Game.Label("ChallengeWindow/Anchor_Content/right/labChallengeTime"));
		}
	}
}
