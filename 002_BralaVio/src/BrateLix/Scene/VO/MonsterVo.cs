/*
 * Monster runtime data built on LiveThingVo, adding template fields such as model, skin, stats,
 * ranges, speeds, respawn time, sounds, effects, body-part lists and a skill-level dictionary. It
 * redeclares name and anti_1 to anti_6, which hide the base members of the same names, so code
 * holding a LiveThingVo reference reads the base values instead of these.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrateLix.Scene.VO
{
	public class MonsterVo : LiveThingVo
	{
		public int type;

		public int mid;
		public string name;
		public string modleId;
		public string skinId = string.Empty;
		public string intro = string.Empty;
		public string icon = string.Empty;
		public int attack;
		public int def;
		public int lv;
		/// <summary>
		/// 攻击范围
		/// </summary>
		public float att_area;
		/// <summary>
		/// 追击范围
		/// </summary>
		public float trace_area;
		/// <summary>
		/// 命中
		/// </summary>
		public int hit;
		/// <summary>
		/// 闪避
		/// </summary>
		public int dodge;
		/// <summary>
		/// 暴击
		/// </summary>
		public int crit;
		/// <summary>
		/// 抗暴击
		/// </summary>
		public int anti_crit;
		/// <summary>
		/// 速度
		/// </summary>
		public float speed;
		/// <summary>
		/// 攻速
		/// </summary>
		public float att_speed;
		/// <summary>
		/// 重生时间;
		/// </summary>
		public float retime;

		/// <summary>
		/// 免控1抗
		/// </summary>
		public float anti_1;
		/// <summary>
		/// 免控2抗
		/// </summary>
		public float anti_2;
		/// <summary>
		/// 免控3抗
		/// </summary>
		public float anti_3;
		/// <summary>
		/// 免控4抗
		/// </summary>
		public float anti_4;
		/// <summary>
		/// 免控5抗
		/// </summary>
		public float anti_5;
		/// <summary>
		/// 免控6抗
		/// </summary>
		public float anti_6;

		public int dieHitId;
		public int dieSound;
		public float deathTime;
		public int critHitId;
		public int hitSound;

		public string effect = string.Empty;

		public int effectType;
		public string control = string.Empty;
		public int summon;
		public float relSpeed = 1.0f;
		public List<string> brNames;
		public List<float> brBlood;
		public float height = 0;

		/// <summary>
		/// Starts empty, so getlevel returns 1 for every skill until entries are added.
		/// </summary>
		public Dictionary<int, MstSkillVO> skillDic = new Dictionary<int, MstSkillVO>();

		/// <summary>
		/// Returns the stored level for a skill id, or 1 when the id is absent: a dictionary
		/// holding {7: level 3} gives 3 for id 7 and 1 for id 8.
		/// </summary>
		public int getlevel(int id)
		{
			if (skillDic.ContainsKey(id))
			{
				return skillDic[id].level;
			}
			return 1;
		}
	}
}
