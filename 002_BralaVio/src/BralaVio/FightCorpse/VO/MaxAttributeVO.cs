/*
 * Protobuf record of a level and seven int stats (hp, def, hit, dodge, crit, ten and attack),
 * numbered 1 to 8 in declaration order. Renumbering any of them would misread stored data.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO
{
    [ProtoContract]
    public class MaxAttributeVO
    {
        [ProtoMember(1)]
        public int level;
        
        [ProtoMember(2)]
        public int hp;
        
        [ProtoMember(3)]
        public int def;
        
        [ProtoMember(4)]
        public int hit;
        
        [ProtoMember(5)]
        public int dodge;
        
        [ProtoMember(6)]
        public int crit;
        
        [ProtoMember(7)]
        public int ten;
        
        [ProtoMember(8)]
        public int attack;
    }
}
