/*
 * Start screen: on awake it sets the click-to-start text and plays an intro effect. On start it
 * positions labHD relative to title, shows GiftManager's version string and blanks labHD.
 */
using BrateLix.HUD.Windows;
using UnityEngine;
using SDK.Reference;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BralaVio.FightCorpse.Configs;
using BrateLix.Scene;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class StartWindow : BaseWindow
	{
		public UILabel server_title;//登录界面服务器标题显示
		public UILabel labClick;
		public UILabel labVersion;
		
		public GameObject satrtGameBtn;//开始游戏按钮
		public UILabel labHD;
		
		public GameObject title;
		
		public StartWindow() : base ()
		{ }
		
		public override void OnAwake()
		{
			base.OnAwake();
			labClick.text = LanguageManager.Instance.GetValueByKey("CLICK_START_GAME");
			AddUIEffect("uikaichang");
		}
		
		public override void OnStart ()
		{
			// labHD is placed 190 units right of title at a fixed y of -9. For example, a title at
			// (100, 50) puts labHD at (290, -9).
			var tmpPos = title.transform.localPosition;
			tmpPos.x += 190;
			tmpPos.y = -9;
			labHD.gameObject.transform.localPosition = tmpPos;
			labVersion.text = GiftManager.Instance.GetVersion();
			labHD.text = string.Empty;
			base.OnStart ();
		}
		
		public void OnPlayCallBack()
		{
		}
		
	}
}
