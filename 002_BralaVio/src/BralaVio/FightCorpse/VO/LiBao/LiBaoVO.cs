/*
 * Protobuf record of id, goods, price, present, dec and payid. Only payid starts as an empty
 * string; goods, present and dec start as null.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.LiBao
{
    [ProtoContract]
    public class LiBaoVO
    {
        [ProtoMember(1)]
        public int id;
        
        [ProtoMember(2)]
        public string goods;
        
        [ProtoMember(3)]
        public float price;
        
        [ProtoMember(4)]
        public string present;
        
        [ProtoMember(5)]
        public string dec;

        [ProtoMember(6)]
        public string payid = string.Empty;
    }
}
