/*
 * Modal quantity dialog for an item: ShowData sets the default to 1 and shows the allowed range 1
 * to the item's num, and OK checks the entry, passes the number to OnOKEvent and closes. ShowData
 * must run before OK, since OnOK reads equipVO.num.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;

namespace BrateLix.HUD.Windows
{
    public class InPutNumWin : BaseWindow
    {
        /// <summary>
        /// Declared with new, so it hides the base member of the same name; only code that refers
        /// to this dialog as InPutNumWin reaches this field.
        /// </summary>
        public new SelNumDelegateEvent OnOKEvent;
        public UILabel Messsage;
        public GameObject OKBtn;
        public GameObject CancleBtn;
        private AlertMessageType _type;
        public UIInput txtNum;
        public UILabel labLimit;
        EquipVO equipVO;

        public InPutNumWin()
        {
            this.isModle = true;
        }

        public override void Initialize()
        {
            // Button and message texts are filled from localised keys.
            transform.FindChild("Anchor/CancleBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_88");
            transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_89");
            transform.FindChild("Anchor/OkBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_90");

            this.CancleBtn.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            this.OKBtn.gameObject.AddComponent<UIEventListener>().onClick = this.OnOK;
        }

        public void ShowData(EquipVO item)
        {
            this.equipVO = item;
            txtNum.value = "1";
            labLimit.text = "1-" + equipVO.num;
        }

        public void OnOK(GameObject button)
        {
            int num;
            // With num 5: "abc" or "0" is rejected as invalid, "7" is rejected with # replaced by
            // 5, and " 3 " is trimmed and accepted.
            if (int.TryParse(txtNum.value.Trim(), out num) == false || num < 1)
            {
                base.AlertMessageTip(LanguageManager.Instance.GetValueByKey("ILLGAL_INPUT"));
                return;
            }
            if (num > equipVO.num)
            {
                string tipTXT = LanguageManager.Instance.GetValueByKey("SALE_MAX_NUM");
                tipTXT = tipTXT.Replace("#", equipVO.num.ToString());
                base.AlertMessageTip(tipTXT);
                return;
            }
            if (this.OnOKEvent != null)
            {
                this.OnOKEvent(num);
            }
            this.Close();
        }
    }
}
