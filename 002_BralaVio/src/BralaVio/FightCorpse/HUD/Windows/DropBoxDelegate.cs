/*
 * Keeps a multicast list of parameterless callbacks that Add and Remove edit and Run invokes,
 * doing nothing when the list is empty. The static Instance property creates one DOverDelegate on
 * first use and returns that same object on every later call.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{ 
public class DropBoxDelegate
    {
        public DropBoxDelegate()
        {

        }


        public delegate void DropDelegate();
        private DropDelegate _doDelegate;


        private static DOverDelegate _instance;
        public static DOverDelegate Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DOverDelegate();
                }
                return _instance;
            }

        }
        public void Add(DropDelegate fun)
        {
            this._doDelegate += fun;
        }

        public void Remove(DropDelegate fun)
        {
            this._doDelegate -= fun;
        }

        public void Run()
        {
            if (this._doDelegate != null)
            {
                this._doDelegate();
            }
        }
    }
}
