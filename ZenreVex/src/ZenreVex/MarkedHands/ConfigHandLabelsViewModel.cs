/*
 * Edits the shared ConfigHandLabels instance. SetModel turns its labels into an editable list view
 * model, and GetModel writes the edited list back into the passed model as a full replacement.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.Common;

namespace ZenreVex.MarkedHands
{
    public class ConfigHandLabelsViewModel : ConfigViewModelBase<ConfigHandLabels>
    {
        private HandLabelsListViewModel labels;

        public ConfigHandLabelsViewModel() : base(ConfigHandLabels.I)
        { }

        public override void SetModel(ConfigHandLabels model)
        {
            Labels = new HandLabelsListViewModel(model.GetAllLabels(), null);
        }

        public override ConfigHandLabels GetModel(ConfigHandLabels model)
        {
            // Labels removed in the editor disappear from the model here, since SetAllLabels
            // replaces the whole set.
            model.SetAllLabels(Labels.GetModel());
            return model;
        }

        public HandLabelsListViewModel Labels
        {
            get => labels;
            set
            {
                labels = value;
                RaisePropertyChanged(nameof(Labels));
            }
        }
    }
}
