/*
 * Declares three independent types. The first is a protobuf contract of per-star stats for one
 * goods id. The second is a plain class of integer constants numbering property kinds. The third
 * is a protobuf contract mapping a level to a hole count.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
	[ProtoContract]
	public class EquiStarVO
	{
		[ProtoMember(1)]
		public int goods_id;
		
		[ProtoMember(2)]
		public int star;
		
		/// <summary>
		/// Unlike the integer fields around them, attack, hit and crit are floats.
		/// </summary>
		[ProtoMember(3)]
		public float attack;
		
		[ProtoMember(4)]
		public float hit;
		
		[ProtoMember(5)]
		public float crit;
		
		[ProtoMember(6)]
		public int material;
		
		[ProtoMember(7)]
		public int material_num;
		
		[ProtoMember(8)]
		public int hole;
		
		[ProtoMember(9)]
		public int pro_num;
		
	}
	
	/// <summary>
	/// Not serialized; its 25 constants run from 0 through 24 without gaps, so any of them can
	/// index a 25-element array.
	/// </summary>
	public class PropertyType
	{
		public const int Hp = 0;
		public const int Def = 1;
		public const int Hit = 2;
		public const int Dodge = 3;
		public const int Mp = 4;
		public const int Forza = 5;
		public const int Crit = 6;
		public const int Ten = 7;
		public const int Crit_hurt = 8;
		public const int Exp_per = 9;
		public const int Drop = 10;
		public const int Coin_per = 11;
		public const int Speed = 12;
		public const int Attack = 13;
		public const int Rate = 14;
		public const int Penetration = 15;
		public const int Motility = 16;
		public const int Clip = 17;
		public const int Backup_clip = 18;
		public const int Reload_speed = 19;
		public const int Exchange = 20;
		public const int Cd = 21;
		public const int Daoju_num = 22;
		public const int Skill_def = 23;
		public const int Skill_effect = 24;
		
	}
	
	[ProtoContract]
	public class EquipHoleVO
	{
        [ProtoMember(1)]
        public int level;
		[ProtoMember(2)]
        public int hole_num;
	}
}
