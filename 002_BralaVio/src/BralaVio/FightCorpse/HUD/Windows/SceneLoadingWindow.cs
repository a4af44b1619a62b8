/*
 * Shows scene-loading progress. On wake it subscribes to the scene manager's loading event, and
 * each report writes the message and moves the progress slider. Closing the window unsubscribes,
 * so the handler is attached only while the window is open.
 */
using System;
using UnityEngine;
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.Pay;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SceneLoadingWindow : BaseWindow
    {
		public UISlider ProgressBar;
		public UILabel labMessage;
		public UITexture textRandom;
		public UILabel labHD;
		public Transform LoadingIcon;
        public override void OnAwake()
		{
			// sharedMaterial is the material every renderer using it shares, so this render queue
			// applies to all of them, not only to the loading icon.
			LoadingIcon.renderer.sharedMaterial.renderQueue = 5000;
            base.OnAwake();
            // Removing the handler before adding it keeps a single registration if OnAwake runs
            // more than once.
            SceneManager.Instance.OnLoadingSenceDelegateEvent -= LoadingSenceDelegateEvent;
            SceneManager.Instance.OnLoadingSenceDelegateEvent += LoadingSenceDelegateEvent;
			labHD.text = string.Empty;
        }

		private void LoadingSenceDelegateEvent(string txtMessage,int percent)
        {
            if (labMessage == null || labMessage.transform==null)
            {
                return;
            }
            // Only a positive percent updates the bar: 45 gives "message(45%)" and a slider value
            // of 0.45. Zero or below shows only the bare message and leaves the bar where it was.
            if (percent > 0)
            {
                labMessage.text = txtMessage + "(" + percent + "%)"; 
                ProgressBar.value = percent / 100f;
            }
            else
            {
                labMessage.text = txtMessage; 
            }
        }

        public override void OnClose(GameObject button)
        {
            SceneManager.Instance.OnLoadingSenceDelegateEvent -= LoadingSenceDelegateEvent;
            base.OnClose(button);
        }



        private void LoadRandBG()
        {
            string txtBG = "0" + UnityEngine.Random.Range(1, 6);
            textRandom.mainTexture = ResourcesManager.Instance.LoadTexture("LoadingBG/" + txtBG);
              
        }

       

           
       
    }
}
