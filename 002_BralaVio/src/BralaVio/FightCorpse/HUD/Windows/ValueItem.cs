/*
 * Animates a number change. ValueChangeEffct sets a pop label to "+n" or "n", fades it in and
 * slides it while enlarging the value label. ValueChangeEffectEnd, scheduled 0.3 s later, shrinks
 * the value back and fades the pop out.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using UnityEngine;

    public class ValueItem : MonoBehaviour
    {
        public UISprite icon;
        public UILabel labValue;
        public UILabel labPop;
        public UIButton btnAdd;

        private void Awake()
        {
            this.labValue.text = "0";
            this.labPop.text = "0";
        }

        public void ValueChangeEffct(int value)
        {
            // Cancelling the pending end call lets a quick second change restart the effect
            // instead of being cut short by the first call's timer.
            base.CancelInvoke("ValueChangeEffectEnd");
            Vector3 localPosition = this.labPop.transform.localPosition;
            localPosition.y = this.labValue.transform.localPosition.y;
            this.labPop.transform.localPosition = localPosition;
            TweenScale.Begin(this.labValue.gameObject, 0.2f, (Vector3) (Vector3.one * 1.8f));
            TweenAlpha.Begin(this.labPop.gameObject, 0.2f, 1f);
            // localPosition is a struct copy, so changing y only sets the tween target: the pop
            // label starts level with the value and slides to y -22.
            localPosition.y = -22f;
            // A positive value shows "+5" in green; zero or a negative value shows "0" or "-3" in
            // yellow.
            if (value > 0)
            {
                this.labPop.text = "+" + value;
                this.labPop.color = Color.green;
            }
            else
            {
                this.labPop.text = value.ToString();
                this.labPop.color = Color.yellow;
            }
            TweenPosition.Begin(this.labPop.gameObject, 0.2f, localPosition);
            base.Invoke("ValueChangeEffectEnd", 0.3f);
        }

        private void ValueChangeEffectEnd()
        {
            TweenScale.Begin(this.labValue.gameObject, 0.2f, (Vector3) Vector3.one);
            TweenAlpha.Begin(this.labPop.gameObject, 1f, 0f);
        }
    }
}
