/*
 * Protobuf config with a type, two costs, star strings and an int-keyed goods map, plus the goods
 * entry with an id and string fields.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO
{
	[ProtoContract]
	public class BetGoodsConfigVo
	{
		[ProtoMember(1)]
		public int type;
		[ProtoMember(2)]
		public int   cost1;
		[ProtoMember(3)]
		public int cost2;

		/// <summary>
		/// Starts empty rather than null; carries tag 6 though it is declared third.
		/// </summary>
		[ProtoMember(6)]
		public Dictionary<int,BetGoodsVo> goodsList = new Dictionary<int, BetGoodsVo> ();
		[ProtoMember(4)]
		public string star;
		[ProtoMember(5)]
		public string starpro;


	}


	[ProtoContract]
	public class BetGoodsVo
	{
		[ProtoMember(1)]
		public int goods_id;
		[ProtoMember(2)]
		public string probability;
		[ProtoMember(3)]
		public string skill;
		[ProtoMember(4)]
		public string skillpro;
	}
}
