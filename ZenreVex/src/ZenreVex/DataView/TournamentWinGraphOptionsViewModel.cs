using System;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The options of a tournaments win graph. In a currency the graph shows the net won by
    /// tournament; in chips or big blinds it shows the winnings hand by hand.
    /// </summary>
    public class TournamentWinGraphOptionsViewModel : ViewModelBase<WinGraphOptions>
    {
        private AmountUnits _amountUnits;
        private bool _isNetWonShown;
        private bool _isWonAtSdShown;
        private bool _isWonWithoutSdShown;
        private bool _isAllinEvShown;

        public event Action GraphOptionsChanged;

        public TournamentWinGraphOptionsViewModel(WinGraphOptions model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public override void SetModel(WinGraphOptions model)
        {
            base.SetModel(model);
            _amountUnits = model.AmountUnits;
            _isNetWonShown = model.IsNetWonShown;
            _isWonAtSdShown = model.IsWonAtSdShown;
            _isWonWithoutSdShown = model.IsWonWithoutSdShown;
            _isAllinEvShown = model.IsAllinEvShown;
        }

        public override WinGraphOptions GetModel(WinGraphOptions model)
        {
            model.AmountUnits = AmountUnits;
            model.IsNetWonShown = IsNetWonShown;
            model.IsWonAtSdShown = IsWonAtSdShown;
            model.IsWonWithoutSdShown = IsWonWithoutSdShown;
            model.IsAllinEvShown = IsAllinEvShown;
            return model;
        }

        public bool IsHandWinningsMode => !AmountUnits.IsCurrency();

        public AmountUnits AmountUnits
        {
            get => _amountUnits;
            set { _amountUnits = value; OnChanged(nameof(AmountUnits)); RaisePropertyChanged(nameof(IsHandWinningsMode)); }
        }

        public bool IsNetWonShown
        {
            get => _isNetWonShown;
            set { _isNetWonShown = value; OnChanged(nameof(IsNetWonShown)); }
        }

        public bool IsWonAtSdShown
        {
            get => _isWonAtSdShown;
            set { _isWonAtSdShown = value; OnChanged(nameof(IsWonAtSdShown)); }
        }

        public bool IsWonWithoutSdShown
        {
            get => _isWonWithoutSdShown;
            set { _isWonWithoutSdShown = value; OnChanged(nameof(IsWonWithoutSdShown)); }
        }

        public bool IsAllinEvShown
        {
            get => _isAllinEvShown;
            set { _isAllinEvShown = value; OnChanged(nameof(IsAllinEvShown)); }
        }

        private void OnChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
            GraphOptionsChanged?.Invoke();
        }
    }
}
