/*
 * Shows a skill name. 1.5 seconds after Start it fades to alpha 0.1 over 0.2 seconds, then closes.
 */
using UnityEngine;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SkillNameTips : BaseWindow
	{
		public UILabel skillTxt;
		
		private Vector3 vet3 = Vector3.zero;
		
		void Start()
		{
			vet3.y = 0.5f;
			Invoke("over", 1.5f);
		}
		
		public void SkillName(string name)
		{
			skillTxt.text = name;
		}
		
		private void over()
		{
			TweenAlpha.Begin(this.gameObject, 0.2f, 0.1f);
			Invoke("Close", 0.2f);
		}
	}
}
