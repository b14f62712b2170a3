/*
 * Holds one seated player's state for a single hand: identity and seat, stack and pocket cards,
 * forced bets, action counters and final results. Instances are built either from parsed
 * hand-history data or from a live table seat, and PostBlinds then splits the player's forced bets
 * into capped amounts. ComputeCommitment totals the blinds, straddle and ante the player owes,
 * using the hand's amounts. The Initial, Dynamic and Final attributes group members so the
 * SmartInspect logging methods can dump each group separately. Equality against a string compares
 * only the nickname.
 */
using System;
using System.Collections.Generic;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Poker.Helpers;
using JalriVo;
using ActionFiltering;
using HandModels;
using Streets = dalbeRel.Streets;
using Card = dalbeRel.Card;

namespace ZenreVex.Parsing
{
	/// <summary>
	/// A player compares equal to a string by nickname alone, and IHasSeatNmb is met through the
	/// SeatNmb alias of SeatNumber.
	/// </summary>
	public class PlayerState : IEquatable<string>, IHasSeatNmb
	{
        #region Свойства

        [Dynamic]
        public double showdownWinnings;
        [Dynamic]
        public double netResult;
        [Dynamic]
        public double? rake;

        [Initial]
        public string label;
        [Initial]
        public long handId;

        [Initial]
        public string Nickname { get; set; }

        /// <summary>
        /// Builds a new NicknameRoom on every call, pairing the current nickname with the room the
        /// caller passes in.
        /// </summary>
        public NicknameRoom ToNicknameRoom(Rooms room)
        {
            return new NicknameRoom { Nickname = this.Nickname, Room = room };
        }

        private string _alias;
        public string GetAlias() => this._alias;
        public void SetAlias(string alias) => this._alias = alias;

        [Initial]
        public bool HasPocketCards => this.PocketCards != null;
        [Final]
        public bool IsFixed { get; set; }
        [Initial]
        public IPocketCards PocketCards { get; set; }
        public bool HasCards() => this.PocketCards != null;

        /// <summary>
        /// Returns null when no cards are set and throws for any other IPocketCards type, so
        /// callers that may hold Omaha hands must check HasCards and the card type first.
        /// </summary>
        public PocketCardsHoldem GetHoldemPocketCards()
        {
            if (this.PocketCards == null) return null;
            else if (this.PocketCards is PocketCardsHoldem) return (PocketCardsHoldem)this.PocketCards;
            else throw new InvalidOperationException("Can't get pocket holdem cards from the omaha player");
        }

        [Initial]
        public double Stack { get; set; }
        [Initial]
        public double Ante { get; set; }
        [Initial]
        public double Bet { get; set; }
        [Initial]
        public double Raised { get; set; }
        [Initial]
        public double Called { get; set; }
        [Initial]
        public double Folded { get; set; }
        [Initial]
        public double AllIn { get; set; }
        [Initial]
        public double Pending { get; set; }
        [Initial]
        public double Blind { get; set; }
        [Initial]
        public double Winnings { get; set; }
        [Initial]
        public double CashedOut { get; set; }
        [Initial]
        public double Refund { get; set; }
        [Initial]
        public double Uncalled { get; set; }

        [Final]
        public Positions Position { get; set; }

        /// <summary>
        /// Example: a Stack of 100 and an EffectiveStack of 60 give 40.
        /// </summary>
        public double GetStackDifference() => this.Stack - this.EffectiveStack;

        [Dynamic]
        public double Balance { get; set; }
        [Dynamic]
        public bool IsTurn { get; set; }
        [Dynamic]
        public bool IsSeated { get; set; }
        [Initial]
        public Positions SeatPosition { get; set; }
        [Initial]
        public int SeatNumber { get; set; }
        /// <summary>
        /// Reads and writes the same value as SeatNumber, so either name can be used.
        /// </summary>
        public int SeatNmb { get => SeatNumber; set => SeatNumber = value; }
        [Initial]
        public int Index { get; set; }
        [Dynamic]
        public Streets LastStreet { get; set; }
        [Dynamic]
        public Streets CurrentStreet { get; set; }
        [Dynamic]
        public Dictionary<Streets, string> ActionsByStreet { get; set; }
        [Final]
        public bool IsSettled { get; set; }
        [Final]
        public bool IsPinned { get; set; }
        [Initial]
        public bool IsHero { get; set; }
        [Initial]
        public bool IsButton { get; set; }
        [Final]
        public bool IsFrozen { get; set; }
        [Initial]
        public bool IsAllInPreflop { get; set; }
        [Dynamic]
        public bool HasActed { get; set; }
        [Dynamic]
        public int ActionCount { get; set; }
        [Dynamic]
        public int RaiseCount { get; set; }
        [Dynamic]
        public int CallCount { get; set; }
        [Initial]
        public bool IsLastToAct { get; set; }
        [Initial]
        public bool IsAggressor { get; set; }
        [Initial]
        public bool IsSittingOut { get; set; }
        [Initial]
        public bool PostedBigBlind { get; set; }
        [Initial]
        public bool PostedSmallBlind { get; set; }

