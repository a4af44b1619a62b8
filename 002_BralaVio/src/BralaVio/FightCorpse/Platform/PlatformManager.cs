/*
 * Singleton that forwards login, user switching and user queries to an SDK.PlatformBase, and keeps
 * a multicast list of SDK login callbacks. Each forwarding method returns without effect while
 * _platfirm is null, and GetUserID and GetUserName then return string.Empty. Listeners subscribe
 * with AddSDKLogin and unsubscribe with RemoveSDKLogin, and RunSDKLogin passes them its boolean.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Platform
{
    /// <summary>
    /// 平台管理
    /// </summary>
    public class PlatformManager
    {

        /// <summary>
        /// Callback signature; islogin receives the value passed to RunSDKLogin.
        /// </summary>
        public delegate void SDKLoginDLG(bool islogin);

        SDK.PlatformBase _platfirm;

        SDKLoginDLG _loginDLG;

        private static readonly PlatformManager _instance = new PlatformManager();

        public static PlatformManager Instance { get { return _instance; } }

        public void Add(GameObject obj)
        {
        }

        public void LoginOffLine()
        {
            if (this._platfirm == null) return;
            this._platfirm.LoginOffLine();
        }

        public void LoginOnLine()
        {
            if (this._platfirm == null) return;
            this._platfirm.LoginOnLine();
        }

        public void ChangeUser()
        {
            if (this._platfirm == null) return;
            this._platfirm.ChangeUser();
        }

        public string GetUserID()
        {
            if (this._platfirm == null) return string.Empty;
            return this._platfirm.Id;
        }

        public string GetUserName()
        {
            if (this._platfirm == null) return string.Empty;
            return this._platfirm.Name;
        }

        /// <summary>
        /// Null delegates are ignored. A method added twice is called twice, and each -= removes
        /// one occurrence.
        /// </summary>
        public void AddSDKLogin(SDKLoginDLG fun)
        {
            if (fun != null)
            {
                this._loginDLG += fun;
            }
        }

        public void RemoveSDKLogin(SDKLoginDLG fun)
        {
            if (fun != null)
            {
                this._loginDLG -= fun;
            }
        }

        /// <summary>
        /// Invokes each subscriber in the order it was added; with no subscribers, nothing happens.
        /// </summary>
        public void RunSDKLogin(bool islogin)
        {
            if (_loginDLG != null)
            {
                _loginDLG(islogin);
            }
        }
    }
}
