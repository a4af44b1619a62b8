/*
 * Fills the arena result screen with the local player's and the opponent's portrait, level, name,
 * score and honour, and shows either the win title or the loss title.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ArenaResultWindow : BaseWindow
	{
		public UISprite spIcon1;
		public UILabel labLeve1;
		public UILabel labName1;
		public UILabel labScore1;
		public UILabel labHonour1;
		public UISprite spIcon2;
		public UILabel labLeve2;
		public UILabel labName2;
		public UILabel labScore2;
		public UILabel labHonour2;
		public UnityEngine.GameObject labTitle1;
		public UnityEngine.GameObject labTitle2;
		public UnityEngine.Transform bgTr;
		public UILabel labBack;
		public override void OnAwake ()
		{
			// Localizes the OK button caption through a child found by path. The path must match
			// the window hierarchy, or FindChild returns null and the GetComponent call throws.
			string valueByKey = LanguageManager.Instance.GetValueByKey("LABLE_33");
			this.transform.FindChild("Anchor/btnOK/Label").GetComponent<UILabel>().text = valueByKey;
			base.OnAwake ();
		}

		/// <summary>
		/// A result of 1 counts as a win, and any other value shows the loss title. Column 1 always
		/// shows the local role with score and honour, and column 2 shows the opponent with score1
		/// and honour1, whichever side won.
		/// </summary>
		public void ShowData (int result, int score, int honour, int score1, int honour1)
		{
			this.labBack.text = LanguageManager.Instance.GetValueByKey ("BTNBACK");
			// Sex 1 selects arenaface01 and any other value selects arenaface02; the opponent's
			// portrait follows the same rule.
			if (RoleManager.Instance.roleBaseInfo.sex == 1) {
				this.spIcon1.spriteName = "arenaface01";
			} else {
				this.spIcon1.spriteName = "arenaface02";
			}
			this.labLeve1.text = "Lv." + RoleManager.Instance.roleBaseInfo.level;
			this.labName1.text = RoleManager.Instance.roleBaseInfo.name;
			if (ArenaManager.Instance.OtherPlayerBaseVO.sex == 1) {
				this.spIcon2.spriteName = "arenaface01";
			} else {
				this.spIcon2.spriteName = "arenaface02";
			}
			this.labLeve2.text = "Lv." + ArenaManager.Instance.OtherPlayerBaseVO.level;
			this.labName2.text = ArenaManager.Instance.OtherPlayerBaseVO.name;
			string valueByKey = LanguageManager.Instance.GetValueByKey ("ARENA_RESULT_JIFEN");
			string valueByKey2 = LanguageManager.Instance.GetValueByKey ("ARENA_RESULT_YONGYU");
			if (result == 1) {
				this.labTitle1.gameObject.SetActive (true);
				this.labTitle2.gameObject.SetActive (false);
				// Every '#' in the localized template is replaced by the number, so with score 25
				// each '#' becomes 25.
				this.labScore1.text = valueByKey.Replace ("#", score.ToString ());
				this.labHonour1.text = valueByKey2.Replace ("#", honour.ToString ());
				this.labScore2.text = valueByKey.Replace ("#", score1.ToString ());
				this.labHonour2.text = valueByKey2.Replace ("#", honour1.ToString ());
				// The sound plays only while the window is visible. ArenaPanelWindow deactivates
				// the window before calling ShowData, so in that flow the sound comes from its
				// delayed reveal instead.
				if (this.gameObject.activeInHierarchy) {
					AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1116), this.gameObject);
				}
			} else {
				this.labTitle1.gameObject.SetActive (false);
				this.labTitle2.gameObject.SetActive (true);
				this.labScore1.text = valueByKey.Replace ("#", score.ToString ());
				this.labHonour1.text = valueByKey2.Replace ("#", honour.ToString ());
				this.labScore2.text = valueByKey.Replace ("#", score1.ToString ());
				this.labHonour2.text = valueByKey2.Replace ("#", honour1.ToString ());
				if (this.gameObject.activeInHierarchy) {
					AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1117), this.gameObject);
				}
			}
		}

		public override void OnStart ()
		{
			base.OnStart ();
		}
	}
}
