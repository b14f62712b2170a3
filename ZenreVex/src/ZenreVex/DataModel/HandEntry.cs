using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One bet-sizing option a hand hit for a filter: the option's short id, its action and street,
    /// and whether the hand was a case and an opportunity for it.
    /// </summary>
    public class HandEntry
    {
        public int Id;
        public BetSizingOptionKey Action;
        public bool IsCase;
        public bool Addon;
    }
}
