/*
 * Protobuf record for one level of a skill: the player level required, gold, cooldown, what the
 * level consumes, stat values, percentage bonuses, success chance and damage percent. SkillVo
 * keeps these in its levs dictionary, keyed by level number. The consume property turns
 * consumeType, goodsid and count into display text. It looks the item up through the goods list
 * manager only when an item is consumed.
 */
using ProtoBuf;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.VO.Skill
{
    [ProtoContract]
    public class LevelVo
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int playerLevel;
        [ProtoMember(3)]
        public int gold;
        [ProtoMember(4)]
        public int cd;
        //是否消耗道具
        [ProtoMember(5)]
        public int consumeType;
        [ProtoMember(6)]
        public int goodsid;
        [ProtoMember(7)]
        public int count;
        [ProtoMember(8)]
        public float att;
        [ProtoMember(9)]
        public int hp;
        [ProtoMember(10)]
        public int mp;
        /// <summary>
        /// 伤害值
        /// </summary>
        [ProtoMember(11)]
        public int hurt;
        /// <summary>
        ///    韧性
        /// </summary>
        [ProtoMember(12)]
        public float ten;
        /// <summary>
        /// 暴击
        /// </summary>
        [ProtoMember(13)]
        public float crit;
        /// <summary>
        /// 防御
        /// </summary>
        [ProtoMember(14)]
        public float def;
        /// <summary>
        /// 暴击伤害
        /// </summary>
        [ProtoMember(15)]
        public float crit_hurt;
        /// <summary>
        /// 命中
        /// </summary>
        [ProtoMember(16)]
        public float hit;
        /// <summary>
        /// Tag numbers jump from 16 to 18 and later from 19 to 21. Stored data is matched by these
        /// numbers, so existing tags must not be renumbered.
        /// </summary>
        [ProtoMember(18)]
        public float dodge;
        /// <summary>
        /// 速度
        /// </summary>
        [ProtoMember(19)]
        public float speed;
        [ProtoMember(21)]
        public string deatil;
        [ProtoMember(22)]
        public int monsterId;
        /// <summary>
        /// 范围加成
        /// </summary>
        [ProtoMember(23)]
        public float pre_hp;
        [ProtoMember(24)]
        public float pre_hurt;
        [ProtoMember(25)]
        public float pre_crit;
        [ProtoMember(26)]
        public float pre_ten;
        [ProtoMember(27)]
        public float pre_def;
        [ProtoMember(28)]
        public float pre_hit;
        [ProtoMember(29)]
        public float pre_dodge;
        [ProtoMember(30)]
        public float penetration;
        /// <summary>
        /// 执行成功概率 0 100
        /// </summary>
        [ProtoMember(31)]
        public int condition;
        /// <summary>
        /// 伤害百分比
        /// </summary>
        [ProtoMember(32)]
        public float result;

        /// <summary>
        /// Not a protobuf member: it is null after loading and is filled by consume on demand.
        /// </summary>
        public GoodsBasic goods;

        public string consume
        {
            get
            {
                switch (consumeType)
                {
                    //消耗道具		
                    case 1:
                        // The item found is cached in goods, so only the first read queries the
                        // manager. If the lookup returns null, it is tried again on the next read.
                        if (goods == null)
                            goods = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(goodsid);
                        if (goods != null)
                        {
                            // Example: consumeType 1, an item named X and count 3 give "消耗X : 3".
                            return "消耗" + goods.goods_name + " : " + count;
                        }
                        // When no item is found, control leaves the switch and the text reports no
                        // consumption.
                        break;
                    //消耗体力		
                    case 2:
                        // For type 2, count is the stamina amount and no lookup is made; any other
                        // type reports no consumption.
                        return "消耗体力 : " + count;
                    default: break;
                }
                return "无消耗";
            }
        }
    }
}
