namespace App.Choices
{
    /// <summary>
    /// The products a licence can hold, under the names the licence server sends. Tier2 is an
    /// upgrade of the subscription; packs are not products, they come by their pack id.
    /// </summary>
    public static class LicenseProducts
    {
        public const string Subscription = "Subscription";
        public const string Tier2 = "Tier2";
        public const string RangeResearch = "RangeResearch";
        public const string PokerMaster = "PokerMaster";

        public static readonly string[] All = { Subscription, Tier2, RangeResearch, PokerMaster };
    }
}
