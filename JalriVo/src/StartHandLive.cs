/*
 * Holds everything known when a hand starts: room and game identity, game variant flags, stakes,
 * table size and the seat list. It offers lookups for the dealer, blind and straddle posters, the
 * hero, and any seat by number or nickname. Find methods return null when nothing matches while
 * Get methods throw, so callers choose whether a missing role is an error. Verify checks the whole
 * setup in a fixed order, VerifyOrCatch turns its failures into false, and Clone copies the hand
 * including each seat.
 */
using JalriVo.Common;
using dalbeRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo
{
    public class StartHandLive : IVerifiableLiveAction
    {
        public int RoomId { get; set; }
        public long GameNumber { get; set; }
        public DateTime Date;
        public bool IsTourney { get; set; }
        public bool IsOmaha { get; set; }
        public bool IsOmahaFive { get; set; }
        public bool IsShortDeck { get; set; }
        public bool IsShortDeckSbt { get; set; }
        public bool IsLimit { get; set; }
        public bool IsZoom { get; set; }
        public bool IsCap { get; set; }
        public bool IsPotLimit { get; set; }

        public Currency Currency { get; set; }

        public string TableName;
        public int TableSize;
        public List<PlayerSeatInfoLive> Seats = new List<PlayerSeatInfoLive>();

        public double BBAmount;
        public double SBAmount;
        public double Ante;
        public double Straddle;

        /// <summary>
        /// A straddle counts only above 0.001, so a Straddle of 0.0005 is treated as none.
        /// </summary>
        public bool HasStraddle => this.Straddle > 0.001;

        public PokerGames PokerGame
        {
            get
            {
                // Flags are checked in the order OmahaFive, Omaha, ShortDeck, ShortDeckSbt. With
                // both Omaha flags set the result is OmahaFive, and with no flag set it is
                // NotDefined.
                if (this.IsOmahaFive)
                {
                    return PokerGames.OmahaFive;
                }

                if (this.IsOmaha)
                {
                    return PokerGames.Omaha;
                }

                if (this.IsShortDeck)
                {
                    return PokerGames.Shortdeck;
                }

                if (this.IsShortDeck)
                {
                    return PokerGames.Shortdeck;
                }

                if (this.IsShortDeckSbt)
                {
                    return PokerGames.ShortdeckSbt;
                }

                return PokerGames.NotDefined;
            }
        }

        public PlayerSeatInfoLive GetPlayer(string nickname)
        {
            // Throws when no seat has this nickname; FindPlayer returns null instead.
            return this.FindPlayer(nickname) ?? throw new InvalidOperationException("Player \"" + nickname + "\" not found.");
        }

        public PlayerSeatInfoLive FindPlayer(string nickname)
        {
            // Nicknames must match exactly, case included, and the first matching seat is
            // returned.
            return this.Seats.FirstOrDefault(x => x.Nickname == nickname);
        }

        public PlayerSeatInfoLive GetPlayer(int setNmb)
        {
            // Throws InvalidCastException when no seat has this number.
            return this.FindPlayer(setNmb) ?? throw new InvalidCastException("No player seats on seatNmb = " + setNmb);
        }

        public PlayerSeatInfoLive FindPlayer(int setNmb)
        {
            return this.Seats.FirstOrDefault(x => x.SeatNmb == setNmb);
        }

        public string GetNickname(int seatNmb)
        {
            return this.GetPlayer(seatNmb).Nickname;
        }

        public PlayerSeatInfoLive GetDealer()
        {
            // Takes the first seat flagged IsDealer; any later flagged seats are ignored.
            return this.Seats.FirstOrDefault(x => x.IsDealer) ?? throw new InvalidOperationException("Dealer not found");
        }


        public PlayerSeatInfoLive FindDealer()
        {
            return this.Seats.FirstOrDefault(x => x.IsDealer);
        }

        public PlayerSeatInfoLive GetSmallBlind()
        {
            return this.Seats.FirstOrDefault(x => x.PostedSmallBlind) ?? throw new InvalidOperationException("Small blind not found");
        }

        public PlayerSeatInfoLive FindSmallBlind()
        {
            return this.Seats.FirstOrDefault(x => x.PostedSmallBlind);
        }

        public PlayerSeatInfoLive GetBigBlind()
        {
            return this.Seats.FirstOrDefault(x => x.PostedBigBlind) ?? throw new InvalidOperationException("Big blind not found");
        }

        public PlayerSeatInfoLive FindBigBlind()
        {
            return this.Seats.FirstOrDefault(x => x.PostedBigBlind);
        }

        public PlayerSeatInfoLive GetStraddlePoster()
        {
            return this.Seats.FirstOrDefault(x => x.PostedStraddle) ?? throw new InvalidOperationException("Straddle poster not found");
        }

        public PlayerSeatInfoLive FindStraddlePoster()
        {
            return this.Seats.FirstOrDefault(x => x.PostedStraddle);
        }

        public bool IsDealerAndBlindsDetermined
        {
            get
            {
                // True only when the dealer, big blind and small blind flags are each set on some
                // seat; the straddle is not considered.
                if (this.Seats.Any(x => x.IsDealer) && this.Seats.Any(x => x.PostedBigBlind) && this.Seats.Any(x => x.PostedSmallBlind))
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsSmallBlindDetermined => this.FindSmallBlind() != null;
        public bool IsBigBlindDetermined => this.FindBigBlind() != null;
        public bool IsStraddlePostedDetermined => this.FindStraddlePoster() != null;
        /// <summary>
        /// True when a straddle amount is set and both blind posters are known but no seat is
        /// flagged as the straddle poster yet.
        /// </summary>
        public bool HasSbAndBbButStraddle => this.HasStraddle && this.IsSmallBlindDetermined && this.IsBigBlindDetermined && !this.IsStraddlePostedDetermined;

        public bool HasHero => this.Seats.Any(x => x.IsHero);

        public PlayerSeatInfoLive Hero => this.Seats.FirstOrDefault(x => x.IsHero);

        public int GetDealerSeatNmb() => this.GetDealer().SeatNmb;
        /// <summary>
        /// The blind versions use First, so a missing poster throws LINQ's
        /// InvalidOperationException without a custom message.
        /// </summary>
        public int GetBigBlindSeatNmb() => this.Seats.First(x => x.PostedBigBlind).SeatNmb;
        public int GetSmallBlindsSeatNmb() => this.Seats.First(x => x.PostedSmallBlind).SeatNmb;

        public StartHandLive Clone()
        {
            // Seats are cloned one by one, so changing a cloned seat, for example through
            // UpdateHero, leaves the source hand untouched.
            return new StartHandLive
            {
                RoomId = this.RoomId,
                GameNumber = this.GameNumber,
                TableSize = this.TableSize,
                Ante = this.Ante,
                Currency = this.Currency,
                SBAmount = this.SBAmount,
                BBAmount = this.BBAmount,
                Straddle = this.Straddle,
                TableName = this.TableName,
                Seats = this.Seats.Select(x => x.Clone()).ToList(),
                Date = this.Date,
                IsCap = this.IsCap,
                IsLimit = this.IsLimit,
                IsOmaha = this.IsOmaha,
                IsOmahaFive = this.IsOmahaFive,
                IsShortDeck = this.IsShortDeck,
                IsShortDeckSbt = this.IsShortDeckSbt,
                IsPotLimit = this.IsPotLimit,
                IsTourney = this.IsTourney,
                IsZoom = this.IsZoom
            };
        }

        /// <summary>
        /// Returns false instead of throwing when Verify fails with InvalidOperationException;
        /// other exception types still propagate.
        /// </summary>
        public bool VerifyOrCatch()
        {
            try
            {
                this.Verify();

                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public void Verify()
        {
            // A RoomId of 0 counts as unset.
            if (this.RoomId == default)
            {
                throw new InvalidOperationException("Room can't be null");
            }

            if (this.GameNumber <= 0)
            {
                throw new InvalidOperationException("Invalid GameNumber.");
            }

            // TableSize must lie in 1..10, and the seat list may be shorter than it but never
            // longer, so 7 seats at a 6-seat table fail.
            if (this.TableSize <= 0 || this.TableSize > 10)
            {
                throw new InvalidOperationException("Invalid TableSize");
            }

            if (this.Seats.Count > this.TableSize)
            {
                throw new InvalidOperationException("More seats then table size");
            }

            // Both blinds must be non-zero beyond 0.0001 and the big blind must be strictly
            // larger, so SB 0.5 with BB 0.5 fails.
            if (this.BBAmount.IsAlmostZero(0.0001) || this.SBAmount.IsAlmostZero(0.0001) || this.BBAmount <= this.SBAmount)
            {
                throw new InvalidOperationException("Invalid blinds");
            }

            // Called only for its throw: a hand without a dealer seat fails here, before the seats
            // are checked one by one.
            this.GetDealer();

            if (this.HasStraddle)
            {
                this.GetStraddlePoster();
            }

            foreach (var seat in this.Seats)
            {
                seat.Verify();
            }

            if (!this.Seats.Any(x => x.PostedBigBlind))
            {
                throw new InvalidOperationException("No big blind poster found");
            }

            if (!this.Seats.Any(x => x.PostedSmallBlind))
            {
                throw new InvalidOperationException("No small blind poster found");
            }
        }

        ILiveAction ILiveAction.Clone()
        {
            // The interface version returns the typed clone, so both paths give the same deep
            // copy.
            return this.Clone();
        }
    }
}
