/*
 * Matches one recorded poker hand against a prepared filter and reports which players satisfy it.
 * The constructor builds a per-street index from action-sequence hash to the hand's action
 * sequences, a hand-strength analyzer for the board, and the hero's identity and blind seat. Both
 * check methods first apply hand-wide gates, then test each player street by street through
 * CheckActionsCaseForPlayer, which shares one list of PlayerId bindings across that player's
 * streets, and finally apply the preflop range mask and hand-strength expression. CheckFilter
 * keeps only the hit, case and opportunity flags, and every exception is logged and rethrown
 * wrapped in a CheckFilterException.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Gurock.SmartInspect;
using dalbeRel;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;

#endregion

namespace ZenreVex.Analyzing
{
    /// <summary>
    ///     Class Analyzer.
    /// </summary>
    public class HandAnalyzer
    {

    	/// <summary>
        ///     The hand
        /// </summary>
        private HandRecord hand;

        /// <summary>
        ///     The hand strength analyzer
        /// </summary>
        private HandStrengthAnalyzer handStrengthAnalyzer;

        /// <summary>
        ///     The hash actions in hand
        /// </summary>
        private Dictionary<Streets, Dictionary<string, List<List<ActionInHand>>>> hashActionsInHand =
            new Dictionary<Streets, Dictionary<string, List<List<ActionInHand>>>>();

        /// <summary>
        ///     Whether the hero takes part in the hand
        /// </summary>
        public bool IsHeroInHand;

        /// <summary>
        /// Is player heroes.
        /// </summary>
        public PlayerState HeroPlayer;

        /// <summary>
        ///     The hero on bb
        /// </summary>
        private bool isHeroOnBb;

        /// <summary>
        ///     The hero on bb or sb
        /// </summary>
        private bool isHeroOnBbOrSb;

        /// <summary>
        ///     The hero on sb
        /// </summary>
        private bool isHeroOnSb;

        /// <summary>
        ///     The action hits stat ranges
        /// </summary>
        private IActionHitsStatRanges iActionHitsStatRanges;

        /// <summary>
        ///     An analyzer that checks no stat ranges.
        /// </summary>
        public HandAnalyzer(HandRecord hand) : this(hand, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="HandAnalyzer" /> class.
        /// </summary>
        /// <param name="hand">The hand.</param>
        /// <param name="iActionHitsStatRanges">The i action hits stat ranges.</param>
        public HandAnalyzer(HandRecord hand, IActionHitsStatRanges iActionHitsStatRanges)
        {
            this.hand = hand;
            // Hand strength is judged from the players and the board cards; a hand with no board
            // passes null cards through the null-conditional access.
            handStrengthAnalyzer = new HandStrengthAnalyzer(hand.Players, hand.Board?.Cards,
                hand.Details.TableType.GameType);
            // Replaces the empty dictionary from the field initializer. Both check methods index
            // this dictionary directly by street, so a street missing from it throws
            // KeyNotFoundException, which their catch blocks wrap in a CheckFilterException.
            hashActionsInHand = ActionSubsBuilder.BuildSubs(hand.StreetList);
            this.iActionHitsStatRanges = iActionHitsStatRanges;

            // A hero name configured for the room takes precedence over the hero stored in the
            // hand record; only when no name is configured (null) are the record's own IsHero and
            // Hero used.
            string heroname = ConfigRooms.Instance.GetHeroname(hand.Room);
            PlayerState hero = null;
            // With a configured name, the conditional assigns the first player whose Nickname
            // equals it to hero as a side effect, and the hero counts as in the hand only if such
            // a player exists. For example, a configured name that matches no seat makes
            // IsHeroInHand false even if the record marks a hero.
            IsHeroInHand = heroname == null
                ? hand.IsHero
                : (hero = hand.Players.FirstOrDefault(h => h.Nickname == heroname)) != null;

            if (IsHeroInHand)
            {
                // HeroPlayer stays null when the hero is not in the hand; the IsHeroByNickname and
                // IsNotHeroByNickname parameters then compare action nicknames with null.
                HeroPlayer = heroname == null ? hand.Hero : hero;

                // These three flags keep their default false when the hero is absent, so the
                // HeroOnBb, HeroOnSB and HeroOnSBOrBB hand options reject every such hand.
                isHeroOnBbOrSb = HeroPlayer.SeatPosition == Positions.BB || HeroPlayer.SeatPosition == Positions.SB;
                isHeroOnBb = HeroPlayer.SeatPosition == Positions.BB;
                isHeroOnSb = HeroPlayer.SeatPosition == Positions.SB;
            }
        }

        /// <summary>
        ///     Checks the cases.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>List&lt;string&gt;.</returns>
        /// <exception cref="CheckFilterException"></exception>
        public List<string> CheckCases(FilterCheckProxy filter)
        {
            // Returns the nicknames of players who satisfy every action row of the filter, its
            // preflop range and its hand-strength expression, or null when nobody does; an empty
            // list is never returned.
            try
            {
                // Hand-wide gates run before any player is examined: a filter with a last action
                // street rejects showdown hands and hands that end before that street; hand
                // strength needed on a later street than the hand was calculated for, a required
                // known hand that is unknown, and a vs-hero filter on an unknown, non-dynamic hand
                // each reject the whole hand.
                if ((filter.LastActionStreet.HasValue && (hand.IsShowdown ||
                     filter.LastActionStreet.Value > hand.LastStreet)) ||
                    filter.LastHandSrengthStreet > hand.LastStreetCalcHS ||
                    (!hand.IsHandKnown && filter.RequireKnownHand)
                    || (filter.VsHeroFilter && !hand.IsHandKnown && !hand.IsDynamic))
                    return null;

                // Hand options such as blind size, ante, table type and who sits on the blinds are
                // checked once per hand, and all of them must hold.
                var checkResult = CheckHandOptions(hand, filter.BaseFilter.HandOptions);
                if (!checkResult) return null;

                // Quick rejection by hash: each filter street with an action must contain at least
                // one of the filter's hit hashes before the costlier per-player matching runs.
                foreach (var streetInFilter in filter.StreetActions)
                {
                    // Streets without an action in the filter impose no constraint here or in the
                    // per-player loop.
                    if (!streetInFilter.HasAction) continue;

                    // Street details bound values of the street snapshot; failing them rejects the
                    // hand for every player at once.
                    if (streetInFilter.StreetDetails != null)
                        if (!CheckStreetDetails(streetInFilter.StreetDetails, streetInFilter.Street))
                            return null;

                    var hashes = hashActionsInHand[streetInFilter.Street];
                    // Any is false on an empty HitActionHashes list, so a street that has an
                    // action but no hit hashes rejects the hand.
                    if (!streetInFilter.HitActionHashes.Any(hashes.ContainsKey)) return null;
                }

                var result = new List<string>();

                foreach (var playerInHand in hand.Players)
                {
                    // A player is skipped when his CurrentStreet is before the filter's last
                    // street, his LastStreet is before the last action street, his cards are
                    // required but unknown, or his seat position shares no bit with the
                    // PlayersPosition mask; && binds tighter than ||, so each clause stands on its
                    // own.
                    if (filter.LastStreet.HasValue && playerInHand.CurrentStreet < filter.LastStreet.Value
                        || filter.LastActionStreet.HasValue &&
                        playerInHand.LastStreet < filter.LastActionStreet.Value ||
                        (!playerInHand.HasPocketCards && filter.RequireKnownHand)
                        || (filter.PlayersPosition & playerInHand.SeatPosition) == 0) continue;

                    var hitsCase = false;

                    // HitedAction is written by each street's check, so after the street loop it
                    // holds the action from the last street examined.
                    var checkFilterResult = new CheckFilterResult {PlayerInHand = playerInHand};

                    if (filter.LastActionStreet.HasValue)
                    {
                        // The binding list lives for one player and is passed to every street's
                        // check, so a PlayerId bound to a nickname on an earlier street stays
                        // bound on later streets.
                        var playersWithUnknownPlayerId = new List<PlayerBinding>();
                        foreach (var streetInFilter in filter.StreetActions)
                        {
                            if (!streetInFilter.HasAction) continue;

                            var street = hand[streetInFilter.Street];
                            var hashes = hashActionsInHand[streetInFilter.Street];

                            hitsCase = CheckActionsCaseForPlayer(streetInFilter.ActionsCase, street,
                                streetInFilter.Street,
                                playerInHand.Nickname, hashes, out checkFilterResult.HitedAction,
                                playersWithUnknownPlayerId, filter);
                            // The first street whose rows do not match ends the loop with hitsCase
                            // false; later streets are not checked for this player.
                            if (!hitsCase) break;
                        }
                    }
                    else
                        hitsCase = true;

                    // Without a last action street the filter has no action rows to test and every
                    // remaining player passes this stage.
                    if (!hitsCase) continue;

                    // With no hand-strength conditions, or a preflop range that is just full, the
                    // player is accepted without looking at his cards.
                    if (filter.IsJustFullPreflopRange || !filter.HasHandStrengthConditions)
                        result.Add(playerInHand.Nickname);
                    else
                    {
                        // A preflop range that is empty or full accepts any cards; otherwise the
                        // player needs known pocket cards with Index inside 0 to 168 whose bit is
                        // set in PreflopRangeMask. For example, Index 20 passes only if
                        // PreflopRangeMask[20] is true, while Index -1 always fails before the
                        // mask is read.
                        if (filter.IsEmptyPreflopRange || filter.IsFullPreflopRange ||
                            (playerInHand.HasPocketCards && playerInHand.Index >= 0 && playerInHand.Index < 169 &&
                             filter.PreflopRangeMask[playerInHand.Index]))
                        {
                            // A missing proxy or a null expression means there is no hand-strength
                            // test; otherwise the analyzer must report that this player's hand
                            // hits the expression.
                            if (filter.HandStrengthProxy?.Exression == null ||
                                handStrengthAnalyzer.HitsCase(filter.HandStrengthProxy, playerInHand.Nickname))
                                result.Add(playerInHand.Nickname);
                        }
                    }
                }

                // An empty result becomes null, so callers test for null rather than for an empty
                // list.
                return result.Count > 0 ? result : null;
            }
            catch (Exception e)
            {
                // The wrapper carries the filter definition, the hand and the caught exception;
                // the caught exception is logged at Warning level before the wrapper is thrown, so
                // callers only ever receive CheckFilterException from this method.
                var exception =
                    new CheckFilterException("Error while checking filter in CheckCases", filter.BaseFilter, hand,
                        e);
                LogSessions.Main.LogExceptionUnique("in CheckCases", e, null, Level.Warning);
                throw exception;
            }
        }

        /// <summary>
        ///     Checks the filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="playersToCheck">Players to check; all players of the hand when null.</param>
        /// <returns>Results by nickname, or null.</returns>
        public Dictionary<string, HitCaseOpp> CheckFilter(FilterCheckProxy filter, IEnumerable<PlayerState> playersToCheck = null)
        {
            // Runs the same gates and matching as CheckFilterExtraData and keeps only the
            // HitCaseOpp of each result, under the same nicknames; a null result passes through as
            // null.
            var dict = CheckFilterExtraData(filter, playersToCheck);
            return dict?.ToDictionary(pair => pair.Key, pair => pair.Value.HitCaseOpp);
        }

        /// <summary>
        ///     Checks the filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Results by nickname, or null.</returns>
        public Dictionary<string, CheckFilterResult> CheckFilterExtraData(FilterCheckProxy filter, IEnumerable<PlayerState> playersToCheck = null)
        {
            // Unlike CheckCases, showdown hands are not rejected, the last street may pass on the
            // opportunity rows alone, and each recorded player gets a CheckFilterResult with the
            // matched action and three flags rather than just a nickname.
            try
            {
                // Same hand-wide gates as CheckCases except that showdown hands are allowed.
                if (filter.LastActionStreet.HasValue && filter.LastActionStreet.Value > hand.LastStreet ||
                    filter.LastHandSrengthStreet > hand.LastStreetCalcHS ||
                    (!hand.IsHandKnown && filter.RequireKnownHand)
                    || (filter.VsHeroFilter && !hand.IsHandKnown && !hand.IsDynamic))
                    return null;

                var checkResult = CheckHandOptions(hand, filter.BaseFilter.HandOptions);
                if (!checkResult) return null;

                // possibleToHit is reset for every street with an action, so after the loop it
                // holds the answer for the last such street, which the per-player loop uses to
                // decide whether checking the case rows on the last street can succeed at all.
                bool possibleToHit = false;
                foreach (var streetInFilter in filter.StreetActions)
                {
                    if (!streetInFilter.HasAction) continue;
                    possibleToHit = false;
                    var hitOppSeparately = false;

                    if (streetInFilter.StreetDetails != null)
                        if (!CheckStreetDetails(streetInFilter.StreetDetails, streetInFilter.Street))
                            return null;

                    var hashes = hashActionsInHand[streetInFilter.Street];
                    // Linear search for any hit hash present on this street, equivalent to Any
                    // with ContainsKey.
                    for (var index1 = 0; index1 < streetInFilter.HitActionHashes.Count; index1++)
                    {
                        if (!hashes.ContainsKey(streetInFilter.HitActionHashes[index1])) continue;

                        possibleToHit = true;
                        break;
                    }

                    // Only on the last street, and only when the filter asks for opportunities,
                    // does a missing hit hash lead to a search among the opportunity hashes.
                    if (streetInFilter.IsLastStreet && !possibleToHit && !streetInFilter.CheckOppsIsNotRequired)
                    {
                        for (var index2 = 0; index2 < streetInFilter.OppActionHashes.Count; index2++)
                        {
                            if (!hashes.ContainsKey(streetInFilter.OppActionHashes[index2])) continue;

                            hitOppSeparately = true;
                            break;
                        }
                    }

                    // Non-last streets need a hit hash; the last street passes with either a hit
                    // hash or an opportunity hash. For example, a last street whose hashes contain
                    // an OppActionHashes entry but no HitActionHashes entry continues with
                    // possibleToHit false and hitOppSeparately true. The non-short-circuit & gives
                    // the same result as && here.
                    if (!possibleToHit && !(streetInFilter.IsLastStreet & hitOppSeparately)) return null;
                }

                var dictResults = new Dictionary<string, CheckFilterResult>();
                // playersToCheck narrows which players are tested; with null, every player of the
                // hand is tested.
                foreach (var playerInHand in playersToCheck ?? hand.Players)
                {
                    // Players that did not reach the filter's last street, lack required cards, or
                    // sit outside the PlayersPosition mask are skipped; unlike CheckCases, the
                    // player's LastStreet is compared here and the last action street is not
                    // checked per player.
                    if (filter.LastStreet.HasValue && playerInHand.LastStreet < filter.LastStreet.Value
                        || (!playerInHand.HasPocketCards && filter.RequireKnownHand)
                        || (filter.PlayersPosition & playerInHand.SeatPosition) == 0) continue;

                    bool hitsCase = false;
                    bool hitsOpp = false;

                    var checkFilterResult = new CheckFilterResult {PlayerInHand = playerInHand};
                    if (filter.LastActionStreet.HasValue)
                    {
                        //will hold players which PlayerId were unknown, when Nickname is
                        var playersWithUnknownPlayerId = new List<PlayerBinding>();
                        foreach (var streetInFilter in filter.StreetActions)
                        {
                            if (!streetInFilter.HasAction) continue;

                            // On non-last streets the case rows are always checked; on the last
                            // street only when the hand-level search found a hit hash, because
                            // otherwise no sequence can match.
                            if (possibleToHit || !streetInFilter.IsLastStreet)
                            {
                                var street = hand[streetInFilter.Street];
                                var hashes = hashActionsInHand[streetInFilter.Street];
                                hitsCase = CheckActionsCaseForPlayer(streetInFilter.ActionsCase, street,
                                    streetInFilter.Street, playerInHand.Nickname,
                                    hashes, out checkFilterResult.HitedAction, playersWithUnknownPlayerId,
                                    filter);
                            }
                            else
                                hitsCase = false;

                            // A player who missed the case on the last street is tested against
                            // the opportunity rows with the same binding list; HitedAction then
                            // holds the action from this second call.
                            if (!hitsCase && streetInFilter.IsLastStreet && !streetInFilter.CheckOppsIsNotRequired)
                            {
                                var street = hand[streetInFilter.Street];
                                var hashes = hashActionsInHand[streetInFilter.Street];
                                hitsOpp = CheckActionsCaseForPlayer(streetInFilter.ActionsOpp, street,
                                    streetInFilter.Street, playerInHand.Nickname,
                                    hashes, out checkFilterResult.HitedAction, playersWithUnknownPlayerId,
                                    filter);
                            }

                            // Stop when a non-last street fails, since the player cannot reach the
                            // case, or when the last street hits; a miss on the last street does
                            // not stop the loop.
                            if (!hitsCase && !streetInFilter.IsLastStreet ||
                                hitsCase && streetInFilter.IsLastStreet)
                                break;
                        }

                        // A player who hit the case also counts as having had the opportunity.
                        hitsOpp |= hitsCase;
                    }
                    else
                    {
                        // With no action rows to test, both the case and the opportunity pass.
                        hitsCase = true;
                        hitsOpp = true;
                    }

                    // A player with neither a case nor an opportunity is left out of the result
                    // entirely.
                    if (!(hitsCase || hitsOpp)) continue;

                    // Fast path with no card or hand-strength tests: the first flag additionally
                    // needs known pocket cards unless the preflop range is empty, while the other
                    // two are the action results.
                    if (filter.IsJustFullPreflopRange || !filter.HasHandStrengthConditions)
                    {
                        checkFilterResult.HitCaseOpp = new HitCaseOpp((playerInHand.HasPocketCards || filter.IsEmptyPreflopRange) && hitsCase,
                            hitsCase,
                            hitsOpp);
                        dictResults.Add(playerInHand.Nickname, checkFilterResult);
                    }
                    else
                    {
                        // Preflop range flags: Hit needs known cards in range or an empty range,
                        // Case also accepts a full range without known cards, Opp needs only known
                        // cards or an empty or full range. For example, a full range with unknown
                        // cards gives Hit false, Case true and Opp true; a partial range with
                        // known cards and PreflopRangeMask[Index] false gives Hit false, Case
                        // false and Opp true.
                        var hitsCaseOpp = new HitCaseOpp
                        {
                            Hit = filter.IsEmptyPreflopRange
                                  || playerInHand.HasPocketCards &&
                                  (filter.IsFullPreflopRange || playerInHand.Index >= 0 && playerInHand.Index < 169 &&
                                   filter.PreflopRangeMask[playerInHand.Index]),
                            Case = filter.IsEmptyPreflopRange || filter.IsFullPreflopRange ||
                                   (playerInHand.HasPocketCards && playerInHand.Index >= 0 && playerInHand.Index < 169 &&
                                    filter.PreflopRangeMask[playerInHand.Index]),
                            Opp = filter.IsEmptyPreflopRange || filter.IsFullPreflopRange || playerInHand.HasPocketCards
                        };

                        if (hitsCaseOpp.Opp)
                        {
                            // Without an expression the hand-strength part passes on both flags;
                            // otherwise the analyzer returns its own Case and Opp flags for this
                            // player's hand.
                            var caseOpp = !string.IsNullOrEmpty(filter.HandStrengthProxy?.Exression)
                                ? handStrengthAnalyzer.CheckHandForFilter(filter.HandStrengthProxy,
                                    playerInHand.Nickname)
                                : new CaseOpp {Case = true, Opp = true};
                            // With a partial preflop range the hand-strength Case is also narrowed
                            // to hands whose Index is set in the mask.
                            if (!filter.IsFullPreflopRange && !filter.IsEmptyPreflopRange)
                            {
                                if (!playerInHand.HasPocketCards) continue;
                                caseOpp.Case = caseOpp.Case && playerInHand.Index >= 0 && playerInHand.Index < 169 &&
                                               filter.PreflopRangeMask[playerInHand.Index];
                            }

                            // A player is recorded only when the hand-strength check reports Opp.
                            if (caseOpp.Opp)
                            {
                                // Hit and Case each need the action case, the hand-strength case
                                // and the matching preflop flag, while Opp comes from the preflop
                                // flags; the action opportunity hitsOpp only decided, at the
                                // earlier skip, whether the player was examined. Add throws on a
                                // repeated nickname, which the catch wraps.
                                checkFilterResult.HitCaseOpp = new HitCaseOpp(hitsCase && caseOpp.Case && hitsCaseOpp.Hit,
                                    hitsCase && caseOpp.Case && hitsCaseOpp.Case, hitsCaseOpp.Opp);
                                dictResults.Add(playerInHand.Nickname, checkFilterResult);
                            }
                        }
                    }
                }

                // As in CheckCases, an empty result becomes null.
                return dictResults.Count > 0 ? dictResults : null;
            }
            catch (Exception e)
            {
                // Here the wrapper itself is logged before being thrown, and it still carries the
                // caught exception.
                var exception = new CheckFilterException("Error while CheckFilterExtraData", filter.BaseFilter, hand,
                    e);
                LogSessions.Main.LogExceptionUnique("in CheckFilterExtraData", exception, null, Level.Warning);
                throw exception;
            }
        }

        /// <summary>
        /// Street details hold two ranges tested on the street snapshot: its Stack against
        /// InitialPotRange and its SeatNumber against InitialPlayersCountRange, with 1e-05 passed
        /// to each Contains call. A failed pot test returns before the second range is read.
        /// </summary>
        private bool CheckStreetDetails(StreetDetails streetDetails, Streets street)
        {
            // No details means no constraint on the street.
            if (streetDetails == null) return true;
            var st = hand[street];
            var potInRange =
                streetDetails.InitialPotRange.Contains(st.Stack, 1e-05);
            if (!potInRange) return false;
            var playersInRange = streetDetails.InitialPlayersCountRange.Contains(st.SeatNumber,
                1e-05);
            return playersInRange;
        }

        /// <summary>
        /// Returns true when any filter row in actionsInCase matches some action sequence of this
        /// street in full. Rows are tried in order; for each, the sequences stored under its
        /// ActionsHash are tried in order, and each filter action is compared with the action at
        /// the same index of the sequence. The first full match commits its new PlayerId bindings
        /// to playersWithUnknownPlayerId and returns true; a sequence that fails leaves that shared
        /// list unchanged.
        /// </summary>
        private bool CheckActionsCaseForPlayer(List<ActionInFilterRow> actionsInCase, StreetSnapshot street, Streets currStreet,
            string nickname,
            Dictionary<string, List<List<ActionInHand>>> diactHashListPair,
            out ActionInHand hitedActionInHand, List<PlayerBinding> playersWithUnknownPlayerId,
            FilterCheckProxy filter)
        {
            // The out value is rewritten for every action examined, so after a false return it
            // holds the last action reached rather than null whenever any sequence was examined.
            hitedActionInHand = null;

            for (var index1 = 0; index1 < actionsInCase.Count; index1++)
            {
                var actionInCase = actionsInCase[index1];
                // A row whose hash does not occur on this street is skipped at once.
                if (!diactHashListPair.TryGetValue(actionInCase.ActionsHash, out var actionsInHandProkhas)) continue;

                // Several sequences of the street can share one hash, so each is a separate
                // candidate for the row.
                for (var index2 = 0; index2 < actionsInHandProkhas.Count; index2++)
                {
                    var actionsInHand = actionsInHandProkhas[index2];
                    var checkIsOk = true;
                    // Bindings learned while walking this sequence are kept apart and merged only
                    // on a full match, so a failed sequence leaves no bindings behind to constrain
                    // other sequences or streets.
                    List<PlayerBinding> playersWithUnknownPlayerIdAfterCurrentAction = null;

                    for (var index3 = 0; index3 < actionInCase.Actions.Count; index3++)
                    {
                        var actionInFilter = actionInCase.Actions[index3];
                        // The filter action at position index3 is paired with the hand action at
                        // the same position of the candidate sequence.
                        var actionInHand = actionsInHand[index3];

                        PlayerBinding playerIdNickname;
                        string nickname1;

                        // Player-id matching is skipped entirely when the filter does not use
                        // player ids, and the tentative list then stays null.
                        if (filter.UsesPlayersIds)
                        {
                            if (playersWithUnknownPlayerIdAfterCurrentAction == null)
                            {
                                playersWithUnknownPlayerIdAfterCurrentAction =
                                    new List<PlayerBinding>();
                            }

                            // Union yields committed and tentative bindings together; with no
                            // binding for this nickname FirstOrDefault returns the default struct,
                            // whose Nickname is null and PlayerId 0.
                            playerIdNickname = playersWithUnknownPlayerId
                                .Union(playersWithUnknownPlayerIdAfterCurrentAction)
                                .FirstOrDefault(p => p.Nickname == actionInHand.Nickname);

                            // Bindings are kept one-to-one: a nickname already bound to another id
                            // fails, and an id already bound to another nickname fails. For
                            // example, after filter id 1 matched nickname p1 earlier, a later
                            // filter action with id 1 on an action by p2 finds p1 and rejects the
                            // sequence.
                            if (actionInFilter.PlayerId > 0)
                            {
                                if (!playerIdNickname.Equals(default(PlayerBinding)) &&
                                    playerIdNickname.PlayerId != actionInFilter.PlayerId)
                                {
                                    checkIsOk = false;
                                    break;
                                }

                                // Reading Nickname from a default struct gives null, so an id with
                                // no binding yet passes this test.
                                nickname1 = playersWithUnknownPlayerId
                                    .Union(playersWithUnknownPlayerIdAfterCurrentAction).FirstOrDefault(p => p.PlayerId == actionInFilter.PlayerId).Nickname;

                                if (nickname1 != null && nickname1 != actionInHand.Nickname)
                                {
                                    checkIsOk = false;
                                    break;
                                }
                            }
                        }

                        hitedActionInHand = actionInHand;

                        // Rows marked IsPlayersAction must be the checked player's own actions;
                        // all other rows must be actions by someone else.
                        if (actionInFilter.IsPlayersAction && actionInHand.Nickname != nickname ||
                            !actionInFilter.IsPlayersAction && nickname == actionInHand.Nickname)
                        {
                            checkIsOk = false;
                            break;
                        }

                        // Positions is a bit mask; the action's position must share at least one
                        // bit with it.
                        if ((actionInHand.Position & actionInFilter.Positions) == 0)
                        {
                            checkIsOk = false;
                            break;
                        }

                        // Each parameter is a constraint on the hand action, and keys with no case
                        // below are ignored. Names ending in Left are inclusive lower bounds that
                        // fail when the value is below par.Value, and names ending in Right are
                        // inclusive upper bounds that fail when it is above. For example,
                        // AmountInBBLeft 2 with AmountInBBRight 3 accepts an AmountEffInBB of 2.5
                        // and rejects 3.5.
                        foreach (var par in actionInFilter.Pars)
                        {
                            switch (par.Key)
                            {
                                case ActionParameters.IsFirstNonFoldActionOnStreet:
                                    if (actionInHand.NotFoldHappedBefore) checkIsOk = false;
                                    break;
                                case ActionParameters.IsLastNonFoldActionOnStreet:
                                    if (!actionInHand.IsLastNotFoldActionOnStreet) checkIsOk = false;
                                    break;
                                case ActionParameters.IsFirstRaiseOnStreet:
                                    if (!actionInHand.IsFirstRaiseActionOnStreet) checkIsOk = false;
                                    break;
                                case ActionParameters.IsFirstRaiseOnStreetPossible:
                                    if (!actionInHand.IsFirstRaiseActionOnStreetPossible) checkIsOk = false;
                                    break;
                                case ActionParameters.IsInPositionToEveryone:
                                    if (!actionInHand.IsInPositionToPlayersLeft) checkIsOk = false;
                                    break;
                                case ActionParameters.IsOutOfPositionToEveryone:
                                    if (!actionInHand.IsOutOfPositionToPlayersLeft) checkIsOk = false;
                                    break;
                                case ActionParameters.IsInPositionPostflopToAllVpiped:
                                    if (!actionInHand.IsInPositionToPlayersVpiped) checkIsOk = false;
                                    break;
                                case ActionParameters.IsOutOfPositionPostflopToAllVpiped:
                                    if (!actionInHand.IsOutOfPositionToPlayersVpiped) checkIsOk = false;
                                    break;
                                case ActionParameters.IsLastPlayersActionOnStreet:
                                    if (!actionInHand.IsLastPlayersActionOnStreet) checkIsOk = false;
                                    break;
                                case ActionParameters.IsFirstPlayersActionOnStreet:
                                    if (!actionInHand.IsFirstPlayersActionOnStreet) checkIsOk = false;
                                    break;
                                case ActionParameters.AmountInBBLeft:
                                {
                                    if (actionInHand.AmountEffInBB < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountInBBRight:
                                {
                                    if (actionInHand.AmountEffInBB > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountInMLeft:
                                {
                                    if (actionInHand.AmountEffInM < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountInMRight:
                                {
                                    if (actionInHand.AmountEffInM > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountToInitialPotLeft:
                                {
                                    if (actionInHand.AmountToInitialPot < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountToInitialPotRight:
                                {
                                    if (actionInHand.AmountToInitialPot > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountToPotLeft:
                                {
                                    if (actionInHand.AmountToPot < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountToPotRight:
                                {
                                    if (actionInHand.AmountToPot > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountToPrevActionLeft:
                                {
                                    if (actionInHand.AmountToPrevAction < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.AmountToPrevActionRight:
                                {
                                    if (actionInHand.AmountToPrevAction > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeInBBLeft:
                                {
                                    if (actionInHand.EffStacksizeInBB < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeInBBRight:
                                {
                                    if (actionInHand.EffStacksizeInBB > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeInMLeft:
                                {
                                    if (actionInHand.EffStacksizeInM < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeInMRight:
                                {
                                    if (actionInHand.EffStacksizeInM > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeAmongVpipedInBBLeft:
                                {
                                    if (actionInHand.EffStacksizeAmongVpipedInBB < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeAmongVpipedInBBRight:
                                {
                                    if (actionInHand.EffStacksizeAmongVpipedInBB > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeAmongVpipedInMLeft:
                                {
                                    if (actionInHand.EffStacksizeAmongVpipedInM < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeAmongVpipedInMRight:
                                {
                                    if (actionInHand.EffStacksizeAmongVpipedInM > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PotBeforeActionLeft:
                                {
                                    if (actionInHand.EffPotBeforeAction < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PotBeforeActionRight:
                                {
                                    if (actionInHand.EffPotBeforeAction > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.StacksizeInBBLeft:
                                {
                                    if (actionInHand.StacksizeInBB < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.StacksizeInBBRight:
                                {
                                    if (actionInHand.StacksizeInBB > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.StacksizeInMLeft:
                                {
                                    if (actionInHand.StacksizeInM < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.StacksizeInMRight:
                                {
                                    if (actionInHand.StacksizeInM > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.StacksizeToInitPotLeft:
                                {
                                    if (actionInHand.StacksizeToInitialPot < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.StacksizeToInitPotRight:
                                {
                                    if (actionInHand.StacksizeToInitialPot > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                // ExcludeAllin and OnlyAllin both read IsAlmostAllin, in opposite
                                // directions, so setting both rejects every action.
                                case ActionParameters.ExcludeAllin:
                                {
                                    if (actionInHand.IsAlmostAllin) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.OnlyAllin:
                                {
                                    if (!actionInHand.IsAlmostAllin) checkIsOk = false;
                                    break;
                                }
                                // When the hero is not in the hand HeroPlayer is null, and the
                                // action's nickname is compared with null.
                                case ActionParameters.IsHeroByNickname:
                                {
                                    if (actionInHand.Nickname != HeroPlayer?.Nickname)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsNotHeroByNickname:
                                {
                                    if (actionInHand.Nickname == HeroPlayer?.Nickname)
                                        checkIsOk = false;
                                    break;
                                }
                                // This reads a flag precomputed on the action, independent of
                                // HeroPlayer found in the constructor.
                                case ActionParameters.IsHeroLeftInHand:
                                {
                                    if (!actionInHand.IsHeroByConfigLeftInHand)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsReg:
                                {
                                    if (!actionInHand.IsReg)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsFish:
                                {
                                    if (!actionInHand.IsFish)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsFishOrAtLeast2RegsLeft:
                                {
                                    if (!actionInHand.IsFishOrAtLeast2RegsLeft)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeToInitPotLeft:
                                {
                                    if (actionInHand.EffStacksizeToInitPot < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeToInitPotRight:
                                {
                                    if (actionInHand.EffStacksizeToInitPot > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeToPotLeft:
                                {
                                    if (actionInHand.EffStacksizeToPot < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeToPotRight:
                                {
                                    if (actionInHand.EffStacksizeToPot > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeToPrevActionLeft:
                                {
                                    if (actionInHand.EffStacksizeToPrevAction < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.EffStacksizeToPrevActionRight:
                                {
                                    if (actionInHand.EffStacksizeToPrevAction > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.ExcludeRegVsFish:
                                {
                                    if (actionInHand.IsRegVsFishAction)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsRaisePossible:
                                {
                                    if (!actionInHand.IsRaisePossible)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.BetSizeToEffStackLeft:
                                {
                                    if (actionInHand.AmountToEffectiveStack < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.BetSizeToEffStackRight:
                                {
                                    if (actionInHand.AmountToEffectiveStack > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                // Bounds on the number of players still in the hand at this
                                // action, inclusive as for the other Left and Right pairs.
                                case ActionParameters.PlayersLeftInHandLeft:
                                {
                                    if (actionInHand.PlayersLeftInHand < par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PlayersLeftInHandRight:
                                {
                                    if (actionInHand.PlayersLeftInHand > par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                // Possible-range parameters take the amount to call, or an end of
                                // the possible raise or bet range, divide it by the big blind, the
                                // orbit cost, the pot before the action, the initial street pot,
                                // the previous non-fold action's amount or the effective stack,
                                // and pass the quotient through RoundDeviation before comparing.
                                case ActionParameters.PossibleCallRangeInBBLeft:
                                {
                                    if ((actionInHand.AmountToCall / hand.Details.BB).RoundDeviation() < par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleCallRangeInBBRight:
                                {
                                    if ((actionInHand.AmountToCall / hand.Details.BB).RoundDeviation() > par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                // For raise ranges the lower filter bound is compared with the
                                // range's Right end and the upper bound with its Left end, so the
                                // filter passes when the two intervals overlap. For example, a
                                // possible raise of 4 to 20 big blinds passes a filter of 10 to
                                // 30, since 20 is not below 10 and 4 is not above 30.
                                case ActionParameters.PossibleRaiseRangeInBBLeft:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Right / hand.Details.BB).RoundDeviation() < par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeInBBRight:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Left / hand.Details.BB).RoundDeviation() > par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                // Bet ranges have only a lower bound here, compared with the
                                // range's Right end.
                                case ActionParameters.PossibleBetAmountInBBLeft:
                                {
                                    if ((actionInHand.PossibleBetAmountRange.Right / hand.Details.BB).RoundDeviation() < par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                // Same comparisons as the big-blind group, with hand.OrbitCost as
                                // the unit.
                                case ActionParameters.PossibleCallRangeInMLeft:
                                {
                                    if ((actionInHand.AmountToCall / hand.OrbitCost).RoundDeviation() < par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleCallRangeInMRight:
                                {
                                    if ((actionInHand.AmountToCall / hand.OrbitCost).RoundDeviation() > par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeInMLeft:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Right / hand.OrbitCost).RoundDeviation() < par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeInMRight:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Left / hand.OrbitCost).RoundDeviation() > par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleBetAmountInMLeft:
                                {
                                    if ((actionInHand.PossibleBetAmountRange.Right / hand.OrbitCost).RoundDeviation() < par.Value
                                    ) checkIsOk = false;
                                    break;
                                }
                                // Same comparisons with the pot before the action as the unit.
                                case ActionParameters.PossibleCallRangeToPotLeft:
                                {
                                    if ((actionInHand.AmountToCall / actionInHand.EffPotBeforeAction).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleCallRangeToPotRight:
                                {
                                    if ((actionInHand.AmountToCall / actionInHand.EffPotBeforeAction).RoundDeviation() >
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToPotLeft:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Right / actionInHand.EffPotBeforeAction).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToPotRight:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Left / actionInHand.EffPotBeforeAction).RoundDeviation() >
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleBetAmountToPotLeft:
                                {
                                    if ((actionInHand.PossibleBetAmountRange.Right / actionInHand.EffPotBeforeAction).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                // Same comparisons with the pot at the start of the street as the
                                // unit.
                                case ActionParameters.PossibleCallRangeToInitialPotLeft:
                                {
                                    if ((actionInHand.AmountToCall / actionInHand.InitialPotOnStreet).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleCallRangeToInitialPotRight:
                                {
                                    if ((actionInHand.AmountToCall / actionInHand.InitialPotOnStreet).RoundDeviation() >
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToInitialPotLeft:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Right / actionInHand.InitialPotOnStreet).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToInitialPotRight:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Left / actionInHand.InitialPotOnStreet).RoundDeviation() >
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleBetAmountToInitialPotLeft:
                                {
                                    if ((actionInHand.PossibleBetAmountRange.Right / actionInHand.InitialPotOnStreet).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                // Without a previous non-fold action there is no amount to divide
                                // by, and both bounds of the PrevAction parameters reject the
                                // action.
                                case ActionParameters.PossibleCallRangeToPrevActionLeft:
                                {
                                    if (actionInHand.PreviousNonFoldAction == null ||
                                        (actionInHand.AmountToCall / actionInHand.PreviousNonFoldAction.AmountEff)
                                        .RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleCallRangeToPrevActionRight:
                                {
                                    if (actionInHand.PreviousNonFoldAction == null ||
                                        (actionInHand.AmountToCall / actionInHand.PreviousNonFoldAction.AmountEff)
                                        .RoundDeviation() >
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToPrevActionLeft:
                                {
                                    if (actionInHand.PreviousNonFoldAction == null ||
                                        (actionInHand.PossibleRaiseAmountRange.Right /
                                        actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() < par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToPrevActionRight:
                                {
                                    if (actionInHand.PreviousNonFoldAction == null ||
                                        (actionInHand.PossibleRaiseAmountRange.Left /
                                        actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() > par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleBetAmountToPrevActionLeft:
                                {
                                    if (actionInHand.PreviousNonFoldAction == null ||
                                        (actionInHand.PossibleBetAmountRange.Right / actionInHand.PreviousNonFoldAction.AmountEff).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                // Same comparisons with the effective stack as the unit.
                                case ActionParameters.PossibleCallRangeToEffStacksizeLeft:
                                {
                                    if ((actionInHand.AmountToCall / actionInHand.EffStacksize).RoundDeviation() <
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleCallRangeToEffStacksizeRight:
                                {
                                    if ((actionInHand.AmountToCall / actionInHand.EffStacksize).RoundDeviation() >
                                        par.Value) checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToEffStacksizeLeft:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Right / actionInHand.EffStacksize).RoundDeviation() <
                                        par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.PossibleRaiseRangeToEffStacksizeRight:
                                {
                                    if ((actionInHand.PossibleRaiseAmountRange.Left / actionInHand.EffStacksize).RoundDeviation() >
                                        par.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsCallAllinPossible:
                                {
                                    if (!actionInHand.IsCallAllinPossible)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsCallNotAllinPossible:
                                {
                                    if (!actionInHand.IsCallNotAllinPossible)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsRaiseNotAllinPossible:
                                {
                                    if (!actionInHand.IsRaiseNotAllinPossible)
                                        checkIsOk = false;
                                    break;
                                }
                                // PostedStraddle is nullable: PostedStraddle needs a known true
                                // value, while NotPostedStraddle rejects only a known true, so an
                                // unknown value passes NotPostedStraddle and fails PostedStraddle.
                                case ActionParameters.PostedStraddle:
                                {
                                    if (!actionInHand.PostedStraddle.HasValue || !actionInHand.PostedStraddle.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.NotPostedStraddle:
                                {
                                    if (actionInHand.PostedStraddle.HasValue && actionInHand.PostedStraddle.Value)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsLimp:
                                {
                                    if (!actionInHand.IsLimp)
                                        checkIsOk = false;
                                    break;
                                }
                                case ActionParameters.IsNotLimp:
                                {
                                    if (actionInHand.IsLimp)
                                        checkIsOk = false;
                                    break;
                                }
                                // This reads whether a limp was possible, independent of whether
                                // the action itself was a limp.
                                case ActionParameters.HadLimpOpp:
                                {
                                    if (!actionInHand.HadLimpOpportunity)
                                        checkIsOk = false;
                                    break;
                                }
                            }

                            // Stop scanning parameters at the first failure.
                            if (!checkIsOk) break;
                        }

                        // Stat ranges are checked only when the analyzer was given an
                        // IActionHitsStatRanges; the single-argument constructor passes null, so
                        // all stat ranges are then skipped. When applied to left villains, at
                        // least one villain still in the hand must hit the ranges; otherwise the
                        // acting player's nickname must.
                        if (checkIsOk && actionInFilter.StatRanges.Count > 0 && iActionHitsStatRanges!= null)
                        {
                            // Any over VillainsLeftInHand is false for an empty list, so with no
                            // villains left the left-villains form fails the action.
                            if (iActionHitsStatRanges == null || (actionInFilter.IsStatRangesAppliedToLeftVillains && !actionInHand.VillainsLeftInHand.Any(v => iActionHitsStatRanges.Hits(v,
                                    actionInFilter.StatRanges, hand.Room, hand.GameTypeProfile, null))) ||
                                (!actionInFilter.IsStatRangesAppliedToLeftVillains && !iActionHitsStatRanges.Hits(actionInHand.Nickname,
                                    actionInFilter.StatRanges, hand.Room, hand.GameTypeProfile, null)))
                                checkIsOk = false;
                        }

                        // A failed action ends this sequence, and the outer loop moves on to the
                        // next sequence under the same hash.
                        if (!checkIsOk) break;

                        // After an action with a nonzero PlayerId passes every test, its nickname
                        // is bound to that id tentatively unless the nickname is already bound in
                        // either list.
                        if (filter.UsesPlayersIds && checkIsOk && actionInFilter.PlayerId != 0 &&
                            !playersWithUnknownPlayerId.Union(playersWithUnknownPlayerIdAfterCurrentAction)
                                .Any(x => x.Nickname == actionInHand.Nickname))
                        {
                            //if we meet player with unknown PlayerId and his nickname is unknown(for us), then save that player to list, so after short way, we can ban other nickname for that PlayerId
                            playersWithUnknownPlayerIdAfterCurrentAction.Add(
                                new PlayerBinding
                                {
                                    PlayerId = actionInFilter.PlayerId,
                                    Nickname = actionInHand.Nickname
                                });
                        }
                    }

                    // Reaching here with checkIsOk true means every filter action of the row
                    // matched this sequence.
                    if (checkIsOk)
                    {
                        // The tentative list is null when the filter does not use player ids, and
                        // nothing is committed.
                        if (playersWithUnknownPlayerIdAfterCurrentAction != null)
                            playersWithUnknownPlayerId.AddRange(playersWithUnknownPlayerIdAfterCurrentAction);

                        return true;
                    }
                }
            }

            // No row matched any sequence, and bindings from this call were not committed.
            return false;
        }

        /// <summary>
        ///     Checks the hand options.
        /// </summary>
        /// <param name="hand">The hand.</param>
        /// <param name="handOptions">The hand options.</param>
        /// <returns><c>true</c> if all hand options match, <c>false</c> otherwise.</returns>
        private bool CheckHandOptions(HandRecord hand,
            Dictionary<HandOptionParameters, double> handOptions)
        {
            // Every option must hold; the first failing one returns false, and an empty dictionary
            // accepts the hand. Left and Right keys are inclusive lower and upper bounds: BBLeft
            // 0.5 with BBRight 2 accepts a big blind of 1 and rejects 5.
            foreach (var handOption in handOptions)
            {
                switch (handOption.Key)
                {
                    case HandOptionParameters.BBRight:
                        if (hand.Details.BB > handOption.Value) return false;
                        break;
                    case HandOptionParameters.BBLeft:
                        if (hand.Details.BB < handOption.Value) return false;
                        break;
                    // Hero seat flags come from the constructor and are false when the hero was
                    // not found in the hand.
                    case HandOptionParameters.HeroOnBb:
                        if (!isHeroOnBb) return false;
                        break;
                    case HandOptionParameters.HeroOnSB:
                        if (!isHeroOnSb) return false;
                        break;
                    case HandOptionParameters.HeroOnSBOrBB:
                        if (!isHeroOnBbOrSb) return false;
                        break;
                    case HandOptionParameters.ChipsumLeft:
                        if (hand.ChipsumPlayers < handOption.Value) return false;
                        break;
                    case HandOptionParameters.ChipsumRight:
                        if (hand.ChipsumPlayers > handOption.Value) return false;
                        break;
                    case HandOptionParameters.PlayersInHandLeft:
                        // Player count bounds use every player in the hand record, not only those
                        // still in at some street.
                        if (hand.Players.Count < handOption.Value) return false;
                        break;
                    case HandOptionParameters.PlayersInHandRight:
                        if (hand.Players.Count > handOption.Value) return false;
                        break;
                    case HandOptionParameters.IsZoom:
                        if (!hand.Details.TableType.IsZoom) return false;
                        break;
                    case HandOptionParameters.IsOmaha:
                        if (!hand.Details.TableType.IsOmaha) return false;
                        break;
                    case HandOptionParameters.IsOmahaFive:
                        if (!hand.Details.TableType.IsOmahaFive) return false;
                        break;
                    case HandOptionParameters.IsTexasHoldem:
                        if (!hand.Details.TableType.IsTexasHoldem) return false;
                        break;
                    case HandOptionParameters.AnteLeft:
                        if (hand.Details.Ante < handOption.Value) return false;
                        break;
                    case HandOptionParameters.AnteRight:
                        if (hand.Details.Ante > handOption.Value) return false;
                        break;
                    case HandOptionParameters.FishOnBB:
                        if (!hand.IsFishOnBb) return false;
                        break;
                    case HandOptionParameters.FishOnSB:
                        if (!hand.IsFishOnSb) return false;
                        break;
                    // FishOnSBorBB needs a fish on at least one blind; RegsOnBlinds needs a fish
                    // on neither.
                    case HandOptionParameters.FishOnSBorBB:
                        if (!hand.IsFishOnSb && !hand.IsFishOnBb) return false;
                        break;
                    case HandOptionParameters.RegsOnBlinds:
                        if (hand.IsFishOnSb || hand.IsFishOnBb) return false;
                        break;
                    case HandOptionParameters.SomebodyPostedBlindsOutOfQueue:
                        if (!hand.SomebodyPostedBlindsOutOfQueue) return false;
                        break;
                    // The big-blind upper bound is applied only to tables that are not
                    // postflop-only.
                    case HandOptionParameters.BBHiddenRight:
                        if (hand.Details.BB > handOption.Value && !hand.Details.TableType.IsPostflopOnly) return false;
                        break;
                    // Applies only to postflop-only tables with a hero record whose BuyIn is not
                    // almost zero, with 1e-05 passed to IsAlmostZero; then BuyInForLockedPackages
                    // must not exceed the value. This reads the record's Hero, not HeroPlayer.
                    case HandOptionParameters.BuyInHiddenRight:
                        if (hand.Details.TableType.IsPostflopOnly && hand.Hero != null &&
                            !global::Common.DoubleExtensions.IsAlmostZero(hand.Hero.BuyIn, 1e-05) &&  hand.Hero.BuyInForLockedPackages > handOption.Value) return false;
                        break;
                    // HasStraddle and HasNoStraddle are opposite tests, so setting both rejects
                    // every hand.
                    case HandOptionParameters.HasStraddle:
                        if (!hand.HasStraddle) return false;
                        break;
                    case HandOptionParameters.HasNoStraddle:
                        if (hand.HasStraddle) return false;
                        break;
                    case HandOptionParameters.HeroOnStraddle:
                        if (!hand.HeroOnStraddle) return false;
                        break;
                    case HandOptionParameters.IsFishOnStraddle:
                        if (!hand.IsFishOnStraddle) return false;
                        break;
                    case HandOptionParameters.IsRegOnStraddle:
                        if (!hand.IsRegOnStraddle) return false;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Ties a filter PlayerId to the nickname it matched within one player's check. As a
        /// struct, a missing binding from FirstOrDefault is the default value with a null Nickname
        /// and PlayerId 0 rather than null, so its fields can be read without a null check, and
        /// Union and Equals compare it field by field.
        /// </summary>
        private struct PlayerBinding
        {
            public string Nickname;
            public int PlayerId;
        }
    }
}
