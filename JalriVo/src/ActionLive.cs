/*
 * Describes one seat's betting action in a live hand and checks it before use. Verify throws
 * InvalidOperationException on the first rule that is broken, and Clone returns an independent
 * copy through the ILiveAction interface.
 */
namespace JalriVo
{
    using dalbeRel;
    using global::JalriVo.Common;
    using System;

    public class ActionLive : IVerifiableLiveAction
    {
        public int SeatNmb;
        public ActionType? Type;
        public bool? IsAllin;
        public double? Amount;
        public double? RaiseAmountDifference;

        public override string ToString()
        {
            // Amount and the all-in mark are printed only when they mean something. A null or
            // non-positive Amount compares false and prints nothing, and " AllIn" appears only
            // when IsAllin is true.
            return $"Seat {this.SeatNmb}: {this.Type} {(this.Amount > 0 ? (double?)this.Amount : null)} {(this.IsAllin == true ? " AllIn" : null)}";
        }

        /// <summary>
        /// Copies every field, including RaiseAmountDifference, so a cloned raise verifies like
        /// the original.
        /// </summary>
        public ILiveAction Clone()
        {
            return new ActionLive
            {
                SeatNmb = this.SeatNmb,
                Type = this.Type,
                IsAllin = this.IsAllin,
                Amount = this.Amount,
                RaiseAmountDifference = this.RaiseAmountDifference
            };
        }

        public void Verify()
        {
            if (this.SeatNmb <= 0)
            {
                throw new InvalidOperationException("Invalid seatNmb " + this.SeatNmb);
            }

            if (this.Type == null)
            {
                throw new InvalidOperationException("Action Type can't be null");
            }

            if (this.IsAllin == null)
            {
                throw new InvalidOperationException("IsAllin flag can't be null");
            }

            // Fold and Check may carry no amount, but every other type needs an Amount outside the
            // 0.0001 tolerance. A negative Amount fails for any type, so a Fold with Amount -1
            // still throws.
            if (!(this.Type == ActionType.Fold
                || this.Type == ActionType.Check
                || (this.Amount != null && !(this.Amount.Value.IsEqual(0, 0.0001)))) || this.Amount < 0)
            {
                throw new InvalidOperationException($"Invalid action amount of seat ${this.SeatNmb} {this.Type} \"{Amount}\"");
            }

            if (this.Type == ActionType.Raise)
            {
                // A Raise must also carry a non-null difference that is not within 0.0001 of zero.
                if (this.RaiseAmountDifference == null || this.RaiseAmountDifference.Value.IsAlmostZero(0.0001))
                {
                    throw new InvalidOperationException("RaiseAmountDiffernce should have non zero value for Raise action");
                }
            }
        }
    }
}
