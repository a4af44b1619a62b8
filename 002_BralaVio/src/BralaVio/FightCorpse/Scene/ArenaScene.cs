/*
 * Runs a one-against-one arena fight. The opponent from ArenaManager is spawned as an AI-driven
 * character that fights the local player, and it is held locked until the arena panel's start
 * callback. The match ends on the first death or on timeout; either ending sends the arena id and
 * result, encrypted, with command 49004. The reply updates the role's rank, score and honour in
 * memory and in local storage, and shows the result panel.
 */
using UnityEngine;
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Net.Command;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Arena;
using BrateLix.Local;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.Scene
{
	public class ArenaScene : NGameSence
	{
		private BaseAIController playerAIController;
		ArenaPanelWindow arenaPanelWindow;
		OtherPlayerCharacter otherPlayer;
		bool isDeath = false;
		public override void OnSceneLoaded ()
		{
			// The level is set before base.OnSceneLoaded runs. The sound below uses
			// arenaPanelWindow, so that window must already be set, which happens in InitInfo.
			SceneManager.Instance.CurFubenLevel = 1;
			base.OnSceneLoaded ();

			AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (_curMapVO.bgSound), arenaPanelWindow.gameObject);
			
			ArenaManager.Instance.isBack = true;
			FightCalculate.isPvP = true;

			StoAllAI (false);
		}
		#region implemented abstract members of NGameSence
		
		public override void InitInfo ()
		{
			mControlPanelWindow.gameObject.SetActive (false);
			Vector3 arenaPos = VectorUtils.String2Vet3 (_curArea.playerPos);
			// The opponent's x and y are overwritten with fixed values before it is added. The
			// lookup below then needs OnAddPlayer to have stored it in _playerDic under its id.
			ArenaManager.Instance.OtherPlayerBaseVO.x = 34;
			ArenaManager.Instance.OtherPlayerBaseVO.y = 48;
			OnAddPlayer (ArenaManager.Instance.OtherPlayerBaseVO);
			
			otherPlayer = (OtherPlayerCharacter)_playerDic [ArenaManager.Instance.OtherPlayerBaseVO.id];
			// The opponent targets the Player and Robot layers by OR-ing their bits; layers 8 and
			// 9 would give 256 | 512 = 768. The opponent itself is put on the Monster layer and
			// tag.
			otherPlayer.EnmenyLayer = (1 << LayerMask.NameToLayer ("Player") | 1 << LayerMask.NameToLayer ("Robot"));
			otherPlayer.EnmenyTag = "Player";
			NGUITools.SetLayer (otherPlayer.gameObject, LayerMask.NameToLayer ("Monster"));
			otherPlayer.gameObject.tag = "Monster";
			
			playerAIController = otherPlayer.AddState<BaseAIController> ();
			otherPlayer.playerAIController = playerAIController;
			playerAIController.isMonster = false;
			playerAIController.moveSpeed = otherPlayer.moveSpeed;
			playerAIController.attackDistance = ArenaManager.Instance.OtherPlayerBaseVO.att_distan;
			playerAIController.attackSpeed = ArenaManager.Instance.OtherPlayerBaseVO.weapon_speed;
			playerAIController.EnmenyLayer = otherPlayer.EnmenyLayer;
			playerAIController.EnmenyTag = otherPlayer.EnmenyTag;
			// Lock keeps the AI idle until OnArenaStart unlocks it once the panel signals the
			// start.
			playerAIController.Lock ();
			otherPlayer.transform.LookAt (arenaPos);	
			
			MainManager.Instance.OnFixedUpdateDelegateEvent += ShowArrow;
			FightCalculate.Reset ();
			arenaPanelWindow = ShowWindow ("ArenaPanelWindow").GetComponent<ArenaPanelWindow> ();
			arenaPanelWindow.playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
			arenaPanelWindow.otherPlayerInfoBar.playerVo = ArenaManager.Instance.OtherPlayerBaseVO;
			arenaPanelWindow.OnArenaStart = OnArenaStart;
			// The joystick is hidden at once here and fades back in over 0.2 s when the arena
			// starts.
			TweenAlpha.Begin(mJoystick.gameObject,0,0);
			Player.transform.localRotation=Quaternion.Euler(0,45,0);
		}
		void OnArenaStart ()
		{
			TweenAlpha.Begin(mJoystick.gameObject,0.2f,1f);
			playerAIController.UnLock ();
		}
		public override void OnPlayerDeath (int id)
		{
			// Only the first death counts. The result is 2 when the dead id is the local role and
			// 1 otherwise; then the timer stops and the result is sent.
			if (isDeath)
				return;
			isDeath = true;
			if (id == RoleManager.Instance.roleBaseInfo.id) {
				ArenaManager.Instance.arena_result = 2;
			} else {				
				ArenaManager.Instance.arena_result = 1;
			}
			arenaPanelWindow.StopArenaTimer ();
			submitArenaResult ();
		}

		public void OnTimeOut ()
		{
			// A timeout disables the controls, auto-fight and the opponent's attacks, then submits
			// whatever arena_result currently holds.
			mControlPanelWindow.gameObject.SetActive (false);
			SetAutoFlight (false);
			otherPlayer.StopAttack ();
			playerAIController.Lock ();
			arenaPanelWindow.StopArenaTimer ();
			submitArenaResult ();
		}
		
		void submitArenaResult ()
		{
			
			CCMD49004 cmd = new CCMD49004 ();
			// For arena id 12 and result 1, the plain text is "12|1" before BaseModle.Encrypt.
			string val = ArenaManager.Instance.arena_Id + "|" + ArenaManager.Instance.arena_result;
			val = BaseModle.Encrypt (val);
			cmd.result = val;
			SendDataToServer (49004, cmd);
		}
		#endregion
		
		#region OnReceiveServerData
		
		public override void OnReceiveServerData (int cmd, BrateLix.Net.Command.BaseCommand data)
		{
			base.OnReceiveServerData (cmd, data);
			switch (cmd) {
			
			case 49004:
				
				SCMD49004 vo = (SCMD49004)data;
				// The new rank, score and honour go both into roleBaseInfo and, as strings, into
				// LocalManager; then main-role listeners are notified if any are subscribed.
				OnServerCallBack (vo);
				RoleManager.Instance.roleBaseInfo.arena_rank = vo.arena_rank;
				RoleManager.Instance.roleBaseInfo.arena_score = vo.arena_score;
				RoleManager.Instance.roleBaseInfo.honour = vo.honour;
				LocalManager.Instance.UpdatePlayer ("arena_rank", vo.arena_rank.ToString ());
				LocalManager.Instance.UpdatePlayer ("arena_score", vo.arena_score.ToString ());
				LocalManager.Instance.UpdatePlayer ("honour", vo.honour.ToString ());
				if (RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent != null) {
					RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent ();
				}
				break;
			}
		}
		
		#endregion
		private void OnServerCallBack (SCMD49004 data)
		{
			arenaPanelWindow.ShowResultData (data.result, data.getScore, data.getHonour, data.getScore1, data.getHonour1);
		}
	}
}
