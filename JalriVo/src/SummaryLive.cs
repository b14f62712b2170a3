/*
 * Collects end-of-hand results per seat, such as pots won and cards shown, and creates a seat's
 * entry the first time it is needed. FinalPot adds up the pots won, HasShowdown tells whether any
 * seat showed cards, and Verify checks every entry.
 */
namespace JalriVo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SummaryLive : IVerifiableLiveAction
    {
        public List<SummaryPlayerInfoLive> SummaryPlayerInfos = new List<SummaryPlayerInfoLive>();

        /// <summary>
        /// Seats without a PotWon count as 0.
        /// </summary>
        public double FinalPot => this.SummaryPlayerInfos.Sum(x => x.PotWon ?? 0);

        public bool HasShowdown => this.SummaryPlayerInfos.Any(x => x.ShownCards != null);

        public void Verify()
        {
            foreach (var info in this.SummaryPlayerInfos)
            {
                info.Verify();
            }
        }

        public void AddPotWon(int seatNmb, double potWon)
        {
            var info = this.FindPlayerInfo(seatNmb);
            if (info == null)
            {
                // The entry is created on first use, so AddPotWon and AddPocketCards can be called
                // in either order for a seat.
                this.SummaryPlayerInfos.Add(info = new SummaryPlayerInfoLive { SeatNmb = seatNmb });
            }

            // Amounts add up across calls: 10 then 5 for the same seat leaves PotWon at 15.
            info.PotWon = (info.PotWon ?? 0) + potWon;
        }

        public void AddPocketCards(int seatNmb, string cards)
        {
            // Blank cards are rejected before the list is touched, so a failed call adds no entry.
            if (String.IsNullOrWhiteSpace(cards))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(cards));
            }

            var info = this.FindPlayerInfo(seatNmb);
            if (info == null)
            {
                this.SummaryPlayerInfos.Add(info = new SummaryPlayerInfoLive { SeatNmb = seatNmb });
            }

            // Later cards replace earlier ones for the same seat.
            info.ShownCards = cards;
        }

        public SummaryPlayerInfoLive FindPlayerInfo(int seatNmb)
        {
            return this.SummaryPlayerInfos.FirstOrDefault(x => x.SeatNmb == seatNmb);
        }

        public SummaryPlayerInfoLive GetPlayerInfo(int seatNmb)
        {
            return this.SummaryPlayerInfos.FirstOrDefault(x => x.SeatNmb == seatNmb) ?? throw new InvalidOperationException("Players summary not found on seatNmb=" + seatNmb);
        }

        public ILiveAction Clone()
        {
            // Each entry is cloned, so the copy shares no player info with the source.
            return new SummaryLive
            {
                SummaryPlayerInfos = this.SummaryPlayerInfos.Select(x => x.Clone()).ToList()
            };
        }

        public override string ToString()
        {
            // Starts as null, so with no entries ToString returns null rather than an empty
            // string.
            string result = null;

            foreach (var player in this.SummaryPlayerInfos)
            {
                result += $"Seat {player.SeatNmb} amountWon={player.AmountWon}, potWon = {player.PotWon}, returnedBet = {player.ReturnedBet}\n";
            }

            return result;
        }
    }
}
