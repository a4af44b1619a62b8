/*
 * Shows a message banner that slides in from off-screen left, stays centred, then slides out to
 * the right and hides itself. SetMessage restarts the sequence; MoveIn, MoveOut and SetDisable
 * each queue the next step with Invoke, and OnClose cancels any pending step.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class EnterAreaWin : BaseWindow
    {
        /// <summary>
        /// 消息显示面板
        /// </summary>
        public UILabel labMessage;

        public EnterAreaWin():base()
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            NGUITools.BringForward(gameObject);
        }

        public void SetMessage(String msg)
        {
            SetMessage(msg, 0);
        }

        public void SetMessage(String msg, float delay)
        {
            // Cancelling the queued steps first lets a new message restart the sequence instead of
            // an older MoveOut or SetDisable cutting it short.
            CancelInvoke("SetDisable");
            CancelInvoke("MoveIn");
            CancelInvoke("MoveOut");
            gameObject.SetActive(true);
            transform.localPosition = new Vector3(-2 * Screen.width, 0, 0);
            labMessage.text = msg;
            Invoke("MoveIn", delay);
           

        }

        private void MoveIn()
        {
            TweenPosition.Begin(gameObject, 0.3f, Vector3.zero);
            Invoke("MoveOut", 1.3f);
        }

        private void MoveOut()
        {
            TweenPosition.Begin(gameObject, 0.3f, new Vector3(2 * Screen.width, 0, 0));
            Invoke("SetDisable", 1.3f);
        }

        private void SetDisable()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Cancels the queued steps so none of them runs after the window is closed.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            CancelInvoke("SetDisable");
            CancelInvoke("MoveIn");
            CancelInvoke("MoveOut");
            base.OnClose(button);
        }
    }
}
