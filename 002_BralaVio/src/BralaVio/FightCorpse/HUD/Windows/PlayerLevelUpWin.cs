/*
 * Level-up popup that shows the old and new level and the energy stored for each level in
 * EquipManager's level table. Initialize localizes the captions, creates a UI effect and plays a
 * sound. The caller then passes both levels to ShowData, which also asks OpenFunctionManager to
 * check for newly unlocked functions. OnStart triggers the new-step check. The effect created in
 * Initialize is activated in OnShowAnimationEnd, so Initialize must have run before the show
 * animation ends.
 */
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 玩家升级窗口
    /// </summary>
    public class PlayerLevelUpWin : BaseWindow
    {
        /// <summary>
        /// 原等级显示文本框
        /// </summary>
        public UILabel labOldLevel;

        /// <summary>
        /// 新等级显示文本框
        /// </summary>
        public UILabel labNewLevel;

        /// <summary>
        /// 原血量显示文本框
        /// </summary>
        public UILabel labOldEneger;

        /// <summary>
        /// 新血量显示文本框
        /// </summary>
        public UILabel labNewEneger;

        /// <summary>
        /// 提示文本框
        /// </summary>
        public UILabel labMsg;

        public override void Initialize()
        {
			transform.FindChild("Anchor/title").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_224");

			transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_225");
			
			transform.FindChild("Anchor/msg/labMsg").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_226");
			
            base.Initialize();
            // The effect is kept in a field because OnShowAnimationEnd activates it later. Its
            // position is set 40 units below the window anchor.
            jinxiangzi = AddUIEffect("uishengji2");
            jinxiangzi.transform.localPosition = new Vector3(0, -40f, 0);
          
            // Plays sound entry 1162 from the sounds table, attached to this window's object.
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1162), gameObject);
        }

        public override void OnStart()
        {
            base.OnStart();
            NewStepManager.Instance.CheckNewStep();
        }
        GameObject jinxiangzi;


        /// <summary>
        /// 数据显示
        /// </summary>
        /// <param name="OldLevel">原等级</param>
        /// <param name="NewLevel">新等级</param>
        /// <param name="Msg">提示内容</param>
        public void ShowData(int OldLevel, int NewLevel,string Msg)
        {
            // Both levels are looked up in EquipManager's level table. Only their energy values
            // are used below.
            PlayerLevelVO oldLevel = EquipManager.Instance.GetPlayerLevelVO(OldLevel);
            PlayerLevelVO newLevel = EquipManager.Instance.GetPlayerLevelVO(NewLevel);
            labOldLevel.text = "Lv." + OldLevel;
            labNewLevel.text = "Lv." + NewLevel;

            // The same localized prefix goes in front of the old and the new energy so the two can
            // be compared side by side.
            labOldEneger.text = LanguageManager.Instance.GetValueByKey("LEVELUP_WINDOW_ENERGY") + oldLevel.energy;
            labNewEneger.text = LanguageManager.Instance.GetValueByKey("LEVELUP_WINDOW_ENERGY") + newLevel.energy;
            labMsg.text = string.Empty;

            // Runs after the labels are filled, on every ShowData call.
            OpenFunctionManager.Instance.CheckNewFunctionOpen();
        }
        
        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            // The effect becomes visible only once the window's show animation has finished.
            jinxiangzi.SetActive(true);
        }
        
    }
}
