/*
 * Shows the result of a challenge run: waves completed, score and gold. ShowData fills the labels
 * from localized templates, hides the window and reactivates it after delayShowTime seconds.
 * Closing cancels any pending reveal, closes the window and returns the player to the home scene.
 */
using Welrinex.GameBase.SDK;
using UnityEngine;
using System;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Scene.Challenge;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 玩家打完所有波数后显示结算
    /// 这时需要弹出结算界面 2016/2/1修改为演武结果界面
    /// </summary>
    public class ChallengeResultWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public UILabel labScore;
        public UILabel labLun;
        public UILabel labGold;

        public override void OnAwake()
        {
            // The static captions are localized once on awake, before the base window setup.
            transform.FindChild("Anchor/labScore").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_227");
            transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_229");
            transform.FindChild("Anchor/labLun").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_231");
            transform.FindChild("Anchor/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_232");
            base.OnAwake();
        }

        public void ShowData(int wave,int score,int glod,int delayShowTime)
        {
            string str = LanguageManager.Instance.GetValueByKey("CHALLENG_RESULT_LUN");
            // The templates mark the number's slot with '#'.
            labLun.text = str.Replace("#", wave.ToString());//演武完成轮数
            str = LanguageManager.Instance.GetValueByKey("CHALLENG_RESULT_SCORE");
            labScore.text = str.Replace("#", score.ToString());//获得积分
            labGold.text = glod.ToString();//获得仙缘
            // The window is hidden right after its labels are filled, so it appears only when the
            // delayed ShowResultWind runs. The int delay is passed to Invoke as seconds.
            gameObject.SetActive(false);
            Invoke("ShowResultWind", delayShowTime);
        }


        private void ShowResultWind()
        {
            gameObject.SetActive(true);
        }

        public override void OnClose(GameObject button)
        {
            // Cancelling first keeps a pending reveal from reactivating the window after it has
            // closed.
            CancelInvoke("ShowResultWind");
            base.OnClose(button);
            SceneManager.Instance.EnterHomeScence();
        }      
    }
}
