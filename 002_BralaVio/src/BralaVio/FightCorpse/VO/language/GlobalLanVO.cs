/*
 * Protobuf record of type, key and value. key is member 3 and value is member 2, so the
 * declaration order differs from the wire numbering.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.language
{
    [ProtoContract]
    public class GlobalLanVO
    {
        [ProtoMember(1)]
        public int type = 0;

        [ProtoMember(3)]
        public string key = string.Empty;

        [ProtoMember(2)]
        public string value = string.Empty;
    }
}
