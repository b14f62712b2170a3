using System;
using System.Linq;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Conditions on one hand of a report. A range at its default, a null value or a false flag
    /// leaves its condition open, so a fresh filter hits every hand. The "fish" of a hand are the
    /// opponents kept in HandRecord.Position, with the highest VPIP among them in HandRecord.Vpip.
    /// </summary>
    [ProtoContract]
    public class ReportHandDataFilter : IEquatable<ReportHandDataFilter>
    {
        [ProtoMember(1)] public Rooms? Room;
        [ProtoMember(2)] public Range FishCount = Range.ZeroToInf;
        [ProtoMember(3)] public Range BbAmount = Range.ZeroToInf;
        [ProtoMember(4)] public Range PlayersInHand = Range.ZeroToInf;
        [ProtoMember(5)] public Range TableSize = Range.ZeroToInf;
        [ProtoMember(6)] public Range InitialStacksize = Range.ZeroToInf;
        [ProtoMember(7)] public int? DistanceToFish;
        [ProtoMember(8)] public Range MaxFishVpip = Range.ZeroTo100;
        [ProtoMember(9)] public Range CurrentSessionLengthMinutes = Range.ZeroToInf;
        [ProtoMember(10)] public int DatePlayedHourLeft;
        [ProtoMember(11)] public int DatePlayedHourRight;
        [ProtoMember(12)] public bool IsZoom;
        [ProtoMember(13)] public bool IsCap;
        [ProtoMember(14)] public bool IsRegularTable;
        [ProtoMember(15)] public bool IsLimit;
        [ProtoMember(16)] public bool IsPotLimit;
        [ProtoMember(17)] public bool IsNoLimit;
        [ProtoMember(18)] public bool IsTexasHoldem;
        [ProtoMember(19)] public bool IsShortDeckFamily;
        [ProtoMember(20)] public ShortDeckComboRules ShortDeckComboRules;
        [ProtoMember(21)] public bool IsOmaha;
        [ProtoMember(22)] public bool IsOmahaFive;
        [ProtoMember(23)] public bool? WentToShowdown;
        [ProtoMember(24)] public bool SomeonePostedBlindsOutOfQueue;
        [ProtoMember(25)] public bool WonHand;
        [ProtoMember(26)] public bool IsInPositionFlop;
        [ProtoMember(27)] public bool IsOutOfPositionFlop;
        [ProtoMember(28)] public Positions PlayerPositions;
        [ProtoMember(29)] public Positions PositionsOfFirstRaiser;
        [ProtoMember(30)] public PreflopRangeHoldem PreflopRange;
        [ProtoMember(31)] public ReportHandDataActionFilter ActionFilter = new ReportHandDataActionFilter();

        public bool HitsAllHands()
        {
            return Equals(new ReportHandDataFilter());
        }

        /// <summary>
        /// The conditions that need more than the hand itself (the length of the current session)
        /// are checked by ReportFilterHelper.
        /// </summary>
        public bool Hits(HandRecord data)
        {
            if (Room != null && data.Room != Room.Value)
                return false;
            if (!FishCount.IsZeroToInf && !FishCount.Contains(data.PositionCount))
                return false;
            if (!BbAmount.IsZeroToInf && !BbAmount.Contains(data.BigBlind))
                return false;
            if (!PlayersInHand.IsZeroToInf && !PlayersInHand.Contains(data.MinPlayers))
                return false;
            if (!TableSize.IsZeroToInf && !TableSize.Contains(data.MaxPlayers))
                return false;
            // Pot holds the player's starting stack in the units of Stack (the big blind).
            if (!InitialStacksize.IsZeroToInf && (data.Stack == 0 || !InitialStacksize.Contains((double)data.Pot / data.Stack)))
                return false;
            if (!MaxFishVpip.IsFrom0To100 && !MaxFishVpip.Contains(data.Vpip))
                return false;
            if (DistanceToFish != null && GetDistanceToFish(data) != DistanceToFish)
                return false;
            if ((DatePlayedHourLeft != 0 || DatePlayedHourRight != 0) && !HitsHour(data.Timestamp.Hour))
                return false;
            if (IsZoom && !data.IsZoom)
                return false;
            if (IsRegularTable && (data.IsZoom || data.IsSpecialDeck))
                return false;
            // Holdem hands are the ones with a preflop cell; the others are of the Omaha family.
            if (IsTexasHoldem && data.CellIndex == null)
                return false;
            if ((IsOmaha || IsOmahaFive) && data.CellIndex != null)
                return false;
            // No limit is neither pot limit nor fixed limit; set flags are alternatives.
            if ((IsNoLimit || IsPotLimit || IsLimit || IsCap)
                && !(IsNoLimit && !data.IsPotLimit && !data.IsLimit || IsPotLimit && data.IsPotLimit || IsLimit && data.IsLimit || IsCap && data.IsCap))
                return false;
            if (IsShortDeckFamily && (!data.IsSpecialDeck || (ShortDeckComboRules != default && data.ComboRules != ShortDeckComboRules)))
                return false;
            if (WentToShowdown != null && (data.ShowdownStreet != null) != WentToShowdown.Value)
                return false;
            if (SomeonePostedBlindsOutOfQueue && !data.IsStraddled)
                return false;
            if (WonHand && data.AmountWon <= 0)
                return false;
            if ((IsInPositionFlop || IsOutOfPositionFlop) && !data.IsFlopSeen)
                return false;
            if (IsInPositionFlop && !IsInPositionPostflop(data))
                return false;
            if (IsOutOfPositionFlop && IsInPositionPostflop(data))
                return false;
            if (PlayerPositions != Positions.None && (PlayerPositions & data.PositionsInPot) == 0)
                return false;
            if (PositionsOfFirstRaiser != Positions.None && (data.LastAggressor == null || (PositionsOfFirstRaiser & data.LastAggressor.Value) == 0))
                return false;
            if (PreflopRange != null && !PreflopRange.IsEmpty
                && (data.CellIndex == null || data.CellIndex.Value >= PreflopRange.Range.Length || !PreflopRange.Range[data.CellIndex.Value]))
                return false;

            return ActionFilter.Hits(data);
        }

        /// <summary>
        /// Both hours set: the hour must lie from the left hour up to, not including, the right
        /// one; a left hour above the right one spans midnight.
        /// </summary>
        private bool HitsHour(int hour)
        {
            if (DatePlayedHourLeft <= DatePlayedHourRight)
                return hour >= DatePlayedHourLeft && hour < DatePlayedHourRight;

            return hour >= DatePlayedHourLeft || hour < DatePlayedHourRight;
        }

        private static bool IsInPositionPostflop(HandRecord data)
        {
            var opponents = data.Position;
            if (opponents == Positions.None)
                return true;

            return Enum.GetValues(typeof(Positions)).Cast<Positions>()
                .Where(p => p != Positions.None && (opponents & p) == p && p != data.PositionsInPot)
                .Distinct()
                .All(p => data.PositionsInPot.IsInPositionPostflop(p, data.MinPlayers, data.IsStraddled, data.IsShortDeck));
        }

        /// <summary>
        /// Seats from the nearest fish on the player's right to the player, e.g. 1 when the fish
        /// acts just before the player. Null when the hand has no fish.
        /// </summary>
        private static int? GetDistanceToFish(HandRecord data)
        {
            var seats = Math.Max(data.MinPlayers, 2);
            if (data.Position == Positions.None || data.PositionsInPot == Positions.None || data.PositionsInPot == Positions.Straddle)
                return null;

            var playerIndex = data.PositionsInPot.GetPositionIndex();
            int? result = null;
            for (var index = 0; index < 11; index++)
            {
                if (((int)data.Position & (1 << index)) == 0 || index == playerIndex)
                    continue;

                var distance = ((index - playerIndex) % seats + seats) % seats;
                if (result == null || distance < result)
                    result = distance;
            }

            return result;
        }

        public bool Equals(ReportHandDataFilter other)
        {
            return other != null
                   && Room == other.Room
                   && Equals(FishCount, other.FishCount)
                   && Equals(BbAmount, other.BbAmount)
                   && Equals(PlayersInHand, other.PlayersInHand)
                   && Equals(TableSize, other.TableSize)
                   && Equals(InitialStacksize, other.InitialStacksize)
                   && DistanceToFish == other.DistanceToFish
                   && Equals(MaxFishVpip, other.MaxFishVpip)
                   && Equals(CurrentSessionLengthMinutes, other.CurrentSessionLengthMinutes)
                   && DatePlayedHourLeft == other.DatePlayedHourLeft
                   && DatePlayedHourRight == other.DatePlayedHourRight
                   && IsZoom == other.IsZoom
                   && IsCap == other.IsCap
                   && IsRegularTable == other.IsRegularTable
                   && IsLimit == other.IsLimit
                   && IsPotLimit == other.IsPotLimit
                   && IsNoLimit == other.IsNoLimit
                   && IsTexasHoldem == other.IsTexasHoldem
                   && IsShortDeckFamily == other.IsShortDeckFamily
                   && ShortDeckComboRules == other.ShortDeckComboRules
                   && IsOmaha == other.IsOmaha
                   && IsOmahaFive == other.IsOmahaFive
                   && WentToShowdown == other.WentToShowdown
                   && SomeonePostedBlindsOutOfQueue == other.SomeonePostedBlindsOutOfQueue
                   && WonHand == other.WonHand
                   && IsInPositionFlop == other.IsInPositionFlop
                   && IsOutOfPositionFlop == other.IsOutOfPositionFlop
                   && PlayerPositions == other.PlayerPositions
                   && PositionsOfFirstRaiser == other.PositionsOfFirstRaiser
                   && (PreflopRange?.IsEmpty ?? true) == (other.PreflopRange?.IsEmpty ?? true)
                   && (PreflopRange == null || PreflopRange.IsEmpty || PreflopRange.Equals(other.PreflopRange))
                   && ActionFilter.Equals(other.ActionFilter);
        }

        public override bool Equals(object obj) => Equals(obj as ReportHandDataFilter);

        public override int GetHashCode() => (Room, DistanceToFish, PlayerPositions).GetHashCode();
    }
}
