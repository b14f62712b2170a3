/*
 * Holds one seat's end-of-hand result: shown cards, the winner flag, the pot won, the bet returned
 * and the amount won. Verify checks the seat range and that a winner has a positive pot.
 */
namespace JalriVo
{
    using System;

    public class SummaryPlayerInfoLive
    {
        public int SeatNmb;
        public string ShownCards;
        public bool IsWinner;
        public double? PotWon;
        public double? ReturnedBet;
        public double? AmountWon;

        /// <summary>
        /// Empty or whitespace cards count as not shown, as well as null.
        /// </summary>
        public bool HasShownCards => !string.IsNullOrWhiteSpace(this.ShownCards);

        public void Verify()
        {
            if (this.SeatNmb <= 0 || this.SeatNmb > 10)
            {
                throw new InvalidOperationException("Invalid seat nmb = " + this.SeatNmb);
            }

            // A null PotWon makes the lifted comparison false, so a winner with no PotWon fails
            // just like one with 0.
            if (this.IsWinner && !(this.PotWon > 0))
            {
                throw new InvalidOperationException("Winner should have positive amount won.");
            }
        }

        public override string ToString()
        {
            return $"Seat {SeatNmb}:{(this.IsWinner ? " is winner" : null)} with {ShownCards} won pot {PotWon} and won in hand {AmountWon}";
        }

        public SummaryPlayerInfoLive Clone()
        {
            return new SummaryPlayerInfoLive
            {
                SeatNmb = this.SeatNmb,
                ShownCards = this.ShownCards,
                IsWinner = this.IsWinner,
                PotWon = this.PotWon,
                ReturnedBet = this.ReturnedBet,
                AmountWon = this.AmountWon
            };
        }
    }
}
