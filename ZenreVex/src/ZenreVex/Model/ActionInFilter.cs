/*
 * Describes one action condition inside a filter: which action type, whether the player or a
 * villain takes it, a dictionary of numeric parameters, allowed positions, stat ranges and an
 * optional player id. The object is serialized with protobuf-net, so the member tags must stay
 * stable for stored data. GetDescriptionInlines and GetDetailsInlines turn the condition into WPF
 * text runs for display. The fluent SetPar methods and the builder fill in parameters. Overlaps
 * decides whether two conditions can match a common row; it reads the OverlapHelper objects, which
 * PrepareToOverlapCheking must have built on both instances first.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Windows.Documents;

namespace ZenreVex.Model
{
    /// <summary>
    /// Positions are stored in two serialized fields: the legacy PositionsDeprecated (tag 4) and
    /// the nullable PositionsUpdated (tag 8). The Positions property merges them, and a null
    /// PositionsUpdated means that no newer value has been set.
    /// </summary>
    [ProtoContract]
    public class ActionInFilter
    {
        //prepared params for fast apply
        public ActionParametersHelper OverlapHelper { get; private set; }

        /// <summary>
        /// Compared first in Overlaps, so two conditions with different action types never overlap.
        /// </summary>
        [ProtoMember(1)]
        public ActionTypes Type;

        /// <summary>
        /// Maps each parameter to a number, and boolean parameters are stored as 1 or 0 by SetPar.
        /// A missing key means the parameter does not constrain the action, which is why IsDefault
        /// and Overlaps treat an empty dictionary as unrestricted.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<ActionParameters, double> Pars = new Dictionary<ActionParameters, double>();

        /// <summary>
        /// True for the player's own action and false for a villain's. IsVillainsAction is the same
        /// flag inverted.
        /// </summary>
        [ProtoMember(3)]
        public bool IsPlayersAction;

        /// <summary>
        /// Legacy position mask. The setter of Positions resets it to 0, so data written after any
        /// assignment is read back through PositionsUpdated instead.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public Positions PositionsDeprecated = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB | Positions.Straddle;
        /// <summary>
        /// The getter resolves in this order. A non-null PositionsUpdated wins. Otherwise a legacy
        /// value of 0, or of all ten positions without Straddle, reads as every position including
        /// Straddle, and any other legacy mask is returned as stored. Example: old data holding UTG
        /// through BB reads as all eleven positions. The setter stores "all eleven" as null, so
        /// IsDefault can detect it, and Positions = UTG|BTN stores exactly that mask.
        /// </summary>
        [ProtoIgnore]
        public Positions Positions
        {
            get { return PositionsUpdated is null ? PositionsDeprecated == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) || PositionsDeprecated == 0 ? Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB | Positions.Straddle : PositionsDeprecated : PositionsUpdated ?? Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB | Positions.Straddle; }
            set { PositionsDeprecated = 0; PositionsUpdated = value == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB | Positions.Straddle) ? (Positions?)null : value; }
        }

        /// <summary>
        /// Each stat range description is shown only if its FilterId is a valid Filter id. Any
        /// entry here makes Overlaps return false.
        /// </summary>
        [ProtoMember(5)]
        public List<FilterStatRange> StatRanges = new List<FilterStatRange>();

        /// <summary>
        /// Only affects display: it adds a footnote when stat ranges exist.
        /// </summary>
        [ProtoMember(6)]
        public bool IsStatRangesAppliedToLeftVillains;

        /// <summary>
        /// Tag 8 is declared before tag 7. protobuf-net matches fields by tag, not by declaration
        /// order.
        /// </summary>
        [ProtoMember(8)]
        public Positions? PositionsUpdated;

        /// <summary>
        /// 0 means any player. A nonzero id restricts Overlaps and adds a "Player Id" detail line.
        /// </summary>
        [ProtoMember(7)]
        public int PlayerId;

        /// <summary>
        /// Parameterless constructor used by protobuf-net and by the builder. The field
        /// initializers still give an empty Pars and StatRanges.
        /// </summary>
        public ActionInFilter()
        { }

        /// <summary>
        /// The default for isPlayersAction is true, so callers build player actions unless they
        /// pass false.
        /// </summary>
        public ActionInFilter(ActionTypes type, bool isPlayersAction = true, Dictionary<ActionParameters, double> pars = null)
        {
            Type = type;
            IsPlayersAction = isPlayersAction;

            // A null pars keeps the empty dictionary from the initializer. A non-null one is
            // stored by reference, so later SetPar calls change the caller's dictionary too.
            if (pars != null)
                Pars = pars;
        }

        /// <summary>
        /// Entry point for fluent construction through ActionInFilterBuilder.
        /// </summary>
        public static ActionInFilterBuilder Build()
        {
            return new ActionInFilterBuilder();
        }

        /// <summary>
        /// Setting true marks a villain action by clearing IsPlayersAction.
        /// </summary>
        public bool IsVillainsAction
        {
            get
            {
                return !IsPlayersAction;
            }
            set
            {
                IsPlayersAction = !value;
            }
        }

        public bool IsRaise
        {
            get
            {
                return Type == ActionTypes.Raise;
            }
        }

        /// <summary>
        /// True if any one of the three fish/reg keys is present, whatever its stored value.
        /// </summary>
        public bool ContainsFishRegPars
        {
            get { return Pars.ContainsKey(ActionParameters.IsFish) || Pars.ContainsKey(ActionParameters.IsReg) || Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft); }
        }

        /// <summary>
        /// Prefixes "Player " or "Villain " to the long abbreviation of the action type;
        /// GetDescriptionInlines shows it as the heading.
        /// </summary>
        public string GetTitle()
        {
            return $"{(IsPlayersAction ? "Player " : "Villain ")}{Type.ToLongAbbrWithS()}";
        }

        /// <summary>
        /// Default means no parameters, no stat ranges, all positions (PositionsUpdated null, as
        /// the setter stores them) and no player id. Type and IsPlayersAction are not part of the
        /// check.
        /// </summary>
        public bool IsDefault()
        {
            return Pars.Count == 0 && StatRanges.Count == 0 && PositionsUpdated == null && PlayerId == 0;
        }

        /// <summary>
        /// Yields the title run first, in the player or villain font. Then it yields every detail
        /// run with the configured indent prefixed, so details appear nested under the title.
        /// </summary>
        public IEnumerable<Inline> GetDescriptionInlines()
        {
            var description = ConfigFilterDescription.I;

            yield return new Run(GetTitle())
                .WithFontOptions(IsPlayersAction ? description.PlayersActionFont : description.VillainsActionFont);

            foreach (var inline in GetDetailsInlines())
            {
                // Changes the text of each run as it passes through, so the indent is added during
                // enumeration and not by GetDetailsInlines itself.
                inline.Text = description.Indent + inline.Text;
                yield return inline;
            }
        }

        /// <summary>
        /// Yields only what narrows the condition, in a fixed order: positions, player id,
        /// parameter descriptions, stat ranges, then the footnote. A default condition yields
        /// nothing.
        /// </summary>
        public IEnumerable<Run> GetDetailsInlines()
        {
            var description = ConfigFilterDescription.I;

            // Skips the position line when every position including Straddle is allowed, which is
            // how the Positions getter reports both unset and legacy full masks.
            if (Positions != (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB | Positions.Straddle))
            {
                yield return new Run(Properties.Poker.Position + ": " + Positions.ToStringRepresentation()).WithFontOptions(description.DetailsFont);
            }

            if (PlayerId != 0)
            {
                yield return new Run("Player Id = " + PlayerId).WithFontOptions(description.DetailsFont);
            }

            // Parameter text comes from the dictionary extension, with
            // AutoDescriptionHelper.GetDescription supplying each entry's wording.
            foreach (var inline in Pars.GetDescription(AutoDescriptionHelper.GetDescription))
            {
                yield return inline;
            }

            foreach (var result in StatRanges)
            {
                // Stat ranges whose FilterId is not a valid Filter id produce no line.
                if (!result.FilterId.IsValidEntityId<Filter>())
                    continue;

                yield return new Run(result.GetDescription()).WithFontOptions(description.DetailsFont);
            }

            // Uses the full StatRanges count, so the footnote still appears when every range was
            // skipped above for an invalid filter id.
            if (StatRanges.Count > 0 && IsStatRangesAppliedToLeftVillains)
                yield return new Run("*" + Properties.PopupHudEditor.StatRangesAppliedToLeftVillains).WithFontOptions(description.FootnoteFont);
        }

        /// <summary>
        /// Sets both bet size bounds in big blinds through two chained SetPar calls, one for each
        /// end of the range.
        /// </summary>
        public ActionInFilter SetBetSizing(double left, double right)
        {
            return SetPar(ActionParameters.AmountInBBLeft, left).SetPar(ActionParameters.AmountInBBRight, right);
        }

        /// <summary>
        /// Adds the key or overwrites its value, then returns this so calls can be chained.
        /// </summary>
        public ActionInFilter SetPar(ActionParameters par, double value)
        {
            Pars.AddOrSet(par, value);
            return this;
        }

        /// <summary>
        /// Flag form: true is stored as 1 and false as 0. Both mean the key is present, so
        /// ContainsFishRegPars and Overlaps count a false flag as a set parameter.
        /// </summary>
        public ActionInFilter SetPar(ActionParameters par, bool value = true)
        {
            Pars.AddOrSet(par, value ? 1 : 0);
            return this;
        }

        /// <summary>
        /// Taking the key out leaves the parameter unrestricted, unlike SetPar(par, false), which
        /// keeps it set to 0.
        /// </summary>
        public void RemovePar(ActionParameters par)
        {
            Pars.RemoveIfExists(par);
        }

        /// <summary>
        /// Builds OverlapHelper from the current Pars and returns this for chaining. OverlapHelper
        /// has no ProtoMember tag, so it is null after deserialization until this runs. Overlaps
        /// dereferences the helper of both instances once both have parameters.
        /// </summary>
        public ActionInFilter PrepareToOverlapCheking()
        {
            OverlapHelper = new ActionParametersHelper(Pars).Build();
            return this;
        }

        //check if two actions have any rows in common
        public bool Overlaps(ActionInFilter other)
        {
            // Cheap structural checks come first: type, side, position masks and player id must
            // all allow a common action before any parameter is examined.
            if (Type != other.Type)
                return false;

            if (IsPlayersAction != other.IsPlayersAction)
                return false;

            if (!Positions.Overlaps(other.Positions))
                return false;

            // Only this side's player id restricts the result. Example: this has id 0 and other
            // has id 42, so the check passes; with the two swapped it fails.
            if (PlayerId != 0 && PlayerId != other.PlayerId)
                return false;

            // Any stat range on this action makes the result false, whatever the other action
            // holds.
            if (StatRanges.Count > 0)
                return false;

            // No parameters on this side means every parameter combination of other is accepted.
            // Example: if a has no Pars and b has some, a.Overlaps(b) is true but b.Overlaps(a) is
            // false at the next check. The method is therefore not symmetric.
            if (Pars.Count == 0)
                return true;

            // From here on both sides have parameters, so both OverlapHelper instances must have
            // been prepared.
            if (other.Pars.Count == 0)
                return false;

            // Both sides must agree on whether fish/reg parameters are present at all before the
            // individual flags are compared.
            if (OverlapHelper.ContainsRegFishPars != other.OverlapHelper.ContainsRegFishPars)
                return false;

            // Each nullable flag set on this side must match other's value exactly. A null on
            // other counts as a mismatch. Example: this IsFish = true against other without IsFish
            // gives true != null, so the result is false. Flags left null on this side are
            // ignored.
            if (OverlapHelper.IsFirstNonFoldActionOnStreet is not null && OverlapHelper.IsFirstNonFoldActionOnStreet != other.OverlapHelper.IsFirstNonFoldActionOnStreet)
                return false;

            if (OverlapHelper.IsLastNonFoldActionOnStreet is not null && OverlapHelper.IsLastNonFoldActionOnStreet != other.OverlapHelper.IsLastNonFoldActionOnStreet)
                return false;

            if (OverlapHelper.IsInPositionToEveryone is not null && OverlapHelper.IsInPositionToEveryone != other.OverlapHelper.IsInPositionToEveryone)
                return false;

            if (OverlapHelper.IsFirstPlayersActionOnStreet is not null && OverlapHelper.IsFirstPlayersActionOnStreet != other.OverlapHelper.IsFirstPlayersActionOnStreet)
                return false;

            if (OverlapHelper.IsLastPlayersActionOnStreet is not null && OverlapHelper.IsLastPlayersActionOnStreet != other.OverlapHelper.IsLastPlayersActionOnStreet)
                return false;

            if (OverlapHelper.IsHeroByNickname is not null && OverlapHelper.IsHeroByNickname != other.OverlapHelper.IsHeroByNickname)
                return false;

            if (OverlapHelper.OnlyAllin is not null && OverlapHelper.OnlyAllin != other.OverlapHelper.OnlyAllin)
                return false;

            if (OverlapHelper.ExcludeAllin is not null && OverlapHelper.ExcludeAllin != other.OverlapHelper.ExcludeAllin)
                return false;

            if (OverlapHelper.IsReg is not null && OverlapHelper.IsReg != other.OverlapHelper.IsReg)
                return false;

            if (OverlapHelper.IsFish is not null && OverlapHelper.IsFish != other.OverlapHelper.IsFish)
                return false;

            if (OverlapHelper.IsFishOrAtLeast2RegsLeft is not null && OverlapHelper.IsFishOrAtLeast2RegsLeft != other.OverlapHelper.IsFishOrAtLeast2RegsLeft)
                return false;

            if (OverlapHelper.IsRaisePossible is not null && OverlapHelper.IsRaisePossible != other.OverlapHelper.IsRaisePossible)
                return false;

            if (OverlapHelper.IsHeroLeftInHand is not null && OverlapHelper.IsHeroLeftInHand != other.OverlapHelper.IsHeroLeftInHand)
                return false;

            if (OverlapHelper.IsNotHeroByNickname is not null && OverlapHelper.IsNotHeroByNickname != other.OverlapHelper.IsNotHeroByNickname)
                return false;

            if (OverlapHelper.IsCallAllinPossible is not null && OverlapHelper.IsCallAllinPossible != other.OverlapHelper.IsCallAllinPossible)
                return false;

            if (OverlapHelper.IsCallNotAllinPossible is not null && OverlapHelper.IsCallNotAllinPossible != other.OverlapHelper.IsCallNotAllinPossible)
                return false;

            if (OverlapHelper.IsRaiseNotAllinPossible is not null && OverlapHelper.IsRaiseNotAllinPossible != other.OverlapHelper.IsRaiseNotAllinPossible)
                return false;

            if (OverlapHelper.IsOutOfPositionToEveryone is not null && OverlapHelper.IsOutOfPositionToEveryone != other.OverlapHelper.IsOutOfPositionToEveryone)
                return false;

            if (OverlapHelper.IsFirstRaiseOnStreet is not null && OverlapHelper.IsFirstRaiseOnStreet != other.OverlapHelper.IsFirstRaiseOnStreet)
                return false;

            if (OverlapHelper.IsInPositionPostflopToAllVpiped is not null && OverlapHelper.IsInPositionPostflopToAllVpiped != other.OverlapHelper.IsInPositionPostflopToAllVpiped)
                return false;

            if (OverlapHelper.IsOutOfPositionPostflopToAllVpiped is not null && OverlapHelper.IsOutOfPositionPostflopToAllVpiped != other.OverlapHelper.IsOutOfPositionPostflopToAllVpiped)
                return false;

            if (OverlapHelper.IsFirstRaiseOnStreetPossible is not null && OverlapHelper.IsFirstRaiseOnStreetPossible != other.OverlapHelper.IsFirstRaiseOnStreetPossible)
                return false;

            if (OverlapHelper.PostedStraddle is not null && OverlapHelper.PostedStraddle != other.OverlapHelper.PostedStraddle)
                return false;

            if (OverlapHelper.NotPostedStraddle is not null && OverlapHelper.NotPostedStraddle != other.OverlapHelper.NotPostedStraddle)
                return false;

            if (OverlapHelper.IsLimp is not null && OverlapHelper.IsLimp != other.OverlapHelper.IsLimp)
                return false;

            if (OverlapHelper.IsNotLimp is not null && OverlapHelper.IsNotLimp != other.OverlapHelper.IsNotLimp)
                return false;

            if (OverlapHelper.HadLimpOpp is not null && OverlapHelper.HadLimpOpp != other.OverlapHelper.HadLimpOpp)
                return false;

            // Each range set on this side needs a range on other that overlaps it within a 0.00001
            // tolerance. Without the tolerance, bounds computed from doubles could miss by
            // rounding. A missing range on other means no overlap.
            if (OverlapHelper.AmountInBBRange is not null && (other.OverlapHelper.AmountInBBRange is null || !OverlapHelper.AmountInBBRange.Overlaps(other.OverlapHelper.AmountInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.AmountToPotRange is not null && (other.OverlapHelper.AmountToPotRange is null || !OverlapHelper.AmountToPotRange.Overlaps(other.OverlapHelper.AmountToPotRange, 0.00001)))
                return false;

            if (OverlapHelper.AmountToInitialPotRange is not null && (other.OverlapHelper.AmountToInitialPotRange is null || !OverlapHelper.AmountToInitialPotRange.Overlaps(other.OverlapHelper.AmountToInitialPotRange, 0.00001)))
                return false;

            if (OverlapHelper.AmountInMRange is not null && (other.OverlapHelper.AmountInMRange is null || !OverlapHelper.AmountInMRange.Overlaps(other.OverlapHelper.AmountInMRange, 0.00001)))
                return false;

            if (OverlapHelper.AmountToPrevActionRange is not null && (other.OverlapHelper.AmountToPrevActionRange is null || !OverlapHelper.AmountToPrevActionRange.Overlaps(other.OverlapHelper.AmountToPrevActionRange, 0.00001)))
                return false;

            if (OverlapHelper.PotBeforeActionRange is not null && (other.OverlapHelper.PotBeforeActionRange is null || !OverlapHelper.PotBeforeActionRange.Overlaps(other.OverlapHelper.PotBeforeActionRange, 0.00001)))
                return false;

            if (OverlapHelper.StacksizeToInitPotRange is not null && (other.OverlapHelper.StacksizeToInitPotRange is null || !OverlapHelper.StacksizeToInitPotRange.Overlaps(other.OverlapHelper.StacksizeToInitPotRange, 0.00001)))
                return false;

            if (OverlapHelper.StacksizeInBBRange is not null && (other.OverlapHelper.StacksizeInBBRange is null || !OverlapHelper.StacksizeInBBRange.Overlaps(other.OverlapHelper.StacksizeInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.StacksizeInMRange is not null && (other.OverlapHelper.StacksizeInMRange is null || !OverlapHelper.StacksizeInMRange.Overlaps(other.OverlapHelper.StacksizeInMRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeInBBRange is not null && (other.OverlapHelper.EffStacksizeInBBRange is null || !OverlapHelper.EffStacksizeInBBRange.Overlaps(other.OverlapHelper.EffStacksizeInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeInMRange is not null && (other.OverlapHelper.EffStacksizeInMRange is null || !OverlapHelper.EffStacksizeInMRange.Overlaps(other.OverlapHelper.EffStacksizeInMRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeToInitPotRange is not null && (other.OverlapHelper.EffStacksizeToInitPotRange is null || !OverlapHelper.EffStacksizeToInitPotRange.Overlaps(other.OverlapHelper.EffStacksizeToInitPotRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeToPrevActionRange is not null && (other.OverlapHelper.EffStacksizeToPrevActionRange is null || !OverlapHelper.EffStacksizeToPrevActionRange.Overlaps(other.OverlapHelper.EffStacksizeToPrevActionRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeToPotRange is not null && (other.OverlapHelper.EffStacksizeToPotRange is null || !OverlapHelper.EffStacksizeToPotRange.Overlaps(other.OverlapHelper.EffStacksizeToPotRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeAmongVpipedInBBRange is not null && (other.OverlapHelper.EffStacksizeAmongVpipedInBBRange is null || !OverlapHelper.EffStacksizeAmongVpipedInBBRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.EffStacksizeAmongVpipedInMRange is not null && (other.OverlapHelper.EffStacksizeAmongVpipedInMRange is null || !OverlapHelper.EffStacksizeAmongVpipedInMRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInMRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleCallRangeInBBRange is not null && (other.OverlapHelper.PossibleCallRangeInBBRange is null || !OverlapHelper.PossibleCallRangeInBBRange.Overlaps(other.OverlapHelper.PossibleCallRangeInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleRaiseRangeInBBRange is not null && (other.OverlapHelper.PossibleRaiseRangeInBBRange is null || !OverlapHelper.PossibleRaiseRangeInBBRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleBetAmountInBBRange is not null && (other.OverlapHelper.PossibleBetAmountInBBRange is null || !OverlapHelper.PossibleBetAmountInBBRange.Overlaps(other.OverlapHelper.PossibleBetAmountInBBRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleCallRangeInMRange is not null && (other.OverlapHelper.PossibleCallRangeInMRange is null || !OverlapHelper.PossibleCallRangeInMRange.Overlaps(other.OverlapHelper.PossibleCallRangeInMRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleRaiseRangeInMRange is not null && (other.OverlapHelper.PossibleRaiseRangeInMRange is null || !OverlapHelper.PossibleRaiseRangeInMRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInMRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleBetAmountInMRange is not null && (other.OverlapHelper.PossibleBetAmountInMRange is null || !OverlapHelper.PossibleBetAmountInMRange.Overlaps(other.OverlapHelper.PossibleBetAmountInMRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleCallRangeToPotRange is not null && (other.OverlapHelper.PossibleCallRangeToPotRange is null || !OverlapHelper.PossibleCallRangeToPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPotRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleRaiseRangeToPotRange is not null && (other.OverlapHelper.PossibleRaiseRangeToPotRange is null || !OverlapHelper.PossibleRaiseRangeToPotRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPotRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleBetAmountToPotRange is not null && (other.OverlapHelper.PossibleBetAmountToPotRange is null || !OverlapHelper.PossibleBetAmountToPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPotRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleCallRangeToInitialPotRange is not null && (other.OverlapHelper.PossibleCallRangeToInitialPotRange is null || !OverlapHelper.PossibleCallRangeToInitialPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToInitialPotRange, 0.00001)))
                return false;

            if (OverlapHelper.RangePossibleRaiseRangeToInitialPot is not null && (other.OverlapHelper.RangePossibleRaiseRangeToInitialPot is null || !OverlapHelper.RangePossibleRaiseRangeToInitialPot.Overlaps(other.OverlapHelper.RangePossibleRaiseRangeToInitialPot, 0.00001)))
                return false;

            if (OverlapHelper.PossibleBetAmountToInitialPotRange is not null && (other.OverlapHelper.PossibleBetAmountToInitialPotRange is null || !OverlapHelper.PossibleBetAmountToInitialPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToInitialPotRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleCallRangeToPrevActionRange is not null && (other.OverlapHelper.PossibleCallRangeToPrevActionRange is null || !OverlapHelper.PossibleCallRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPrevActionRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleRaiseRangeToPrevActionRange is not null && (other.OverlapHelper.PossibleRaiseRangeToPrevActionRange is null || !OverlapHelper.PossibleRaiseRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPrevActionRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleBetAmountToPrevActionRange is not null && (other.OverlapHelper.PossibleBetAmountToPrevActionRange is null || !OverlapHelper.PossibleBetAmountToPrevActionRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPrevActionRange, 0.00001)))
                return false;

            if (OverlapHelper.BetSizeToEffStackRange is not null && (other.OverlapHelper.BetSizeToEffStackRange is null || !OverlapHelper.BetSizeToEffStackRange.Overlaps(other.OverlapHelper.BetSizeToEffStackRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleCallRangeToEffStacksizeRange is not null && (other.OverlapHelper.PossibleCallRangeToEffStacksizeRange is null || !OverlapHelper.PossibleCallRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleCallRangeToEffStacksizeRange, 0.00001)))
                return false;

            if (OverlapHelper.PossibleRaiseRangeToEffStacksizeRange is not null && (other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange is null || !OverlapHelper.PossibleRaiseRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange, 0.00001)))
                return false;

            if (OverlapHelper.PlayersLeftInHandRange is not null && (other.OverlapHelper.PlayersLeftInHandRange is null || !OverlapHelper.PlayersLeftInHandRange.Overlaps(other.OverlapHelper.PlayersLeftInHandRange, 0.00001)))
                return false;

            // Every constraint set on this side is compatible with other, so the two actions can
            // match a common row.
            return true;
        }

        /// <summary>
        /// Debug form such as "Player Raise (3)", with the number being the parameter count. With
        /// no parameters the interpolated null becomes empty text, which leaves a trailing space.
        /// </summary>
        public override string ToString()
        {
            return $"{(IsPlayersAction ? "Player" : "Villain")} {Type} {(Pars.Count > 0 ? $"({Pars.Count})" : null)}";
        }
    }
}
