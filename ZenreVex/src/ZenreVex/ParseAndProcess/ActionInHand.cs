/*
 * ActionInHand records one player's action in a hand: its type, amount and street, plus many
 * derived measures (amounts and stacks against the pot, big blind and M), position and opponent
 * flags, and links to neighbouring actions. Objects come either from the constructors or from
 * FromParsedData, which also keeps the parsed record. Apart from those, every property is a plain
 * setter that other code fills in. Equals compares the action with a space-joined text stamp, and
 * ToString builds a similar line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Common;
using ZenreVex.Parsing;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Poker;
using JetBrains.Annotations;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// IEquatable&lt;string&gt; lets an action be matched against a text stamp instead of another
    /// ActionInHand.
    /// </summary>
    public class ActionInHand : IEquatable<string>
    {
        /// <summary>
        /// Only FromParsedData sets this here, so it stays null for objects built with the
        /// constructors.
        /// </summary>
        [CanBeNull]
        public ActionParsedData ParsedData { get; set; }

        public ActionTypes Type { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// The constructors set AmountEff but not Amount, so Amount stays 0 until someone assigns
        /// it. Equals and ToString read Amount.
        /// </summary>
        public double AmountEff { get; set; }

        public double AmountEffInBB { get; set; }
        public double AmountEffInM { get; set; }
        public Streets Street { get; set; }

        public string Nickname { get; set; }
        public int IndexOnStreet { get; set; }
        public string ShortAbbr { get; set; }

        public double AmountToPot { get; set; }
        public double AmountToInitialPot { get; set; }

        public double AmountInvestedByAction { get; set; }

        /// <summary>
        /// Amount to prev action(no matter it is blind[sb, bb], fold or other action)
        /// </summary>
        public double AmountToPrevAction { get; set; }

        public Positions Position { get; set; }
        public bool IsHero { get; set; }

        /// <summary>
        /// Pot before action without dead money.
        /// </summary>
        public double PotBeforeAction { get; set; }

        /// <summary>
        /// Pot before action but with the last all-in.
        /// </summary>
        public double EffPotBeforeAction { get; set; }


        public double InitialPotOnStreet { get; set; }

        public double Stacksize { get; set; }
        public double StacksizeToInitialPot { get; set; }
        public double StacksizeInBB { get; set; }
        public double StacksizeInM { get; set; }

        public double EffStacksize { get; set; }

        public double EffStacksizeInBB { get; set; }
        public double EffStacksizeInM { get; set; }
        public double EffStacksizeToPot { get; set; }
        public double EffStacksizeToInitPot { get; set; }
        public double EffStacksizeToPrevAction { get; set; }

        /// <summary>
        /// Maximum Effective stack with vpiping villain
        /// </summary>
        public double EffStacksizeAmongVpiped { get; set; }
        public double EffStacksizeAmongVpipedInBB { get; set; }
        public double EffStacksizeAmongVpipedInM { get; set; }

        public bool IsAllin { get; set; }
        public bool IsAlmostAllin { get; set; }

        public bool IsReg { get; set; }
        public bool IsFish { get; set; }
        public bool IsFishOrAtLeast2RegsLeft { get; set; }
        public bool IsRegVsFishAction { get; set; }

        public bool IsHeroLeftInHand { get; set; }
        public bool IsHeroByConfigLeftInHand { get; set; }
        public bool DoesOnlyUserLeftAsOpponent { get; set; }
        public bool NotFoldHappedBefore { get; set; }
        public bool IsLastNotFoldActionOnStreet { get; set; }

        public bool IsInPositionToPlayersLeft { get; set; }
        public bool IsOutOfPositionToPlayersLeft { get; set; }

        //works only on preflop if all those players are not in dynamic counting mode
        public bool IsInPositionToPlayersVpiped { get; set; }
        //works only on preflop if all those players are not in dynamic counting mode  
        public bool IsOutOfPositionToPlayersVpiped { get; set; }


        public bool IsLastPlayersActionOnStreet { get; set; }
        public bool IsFirstPlayersActionOnStreet { get; set; }

        public ActionInHand NextPlayersAction { get; set; }
        public ActionInHand NextVpipedVillainsAction { get; set; }
        public ActionInHand PreviousNonFoldAction { get; set; }
        public bool IsNotFirstIn { get; set; }

        public bool IsRaisePossible { get; set; }

        public double AmountToCall { get; set; }

        public double BetAmountEff { get; set; }


        public byte PlayersLeftInHand { get; set; }

        /// <summary>
        /// Both ranges start as Range(0, 0), so they are never null before a setter runs.
        /// </summary>
        public Range PossibleRaiseAmountRange { get; set; } = new Range(0, 0);

        public Range PossibleBetAmountRange { get; set; } = new Range(0, 0);

        public bool IsCallNotAllinPossible { get; set; }
        public bool IsCallAllinPossible { get; set; }
        public bool IsRaiseNotAllinPossible { get; set; }


        /// <summary>
        /// Starts as an empty list, so callers can add names without checking for null.
        /// </summary>
        public List<string> VillainsLeftInHand { get; set; } = new List<string>();

        public double AmountToEffectiveStack { get; set; }

        public PlayerState NextPlayerToAct { get; set; }

        /// <summary>
        /// invested in hand by the nickname
        /// </summary>
        public double InvestmentInHand { get; set; }
        public string PreviousActionStamp { get; set; }
        public string DynamicMessage { get; set; }

        public bool IsFirstRaiseActionOnStreet { get; set; }
        public bool IsFirstRaiseActionOnStreetPossible { get; set; }

        public bool IsDynamicallyProcessed { get; set; }

        /// <summary>
        /// Being nullable lets "not yet known" (null) differ from a known false.
        /// </summary>
        public bool? PostedStraddle { get; set; }

        /// <summary>
        /// These three are public fields, not properties, unlike the rest of the members.
        /// </summary>
        public bool IsLimp;
        public bool HadLimpOpportunity;

        public double IntegratedPotAfterAction;

        /// <summary>
        /// The default 0 counts as "no value". Any pot that IsAlmostZero does not treat as zero
        /// counts as present.
        /// </summary>
        public bool HasIntegratedPotAfterAction => !IntegratedPotAfterAction.IsAlmostZero();

        public ActionInHand()
        {
        }

        /// <summary>
        /// Only AmountEff receives the amount. Amount, ShortAbbr and every derived measure keep
        /// their defaults.
        /// </summary>
        public ActionInHand(ActionTypes type, double amountEff, Streets street, string nickname)
        {
            Type = type;
            AmountEff = amountEff;
            Street = street;
            Nickname = nickname;
        }

        /// <summary>
        /// Street is fixed to Preflop. For example, new ActionInHand(type) gives AmountEff 0, a
        /// Preflop street and a null Nickname.
        /// </summary>
        public ActionInHand(ActionTypes type, double amountEff = 0, string nickname = null) : this(type, amountEff,
            Streets.Preflop, nickname)
        {
        }

        [NotNull]
        public static ActionInHand FromParsedData(ActionParsedData data)
        {
            // Missing parsed values fall back to zero amount and ActionTypes.Undefined, so the
            // result is never left with a null Type or Amount.
            var aih = new ActionInHand
            {
                Nickname = data.Nickname,
                Amount = data.Amount ?? 0,
                Type = data.Type ?? ActionTypes.Undefined,
                Street = data.Street,
                ParsedData = data
            };

            return aih;
        }

        /// <summary>
        /// The stamp is built as nickname, street abbreviation, ShortAbbr and Amount, joined by
        /// single spaces, and compared with ordinal string equality. Interpolation formats Amount
        /// with the current culture, so under a comma-decimal culture 2.5 must appear as "2,5" in
        /// the stamp. A null ShortAbbr leaves two adjacent spaces.
        /// </summary>
        public bool Equals(string other)
        {
            return other == $"{Nickname} {Street.ToShortAbbr()} {ShortAbbr} {Amount}";
        }

        /// <summary>
        /// This uses Type.ToShortAbr() rather than ShortAbbr and formats Amount with the invariant
        /// culture. Its output can therefore differ from the stamp that Equals accepts.
        /// </summary>
        public override string ToString()
        {
            return Nickname + " " + Street.ToShortAbbr() + " " + Type.ToShortAbr() + " " +
                   Amount.ToString(CultureInfo.InvariantCulture);
        }
    }
}
