/*
 * Protobuf serializer for ulong values: Read ignores the old value and returns source.ReadUInt64,
 * and Write sends the value through ProtoWriter.WriteUInt64.
 */
using System;
namespace ProtoBuf.Serializers
{
    sealed class UInt64Serializer : ProtoBuf.Serializers.IProtoSerializer
    {
        private static readonly System.Type expectedType = typeof(ulong);

		public UInt64Serializer(ProtoBuf.Meta.TypeModel model)
		{
		}
		
        /// <summary>
        /// No old value is required because Read discards it, and every Read returns a value.
        /// </summary>
        bool ProtoBuf.Serializers.IProtoSerializer.RequiresOldValue { get { return false; } }
        bool ProtoBuf.Serializers.IProtoSerializer.ReturnsValue { get { return true; } }

        public System.Type ExpectedType { get { return expectedType; } }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }

        public void Write(object value, ProtoWriter dest)
        {
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
