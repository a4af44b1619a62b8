/*
 * Protobuf record of job, sex, two EquipVO values (bodyUp and weapon) and a goods string. Member
 * numbers skip 3, 4, 6 and 7.
 */
using System.Xml.Serialization;
using BralaVio.FightCorpse.VO.Equip;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Role
{
    [ProtoContract]
    public class RoleVO
    {
        [ProtoMember(1)]
        public int job;

        [ProtoMember(2)]
        public int sex;

        [ProtoMember(5)]
        public EquipVO bodyUp;

        [ProtoMember(8)]
        public EquipVO weapon;

        [ProtoMember(9)]
        public string goods = string.Empty;
    }
}
