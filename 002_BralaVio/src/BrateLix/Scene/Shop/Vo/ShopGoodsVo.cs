/*
 * protobuf-net contract for one shop goods row, with tags 1 to 11 matching the serialized table.
 * The limited-time start and end times are stored as plain ints.
 */
using ProtoBuf;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.Shop.Vo
{
    [ProtoContract]
    public class ShopGoodsVo
    {
        [ProtoMember(1)]
        public int id; //序号

        [ProtoMember(2)]
        public int goods_id; //物品ID

        [ProtoMember(3)]
        public int star; //星级

        [ProtoMember(4)]
        public int price;  //价格

        [ProtoMember(5)]
        public int honour; //购买功勋

        [ProtoMember(6)]
        public int xs_price; //限时价格

        [ProtoMember(7)]
        public int xs_start_time; //开始时间

        [ProtoMember(8)]
        public int xs_end_time; //结束时间

        [ProtoMember(9)]
        public int limit_num; //限购数量

        [ProtoMember(10)]
        public int limit_day;

        [ProtoMember(11)]
        public string payid;

        /// <summary>
        /// Has no ProtoMember tag, so deserialization never sets it and it stays at its default
        /// until code assigns it.
        /// </summary>
        public GoodsBasic basic;
    }
}
