/*
 * Android payment channel that hands a purchase to the current Unity activity. Pay acts only on
 * Android: it asks the activity's Java order method to bill the pay code, and it names the
 * GameMain object and its OnPayCallBack method as the reply target. The PayComplete, PayFailed and
 * payInit handlers only write their string to the log.
 */
using UnityEngine;
using SDK;
using SDK.Android;


namespace SDK.Android
{
    public class MMPay : BasePay
    {
       


        public MMPay()       
	    {
	 
	    }

        private const string JAVA_CLASS = "com.bribevo.zombiebane.MmBillManager";
	    private const string UNTIFY_CLASS = "com.unity3d.player.UnityPlayer";
	    private const int ONE = 1;
	    private const int TWO = 2;
	    private const int THREE = 3;
	    private const string APPID = "000000000000";
	    private const string APPKEY = "0000000000000000";


        private AndroidJavaClass agent;

        private AndroidJavaClass unityClass;

       



        void PayComplete(string str)
        {
                 
            Debug.Log("complete >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
         
        }
      
      
        void PayFailed(string str)
        {
            Debug.Log("failed >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);

        }


        void payInit(string str)
        {
            Debug.Log("payInit >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);

        }
        
       
        public override void Pay(string paycode ,int num)
        {
                
                 if (Application.platform == RuntimePlatform.Android)
                 {
                        AndroidJavaClass unityClass = new AndroidJavaClass(UNTIFY_CLASS);
                        AndroidJavaObject act = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                        // The activity is passed to itself as the first argument, followed by the
                        // pay code and the callback object and method names. On other platforms
                        // nothing is sent, so no reply comes.
                        act.Call("order", new object[] { act, paycode, "GameMain", "OnPayCallBack" });

                 
                
                 }
            
         }

    }
}
