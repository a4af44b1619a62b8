/*
 * Shows a player's name, avatar and health. OnStart sets the name and loads the avatar resource
 * named "avatar" plus the sex value, once and only when playerVo is set. FixedUpdate refreshes the
 * bar and the text every physics step.
 */
using UnityEngine;
using	BrateLix.Scene.Characters;

using BrateLix.Scene.VO.Player;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class PlayerInfoBar : GameBehaviour
	{
		public UISlider  	HPBar;
		public UILabel		labHp;
		public UILabel		labName;
		public UITexture	tetAvatar;


		public PlayerBaseVo playerVo;


		 
		public override	void	OnStart()
		{
            base.OnStart();

			if(this.playerVo != null)
			{
				this.labName.text   = playerVo.name;
                this.tetAvatar.mainTexture = ResourcesManager.Instance.LoadPlayerAvatar("avatar" + this.playerVo.sex);
			}
		}
		

		
		
		public  void 	FixedUpdate()
		{
            if (this.playerVo != null)
            {
                // Both values are cast to float before dividing; for hp 30 and maxHp 120 the bar
                // gets 0.25 and the text reads "30 /120".
                this.HPBar.value = (float)playerVo.hp / (float)playerVo.maxHp;
                this.labHp.text = playerVo.hp.ToString() + " /" + playerVo.maxHp.ToString();
            }
            
		}
	}
}
