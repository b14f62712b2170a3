/*
 * Describes one player seated at the start of a hand: seat, name, stack, hole cards and which
 * blinds or straddle were posted. Verify checks the seat and the name, and Clone makes a
 * field-by-field copy.
 */
namespace JalriVo
{
    using System;

    public class PlayerSeatInfoLive
    {
        public int SeatNmb;
        public string Nickname;
        public double Stacksize;
        public bool IsDealer; // does not used in method Verify(), because sometimes dealer could be undefined at the moment there is a hard to guess who is he.
        public string PocketCards;

        public bool PostedSmallBlind;
        public bool PostedBigBlind;
        public bool PostedBigBlindOutOfQueue;
        public bool PostedSmallBlindOutOfQueue;
        public bool PostedStraddle;
        public bool IsHero;

        /// <summary>
        /// Zero-based index, so seat 1 maps to 0 and seat 10 maps to 9.
        /// </summary>
        public int SeatIndex => this.SeatNmb - 1;

        public void Verify()
        {
            // Seat numbers are one-based and capped at ten, whatever the table's own TableSize is.
            if (this.SeatNmb <= 0 || this.SeatNmb > 10)
            {
                throw new InvalidOperationException("Invalid SeatNmb");
            }

            // Empty and whitespace-only names fail as well as null.
            if (String.IsNullOrWhiteSpace(this.Nickname))
            {
                throw new InvalidOperationException("Invaid Nickname");
            }
        }

        public PlayerSeatInfoLive Clone()
        {
            // Every field is copied, so the clone matches the source seat.
            return new PlayerSeatInfoLive()
            {
                SeatNmb = this.SeatNmb,
                Nickname = this.Nickname,
                IsDealer = this.IsDealer,
                Stacksize = this.Stacksize,
                PocketCards = this.PocketCards,
                IsHero = this.IsHero,
                PostedSmallBlind = this.PostedSmallBlind,
                PostedBigBlind = this.PostedBigBlind,
                PostedBigBlindOutOfQueue = this.PostedBigBlindOutOfQueue,
                PostedSmallBlindOutOfQueue = this.PostedSmallBlindOutOfQueue,
                PostedStraddle = this.PostedStraddle
            };
        }

        public override string ToString()
        {
            return $"#{this.SeatNmb}, {this.Nickname}, {this.Stacksize}";
        }
    }
}
