using Common;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    /// <summary>
    /// Edits a CellBackground: the cell's background colour.
    /// </summary>
    public class CellBackgroundViewModel : ViewModelBase<CellBackground>, IHasChangedEvent<CellBackgroundViewModel>
    {
        public event Action<CellBackgroundViewModel> Changed;

        private string background;

        public CellBackgroundViewModel(CellBackground model) : base(model)
        {
        }

        public string Background { get => background; set { background = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Every edited property also raises Changed, so holders (templates, editors) can save.
        /// </summary>
        public override void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
            Changed?.Invoke(this);
        }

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
