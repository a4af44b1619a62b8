/*
 * Builds one row of the dungeon star-award list: the star count needed, an icon for each reward,
 * and a claim button. SetData turns the award record into icons through AddItem. Currency-like
 * rewards are numeric fields and goods come from a comma-separated string. When the city's current
 * stars reach the threshold, the claim button is wired to raise OnGetAwardDelegateEvent with the
 * same award record. Otherwise the row is greyed out and the button is left without a listener.
 */
using System;
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FubenAwardItem : MonoBehaviour
    {
        public delegate void GetAwardDelegateEvent(FuBenAwardVO vo);

        public UISprite spBg;
        public UILabel labStar;
        public GameObject btnAward;
        public GameObject itemsList;
        /// <summary>
        /// Scroll view from the parent list; each icon gets a drag forwarder to it, so dragging an
        /// icon scrolls the whole list.
        /// </summary>
        private UIScrollView listView;
        private FuBenAwardVO fuBenAwardVO;
        /// <summary>
        /// Running slot counter for AddItem. It is never reset, so icons added by a second SetData
        /// call continue after the first set.
        /// </summary>
        private int item_index;
        public FubenAwardItem.GetAwardDelegateEvent OnGetAwardDelegateEvent;

        private enum ItemType {
            OTHER,
            GOODS
        }
        
        public void SetData(CityVO cityVO, FuBenAwardVO vo, UIScrollView view) {
            this.fuBenAwardVO = vo;
            btnAward.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("FUBEN_GET_AWARD");
            listView = view;
            labStar.text = "X" + vo.star.ToString();
            if (vo.exp > 0) {
                // Each numeric reward uses a fixed icon id: exp loads "icon_5", gold "icon_1",
                // cash "icon_2", energy "icon_3" and love "icon_4". Zero or negative amounts add
                // no icon.
                AddItem(ItemType.OTHER, 5, vo.exp);
            }
            if (vo.gold > 0) {
                AddItem(ItemType.OTHER, 1, vo.gold);
            }
            if (vo.cash > 0) {
                AddItem(ItemType.OTHER, 2, vo.cash);
            }
            if (vo.energy > 0) {
                AddItem(ItemType.OTHER, 3, vo.energy);
            }
            if (vo.love > 0) {
                AddItem(ItemType.OTHER, 4, vo.love);
            }
            if (vo.goods != string.Empty) {
                // Entries are "typeId|star|count" separated by commas. For example "101|2|3" adds
                // goods type 101 at star 2 with "X3". An entry with fewer than three parts or a
                // non-numeric part makes the parse throw.
                string[] arr = vo.goods.Split(',');
                foreach (string s in arr) {
                    string[] ss = s.Split('|');
                    AddItem(ItemType.GOODS, int.Parse(ss[0]), int.Parse(ss[1]), int.Parse(ss[2]));
                }
            }
            // Below the required star count the row is greyed and the button component is
            // disabled. No click listener is added, so the award cannot be claimed.
            if (cityVO.curStar < vo.star) {
                spBg.spriteName = "tanchuangmb02";
                btnAward.GetComponent<UIButton>().enabled = false;
                btnAward.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "hsanniu01";
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = new Color(221 / 255.0f, 223 / 255.0f, 226 / 255.0f);
                btnAward.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = new Color(109 / 255.0f, 109 / 255.0f, 109 / 255.0f);
            } else {
                btnAward.AddComponent<UIEventListener>().onClick = OnGetAward;
            }
        }

        private void AddItem(ItemType type, int id, int num) {
            // Non-goods rewards have no star, so they pass 0.
            AddItem(type, id, 0, num);
        }

        private void AddItem(ItemType type, int id, int star, int num) {
            WeaponItem item = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
            item.width = 88;
            item.height = 88;
            item.icon.width = item.width - 10;
            item.icon.height = item.height - 10;
            Transform tf = item.transform;
            tf.parent = itemsList.transform;
            // Slots are 100 units apart starting at x = 5, so the third icon sits at x = 205.
            tf.localPosition = new Vector3(item_index*100 + 5, 0, 0);
            tf.localScale = Vector3.one;
            GameObject go = item.gameObject;
            go.AddComponent<UIDragScrollView>().scrollView = listView;
            if (type == ItemType.OTHER) {
                // Currency rewards have no goods data: the item is cleared, and only the icon
                // texture and count are set.
                item.SetData(null);
                item.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + id);
                item.labCount.transform.localPosition = new Vector3(33,-27,0);
                item.labCount.text = "X" + num;
            } else {
                GoodsInfo info = GoodsListManage.Instance.MakeGoodsInfoByTypeId(id);
                EquipVO goods = EquipManager.Instance.GetEquipByGoodsInfo(info);
                // The star comes from the award string, not from the player's copy.
                goods.star = star;
                if (goods.isMaterial() || goods.isMedicinal()) {
                    // For stackable goods, num is set to the quantity the player holds when the
                    // bag has that type. The label still shows the reward count.
                    info = GoodsListManage.Instance.getOneTypeGoods(id);
                    if (info != null) {
                        goods.num = info.num;
                    }
                    item.showNum = true;
                    item.SetData(goods);
                    item.labCount.transform.localPosition = new Vector3(33, -27, 0);
                    item.labCount.text = "X" + num;
                } else {
                    item.SetData(goods);
                }
                item.ClickItemDelegateEvent = OnShowGoodsInfo;
            }
            // Whichever branch ran, the count label is then moved to x = 0; the y of -27 set above
            // stays.
            Vector3 v = item.labCount.transform.localPosition;
            v.x = 0;
            item.labCount.transform.localPosition = v;
            item_index++;
        }

        public void OnShowGoodsInfo(EquipVO item) {
            EquipUtils.ShowGoodsTips(item);
        }

        private void OnGetAward(GameObject go) {
            if (OnGetAwardDelegateEvent != null) {
                OnGetAwardDelegateEvent(fuBenAwardVO);
            }
        }


    }
}
