/*
 * Tracks which features the player's level has unlocked and plays an unlock effect on the home
 * screen for each newly opened one. InitData loads the id-to-FuncitonLockVO table from
 * functionlock.txt. The first CheckNewFunctionOpen sets a silent baseline, and later calls queue
 * entries the level now reaches. ShowFunctionOpenEffect takes them one at a time, locks the home
 * screen and has HomeInfoWindow play the effect, while UnLockHome ends the sequence. isLogin,
 * newOpenFunciton and funcitonLockVOEffect carry state between these calls.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.IO;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    public class OpenFunctionManager : BrateLix.Scene.BaseManager
    {
        private static OpenFunctionManager _instance;

        /// <summary>
        /// Reused across consecutive effects and cleared only by UnLockHome.
        /// </summary>
        private LockHomeWindow lockHomeWindow;
        /// <summary>
        /// Setting this back to true makes the next check a silent baseline again.
        /// </summary>
        public bool isLogin = true;
        /// <summary>
        /// The entry whose effect was last started; the next ShowFunctionOpenEffect marks it open
        /// again by id.
        /// </summary>
        private FuncitonLockVO funcitonLockVOEffect;

        private Dictionary<int, FuncitonLockVO> _dictFuncitonLockVO = new Dictionary<int, FuncitonLockVO>();
        /// <summary>
        /// Entries unlocked since the baseline and not yet shown; the Contains check keeps
        /// duplicates out.
        /// </summary>
        public List<FuncitonLockVO> newOpenFunciton = new List<FuncitonLockVO>();

        public static OpenFunctionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new OpenFunctionManager();
                }
                return _instance;
            }
        }

        public void InitData()
        {
            using (Stream s = BrateLix.LocalData.LocalDataManager.Instance.LoadProtoBufFile("functionlock.txt"))
            {
                _dictFuncitonLockVO = Serializer.Deserialize<Dictionary<int, FuncitonLockVO>>(s);
                s.Close();
                s.Dispose();
            }
        }

        public FuncitonLockVO GetFuncitonLockVO(int id)
        {
            if (_dictFuncitonLockVO.ContainsKey(id))
            {
                return _dictFuncitonLockVO[id];
            }
            else
            {
                return null;
            }
        }

        public Dictionary<int, FuncitonLockVO> FuncitonLockVODic
        {
            get { return _dictFuncitonLockVO; }
        }

        public void CheckNewFunctionOpen()
        {
            // Resets every flag, then opens entries by level: at level 10, entries needing levels
            // 1 to 10 open and the rest close, so features reached before login never show an
            // effect.
            if (isLogin)
            {
                foreach (FuncitonLockVO funcitonLockVO in _dictFuncitonLockVO.Values)
                {
                    funcitonLockVO.isOpen = false;
                }
                int level = RoleManager.Instance.roleBaseInfo.level;
                foreach (FuncitonLockVO funcitonLockVO in _dictFuncitonLockVO.Values)
                {
                    if (level >= funcitonLockVO.level)
                    {
                        funcitonLockVO.isOpen = true;
                    }
                }
                isLogin = false;
            }
            else
            {
                // Later passes only add and never close, e.g. levelling from 9 to 11 queues closed
                // entries that need level 10 or 11.
                int level = RoleManager.Instance.roleBaseInfo.level;
                foreach (FuncitonLockVO funcitonLockVO in _dictFuncitonLockVO.Values)
                {
                    if (level >= funcitonLockVO.level)
                    {
                        if (!funcitonLockVO.isOpen)
                        {
                            if (!newOpenFunciton.Contains(funcitonLockVO))
                            {
                                newOpenFunciton.Add(funcitonLockVO);
                            }
                        }
                    }
                }
            }
        }

        public bool ShowFunctionOpenEffect()
        {
            if (funcitonLockVOEffect != null)
            {
                _dictFuncitonLockVO[funcitonLockVOEffect.id].isOpen = true;
            }

            if (newOpenFunciton.Count > 0)
            {
                HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
                UnityEngine.GameObject window = null;
                // Any active window other than the four listed postpones the effect: the home
                // screen is unlocked and the queue stays intact for a later call.
                foreach (string name in homeScene.WinDic.Keys)
                {
                    window = homeScene.WinDic[name];
                    if (window != null && window.transform != null)
                    {
                        if (window.activeInHierarchy)
                        {
                            if (name != "MainInfoWindow" && name != "HomeInfoWindow" && name != "LockHomeWindow" && name != "NewStepWindow")
                            {
                                UnLockHome();
                                return false;
                            }
                        }
                    }
                }
				// Only the head of the queue is checked; a nonzero showeffect ends the sequence
				// and leaves that entry queued.
				if(newOpenFunciton[0].showeffect == 0){
					
	                funcitonLockVOEffect = newOpenFunciton[0];
	                funcitonLockVOEffect.isOpen = true;
	                // Flagged open and dequeued before the effect plays, so a later
	                // CheckNewFunctionOpen will not queue it again.
	                newOpenFunciton.Remove(funcitonLockVOEffect);
	
	                if (lockHomeWindow == null)
	                {
	                    lockHomeWindow = homeScene.ShowWindow("LockHomeWindow").GetComponent<LockHomeWindow>();
	                }
	                // Turns off camera control while the effect plays; returning true tells the
	                // caller an effect started.
	                homeScene.mHomeCameraControll.OnDisable();
	
	                HomeInfoWindow homeInfoWindow = UnityEngine.Object.FindObjectOfType<HomeInfoWindow>();
	                homeInfoWindow.OpenNewFunction(funcitonLockVOEffect.id);
	                return true;
				}else{
					UnLockHome();
					return false;
				}
            }
            else
            {
                UnLockHome();
                return false;
            }
        }

        public void UnLockHome()
        {
            HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
            // Runs whether or not an effect was shown, and always tells HomeScene that the effect
            // is over.
            funcitonLockVOEffect = null;
            if (lockHomeWindow != null)
            {
                lockHomeWindow.Close();
                lockHomeWindow = null;
            }
            homeScene.OnFunctionOpenEffectEnd();
        }

        /// <summary>
        /// 检查功能是否开启
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckFunctionOpen(int id)
        {
			// Recomputes the flag from the current level and can therefore close an entry; the id
			// must be present in the loaded table.
			FuncitonLockVO funcitonLockVO = GetFuncitonLockVO(id);
            if (funcitonLockVO.level <= RoleManager.Instance.roleBaseInfo.level)
            {
                funcitonLockVO.isOpen = true;
                return true;
            }
            else
            {
                funcitonLockVO.isOpen = false;
                return false;
            }
        }

        private static int SortCompare(FuncitonLockVO funcitonLockVO1, FuncitonLockVO funcitonLockVO2)
        {
            int result = 1;
            if (funcitonLockVO1.order < funcitonLockVO2.order)
            {
                result = -1;
            }
            return result;
        }
    }
}
