using ProtoBuf;

namespace BrateLix.Scene.VO.BackPack
{
	// a row of equipproperty.txt (key = the attribute field name)
	[ProtoContract]
	public class EquipPropertyVo
	{
		[ProtoMember(1)]
		public string Name = string.Empty;
		[ProtoMember(2)]
		public string CNName = string.Empty;
		[ProtoMember(3)]
		public int valueType;//0 plain, 1 percent (of 10000)
	}
}
