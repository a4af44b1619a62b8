/*
 * Describes one goods type from the goods table. Protobuf numbers 1 to 38 fix the serialized
 * layout, so changing or reusing a member's number breaks reading existing data. Besides the base
 * and max stats, it keeps an icon name, which goodsIcon turns into a texture through
 * ResourcesManager. It also keeps a list of part rows, which GetPartById searches.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Goods;

namespace BrateLix.Scene.VO.BackPack
{
	// a row of goodsBasic.txt (key = goods_id)
	[ProtoContract]
	public class GoodsBasic
	{
		[ProtoMember(1)]
		public int goods_id;
		[ProtoMember(2)]
		public string goods_name = string.Empty;
		[ProtoMember(3)]
		public int type;
		[ProtoMember(4)]
		public int subtype;
		[ProtoMember(5)]
		public int level;
		[ProtoMember(6)]
		public int career;
		[ProtoMember(7)]
		public int color;
		[ProtoMember(8)]
		public string icon = string.Empty;
		[ProtoMember(9)]
		public string modelId = string.Empty;//"male,female"
		[ProtoMember(10)]
		public string texture = string.Empty;//"male,female"
		[ProtoMember(11)]
		public string intro = string.Empty;
		[ProtoMember(12)]
		public int sell_price;
		[ProtoMember(13)]
		public string initParts = "0";//part goods ids, comma separated, 0 = none
		/// <summary>
		/// Serialized apart from initParts, and nothing in this class keeps the two lists in step.
		/// </summary>
		[ProtoMember(14)]
		public List<PartVO> parts = new List<PartVO>();
		[ProtoMember(15)]
		public int baseHP;
		[ProtoMember(16)]
		public int baseDef;
		[ProtoMember(17)]
		public int baseDex;
		[ProtoMember(18)]
		public int baseDodge;
		[ProtoMember(19)]
		public int crit;
		[ProtoMember(20)]
		public int crit_hurt;
		[ProtoMember(21)]
		public int baseTenacity;
		[ProtoMember(22)]
		public int baseSpeed;
		[ProtoMember(23)]
		public int baseAttack;
		[ProtoMember(24)]
		public int baseRate;
		/// <summary>
		/// The only float stat, so it can keep fractions.
		/// </summary>
		[ProtoMember(25)]
		public float range;
		[ProtoMember(26)]
		public int penetration;
		[ProtoMember(27)]
		public int baseClip;
		[ProtoMember(28)]
		public int reloadSpeed;
		[ProtoMember(29)]
		public int tired;
		[ProtoMember(30)]
		public int maxStren;
		[ProtoMember(31)]
		public int energy;
		[ProtoMember(32)]
		public int maxHp;
		[ProtoMember(33)]
		public int maxDef;
		[ProtoMember(34)]
		public int maxHit;
		[ProtoMember(35)]
		public int maxDodge;
		[ProtoMember(36)]
		public int maxCrit;
		[ProtoMember(37)]
		public int maxTen;
		[ProtoMember(38)]
		public int maxAttack;

		/// <summary>
		/// Asks ResourcesManager on each call and caches nothing itself.
		/// </summary>
		public Texture goodsIcon()
		{
			return ResourcesManager.Instance.LoadGoodsIcon(icon);
		}

		/// <summary>
		/// Linear search that returns the first part whose goods_id matches. It gives null when
		/// none matches or the list is empty.
		/// </summary>
		public PartVO GetPartById(int id)
		{
			foreach (PartVO part in parts)
			{
				if (part.goods_id == id) return part;
			}
			return null;
		}
	}
}
