/*
 * Shows floating text by opening a new FlowFontTips window in the current scene for every message;
 * tips and tipsCls keep only the most recent one.
 */
using UnityEngine;
using BrateLix.HUD;

namespace BrateLix.HUD.Windows
{

    /// <summary>
    /// 飘字
    /// </summary>
    public class FontTipsManager
    {
        private GameObject tips;
        private FlowFontTips tipsCls;

        private static readonly FontTipsManager _instance = new FontTipsManager();

        public static FontTipsManager Instance
        {
            get
            {
                return FontTipsManager._instance;
            }
        }
        public void ShowTip(string msg)
        {
            // Defaults to a two-second lifetime and a range of 50.
            this.ShowTip(msg, 2f, 50f);
        }

        public void ShowTip(string msg, float time, float range)
        {
            tips = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("FlowFontTips", WindowShowType.SHOW);
            tipsCls = tips.GetComponent<FlowFontTips>();
            tipsCls.Show(msg, time, range);
        }

    }
}
