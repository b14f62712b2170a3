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

        public SeatSnapshot ToSnapshot()
        {
            return new SeatSnapshot
            {
                SeatNumber = SeatNumber,
                IsDealer = IsDealer?.Current() ?? false,
                IsActive = IsActive?.Current() ?? false,
                IsAllIn = IsAllIn?.Current() ?? false,
                IsCommitted = IsAllIn?.Current() ?? false,
                IsAllInKnown = IsAllIn?.Current() ?? false,
                Chips = Chips?.Current(),
            };
        }
    }
}
