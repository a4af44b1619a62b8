/*
 * Bridges the game's platform SDK calls to the Android activity. Each override gets the current
 * Unity activity through the UnityPlayer class and calls a Java method on it, passing the object
 * name in gameMain and the name of a reply method from the CallBack region. On any other platform
 * every call does nothing. Online login, offline login and user change all lead to Logined, which
 * copies the user id and nick into the base class fields and reports success or failure to
 * PlatformManager. The other replies only overwrite the static info text.
 */
#region Using

using UnityEngine;

#endregion

namespace SDK.Android {
    public class Platform360 : PlatformBase {
        #region 初始化

        /// <summary>
        /// Passed as the first argument of every Java call that names a reply method; BBS, Quit and
        /// Realnamereg do not pass it.
        /// </summary>
        private const string gameMain = "GameMain"; //单例对象名称  

        /// <summary>
        /// Static, so all instances share it; LogInfo replaces it on each reply rather than
        /// appending, so it holds only the latest message.
        /// </summary>
        public static string info;

        #endregion

        #region Sdk

        /// <summary>
        ///     DoSdkLoginOnLine
        /// </summary>
        public override void LoginOnLine() {
            // This guard is repeated in every method: off Android the Java classes are not
            // available, so the call is skipped.
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                // The two strings are the target object and the reply method name; the reply name
                // must stay spelled exactly like the private LoginOnLineCall below, since no C#
                // code refers to that method otherwise.
                jd.Call("uloginOnLine", gameMain, "LoginOnLineCall");
            }
        }

        /// <summary>
        ///     DoSdkLoginOffLine
        /// </summary>
        public override void LoginOffLine() {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                // The Java method name is spelled uloginOfLine here and must match the activity's
                // method exactly for the call to reach it.
                jd.Call("uloginOfLine", gameMain, "LoginOffLineCall");
            }
        }

        /// <summary>
        ///     ChangeUser
        /// </summary>
        public override void ChangeUser() {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uChangeUser", gameMain, "ChangeUserCall");
            }
        }

        /// <summary>
        ///     InviteFriend
        /// </summary>
        public override void InviteFriend(string strNick, string strPhone, string strQid, string strSMS, bool isLandScape) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                // Arguments follow the reply name in this order; isLandScape comes last here but
                // first in GetContactContent, so each Java signature must be matched individually.
                jd.Call("uInviteFriend", gameMain, "InviteFriendCall", strNick, strPhone, strQid, strSMS,
                    isLandScape);
            }
        }

        public override void UpLoadScore(string socre, string topnid) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uUpLoadScore", gameMain, "UpLoadScoreCall", socre, topnid);
            }
        }

        public override void GetFirendTop(string start, string count, string topNID, string orderby) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uGetFirendTop", gameMain, "GetFirendTopCall", start, count, topNID, orderby);
            }
        }

        public override void GetContactContent(bool isLandScape, string start, string count) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uGetContactContent", gameMain, "GetContactContentCall", isLandScape, start, count);
            }
        }

        public override void ShareGame(string title, string desc, string picture, string icon, string uibg,
            bool isLandScape) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uShareGame", gameMain, "ShareGameCall", title, desc, picture, icon, uibg, isLandScape);
            }
        }

        public override void Logout() {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uLogout", gameMain, "LogoutCall");
            }
        }

        public override void InviteFriendSdk(string inviteMsg, bool isLandScape) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uInviteFriendSdk", gameMain, "InviteFriendSdkCall", inviteMsg, isLandScape);
            }
        }

        public override void DisplayGameFriendRank(bool isLandScape) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uDisplayGameFriendRank", gameMain, "DisplayGameFriendRankCall", isLandScape);
            }
        }

        public override void ShowUserInfo(string qId) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uShowUserInfo", gameMain, "ShowUserInfoCall", qId);
            }
        }

        public override void BBS() {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                // No object or reply name is passed, so no method in the CallBack region
                // corresponds to this call; the same holds for Quit and Realnamereg.
                jd.Call("uBBS");
            }
        }

        public override void Quit() {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uQuit");
            }
        }

        /// <summary>
        ///     实名认证
        /// </summary>
        public override void Realnamereg(bool isLandScape) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                jd.Call("uRealnamereg", isLandScape);
            }
        }

        /// <summary>
        ///     查询防沉迷
        /// </summary>
        public override void AntiAddictionQuery() {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                // This Java method name uses a uDoSdk prefix unlike the others; its reply goes to
                // AntiAddictionQueryCall, which only records it in info.
                jd.Call("uDoSdkAntiAddictionQuery", gameMain, "AntiAddictionQueryCall");
            }
        }

        #endregion Sdk

        #region CallBack

        /// <summary>
        /// Online login, offline login and user change share one handler, so all three update the
        /// stored user and notify PlatformManager in the same way.
        /// </summary>
        private void LoginOnLineCall(string result) {
            Logined(result);
        }

        private void LoginOffLineCall(string result) {
            Logined(result);
        }

        private void ChangeUserCall(string result) {
            Logined(result);
        }

        /// <summary>
        /// Identity is read back from the activity, not from result; result carries only the
        /// status.
        /// </summary>
        private void Logined(string result) {
            if (Application.platform == RuntimePlatform.Android) {
                var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jd = jo.GetStatic<AndroidJavaObject>("currentActivity");
                // Overwrites the base class fields exposed as Id and Name; off Android they keep
                // their previous values, which are empty strings at start.
                _id = jd.Call<string>("GetUserId");
                _name = jd.Call<string>("GetUserNick");
            }

            // Only the exact string "1" counts as success; "0", an empty string, null or any other
            // text reports a failed login. This line runs on every platform, even when the Java
            // calls above were skipped.
            BralaVio.FightCorpse.Platform.PlatformManager.Instance.RunSDKLogin(result == "1");
        }

        private void InviteFriendCall(string info) {
            // The remaining reply handlers do no parsing; each one puts a fixed label in front of
            // the raw reply and stores the result through LogInfo.
            LogInfo("邀请好友的回调数据" + info);
        }

        private void UpLoadScoreCall(string info) {
            LogInfo("上传积分回调数据" + info);
        }

        private void GetFirendTopCall(string info) {
            LogInfo("获取排名信息回调" + info);
        }

        private void GetContactContentCall(string info) {
            LogInfo("获取好友详情回调" + info);
        }

        private void ShareGameCall(string info) {
            LogInfo("分享游戏" + info);
        }

        private void LogoutCall(string info) {
            LogInfo("账号注销" + info);
        }

        private void InviteFriendSdkCall(string info) {
            LogInfo("好友邀请" + info);
        }

        private void DisplayGameFriendRankCall(string info) {
            LogInfo("显示好友排行榜" + info);
        }

        private void ShowUserInfoCall(string info) {
            LogInfo("显示用户信息" + info);
        }

        private void AntiAddictionQueryCall(string info) {
            LogInfo("AntiAddictionQueryCall" + info);
        }

        private void LogInfo(string data) {
            // Replaces rather than appends. For example, UpLoadScoreCall with reply "1" leaves
            // info as "\r\n " followed by its label and then "1".
            info = "\r\n " + data;
        }

        #endregion CallBack
    }
}
