/*
 * Protobuf contract pairing a type and star with a name and two value strings, each of which
 * starts empty rather than null.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
	[ProtoContract]
	public class DropEquipProValueVO
	{
		[ProtoMember(1)]
		public int type;
		
		[ProtoMember(2)]
		public int  star;
		
		[ProtoMember(3)]
		public string name=string.Empty;	
		
		[ProtoMember(4)]
		public string propeties_value=string.Empty;
		
		//对应属性百分比的权重
		[ProtoMember(5)]
		public string propeties_value_pro=string.Empty;

	}
	
}
