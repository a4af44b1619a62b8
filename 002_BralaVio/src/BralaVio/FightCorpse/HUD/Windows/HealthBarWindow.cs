/*
 * Shows the owner character's health as an "hp/maxHp" label and a foreground bar whose width
 * scales with hp, refreshed every frame after Initialize has found both children.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class HealthBarWindow : BaseWindow
	{
		public Character owner;
		public GameObject foreground;
		public GameObject lbGameObject;

		public override void Initialize()
		{
			foreground = transform.FindChild("Panel/HealthBar/Foreground").gameObject;
			lbGameObject = transform.FindChild("Panel/HealthBar/Label").gameObject;
		}
		
		
		public void Update(){
			if(owner != null){
				
				// 190 is the bar's full width: hp 50 of maxHp 200 gives 47.5, truncated to 47.
				float percent = 190f * ( (float)owner.DataVo.hp / (float)owner.DataVo.maxHp ) ;
				
				lbGameObject.GetComponent<UILabel>().text = owner.DataVo.hp.ToString() + "/" + owner.DataVo.maxHp.ToString();
				foreground.GetComponent<UISprite>().width =  (int)percent;
			}
		}
		
	}
	
}
