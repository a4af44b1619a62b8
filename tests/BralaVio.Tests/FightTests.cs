using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Characters.Monster;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests
{
	public class FightTests
	{
		// The player's normal shot on a monster: a hit lands in the roll's range above attack less defence, a crit
		// multiplies it by the player's crit hurt; a monster of more defence takes less; penetration ignores its share of
		// the defence.
		[Fact]
		public void ShotDamageFollowsAttackDefenceAndCrit()
		{
			Isolated.Run(typeof(FightTests), nameof(ShotDamage));
		}

		static void Rolls(MonsterVo monster, out int low, out int high, out int critLow, out bool crit, out bool plain)
		{
			PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
			int baseDamage = (int)(RoleManager.Instance.attack - monster.def * (1 - role.penetration));
			low = (int)(baseDamage + role.attack * 0.1f / 1.1f);
			high = (int)(baseDamage + role.attack * 0.3f / 1.3f);
			critLow = (int)(low * role.crit_hurt);
			crit = plain = false;
			for (int i = 0; i < 400; i++)
			{
				HitedVo hit = FightCalculate.GetFlightResult(role, monster, null);
				if (hit.damage == 0) continue;
				if (hit.isBaoji)
				{
					crit = true;
					Assert.InRange(hit.damage, critLow, (int)(high * role.crit_hurt));
				}
				else
				{
					plain = true;
					Assert.InRange(hit.damage, low, high);
				}
				Assert.Equal(System.Math.Max(0, monster.hp - hit.damage), hit.hitedhp);
			}
		}

		static void ShotDamage()
		{
			Game.StartAtHome();
			FightCalculate.Start();
			RoleManager.Instance.roleBaseInfo.LType = LiveThingType.Player;
			MonsterVo weak = MonsterManager.Instance.GetMonsterVo(1001, 1), strong = MonsterManager.Instance.GetMonsterVo(1001, 6);
			int low, high, critLow, low6, high6, critLow6;
			bool crit, plain;
			Rolls(weak, out low, out high, out critLow, out crit, out plain);
			Assert.True(crit && plain);
			Assert.True(critLow > high);
			Rolls(strong, out low6, out high6, out critLow6, out crit, out plain);
			Assert.True(high6 < high && low6 < low);
			RoleManager.Instance.roleBaseInfo.penetration = 0.5f;
			Rolls(strong, out low, out high, out critLow, out crit, out plain);
			Assert.True(low > low6);
		}

		// The score of a finished dungeon: hp share, best kill streak within the streak time and seconds taken; its stars.
		[Fact]
		public void ScoreCountsHpStreakAndTimeAndGivesStars()
		{
			Isolated.Run(typeof(FightTests), nameof(Score));
		}

		static void Score()
		{
			Game.StartAtHome();
			FightCalculate.Start();
			FightCalculate.Reset();
			for (int i = 0; i < 3; i++) FightCalculate.KillMonster();
			Game.Frames(152);
			FightCalculate.KillMonster();
			FightCalculate.FightOver(0.5f, 60, 90);
			CalculateVO result = FightCalculate.FinalScore();
			Assert.Equal(3, result.maxKill);
			Assert.Equal(5, result.finishTime);
			Assert.Equal(50 + 30 - 5, result.score);
			Assert.Equal(2, result.star);
			FightCalculate.FightOver(1f, 60, 90);
			Assert.Equal(3, FightCalculate.FinalScore().star);
			FightCalculate.FightOver(0.2f, 60, 90);
			Assert.Equal(1, FightCalculate.FinalScore().star);
			FightCalculate.Reset();
			Game.Frames(3000);
			FightCalculate.FightOver(0f, 60, 90);
			Assert.Equal(1, FightCalculate.FinalScore().score);
		}

		// Picked-up buffs: attack and defence buffs add their share of the role's stat for their time, a new one of a kind
		// replaces the old; a heal adds its share of max hp.
		[Fact]
		public void PickedUpBuffsLastTheirTimeAndHealsAddHp()
		{
			Isolated.Run(typeof(FightTests), nameof(Buffs));
		}

		static ItemVO Item(int type, int num, int time)
		{
			ItemVO vo = new ItemVO();
			vo.type = type;
			vo.num = num;
			vo.time = time;
			return vo;
		}

		static void Buffs()
		{
			Game.StartAtHome();
			PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
			DropManager.Instance.Reset();
			DropManager.Instance.AddDropArr(Item(4, 50, 10));
			DropManager.Instance.AddDropArr(Item(2, 20, 20));
			Assert.Equal((int)(role.attack * 0.5f), DropManager.Instance.moreAct);
			Assert.Equal((int)(role.def * 0.2f), DropManager.Instance.moreDef);
			Game.Frames(330);
			Assert.Equal(0, DropManager.Instance.moreAct);
			Assert.Equal((int)(role.def * 0.2f), DropManager.Instance.moreDef);
			DropManager.Instance.AddDropArr(Item(4, 100, 10));
			Assert.Equal(role.attack, DropManager.Instance.moreAct);
			role.hp = 1;
			DropManager.Instance.AddDropArr(Item(3, 10, 0));
			Assert.Equal(1 + (int)(10 * role.maxHp * 0.01f), role.hp);
		}

		// In the first dungeon with the sniper rifle equipped: the fight takes the equipped gun, the move stick walks the role,
		// the attack stick fires at the nearest monster, monsters come up and bite, reload, the rifle's skill.
		[Fact]
		public void StickMovesAndFiresReloadSkillAndWeaponSwitch()
		{
			Isolated.Run(typeof(FightTests), nameof(Controls));
		}

		static void Controls()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			// the guide's cash draw gives the sniper rifle (subtype 103) with its skill; it is equipped from the bag
			Game.TapBuilding("zuozi02");
			Game.Tap("BetWindow/SelTypeAnchor/offset/SelContent/btnCash");
			Game.Tap("BetWindow/SelTypeAnchor/offset/BetContent/betOneBtn");
			Game.RunUntil(() => BagTests.Goods(43100) != null);
			DailyTests.SkipReveal();
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Game.TapBuilding("shubao01");
			Game.Tap(BagTests.Bag + "tabs/btn1");
			Game.Tap(BagTests.Cell + "0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Settle();
			BagTests.Back();
			Game.EnterDungeon(1, 101);
			PlayerCharacter player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
			Assert.Equal(103, player.CurrentWeapon.Id);
			// the move stick: a finger down on the move area, then sliding right
			GameObject area = Player.Screen.Find("Joystick/moveAera");
			UICamera.currentCamera = Object.FindObjectOfType<UICamera>().GetComponent<Camera>();
			UICamera.currentTouchID = 0;
			UICamera.GetTouch(0).pos = new Vector2(100, 100);
			area.SendMessage("OnPress", true);
			UICamera.GetTouch(0).pos = new Vector2(200, 100);
			Game.Frames(30);
			Assert.True(player.transform.position.x > 2f);
			area.SendMessage("OnPress", false);
			Game.Frames(2);
			Vector3 stop = player.transform.position;
			Game.Frames(30);
			Assert.True(Vector3.Distance(stop, player.transform.position) < 0.2f);
			// the attack stick held: the role turns to the nearest monster in reach and shoots it
			Game.RunUntil(() => BaseAIController.monsterList.Count > 0);
			Character monster = BaseAIController.monsterList[0];
			int hp = monster.DataVo.hp;
			DungeonTests.Fight(() => monster.DataVo.hp < hp || monster.IsDeath);
			Player.Screen.Find("Joystick/Anchor_BottomRight/joystickAttack/thumb").SendMessage("OnPress", false);
			int playerHp = player.DataVo.hp;
			Game.RunUntil(() => player.DataVo.hp < playerHp, 600);
			// reload: the magazine is full (the role's weapon counts never fall), so nothing starts
			Game.Tap("Joystick/Anchor_BottomRight/btnReset");
			Assert.Equal("36363636/36363636", Game.Label("Joystick/Anchor_BottomRight/btnReset/lblBulletNum"));
			// the rifle's skill button (it takes once the bite's hold on the role is over): the sniper shot hits the monster ahead
			Game.RunUntil(() => BaseAIController.monsterList.Exists(m => !m.IsDeath));
			monster = BaseAIController.monsterList.Find(m => !m.IsDeath);
			hp = monster.DataVo.hp;
			RoleManager.Instance.roleBaseInfo.hit = 1000000;	// the shot rolls to hit against the monster's dodge: one shot, no miss
			Game.RunUntil(() => {
				player.LookTo(monster.transform.position);
				Player.Screen.Tap("Joystick/Anchor_BottomRight/skills/btnSkill1");
				return player.isInSkill;
			}, 300);
			Game.RunUntil(() => monster.DataVo.hp < hp || monster.IsDeath, 60);
		}

		// A monster shot before its Start (which adds its skills), as when the FixedUpdate that makes monsters runs before
		// the role's, which shoots: those shots take no hit and nothing throws; once started, the attack stick brings its hp down.
		[Fact]
		public void MonsterShotBeforeItsStartTakesNoHitThenTakesShots()
		{
			Isolated.Run(typeof(FightTests), nameof(ShotBeforeStart));
		}

		static void ShotBeforeStart()
		{
			Game.StartAtHome();
			Game.EnterDungeon(1, 101);
			PlayerCharacter player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
			SCMD12007 made = new SCMD12007();
			made.c_typeId = 1001;
			made.b_y = 3;
			made.h_lev = 1;
			SceneManager.Instance.OnAddMonster(made);
			MonsterCharacter monster = Object.FindObjectOfType<MonsterCharacter>();
			int hp = monster.DataVo.hp;
			for (int i = 0; i < 3; i++)
			{
				player.UserSkill(10001, 1);
			}
			Assert.Equal(hp, monster.DataVo.hp);
			DungeonTests.Fight(() => monster.DataVo.hp < hp);
			Assert.Empty(PlayerLoop.exceptions);
		}

	}
}
