using ZenreVex.Poker;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.ParseAndProcess {
    /// <summary>
    /// Plain holder for one seat in one parsed hand; every setter stores its value as given, with
    /// no checks.
    /// </summary>
    public class PlayerParsedData {
        private string nickname;           // NICK

        private double stacksize;

        private int seatNmb;

        private IPocketCards pocketCards;

        private bool isHero;

        /// <summary>
        /// Nullable, yet starts at 0, so a player with nothing returned reads 0 rather than null
        /// unless a parser sets null.
        /// </summary>
        private double? returnedBet = 0;               // amount returned to this player with rake returned as well

        /// <summary>
        /// The flags below start at false rather than null; null is only seen when a parser stores
        /// it.
        /// </summary>
        private bool? isSittingOut = false;

        private bool? postedSmallBlind = false;

        private bool? postedBigBlind = false;

        private bool? postedBigBlindOutOfQueue = false;

        private bool? postedSmallBlindOutOfQueue = false;

        private double? potWonAtSd = 0;

        private bool postedStraddle;

        /// <summary>
        /// No initializer, so this stays null until a parser fills it, unlike PotWonAtSd, which
        /// starts at 0.
        /// </summary>
        private double? amountWon;

        /// <summary>
        /// Created on the first read of TournamentInfo, so cash hands that never touch it carry no
        /// object.
        /// </summary>
        private PlayerTournamentInfoParseData tournamentInfo;              // initialized on demand

        private AllinCashOut allinCashOut;

        /// <summary>
        /// Player's nickname
        /// </summary>
        public string Nickname {
            get {
                return this.nickname;
            }
            set {
                this.nickname = value;
            }
        }
        /// <summary>
        /// Stack of the player before the action
        /// </summary>
        public double Stacksize {
            get {
                return this.stacksize;
            }
            set {
                this.stacksize = value;
            }
        }
        /// <summary>
        /// 1-based
        /// </summary>
        public int SeatNmb {
            get {
                return this.seatNmb;
            }
            set {
                this.seatNmb = value;
            }
        }
        /// <summary>
        /// Null if not tracked
        /// </summary>
        public IPocketCards PocketCards {
            get {
                return this.pocketCards;
            }
            set {
                this.pocketCards = value;
            }
        }
        public bool IsHero {
            get {
                return this.isHero;
            }
            set {
                this.isHero = value;
            }
        }
        /// <summary>
        /// Amount returned to this player with rake returned as well.
        /// </summary>
        public double? ReturnedBet {
            get {
                return this.returnedBet;
            }
            set {
                this.returnedBet = value;
            }
        }
        public bool? IsSittingOut {
            get {
                return this.isSittingOut;
            }
            set {
                this.isSittingOut = value;
            }
        }
        public bool? PostedSmallBlind {
            get {
                return this.postedSmallBlind;
            }
            set {
                this.postedSmallBlind = value;
            }
        }
        public bool? PostedBigBlind {
            get {
                return this.postedBigBlind;
            }
            set {
                this.postedBigBlind = value;
            }
        }
        public bool? PostedBigBlindOutOfQueue {
            get {
                return this.postedBigBlindOutOfQueue;
            }
            set {
                this.postedBigBlindOutOfQueue = value;
            }
        }
        public bool? PostedSmallBlindOutOfQueue {
            get {
                return this.postedSmallBlindOutOfQueue;
            }
            set {
                this.postedSmallBlindOutOfQueue = value;
            }
        }
        public double? PotWonAtSd {
            get {
                return this.potWonAtSd;
            }
            set {
                this.potWonAtSd = value;
            }
        }
        public bool PostedStraddle {
            get {
                return this.postedStraddle;
            }
            set {
                this.postedStraddle = value;
            }
        }
        /// <summary>
        /// Amount that player won in the current hand at a cashe table or in current tournament if this is a tournament hand. Null if not defined yet or unknown due to showdown). Always net amount. 0 or negative if player has not won
        /// </summary>
        public double? AmountWon {
            get {
                return this.amountWon;
            }
            set {
                this.amountWon = value;
            }
        }
        /// <summary>
        /// Never returns null: reading it after a null was set creates and keeps a fresh empty
        /// instance.
        /// </summary>
        public PlayerTournamentInfoParseData TournamentInfo {
            get {
                return this.tournamentInfo ?? (this.tournamentInfo = new PlayerTournamentInfoParseData());
            }
            set {
                this.tournamentInfo = value;
            }
        }
        /// <summary>
        /// Allin cash out that the player took in current situation. Null if unknown.
        /// </summary>
        public AllinCashOut AllinCashOut {
            get {
                return this.allinCashOut;
            }
            set {
                this.allinCashOut = value;
            }
        }
        /// <summary>
        /// Example output: "Seat 3: Nick (150)". Stacksize is formatted with the current culture.
        /// </summary>
        public override string ToString() {
            return string.Format("Seat {0}: {1} ({2})", SeatNmb, Nickname, Stacksize);
        }
    }
}
