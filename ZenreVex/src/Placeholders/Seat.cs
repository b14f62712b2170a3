/*
 * Holds one seat's validated readings and turns them into a SeatInfo snapshot carrying the seat
 * number, dealer flag, emptiness and stack.
 */
using ByteReading;
using ZenreVex.HandScreening;
using HandFrameBuilding;

namespace Placeholders
{
	/// <summary>
	/// One seat's validated fields; any validator may be null.
	/// </summary>
	public class Seat
	{
        public int SeatNumber;
        public MoneyValidator Chips;
        public CardsValidator Name;
        public FlagValidator IsActive;
        public FlagValidator IsDealer;
        public FlagValidator IsAllIn;
        public FlagValidator IsSittingOut;
        public ValidatedValue<LastActionStates> LastAction;
        public FlagValidator IsHero;
        public FlagValidator IsWinner;
        public FlagValidator IsSmallBlind;
        public FlagValidator IsBigBlind;

        public SeatInfo ToSnapshot()
        {
            // An absent dealer flag counts as not the dealer, and a null Chips validator marks the
            // seat empty with a null stack.
            return new SeatInfo
            {
                SeatNumber = SeatNumber,
                IsDealer = IsDealer?.Current() ?? false,
                IsEmpty = Chips == null,
                Stack = Chips?.Current(),
            };
        }
    }
}
