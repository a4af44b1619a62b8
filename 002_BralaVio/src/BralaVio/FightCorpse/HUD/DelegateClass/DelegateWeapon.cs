/*
 * Provides one shared instance holding a parameterless multicast callback; the Add and Remove
 * methods attach and detach handlers, and RunFindTarget calls all attached handlers and does
 * nothing while none are attached.
 */
namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    public class DelegateWeapon
    {
        public delegate void DelegateFindTarget();

        private static readonly DelegateWeapon _instance = new DelegateWeapon();

        private DelegateFindTarget findtarget;

        public static DelegateWeapon Instance
        {
            get
            {
                return _instance;
            }
        }

        public void AddFindTarget(DelegateFindTarget fun)
        {
            this.findtarget += fun;
        }

        public void RemoveFindTarget(DelegateFindTarget fun)
        {
            this.findtarget -= fun;
        }

        public void RunFindTarget()
        {
            if (this.findtarget != null)
            {
                this.findtarget();
            }
        }
    }
}
