/*
 * Builds and edits a `Filter` through a fluent chain of properties and methods, each returning the
 * same `StatBuilder`. It tracks a cursor of the current street, action row and action. Street and
 * row calls move the row cursor, action calls append to it, and parameter or position calls change
 * the last added action. When auto-naming is on, many steps also rewrite the filter name through
 * `PackageNameHelper`. `Compile` hands back the filter as it stands, while `Build` requires a
 * name, sorts its parameters and then either creates the filter with a new id or saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Builders;
using ZenreVex.Packages;
using ZenreVex.Poker;
using h2ncoreNet;
using dalbeRel;
using Placeholders;

namespace ZenreVex.Model
{
    /// <summary>
    /// Mutable builder: every call edits the one `filter` instance, so a builder must not be shared
    /// between two chains.
    /// </summary>
    public class StatBuilder
    {
        /// <summary>
        /// The filter being shaped. `Clone` replaces it with a copy, and both `Compile` and `Build`
        /// return this same instance.
        /// </summary>
        private Filter filter = new Filter();

        /// <summary>
        /// Cursor state. `street` picks which street options `AddAction`, `Or`, `Pot` and
        /// `PlayersCount` touch, `actionRow` receives new actions, and `action` is the target of
        /// `With`, `Remove`, `From` and `Id`.
        /// </summary>
        private Streets street;
        private ActionRow actionRow;
        private ActionInFilter action;

        /// <summary>
        /// When false, `AutoName` is a no-op. `eachRow` is a one-shot flag that the next
        /// `AddAction` or `Street` call clears.
        /// </summary>
        private bool autoNaming;
        private bool eachRow;

        /// <summary>
        /// A null name is accepted here, but `Build` later throws unless a name has been set by
        /// then.
        /// </summary>
        public static StatBuilder Create(string name = null)
        {
            return new StatBuilder().Name(name);
        }

        /// <summary>
        /// Keeps the source name and turns auto-naming on, so further chained steps keep rewriting
        /// the copied name.
        /// </summary>
        public static StatBuilder Clone(Filter filter)
        {
            return Clone(filter, filter.Name, true);
        }

        /// <summary>
        /// Copies the filter through the factory, then points the cursor at the last street with
        /// actions, the last row and the last action. Chained calls therefore continue after the
        /// existing content. When no street has actions, the cursor falls back to
        /// `default(Streets)`.
        /// </summary>
        public static StatBuilder Clone(Filter filter, string name, bool autoNaming = false)
        {
            var clonedFilter = Workflow.Get<Factory<Filter>>().CloneObject(name ?? filter.Name, filter);
            return new StatBuilder
            {
                filter = clonedFilter,
                street = clonedFilter.GetLastActionsStreet() ?? default(Streets),
                actionRow = clonedFilter.GetAllActionRows.LastOrDefault(),
                action = clonedFilter.GetAllActions().LastOrDefault(),
                autoNaming = autoNaming
            };
        }

        /// <summary>
        /// Getter with a side effect: the next `AddAction` adds its single action to every row of
        /// the current street instead of only the current row.
        /// </summary>
        public StatBuilder EachRow { get { eachRow = true; return this; } }

        public StatBuilder Straddle => WithHandOption(HandOptionParameters.HasStraddle);
        public StatBuilder NoStraddle => WithHandOption(HandOptionParameters.HasNoStraddle);
        public StatBuilder HeroOnStraddle => WithHandOption(HandOptionParameters.HeroOnStraddle);
        public StatBuilder PostedStraddle => With(ActionParameters.PostedStraddle);
        public StatBuilder NotPostedStraddle => With(ActionParameters.NotPostedStraddle);

        /// <summary>
        /// `Bluff` always appends " Bluff" to the name through `Name`, whatever the auto-naming
        /// setting, and then the flop hand card is set.
        /// </summary>
        public StatBuilder FlopRaiseBluff => Bluff.FlopHand((RelevantHandValue)198145);
        public StatBuilder FlopHand(RelevantHandValue value) => HandStrength(h => h.FlopHand(value));
        public StatBuilder RiverHand(RelevantHandValue value) => HandStrength(h => h.RiverHand(value));

        public StatBuilder BluffFlop => Bluff.FlopHand((RelevantHandValue)1);
        public StatBuilder BluffTurn => Bluff.TurnHand((RelevantHandValue)132097);
        public StatBuilder BluffRiver => Bluff.RiverHand((RelevantHandValue)132097);

        public StatBuilder TurnHand(RelevantHandValue value) => HandStrength(h => h.TurnHand(value));
        /// <summary>
        /// This overload replaces the hand-strength card but leaves the name alone, unlike the
        /// `HandStrengthCard` overload below.
        /// </summary>
        public StatBuilder HandStrength(Func<HandStrengthCardBuilder, HandStrengthCardBuilder> action)
        {
            filter.HandStregth.Card = action(new HandStrengthCardBuilder()).Build();
            return this;
        }
        public StatBuilder HandStrength(HandStrengthCard card)
        {
            filter.HandStregth.Card = card;
            return AutoName(PackageNameHelper.AddStreet(filter.Name));
        }

        public StatBuilder Flop => Street(Streets.Flop);
        public StatBuilder Turn => Street(Streets.Turn);
        public StatBuilder River => Street(Streets.River);
        /// <summary>
        /// The name is updated before the new row is added. The appended `ActionRow` becomes the
        /// current row, so actions added next land on this street. Resetting `eachRow` stops a
        /// pending `EachRow` from applying across a street change.
        /// </summary>
        public StatBuilder Street(Streets street)
        {
            this.street = street;
            if (autoNaming)
                AutoName(PackageNameHelper.AddStreet(filter.Name));
            filter.GetOrCreateStreetOptions(street).ActionRows.Add(actionRow = new ActionRow());
            eachRow = false;
            return this;
        }

        /// <summary>
        /// Starts an alternative row on the current street, and later actions go into it. Because
        /// the rename helpers work on a single action sequence, this throws when auto-naming is on.
        /// The new row is requested before that check runs.
        /// </summary>
        public StatBuilder Or
        {
            get
            {
                actionRow = filter.GetOrCreateStreetOptions(street).CreateActionRow();
                return ThrowIfAutoNaming("Calling Or");
            }
        }

        /// <summary>
        /// Player actions rename the filter with the action type. The villain variants below add
        /// actions without touching the name.
        /// </summary>
        public StatBuilder PlayerRaises { get { AddAction(ActionTypes.Raise).IsPlayersAction = true; return AutoNameAction(ActionTypes.Raise); } }
        public StatBuilder PlayerCalls { get { AddAction(ActionTypes.Call).IsPlayersAction = true; return AutoNameAction(ActionTypes.Call); } }
        public StatBuilder PlayerFolds { get { AddAction(ActionTypes.Fold).IsPlayersAction = true; return AutoNameAction(ActionTypes.Fold); } }
        public StatBuilder PlayerBets { get { AddAction(ActionTypes.Bet).IsPlayersAction = true; return AutoNameAction(ActionTypes.Bet); } }
        public StatBuilder PlayerChecks { get { AddAction(ActionTypes.Check).IsPlayersAction = true; return AutoNameAction(ActionTypes.Check); } }

        public StatBuilder VillainRaises { get { AddAction(ActionTypes.Raise).IsVillainsAction = true; return this; } }
        public StatBuilder VillainCalls { get { AddAction(ActionTypes.Call).IsVillainsAction = true; return this; } }
        public StatBuilder VillainFolds { get { AddAction(ActionTypes.Fold).IsVillainsAction = true; return this; } }
        public StatBuilder VillainBets { get { AddAction(ActionTypes.Bet).IsVillainsAction = true; return this; } }
        public StatBuilder VillainChecks { get { AddAction(ActionTypes.Check).IsVillainsAction = true; return this; } }
        /// <summary>
        /// Traced: adds a villain call, marks it as fish (which removes `IsReg`), sets its amount
        /// to 0.9–1 bb and flags it as the first player's action. `FromNotBB` then allows every
        /// position except BB and may rename through `SetVsPositions`.
        /// </summary>
        public StatBuilder VillainLimps => VillainCalls.IsFish.BetSize(0.9, 1).FirstPlayersAction.FromNotBB;

        public StatBuilder HU => PlayersCount(2);
        public StatBuilder MultiPot => PlayersCount(3, 10);
        public StatBuilder PlayersCount(int count) => PlayersCount(count, count);
        /// <summary>
        /// Writes to the current street's options through `GetStreetOptions`, not
        /// `GetOrCreateStreetOptions`. `HU` gives the range 2–2 and `MultiPot` gives 3–10.
        /// </summary>
        public StatBuilder PlayersCount(int min, int max)
        {
            filter.GetStreetOptions(street).GetOrCreateStreetDetails().InitialPlayersCountRange = new Range(min, max);
            return this;
        }

        /// <summary>
        /// Restricts the current action to `pos`. Renaming is skipped when the name is null. It
        /// uses `SetPositions` for a player action and `SetVsPositions` otherwise, and only takes
        /// effect under auto-naming.
        /// </summary>
        public StatBuilder From(Positions pos)
        {
            if (action == null) throw new InvalidOperationException("Can't set position to undefined action");
            if (filter.Name != null)
            {
                if (action.IsPlayersAction)
                    AutoName(PackageNameHelper.SetPositions(pos, filter.Name));
                else
                    AutoName(PackageNameHelper.SetVsPositions(pos, filter.Name));
            }
            action.Positions = pos;
            return this;
        }

        /// <summary>
        /// The position shortcuts below pass one flag or a bitwise-OR of several. `FromNotBB`
        /// includes `Straddle` but leaves out `BB`.
        /// </summary>
        public StatBuilder FromUtgBtn => From(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN);
        public StatBuilder FromMP2 => From(Positions.MP2);
        public StatBuilder FromMP1 => From(Positions.MP1);
        public StatBuilder FromBTN => From(Positions.BTN);
        public StatBuilder FromBtnCo => From(Positions.CO | Positions.BTN);
        public StatBuilder FromSB => From(Positions.SB);
        public StatBuilder FromBB => From(Positions.BB);
        public StatBuilder FromCO => From(Positions.CO);
        public StatBuilder FromBlinds => From(Positions.SB | Positions.BB);
        public StatBuilder FromUtgCo => From(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO);
        public StatBuilder FromEP => From(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);
        public StatBuilder FromNotBB => From(Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB);


        public StatBuilder FirstNonFoldAction => With(ActionParameters.IsFirstNonFoldActionOnStreet);
        public StatBuilder LastNonFoldAction => With(ActionParameters.IsLastNonFoldActionOnStreet);
        public StatBuilder FirstPlayersAction => With(ActionParameters.IsFirstPlayersActionOnStreet);
        public StatBuilder LastPlayersAction => With(ActionParameters.IsLastPlayersActionOnStreet);

        /// <summary>
        /// Range helpers set the paired `…Left` and `…Right` parameters on the current action. The
        /// `Min` and `Greater` forms set only the left bound, and `EffStackUpTo` sets only the
        /// right bound.
        /// </summary>
        public StatBuilder Stack(double left, double right) => With(ActionParameters.StacksizeInBBLeft, left).With(ActionParameters.StacksizeInBBRight, right);
        public StatBuilder StackMin(double left) => With(ActionParameters.StacksizeInBBLeft, left);
        public StatBuilder EffStacksize(double left, double right) => With(ActionParameters.EffStacksizeInBBLeft, left).With(ActionParameters.EffStacksizeInBBRight, right);
        public StatBuilder EffStacksizeMin(double left) => With(ActionParameters.EffStacksizeInBBLeft, left);
        public StatBuilder EffStackAmongVpipMin(double value) => With(ActionParameters.EffStacksizeAmongVpipedInBBLeft, value);
        public StatBuilder EffStackUpTo(double value) => With(ActionParameters.EffStacksizeInBBRight, value);
        public StatBuilder EffStackGreater(double value) => With(ActionParameters.EffStacksizeInBBLeft, value);
        public StatBuilder IsHero => With(ActionParameters.IsHeroByNickname);
        /// <summary>
        /// `IsFish` and `IsReg` each remove the other, so at most one of them stays on the action
        /// after either call.
        /// </summary>
        public StatBuilder IsFish => With(ActionParameters.IsFish).Remove(ActionParameters.IsReg);
        public StatBuilder IsReg => With(ActionParameters.IsReg).Remove(ActionParameters.IsFish);
        public StatBuilder FirstRaiseOnStreet => With(ActionParameters.IsFirstRaiseOnStreet);

        public StatBuilder BetSize(double left, double right) => With(ActionParameters.AmountInBBLeft, left).With(ActionParameters.AmountInBBRight, right);
        public StatBuilder BetToPot(double left, double right) => With(ActionParameters.AmountToPotLeft, left).With(ActionParameters.AmountToPotRight, right);
        public StatBuilder BetToPotMin(double left) => With(ActionParameters.AmountToPotLeft, left);
        public StatBuilder BetToEffStack(double left, double right) => With(ActionParameters.BetSizeToEffStackLeft, left).With(ActionParameters.BetSizeToEffStackRight, right);
        public StatBuilder BetToEffStackMin(double left) => With(ActionParameters.BetSizeToEffStackLeft, left);
        public StatBuilder BetToEffStackMax(double right) => With(ActionParameters.BetSizeToEffStackRight, right);
        public StatBuilder BetToPrevSize(double left, double right) => With(ActionParameters.AmountToPrevActionLeft, left).With(ActionParameters.AmountToPrevActionRight, right);

        public StatBuilder IsNotLimp => With(ActionParameters.IsNotLimp);
        public StatBuilder IsNotAllin => With(ActionParameters.ExcludeAllin);

        /// <summary>
        /// `IP` and `OOP` also add a name parameter under auto-naming. The postflop variants below
        /// only set the action parameter.
        /// </summary>
        public StatBuilder IP => With(ActionParameters.IsInPositionToEveryone).AutoName(PackageNameHelper.AddParameter(filter.Name, "IP"));
        public StatBuilder OOP => With(ActionParameters.IsOutOfPositionToEveryone).AutoName(PackageNameHelper.AddParameter(filter.Name, "OOP"));
        public StatBuilder IPPostflop => With(ActionParameters.IsInPositionPostflopToAllVpiped);
        public StatBuilder OOPPostflop => With(ActionParameters.IsOutOfPositionPostflopToAllVpiped);

        /// <summary>
        /// Returns the new action itself rather than the builder, so callers can set flags such as
        /// `IsPlayersAction`. With `EachRow`, the same instance is added to every row, so later
        /// `With` calls change it in all of them. Otherwise a row is created only when none is
        /// current.
        /// </summary>
        public ActionInFilter AddAction(ActionTypes type)
        {
            action = new ActionInFilter { Type = type };
            if (eachRow)
            {
                filter.GetOrCreateStreetOptions(street).ActionRows.ForEach(_ => _.Actions.Add(action));
                eachRow = false;
            }
            else
            {
                if (actionRow == null) actionRow = filter.GetOrCreateStreetOptions(street).CreateActionRow();
                actionRow.Actions.Add(action);
            }
            return action;
        }

        /// <summary>
        /// Sets the player position first, then moves the last villain action of each row to SB.
        /// </summary>
        public StatBuilder BBvsSB => PlayerOnBB.VillainOnSB;
        public StatBuilder BlindsVsBTN => PlayerOnBlinds.VillainOnBTN;
        public StatBuilder VillainOnEP => LastVillainPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);
        public StatBuilder VillainOnSB => LastVillainPosition(Positions.SB);
        public StatBuilder VillainOnMP2 => LastVillainPosition(Positions.MP2);
        public StatBuilder VillainOnMP1 => LastVillainPosition(Positions.MP1);
        public StatBuilder VillainOnBB => LastVillainPosition(Positions.BB);
        public StatBuilder VillainOnCO => LastVillainPosition(Positions.CO);
        public StatBuilder VillainOnBTN => LastVillainPosition(Positions.BTN);
        public StatBuilder VillainOnBtnCo => LastVillainPosition(Positions.CO | Positions.BTN);
        public StatBuilder VillainOnBlinds => LastVillainPosition(Positions.SB | Positions.BB);
        public StatBuilder PlayerOnMP1 => PlayerPosition(Positions.MP1);
        public StatBuilder PlayerOnMP2 => PlayerPosition(Positions.MP2);
        public StatBuilder PlayerOnCO => PlayerPosition(Positions.CO);
        public StatBuilder PlayerOnEP => PlayerPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);
        public StatBuilder PlayerOnBTN => PlayerPosition(Positions.BTN);
        public StatBuilder PlayerOnSB => PlayerPosition(Positions.SB);
        public StatBuilder PlayerOnBB => PlayerPosition(Positions.BB);
        public StatBuilder PlayerOnBlinds => PlayerPosition(Positions.SB | Positions.BB);
        public StatBuilder PlayerNotOnBB => PlayerPosition(Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB);

        /// <summary>
        /// Stores the player position as an `int` hand option, then widens every player action to
        /// all positions from `Straddle` to `BB`. The restriction then lives only in the hand
        /// option. The rename combines `pos` with the villain positions already in the filter.
        /// </summary>
        public StatBuilder PlayerPosition(Positions pos)
        {
            filter.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (int)pos);
            filter.GetAllPlayerActions().ForEach(_ => _.Positions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
            if (autoNaming) AutoName(PackageNameHelper.SetPositionsVsPositions(pos, filter.VillainsPositions(), filter.Name));
            return this;
        }

        /// <summary>
        /// Sets or overwrites a hand option. The default value 1.0 serves as an on flag for options
        /// such as `HasStraddle`.
        /// </summary>
        public StatBuilder WithHandOption(HandOptionParameters par, double value = 1.0)
        {
            filter.HandOptions.AddOrSet(par, value);
            return this;
        }

        /// <summary>
        /// Only rows in the `Streets.None` options are scanned, and in each row the first villain
        /// action gets `pos`. Rows without a villain action are left unchanged.
        /// </summary>
        public StatBuilder FirstVillainPosition(Positions pos)
        {
            filter.GetStreetOptions(Streets.None).ActionRows.ForEach(_ =>
            {
                var action = _.Actions.FirstOrDefault(a => a.IsVillainsAction);
                if (action != null)
                    action.Positions = pos;
            });
            if (autoNaming) AutoName(PackageNameHelper.SetPositionsVsPositions(filter.PlayersPositions(), pos, filter.Name));
            return this;
        }

        /// <summary>
        /// Same as `FirstVillainPosition`, but it targets the last villain action in each row and
        /// creates the `Streets.None` options if they are missing.
        /// </summary>
        public StatBuilder LastVillainPosition(Positions pos)
        {
            filter.GetOrCreateStreetOptions(Streets.None).ActionRows.ForEach(_ =>
            {
                var action = _.Actions.LastOrDefault(a => a.IsVillainsAction);
                if (action != null)
                    action.Positions = pos;
            });
            if (autoNaming) AutoName(PackageNameHelper.SetPositionsVsPositions(filter.PlayersPositions(), pos, filter.Name));
            return this;
        }

        /// <summary>
        /// Guard for steps whose effect the name helpers cannot express. It leaves the builder
        /// unchanged when auto-naming is off.
        /// </summary>
        public StatBuilder ThrowIfAutoNaming(string reason = null)
        {
            if (autoNaming)
                throw new InvalidOperationException("Autonaming can't be enabled. reason=" + reason);
            return this;
        }

        public StatBuilder AutoNameAction(ActionTypes type)
        {
            return AutoName(PackageNameHelper.AddAction(filter.Name, type));
        }

        /// <summary>
        /// Every auto-rename goes through here, so when auto-naming is off the computed name is
        /// discarded and the current name stays.
        /// </summary>
        public StatBuilder AutoName(string name)
        {
            if (autoNaming)
                filter.Name = name;
            return this;
        }

        public StatBuilder Bluff => Suffix("Bluff");
        /// <summary>
        /// Goes through `Name`, so the suffix is applied even with auto-naming off. A leading space
        /// is added: `Bluff` passes " Bluff".
        /// </summary>
        public StatBuilder Suffix(string suffix)
        {
            return Name(PackageNameHelper.AddSuffix(filter.Name, " " + suffix));
        }

        public StatBuilder DisableAutoNameing { get { autoNaming = false; return this; } }
        public StatBuilder EnableAutoNameing { get { autoNaming = true; return this; } }
        public StatBuilder Parameter(string par) => Name(PackageNameHelper.AddParameter(filter.Name, par));
        /// <summary>
        /// Sets the name directly without checking `autoNaming`. `Parameter`, `Suffix` and
        /// `BetSizingParameter` all rely on this.
        /// </summary>
        public StatBuilder Name(string name)
        {
            filter.Name = name;
            return this;
        }
        /// <summary>
        /// Renames and resets the auto-naming flag in one step, turning it off unless asked
        /// otherwise.
        /// </summary>
        public StatBuilder To(string name, bool enableAutoNaming = false)
        {
            autoNaming = enableAutoNaming;
            filter.Name = name;
            return this;
        }
        public StatBuilder ChangeName(Func<string, string> func)
        {
            filter.Name = func(filter.Name);
            return this;
        }
        /// <summary>
        /// Turns auto-naming off before the callback runs. Direct edits to the filter are then not
        /// followed by automatic renames, and it stays off for the rest of the chain.
        /// </summary>
        public StatBuilder Change(Action<Filter> action)
        {
            autoNaming = false; 
            action(filter);
            return this;
        }

        /// <summary>
        /// Sets a player id on the current action. The templates below give id 1 to both villain
        /// actions in a row, tying them to one player.
        /// </summary>
        public StatBuilder Id(int id)
        {
            if (action == null) throw new InvalidOperationException("Can't set playerId to undefined action");
            action.PlayerId = id;
            return this;
        }

        /// <summary>
        /// Same effect as `WithHandOption` but without a default value.
        /// </summary>
        public StatBuilder WithHandOptions(HandOptionParameters par, double value)
        {
            filter.HandOptions.AddOrSet(par, value);
            return this;                
        }

        /// <summary>
        /// Every parameter shortcut funnels through here. It throws when no action has been added
        /// or restored by `Clone` yet.
        /// </summary>
        public StatBuilder With(ActionParameters par, double value = 1.0) 
        {
            if (action == null) throw new InvalidOperationException("Can't set parameter to undefined action");
            action.SetPar(par, value);
            return this;
        }

        public StatBuilder Remove(ActionParameters par)
        {
            action.RemovePar(par);
            return this;
        }

        /// <summary>
        /// Uses positive infinity as the upper bound, leaving the pot range open above `left`.
        /// </summary>
        public StatBuilder PotMin(double left) => Pot(left, double.PositiveInfinity);
        public StatBuilder Pot(double left, double right)
        {
            filter.GetOrCreateStreetOptions(street).GetOrCreateStreetDetails().InitialPotRange = new Range(left, right);
            return this;
        }

        /// <summary>
        /// Applies the sizing to each action the selector returns, then appends a name parameter.
        /// For example, `left` 2 and `right` 3 add "2-3bb".
        /// </summary>
        public StatBuilder BetSizing(double left, double right, Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            foreach (var actionInFilter in getActions(filter))
                actionInFilter.SetBetSizing(left, right);
            return BetSizingParameter(left, right);
        }

        public StatBuilder BetSizingParameter(double left, double right) => Parameter($"{left}-{right}bb");

        /// <summary>
        /// Takes the action rows of a template filter, found by name or otherwise built from two
        /// alternative rows. It renames "Raised 1st" to "Did 3Bet" and replaces this filter's
        /// `Streets.None` rows with copies of them. The local `filter` shadows the field, so only
        /// the template is read here.
        /// </summary>
        public StatBuilder Raised1stTo3Bet()
        {
            var name = "Did 3Bet & Faced Call";
            var filter = Workflow.Get<EntityRepository<Filter>>().FindByName(name) ?? Filter.Create(name)
                .VillainRaises.Id(1).FirstRaiseOnStreet
                .PlayerRaises.VillainCalls.EffStackAmongVpipMin(75).Id(1).LastNonFoldAction
                .Or.VillainRaises.Id(1).FirstRaiseOnStreet
                .PlayerRaises.Stack(25, 75).VillainCalls.Id(1).LastNonFoldAction
                .Build();

            // The rows are cloned inside the callback so that this filter gets its own copies, not
            // the template's row objects.
            var actionRows = filter.GetStreetOptions(Streets.None).ActionRows;
            return ChangeName(_ => _.Replace("Raised 1st", "Did 3Bet")).Change(_ =>
            {
                _.GetStreetOptions(Streets.None).ActionRows = actionRows.CloneByProto();
            });

        }

        /// <summary>
        /// Same pattern as `Raised1stTo3Bet`: it copies "Called 3Bet" template rows into this
        /// filter and renames "Called Raise" to "Called 3Bet". `ChangeName` runs before `Change`,
        /// so the rename happens while auto-naming is still in its old state.
        /// </summary>
        public StatBuilder CallRaiseToCall3Bet()
        {
            var name = "Called 3Bet";
            var filter = Workflow.Get<EntityRepository<Filter>>().FindByName(name) ?? Filter.Create(name)
                .PlayerRaises.FirstRaiseOnStreet.VillainRaises.PlayerCalls.EffStackAmongVpipMin(75).LastNonFoldAction
                .Or.PlayerRaises.Stack(25, 75).FirstRaiseOnStreet.VillainRaises.PlayerCalls.LastNonFoldAction
                .Build();

            var actionRows = filter.GetStreetOptions(Streets.None).ActionRows;
            return ChangeName(_ => _.Replace("Called Raise", "Called 3Bet")).Change(_ =>
            {
                _.GetStreetOptions(Streets.None).ActionRows = actionRows.CloneByProto();
            });
        }

        /// <summary>
        /// Reverse of `CallRaiseToCall3Bet`. Here the "Called Raise" template is built afresh on
        /// each call instead of being looked up by name first.
        /// </summary>
        public StatBuilder Call3BetToCallRaise()
        {
            var filter = Filter.Create("Called Raise")
                .VillainRaises.FirstRaiseOnStreet.PlayerCalls.EffStackAmongVpipMin(75).LastNonFoldAction
                .Or.VillainRaises.Stack(25, 75).FirstRaiseOnStreet.PlayerCalls.LastNonFoldAction
                .Build();

            var actionRows = filter.GetStreetOptions(Streets.None).ActionRows;
            return ChangeName(_ => _.Replace("Called 3Bet", "Called Raise")).Change(_ =>
            {
                _.GetStreetOptions(Streets.None).ActionRows = actionRows.CloneByProto();
            });
        }


        /// <summary>
        /// Returns the filter without persisting it or assigning an id. Parameters are sorted only
        /// under auto-naming, and a null name is allowed.
        /// </summary>
        public Filter Compile()
        {
            if (filter.Name != null && autoNaming)
                filter.Name = PackageNameHelper.SortParameters(filter.Name);
            return filter;
        }

        /// <summary>
        /// Unlike `Compile`, this needs a name and always sorts its parameters. An `Id` of 0 marks
        /// a new filter: it gets a generated id and is created through the factory, while any other
        /// id leads to `SaveEntity` on the existing one.
        /// </summary>
        public Filter Build()
        {
            if (filter.Name == null)
                throw new InvalidOperationException("Filter name is not defined");
            filter.Name = PackageNameHelper.SortParameters(filter.Name);
            if (filter.Id == 0)
            {
                filter.Id = IdHelper.GenerateUniqueId();
                Workflow.Get<Factory<Filter>>().CreateObject(filter);
            }
            else filter.SaveEntity();
            return filter;
        }
    }
}
