using System;
using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// The stakes of a table: small and big blind, ante and straddles. Two settings are equal when
    /// all their amounts are.
    /// </summary>
    [ProtoContract]
    public class BlindSettings
    {
        [ProtoMember(1)]
        public double SmallBlind { get; set; }

        [ProtoMember(2)]
        public double BigBlind { get; set; }

        [ProtoMember(3)]
        public double Ante { get; set; }

        public Straddles Straddles { get; set; } = new Straddles();

        [ProtoMember(4)]
        private double FirstStraddle { get => Straddles.FirstStraddle; set => Straddles.FirstStraddle = value; }

        public double Sb { get => SmallBlind; set => SmallBlind = value; }
        public double Bb { get => BigBlind; set => BigBlind = value; }
        public double A => SmallBlind;
        public double a => BigBlind;
        public double B => Ante;

        /// <summary>
        /// The stakes are known: the big blind has been read.
        /// </summary>
        public bool c() => BigBlind > 0;

        public bool HasAnte() => Ante > 0;

        /// <summary>
        /// The uuid of the player who posts the big blind; 0 while unknown.
        /// </summary>
        public long BigBlindId { get; set; }

        public double GetBigBlindAmount() => BigBlind;
        public long GetBigBlindId() => BigBlindId;

        public override bool Equals(object obj)
        {
            return obj is BlindSettings other
                   && SmallBlind.Equals(other.SmallBlind)
                   && BigBlind.Equals(other.BigBlind)
                   && Ante.Equals(other.Ante)
                   && Straddles.FirstStraddle.Equals(other.Straddles.FirstStraddle)
                   && Straddles.SecondStraddle.Equals(other.Straddles.SecondStraddle)
                   && Straddles.ThirdStraddle.Equals(other.Straddles.ThirdStraddle);
        }

        public override int GetHashCode() => (SmallBlind, BigBlind, Ante, Straddles.FirstStraddle).GetHashCode();

        public BlindSettings Clone() => new BlindSettings
        {
            SmallBlind = SmallBlind,
            BigBlind = BigBlind,
            Ante = Ante,
            Straddles = new Straddles
            {
                FirstStraddle = Straddles.FirstStraddle,
                SecondStraddle = Straddles.SecondStraddle,
                ThirdStraddle = Straddles.ThirdStraddle
            }
        };

        public override string ToString() => Ante > 0 ? $"{SmallBlind}/{BigBlind} ante {Ante}" : $"{SmallBlind}/{BigBlind}";
    }
}
