/*
 * A network-failure dialog: Initialize fills its labels with localized text and hooks only the OK
 * button, after which base initialization runs. OK sets isOK, asks NetManager to resend its
 * pending data, then closes the window. OnClose calls NetManager.setBeginSending only when isOK is
 * still false, so a close that follows OK does not also trigger that call.
 */
using UnityEngine;
using BrateLix.Net;

using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public	class NetErrorWindow:BaseWindow
    {

        public	UILabel		labMesssage;
        public	GameObject	btnOK;
        public  GameObject  btnCancel;
        /// <summary>
        /// Set to true only in OnOK; OnClose reads it to tell a close after OK from any other
        /// close.
        /// </summary>
        public  bool        isOK;

        public override void Initialize()
        {
            transform.FindChild("Anchor/CancleBtn/Background/label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_6");
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text               = LanguageManager.Instance.GetValueByKey("LABLE_7");
            transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text              = LanguageManager.Instance.GetValueByKey("LABLE_8");
            transform.FindChild("Anchor/btnCancel/Label").GetComponent<UILabel>().text          = LanguageManager.Instance.GetValueByKey("LABLE_145");
            transform.FindChild("Anchor/Label").GetComponent<UILabel>().text                    = LanguageManager.Instance.GetValueByKey("LABLE_9");

            // The message body is fixed to the connection-failed text, whatever error led to the
            // dialog.
            labMesssage.text = LanguageManager.Instance.GetValueByKey("NET_CONNECT_FUAILED");
            btnOK.gameObject.AddComponent<UIEventListener>().onClick = OnOK;
     
            base.Initialize();
        }

        public override void OnStart()
        {
            base.OnStart();
            ShowOnTop();
        }

	    public void OnOK(UnityEngine.GameObject button)
	    {
            isOK = true;
            // RePostData runs before Close, so isOK is already true by the time any OnClose
            // triggered by Close checks it.
            NetManager.Instance.RePostData();
            Close();
            
	    }

        public override void OnClose(UnityEngine.GameObject button)
        {
            // When the dialog is closed without OK, sending is resumed through setBeginSending
            // instead of reposting.
            if(!isOK)
                NetManager.Instance.setBeginSending();
            base.OnClose(button);
               

        }

    }
    
}
