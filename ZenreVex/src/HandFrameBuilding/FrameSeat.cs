using ActionFiltering;

namespace HandFrameBuilding
{
    /// <summary>
    /// One seat of a partial hand frame as read from a screen: the player placed there by the
    /// seats set and the flags and values the screen showed; a null value was not read.
    /// </summary>
    public class FrameSeat
    {
        public PlayerIdentity Player;
        public int? SeatNumber;
        public bool? ParticipateInHand;
        public double? Stack;
        public string PocketsAsString;

        /// <summary>
        /// The seat shows the all-in mark.
        /// </summary>
        public bool? Displayed;
        public bool? Dealer;
        public bool? SittingOut;
        public bool? Winner;
        public bool? Bet;

        /// <summary>
        /// The seat's winnings belong to the hand being read; null when not worked out yet.
        /// </summary>
        public bool? IsWonInCurrentHand;

        /// <summary>
        /// What the seat won; null when not worked out yet.
        /// </summary>
        public double? AmountWon;

        /// <summary>
        /// The seat's last action on the screen is a fold; null when it was not read.
        /// </summary>
        public bool? IsFolded;

        /// <summary>
        /// The pockets the screen showed at the seat.
        /// </summary>
        public SeatCards Cards = new SeatCards();

        /// <summary>
        /// The bet in front of the seat; null when it was not read.
        /// </summary>
        public double? BetSize;

        /// <summary>
        /// The seat is open: no player was placed and no stack was read.
        /// </summary>
        public bool IsSeatOpened => Player == null && !Stack.HasValue;

        public bool? IsInPlay => ParticipateInHand;
        public bool? IsActive => Bet;
        public bool? IsAllIn => Displayed;
        public double? Stacksize => Stack;
        public string PocketCards => PocketsAsString;

        /// <summary>
        /// The seat's pockets when the screen showed any; null otherwise.
        /// </summary>
        public SeatCards CardsInfo => PocketsAsString != null ? Cards : null;

        /// <summary>
        /// The seat shows pockets, face up or its own hero's.
        /// </summary>
        public bool IsShowdown() => PocketsAsString != null;

        /// <summary>
        /// The in-hand flag when it was read; otherwise a seat not sitting out that shows a stack,
        /// an all-in mark or pockets looks in play.
        /// </summary>
        public bool LooksInPlay() => ParticipateInHand ?? (SittingOut != true && (Stack.HasValue || Displayed == true || PocketsAsString != null));


        /// <summary>
        /// The seat has a bet in front of it.
        /// </summary>
        public bool A() => Bet.GetValueOrDefault();

        /// <summary>
        /// The stack the screen showed becomes the player's stack behind, and its sitting-out mark
        /// his status.
        /// </summary>
        public void A(HandPlayer player)
        {
            player.Stack = Stack.GetValueOrDefault();
            player.State.IsSittingOut = SittingOut == true;
        }

        public override string ToString()
        {
            return string.Format("Seat #{0}: {1}; stack={2} pockets={3} inHand={4} dealer={5} allIn={6} bet={7} sittingOut={8} winner={9}",
                SeatNumber, Player?.ToPlayerId(), Stack, PocketsAsString, ParticipateInHand, Dealer, Displayed, Bet, SittingOut, Winner);
        }
    }
}