        private bool _wentToShowdown;
        public bool GetWentToShowdown() => this._wentToShowdown;
        public void SetWentToShowdown(bool value) => this._wentToShowdown = value;

        [Initial]
        public bool PostedBigBlindOutOfQueue { get; set; }
        [Initial]
        public bool PostedSmallBlindOutOfQueue { get; set; }
        [Initial]
        public double BigBlindAmount { get; set; }

        /// <summary>
        /// The amount is returned only when the out-of-queue flag is set. PostBlinds stores the
        /// full uncapped big blind in that case.
        /// </summary>
        public double GetBigBlindOutOfQueueAmount()
        {
            if (!this.PostedBigBlindOutOfQueue) return 0d;
            return this.BigBlindAmount;
        }

        [Initial]
        public double SmallBlindAmount { get; set; }

        public double GetSmallBlindOutOfQueueAmount()
        {
            if (!this.PostedSmallBlindOutOfQueue) return 0d;
            return this.SmallBlindAmount;
        }

        [Initial]
        public double CallAmount { get; set; }
        [Initial]
        public double StraddleAmount { get; set; }

        /// <summary>
        /// Gated on the showdown flag rather than on PostedStraddle, so a posted straddle reads as
        /// 0 until SetWentToShowdown(true) is called.
        /// </summary>
        public double GetStraddleAmount()
        {
            if (!this.GetWentToShowdown()) return 0d;
            return this.StraddleAmount;
        }

        /// <summary>
        /// Adds the four posted amounts and leaves antes out. Example: a big blind of 2 plus a
        /// CallAmount of 0.5 gives 2.5.
        /// </summary>
        public double GetTotalPosted() => this.BigBlindAmount + this.SmallBlindAmount + this.CallAmount + this.StraddleAmount;

        [Final]
        public double ReturnedBet { get; set; }
        [Final]
        public double Wagered { get; set; }
        [Final]
        public double Collected { get; set; }
        [Final]
        public double Dead { get; set; }
        [Final]
        public double Refunded { get; set; }
        [Final]
        public double Bounty { get; set; }

        /// <summary>
        /// The player's buy-in at a postflop-only table, and the part of it that counts for locked
        /// packages; no room parser reads them.
        /// </summary>
        public double BuyIn { get; set; }
        public double BuyInForLockedPackages { get; set; }
        [Final]
        public double Antes { get; set; }
        [Dynamic]
        public double? Rebuy { get; set; }
        [Dynamic]
        public double? Addon { get; set; }
        /// <summary>
        /// The player folded in the hand: the HUD hides folded players by it. Set when the hand is
        /// processed.
        /// </summary>
        [Dynamic]
        public bool IsWinner { get; set; }
        [Dynamic]
        public bool IsEliminated { get; set; }
        [Dynamic]
        public bool IsBusted { get; set; }
        [Dynamic]
        public bool IsVoluntary { get; set; }
        [Dynamic]
        public bool IsSqueezed { get; set; }
        [Dynamic]
        public bool IsShortStacked { get; set; }
        [Final]
        public double AmountWon { get; set; }
        [Final]
        public double AmountCollected { get; set; }
        [Dynamic]
        public double EffectiveStack { get; set; }
        /// <summary>
        /// The smaller of this player's starting stack and the biggest other dealt stack, in big
        /// blinds; set when the hand is processed.
        /// </summary>
        public double? EffectiveStackSizeInBigBlinds { get; set; }
        /// <summary>
        /// The smaller of this player's and the hero's starting stacks, in big blinds; null for
        /// the hero and when the hand has no hero.
        /// </summary>
        public double? EffStacksizeVsHero { get; set; }

        /// <summary>
        /// Example: an EffectiveStack of 50 and a ReturnedBet of 5 give 45.
        /// </summary>
        public double GetProfitLoss() => this.EffectiveStack - this.ReturnedBet;

        [Final]
        public double? Payout { get; set; }
        [Final]
        public double Prize { get; set; }
        /// <summary>
        /// Computed on each read, so it follows later changes to AmountWon or Prize.
        /// </summary>
        [Final]
        public double TotalWon => this.AmountWon + this.Prize;
        [Final]
        public double Rebate { get; set; }
        [Final]
        public double PotWonAtShowdown { get; set; }
        [Final]
        public double Bonus { get; set; }
        [Final]
        public double? TournamentBounty { get; set; }
        [Initial]
        public bool IsNewHand { get; set; }
        [Final]
        public Streets? AllInStreet { get; set; }

