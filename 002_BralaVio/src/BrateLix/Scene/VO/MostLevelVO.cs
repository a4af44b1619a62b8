/*
 * Protobuf-serialized monster stats for one level: hp, attack, defence, hit, dodge, crit and
 * anti-crit, six control resistances, and skill ids and levels kept as strings.
 * MostXMlVO.GetLevelVO looks these up by level.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO
{
	[ProtoContract]
	public class MostLevelVO
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public int hp;
		[ProtoMember(3)]
		public int attack;
		[ProtoMember(4)]
		public int def;
		[ProtoMember(5)]
		public int hit;
		[ProtoMember(6)]
		public int dodge;
		[ProtoMember(7)]
		public int crit;
		[ProtoMember(8)]
		public int anti_crit;


		[ProtoMember(9)]
		public float anti_1;
		[ProtoMember(10)]
		public float anti_2;
		[ProtoMember(11)]
		public float anti_3;
		[ProtoMember(12)]
		public float anti_4;
		[ProtoMember(13)]
		public float anti_5;
		[ProtoMember(14)]
		public float anti_6;

		[ProtoMember(15)]
		public string skillid = string.Empty;
		[ProtoMember(16)]
		public string skilllv = string.Empty;

	}
}
