/*
 * Hit reactions of a breakable prop: the hit table playback of BaseHit.
 */
using BralaVio.FightCorpse.Scene.Skill;

namespace BralaVio.FightCorpse.Scene.Characters.Props
{
	public class PropsHit : BaseHit
	{
	}
}
