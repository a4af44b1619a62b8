/*
 * Character subclass adding nothing beyond an empty constructor.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.Scene.Characters.NonLiveThings
{
    public class NonLiveThing:Character
    {
        public NonLiveThing()
        {
        }
    }
}
