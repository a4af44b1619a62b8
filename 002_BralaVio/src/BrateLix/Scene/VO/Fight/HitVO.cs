/*
 * Protobuf-serialized hit definition: an id, a name, HitStepVO steps keyed by int, and a length.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.Fight
{
	[ProtoContract]
	public class HitVO
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string name = string.Empty;
		[ProtoMember(3)]
		public Dictionary<int, HitStepVO> hitSteps;
		[ProtoMember(4)]
		public int len;
	}
}
