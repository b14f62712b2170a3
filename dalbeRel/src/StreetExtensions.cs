namespace dalbeRel
{
    public static class StreetExtensions
    {
        /// <summary>
        /// The street dealt after the given one; null after the river or for a value that is no street.
        /// </summary>
        public static Streets? NextStreet(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return Streets.Flop;
                case Streets.Flop:
                    return Streets.Turn;
                case Streets.Turn:
                    return Streets.River;
                default:
                    return null;
            }
        }
    }
}
