/*
 * Holds the tournament details parsed from a hand history as plain properties. Each value is
 * nullable and stays null until a parser sets it, so null reads as unknown rather than false or
 * zero. BuyInWithRake is the only derived value.
 */
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.ParseAndProcess {
    public class TournamentInfoParsed {
        private long? tournamentId;

        /// <summary>
        /// Read by BuyInWithRake; a null buy-in makes that sum null as well.
        /// </summary>
        private double? buyIn;

        /// <summary>
        /// A null rake counts as 0 in BuyInWithRake.
        /// </summary>
        private double? rake;

        private TournamentSpeedTypes? speedType;

        private Currencies? currency;

        /// <summary>
        /// Set independently of the bounty amount below; no member keeps the two consistent.
        /// </summary>
        private bool? hasBounty;

        private double? bounty;

        /// <summary>
        /// Unlike TournamentInfo in PlayerParsedData, this is not created on demand and stays null
        /// until assigned.
        /// </summary>
        private SpecialTournamentInfo specialTournamentInfo;

        /// <summary>
        /// These format flags are set independently, and nothing stops more than one of them from
        /// being true.
        /// </summary>
        private bool? isDoubleOrNothing;

        private bool? isSpinNGo;

        /// <summary>
        /// Stored as given; BuyIn is not checked against this flag.
        /// </summary>
        private bool? isFreeroll;

        private bool? isShootout;

        private string uniqueTournamentName;

        /// <summary>
        /// Hold'em Manager tournament key
        /// </summary>
        public long? TournamentId {
            get {
                return this.tournamentId;
            }
            set {
                this.tournamentId = value;
            }
        }
        /// <summary>
        /// Always buyin. Null if not defined
        /// </summary>
        public double? BuyIn {
            get {
                return this.buyIn;
            }
            set {
                this.buyIn = value;
            }
        }
        /// <summary>
        /// Rake. Null if not defined
        /// </summary>
        public double? Rake {
            get {
                return this.rake;
            }
            set {
                this.rake = value;
            }
        }
        /// <summary>
        /// Sums buy-in and rake and has no setter of its own. A buy-in of 10 with a rake of 1 gives
        /// 11, a buy-in of 10 with a null rake gives 10, and a null buy-in gives null whatever the
        /// rake.
        /// </summary>
        public double? BuyInWithRake {
            get {
                double? n = BuyIn;
                double dValue = Rake.GetValueOrDefault();
                return (n != null) ? new double?(n.GetValueOrDefault() + dValue) : null;
            }
        }
        /// <summary>
        /// Null if not defined;
        /// </summary>
        public TournamentSpeedTypes? SpeedType {
            get {
                return this.speedType;
            }
            set {
                this.speedType = value;
            }
        }
        public Currencies? Currency {
            get {
                return this.currency;
            }
            set {
                this.currency = value;
            }
        }
        public bool? HasBounty {
            get {
                return this.hasBounty;
            }
            set {
                this.hasBounty = value;
            }
        }
        /// <summary>
        /// Null if not defined
        /// </summary>
        public double? Bounty {
            get {
                return this.bounty;
            }
            set {
                this.bounty = value;
            }
        }
        public SpecialTournamentInfo SpecialTournamentInfo {
            get {
                return this.specialTournamentInfo;
            }
            set {
                this.specialTournamentInfo = value;
            }
        }
        public bool? IsDoubleOrNothing {
            get {
                return this.isDoubleOrNothing;
            }
            set {
                this.isDoubleOrNothing = value;
            }
        }
        public bool? IsSpinNGo {
            get {
                return this.isSpinNGo;
            }
            set {
                this.isSpinNGo = value;
            }
        }
        public bool? IsFreeroll {
            get {
                return this.isFreeroll;
            }
            set {
                this.isFreeroll = value;
            }
        }
        public bool? IsShootout {
            get {
                return this.isShootout;
            }
            set {
                this.isShootout = value;
            }
        }
        /// <summary>
        /// Tournament name without any info tokens. Applicable to scheduled and non scheduled tournaments and any room.
        /// </summary>
        public string UniqueTournamentName {
            get {
                return this.uniqueTournamentName;
            }
            set {
                this.uniqueTournamentName = value;
            }
        }
    }
}
