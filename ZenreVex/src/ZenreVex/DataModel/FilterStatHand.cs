using System;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hand a filter value was taken from, as the statistics file it: its id in the database
    /// (GroupId), when it was played, the preflop street with the checked player's cards and, for
    /// run-it-twice hands, how many boards each hero won.
    /// </summary>
    public class FilterStatHand
    {
        public int GroupId;
        public DateTime playedAt;
        public bool RunItTwice;
        public FilterStatStreet Preflop = new FilterStatStreet();
        public FilterStatGame Game = new FilterStatGame();

        public FilterStatStreet GetPreflop() => Preflop;
    }
}
