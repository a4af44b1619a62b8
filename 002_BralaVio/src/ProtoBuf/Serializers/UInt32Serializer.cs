/*
 * Protobuf serializer for uint values that passes reads to ProtoReader.ReadUInt32 and writes to
 * ProtoWriter.WriteUInt32.
 */
using System;
namespace ProtoBuf.Serializers
{
    sealed class UInt32Serializer : ProtoBuf.Serializers.IProtoSerializer
    {
        private static readonly System.Type expectedType = typeof(uint);
        
        bool ProtoBuf.Serializers.IProtoSerializer.RequiresOldValue { get { return false; } }
        bool ProtoBuf.Serializers.IProtoSerializer.ReturnsValue { get { return true; } }

        public UInt32Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }

        public System.Type ExpectedType { get { return expectedType; } }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt32();
        }

        public void Write(object value, ProtoWriter dest)
        {
            // The cast unboxes, so a boxed int, or any boxed type other than uint, throws
            // InvalidCastException instead of converting.
            ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
