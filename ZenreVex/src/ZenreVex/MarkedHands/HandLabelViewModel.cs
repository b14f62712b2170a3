using Common;
using ZenreVex.DataView;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// A hand label as shown in the label lists; two view models are equal when they show the
    /// same label id.
    /// </summary>
    public class HandLabelViewModel : ViewModelBase<HandLabel>
    {
        private string name;
        private string color;

        public HandLabelViewModel(HandLabel model) : this(model, true)
        {
        }

        public HandLabelViewModel(HandLabel model, bool setModel, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(HandLabel model)
        {
            base.SetModel(model);
            Name = model.Name;
            Color = model.Color;
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Color
        {
            get => color;
            set
            {
                color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        public override bool Equals(object obj) => obj is HandLabelViewModel other && other.Model?.Id == Model?.Id;

        public override int GetHashCode() => Model?.Id ?? 0;
    }
}
