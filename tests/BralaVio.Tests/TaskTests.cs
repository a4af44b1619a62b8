using System.Linq;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.Local;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace BralaVio.Tests
{
	public class TaskTests
	{
		const string Items = "TaskWindow/Anchor/List/listView/listContent/TaskItem";

		static int State(int taskId)
		{
			foreach (TaskVO vo in TaskManager.Instance.playerTaskDic.Values) if (vo.task_id == taskId) return vo.state;
			return -1;
		}

		static int Num(int taskId)
		{
			foreach (TaskVO vo in TaskManager.Instance.playerTaskDic.Values) if (vo.task_id == taskId) return vo.num;
			return -1;
		}

		// Draws once (the free tutorial draw) from the home table: raises the "chouka" task to finished.
		static void Draw()
		{
			Game.TapBuilding("zuozi02");
			Game.Frames(10);
			Game.Tap("BetWindow/SelTypeAnchor/offset/SelContent/btnGold");
			Game.Tap("BetWindow/SelTypeAnchor/offset/BetContent/betOneBtn");
			Game.RunUntil(() => State(102) == TaskState.TASK_FINISH);
			DailyTests.SkipReveal();
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
		}

		// The tabs list the daily, challenge and achievement tasks; opening the challenge tab marks its new task read
		// (saved); a draw raises it to finished; its claim button gives the award and takes it off the list.
		[Fact]
		public void TabsReadProgressAndClaim()
		{
			Isolated.Run(typeof(TaskTests), nameof(TabsAndClaim));
		}

		static void TabsAndClaim()
		{
			Game.StartAtHome();
			Game.Tap("HomeInfoWindow/Anchor/btnTask");
			Game.Tap("TaskWindow/Anchor/List/tabs/btnTask");
			Assert.StartsWith("每日清剿", Game.Label(Items + "/labName"));
			Game.Tap("TaskWindow/Anchor/List/tabs/btnChengJiu");
			Assert.StartsWith("初次出战", Game.Label(Items + "/labName"));
			Game.Tap("TaskWindow/Anchor/List/tabs/btnChallenge");
			Assert.StartsWith("今日手气 [33ffff](0/1)", Game.Label(Items + "/labName"));
			Game.RunUntil(() => int.Parse(BaseModle.StaticM("player_task").where(Row(102)).find()["state"].ToString()) == TaskState.TASK_READ);
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Draw();
			int gold = Game.Saved("gold"), armour = ShopTests.Count(60001);
			Game.Tap("HomeInfoWindow/Anchor/btnTask");
			Game.Tap("TaskWindow/Anchor/List/tabs/btnChallenge");
			Game.Tap(Items + "/btnViewInfo");
			Game.RunUntil(() => Object.FindObjectOfType<GetGoodsWin>() != null);
			Assert.Equal(gold + 200, BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gold);
			Assert.Equal(armour + 1, ShopTests.Count(60001));
			Assert.Equal(-1, State(102));
			Assert.Null(Player.Screen.Find(Items));
		}

		// A claim with the bag full: the local model gives nothing and leaves the task finished, and its reply carries the
		// full-bag error, so the player sees only that tip.
		[Fact]
		public void ClaimWithAFullBagShowsTheTipAndAppliesNothing()
		{
			Isolated.Run(typeof(TaskTests), nameof(ClaimFullBag));
		}

		static void ClaimFullBag()
		{
			Game.StartAtHome();
			Draw();
			LocalManager.Instance.UpdatePlayer("cell_num", GoodsListManage.Instance.BackPackGoodsList.Values.Count(g => g.type != 4).ToString());
			int gold = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gold, armour = ShopTests.Count(60001);
			Game.Tap("HomeInfoWindow/Anchor/btnTask");
			Game.Tap("TaskWindow/Anchor/List/tabs/btnChallenge");
			Game.Tap(Items + "/btnViewInfo");
			Game.Settle();
			Assert.Equal("背包已满", Game.Tip());
			Assert.Null(Object.FindObjectOfType<GetGoodsWin>());
			Assert.Equal(gold, BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gold);
			Assert.Null(BagTests.Goods(60001));
			Assert.Equal(TaskState.TASK_FINISH, State(102));
			Assert.NotNull(Player.Screen.Find(Items));
			Assert.Equal(gold, Game.Saved("gold"));
			Assert.Equal(armour, ShopTests.Count(60001));
			Assert.Equal(TaskState.TASK_FINISH, int.Parse(BaseModle.StaticM("player_task").where(Row(102)).find()["state"].ToString()));
		}

		// The daily kill task counts the monsters killed: the first dungeon's five, the second's three, the first again up to
		// 10 of 10; then it is claimed for its gold.
		[Fact]
		public void DailyKillTaskCountsTheDungeonsKillsAndIsClaimedAtTen()
		{
			Isolated.Run(typeof(TaskTests), nameof(KillTask));
		}

		static void Dungeon(int map)
		{
			const string Back = "FightOverPanel/Anchor/offset/buttons/back";
			Game.EnterDungeon(1, map);
			DungeonTests.Fight(() => Game.Open(Back) || Game.Open("DRemake"));
			if (Game.Open("DRemake")) Game.Tap("DRemake/Anchor/btnClose");
			Game.RunUntil(() => Game.Open(Back));
			Game.Tap(Back);
			Game.AtHome();
		}

		static void KillTask()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Dungeon(101);
			Assert.Equal(5, Num(101));
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Dungeon(102);
			Assert.Equal(8, Num(101));
			Dungeon(101);
			Assert.Equal(TaskState.TASK_FINISH, State(101));
			int gold = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gold;
			Game.Tap("HomeInfoWindow/Anchor/btnTask");
			Game.Tap("TaskWindow/Anchor/List/tabs/btnTask");
			Assert.StartsWith("每日清剿 [33ffff](10/10)", Game.Label(Items + "/labName"));
			Game.Tap(Items + "/btnViewInfo");
			Game.RunUntil(() => Object.FindObjectOfType<GetGoodsWin>() != null);
			Assert.Equal(gold + 300, BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gold);
			Assert.Equal(-1, State(101));
		}

		static LitJson.JsonData Row(int taskId)
		{
			LitJson.JsonData where = new LitJson.JsonData();
			where["task_id"] = taskId;
			return where;
		}
	}
}
