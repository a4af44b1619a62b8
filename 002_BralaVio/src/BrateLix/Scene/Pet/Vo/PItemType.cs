/*
 * Holds pet-related item ids and two pet limits as public static fields that other code reads by
 * name. They are not readonly, so any code can change them at runtime.
 */
namespace BrateLix.Scene.Pet.Vo
{
    public class PItemType
    {
        /// <summary>
        /// 绿色零食加心情
        /// </summary>
        public static int GREEN_FOOD = 10;
        /// <summary>
        /// 宠物零食
        /// </summary>
        public static int PET_FEEDID = 24000;
        /// <summary>
        /// 资质符
        /// </summary>
        public static int PET_QULATYID = 24400;
        /// <summary>
        /// Paired item id, one above PET_QULATYID.
        /// </summary>
        public static int PET_QULATYID_PROTECTID = 24401;
        /// <summary>
        /// 成长符
        /// </summary>
        public static int PET_GROW = 24104;
        /// <summary>
        /// Paired item id, one above PET_GROW.
        /// </summary>
        public static int PET_GROW_PROTECT = 24105;
        /// <summary>
        /// 升级卡
        /// </summary>
        public static int PET_UPLEVEL_CARD = 24100;
        /// <summary>
        /// 洗练卡
        /// </summary>
        public static int PET_WASH_ABILITY_CARD = 24101;
        /// <summary>
        /// "初级宠物卡"
        /// </summary>
        public static int PET_NOMAL_CARD;
        /// <summary>
        /// "高级宠物卡"
        /// </summary>
        public static int PET_SENIOR_CARD = 24300;
        /// <summary>
        /// "白金宠物卡"
        /// </summary>
        public static int PET_PLATINUM_CARD = 24301;
        /// <summary>
        /// "钻石宠物卡"
        /// </summary>
        public static int PET_DIAMOND_CARD = 24302;
        /// <summary>
        /// "仙灵宠物卡"
        /// </summary>
        public static int PET_XIANGLING_CARD = 24303;
        /// <summary>
        /// "宠物亲密度
        /// </summary>
        public static int PET_MAX_HAPPY = 1000;
    }
}
