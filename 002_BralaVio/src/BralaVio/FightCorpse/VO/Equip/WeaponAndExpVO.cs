/*
 * Protobuf record of three ints, level, exp and top, carried as members 1 to 3.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    [ProtoContract]
    public class WeaponAndExpVO
    {
        [ProtoMember(1)]
        public int level;
        
        [ProtoMember(2)]
        public int exp;
        
        [ProtoMember(3)]
        public int top;
    }
}
