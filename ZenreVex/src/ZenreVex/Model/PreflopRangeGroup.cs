/*
 * Keeps a named preflop range as one flag per hand number, parsed from range text and stored with
 * protobuf-net.
 */
using System;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class PreflopRangeGroup
    {
        [ProtoMember(1)]
        public bool[] PreflopRange;

        [ProtoMember(3)]
        public string Name;

        /// <summary>
        /// protobuf-net uses this constructor to create an instance before filling its fields.
        /// </summary>
        public PreflopRangeGroup()
        {

        }

        public PreflopRangeGroup(string name, string preflopRange)
        {
            this.Name = name;
            this.PreflopRange = PreflopRangeHelper.ParsePreflopRange(preflopRange);
        }

        /// <summary>
        /// A group with no parsed range hits nothing, but a hand number at or past the array length
        /// throws instead of returning false.
        /// </summary>
        public bool HitsHand(int handNumber)
        {
            if (PreflopRange == null) 
                return false;

            if (PreflopRange.Length <= handNumber)
            {
                throw new InvalidOperationException($"HandNumber {handNumber} out of PreflopRange array with length {PreflopRange.Length}");
            }

            return PreflopRange[handNumber];
        }
    }
}
