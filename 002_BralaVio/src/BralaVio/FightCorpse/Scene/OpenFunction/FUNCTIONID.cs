/*
 * Gives each unlockable game feature a fixed integer id, in the form that
 * OpenFunctionManager.CheckFunctionOpen and GetFuncitonLockVO take as keys into the table loaded
 * from functionlock.txt. For example, FUNCTIONID.BAG asks about entry 16. A value here only works
 * if the same id exists in that data, and GetFuncitonLockVO returns null for an id that does not.
 */
namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    /// <summary>
    /// The ids run from 1 to 18 with no gaps, and because they are const, code that uses them
    /// compiles the numbers in directly.
    /// </summary>
    public class FUNCTIONID
    {
        /// <summary>
        /// 武器槽
        /// </summary>
        public const int WEAPON_PART = 1;
        /// <summary>
        /// 装备打磨
        /// </summary>
        public const int EQUIP_POLISH = 2;
        /// <summary>
        /// 世界地图
        /// </summary>
        public const int WORLD_MAP = 3;
        /// <summary>
        /// 押注
        /// </summary>
        public const int BET_MARKET = 4;
        /// <summary>
        /// 技能
        /// </summary>
        public const int SKILL = 5;
        /// <summary>
        /// 超梦交易
        /// </summary>
        public const int UPPOWER = 6;
        /// <summary>
        /// 好友
        /// </summary>
        public const int FRIEND = 7;
        /// <summary>
        /// 材料仓库
        /// </summary>
        public const int MATERIAL = 8;
        /// <summary>
        /// 挑战
        /// </summary>
        public const int TASK = 9;
        /// <summary>
        ///  邮件
        /// </summary>
        public const int MAIL = 10;
        /// <summary>
        /// 签到
        /// </summary>
        public const int DIALY_CHECK = 11;
        /// <summary>
        /// 阿蛮斗兽场
        /// </summary>
        public const int ARENA = 12;
        /// <summary>
        /// 猎魂
        /// </summary>
        public const int CHALLENG = 13;
        /// <summary>
        /// 商城
        /// </summary>
        public const int SHOP = 14;
        /// <summary>
        /// 充值
        /// </summary>
        public const int PAY = 15;
        /// <summary>
        /// 背包
        /// </summary>
        public const int BAG = 16;
        /// <summary>
        /// 强化
        /// </summary>
        public const int STREN = 17;
        /// <summary>
        /// 翻牌挑战
        /// </summary>
        public const int S_FUBEN = 18;
    }
}
