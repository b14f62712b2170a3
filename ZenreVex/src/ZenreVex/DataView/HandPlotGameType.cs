using ProtoBuf;
using HandModels;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The game of a hand as the hand details show it: stakes (big blind, ante, straddle), betting
    /// kind and variant. Stored with the hand details, so the member numbers stay as they are.
    /// </summary>
    [ProtoContract]
    public class HandPlotGameType
    {
        [ProtoMember(1)] public double BBAmount;
        [ProtoMember(2)] public double Ante;
        [ProtoMember(3)] public double? Straddle;
        [ProtoMember(4)] public bool IsLimit;
        [ProtoMember(5)] public bool IsPotLimit;
        [ProtoMember(6)] public bool IsCap;
        [ProtoMember(7)] public bool IsOmaha;
        [ProtoMember(8)] public bool IsShortDeck;
        [ProtoMember(9)] public bool IsShortDeckSbt;
        [ProtoMember(10)] public int TableSize;

        public bool HasStraddle => Straddle.HasValue;

        public bool IsShortDeckFamily => IsShortDeck || IsShortDeckSbt;

        public bool IsTexasHoldem => !IsOmaha && !IsShortDeckFamily;

        public static HandPlotGameType FromHand(HandRecord hand)
        {
            var origin = hand.Origin;
            return new HandPlotGameType
            {
                BBAmount = hand.BigBlindAmount,
                Ante = hand.Ante,
                Straddle = hand.HasStraddle ? hand.StraddlePlayer.StraddleAmount : (double?)null,
                IsLimit = origin.IsLimit == true,
                IsPotLimit = origin.IsPotLimit == true,
                IsCap = origin.IsCap == true,
                IsOmaha = origin.IsOmaha == true || origin.IsOmahaFive == true,
                IsShortDeck = origin.IsShortDeck == true,
                IsShortDeckSbt = origin.IsShortDeckSbt == true,
                TableSize = hand.TableSize
            };
        }
    }
}
