/*
 * Declares a void callback that passes a SkillButton to each subscriber.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void DoAttackActionDelegateEvent(SkillButton btn);
}
