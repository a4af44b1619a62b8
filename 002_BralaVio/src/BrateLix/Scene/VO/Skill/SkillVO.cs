/*
 * Protobuf record for one skill: targeting, attack form, ranges, animation and hit ids, cooldowns
 * and a dictionary of per-level data. The runtime fields level, status and isOpen are not
 * serialized. Level picks the entry that levelVo returns and drives nextLevel. Clone makes a new
 * record with the loaded fields copied, so a caller can keep its own level and state while sharing
 * the level table.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.Skill
{
    [ProtoContract]
    public class SkillVo
    {
        /// <summary>
        /// Has no ProtoMember attribute, so deserialization leaves it at 0; skill_id carries the
        /// loaded number.
        /// </summary>
        public int id = 0;
        // 技能编号
        [ProtoMember(1)]
        public int skill_id;
        //技能名字		
        [ProtoMember(2)]
        public string name = string.Empty;
        //目标类型0自身；1，敌人；2，朋友；3，全体		
        [ProtoMember(3)]
        public int target;
        //攻击方式 0近战，1远程、2魔法		
        [ProtoMember(4)]
        public int mod;
        //攻击范围		
        [ProtoMember(5)]
        public int area;
        //攻击范围值格式为[lenght,width]		
        [ProtoMember(6)]
        public float attarea;
        //动画类型 0直接自身播放；1盯着目标播放 2子弹播放		
        [ProtoMember(7)]
        public int acttype;
        //技能类型 0不需要锁定目标 1需锁定目标 2修改子类型 3需锁定怪物 4必须是怪物死了的尸体 		
        [ProtoMember(8)]
        public int type;
        //技能图标		
        [ProtoMember(9)]
        public string icon = string.Empty;
        //设置技能CD		
        [ProtoMember(10)]
        public int setCd;
        //技能效果CD		
        [ProtoMember(11)]
        public int effectCd;
        /// <summary>
        /// Keyed by level number. getLevelVo and nextLevel assume the keys run from 1 to Count with
        /// no gaps. The field is null until data is loaded, and both members throw a
        /// NullReferenceException if they read it while it is null.
        /// </summary>
        [ProtoMember(12)]
        public Dictionary<int, LevelVo> levs;
        [ProtoMember(13)]
        public int skillType;
        [ProtoMember(14)]
        public int actid;
        [ProtoMember(15)]
        public int hitid;
        [ProtoMember(16)]
        public int interrupt;
        /// <summary>
        /// 施法距离
        /// </summary>
        [ProtoMember(17)]
        public float range = 1;
        [ProtoMember(18)]
        public int mobile;
        /// <summary>
        /// 技能半径
        /// </summary>
        [ProtoMember(19)]
        public float radius;
        /// <summary>
        /// 技能飞行速度 飞行类型有用
        /// </summary>
        [ProtoMember(20)]
        public float flyspeed;

        /// <summary>
        /// 技能次数
        /// </summary>
        [ProtoMember(21)]
        public int number;
        /// <summary>
        /// 打断受击
        /// </summary>
        [ProtoMember(22)]
        public int itrptHit;

        /// <summary>
        /// 打断受击
        /// </summary>
        [ProtoMember(23)]
        public string itrpthitIds = "0";

        [ProtoMember(24)]
        public int buffEffect;

        [ProtoMember(25)]
        public int resistance;

        public int level = 1;
        public int status = 0;
        public bool isOpen = false;

        public int nextLevel
        {
            get
            {
                // Stops at the highest level. With 5 levels, level 3 gives 4 and level 5 gives 5.
                if (level + 1 <= levs.Count)
                    return level + 1;
                return level;
            }
        }

        public string[] itrptIds
        {
            get
            {
                // Split on first use and cached. "0" means no ids and yields null, so callers must
                // check for null. "3,7" gives ["3", "7"].
                if (_itrptIds == null && itrpthitIds != "0")
                {
                    _itrptIds = itrpthitIds.Split(',');
                }
                return _itrptIds;
            }
        }

        public LevelVo levelVo()
        {
            return getLevelVo(level);
        }

        public LevelVo getLevelVo(int nlevel)
        {
            // Levels outside 1 to Count return null. A key inside that range but absent from the
            // dictionary throws KeyNotFoundException.
            if (nlevel < 1 || nlevel > levs.Count)
                return null;
            return levs[nlevel];
        }

        /// <summary>
        /// id, level, status and isOpen are not copied, so a clone starts at level 1, status 0 and
        /// not open. levs refers to the same dictionary, so editing levels through one record
        /// affects the other.
        /// </summary>
        public SkillVo Clone()
        {

            SkillVo vo = new SkillVo();
            vo.skill_id = skill_id;
            vo.acttype = acttype;
            vo.area = area;
            vo.attarea = attarea;
            vo.effectCd = effectCd;
            vo.icon = icon;
            vo.mod = mod;
            vo.name = name;
            vo.setCd = setCd;
            vo.target = target;
            vo.type = type;
            vo.skillType = skillType;
            vo.actid = actid;
            vo.hitid = hitid;
            vo.interrupt = interrupt;
            vo.mobile = mobile;
            vo.radius = radius;
            vo.range = range;
            vo.flyspeed = flyspeed;
            vo.number = number;
            vo.itrptHit = itrptHit;
            vo.itrpthitIds = itrpthitIds;
            vo.buffEffect = buffEffect;
            vo.resistance = resistance;
            vo.name = name;
            vo.levs = levs;

            return vo;
        }


        private string[] _itrptIds;
    }
}
