/*
 * Integer sound ids of the same kind as the id keys that SoundsManager looks up, so a constant can
 * be passed straight to its lookup methods. Background-music ids lie between 1003 and 1014 and all
 * other ids start at 1101. The values are not in numeric order.
 */
namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// ENHANCE_S, SKILL_LEVELUP and DECOMPOSE_S all hold 1139, so they resolve to the same table
    /// entry. Changing one of these values does not change the others.
    /// </summary>
    public class SoundType
    {
        //背景音乐-独角戏
        public const int BG_1003 = 1003;
        //背景音乐-复国会
        public const int BG_1004 = 1004;
        //背景音乐-动乱
        public const int BG_1005 = 1005;
        //背景音乐-爬头
        public const int BG_PIANTOU = 1014;
        //背景音乐-BOSS出场
        public const int BG_BOSSAPPEAR = 1006;

        //M9射击音效
        public const int STD_BRON = 1101;
        //M4射击音效
        public const int M4_FIRE = 1102;
        //僵尸挥砍音效
        public const int ZOMBIE_CLAWRIP = 1103;
        //爆炸音效
        public const int BOON = 1104;
        //男人人死亡
        public const int MAN_DEA = 1105;
        //男人脚步
        public const int MAN_FOOT = 1106;
        //换弹夹
        public const int MM9_RELOAD = 1107;
        //近战音效_人族
        public const int HUMAN_MELEE = 1108;
        //近战音效_僵尸
        public const int ZOMBIE_MELEE = 1109;
        //僵尸死亡
        public const int ZOMBIE_DEA = 1110;
        //僵尸进攻
        public const int ZOMBIE_CATCH = 1111;
        //僵尸受伤
        public const int ZOMBIE_PAIN = 1112;
        //按钮点击
        public const int BUTTON = 1113;
        //僵尸DPS跳跃
        public const int ZOMBIE_FLY = 1114;
        //僵尸经过音效
        public const int ZOMBIE_MALE_MOAN = 1115;
        //战胜
        public const int BATTLE_WIN = 1116;
        //战败
        public const int BATTLLE_FAILURE = 1117;
        //火箭发射
        public const int ROCKET_LAUNCH = 1118;
        //火箭爆炸
        public const int ROCKET_EXPLODE = 1119;
        //获得金币
        public const int GOLD_COLLECT = 1120;
        //获得增益
        public const int BUFF_COLLECT = 1121;
        //BOSS1死亡
        public const int BOSS1_DIE = 1122;
        //装备破碎
        public const int EQUIP_DIE = 1123;
        //创建角色背景音乐
        public const int CREATE_ROLE_BG = 1013;
        //创建角色开车库门
        public const int CREATE_ROLE_OPEN_DOOR = 1133;
        //创建角色仪表盘选择角色
        public const int CREATE_ROLE_SELECT_ROLE = 1127;
        //创建角色密闭门上的蒸汽喷发
        public const int CREATE_ROLE_STEAM = 1129;

        //选中目标
        public const int CHOOSE_OBJECT = 1137;

        /// <summary>
        /// These ids have no label here; they are looked up like the rest, and their values are not
        /// adjacent.
        /// </summary>
        public const int BET_RESULT = 1174;

        public const int BET_SHOW_STAR = 1138;

        public const int ARENA_TIMER = 1142;

        //强化成功
        public const int ENHANCE_S = 1139;
        //强化失败
        public const int ENHANCE_F = 1140;
        //合成/组装武器
        public const int WEAPON_ASSEMBLE = 1141;

        //女性死亡音效
        public const int WOMAN_DEA = 1164;
        //角色升级音效
        public const int PLAYER_LEVELUP = 1162;
        //技能升级音效
        public const int SKILL_LEVELUP = 1139;
        //分解装备、分解宠物
        public const int DECOMPOSE_S = 1139;

        public const int SHOW_SCORE = 1175;
    }
}
