/*
 * Records a seat showing its hole cards. Verify checks only that the seat is in 1..10 and leaves
 * PoketCards unchecked, and Clone copies both fields.
 */
namespace JalriVo
{
    using System;

    public class ShowedCardsLive : IVerifiableLiveAction
    {
        public int SeatNmb;
        public string PoketCards;

        public void Verify()
        {
            if (this.SeatNmb <= 0 || this.SeatNmb > 10)
            {
                throw new InvalidOperationException("Invalid seat nmb = " + this.SeatNmb);
            }
        }

        public override string ToString()
        {
            return $"{SeatNmb} showed {PoketCards}";
        }

        public ILiveAction Clone()
        {
            return new ShowedCardsLive
            {
                SeatNmb = this.SeatNmb,
                PoketCards = this.PoketCards
            };
        }
    }
}
