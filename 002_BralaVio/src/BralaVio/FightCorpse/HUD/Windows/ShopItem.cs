/*
 * Fills one shop row from a ShopGoodsVo. It draws stars from the equipment built for the goods id,
 * then sets the name, the icon and a price whose form depends on the type argument.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Common;
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ShopItem : MonoBehaviour
    {
       
        public UILabel labPrice;
        public UILabel labName;
        public UITexture icon;
        public UISprite price_icon;
        public GameObject btnBuy;
        public GameObject btnTry;

        public ShopGoodsVo shopGoodsVO;

        public void SetData(int type,ShopGoodsVo vO )
        {
            shopGoodsVO = vO;
            BrateLix.Scene.VO.BackPack.GoodsInfo gInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(shopGoodsVO.goods_id);
            EquipVO equipVO =  EquipManager.Instance.GetEquipByGoodsInfo(gInfo);
            // Stars are drawn before the basic check, so goods without basic data still get stars
            // but keep the row's existing name, icon and price.
            EquipUtils.ShowStar(this.transform, equipVO);
            if (shopGoodsVO.basic == null)
            {
                return;
            }
            labName.text = shopGoodsVO.basic.goods_name;
            icon.mainTexture = shopGoodsVO.basic.goodsIcon();

            // Type 0 hides the currency icon and uses a localized template with "#" replaced by
            // the price; for example, a template "X #" with price 30 gives "X 30".
            if (type == 0)
            {
                price_icon.gameObject.SetActive(false);
                string text = LanguageManager.Instance.GetValueByKey("CASHSHOP_PRICE");
                text = text.Replace("#", shopGoodsVO.price.ToString());
                labPrice.text = text;
            }
            else
            {
                // Type 1 shows honour with a 50x50 honour icon; any other type shows price with
                // the icon as set in the prefab.
                if (type == 1)
                {
                    labPrice.text = shopGoodsVO.honour.ToString();
                    price_icon.spriteName = "honour";
                    price_icon.width = 50;
                    price_icon.height = 50;
                }
                else
                {
                    labPrice.text = shopGoodsVO.price.ToString();
                }
                // Outside type 0, goods of basic type 5 move the buy button aside and show the try
                // button.
                if (shopGoodsVO.basic.type == 5)
                {
                    btnBuy.transform.localPosition = new Vector3(71, -99, 0);
                    btnTry.gameObject.SetActive(true);
                }
            }
        }
    }
}
