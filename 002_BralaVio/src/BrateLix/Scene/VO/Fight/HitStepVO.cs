/*
 * Protobuf-serialized step of a hit sequence, with effect names, timing, speeds, lifetime and
 * camera shake settings. The effect offset is stored as a comma-separated string, and the
 * effectPos property turns it into a Vector3 when it is first read.
 */
using System;
using ProtoBuf;
using UnityEngine;

namespace BrateLix.Scene.VO.Fight
{
	[ProtoContract]
	public class HitStepVO
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string hitKey = string.Empty;
		[ProtoMember(3)]
		public string hitValue = string.Empty;
		[ProtoMember(4)]
		public string effect = string.Empty;
		[ProtoMember(5)]
		public float time = 0.0f;
		[ProtoMember(6)]
		public float wait = 0.0f;
		[ProtoMember(8)]
		public string effectPosStr = string.Empty;
		[ProtoMember(9)]
		public float speed;
		[ProtoMember(10)]
		public float effectSpeed;
		[ProtoMember(11)]
		public int effectStop;
		[ProtoMember(12)]
		public int isworld;//特效是否加在场景里，（1会跑图，0右上角显示）
		[ProtoMember(13)]
		public int type;
		[ProtoMember(14)]
		public float effectlife;

		[ProtoMember(15)]
		public int shakemod;
		[ProtoMember(16)]
		public int shakecount;
		[ProtoMember(17)]
		public float shaketime;
		[ProtoMember(18)]
		public float amplitude;
		[ProtoMember(19)]
		public float shakedelay;

		private Vector3 _effectPos = Vector3.zero;
		private string[] arr;

		/// <summary>
		/// Parses effectPosStr only on the first read, because arr stays non-null afterwards, so
		/// later changes to effectPosStr are not seen. Only a string with exactly three parts sets
		/// the vector: "1,2.5,0" gives (1, 2.5, 0), and any other part count leaves Vector3.zero.
		/// float.Parse throws on a part that is not a number.
		/// </summary>
		public Vector3 effectPos
		{
			get
			{
				if (arr == null)
				{
					arr = effectPosStr.Split(',');
					if (arr.Length == 3)
					{
						_effectPos.x = float.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture);
						_effectPos.y = float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture);
						_effectPos.z = float.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				return _effectPos;
			}
		}
	}
}
