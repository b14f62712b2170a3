using Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits one colour marker of the colour markers page: its name, its "#RRGGBB" colour and
    /// whether regulars get it by default. The id is kept as it is.
    /// </summary>
    public class ColorMarkerViewModel : ViewModelBase<ColorMarker>
    {
        private string name;
        private string color;
        private bool isReg;

        public ColorMarkerViewModel(ColorMarker model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ColorMarker model)
        {
            Name = model.Name;
            Color = model.Color;
            IsReg = model.IsReg;
        }

        public override ColorMarker GetModel(ColorMarker model)
        {
            model.Name = Name;
            model.Color = Color;
            model.IsReg = IsReg;
            return model;
        }

        public string Name { get => name; set { name = value; RaisePropertyChanged(nameof(Name)); } }
        public string Color { get => color; set { color = value; RaisePropertyChanged(nameof(Color)); } }
        public bool IsReg { get => isReg; set { isReg = value; RaisePropertyChanged(nameof(IsReg)); } }
    }
}
