/*
 * Shows a skill's name with its level in NGUI colour markup, plus the description for that level,
 * or empty text when no level data exists.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SkillInfoTip : BaseWindow
	{
		public UILabel labName;
		public UILabel labIntro;
		
		public void SetData(SkillVo skillVo)
		{
			labName.text = skillVo.name + " [ffffac]Lv" + skillVo.level + "[-]";
			var levelVo = SkillManager.Instance.GetLevelVo(skillVo,skillVo.level);
			labIntro.text = levelVo == null ? string.Empty : levelVo.deatil;
		}
	}
}
