/*
 * Lists two values, WALK and RUN, which are numbered 0 and 1 implicitly.
 */
namespace BralaVio.FightCorpse.Scene.State
{
    public enum CharacterMoveType
    {
        WALK,
        RUN
    }
}
