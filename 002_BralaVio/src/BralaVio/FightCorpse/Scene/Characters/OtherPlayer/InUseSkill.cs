/*
 * Holds a skill together with the time point at which it expires.
 */
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.Scene.Characters.OtherPlayer
{
    public class InUseSkill
    {
        public SkillVo skillVo;
        /// <summary>
        /// 失效时间点
        /// </summary>
        public float expriedTime;
    }
}
