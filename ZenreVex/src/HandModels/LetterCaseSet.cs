/*
 * Eight members numbered from 1, so LowerD is 8 and 0 has no name.
 */
namespace HandModels
{
    public enum LetterCaseSet
    {
        UpperA = 1,

        LowerA,

        ObserverMarkerAttribute,

        LowerB,

        UpperC,

        LowerC,

        UpperD,

        LowerD
    }
}
