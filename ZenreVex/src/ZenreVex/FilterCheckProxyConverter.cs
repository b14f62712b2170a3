/*
 * Builds a FilterCheckProxy from a Filter: it precomputes flags, range masks, short ids, a
 * position mask and per-street action rows. Convert fills the summary fields and passes each
 * sorted street to ConvertActionStreet. That method converts the street's cloned action rows and,
 * on the last action street, builds alternative opponent rows through AddOppRow. AddOppRow swaps
 * the type of a row's final player action and hands the retyped clone to ConvertEffectivePars.
 * ConvertEffectivePars rewrites the clone's sizing and all-in parameters according to the original
 * action's type. Any failure is logged and rethrown as InvalidOperationException naming the
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using dalbeRel;
using ZenreVex.DataModel;

namespace ZenreVex
{
    /// <summary>
    /// The class has no fields; each call builds new objects, and the only outside state read is
    /// the ConfigStatsBuilding.I flag in ConvertActionStreet.
    /// </summary>
    public class FilterCheckProxyConverter : IConverter<Filter, FilterCheckProxy>
    {
        public FilterCheckProxy Convert(Filter filter)
        {
            // The null check sits inside the try, so a null filter reaches callers as an
            // InvalidOperationException wrapping the ArgumentNullException, with an empty name in
            // the message.
            try
            {
                if (filter == null)
                    throw new ArgumentNullException(nameof(filter));

                // The two range flags only test whether a true or a false entry exists, so a range
                // with no entries counts as both empty and full. IsFullPreflopRange may be
                // overwritten below with the hand strength's own value.
                var proxy = new FilterCheckProxy
                {
                    LastActionStreet = filter.GetLastActionsStreet(),
                    LastHandSrengthStreet = filter.HandStregth.Card.LastStreet(),
                    VsHeroFilter = filter.IsVsHeroFilter(),
                    IsEmptyPreflopRange = !filter.HandStregth.PreflopRange.Contains(true),
                    IsFullPreflopRange = !filter.HandStregth.PreflopRange.Contains(false),
                    BaseFilter = filter,
                    BaseFilterShortId = filter.Id.GetFilterShortId(),
                    UsesPlayersIds = filter.GetAllActions().Any(p => p.PlayerId != 0),
                };

                // LastStreet is the later of the last action street and the last street the
                // hand-strength cards refer to.
                proxy.LastStreet = StreetsHelper.MaxStreet(proxy.LastActionStreet, proxy.LastHandSrengthStreet);

                // With no last action street, StreetActions stays unset, so no opponent rows are
                // built.
                if (proxy.LastActionStreet != null)
                {

                    // Only a street whose Street equals LastActionStreet is passed lastStreet
                    // true, which enables the ExcludeRegVsFish marking and opponent rows in
                    // ConvertActionStreet.
                    proxy.StreetActions =
                        filter.StreetsSorted().Select(h
                                => ConvertActionStreet(h, h.Street == proxy.LastActionStreet, filter))
                            .ToList();
                }

                // Hand-strength fields are filled only when cards exist and at least one preflop
                // hand is selected.
                if (filter.HandStregth?.Card != null && !proxy.IsEmptyPreflopRange)
                {
                    var isEmptyCards = filter.HandStregth.Card.IsEmpty;
                    var isNotFullRange = filter.HandStregth.PreflopRange.Contains(false);

                    // Empty cards with a full range constrain nothing and are skipped. Example:
                    // cards empty and range all true gives isEmptyCards true and isNotFullRange
                    // false, so HandStrengthProxy stays null.
                    if (!isEmptyCards || isNotFullRange)
                    {
                        proxy.HandStrengthProxy = filter.HandStregth.Card.GetHandStrengthProxy();

                        var hSF = filter.HandStregth;
                        // True only for a full range with no card expression at all.
                        proxy.IsJustFullPreflopRange = hSF.IsFullPreflopRange && string.IsNullOrEmpty(proxy.HandStrengthProxy?.Exression);
                        proxy.IsFullPreflopRange = hSF.IsFullPreflopRange;
                        proxy.PreflopRangeMask = hSF.PreflopRange.ToBitArray();
                        // Because && binds tighter than ||, a known hand is required when the
                        // range is partial with some hand selected, or when a non-empty expression
                        // reports RequiresKnowCards.
                        proxy.RequireKnownHand = !hSF.IsFullPreflopRange && hSF.PreflopRange.Cast<bool>().Contains(true) ||
                                                !string.IsNullOrEmpty(proxy.HandStrengthProxy?.Exression) && proxy.HandStrengthProxy.RequiresKnowCards;
                    }
                }

                proxy.LastHerosActionTypeInFilter = filter.GetLastPlayersAction();
                // Reads as A || (B && C). A is a range neither empty nor full. B is a
                // HandStrengthProxy whose expression is not empty together with an empty range. C
                // is non-empty cards, where a null Card counts as empty. Example: full range,
                // expression present and cards set give false || (true && true), so true; an empty
                // range with no proxy gives false.
                proxy.HasHandStrengthConditions =
                        !(proxy.IsEmptyPreflopRange || proxy.IsFullPreflopRange) ||
                        !(proxy.HandStrengthProxy == null ||
                            string.IsNullOrEmpty(proxy.HandStrengthProxy.Exression) &&
                            proxy.IsEmptyPreflopRange) && (!(filter.HandStregth.Card?.IsEmpty ?? true));

                proxy.FilterGroupsShortIdsHoldem = filter.GetPostflopGroupsIdsHoldem().Select(h => h.GetFilterGroupShortId()).ToList();
                proxy.FilterGroupsShortIdsOmaha = filter.GetPostflopGroupsIdsOmaha().Select(h => h.GetFilterGroupShortId()).ToList();
                proxy.BoardGroupsShortIds = filter.GetBoardGroupIds().Select(h => h.GetFilterGroupShortId()).ToList();

                proxy.BetSizingOptions = filter.GetBetSizingOptions();

                // The option holds a Positions bit mask; zero is treated as no restriction and
                // widened to all eleven listed positions.
                proxy.PlayersPosition = (Positions)filter.HandOptions.GetValue(HandOptionParameters.PlayersPosition).ToInt();

                if (proxy.PlayersPosition == 0)
                    proxy.PlayersPosition = Positions.Straddle |
                                            Positions.UTG |
                                            Positions.UTG1 |
                                            Positions.UTG2 |
                                            Positions.MP |
                                            Positions.MP1 |
                                            Positions.MP2 |
                                            Positions.CO |
                                            Positions.BTN |
                                            Positions.SB |
                                            Positions.BB;

                // With a single preflop action row, the mask is intersected with each player
                // action's own mask, skipping masks that already allow every position. Example:
                // BTN|SB|BB intersected with CO|BTN leaves BTN, and two disjoint masks leave zero.
                if (filter.HasMultiplePreflopActionRows() == false)
                {
                    foreach (var maskBeUsed in filter.GetAllActions().Where(p => p.IsPlayersAction &&
                                    p.Positions != (Positions.Straddle |
                                                    Positions.UTG |
                                                    Positions.UTG1 |
                                                    Positions.UTG2 |
                                                    Positions.MP |
                                                    Positions.MP1 |
                                                    Positions.MP2 |
                                                    Positions.CO |
                                                    Positions.BTN |
                                                    Positions.SB |
                                                    Positions.BB))
                                .Select(x => x.Positions))
                    {
                        proxy.PlayersPosition = proxy.PlayersPosition & maskBeUsed;
                    }
                }

                return proxy;
            }
            catch (Exception exc)
            {
                // The exception is logged before wrapping, so the filter name appears both in the
                // log and in the new message.
                Logger.Main.LogException($"in FilterCheckProxy.Convert: {filter?.Name}", exc);
                throw new InvalidOperationException($"Corrupted filter : {filter?.Name}", exc);
            }
        }

        /// <summary>
        /// Turns one street's options into a StreetInFilter. On the last street it either adds
        /// opponent alternatives for each row's final player action or flags that they are not
        /// needed.
        /// </summary>
        private StreetInFilter ConvertActionStreet(
            StreetFilterOptions actionStreet,
            bool lastStreet,
            Filter inFilter)
        {
            var cloner = new ObjectCopierProto();

            // clonning
            var options = actionStreet.CloneByProto();
            // ActionsCase below is built from these rows returned by cloner.Clone, while
            // HitActionHashes comes from options, so the ExcludeRegVsFish additions show only in
            // ActionsCase.
            var actionRows = options.ActionRows.Select(cloner.Clone<ActionRow>).ToList();

            // Applies only on the last street, when the config flag is on and no action anywhere
            // in the filter sets IsFish, IsReg or IsFishOrAtLeast2RegsLeft. It then sets
            // ExcludeRegVsFish to 1 on each row's last player action. Pars.Add throws if the key
            // is already there, which Convert wraps as InvalidOperationException.
            if (lastStreet && ConfigStatsBuilding.I.AutoHeroIsFishOr1RegLeft &&
                inFilter.GetAllActions().Any(p =>
                    p.Pars.ContainsKey(ActionParameters.IsFish) ||
                    p.Pars.ContainsKey(ActionParameters.IsReg) ||
                    p.Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft)) == false)
            {
                foreach (var actionRow in actionRows)
                {
                    var islastHuman = actionRow.Actions.LastOrDefault(p => p.IsPlayersAction);

                    if (islastHuman != null)
                        islastHuman.Pars.Add(ActionParameters.ExcludeRegVsFish, 1);
                }
            }

            // StreetDetails equal to its default is stored as null.
            var street = new StreetInFilter
            {
                Street = actionStreet.Street,
                StreetDetails = actionStreet.StreetDetails != null && !actionStreet.StreetDetails.IsDefault() 
                    ? actionStreet.StreetDetails : null,
                IsLastStreet = lastStreet,
                HasAction = actionStreet.HasAction(),
                ActionsCase = actionRows.Select(ConvertActionRow).ToList(),
                HitActionHashes = options.GetActionsHashes().ToList(),
            };

            if (lastStreet)
            {
                // A hand strength with its own conditions or a partial preflop range skips
                // opponent rows and only sets CheckOppsIsNotRequired.
                if (inFilter.HandStregth != null &&
                    (inFilter.HandStregth.ContainsHandStrengthConditions ||
                    inFilter.HandStregth.IsPartialPreflopRange))
                {
                    street.CheckOppsIsNotRequired = true;
                }
                else
                {
                    // Each row is judged by its final action alone; an empty row, or one ending in
                    // a non-player action, yields no alternatives.
                    foreach (var humanActionRow in actionRows.Select(p => p.Actions))
                    {
                        var bilder = humanActionRow.LastOrDefault();

                        if (bilder == null || bilder.IsPlayersAction == false)
                        {
                            continue;
                        }

                        // Each case lists the types substituted for the final action. Check
                        // becomes Bet after preflop and Raise preflop; Bet yields Check and a
                        // second Bet with rewritten parameters; Raise adds a Check only preflop.
                        // Any other type adds nothing.
                        switch (bilder.Type)
                        {

                            case ActionTypes.Check:
                                {
                                    if (actionStreet.Street != Streets.Preflop)
                                    {
                                        AddOppRow(ActionTypes.Bet, humanActionRow, street, bilder);
                                    }
                                    else
                                    {
                                        AddOppRow(ActionTypes.Raise, humanActionRow, street, bilder);
                                    }

                                    break;
                                }
                            case ActionTypes.Fold:
                                {
                                    AddOppRow(ActionTypes.Raise, humanActionRow, street, bilder);
                                    AddOppRow(ActionTypes.Call, humanActionRow, street, bilder);
                                    break;
                                }
                            case ActionTypes.Call:
                                {
                                    AddOppRow(ActionTypes.Raise, humanActionRow, street, bilder);
                                    AddOppRow(ActionTypes.Fold, humanActionRow, street, bilder);
                                    break;
                                }
                            case ActionTypes.Bet:
                                {
                                    AddOppRow(ActionTypes.Check, humanActionRow, street, bilder);
                                    AddOppRow(ActionTypes.Bet, humanActionRow, street, bilder);
                                    break;
                                }
                            case ActionTypes.Raise:
                                {
                                    AddOppRow(ActionTypes.Raise, humanActionRow, street, bilder);
                                    AddOppRow(ActionTypes.Call, humanActionRow, street, bilder);
                                    AddOppRow(ActionTypes.Fold, humanActionRow, street, bilder);

                                    if (actionStreet.Street == Streets.Preflop)
                                    {
                                        AddOppRow(ActionTypes.Check, humanActionRow, street, bilder);
                                    }

                                    break;
                                }
                        }
                    }
                }
            }
            return street;
        }

        private ActionInFilterRow ConvertActionRow(ActionRow row)
            => ConvertActionRow(row.Actions);

        /// <summary>
        /// The hash is built by AggregateToStr from the short abbreviation of each action type, so
        /// it depends on the types only, not on parameters.
        /// </summary>
        private ActionInFilterRow ConvertActionRow(List<ActionInFilter> actions) =>
            new ActionInFilterRow()
        {
            Actions = actions,
            ActionsHash = actions.AggregateToStr(h => h.Type.ToShortAbr())
        };

        /// <summary>
        /// The copied list drops bilder and appends the retyped clone, so the clone takes bilder's
        /// place as the final action. The new row holds the clone object itself, so the parameter
        /// rewrite done after the row is added still shows in ActionsOpp. The hash uses types only
        /// and is unaffected by that rewrite.
        /// </summary>
        private void AddOppRow(
            ActionTypes type, List<ActionInFilter> humanActionRow,
            StreetInFilter street, ActionInFilter bilder)
        {
            var acts = humanActionRow.ToList();
            var clone = bilder.CloneByProto();
            clone.Type = type;
            acts.Remove(bilder);
            acts.Add(clone);

            street.ActionsOpp.Add(ConvertActionRow(acts));
            street.OppActionHashes.Add(acts.AggregateToStr(h => h.Type.ToShortAbr()));

            // The rewrite is chosen by bilder's original type, not the clone's new type.
            ConvertEffectivePars(bilder, currentActionPars: clone.Pars);
        }

        /// <summary>
        /// Every mapping into effective, possible-range and possibility keys must run before the
        /// RemoveIfExists calls delete the Amount and BetSize sources, or the values would be lost.
        /// </summary>
        private void ConvertEffectivePars(ActionInFilter bilder, Dictionary<ActionParameters, double> currentActionPars)
        {
            // Writes par's value into efSlPar only when efSlPar is missing or smaller, so the
            // target keeps the larger value. Example: par 20 with the target absent sets 20, a
            // target of 30 stays 30, and a target of 10 becomes 20. moveOnly also deletes the
            // source, and a missing par changes nothing.
            void AddEffective(Dictionary<ActionParameters, double> pars, ActionParameters par,
                                  ActionParameters efSlPar, bool moveOnly = false)
            {
                if (pars.ContainsKey(par))
                {
                    if (pars.ContainsKey(efSlPar) == false || pars[efSlPar] < pars[par])
                        pars.AddOrSet(efSlPar, pars[par]);

                    if (moveOnly)
                        pars.Remove(par);
                }
            }

            // These effective-stack mappings apply for every original type, before the
            // type-specific ones.
            AddEffective(currentActionPars, ActionParameters.AmountInBBLeft, ActionParameters.EffStacksizeInBBLeft);
            AddEffective(currentActionPars, ActionParameters.AmountInMLeft, ActionParameters.EffStacksizeInMLeft);
            AddEffective(currentActionPars, ActionParameters.AmountToInitialPotLeft, ActionParameters.EffStacksizeToInitPotLeft);
            AddEffective(currentActionPars, ActionParameters.AmountToPotLeft, ActionParameters.EffStacksizeToPotLeft);
            AddEffective(currentActionPars, ActionParameters.AmountToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionLeft);

            // Both source flags are removed, leaving only their counterparts on the clone.
            AddEffective(currentActionPars, ActionParameters.IsFirstRaiseOnStreet, ActionParameters.IsFirstRaiseOnStreetPossible, moveOnly: true);
            AddEffective(currentActionPars, ActionParameters.IsLimp, ActionParameters.HadLimpOpp, moveOnly: true);

            // The target is the call range for a Call original and the raise range otherwise. The
            // source key is not removed here but by the later RemoveIfExists calls.
            void MoveRatioPars(ActionParameters par, ActionParameters callPar, ActionParameters raisePar)
            {
                if (currentActionPars.ContainsKey(par))
                {
                    var targetPar = bilder.Type == ActionTypes.Call ? callPar : raisePar;

                    AddEffective(currentActionPars, par, targetPar);
                }
            }

            // Calls and raises map both Left and Right bounds, whereas a Bet maps only Left
            // bounds, so its Right values are simply dropped.
            if (bilder.Type == ActionTypes.Call || bilder.Type == ActionTypes.Raise)
            {
                MoveRatioPars(ActionParameters.AmountInBBLeft, ActionParameters.PossibleCallRangeInBBLeft, ActionParameters.PossibleRaiseRangeInBBLeft);
                MoveRatioPars(ActionParameters.AmountInBBRight, ActionParameters.PossibleCallRangeInBBRight, ActionParameters.PossibleRaiseRangeInBBRight);
                MoveRatioPars(ActionParameters.AmountInMLeft, ActionParameters.PossibleCallRangeInMLeft, ActionParameters.PossibleRaiseRangeInMLeft);
                MoveRatioPars(ActionParameters.AmountInMRight, ActionParameters.PossibleCallRangeInMRight, ActionParameters.PossibleRaiseRangeInMRight);
                MoveRatioPars(ActionParameters.AmountToPotLeft, ActionParameters.PossibleCallRangeToPotLeft, ActionParameters.PossibleRaiseRangeToPotLeft);
                MoveRatioPars(ActionParameters.AmountToPotRight, ActionParameters.PossibleCallRangeToPotRight, ActionParameters.PossibleRaiseRangeToPotRight);
                MoveRatioPars(ActionParameters.AmountToInitialPotLeft, ActionParameters.PossibleCallRangeToInitialPotLeft, ActionParameters.PossibleRaiseRangeToInitialPotLeft);
                MoveRatioPars(ActionParameters.AmountToInitialPotRight, ActionParameters.PossibleCallRangeToInitialPotRight, ActionParameters.PossibleRaiseRangeToInitialPotRight);
                MoveRatioPars(ActionParameters.AmountToPrevActionLeft, ActionParameters.PossibleCallRangeToPrevActionLeft, ActionParameters.PossibleRaiseRangeToPrevActionLeft);
                MoveRatioPars(ActionParameters.AmountToPrevActionRight, ActionParameters.PossibleCallRangeToPrevActionRight, ActionParameters.PossibleRaiseRangeToPrevActionRight);
                MoveRatioPars(ActionParameters.BetSizeToEffStackLeft, ActionParameters.PossibleCallRangeToEffStacksizeLeft, ActionParameters.PossibleRaiseRangeToEffStacksizeLeft);
                MoveRatioPars(ActionParameters.BetSizeToEffStackRight, ActionParameters.PossibleCallRangeToEffStacksizeRight, ActionParameters.PossibleRaiseRangeToEffStacksizeRight);
            }

            if (bilder.Type == ActionTypes.Bet)
            {
                AddEffective(currentActionPars, ActionParameters.AmountInBBLeft, ActionParameters.PossibleBetAmountInBBLeft);
                AddEffective(currentActionPars, ActionParameters.AmountInMLeft, ActionParameters.PossibleBetAmountInMLeft);
                AddEffective(currentActionPars, ActionParameters.AmountToPotLeft, ActionParameters.PossibleBetAmountToPotLeft);
                AddEffective(currentActionPars, ActionParameters.AmountToInitialPotLeft, ActionParameters.PossibleBetAmountToInitialPotLeft);
                AddEffective(currentActionPars, ActionParameters.AmountToPrevActionLeft, ActionParameters.PossibleBetAmountToPrevActionLeft);
            }

            // All twelve sizing keys are removed whatever the original type, so a Fold or Check
            // original keeps only the effective-stack values mapped above.
            currentActionPars.RemoveIfExists(ActionParameters.AmountInBBLeft);
            currentActionPars.RemoveIfExists(ActionParameters.AmountInMLeft);
            currentActionPars.RemoveIfExists(ActionParameters.AmountToInitialPotLeft);
            currentActionPars.RemoveIfExists(ActionParameters.AmountToPotLeft);
            currentActionPars.RemoveIfExists(ActionParameters.AmountToPrevActionLeft);
            currentActionPars.RemoveIfExists(ActionParameters.BetSizeToEffStackLeft);
            currentActionPars.RemoveIfExists(ActionParameters.AmountInBBRight);
            currentActionPars.RemoveIfExists(ActionParameters.AmountInMRight);
            currentActionPars.RemoveIfExists(ActionParameters.AmountToInitialPotRight);
            currentActionPars.RemoveIfExists(ActionParameters.AmountToPotRight);
            currentActionPars.RemoveIfExists(ActionParameters.AmountToPrevActionRight);
            currentActionPars.RemoveIfExists(ActionParameters.BetSizeToEffStackRight);

            // All-in flags map by original type: Raise keeps only the not-all-in possibility, Call
            // keeps both, and for other types they are just removed below.
            if (bilder.Type == ActionTypes.Raise)
            {
                AddEffective(currentActionPars, ActionParameters.ExcludeAllin, ActionParameters.IsRaiseNotAllinPossible);
            }
            else if (bilder.Type == ActionTypes.Call)
            {
                AddEffective(currentActionPars, ActionParameters.OnlyAllin, ActionParameters.IsCallAllinPossible);
                AddEffective(currentActionPars, ActionParameters.ExcludeAllin, ActionParameters.IsCallNotAllinPossible);
            }

            currentActionPars.RemoveIfExists(ActionParameters.OnlyAllin);
            currentActionPars.RemoveIfExists(ActionParameters.ExcludeAllin);

            if (bilder.Type == ActionTypes.Raise)
            {
                // Dictionary.Add throws if IsRaisePossible is already on the clone, which Convert
                // reports as a corrupted filter.
                currentActionPars.Add(ActionParameters.IsRaisePossible, 1);
            }
        }
    }
}
