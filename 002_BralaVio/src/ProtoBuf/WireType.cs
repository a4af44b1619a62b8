/*
 * Wire types 0 to 5 follow the protobuf encoding; None (-1) and SignedVariant (8) lie outside it.
 */
namespace ProtoBuf
{
    public enum WireType
    {
        None = -1,
        Variant = 0,
        Fixed64 = 1,
        String = 2,
        StartGroup = 3,
        EndGroup = 4,
        Fixed32 = 5,
        SignedVariant = 8,
    }
}