        public bool HasAllInStreet() => this.AllInStreet.HasValue;

        private Streets? _finalStreet;
        public Streets? GetFinalStreet() => this._finalStreet;
        public void SetFinalStreet(Streets? street) => this._finalStreet = street;

        [Final]
        public PlayerHandTournamentInfo TournamentInfo { get; set; }

        [Dynamic]
        public PreflopActionRows PreflopActions { get; set; }
        [Dynamic]
        public PostflopActionRows FlopActions { get; set; }
        [Dynamic]
        public PostflopActionRows TurnActions { get; set; }
        [Dynamic]
        public PostflopActionRows RiverActions { get; set; }
        [Dynamic]
        public PreflopActionFacing PreflopFacing { get; set; }
        [Dynamic]
        public bool IsFacingRaise { get; set; }
        [Dynamic]
        public bool IsFacingAllIn { get; set; }

        private BaseStats _baseStats;
        public BaseStats GetStats() => this._baseStats;
        public void SetStats(BaseStats pokerStats) => this._baseStats = pokerStats;

        [Initial]
        public bool IsDealer { get; set; }
        [Initial]
        public bool PostedStraddle { get; set; }

        [Final]
        public AllinCashOut AllInCashOut { get; set; }

        /// <summary>
        /// False both when no cash-out object is set and when its amount is zero or negative.
        /// </summary>
        public bool HasCashOut()
        {
            var cashOut = this.AllInCashOut;
            if (cashOut == null) return false;
            return cashOut.CashOutAmount > 0d;
        }

        #endregion Свойства

        #region Конструктор

        /// <summary>
        /// TournamentInfo is always created here, so a newly built player never has a null one. The
        /// nickname defaults to null.
        /// </summary>
        public PlayerState(string nickname = null)
        {
            this.TournamentInfo = new PlayerHandTournamentInfo();
            this.Nickname = nickname;
        }
        #endregion

        /// <summary>
        /// Unset nullable parsed values become 0 or false. The tournament info built by the
        /// constructor is replaced with one converted from the parsed data.
        /// </summary>
        public static PlayerState FromParsedData(ParseAndProcess.PlayerParsedData data)
        {
            return new PlayerState()
            {
                Nickname = data.Nickname,
                Stack = data.Stacksize,
                SeatNumber = data.SeatNmb,
                PocketCards = data.PocketCards,
                IsHero = data.IsHero,

                ReturnedBet = data.ReturnedBet ?? 0d,
                IsSittingOut = data.IsSittingOut ?? false,
                PostedSmallBlind = data.PostedSmallBlind ?? false,
                PostedBigBlind = data.PostedBigBlind ?? false,
                PostedBigBlindOutOfQueue = data.PostedBigBlindOutOfQueue ?? false,
                PostedSmallBlindOutOfQueue = data.PostedSmallBlindOutOfQueue ?? false,
                PostedStraddle = data.PostedStraddle,
                PotWonAtShowdown = data.PotWonAtSd ?? 0d,
                TournamentInfo = PlayerHandTournamentInfo.FromParsedData(data.TournamentInfo),
                AmountWon = data.AmountWon ?? 0,
                AllInCashOut = data.AllinCashOut
            };
        }

        /// <summary>
        /// Uses the hand's blind and ante amounts, not the stack-capped amounts PostBlinds stores,
        /// so a short-stacked player is charged in full. Flags add up independently. Example: big
        /// blind 2, ante 0.25 and no straddle give 2.25. A player flagged for both blinds pays
        /// both.
        /// </summary>
        public double ComputeCommitment(HandRecord hand)
        {
            double blind = 0;

            if (this.PostedBigBlind || this.PostedBigBlindOutOfQueue)
                blind += hand.BigBlindAmount;

            if (this.PostedSmallBlind || this.PostedSmallBlindOutOfQueue)
                blind += hand.SmallBlindAmount;

            // The straddle is added when either PostedStraddle or the showdown flag is set. Its
            // size comes from this player's StraddleAmount.
            if (this.PostedStraddle
               || this.GetWentToShowdown())
                blind += this.StraddleAmount;

            // Only a positive ante is added, once per player.
            if (hand.Ante > 0)
                blind += hand.Ante;

            return blind;
        }

