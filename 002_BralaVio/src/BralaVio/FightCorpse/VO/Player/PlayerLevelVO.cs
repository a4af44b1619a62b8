/*
 * Protobuf record of twelve int members: level, exp, hp, speed, energy, att, def, hit, dodge,
 * crit, ten and crit_hurt, numbered 1 to 12 in declaration order. A new member needs a fresh
 * number, because reusing one would misread existing data.
 */
using System.Xml.Serialization;
using LitJson;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Player
{
    [ProtoContract]
    public class PlayerLevelVO
    {
        [ProtoMember(1)]
        public int level;
        
        [ProtoMember(2)]
        public int exp;
        
        [ProtoMember(3)]
        public int hp;
        
        [ProtoMember(4)]
        public int speed;
        
        [ProtoMember(5)]
        public int energy;
        
        [ProtoMember(6)]
        public int att;
        
        [ProtoMember(7)]
        public int def;
        
        [ProtoMember(8)]
        public int hit;
        
        [ProtoMember(9)]
        public int dodge;
        
        [ProtoMember(10)]
        public int crit;
        
        [ProtoMember(11)]
        public int ten;

        [ProtoMember(12)]
        public int crit_hurt;

    }
}
