namespace BralaVio.FightCorpse.Scene.Effect {

	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Turns a group of child particle systems on and off as one effect. Awake collects them; Play
	/// activates the object and plays each one, optionally after moving and turning it; Stop
	/// deactivates the object and stops and clears them. Stop(life) schedules that stop after life
	/// seconds.
	/// </summary>
	public class BasicEffect : MonoBehaviour {
		//播放停止。。
		private List<ParticleSystem> list;

		public BasicEffect () : base () {}

		void Awake () {
			OnAwake();
		}

		public virtual void OnAwake(){
			list = new List<ParticleSystem>();
			int len = transform.childCount;
			Transform trans = null;
			ParticleSystem particle = null;
			// Only direct children are scanned; particles on deeper descendants are not
			// controlled.
			for(int i=0;i<len;i++){
				trans = transform.GetChild(i);
				if(trans!=null){
					particle = trans.gameObject.particleSystem;
					if(particle!=null){
						list.Add(particle);
					}
				}
			}
		}

		public void Play(){
			parPlay();
		}

		public void Play(Vector3 worldPos,Vector3 front){
			transform.position = worldPos;
			// A zero front vector keeps the current rotation.
			if(front!=Vector3.zero){
				transform.LookAt(worldPos+front);
			}
			parPlay();
		}

		public virtual void Stop(){
			gameObject.SetActive(false);
			if(list==null) return;
			foreach (ParticleSystem par in list) {
				if(par!=null){
					par.Stop();
					par.Clear();
				}
			}
		}

		public void Stop(float life){
			// Calls OnBecameInvisible by name after life seconds, which runs Stop.
			Invoke("OnBecameInvisible",life);
		}

		protected virtual void parPlay(){
			gameObject.SetActive(true);
			if(list==null) return;
			foreach (ParticleSystem par in list) {
				if(par!=null){
					par.Play();
				}
			}
		}

		/// <summary>
		/// Unity also sends this message when a renderer on the object stops being visible to every
		/// camera, so the effect stops then too.
		/// </summary>
		private void OnBecameInvisible(){
			Stop();
		}
	}
}
