/*
 * Shows the main player's name, ID, level, experience bar and a multi-line attribute list, and
 * closes when the empty screen area is clicked. OnAwake fills the static captions with localized
 * text. OnStart subscribes ReFreshData to the role manager's update event and then calls it once,
 * so the window is filled immediately and again whenever the main role changes. ShowData rebuilds
 * the attribute text in one shared StringBuilder through the append/appendAddtion pairs. Each pair
 * writes one line: the base value, then a bonus only when it is positive. OnClose removes the
 * subscription added in OnStart.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;

/**
 * 玩家角色属性显示
 * */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class PlayerInfoWindow : BrateLix.HUD.Windows.BaseWindow
    {
		// 玩家名称文本框
		public UILabel labName;

		// 玩家ID文本框
		public UILabel labID;

		// 玩家等级文本框
		public UILabel labLevel;

		// VIP等级文本框
		public UILabel labVip;
		
        // 属性文本框
        public UILabel labMsg;

		// 经验值
		public UISlider expro;
		
		//经验条显示
		public UILabel txtProg;

		// 点击屏幕空方关闭窗口
		public Transform clickBG;

        public override void OnAwake()
        {
			// Static captions are set by child path before base.OnAwake runs, so a renamed child
			// in the prefab makes FindChild return null here.
			base.transform.FindChild("Anchor_TOP/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_282");
			base.transform.FindChild("Anchor_TOP/msgBox/txtMgs").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_283");
			base.transform.FindChild("Anchor_TOP/msgBox/expPro/labShuLianDu").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_284");
			
			
			base.transform.FindChild("Anchor_TOP/msgBox/labName").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_285");
			base.transform.FindChild("Anchor_TOP/msgBox/labLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_286");
			base.transform.FindChild("Anchor_TOP/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_287");
			
			
            base.OnAwake();
        }

        private void ShowData(PlayerBaseVo userInfo)
        {
			// The name and level labels get a localized prefix followed by the raw value, while
			// the ID prefix is a literal.
			labName.text = LanguageManager.Instance.GetValueByKey("LABEL19") + userInfo.name;
            labID.text = "ID："+userInfo.id;
            labLevel.text = LanguageManager.Instance.GetValueByKey("LABEL20") + userInfo.level;
            labVip.text = string.Empty;
			
			//玩家属性显示
			expro.value = (float)userInfo.exp/(float)userInfo.maxExp;
			txtProg.text = userInfo.exp + "/" + userInfo.maxExp;
			
            // 拼接文本内容
			builder.Remove(0, builder.Length);
            append(LanguageManager.Instance.GetValueByKey("LABEL21"), userInfo.attack);
            appendAddtion(userInfo.attributeVo.attack);
            // Only HP subtracts the bonus from the total before printing it, so the line reads
            // base plus bonus: hp 1200 with a bonus of 200 shows "1000 (+200)". The other
            // attributes print the stored value as it is.
            append(LanguageManager.Instance.GetValueByKey("LABEL22"), userInfo.hp-userInfo.attributeVo.hp);
            appendAddtion(userInfo.attributeVo.hp);
            append(LanguageManager.Instance.GetValueByKey("LABEL23"), userInfo.def);
            appendAddtion(userInfo.attributeVo.def);
            append(LanguageManager.Instance.GetValueByKey("LABEL24"), userInfo.hit);
            appendAddtion(userInfo.attributeVo.hit);
            append(LanguageManager.Instance.GetValueByKey("LABEL25"), userInfo.dodge);
            appendAddtion(userInfo.attributeVo.dodge);
            append(LanguageManager.Instance.GetValueByKey("LABEL26"), userInfo.crit);
            appendAddtion(userInfo.attributeVo.crit);
            append(LanguageManager.Instance.GetValueByKey("LABEL27"), userInfo.ten);
            appendAddtion(userInfo.attributeVo.ten);
            append(LanguageManager.Instance.GetValueByKey("LABEL28"), userInfo.penetration);
            appendAddtion(userInfo.attributeVo.penetration);
            append(LanguageManager.Instance.GetValueByKey("LABEL29"), userInfo.ant_penetration);
            appendAddtion(userInfo.attributeVo.ant_penetration);
            append(LanguageManager.Instance.GetValueByKey("LABEL30"), userInfo.bullet_num);
            appendAddtion(userInfo.attributeVo.bullet_num);
            // The declared type of each field decides which overload runs: int fields print as
            // plain numbers, and float fields are scaled to percentages.
            append(LanguageManager.Instance.GetValueByKey("LABEL32"), userInfo.crit_hurt);
            appendAddtion(userInfo.attributeVo.crit_hurt);
            append(LanguageManager.Instance.GetValueByKey("LABEL33"), userInfo.exp_get);
            appendAddtion(userInfo.attributeVo.exp_get);
            append(LanguageManager.Instance.GetValueByKey("LABEL34"), userInfo.euip_drop);
            appendAddtion(userInfo.attributeVo.euip_drop);
            append(LanguageManager.Instance.GetValueByKey("LABEL35"), userInfo.glod_get);
            appendAddtion(userInfo.attributeVo.glod_get);
            append(LanguageManager.Instance.GetValueByKey("LABEL40"), userInfo.tjbq_anti);
            appendAddtion(userInfo.attributeVo.tjbq_anti);
            append(LanguageManager.Instance.GetValueByKey("LABEL41"), userInfo.wxcfq_anti);
            appendAddtion(userInfo.attributeVo.wxcfq_anti);
            append(LanguageManager.Instance.GetValueByKey("LABEL42"), userInfo.sdq_anti);
            appendAddtion(userInfo.attributeVo.sdq_anti);
            append(LanguageManager.Instance.GetValueByKey("LABEL43"), userInfo.jjbq_anti);
            appendAddtion(userInfo.attributeVo.jjbq_anti);
            append(LanguageManager.Instance.GetValueByKey("LABEL44"), userInfo.cfq_anti);
            appendAddtion(userInfo.attributeVo.cfq_anti);
            append(LanguageManager.Instance.GetValueByKey("LABEL45"), userInfo.qjq_anti);
            appendAddtion(userInfo.attributeVo.qjq_anti);

            labMsg.text = builder.ToString();
        }

        /// <summary>
        /// Shared scratch buffer for ShowData. It is cleared at the start of every call.
        /// </summary>
        StringBuilder builder = new StringBuilder();

        /// <summary>
        /// When true, OnStart stretches the click-to-close background collider to the screen size.
        /// </summary>
        public bool isTip = true;

        public override void OnStart()
        {
			// The subscription must be removed again in OnClose. Otherwise the role manager keeps
			// calling ReFreshData on this window after it closes.
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += ReFreshData;

            ReFreshData();
            base.OnStart();

            if (isTip)
            {
				// 窗口背景设为屏幕大小，点空白关闭时的范围
                float tipWidth, tipHeight;
                Resolution resolution = Screen.currentResolution;
                tipWidth = resolution.width;
                tipHeight = Screen.currentResolution.height;
                // The collider's size is set in pixels from the current screen resolution with
                // zero depth, so clicks anywhere on that area reach clickBG.
                clickBG.GetComponent<BoxCollider>().size = new Vector3(tipWidth, tipHeight, 0f);
            }
        }
		
		/// <summary>
		/// Runs every frame. If anything moves this object off the GUI layer, it puts the object
		/// and all its children back on it.
		/// </summary>
		void Update() {
			if(gameObject.layer != LayerType.LayerGUI) {
        		NGUITools.SetLayer(gameObject, LayerType.LayerGUI);
		        NGUITools.SetChildLayer(transform, LayerType.LayerGUI);
			}
		}

        void ReFreshData()
        {
			ShowData(RoleManager.Instance.roleBaseInfo);
        }

        /// <summary>
        /// Writes "name : value" with no line break. The matching appendAddtion call ends the line.
        /// </summary>
        private void append(string name, int num)
        {
            builder.Append(name);
            builder.Append(" : ");
            builder.Append(num);
        }

        private void append(string name, float num)
        {
            builder.Append(name);
            builder.Append(" : ");
            // Fractions become percentages: 0.15 is written as 100 * 0.15 followed by "%".
            builder.Append(100 * num + "%");
        }

        private void appendAddtion(int num)
        {
            // Zero or negative bonuses are left out, but the newline is always written so each
            // attribute keeps its own line.
            if (num > 0)
            {
                // The bonus is wrapped in an NGUI color tag, and "[-]" restores the previous color
                // afterwards.
                builder.Append(" [66ff00](+");
                builder.Append(num);
                builder.Append(" )[-]");
            }
            builder.Append("\n");
        }

        private void appendAddtion(float num)
        {
            if (num > 0)
            {
                builder.Append(" [66ff00](+");
                // The float bonus is scaled by 100 just like the base value, so 0.05 is shown as
                // "(+5%)".
                builder.Append(100 * num);
                builder.Append("%)[-]");
            }
            builder.Append("\n");
        }
        public override void OnClose(GameObject button)
        {
			// Undoes the subscription from OnStart before the base class closes the window.
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= ReFreshData;
            base.OnClose(button);
        }
    }
}
