/*
 * View model for a navigation menu whose ICommand properties each open one tool or editor window,
 * with an IsOpened flag that raises change notification and a plain Title. Commands that need no
 * instance state are built in field initializers, and the rest are created in the constructor.
 * Every command property has a setter, so a caller can swap any command out. Reports and sessions
 * are disabled while the import state provider reports a manual import. Range research first
 * checks access and shows a message instead when access is denied.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.MarkedHands;
using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.RangeResearch;
using ZenreVex.PopupHudEditor;
using App.Choices;

namespace ZenreVex.Common
{
    public class NavigationMenuViewModel : ObservableObject
    {
        #region Fields

        private bool _isOpened;
        private string _title;
        private ICommand _openHudEditorCommand;
        private ICommand _openPopupEditorCommand;
        /// <summary>
        /// Passes the method group, so the marked-hands window is opened by that static method on
        /// each execution.
        /// </summary>
        private ICommand _openMarkedHandsCommand = new RelayCommand(MarkedHandsService.OpenMarkedHandsWindow);
        private ICommand _openConfigurationEditor;
        private ICommand _openRangeResearchWindowCommand;
        /// <summary>
        /// The service lookup sits inside the lambda, so it runs at each execution rather than at
        /// construction; the null argument goes straight to ShowEditor.
        /// </summary>
        private ICommand _openFiltersEditorCommand = new RelayCommand(() => Workflow.Get<IMultiEntityEditorService<Filter>>().ShowEditor(null));
        private ICommand _openBadgesEditorCommand = new RelayCommand(() => Workflow.Get<IMultiEntityEditorService<Badge>>().ShowEditor(null));
        private ICommand _openExpressionStatsEditorCommand = new RelayCommand(() => Workflow.Get<IMultiEntityEditorService<ExpressionStat>>().ShowEditor(null));

        /// <summary>
        /// Resolved once when the view model is created, then read by both CanExecute checks below.
        /// </summary>
        private ImportStateProvider _importStateProvider = Workflow.Get<ImportStateProvider>();

        #endregion

        #region Properties

        public bool IsOpened
        {
            get => _isOpened;
            set
            {
                // Raised on every set, including when the value is unchanged.
                _isOpened = value;
                RaisePropertyChanged("IsOpened");
            }
        }

        public string Title
        {
            get => _title;
            set => _title = value;
        }

        public ICommand OpenHudEditorCommand
        {
            get => _openHudEditorCommand;
            set => _openHudEditorCommand = value;
        }

        public ICommand OpenPopupEditorCommand
        {
            get => _openPopupEditorCommand;
            set => _openPopupEditorCommand = value;
        }

        public ICommand OpenMarkedHandsCommand
        {
            get => _openMarkedHandsCommand;
            set => _openMarkedHandsCommand = value;
        }

        public ICommand OpenConfigurationEditorCommand
        {
            get => _openConfigurationEditor;
            set => _openConfigurationEditor = value;
        }

        public ICommand OpenRangeResearchWindowCommand
        {
            get => _openRangeResearchWindowCommand;
            set => _openRangeResearchWindowCommand = value;
        }

        public ICommand OpenFiltersEditorCommand
        {
            get => _openFiltersEditorCommand;
            set => _openFiltersEditorCommand = value;
        }

        public ICommand OpenBadgesEditorCommand
        {
            get => _openBadgesEditorCommand;
            set => _openBadgesEditorCommand = value;
        }

        public ICommand OpenExpressionStatsEditorCommand
        {
            get => _openExpressionStatsEditorCommand;
            set => _openExpressionStatsEditorCommand = value;
        }

        public ICommand OpenReportsCommand
        {
            get => _openReports;
            set => _openReports = value;
        }

        public ICommand OpenSessionsCommand
        {
            get => _openSessions;
            set => _openSessions = value;
        }

        #endregion

        #region Constructor

        public NavigationMenuViewModel(string title = null)
        {
            Title = title;
            // Each execution makes a new window and a new view model, so repeated clicks open
            // separate editors.
            OpenHudEditorCommand = new RelayCommand(() =>
            {
                var editorWindow = new EditorWindow { DataContext = new HudEditorViewModel() };
                editorWindow.Show();
            });
            OpenPopupEditorCommand = new RelayCommand(() =>
            {
                var editorWindow = new EditorWindow { DataContext = new PopupEditorViewModel() };
                editorWindow.Show();
            });
            OpenConfigurationEditorCommand = new RelayCommand(OpenConfigurationEditorExecute);
            OpenRangeResearchWindowCommand = new RelayCommand(OpenRangeResearchWindow);
            OpenReportsCommand = new RelayCommand(OpenReports, CanExecuteOpenReports);
            OpenSessionsCommand = new RelayCommand(OpenSessions, CanExecuteOpenSessions);
        }

        #endregion

        #region Methods

        public async void OpenConfigurationEditorExecute()
        {
            // Builds the view model on a task-pool thread; the await resumes on the captured
            // context, so with a WPF dispatcher the window is created and shown on the UI thread.
            var vm = await Task.Factory.StartNew(() =>  new ConfigViewModel());
            var configWindow = new ConfigWindow(vm);
            configWindow.Show();
        }

        #endregion

        #region Fields

        private ICommand _openReports;
        private ICommand _openSessions;

        #endregion

        #region Methods

        private void OpenRangeResearchWindow()
        {
            // Without access, a message dialog is shown and no window or view model is created.
            if (!AccessGuard.HasRangeResearchAccess())
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(MainWindow.RangeResearchLicenseMsg);
                return;
            }

            var window = new RangeResearchWindowDark { DataContext = new RangeResearchWindowViewModel() };
            // The helper returns the window it positions, and that returned instance is the one
            // shown.
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, 0, 0).Show();
        }

        private void OpenReports()
        {
            var window = new ReportsWindow { DataContext = new ReportsWindowViewModel() };
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, 0, 0).Show();
        }

        private bool CanExecuteOpenReports()
        {
            // False while a manual import runs, which disables the reports command; the sessions
            // check below uses the same rule.
            return !_importStateProvider.IsManualImportRunning;
        }

        private void OpenSessions()
        {
            // The window value is whatever DisposeDataContextOnClosed returns, and that is the
            // instance positioned and shown.
            var window = new SessionWindow { DataContext = new SessionsWindowViewModel() }.DisposeDataContextOnClosed();
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, 0, 0).Show();
        }

        private bool CanExecuteOpenSessions()
        {
            return !_importStateProvider.IsManualImportRunning;
        }

        #endregion
    }
}
