using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One hand in a cell of the preflop diagram: the cell of the pocket cards, whether the hero
    /// raised or called, and the data the diagram filters by.
    /// </summary>
    [ProtoContract]
    public struct PreflopCellHandData
    {
        [ProtoMember(1)]
        public byte CellNmb;

        [ProtoMember(2)]
        public int HandId;

        [ProtoMember(3)]
        public bool IsVsHero;

        [ProtoMember(4)]
        public int DatePlayed;

        [ProtoMember(5)]
        public bool StoresRaisedHand;

        [ProtoMember(6)]
        public int BetSizingId;

        /// <summary>
        /// How much the hero made with the action (in BB).
        /// </summary>
        [ProtoMember(7)]
        public float ActionProfit;

        [ProtoMember(8)]
        public bool FacedRaiseOrBet;

        [ProtoMember(9)]
        public byte HeroId;

        public PreflopCellHandData(byte cellNmb, int handId, bool isVsHero, int datePlayed, bool isRaise,
            int betSizingId, double actionProfit, bool facedRaiseOrBet, byte heroId)
        {
            CellNmb = cellNmb;
            HandId = handId;
            IsVsHero = isVsHero;
            DatePlayed = datePlayed;
            StoresRaisedHand = isRaise;
            BetSizingId = betSizingId;
            ActionProfit = (float) actionProfit;
            FacedRaiseOrBet = facedRaiseOrBet;
            HeroId = heroId;
        }

        public override string ToString()
        {
            return $"handId = {HandId}; cell = {CellNmb}; raise = {StoresRaisedHand}; vsHero = {IsVsHero}; datePlayed = {DatePlayed}; betSizingId = {BetSizingId}";
        }
    }
}
