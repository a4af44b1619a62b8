/*
 * Modal tip window that closes itself three seconds after it starts.
 */
using UnityEngine;

namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 提示信息弹出窗口
    /// </summary>
    public class TipWin : BaseWindow
    {

        public UILabel Messsage;

        public TipWin()
        {
            isModle = true;
        }

        public override void OnStart()
        {
            base.OnStart();
            Invoke("Close", 3);
        }
    }
}
