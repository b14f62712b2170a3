/*
 * UpperA is 0 and LowerA is 2, so the value 1 has no name.
 */
namespace HandModels
{
    public enum SparseLetterCase
    {
        UpperA,

        LowerA = 2,
    }
}
