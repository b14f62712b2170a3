/*
 * Exposes a settable integer pointer for a reader.
 */
namespace ZenreVex.HandScreening
{
    public interface IPointerReader
    {
        int Pointer { get; set; }
    }
}
