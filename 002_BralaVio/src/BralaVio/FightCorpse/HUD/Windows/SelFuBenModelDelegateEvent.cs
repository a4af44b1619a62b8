/*
 * Declares a void callback that carries a single integer model value.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void SelFuBenModelDelegateEvent(int model);
}
