namespace ZenreVex.Hud
{
    /// <summary>
    /// The cards one seat showed at the last showdown of a table, and its share of the pot in
    /// percent when known.
    /// </summary>
    public class ShowdownSeatState
    {
        public int SeatNumber;
        public IPocketCards Position;
        public double? Winrate;

        public int GetSeat() => SeatNumber;
    }
}
