/*
 * Three protobuf contracts: property value strings per type and quality, settings per star, and
 * costs per quality and count. Every string except property has no initializer and starts null.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    [ProtoContract]
    public class EquipPolishPropertiesVO
    {
        //类型
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int quality;
        // 属性加成
        [ProtoMember(3)]
        public string name;
		
        [ProtoMember(4)]
        public string propeties_value;

        [ProtoMember(5)]
        public string propeties_value_pro;
    }

    /// <summary>
    /// Tags do not follow declaration order: property is tag 6 and provalue is tag 7. Encoded data
    /// follows the tags, so renumbering them makes existing payloads unreadable.
    /// </summary>
    [ProtoContract]
    public class EquipPolishStarVO
    {
        [ProtoMember(1)]
        public int star;

        //属性加成
        [ProtoMember(6)]
        public string property=string.Empty;
		
        [ProtoMember(2)]
        public int propety_num;
		
        [ProtoMember(3)]
        public float gold;
		
        [ProtoMember(4)]
        public float cash;
		
        [ProtoMember(5)]
        public int material_num;
		
        [ProtoMember(7)]
        public float provalue;
    }

    [ProtoContract]
    public class EquipPolishVO
    {
        [ProtoMember(1)]
        public int quality;
        
		[ProtoMember(2)]
        public int polishCount;
        
		/// <summary>
		/// gold and cash are ints here but floats in EquipPolishStarVO.
		/// </summary>
		[ProtoMember(3)]
        public int gold;
        
		[ProtoMember(4)]
        public int cash;
        
		[ProtoMember(5)]
        public int material;
        
		[ProtoMember(6)]
        public int material_num;
        
		[ProtoMember(7)]
        public int equiplevel ;
        
		[ProtoMember(8)]
        public string  propeties;

        [ProtoMember(9)]
        public string propeties_pro;
    }
}
