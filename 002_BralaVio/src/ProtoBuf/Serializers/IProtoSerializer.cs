/*
 * Serializer contract for one ExpectedType: Write sends a value to a ProtoWriter, and Read builds
 * a value from a ProtoReader.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal interface IProtoSerializer
    {
        Type ExpectedType { get; }
        void Write(object value, ProtoWriter dest);
        object Read(object value, ProtoReader source);
        bool RequiresOldValue { get; }
        bool ReturnsValue { get; }
    }
}
