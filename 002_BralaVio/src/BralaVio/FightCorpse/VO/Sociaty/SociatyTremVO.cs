/*
 * Protobuf record pairing a level with a gold amount, both starting at 0.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Sociaty
{
    [ProtoContract]
    public class SociatyTremVO
    {
        [ProtoMember(1)]
        public int level = 0;

        [ProtoMember(2)]
        public int gold = 0;
    }
}
