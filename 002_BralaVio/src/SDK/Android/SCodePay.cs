/*
 * Android payment channel that starts a purchase through a static Java payment call. It reports
 * the outcome to the current scene: 1 from PayComplete and 0 from PayFailed.
 */
using UnityEngine;

using SDK.IOS;
using BrateLix.Scene;

namespace SDK.Android
{
    public class SCodePay : BasePay
    {
        public SCodePay()
        {

        }


        public override void Pay(string paycode)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass klass = new AndroidJavaClass("com.bribevo.scode.GiftController"))
                {
                    // int.Parse throws FormatException for a non-numeric pay code, and the using
                    // block disposes the Java class handle after the call.
                    klass.CallStatic("payment", int.Parse(paycode));
                }
            }
        }

        void PayComplete(string str)
        {
            Debug.Log("complete >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
            SceneManager.Instance.CurrentSence.OnPayCallBack(1);
        }


        void PayFailed(string str)
        {
            Debug.Log("failed >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
            SceneManager.Instance.CurrentSence.OnPayCallBack(0);
        }
    }
}
