/*
 * Pause dialog with two buttons, and both of them resume the game first. Exit submits the fight
 * result in a challenge scene, where the scene type is 3, or otherwise returns to the home scene,
 * and then closes. Continue only closes.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ExitWindow : BaseWindow
	{
		public GameObject btnExit ;

		public GameObject btnContinue ;


		public override void Initialize ()
		{
			( base.transform.FindChild( "Anchor/btnExit/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_11" );
			( base.transform.FindChild( "Anchor/btnContinue/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_12" );
			base .Initialize ();
			btnExit.gameObject.AddComponent < UIEventListener > ( ).onClick = OnExit ;
			btnContinue.gameObject.AddComponent < UIEventListener > ( ).onClick = OnContinue ;
		}
		/// <summary>
		/// 退出
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnExit ( GameObject go )
		{
			MainManager.Instance.ResumeGame ();
			if ( SceneManager.Instance.CurSceneInfoVo.type == 3 )
			{
				// The AI is stopped before the result is submitted.
				ChallengeScene chScene = ( ChallengeScene )SceneManager.Instance.CurrentSence;
				SceneManager.Instance.CurrentSence.StoAllAI ( true ) ;
				chScene.SubmitFilghtResult ();
			}
			else
			{
				SceneManager.Instance.EnterHomeScence ();
			}
			this.Close ();
		}

		/// <summary>
		/// 继续
		/// </summary>
		/// <param name="button">Button.</param>
		private void OnContinue ( GameObject button )
		{
			MainManager.Instance.ResumeGame ();
			this.Close ();
		}
	}
}