        /// <summary>
        /// Fills only seat, stack, cards and posting flags. ReturnedBet, results and tournament
        /// fields keep their defaults, and the card text is converted by TryParsePocketCards.
        /// </summary>
        public static PlayerState FromLiveSeat(JalriVo.PlayerSeatInfoLive data)
        {
            return new PlayerState()
            {
                Nickname = data.Nickname,
                Stack = data.Stacksize,
                SeatNumber = data.SeatNmb,
                PocketCards = data.PocketCards.TryParsePocketCards(),
                IsHero = data.IsHero,

                PostedBigBlind = data.PostedBigBlind,
                PostedSmallBlind = data.PostedSmallBlind,
                PostedBigBlindOutOfQueue = data.PostedBigBlindOutOfQueue,
                PostedSmallBlindOutOfQueue = data.PostedSmallBlindOutOfQueue,
                PostedStraddle = data.PostedStraddle,
                IsDealer = data.IsDealer,
            };
        }

        /// <summary>
        /// Null when the player has no pocket cards.
        /// </summary>
        [Initial]
        public List<Card> Cards => PocketCards?.Cards;
        /// <summary>
        /// ActionsByStreet must be assigned before this is called, since neither the constructor
        /// nor the factory methods create it. A street with no entry yields null.
        /// </summary>
        public string GetActionForStreet(Streets street)
        {
            this.ActionsByStreet.TryGetValue(street, out var action);
            return action;
        }

        #region Обработка gui

        /// <summary>
        /// The label gets an "[Initial]" suffix, while the Dynamic and Final dumps use the bare
        /// nickname.
        /// </summary>
        public void LogInitialAttributes(Session ses)
        {
            ses.LogObjectByAttrtibutes(this.Nickname + "[Initial]", this, typeof(InitialAttribute));
        }
        public void LogDynamicAttributes(Session ses)
        {
            ses.LogObjectByAttrtibutes(this.Nickname, this, typeof(DynamicAttribute));
        }
        public void LogFinalAttributes(Session ses)
        {
            ses.LogObjectByAttrtibutes(this.Nickname, this, typeof(FinalAttribute));
        }
        /// <summary>
        /// Logs the whole object regardless of attributes, including members that carry none.
        /// </summary>
        public void LogAll(Session ses)
        {
            ses.LogObject(this.Nickname, this);
        }
        #endregion

        /// <summary>
        /// Uses string ==, so the comparison is ordinal and case-sensitive, and a null argument
        /// matches a player whose nickname is null.
        /// </summary>
        public bool Equals(string other)
        {
            return other == this.Nickname;
        }
        public override string ToString()
        {
            return this.Nickname;
        }

        /// <summary>
        /// Takes the forced bet from the stack first, then posts at most one of big blind, small
        /// blind or straddle, in that priority, from what is left. Each capped amount that falls
        /// short of its target by more than 0.01 sets AllInStreet to Streets.None, which marks the
        /// player all-in while posting. The out-of-queue flags are applied last.
        /// </summary>
        public void PostBlinds(double smallBlind, double bigBlind, Poker.Straddles straddles, double forcedBet)
        {
            // The stack left after the forced bet, never negative. Example: a Stack of 10 with a
            // forcedBet of 0.5 gives 9.5, and a Stack of 0.3 gives 0.
            double availableBetDelta = Math.Max(0, this.Stack - forcedBet);

            // Example: a Stack of 0.3 and a forcedBet of 0.5 set CallAmount to 0.3. The 0.2
            // shortfall is over the 0.01 tolerance, so AllInStreet becomes None.
            this.CallAmount = Math.Min(forcedBet, this.Stack);
            if (forcedBet - this.CallAmount > 0.01)
                this.AllInStreet = Streets.None;

            // The else-if chain means a player flagged for several of these posts only the first
            // that applies.
            if (this.PostedBigBlind)
            {
                this.BigBlindAmount = Math.Min(bigBlind, availableBetDelta);
                if (bigBlind - this.BigBlindAmount > 0.01)
                    this.AllInStreet = Streets.None;
            }
            else if (this.PostedSmallBlind)
            {
                this.SmallBlindAmount = Math.Min(smallBlind, availableBetDelta);
                if (smallBlind - this.SmallBlindAmount > 0.01)
                    this.AllInStreet = Streets.None;
            }
            else if (this.PostedStraddle)
            {
                // Only the first straddle level is used, capped by the remaining stack.
                this.StraddleAmount = Math.Min(availableBetDelta, straddles.FirstStraddle);
                if (straddles.FirstStraddle - this.StraddleAmount > 0.01)
                    this.AllInStreet = Streets.None;
            }

            // These overwrite any capped amount from the chain above with the full blind, with no
            // stack check.
            if (this.PostedBigBlindOutOfQueue)
                this.BigBlindAmount = bigBlind;
            if (this.PostedSmallBlindOutOfQueue)
                this.SmallBlindAmount = smallBlind;
        }
    }
}
