/*
 * Modal confirmation window that HUDManager.AlertMessageBox fills in: it localizes its labels at
 * awake, lays out one or two buttons from its Type, and closes itself after either button is
 * clicked, running the stored OK delegate first when OK was pressed.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 提示信息弹出窗口
    /// </summary>
    public class AlertWin : BaseWindow
    {
        private AlertMessageType _type;
        public DelegateEvent OnOKEvent;
        public UILabel Messsage;
        public GameObject OKBtn;
        public GameObject CancleBtn;
        public AlertWin()
        {
            // Setting isModle here makes BaseWindow.OnAwake add the screen-sized input collider
            // and the background mask.
            isModle = true;
        }

        public override void Initialize()
        {
            transform.FindChild("Anchor/CancleBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_145");
            transform.FindChild("Anchor/OkBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_146");
            transform.FindChild("Anchor/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_147");
            CancleBtn.gameObject.AddComponent<UIEventListener>().onClick = OnCancle;
            OKBtn.gameObject.AddComponent<UIEventListener>().onClick = OnOK;
            // This placeholder text remains only when the caller passes an empty message, because
            // HUDManager overwrites it otherwise.
            Messsage.text = LanguageManager.Instance.GetValueByKey("LOADING");
            OKBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BTNOK");
            CancleBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BTNCANCEL");
        }

        public override void OnStart()
        {
            base.OnStart();
            ShowOnTop();
            // The new-step check runs only once the tutorial step is past the equipment-decompose
            // step constant.
            if (NewStepManager.Instance.CurStep > NewStepManager.NEWSTEP_DECOMPOSE_EQUIP)
                NewStepManager.Instance.CheckNewStep();
        }
        public AlertMessageType Type
        {
            get { return _type; }
            // OK hides Cancel and centres OK at (0, -95); OKAndCancel places the two buttons at x
            // -100 and 100 on the same row and shows both; any other value leaves the buttons as
            // they were.
            set
            {
                _type = value;
                if (_type == AlertMessageType.OK)
                {
                    OKBtn.SetActive(true);
                    CancleBtn.SetActive(false);
                    OKBtn.transform.localPosition = new Vector3(0f, -95f, 0f);
                }
                else if (_type == AlertMessageType.OKAndCancel)
                {
                    OKBtn.transform.localPosition = new Vector3(-100f, -95f, 0f);
                    CancleBtn.transform.localPosition = new Vector3(100f, -95f, 0f);
                    OKBtn.SetActive(true);
                    CancleBtn.SetActive(true);
                }
            }
        }

        public void OnOK(GameObject button)
        {
            if (OnOKEvent != null)
                OnOKEvent();
            Close();
        }

        public void OnCancle(GameObject button)
        {
            DropBoxDelegate.Instance.Run();
            Close();
        }
    }
}
