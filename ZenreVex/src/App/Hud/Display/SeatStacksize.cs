namespace App.Hud.Display
{
	/// <summary>
	/// One seat as a screen frame shows it: the stack behind, the bet in front, whether the seat is
	/// empty, in the hand, to act or all in.
	/// </summary>
	public class SeatStacksize : PlayerStacksizeStateInfo
	{
		public int SeatNumber { get => SeatNmb; set => SeatNmb = value; }
		public double? Stacksize;
		public double? BetSize;
		public bool IsInPlay;
		public bool IsActive;
		public bool IsAllIn;
		public bool IsSeatOpened;
		public bool IsDealer;

		/// <summary>
		/// The stack read from the screen; null when it could not be read.
		/// </summary>

		/// <summary>
		/// Seats still in the hand are the ones whose stacks count.
		/// </summary>

		public bool IsSameAs(SeatStacksize other)
		{
			return other != null
				&& SeatNumber == other.SeatNumber
				&& Stacksize == other.Stacksize
				&& BetSize == other.BetSize
				&& IsInPlay == other.IsInPlay
				&& IsActive == other.IsActive
				&& IsAllIn == other.IsAllIn
				&& IsSeatOpened == other.IsSeatOpened
				&& IsDealer == other.IsDealer;
		}

		public override string ToString()
		{
			return $"Seat #{SeatNumber}: {(Stacksize?.ToString() ?? "null")} bet {(BetSize?.ToString() ?? "null")}"
				+ (IsSeatOpened ? " OPEN" : null) + (IsInPlay ? " IN PLAY" : null) + (IsActive ? " ACTIVE" : null)
				+ (IsAllIn ? " ALL-IN" : null) + (IsDealer ? " DEALER" : null);
		}
	}
}
