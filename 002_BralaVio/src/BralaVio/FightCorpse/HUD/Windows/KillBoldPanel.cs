/*
 * Combat overlay that flashes a blood-screen sprite chosen by a ratio of two counts, and shows a
 * kill-count banner with a timer bar that shrinks for a configured time. Each Show call first
 * stops the pending hide and tween, so repeated calls restart the effect instead of overlapping.
 * The hides are scheduled with Invoke and cancelled by name.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Global;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class KillBoldPanel : BaseWindow
    {
        public UISprite sprBlod;
        public UILabel labKill;
        public UISprite sprtime;
        public GameObject killBox;
        private Vector3 timescare;
        private float time;

        private void Awake()
        {
            this.sprBlod.gameObject.SetActive(false);
            this.killBox.SetActive(false);
            // The target scale is the bar's original scale with x at zero, so ScaleTo shrinks the
            // bar horizontally to nothing.
            this.timescare = this.sprtime.transform.localScale;
            this.timescare.x = 0;
            // Banner duration is read from the coefficient table under the key killTime.
            this.time = Coefficient.Instance.GetCfct("killTime");
        }

        public void ShowBlod(int num,int total)
        {
            this.StopBlod();

            // Thresholds are 70% and 30% of total, truncated: with total 100, num 80 gives 01, num
            // 50 gives 02, num 30 gives 03.
            if ((int)(total*0.7f) < num)
            {
                this.sprBlod.spriteName = "bloodscreen01";
            }
            else if ((int)(total * 0.7f) >= num && num > (int)(total * 0.3f))
            {
                this.sprBlod.spriteName = "bloodscreen02";
            }
            else
            {
                this.sprBlod.spriteName = "bloodscreen03";
            }
            this.sprBlod.gameObject.SetActive(true);
            // The fade and the hide both take 2 s, so the sprite is hidden just as it becomes
            // invisible.
            TweenAlpha.Begin(this.sprBlod.gameObject, 2, 0);
            this.Invoke("HideBlod",2);
        }

        public void ShowKill(int num)
        {
            this.StopSkill();
            // The bar is reset to full (unit) scale before it starts shrinking again.
            this.sprtime.transform.localScale = Vector3.one;
            this.labKill.text = BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("maxkill").Replace("%num%",num.ToString());
            this.killBox.SetActive(true);
            this.Invoke("HideSkill",this.time);
            iTween.ScaleTo(this.sprtime.gameObject,this.timescare,this.time);
        }

        private void HideBlod()
        {
            this.StopBlod();
            this.sprBlod.gameObject.SetActive(false);
        }

        private void HideSkill()
        {
            this.StopSkill();
            this.killBox.SetActive(false);
        }

        private void StopBlod()
        {
            // Alpha is reset to 1 so the next flash starts opaque even if the last fade was cut
            // short.
            this.sprBlod.alpha = 1;
            this.CancelInvoke("HideBlod");
        }

        private void StopSkill()
        {
            iTween.Stop(this.sprtime.gameObject);
            this.CancelInvoke("HideSkill");
        }
    }
}
