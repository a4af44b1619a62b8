/*
 * Runtime record of one active buff: the skill and level it came from, its type, duration, the
 * time it was gained and the skill id.
 */
namespace BrateLix.Scene.VO.Skill
{
    public class BufferVO
    {
        public LevelVo  levelVo = null;
        public SkillVo skillvo = null;
        public int type = 0;
        public int time = 0;
        public float gettime = 0f;
        public int skillid = 0;     
    }
}
