/*
 * Numbered like ShortLetterCase: 1, 2, then UpperB implicitly 3, with no 0 member.
 */
namespace HandModels
{
    public enum ThreeLetterCase
    {
        UpperA = 1,

        LowerA = 2,

        UpperB
    }
}
