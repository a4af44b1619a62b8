/*
 * SMS payment channel with a confirm step. Init must run first: it loads SMSPayVO entries, keyed
 * by integer pay code, from smspay.txt, and on Android it opens the Java payment class. Pay looks
 * up the code, keeps the match in selSMSPayVO and shows a confirm dialog. Confirming calls DoPay,
 * which sends that entry's code and telnum through Java on the UI thread.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using ProtoBuf;

using BrateLix.Scene;
using BrateLix.LocalData;

using BralaVio.FightCorpse.Pay;
using BralaVio.FightCorpse.Common;



namespace SDK.Android
{
	public class SMSPay : BasePay
	{
		private Dictionary<int,SMSPayVO> _dict;
		AndroidJavaClass klass;
		SMSPayVO selSMSPayVO;
		public SMSPay ()
		{
		}

		public override void Init ()
		{
			using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile ("smspay.txt"))
			{
				_dict = Serializer.Deserialize <Dictionary <int, SMSPayVO>> (fs);
				fs.Close ();
				fs.Dispose ();
			}

            if (Application.platform == RuntimePlatform.Android)
            {
                klass = new AndroidJavaClass("com.bribevo.zombiebane.SMSPayMent");
            }
        }

        public override void Pay(string paycode, int num)
        {

            // The selection is cleared first so that an unknown code leaves no earlier one behind.
            // A missing key shows no dialog.
            selSMSPayVO = null;
            int si = int.Parse(paycode);
			if(_dict.ContainsKey(si))
			{
				selSMSPayVO = _dict[si];
				
				string info = LanguageManager.Instance.GetValueByKey("PAYMENT_SMS_COMF");
				info = info.Replace("#1",selSMSPayVO.name);
				info = info.Replace("#2",selSMSPayVO.price);
				// The search string is a backslash followed by n, as stored in the localized text,
				// and it is replaced with a real line break.
				info = info.Replace("\\n",System.Environment.NewLine);
				SceneManager.Instance.CurrentSence.AlertConfirm(info,DoPay);
			}
            
        }

		private void DoPay()
		{

            if (Application.platform == RuntimePlatform.Android)
            {
                SceneManager.Instance.ShowLoading(true);
                AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                AndroidJavaObject curActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

                // The lambda reads selSMSPayVO when it runs on the UI thread, not when it is
                // queued.
                curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {

                    Debug.Log("send:" + selSMSPayVO.code + ";" + selSMSPayVO.telnum);

                    klass.CallStatic("Order", curActivity, selSMSPayVO.code, selSMSPayVO.telnum, "GameMain", "OnPayCallBack");

                }));
            }
        }
	}
}
