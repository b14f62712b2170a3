/*
 * Holds the conditions that decide when a popup HUD entry is shown for a player, and serializes
 * them with protobuf-net. The conditions are stack and blind ranges, position masks, player-type
 * and preflop-action flags, street switches, filter id lists, rooms, poker game and a hotkey.
 * Reflection over the Initial and Dynamic attributes turns each field that differs from the shared
 * Default instance into a text line, and the lines are grouped into an "initial" section and a
 * "dynamic" section. ReplaceOptions merges another instance into this one and clears flags that
 * contradict what was merged. The boolean queries classify an instance by inspecting its fields
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model.Interfaces;
using ZenreVex.Poker;
using KellermanSoftware.CompareNetObjects;
using ReflectionExtensions = Common.ReflectionExtensions;
using PokerGames = dalbeRel.PokerGames;
using Streets = dalbeRel.Streets;
using ProtoBuf;

using ZenreVex.Properties;

namespace ZenreVex.Model
{
    using PopupHudEditor = ZenreVex.Properties.PopupHudEditor;

    /// <summary>
    /// ProtoMember tag numbers are the persisted identity of each field and are not in declaration
    /// order, so a tag must never be renumbered or reused. IsRequired = true makes protobuf-net
    /// write a value even when it equals the type's zero default. This matters for fields whose
    /// initializer is not that default: without it, a stored false or 0 would not be written and
    /// the initializer would come back on load.
    /// </summary>
    [ProtoContract]
    public class DisplayOptions : IHasDisplayFilters, IHasFiltersToImport
    {
        /// <summary>
        /// The default is 2 to 10, not Range.ZeroToInf, so IsDefault compares this field against
        /// Default instead of testing IsZeroToInf.
        /// </summary>
        [ProtoMember(1, IsRequired = false), Initial] public Range InitialPlayersRange = new Range(2, 10);
        [ProtoMember(2, IsRequired = false), Initial] public Range BBRange = Range.ZeroToInf;
        [ProtoMember(3, IsRequired = false), Initial] public Range InitialStacksizeInMRange = Range.ZeroToInf;
        [ProtoMember(4, IsRequired = false), Initial] public Range EffInitialStacksizeInMRange = Range.ZeroToInf;
        [ProtoMember(5, IsRequired = false), Initial] public Range InitialStacksizeInBBRange = Range.ZeroToInf;
        [ProtoMember(6, IsRequired = false), Initial] public Range EffInitialStacksizeInBBRange = Range.ZeroToInf;
        [ProtoMember(7, IsRequired = false), Initial] public Range HandsRange = Range.ZeroToInf;
        /// <summary>
        /// Flag mask that starts with every position set. A value of 0 is shown as "NONE" by
        /// PositionDescription, and HasPokerStarsRestrictedOptions treats any mask short of all
        /// positions as a restriction.
        /// </summary>
        [ProtoMember(10, IsRequired = true), Initial] public Positions Position = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
        [ProtoMember(11, IsRequired = true), Initial] public Positions HerosPosition = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
        [ProtoMember(12, IsRequired = false), Initial] public bool IsInPositionToHero;
        [ProtoMember(13, IsRequired = false), Initial] public bool IsOutOfPositionToHero;
        [ProtoMember(14, IsRequired = false), Initial] public bool IsReg;
        [ProtoMember(15, IsRequired = false), Initial] public bool IsFish;
        [ProtoMember(23, IsRequired = false), Initial] public bool IsInPositionToHeroPreflop;
        [ProtoMember(24, IsRequired = false), Initial] public bool IsOutOfPositionToHeroPreflop;
        /// <summary>
        /// The four street switches are kept out of the per-field description lists by
        /// DescriptionIgnore. They are rendered together by GetStreetsOptionsDecstiption in the
        /// dynamic section instead.
        /// </summary>
        [ProtoMember(17, IsRequired = true), Initial, DescriptionIgnore, Dynamic] public bool ShowOnPreflop = true;
        [ProtoMember(18, IsRequired = true), Initial, DescriptionIgnore, Dynamic] public bool ShowOnFlop = true;
        [ProtoMember(19, IsRequired = true), Initial, DescriptionIgnore, Dynamic] public bool ShowOnTurn = true;
        [ProtoMember(20, IsRequired = true), Initial, DescriptionIgnore, Dynamic] public bool ShowOnRiver = true;
        [ProtoMember(21, IsRequired = false), Initial] public Range HerosInitialStacksizeInBBRange = Range.ZeroToInf;
        [ProtoMember(22, IsRequired = false), Initial] public Range HerosInitialStacksizeInMRange = Range.ZeroToInf;
        /// <summary>
        /// Filter ids the player must hit. IsIncludingFiltersOR chooses whether at least one or all
        /// of them are required. An empty list imposes no condition.
        /// </summary>
        [ProtoMember(16, IsRequired = false), Dynamic] public List<int> FiltersToHit = new List<int>();
        /// <summary>
        /// Unlike most ranges this one defaults to 2 to 10, so HasDynamicOptions and
        /// CanMissOnStartButHitOnAction test it with IsFrom2To10.
        /// </summary>
        [ProtoMember(26, IsRequired = false), Dynamic] public Range PlayersLeftRange = new Range(2, 10);
        [ProtoMember(27, IsRequired = false), Initial] public bool IsZoom;
        [ProtoMember(28, IsRequired = false), Initial] public bool IsPacific;
        [ProtoMember(29, IsRequired = false), Initial] public Range Ante = Range.ZeroToInf;
        [ProtoMember(30, IsRequired = false), Initial] public Range EffInitialStackVsHeroInBB = Range.ZeroToInf;
        [ProtoMember(31, IsRequired = false), Initial] public Range EffInitialStackVsHeroInM = Range.ZeroToInf;
        [ProtoMember(32, IsRequired = false), Initial] public Range Chipsum = Range.ZeroToInf;
        [ProtoMember(33, IsRequired = false), Initial] public bool IsNotPacific;
        [ProtoMember(34, IsRequired = false), Dynamic] public bool HideWhenPlayerFolded;
        /// <summary>
        /// The two combinator defaults differ: including filters default to "all" (false) and
        /// excluding filters to "at least one" (true). EqualsByReflection ignores both fields, and
        /// IsDefault does not check them.
        /// </summary>
        [ProtoMember(35, IsRequired = false), DescriptionIgnore] public bool IsIncludingFiltersOR = false;
        [ProtoMember(36, IsRequired = true), DescriptionIgnore] public bool IsExcludingFiltersOR = true;
        [ProtoMember(38, IsRequired = false), Dynamic] public bool IsPlayerDidOpenRaise;
        [ProtoMember(39, IsRequired = false), Dynamic] public bool IsPlayerDid3bet;
        [ProtoMember(40, IsRequired = false), Dynamic] public bool IsPlayerDidCall3bet;
        [ProtoMember(41, IsRequired = false), Dynamic] public bool IsPlayerDidCallOpenRaise;
        [ProtoMember(42, IsRequired = false), Dynamic] public bool IsHuOnFlop;
        [ProtoMember(43, IsRequired = false), Initial] public bool IsIgnored;
        [ProtoMember(44, IsRequired = false), Dynamic] public Range EffStackOnFirstActionRange = Range.ZeroToInf;
        [ProtoMember(45, IsRequired = false), Dynamic] public Range EffStackOnFirstActionAmongVpipedRange = Range.ZeroToInf;
        [ProtoMember(47, IsRequired = true), DescriptionIgnore] public bool IsEffStackOnFirstActionInBB = true;
        [ProtoMember(48, IsRequired = true), DescriptionIgnore] public bool IsEffStackOnFirstActionAmongVpipedInBB = true;
        [ProtoMember(49, IsRequired = false), Initial] public Range Opportunities = Range.ZeroToInf;
        /// <summary>
        /// Zero means no opportunity filter. HasPokerStarsRestrictedOptions and GetFiltersToImport
        /// both test against 0.
        /// </summary>
        [ProtoMember(50, IsRequired = false), DescriptionIgnore, Initial] public int OpportuniesFilterId;
        [ProtoMember(52, IsRequired = false), Initial] public Range EffInitialStackAmongNextPlayersInBB = Range.ZeroToInf;
        [ProtoMember(53, IsRequired = false), Initial] public Range EffInitialStackAmongNextPlayersInM = Range.ZeroToInf;
        [ProtoMember(54, IsRequired = false), DescriptionIgnore, Initial] public bool IsOpportunityFilterIdSetManually;
        [ProtoMember(25, IsRequired = false), Dynamic] public List<int> ExcludingFilters = new List<int>();
        /// <summary>
        /// Both room lists default to null. IsDefault requires null, so an empty list that has been
        /// assigned no longer counts as default.
        /// </summary>
        [ProtoMember(55, IsRequired = false)] public List<Rooms> IncludingRooms;
        [ProtoMember(56, IsRequired = false)] public List<Rooms> ExcludingRooms;
        [ProtoMember(57, IsRequired = false), Initial] public bool PlayerPostedStraddle;
        [ProtoMember(58, IsRequired = false), Initial] public bool HeroPostedStraddle;
        [ProtoMember(59, IsRequired = false), Initial] public bool HandHasStraddle;
        [ProtoMember(60, IsRequired = false), Initial] public bool PlayerNotPostedStraddle;
        [ProtoMember(61, IsRequired = false), Initial] public bool HeroNotPostedStraddle;
        [ProtoMember(62, IsRequired = false), Initial] public bool HandHasNotStraddle;
        [ProtoMember(63, IsRequired = false), Initial] public PokerGames? PokerGame;
        /// <summary>
        /// A null combo and an empty combo both mean no hotkey; see HasNonEmptyHotKey.
        /// </summary>
        [ProtoMember(64, IsRequired = false)] public HotKeyCombo HotKeyCombo;
        [ProtoMember(65, IsRequired = false)] public bool RollbackOnHotKeyReleased;
        [ProtoMember(66, IsRequired = false)] public bool HideOnHotKeyPressed;

        /// <summary>
        /// Properties named after a field plus "Description" are found by GetCustomDescriptions.
        /// GetFieldDescription uses them in place of the generated text for that field.
        /// </summary>
        public string PositionDescription => $"{PopupHudEditor.PlayerPosition}: {(Position == 0 ? "NONE" : Position.ToStringRepresentation())}";
        public string HerosPositionDescription => $"{PopupHudEditor.HerosPosition}: {(HerosPosition == 0 ? "NONE" : HerosPosition.ToStringRepresentation())}";
        public string IsIgnoredDescription => PopupHudEditor.DoNotShow;
        /// <summary>
        /// Worked cases: if the id is not a valid Filter id, only the label is returned. If it is
        /// valid and set manually, the label is followed by a space and the filter name. If it is
        /// valid but not set manually, only a trailing space is appended.
        /// </summary>
        public string OpportunitiesDescription => Opportunities.GetDescription(Properties.Poker.Opportunities + (OpportuniesFilterId.IsValidEntityId<Filter>() ? " " + (IsOpportunityFilterIdSetManually ? OpportuniesFilterId.GetFilter().Name : null) : null));

        public string FiltersToHitDescription
        {
            get
            {
                // A header line that names the AND/OR mode, followed by one indented filter name
                // per line. The ids pass through GetFilters and NotNull before their names are
                // joined with "\n".
                return $"\n{PopupHudEditor.ShowWhenPlayerHits} {(IsIncludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All)} {PopupHudEditor.OfTheFollowingFilters}\n" + FiltersToHit.GetFilters().NotNull().AggregateToStr(_ => ConfigFilterDescription.I.Indent + _.Name, "\n");
            }
        }

        public string ExcludingFiltersDescription
        {
            get
            {
                // Same layout as FiltersToHitDescription, driven by ExcludingFilters and
                // IsExcludingFiltersOR.
                return $"\n{PopupHudEditor.DontShowWhenPlayerHits} {(IsExcludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All)} {PopupHudEditor.OfTheFollowingFilters}\n" + ExcludingFilters.GetFilters().NotNull().AggregateToStr(_ => ConfigFilterDescription.I.Indent + _.Name, "\n");
            }
        }

        public string PokerGameDescription => PokerGame?.GetDescription();

        public string RoomsDescription
        {
            get
            {
                // Including rooms take precedence over excluding rooms. A list is shown only when
                // it is non-empty and does not hold every room. At most three names are listed:
                // five rooms give three names followed by "...".
                if (IncludingRooms?.Count > 0 && IncludingRooms.Count != RoomsHelper.RoomsCount)
                {
                    return $"{Properties.Poker.Rooms}: {IncludingRooms.Take(3).AggregateToStr(_ => RoomAttributeExtensions.GetName(_), ", ")}{(IncludingRooms.Count > 3 ? "..." : null)}";
                }

                if (ExcludingRooms?.Count > 0 && ExcludingRooms.Count != RoomsHelper.RoomsCount)
                {
                    return $"{Properties.Common.Not} {Properties.Poker.Rooms}: {ExcludingRooms.Take(3).AggregateToStr(_ => RoomAttributeExtensions.GetName(_), ", ")}{(ExcludingRooms.Count > 3 ? "..." : null)}";
                }

                // Null when neither list narrows the rooms.
                return null;
            }
        }

        /// <summary>
        /// Shared baseline instance. IsDefault and IsIgnoredByDescription compare against its
        /// current field values, so changing a field on it changes what counts as default
        /// everywhere.
        /// </summary>
        public static DisplayOptions Default = new DisplayOptions();

        /// <summary>
        /// True only when every listed condition is at its initial value. The room lists and poker
        /// game must be null, and the hotkey must be null or empty. The AND/OR combinators, the
        /// InBB unit flags, OpportuniesFilterId, IsOpportunityFilterIdSetManually and the two
        /// hotkey behaviour flags are not checked here.
        /// </summary>
        public bool IsDefault()
        {
            return HerosPosition == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) && 
                   Position == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) && 
                   ExcludingFilters.Count == 0 &&
                   FiltersToHit.Count == 0 &&
                   EffStackOnFirstActionRange.IsZeroToInf &&
                   EffStackOnFirstActionAmongVpipedRange.IsZeroToInf &&
                   !IsFish && 
                   !IsHuOnFlop && 
                   !IsIgnored &&
                   !IsInPositionToHero && 
                   !IsInPositionToHeroPreflop && 
                   !IsNotPacific &&
                   !IsOutOfPositionToHero && 
                   !IsOutOfPositionToHeroPreflop && 
                   !IsPacific && 
                   !IsPlayerDid3bet && 
                   !IsPlayerDidCall3bet &&
                   !IsPlayerDidCallOpenRaise && 
                   !IsPlayerDidOpenRaise && 
                   !IsReg && 
                   !IsFish && 
                   !IsZoom &&
                   !HideWhenPlayerFolded && 
                   !HandHasStraddle && 
                   !HeroPostedStraddle && 
                   !PlayerPostedStraddle &&
                   !PlayerNotPostedStraddle && 
                   !HeroNotPostedStraddle && 
                   !HandHasNotStraddle && 
                   ShowOnFlop == Default.ShowOnFlop &&
                   ShowOnPreflop == Default.ShowOnPreflop && 
                   ShowOnTurn == Default.ShowOnTurn && 
                   ShowOnRiver == Default.ShowOnRiver && 
                   Ante.IsZeroToInf &&
                   BBRange.IsZeroToInf && 
                   Chipsum.IsZeroToInf && 
                   InitialStacksizeInBBRange.IsZeroToInf && 
                   InitialStacksizeInMRange.IsZeroToInf && 
                   EffInitialStacksizeInBBRange.IsZeroToInf &&
                   EffInitialStacksizeInMRange.IsZeroToInf && 
                   EffInitialStackVsHeroInBB.IsZeroToInf && 
                   EffInitialStackVsHeroInM.IsZeroToInf &&
                   EffInitialStackAmongNextPlayersInBB.IsZeroToInf && 
                   EffInitialStackAmongNextPlayersInM.IsZeroToInf && 
                   HandsRange.IsZeroToInf && 
                   HerosInitialStacksizeInBBRange.IsZeroToInf && 
                   HerosInitialStacksizeInMRange.IsZeroToInf && 
                   InitialPlayersRange.Equals(Default.InitialPlayersRange) && 
                   Opportunities.IsZeroToInf			&& 
                   PlayersLeftRange.Equals(Default.PlayersLeftRange) &&
                   IncludingRooms == null         &&
                   ExcludingRooms == null &&
                   PokerGame == null &&
                   (HotKeyCombo == null || HotKeyCombo.IsEmpty);
        }

        /// <summary>
        /// True only when a combo exists and is not empty. Used to decide whether
        /// GetDescriptionInlines emits the hotkey line.
        /// </summary>
        public bool HasNonEmptyHotKey => HotKeyCombo != null && !HotKeyCombo.IsEmpty;

        /// <summary>
        /// Copies the non-default values of options into this instance, then enforces mutual
        /// exclusion between opposing flags. A flag set in options clears its opposite here, so it
        /// cannot coexist with a contradictory flag left over in this instance. Example: this has
        /// IsReg true and options has IsFish true; afterwards IsFish is true and IsReg is false.
        /// Returns this to allow chaining.
        /// </summary>
        public DisplayOptions ReplaceOptions(DisplayOptions options)
        {
            options.CopyNonDefaultValuesTo(this);
            if (options.IsFish)
            {
                IsReg = false;
            }

            if (options.IsReg)
            {
                IsFish = false;
            }

            if (options.IsInPositionToHero)
            {
                IsOutOfPositionToHero = false;
            }

            if (options.IsOutOfPositionToHero)
            {
                IsInPositionToHero = false;
            }

            if (options.IsPacific)
            {
                IsNotPacific = false;
            }

            if (options.IsNotPacific)
            {
                IsPacific = false;
            }

            if (options.IsInPositionToHeroPreflop)
            {
                IsOutOfPositionToHeroPreflop = false;
            }

            if (options.IsOutOfPositionToHeroPreflop)
            {
                IsInPositionToHeroPreflop = false;
            }

            // The four preflop-action flags are treated as a single exclusive choice: whichever
            // one options sets clears the other three here.
            if (options.IsPlayerDid3bet)
            {
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCall3bet)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCallOpenRaise)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidOpenRaise = false;
                IsPlayerDidCall3bet = false;
            }

            if (options.IsPlayerDidOpenRaise)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
            }

            // Room lists are copied with ToList, so later edits to the lists in options do not
            // reach this instance. A null or empty list in options leaves this instance's list
            // unchanged.
            if (options.IncludingRooms != null && options.IncludingRooms.Count > 0)
            {
                IncludingRooms = options.IncludingRooms.ToList();
            }

            if (options.ExcludingRooms != null && options.ExcludingRooms.Count > 0)
            {
                ExcludingRooms = options.ExcludingRooms.ToList();
            }

            // Straddle conditions come in three positive/negative pairs, and each side clears its
            // counterpart in the same way as the flags above.
            if (options.HandHasStraddle)
            {
                HandHasNotStraddle = false;
            }

            if (options.PlayerPostedStraddle)
            {
                PlayerNotPostedStraddle = false;
            }

            if (options.HeroPostedStraddle)
            {
                HeroNotPostedStraddle = false;
            }

            if (options.HandHasNotStraddle)
            {
                HandHasStraddle = false;
            }

            if (options.PlayerNotPostedStraddle)
            {
                PlayerPostedStraddle = false;
            }

            if (options.HeroNotPostedStraddle)
            {
                HeroPostedStraddle = false;
            }

            return this;
        }

        /// <summary>
        /// Maps a street to its switch. Any Streets value other than the four cases returns false,
        /// so the entry is hidden there.
        /// </summary>
        public bool ToShowOnStreet(Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return ShowOnPreflop;
                case Streets.Flop:
                    return ShowOnFlop;
                case Streets.Turn:
                    return ShowOnTurn;
                case Streets.River:
                    return ShowOnRiver;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when a hand could fail the conditions at its start but meet them later. That is the
        /// case when preflop display is off, filters must be hit, a preflop-action or
        /// heads-up-on-flop flag is set, an effective-stack-on-first-action range is narrowed, or
        /// the players-left range is not 2 to 10. ExcludingFilters and HideWhenPlayerFolded are not
        /// considered.
        /// </summary>
        public bool CanMissOnStartButHitOnAction()
        {
            return !ShowOnPreflop || 
                    FiltersToHit.Count > 0 ||
                    IsPlayerDid3bet ||
                    IsPlayerDidCall3bet ||
                    IsPlayerDidCallOpenRaise ||
                    IsPlayerDidOpenRaise ||
                    IsHuOnFlop ||
                    !EffStackOnFirstActionRange.IsZeroToInf ||
                    !EffStackOnFirstActionAmongVpipedRange.IsZeroToInf ||
                    !PlayersLeftRange.IsFrom2To10;
        }

        /// <summary>
        /// True if any condition tagged Dynamic or any street switch differs from its default. This
        /// includes ExcludingFilters and HideWhenPlayerFolded, which CanMissOnStartButHitOnAction
        /// leaves out.
        /// </summary>
        public bool HasDynamicOptions()
        {
            return FiltersToHit.Count > 0 ||
                   ExcludingFilters.Count > 0 ||
                   IsPlayerDid3bet ||
                   IsPlayerDidCall3bet ||
                   IsPlayerDidCallOpenRaise ||
                   IsPlayerDidOpenRaise ||
                   IsHuOnFlop ||
                   HideWhenPlayerFolded ||
                   !ShowOnPreflop || !ShowOnFlop || !ShowOnTurn || !ShowOnRiver ||
                   !PlayersLeftRange.IsFrom2To10 ||
                   !EffStackOnFirstActionRange.IsZeroToInf ||
                   !EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
        }

        /// <summary>
        /// HasDynamicOptions plus most of the Initial conditions. InitialPlayersRange, BBRange,
        /// Ante, Opportunities, IsZoom, the Pacific flags, IsIgnored, the hand-level straddle
        /// flags, rooms and PokerGame are not part of this check. Setting only those keeps the
        /// result false.
        /// </summary>
        public bool HasPokerStarsRestrictedOptions()
        {
            return HasDynamicOptions() ||
                   !InitialStacksizeInMRange.IsZeroToInf ||
                   !EffInitialStacksizeInMRange.IsZeroToInf ||
                   !InitialStacksizeInBBRange.IsZeroToInf ||
                   !EffInitialStacksizeInBBRange.IsZeroToInf ||
                   !HandsRange.IsZeroToInf ||
                   !Position.IsAllPositions() ||
                   !HerosPosition.IsAllPositions() ||
                   IsInPositionToHero ||
                   IsOutOfPositionToHero ||
                   IsReg ||
                   IsFish ||
                   IsInPositionToHeroPreflop ||
                   IsOutOfPositionToHeroPreflop ||
                   !HerosInitialStacksizeInBBRange.IsZeroToInf ||
                   !HerosInitialStacksizeInMRange.IsZeroToInf ||
                   !EffInitialStackVsHeroInBB.IsZeroToInf ||
                   !EffInitialStackVsHeroInM.IsZeroToInf ||
                   !EffInitialStackAmongNextPlayersInBB.IsZeroToInf ||
                   !EffInitialStackAmongNextPlayersInM.IsZeroToInf ||
                   !Chipsum.IsZeroToInf ||
                   OpportuniesFilterId != 0 ||
                   PlayerPostedStraddle ||
                   HeroPostedStraddle ||
                   PlayerNotPostedStraddle ||
                   HeroNotPostedStraddle;
        }

        /// <summary>
        /// True when nothing needs to be waited for at hand start: preflop is shown, there are no
        /// filters to hit, no action flag is set and the VPIP effective-stack range is open.
        /// EffStackOnFirstActionRange and PlayersLeftRange are not checked here, unlike in
        /// CanMissOnStartButHitOnAction.
        /// </summary>
        public bool CanHitOnHandStart()
        {
            return ShowOnPreflop && FiltersToHit.Count == 0 && !IsPlayerDid3bet && !IsPlayerDidCall3bet &&
                   !IsPlayerDidCallOpenRaise && !IsPlayerDidOpenRaise && !IsHuOnFlop && EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
        }

        /// <summary>
        /// Deep comparison with CompareNetObjects, which compares lists by their contents. Static
        /// members and the two AND/OR combinators are excluded, so two instances that differ only
        /// in those combinators compare equal.
        /// </summary>
        public bool EqualsByReflection(DisplayOptions anotherOptions)
        {
            ComparisonConfig config = new ComparisonConfig()
            {
                CompareStaticProperties = false,
                CompareStaticFields = false,
                MembersToIgnore = new List<string>(2)
                {
                    nameof(IsIncludingFiltersOR),
                    nameof(IsExcludingFiltersOR)
                }
            };

            return new CompareLogic(config).Compare(this, anotherOptions).AreEqual;
        }

        /// <summary>
        /// Drives both whether the dynamic header is forced and whether the street line is emitted.
        /// </summary>
        public bool ShowOnAllStreets => ShowOnPreflop && ShowOnFlop && ShowOnTurn && ShowOnRiver;

        /// <summary>
        /// Puts a LineBreak after every inline that is not already a LineBreak, then drops the
        /// final break. Because of this, the LineBreak yielded after the initial section leaves a
        /// blank line before the "DYNAMIC" header.
        /// </summary>
        public TextBlock GetDescriptionView()
        {
            var textBlock = new TextBlock();
            GetDescriptionInlines().ForEach(inline =>
            {
                textBlock.Inlines.Add(inline);

                if (!(inline is LineBreak))
                {
                    textBlock.Inlines.Add(new LineBreak());
                }
            });

            textBlock.Inlines.Remove(textBlock.Inlines.LastInline);

            return textBlock;
        }

        /// <summary>
        /// Lazy sequence emitted in this order: the hotkey line, the "INITIAL" header (only once
        /// the first initial line exists) with its lines, a separating LineBreak if anything
        /// initial was written, then the "DYNAMIC" header with the street line and the dynamic
        /// lines. customDescriptions is materialized once so the property scan is not repeated for
        /// every field.
        /// </summary>
        public IEnumerable<Inline> GetDescriptionInlines()
        {
            var configFilterDescription = ConfigFilterDescription.I;
            var wasDescriptionOutput = false;
            var customDescriptions = GetCustomDescriptions().ToList();

            if (HasNonEmptyHotKey)
            {
                yield return new Run($"{(HideOnHotKeyPressed ? Properties.Common.HideOnHotKey : Properties.Common.ShowOnHotKey)} {HotKeyCombo.ToString().ToUpper()}").WithFontOptions(configFilterDescription.DisplayOptionsFont);
            }

            foreach (var initialDescriptionStroke in GetInitialDescriptionStrokes(customDescriptions))
            {
                if (!wasDescriptionOutput)
                {
                    wasDescriptionOutput = true;
                    yield return new Run(Properties.Common.Initial.ToUpper()).WithFontOptions(configFilterDescription.Header1);
                }

                yield return new Run(initialDescriptionStroke).WithFontOptions(configFilterDescription.DisplayOptionsFont);
            }

            if (wasDescriptionOutput)
            {
                yield return new LineBreak();
            }

            // The dynamic strokes are enumerated here only to test for any entry. They are
            // enumerated again below to emit them.
            if (!ShowOnAllStreets || GetDynamicDecriptionStrokes(customDescriptions).Any())
            {
                yield return new Run(Properties.Common.Dynamic.ToUpper()).WithFontOptions(configFilterDescription.Header1);

                if (!ShowOnAllStreets)
                {
                    yield return new Run(GetStreetsOptionsDecstiption()).WithFontOptions(configFilterDescription.DisplayOptionsFont);
                }

                foreach (string dynamicDecriptionStroke in GetDynamicDecriptionStrokes(customDescriptions))
                {
                    yield return new Run(dynamicDecriptionStroke).WithFontOptions(configFilterDescription.DisplayOptionsFont);
                }
            }
        }

        /// <summary>
        /// Builds "label Preflop, Flop," from the enabled streets and drops the trailing comma with
        /// CutLastChar. Example: only preflop and flop enabled gives the label followed by "
        /// Preflop, Flop". Returns null when all streets are shown.
        /// </summary>
        public string GetStreetsOptionsDecstiption()
        {
            if (!ShowOnAllStreets)
            {
                string result = PopupHudEditor.ShowOn;

                if (ShowOnPreflop) result += " Preflop,";
                if (ShowOnFlop) result += " Flop,";
                if (ShowOnTurn) result += " Turn,";
                if (ShowOnRiver) result += " River,";

                return result.CutLastChar();
            }

            return null;
        }

        /// <summary>
        /// One line for each Initial field whose value differs from Default. Fields marked
        /// DescriptionIgnore were already excluded by GetInitialFields.
        /// </summary>
        public IEnumerable<string> GetInitialDescriptionStrokes(List<PropertyInfo> customDescriptions)
        {
            return GetInitialFields().Where(_ => !IsIgnoredByDescription(_)).Select(display => GetFieldDescription(display, customDescriptions));
        }

        /// <summary>
        /// Same as the initial strokes, but over the fields tagged Dynamic.
        /// </summary>
        public IEnumerable<string> GetDynamicDecriptionStrokes(List<PropertyInfo> customDescriptions)
        {
            return GetDynamicFields().Where(_ => !IsIgnoredByDescription(_)).Select(display => GetFieldDescription(display, customDescriptions));
        }

        /// <summary>
        /// Decides whether a field matches Default and so produces no description line. Lists are
        /// compared only by count, for example FiltersToHit holding one id against Default's empty
        /// list counts as changed. Other values use object.Equals on the boxed values, so Range
        /// fields depend on Range's own Equals.
        /// </summary>
        bool IsIgnoredByDescription(FieldInfo fieldInfo)
        {
            var displayOptionsValue = fieldInfo.GetValue(this);

            if (displayOptionsValue is System.Collections.IList)
            {
                var defaultListValue = fieldInfo.GetValue(Default);

                if (defaultListValue == null)
                {
                    return displayOptionsValue.Cast<System.Collections.IList>().Count == 0;
                }

                return defaultListValue.Cast<System.Collections.IList>().Count == displayOptionsValue.Cast<System.Collections.IList>().Count;
            }

            return object.Equals(displayOptionsValue, fieldInfo.GetValue(Default));
        }

        /// <summary>
        /// Resolves the text in order of precedence: a custom "&lt;field&gt;Description" property,
        /// then the Range helper, then the bool lookup. Any other field type throws. A new Initial
        /// or Dynamic field of another type therefore needs a custom description property or
        /// DescriptionIgnore.
        /// </summary>
        public string GetFieldDescription(FieldInfo fieldInfo, List<PropertyInfo> customDescriptions)
        {
            var customDescriptionProperty = customDescriptions.FirstOrDefault(_ => _.Name == fieldInfo.Name + "Description");

            if (customDescriptionProperty != null)
            {
                return (string)customDescriptionProperty.GetValue(this);
            }

            if (fieldInfo.FieldType == typeof (Range))
            {
                return AutoDescriptionHelper.GetRangeDescription((Range)fieldInfo.GetValue(this), fieldInfo.Name, typeof(PopupHudEditor));
            }

            if (fieldInfo.FieldType == typeof (bool))
            {
                // Reads a static string property on PopupHudEditor with the same name as the
                // field, and prefixes "Not" when the value is false. Each described bool field
                // needs such a property.
                return $"{((bool)fieldInfo.GetValue(this) ? null : Properties.Common.Not)}{(string)typeof(PopupHudEditor).GetProperty(fieldInfo.Name).GetValue(null)}";
            }

            throw new InvalidOperationException($"No description for field in display options \"{fieldInfo.Name}\"");
        }

        /// <summary>
        /// Every field carrying InitialAttribute, minus those also marked DescriptionIgnore.
        /// </summary>
        public IEnumerable<FieldInfo> GetInitialFields()
        {
            return typeof(DisplayOptions).GetFieldsWithAttribute<InitialAttribute>().Where(_ => !_.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        /// <summary>
        /// Every field carrying DynamicAttribute, minus those also marked DescriptionIgnore.
        /// </summary>
        public IEnumerable<FieldInfo> GetDynamicFields()
        {
            return typeof(DisplayOptions).GetFieldsWithAttribute<DynamicAttribute>().Where(_ => !_.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        public List<PropertyInfo> GetAllProperties()
        {
            return typeof(DisplayOptions).GetProperties().ToList();
        }

        /// <summary>
        /// Every public property whose name ends in "Description", including ones with no matching
        /// field such as RoomsDescription.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetCustomDescriptions()
        {
            return typeof(DisplayOptions).GetProperties().Where(prop => prop.Name.EndsWith("Description"));
        }

        /// <summary>
        /// Lazily yields the ids from both filter lists, with Union removing any id that appears in
        /// both.
        /// </summary>
        public IEnumerable<int> GetDisplayFiltersIds()
        {
            foreach (var filtersId in FiltersToHit.Union(ExcludingFilters))
            {
                yield return filtersId;
            }
        }

        /// <summary>
        /// Yields at most one id, the opportunity filter, and only when it is nonzero.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            if (OpportuniesFilterId != 0)
            {
                yield return OpportuniesFilterId;
            }
        }
    }
}
