namespace ZenreVex.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Poker {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Poker() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.Poker", typeof(Poker).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ResourceManager с помощью этого класса со строгой типизацией.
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
        
        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        public static string AllFoldedToBB {
            get {
                return ResourceManager.GetString("AllFoldedToBB", resourceCulture);
            }
        }
        
        public static string AllFoldedToStraddle {
            get {
                return ResourceManager.GetString("AllFoldedToStraddle", resourceCulture);
            }
        }
        
        public static string AllHands {
            get {
                return ResourceManager.GetString("AllHands", resourceCulture);
            }
        }
        
        public static string AllHandsUpeer {
            get {
                return ResourceManager.GetString("AllHandsUpeer", resourceCulture);
            }
        }
        
        public static string AllIn {
            get {
                return ResourceManager.GetString("AllIn", resourceCulture);
            }
        }
        
        public static string AllinEV {
            get {
                return ResourceManager.GetString("AllinEV", resourceCulture);
            }
        }
        
        public static string AllInStreet {
            get {
                return ResourceManager.GetString("AllInStreet", resourceCulture);
            }
        }
        
        public static string AllLimits {
            get {
                return ResourceManager.GetString("AllLimits", resourceCulture);
            }
        }
        
        public static string Ante {
            get {
                return ResourceManager.GetString("Ante", resourceCulture);
            }
        }
        
        public static string AveragePlayedTable {
            get {
                return ResourceManager.GetString("AveragePlayedTable", resourceCulture);
            }
        }
        
        public static string BB {
            get {
                return ResourceManager.GetString("BB", resourceCulture);
            }
        }
        
        public static string BBPer100 {
            get {
                return ResourceManager.GetString("BBPer100", resourceCulture);
            }
        }
        
        public static string BigBlindSize {
            get {
                return ResourceManager.GetString("BigBlindSize", resourceCulture);
            }
        }
        
        public static string BiggestLossesUpper {
            get {
                return ResourceManager.GetString("BiggestLossesUpper", resourceCulture);
            }
        }
        
        public static string BiggestWins {
            get {
                return ResourceManager.GetString("BiggestWins", resourceCulture);
            }
        }
        
        public static string BiggestWinsUpper {
            get {
                return ResourceManager.GetString("BiggestWinsUpper", resourceCulture);
            }
        }
        
        public static string BiggetstLosses {
            get {
                return ResourceManager.GetString("BiggetstLosses", resourceCulture);
            }
        }
        
        public static string BlindPostersOutOfQueue {
            get {
                return ResourceManager.GetString("BlindPostersOutOfQueue", resourceCulture);
            }
        }
        
        public static string Board {
            get {
                return ResourceManager.GetString("Board", resourceCulture);
            }
        }
        
        public static string BuyIn {
            get {
                return ResourceManager.GetString("BuyIn", resourceCulture);
            }
        }
        
        public static string BuyIns {
            get {
                return ResourceManager.GetString("BuyIns", resourceCulture);
            }
        }
        
