namespace ZenreVex.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class HandStrengths {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal HandStrengths() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((HandStrengths.resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.HandStrengths", typeof(HandStrengths).Assembly);
                    HandStrengths.resourceMan = temp;
                }
                return HandStrengths.resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return HandStrengths.resourceCulture;
            }
            set {
                HandStrengths.resourceCulture = value;
            }
        }

        public static string AceHigh {
            get {
                return ResourceManager.GetString("AceHigh", resourceCulture);
            }
        }
        
        public static string AceHighFlushDraw {
            get {
                return ResourceManager.GetString("AceHighFlushDraw", resourceCulture);
            }
        }
        
        public static string Air {
            get {
                return ResourceManager.GetString("Air", resourceCulture);
            }
        }

        public static string AirWithNoOvercards {
            get {
                return ResourceManager.GetString("AirWithNoOvercards", resourceCulture);
            }
        }

        public static string AirWithOneOvercard {
            get {
                return ResourceManager.GetString("AirWithOneOvercard", resourceCulture);
            }
        }
        
        public static string AirWithTwoOvercards {
            get {
                return ResourceManager.GetString("AirWithTwoOvercards", resourceCulture);
            }
        }
        
        public static string AirWordOnly {
            get {
                return ResourceManager.GetString("AirWordOnly", resourceCulture);
            }
        }
        
        public static string AllFourCardsInRow {
            get {
                return ResourceManager.GetString("AllFourCardsInRow", resourceCulture);
            }
        }
        
        public static string AllFourCardsInRowWithGap {
            get {
                return ResourceManager.GetString("AllFourCardsInRowWithGap", resourceCulture);
            }
        }
        
        public static string AllFourCardsOfOneSuit {
            get {
                return ResourceManager.GetString("AllFourCardsOfOneSuit", resourceCulture);
            }
        }
        
        public static string AllThreeCardsInARow {
            get {
                return ResourceManager.GetString("AllThreeCardsInARow", resourceCulture);
            }
        }
        
        public static string AllThreeCardsOfDifferrentSuit {
            get {
                return ResourceManager.GetString("AllThreeCardsOfDifferrentSuit", resourceCulture);
            }
        }

        public static string AllThreeCardsOfOneSuit {
            get {
                return ResourceManager.GetString("AllThreeCardsOfOneSuit", resourceCulture);
            }
        }
        
        public static string AnyTwoCardsAreConnected {
            get {
                return ResourceManager.GetString("AnyTwoCardsAreConnected", resourceCulture);
            }
        }
        
        public static string AtLeast2CardsWith1Gap {
            get {
                return ResourceManager.GetString("AtLeast2CardsWith1Gap", resourceCulture);
            }
        }
        
        public static string BackdoorFlushDraw {
            get {
                return ResourceManager.GetString("BackdoorFlushDraw", resourceCulture);
            }
        }
        
        public static string BoardPairedAboveThirdCard {
            get {
                return ResourceManager.GetString("BoardPairedAboveThirdCard", resourceCulture);
            }
        }
        
        public static string BoardPairedBelowThirdCard {
            get {
                return ResourceManager.GetString("BoardPairedBelowThirdCard", resourceCulture);
            }
        }

        public static string CardsAreInARow1Gap {
            get {
                return ResourceManager.GetString("CardsAreInARow1Gap", resourceCulture);
            }
        }
        
        public static string CardsAreInARow2Gap {
            get {
                return ResourceManager.GetString("CardsAreInARow2Gap", resourceCulture);
            }
        }
        
        public static string ComboDrawWithoutPair {
            get {
                return ResourceManager.GetString("ComboDrawWithoutPair", resourceCulture);
            }
        }
        
        public static string ComboDrawWithPair {
            get {
                return ResourceManager.GetString("ComboDrawWithPair", resourceCulture);
            }
        }
        
        public static string Draw {
            get {
                return ResourceManager.GetString("Draw", resourceCulture);
            }
        }
        
        public static string EverythingExceptPair {
            get {
                return ResourceManager.GetString("EverythingExceptPair", resourceCulture);
            }
        }
        
        public static string ExactlyTwoCardsOfOneSuit {
            get {
                return ResourceManager.GetString("ExactlyTwoCardsOfOneSuit", resourceCulture);
            }
        }
        
        public static string FiveFlushCardOnBoard {
            get {
                return ResourceManager.GetString("FiveFlushCardOnBoard", resourceCulture);
            }
        }
        
        public static string Flop {
            get {
                return ResourceManager.GetString("Flop", resourceCulture);
            }
        }
        
        public static string FlopBoard {
            get {
                return ResourceManager.GetString("FlopBoard", resourceCulture);
            }
        }
        
        public static string Flush {
            get {
                return ResourceManager.GetString("Flush", resourceCulture);
            }
        }
        
        public static string FlushDraw {
            get {
                return ResourceManager.GetString("FlushDraw", resourceCulture);
            }
        }
        
        public static string FourCardInRowWith1Gap {
            get {
                return ResourceManager.GetString("FourCardInRowWith1Gap", resourceCulture);
            }
        }
        
        public static string FourCardsInARow {
            get {
                return ResourceManager.GetString("FourCardsInARow", resourceCulture);
            }
        }
        
        public static string FourDifferentSuitOnBoard {
            get {
                return ResourceManager.GetString("FourDifferentSuitOnBoard", resourceCulture);
            }
        }
        
        public static string FourFlushCardsOnBoard {
            get {
                return ResourceManager.GetString("FourFlushCardsOnBoard", resourceCulture);
            }
        }
        
        public static string FullHouseOrQuads {
            get {
                return ResourceManager.GetString("FullHouseOrQuads", resourceCulture);
            }
        }
        
        public static string Gutshot {
            get {
                return ResourceManager.GetString("Gutshot", resourceCulture);
            }
        }
        
        public static string HighCard {
            get {
                return ResourceManager.GetString("HighCard", resourceCulture);
            }
        }
        
        public static string HighCard72 {
            get {
                return ResourceManager.GetString("HighCard72", resourceCulture);
            }
        }
        
        public static string HighCard8 {
            get {
                return ResourceManager.GetString("HighCard8", resourceCulture);
            }
        }
        
        public static string HighCard9 {
            get {
                return ResourceManager.GetString("HighCard9", resourceCulture);
            }
        }
        
        public static string HighCardA {
            get {
                return ResourceManager.GetString("HighCardA", resourceCulture);
            }
        }
        
        public static string HighCardJ {
            get {
                return ResourceManager.GetString("HighCardJ", resourceCulture);
            }
        }
        
        public static string HighCardK {
            get {
                return ResourceManager.GetString("HighCardK", resourceCulture);
            }
        }
        
        public static string HighCardQ {
            get {
                return ResourceManager.GetString("HighCardQ", resourceCulture);
            }
        }
        
        public static string HighCardT {
            get {
                return ResourceManager.GetString("HighCardT", resourceCulture);
            }
        }
        
        public static string JackHighOrLower {
            get {
                return ResourceManager.GetString("JackHighOrLower", resourceCulture);
            }
        }
        
        public static string KingHigh {
            get {
                return ResourceManager.GetString("KingHigh", resourceCulture);
            }
        }
        
        public static string LowPair {
            get {
                return ResourceManager.GetString("LowPair", resourceCulture);
            }
        }
        
        public static string MiddlePair {
            get {
                return ResourceManager.GetString("MiddlePair", resourceCulture);
            }
        }
        
        public static string MiddlePairTopKicker {
            get {
                return ResourceManager.GetString("MiddlePairTopKicker", resourceCulture);
            }
        }
        
        public static string MissedFlushDraw {
            get {
                return ResourceManager.GetString("MissedFlushDraw", resourceCulture);
            }
        }
        
        public static string MissedGutshot {
            get {
                return ResourceManager.GetString("MissedGutshot", resourceCulture);
            }
        }
        
        public static string MissedStraighDraw {
            get {
                return ResourceManager.GetString("MissedStraighDraw", resourceCulture);
            }
        }
        
        public static string MissedTwoOvercards {
            get {
                return ResourceManager.GetString("MissedTwoOvercards", resourceCulture);
            }
        }
        
        public static string Nuts {
            get {
                return ResourceManager.GetString("Nuts", resourceCulture);
            }
        }
        
        public static string OrCaps {
            get {
                return ResourceManager.GetString("OrCaps", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OverPair {
            get {
                return ResourceManager.GetString("OverPair", resourceCulture);
            }
        }
        
        public static string Pair {
            get {
                return ResourceManager.GetString("Pair", resourceCulture);
            }
        }
        
        public static string Pairness {
            get {
                return ResourceManager.GetString("Pairness", resourceCulture);
            }
        }
        
        public static string PocketLowPair {
            get {
                return ResourceManager.GetString("PocketLowPair", resourceCulture);
            }
        }
        
        public static string PocketMiddlePair {
            get {
                return ResourceManager.GetString("PocketMiddlePair", resourceCulture);
            }
        }
        
        public static string QueenHigh {
            get {
                return ResourceManager.GetString("QueenHigh", resourceCulture);
            }
        }
        
        public static string River {
            get {
                return ResourceManager.GetString("River", resourceCulture);
            }
        }
        
        public static string RiverBoard {
            get {
                return ResourceManager.GetString("RiverBoard", resourceCulture);
            }
        }
        
        public static string RiverCard {
            get {
                return ResourceManager.GetString("RiverCard", resourceCulture);
            }
        }
        
        public static string RiverCard72 {
            get {
                return ResourceManager.GetString("RiverCard72", resourceCulture);
            }
        }
        
        public static string RiverCard8 {
            get {
                return ResourceManager.GetString("RiverCard8", resourceCulture);
            }
        }
        
        public static string RiverCard9 {
            get {
                return ResourceManager.GetString("RiverCard9", resourceCulture);
            }
        }
        
        public static string RiverCardA {
            get {
                return ResourceManager.GetString("RiverCardA", resourceCulture);
            }
        }
        
        public static string RiverCardJ {
            get {
                return ResourceManager.GetString("RiverCardJ", resourceCulture);
            }
        }
        
        public static string RiverCardK {
            get {
                return ResourceManager.GetString("RiverCardK", resourceCulture);
            }
        }
        
        public static string RiverCardQ {
            get {
                return ResourceManager.GetString("RiverCardQ", resourceCulture);
            }
        }
        
        public static string RiverCardT {
            get {
                return ResourceManager.GetString("RiverCardT", resourceCulture);
            }
        }
        
        public static string RiverIsOvercard {
            get {
                return ResourceManager.GetString("RiverIsOvercard", resourceCulture);
            }
        }
        
        public static string SecondCard {
            get {
                return ResourceManager.GetString("SecondCard", resourceCulture);
            }
        }
        
        public static string SecondCard72 {
            get {
                return ResourceManager.GetString("SecondCard72", resourceCulture);
            }
        }
        
        public static string SecondCard8 {
            get {
                return ResourceManager.GetString("SecondCard8", resourceCulture);
            }
        }
        
        public static string SecondCard9 {
            get {
                return ResourceManager.GetString("SecondCard9", resourceCulture);
            }
        }
        
        public static string SecondCardJ {
            get {
                return ResourceManager.GetString("SecondCardJ", resourceCulture);
            }
        }
        
        public static string SecondCardK {
            get {
                return ResourceManager.GetString("SecondCardK", resourceCulture);
            }
        }
        
        public static string SecondCardQ {
            get {
                return ResourceManager.GetString("SecondCardQ", resourceCulture);
            }
        }
        
        public static string SecondCardT {
            get {
                return ResourceManager.GetString("SecondCardT", resourceCulture);
            }
        }
        
        public static string Set {
            get {
                return ResourceManager.GetString("Set", resourceCulture);
            }
        }
        
        public static string Straight {
            get {
                return ResourceManager.GetString("Straight", resourceCulture);
            }
        }
        
        public static string StraightDraw {
            get {
                return ResourceManager.GetString("StraightDraw", resourceCulture);
            }
        }
        
        public static string Straightness {
            get {
                return ResourceManager.GetString("Straightness", resourceCulture);
            }
        }
        
        public static string StraightOnBoard {
            get {
                return ResourceManager.GetString("StraightOnBoard", resourceCulture);
            }
        }
        
        public static string Suitness {
            get {
                return ResourceManager.GetString("Suitness", resourceCulture);
            }
        }
        
        public static string ThirdCard {
            get {
                return ResourceManager.GetString("ThirdCard", resourceCulture);
            }
        }
        
        public static string ThirdCard72 {
            get {
                return ResourceManager.GetString("ThirdCard72", resourceCulture);
            }
        }
        
        public static string ThirdCard8 {
            get {
                return ResourceManager.GetString("ThirdCard8", resourceCulture);
            }
        }
        
        public static string ThirdCard9 {
            get {
                return ResourceManager.GetString("ThirdCard9", resourceCulture);
            }
        }
        
        public static string ThirdCardJ {
            get {
                return ResourceManager.GetString("ThirdCardJ", resourceCulture);
            }
        }
        
        public static string ThirdCardQ {
            get {
                return ResourceManager.GetString("ThirdCardQ", resourceCulture);
            }
        }
        
        public static string ThirdCardT {
            get {
                return ResourceManager.GetString("ThirdCardT", resourceCulture);
            }
        }
        
        public static string ThirdCardToFlush {
            get {
                return ResourceManager.GetString("ThirdCardToFlush", resourceCulture);
            }
        }
        
        public static string ThreeOnBoard {
            get {
                return ResourceManager.GetString("ThreeOnBoard", resourceCulture);
            }
        }
        
        public static string TopPair {
            get {
                return ResourceManager.GetString("TopPair", resourceCulture);
            }
        }
        
        public static string TopPairSecondKicker {
            get {
                return ResourceManager.GetString("TopPairSecondKicker", resourceCulture);
            }
        }
        
        public static string TopPairThirdOrLessKicker {
            get {
                return ResourceManager.GetString("TopPairThirdOrLessKicker", resourceCulture);
            }
        }
        
        public static string TopPairTopKicker {
            get {
                return ResourceManager.GetString("TopPairTopKicker", resourceCulture);
            }
        }
        
        public static string Trips {
            get {
                return ResourceManager.GetString("Trips", resourceCulture);
            }
        }
        
        public static string Turn {
            get {
                return ResourceManager.GetString("Turn", resourceCulture);
            }
        }
        
        public static string TurnBoard {
            get {
                return ResourceManager.GetString("TurnBoard", resourceCulture);
            }
        }
        
        public static string TurnCard {
            get {
                return ResourceManager.GetString("TurnCard", resourceCulture);
            }
        }
        
        public static string TurnCard72 {
            get {
                return ResourceManager.GetString("TurnCard72", resourceCulture);
            }
        }
        
        public static string TurnCard8 {
            get {
                return ResourceManager.GetString("TurnCard8", resourceCulture);
            }
        }
        
        public static string TurnCard9 {
            get {
                return ResourceManager.GetString("TurnCard9", resourceCulture);
            }
        }
        
        public static string TurnCardA {
            get {
                return ResourceManager.GetString("TurnCardA", resourceCulture);
            }
        }
        
        public static string TurnCardJ {
            get {
                return ResourceManager.GetString("TurnCardJ", resourceCulture);
            }
        }
        
        public static string TurnCardK {
            get {
                return ResourceManager.GetString("TurnCardK", resourceCulture);
            }
        }
        
        public static string TurnCardQ {
            get {
                return ResourceManager.GetString("TurnCardQ", resourceCulture);
            }
        }
        
        public static string TurnCardT {
            get {
                return ResourceManager.GetString("TurnCardT", resourceCulture);
            }
        }
        
        public static string TurnIsAnOverCard {
            get {
                return ResourceManager.GetString("TurnIsAnOverCard", resourceCulture);
            }
        }
        
        public static string TurnIsTheThirdCardOfSuit {
            get {
                return ResourceManager.GetString("TurnIsTheThirdCardOfSuit", resourceCulture);
            }
        }
        
        public static string TwoCardsAreGapped {
            get {
                return ResourceManager.GetString("TwoCardsAreGapped", resourceCulture);
            }
        }
        
        public static string TwoPairAndLowerOn4F {
            get {
                return ResourceManager.GetString("TwoPairAndLowerOn4F", resourceCulture);
            }
        }
        
        public static string TwoPairAndLowerOn4S {
            get {
                return ResourceManager.GetString("TwoPairAndLowerOn4S", resourceCulture);
            }
        }
        
        public static string TwoPairs {
            get {
                return ResourceManager.GetString("TwoPairs", resourceCulture);
            }
        }
        
        public static string WithOneOvercard {
            get {
                return ResourceManager.GetString("WithOneOvercard", resourceCulture);
            }
        }
        
        public static string WithoutOvercards {
            get {
                return ResourceManager.GetString("WithoutOvercards", resourceCulture);
            }
        }
        
        public static string WithTwoOvercards {
            get {
                return ResourceManager.GetString("WithTwoOvercards", resourceCulture);
            }
        }

        public static string xxxx {
            get {
                return ResourceManager.GetString("xxxx", resourceCulture);
            }
        }
        
        public static string xxxxy {
            get {
                return ResourceManager.GetString("xxxxy", resourceCulture);
            }
        }
        
        public static string xxxy {
            get {
                return ResourceManager.GetString("xxxy", resourceCulture);
            }
        }
        
        public static string xxxyy {
            get {
                return ResourceManager.GetString("xxxyy", resourceCulture);
            }
        }
        
        public static string xxxyz {
            get {
                return ResourceManager.GetString("xxxyz", resourceCulture);
            }
        }
        
        public static string xxyy {
            get {
                return ResourceManager.GetString("xxyy", resourceCulture);
            }
        }
        
        public static string xxyyz {
            get {
                return ResourceManager.GetString("xxyyz", resourceCulture);
            }
        }
        
        public static string xxyz {
            get {
                return ResourceManager.GetString("xxyz", resourceCulture);
            }
        }
        
        public static string xxyzw {
            get {
                return ResourceManager.GetString("xxyzw", resourceCulture);
            }
        }
    }
}
