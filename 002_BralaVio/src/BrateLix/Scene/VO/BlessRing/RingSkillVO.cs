namespace BrateLix.Scene.VO.BlessRing
{
	// a level of a bless-ring skill (BlessRingManager holds them per ring type; nothing fills them yet)
	public class RingSkillVO
	{
	}
}
