/*
 * protobuf-net contract for one cash-shop row. The ProtoMember numbers 1 to 10 are the field tags
 * in the serialized table, so changing a number stops existing data from reading into that field.
 */
using ProtoBuf;
namespace BrateLix.Scene.Shop.Vo
{
    [ProtoContract]
    public class CashShopVO
    {
        [ProtoMember(1)]
        public int id; //序号

        [ProtoMember(2)]
        public int cash;  //购买次数

        [ProtoMember(3)]
        public int first_present; //赠送

        [ProtoMember(4)]
        public int present; //赠送

        [ProtoMember(5)]
        public int limitbuy;//限制购买

        [ProtoMember(6)]
        public float price; //价格

        [ProtoMember(7)]
        public string dec;//描述

        [ProtoMember(8)]
        public string icon;//图标

        [ProtoMember(9)]
        public int recommond; //1推荐

        [ProtoMember(10)]
        public string identifier; //产品ID
    }
}
