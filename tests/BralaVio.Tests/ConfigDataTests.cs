/*
 * A single test starts the game to its first screen in an isolated run and checks that MainManager
 * finished initialising its data. It then checks that each manager built from the config files
 * answers one sample lookup by a known id, checking a field's value only for good 30001.
 */
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;
using Xunit;

namespace BralaVio.Tests
{
	public class ConfigDataTests
	{
		// The start-up (GameMain.DoInitData) reads every config file through the framework; each manager answers the
		// lookups the jobs make.
		[Fact]
		public void StartUpLoadsTheConfigDataEveryManagerLooksUp()
		{
			Isolated.Run(typeof(ConfigDataTests), nameof(StartUp));
		}

		static void StartUp()
		{
			Game.StartScreen();
			Assert.True(MainManager.Instance.isInitData);
			// This is the only check on a value rather than presence: the basic good 30001 must
			// have subtype 100.
			Assert.Equal(100, GoodsListManage.Instance.getBasicGood(30001).subtype);
			Assert.NotNull(EquipManager.Instance.GetMPlayerLevelAndExp(1));
			Assert.NotNull(EquipManager.Instance.GetStrengthVO("1_100_1"));
			Assert.NotNull(ActHitManager.Instance.GetActVOById(1001));
			Assert.NotNull(DropManager.Instance.GetDropVOById(1));
			Assert.NotNull(RoleBasicConfig.Instance.GetBasicRoleById(1, 2));
			Assert.NotNull(OpenFunctionManager.Instance.GetFuncitonLockVO(18));
			Assert.NotEmpty(MapManager.Instance.GetCityVOById(1).maps);
			Assert.NotNull(MapManager.Instance.GetCareerInfo(1));
			Assert.NotNull(SkillManager.Instance.GetLevelVo(20001, 1));
			Assert.NotNull(TaskManager.Instance.GetTaskVO(1));
			Assert.NotNull(MonsterManager.Instance.GetMonsterVo(1001, 1));
			Assert.NotNull(SoundsManager.Instance.GetAudioVoById(1013));
			// The language lookup must return text other than the key itself, showing the key was
			// found among the loaded strings.
			Assert.NotEqual("InitData", LanguageManager.Instance.GetValueByKey("InitData"));
		}
	}
}
