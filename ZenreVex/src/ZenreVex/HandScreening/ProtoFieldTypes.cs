/*
 * The numbers 0 to 5 match the protobuf wire type codes, so a field key's low three bits can be
 * cast straight to this type.
 */
namespace ZenreVex.HandScreening
{
    public enum ProtoFieldTypes
    {
        Varint = 0,
        Bit64 = 1,
        LengthDelimited = 2,
        StartGroup = 3,
        EndGroup = 4,
        Bit32 = 5
    }
}
