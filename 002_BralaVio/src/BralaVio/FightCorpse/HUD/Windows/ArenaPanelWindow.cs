/*
 * Drives the arena HUD. On start it computes the match end time, shows the remaining time and runs
 * a timer-driven countdown that animates 3, 2, 1, READY and GO. It then starts the match clock and
 * raises OnArenaStart. The match clock refreshes the remaining-time label on each tick, and once
 * the end time is reached it tells the current ArenaScene that time is up. ShowResultData fills a
 * hidden result window, reveals it with a win or loss sound two seconds later and returns to the
 * home scene when that window closes.
 */
using Welrinex.GameBase.SDK;
using System;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.Arena;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ArenaPanelWindow : BaseWindow
	{
		public UILabel labTimer;
		public UILabel labArenaTime;
		public DateTime fightTime;
		public int fightTimeId;
		public int beginTimerId;
		public PlayerInfoBar playerInfoBar;
		public PlayerInfoBar otherPlayerInfoBar;
		[HideInInspector]
		public DelegateEvent OnArenaStart;
		private ArenaResultWindow arenaResultWindow;
		/// <summary>
		/// Countdown step: steps 1 to 3 show 4 minus the step (3, 2, 1), step 4 shows READY and
		/// step 5 shows GO. The next tick ends the countdown and resets the step to 1.
		/// </summary>
		private int timerIndex = 1;
		private bool isWin;
		public override void Initialize ()
		{
			base.Initialize ();
			this.labTimer.text = string.Empty;
		}

		public override void OnStart ()
		{
			base.OnStart ();
			// Match length is given in minutes; a fightTime of 3 puts the end 180 seconds from
			// now.
			this.fightTime = System.DateTime.Now.AddSeconds ((double)(ArenaManager.Instance.fightTime * 60));
			// The timer is registered here, but only the end of the countdown in ArenaBeginTime
			// starts it by its id.
			this.fightTimeId = TimerManager.Instance.Add (new TimerEvent (this.ArenaTimer), 1, false);
			this.labArenaTime.text = TimerUtils.GetIntervalTime (this.fightTime, false, true, true);
			this.beginTimerId = TimerManager.Instance.Add (new TimerEvent (this.ArenaBeginTime), 1);
		}

		public void ArenaBeginTime ()
		{
			// Timers can fire after the window's object is destroyed; Unity's null comparison on
			// the destroyed transform makes the callback return early in that case.
			if (this.transform == null) {
				return;
			}
			if (this.timerIndex == 1) {
				AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1142), this.gameObject);
			}
			if (this.timerIndex < 4) {
				int num = 4 - this.timerIndex;
				this.labTimer.text = num.ToString ();
				this.labTimer.transform.localScale = UnityEngine.Vector3.zero;
				TweenScale.Begin (this.labTimer.gameObject, 0.5f, UnityEngine.Vector3.one);
				this.timerIndex++;
			} else if (this.timerIndex == 4) {
				this.labTimer.text = "READY";
				this.labTimer.transform.localScale = UnityEngine.Vector3.zero;
				TweenScale.Begin (this.labTimer.gameObject, 0.5f, UnityEngine.Vector3.one);
				this.timerIndex++;
			} else if (this.timerIndex == 5) {
				this.labTimer.text = "GO";
				this.labTimer.transform.localScale = UnityEngine.Vector3.zero;
				TweenScale.Begin (this.labTimer.gameObject, 0.5f, UnityEngine.Vector3.one);
				this.timerIndex++;
			} else {
				this.timerIndex = 1;
				this.labTimer.gameObject.SetActive (false);
				TimerManager.Instance.Stop (this.beginTimerId);
				TimerManager.Instance.Start (this.fightTimeId);
				if (this.OnArenaStart != null) {
					this.OnArenaStart ();
				}
			}
		}

		public void ArenaTimer ()
		{
			if (this.transform == null) {
				return;
			}
			if ((int)System.DateTime.Now.Subtract (this.fightTime).TotalSeconds >= 0) {
				this.labArenaTime.text = "00:00";
				// The cast requires the current scene to be an ArenaScene; any other scene type
				// throws InvalidCastException.
				ArenaScene arenaScene = (ArenaScene)SceneManager.Instance.CurrentSence;
				arenaScene.OnTimeOut ();
				return;
			}
			this.labArenaTime.text = TimerUtils.GetIntervalTime (this.fightTime, false, true, true);
		}

		public void StopArenaTimer ()
		{
			TimerManager.Instance.Stop (this.fightTimeId);
		}

		public void ShowResultData (int result, int score, int honour, int score1, int honour1)
		{
			this.arenaResultWindow = this.ShowWindow ("ArenaResultWindow").GetComponent<ArenaResultWindow> ();
			this.arenaResultWindow.gameObject.SetActive (false);
			this.arenaResultWindow.ShowData (result, score, honour, score1, honour1);
			this.arenaResultWindow.OnCloseEvent = new DelegateEvent (this.ArenaResultWindowClose);
			// Invoke looks up ShowResultWind by its name string, so renaming that method silently
			// stops the reveal without a compile error.
			base.Invoke ("ShowResultWind", 2f);
			this.isWin = (result == 1);
		}

		private void ShowResultWind ()
		{
			this.arenaResultWindow.gameObject.SetActive (true);
			if (this.isWin) {
				AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1116), this.arenaResultWindow.gameObject);
			} else {
				AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (1117), this.arenaResultWindow.gameObject);
			}
		}

		private void ArenaResultWindowClose ()
		{
			SceneManager.Instance.EnterHomeScence ();
		}
	}
}
