/*
 * Builds a weapon screen where the player picks one of their weapons, views its level, stats and
 * skills, and fits or removes parts in the weapon's holes. OnStart fills a scrollable weapon list;
 * picking an entry opens the equipment info panel, and returning from it calls OnSelectItem, which
 * redraws everything through ShowWeapon. Clicking a hole either lists fitting parts from the
 * backpack or opens a tip for the part already in it. The tip's callbacks fill one shared 15301
 * request, which is sent straight away or after a confirm dialog. The server's 15301 reply redraws
 * the weapon and hides the part list.
 */
using BrateLix.HUD.Windows;
namespace BralaVio.FightCorpse.HUD.Windows
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using BralaVio.FightCorpse.Audio;
	using BralaVio.FightCorpse.Common;
	using BralaVio.FightCorpse.HUD.DelegateClass;
	using BralaVio.FightCorpse.Scene.NewStep;
	using BralaVio.FightCorpse.Utils;
	using BralaVio.FightCorpse.VO.Equip;
	using BralaVio.FightCorpse.VO.Goods;
	using BrateLix.Net;
	using BrateLix.Net.Command;
	using BrateLix.Resources;
	using BrateLix.Scene.BackPack;
	using BrateLix.Scene.Skill;
	using BrateLix.Scene.VO.BackPack;
	using BrateLix.Scene.VO.Skill;
	
	/// <summary>
	/// Subscribes to NetManager in OnAwake and unsubscribes in OnClose, so both must run as a pair
	/// for each window instance.
	/// </summary>
	public class WeaponWindow : BaseWindow
	{
		public GameObject WeaponPartPanle;
		public GameObject partsList;
		public GameObject property;
		public GameObject SelectPanle;
		public UIButton btnSelWeapon;
		public Transform topInfo;

		public GoodsListView goodsListView;

		public UILabel labGold;

		public UILabel labCash;
		
		public UILabel lab_level;

		public UILabel labExp;
		
		public UILabel lab_name;
		
		public UILabel lab_status;
		
		public UIScrollView scroll;
		
		public UILabel labMsg;
		
		public UITable table;
		
		public GameObject joinObj;
		
		public GameObject weaponBox;
		
		public GameObject Weaponbg;
		
		public UIScrollView WeaponScroll;
		
		public UITable ListContent;
		
		/// <summary>
		/// Weapons built by ShowWeaponList, searched by GetWeaponById with the id read back from a
		/// list entry's labID label.
		/// </summary>
		private List<EquipVO> goodsList = new List<EquipVO>();
		public UISprite[] starArr;
		
		public GameObject[] HolesArr;
		
		public UILabel[] proArr;
		
		public UISlider proExp;
		
		public UIButton[] skillArr;
		
		private SkillInfoTip skillInfoTip;
		
		/// <summary>
		/// Candidate parts built by LoadPartList or OnReplacePart and drawn by ShowList.
		/// </summary>
		private List<WeaponItemVO> list;
		
		/// <summary>
		/// Part entries from the last ShowList call, destroyed and rebuilt on each redraw.
		/// </summary>
		private List<GameObject> items;
		
		private WeaponShow weaponShowBox;
		
		/// <summary>
		/// The weapon on display; set by updateItem for an equipped weapon, by OnSelGoods and by
		/// ShowWeapon, and read by every hole and part handler.
		/// </summary>
		private EquipVO weaponVo;
		
		/// <summary>
		/// Index of the first open hole with no part, or -1 when there is none; recomputed on each
		/// ShowWeapon.
		/// </summary>
		private int emptyHoleIndex;
		
		/// <summary>
		/// Count of holes that are neither star-locked nor level-locked, recomputed on each
		/// ShowWeapon.
		/// </summary>
		private int openHoleNum;
		
		public EquipInfoPanel equipInfoPanel;

		private UISprite selectItem;
		
		/// <summary>
		/// Hole index taken from the clicked hole's name; OnPartEquip uses it as hole_num, so a
		/// hole must be clicked before a part is fitted.
		/// </summary>
		private int curSelHoleIndex = -1;
		
		/// <summary>
		/// One request object reused for fit and unload; DoPartAction sends whatever fields were
		/// last written, so the confirm callback sends the values set just before the dialog
		/// opened.
		/// </summary>
		private CCMD15301 cCMD15301 = new CCMD15301();
		
		// Use this for initialization
		public override void OnAwake()
		{
			// WeaponPartPanle/Parts/PartsList/bg/Label
			this.transform.FindChild("WeaponPartPanle/Parts/PartsList/bg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_103");
			this.transform.FindChild("WeaponPartPanle/Parts/PartsList/labMsg").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_104");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_1/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_105");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_1/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_106");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_2/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_107");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_2/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_108");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_3/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_109");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_3/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_110");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_4/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_111");
			this.transform.FindChild("WeaponPartPanle/Weapon/Holes/item_4/add/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_112");
			this.transform.FindChild("WeaponPartPanle/Weapon/bottom/skill/Sprite/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_113");
			this.transform.FindChild("WeaponPartPanle/Weapon/bottom/btnSelWeapon/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_114");
			this.transform.FindChild("SelectPanle/offset/goodsList/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_115");
			this.transform.FindChild("EquipInfoPanel/offset/labPrice").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_116");
			this.transform.FindChild("EquipInfoPanel/offset/buttons/btnParts/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_117");
			this.transform.FindChild("EquipInfoPanel/offset/buttons/btnEquip/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_118");
			this.transform.FindChild("EquipInfoPanel/offset/buttons/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_119");
			this.transform.FindChild("EquipInfoPanel/offset/Quality/labQuality").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_120");
			this.transform.FindChild("EquipInfoPanel/offset/labQiangHuaLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_121");
			// The captions above are filled from language keys before the base class wakes.
			base.OnAwake();
			// A click anywhere on the window background closes the part list.
			this.gameObject.AddComponent<UIEventListener>().onClick = OnClickWinSpace;
			// The weapon box gets a collider so it can take input; the size and centre are in the
			// box's local units.
			BoxCollider boxCollider = weaponBox.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(600, 200, 0);
			boxCollider.center = new Vector3(250, 40, 0);
			
			this.list = new List<WeaponItemVO>();
			this.items = new List<GameObject>();
			// The 3D weapon view is added at runtime; ShowWeapon, RotateWeapon and drag events all
			// go through this component.
			this.weaponShowBox = weaponBox.AddComponent<WeaponShow>();
			// The bag window is hidden while this one is open; OnClose shows it again.
			DelegateBagWindow.Instance.RunHideWin();
			this.OnCloseEvent += this.CloseHandler;
			foreach(UISprite star in starArr) {
				star.gameObject.SetActive(false);
			}
			
			// The part list is hidden by moving it, not by deactivating it: Vector3.one times 2 *
			// Screen.width on a 1280-wide screen puts it at (2560, 2560, 2560). HidePartList uses
			// the same position.
			partsList.transform.localPosition = Vector3.one * 2 * Screen.width;
			property.SetActive(true);
			// Matched by the removal in OnClose; without it, replies would reach a closed window.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

			btnSelWeapon.gameObject.AddComponent<UIEventListener>().onClick = ShowSelectPanle;
			// GetComponent, not AddComponent: Weaponbg must already carry a UIEventListener, or
			// this line throws.
			Weaponbg.GetComponent<UIEventListener>().onDrag =OnWeaponDrag;
			WeaponScroll.ResetPosition();
		}
		
		private void OnClickWinSpace(GameObject go)
		{
			HidePartList();
		}
		
		public override void OnStart()
		{
			// Step order matters: the select panel is hidden, then moved to the origin by
			// ShowSelectPanle while weaponVo is still null.
			SelectPanle.SetActive(false);
			SelectPanle.transform.localPosition = Vector3.one * 2 * Screen.width;
			ShowSelectPanle(null);
			// While building the list, updateItem sets weaponVo to the equipped weapon, so
			// OnSelectItem then opens the parts view for it; with no equipped weapon, OnSelectItem
			// does nothing.
			ShowWeaponList();//武器列表
			OnSelectItem();
			base.OnStart();
			   NewStepManager.Instance.CheckNewStep();
		}


		private void ShowWeaponList()
		{
			EquipVO vo = null;
			goodsList.Clear();
			// Returns the weapon goods the list is built from; each becomes an EquipVO whose
			// properties come from initProperties.
			List<GoodsInfo> list = GoodsListManage.Instance.GetGoodsIds(1, -1);
			int len = 0;
			foreach (GoodsInfo info in list) {
				vo = new EquipVO();
				vo.id = info.id;
				vo.basicId = info.goods_id;
				vo.name = info.name;
				vo.initProperties();
				goodsList.Add(vo);
				// Each entry is parented under ListContent and sized to scale 1, and its drag
				// scrolls WeaponScroll.
				GameObject item = ResourcesManager.Instance.InstantiateHUDObject("WeaponListItem");
				Transform icon = item.transform;
				item.AddComponent<UIDragScrollView>().scrollView = WeaponScroll;
				icon.parent = ListContent.transform;
				icon.localPosition = new Vector3(0, 0, 0);
				icon.localScale = Vector3.one;
				updateItem(item, vo);
				// Only the first entry gets its highlight faded in to full alpha over 0.4 seconds.
				if (len == 0) {
					selectItem = item.transform.FindChild("selectbg").GetComponent<UISprite>();
					TweenAlpha.Begin(selectItem.gameObject, 0.4f, 1f);
				}
				len++;
			}
			// The table lays out its children on its next update, so the position reset follows.
			ListContent.repositionNow = true;
			WeaponScroll.ResetPosition();
		}
		
		/// <summary>
		/// Fills one list entry; fields are cleared first, so a null item leaves a blank entry with
		/// no click handler and a disabled button.
		/// </summary>
		private void updateItem(GameObject obj,  EquipVO item)
		{
			Transform equip = obj.transform;
			EquipUtils.ShowStar(equip, item);
			UITexture texture = null;
			UILabel label = null;
			UILabel strenNum = null;
			UILabel equipTag = null;
			UILabel labelId = null;
			UIButton uIButton = null;
			GameObject btnPluse = null;
			uIButton = equip.GetComponent<UIButton>();
			texture = equip.FindChild ("icon").GetComponent<UITexture>();//装备图标
			label = equip.FindChild ("labName").GetComponent<UILabel>();//装备名
			equipTag = equip.FindChild("labEquip").GetComponent<UILabel>();//是否装备标志
			strenNum = equip.FindChild("labStrenNum").GetComponent<UILabel>();//装备强化数字
			labelId = equip.FindChild("labID").GetComponent<UILabel>();//装备ID

			Transform plusePos = equip.FindChild("btnPluse");		//物品详细页中+的位置
			if(plusePos!=null){
				btnPluse = plusePos.gameObject;
				btnPluse.SetActive(false);
			}
			
			labelId.text = string.Empty;
			label.text = string.Empty;
			equipTag.text = string.Empty;
			texture.mainTexture = null;
			
			equip.GetComponent<UIEventListener>().onClick = null;
			uIButton.enabled = false;
			if(item != null) {
				labelId.text = item.id.ToString();
				texture.mainTexture = item.basic.goodsIcon();
				label.text = item.basic.goods_name;
				
				// An equipped weapon is tagged and also becomes weaponVo; if several are equipped,
				// the last one drawn wins.
				if(item.location == 1) {
					equipTag.text = "E";
					weaponVo = item;
				}

				// The strength number shows only for weapons that can be strengthened and have at
				// least one level.
				if(item.CanStren () && item.stren_num > 0) {
					strenNum.text = item.stren_num.ToString();
				}
				
				uIButton.enabled = true;
				uIButton.tweenTarget = texture.gameObject;
				uIButton.defaultColor = Color.white;
				
				// The click handler reads the id back from the labID label set above.
				equip.GetComponent<UIEventListener>().onClick = SelectWeapon;
			}
		}
		
		/// <summary>
		/// Linear search by instance id; returns null when no weapon matches.
		/// </summary>
		private EquipVO GetWeaponById(int id)
		{
			foreach(EquipVO vo in goodsList) {
				if(vo!=null && vo.id == id) {
					return vo;
				}
			}
			
			return null;
		}

		public void SelectWeapon(GameObject go)
		{
			EquipVO vo = null;
			Transform idTrans = go.transform.FindChild("labID");
			// int.Parse throws on an empty label; entries with no item have no click handler, so
			// they never get here.
			int id = int.Parse(idTrans.gameObject.GetComponent<UILabel>().text);
			if (id != -1) {
				if (selectItem != null) {
					// The old highlight is cleared at once (duration 0) before the new one fades
					// in.
					TweenAlpha.Begin(selectItem.gameObject, 0f, 0f);
				}
				selectItem = go.transform.FindChild("selectbg").GetComponent<UISprite>();
				TweenAlpha.Begin(selectItem.gameObject, 0.4f, 1f);
				vo = GetWeaponById(id); 
				OnSelGoods(vo, true);
			}	
		}
		
		public void OnSelGoods(EquipVO item, bool isSel)
		{
			// Opens the info panel for the weapon; its select delegate is OnSelectItem, which
			// takes the screen back to the parts view.
			weaponVo = item;
			SelectPanle.SetActive(true);
			this.equipInfoPanel.gameObject.SetActive(true);
			this.equipInfoPanel.ShowTipMsg(weaponVo, WeaponTip.TYPE_IN_PATR);
			this.equipInfoPanel.OnSelectItemDelegateEvent = new MaterialComposeDelegateEvent(OnSelectItem);
		}
		
		private void ShowSelectPanle(GameObject go)
		{
			// Hides the parts view and brings the select panel on screen; with a current weapon,
			// its info panel opens too.
			WeaponPartPanle.SetActive(false);
			SelectPanle.transform.localPosition = Vector3.zero;
			if(this.weaponVo != null)
			{
				OnSelGoods(this.weaponVo, true);
			}
		}

		private void OnSelectItem()
		{
			// Does nothing without a weapon, so the parts view never opens empty.
			if(this.weaponVo != null)
			{
				WeaponPartPanle.SetActive(true);
				SelectPanle.SetActive(false);
				this.equipInfoPanel.gameObject.SetActive(false);
				ShowWeapon(weaponVo);
			}
		}

		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			// Only command 15301 is handled, the same code DoPartAction sends; other commands pass
			// through.
			switch (cmd) {
			case 15301:
				OnPartBack((SCMD15010)data);
				break;
			}
		}
		
		private void OnPartBack(SCMD15010 data)
		{
			// Redraws from weaponVo, closes the part list and plays sound 1141.
			ShowWeapon(weaponVo);
			HidePartList();
			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1141), this.gameObject);
		}
		
		private void CloseHandler()
		{
			// Removes itself, so it runs once per subscription.
			this.OnCloseEvent -= this.CloseHandler;
		}
		
		public void ShowWeapon(EquipVO vo)
		{
			weaponVo = vo;
			// Properties are recomputed before drawing, so level, exp and stats come from
			// initProperties.
			weaponVo.initProperties();
			lab_level.text = "Lv" + weaponVo.level;
			labExp.text = weaponVo.exp + "/" + weaponVo.maxExp;
			// Float division gives the bar fraction: exp 30 of 120 gives 0.25.
			proExp.value = weaponVo.exp / (float)weaponVo.maxExp;
			lab_name.text = weaponVo.basic.goods_name;
			EquipUtils.ShowStar(topInfo, weaponVo);
			emptyHoleIndex = -1;
			openHoleNum = 0;
			Transform hole = null;
			int hitNum = 0;
			int attackNum = 0;
			int bulletNum = 0;
			int critNum = 0;
			int penNum = 0;			//穿透
			int critHurtNum = 0;	//爆头
			// The star lookup key joins goods id and star, for example 1001 and 3 give "1001_3";
			// the result must exist, because star.hole is read without a null check.
			EquiStarVO star = EquipManager.Instance.GetEquiStarVO(weaponVo.basic.goods_id + "_" + weaponVo.star);
			for(int i = 0; i < HolesArr.Length; i++) {
				hole = HolesArr[i].transform;
				// Each hole is renamed to its index so OnClickHole can parse it back from the
				// name.
				hole.name = i.ToString();
				hole.FindChild("add").gameObject.SetActive(false);
				// Hole settings are keyed from 1, so array index 0 reads hole 1.
				EquipHoleVO holeStar = EquipManager.Instance.GetEquipHoleVO(i + 1);
				EquipUtils.ShowStar(hole, null);
				UITexture icon = hole.FindChild("icon").GetComponent<UITexture>();
				UILabel label = hole.FindChild("labStrenNum").GetComponent<UILabel>();
				icon.mainTexture = null;
				label.text = string.Empty;
				// Holes past the star's hole count stay locked with a blank label: with star.hole
				// = 2, indexes 2 and 3 (holes 3 and 4) are locked.
				if(star.hole < i + 1) {//根据星级开启孔
					hole.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
					hole.FindChild("btnUnload").gameObject.SetActive(false);
					hole.FindChild("Label").gameObject.SetActive(true);
					hole.FindChild("lock").gameObject.SetActive(true);
					icon.gameObject.SetActive(false);
				} else if(weaponVo.level < holeStar.level) {
					string desc = LanguageManager.Instance.GetValueByKey("LABEL50");
					desc = desc.Replace("#", holeStar.level.ToString());
					hole.FindChild("Label").GetComponent<UILabel>().text = desc;
					hole.FindChild("btnUnload").gameObject.SetActive(false);
					hole.FindChild("Label").gameObject.SetActive(true);
					hole.FindChild("lock").gameObject.SetActive(true);
					icon.gameObject.SetActive(false);
				} else {//开孔
					openHoleNum ++;
					hole.FindChild("lock").gameObject.SetActive(false);
					hole.FindChild("btnUnload").gameObject.SetActive(false);
					icon.gameObject.SetActive(true);
					// A listener is added only when the hole lacks one, so redraws reuse it and
					// just reassign onClick.
					UIEventListener eventListener = hole.GetComponent<UIEventListener>();
					if (eventListener == null)
					{
						eventListener = hole.gameObject.AddComponent<UIEventListener>();
					}
					if(weaponVo.holes[i] != null) {//有配件
						hole.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
						GoodsBasic good = GoodsListManage.Instance.getBasicGood(weaponVo.holes[i].goods_id);
						icon.mainTexture = good.goodsIcon();
						icon.transform.localPosition = new Vector3(0, 0, 0);
						icon.width = 106;
						icon.height = 106;
						EquipVO eVO = EquipManager.Instance.GetEquipById(weaponVo.holes[i].id);
						EquipUtils.ShowStar(hole, eVO);
						eventListener.onClick = this.OnClickHole;
						// Stats from each fitted part are summed here and shown later as bonus
						// suffixes next to the weapon's own values.
						hitNum += weaponVo.holes[i].attack;
						attackNum += weaponVo.holes[i].hit;
						bulletNum += weaponVo.holes[i].crit;
						critNum += weaponVo.holes[i].bullet_num;
						penNum += weaponVo.holes[i].penetration;
						critHurtNum += weaponVo.holes[i].crit_hurt;
						label.gameObject.SetActive(true);
						if(eVO.stren_num > 0) {
							label.text = eVO.stren_num.ToString();
						} else {
							label.text = string.Empty;
						}
					} else {	
						eventListener.onClick = this.OnClickHole;
						hole.FindChild("add").gameObject.SetActive(true);
						hole.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
						// Only the first empty open hole is kept.
						if(emptyHoleIndex == -1) {
							emptyHoleIndex = i;
						}
					}
				}
			}
			//武器属性
			int i2 = 0;
			// Fills six stat rows, so proArr needs at least six labels.
			while(i2<6){
				switch(i2){
				case 0:
					proArr[i2].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_1") +weaponVo.attack+AppendPro(hitNum, false);
					break;
				case 1:
					proArr[i2].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_2") +weaponVo.hit+AppendPro( attackNum, false);
					break;
				case 2:
					proArr[i2].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_3") +weaponVo.crit+AppendPro(bulletNum, false);
					break;
				case 3:
					proArr[i2].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_4") +weaponVo.bullet_num+AppendPro( critNum, false);
					break;
				case 4:
					// Penetration and crit damage are stored in units of 10000 and shown as
					// percent: 2500 gives 100*2500/10000f = 25, shown as "25%".
					proArr[i2].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_5") +(100*weaponVo.penetration/10000f)+"%"+AppendPro(100*penNum/10000f, true);
					break;
				case 5:
					proArr[i2].text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_PRO_NAME_6") +(100*weaponVo.crit_hurt/10000f)+"%"+AppendPro(100*critHurtNum/10000f,  true);
					break;
				}
				i2++;
			}
			//武器技能
			Transform skill = null;
			// Slots past the skill count lose their icon and press handler; filled slots keep the
			// skill id in labID for OnSkillPress.
			for(int index = 0; index < skillArr.Length; index++) {
				skill = skillArr[index].transform;
				if(index < weaponVo.skillList.Count) {
					SkillVo s = weaponVo.skillList[index];
					skill.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(s.icon);
					skill.FindChild("labID").GetComponent<UILabel>().text = string.Empty + s.id;
					skill.gameObject.GetComponent<UIEventListener>().onPress = this.OnSkillPress;
				} else {
					skill.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
					skill.gameObject.GetComponent<UIEventListener>().onPress = null;
				}
			}
			
			// The 3D view is updated last, after every label and hole.
			weaponShowBox.ShowWeapon(weaponVo);
		}
		
		/// <summary>
		/// Returns a bonus suffix in NGUI colour markup for positive values, and an empty string
		/// for zero or less.
		/// </summary>
		private string AppendPro(int value, bool isPercent)
		{
			if(value > 0) {
				if(isPercent == false) {
					return "[00cc33] " + "+" + value + "[-]";
				} else {
					return " " + "[00cc33]+" + value + "%[-]";
				}
			}
			return string.Empty;
		}
		
		
		/// <summary>
		/// Float version for percent bonuses: a part total of 50 becomes 100*50/10000f = 0.5, shown
		/// as "+0.5%".
		/// </summary>
		private string AppendPro(float value, bool isPercent)
		{
			if(value > 0) {
				if(isPercent == false) {
					return "[00cc33] " + "+" + value + "[-]";
				} else {
					return " " + "[00cc33]+" + value + "%[-]";
				}
			}
			return string.Empty;
		}
		
		public void OnClickHole(GameObject go)
		{
			// The hole's name is its index, set in ShowWeapon; only open holes have this handler.
			curSelHoleIndex = int.Parse(go.name);
			
			// A filled hole opens the tip in unload mode; an empty one lists parts that can go in
			// it.
			if(weaponVo.holes[curSelHoleIndex] != null) {//卸载已装备的配件
				EquipVO eVO = EquipManager.Instance.GetEquipById(weaponVo.holes[curSelHoleIndex].id);
				OnShowPartTip(eVO, WeaponTip.TYPE_FOR_UNPATR);
			} else {//装备配件
				LoadPartList();
				ShowPartList();
			}
		}
		
		private void OnShowPartTip(EquipVO item, int type)
		{
			// The tip's three callbacks are set before ShowTipMsg, so they are in place for any
			// button the tip shows.
			weaponShowBox.RotateWeapon();
			GameObject weaponTip = ShowWindow("WeaponTip");
			WeaponTip tipWindow = weaponTip.GetComponent<WeaponTip>();
			tipWindow.ShowOnTop();
			
			tipWindow.OnPartEquipDelegateEvent = this.OnPartEquip;
			tipWindow.OnUnPartEquipDelegateEvent = this.OnUnloadPart;
			tipWindow.OnReplacePartEquipDelegateEvent = this.OnReplacePart;
			
			tipWindow.ShowTipMsg(item, type);
		}
		
		private void ShowPartList()
		{
			// Swaps the stats block for the part list at a fixed position, and shows a message
			// when no candidates exist.
			property.SetActive(false);
			partsList.SetActive(true);
			partsList.transform.localPosition = new Vector3(-68.58316f, 298f, 0f);
			
			if(list.Count < 1) {
				labMsg.text = LanguageManager.Instance.GetValueByKey("WEAPON_PART_NO_PARTS");
				labMsg.gameObject.SetActive(true);
			} else {
				labMsg.gameObject.SetActive(false);
			}
		}
		
		private void HidePartList()
		{
			// Parks the list off-screen, as in OnAwake, and shows the stats block again.
			partsList.transform.localPosition = Vector3.one * 2 * Screen.width;
			property.SetActive(true);
		}
		
		public void OnSkillPress(GameObject go, bool isPressed)
		{
			// Press opens a skill tip and release closes it; any old tip is closed first, so only
			// one is ever open.
			if(isPressed)
			{
				if(skillInfoTip != null) { skillInfoTip.OnClose(null); skillInfoTip = null; }
				string _id = go.transform.FindChild("labID").GetComponent<UILabel>().text;
				// The id comes from the labID label that ShowWeapon filled for this slot.
				int id = int.Parse(_id);
				SkillVo skillVO = SkillManager.Instance.GetPlayerSkillById(id);
				GameObject skillTip = ShowWindow("SkillInfoTip");
				skillInfoTip = skillTip.GetComponent<SkillInfoTip>();
				skillInfoTip.SetData(skillVO);
				skillInfoTip.transform.localPosition = new Vector3(50, -220, -500);
				NGUITools.BringForward(skillTip);
			}
			else
			{
				if(skillInfoTip != null) { skillInfoTip.OnClose(null); skillInfoTip = null; }
			}			
		}
		//获取武器零件
		private void LoadPartList()
		{	
			// Candidates are backpack goods of type 3 whose subtype is not already in any hole and
			// whose goods_id is in the weapon's parts table; a good that matches more than one
			// table entry is added once per match.
			list.Clear();
			WeaponItemVO vo = null;
			Dictionary<int, GoodsInfo> dict = GoodsListManage.Instance.BackPackGoodsList;
			List<GoodsInfo> partList = new List<GoodsInfo>();
			foreach(GoodsInfo goodsInfo in dict.Values) {
				if(goodsInfo.type == 3 ) {
						bool isEquip = false;
						for(int j = 0; j < weaponVo.holes.Length; j++) {
							GoodsInfo hole = weaponVo.holes[j];
							if(hole != null && hole.subtype == goodsInfo.subtype) {//同一类型配件有不能装备
								isEquip = true;
								break;
							}
						}
						if(isEquip == false) {
							foreach(PartVO part in weaponVo.basic.parts) {
								if(part.goods_id == goodsInfo.goods_id) {
									partList.Add(goodsInfo);
								}
							}
						}
				}
			}
			
			// Each candidate becomes a WeaponItemVO holding its instance id, which ShowList uses
			// to look up the EquipVO.
			for(int i = 0; i < partList.Count; i++) {
				vo = new WeaponItemVO();
				vo.id = partList[i].id;
				vo.goods_id = partList[i].goods_id;
				vo.type = partList[i].type;
				vo.subtype = partList[i].subtype;
				vo.name = "name" + i;
				vo.subtype = i % 5;
				list.Add(vo);
			}
			ShowList();
		}
		
		private void ShowList()
		{
			// Entries from the last call are destroyed before rebuilding, so the table never holds
			// stale parts.
			for(int j = 0; j < items.Count; j++) {
				Destroy(items[j]);
			}
			items.Clear();
			WeaponItemVO vo  = null;
			GameObject go = null;
			WeaponItem item = null;
			for(int i = 0; i < list.Count; i++) {
				vo = list[i];
				if(vo != null) {
					go = InstantiateHUDObject("WeaponItem");
					item = go.GetComponent<WeaponItem>();
					item.width = item.height = 115;
					go.AddComponent<UIDragScrollView>().scrollView = scroll;
					go.name = i + string.Empty;
					go.transform.parent = table.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;
					// New entries are put on the window's layer so this window's camera renders
					// them.
					NGUITools.SetChildLayer(table.transform, base.gameObject.layer);
					Transform star = item.transform.FindChild("Star");
					star.localPosition = new Vector3(-47f, -39f, 0f);
					star.localScale = Vector3.one * 0.85f;
					star = item.transform.FindChild("labStrenNum");
					star.localPosition = new Vector3(44f, 40f, 0f);
					
					EquipVO eVO = EquipManager.Instance.GetEquipById(vo.id);
					item.SetData(eVO);
					
					// A click on a part opens its tip in fit mode through OnClickPartInList.
					item.ClickItemDelegateEvent = this.OnClickPartInList;
					items.Add(go);
				}
			}
			
			table.repositionNow = true;
			scroll.ResetPosition();
			// The list is always shown after a rebuild, including when it is empty.
			ShowPartList();
		}
		
		
		//点击零件
		public void OnClickPartInList(EquipVO item)
		{
			OnShowPartTip(item, WeaponTip.TYPE_FOR_PATR);
		}
		
		private void OnPartEquip(EquipVO vo)
		{
			
			// Type 1 fits the part into the selected hole; an occupied hole needs a confirm first,
			// an empty one sends at once.
			this.cCMD15301.gid = weaponVo.id;
			this.cCMD15301.pid = vo.id;
			this.cCMD15301.hole_num = curSelHoleIndex;
			this.cCMD15301.type = 1;
			if (weaponVo.holes[curSelHoleIndex] != null)
			{
				AlertConfirm(LanguageManager.Instance.GetValueByKey("WEAPON_PART_REPLACE"), DoPartAction);
			}
			else 
			{
				DoPartAction();
			}
		}
		
		
		private void OnUnloadPart(EquipVO vo)
		{
			// The index of the hole whose part id matches becomes hole_num, with type 2 to unload;
			// if no hole matches, nothing is sent.
			int index = 0;
			foreach(GoodsInfo hole in weaponVo.holes) {
				if(hole != null && hole.id == vo.id) {
					this.cCMD15301.gid = weaponVo.id;
					this.cCMD15301.pid = vo.id;
					this.cCMD15301.hole_num = index;
					this.cCMD15301.type = 2;
					// The unload cost depends on the part's star and replaces "#" in the message,
					// for example 500 gives "…500…".
					int goldNum = EquipManager.Instance.GetWeaponUnloadCost(vo.star);
					string weaponId =	LanguageManager.Instance.GetValueByKey("WEAPON_PART_UNLOAD_MSG");
					weaponId = weaponId.Replace("#",goldNum.ToString());
					AlertConfirm(weaponId, DoPartAction);
					break;
				}
				index++;
			}
		}
		
		private void OnReplacePart(EquipVO vo)//替换零静
		{
			// Like LoadPartList, but keeps only parts of the same subtype as the fitted one and
			// does not skip equipped subtypes; a pick then reaches OnPartEquip, where the occupied
			// hole asks for a confirm.
			list.Clear();
			WeaponItemVO _vo = null;
			Dictionary<int, GoodsInfo> dict = GoodsListManage.Instance.BackPackGoodsList;
			List<GoodsInfo> partList = new List<GoodsInfo>();
			foreach(GoodsInfo goodsInfo in dict.Values) {
				if(goodsInfo.type == 3 && vo.subtype == goodsInfo.subtype) {
					foreach(PartVO part in weaponVo.basic.parts) {
						if(part.goods_id == goodsInfo.goods_id) {
							partList.Add(goodsInfo);
						}
					}
				}
			}
			
			for(int i = 0; i < partList.Count; i++) {
				_vo = new WeaponItemVO();
				_vo.id = partList[i].id;
				_vo.goods_id = partList[i].goods_id;
				_vo.type = partList[i].type;
				_vo.subtype = partList[i].subtype;
				_vo.name = "name" + i;
				_vo.subtype = i % 5;
				list.Add(_vo);
			}
			ShowList();
		}
		
		private void DoPartAction()
		{
			// Sends the request as last filled; the reply comes back through OnReceiveServerData.
			SendDataToServer((ushort)15301, this.cCMD15301);
		}
		
		private void OnWeaponDrag(GameObject go, Vector2 delta)
		{
			// Unity's overloaded bool check also skips a destroyed component.
			if (weaponShowBox) {
				weaponShowBox.OnDrag(delta);
			}
		}

		public override void OnClose(GameObject button)
		{
			// Undoes OnAwake's changes: shows the bag again and drops the network handler before
			// the info panel is destroyed and the base close runs.
			DelegateBagWindow.Instance.RunShowWin();
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			if (this.equipInfoPanel != null)
			{
				Destroy(this.equipInfoPanel.gameObject);
			}
			base.OnClose(button);
		}
	}
}
