namespace ZenreVex.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class FilterEditor {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FilterEditor() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.FilterEditor", typeof(FilterEditor).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActionDetails {
            get {
                return ResourceManager.GetString("ActionDetails", resourceCulture);
            }
        }
        
        public static string ActionIsLimp {
            get {
                return ResourceManager.GetString("ActionIsLimp", resourceCulture);
            }
        }
        
        public static string ActionIsNotLimp {
            get {
                return ResourceManager.GetString("ActionIsNotLimp", resourceCulture);
            }
        }
        
        public static string AddAction {
            get {
                return ResourceManager.GetString("AddAction", resourceCulture);
            }
        }
        
        public static string AddStatRange {
            get {
                return ResourceManager.GetString("AddStatRange", resourceCulture);
            }
        }
        
        public static string Allin {
            get {
                return ResourceManager.GetString("Allin", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string AmountToInitialPot {
            get {
                return ResourceManager.GetString("AmountToInitialPot", resourceCulture);
            }
        }
        
        public static string AmountToPot {
            get {
                return ResourceManager.GetString("AmountToPot", resourceCulture);
            }
        }
        
        public static string AmountToPrevAction {
            get {
                return ResourceManager.GetString("AmountToPrevAction", resourceCulture);
            }
        }
        
        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }
        
        public static string AndNot {
            get {
                return ResourceManager.GetString("AndNot", resourceCulture);
            }
        }
        
        public static string Ante {
            get {
                return ResourceManager.GetString("Ante", resourceCulture);
            }
        }
        
        public static string AvailableGroups {
            get {
                return ResourceManager.GetString("AvailableGroups", resourceCulture);
            }
        }
        
        public static string BB {
            get {
                return ResourceManager.GetString("BB", resourceCulture);
            }
        }
        
        public static string BBleft {
            get {
                return ResourceManager.GetString("BBleft", resourceCulture);
            }
        }
        
        public static string BetSizeToEffStack {
            get {
                return ResourceManager.GetString("BetSizeToEffStack", resourceCulture);
            }
        }
        
        public static string BetSizing {
            get {
                return ResourceManager.GetString("BetSizing", resourceCulture);
            }
        }
        
        public static string BetSizings {
            get {
                return ResourceManager.GetString("BetSizings", resourceCulture);
            }
        }
        
        public static string BetSizingToX {
            get {
                return ResourceManager.GetString("BetSizingToX", resourceCulture);
            }
        }
        
        public static string BigBlindSize {
            get {
                return ResourceManager.GetString("BigBlindSize", resourceCulture);
            }
        }
        
        public static string BoardGroups {
            get {
                return ResourceManager.GetString("BoardGroups", resourceCulture);
            }
        }
        
        public static string BuildExtraStatForLastNumberOfDays {
            get {
                return ResourceManager.GetString("BuildExtraStatForLastNumberOfDays", resourceCulture);
            }
        }
        
        public static string BuildExtraStatForLastNumberOfDaysDescr {
            get {
                return ResourceManager.GetString("BuildExtraStatForLastNumberOfDaysDescr", resourceCulture);
            }
        }
        
        public static string BuildSecondPreflopDiagram {
            get {
                return ResourceManager.GetString("BuildSecondPreflopDiagram", resourceCulture);
            }
        }
        
        public static string BuildSecondPreflopDiagramDescr {
            get {
                return ResourceManager.GetString("BuildSecondPreflopDiagramDescr", resourceCulture);
            }
        }
        
        public static string BuildStatForLast {
            get {
                return ResourceManager.GetString("BuildStatForLast", resourceCulture);
            }
        }
        
        public static string CalculateOnlyHandsCountHitedFilter {
            get {
                return ResourceManager.GetString("CalculateOnlyHandsCountHitedFilter", resourceCulture);
            }
        }
        
        public static string CalculateOnlyHandsCountHitedFilterDescr {
            get {
                return ResourceManager.GetString("CalculateOnlyHandsCountHitedFilterDescr", resourceCulture);
            }
        }
        
        public static string CalculateWentToSD {
            get {
                return ResourceManager.GetString("CalculateWentToSD", resourceCulture);
            }
        }
        
        public static string CalculateWentToSDDescr {
            get {
                return ResourceManager.GetString("CalculateWentToSDDescr", resourceCulture);
            }
        }
        
        public static string CalculateWonAtSD {
            get {
                return ResourceManager.GetString("CalculateWonAtSD", resourceCulture);
            }
        }
        
        public static string CalculateWonAtSDDescr {
            get {
                return ResourceManager.GetString("CalculateWonAtSDDescr", resourceCulture);
            }
        }
        
        public static string CalculateWonHandPercent {
            get {
                return ResourceManager.GetString("CalculateWonHandPercent", resourceCulture);
            }
        }
        
        public static string CalculateWonHandPercentDescr {
            get {
                return ResourceManager.GetString("CalculateWonHandPercentDescr", resourceCulture);
            }
        }
        
        public static string Chipsum {
            get {
                return ResourceManager.GetString("Chipsum", resourceCulture);
            }
        }
        
        public static string CompositeStats {
            get {
                return ResourceManager.GetString("CompositeStats", resourceCulture);
            }
        }
        
        public static string DivideBy {
            get {
                return ResourceManager.GetString("DivideBy", resourceCulture);
            }
        }
        
        public static string DivideStatValueByAnotherStat {
            get {
                return ResourceManager.GetString("DivideStatValueByAnotherStat", resourceCulture);
            }
        }
        
        public static string DivideStatValueByAnotherStatDescr {
            get {
                return ResourceManager.GetString("DivideStatValueByAnotherStatDescr", resourceCulture);
            }
        }
        
        public static string EffStacksize {
            get {
                return ResourceManager.GetString("EffStacksize", resourceCulture);
            }
        }
        
        public static string EffStacksizeAmongVpiped {
            get {
                return ResourceManager.GetString("EffStacksizeAmongVpiped", resourceCulture);
            }
        }
        
        public static string EffStacksizeToInitPot {
            get {
                return ResourceManager.GetString("EffStacksizeToInitPot", resourceCulture);
            }
        }
        
        public static string EffStacksizeToPot {
            get {
                return ResourceManager.GetString("EffStacksizeToPot", resourceCulture);
            }
        }
        
        public static string EffStacksizeToPrevAction {
            get {
                return ResourceManager.GetString("EffStacksizeToPrevAction", resourceCulture);
            }
        }
        
        public static string EffStackToX {
            get {
                return ResourceManager.GetString("EffStackToX", resourceCulture);
            }
        }
        
        public static string ExcludeAllin {
            get {
                return ResourceManager.GetString("ExcludeAllin", resourceCulture);
            }
        }
        
        public static string FiltersEditor {
            get {
                return ResourceManager.GetString("FiltersEditor", resourceCulture);
            }
        }
        
        public static string FindMore {
            get {
                return ResourceManager.GetString("FindMore", resourceCulture);
            }
        }
        
        public static string FishOnBB {
            get {
                return ResourceManager.GetString("FishOnBB", resourceCulture);
            }
        }
        
        public static string FishOnSB {
            get {
                return ResourceManager.GetString("FishOnSB", resourceCulture);
            }
        }
        
        public static string FishOnSBorBB {
            get {
                return ResourceManager.GetString("FishOnSBorBB", resourceCulture);
            }
        }
        
        public static string FishOnStraddle {
            get {
                return ResourceManager.GetString("FishOnStraddle", resourceCulture);
            }
        }
        
        public static string FishRegOnStraddle {
            get {
                return ResourceManager.GetString("FishRegOnStraddle", resourceCulture);
            }
        }
        
        public static string HandDetails {
            get {
                return ResourceManager.GetString("HandDetails", resourceCulture);
            }
        }
        
        public static string HasNoStraddle {
            get {
                return ResourceManager.GetString("HasNoStraddle", resourceCulture);
            }
        }
        
        public static string HasStraddle {
            get {
                return ResourceManager.GetString("HasStraddle", resourceCulture);
            }
        }
        
        public static string HeroOnBb {
            get {
                return ResourceManager.GetString("HeroOnBb", resourceCulture);
            }
        }
        
        public static string HeroOnSB {
            get {
                return ResourceManager.GetString("HeroOnSB", resourceCulture);
            }
        }
        
        public static string HeroOnSBOrBB {
            get {
                return ResourceManager.GetString("HeroOnSBOrBB", resourceCulture);
            }
        }
        
        public static string HeroOnStraddle {
            get {
                return ResourceManager.GetString("HeroOnStraddle", resourceCulture);
            }
        }
        
        public static string InitialPlayerCount {
            get {
                return ResourceManager.GetString("InitialPlayerCount", resourceCulture);
            }
        }
        
        public static string InitialPot {
            get {
                return ResourceManager.GetString("InitialPot", resourceCulture);
            }
        }
        
        public static string IsFirstNonFoldActionOnStreet {
            get {
                return ResourceManager.GetString("IsFirstNonFoldActionOnStreet", resourceCulture);
            }
        }
        
        public static string IsFirstPlayersActionOnStreet {
            get {
                return ResourceManager.GetString("IsFirstPlayersActionOnStreet", resourceCulture);
            }
        }
        
        public static string IsFirstRaiseOnStreet {
            get {
                return ResourceManager.GetString("IsFirstRaiseOnStreet", resourceCulture);
            }
        }
        
        public static string IsFish {
            get {
                return ResourceManager.GetString("IsFish", resourceCulture);
            }
        }
        
        public static string IsFishOnBlinds {
            get {
                return ResourceManager.GetString("IsFishOnBlinds", resourceCulture);
            }
        }
        
        public static string IsFishOnStraddle {
            get {
                return ResourceManager.GetString("IsFishOnStraddle", resourceCulture);
            }
        }
        
        public static string IsFishOrAtLeast2RegsLeft {
            get {
                return ResourceManager.GetString("IsFishOrAtLeast2RegsLeft", resourceCulture);
            }
        }
        
        public static string IsHero {
            get {
                return ResourceManager.GetString("IsHero", resourceCulture);
            }
        }
        
        public static string IsHeroByNickname {
            get {
                return ResourceManager.GetString("IsHeroByNickname", resourceCulture);
            }
        }
        
        public static string IsHeroLeftInHand {
            get {
                return ResourceManager.GetString("IsHeroLeftInHand", resourceCulture);
            }
        }
        
        public static string IsHeroOnBB {
            get {
                return ResourceManager.GetString("IsHeroOnBB", resourceCulture);
            }
        }
        
        public static string IsHeroOnBBOrSB {
            get {
                return ResourceManager.GetString("IsHeroOnBBOrSB", resourceCulture);
            }
        }
        
        public static string IsHeroOnBlinds {
            get {
                return ResourceManager.GetString("IsHeroOnBlinds", resourceCulture);
            }
        }
        
        public static string IsHeroOnSB {
            get {
                return ResourceManager.GetString("IsHeroOnSB", resourceCulture);
            }
        }
        
        public static string IsHoldem {
            get {
                return ResourceManager.GetString("IsHoldem", resourceCulture);
            }
        }
        
        public static string IsInPositionPostflopToAllVpiped {
            get {
                return ResourceManager.GetString("IsInPositionPostflopToAllVpiped", resourceCulture);
            }
        }
        
        public static string IsInPositionToEveryone {
            get {
                return ResourceManager.GetString("IsInPositionToEveryone", resourceCulture);
            }
        }
        
        public static string IsLastNonFoldActionOnStreet {
            get {
                return ResourceManager.GetString("IsLastNonFoldActionOnStreet", resourceCulture);
            }
        }
        
        public static string IsLastPlayersActionOnStreet {
            get {
                return ResourceManager.GetString("IsLastPlayersActionOnStreet", resourceCulture);
            }
        }
        
        public static string IsLimp {
            get {
                return ResourceManager.GetString("IsLimp", resourceCulture);
            }
        }
        
        public static string IsNotHero {
            get {
                return ResourceManager.GetString("IsNotHero", resourceCulture);
            }
        }
        
        public static string IsNotHeroByNickname {
            get {
                return ResourceManager.GetString("IsNotHeroByNickname", resourceCulture);
            }
        }
        
        public static string IsNotLimp {
            get {
                return ResourceManager.GetString("IsNotLimp", resourceCulture);
            }
        }
        
        public static string IsOmaha {
            get {
                return ResourceManager.GetString("IsOmaha", resourceCulture);
            }
        }
        
        public static string IsOmahaFive {
            get {
                return ResourceManager.GetString("IsOmahaFive", resourceCulture);
            }
        }
        
        public static string IsOutOfPositionPostflopToAllVpiped {
            get {
                return ResourceManager.GetString("IsOutOfPositionPostflopToAllVpiped", resourceCulture);
            }
        }
        
        public static string IsOutOfPositionToEveryone {
            get {
                return ResourceManager.GetString("IsOutOfPositionToEveryone", resourceCulture);
            }
        }
        
        public static string IsReg {
            get {
                return ResourceManager.GetString("IsReg", resourceCulture);
            }
        }
        
        public static string IsRegOnStraddle {
            get {
                return ResourceManager.GetString("IsRegOnStraddle", resourceCulture);
            }
        }
        
        public static string IsShortDeck {
            get {
                return ResourceManager.GetString("IsShortDeck", resourceCulture);
            }
        }
        
        public static string IsStatRangesAppliedToLeftVillains {
            get {
                return ResourceManager.GetString("IsStatRangesAppliedToLeftVillains", resourceCulture);
            }
        }
        
        public static string IsWeak {
            get {
                return ResourceManager.GetString("IsWeak", resourceCulture);
            }
        }
        
        public static string IsZoom {
            get {
                return ResourceManager.GetString("IsZoom", resourceCulture);
            }
        }
        
        public static string Limp {
            get {
                return ResourceManager.GetString("Limp", resourceCulture);
            }
        }
        
        public static string Misc {
            get {
                return ResourceManager.GetString("Misc", resourceCulture);
            }
        }
        
        public static string MultipleStatValueByAnotherStat {
            get {
                return ResourceManager.GetString("MultipleStatValueByAnotherStat", resourceCulture);
            }
        }
        
        public static string MultipleStatValueByAnotherStatDescr {
            get {
                return ResourceManager.GetString("MultipleStatValueByAnotherStatDescr", resourceCulture);
            }
        }
        
        public static string MultiplyBy {
            get {
                return ResourceManager.GetString("MultiplyBy", resourceCulture);
            }
        }
        
        public static string MultiplyStatValueBy {
            get {
                return ResourceManager.GetString("MultiplyStatValueBy", resourceCulture);
            }
        }
        
        public static string MultiplyStatValueByDescr {
            get {
                return ResourceManager.GetString("MultiplyStatValueByDescr", resourceCulture);
            }
        }
        
        public static string Not {
            get {
                return ResourceManager.GetString("Not", resourceCulture);
            }
        }
        
        public static string NotPostedStraddle {
            get {
                return ResourceManager.GetString("NotPostedStraddle", resourceCulture);
            }
        }
        
        public static string OnlyAllin {
            get {
                return ResourceManager.GetString("OnlyAllin", resourceCulture);
            }
        }
        
        public static string Or {
            get {
                return ResourceManager.GetString("Or", resourceCulture);
            }
        }
        
        public static string OrCaps {
            get {
                return ResourceManager.GetString("OrCaps", resourceCulture);
            }
        }
        
        public static string OrNot {
            get {
                return ResourceManager.GetString("OrNot", resourceCulture);
            }
        }
        
        public static string PlayerBets {
            get {
                return ResourceManager.GetString("PlayerBets", resourceCulture);
            }
        }
        
        public static string PlayerCalls {
            get {
                return ResourceManager.GetString("PlayerCalls", resourceCulture);
            }
        }
        
        public static string PlayerChecks {
            get {
                return ResourceManager.GetString("PlayerChecks", resourceCulture);
            }
        }
        
        public static string PlayerFolds {
            get {
                return ResourceManager.GetString("PlayerFolds", resourceCulture);
            }
        }
        
        public static string PlayerId {
            get {
                return ResourceManager.GetString("PlayerId", resourceCulture);
            }
        }
        
        public static string PlayerIdToolTip {
            get {
                return ResourceManager.GetString("PlayerIdToolTip", resourceCulture);
            }
        }
        
        public static string PlayerInHand {
            get {
                return ResourceManager.GetString("PlayerInHand", resourceCulture);
            }
        }
        
        public static string PlayerRaises {
            get {
                return ResourceManager.GetString("PlayerRaises", resourceCulture);
            }
        }
        
        public static string PlayersInHand {
            get {
                return ResourceManager.GetString("PlayersInHand", resourceCulture);
            }
        }
        
        public static string PlayersLeftInHand {
            get {
                return ResourceManager.GetString("PlayersLeftInHand", resourceCulture);
            }
        }
        
        public static string PlayersPosition {
            get {
                return ResourceManager.GetString("PlayersPosition", resourceCulture);
            }
        }
        
        public static string PlusAddSizing {
            get {
                return ResourceManager.GetString("PlusAddSizing", resourceCulture);
            }
        }
        
        public static string PlusCreateGroup {
            get {
                return ResourceManager.GetString("PlusCreateGroup", resourceCulture);
            }
        }
        
        public static string PositionPostflop {
            get {
                return ResourceManager.GetString("PositionPostflop", resourceCulture);
            }
        }
        
        public static string PostedStraddle {
            get {
                return ResourceManager.GetString("PostedStraddle", resourceCulture);
            }
        }
        
        public static string PostflopGroups {
            get {
                return ResourceManager.GetString("PostflopGroups", resourceCulture);
            }
        }
        
        public static string PotBeforeAction {
            get {
                return ResourceManager.GetString("PotBeforeAction", resourceCulture);
            }
        }
        
        public static string PreflopHands {
            get {
                return ResourceManager.GetString("PreflopHands", resourceCulture);
            }
        }
        
        public static string PrevAction {
            get {
                return ResourceManager.GetString("PrevAction", resourceCulture);
            }
        }
        
        public static string RegFish {
            get {
                return ResourceManager.GetString("RegFish", resourceCulture);
            }
        }
        
        public static string RegOnStraddle {
            get {
                return ResourceManager.GetString("RegOnStraddle", resourceCulture);
            }
        }
        
        public static string RegsOnBlinds {
            get {
                return ResourceManager.GetString("RegsOnBlinds", resourceCulture);
            }
        }
        
        public static string SomebodyPostedBlinds {
            get {
                return ResourceManager.GetString("SomebodyPostedBlinds", resourceCulture);
            }
        }
        
        public static string SomebodyPostedBlindsOutOfQueue {
            get {
                return ResourceManager.GetString("SomebodyPostedBlindsOutOfQueue", resourceCulture);
            }
        }
        
        public static string Stacksize {
            get {
                return ResourceManager.GetString("Stacksize", resourceCulture);
            }
        }
        
        public static string StacksizeToInitPot {
            get {
                return ResourceManager.GetString("StacksizeToInitPot", resourceCulture);
            }
        }
        
        public static string StatRanges {
            get {
                return ResourceManager.GetString("StatRanges", resourceCulture);
            }
        }
        
        public static string StreetDetails {
            get {
                return ResourceManager.GetString("StreetDetails", resourceCulture);
            }
        }
        
        public static string StreetDetailsCaps {
            get {
                return ResourceManager.GetString("StreetDetailsCaps", resourceCulture);
            }
        }
        
        public static string StreetLogic {
            get {
                return ResourceManager.GetString("StreetLogic", resourceCulture);
            }
        }
        
        public static string SubstituteOppsByCasesFrom {
            get {
                return ResourceManager.GetString("SubstituteOppsByCasesFrom", resourceCulture);
            }
        }
        
        public static string SubstituteOppsByCasesFromAnotherFilter {
            get {
                return ResourceManager.GetString("SubstituteOppsByCasesFromAnotherFilter", resourceCulture);
            }
        }
        
        public static string SubstituteOppsByCasesFromAnotherFilterDescr {
            get {
                return ResourceManager.GetString("SubstituteOppsByCasesFromAnotherFilterDescr", resourceCulture);
            }
        }
        
        public static string ToGroup {
            get {
                return ResourceManager.GetString("ToGroup", resourceCulture);
            }
        }
        
        public static string ToUngroup {
            get {
                return ResourceManager.GetString("ToUngroup", resourceCulture);
            }
        }
        
        public static string VillainBets {
            get {
                return ResourceManager.GetString("VillainBets", resourceCulture);
            }
        }
        
        public static string VillainCalls {
            get {
                return ResourceManager.GetString("VillainCalls", resourceCulture);
            }
        }
        
        public static string VillainChecks {
            get {
                return ResourceManager.GetString("VillainChecks", resourceCulture);
            }
        }
        
        public static string VillainFolds {
            get {
                return ResourceManager.GetString("VillainFolds", resourceCulture);
            }
        }
        
        public static string VillainRaises {
            get {
                return ResourceManager.GetString("VillainRaises", resourceCulture);
            }
        }
        
        public static string WhereX {
            get {
                return ResourceManager.GetString("WhereX", resourceCulture);
            }
        }
    }
}
