using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using ZenreVex.Poker;

namespace HandFrameBuilding
{
    /// <summary>
    /// Gives each player of a hand his position from the button: the seats after it post the
    /// blinds (and the straddle), the others are named from UTG up to the cutoff.
    /// </summary>
    public static class ActionSorter
    {
        private static readonly Positions[] MiddlePositions = { Positions.UTG1, Positions.UTG2, Positions.MP, Positions.MP1, Positions.MP2 };

        public static void A(List<PlayerInfo> players, int? buttonSeat, bool hasStraddle, int tableSize, bool postsNoBlinds)
        {
            foreach (PlayerInfo player in players)
            {
                player.Pos = Positions.None;
            }
            if (!buttonSeat.HasValue || players.Count < 2)
            {
                return;
            }

            // Round the table by seat, starting at the button or the first seat after it.
            List<PlayerInfo> bySeat = players.OrderBy(p => p.GetSeatNmb()).ToList();
            int start = bySeat.FindIndex(p => p.GetSeatNmb() >= buttonSeat.Value);
            if (start < 0)
            {
                start = 0;
            }
            List<PlayerInfo> order = bySeat.Skip(start).Concat(bySeat.Take(start)).ToList();

            order[0].Pos = Positions.BTN;
            List<PlayerInfo> rest;
            if (postsNoBlinds)
            {
                rest = order.Skip(1).ToList();
            }
            else if (order.Count == 2 || tableSize == 2)
            {
                // Heads-up the button posts the small blind.
                order[0].Pos = Positions.SB;
                order[1].Pos = Positions.BB;
                return;
            }
            else
            {
                order[1].Pos = Positions.SB;
                order[2].Pos = Positions.BB;
                int taken = 3;
                if (hasStraddle && order.Count > 3)
                {
                    order[3].Pos = Positions.Straddle;
                    taken = 4;
                }
                rest = order.Skip(taken).ToList();
            }

            // The first after the blinds is UTG, the last before the button the cutoff, the
            // seats between take the middle names nearest the cutoff.
            for (int i = 0; i < rest.Count; i++)
            {
                if (i == 0)
                    rest[i].Pos = Positions.UTG;
                else if (i == rest.Count - 1)
                    rest[i].Pos = Positions.CO;
                else
                    rest[i].Pos = MiddlePositions[System.Math.Max(0, MiddlePositions.Length - (rest.Count - 1 - i))];
            }
        }
    }
}
