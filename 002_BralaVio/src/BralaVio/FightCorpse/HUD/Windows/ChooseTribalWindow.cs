/*
 * Shows three tribal choice buttons; clicking any of them only closes the window and records no
 * choice.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChooseTribalWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public Transform btn1;
        public Transform btn2;
        public Transform btn3;

        public override void Initialize()
        {
            btn1.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
            btn2.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
            btn3.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
        }

        /// <summary>
        /// Shared by all three buttons; the clicked object is not read.
        /// </summary>
        void OnButtonClick(GameObject button)
        {
            this.Close();
        }
    }
}
