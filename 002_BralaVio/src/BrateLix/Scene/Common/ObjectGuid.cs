/*
 * Packs an object id into one long. The type goes in the top 8 bits, an optional sub id in bits 40
 * to 55 and the id in the low 32 bits. Implicit conversions go to and from long, and equality
 * compares the raw value.
 */
using System;

namespace BrateLix.Scene.Common
{
	[Serializable]
	public struct ObjectGuid
	{
		private readonly long raw;

		public static implicit operator long(ObjectGuid guid)
		{
			return guid.raw;
		}

		public static implicit operator ObjectGuid(long guid)
		{
			return new ObjectGuid(guid);
		}

		public static bool operator ==(ObjectGuid lhs, ObjectGuid rhs)
		{
			return lhs.raw == rhs.raw;
		}

		public static bool operator !=(ObjectGuid lhs, ObjectGuid rhs)
		{
			return lhs.raw != rhs.raw;
		}

		public ObjectGuid(long guid)
		{
			this.raw = guid;
		}

		public ObjectGuid(byte type, int id)
		{
			// Casting id through uint keeps a negative id from filling the upper bits; type 3 with
			// id 5 gives 0x0300000000000005.
			this.raw = (long)((long)type << 56 | (long)((uint)id));
		}

		public ObjectGuid(byte type, int id, short subId)
		{
			this.raw = (long)((long)type << 56 | (long)((long)((ushort)subId) << 40) | (long)((uint)id));
		}

		public int Id
		{
			get
			{
				return (int)(this.raw & 4294967295L);
			}
		}

		public short SubId
		{
			get
			{
				return (short)((this.raw & 72056494526300160L) >> 40);
			}
		}

		public byte Type
		{
			get
			{
				return (byte)(this.raw >> 56);
			}
		}

		public override bool Equals(object obj)
		{
			return obj.GetType() == typeof(ObjectGuid) && this.raw == ((ObjectGuid)obj).raw;
		}

		public override int GetHashCode()
		{
			return this.raw.GetHashCode();
		}

		public override string ToString()
		{
			return "{ " + this.Type + ", " + this.Id + " }";
		}
	}
}
