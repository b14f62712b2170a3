namespace ZenreVex.DataModel
{
    /// <summary>
    /// A street of the hand with the checked player's pocket cards.
    /// </summary>
    public class FilterStatStreet
    {
        public IPocketCards PocketCards;
    }
}
