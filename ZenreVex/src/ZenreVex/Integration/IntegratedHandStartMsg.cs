/*
 * Holds the data for the start of a poker hand (table, game flags, stakes and per-seat state) and
 * maps it to protobuf-net member numbers, with a JSON name override on the window handle.
 * PokerGame turns the boolean variant flags into a single PokerGames value.
 * FindNextToBigBlindPosterSeat walks the active seats in seat-number order to find the seat after
 * the big blind. CorrectPostedStraddleOutOfQueue uses that seat to reclassify straddles posted
 * from any other seat. Seats must be filled before either method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;

namespace ZenreVex.Integration
{
    [ProtoBuf.ProtoContractAttribute]
    public class IntegratedHandStartMsg : IntegrationMessage, IIntegratedHandMsg
    {
        [ProtoBuf.ProtoMemberAttribute(3)]
        public DateTime Date;
        /// <summary>
        /// The JSON name is "TableWnd" while protobuf uses tag 4, so the two formats carry this
        /// value under different identifiers.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TableWnd")]
        [ProtoBuf.ProtoMemberAttribute(4)]
        public int TableHwnd;
        /// <summary>
        /// Starts as an empty list, so the seat methods below can iterate it without a null check
        /// when no seats were added.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(21)]
        public List<IntegratedPlayerSeatInfo> Seats = new List<IntegratedPlayerSeatInfo>();
        [ProtoBuf.ProtoMemberAttribute(5)]
        public string TableName;
        [ProtoBuf.ProtoMemberAttribute(6)]
        public int TableSize;
        private Poker.Rooms room;

        [ProtoBuf.ProtoMemberAttribute(1)]
        public Poker.Rooms Room
        {
            get { return room; }
            set { room = value; }
        }

        private long gameNumber;

        [ProtoBuf.ProtoMemberAttribute(2)]
        public long GameNumber
        {
            get { return gameNumber; }
            set { gameNumber = value; }
        }

        private bool isTourney;

        [ProtoBuf.ProtoMemberAttribute(7)]
        public bool IsTourney
        {
            get { return isTourney; }
            set { isTourney = value; }
        }

        private bool isOmaha;

        [ProtoBuf.ProtoMemberAttribute(8)]
        public bool IsOmaha
        {
            get { return isOmaha; }
            set { isOmaha = value; }
        }

        private bool isLimit;

        [ProtoBuf.ProtoMemberAttribute(9)]
        public bool IsLimit
        {
            get { return isLimit; }
            set { isLimit = value; }
        }

        private bool isZoom;

        [ProtoBuf.ProtoMemberAttribute(10)]
        public bool IsZoom
        {
            get { return isZoom; }
            set { isZoom = value; }
        }

        private bool isCap;

        [ProtoBuf.ProtoMemberAttribute(11)]
        public bool IsCap
        {
            get { return isCap; }
            set { isCap = value; }
        }

        private bool isPotLimit;

        [ProtoBuf.ProtoMemberAttribute(12)]
        public bool IsPotLimit
        {
            get { return isPotLimit; }
            set { isPotLimit = value; }
        }

        private JalriVo.Currency currency;

        [ProtoBuf.ProtoMemberAttribute(13)]
        public JalriVo.Currency Currency
        {
            get { return currency; }
            set { currency = value; }
        }

        private double bbAmount;

        [ProtoBuf.ProtoMemberAttribute(14)]
        public double BBAmount
        {
            get { return bbAmount; }
            set { bbAmount = value; }
        }

        private double sbAmount;

        [ProtoBuf.ProtoMemberAttribute(15)]
        public double SBAmount
        {
            get { return sbAmount; }
            set { sbAmount = value; }
        }

        private double ante;

        [ProtoBuf.ProtoMemberAttribute(16)]
        public double Ante
        {
            get { return ante; }
            set { ante = value; }
        }

        private double straddle;

        [ProtoBuf.ProtoMemberAttribute(17)]
        public double Straddle
        {
            get { return straddle; }
            set { straddle = value; }
        }

        private bool isShortDeck;

        [ProtoBuf.ProtoMemberAttribute(18)]
        public bool IsShortDeck
        {
            get { return isShortDeck; }
            set { isShortDeck = value; }
        }

        /// <summary>
        /// Defaults to true, so a short-deck game reports SHORTDECKSTRADDLE unless this flag is set
        /// to false.
        /// </summary>
        private bool isStraightBeatsTrips = true;

        [ProtoBuf.ProtoMemberAttribute(19)]
        public bool IsStraightBeatsTrips
        {
            get { return isStraightBeatsTrips; }
            set { isStraightBeatsTrips = value; }
        }

        private bool isOmahaFive;

        [ProtoBuf.ProtoMemberAttribute(20)]
        public bool IsOmahaFive
        {
            get { return isOmahaFive; }
            set { isOmahaFive = value; }
        }

        public PokerGames PokerGame
        {
            get
            {
                // Checks run in priority order: IsOmahaFive wins over IsOmaha, and short deck
                // counts only when neither Omaha flag is set. Limit, pot-limit, cap and zoom flags
                // never change the result; for example, IsShortDeck with IsOmaha both true yields
                // OMAHAHILO.
                if (IsOmahaFive)
                    return PokerGames.OMAHAHILO5;
                if (IsOmaha)
                    return PokerGames.OMAHAHILO;
                else if (IsShortDeck)
                {
                    if (IsStraightBeatsTrips)
                        return PokerGames.SHORTDECKSTRADDLE;
                    return PokerGames.SHORTDECK;
                }

                return PokerGames.HOLDEM;
            }
        }

        public IntegratedPlayerSeatInfo FindNextToBigBlindPosterSeat()
        {
            // -1 marks that no active seat has posted the big blind yet.
            int bigBlindSeat = -1;

            var seatsNmbs = new List<int>();
            // Sitting-out seats are left out both as big blind candidates and from the rotation.
            // If several active seats posted the big blind, the last one in list order wins.
            foreach (var seat in Seats)
            {
                if (!seat.IsSittingOut)
                {
                    if (seat.PostedBigBlind)
                        bigBlindSeat = seat.SeatNmb;
                    seatsNmbs.Add(seat.SeatNmb);
                }
            }

            // With no active big blind poster there is no next seat, so callers get null.
            if (bigBlindSeat < 0)
                return null;

            // Sorting makes the rotation follow seat numbers rather than the order seats were
            // added to the list.
            seatsNmbs.Sort();

            var index = seatsNmbs.FindIndex(nmb => nmb == bigBlindSeat);
            // Wraps from the highest seat to the lowest. With active seats 2, 5, 9, a big blind at
            // 5 gives 9 and one at 9 gives 2. A lone active seat returns itself.
            var nextSeat = index == seatsNmbs.Count - 1 ? seatsNmbs[0] : seatsNmbs[index + 1];

            // Searches the full Seats list and returns the first seat with that number.
            return Seats.Find(s => s.SeatNmb == nextSeat);
        }

        public void CorrectPostedStraddleOutOfQueue()
        {
            var nextSeat = FindNextToBigBlindPosterSeat()?.SeatNmb;

            // When no big blind was found, all straddle flags are left unchanged.
            if (nextSeat.HasValue)
            {
                foreach (var seat in Seats.Where(s => s.PostedStraddle))
                {
                    // Only the seat directly after the big blind keeps PostedStraddle. Every other
                    // straddler is moved to PostedStraddleOutOfQueue, so at most one seat keeps a
                    // regular straddle after this runs.
                    if (nextSeat != seat.SeatNmb)
                    {
                        seat.PostedStraddle = false;
                        seat.PostedStraddleOutOfQueue = true;
                    }
                }
            }
        }
    }
}
