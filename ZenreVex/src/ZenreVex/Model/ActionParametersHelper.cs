/*
 * Turns a dictionary of action filter parameters into typed fields: nullable booleans for flags
 * and Range objects for numeric bounds stored as separate left and right keys. The constructor
 * only keeps the dictionary; every field stays at its default (null, or false for
 * ContainsRegFishPars) until Build reads the dictionary through the base-class helpers. Build must
 * therefore run before the fields are used, and again if the dictionary changes. A null field
 * means its parameter was not set.
 */
using System.Collections.Generic;
using ZenreVex.Common;
namespace ZenreVex.Model
{
    public class ActionParametersHelper : EnumParametersHelper<ActionParameters>
    {
        /// <summary>
        /// Each flag is null when its key is absent, true when the stored value is approximately
        /// 1.0 and false otherwise, so 0.0 and 2.0 both give false.
        /// </summary>
        public bool? IsFirstNonFoldActionOnStreet;
        public bool? IsLastNonFoldActionOnStreet;
        public bool? IsInPositionToEveryone;
        public bool? IsFirstPlayersActionOnStreet;
        public bool? IsLastPlayersActionOnStreet;
        public bool? IsHeroByNickname;
        public bool? OnlyAllin;
        public bool? ExcludeAllin;
        public bool? IsReg;
        public bool? IsFish;
        public bool? IsFishOrAtLeast2RegsLeft;
        public bool? IsRaisePossible;
        public bool? IsHeroLeftInHand;
        public bool? IsNotHeroByNickname;
        public bool? IsCallAllinPossible;
        public bool? IsCallNotAllinPossible;
        public bool? IsRaiseNotAllinPossible;
        public bool? IsOutOfPositionToEveryone;
        public bool? IsFirstRaiseOnStreet;
        public bool? IsInPositionPostflopToAllVpiped;
        public bool? IsOutOfPositionPostflopToAllVpiped;
        public bool? IsFirstRaiseOnStreetPossible;
        /// <summary>
        /// True when any of IsReg, IsFish or IsFishOrAtLeast2RegsLeft is present in the dictionary,
        /// whatever its value; an entry of 0.0 still counts.
        /// </summary>
        public bool ContainsRegFishPars;
        public bool? PostedStraddle;
        public bool? NotPostedStraddle;
        public bool? IsLimp;
        public bool? IsNotLimp;
        public bool? HadLimpOpp;

        /// <summary>
        /// Each range is null when neither its left nor its right key exists; a missing left bound
        /// becomes 0 and a missing right bound becomes positive infinity.
        /// </summary>
        public Range AmountInBBRange;
        public Range AmountToPotRange;
        public Range AmountToInitialPotRange;
        public Range AmountInMRange;
        public Range AmountToPrevActionRange;

        public Range PotBeforeActionRange;

        public Range StacksizeToInitPotRange;

        public Range StacksizeInBBRange;
        public Range StacksizeInMRange;

        /// <summary>
        /// Effective-stack ranges follow the same GetRange rules; for example EffStacksizeInBBLeft
        /// = 5 and EffStacksizeInBBRight = 20 give Range(5, 20).
        /// </summary>
        public Range EffStacksizeInBBRange;
        public Range EffStacksizeInMRange;
        public Range EffStacksizeToInitPotRange;
        public Range EffStacksizeToPrevActionRange;
        public Range EffStacksizeToPotRange;
        public Range EffStacksizeAmongVpipedInBBRange;
        public Range EffStacksizeAmongVpipedInMRange;

        /// <summary>
        /// The PossibleBetAmount ranges in this group are never null after Build: they take only a
        /// left key, defaulting to 0, and always run to positive infinity.
        /// </summary>
        public Range PossibleCallRangeInBBRange;
        public Range PossibleRaiseRangeInBBRange;
        public Range PossibleBetAmountInBBRange;
        public Range PossibleCallRangeInMRange;
        public Range PossibleRaiseRangeInMRange;
        public Range PossibleBetAmountInMRange;
        public Range PossibleCallRangeToPotRange;
        public Range PossibleRaiseRangeToPotRange;
        public Range PossibleBetAmountToPotRange;
        public Range PossibleCallRangeToInitialPotRange;
        public Range RangePossibleRaiseRangeToInitialPot;
        public Range PossibleBetAmountToInitialPotRange;
        public Range PossibleCallRangeToPrevActionRange;
        public Range PossibleRaiseRangeToPrevActionRange;
        public Range PossibleBetAmountToPrevActionRange;
        public Range BetSizeToEffStackRange;
        public Range PossibleCallRangeToEffStacksizeRange;
        public Range PossibleRaiseRangeToEffStacksizeRange;
        public Range PlayersLeftInHandRange;
        /// <summary>
        /// Keeps the given dictionary itself; no copy is made here, so later edits to it are seen
        /// by the next Build.
        /// </summary>
        public ActionParametersHelper(Dictionary<ActionParameters, double> pars)
            : base(pars)
        {
        }

