/*
 * Fills one cash-shop entry from a CashShopVO: the localized recommend, cash and price texts, the
 * icon texture and the description. The VO is kept in the public field so the list window can read
 * it back when this entry is clicked.
 */
using BrateLix.Scene.Shop.Vo;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 商品的条目
    /// </summary>
    public class CashShopItem : UnityEngine.MonoBehaviour
    {
        public UILabel labRecommand;

        public UITexture icon;

        public UILabel labCash;

        public UILabel labPrice;

        public UILabel labDec;

        public CashShopVO cashShopVO;

        public void setData(CashShopVO vo)
        {
            cashShopVO = vo;
            labRecommand.text = LanguageManager.Instance.GetValueByKey("CASHSHOP_REC");
            icon.mainTexture = ResourcesManager.Instance.LoadCashShopIcon(cashShopVO.icon);
            // The recommend badge, which is the label's parent object, shows only when recommond
            // equals 1.
            if (cashShopVO.recommond == 1)
            {
                labRecommand.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                labRecommand.transform.parent.gameObject.SetActive(false);
            }
            string str = LanguageManager.Instance.GetValueByKey("CASHSHOP_CASH");
            // The localized templates use '#' as the slot for the number, and every '#' in the
            // text is replaced.
            str = str.Replace("#", cashShopVO.cash.ToString());
            labCash.text = str;

            str = LanguageManager.Instance.GetValueByKey("CASHSHOP_PRICE");
            str = str.Replace("#", cashShopVO.price.ToString());

            labPrice.text = str;
            labDec.text = cashShopVO.dec;
        }
    }
}
