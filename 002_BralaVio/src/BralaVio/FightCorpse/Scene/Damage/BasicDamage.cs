/*
 * A Character that plays clip1 to clip5 once each, in order, as a counter rises. Four seconds
 * after Start, the counter grows by 20 every second and Play picks a clip from it.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Damage{
	public class BasicDamage:Character{
		
		protected List<string> amtList;
		protected const int TOTAL_HP=100;
		protected int total;
		protected int now=0;
		protected int last=-1;
		protected int limit;
		protected Animation _animation;
		private int nowHP=0;
		public BasicDamage():base(){}
		
		public override void Start()
		{
			base.Start();
			
			_animation=animation;
			_animation.wrapMode=WrapMode.Once;
			SetAnimation();
			Invoke("start",4);
		}
		public virtual void Play(int hp){
			// With limit 20, hp 20 gives clip1 and hp 100 gives clip5. hp 120 gives index 5, which
			// is out of range and is ignored. Indices at or below last are also skipped, so clips
			// only move forward.
			now=(hp/limit)-1;
			if(now>last && now<total){
				last=now;
				_animation.Play(amtList[last]);
			}
		}
		
		private void start(){
			nowHP+=20;
			Play(nowHP);
			Invoke("start",1);
		}
		
		protected virtual void SetAnimation(){
			amtList=new List<string>();
			for(int i=1;i<6;i++){
				amtList.Add("clip"+i);
			}
			total=amtList.Count;
			// Integer division: 100 / 5 clips = 20 hp per clip.
			limit=TOTAL_HP/total;
		}
	}
}
