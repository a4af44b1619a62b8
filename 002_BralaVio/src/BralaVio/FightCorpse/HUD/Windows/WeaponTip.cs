/*
 * Builds an item tooltip window. ShowTipMsg takes an EquipVO and a display type and fills the
 * name, icon, stats, price, quality, strengthening and skill slots. It then resizes the layout for
 * the item kind, chooses up to three action buttons and wires each one to a handler. The handlers
 * call the bag or equip managers, open follow-up windows, or raise public delegates the caller
 * assigned, and most close the tip afterwards. OnSkillPress opens a skill tip while a skill slot
 * is held. OnAwake must run before ShowTipMsg, because it adds the listeners that the button
 * wiring reads.
 */
using System.Text;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BrateLix.Resources;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using System;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class WeaponTip : BaseWindow
    {
        /// <summary>
        /// 显示物品类型：
        /// INBAG背包 = 1,
        /// FOR_SALE卖出 =2,
        /// FOR_DEC分解 = 3,
        /// FOR_COMP合成=4,
        /// IN_SHOP商城=5,
        /// IN_PATCH部件背包中 = 6,
        /// FOR_PATCH部件待装备=7,
        /// FOR_UNPATCH已装备部件=8,
        /// IND_POLISH精炼=9,
        /// FOR_STREN强化=10
        /// </summary>
		public static int TYPE_ONBODY = 0;
		public static int TYPE_INBAG = 1;
		public static int TYPE_FOR_SALE = 2;
		public static int TYPE_FOR_DEC = 3;
		public static int TYPE_FOR_COMP = 4;
		public static int TYPE_IN_SHOP = 5;
		public static int TYPE_IN_PATR = 6;
		public static int TYPE_FOR_PATR = 7;
		public static int TYPE_FOR_UNPATR = 8;
		public static int TYPE_FOR_POLISH = 9;
        public static int TYPE_FOR_STREN = 10;


        private Transform ui;

        /// <summary>
        /// Signature shared by the three part callbacks; each receives the EquipVO currently shown.
        /// </summary>
        public delegate void PartEquipDelegateEvent(EquipVO vo);
        public UILabel txtName;
        public UILabel txtLimit;
        public UILabel txtQuality;
        public UISprite spQuality;

        public UITexture icon;
        public GameObject btn1;
        public GameObject btn3;
        public GameObject btn2;

        public UILabel txtMgs;
        public UILabel txtPrice;
        public UILabel labEquip;
        public UILabel labQiangHuaLevel;
        public UILabel labStrenNum;

        public GameObject skillBox;

        /// <summary>
        /// Skill slot buttons in slot order. ShowTipMsg shows or hides them by hole count and fills
        /// the first ones with skills. Each button's child "labID" carries the skill id that
        /// OnSkillPress reads back.
        /// </summary>
        public UIButton[] skillArr;

        public UISprite winBG;

        public Transform buttonsContent;

        public UIScrollView scrollView;

        public Transform scrollDragBG;

        private GoodsBasic goodsBasic;
        private EquipVO weaponVO;

        /// <summary>
        /// Raised by the compose and quantity handlers. The caller sets these before the matching
        /// button is pressed, and an unset one is skipped.
        /// </summary>
        public MaterialComposeDelegateEvent OnSelGoodsDelegateEvent;
        public SelNumDelegateEvent OnSelNumDelegateEvent;

        public PartEquipDelegateEvent OnPartEquipDelegateEvent;
        public PartEquipDelegateEvent OnUnPartEquipDelegateEvent;
        public PartEquipDelegateEvent OnReplacePartEquipDelegateEvent;

        private Transform clickBG;

        /// <summary>
        /// Read once in OnStart. When true, clicking the background closes the tip, so this must be
        /// set before the window starts.
        /// </summary>
        public bool clickSpaceHidden = true;

        /// <summary>
        /// When true, ShowTipMsg stops before any action button is shown.
        /// </summary>
        public bool viewOnly = false;

        public GameObject bottomLine;

        public override void OnAwake()
        {
            base.OnAwake();
            ui = transform.FindChild("Anchor_TOP");
            
            // Default button labels. ShowTipMsg overwrites some of them depending on the item kind
            // and display type, and leaves the others as set here.
            btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
            btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
            btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_129");

            labQiangHuaLevel.text = LanguageManager.Instance.GetValueByKey("TREN_LEVEL");
            // Listeners are added here once. ShowTipMsg fetches them with GetComponent and
            // replaces onClick on each call, so handlers do not pile up when the window is reused.
            btn1.AddComponent<UIEventListener>();
            btn2.AddComponent<UIEventListener>();
            btn3.AddComponent<UIEventListener>();
            builder = new StringBuilder();
        }

        /// <summary>
        /// The skill tip opened by the current press, kept so that the next press or the release
        /// can close it.
        /// </summary>
        private SkillInfoTip skillInfoTip;

        public override void OnStart()
        {
            if (clickSpaceHidden)
            {
                clickBG = transform.FindChild("clickbg");
                float w, h;

                // The collider is sized to the screen resolution in pixels, so taps across the
                // screen area reach clickbg, and its click closes the tip.
                w = Screen.currentResolution.width; h = Screen.currentResolution.height;
                clickBG.GetComponent<BoxCollider>().size = new Vector3(w, h, 0);
                clickBG.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            }

            base.OnStart();

            ShowOnTop();
            // Only scene type 0 calls NewStepManager.CheckNewStep; other scene types skip it.
            if(SceneManager.Instance.CurrentSence.SceneType == 0)
            {
                NewStepManager.Instance.CheckNewStep();
            }
        }

        public void OnEquipGoods(GameObject go)
        {
            BagPackManager.Instance.EquipGoods(weaponVO.id);

            Close();
        }

        private void OnUnEquipGoods(GameObject go)
        {
            //先获取装备类型 获得GoodsInfo  根据SubType判断 Weapon Def Fasion Part Medicinal Material
            GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(weaponVO.id);

            // Only non-weapon items are unequipped. For a weapon the tip just closes.
            if (!EquipManager.Instance.isweapon(info.subtype))
            {
                BagPackManager.Instance.UnEquipGoods(weaponVO.id);
            }
            
            Close();
        }

        private void OnStrengthenGoods(GameObject go)
        {
            // Strengthening is offered only while the item's level is below
            // EquipManager.MAX_STRAN_LEVEL. At the cap an alert shows and the tip stays open.
            if (weaponVO.level < EquipManager.MAX_STRAN_LEVEL)
            {
				GameObject ui = ShowWindow("StrengthenWindow");
				
				ui.GetComponent<StrengthenWindow>().ShowEquipInfo(weaponVO);

                Close();
            }
            else
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("REACH_MAX_STRAN_LEVEL"));
            }
        }

        private void OnUpStarEquip(GameObject go)
        {
            // Star upgrades stop at 5. Star 4 opens UpStarWindow, while star 5 only shows an alert
            // and leaves the tip open.
            if (weaponVO.star < 5)
            {
                GameObject ui = ShowWindow("UpStarWindow");

                ui.GetComponent<UpStarWindow>().ShowWeapon(weaponVO);

                Close();
            }
            else
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("REACH_MAX_STAR"));
            }
        }

		private void OnUseGoods(GameObject go)
		{
			Close();
		}

        private void OnSaleOrDecom(GameObject go)
        {
            // A stack of more than one first asks for a quantity and routes the confirmed number
            // to OnSelNum. A single item goes straight to OnSelNum(1).
            if (weaponVO.num > 1)
            {
                GameObject ui = ShowWindow("InPutNumWin");
                InPutNumWin win = ui.GetComponent<InPutNumWin>();
                win.ShowData(weaponVO);
                win.OnOKEvent = OnSelNum;
            }
            else
            {
                OnSelNum(1);
            }
        }

        private void OnMaterialCompose(GameObject go)
        {
            if (OnSelGoodsDelegateEvent != null)
            {
                OnSelGoodsDelegateEvent();
            }
            Close();
        }

        /// <summary>
        /// Passes the chosen count to the caller's delegate, if one is set, then closes.
        /// </summary>
        private void OnSelNum(int num)
        {
            if (OnSelNumDelegateEvent != null)
            {
                OnSelNumDelegateEvent(num);
            }
            Close();
        }

        #region 显示操作
        public void ShowTipMsg(EquipVO item, int type)
        {
            weaponVO = item;

            // initProperties runs before getProperyString so that the text is built from freshly
            // computed properties.
            weaponVO.initProperties();

            txtMgs.text = weaponVO.getProperyString();
            goodsBasic = item.basic;
            txtName.text = weaponVO.NameString;
            icon.mainTexture = goodsBasic.goodsIcon();

            // Parts and defence gear get a tall background with a scrolling stat area, and the
            // blank lines appended below lengthen the text inside that area.
            if(weaponVO.isPart() || weaponVO.isDefEquip())
            {
                winBG.height = 555;
                Vector3 localPosition = buttonsContent.localPosition;
                localPosition.y = -324.6394f;
                buttonsContent.localPosition = localPosition;

                scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(29, -78, 412, 326);
                scrollDragBG.localPosition = new Vector3(2, -326, 0);
                scrollDragBG.GetComponent<UISprite>().height = 310;

                txtMgs.text += "\r\n\r\n\r\n\r\n\r\n";
                
            }
            else if(weaponVO.isMaterial() || weaponVO.isMedicinal() || weaponVO.subtype == 10)
            {
                // Materials, medicine and subtype 10 get a short layout with scrolling turned off.
                // Other kinds keep whatever layout the prefab or an earlier call left.
                winBG.height = 363;
                Vector3 localPosition = buttonsContent.localPosition;
                localPosition.y = -128.0885f;
                buttonsContent.localPosition = localPosition;

                scrollDragBG.gameObject.SetActive(false);
                scrollView.enabled = false;
            }

            //装备判断
            if (weaponVO.location == GoodsLocation.Equiping)
            {
                labEquip.text = "E";
            }
            else
            {
                labEquip.text = string.Empty;
            }

            // LABEL5 is a template whose "#" is replaced by the sell price. For example, a
            // sell_price of 120 puts "120" in place of "#".
            string text = LanguageManager.Instance.GetValueByKey("LABEL5");
            text = text.Replace("#", goodsBasic.sell_price.ToString());
            txtPrice.text = text;
            // All optional widgets are hidden first. The branches below turn on only what the item
            // kind and display type need.
            labQiangHuaLevel.gameObject.SetActive(false);
            bottomLine.SetActive(false);
            btn1.SetActive(false);
            btn2.SetActive(false);
            btn3.SetActive(false);
            skillBox.SetActive(false);
            txtMgs.transform.localPosition = new Vector3(-166, 70, 0);

            Transform transSkill = null;

            //显示星级和星级技能孔
            EquipUtils.ShowStar(ui.FindChild("top"), weaponVO);

            int hold = 1;

            // Star data is keyed as the goods id, an underscore, then the star; for example, goods
            // 1001 at star 3 gives "1001_3". Only the weapon branch below reads it.
            var equiStarVO = EquipManager.Instance.GetEquiStarVO(weaponVO.basic.goods_id + "_" + weaponVO.star);

            // hold is the 1-based slot number. Weapons show slots up to the star data's hole
            // count, so 2 holes with 4 buttons shows the first two. Parts and defence gear show
            // only the first slot, and other kinds show none.
            foreach (UIButton button in skillArr)
            {
                if (weaponVO.isWeapon())
                {
                    if (hold > equiStarVO.hole)
                    {
                        button.gameObject.SetActive(false);
                    }
                    else
                    {
                        button.gameObject.SetActive(true);
                    }
                }
                else if (weaponVO.isPart() || weaponVO.isDefEquip())
                {
                    if (hold == 1)
                    {
                        button.gameObject.SetActive(true);
                    }
                    else
                    {
                        button.gameObject.SetActive(false);
                    }
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
                hold++;
            }

            //显示技能
            for (int i = 0; i < weaponVO.skillList.Count; i++)
            {
                // Skills beyond the number of slot buttons are skipped. Filling a slot does not
                // change whether it is shown; the hole loop above decides that.
                if (i < skillArr.Length)
                {
                    SkillVo vo = weaponVO.skillList[i];
                    transSkill = skillArr[i].transform;
                    transSkill.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(vo.icon);
                    // The skill id is stored as label text because OnSkillPress parses it back
                    // from this label.
                    transSkill.FindChild("labID").GetComponent<UILabel>().text = string.Empty + vo.id;
                    UIEventListener listener = transSkill.gameObject.GetComponent<UIEventListener>();
                    if(listener == null)
                    {
                        listener = transSkill.gameObject.AddComponent<UIEventListener>();
                    }
                    listener.onPress = OnSkillPress;
                }
            }

            //磨具
            if (weaponVO.CanStren() && item.stren_num > 0)
            {
                // The count is shown only for strengthenable items with a count above 0. The else
                // branch hides the label, and nothing in this method shows it again.
                labStrenNum.text = item.stren_num.ToString();
            }
            else
            {
                labStrenNum.gameObject.SetActive(false);
            }

            if (weaponVO.CanPolish())
            {
                txtQuality.gameObject.SetActive(true);
                spQuality.gameObject.SetActive(true);

                txtQuality.text = weaponVO.QualityString;
                // The sprite name is "assembq0" followed by the quality number, so quality 3 gives
                // "assembq03".
                spQuality.spriteName = "assembq0" + weaponVO.quality;
            }
            else
            {
                txtQuality.gameObject.SetActive(false);
                spQuality.gameObject.SetActive(false);
            }

            // Only one of these branches runs, in this order, so an item for which isEquip is true
            // never reaches the fashion or material cases.
            if (weaponVO.isEquip())
            {
                // The limit label reads LABEL2 when the item is shown as worn and LABEL3
                // otherwise. The strengthen label then shows LABEL4 with "#" replaced by
                // stren_num.
                if (type == TYPE_ONBODY)
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL2");
                }
                else
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL3");
                }

                text = LanguageManager.Instance.GetValueByKey("LABEL4");
                text = text.Replace("#", weaponVO.stren_num.ToString());
                labQiangHuaLevel.gameObject.SetActive(true);
                labQiangHuaLevel.text = text;
            }
            else if (weaponVO.isFasion())
            {
                txtMgs.text = weaponVO.getProperyString();
            }
            else if (weaponVO.isMaterial() || weaponVO.isMedicinal())
            {
                text = LanguageManager.Instance.GetValueByKey("LABEL6");
                text = text.Replace("#", weaponVO.num.ToString());
                txtLimit.text = text;
                txtMgs.text = weaponVO.basic.intro;
            }
            else if(weaponVO.subtype == 10)
            {
                txtLimit.text = string.Empty;
                txtMgs.text = weaponVO.basic.intro;
            }
            
            
            // Weapons, defence gear and parts show the skill box and move the stat text down to
            // make room. Fashion items get neither.
            if (weaponVO.isWeapon())
            {
                skillBox.SetActive(true);
                txtMgs.transform.localPosition = new Vector3(-166, -20, 0);
            }
            else if(weaponVO.isDefEquip() || weaponVO.isFasion())
            {
                if (weaponVO.isDefEquip())
                {
                    skillBox.SetActive(true);
                    txtMgs.transform.localPosition = new Vector3(-166, -20, 0);
                }
            }
            else if (weaponVO.isPart())
            {
                skillBox.SetActive(true);
                txtMgs.transform.localPosition = new Vector3(-166, -20, 0);
            }
            // View-only tips end here with every button and the bottom line still hidden. Weapons
            // also get a taller clip region.
            if (viewOnly)
            {
                if(weaponVO.isWeapon())
                {
                    scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(29, -141, 412, 444);
                }

                return;
            }
            
            // Handlers are assigned with "=", which replaces whatever an earlier call set on the
            // same button.
            if (weaponVO.isWeapon())
            {
                // A worn weapon offers strengthen on btn1 and star upgrade on btn3. A weapon shown
                // elsewhere offers equip, strengthen and star upgrade on btn1 to btn3.
                if (type == TYPE_ONBODY)
                {
                    btn1.SetActive(true);
					btn3.SetActive(true);
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
					btn1.GetComponent<UIEventListener>().onClick = OnStrengthenGoods; 

					btn3.GetComponent<UIEventListener>().onClick = OnUpStarEquip; 
				}
				else
				{
					btn1.SetActive(true);
					btn2.SetActive(true);
					btn3.SetActive(true);

					btn1.GetComponent<UIEventListener>().onClick = OnEquipGoods; 
					btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
					btn3.GetComponent<UIEventListener>().onClick = OnUpStarEquip; 
				}
			}
			else if(weaponVO.isDefEquip() || weaponVO.isFasion())
			{
				// Defence gear and fashion put strengthen on btn3. btn1 unequips the item when it
				// is worn and equips it otherwise.
				btn1.SetActive(true);
                btn3.SetActive(true);
                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");

                btn3.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
				if(type == TYPE_ONBODY)
				{
					btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL8");
					btn1.GetComponent<UIEventListener>().onClick = OnUnEquipGoods; 
				}
				else
				{
					btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
					btn1.GetComponent<UIEventListener>().onClick = OnEquipGoods; 
				}
            }
            else if(weaponVO.isPart())
            {
                btn2.SetActive(true);
                btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");

                btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods; 
            }
            else if(weaponVO.isMaterial())
            {
                btn2.SetActive(true);
                btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL10");

                btn2.GetComponent<UIEventListener>().onClick = OnMaterialCompose;
            }

            // These display types are checked after the item-kind branches, so their button setup
            // overrides that earlier setup. TYPE_FOR_PATR gives equip and strengthen, and
            // TYPE_FOR_UNPATR gives unequip, strengthen and replace, each raising the matching
            // part delegate.
            if (type == TYPE_FOR_PATR)
            {
                btn1.SetActive(true);
                btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");

                btn1.GetComponent<UIEventListener>().onClick = OnPartEquip;
                btn2.SetActive(false);
                btn3.SetActive(true);
                
                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");

                btn3.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
            }
            else if (type == TYPE_FOR_UNPATR)
            {
                btn1.SetActive(true);
                btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL8");

                btn1.GetComponent<UIEventListener>().onClick = OnUnPartEquip;

                btn2.SetActive(true);
                btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");

                btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;

                btn3.SetActive(true);
                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL49");

                btn3.GetComponent<UIEventListener>().onClick = OnReplacePartEquip;
            }

            // activeInHierarchy also requires the button's parents to be active, so the line stays
            // hidden if the button container is inactive.
            if(btn1.activeInHierarchy || btn2.activeInHierarchy || btn3.activeInHierarchy)
            {
                bottomLine.SetActive(true);
            }
        }

        //装配部件
        public void OnPartEquip(GameObject go)
        {
            // The part delegates receive the EquipVO shown by the last ShowTipMsg call. With no
            // delegate assigned, the tip just closes.
            if (OnPartEquipDelegateEvent != null)
            {
                OnPartEquipDelegateEvent(weaponVO);
            }

            Close();
        }

        //卸下部件
        private void OnUnPartEquip(GameObject go)
        {
            if (OnUnPartEquipDelegateEvent != null)
            {
                OnUnPartEquipDelegateEvent(weaponVO);
            }

            Close();
        }

        //替换部件
        private void OnReplacePartEquip(GameObject go)
        {
            if (OnReplacePartEquipDelegateEvent != null)
            {
                OnReplacePartEquipDelegateEvent(weaponVO);
            }

            Close();
        }

        private void OnSkillPress(GameObject go, bool isPressed)
        {
            // A press replaces any open skill tip with one for this slot, and the release closes
            // it, so the skill tip shows only while the slot is held.
            if (isPressed)
            {
                if (skillInfoTip != null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }

                string labID = go.transform.FindChild("labID").GetComponent<UILabel>().text;
                // Reads back the id that ShowTipMsg wrote into labID as text.
                int id = int.Parse(labID);

                // The id is resolved through the player's own skills in SkillManager.
                SkillVo vo = SkillManager.Instance.GetPlayerSkillById(id);

                GameObject window = ShowWindow("SkillInfoTip");

                skillInfoTip = window.GetComponent<SkillInfoTip>();
                skillInfoTip.SetData(vo);
                NGUITools.BringForward(window);
                skillInfoTip.ShowOnTop();
            }
            else
            {
                if (skillInfoTip != null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }
            }
        }

        public void Destory()
        {
            // Pushes the window back in NGUI depth before ResourcesManager destroys it.
            NGUITools.PushBack(gameObject);
            ResourcesManager.Instance.DestoryGameObject(gameObject);
        }

        private StringBuilder builder;

        private string jobLimit
        {
            get
            {
                if (goodsBasic != null)
                {
                    // Career values 1 to 6 map to their language keys. A null goodsBasic, or any
                    // other value, falls back to the fixed text below.
                    switch (goodsBasic.career)
                    {
                        case 1:
                            return LanguageManager.Instance.GetValueByKey("LABLE_128");

                        case 2:
                            return LanguageManager.Instance.GetValueByKey("LABLE_133");

                        case 3:
                            return LanguageManager.Instance.GetValueByKey("LABLE_134");

                        case 4:
                            return LanguageManager.Instance.GetValueByKey("LABLE_135");

                        case 5:
                            return LanguageManager.Instance.GetValueByKey("LABLE_136");

                        case 6:
                            return LanguageManager.Instance.GetValueByKey("LABLE_137");
                    }
                }

                return "全职业";
            }
        }

        private void append(string name, int num)
        {
            // Adds a "name : num" line only for positive values. For example, append("ATK", 12)
            // adds "ATK : 12" and a newline, while 0 or less adds nothing. builder is created in
            // OnAwake, so OnAwake must run before this.
            if (num > 0)
            {
                builder.Append(name);
                builder.Append(" : ");
                builder.Append(num);
                builder.Append("\n");
            }
        }
        #endregion
    }
}
