using Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Edits a CellBackground: the cell's background colour.
    /// </summary>
    public class CellBackgroundViewModel : ViewModelBase<CellBackground>
    {
        private string background;

        public CellBackgroundViewModel(CellBackground model) : base(model)
        {
        }

        public string Background { get => background; set { background = value; RaisePropertyChanged(); } }

        public override void SetModel(CellBackground model)
        {
            base.SetModel(model);
            Background = model.Background;
        }

        public override CellBackground GetModel(CellBackground model)
        {
            model = model ?? new CellBackground();
            model.Background = Background;
            return model;
        }
    }
}
