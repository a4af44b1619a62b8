/*
 * Protobuf record pairing an int sex with a name string, carried as members 1 and 2.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Role
{
    [ProtoContract]
    public class RandNameVo
    {
        [ProtoMember(1)]
        public int sex;

        [ProtoMember(2)]
        public string name;
    }
}
