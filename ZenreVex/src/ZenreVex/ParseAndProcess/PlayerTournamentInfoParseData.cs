using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.ParseAndProcess {
    /// <summary>
    /// Per-player tournament results. Every field is nullable, and null means not known, not false
    /// or zero.
    /// </summary>
    public class PlayerTournamentInfoParseData {
        /// <summary>
        /// Explicit nulls here match the default; they mark each value as unknown until parsed.
        /// </summary>
        private bool? didRebuy = null;

        private bool? didDoubleRebuy = null;

        private double? rebuyAmount = null;

        private bool? leftTournament = null;

        private int? place;

        private double? prize;

        /// <summary>
        /// Stays null until set or until AddBounty is first called.
        /// </summary>
        private double? bounty;

        /// <summary>
        /// null if can't be defined by this parser
        /// </summary>
        public bool? DidRebuy {
            get {
                return this.didRebuy;
            }
            set {
                this.didRebuy = value;
            }
        }
        /// <summary>
        /// null if can't be defined by this parser
        /// </summary>
        public bool? DidDoubleRebuy {
            get {
                return this.didDoubleRebuy;
            }
            set {
                this.didDoubleRebuy = value;
            }
        }
        /// <summary>
        /// Gross amount paid for rebuy. Null if not defined yet or unknown
        /// </summary>
        public double? RebuyAmount {
            get {
                return this.rebuyAmount;
            }
            set {
                this.rebuyAmount = value;
            }
        }
        /// <summary>
        /// Loser in a 2 players bounty tournament places 1st. He is considered <see cref="LeftTournament">leaving the tournament
        /// </summary>
        public bool? LeftTournament {
            get {
                return this.leftTournament;
            }
            set {
                this.leftTournament = value;
            }
        }
        /// <summary>
        /// 1-based in tournament. Null if not defined yet or cant'be defined at all (satellites)
        /// </summary>
        public int? Place {
            get {
                return this.place;
            }
            set {
                this.place = value;
            }
        }
        /// <summary>
        /// Amount of money this player won in the current tournament. 0 or negative if player has not won any money (if player won gift it's still amout won,) Null if not defined yet
        /// </summary>
        public double? Prize {
            get {
                return this.prize;
            }
            set {
                this.prize = value;
            }
        }
        /// <summary>
        /// Null if not defined yet
        /// </summary>
        public double? Bounty {
            get {
                return this.bounty;
            }
            set {
                this.bounty = value;
            }
        }
        /// <summary>
        /// Increases previous value by parameter
        /// </summary>
        /// <param name="bounty"></param>
        public PlayerTournamentInfoParseData AddBounty(double bounty) {
            // A null bounty counts as 0, so the first add gives the added amount. Example: null
            // then AddBounty(5) gives 5, and AddBounty(2.5) then gives 7.5.
            Bounty = (double?)(Bounty.GetValueOrDefault() + bounty);
            // Returns this so adds can be chained.
            return this;
        }
        /// <summary>
        /// Increases previous value by parameter
        /// </summary>
        /// <param name="prize"></param>
        public PlayerTournamentInfoParseData AddPrize(double prize) {
            // A null prize counts as 0, as with AddBounty. Example: null then AddPrize(10) gives
            // 10. A negative argument lowers the total.
            Prize = (double?)(Prize.GetValueOrDefault() + prize);
            return this;
        }

    }
}