        /// <summary>
        /// Fills every field from the dictionary in one pass and returns this helper, so a caller
        /// can write new ActionParametersHelper(pars).Build().
        /// </summary>
        public ActionParametersHelper Build()
        {
            // For example, if IsFirstNonFoldActionOnStreet maps to 1.0 the field becomes true;
            // with the key removed it becomes null.
            IsFirstNonFoldActionOnStreet = GetBool(ActionParameters.IsFirstNonFoldActionOnStreet);
            IsLastNonFoldActionOnStreet = GetBool(ActionParameters.IsLastNonFoldActionOnStreet);
            IsInPositionToEveryone = GetBool(ActionParameters.IsInPositionToEveryone);
            IsFirstPlayersActionOnStreet = GetBool(ActionParameters.IsFirstPlayersActionOnStreet);
            IsLastPlayersActionOnStreet = GetBool(ActionParameters.IsLastPlayersActionOnStreet);
            IsHeroByNickname = GetBool(ActionParameters.IsHeroByNickname);
            OnlyAllin = GetBool(ActionParameters.OnlyAllin);
            ExcludeAllin = GetBool(ActionParameters.ExcludeAllin);
            // These three flags are also summarized by ContainsRegFishPars below.
            IsReg = GetBool(ActionParameters.IsReg);
            IsFish = GetBool(ActionParameters.IsFish);
            IsFishOrAtLeast2RegsLeft = GetBool(ActionParameters.IsFishOrAtLeast2RegsLeft);
            IsRaisePossible = GetBool(ActionParameters.IsRaisePossible);
            IsHeroLeftInHand = GetBool(ActionParameters.IsHeroLeftInHand);
            IsNotHeroByNickname = GetBool(ActionParameters.IsNotHeroByNickname);
            IsCallAllinPossible = GetBool(ActionParameters.IsCallAllinPossible);
            IsCallNotAllinPossible = GetBool(ActionParameters.IsCallNotAllinPossible);
            IsRaiseNotAllinPossible = GetBool(ActionParameters.IsRaiseNotAllinPossible);
            // Opposite flags such as IsInPositionToEveryone and IsOutOfPositionToEveryone are read
            // from separate keys, so both can be true, both false or both null; nothing here makes
            // them agree.
            IsOutOfPositionToEveryone = GetBool(ActionParameters.IsOutOfPositionToEveryone);
            IsFirstRaiseOnStreet = GetBool(ActionParameters.IsFirstRaiseOnStreet);
            IsInPositionPostflopToAllVpiped = GetBool(ActionParameters.IsInPositionPostflopToAllVpiped);
            IsOutOfPositionPostflopToAllVpiped = GetBool(ActionParameters.IsOutOfPositionPostflopToAllVpiped);
            IsFirstRaiseOnStreetPossible = GetBool(ActionParameters.IsFirstRaiseOnStreetPossible);
            // PostedStraddle and NotPostedStraddle, and IsLimp and IsNotLimp below, are likewise
            // independent keys.
            PostedStraddle = GetBool(ActionParameters.PostedStraddle);
            NotPostedStraddle = GetBool(ActionParameters.NotPostedStraddle);
            IsLimp = GetBool(ActionParameters.IsLimp);
            IsNotLimp = GetBool(ActionParameters.IsNotLimp);
            HadLimpOpp = GetBool(ActionParameters.HadLimpOpp);

            // bool properties check
            ContainsRegFishPars = Pars.ContainsKey(ActionParameters.IsReg) || Pars.ContainsKey(ActionParameters.IsFish) || Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);

