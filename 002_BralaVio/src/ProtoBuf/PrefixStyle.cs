/*
 * Length-prefix formats: none, varint, or 32-bit in little or big endian order.
 */
namespace ProtoBuf
{
    public enum PrefixStyle
    {
        None = 0,
        Base128 = 1,
        Fixed32 = 2,
        Fixed32BigEndian = 3,
    }
}
