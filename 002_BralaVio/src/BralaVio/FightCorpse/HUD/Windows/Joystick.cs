/*
 * Battle HUD window that builds skill buttons from the player's equipped skills, moves the
 * floating movement joystick to wherever the player touches, and passes skill use and clip reset
 * on to delegates set by its owner. Initialize hides every skill button, then activates one per
 * equipped skill id in list order and attaches a SkillButton that carries the id and level. Start
 * records where the joystick base rests so every release can put it back. HideCD and ShowSkillCD
 * act through the SkillButton components added in Initialize.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class Joystick : BaseWindow
    {
        public GameObject joystickLeft;
        public JoystickThumb joystickMove;
        public JoystickThumb joystickAttack;
        public UIButton[] btnSkills;
        public UIButton btnReset;
        public UISlider proUnLockHug;
        public UILabel lblBulletNum;
        public GameObject moveAera;

        public DoAttackActionDelegateEvent DoAttackActionDelegateEvent;
        public ButtonPressDelegateEvent DoJinZhanAction;
        public DelegateEvent ResetClipDelegateEvent;
        bool mPressed = false;
        bool locked = false;
        public List<int> skill;
        Vector3 rootScale;
        Vector3 oldJoystickLeftPos;

        public override void Initialize()
        {
            base.Initialize();

            // All buttons are hidden first, so slots beyond the number of equipped skills stay
            // hidden.
            for (int i = 0; i < btnSkills.Length; i++)
            {
                btnSkills[i].gameObject.SetActive(false);
            }
            SkillManager.Instance.GetEquipSkill();
            skill = SkillManager.Instance.skillIds;
            SkillVo skillVo = null;
            // Button i is used for skill i, so the skill list must not be longer than btnSkills.
            for (int i = 0; i < skill.Count; i++)
            {
                // The looked-up skill is used without a null check, so every id in skillIds must
                // resolve to a player skill.
                skillVo = SkillManager.Instance.GetPlayerSkillById(skill[i]);
                btnSkills[i].gameObject.SetActive(true);
                SkillButton btn = btnSkills[i].gameObject.AddComponent<SkillButton>();
                btn.SkillId = skillVo.skill_id;
                btn.level = skillVo.level;
                btn.skillLevelVo = SkillManager.Instance.GetLevelVo(skillVo.skill_id, skillVo.level);
                // Every skill button calls OnUserSkill, which hands the SkillButton itself to the
                // delegate so the receiver can read its SkillId and level.
                btn.onClick = this.OnUserSkill;
                btnSkills[i].transform.FindChild("icon").GetComponent<UITexture>().mainTexture = BrateLix.Resources.ResourcesManager.Instance.LoadSkillIcon(skillVo.icon);
            }
            FightCalculate.Start();
            moveAera.AddComponent<UIEventListener>().onPress = OnPressHandler;
            this.btnReset.gameObject.AddComponent<UIEventListener>().onClick = OnResetClip;
        }

        public void Start()
        {
            // HidenJoystickLeft uses this saved position, so it has to be captured before the
            // first hide.
            this.oldJoystickLeftPos = this.joystickLeft.transform.position;
            this.HidenJoystickLeft();

            // The guided-step check only runs while the current step is below the first-task step.
            if (NewStepManager.Instance.CurStep < NewStepManager.NEWSTEP_FIRST_TASK)
            {
                NewStepManager.Instance.CheckNewStep();
            }
        }

        /// <summary>
        /// 隐藏所有技能的CD时间
        /// </summary>
        public void HideCD()
        {
            SkillButton skillBtn = null;
            foreach (UIButton btnSkill in btnSkills)
            {
                skillBtn = btnSkill.gameObject.GetComponent<SkillButton>();
                if (skillBtn != null)
                {
                    skillBtn.HideCD();
                }
            }
        }

        /// <summary>
        /// 显示指定技能的CD时间
        /// </summary>
        public void ShowSkillCD(int skillId)
        {
            SkillButton skillBtn = null;
            foreach (UIButton btnSkill in btnSkills)
            {
                skillBtn = btnSkill.gameObject.GetComponent<SkillButton>();
                // Matches on SkillId, so every button holding that id shows its cooldown.
                if (skillBtn != null && skillBtn.SkillId == skillId)
                {
                    skillBtn.ShowCD();
                }
            }
        }

        /// <summary>
        /// 更新弹夹信息
        /// </summary>
        /// <param name="text">例如:1/20</param>
        public void UpdateBulletInfo(string text)
        {
            this.lblBulletNum.text = text;
        }

        /// <summary>
        /// 当角色使用技能时响应
        /// </summary>
        private void OnUserSkill(SkillButton btn)
        {
            if (this.DoAttackActionDelegateEvent != null)
            {
                this.DoAttackActionDelegateEvent(btn);
            }
        }

        /// <summary>
        /// 隐藏摇杆
        /// </summary>
        private void HidenJoystickLeft()
        {
            // The thumb is released first so its colour and offset reset, then the base returns to
            // its saved resting spot.
            this.joystickMove.OnPress(false);
            this.joystickLeft.transform.position = this.oldJoystickLeftPos;
        }

        /// <summary>
        /// 摇站点击区域处理
        /// </summary>
        private void OnPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                // Converts the current touch's screen position into the UI world point at the ray
                // origin, with z forced to 0 to stay in the UI plane.
                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.GetTouch(UICamera.currentTouchID).pos);
                Vector3 point = ray.GetPoint(0);
                point.z = 0;
                joystickLeft.transform.position = point;
                // Base and thumb fade in over 0.3 s.
                TweenAlpha.Begin(joystickLeft, 0.3f, 1);
                TweenAlpha.Begin(joystickMove.gameObject, 0.3f, 1);
                // The thumb is re-centred before OnPress(true) because OnPress stores the current
                // localPosition as the joystick centre.
                joystickMove.transform.localPosition = Vector3.zero;
                joystickMove.OnPress(true);
            }
            else
            {
                HidenJoystickLeft();
            }
        }

        /// <summary>
        /// 重置弹夹
        /// </summary>
        private void OnResetClip(GameObject go)
        {
            if (this.ResetClipDelegateEvent != null)
            {
                this.ResetClipDelegateEvent();
            }
        }
    }
}