            // Example: AmountInBBLeft = 2.5 with no right key gives Range(2.5, +inf);
            // AmountInBBRight = 10 alone gives Range(0, 10); both absent leaves the field null.
            AmountInBBRange = GetRange(ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
            AmountToPotRange = GetRange(ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
            AmountToInitialPotRange = GetRange(ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
            AmountInMRange = GetRange(ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
            AmountToPrevActionRange = GetRange(ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);
            PotBeforeActionRange = GetRange(ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);
            StacksizeToInitPotRange = GetRange(ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);
            StacksizeInBBRange = GetRange(ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
            StacksizeInMRange = GetRange(ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);
            EffStacksizeInBBRange = GetRange(ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
            EffStacksizeInMRange = GetRange(ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);
            EffStacksizeToInitPotRange = GetRange(ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);
            EffStacksizeToPrevActionRange = GetRange(ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);
            EffStacksizeToPotRange = GetRange(ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
            EffStacksizeAmongVpipedInBBRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
            EffStacksizeAmongVpipedInMRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);
            PossibleCallRangeInBBRange = GetRange(ActionParameters.PossibleCallRangeInBBLeft, ActionParameters.PossibleCallRangeInBBRight);
            PossibleRaiseRangeInBBRange = GetRange(ActionParameters.PossibleRaiseRangeInBBLeft, ActionParameters.PossibleRaiseRangeInBBRight);
            // Unlike GetRange, this always builds a range: with PossibleBetAmountInBBLeft = 3 it
            // is Range(3, +inf), with the key absent Range(0, +inf); no right key is read.
            PossibleBetAmountInBBRange = new Range(GetDouble(ActionParameters.PossibleBetAmountInBBLeft) ?? 0, double.PositiveInfinity);
            PossibleCallRangeInMRange = GetRange(ActionParameters.PossibleCallRangeInMLeft, ActionParameters.PossibleCallRangeInMRight);
            PossibleRaiseRangeInMRange = GetRange(ActionParameters.PossibleRaiseRangeInMLeft, ActionParameters.PossibleRaiseRangeInMRight);
            // Same pattern in M units: only the left key is read and the upper bound is fixed at
            // infinity.
            PossibleBetAmountInMRange = new Range(GetDouble(ActionParameters.PossibleBetAmountInMLeft) ?? 0, double.PositiveInfinity);
            PossibleCallRangeToPotRange = GetRange(ActionParameters.PossibleCallRangeToPotLeft, ActionParameters.PossibleCallRangeToPotRight);
            PossibleRaiseRangeToPotRange = GetRange(ActionParameters.PossibleRaiseRangeToPotLeft, ActionParameters.PossibleRaiseRangeToPotRight);
            // Bet amount relative to the pot, again open-ended above and 0 below when the key is
            // missing.
            PossibleBetAmountToPotRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToPotLeft) ?? 0, double.PositiveInfinity);
            PossibleCallRangeToInitialPotRange = GetRange(ActionParameters.PossibleCallRangeToInitialPotLeft, ActionParameters.PossibleCallRangeToInitialPotRight);
            RangePossibleRaiseRangeToInitialPot = GetRange(ActionParameters.PossibleRaiseRangeToInitialPotLeft, ActionParameters.PossibleRaiseRangeToInitialPotRight);
            // Built like the other PossibleBetAmount ranges; the line before it,
            // RangePossibleRaiseRangeToInitialPot, uses the two-key GetRange.
            PossibleBetAmountToInitialPotRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToInitialPotLeft) ?? 0, double.PositiveInfinity);
            PossibleCallRangeToPrevActionRange = GetRange(ActionParameters.PossibleCallRangeToPrevActionLeft, ActionParameters.PossibleCallRangeToPrevActionRight);
            PossibleRaiseRangeToPrevActionRange = GetRange(ActionParameters.PossibleRaiseRangeToPrevActionLeft, ActionParameters.PossibleRaiseRangeToPrevActionRight);
            // The last open-ended bet range; only its left key is read here.
            PossibleBetAmountToPrevActionRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToPrevActionLeft) ?? 0, double.PositiveInfinity);
            // Back to two-key ranges: null unless BetSizeToEffStackLeft or BetSizeToEffStackRight
            // is present.
            BetSizeToEffStackRange = GetRange(ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight);
            PossibleCallRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleCallRangeToEffStacksizeLeft, ActionParameters.PossibleCallRangeToEffStacksizeRight);
            PossibleRaiseRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleRaiseRangeToEffStacksizeLeft, ActionParameters.PossibleRaiseRangeToEffStacksizeRight);
            // Player counts are stored as doubles too, so PlayersLeftInHandLeft = 2 alone yields
            // Range(2, +inf).
            PlayersLeftInHandRange = GetRange(ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight);
            return this;
        }
    }
}
