/*
 * Names the two hit type values, 0 and 1.
 */
namespace BralaVio.FightCorpse.Scene.Skill
{
    public class HitType
    {
        public const int TYPE0 = 0;
        public const int TYPE1 = 1;
    }
}
