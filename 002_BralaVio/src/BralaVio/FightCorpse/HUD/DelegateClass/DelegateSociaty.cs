/*
 * Provides one shared instance through which HUD code attaches and raises two callbacks, one
 * carrying a member record and one carrying a supervise record. Handlers are combined with += and
 * removed with -=, so a handler added twice runs twice. Each Run method calls every attached
 * handler in attach order with the given record.
 */
using BralaVio.FightCorpse.VO.Sociaty;
namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    public class DelegateSociaty
    {
        public delegate void SelectMember(MemberVO vo);

        public delegate void UpgradeBuild(SociatySuperviseVO vo);

        private static readonly DelegateSociaty _instance = new DelegateSociaty();

        private UpgradeBuild upgradeBuilder;

        private SelectMember selectmm;

        public static DelegateSociaty Instance
        {
            get { return _instance; }
        }

        public void AddUpBuild(UpgradeBuild fun)
        {
            upgradeBuilder += fun;
        }

        public void RemoveUpBuild(UpgradeBuild fun)
        {
            upgradeBuilder -= fun;
        }

        public void RunUpBuild(SociatySuperviseVO vo)
        {
            // The field is null until a handler is added and again after the last one is removed;
            // invoking it then would throw, so the call is skipped.
            if (upgradeBuilder != null)
            {
                upgradeBuilder(vo);
            }
        }

        public void AddSelectMM(SelectMember fun)
        {
            selectmm += fun;
        }

        public void RemoveSelectMM(SelectMember fun)
        {
            selectmm -= fun;
        }

        public void RunSelectMM(MemberVO vo)
        {
            if (selectmm != null)
            {
                selectmm(vo);
            }
        }
    }
}
