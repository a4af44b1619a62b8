/*
 * A skill button that passes press state and clicks to its listeners and shows a cooldown sprite.
 * ShowCD fills the sprite to 1, Update drains it over skillLevelVo.cd seconds, and clicks are
 * ignored while any fill remains.
 */
using UnityEngine;
using BrateLix.Scene.VO.Skill;
namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SkillButton : MonoBehaviour
	{
		public bool mPressed;
		
		public int level = 1;

		public ButtonPressDelegateEvent OnPressDelegateEvent;

		public ACTION_TYPE type;
		
		public int SkillId;
		
		private UISprite cdSprite;
		
		private float cdSpeed;
		
		public SkillClickDelegate onClick;
		
		public LevelVo skillLevelVo;
		
		void Awake()
		{
			this.gameObject.AddComponent<UIEventListener>().onClick = OnBtnClick;
			this.cdSprite = transform.FindChild("cd").GetComponent<UISprite>();
		}
		
		void OnPress (bool pressed)
		{
			// A press only counts while the component is enabled and its object is active;
			// otherwise listeners receive false.
			if (enabled && gameObject.activeInHierarchy)
			{
				mPressed = pressed;
			}
			else
			{
				mPressed = false;
			}
			
			if (OnPressDelegateEvent != null)
			{
				OnPressDelegateEvent(mPressed);
			}
		}
		
		void OnBtnClick(GameObject btn)
		{
			if (cdSprite.fillAmount > 0) return;
			
			if (onClick != null)
			{
				onClick(this);
			}
		}
		
		public delegate void SkillClickDelegate(SkillButton btn);
		
		public void ShowCD()
		{
			// The drain rate is per second. For example, a cd of 4 gives 0.25, so the fill goes
			// from 1 to 0 in 4 seconds. skillLevelVo must be set before this is called.
			cdSpeed = 1f/skillLevelVo.cd;
			cdSprite.fillAmount = 1;
		}
		
		public void HideCD()
		{
			if (cdSprite != null)
			{
				cdSprite.fillAmount = 0;
			}
		}
		
		void Update()
		{
			if (cdSprite.fillAmount > 0)
			{
				cdSprite.fillAmount -= Time.deltaTime * cdSpeed;
			}
		}
	}
}
