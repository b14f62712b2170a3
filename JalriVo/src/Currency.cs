/*
 * Lists the currencies a table's amounts can be counted in.
 */
namespace JalriVo
{
    public enum Currency
    {
        Dollar,
        Euro,
        Pounds,
        Chips,
        Points,
        Yuan,
        IndianRupee,
        Hryvnia,
        Rouble,
        GeorgianLari,
        RedDragonChips,
        Chp,
        MicroBitcoin,
        MicroBitcoinCash,
        /// <summary>
        /// Alias with the same underlying value as RedDragonChips, so both names compare equal.
        /// </summary>
        RDC = RedDragonChips
    }
}
