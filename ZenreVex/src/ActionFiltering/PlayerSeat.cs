namespace ActionFiltering
{
    /// <summary>
    /// The seat a player sits in, numbered from 1.
    /// </summary>
    public class PlayerSeat
    {
        public int Number;

        public override string ToString() => Number.ToString();
    }
}
