/*
 * Protobuf-serializable row for one strengthening star level, holding an int star and float num,
 * provalue, goods_num, gold and cash values; nothing here is computed.
 */
namespace BralaVio.FightCorpse.VO.Equip
{
    [ProtoBuf.ProtoContract]
    public class StrengthStarVO
    {
        [ProtoBuf.ProtoMember(1)]
        public int star;

        [ProtoBuf.ProtoMember(2)]
        public float num;

        [ProtoBuf.ProtoMember(3)]
        public float provalue;

        [ProtoBuf.ProtoMember(4)]
        public float goods_num;

        [ProtoBuf.ProtoMember(5)]
        public float gold;

        [ProtoBuf.ProtoMember(6)]
        public float cash;
    }
}
