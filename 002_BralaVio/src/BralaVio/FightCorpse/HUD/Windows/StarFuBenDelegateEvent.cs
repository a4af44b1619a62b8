/*
 * Declares a void callback whose only argument is an integer map id.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void StarFuBenDelegateEvent(int mapId);
}
