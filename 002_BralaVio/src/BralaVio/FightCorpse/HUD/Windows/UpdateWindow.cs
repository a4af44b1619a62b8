/*
 * Holds a progress bar and a message label for the update screen; callers push status text through
 * LoadingSenceDelegateEvent.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using UnityEngine;
    using BrateLix.HUD.Windows;

    public class UpdateWindow : BaseWindow
    {
        public UISlider ProgressBar;
        public UILabel labMessage;

        public void LoadingSenceDelegateEvent(string txtMessage)
        {
            this.labMessage.text = txtMessage;
        }

        public void OnUpdateFail()
        {
        }
    }
}
