/*
 * Protobuf record for one collection entry: type, goods id, star rank, and gold and cash amounts.
 * Status is runtime-only and is not serialized.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO.TuJian
{
    [ProtoContract]
    public class TuJianVO
    {
        [ProtoMember(1)]
        public int type;
        [ProtoMember(2)]
        public int goods_id;
        [ProtoMember(3)]
        public int star;
        [ProtoMember(4)]
        public int gold;
        [ProtoMember(5)]
        public int cash;

        //0,1,2 status default 0
        public int status = 0;


    }
}
