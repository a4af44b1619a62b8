/*
 * Base component for platform SDK bridges. Every operation is an empty virtual method, so a
 * platform that does not override one does nothing. The read-only Id and Name expose fields that a
 * subclass fills in after login.
 */
using UnityEngine;

namespace SDK {
    public class PlatformBase : MonoBehaviour {
        /// <summary>
        /// These start empty and stay empty unless a subclass assigns them, as Platform360 does
        /// when a login reply arrives.
        /// </summary>
        protected string _id = string.Empty;
        protected string _name = string.Empty;

        public string Name {
            get { return _name; }
        }

        public string Id {
            get { return _id; }
        }

        #region 实例

        /// <summary>
        /// The empty bodies let callers invoke any operation on any platform without checking which
        /// subclass is active.
        /// </summary>
        public virtual void LoginOffLine() {
        }

        public virtual void LoginOnLine() {
        }

        public virtual void ChangeUser() {
        }

        public virtual void InviteFriend(string strNick, string strPhone, string strQid, string strSMS, bool isLandScape) {
        }

        public virtual void UpLoadScore(string socre, string topnid) {
        }

        public virtual void GetFirendTop(string start, string count, string topNID, string orderby) {
        }

        public virtual void GetContactContent(bool isLandScape, string start, string count) {
        }

        public virtual void ShareGame(string title, string desc, string picture, string icon, string uibg,
            bool isLandScape) {
        }

        public virtual void Logout() {
        }

        public virtual void InviteFriendSdk(string inviteMsg, bool isLandScape) {
        }

        public virtual void DisplayGameFriendRank(bool isLandScape) {
        }

        public virtual void ShowUserInfo(string qId) {
        }

        public virtual void BBS() {
        }

        public virtual void Quit() {
        }

        public virtual void Realnamereg(bool isLandScape) {
        }

        public virtual void AntiAddictionQuery() {
        }

        #endregion
    }
}
