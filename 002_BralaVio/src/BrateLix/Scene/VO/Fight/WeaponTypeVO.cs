/*
 * Protobuf-serialized link from a weapon type to its skill id, its reload clip id and its upgrade
 * flag.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO.Fight
{
	[ProtoContract]
	public class WeaponTypeVO
	{
		[ProtoMember(1)]
		public int type;
		[ProtoMember(2)]
		public int skillid;
		[ProtoMember(3)]
		public int changeClipId;
		[ProtoMember(4)]
		public int upgunid;//换弹是否升级枪械

	}
}
