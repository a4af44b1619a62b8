/*
 * Turns the loaded monster table into per-level MonsterVo objects. InitData replaces the table
 * from a local protobuf file. GetMonsterVo then copies a monster type's base fields, adds
 * resistances, stats and skills from the row for the requested level, and returns a new object on
 * each call. The shared instance is created on first access, and every lookup overwrites its
 * scratch fields.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.VO;
using System.IO;
using BrateLix.LocalData;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.Map;

namespace BrateLix.Scene.Monster
{
    public class MonsterManager
    {
        private static MonsterManager _instance;
        /// <summary>
        /// 怪物基础数据
        /// </summary>
        private Dictionary<int, MostXMlVO> monsterDict = new Dictionary<int, MostXMlVO>();
        /// <summary>
        /// These scratch fields are reused by each GetMonsterVo call and keep the last lookup's
        /// data; none of them is returned to callers.
        /// </summary>
        private MostXMlVO mstXmlVo;
        private MostLevelVO levelVo;
        private string[] skillIds;
        private string[] skillLvs;

        public MonsterManager()
        {
        }

        public static MonsterManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MonsterManager();
                }
                return _instance;
            }
        }

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("monster.txt"))
            {
                monsterDict = ProtoBuf.Serializer.Deserialize<Dictionary<int, MostXMlVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public MonsterVo GetMonsterVo(int typeId)
        {
            // Level 1 is used when no level is given.
            return GetMonsterVo(typeId, 1);
        }

        public MonsterVo GetMonsterVo(int typeId, int level)
        {
            // Returns null for an unknown type id or when the table is null.
            if (monsterDict != null && monsterDict.ContainsKey(typeId))
            {
                mstXmlVo = monsterDict[typeId];
                MonsterVo vo = new MonsterVo();
                vo.type = mstXmlVo.type;
                vo.mid = mstXmlVo.mid;
                vo.name = mstXmlVo.name;
                vo.modleId = mstXmlVo.modleId;
                vo.skinId = mstXmlVo.skinId;
                // lv is set to the requested level even when that level has no row, in which case
                // resistances, stats and skills keep their default values.
                vo.lv = level;
                vo.att_area = mstXmlVo.att_area;
                vo.trace_area = mstXmlVo.trace_area;
                vo.speed = mstXmlVo.speed;
                vo.att_speed = mstXmlVo.att_speed;
                vo.retime = mstXmlVo.retime;
                vo.icon = mstXmlVo.icon;
                vo.dieHitId = mstXmlVo.dieHitId;
                vo.dieSound = mstXmlVo.dieSound;
                vo.critHitId = mstXmlVo.critHitId;
                vo.hitSound = mstXmlVo.hitsound;
                vo.effect = mstXmlVo.effect;
                vo.control = mstXmlVo.control;
                vo.relSpeed = mstXmlVo.relSpeed;
                vo.deathTime = mstXmlVo.deathTime;
                vo.effectType = mstXmlVo.effectType;
                vo.summon = mstXmlVo.summon;
                vo.brBlood = mstXmlVo.brBlood;
                vo.brNames = mstXmlVo.brNames;
                vo.height = mstXmlVo.height;

                levelVo = mstXmlVo.GetLevelVO(level);
                if (levelVo != null)
                {
                    vo.anti_1 = levelVo.anti_1;
                    vo.anti_2 = levelVo.anti_2;
                    vo.anti_3 = levelVo.anti_3;
                    vo.anti_4 = levelVo.anti_4;
                    vo.anti_5 = levelVo.anti_5;
                    vo.anti_6 = levelVo.anti_6;

                    // Positions in the two comma lists are paired, so skillid "101,102" with
                    // skilllv "3,1" gives skill 101 at level 3 and skill 102 at level 1. Split
                    // drops empty entries, so a row with no skills, or unequal counts, leaves
                    // skillDic unset.
                    skillIds = levelVo.skillid.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    skillLvs = levelVo.skilllv.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (skillIds.Length > 0 && skillIds.Length == skillLvs.Length)
                    {
                        vo.skillDic = new Dictionary<int, MstSkillVO>();
                        MstSkillVO skillVo = null;
                        for (int i = 0; i < skillIds.Length; i++)
                        {
                            skillVo = new MstSkillVO();
                            skillVo.id = int.Parse(skillIds[i]);
                            skillVo.level = int.Parse(skillLvs[i]);
                            // Add throws on a repeated skill id, and int.Parse throws on a
                            // non-numeric entry, so one bad row fails the whole lookup.
                            vo.skillDic.Add(skillVo.id, skillVo);
                        }
                    }
                    //额外属性
                    vo.hit = levelVo.hit;
                    vo.dodge = levelVo.dodge;
                    vo.crit = levelVo.crit;
                    vo.anti_crit = levelVo.anti_crit;
                    vo.hp = levelVo.hp;
                    vo.attack = levelVo.attack;
                    vo.def = levelVo.def;
                }

                return vo;
            }

            return null;
        }
    }
}
