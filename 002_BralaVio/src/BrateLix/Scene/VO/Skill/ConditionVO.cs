/*
 * Plain record of three requirements: a level, a culture value and a coin amount.
 */
namespace BrateLix.Scene.VO.Skill
{
    public class ConditionVo
    {
        public int lv;
        public int  culture;
        public int coin;
    }
}
