/*
 * Protobuf drop settings per type and star, holding a property count plus two property strings
 * that start empty.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO
{
	[ProtoContract]
	public class DropEquipConfigVO
	{
		[ProtoMember(1)]
		public int type;
		
		[ProtoMember(2)]
		public int  star;
		
		[ProtoMember(3)]
		public int propety_num;
		
		[ProtoMember(4)]
		public string propeties=string.Empty;
		
		//对应属性百分比的权重
		[ProtoMember(5)]
		public string propeties_pro=string.Empty;
		
	}


}
