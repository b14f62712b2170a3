using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The known hands of a player that fall into one preflop range group: the hand ids, and the
    /// group's hands (cells) they were dealt.
    /// </summary>
    public class PreflopRangeGroupData
    {
        private readonly List<int> _handIds = new List<int>();

        public PreflopRangeGroupData(PreflopRangeGroup group)
        {
            Group = group;
        }

        public PreflopRangeGroup Group { get; }

        /// <summary>
        /// The cells of the group that hold at least one known hand.
        /// </summary>
        public PreflopRangeHoldem IntersectionRange { get; } = new PreflopRangeHoldem();

        public IEnumerable<int> HandIds => _handIds;

        public int HandsCount => _handIds.Count;

        public void AddPreflopHand(byte preflopHand, IEnumerable<int> handIds)
        {
            IntersectionRange.AddHandNumber(preflopHand);
            _handIds.AddRange(handIds.Except(_handIds).ToList());
        }
    }
}
