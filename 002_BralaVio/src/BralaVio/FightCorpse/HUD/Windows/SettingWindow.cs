/*
 * Settings panel. It localizes the captions, hides the more and exit buttons, and shows the text
 * from GiftManager.GetAbout with escaped line breaks expanded. Both sound buttons are wired to one
 * click handler that branches on the button's name. Each button's ON/OFF children are set from the
 * sound manager's StopBg or StopEffect flag, both at start and after each toggle.
 */
using SDK.Reference;
using UnityEngine;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SettingWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public UILabel labMail;
        public UIButton btnBGMusic;
        public UIButton btnMusic;

        public GameObject btnMore;
        public GameObject btnExit;

        public GameObject ZCM;
        public UILabel ZCML;

        public override void Initialize()
        {
            ((GameObject)transform.FindChild("Anchor/Label").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_13");
            ((GameObject)transform.FindChild("Anchor/Label1").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_14");
            ((GameObject)transform.FindChild("Anchor/Label2").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_15");
            btnMore.SetActive(false);
            btnExit.SetActive(false);
            base.Initialize();
            string content = GiftManager.Instance.GetAbout();
            // Each literal backslash-n pair in the text becomes Environment.NewLine, so a\nb is
            // shown on two lines.
            content = content.Replace("\\n", System.Environment.NewLine);
            labMail.text = content;
            btnBGMusic.gameObject.AddComponent<UIEventListener>().onClick = OnClickBGMusic;
            // Both buttons share one handler that tells them apart by GameObject name, so renaming
            // a button in the scene stops its toggle from working.
            btnMusic.gameObject.AddComponent<UIEventListener>().onClick = OnClickBGMusic;
            OnSetting();
        }

        private void OnClickBGMusic(GameObject button)
        {
            if (button.name == "btnBGMusic")
            {
                // The flag is read again after the call, so ON/OFF shows whatever the sound
                // manager then reports rather than the value that was requested.
                Welrinex.GameBase.SDK.SoundGlobalManager.Instance.StartUpBg(!Welrinex.GameBase.SDK.SoundManager.Instance.StopBg);
                btnBGMusic.transform.FindChild("ON").gameObject.SetActive(!Welrinex.GameBase.SDK.SoundManager.Instance.StopBg);
                btnBGMusic.transform.FindChild("OFF").gameObject.SetActive(Welrinex.GameBase.SDK.SoundManager.Instance.StopBg);
            }
            if (button.name == "btnMusic")
            {
                Welrinex.GameBase.SDK.SoundGlobalManager.Instance.StartUpEffect(!Welrinex.GameBase.SDK.SoundManager.Instance.StopEffect);
                btnMusic.transform.FindChild("ON").gameObject.SetActive(!Welrinex.GameBase.SDK.SoundManager.Instance.StopEffect);
                btnMusic.transform.FindChild("OFF").gameObject.SetActive(Welrinex.GameBase.SDK.SoundManager.Instance.StopEffect);
            }
            // The btnMore and btnExit branches also depend on those names; Initialize hides both
            // buttons and attaches no handler to them here.
            if (button.name == "btnMore")
            {
                Pay.PayManager.Instance.MoreGame();
            }
            if (button.name == "btnExit")
            {
                Pay.PayManager.Instance.OnExit();
            }
        }

        private void OnSetting()
        {
            // ZCM is hidden every time the display is refreshed.
            ZCM.SetActive(false);

            btnBGMusic.transform.FindChild("ON").gameObject.SetActive(!Welrinex.GameBase.SDK.SoundManager.Instance.StopBg);
            btnBGMusic.transform.FindChild("OFF").gameObject.SetActive(Welrinex.GameBase.SDK.SoundManager.Instance.StopBg);
            btnMusic.transform.FindChild("ON").gameObject.SetActive(!Welrinex.GameBase.SDK.SoundManager.Instance.StopEffect);
            btnMusic.transform.FindChild("OFF").gameObject.SetActive(Welrinex.GameBase.SDK.SoundManager.Instance.StopEffect);
        }
    }
}
