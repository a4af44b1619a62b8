/*
 * Buys the VIP pack: clicking OK fetches cash-shop entry 5 and passes its identifier to the
 * scene's payment check, whose callback, DoBuyItem, reports the purchase tagged "vip".
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using BrateLix.HUD.Windows;
    using BrateLix.Scene;
    using BrateLix.Scene.Shop;
    using BrateLix.Scene.Shop.Vo;

    public class VipWindow : BaseWindow
    {
        public GameObject btnOK;
        private CashShopVO cashShopVO;

        /// <summary>
        /// Reads the cashShopVO stored by OnBuyItem, so it only works after that call.
        /// </summary>
        public void DoBuyItem()
        {
            SceneManager.Instance.OnPayCallBack(this.cashShopVO.id, this.cashShopVO.identifier, "vip");
        }

        public void OnBuyItem(GameObject button)
        {
            this.cashShopVO = ShopManager.Instance.GetCashShopVO(5);
            SceneManager.Instance.CurrentSence.PayMentCheck(this.cashShopVO.identifier, new DelegateEvent(this.DoBuyItem));
        }

        public override void OnAwake()
        {
            base.OnAwake();
            this.btnOK.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnBuyItem);
        }
    }
}
