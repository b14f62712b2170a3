namespace ZenreVex.Poker
{
    public static class ShortDeckComboRulesExtensions
    {
        public static string ToDescription(this ShortDeckComboRules rules)
        {
            switch (rules)
            {
                case ShortDeckComboRules.ShortDeck: return Properties.Poker.TripsBeatsStraight;
                case ShortDeckComboRules.ShortDeckSBT: return Properties.Poker.StraightBeatsTrips;
                default: return Properties.Common.DoesntMatter;
            }
        }
    }
}
