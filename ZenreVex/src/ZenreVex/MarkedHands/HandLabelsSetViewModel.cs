/*
 * Presents the labels on one hand and lets the user add them from an AddHandLabelDialogViewModel
 * or remove them. The displayed list is resolved through HandLabelsSet.GetLabels against the
 * current config. It is rebuilt whenever ConfigHandLabels publishes SingletonChanged.
 * LabelsChanged fires when the displayed collection changes, on removal and on a config refresh.
 * LabelAdded fires after a label is added from the dialog. GetModel must be called to copy the
 * displayed labels back into the HandLabelsSet.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using static Common.Workflow;
using CompositeEvents = Common.CompositeEvents;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.MarkedHands
{
    public class HandLabelsSetViewModel : ViewModelBase<HandLabelsSet>
    {
        public event Action LabelsChanged;
        public event Action LabelAdded;

        private ObservableCollection<HandLabelViewModel> labels;
        private AddHandLabelDialogViewModel addLabelDialog;

        public HandLabelsSetViewModel(HandLabelsSet model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            EventAggregator.GetEvent<CompositeEvents.SingletonChanged<ConfigHandLabels>>().Subscribe(SingletonChangedHandler);

            AddLabelDialog = new AddHandLabelDialogViewModel();
            AddLabelDialog.LabelSelected += SelectLabelAction;
        }

        public override void SetModel(HandLabelsSet model)
        {
            Labels = new ObservableCollection<HandLabelViewModel>(model.GetLabels().Select(h => new HandLabelViewModel(h)));
            // The handler is tied to this collection instance, so every place that builds a new
            // collection must attach it again.
            Labels.CollectionChanged += LabelCollectionChangedHandler;
        }
        public override HandLabelsSet GetModel(HandLabelsSet model)
        {
            model.Labels = Labels.Select(h => h.GetModel()).ToList();
            return model;
        }

        public ObservableCollection<HandLabelViewModel> Labels
        {
            get => labels;
            set
            {
                labels = value;
                RaisePropertyChanged(nameof(Labels));
            }
        }
        public AddHandLabelDialogViewModel AddLabelDialog
        {
            get => addLabelDialog;
            set
            {
                addLabelDialog = value;
                RaisePropertyChanged(nameof(AddLabelDialog));
            }
        }
                
        public RelayCommand<HandLabelViewModel> RemoveLabelCommand => new RelayCommand<HandLabelViewModel>(RemoveLabelCommandExecute);

        public void RemoveLabelCommandExecute(HandLabelViewModel label)
        {
            Labels.RemoveIfExists(label);
            LabelsChanged?.Invoke();
        }


        private void CheckIfLabelsChanged()
        {
            LabelsChanged?.Invoke();
        }

        // Need to update lavels on labels changed
        private void SingletonChangedHandler(ConfigHandLabels _)
        {
            // The list is rebuilt from Model rather than from the current list, so additions and
            // removals not yet written back with GetModel are replaced by what the model holds.
            Labels = new ObservableCollection<HandLabelViewModel>(Model.GetLabels().Select(h => new HandLabelViewModel(h)));
            Labels.CollectionChanged += LabelCollectionChangedHandler;
            CheckIfLabelsChanged();
        }

        // When selecting custom label that it is not already added
        private void SelectLabelAction(HandLabelViewModel label)
        {
            if (Labels.Any(h => h.Equals(label)))
                return;
            // A fresh view model is added, so the dialog's instance is not shared. The Add raises
            // CollectionChanged, so LabelsChanged fires before LabelAdded.
            Labels.Add(new HandLabelViewModel(label.GetModel()));
            LabelAdded?.Invoke();
        }

        private void LabelCollectionChangedHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            CheckIfLabelsChanged();
        }
    }
}
