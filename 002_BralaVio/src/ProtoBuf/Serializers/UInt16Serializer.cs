/*
 * Protobuf serializer for ushort values: Read returns the reader's next UInt16, and Write passes
 * the value to ProtoWriter.WriteUInt16.
 */
using System;
namespace ProtoBuf.Serializers
{
    internal class UInt16Serializer : ProtoBuf.Serializers.IProtoSerializer
    {
        private static readonly System.Type expectedType = typeof(ushort);

        /// <summary>
        /// Read never looks at the incoming value, so no old value is needed, and every Read
        /// returns the decoded number.
        /// </summary>
        bool ProtoBuf.Serializers.IProtoSerializer.RequiresOldValue { get { return false; } }
        bool ProtoBuf.Serializers.IProtoSerializer.ReturnsValue { get { return true; } }

        public UInt16Serializer(ProtoBuf.Meta.TypeModel model) { }

        public virtual System.Type ExpectedType { get { return expectedType; } }

        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }

        public virtual void Write(object value, ProtoWriter dest)
        {
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
