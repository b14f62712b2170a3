/*
 * Wraps a ReportFilter in three child view models (hand data filter, tournament info filter and
 * rebuys range) and raises ReportFilterChanged with a freshly built model whenever one of them
 * reports a change. SetModel builds the children with this instance as their observer. The
 * _isSettingModel flag makes those callbacks return early while the children are being built, so
 * loading a model fires no change event. GetModel copies each child's current state back into the
 * given ReportFilter.
 */
using ZenreVex.Common;
using System;
using Common;

namespace ZenreVex.DataView
{
    public class ReportFilterViewModel : ViewModelBase<ReportFilter>, IReportHandDataFilterChangedObserver, 
        ITournamentFilterChangedObserver, IRangeChangedObserver
    {
        /// <summary>
        /// True only while SetModel runs; each of the three observer callbacks returns early while
        /// it is set.
        /// </summary>
        private bool _isSettingModel;

        private ReportHandDataFilterViewModel _reportHandDataFilter;

        private TournamentInfoFilterViewModel _tournamentInfoFilter;
        

        private bool _isTournamentInfoFilterVisible = true;

        private bool _isReportHandDataFilterVisibble;
        private RangeViewModel _rebuysRange;

        public event Action<ReportFilter> ReportFilterChanged; 

        public ReportFilterViewModel(ReportFilter model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public override void SetModel(ReportFilter model)
        {
            _isSettingModel = true;

            // A new hand data filter view model is created on every SetModel call, which raises a
            // ReportHandDataFilter property change.
            ReportHandDataFilter = new ReportHandDataFilterViewModel(model.ReportHandDataFilter, this, true, null);

            // Only the first call creates the tournament view model; later calls reload the same
            // instance, so no TournamentInfoFilter property change is raised.
            if (TournamentInfoFilter == null)
            {
                TournamentInfoFilter = new TournamentInfoFilterViewModel(model.TournamentInfoFilter, this, true, null);
            }
            else
            {
                TournamentInfoFilter.SetModel(model.TournamentInfoFilter);
            }

            // The rebuys range is rebuilt on every call and does not allow an infinite upper
            // bound.
            RebuysRange = new RangeViewModel(model.RebuysRange, this, null) { IsRightInfinityPossible = false };

            _isSettingModel = false;
        }

        public override ReportFilter GetModel(ReportFilter model)
        {
            // Each child's model replaces the matching part of the passed object in place, and
            // that same object is returned.
            model.ReportHandDataFilter = ReportHandDataFilter.GetModel();
            model.TournamentInfoFilter = TournamentInfoFilter.GetModel();
            model.RebuysRange = RebuysRange.GetModel();
            return model;
        }

        public bool IsTournamentInfoFilterVisible
        {
            get
            {
                return _isTournamentInfoFilterVisible;
            }
            set
            {
                _isTournamentInfoFilterVisible = value;
            }
        }

        public bool IsReportHandDataFilterVisibble
        {
            get
            {
                return _isReportHandDataFilterVisibble;
            }
            set
            {
                _isReportHandDataFilterVisibble = value;
                RaisePropertyChanged("IsReportHandDataFilterVisibble");
            }
        }
        

        public ReportHandDataFilterViewModel ReportHandDataFilter
        {
            get
            {
                return _reportHandDataFilter;
            }
            set
            {
                _reportHandDataFilter = value;
                RaisePropertyChanged("ReportHandDataFilter");
            }
        }

        public TournamentInfoFilterViewModel TournamentInfoFilter
        {
            get
            {
                return _tournamentInfoFilter;
            }
            set
            {
                _tournamentInfoFilter = value;
                RaisePropertyChanged("TournamentInfoFilter");
            }
        }

        public RangeViewModel RebuysRange
        {
            get { return _rebuysRange; }
            set
            {
                _rebuysRange = value;
                RaisePropertyChanged("RebuysRange");
            }
        }


        /// <summary>
        /// All three callbacks ignore their argument and report the whole filter through
        /// NotifyFilterChanged.
        /// </summary>
        public void OnReportHandDataFilterChanged(ReportHandDataFilter filter)
        {
            if (_isSettingModel)
            {
                return;
            }

            NotifyFilterChanged();
        }

        public void OnTournamentFilterChanged(TournamentInfoFilter filter)
        {
            if (_isSettingModel)
            {
                return;
            }

            NotifyFilterChanged();
        }

        public void OnRangeChanged(Range range)
        {
            if (_isSettingModel)
            {
                return;
            }

            NotifyFilterChanged();
        }

        private void NotifyFilterChanged()
        {
            // The parameterless GetModel comes from the base class; with no subscribers the invoke
            // is skipped.
            ReportFilterChanged?.Invoke(GetModel());
        }
    }
}
