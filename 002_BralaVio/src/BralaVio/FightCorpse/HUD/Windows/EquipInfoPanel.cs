/*
 * Fills an item detail panel for one EquipVO and sets up its action buttons. ShowTipMsg first
 * resets the optional parts, then fills labels, stars and skill slots by item category (equipment,
 * fashion, material), then picks visible buttons, labels and click handlers by category and
 * display type. Click handlers open other windows (strengthen, parts, number input), call the bag
 * manager, or hand the choice back to the host through two delegate fields. OnAwake adds the
 * UIEventListener components that ShowTipMsg looks up on the three buttons. Skill slots store each
 * skill id as label text, which OnSkillPress parses back to open a skill tip while the slot is
 * pressed.
 */
using System;
using UnityEngine;
using System.Text;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO.Skill;
using BrateLix.Resources;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.HUD;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 装备信息面板
    /// </summary>
    public class EquipInfoPanel : MonoBehaviour
    {
        /// <summary>
        /// Display type values; ShowTipMsg compares its type argument against WeaponTip's
        /// constants, not these.
        /// </summary>
        public static int TYPE_ONBODY = 0;
        public static int TYPE_INBAG = 1;
        public static int TYPE_FOR_SALE = 2;
        public static int TYPE_FOR_DEC = 3;
        public static int TYPE_FOR_COMP = 4;
        public static int TYPE_IN_SHOP = 5;

        /// <summary>
        /// UI容器对象
        /// </summary>
        public Transform ui;
        /// <summary>
        /// 物品名称文本
        /// </summary>
        public UILabel txtName;
        /// <summary>
        /// 限制职业文本
        /// </summary>
        public UILabel txtLimit;
        /// <summary>
        /// 装备品质
        /// </summary>
        public UILabel txtQuality;
        /// <summary>
        /// 装备图标
        /// </summary>
        public UITexture icon;
        /// <summary>
        /// 图标背景
        /// </summary>
        public GameObject iconBg;
        /// <summary>
        /// 按钮1
        /// </summary>
        public GameObject btn1;
        /// <summary>
        /// 按钮3
        /// </summary>
        public GameObject btn3;
        /// <summary>
        /// 按钮2
        /// </summary>
        public GameObject btn2;
        /// <summary>
        /// 信息文本
        /// </summary>
        public UILabel txtMgs;
        /// <summary>
        /// 出售价格
        /// </summary>
        public UILabel txtPrice;
        /// <summary>
        /// 拥有数量
        /// </summary>
        public UILabel txtNum;
        /// <summary>
        /// 装备品质
        /// </summary>
        public UISprite spQuality;
        /// <summary>
        /// 强化等级
        /// </summary>
        public UILabel labQiangHuaLevel;
        /// <summary>
        /// Shows "E" when the item's location is Equiping, empty otherwise.
        /// </summary>
        public UILabel labEquip;
        /// <summary>
        /// Filled by append as "name : value" lines.
        /// </summary>
        StringBuilder builder;
        /// <summary>
        /// 物品基本数据
        /// </summary>
        GoodsBasic goodsBasic;
        /// <summary>
        /// 武器副本
        /// </summary>
        EquipVO weaponVO;
        /// <summary>
        /// 武器的所有技能
        /// </summary>
        public UIButton[] skillArr;
        /// <summary>
        /// 技能信息
        /// </summary>
        SkillInfoTip skillInfoTip;
        /// <summary>
        /// Container for the skill slots; shown for equipment and again in the weapon and defensive
        /// equipment button branches.
        /// </summary>
        public GameObject skillBox;
        /// <summary>
        /// Set by the host; OnSelectItem calls it with no arguments when a select-style button is
        /// clicked.
        /// </summary>
        public MaterialComposeDelegateEvent OnSelectItemDelegateEvent;
        /// <summary>
        /// Set by the host; receives the quantity chosen for sale or decomposition.
        /// </summary>
        public SelNumDelegateEvent OnSelGoodsDelegateEvent;
        //是否仅查看
        public bool viewOnly = false;
        public void OnAwake()
        {
            btn1.AddComponent<UIEventListener>();
            btn2.AddComponent<UIEventListener>();
            btn3.AddComponent<UIEventListener>();
            builder = new StringBuilder();
        }
        /// <summary>
        /// 装备按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnEquipGoods(GameObject go)
        {            
            // Acts on the item last passed to ShowTipMsg.
            BagPackManager.Instance.EquipGoods(weaponVO.id);
        }
        /// <summary>
        /// 卸下物品
        /// </summary>
        /// <param name="go"></param>
        private void OnUnEquipGoods(GameObject go)
        {
            // Only items whose subtype is not a weapon are unequipped; for a weapon subtype the
            // click does nothing.
            GoodsInfo goosInfo = GoodsListManage.Instance.getGoodsInfo(weaponVO.id);
            if (!EquipManager.Instance.isweapon(goosInfo.subtype))
            {
                BagPackManager.Instance.UnEquipGoods(weaponVO.id);            
            }
           

        }
      
        /// <summary>
        /// 强化按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnStrengthenGoods( GameObject go)
        {
            // Below the maximum strengthening level, opens the strengthen window for this item; at
            // or above it, shows an alert instead.
            if (weaponVO.level < EquipManager.MAX_STRAN_LEVEL)
            {               
                GameObject ob = HUDManager.Instance.ShowModelWindow("StrengthenWindow");
                ob.GetComponent<StrengthenWindow>().ShowEquipInfo(weaponVO);
            }
            else
            {
                SceneManager.Instance.CurrentSence.AlertMessageTip(LanguageManager.Instance.GetValueByKey("REACH_MAX_STRAN_LEVEL"));
            }
        }
        /// <summary>
        /// 零件按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnPartsGoods(GameObject go)
        {
            // Opens the parts window for this item.
            GameObject ob = HUDManager.Instance.ShowModelWindow("WeaponWindow");

            ob.GetComponent<WeaponWindow>().ShowWeapon(weaponVO);
        }
        /// <summary>
        /// 使用按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnUseGoods(GameObject go)
        {
           
        }
        /// <summary>
        /// 出售或分解按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnSaleOrDecom(GameObject go)
        {
            // With more than one in stock the player picks a quantity in InPutNumWin, whose OK
            // callback feeds OnSelNum; with one or fewer the quantity is 1 with no dialog.
            if (weaponVO.num>1)
            {
                GameObject ob = HUDManager.Instance.ShowModelWindow("InPutNumWin");
                InPutNumWin numWin = ob.GetComponent<InPutNumWin>();
                numWin.ShowData(weaponVO);
                numWin.OnOKEvent = OnSelNum;
            }
            else
            {
                OnSelNum(1);
            }
        }

        private void OnSelectItem(GameObject go)
        {
            // A no-op until the host sets the delegate.
            if (OnSelectItemDelegateEvent!=null)
            {
                OnSelectItemDelegateEvent();
            }
        }

        private void OnSelNum(int num)
        {
            // Forwards the chosen quantity to the host, or does nothing if the delegate is unset.
            if (OnSelGoodsDelegateEvent!=null)
            {
                OnSelGoodsDelegateEvent(num);
            }
        }
        /// <summary>
        /// 获取限制职业
        /// </summary>
        string jobLimit
        {
            get {
                if (goodsBasic != null)
                {
                    switch (goodsBasic.career)
                    {
                        case 1:
                            return string.Empty;
                        case 2:
                            return string.Empty;
                        case 3:
                            return string.Empty;
                        case 4:
                            return string.Empty;
                        case 5:
                            return string.Empty;
                        case 6:
                            return string.Empty;
                    }
                }
                return string.Empty; 
            }
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="item">物品数据</param>
        /// <param name="type">显示类型</param>
        public void ShowTipMsg(EquipVO item, int type)
        {
            // Keeps the item for the button handlers; a null item returns with the panel left as
            // it was.
            weaponVO = item;
            if (weaponVO == null)
            {
                return;
            }
            // Runs before NameString, QualityString and getProperyString are read below.
            weaponVO.initProperties();

            goodsBasic = item.basic;
            //物品名称
            txtName.text = weaponVO.NameString;
            //图标
            icon.mainTexture = goodsBasic.goodsIcon();

            if (weaponVO.location == GoodsLocation.Equiping)
            {
                labEquip.text = "E";
            }
            else
            {
                labEquip.text = string.Empty;
            }
            // Hides or clears every optional part first, so a panel reused for a new item keeps
            // none of the previous item's level, stars or buttons.
            labQiangHuaLevel.gameObject.SetActive(false);
            EquipUtils.ShowStar(iconBg.transform, null);
            btn1.SetActive(false);
            btn2.SetActive(false);
            btn3.SetActive(false);
            txtMgs.transform.localPosition = new Vector3(-148, 70, 0);
            // Lower text position, used when buttons or the skill box take the upper space.
            Vector3 pos2 = new Vector3(-148, 20, 0);
            Transform st = null;

            // isEquip shows the skill box; the button section may show it again for weapons and
            // defensive equipment.
            if (weaponVO.isEquip())
            {
                skillBox.SetActive(true);
            }
            else
            {
                skillBox.SetActive(false);
            }
           
            // Slots with index above len are hidden: for a weapon len is 3, so slots 0 to 3 show;
            // otherwise len is 0 and only slot 0 shows.
            int len = 0;
            if (weaponVO.isWeapon())
            {
                len = 3;
            }
            for (int i = 0; i < skillArr.Length;i++)
            {
                if (i>len)
                {
                    skillArr[i].gameObject.SetActive(false);
                }
                else
                {
                    skillArr[i].gameObject.SetActive(true);
                }
            }
            // Fills slot i from skillList[i] when there is one; otherwise clears it and removes
            // its press handler, so an empty slot never reaches OnSkillPress.
            for (int i = 0; i < skillArr.Length; i++)
            {
                st = skillArr[i].transform;
                if (i < weaponVO.skillList.Count)
                {
                    SkillVo vo = weaponVO.skillList[i] as SkillVo;
                    st.FindChild("icon").GetComponent<UITexture>().mainTexture = ResourcesManager.Instance.LoadSkillIcon(vo.icon);
                    // The id is stored as label text because OnSkillPress reads it back from this
                    // label.
                    st.FindChild("labID").GetComponent<UILabel>().text = string.Empty + vo.id;
                    // Reuses the slot's listener if present so repeated calls do not add more
                    // components.
                    UIEventListener listener = st.gameObject.GetComponent<UIEventListener>();
                    if (listener==null)
                    {
                        listener = st.gameObject.AddComponent<UIEventListener>();
                    }
                    listener.onPress = OnSkillPress;
                }
                else
                {
                    st.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
                    st.FindChild("labID").GetComponent<UILabel>().text = string.Empty;
                    UIEventListener listener = st.gameObject.GetComponent<UIEventListener>();
                    if (listener == null)
                    {
                        listener = st.gameObject.AddComponent<UIEventListener>();
                    }
                    listener.onPress = null;
                }
            }
            // Reused for localized templates in which "#" is replaced by a number.
            string prefix=string.Empty;
            if (weaponVO.isEquip())
            {
                // LABEL2 for an item on the body, LABEL3 in every other display type.
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL2");
                }
                else
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL3");
                }
                // Sprite name is the prefix plus the quality number, e.g. quality 3 gives
                // "assembq03".
                spQuality.spriteName = "assembq0"+weaponVO.quality;
                txtQuality.text = weaponVO.QualityString;
                spQuality.gameObject.SetActive(true);
                txtQuality.gameObject.SetActive(true);
                txtPrice.gameObject.SetActive(false);
                txtNum.gameObject.SetActive(false);
                if (weaponVO.isWeapon())
                {
                    prefix = LanguageManager.Instance.GetValueByKey("LABEL4");
                    // Inserts the strengthening count into the template; the label appears only
                    // for weapons.
                    prefix = prefix.Replace("#", weaponVO.stren_num.ToString());
                    labQiangHuaLevel.text = prefix;
                    labQiangHuaLevel.gameObject.SetActive(true);
                }
                // Draws the item's stars, replacing the cleared state set earlier with null.
                EquipUtils.ShowStar(iconBg.transform, weaponVO);
                txtMgs.text = weaponVO.getProperyString();
            }
            else if (weaponVO.isFasion())
            {
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL2");
                }
                else
                {
                    txtLimit.text = LanguageManager.Instance.GetValueByKey("LABEL3");
                }

                txtMgs.text = weaponVO.getProperyString();
            }
            else if (weaponVO.isMaterial())
            {
                // Materials show their intro text, sell price and owned count instead of quality.
                txtMgs.text = weaponVO.basic.intro;
                spQuality.gameObject.SetActive(false);
                txtQuality.gameObject.SetActive(false);
                txtPrice.gameObject.SetActive(true);
                prefix = LanguageManager.Instance.GetValueByKey("LABEL5");
                prefix = prefix.Replace("#", goodsBasic.sell_price.ToString());
                txtPrice.text = prefix;
                txtNum.gameObject.SetActive(true);
                prefix = LanguageManager.Instance.GetValueByKey("LABEL6");
                prefix = prefix.Replace("#", weaponVO.num.ToString());
                txtNum.text = prefix;
            }

            // In view-only mode the buttons stay hidden from the reset above.
            if (viewOnly)
            {
                return;
            }

            //显示按钮
            if (weaponVO.isWeapon())
            {                
                // Weapon buttons: on the body, btn1 strengthens and btn3 opens parts; elsewhere,
                // btn1 equips, btn2 strengthens and btn3 opens parts.
                skillBox.SetActive(true);                
                txtMgs.transform.localPosition = pos2;
                if (type == WeaponTip.TYPE_ONBODY)
                {
                    btn1.SetActive(true);
                    btn3.SetActive(true);
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                    btn1.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
                    btn3.GetComponent<UIEventListener>().onClick = OnPartsGoods;
                }
                else
                {
                    btn1.SetActive(true);
                    btn2.SetActive(true);
                    btn3.SetActive(true);
                    btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL9");
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                    btn1.GetComponent<UIEventListener>().onClick = OnEquipGoods;
                    btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
                    btn3.GetComponent<UIEventListener>().onClick = OnPartsGoods;
                }
            }
            else if (weaponVO.isDefEquip() || weaponVO.isFasion())
            {
                // Defensive equipment also shows the skill box and lowers the text; fashion items
                // do not. For both, btn3 strengthens and btn1 unequips on the body or equips
                // otherwise.
                if (weaponVO.isDefEquip())
                {
                    skillBox.SetActive(true);
                    txtMgs.transform.localPosition = pos2;
                }
                btn1.SetActive(true);
                btn3.SetActive(true);
                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                btn3.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
                if (type == WeaponTip.TYPE_ONBODY)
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
            else if (weaponVO.isPart())
            {
                // Parts show only btn2, wired to strengthen.
                txtMgs.transform.localPosition = pos2;
                btn2.SetActive(true);                
                btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                btn2.GetComponent<UIEventListener>().onClick = OnStrengthenGoods;
                
            }
            else if (weaponVO.isMaterial())
            {
                // Materials use btn1 to hand the selection to the host and btn3 to sell or
                // decompose.
                btn2.SetActive(false);
                btn1.SetActive(true);
                btn3.SetActive(true);
                btn1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL10");
                btn1.GetComponent<UIEventListener>().onClick = OnSelectItem;
                btn3.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL11");
                btn3.GetComponent<UIEventListener>().onClick = OnSaleOrDecom;
            }
            // Runs after the category branches, so for these three display types it replaces any
            // buttons set above with btn2 alone, labelled by type and wired to OnSelectItem.
            if (type == WeaponTip.TYPE_IN_PATR || type==WeaponTip.TYPE_FOR_POLISH || type== WeaponTip.TYPE_FOR_STREN)
            {
                btn1.SetActive(false);
                btn3.SetActive(false);
                btn2.SetActive(true);
                if (type == WeaponTip.TYPE_IN_PATR)
                {
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL12");
                }
                else if (type == WeaponTip.TYPE_FOR_POLISH)
                {
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL13");
                }
                else if (type == WeaponTip.TYPE_FOR_STREN)
                {
                    btn2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL7");
                }
                
                btn2.GetComponent<UIEventListener>().onClick = OnSelectItem;
            }
        }
 
        public void OnSkillPress(GameObject go, bool isPressed)
        {
            // Press shows the tip and release closes it, so the tip stays up only while the slot
            // is held.
            if (isPressed)
            {
                // Closes any tip still open so only one is shown at a time.
                if (skillInfoTip != null)
                {
                    skillInfoTip.OnClose(null);
                    skillInfoTip = null;
                }

                string skillIDStr = go.transform.FindChild("labID").GetComponent<UILabel>().text;
                // ShowTipMsg assigns this handler only to filled slots, whose label holds a skill
                // id; int.Parse throws on empty or non-numeric text.
                int skillID = int.Parse(skillIDStr);
                SkillVo skillVO = BrateLix.Scene.Skill.SkillManager.Instance.GetPlayerSkillById(skillID);
                GameObject g = SceneManager.Instance.CurrentSence.ShowWindow("SkillInfoTip");
                skillInfoTip =g.GetComponent<SkillInfoTip>();
                skillInfoTip.SetData(skillVO);
                NGUITools.BringForward(g);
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

        /// <summary>
        /// 追加文本
        /// </summary>
        /// <param name="name"></param>
        /// <param name="num"></param>
        private void append(string name, int num)
        {
            // Adds nothing for zero or negative values; append("x", 5) adds "x : 5" and a newline.
            if (num > 0)
            {
                builder.Append(name);
                builder.Append(" : ");
                builder.Append(num);
                builder.Append("\n");
            }
        }

        public void Destory()
        {
            // Moves the panel back in draw order before destroying it through ResourcesManager.
            NGUITools.PushBack(gameObject);
            ResourcesManager.Instance.DestoryGameObject(gameObject);
        }

    }
}
