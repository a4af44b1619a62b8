/*
 * Holds one shared multicast callback that is created on first access. Windows Add a parameterless
 * handler and Remove it when they close. Run invokes every registered handler in order and does
 * nothing when none is registered.
 */
using UnityEngine;
using BrateLix.HUD.Windows;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class DOverDelegate
    {
        private DODelegate _doDelegate;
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

        public void Add(DODelegate fun)
        {
            _doDelegate += fun;
        }

        public void Remove(DODelegate fun)
        {
            _doDelegate -= fun;
        }

        public void Run()
        {
            if (_doDelegate != null)
            {
                _doDelegate();
            }
        }

        public delegate void DODelegate();
    }
}
