/*
 * Offers the labels held by the shared ConfigHandLabels instance for picking, and passes the
 * picked one on through LabelSelected. The list is built in the constructor. It is rebuilt whole
 * whenever the SingletonChanged event for ConfigHandLabels is published, so bindings see a new
 * collection rather than in-place edits. The manage command opens a separate window for editing
 * the same labels.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common;
using static Common.Workflow;
using CompositeEvents = Common.CompositeEvents;

namespace ZenreVex.MarkedHands
{
    public class AddHandLabelDialogViewModel : ObservableObject
    {
        /// <summary>
        /// Raised with the chosen label; a null choice never reaches it.
        /// </summary>
        public event Action<HandLabelViewModel> LabelSelected;

        private ObservableCollection<HandLabelViewModel> availableHandLabels;

        public AddHandLabelDialogViewModel()
        {
            EventAggregator.GetEvent<CompositeEvents.SingletonChanged<ConfigHandLabels>>().Subscribe(SingletonChangedHandler);
            // Each stored label gets its own view model, in the order the config's dictionary
            // yields its values.
            AvailableHandLabels = ConfigHandLabels.I.GetAllLabels().ToObservableCollection(h => new HandLabelViewModel(h));
        }

        public ObservableCollection<HandLabelViewModel> AvailableHandLabels
        {
            get => availableHandLabels;
            set
            {
                availableHandLabels = value;
                RaisePropertyChanged(nameof(AvailableHandLabels));
            }
        }

        public ICommand ManageLabelsCommand => new RelayCommand(ManageLabelsCommandExecute);
        public RelayCommand<HandLabelViewModel> SelectLabelCommand => new RelayCommand<HandLabelViewModel>(SelectLabelCommandExecute);

        private void SelectLabelCommandExecute(HandLabelViewModel label)
        {
            // A null parameter is dropped without raising the event.
            if (label == null)
                return;
            LabelSelected?.Invoke(label);
        }

        private void ManageLabelsCommandExecute()
        {
            // Show is used rather than ShowDialog, so this returns at once and the editor stays
            // open alongside the dialog.
            var window = new ConfigHandLabelsWindow
            {
                DataContext = new ConfigHandLabelsViewModel(),
                SizeToContent = System.Windows.SizeToContent.WidthAndHeight,
                MinWidth = 250,
                MinHeight = 300
            };

            // Set window position
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, 0d, 0d).Show();
        }

        // Update available labels when a singleton changes
        private void SingletonChangedHandler(ConfigHandLabels _)
        {
            AvailableHandLabels = ConfigHandLabels.I.GetAllLabels().ToObservableCollection(h => new HandLabelViewModel(h));
        }
    }
}
