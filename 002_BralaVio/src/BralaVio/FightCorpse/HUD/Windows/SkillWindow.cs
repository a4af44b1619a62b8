/*
 * Skill window with four attack and four defence icon boxes, filled from SkillManager's skillIds
 * and bdSkillIds. Clicking a box shows the skill's current and next level details, and the upgrade
 * button sends command 15303 for the selected skill. On a 15303 reply both rows and the detail
 * panel are refreshed, and a success message and sound play. Each box is renamed to its skill id
 * so OnSelSkill can parse it back. initUI subscribes to server data and DelegateSkill changes, and
 * OnClose removes both.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BrateLix.Resources;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.HUD.ExtendNGUI;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class SkillWindow : BaseWindow
	{
		/// <summary>
		/// Fixed at four slots each; AddSkillInfo skips skill ids beyond the array length, so those
		/// skills get no box.
		/// </summary>
		private GameObject[] AcSkillArr = new GameObject[4];
		private GameObject[] DeSkillArr = new GameObject[4];
		
		private List<UITexture> skillIcons ;
		
		public UIButton btnUpgrd;
		public UILabel labName;
		public UILabel txtNowLV;
		public UILabel txtNowCD;
		public UILabel labNowDes;
		
		public UILabel txtNextLV;
		public UILabel txtNextCD;
		public UILabel labNextDes;
		public UILabel txtNeedLV;
		public UILabel txtNeedGold;
		
		//技能背景框要用到。。。
		public GameObject aSkill;
		public GameObject dSkill;
		
		/// <summary>
		/// Shared scratch list. ShowActSkill and ShowDefSkill set it right before AddSkillInfo
		/// reads it, so the two calls must stay paired.
		/// </summary>
		private List<int> skillList;
		
		private DelegateSkill delegateskill;
		
		private SkillDragDropItem dragItem; 
		
		private LevelVo levVO;
		
		private SkillVo selSkill;
		
		/// <summary>
		/// Skill id parsed from the clicked box's name; updateDetail looks the skill up by this id.
		/// </summary>
		private int curSelId;
		
		public SkillWindow() : base ()
		{
			
		}
		
		public override void OnAwake()
		{
		
			labName.text = LanguageManager.Instance.GetValueByKey("LABLE_281");
			transform.FindChild("Anchor/offset/right/labNow").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_281");
			txtNowLV.text = LanguageManager.Instance.GetValueByKey("LABLE_266");
			txtNowCD.GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_267");
			labNowDes.text = LanguageManager.Instance.GetValueByKey("LABLE_269");
			
			transform.FindChild("Anchor/offset/right/labeNxt").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_270");
			txtNextLV.text = LanguageManager.Instance.GetValueByKey("LABLE_271");
			txtNextCD.text = LanguageManager.Instance.GetValueByKey("LABLE_272");
			labNextDes.text = LanguageManager.Instance.GetValueByKey("LABLE_274");
			
			transform.FindChild("Anchor/offset/right/labNeedLV").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_275");
			transform.FindChild("Anchor/offset/right/labNeedGold").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_276");
			
			transform.FindChild("Anchor/offset/right/btnUpgrd/labeNxt").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_277");
			
			transform.FindChild("Anchor/offset/left/btnDef/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_278");
			transform.FindChild("Anchor/offset/left/btnAct/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_279");
			transform.FindChild("Anchor/offset/left/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_280");
			
			base.OnAwake();
		}
		
		public override void OnStart()
		{
			base.OnStart();
			
			initUI();
			// Called before ShowActSkill and ShowDefSkill read SkillManager's id lists.
			SkillManager.Instance.GetEquipSkill();
			
			ShowActSkill();
			ShowDefSkill();
			
			// Nothing is sent until a box has been clicked and its skill was found, because
			// selSkill stays null until then.
			btnUpgrd.gameObject.AddComponent<UIEventListener>().onClick = (obj)=>{
				//升级技能
				if (selSkill != null)
				{
					var data = new CCMD15303();
					data.id = selSkill.id;
					SendDataToServer((ushort)15303,data);
				}
			};
		}
		
		private void initUI()
		{
			skillIcons = new List<UITexture>();
			
			//加载技能icon底框
			for(int i = 0; i < 4; i++)
			{
				GameObject skillBox = ResourcesManager.Instance.InstantiateHUDObject("SkillIconBox") as GameObject;
				
				skillBox.transform.parent = aSkill.transform;
				NGUITools.SetLayer(skillBox,Configs.LayerType.LayerGUI);
				skillBox.transform.localScale = Vector3.one;
				// Labels are blanked so slots without a skill show no text.
				skillBox.transform.FindChild("labLevel").GetComponent<UILabel>().text = string.Empty;
				skillBox.transform.FindChild("labName").GetComponent<UILabel>().text = string.Empty;
				AcSkillArr[i] = skillBox;
			}
			
			for(int i = 0; i < 4; i++)
			{
				GameObject skillBox = ResourcesManager.Instance.InstantiateHUDObject("SkillIconBox") as GameObject;
				
				skillBox.transform.parent = dSkill.transform;
				NGUITools.SetLayer(skillBox,Configs.LayerType.LayerGUI);
				skillBox.transform.localScale = Vector3.one;
				skillBox.transform.FindChild("labLevel").GetComponent<UILabel>().text = string.Empty;
				skillBox.transform.FindChild("labName").GetComponent<UILabel>().text = string.Empty;
				DeSkillArr[i] = skillBox;
			}
			
			labName.text = string.Empty;
			txtNeedLV.text = string.Empty;
			txtNeedGold.text = string.Empty;
			
			delegateskill = DelegateSkill.Instance;
			delegateskill.AddChangeSkillFun(changeSkill);
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
		}
		
		void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd)
			{
				case 15303:
					ShowActSkill();
					ShowDefSkill();
					// A 15303 reply is cast to SCMD15010; any other runtime type throws an
					// InvalidCastException here.
					OnUpdateSkillBack((SCMD15010)data);
					break;
			}
		}

		//升级技能返回
		private void OnUpdateSkillBack(SCMD15010 data)
		{
			updateDetail();
			AlertMessageTip(LanguageManager.Instance.GetValueByKey("SKILL_UPDATE_SUCCESS"));
			AudioVO vo = SoundsManager.Instance.GetAudioVoById(1139);//成功
			AudioManager.Instance.PlaySound(vo,this.gameObject);
		}
		
		//进攻类技能
		private void ShowActSkill()
		{
			skillList = BrateLix.Scene.Skill.SkillManager.Instance.skillIds;
			AddSkillInfo(AcSkillArr);
		}
		
		//防御类技能
		private void ShowDefSkill()
		{
			skillList = SkillManager.Instance.bdSkillIds;
			AddSkillInfo(DeSkillArr);
		}
		
		private void AddSkillInfo(GameObject[] skillObjArr)
		{
			//设置icon
			for(int i = 0; i < skillList.Count; i++)
			{
				if (i < skillObjArr.Length)
				{
					GameObject skillObj = skillObjArr[i];
					if (skillObj != null)
					{
						// UIEventListener.Get reuses an existing listener, and onClick is assigned
						// rather than added, so repeated refreshes do not stack handlers.
						UIEventListener.Get(skillObj).onClick = OnSelSkill;
						BoxCollider box = skillObj.GetComponent<BoxCollider>();
						if (box == null) box = skillObj.AddComponent<BoxCollider>();
						box.size = new Vector2(100,100);
						// reset is false, so a refresh updates the boxes without changing the
						// current selection.
						updateMsg(skillObjArr[i],skillList[i],false);
					}
				}
			}	
		}
		
		private void OnSelSkill(GameObject go)
		{
			// This relies on updateMsg having renamed the box to a numeric skill id.
			curSelId = int.Parse(go.transform.name);
			updateDetail();
		}
		
		private void StartDrag()
		{
			if(null != dragItem)
			{
				dragItem.enabled=true;
			}
		}
		
		private void changeSkill(int skillid, Vector3 vec3)
		{
			UITexture skillIcon = null;
			for(int i = 0; i < skillIcons.Count; i++)
			{
				skillIcon = skillIcons[i];
				Vector3 vec = vec3 - skillIcon.transform.position;
				// The match tolerance is 0.2 world units on x and y. For example, a drop at (1.15,
				// 0.4) matches an icon at (1.0, 0.5).
				if(Mathf.Abs(vec.x) <= 0.2 && Mathf.Abs(vec.y) <= 0.2)
				{
					skillIcon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_skill_3");
				}
			}
		}
		
		
		
		private void updateDetail()
		{
			selSkill = SkillManager.Instance.GetPlayerSkillById(curSelId);
			// If no skill is found, the panel keeps whatever it showed before.
			if(selSkill != null)
			{
				levVO = SkillManager.Instance.GetLevelVo(selSkill,selSkill.level);
				labName.text = selSkill.name;
				txtNowLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[34a4e0]" + selSkill.level + "[-]";
				txtNowCD.text = (levVO == null) ? string.Empty : LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[34a4e0]" + levVO.cd + "[-]";
				labNowDes.text = (levVO == null) ? string.Empty : levVO.deatil;
				

				// levVO is reused for the next level, so the required level and gold below come
				// from next-level data.
				levVO = SkillManager.Instance.GetLevelVo(selSkill,selSkill.nextLevel);
				txtNextLV.text = LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_LEVEL") + "[33cc00]" + selSkill.nextLevel + "[-]";
				txtNextCD.text = (levVO == null) ? string.Empty : LanguageManager.Instance.GetValueByKey("SKILL_WINDOW_CD_TIME") + "[33cc00]" + levVO.cd + "[-]";
				labNextDes.text = (levVO == null) ? string.Empty : levVO.deatil;
				
				
				// Shows "0" when the next level has no level data.
				txtNeedLV.text = (levVO == null) ? "0":levVO.playerLevel.ToString();
				txtNeedGold.text = (levVO == null) ? "0":levVO.gold.ToString();
			}
		}
		
		
		private void updateMsg(GameObject obj, int id, bool reset)
		{
			var skillVO = SkillManager.Instance.GetPlayerSkillById(id);
			if (skillVO != null)
			{
				//一定是开启状态
				var skillIcon = obj.transform.FindChild("Icon").GetComponent<UITexture>();
				skillIcon.mainTexture = ResourcesManager.Instance.LoadSkillIcon(skillVO.icon);
				obj.transform.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + skillVO.level;
				obj.transform.FindChild("labName").GetComponent<UILabel>().text = skillVO.name;
				// The id stored as the object name is what OnSelSkill parses on click.
				obj.transform.name = id + string.Empty;
				if(reset)
				{
					curSelId = id;
					selSkill = skillVO;
					updateDetail();
				}
			}
		}
		
		public override void OnClose (GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			delegateskill.RemoveChangeFun(changeSkill);
			delegateskill = null;
			base.OnClose (button);
		}
	}
}
