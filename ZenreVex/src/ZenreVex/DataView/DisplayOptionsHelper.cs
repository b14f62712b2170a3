/*
 * Decides whether a DisplayOptions set matches a hand, a player and the hero, and returns true
 * when it does. Two table-level methods test the hand alone. HitsOnHandStart calls
 * HitsInitialOptions for the per-player test at the start of a hand, and
 * HitsInitialOptionsBasedOnPreviousHand runs a similar test on the previous hand's PlayerState,
 * working out stack ratios itself. HitsDynamicOptions judges live data: display-filter hits,
 * street, folding and preflop actions. The hand-level methods nest their conditions so that the
 * first failing one falls through to a final return false. HitsOpportunities is an extension
 * method that both per-player checks call deep in their chains.
 */
using System.Linq;
using HandModels;
using Common;
using ZenreVex.Parsing;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Holds no fields of its own. The only global read directly in this class is
    /// ConfigHudGeneral.I, in HitsDynamicOptions.
    /// </summary>
    public static class DisplayOptionsHelper
    {
        /// <summary>
        /// Checks only the table-level options that a finished hand can answer, for PokerStars.
        /// Every condition must hold, otherwise the result is false.
        /// </summary>
        public static bool HitsPokerStarsPermittedOptionBasedOnPreviousHand(HandRecord hand, DisplayOptions displayOptions)
        {
            // Options that cannot apply at hand start never match here, whatever the hand looks
            // like.
            if (displayOptions.CanHitOnHandStart())
            {
                // When a hotkey is set, the panel is only shown if that hotkey hides it rather
                // than shows it.
                if (!displayOptions.HasNonEmptyHotKey || displayOptions.HideOnHotKeyPressed)
                {
                    // IsIgnored comes after the hotkey test here but first in the other methods.
                    // Every test is required, so the order changes only which property is read
                    // first, not the result.
                    if (!displayOptions.IsIgnored)
                    {
                        // Options that rely on display filters need live data, so they are left to
                        // HitsDynamicOptions.
                        if (displayOptions.FiltersToHit.Count == 0)
                        {
                            // InitialPlayersRange is tested against the count of hand.Players, not
                            // the players still in the hand. PlayersLeftRange is not consulted in
                            // this method.
                            if (displayOptions.InitialPlayersRange.Contains(hand.Players.Count))
                            {
                                // BBRange is matched against hand.A().j(). The previous-hand
                                // per-player method divides by the same expression for its BB
                                // figures, so a change to one should be mirrored in the other.
                                if (displayOptions.BBRange.Contains(hand.A().j()))
                                {
                                    // The Ante range is tested against hand.b(), the same
                                    // expression every other method here uses for it.
                                    if (displayOptions.Ante.Contains(hand.b()))
                                    {
                                        // A null room list means no restriction. An empty list is
                                        // not null, so it rejects every room.
                                        if (displayOptions.IncludingRooms == null || displayOptions.IncludingRooms.Contains(hand.a()))
                                        {
                                            // ExcludingRooms works the other way round: null
                                            // excludes nothing. A room listed in both lists fails
                                            // here even though it passed the including test.
                                            if (displayOptions.ExcludingRooms == null || !displayOptions.ExcludingRooms.Contains(hand.a()))
                                            {
                                                // IsNotPacific rejects hands whose hand.a() is
                                                // Rooms.Pacific. The positive IsPacific flag is not
                                                // checked in this method, so it has no effect on the
                                                // result here.
                                                if (!displayOptions.IsNotPacific || hand.a() != Rooms.Pacific)
                                                {
                                                    // IsZoom requires hand.A().c.b to be true. When
                                                    // IsZoom is false, any hand passes this test.
                                                    if (!displayOptions.IsZoom || hand.A().c.b)
                                                    {
                                                        // A null PokerGame accepts every game. A set value
                                                        // must equal hand.A().c.g().
                                                        if (!displayOptions.PokerGame.HasValue || displayOptions.PokerGame == hand.A().c.g())
                                                        {
                                                            // The two straddle flags are independent. Setting
                                                            // both rejects every hand.
                                                            if (!displayOptions.HandHasStraddle || hand.E())
                                                            {
                                                                // HandHasNotStraddle requires hand.E() to be false,
                                                                // the mirror of the test above.
                                                                if (!displayOptions.HandHasNotStraddle || !hand.E())
                                                                {
                                                                    // Reached only when every nested test has passed.
                                                                    // There is no partial match or score.
                                                                    return true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Any condition that fails at any depth lands here.
            return false;
        }

        /// <summary>
        /// Same table-level checks as the previous-hand variant, but without the hand-start and
        /// filter conditions.
        /// </summary>
        public static bool HitsPokerStarsPermittedOptions(HandRecord hand, DisplayOptions displayOptions)
        {
            // CanHitOnHandStart and FiltersToHit are not consulted here, unlike in the
            // previous-hand variant. Options with display filters can therefore pass this method,
            // and their filters are judged only by HitsDynamicOptions.
            if (!displayOptions.IsIgnored)
            {
                // A non-empty hotkey passes only when HideOnHotKeyPressed is set. An empty hotkey
                // always passes.
                if (!displayOptions.HasNonEmptyHotKey || displayOptions.HideOnHotKeyPressed)
                {
                    // From here on, the tests match the previous-hand table-level variant one for
                    // one. A new table-level option has to be added to both methods to behave the
                    // same in each.
                    if (displayOptions.InitialPlayersRange.Contains(hand.Players.Count))
                    {
                        // Same hand.A().j() source as the other BBRange tests.
                        if (displayOptions.BBRange.Contains(hand.A().j()))
                        {
                            if (displayOptions.Ante.Contains(hand.b()))
                            {
                                // A null IncludingRooms accepts any room. An empty non-null list
                                // rejects every room, as in the previous-hand variant.
                                if (displayOptions.IncludingRooms == null || displayOptions.IncludingRooms.Contains(hand.a()))
                                {
                                    if (displayOptions.ExcludingRooms == null || !displayOptions.ExcludingRooms.Contains(hand.a()))
                                    {
                                        // Only the negative Pacific flag is tested here. IsPacific
                                        // is ignored by this method.
                                        if (!displayOptions.IsNotPacific || hand.a() != Rooms.Pacific)
                                        {
                                            if (!displayOptions.IsZoom || hand.A().c.b)
                                            {
                                                if (!displayOptions.PokerGame.HasValue || displayOptions.PokerGame == hand.A().c.g())
                                                {
                                                    if (!displayOptions.HandHasStraddle || hand.E())
                                                    {
                                                        if (!displayOptions.HandHasNotStraddle || !hand.E())
                                                        {
                                                            // True only when every table-level option accepts
                                                            // the hand. PlayersLeftRange, positions, stacks and
                                                            // opportunities are not looked at.
                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached on the first failing test, including an ignored options set.
            return false;
        }


        /// <summary>
        /// Succeeds only when there are no filters to hit, every initial option matches and the
        /// players-left count fits its range.
        /// </summary>
        public static bool HitsOnHandStart(HandRecord hand, PlayerState player, PlayerState hero, DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // This is tested first because it is a plain count check. It also keeps
            // HitsInitialOptions, and its HitsOpportunities lookup, from running for options that
            // carry display filters.
            if (displayOptions.FiltersToHit.Count == 0)
            {
                // Passes every argument through unchanged, so gameTypeStatData and contextFilterId
                // reach HitsOpportunities as given by the caller.
                if (HitsInitialOptions(hand, player, hero, displayOptions, playerHandsCount, playerIsFish, gameTypeStatData, contextFilterId))
                    if (displayOptions.CanHitOnHandStart())
                        if (displayOptions.PlayersLeftRange.Contains(hand.PlayersLeftCount))
                        {
                            // PlayersLeftRange is tested only here, not in HitsInitialOptions, so
                            // a direct call to HitsInitialOptions ignores it. It uses
                            // hand.PlayersLeftCount, whereas InitialPlayersRange uses
                            // hand.Players.Count.
                            return true;
                        }
            }
            // Reached when FiltersToHit is not empty or any of the three nested tests fails.
            return false;
        }

        /// <summary>
        /// Full per-player check for a hand in progress. Every nested condition must hold before
        /// the poker game type decides the result.
        /// </summary>
        public static bool HitsInitialOptions(HandRecord hand, PlayerState player, PlayerState hero, DisplayOptions displayOptions, int playerHandsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // Every test is required, so their order does not change the result. It does mean the
            // HitsOpportunities lookup further down runs only after the position, stack and
            // player-type tests have passed.
            if (!displayOptions.IsIgnored)
            {
                // Same hotkey rule as the table-level methods.
                if (!displayOptions.HasNonEmptyHotKey || displayOptions.HideOnHotKeyPressed)
                {
                    // Seated player count, as in the table-level methods. PlayersLeftRange is left
                    // to HitsOnHandStart.
                    if (displayOptions.InitialPlayersRange.Contains(hand.Players.Count))
                    {
                        if (displayOptions.BBRange.Contains(hand.A().j()))
                        {
                            // Position is a flag set, and the player's SeatPosition must share at
                            // least one bit with it. For example, Position = BTN | SB passes a
                            // player on SB and rejects one on CO. A Position with no flags set
                            // rejects every player.
                            if ((displayOptions.Position & player.SeatPosition) > 0)
                            {
                                // With no hero, or a hero sitting out, only the all-positions
                                // setting passes. Any narrower hero-position choice needs a seated
                                // hero.
                                if ((hero == null || hero.IsSittingOut) && displayOptions.HerosPosition == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) || hero != null && (displayOptions.HerosPosition & hero.SeatPosition) > 0)
                                {
                                    // These player stack figures are read from PlayerState fields
                                    // whose names do not describe them. Keep each range paired
                                    // with the same field as in the other methods.
                                    if (displayOptions.InitialStacksizeInMRange.Contains(player.Bet) && displayOptions.InitialStacksizeInBBRange.Contains(player.Ante) && displayOptions.EffInitialStacksizeInMRange.Contains(player.Folded) && displayOptions.EffInitialStacksizeInBBRange.Contains(player.Called)
                                        && displayOptions.EffInitialStackAmongNextPlayersInBB.Contains(player.Refund) && displayOptions.EffInitialStackAmongNextPlayersInM.Contains(player.Uncalled) && displayOptions.HandsRange.Contains(playerHandsCount))
                                    {
                                        // When this flag is set and hero is null, the && stops
                                        // before hero.SeatPosition is read, so the test fails
                                        // instead of throwing. The call also receives the seated
                                        // count, hand.E() and hand.IsShortDeck.
                                        if (!displayOptions.IsInPositionToHero || hero != null && player.SeatPosition.IsInPositionPostflop(hero.SeatPosition, hand.Players.Count, hand.E(), hand.IsShortDeck))
                                        {
                                            // This is the negation of the same call, so with a
                                            // hero present the postflop in-position and
                                            // out-of-position flags are exact opposites. Setting
                                            // both rejects every player.
                                            if (!displayOptions.IsOutOfPositionToHero || hero != null && !player.SeatPosition.IsInPositionPostflop(hero.SeatPosition, hand.Players.Count, hand.E(), hand.IsShortDeck))
                                            {
                                                // IsReg accepts only players not flagged as fish.
                                                // Setting both IsReg and IsFish rejects everyone,
                                                // and setting neither accepts everyone.
                                                if (!displayOptions.IsReg || !playerIsFish)
                                                {
                                                    // Mirror of the IsReg test: only players flagged as
                                                    // fish pass.
                                                    if (!displayOptions.IsFish || playerIsFish)
                                                    {
                                                        // When there is no hero, a hero stack range passes
                                                        // only if it is left at zero to infinity.
                                                        if (hero != null && displayOptions.HerosInitialStacksizeInBBRange.Contains(hero.Ante) || hero == null && displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf)
                                                        {
                                                            // The hero's M range reads hero.Bet, matching the
                                                            // player's M range read from player.Bet above. With
                                                            // a hero present, an unbounded range still goes
                                                            // through Contains rather than short-circuiting on
                                                            // IsZeroToInf.
                                                            if (hero != null && displayOptions.HerosInitialStacksizeInMRange.Contains(hero.Bet) || hero == null && displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf)
                                                            {
                                                                // The first seat is checked to act after the second
                                                                // preflop. Swapping player and hero turns the
                                                                // in-position check into the out-of-position check.
                                                                if (!displayOptions.IsInPositionToHeroPreflop || hero != null && player.SeatPosition.IsInPositionPreflop(hero.SeatPosition, hand.E(), hand.IsShortDeck))
                                                                {
                                                                    // This is not a plain negation of the test above. A
                                                                    // pair for which IsInPositionPreflop is false in
                                                                    // both directions, such as identical seats, fails
                                                                    // both preflop flags.
                                                                    if (!displayOptions.IsOutOfPositionToHeroPreflop || hero != null && hero.SeatPosition.IsInPositionPreflop(player.SeatPosition, hand.E(), hand.IsShortDeck))
                                                                    {
                                                                        // Same Zoom rule as the table-level methods.
                                                                        if (!displayOptions.IsZoom || hand.A().c.b)
                                                                        {
                                                                            // IsPacific is the positive counterpart of the
                                                                            // IsNotPacific test further down. Setting both
                                                                            // rejects every hand.
                                                                            if (!displayOptions.IsPacific || hand.a() == Rooms.Pacific)
                                                                            {
                                                                                // The Ante range is tested against hand.b(), later
                                                                                // in the chain than in the table-level methods.
                                                                                if (displayOptions.Ante.Contains(hand.b()))
                                                                                {
                                                                                    // Extension call on this DisplayOptions.
                                                                                    // HitsOpportunities decides whether the option's own
                                                                                    // filter id or contextFilterId is used.
                                                                                    if (displayOptions.HitsOpportunities(gameTypeStatData, contextFilterId))
                                                                                    {
                                                                                        // Effective stack against the hero is the smaller of
                                                                                        // the two stacks. For example, player 40 and hero 25
                                                                                        // gives 25.
                                                                                        if (displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInBB.Contains(System.Math.Min(player.Ante, hero.Ante))))
                                                                                        {
                                                                                            // M counterpart of the effective-stack test, using
                                                                                            // the smaller of player.Bet and hero.Bet.
                                                                                            // IsZeroToInf is checked first, so a null hero
                                                                                            // passes an unbounded range, while a bounded one
                                                                                            // needs a hero.
                                                                                            if (displayOptions.EffInitialStackVsHeroInM.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInM.Contains(System.Math.Min(player.Bet, hero.Bet))))
                                                                                            {
                                                                                                // The Chipsum range is tested against
                                                                                                // hand.ChipsumPlayers. No other method in this class
                                                                                                // besides the previous-hand variant uses it.
                                                                                                if (displayOptions.Chipsum.Contains(hand.ChipsumPlayers))
                                                                                                {
                                                                                                    // Room lists behave as in the table-level methods:
                                                                                                    // null means no restriction, and an empty list
                                                                                                    // rejects every room.
                                                                                                    if (displayOptions.IncludingRooms == null || displayOptions.IncludingRooms.Contains(hand.a()))
                                                                                                    {
                                                                                                        // A room present in both lists passes the including
                                                                                                        // test above and then fails here.
                                                                                                        if (displayOptions.ExcludingRooms == null || !displayOptions.ExcludingRooms.Contains(hand.a()))
                                                                                                        {
                                                                                                            // Together with IsPacific above, this makes the two
                                                                                                            // Pacific flags mutually exclusive in effect.
                                                                                                            if (!displayOptions.IsNotPacific || hand.a() != Rooms.Pacific)
                                                                                                            {
                                                                                                                // A first-action range that is not unbounded also
                                                                                                                // needs player.IsNewHand. The flag picks between the
                                                                                                                // BB field and the M field.
                                                                                                                if (displayOptions.EffStackOnFirstActionRange.IsZeroToInf || (player.IsNewHand && displayOptions.EffStackOnFirstActionRange.Contains(displayOptions.IsEffStackOnFirstActionInBB ? player.Called : player.Folded)))
                                                                                                                {
                                                                                                                    // PlayerPostedStraddle and PlayerNotPostedStraddle
                                                                                                                    // below test player.PostedStraddle in opposite
                                                                                                                    // directions, so setting both rejects every player.
                                                                                                                    if (!displayOptions.PlayerPostedStraddle || player.PostedStraddle)
                                                                                                                    {
                                                                                                                        // HeroPostedStraddle requires hand.S to be non-null
                                                                                                                        // with IsHero true. It does not look at the hero
                                                                                                                        // argument.
                                                                                                                        if (!displayOptions.HeroPostedStraddle || (hand.S != null && hand.S.IsHero))
                                                                                                                        {
                                                                                                                            // Same hand.E() test as in the table-level methods.
                                                                                                                            if (!displayOptions.HandHasStraddle || hand.E())
                                                                                                                            {
                                                                                                                                if (!displayOptions.HandHasNotStraddle || !hand.E())
                                                                                                                                {
                                                                                                                                    // Negative counterpart of PlayerPostedStraddle.
                                                                                                                                    if (!displayOptions.PlayerNotPostedStraddle || !player.PostedStraddle)
                                                                                                                                    {
                                                                                                                                        // HeroNotPostedStraddle passes when hand.S is null
                                                                                                                                        // or is not the hero. The null test comes first, so
                                                                                                                                        // a hand without hand.S does not throw on IsHero.
                                                                                                                                        if (!displayOptions.HeroNotPostedStraddle || hand.S == null || !hand.S.IsHero)
                                                                                                                                        {
                                                                                                                                            // The last gate returns the game-type comparison
                                                                                                                                            // directly. A null PokerGame accepts any game.
                                                                                                                                            return !displayOptions.PokerGame.HasValue || displayOptions.PokerGame == hand.A().c.g();
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Any failed condition falls through here.
            return false;
        }

        /// <summary>
        /// Rebuilds initial stacks from the previous hand's player state, using Position rather
        /// than SeatPosition. Precondition: hand.m and the big blind must be non-zero, or the
        /// ratios become infinity or NaN.
        /// </summary>
        public static bool HitsInitialOptionsBasedOnPreviousHand(HandRecord hand, PlayerState player, PlayerState hero, DisplayOptions displayOptions, int handsCount, bool playerIsFish, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // Unlike HitsInitialOptions, this method also requires CanHitOnHandStart and an empty
            // FiltersToHit itself, instead of leaving them to a wrapper. PlayersLeftRange is not
            // checked here at all.
            if (!displayOptions.HasNonEmptyHotKey || displayOptions.HideOnHotKeyPressed)
            {
                // An option that cannot apply at hand start fails whatever the player's previous
                // state.
                if (displayOptions.CanHitOnHandStart())
                {
                    if (!displayOptions.IsIgnored)
                    {
                        // Options with display filters are left to HitsDynamicOptions, as in the
                        // previous-hand table-level variant.
                        if (displayOptions.FiltersToHit.Count == 0)
                        {
                            // Seated player count of the hand passed in.
                            if (displayOptions.InitialPlayersRange.Contains(hand.Players.Count))
                            {
                                // The value tested here is also the divisor for every BB figure
                                // below, so a zero value affects both this test and those ratios.
                                if (displayOptions.BBRange.Contains(hand.A().j()))
                                {
                                    // Same flag test as HitsInitialOptions, but against
                                    // player.Position.
                                    if ((displayOptions.Position & player.Position) > 0)
                                    {
                                        // Unlike HitsInitialOptions, a hero who is sitting out is
                                        // not treated as absent. Any non-null hero is matched
                                        // through hero.Position.
                                        if (hero == null && displayOptions.HerosPosition == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) || hero != null && (displayOptions.HerosPosition & hero.Position) > 0)
                                        {
                                            // Stacks in M divide by hand.m and stacks in BB divide
                                            // by the big blind. For example, 3000 over a 100 big
                                            // blind gives 30 BB. Results are passed through
                                            // RoundDeviation before the range test.
                                            if (displayOptions.InitialStacksizeInMRange.Contains((player.Wagered / hand.OrbitCost).RoundDeviation())
                                                && displayOptions.InitialStacksizeInBBRange.Contains((player.Wagered / hand.A().j()).RoundDeviation())
                                                && displayOptions.EffInitialStacksizeInBBRange.Contains((player.Refunded / hand.A().j()).RoundDeviation()) && displayOptions.EffInitialStacksizeInMRange.Contains((player.Refunded / hand.OrbitCost).RoundDeviation()))
                                            {
                                                // Effective stack against the hero divides the
                                                // smaller Wagered value by hand.A().j(). For
                                                // example, player 3000 and hero 2000 with a divisor
                                                // of 100 gives 20 before RoundDeviation. IsZeroToInf
                                                // short-circuits, so a null hero passes only an
                                                // unbounded range.
                                                if (displayOptions.EffInitialStackVsHeroInBB.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInBB.Contains((System.Math.Min(player.Wagered, hero.Wagered) / hand.A().j()).RoundDeviation())))
                                                {
                                                    // M counterpart: the same minimum is divided by
                                                    // hand.OrbitCost instead.
                                                    if (displayOptions.EffInitialStackVsHeroInM.IsZeroToInf || (hero != null && displayOptions.EffInitialStackVsHeroInM.Contains((System.Math.Min(player.Wagered, hero.Wagered) / hand.OrbitCost).RoundDeviation())))
                                                    {
                                                        // The hero's stacks come from hero.Wagered, divided
                                                        // and rounded the same way as the player's.
                                                        // IsZeroToInf short-circuits here too, so a null
                                                        // hero passes only an unbounded range.
                                                        if (displayOptions.HerosInitialStacksizeInBBRange.IsZeroToInf || (hero != null && displayOptions.HerosInitialStacksizeInBBRange.Contains((hero.Wagered / hand.A().j()).RoundDeviation())))
                                                        {
                                                            if (displayOptions.HerosInitialStacksizeInMRange.IsZeroToInf || (hero != null && displayOptions.HerosInitialStacksizeInMRange.Contains((hero.Wagered / hand.OrbitCost).RoundDeviation())))
                                                            {
                                                                // handsCount plays the role that playerHandsCount
                                                                // has in HitsInitialOptions.
                                                                if (displayOptions.HandsRange.Contains(handsCount))
                                                                {
                                                                    // Postflop position uses Position values and the
                                                                    // same extra arguments as HitsInitialOptions. A null
                                                                    // hero fails when the flag is set.
                                                                    if (!displayOptions.IsInPositionToHero || hero != null && player.Position.IsInPositionPostflop(hero.Position, hand.Players.Count, hand.E(), hand.IsShortDeck))
                                                                    {
                                                                        // Negation of the call above, so with a hero present
                                                                        // the two postflop flags are exact opposites.
                                                                        if (!displayOptions.IsOutOfPositionToHero || hero != null && !player.Position.IsInPositionPostflop(hero.Position, hand.Players.Count, hand.E(), hand.IsShortDeck))
                                                                        {
                                                                            // Same regular and fish rule as HitsInitialOptions.
                                                                            if (!displayOptions.IsReg || !playerIsFish)
                                                                            {
                                                                                if (!displayOptions.IsFish || playerIsFish)
                                                                                {
                                                                                    // Preflop position here is the numeric order of
                                                                                    // Positions. A lower value counts as in position to
                                                                                    // the hero.
                                                                                    if (!displayOptions.IsInPositionToHeroPreflop || hero != null && player.Position < hero.Position)
                                                                                    {
                                                                                        // The comparisons are strict, so a player whose
                                                                                        // Position equals the hero's fails both preflop
                                                                                        // flags. IsInPositionPreflop and its straddle and
                                                                                        // short-deck arguments are not used in this method.
                                                                                        if (!displayOptions.IsOutOfPositionToHeroPreflop || hero != null && player.Position > hero.Position)
                                                                                        {
                                                                                            // Same Zoom rule as elsewhere.
                                                                                            if (!displayOptions.IsZoom || hand.A().c.b)
                                                                                            {
                                                                                                // IsPacific and IsNotPacific below are mutually
                                                                                                // exclusive in effect, as in HitsInitialOptions.
                                                                                                if (!displayOptions.IsPacific || hand.a() == Rooms.Pacific)
                                                                                                {
                                                                                                    // Ante range against hand.b().
                                                                                                    if (displayOptions.Ante.Contains(hand.b()))
                                                                                                    {
                                                                                                        // Same opportunities lookup as HitsInitialOptions,
                                                                                                        // with the caller's contextFilterId.
                                                                                                        if (displayOptions.HitsOpportunities(gameTypeStatData, contextFilterId))
                                                                                                        {
                                                                                                            // Chipsum range against hand.ChipsumPlayers of the
                                                                                                            // hand passed in.
                                                                                                            if (displayOptions.Chipsum.Contains(hand.ChipsumPlayers))
                                                                                                            {
                                                                                                                // A null IncludingRooms means no restriction, and an
                                                                                                                // empty list rejects every room.
                                                                                                                if (displayOptions.IncludingRooms == null || displayOptions.IncludingRooms.Contains(hand.a()))
                                                                                                                {
                                                                                                                    // A room present in both lists fails here.
                                                                                                                    if (displayOptions.ExcludingRooms == null || !displayOptions.ExcludingRooms.Contains(hand.a()))
                                                                                                                    {
                                                                                                                        if (!displayOptions.IsNotPacific || hand.a() != Rooms.Pacific)
                                                                                                                        {
                                                                                                                            // Unlike the stacks above, the first-action figures
                                                                                                                            // are read directly from player.Called and
                                                                                                                            // player.Folded rather than worked out from Wagered.
                                                                                                                            if (displayOptions.EffStackOnFirstActionRange.IsZeroToInf || (player.IsNewHand && displayOptions.EffStackOnFirstActionRange.Contains(displayOptions.IsEffStackOnFirstActionInBB ? player.Called : player.Folded)))
                                                                                                                            {
                                                                                                                                // Straddle flags from here to the end match
                                                                                                                                // HitsInitialOptions one for one.
                                                                                                                                if (!displayOptions.PlayerPostedStraddle || player.PostedStraddle)
                                                                                                                                {
                                                                                                                                    // Reads hand.S, not the hero argument, so the hero's
                                                                                                                                    // own straddle is judged from the hand.
                                                                                                                                    if (!displayOptions.HeroPostedStraddle || (hand.S != null && hand.S.IsHero))
                                                                                                                                    {
                                                                                                                                        if (!displayOptions.HandHasStraddle || hand.E())
                                                                                                                                        {
                                                                                                                                            if (!displayOptions.HandHasNotStraddle || !hand.E())
                                                                                                                                            {
                                                                                                                                                if (!displayOptions.PlayerNotPostedStraddle || !player.PostedStraddle)
                                                                                                                                                {
                                                                                                                                                    // The null test on hand.S comes first, so a hand
                                                                                                                                                    // without it does not throw on IsHero.
                                                                                                                                                    if (!displayOptions.HeroNotPostedStraddle || hand.S == null || !hand.S.IsHero)
                                                                                                                                                    {
                                                                                                                                                        // Final game-type gate: a null PokerGame accepts any
                                                                                                                                                        // game.
                                                                                                                                                        return !displayOptions.PokerGame.HasValue || displayOptions.PokerGame == hand.A().c.g();
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached when any condition at any depth fails.
            return false;
        }

        /// <summary>
        /// A null options object always shows. Ignored options, or missing data, never show.
        /// </summary>
        public static bool HitsDynamicOptions(DisplayOptions options, PlayerDynamicDisplayData data)
        {
            // The null test must come before any member of options is read in the lines below.
            if (options == null) return true;
            // A null data returns false here, before any member of data is read further down.
            if (options.IsIgnored == true || data == null) return false;

            // Required filters use OR (any one hit is enough) or AND (all must be hit). An empty
            // list skips the check.
            if (options.FiltersToHit.Count > 0)
            {
                // IsIncludingFiltersOR picks the mode, and false means AND.
                if (options.IsIncludingFiltersOR)
                {
                    // For example, FiltersToHit {3, 7} with hits {7} passes in OR mode but returns
                    // false in AND mode, where both ids must be hit.
                    if (!options.FiltersToHit.Any(i => data.HitedDisplayFiltersIds.Contains(i)))
                        return false;
                }
                else if (!options.FiltersToHit.All(i => data.HitedDisplayFiltersIds.Contains(i)))
                    return false;
            }

            // Excluding filters hide the panel when any of them is hit (OR mode) or when all are
            // hit (AND mode). With AND mode, an empty hit list never excludes.
            if (options.ExcludingFilters.Count > 0)
            {
                // For example, ExcludingFilters {3, 7} with hits {7} hides the panel in OR mode
                // but not in AND mode, where both 3 and 7 must be hit.
                if (options.IsExcludingFiltersOR)
                {
                    // One hit among the excluding ids is enough to return false in OR mode.
                    if (options.ExcludingFilters.Any(i => data.HitedDisplayFiltersIds.Contains(i)))
                        return false;
                }
                else if (options.ExcludingFilters.All(i => data.HitedDisplayFiltersIds.Contains(i)))
                    return false;
            }

            // A folded player is hidden if either this option or the global HideHudIfFolded
            // setting asks for it.
            return (!options.HideWhenPlayerFolded && !ConfigHudGeneral.I.HideHudIfFolded || !data.IsFolded) &&
                   (!options.IsPlayerDid3bet || data.Did3betPreflop) &&
                   (!options.IsPlayerDidCall3bet || data.Called3betPreflop) &&
                   (!options.IsPlayerDidCallOpenRaise || data.CalledOpenRaisePreflop) &&
                   (!options.IsPlayerDidOpenRaise || data.OpenRaisedPreflop) &&
                   (!options.IsHuOnFlop || data.IsHeadsUpOnFlop) &&
                   (options.ShowOnPreflop || data.CurrentStreet != Streets.Preflop) &&
                   (options.ShowOnFlop || data.CurrentStreet != Streets.Flop) &&
                   (options.ShowOnTurn || data.CurrentStreet != Streets.Turn) &&
                   (options.ShowOnRiver || data.CurrentStreet != Streets.River) &&
                   (options.PlayersLeftRange.IsFrom2To10 || options.PlayersLeftRange.Contains(data.PlayersLeftCount)) &&
                   (options.EffStackOnFirstActionRange.IsZeroToInf || (data.EffStackOnFirstActionInBB != null &&
                   options.EffStackOnFirstActionRange.Contains(options.IsEffStackOnFirstActionInBB ? data.EffStackOnFirstActionInBB.Value : data.EffStackOnFirstActionInM.Value))) &&
                   (options.EffStackOnFirstActionAmongVpipedRange.IsZeroToInf || (data.EffStackOnFirstActionAmongVpipedInBB != null &&
                   options.EffStackOnFirstActionAmongVpipedRange.Contains(options.IsEffStackOnFirstActionAmongVpipedInBB ? data.EffStackOnFirstActionAmongVpipedInBB.Value : data.EffStackOnFirstActionAmongVpipedInM.Value)));
        }

        /// <summary>
        /// With no filter id on either side, or unbounded opportunities, this always matches. The
        /// option's own filter id takes priority over the context id.
        /// </summary>
        public static bool HitsOpportunities(this DisplayOptions displayOptions, GameTypeStatData gameTypeStatData, int contextFilterId)
        {
            // && binds tighter than ||, so this reads as (both ids zero) or (unbounded range).
            // With a non-zero id on either side and a bounded range, execution goes on to the stat
            // lookup.
            if (displayOptions.OpportuniesFilterId == 0 && contextFilterId == 0 || displayOptions.Opportunities.IsZeroToInf)
                return true;

            // Without stat data the count is treated as zero opportunities.
            if (gameTypeStatData == null) return displayOptions.Opportunities.Contains(0);

            // Uses the option's own id when it is non-zero, otherwise contextFilterId. For
            // example, OpportuniesFilterId 0 with contextFilterId 12 queries id 12, while
            // OpportuniesFilterId 5 queries 5 whatever the context.
            return displayOptions.Opportunities.Contains(gameTypeStatData.GetOpportunities(displayOptions.OpportuniesFilterId == 0 ? contextFilterId : displayOptions.OpportuniesFilterId));
        }
    }
}
