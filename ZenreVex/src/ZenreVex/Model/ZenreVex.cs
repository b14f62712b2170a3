/*
 * Shared contracts for a poker program, grouped by namespace: interfaces that model objects and
 * hand-history parsers implement, and enums and small value types that name options, stats,
 * positions and currencies. Nothing here holds state or runs logic; the types only fix names,
 * numeric values and method shapes that other code builds on. Several enums take implicit values
 * in declaration order, so their numbers depend on member order. Two enums carry protobuf-net
 * contract attributes, and some members carry grouping or display-name attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.Model
{
    /// <summary>
    /// Exposes an id and a separate flag as two independent settable properties; nothing in this
    /// contract links them.
    /// </summary>
    public interface IPopupAssignable
    {
        int AssignedPopupId { get; set; }

        bool IsPopupAssigned { get; set; }
    }

    public enum PopupTabsPlacement { TopLeft, LeftTop, BottomLeft }
}

namespace ZenreVex.Model.Interfaces
{
    public interface IHasDisplayFilters
    {
        IEnumerable<int> GetDisplayFiltersIds();
    }

    public interface IHasFiltersToImport
    {
        /// <summary>
        /// Receives the ids already imported as a set, so an implementation can test membership
        /// when deciding which filter ids to return.
        /// </summary>
        IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds);
    }

    public interface IHasRequiredStatsToImport
    {
        IEnumerable<RequiredStats> GetRequiredStatsToImport();
    }

    public interface IShouldBeShownOnHeroInReplayer
    {
        bool ShouldBeShownOnHeroInReplayer { get; }
    }
}

namespace ZenreVex.Model
{
    /// <summary>
    /// Explicit values start at 1, so default(RequiredStats), which is 0, matches no named member.
    /// </summary>
    public enum RequiredStats
    {
        FoldToStealBBvsBTN = 1,
        FoldToStealSBvsBTN = 2,
        CallToStealBBvsBTN = 3,
        CallToStealSBvsBTN = 4,
        RaiseToStealBBvsBTN = 5,
        RaiseToStealSBvsBTN = 6
    }

    /// <summary>
    /// Values are implicit, Or being 0 through OrNot being 4, so inserting a member renumbers every
    /// member after it.
    /// </summary>
    public enum HandStrengthOperators
    {
        Or, And, Not, AndNot, OrNot
    }

    /// <summary>
    /// Members without explicit values are numbered by position; the Group attribute tags members
    /// with numbers 1 to 5, and members without it carry no group.
    /// </summary>
    public enum HandOptionParameters
    {
        BBLeft,
        BBRight,
        /// <summary>
        /// Group 1 covers HeroOnBb, HeroOnSB and HeroOnSBOrBB.
        /// </summary>
        [Common.Attributes.Group(1)]
        HeroOnBb,
        [Common.Attributes.Group(1)]
        HeroOnSB,
        [Common.Attributes.Group(1)]
        HeroOnSBOrBB,
        ChipsumLeft,
        ChipsumRight,
        PlayersInHandLeft,
        PlayersInHandRight,
        IsZoom,
        AnteLeft,
        AnteRight,
        /// <summary>
        /// Group 2 covers the four members from FishOnBB to RegsOnBlinds.
        /// </summary>
        [Common.Attributes.Group(2)]
        FishOnBB,
        [Common.Attributes.Group(2)]
        FishOnSB,
        [Common.Attributes.Group(2)]
        FishOnSBorBB,
        [Common.Attributes.Group(2)]
        RegsOnBlinds,
        SomebodyPostedBlindsOutOfQueue,
        PlayersPosition,
        BBHiddenRight,
        BuyInHiddenRight,
        /// <summary>
        /// Groups 3, 4 and 5 below tag the straddle presence pair, the straddle seat trio and the
        /// four game-type members respectively.
        /// </summary>
        [Common.Attributes.Group(3)]
        HasStraddle,
        [Common.Attributes.Group(3)]
        HasNoStraddle,
        [Common.Attributes.Group(4)]
        HeroOnStraddle,
        [Common.Attributes.Group(4)]
        IsFishOnStraddle,
        [Common.Attributes.Group(4)]
        IsRegOnStraddle,
        [Common.Attributes.Group(5)]
        IsOmaha,
        [Common.Attributes.Group(5)]
        IsTexasHoldem,
        [Common.Attributes.Group(5)]
        IsShortDeck,
        [Common.Attributes.Group(5)]
        IsOmahaFive
    }

    /// <summary>
    /// All values are implicit and follow declaration order, IsFirstNonFoldActionOnStreet being 0,
    /// so reordering or inserting members changes the number behind every later name.
    /// </summary>
    public enum ActionParameters
    {
        IsFirstNonFoldActionOnStreet,
        IsLastNonFoldActionOnStreet,
        IsInPositionToEveryone,
        IsFirstPlayersActionOnStreet,
        IsLastPlayersActionOnStreet,
        AmountInBBLeft,
        AmountInBBRight,
        AmountToPotLeft,
        AmountToPotRight,
        AmountToInitialPotLeft,
        AmountToInitialPotRight,
        AmountInMLeft,
        AmountInMRight,
        AmountToPrevActionLeft,
        AmountToPrevActionRight,
        IsHeroByNickname,
        PotBeforeActionLeft,
        PotBeforeActionRight,
        StacksizeToInitPotLeft,
        StacksizeToInitPotRight,
        StacksizeInBBLeft,
        StacksizeInBBRight,
        StacksizeInMLeft,
        StacksizeInMRight,
        EffStacksizeInBBLeft,
        EffStacksizeInBBRight,
        EffStacksizeInMLeft,
        EffStacksizeInMRight,
        EffStacksizeToInitPotLeft,
        EffStacksizeToInitPotRight,
        EffStacksizeToPrevActionLeft,
        EffStacksizeToPrevActionRight,
        EffStacksizeToPotLeft,
        EffStacksizeToPotRight,
        OnlyAllin,
        ExcludeAllin,
        IsReg,
        IsFish,
        IsFishOrAtLeast2RegsLeft,
        EffStacksizeAmongVpipedInBBLeft,
        EffStacksizeAmongVpipedInBBRight,
        EffStacksizeAmongVpipedInMLeft,
        EffStacksizeAmongVpipedInMRight,
        ExcludeRegVsFish,
        IsRaisePossible,
        IsHeroLeftInHand,
        IsNotHeroByNickname,
        PossibleCallRangeInBBLeft,
        PossibleCallRangeInBBRight,
        PossibleRaiseRangeInBBLeft,
        PossibleRaiseRangeInBBRight,
        PossibleBetAmountInBBLeft,
        PossibleCallRangeInMLeft,
        PossibleCallRangeInMRight,
        PossibleRaiseRangeInMLeft,
        PossibleRaiseRangeInMRight,
        PossibleBetAmountInMLeft,
        PossibleCallRangeToPotLeft,
        PossibleCallRangeToPotRight,
        PossibleRaiseRangeToPotLeft,
        PossibleRaiseRangeToPotRight,
        PossibleBetAmountToPotLeft,
        PossibleCallRangeToInitialPotLeft,
        PossibleCallRangeToInitialPotRight,
        PossibleRaiseRangeToInitialPotLeft,
        PossibleRaiseRangeToInitialPotRight,
        PossibleBetAmountToInitialPotLeft,
        PossibleCallRangeToPrevActionLeft,
        PossibleCallRangeToPrevActionRight,
        PossibleRaiseRangeToPrevActionLeft,
        PossibleRaiseRangeToPrevActionRight,
        PossibleBetAmountToPrevActionLeft,
        IsCallAllinPossible,
        IsCallNotAllinPossible,
        IsRaiseNotAllinPossible,
        IsOutOfPositionToEveryone,
        BetSizeToEffStackLeft,
        BetSizeToEffStackRight,
        IsFirstRaiseOnStreet,
        IsInPositionPostflopToAllVpiped,
        IsOutOfPositionPostflopToAllVpiped,
        IsFirstRaiseOnStreetPossible,
        PossibleCallRangeToEffStacksizeLeft,
        PossibleCallRangeToEffStacksizeRight,
        PossibleRaiseRangeToEffStacksizeLeft,
        PossibleRaiseRangeToEffStacksizeRight,
        PlayersLeftInHandLeft,
        PlayersLeftInHandRight,
        PostedStraddle,
        NotPostedStraddle,
        IsLimp,
        IsNotLimp,
        HadLimpOpp
    }

    /// <summary>
    /// protobuf-net writes enums by numeric value, here 0 to 2 in declaration order, so reordering
    /// members changes how stored values read back.
    /// </summary>
    [ProtoBuf.ProtoContract()]
    public enum PreflopDiagramSizes { NoGridNoAbbreviations, GridNoAbbreviations, Abbreviations }

    /// <summary>
    /// As a struct with two enum fields, default equality and hashing compare both fields, so two
    /// keys are equal only when ActionType and HandStage both match.
    /// </summary>
    public struct BetSizingOptionKey
    {
        public Poker.ActionTypes ActionType;
        public Poker.HandStage HandStage;
    }

    public static class BoardLengths
    {
        public const int Flop = 23;
        public const int Turn = 13;
        public const int River = 13;
    }
}

namespace ZenreVex.ParseAndProcess
{
    public interface IParseTrigger
    {
        bool Check();
    }

    public interface ITournamentSummaryParser
    {
        bool IsTournamentSummary(string fileName);

        bool CanParse(string text);

        Entities.TournamentSummaryParseData Parse(List<string> strokes);

        DateTime? ParseDateTime(string summaryText);
    }

    public interface IBackwardParser
    {
        /// <summary>
        /// Takes the hand, the last action and the last street together and returns the result as a
        /// string.
        /// </summary>
        string ParseBackward(HandModels.HandRecord hand, ActionInHand lastAction, dalbeRel.Streets lastStreet);
    }

    public interface IPlayerSeatReader
    {
        /// <summary>
        /// Optional-parameter defaults are compiled into each call site, so changing them here does
        /// not affect already-compiled callers.
        /// </summary>
        PlayerParsedData ReadPlayerOnSeat(Parsers.StringReader reader, bool readStacksize = true, bool isPacific = false);
    }
}

namespace ZenreVex.ParseAndProcess.Helpers
{
    public static class AllinEvTrials
    {
        /// <summary>
        /// A const is inlined into the code that uses it, so callers see a new trial count only
        /// after they are recompiled.
        /// </summary>
        public const int CalcPreflopEVTrials = 20000;
    }

    public interface IVerifyHand
    {
        void Verify(HandModels.HandRecord hand);
    }
}

namespace ZenreVex.ParseAndProcess.Interfaces
{
    public interface IHHParser
    {
        /// <summary>
        /// CanParse and Parse take the same pair of inputs, the raw text builder and its split
        /// lines, so a caller can test a parser and then parse with identical arguments.
        /// </summary>
        bool CanParse(StringBuilder hh, IList<string> strokes);

        HandParseResult Parse(StringBuilder hh, IList<string> strokes);

        HandLightParseResult LightParse(StringBuilder hh, IList<string> strokes);

        /// <summary>
        /// Returns a new parser through the interface type, so callers can get a separate instance
        /// without knowing the concrete class.
        /// </summary>
        IHHParser Clone();
    }
}

namespace ZenreVex.Packages
{
    public enum CellBuildMarkers
    {
        AvoidSplitByPositions,
    }
}

namespace ZenreVex.Poker
{
    /// <summary>
    /// Pairs a room with a 64-bit game number; default equality compares both fields.
    /// </summary>
    public struct RoomGamenumber
    {
        public Rooms Room;
        public long GameNumber;
    }

    /// <summary>
    /// Each position owns one bit, from BB at 1 up to Straddle at 1 &lt;&lt; 10 = 1024, so
    /// positions combine with OR: SB | BB is 2 | 1 = 3, and HasFlag(BB) on that value is true.
    /// </summary>
    [Flags]
    public enum Positions
    {
        Straddle = 1 << 10,
        UTG = 1 << 9,
        UTG1 = 1 << 8,
        UTG2 = 1 << 7,
        MP = 1 << 6,
        MP1 = 1 << 5,
        MP2 = 1 << 4,
        CO = 1 << 3,
        BTN = 1 << 2,
        SB = 1 << 1,
        BB = 1,

        /// <summary>
        /// No position: the empty set.
        /// </summary>
        None = 0
    }

    /// <summary>
    /// Values start at 1, so the default 0 matches no named game.
    /// </summary>
    public enum GameNames
    {
        Holdem = 1,
        Omaha = 2
    }

    /// <summary>
    /// Post is a blind or ante posted; Undefined is no action.
    /// </summary>
    public enum ActionTypes { Fold, Call, Raise, Check, Bet, Post, Undefined }

    /// <summary>
    /// Each value is the player count minus one, Two being 1 and Three being 2; FourOrMore, at 3,
    /// stands for every count from four up, and None is 0.
    /// </summary>
    public enum PlayersCountOnFlop
    {
        None = 0,
        Two = 1,
        Three = 2,
        FourOrMore = 3
    }

    /// <summary>
    /// Members are implicit, None being 0, so each row name maps to its position in this list; rows
    /// fall into four runs that start with B, X, C and R, and F stands alone inside the X run.
    /// </summary>
    public enum PostflopActionRows
    {
        None,

        B, BF, BC, BR, BCF, BCC, BCR, BRF, BRC, BRR,

        F, X, XF, XC, XR, XCF, XCC, XCR, XRF, XRC, XRR,

        C, CF, CC, CR, CCF, CCC, CCR, CRF, CRC, CRR,

        R, RF, RC, RR, RCF, RCC, RCR, RRF, RRC, RRR
    }

    /// <summary>
    /// Values follow declaration order, Unopened being 0 and AllFoldedToStraddle, appended last,
    /// being 10.
    /// </summary>
    public enum PreflopActionFacing
    {
        Unopened, OneLimper, TwoOrMoreLimpers, AllFoldedToBB, BlindPostersOutOfQueue,
        OneRaise, RaiseAndOneCall, RaiseAndTwoOrMoreCalls, TwoRaises, Other, AllFoldedToStraddle
    }

    public enum PreflopActionRows
    {
        None,

        R, RF, RC, RR, RCF, RCC, RCR, RRF, RRC, RRR,

        F, C, CF, CC, CR, CCF, CCC, CCR, CRF, CRC, CRR,

        X
    }

    /// <summary>
    /// Serialized by protobuf-net as 0 for Preflop and 1 for Postflop.
    /// </summary>
    [ProtoBuf.ProtoContract()]
    public enum HandStage { Preflop, Postflop }

    /// <summary>
    /// Values start at 1; the Name attribute gives a display name to four members, while
    /// PokerMasterHMObsoleteConverter and PokerMasterHMConverter have none.
    /// </summary>
    public enum HhConverters
    {
        [Common.Name("PlanetConverter")]
        PlanetConverter = 1,
        [Common.Name("KingsConverter")]
        KingsConverter = 2,
        [Common.Name("PokerMaster Private Converter")]
        PokerMasterPrivateConverter = 3,
        PokerMasterHMObsoleteConverter = 4,
        PokerMasterHMConverter = 5,
        [Common.Name("AdvancedPokerTools")]
        AdvancedPokerTools = 6
    }

    /// <summary>
    /// Undefined is 0, so an unset value reads as Undefined; numbering skips 12, jumping from
    /// GeorgianLari at 11 to RedDragonChips at 13.
    /// </summary>
    public enum Currencies
    {
        Undefined = 0,
        Dollar = 1,
        Euro = 2,
        Pound = 3,
        PlayMoney = 4,
        Points = 5,
        Chips = 6,
        Yuan = 7,
        IndianRupee = 8,
        Hryvnia = 9,
        Ruble = 10,
        GeorgianLari = 11,
        RedDragonChips = 13,
        Chp = 14,
        MicroBitcoin = 15,
        MicroBitcoinCash = 16,
        Virtual = 17
    }
}
