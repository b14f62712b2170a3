/*
 * Holds the WPF dialog state for creating a pack. Bound properties raise change notifications, and
 * the indexer gives per-field validation messages. The Lock command turns the current values into
 * LockConfigOptions, runs LockConfigHelper.LockConfig, and shows either the counts or the
 * exception text in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Common;

namespace LockConfig
{
    public class LockDialogViewModel : ObservableObject, IDataErrorInfo
    {
        private string _PackId;
        private string _PackTitle;
        private string _AuthorId;
        /// <summary>
        /// Each limit value and its toggle are independent; LockExecute uses a value only when its
        /// toggle is on.
        /// </summary>
        private double _MaxBigBlind;
        private double _MaxBuyIn;
        private bool _LockByBigBlind;
        private bool _LockByBuyIn;
        
        
        public string PackId
        {
            get => _PackId;
            set
            {
                _PackId = value;
                RaisePropertyChanged(nameof(PackId));
            }
        }
        
        public string PackTitle
        {
            get => _PackTitle;
            set
            {
                _PackTitle = value;
                RaisePropertyChanged(nameof(PackTitle));
            }
        }
        
        public string AuthorId
        {
            get => _AuthorId;
            set
            {
                _AuthorId = value;
                RaisePropertyChanged(nameof(AuthorId));
            }
        }

        public double MaxBigBlind
        {
            get => _MaxBigBlind;
            set
            {
                _MaxBigBlind = value;
                RaisePropertyChanged(nameof(MaxBigBlind));
            }
        }
        
        public double MaxBuyIn
        {
            get => _MaxBuyIn;
            set
            {
                _MaxBuyIn = value;
                RaisePropertyChanged(nameof(MaxBuyIn));
            }
        }
        
        public bool LockByBigBlind
        {
            get => _LockByBigBlind;
            set
            {
                _LockByBigBlind = value;
                RaisePropertyChanged(nameof(LockByBigBlind));
            }
        }
        
        public bool LockByBuyIn
        {
            get => _LockByBuyIn;
            set
            {
                _LockByBuyIn = value;
                RaisePropertyChanged(nameof(LockByBuyIn));
            }
        }
        
        /// <summary>
        /// These auto-properties raise no change notification, unlike the properties above; they
        /// are only read when the command runs.
        /// </summary>
        public bool HideHudsPopupsInEditor { get; set; }
        
        public bool HideFiltersInEditor { get; set; }
        
        public bool HideDisplayOptionsInHudEditor { get; set; }
        
        public bool HideAutoDescriptions { get; set; }
        public bool RemoveIfNotPurchased { get; set; }


        /// <summary>
        /// A new RelayCommand is built on each read, bound to LockExecute and LockCanExecute.
        /// </summary>
        public ICommand LockCommand => new RelayCommand(LockExecute, LockCanExecute);

        /// <summary>
        /// Only null blocks the command. The empty and space checks live in the indexer and show as
        /// binding errors, so a whitespace-only id still lets Lock run.
        /// </summary>
        private bool LockCanExecute()
        {
            return PackId != null &&
                   PackTitle != null &&
                   AuthorId != null;
        }

        private void LockExecute()
        {
            try
            {
                // For example, AuthorId "a1" and PackId "p1" give the pack id "a1_p1". A limit
                // with its toggle checked but a value of 0 sends null, so no limit is added to the
                // filters.
                var opt = new LockConfigOptions
                {
                    PackId = AuthorId + "_" + PackId,
                    PackName = PackTitle,
                    MaxBb = LockByBigBlind && MaxBigBlind > 0 ? MaxBigBlind : new double?(),
                    MaxBuyIn = LockByBuyIn && MaxBuyIn > 0 ? MaxBuyIn : new double?(),
                    HideDisplayOptionsInHudEditor = HideDisplayOptionsInHudEditor,
                    HideHudsPopupsInEditor = HideHudsPopupsInEditor,
                    HideFiltersInEditor = HideFiltersInEditor,
                    HideAutoDescriptions = HideAutoDescriptions,
                    RemoveIfNotPurchased = RemoveIfNotPurchased,
                };
                
                // Runs synchronously in the command handler, so the dialog waits until all four
                // passes finish.
                var result = LockConfigHelper.LockConfig(opt);
                    
                // The reported folder repeats the helper's path composition, PackTitle followed by
                // the combined id in brackets, so the two must change together.
                MessageBox.Show(
                    $"Successfully locked " +
                    $"{result.FiltersLocked} filters, " +
                    $"{result.ExpressionStatsLocked} expression stats, " +
                    $"{result.HudProfilesLocked} huds, " +
                    $"{result.PopupProfilesLocked} popups " +
                    $"into " +
                    $"{Environment.CurrentDirectory}\\" +
                    $"{PackTitle}" + $"[{AuthorId + "_" + PackId}]");
            }
            catch (Exception e)
            {
                // Any failure from loading, encrypting or writing ends up here and shows the full
                // exception text. Files written before the failure remain.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Validation lookup used by WPF binding: it returns a message for the named property, or
        /// null when valid. For example, PackId "my pack" gives "Contains spaces" and "  " gives
        /// "Can not be empty"; PackTitle may contain spaces.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(PackId))
                {
                    if (string.IsNullOrWhiteSpace(PackId)) return "Can not be empty";
                    if (PackId.Contains(" ")) return "Contains spaces";
                }
                if (columnName == nameof(AuthorId))
                {
                    if (string.IsNullOrWhiteSpace(AuthorId)) return "Can not be empty";
                    if (AuthorId.Contains(" ")) return "Contains spaces";
                }
                if (columnName == nameof(PackTitle))
                {
                    if (string.IsNullOrWhiteSpace(PackTitle)) return "Can not be empty";
                }
                return null;
            }
        }

        /// <summary>
        /// Never assigned, so no object-level error is reported; errors come only per property
        /// through the indexer.
        /// </summary>
        public string Error { get; }
    }
}
