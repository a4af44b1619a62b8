/*
 * Hands the current Android activity once to a Java helper class, and later tells that helper that
 * the game is exiting.
 */
using UnityEngine;

namespace SDK.Utils
{
    public class GameUtils
    {
        private static readonly GameUtils _instance = new GameUtils();
        public static GameUtils Instance
        {
            get { return _instance; }
        

        }

        /// <summary>
        /// Set only after setMainActvity has been called on Android, so on other platforms it stays
        /// false and OnExit returns at once.
        /// </summary>
        private bool _init = false;

        public void Init()
        {            
            // Repeated calls return early, so the activity is passed only once.
            if (_init)
            {
                return;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    using (AndroidJavaClass jc2 = new AndroidJavaClass("com.bribevo.gameutils.Helper"))
                    {                      
                        jc2.CallStatic("setMainActvity", jo);
                        _init = true;
                    }
                }
            }
        }

        public void OnExit()
        {
            // onExit is sent only if Init registered the activity first.
            if (!_init)
            {
                return;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.gameutils.Helper"))
                {
                    jc.CallStatic("onExit");
                    
                }
            }
        }
    }
}
