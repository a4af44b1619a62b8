/*
 * Floating text tip that FontTipsManager creates, fills with a message and destroys after the
 * given time.
 */
using UnityEngine;
using BrateLix.HUD;

namespace BrateLix.HUD.Windows
{
    public class FlowFontTips : BaseWindow
    {
        public UILabel labMsg;
        public UIPanel mPanel;

        public FlowFontTips()
        { }

        public override void OnStart()
        {
            base.OnStart();
            NGUITools.BringForward(this.gameObject);
        }

        public void Show(string msg, float time, float range)
        {
            labMsg.text = msg;
            Vector3 pos = this.transform.localPosition;
            // Local z -350 lies between ShowOnTop's -300 and BringToTop's -500.
            pos.z = -350f;
            this.transform.localPosition = pos;
            Invoke("OnFinished", time);
        }

        void FixedUpdate()
        {
            // Forces the panel depth back up to at least 999 on every physics step.
            if (mPanel.depth < 999)
                mPanel.depth = 999;
        }

        private void OnFinished()
        {
            BrateLix.Resources.ResourcesManager.Instance.DestoryGameObject(this.gameObject);
        }
    }
}
