using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A popup in the editor: its tabs (stat pages) and the selected one. The root popup is the
    /// edited profile's; nested ones sit in stat page items.
    /// </summary>
    public class PopupViewModel : ViewModelBase<Popup>
    {
        private StatPageViewModel selectedStatPage;
        private bool isRootPopup;

        public PopupViewModel(Popup model, object parent = null) : base(model, false, parent)
        {
            SetModel(model);
        }

        public ObservableCollection<StatPageViewModel> StatPages { get; } = new ObservableCollection<StatPageViewModel>();

        public StatPageViewModel SelectedStatPage { get => selectedStatPage; set { selectedStatPage = value; RaisePropertyChanged(); } }

        public bool IsRootPopup { get => isRootPopup; set { isRootPopup = value; RaisePropertyChanged(); } }

        public override void SetModel(Popup model)
        {
            base.SetModel(model);
            StatPages.Clear();
            foreach (var page in model.StatPages)
            {
                StatPages.Add(new StatPageViewModel(page, this));
            }

            SelectedStatPage = StatPages.FirstOrDefault();
        }

        public override Popup GetModel(Popup model)
        {
            model.StatPages = StatPages.Select(page => page.GetModel()).ToList();
            return model;
        }
    }
}
