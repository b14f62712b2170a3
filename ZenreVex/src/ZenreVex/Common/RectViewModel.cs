using System.Windows;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// An editable rectangle (position and size) of an element placed in an editor or on a table.
    /// </summary>
    public class RectViewModel : ViewModelBase<Rect>
    {
        private double x;
        private double y;
        private double width;
        private double height;

        public RectViewModel(Rect model) : base(model)
        {
        }

        public double X { get => x; set { x = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Center)); } }

        public double Y { get => y; set { y = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Center)); } }

        public double Width { get => width; set { width = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Center)); } }

        public double Height { get => height; set { height = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Center)); } }

        public Point Center => new Point(X + Width / 2, Y + Height / 2);

        public override void SetModel(Rect model)
        {
            base.SetModel(model);
            X = model.X;
            Y = model.Y;
            Width = model.Width;
            Height = model.Height;
        }

        public override Rect GetModel(Rect model)
        {
            return new Rect(X, Y, Width, Height);
        }
    }
}
