/*
 * Point on a tournament winnings line: integer X with a double amount.
 */
namespace ZenreVex.DataView
{
    public struct TournamentWinningsVector
    {
        public int X;
        public double Amount;
    }
}
