namespace ZenreVex.Hud
{
    /// <summary>
    /// The cards one seat showed at the last showdown of a table, and its chance to win in percent
    /// when another seat showed too.
    /// </summary>
    public class ShowdownSeatState
    {
        public int SeatNumber;
        public IPocketCards Position;
        public double? Winrate;

        /// <summary>
        /// Shown when the pointer rests on the seat's cards: whose cards they are.
        /// </summary>
        public string AdditionalTooltip;

        public int GetSeat() => SeatNumber;
    }
}
