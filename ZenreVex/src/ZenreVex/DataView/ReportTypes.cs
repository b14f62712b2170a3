/*
 * The kinds of report available, numbered from 0 in the order they are declared.
 */
namespace ZenreVex.DataView
{
    public enum ReportTypes
    {
        /// <summary>
        /// The numbers follow the member order, so inserting a member shifts every later value
        /// wherever a stored or compared number is used.
        /// </summary>
        Positions,
        PositionsFullRing,
        Rooms,
        MultiTable,
        Results,
        FishCount,
        StackSizes,
        Graphs,
        BbAmount,
        BuyIns,
        TournamentsResults,
        LastTournaments
    }
}
