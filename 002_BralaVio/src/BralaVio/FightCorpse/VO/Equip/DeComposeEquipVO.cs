/*
 * Protobuf contract holding type, subtype and star numbers plus three strings that have no
 * initializer and so start null.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
	[ProtoContract]
	public class DeComposeEquipVO
	{
		[ProtoMember(1)]
		public int type;
		[ProtoMember(2)]
		public int subtype;
		[ProtoMember(3)]
		public int star;
		[ProtoMember(4)]
		public string pro;
		[ProtoMember(5)]
		public string duoble_pro;
		[ProtoMember(6)]
		public string goods_id;
	}
}
