/*
 * Static UI helpers for equipment: formatting property values, lighting the star icons under an
 * item, and opening a view-only WeaponTip. A tip can be opened for a goods instance id, an
 * EquipVO, or a goods type id. For a type id, a GoodsInfo is built by GoodsListManage, given a
 * star, and turned into an EquipVO marked as basic info before it is shown.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.Utils
{
    public class EquipUtils
    {
        // percent values are stored per 10000: 1500 -> "15%"
        public static string MakeEquipPropertyValue(int value, bool isPercent)
        {
            // Float division keeps fractions: 1234 shows as "12.34%", and a flat value stays an
            // integer.
            return isPercent ? (value / 100f) + "%" : value.ToString();
        }

        public static string MakeEquipBasicPropertyValue(int min, int max, bool isPercent)
        {
            // For example, flat values 100 and 250 give "100~250".
            return MakeEquipPropertyValue(min, isPercent) + "~" + MakeEquipPropertyValue(max, isPercent);
        }

        // the stars of an item: child "star" with "star1".."star5"; none for goods that are not equipment
        public static void ShowStar(Transform item, EquipVO vo)
        {
            // A null VO or a non-equipment item gives 0 stars, which hides the whole star row.
            ShowStar(item, vo != null && vo.isEquip() ? vo.star : 0);
        }

        public static void ShowStar(Transform item, int star)
        {
            // An item with no child of this name is left unchanged.
            Transform stars = item.FindChild("Star");
            if (stars == null) return;
            stars.gameObject.SetActive(star > 0);
            // Stars 1 to 5: star 3 turns star1 to star3 on and star4 and star5 off; any value
            // above 5 lights all five.
            for (int i = 1; i < 6; i++)
            {
                Transform s = stars.FindChild("star" + i);
                if (s != null) s.gameObject.SetActive(i <= star);
            }
        }

        // a view-only WeaponTip of a goods row
        public static void ShowGoodsTips(int id)
        {
            ShowGoodsTips(EquipManager.Instance.GetEquipById(id));
        }

        public static void ShowGoodsTips(EquipVO vo)
        {
            // A null VO, for example from an unknown id, opens no window.
            if (vo == null) return;
            WeaponTip tip = SceneManager.Instance.CurrentSence.ShowWindow("WeaponTip").GetComponent<WeaponTip>();
            tip.viewOnly = true;
            tip.ShowTipMsg(vo, WeaponTip.TYPE_ONBODY);
        }

        public static void ShowGoodsTipsByGoodsId(int goods_id)
        {
            // Goods looked up by type are shown at star 1.
            ShowGoodsBasicTips(goods_id, 1);
        }

        // the tip of a goods type (its value ranges), as it comes at that star
        public static void ShowGoodsBasicTips(int goods_id, int star)
        {
            GoodsInfo info = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goods_id);
            // An unknown goods type id opens nothing.
            if (info == null) return;
            info.star = star;
            EquipVO vo = EquipManager.Instance.GetEquipByGoodsInfo(info);
            vo.isBasicInfo = true;
            ShowGoodsTips(vo);
        }
    }
}
