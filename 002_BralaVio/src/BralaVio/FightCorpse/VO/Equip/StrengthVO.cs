/*
 * Protobuf record with members 1 to 10: a level, lists of strings and ints, gold, cash and a prob
 * value, and each list starts out empty rather than null. The private builder and the append
 * helper are outside the contract, so they are never serialized.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using LitJson;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    [ProtoContract]
    public class StrengthVO
    {
        [ProtoMember(1)]
        public int level;
        
        [ProtoMember(2)]
        public List<string> properties = new List<string>();
        
        [ProtoMember(3)]
        public List<int> values = new List<int>();
        
        [ProtoMember(4)]
        public List<int> goodsList = new List<int>();
        
        [ProtoMember(5)]
        public List<int> goodsNumList = new List<int>();
        
        [ProtoMember(6)]
        public int gold;
        
        [ProtoMember(7)]
        public int cash;

        private StringBuilder builder = new StringBuilder();

        [ProtoMember(8)]
        public List<string> rand_properties = new List<string>();
        
        [ProtoMember(9)]
        public List<int> rand_values = new List<int>();
        
        [ProtoMember(10)]
        public int prob;
        

        public StrengthVO()
        {
        }
        /// <summary>
        /// Appends the name and then the value only when the value is positive, so append("atk", 5)
        /// adds "atk5" while 0 or -3 adds nothing.
        /// </summary>
        void append(string name,int value)
        {
            if (value > 0)
            {
                builder.Append(name);
                builder.Append(value);
            }
        }

    }
}
