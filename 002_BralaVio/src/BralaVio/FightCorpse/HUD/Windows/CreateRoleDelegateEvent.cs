/*
 * Declares a void callback that hands one BaseRoleVo to its subscribers.
 */
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void CreateRoleDelegateEvent(BaseRoleVo roleInfo);
}
