/*
 * Presents a hand-data action filter for editing and display. SetModel turns the model's chosen
 * preflop facings, per-street action rows and street or player-count settings into selectable row
 * view models and bound properties. GetModel writes the selected rows and settings back into a
 * given model, and ToFilterCells turns a filter into removable summary cells. Every setter raises
 * change notification unconditionally, even when the value is unchanged. GetModel needs SetModel
 * to have run first, since the preflop lists are null until then.
 */
using Common;
using ZenreVex.Poker;
using dalbeRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public class ReportHandDataActionFilterViewModel : ViewModelBase<ReportHandDataActionFilter>
    {
        /// <summary>
        /// A null value here is copied into the model by GetModel, where ToFilterCells treats it as
        /// unset and shows no cell.
        /// </summary>
        private Streets? _allInStreet;
        private Streets? _lastStreet;
        private PlayersCountOnFlop? _playersCountOnFlop;
        /// <summary>
        /// Unlike the postflop lists, this list and the facing list below start null and are
        /// replaced wholesale by SetModel.
        /// </summary>
        private List<PreflopActionRowViewModel> _preflopActionRows;
        /// <summary>
        /// Created by field initializers, which run before the base constructor, so SetModel can
        /// append to these three lists even if it is reached during construction. SetModel adds to
        /// them rather than replacing them.
        /// </summary>
        private List<PostflopActionRowViewModel> _flopActionRows = new List<PostflopActionRowViewModel>();
        private List<PostflopActionRowViewModel> _turnActionRows = new List<PostflopActionRowViewModel>();
        private List<PostflopActionRowViewModel> _riverActionRows = new List<PostflopActionRowViewModel>();
        private List<PreflopActionFacingViewModel> _preflopActionFacing;
        private bool _isLastPlayersActionOnStreetPreflop;
        private bool _isLastPlayersActionOnStreetFlop;
        private bool _isLastPlayersActionOnStreetTurn;
        private bool _isLastPlayersActionOnStreetRiver;

        /// <summary>
        /// A new list is built on every read, so a binding sees a fresh instance each time.
        /// Streets.None is offered as a choice next to the three postflop streets.
        /// </summary>
        public List<Streets?> AvailableStreets => new List<Streets?> { Streets.None, Streets.Flop, Streets.Turn, Streets.River };
        /// <summary>
        /// Also rebuilt on each read. Unlike AvailableStreets it offers no None entry, so the only
        /// unset state is null.
        /// </summary>
        public List<PlayersCountOnFlop?> AvailablePlayerCounts => new List<PlayersCountOnFlop?> { Poker.PlayersCountOnFlop.Two, Poker.PlayersCountOnFlop.Three, Poker.PlayersCountOnFlop.FourOrMore };

        public Streets? AllInStreet
        {
            get => _allInStreet;
            set
            {
                _allInStreet = value;
                RaisePropertyChanged();
            }
        }

        public Streets? LastStreet
        {
            get => _lastStreet;
            set
            {
                _lastStreet = value;
                RaisePropertyChanged();
            }
        }

        public PlayersCountOnFlop? PlayersCountOnFlop
        {
            get => _playersCountOnFlop;
            set
            {
                _playersCountOnFlop = value;
                RaisePropertyChanged();
            }
        }

        public List<PreflopActionRowViewModel> PreflopActionRows
        {
            get => _preflopActionRows;
            set
            {
                _preflopActionRows = value;
                RaisePropertyChanged();
            }
        }

        public List<PostflopActionRowViewModel> FlopActionRows
        {
            get => _flopActionRows;
            set
            {
                _flopActionRows = value;
                RaisePropertyChanged();
            }
        }

        public List<PostflopActionRowViewModel> TurnActionRows
        {
            get => _turnActionRows;
            set
            {
                _turnActionRows = value;
                RaisePropertyChanged();
            }
        }

        public List<PostflopActionRowViewModel> RiverActionRows
        {
            get => _riverActionRows;
            set
            {
                _riverActionRows = value;
                RaisePropertyChanged();
            }
        }

        public List<PreflopActionFacingViewModel> PreflopActionFacing
        {
            get => _preflopActionFacing;
            set
            {
                _preflopActionFacing = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLastPlayersActionOnStreetPreflop
        {
            get => _isLastPlayersActionOnStreetPreflop;
            set
            {
                _isLastPlayersActionOnStreetPreflop = value;
                RaisePropertyChanged();
            }
        }
        public bool IsLastPlayersActionOnStreetFlop
        {
            get => _isLastPlayersActionOnStreetFlop;
            set
            {
                _isLastPlayersActionOnStreetFlop = value;
                RaisePropertyChanged();
            }
        }
        public bool IsLastPlayersActionOnStreetTurn
        {
            get => _isLastPlayersActionOnStreetTurn;
            set
            {
                _isLastPlayersActionOnStreetTurn = value;
                RaisePropertyChanged();
            }
        }
        public bool IsLastPlayersActionOnStreetRiver
        {
            get => _isLastPlayersActionOnStreetRiver;
            set
            {
                _isLastPlayersActionOnStreetRiver = value;
                RaisePropertyChanged();
            }
        }

        public ReportHandDataActionFilterViewModel(ReportHandDataActionFilter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ReportHandDataActionFilter model)
        {
            // Each option except Other becomes a row, and Contains marks it selected. A model
            // value outside this helper list gets no row, so the next GetModel drops it.
            PreflopActionFacing = PreflopActionFacingHelper.AllPreflopActionFacingExceptOther.ToList(h => new PreflopActionFacingViewModel(h, model.PreflopActionFacing.Contains(h)));
            PreflopActionRows = ActionRowsHelper.AvailablePreflopRowsExceptNone.ToList(h => new PreflopActionRowViewModel(h, model.PreflopActionRows.Contains(h)));

            // Each pass adds the same option to all three streets, keeping their rows parallel.
            // Selection is checked per street against that street's own model list.
            foreach (var row in ActionRowsHelper.AvailablePostflopRowsExceptNone)
            {
                FlopActionRows.Add(new PostflopActionRowViewModel(row, model.FlopActionRows.Contains(row)));
                TurnActionRows.Add(new PostflopActionRowViewModel(row, model.TurnActionRows.Contains(row)));
                RiverActionRows.Add(new PostflopActionRowViewModel(row, model.RiverActionRows.Contains(row)));
            }

            // Scalar settings are copied after the row lists, and each assignment raises its own
            // change notification.
            AllInStreet = model.AllInStreet;
            LastStreet = model.LastStreet;
            PlayersCountOnFlop = model.PlayersCountOnFlop;
            IsLastPlayersActionOnStreetPreflop = model.IsLastPlayersActionOnStreetPreflop;
            IsLastPlayersActionOnStreetFlop = model.IsLastPlayersActionOnStreetFlop;
            IsLastPlayersActionOnStreetTurn = model.IsLastPlayersActionOnStreetTurn;
            IsLastPlayersActionOnStreetRiver = model.IsLastPlayersActionOnStreetRiver;
        }

        /// <summary>
        /// Mutates and returns the passed model rather than a copy. Only rows whose IsSelected is
        /// true are kept, in the order of the helper lists they were built from.
        /// </summary>
        public override ReportHandDataActionFilter GetModel(ReportHandDataActionFilter model)
        {
            model.PreflopActionFacing = PreflopActionFacing.Where(h => h.IsSelected).ToList(h => h.Action);
            model.PreflopActionRows = PreflopActionRows.Where(h => h.IsSelected).ToList(h => h.Row);
            model.FlopActionRows = FlopActionRows.Where(h => h.IsSelected).ToList(h => h.Row);
            model.TurnActionRows = TurnActionRows.Where(h => h.IsSelected).ToList(h => h.Row);
            model.RiverActionRows = RiverActionRows.Where(h => h.IsSelected).ToList(h => h.Row);

            model.AllInStreet = AllInStreet;
            model.LastStreet = LastStreet;
            model.PlayersCountOnFlop = PlayersCountOnFlop;
            model.IsLastPlayersActionOnStreetPreflop = IsLastPlayersActionOnStreetPreflop;
            model.IsLastPlayersActionOnStreetFlop = IsLastPlayersActionOnStreetFlop;
            model.IsLastPlayersActionOnStreetTurn = IsLastPlayersActionOnStreetTurn;
            model.IsLastPlayersActionOnStreetRiver = IsLastPlayersActionOnStreetRiver;

            return model;
        }

        /// <summary>
        /// Lazy iterator: nothing is built until enumeration, and the IsLastPlayersActionOnStreet
        /// flags are read from this view model at that moment, not from the filter argument. Each
        /// cell pairs a label with an action that clears just that part on the object it is given.
        /// Lists are reset to empty rather than null, so the Count checks here keep working.
        /// </summary>
        public IEnumerable<ReportFilterCellViewModel> ToFilterCells(ReportHandDataActionFilter filter)
        {
            // Facings are shown through a resource lookup keyed by the enum name, while the action
            // rows below print the raw enum name.
            if (filter.PreflopActionFacing.Count != 0)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.PreflopActionFacing}: {filter.PreflopActionFacing.AggregateToStr(h => PropertiesHelper<ZenreVex.Properties.Poker>.GetValue(h.ToString()), ",")}",
                    h => h.ReportHandDataFilter.ActionFilter.PreflopActionFacing = new List<PreflopActionFacing>());
            // A null in an interpolation renders as nothing, so the suffix is "+" only when the
            // flag is false. For example, rows A and B with the flag off read "label: A,B+", and
            // with it on read "label: A,B".
            if (filter.PreflopActionRows.Count != 0)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Preflop}: {filter.PreflopActionRows.AggregateToStr(h => h.ToString(), ",")}{(IsLastPlayersActionOnStreetPreflop ? null : "+")}",
                    h => h.ReportHandDataFilter.ActionFilter.PreflopActionRows = new List<PreflopActionRows>());
            if (filter.FlopActionRows.Count != 0)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Flop}: {filter.FlopActionRows.AggregateToStr(h => h.ToString(), ",")}{(IsLastPlayersActionOnStreetFlop ? null : "+")}",
                    h => h.ReportHandDataFilter.ActionFilter.FlopActionRows = new List<PostflopActionRows>());
            if (filter.TurnActionRows.Count != 0)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.Turn}: {filter.TurnActionRows.AggregateToStr(h => h.ToString(), ",")}{(IsLastPlayersActionOnStreetTurn ? null : "+")}",
                    h => h.ReportHandDataFilter.ActionFilter.TurnActionRows = new List<PostflopActionRows>());
            if (filter.RiverActionRows.Count != 0)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.River}: {filter.RiverActionRows.AggregateToStr(h => h.ToString(), ",")}{(IsLastPlayersActionOnStreetRiver ? null : "+")}",
                    h => h.ReportHandDataFilter.ActionFilter.RiverActionRows = new List<PostflopActionRows>());
            // A null street means unset and gives no cell. Streets.None is a real selection from
            // AvailableStreets and shows as its enum name.
            if (filter.AllInStreet != null)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.AllInStreet}: {filter.AllInStreet.Value}",
                    h => h.ReportHandDataFilter.ActionFilter.AllInStreet = null);
            if (filter.LastStreet != null)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.LastStreet}: {filter.LastStreet.Value}",
                    h => h.ReportHandDataFilter.ActionFilter.LastStreet = null);
            // The count is looked up in the Common resources by enum name, unlike the two street
            // cells above, which print the raw value.
            if (filter.PlayersCountOnFlop != null)
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.PlayersCountOnFlop}: {PropertiesHelper<ZenreVex.Properties.Common>.GetValue(filter.PlayersCountOnFlop.Value.ToString())}",
                    h => h.ReportHandDataFilter.ActionFilter.PlayersCountOnFlop = null);
        }
    }
}
