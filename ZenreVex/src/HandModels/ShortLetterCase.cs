/*
 * Values run 1 to 3; UpperB takes 3 implicitly, and 0 has no member.
 */
namespace HandModels
{
    public enum ShortLetterCase
    {
        UpperA = 1,

        LowerA = 2,

        UpperB
    }
}
