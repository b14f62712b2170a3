/*
 * Tracker kinds as plain sequential values from 0, unlike the bit-flag values in DatabaseTypes.
 */
namespace ZenreVex.Database
{
    public enum SideTrackers
    {
        HM1,
        HM2,
        PT3,
        PT4
    }
}
