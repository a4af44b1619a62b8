/*
 * Head-up name label and progress bar shown above a character. Each time the bar is shown it hides
 * itself again two seconds later, and a collect request also binds OnDoConllectDelegateEvent to
 * the current scene player's handler.
 */
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.HUD.Windows
{
    public class CharacterHeadHUD : BaseWindow
    {
        public UILabel labName;
        public UISlider sliderBar;
        public bool isShowProgressBar = false;
        public bool isCollect = false;
        public OnDoConllectDelegateEvent OnDoConllectDelegateEvent;
        public Character Owner;

        public CharacterHeadHUD()
        {

        }

        public float Progress
        {
            get { return sliderBar.value; }
            set { sliderBar.value = value; }
        }

        public override void OnStart()
        {
            base.OnStart();
            ShowProgressBar(false);
        }

        public void ShowProgressBar(bool isShow)
        {
            this.ShowProgressBar(isShow, false);
        }
        public void ShowProgressBar(bool isShow, bool isCollect)
        {
            isShowProgressBar = isShow;
            this.isCollect = isCollect;
            sliderBar.gameObject.SetActive(isShowProgressBar);
            if (this.isCollect)
            {
                // The delegate comes from the scene's player, not from Owner.
                OnDoConllectDelegateEvent = SceneManager.Instance.CurrentSence.Player.OnDoConllect;
            }
            if (isShow)
            {
                // Cancelling first restarts the two-second timer, so repeated calls keep the bar
                // visible until two seconds after the last one.
                CancelInvoke("HideProgress");
                Invoke("HideProgress", 2f);
            }
        }

        private void HideProgress()
        {
            ShowProgressBar(false);
        }
    }
}
