/*
 * iOS payment channel built on native functions imported from __Internal. Init calls native _init,
 * and CanProcessPayments caches whether purchases are allowed. Pay proceeds only when that cached
 * flag is true, so CanProcessPayments must run before Pay. PayComplete signs the result with MD5
 * and forwards it, with the stored payId, to the scene manager. PayFailed and PayCancel hide the
 * loading indicator, and PayFailed also shows a localized failure tip.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using SDK;

using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.LocalData;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;


namespace SDK.IOS
{
    public class IOSPay : BasePay
    {
        private bool _canPay;
		private const string md5Code = "<md5-salt-placeholder>";
        
        [DllImport("__Internal")]
        private static extern void _init();
        [DllImport("__Internal")]
        private static extern bool _canProcessPayments();
        [DllImport("__Internal")]
        private static extern bool _isProcessPayments();
        [DllImport("__Internal")]
        private static extern void _purchaseItem(string str);
        public IOSPay()       
	    {
           
	    }

        public override void Init()
        {
           if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            	_init();
			}
        }


        public override void CanProcessPayments()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                
				_canPay = _canProcessPayments();

			}
        }

		public override void Pay(int id, string identifier)
		{
			// The platform check comes first so the native calls are never made off iOS, and a
			// purchase already in progress blocks a new one.
			if (Application.platform == RuntimePlatform.IPhonePlayer
				&& !_isProcessPayments()
				&& _canPay)
			{
				payId = id;
				_purchaseItem(identifier);
			}
		}

		void PayComplete (string str)
		{
            
			Debug.Log("complete >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);
			// The hash input is the trimmed string, then md5Code, then the role id, joined with no
			// separators. The untrimmed string is what gets forwarded.
			string sign = MD5Helper.GetMD5(string.Concat(str.Trim(), md5Code, RoleManager.Instance.roleBaseInfo.id));
			SceneManager.Instance.OnPayCallBack(payId, str, sign);
		}
		
		void PayFailed (string str)
		{
            Debug.Log("failed >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + str);

            HUDManager.Instance.ShowLoading(false);
            FontTipsManager.Instance.ShowTip(LanguageManager.Instance.GetValueByKey("PAYFAILED"));
		}
        void PayCancel(string str)
        {
            Debug.Log("cancel >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> ");
            HUDManager.Instance.ShowLoading(false);
        }

        
    }
}
