/*
 * Shows the challenge leaderboard, the player's own challenge stats, and the remaining attempts
 * with a countdown to the next restore. OnStart wires the buttons, subscribes to server data,
 * registers a timer event bound to ChallengeNumRestoreTime and requests CMD59001. The reply
 * updates ChallengeManager, starts the timer when last_time is positive and rebuilds the view
 * through ShowInfo. Once the restore time has passed, ChallengeNumRestoreTime stops the timer and
 * asks the server again, so the cycle repeats while attempts are below the total. CMD59004
 * requests a challenge start and its reply triggers a scene change. OnClose stops the timer and
 * unsubscribes.
 */
using Welrinex.GameBase.SDK;
using UnityEngine;
using System;
using BrateLix.Scene;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Scene.Challenge;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 演武
    /// </summary>
    public class ChallengeWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public UIScrollView listView;

        public UITable listContent;

        public UILabel labChallengeInfo;

        public UILabel labChallengeTime;

        public UIButton btnViewAward;

        public UIButton btnViewRule;

        public UIButton btnStart;

        /// <summary>
        /// 恢复演武次数的截至时间
        /// </summary>
        private DateTime challengeNumTimer;
        /// <summary>
        /// 恢复演武次数id
        /// </summary>
        private int challengeNumTimeId;
        public override void OnAwake()
        {          
            transform.FindChild("Anchor_Content/left/Sprite/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_45");
            transform.FindChild("Anchor_Content/left/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_46");
            transform.FindChild("Anchor_Content/left/bg/Label_1").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_47");
            transform.FindChild("Anchor_Content/left/bg/Label_2").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_48");
            transform.FindChild("Anchor_Content/left/bg/Label_3").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_49");
            transform.FindChild("Anchor_Content/right/btnViewAward/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_50");
            transform.FindChild("Anchor_Content/right/btnRule/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_51");
            transform.FindChild("Anchor_Content/right/btnChallenge/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_52");
            transform.FindChild("Anchor_Content/right/Sprite/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_53");
            base.OnAwake();
        }

        public override void OnStart()
        {
            btnViewAward.gameObject.AddComponent<UIEventListener>().onClick = OnViewAward;
            btnViewRule.gameObject.AddComponent<UIEventListener>().onClick = OnViewRule;
            // This handler is the private OnStart(GameObject) overload, not the lifecycle OnStart;
            // it sends CMD59004.
            btnStart.gameObject.AddComponent<UIEventListener>().onClick = OnStart;

            // Subscribed here and removed in OnClose. Every server reply reaches this window while
            // it is open, and the switch below ignores other commands.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            // The timer is only registered here. It is started when a CMD59001 reply reports a
            // positive last_time.
            challengeNumTimeId = TimerManager.Instance.Add(new TimerEvent(ChallengeNumRestoreTime), 1, false);
            // The reply to this first request is what builds the view, through OnReceiveServerData
            // and ShowInfo.
            SendDataToServer(CommandHotFix.CMD59001);           
            base.OnStart();
        }     

        //显示界面初始信息
        private void ShowInfo()
        {
            int i = 1;//计排名
            string str=string.Empty;
            int s;
            // Destroy only takes effect at the end of the frame, so each row is detached first to
            // keep it out of the rebuilt table. Iterating backwards keeps the indexes valid while
            // children are removed.
            for (int c = listContent.transform.childCount - 1; c >= 0; c--)
            {
                Transform oldItem = listContent.transform.GetChild(c);
                oldItem.parent = null;
                GameObject.Destroy(oldItem.gameObject);
            }
            // Rank numbers come from list order, not from the VO, so the list is expected in
            // ranking order.
            foreach (ChallengeRankVO vo in ChallengeManager.Instance.challengeRankList)
            {                
                GameObject itemGO = BrateLix.Resources.ResourcesManager.Instance.InstantiateHUDObject("ChallengeRankItem");
                // The player id is stored as the object's name so OnShowUserInfo can parse it back
                // on click.
                itemGO.name = vo.player_id.ToString();
                Transform itemTrans = itemGO.transform;
                itemTrans.FindChild("labRank").GetComponent<UILabel>().text = i.ToString();//显示排名
                itemTrans.FindChild("labNickName").GetComponent<UILabel>().text = vo.nickname;//显示昵称
                str = LanguageManager.Instance.GetValueByKey("WAVE_NUM");
                s = vo.wave;
                // A wave below 1 is shown as 1; for example, a player with wave 0 reads as wave 1.
                if (s < 1) {
                    s = 1;
                }
                str = str.Replace("#", s.ToString());
                itemTrans.FindChild("labWave").GetComponent<UILabel>().text = str;//显示波次
               
                itemGO.AddComponent<UIDragScrollView>().scrollView = listView;
                itemTrans.parent = listContent.transform;
                itemTrans.localPosition = Vector3.zero;
                itemTrans.localScale = Vector3.one;
                itemGO.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
                listContent.repositionNow = true;
                i++;
            }

            str = LanguageManager.Instance.GetValueByKey("WAVE_NUM1");
            s = ChallengeManager.Instance.playerChallengeInfoVO.wave;
            // WAVE_NUM1 has four numbered slots: #1 wave, #2 score, #3 sum_times and #4 rank. The
            // literal backslash-n sequence in the text is then turned into a real line break.
            str = str.Replace("#1", s.ToString());
            str = str.Replace("#2", ChallengeManager.Instance.playerChallengeInfoVO.score.ToString());
            str = str.Replace("#3", ChallengeManager.Instance.playerChallengeInfoVO.sum_times.ToString());
            str = str.Replace("#4", ChallengeManager.Instance.playerChallengeInfoVO.rank.ToString());
            str = str.Replace("\\n", System.Environment.NewLine);
            labChallengeInfo.text = str;//显示底部文字信息
            //显示次数恢复时间
            ChallengeNumRestoreTime();
           
        }

        /// <summary>
        /// Handles server replies for this window. Only CMD59001 and CMD59004 are acted on.
        /// </summary>
        public void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CommandHotFix.CMD59001:
                    ChallengeManager.Instance.UpdateChallengeInfo(data as SCMD59001);                   
                    // last_time is treated as seconds until the next attempt restores. When it is
                    // 0 or less the timer is not started, and the countdown target keeps its
                    // previous value.
                    if (ChallengeManager.Instance.playerChallengeInfoVO.last_time > 0)
                    {
                        challengeNumTimer = System.DateTime.Now.AddSeconds(ChallengeManager.Instance.playerChallengeInfoVO.last_time);
                        TimerManager.Instance.Start(challengeNumTimeId);
                    }
                    ShowInfo();
                    break;
                case CommandHotFix.CMD59004:
                    // The start-challenge reply triggers a scene change through SceneManager.
                    SceneManager.Instance.RequestEnterScence(0, 602);                    
                    break;
                default:
                    break;            
            }
        }

        /// <summary>
        /// 演武次数恢复时间
        /// </summary>
        private void ChallengeNumRestoreTime()
        {
            string str = LanguageManager.Instance.GetValueByKey("LABEL1");
            // The countdown only applies while attempts are below the total. At full attempts only
            // left/total is shown, for example "5/5".
            if (ChallengeManager.Instance.playerChallengeInfoVO.left_times < ChallengeManager.Instance.playerChallengeInfoVO.total_times)
            {
                string time = TimerUtils.GetIntervalTime(challengeNumTimer, false, true, true);               
                // Example: left_times 2 and total_times 5 produce "2/5  (time)" in LABEL1's '#'
                // slot, with the time text formatted by TimerUtils from the target time.
                string times= ChallengeManager.Instance.playerChallengeInfoVO.left_times + "/" + ChallengeManager.Instance.playerChallengeInfoVO.total_times +"  ("+ time + ")";              
                str=str.Replace("#",times);
                labChallengeTime.text = str;
                // timeInt is the number of seconds past the restore time. Once it reaches 0 the
                // timer stops and CMD59001 is sent again, and that reply restarts the timer if
                // last_time is still positive.
                int timeInt = (int)(DateTime.Now.Subtract(challengeNumTimer).TotalSeconds);
                if (timeInt >= 0)
                {
                    if (ChallengeManager.Instance.playerChallengeInfoVO.last_time > 0) {
                        TimerManager.Instance.Stop(challengeNumTimeId);
                        SendDataToServer(CommandHotFix.CMD59001);
                    }
                }
            }
            else 
            {
                string str1 = ChallengeManager.Instance.playerChallengeInfoVO.left_times + "/" + ChallengeManager.Instance.playerChallengeInfoVO.total_times;              
                str = str.Replace("#", str1);
            }
            labChallengeTime.text = str;
        }

        private void OnShowUserInfo(GameObject button)
        {
            GameObject itemGO = button;
            // Parses the name set in ShowInfo. An object whose name is not a number would make
            // int.Parse throw here.
            int playerId = int.Parse(itemGO.name);
            GameObject obj = ShowWindow("UserInfoWindow");
            // The clicked row's player id is handed to the new UserInfoWindow through its uid
            // field.
            obj.GetComponent<UserInfoWindow>().uid = playerId;
        }

        /// <summary>
        /// 查看奖励
        /// </summary>
        /// <param name="button"></param>
        private void OnViewAward(GameObject button)
        {
            ShowWindow("ChallengeAwardWindow");
        }

        /// <summary>
        /// 规则
        /// </summary>
        /// <param name="button"></param>
        private void OnViewRule(GameObject button)
        {

        }

        /// <summary>
        /// 开始挑战
        /// </summary>
        /// <param name="button"></param>
        private void OnStart(GameObject button)
        {
            SendDataToServer(CommandHotFix.CMD59004);
        }

        public override void OnClose(GameObject button)
        {
            // The timer is stopped and the handler unsubscribed before base.OnClose, so neither
            // callback reaches this window after it closes.
            TimerManager.Instance.Stop(challengeNumTimeId);
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;

            base.OnClose(button);
        }
    }
}
