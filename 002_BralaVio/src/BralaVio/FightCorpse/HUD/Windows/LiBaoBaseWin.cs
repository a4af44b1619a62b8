/*
 * Gift-pack window that lists a pack's rewards as WeaponItem cells and claims the pack from the
 * server, going through a payment check first when the pack has a price. OnStart subscribes to
 * server data, wires the claim button and picks which labels show based on GiftManager. SetData
 * parses the goods string and builds one cell per entry. GetHandler leads to SubmitHandler, which
 * sends CMD30007. The reply opens GetGoodsWin with the received goods and closes this window, and
 * OnClose removes the subscription.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene;
using BralaVio.FightCorpse.VO.LiBao;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using SDK.Reference;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class LiBaoBaseWin : BaseWindow
    {
        LiBaoVO liBaoVO;

        public Transform goodsList;
        public GameObject btnGet;
        public GameObject labPay;
        public GameObject labGet;
        public GameObject labKuGou;
        public UILabel labPrice;
        public GameObject tips;
        public bool isCZLiBao;

        public override void OnStart()
        {
            base.OnStart();
            // Paired with the removal in OnClose.
            NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;

            this.btnGet.AddComponent<UIEventListener>().onClick = this.GetHandler;
            if (labPrice != null)
            {
                this.labPrice.text = "0.1";
            }

            if (this.tips != null)
            {
                if (GiftManager.Instance.ShowPrice())
                {
                    this.tips.SetActive(true);
                }
                else
                {
                    this.tips.SetActive(false);
                }
            }
            //测试 是否显示SDK的加载按钮
            if (GiftManager.Instance.ShowButton())
            {
                // When ShowButton is true the pay label shows and the get label hides, otherwise
                // the reverse; each optional reference is null-checked.
                if (this.labPay != null)
                {
                    this.labPay.SetActive(true);
                }
                if (this.labGet != null)
                {
                    this.labGet.SetActive(false);
                }
            }
            else
            {
                if (this.labPay != null)
                {
                    this.labPay.SetActive(false);
                }
                if (this.labGet != null)
                {
                    this.labGet.SetActive(true);
                }
            }
            if (this.labKuGou != null)
            {
                this.labKuGou.SetActive(false);
            }
        }

        /// <summary>
        /// 设置奖励内容
        /// </summary>
        public void SetData(LiBaoVO vo)
        {
            liBaoVO = vo;
            // A null pack is still stored, so GetHandler then does nothing.
            if (liBaoVO == null)
            {
                return;
            }

            WeaponItem weaponItem = null;
            int cell = 0;

            bool isSet;
            // Entries are comma-separated, each "id|count" or "id|count|star": "1001|2|3,2005|10"
            // gives goods 1001 x2 at star 3 and goods 2005 x10 at star 1; a non-numeric field
            // makes int.Parse throw.
            string[] goodsArr = liBaoVO.goods.Split(',');
            foreach (string item in goodsArr)
            {
                string[] oneGoodsArr = item.Split('|');
                int goodsId = int.Parse(oneGoodsArr[0]);
                int num = int.Parse(oneGoodsArr[1]);
                int star = 1;
                string goodsName = string.Empty;
                if (oneGoodsArr.Length > 2)
                {
                    star = int.Parse(oneGoodsArr[2]);
                }

                isSet = false;

                // Each cell is parented to the list and given the list's layer so the same camera
                // renders it.
                weaponItem = this.InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
                weaponItem.transform.parent = goodsList.transform;
                NGUITools.SetLayer(weaponItem.gameObject, this.goodsList.gameObject.layer);
                NGUITools.SetChildLayer(weaponItem.transform, this.goodsList.gameObject.layer);

                // Cells are spaced 91 units apart: cell 0 at x=0, cell 2 at x=182.
                weaponItem.transform.localPosition = new Vector3(cell * 91, 0, 0);
                weaponItem.transform.localScale = Vector3.one;
                weaponItem.showNum = true;

                GoodsBasic basicGood = GoodsListManage.Instance.getBasicGood(goodsId);
                // Only when a basic goods record exists is a click handler attached, and this
                // happens even if no EquipVO is found.
                if (basicGood != null)
                {
                    //不是同类新手包 首先查找玩家背包 若有玩家背包的物品 若无  重新创建物品
                    GoodsInfo goodsInfo = GoodsListManage.Instance.getOneTypeGoods(goodsId);
                    // A matching backpack entry is used if found; otherwise one is built from the
                    // type id, and only then is goodsName filled, so a found non-equipment item's
                    // label is just "x" plus the count.
                    if (goodsInfo == null)
                    {
                        goodsInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goodsId);
                        goodsName = goodsInfo.name;
                    }
                    // The star from the goods string is applied before the goods info is turned
                    // into an EquipVO.
                    goodsInfo.star = star;

                    EquipVO equipItem = EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);
                    if (equipItem != null)
                    {
                        if (equipItem.isEquip())
                        {
                            //为武器
                            weaponItem.SetData(equipItem);
                            // Equipment cells show no count label.
                            weaponItem.labCount.text = string.Empty;
                        }
                        else
                        {
                            weaponItem.SetData(equipItem, num);
                            //物品信息
                            weaponItem.labCount.text = goodsName + "x" + num;
                        }

                        isSet = true;
                    }


                    //添加点击事件
                    weaponItem.ClickItemDelegateEvent = OnShowGoodsInfo;
                }
                // Fallback when there is no basic record or no EquipVO: the cell is cleared, its
                // icon is loaded as "icon_" plus the id, and the count label shows.
                if (isSet == false)
                {
                    weaponItem.SetData(null);

                    //资源
                    weaponItem.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + goodsId);
                    weaponItem.labCount.text = " x" + num;
                }
                cell += 1;
            }

            //居中
            Vector3 temppos = goodsList.localPosition;
            // x is set to the negative of the table's horizontal padding.
            temppos.x = -goodsList.GetComponent<UITable>().padding.x;
            goodsList.localPosition = temppos;
        }

        public void OnShowGoodsInfo(BralaVio.FightCorpse.VO.Equip.EquipVO item)
        {
            BralaVio.FightCorpse.Utils.EquipUtils.ShowGoodsTips(item);
        }

        private void GetHandler(GameObject go)
        {
            if (liBaoVO == null)
            {
                return;
            }
            // Priced packs go through PayMentCheck with SubmitHandler as the callback; free packs
            // are submitted at once.
            if (liBaoVO.price > 0)
            {
                SceneManager.Instance.CurrentSence.PayMentCheck(liBaoVO.payid, SubmitHandler);
            }
            else
            {
                SubmitHandler();
            }
        }

        private void SubmitHandler()
        {
            CCMD30007 ccmd = new CCMD30007();
            ccmd.id = liBaoVO.id;
            this.SendDataToServer((ushort)CMDConst.CMD30007, ccmd);
        }

        /// <summary>
        /// 收到服务器数据
        /// </summary>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMDConst.CMD30007: //领取礼包
                    // GetGoodsWin opens only if goods were received, but the window closes after
                    // every reply.
                    if (data.gotGoodsDic.Values.Count > 0)
                    {
                        GetGoodsWin getWin = this.ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
                        getWin.SetData(data.gotGoodsDic);
                    }
                    this.Close();
                    break;
            }
        }

        public override void OnClose(GameObject button)
        {
            // The server-data handler is removed before the base close runs.
            NetManager.Instance.OnReceiveServerData -= this.OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
