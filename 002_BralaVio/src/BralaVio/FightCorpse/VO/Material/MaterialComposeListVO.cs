/*
 * Protobuf record pairing a goods_id with a type, carried as members 1 and 2.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Material
{
    [ProtoContract]
    public class MaterialComposeListVO
    {
        [ProtoMember(1)]
        public int goods_id;
        
        [ProtoMember(2)]
        public int type;
    }
}
