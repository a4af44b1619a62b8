/*
 * Which members are included without attributes: none, public members only, or all fields.
 */
namespace ProtoBuf
{
    public enum ImplicitFields
    {
        None = 0,
        AllPublic = 1,
        AllFields = 2,
    }
}