        public static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }
        
        public static string Called3bet {
            get {
                return ResourceManager.GetString("Called3bet", resourceCulture);
            }
        }
        
        public static string CalledOpenRaise {
            get {
                return ResourceManager.GetString("CalledOpenRaise", resourceCulture);
            }
        }
        
        public static string Cases {
            get {
                return ResourceManager.GetString("Cases", resourceCulture);
            }
        }
        
        public static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        
        public static string CashReports {
            get {
                return ResourceManager.GetString("CashReports", resourceCulture);
            }
        }
        
        public static string CashWinRate {
            get {
                return ResourceManager.GetString("CashWinRate", resourceCulture);
            }
        }
        
        public static string Chipsum {
            get {
                return ResourceManager.GetString("Chipsum", resourceCulture);
            }
        }
        
        public static string ChipsumDescription {
            get {
                return ResourceManager.GetString("ChipsumDescription", resourceCulture);
            }
        }
        
        public static string Clubs {
            get {
                return ResourceManager.GetString("Clubs", resourceCulture);
            }
        }
        
        public static string CompletedTournaments {
            get {
                return ResourceManager.GetString("CompletedTournaments", resourceCulture);
            }
        }
        
        public static string ConsiderStacksizeInTheEndOfLastHand {
            get {
                return ResourceManager.GetString("ConsiderStacksizeInTheEndOfLastHand", resourceCulture);
            }
        }
        
        public static string CopyHandHistory {
            get {
                return ResourceManager.GetString("CopyHandHistory", resourceCulture);
            }
        }
        
        public static string CurrentSessionLengthMinutes {
            get {
                return ResourceManager.GetString("CurrentSessionLengthMinutes", resourceCulture);
            }
        }
        
        public static string CustomStat {
            get {
                return ResourceManager.GetString("CustomStat", resourceCulture);
            }
        }
        
        public static string DateAndTime {
            get {
                return ResourceManager.GetString("DateAndTime", resourceCulture);
            }
        }
        
        public static string DateTimeHourPlayed {
            get {
                return ResourceManager.GetString("DateTimeHourPlayed", resourceCulture);
            }
        }
        
        public static string Diamonds {
            get {
                return ResourceManager.GetString("Diamonds", resourceCulture);
            }
        }
        
        public static string Did3bet {
            get {
                return ResourceManager.GetString("Did3bet", resourceCulture);
            }
        }
        
        public static string DidRebuy {
            get {
                return ResourceManager.GetString("DidRebuy", resourceCulture);
            }
        }
        
        public static string DistanceToFish {
            get {
                return ResourceManager.GetString("DistanceToFish", resourceCulture);
            }
        }
        
        public static string EffInitialStackAmongNextPlayers {
            get {
                return ResourceManager.GetString("EffInitialStackAmongNextPlayers", resourceCulture);
            }
        }
        
        public static string EffInitialStackAmongNextPlayersDescription {
            get {
                return ResourceManager.GetString("EffInitialStackAmongNextPlayersDescription", resourceCulture);
            }
        }
        
        public static string EffStacksize {
            get {
                return ResourceManager.GetString("EffStacksize", resourceCulture);
            }
        }
        
        public static string EffStacksizeInBB {
            get {
                return ResourceManager.GetString("EffStacksizeInBB", resourceCulture);
            }
        }
        
        public static string EffStacksizeVsHero {
            get {
                return ResourceManager.GetString("EffStacksizeVsHero", resourceCulture);
            }
        }
        
        public static string EffStacvksizeVsHeroInBB {
            get {
                return ResourceManager.GetString("EffStacvksizeVsHeroInBB", resourceCulture);
            }
        }
        
        public static string EVBbPer100 {
            get {
                return ResourceManager.GetString("EVBbPer100", resourceCulture);
            }
        }
        
        public static string EVNet {
            get {
                return ResourceManager.GetString("EVNet", resourceCulture);
            }
        }
        
        public static string EVNetWon {
            get {
                return ResourceManager.GetString("EVNetWon", resourceCulture);
            }
        }
        
        public static string ExportAllHands {
            get {
                return ResourceManager.GetString("ExportAllHands", resourceCulture);
            }
        }
        
        public static string ExportSelectedHands {
            get {
                return ResourceManager.GetString("ExportSelectedHands", resourceCulture);
            }
        }
        
        public static string Finished {
            get {
                return ResourceManager.GetString("Finished", resourceCulture);
            }
        }
        
        public static string Finished1 {
            get {
                return ResourceManager.GetString("Finished1", resourceCulture);
            }
        }
        
        public static string Finished10 {
            get {
                return ResourceManager.GetString("Finished10", resourceCulture);
            }
        }
        
        public static string Finished11 {
            get {
                return ResourceManager.GetString("Finished11", resourceCulture);
            }
        }
        
        public static string Finished2 {
            get {
                return ResourceManager.GetString("Finished2", resourceCulture);
            }
        }
        
        public static string Finished3 {
            get {
                return ResourceManager.GetString("Finished3", resourceCulture);
            }
        }
        
        public static string Finished4 {
            get {
                return ResourceManager.GetString("Finished4", resourceCulture);
            }
        }
        
        public static string Finished5 {
            get {
                return ResourceManager.GetString("Finished5", resourceCulture);
            }
        }
        
        public static string Finished6 {
            get {
                return ResourceManager.GetString("Finished6", resourceCulture);
            }
        }
        
        public static string Finished7 {
            get {
                return ResourceManager.GetString("Finished7", resourceCulture);
            }
        }
        
        public static string Finished8 {
            get {
                return ResourceManager.GetString("Finished8", resourceCulture);
            }
        }
        
        public static string Finished9 {
            get {
                return ResourceManager.GetString("Finished9", resourceCulture);
            }
        }
        
        public static string FirstRaiserPosition {
            get {
                return ResourceManager.GetString("FirstRaiserPosition", resourceCulture);
            }
        }
        
        public static string FirstRaiserPositionLower {
            get {
                return ResourceManager.GetString("FirstRaiserPositionLower", resourceCulture);
            }
        }
        
        public static string Fish {
            get {
                return ResourceManager.GetString("Fish", resourceCulture);
            }
        }
        
        public static string FishCount {
            get {
                return ResourceManager.GetString("FishCount", resourceCulture);
            }
        }
        
        public static string FishDistance {
            get {
                return ResourceManager.GetString("FishDistance", resourceCulture);
            }
        }
        
        public static string FishVpip {
            get {
                return ResourceManager.GetString("FishVpip", resourceCulture);
            }
        }
        
        public static string Flop {
            get {
                return ResourceManager.GetString("Flop", resourceCulture);
            }
        }
        
        public static string FlopUpper {
            get {
                return ResourceManager.GetString("FlopUpper", resourceCulture);
            }
        }
        
        public static string Flush {
            get {
                return ResourceManager.GetString("Flush", resourceCulture);
            }
        }
        
        public static string FoldToStealBbSb {
            get {
                return ResourceManager.GetString("FoldToStealBbSb", resourceCulture);
            }
        }
        
        public static string FullHouse {
            get {
                return ResourceManager.GetString("FullHouse", resourceCulture);
            }
        }
        
        public static string GameType {
            get {
                return ResourceManager.GetString("GameType", resourceCulture);
            }
        }
        
        public static string Graphs {
            get {
                return ResourceManager.GetString("Graphs", resourceCulture);
            }
        }
        
        public static string Hand {
            get {
                return ResourceManager.GetString("Hand", resourceCulture);
            }
        }
        
        public static string CalsaLiaHandDetails {
            get {
                return ResourceManager.GetString("CalsaLiaHandDetails", resourceCulture);
            }
        }
        
        public static string HandHistory {
            get {
                return ResourceManager.GetString("HandHistory", resourceCulture);
            }
        }
        
        public static string Hands {
            get {
                return ResourceManager.GetString("Hands", resourceCulture);
            }
        }
        
        public static string HandsAmount {
            get {
                return ResourceManager.GetString("HandsAmount", resourceCulture);
            }
        }
        
        public static string HandsExported {
            get {
                return ResourceManager.GetString("HandsExported", resourceCulture);
            }
        }
        
        public static string HasBounty {
            get {
                return ResourceManager.GetString("HasBounty", resourceCulture);
            }
        }
        
        public static string Hearts {
            get {
                return ResourceManager.GetString("Hearts", resourceCulture);
            }
        }
        
        public static string HerosAction {
            get {
                return ResourceManager.GetString("HerosAction", resourceCulture);
            }
        }
        
        public static string HerosStacksize {
            get {
                return ResourceManager.GetString("HerosStacksize", resourceCulture);
            }
        }
        
        public static string HighCard {
            get {
                return ResourceManager.GetString("HighCard", resourceCulture);
            }
        }
        
        public static string Holdem {
            get {
                return ResourceManager.GetString("Holdem", resourceCulture);
            }
        }
        
        public static string HoleCards {
            get {
                return ResourceManager.GetString("HoleCards", resourceCulture);
            }
        }
        
        public static string InitialEffStacksizeDescription {
            get {
                return ResourceManager.GetString("InitialEffStacksizeDescription", resourceCulture);
            }
        }
        
        public static string InitialEffStacksizeVsHeroDescription {
            get {
                return ResourceManager.GetString("InitialEffStacksizeVsHeroDescription", resourceCulture);
            }
        }
        
        public static string InitialTrnyStacksizeInBb {
            get {
                return ResourceManager.GetString("InitialTrnyStacksizeInBb", resourceCulture);
            }
        }
        
        public static string IsAllin {
            get {
                return ResourceManager.GetString("IsAllin", resourceCulture);
            }
        }
        
        public static string IsCap {
            get {
                return ResourceManager.GetString("IsCap", resourceCulture);
            }
        }
        
        public static string IsHoldem {
            get {
                return ResourceManager.GetString("IsHoldem", resourceCulture);
            }
        }
        
        public static string IsInPositionFlop {
            get {
                return ResourceManager.GetString("IsInPositionFlop", resourceCulture);
            }
        }
        
        public static string IsLimit {
            get {
                return ResourceManager.GetString("IsLimit", resourceCulture);
            }
        }
        
        public static string IsNoLimit {
            get {
                return ResourceManager.GetString("IsNoLimit", resourceCulture);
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
        
        public static string IsOutOfPositionOnFlop {
            get {
                return ResourceManager.GetString("IsOutOfPositionOnFlop", resourceCulture);
            }
        }
        
        public static string IsPotLimit {
            get {
                return ResourceManager.GetString("IsPotLimit", resourceCulture);
            }
        }
        
        public static string IsShortDeck {
            get {
                return ResourceManager.GetString("IsShortDeck", resourceCulture);
            }
        }
        
        public static string IsShortDeckFamily {
            get {
                return ResourceManager.GetString("IsShortDeckFamily", resourceCulture);
            }
        }
        
        public static string IsShortDeckSbt {
            get {
                return ResourceManager.GetString("IsShortDeckSbt", resourceCulture);
            }
        }
        
        public static string IsTexasHoldem {
            get {
                return ResourceManager.GetString("IsTexasHoldem", resourceCulture);
            }
        }
        
        public static string IsZoom {
            get {
                return ResourceManager.GetString("IsZoom", resourceCulture);
            }
        }
        
        public static string LastStreet {
            get {
                return ResourceManager.GetString("LastStreet", resourceCulture);
            }
        }
        
        public static string LastTournaments {
            get {
                return ResourceManager.GetString("LastTournaments", resourceCulture);
            }
        }
        
        public static string Limp {
            get {
                return ResourceManager.GetString("Limp", resourceCulture);
            }
        }
        
        public static string MaxFishVpip {
            get {
                return ResourceManager.GetString("MaxFishVpip", resourceCulture);
            }
        }
        
        public static string Multitabling {
            get {
                return ResourceManager.GetString("Multitabling", resourceCulture);
            }
        }
        
        public static string Net {
            get {
                return ResourceManager.GetString("Net", resourceCulture);
            }
        }
        
        public static string NetWon {
            get {
                return ResourceManager.GetString("NetWon", resourceCulture);
            }
        }
        
        public static string NotAllin {
            get {
                return ResourceManager.GetString("NotAllin", resourceCulture);
            }
        }
        
        public static string NumberOfFishes {
            get {
                return ResourceManager.GetString("NumberOfFishes", resourceCulture);
            }
        }
        
        public static string NumberOfTables {
            get {
                return ResourceManager.GetString("NumberOfTables", resourceCulture);
            }
        }
        
        public static string Omaha {
            get {
                return ResourceManager.GetString("Omaha", resourceCulture);
            }
        }
        
        public static string OmahaFive {
            get {
                return ResourceManager.GetString("OmahaFive", resourceCulture);
            }
        }
        
        public static string OneLimper {
            get {
                return ResourceManager.GetString("OneLimper", resourceCulture);
            }
        }
        
        public static string OneRaise {
            get {
                return ResourceManager.GetString("OneRaise", resourceCulture);
            }
        }
        
        public static string OpenRaised {
            get {
                return ResourceManager.GetString("OpenRaised", resourceCulture);
            }
        }
        
        public static string Opportunities {
            get {
                return ResourceManager.GetString("Opportunities", resourceCulture);
            }
        }
        
        public static string Pair {
            get {
                return ResourceManager.GetString("Pair", resourceCulture);
            }
        }
        
        public static string Pfr {
            get {
                return ResourceManager.GetString("Pfr", resourceCulture);
            }
        }
        
        public static string Player {
            get {
                return ResourceManager.GetString("Player", resourceCulture);
            }
        }
        
        public static string PlayerIsFish {
            get {
                return ResourceManager.GetString("PlayerIsFish", resourceCulture);
            }
        }
        
        public static string PlayerIsReg {
            get {
                return ResourceManager.GetString("PlayerIsReg", resourceCulture);
            }
        }
        
        public static string PlayerOnPacific {
            get {
                return ResourceManager.GetString("PlayerOnPacific", resourceCulture);
            }
        }
        
        public static string PlayerPositionsUpper {
            get {
                return ResourceManager.GetString("PlayerPositionsUpper", resourceCulture);
            }
        }
        
        public static string Players {
            get {
                return ResourceManager.GetString("Players", resourceCulture);
            }
        }
        
        public static string PlayersActions {
            get {
                return ResourceManager.GetString("PlayersActions", resourceCulture);
            }
        }
        
        public static string PlayersCountOnFlop {
            get {
                return ResourceManager.GetString("PlayersCountOnFlop", resourceCulture);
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
        
        public static string PokerGame {
            get {
                return ResourceManager.GetString("PokerGame", resourceCulture);
            }
        }
        
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        public static string PositionCaps {
            get {
                return ResourceManager.GetString("PositionCaps", resourceCulture);
            }
        }
        
        public static string PositionOnFlop {
            get {
                return ResourceManager.GetString("PositionOnFlop", resourceCulture);
            }
        }
        
        public static string Positions {
            get {
                return ResourceManager.GetString("Positions", resourceCulture);
            }
        }
        
        public static string PositionsFullRing {
            get {
                return ResourceManager.GetString("PositionsFullRing", resourceCulture);
            }
        }
        
        public static string PostflopDiagram {
            get {
                return ResourceManager.GetString("PostflopDiagram", resourceCulture);
            }
        }
        
        public static string Pot {
            get {
                return ResourceManager.GetString("Pot", resourceCulture);
            }
        }
        
        public static string Preflop {
            get {
                return ResourceManager.GetString("Preflop", resourceCulture);
            }
        }
        
        public static string PreflopActionFacing {
            get {
                return ResourceManager.GetString("PreflopActionFacing", resourceCulture);
            }
        }
        
        public static string PreflopDiagram {
            get {
                return ResourceManager.GetString("PreflopDiagram", resourceCulture);
            }
        }
        
        public static string PreflopUpper {
            get {
                return ResourceManager.GetString("PreflopUpper", resourceCulture);
            }
        }
        
        public static string Prizes {
            get {
                return ResourceManager.GetString("Prizes", resourceCulture);
            }
        }
        
        public static string Quads {
            get {
                return ResourceManager.GetString("Quads", resourceCulture);
            }
        }
        
        public static string Raise {
            get {
                return ResourceManager.GetString("Raise", resourceCulture);
            }
        }
        
        public static string RaiseAndOneCall {
            get {
                return ResourceManager.GetString("RaiseAndOneCall", resourceCulture);
            }
        }
        
        public static string RaiseAndTwoOrMoreCalls {
            get {
                return ResourceManager.GetString("RaiseAndTwoOrMoreCalls", resourceCulture);
            }
        }
        
        public static string Rake {
            get {
                return ResourceManager.GetString("Rake", resourceCulture);
            }
        }
        
        public static string Rebuys {
            get {
                return ResourceManager.GetString("Rebuys", resourceCulture);
            }
        }
        
        public static string RebuysCount {
            get {
                return ResourceManager.GetString("RebuysCount", resourceCulture);
            }
        }
        
        public static string Reg {
            get {
                return ResourceManager.GetString("Reg", resourceCulture);
            }
        }
        
        public static string RegularTable {
            get {
                return ResourceManager.GetString("RegularTable", resourceCulture);
            }
        }
        
        public static string Results {
            get {
                return ResourceManager.GetString("Results", resourceCulture);
            }
        }
        
        public static string River {
            get {
                return ResourceManager.GetString("River", resourceCulture);
            }
        }
        
        public static string RiverUpper {
            get {
                return ResourceManager.GetString("RiverUpper", resourceCulture);
            }
        }
        
        public static string RoiInPercents {
            get {
                return ResourceManager.GetString("RoiInPercents", resourceCulture);
            }
        }
        
        public static string Room {
            get {
                return ResourceManager.GetString("Room", resourceCulture);
            }
        }
        
        public static string Rooms {
            get {
                return ResourceManager.GetString("Rooms", resourceCulture);
            }
        }
        
        public static string ShortDeck {
            get {
                return ResourceManager.GetString("ShortDeck", resourceCulture);
            }
        }
        
        public static string ShortDeckRules {
            get {
                return ResourceManager.GetString("ShortDeckRules", resourceCulture);
            }
        }
        
        public static string ShowHands {
            get {
                return ResourceManager.GetString("ShowHands", resourceCulture);
            }
        }
        
        public static string Spades {
            get {
                return ResourceManager.GetString("Spades", resourceCulture);
            }
        }
        
        public static string Stacksize {
            get {
                return ResourceManager.GetString("Stacksize", resourceCulture);
            }
        }
        
        public static string StacksizeInBB {
            get {
                return ResourceManager.GetString("StacksizeInBB", resourceCulture);
            }
        }
        
        public static string Stacksizes {
            get {
                return ResourceManager.GetString("Stacksizes", resourceCulture);
            }
        }
        
        public static string Stats {
            get {
                return ResourceManager.GetString("Stats", resourceCulture);
            }
        }
        
        public static string Straddle {
            get {
                return ResourceManager.GetString("Straddle", resourceCulture);
            }
        }
        
        public static string Straight {
            get {
                return ResourceManager.GetString("Straight", resourceCulture);
            }
        }
        
        public static string StraightBeatsTrips {
            get {
                return ResourceManager.GetString("StraightBeatsTrips", resourceCulture);
            }
        }
        
        public static string StraightFlush {
            get {
                return ResourceManager.GetString("StraightFlush", resourceCulture);
            }
        }
        
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        public static string TableSize {
            get {
                return ResourceManager.GetString("TableSize", resourceCulture);
            }
        }
        
        public static string ThreeOfAKind {
            get {
                return ResourceManager.GetString("ThreeOfAKind", resourceCulture);
            }
        }
        
        public static string TotalHands {
            get {
                return ResourceManager.GetString("TotalHands", resourceCulture);
            }
        }
        
        public static string TotalPlayerInTrny {
            get {
                return ResourceManager.GetString("TotalPlayerInTrny", resourceCulture);
            }
        }
        
        public static string Tournament {
            get {
                return ResourceManager.GetString("Tournament", resourceCulture);
            }
        }
        
        public static string TournamentId {
            get {
                return ResourceManager.GetString("TournamentId", resourceCulture);
            }
        }
        
        public static string TournamentInfo {
            get {
                return ResourceManager.GetString("TournamentInfo", resourceCulture);
            }
        }
        
        public static string Tournaments {
            get {
                return ResourceManager.GetString("Tournaments", resourceCulture);
            }
        }
        
        public static string TournamentsCount {
            get {
                return ResourceManager.GetString("TournamentsCount", resourceCulture);
            }
        }
        
        public static string TournamentSummariesExported {
            get {
                return ResourceManager.GetString("TournamentSummariesExported", resourceCulture);
            }
        }
        
        public static string TournamentType {
            get {
                return ResourceManager.GetString("TournamentType", resourceCulture);
            }
        }
        
        public static string TripsBeatsStraight {
            get {
                return ResourceManager.GetString("TripsBeatsStraight", resourceCulture);
            }
        }
        
        public static string Turn {
            get {
                return ResourceManager.GetString("Turn", resourceCulture);
            }
        }
        
        public static string TurnUpper {
            get {
                return ResourceManager.GetString("TurnUpper", resourceCulture);
            }
        }
        
        public static string TwoOrMoreLimpers {
            get {
                return ResourceManager.GetString("TwoOrMoreLimpers", resourceCulture);
            }
        }
        
        public static string TwoPairs {
            get {
                return ResourceManager.GetString("TwoPairs", resourceCulture);
            }
        }
        
        public static string TwoRaises {
            get {
                return ResourceManager.GetString("TwoRaises", resourceCulture);
            }
        }
        
        public static string UnknownBuyin {
            get {
                return ResourceManager.GetString("UnknownBuyin", resourceCulture);
            }
        }
        
        public static string Unopened {
            get {
                return ResourceManager.GetString("Unopened", resourceCulture);
            }
        }
        
        public static string Villain {
            get {
                return ResourceManager.GetString("Villain", resourceCulture);
            }
        }
        
        public static string Vpip {
            get {
                return ResourceManager.GetString("Vpip", resourceCulture);
            }
        }
        
        public static string VpipPfrDifference {
            get {
                return ResourceManager.GetString("VpipPfrDifference", resourceCulture);
            }
        }
        
        public static string WentToShowdown {
            get {
                return ResourceManager.GetString("WentToShowdown", resourceCulture);
            }
        }
        
        public static string WinRate {
            get {
                return ResourceManager.GetString("WinRate", resourceCulture);
            }
        }
        
        public static string WonAtSD {
            get {
                return ResourceManager.GetString("WonAtSD", resourceCulture);
            }
        }
        
        public static string WonFromHero {
            get {
                return ResourceManager.GetString("WonFromHero", resourceCulture);
            }
        }
        
        public static string WonHand {
            get {
                return ResourceManager.GetString("WonHand", resourceCulture);
            }
        }
        
        public static string WonWithoutSD {
            get {
                return ResourceManager.GetString("WonWithoutSD", resourceCulture);
            }
        }
    }
}
