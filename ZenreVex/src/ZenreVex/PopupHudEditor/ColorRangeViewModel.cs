using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Edits one colour range of a cell: the value range and the colour shown for values inside it.
    /// </summary>
    public class ColorRangeViewModel : ViewModelBase<ColorRange>
    {
        private RangeViewModel range;
        private string color;

        public ColorRangeViewModel(ColorRange model) : base(model)
        {
        }

        public override void SetModel(ColorRange model)
        {
            Range = new RangeViewModel(model.Range);
            Color = model.Color;
        }

        public override ColorRange GetModel(ColorRange model)
        {
            model.Range = Range.GetModel();
            model.Color = Color;
            return model;
        }

        public RangeViewModel Range
        {
            get => range;
            set
            {
                range = value;
                RaisePropertyChanged(nameof(Range));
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
    }
}
