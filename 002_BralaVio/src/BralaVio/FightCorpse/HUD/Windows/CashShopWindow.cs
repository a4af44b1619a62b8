/*
 * Lists the cash-shop products and starts a purchase when one is tapped. On start it builds one
 * CashShopItem for each entry in ShopManager's cashShopList, placed under the table. A click
 * stores that item's VO in cashShopVO and asks the current scene to run its payment check, with
 * DoBuyItem as the callback. DoBuyItem then passes the stored VO's id and identifier to
 * SceneManager. The selection lives in a single field, so the callback uses whichever item was
 * tapped last.
 */
using UnityEngine;
using System;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Shop;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Shop.Vo;
using Welrinex.GameBase.SDK;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 充值 界面
    /// </summary>
    public class CashShopWindow : BrateLix.HUD.Windows.BaseWindow
    {
        public UIScrollView listView;

        public UITable listContent;

        public UILabel labNotice;

        private CashShopVO cashShopVO;

        public override void OnAwake()
        {
            // Set before base.OnAwake so the base window sees the flag during its own setup.
            disableMainButton = true;
            labNotice.text = LanguageManager.Instance.GetValueByKey("SHOUCHONG_FANBEI");
            base.OnAwake();
        }

        public override void OnStart()
        {
            base.OnStart();
            ShowList();
            ShowOnTop();
        }

        private void clearList()
        {
            for (int i = 0, imax = listContent.transform.childCount; i < imax; i++)
            {
                Transform child = listContent.transform.GetChild(i);
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        //显示商品列表  
        private void ShowList()
        {
            foreach (CashShopVO vo in ShopManager.Instance.cashShopList)
            {
                AddItem(vo);
            }
            // ResetPosition runs after all items are added, so the scroll view returns to its
            // start with the full list in place.
            listView.ResetPosition();
        }
        /// <summary>
        /// 添加一个商品
        /// </summary>
        private void AddItem(CashShopVO cashShopVO)
        {
            Transform cardItemTr = null;
            CashShopItem cardItem = InstantiateHUDObject("CashShopItem").GetComponent<CashShopItem>();
            cardItemTr = cardItem.transform;
            cardItem.setData(cashShopVO);

            // Each item gets its own click listener, plus a drag forwarder so swiping on an item
            // still scrolls listView.
            cardItem.gameObject.AddComponent<UIEventListener>().onClick = OnBuyItem;
            cardItem.gameObject.AddComponent<UIDragScrollView>().scrollView = listView;

            cardItemTr.parent = listContent.transform;
            cardItemTr.localPosition = Vector3.zero;
            cardItemTr.localScale = Vector3.one;


            // Setting repositionNow lets the table lay out its children again after the new item
            // is added.
            listContent.repositionNow = true;
        }

        /// <summary>
        /// 选择了商品
        /// </summary>
        /// <param name="button">相应的游戏物体</param>
        public void OnBuyItem(GameObject button)
        {
            // The clicked object carries a CashShopItem, and its VO is kept for the payment
            // callback.
            cashShopVO = button.GetComponent<CashShopItem>().cashShopVO;
            SceneManager.Instance.CurrentSence.PayMentCheck(cashShopVO.identifier, DoBuyItem);
        }

        public void DoBuyItem()
        {
            // The identifier is passed for both of the last two arguments.
            SceneManager.Instance.OnPayCallBack(cashShopVO.id, cashShopVO.identifier,cashShopVO.identifier);
        }
    }
}
