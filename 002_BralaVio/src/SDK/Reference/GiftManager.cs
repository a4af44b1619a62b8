/*
 * Wraps a Java gift controller class on Android: each query calls one static method of that class
 * and returns its answer, while other platforms get fixed defaults. The two drop flags are first
 * read from PlayerPrefs and then replaced by the Java answer on Android. ShowGift turns a
 * three-number string into a local drop code, subscribes OnReceiveServerData and sends the code as
 * command 30005. The reply handler shows the received goods, hides the loading indicator and
 * unsubscribes itself.
 */
using System.Collections.Generic  ;
using UnityEngine       ;
using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.HUD.Windows ;
using BrateLix.Scene  ;
using BrateLix.HUD     ;
using BrateLix.Local   ;
using SDK;

namespace SDK.Reference {
    //兑换码管理类
    public class GiftManager : MonoBehaviour  
    {
        /// <summary>
        /// PlayerPrefs keys for the two cached drop flags, stored as 1 for true and 0 for false.
        /// </summary>
        private const string CDROP = "C_DROP";
        private const string CDROPA ="C_DROPA";
        /// <summary>
        /// The initial true is overwritten on every IsDropGift call, because GCacheDrop reads the
        /// stored value first and yields false when the key is absent.
        /// </summary>
        private bool _isDropGift = true;
        private bool _isDropGiftA = true;


        private static readonly GiftManager _instance = new GiftManager();
        public static GiftManager Instance
        {
            get { return _instance; }
        } 

        private void GCacheDrop()
        {
            _isDropGift = PlayerPrefs.GetInt(CDROP, 0) == 1;

        }

        private void SCacheDrop()
        {
            PlayerPrefs.SetInt(CDROP, _isDropGift ? 1 : 0);
            PlayerPrefs.Save();
        }

        private void GCacheDropA()        
        {
            _isDropGiftA = PlayerPrefs.GetInt(CDROPA, 0) == 1;

        }

        private void SCacheDropA()
        {
            PlayerPrefs.SetInt(CDROPA, _isDropGiftA ? 1 : 0);
            PlayerPrefs.Save();
        }

        public bool IsDropGift()
        {
            // Off Android the result is just the cached value; on Android the Java answer replaces
            // it, but this method does not write it back to PlayerPrefs.
            GCacheDrop(); 

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    _isDropGift = jc.CallStatic<bool>("getDropB");
                }
            }
            return _isDropGift;
        }

       public bool IsDropGiftA()
        {
            GCacheDropA();

            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    _isDropGiftA = jc.CallStatic<bool>("getDropA");
                }
            }
            return _isDropGiftA;
        }   
        
        //是否显示 价格
        public bool ShowPrice()
        {
            bool b;
            // Defaults outside Android differ per query: ShowPrice and ShowButton return true,
            // ShowAct returns false, and GetVersion and GetAbout return an empty string.
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    b = jc.CallStatic<bool>("getIsView");
                }
            }
            else
            {
                return true;
            }      
            return b;
        }     

        //是否显示 兑换按钮
        public bool ShowButton()
        {
            bool b;
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    b = jc.CallStatic<bool>("getBuy");
                }
            }
            else
            {
                return true;
            }          
            return b;
        }

        //获取版本号
        public string GetVersion()
        {
            string str;
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    str = jc.CallStatic<string>("VersionFuntion");
                    
                }
            }
            else
            {
                return string.Empty;
            }        
            return str;
        }
             
        /// <summary>
        /// 是否显示活动入口
        /// </summary>
        /// <returns></returns>
        public bool ShowAct()
        {
            bool b;
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {                
                    b = jc.CallStatic<bool>("getAct");
                }
            }
            else
            {
                return false;
            }
            return b;
        }
        //获取礼品
        public void GetGift()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    // Nothing is returned, and off Android the call is skipped.
                    jc.CallStatic("getGift");

                }
            }

        }

        //获取强弹提示
        public string GetAbout()
        {
            string str;
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    str = jc.CallStatic<string>("AboutFuntion");

                }
            }
            else
            {
                return string.Empty;
            }
           
            return str;
        }
        private void ShowGift(string str)
        {
            // Expects exactly three integers separated by '|'. For example, "2|15|1" gives items
            // [2, 15, 1]; "2|15" has two parts and does nothing; a non-numeric part makes
            // int.Parse throw before anything is sent.
            string[] strs = str.Split('|');
            if (strs.Length == 3)
            {
                int cmd = 10011;
                List<int> items = new List<int>();
                foreach (string s in strs)
                {
                    items.Add(int.Parse(s));
                }
                // Removing the handler before adding it keeps exactly one subscription, even if
                // ShowGift runs again before the reply arrives.
                NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
                NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
                
                // Command id 10011 and the three numbers go to the local drop builder; its result,
                // as text, becomes the code sent to the server.
                string code =  LocalManager.Instance.MakeLocalDrop(cmd, items).ToString();               
                SubmitHandler(code);
            }                        
        }


        void SubmitHandler(string code)
        {
            CCMD30005 c = new CCMD30005();
            c.code = code;
            // Sent with command id 30005, the same id that OnReceiveServerData waits for.
            NetManager.Instance.SendData((ushort)30005, c);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Other command ids are ignored, and the handler stays subscribed until a 30005 reply
            // comes.
            switch (cmd)
            {
                case 30005:
                    // The goods window opens only when the reply lists at least one item; an empty
                    // reply still reaches the cleanup below.
                    if(data.gotGoodsDic.Values.Count > 0 )
                    {
                        //打开领取物品界面窗口
                        GetGoodsWin win = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        win.SetData(data.gotGoodsDic);
                    }
         
                    // Runs for every 30005 reply, whether or not goods arrived, so the loading
                    // indicator is cleared and the one-time subscription ends.
                    HUDManager.Instance.ShowLoading(false); 
                    NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;                   
                    break;
            }
        }
    }
}
