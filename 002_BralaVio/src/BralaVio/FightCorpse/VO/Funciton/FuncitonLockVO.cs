/*
 * Protobuf record of id, name, level, order and showeffect. isOpen has no ProtoMember, so it stays
 * outside the contract and is set only locally.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Funciton
{
    [ProtoContract]
    public class FuncitonLockVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name = string.Empty;

        [ProtoMember(3)]
        public int level;

        [ProtoMember(4)]
        public int order;

        [ProtoMember(5)]
        public int showeffect;

        public bool isOpen;
    }
}
