/*
 * Units for showing amounts, including currencies, chips and big blinds, numbered from 0 in the
 * order they are declared.
 */
namespace ZenreVex.DataView
{
    public enum AmountUnits
    {
        USD,
        EUR,
        GBP,
        RMB,
        Chip,
        BigBlind,
        INR,
        UAH,
        RUB,
        GEL,
        RDC,
        CHP,
        mBTC,
        mBTCC
    }
}
