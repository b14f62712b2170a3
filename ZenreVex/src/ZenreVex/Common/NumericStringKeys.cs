/*
 * Keys for numeric strings; members number from 0 in the order they are declared.
 */
namespace ZenreVex.Common
{
    public enum NumericStringKeys
    {
        Months,
        Last,
        Players
    }
}
