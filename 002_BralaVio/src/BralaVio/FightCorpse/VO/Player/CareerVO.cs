/*
 * Protobuf record of career_id, energy_time, gold, cash, love and cell_num ints plus a goods
 * string, carried as members 1 to 7. goods starts as null, not as an empty string.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Player
{
    [ProtoContract]
    public class CareerVO
    {
        [ProtoMember(1)]
        public int career_id;
        
        [ProtoMember(2)]
        public int energy_time;
        
        [ProtoMember(3)]
        public int gold;
        
        [ProtoMember(4)]
        public int cash;
        
        [ProtoMember(5)]
        public int love;
        
        [ProtoMember(6)]
        public int cell_num;
        
        [ProtoMember(7)]
        public string goods;
    }
}
