/*
 * Plain record pairing a level with a range value.
 */
namespace BrateLix.Scene.VO.Skill
{
    public class FlySkillVo
    {
        public int level;
        public int range;
    }
}
