/*
 * Floating title that starts fully transparent, fades in 0.3 s after start, and shows a notice
 * marker controlled by isNotice. The setter updates the marker at once, and OnStart applies the
 * stored value again, so a value set before start still shows.
 */
using UnityEngine;

namespace BrateLix.HUD.Windows
{
    public class HomeObjectTitle : BaseWindow
    {
        public UILabel txtTitle;
        public GameObject noticeGo;
        private bool _isNotice = false;
        [HideInInspector]
        public bool isNotice
        {
            get
            {
                return this._isNotice;
            }
            set
            {
                this._isNotice = value;
                this.noticeGo.SetActive(this._isNotice);
            }
        }

        public override void OnAwake()
        {
            // A zero-length tween sets alpha to 0 immediately.
            TweenAlpha.Begin(this.gameObject, 0f, 0f);
            base.OnAwake();
        }

        public override void OnStart()
        {
            this.noticeGo.SetActive(this._isNotice);
            base.OnStart();
            base.Invoke("AlphaShow", 0.3f);
        }

        private void AlphaShow()
        {
            // Fades to full opacity over 1 s.
            TweenAlpha.Begin(this.gameObject, 1f, 1f);
        }
    }
}
