/*
 * Holds one equipment entry together with a count.
 */
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SelGoodsVo
    {
        public EquipVO equipVO;
        public int num;
    }
}
