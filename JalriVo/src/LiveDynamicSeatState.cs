/*
 * Holds one seat's action and bet on the current street; IsFolded reflects only that street,
 * because a street change clears LastActionOnStreet.
 */
using dalbeRel;

namespace JalriVo
{
    public class LiveDynamicSeatState
    {
        public ActionType? LastActionOnStreet;
        public double BetAmount;
        public int SeatNmb;
        public string Nickname;

        public bool IsFolded => this.LastActionOnStreet == ActionType.Fold;

        public override string ToString()
        {
            return $"{this.SeatNmb}: {this.Nickname} {LastActionOnStreet} ({this.BetAmount})";
        }
    }
}
