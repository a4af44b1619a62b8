/*
 * Item record whose basic property fetches the GoodsBasic for goods_id from GoodsListManage on its
 * first read and then caches it.
 */
using System.Xml.Serialization;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.VO.Equip
{
    public class WeaponItemVO
    {
        public int id;
        public int goods_id;
        public string name = string.Empty;
        public int type;
        public int subtype;

        private GoodsBasic _basic;
        public GoodsBasic basic
        {
            get
            {
                // A null lookup result is not cached, so the next read tries again. Changing
                // goods_id after a value is cached does not refresh it.
                if (_basic == null)
                {
                    _basic = GoodsListManage.Instance.getBasicGood(goods_id);
                }
                return _basic;
            }
            set { _basic = value; }
        }
    }
}
