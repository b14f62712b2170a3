using System;
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;

namespace ActionFiltering
{
    /// <summary>
    /// A player as the hand started: seat, starting stack, posted blinds, cards and identity.
    /// </summary>
    public class PlayerInfo
    {
        public PlayerSeat Seat = new PlayerSeat();
        public double Stack;
        public bool HasCards;
        public string PocketCards;
        public PlayerId PlayerInfoCommon = new PlayerId();
        public double SmallBlindAmount;
        public double BigBlindAmount;
        public double StraddleAmount;
        public Positions Pos;
        public bool IsDealer;

        public int SeatNmb { get => Seat.Number; set => Seat.Number = value; }
        public double InitialStack => Stack;

        public int GetSeatNumber() => Seat.Number;
        public int GetSeatNmb() => GetSeatNumber();
        public void SetSeat(int seatNmb) => Seat.Number = seatNmb;
        public void A(int seatNmb) => SetSeat(seatNmb);
        public string GetNick() => PlayerInfoCommon?.NickValue;

        /// <summary>
        /// True when the player is the one with the given (non-zero) uuid.
        /// </summary>
        public bool HasId(long uuid) => uuid != 0 && PlayerInfoCommon?.Uuid == uuid;

        public bool IsSmallBlind() => SmallBlindAmount > 0;
        public bool IsBigBlind() => BigBlindAmount > 0;
        public bool IsStraddle() => StraddleAmount > 0;

        /// <summary>
        /// True for the same seat, i.e. the same player within one hand.
        /// </summary>
        public bool A(PlayerInfo other) => other != null && other.SeatNmb == SeatNmb;

        public static PlayerInfo FromState(PlayerState state, HandModels.HandRecord hand)
        {
            return new PlayerInfo
            {
                Seat = new PlayerSeat { Number = state.SeatNumber },
                Stack = state.Stack,
                HasCards = state.PocketCards != null,
                PocketCards = state.PocketCards?.ToString(),
                PlayerInfoCommon = new PlayerId { NickValue = state.Nickname, SeatNmb = state.SeatNumber },
                Pos = state.SeatPosition,
            };
        }

        public PlayerInfo Clone()
        {
            var clone = (PlayerInfo)MemberwiseClone();
            clone.Seat = new PlayerSeat { Number = SeatNmb };
            return clone;
        }

        /// <summary>
        /// Compares the values a clone must keep; throws ComparisonException on the first
        /// difference.
        /// </summary>
        public void AssertsClone(PlayerInfo other, bool reThrow = false)
        {
            if (SeatNmb != other.SeatNmb) throw new ComparisonException("SeatNmb", other.SeatNmb, SeatNmb);
            if (!Stack.IsAlmostEqual(other.Stack, 1e-6)) throw new ComparisonException("Stack", other.Stack, Stack);
            if (GetNick() != other.GetNick()) throw new ComparisonException("Nick", other.GetNick(), GetNick());
            if (HasCards != other.HasCards) throw new ComparisonException("HasCards", other.HasCards, HasCards);
            if (!SmallBlindAmount.IsAlmostEqual(other.SmallBlindAmount, 1e-6)) throw new ComparisonException("SmallBlindAmount", other.SmallBlindAmount, SmallBlindAmount);
            if (!BigBlindAmount.IsAlmostEqual(other.BigBlindAmount, 1e-6)) throw new ComparisonException("BigBlindAmount", other.BigBlindAmount, BigBlindAmount);
            if (!StraddleAmount.IsAlmostEqual(other.StraddleAmount, 1e-6)) throw new ComparisonException("StraddleAmount", other.StraddleAmount, StraddleAmount);
        }

        public bool EqualsClone(PlayerInfo other, bool reThrow = false)
        {
            try
            {
                AssertsClone(other);
                return true;
            }
            catch (ComparisonException)
            {
                if (reThrow) throw;
                return false;
            }
        }

        public override string ToString() => $"#{SeatNmb} {GetNick()} {Stack}";
    }
}
