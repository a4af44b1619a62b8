/*
 * Protobuf record of four ints, goods_id, num, gold and compose_goods, carried as members 1 to 4
 * in that order.
 */
using System.Xml.Serialization;
using LitJson;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Material
{
    [ProtoContract]
    public class MaterialComposeVO
    {
        [ProtoMember(1)]
        public int goods_id;
        
        [ProtoMember(2)]
        public int num;
        
        [ProtoMember(3)]
        public int gold;
        
        [ProtoMember(4)]
        public int compose_goods;

    }
}
