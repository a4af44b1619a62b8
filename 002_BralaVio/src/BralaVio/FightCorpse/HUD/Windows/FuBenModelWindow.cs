/*
 * Popup for picking a dungeon difficulty, with one button for each of the three modes. SetData
 * unlocks the first openLevel buttons, disables and recolours the rest, and puts a check mark on
 * the current choice. Clicking an unlocked button reports its 1-based position through
 * OnSelFuBenModel and closes the window. OnStart sizes a full-screen background collider, so
 * clicking outside the buttons also closes it.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
   /// <summary>
    /// 副本选择模式界面
   /// </summary>
    public class FuBenModelWindow : BaseWindow
    {
        public UILabel labMesssage;
        public UIButton[] modelList;
        [HideInInspector]
        public SelFuBenModelDelegateEvent OnSelFuBenModel;
        /// <summary>
        /// The current choice is 1-based, matching the value OnSelFuBenModel reports.
        /// </summary>
        private int curSel;
        public override void Initialize()
        {
            labMesssage.text = LanguageManager.Instance.GetValueByKey("LABEL52");
            base.Initialize();
        }
        public override void OnStart()
        {
            Transform clickbg = base.transform.FindChild("clickbg");
            float screenWidth;
            float screenHeight;
            Resolution resolution = UnityEngine.Screen.currentResolution;
            screenWidth = resolution.width;
            screenHeight = UnityEngine.Screen.currentResolution.height;
            // The collider is sized to the display resolution so it covers the whole screen behind
            // the buttons. Any click that reaches it closes the window.
            clickbg.GetComponent<BoxCollider>().size = new Vector3(screenWidth, screenHeight, 0);
            clickbg.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            base.OnStart();
            ShowOnTop();
        }
        public void SetData(int openLevel, int sel)
        {
            curSel = sel;
            UIButton button;
            // openLevel 1, 2 or 3 unlocks that many buttons from the left. Any other value changes
            // no button, and only the check marks below are updated.
            if (openLevel == 1)
            {
                // 女神
                button = modelList[0];
                // Only unlocked buttons get a listener; locked buttons have none, so clicking them
                // does nothing.
                button.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");

                button = modelList[1];
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                button.transform.GetComponent<UIButton>().enabled = false;
                button.enabled = false;
                // The locked label is wrapped in an NGUI colour tag, [898989] … [-], so only that
                // text is recoloured.
                button.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL17") + "[-]";

                button = modelList[2];
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                button.transform.GetComponent<UIButton>().enabled = false;
                button.enabled = false;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL18") + "[-]";
            }
            else if (openLevel == 2)
            {
                // 女神,女王
                button = modelList[0];
                button.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");
                button = modelList[1];
                button.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL17");
                button = modelList[2];
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "wtsmb03_dis";
                button.transform.GetComponent<UIButton>().enabled = false;
                button.enabled = false;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = "[898989]" + LanguageManager.Instance.GetValueByKey("LABEL18") + "[-]";
            }
            else if (openLevel == 3)
            {
                // 女神,女王，帝王
                button = modelList[0];
                button.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL16");
                button = modelList[1];
                button.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL17");
                button = modelList[2];
                button.gameObject.AddComponent<UIEventListener>().onClick = OnSelectModle;
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL18");
            }

            // The check mark follows the 1-based curSel: with sel = 2, only modelList[1] is
            // checked. With sel = 0, no button is checked.
            for (int i = 0; i < modelList.Length; i++)
            {
                button = modelList[i];
                if (curSel == i + 1)
                {
                    button.transform.FindChild("check").gameObject.SetActive(true);
                }
                else
                {
                    button.transform.FindChild("check").gameObject.SetActive(false);
                }
            }
        }
        void OnSelectModle(GameObject button)
        {
            // The clicked button's position in modelList becomes the model number: index 0 gives
            // 1, index 2 gives 3.
            for (int i = 0; i < modelList.Length; i++)
            {
                if (modelList[i].gameObject == button)
                {
                    if (OnSelFuBenModel != null)
                    {
                        OnSelFuBenModel(i + 1);
                    }
                }
            }
            // The window closes after any handled click, whether or not a listener is set.
            Close();
        }
    }
}
