/*
 * Declares an empty class that has only a public parameterless constructor.
 */
namespace ZenreVex.Poker
{
    public class PocketCardsExtensions
    {
        public PocketCardsExtensions()
        {
        }
    }
}
