/*
 * Lists four values as start and stop pairs for FIRE and FLLOW, numbered 0 to 3 in declaration
 * order.
 */
namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    public enum OtherEvent_Type
    {
        START_FIRE,
        STOP_FIRE,
        STOP_FLLOW,
        START_FLLOW,
    }
}
