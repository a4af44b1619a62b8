/*
 * Protobuf-serialized action definition: an id, a name, a dictionary of ActStepVO steps keyed by
 * int, loop start and end markers, and a length.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.Fight
{
	[ProtoContract]
	public class ActVO
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string name = string.Empty;
		[ProtoMember(3)]
		public Dictionary<int, ActStepVO> actSteps;
		[ProtoMember(4)]
		public int loopStart;
		[ProtoMember(5)]
		public int loopEnd;
		[ProtoMember(6)]
		public int len;
	}
}
