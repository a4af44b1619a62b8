/*
 * Protobuf record for one monster group in an area: id, level, count, spawn position text,
 * distance range, interval, wave number, minimum monster count, delay, price and drop id.
 */
using UnityEngine;
using ProtoBuf;

using BralaVio.FightCorpse.Utils;

namespace BrateLix.Scene.VO.map
{
    [ProtoContract]
    public class AreaMonsterVO
    {  
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int num;
        [ProtoMember(4)]
        public string vet = string.Empty;
        [ProtoMember(5)]
        public float minDis;
        [ProtoMember(6)]
        public float maxDis;
        [ProtoMember(7)]
        public float inval;
		[ProtoMember(8)]
		public int times;
		[ProtoMember(9)]
		public int leastMonster;
		[ProtoMember(10)]
			public int delay;
        [ProtoMember(11)]
        public int price;
        [ProtoMember(12)]
        public int dropId;
		
		
		/// <summary>
		/// Parses vet through VectorUtils on every read without caching, so callers in tight loops
		/// should keep the result.
		/// </summary>
		public Vector3 vets{
			get{
				return VectorUtils.String2Vet3(vet);
			}
		}
    }
}
