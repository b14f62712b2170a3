using Common;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// The notes and labels of one hand; each change is written to the repository at once, and a
    /// label put on the hand also marks it.
    /// </summary>
    public class RemarkedHandViewModel : ViewModelBase<RemarkedHand>
    {
        private readonly RemarkedHandsRepository repository;
        private string notes;
        private HandLabelsSetViewModel labels;

        public RemarkedHandViewModel(RemarkedHand model, RemarkedHandsRepository repository, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            this.repository = repository;
            if (setModel)
                SetModel(model);
        }

        public override void SetModel(RemarkedHand model)
        {
            base.SetModel(model);
            notes = model.Notes;
            RaisePropertyChanged(nameof(Notes));
            Labels = new HandLabelsSetViewModel(model.Labels ?? (model.Labels = new HandLabelsSet()), true, this);
            Labels.LabelsChanged += Save;
            Labels.LabelAdded += () => EventAggregator.GetEvent<HandLabelAdded>().Publish(Model);
        }

        public override RemarkedHand GetModel(RemarkedHand model)
        {
            model.Notes = Notes;
            Labels.GetModel(model.Labels);
            return model;
        }

        public string Notes
        {
            get => notes;
            set
            {
                if (notes == value)
                    return;
                notes = value;
                RaisePropertyChanged(nameof(Notes));
                Save();
            }
        }

        public HandLabelsSetViewModel Labels
        {
            get => labels;
            set
            {
                labels = value;
                RaisePropertyChanged(nameof(Labels));
            }
        }

        private void Save()
        {
            repository.Save(GetModel());
        }
    }
}
