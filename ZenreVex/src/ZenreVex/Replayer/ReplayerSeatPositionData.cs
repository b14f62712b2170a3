/*
 * Holds one seat's layout for a replayer table: the seat, card, chip, dealer-chip and color-marker
 * points, plus the table size and seat index, all serialized with Newtonsoft.Json. Omaha card
 * points are not stored; they are derived on each read from the two stored Hold'em card points of
 * the same kind, so changing those two fields moves all five Omaha points. The parameterised
 * constructor builds every point from a flat array of numbers scaled by its first two values.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using Newtonsoft.Json;

namespace ZenreVex.Replayer
{
    [System.Serializable]
    public class ReplayerSeatPositionData
    {
        public int TableSize ;
        public int SeatIndex;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point SeatPosition ;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point HiddenHoldemCard1 ;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point HiddenHoldemCard2 ;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ShownHoldemCard1 ;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ShownHoldemCard2 ;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point DealerChipPosition ;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ChipsLeftBottomCorner ;

        public bool ChipAmountToTheLeftOfChips;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ColorMarkerTopLeft ;
        
        /// <summary>
        /// Difference in X only; the Y of the second hidden card is not used for any derived point.
        /// </summary>
        [JsonIgnore]
        private double HiddenHoldemCardDistance => HiddenHoldemCard2.X - HiddenHoldemCard1.X;
        /// <summary>
        /// Without [JsonIgnore], Newtonsoft.Json writes this get-only value during serialization;
        /// it is recomputed from the two hidden card points rather than read back.
        /// </summary>
        public double HalfHiddenHoldemCardDistance => 
            (double)(HiddenHoldemCard2.X - HiddenHoldemCard1.X)/2;

        /// <summary>
        /// Starts half a step left of the first Hold'em card and is spaced one half-distance apart,
        /// so X1=0.40 and X2=0.44 give offsets passed to Shift of -0.01, then 0.02, 0.04, 0.06 and
        /// 0.08 from this card.
        /// </summary>
        [JsonIgnore]
        public Point HiddenOmahaCard1 => HiddenHoldemCard1.Shift(
            -HalfHiddenHoldemCardDistance/2, 0);
        [JsonIgnore]
        public Point HiddenOmahaCard2 => HiddenOmahaCard1.Shift(
            HalfHiddenHoldemCardDistance, 0);
        
        [JsonIgnore]
        public Point HiddenOmahaCard3 => HiddenOmahaCard1.Shift(
            2 * HalfHiddenHoldemCardDistance, 0);
        [JsonIgnore]
        public Point HiddenOmahaCard4 => HiddenOmahaCard1.Shift(
            3 * HalfHiddenHoldemCardDistance, 0);
        [JsonIgnore]
        public Point HiddenOmahaCard5 => HiddenOmahaCard1.Shift(
            4 * HalfHiddenHoldemCardDistance, 0);

        /// <summary>
        /// Unlike the hidden layout, shown Omaha cards are spaced by the full Hold'em distance.
        /// </summary>
        public double ShownHoldemCardDistance => ShownHoldemCard2.X - ShownHoldemCard1.X;

        /// <summary>
        /// Places the first shown Omaha card one full step left of the first Hold'em card, so the
        /// second Omaha card sits on it; X1=0.30 and X2=0.36 give offsets -0.06, 0, 0.06, 0.12 and
        /// 0.18.
        /// </summary>
        [JsonIgnore]
        public Point ShownOmahaCard1 => ShownHoldemCard1.Shift(-ShownHoldemCardDistance,
            0);
        [JsonIgnore]
        public Point ShownOmahaCard2 => ShownHoldemCard1;
        [JsonIgnore]
        public Point ShownOmahaCard3 => ShownHoldemCard1.Shift(ShownHoldemCardDistance,
            0);
        [JsonIgnore]
        public Point ShownOmahaCard4 => ShownHoldemCard1.Shift(2 * ShownHoldemCardDistance,
            0);

        [JsonIgnore]
        public Point ShownOmahaCard5 => ShownHoldemCard1.Shift(3 * ShownHoldemCardDistance,
            0);

        /// <summary>
        /// Each list property builds a new list on every read, so edits to a returned list never
        /// reach the fields.
        /// </summary>
        public List<Point> HiddenHoldemCards => 
            new List<Point>() { HiddenHoldemCard1, HiddenHoldemCard2 };
        public List<Point> HiddenOmahaCards => 
            new List<Point>()
            {
                HiddenOmahaCard1, HiddenOmahaCard2, HiddenOmahaCard3,
                HiddenOmahaCard4, HiddenOmahaCard5
            };

        public List<Point> ShownHoldemCards => 
            new List<Point>() { ShownHoldemCard1, ShownHoldemCard2 };
        public List<Point> ShownOmahaCards => 
            new List<Point>()
            {
                ShownOmahaCard1, ShownOmahaCard2, ShownOmahaCard3,
                ShownOmahaCard4, ShownOmahaCard5
            };
        
        /// <summary>
        /// For card indexes 0 to 4, returns the matching entry of HiddenOmahaCards.
        /// </summary>
        public Point GetHiddenOmahaCardsPoint(int cardIndex)
        {
            if (HiddenOmahaCards.Count <= cardIndex)
            {
                ReplayerSeatPositionData dummy = new ReplayerSeatPositionData();
                return dummy.HiddenOmahaCards[cardIndex];
            }

            return HiddenOmahaCards[cardIndex];
        }
        
        /// <summary>
        /// For card indexes 0 to 4, returns the matching entry of ShownOmahaCards.
        /// </summary>
        public Point GetShownOmahaCardsPoint(int cardIndex)
        {
            if (ShownOmahaCards.Count <= cardIndex)
            {
                ReplayerSeatPositionData dummy = new ReplayerSeatPositionData();
                return dummy.ShownOmahaCards[cardIndex];
            }

            return ShownOmahaCards[cardIndex];
        }

        /// <summary>
        /// Parameterless constructor leaves every point at its default value.
        /// </summary>
        public ReplayerSeatPositionData()
        {
        }

        /// <summary>
        /// Expects at least 18 values: pars[0] divides every X and pars[1] every Y, and each later
        /// pair is one point, e.g. pars[0]=800 and pars[2]=400 give SeatPosition.X=0.5.
        /// </summary>
        public ReplayerSeatPositionData(int tableSize, int seatIndex,
                                        bool chipsToTheLeft,
                                        params double[] pars)
        {
            TableSize = tableSize;
            SeatIndex = seatIndex;
            ChipAmountToTheLeftOfChips = chipsToTheLeft;

            double parent = pars[0];
            double parent2 = pars[1];

            SeatPosition = new Point(pars[2] / parent, pars[3] / parent2);
            HiddenHoldemCard1 = new Point(pars[4] / parent, pars[5] / parent2);
            HiddenHoldemCard2 = new Point(pars[6] / parent, pars[7] / parent2);
            ShownHoldemCard1 = new Point(pars[8] / parent, pars[9] / parent2);
            ShownHoldemCard2 = new Point(pars[10] / parent, pars[11] / parent2);
            // Points are read in array order, so chips, dealer chip and color marker take pairs
            // 12–13, 14–15 and 16–17.
            ChipsLeftBottomCorner = new Point(pars[12] / parent,
                pars[13] / parent2);
            DealerChipPosition = new Point(pars[14] / parent,
                pars[15] / parent2);
            ColorMarkerTopLeft = new Point(pars[16] / parent,
                pars[17] / parent2);
        }

        /// <summary>
        /// Only table size and seat index appear in the text; no points are included.
        /// </summary>
        public override string ToString()
        {
            return $"TableSize = {TableSize}; SeatIndex = {SeatIndex}";
        }
    }
}
