/*
 * Reads the player's skill table and raises one skill by a level for gold (command 15303).
 * UpdateSkill returns with an error unless the next level is within the player level, the skill
 * config has that level and the gold suffices. On success it saves the skill and player, returns
 * the changed row and runs the skill task checks.
 */
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.Local.DB;
namespace BrateLix.Local
{
	public class SkillModel:BaseModle
	{
		public SkillModel()
		{
		}
		override public string HandleCMD(int cmd,BaseCommand data)
		{
			
			switch(cmd)
			{
			case 15303:
				UpdateSkill((CCMD15303)data);
				break;
			}
			return HashtableToString(RETURN_DATA);
		}
		
		
		public JsonData GetPlayerAllSkill()
		{
			return M("skill");
		}
		
		public JsonData GetPlayerSkill(int id)
		{
			JsonData  where = new JsonData();
			where["id"] = id;
			return M("skill").where(where).find();
		}
		
		
		public void UpdateSkill(CCMD15303 data)
		{
			int id = data.id;
			JsonData playerSkill = GetPlayerSkill(id);
			if(!empty(playerSkill))
			{
				int level = intval(playerSkill["level"])+1;//升级后的 技能等级
				// A skill at level 4 can reach level 5 only when the player is at level 5 or
				// higher.
				if(PLAYER_LEVEL < level)
				{
					RETURN_DATA["error"] = L("ROLE_LEVEL_NOT_REACH");
					return;
				}
				SkillVo  skillVo = SkillManager.Instance.GetSkillVOByTypeId(intval(playerSkill["skill_id"]));
				LevelVo LevelVo =skillVo.getLevelVo(level);
				if(empty(LevelVo))
				{
					RETURN_DATA["error"] = L("SKILL_UPGRADE_IS_TOP");
					SaveLog("ATCION_UPLEVEL_SKILL",skillVo.name+"，失败："+L("SKILL_UPGRADE_IS_TOP"));
					return;
				}
				int cost = LevelVo.gold;
				if(!CheckPlayerGold(cost))
				{//消耗金币
					RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
					SaveLog("ATCION_UPLEVEL_SKILL",skillVo.name+"，失败："+L("GOLD_NOT_ENOUGH"));
					return;
				}
				CostPlayerGold(cost);
				
				
				// The log is written before the level is overwritten, so it reads old->new, e.g.
				// 4->5.
				SaveLog("ATCION_UPLEVEL_SKILL",skillVo.name+" "+playerSkill["level"]+"->"+level);
				playerSkill["level"] = level;
				M("skill").save();
				M("player").save();
				MData newSkillInfo = new MData();
				newSkillInfo.add(playerSkill);
				RETURN_DATA["skills"] = newSkillInfo;
				
				string newLevelInfo = skillVo.acttype+"|"+level;
				
				// The level task key joins the skill's acttype and the new level, e.g.
				// jinengdengji|acttype|5.
				string[] types = {"jineng","jinengdengji|"+newLevelInfo};
				RETURN_DATA["task"] = CheckTask(types);
				SendPlayerInfo();
			}
			
			
		}
		
		
	
	}
}
