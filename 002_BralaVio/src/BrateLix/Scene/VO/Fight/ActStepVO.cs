/*
 * Holds one timed step of an action, read from serialized data, with protobuf numbers 1 to 27
 * fixing its layout. The effect and item positions are stored as "x,y,z" text. effectPos and
 * itemPos turn that text into vectors again on every read.
 */
using ProtoBuf;
using UnityEngine;

namespace BrateLix.Scene.VO.Fight
{
	// a step of an action (ActVO.actSteps): animator parameter, hit, sound, effect, act item and camera shake
	[ProtoContract]
	public class ActStepVO
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string actKey = string.Empty;
		[ProtoMember(3)]
		public string actValue = string.Empty;
		[ProtoMember(4)]
		public int type;
		[ProtoMember(5)]
		public float time;
		[ProtoMember(6)]
		public float wait;
		[ProtoMember(7)]
		public int ishit;
		[ProtoMember(8)]
		public float hitwait;
		[ProtoMember(9)]
		public int soundId;
		[ProtoMember(10)]
		public string effect = "0";
		[ProtoMember(11)]
		public string vipeffect = "0";
		[ProtoMember(12)]
		public string effectPosStr = string.Empty;//"x,y,z"
		[ProtoMember(13)]
		public int isworld;
		[ProtoMember(14)]
		public float effectSpeed;
		[ProtoMember(15)]
		public int effectStop;
		[ProtoMember(16)]
		public float effectlife;
		[ProtoMember(17)]
		public string root = "0";
		[ProtoMember(18)]
		public string itemName = string.Empty;
		[ProtoMember(19)]
		public string vipItem = string.Empty;
		[ProtoMember(20)]
		public string itemPosStr = string.Empty;//"x,y,z"
		[ProtoMember(21)]
		public int islook;
		[ProtoMember(22)]
		public float speed;
		[ProtoMember(23)]
		public int shakemod;
		[ProtoMember(24)]
		public int shakecount;
		[ProtoMember(25)]
		public float shaketime;
		[ProtoMember(26)]
		public float amplitude;
		[ProtoMember(27)]
		public float shakedelay;

		public Vector3 effectPos
		{
			get { return ToVector3(effectPosStr); }
		}

		public Vector3 itemPos
		{
			get { return ToVector3(itemPosStr); }
		}

		/// <summary>
		/// Splits on commas and parses each part with the invariant culture, so the decimal mark is
		/// always '.' whatever the device locale. For example, "1.5,0,2" gives (1.5, 0, 2). An
		/// empty string, or any number of parts other than three, gives Vector3.zero. Three parts
		/// that include a non-number throw FormatException.
		/// </summary>
		private static Vector3 ToVector3(string str)
		{
			string[] arr = str.Split(',');
			if (arr.Length != 3) return Vector3.zero;
			return new Vector3(float.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
