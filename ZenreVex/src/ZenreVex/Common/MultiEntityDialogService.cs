using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    /// <summary>
    /// The dialogs of the entity factories: search an entity of a type, and ask the name of a new one.
    /// </summary>
    public class MultiEntityDialogService : IMultiEntityDialogService
    {
        public T ShowSearchDialog<T>() where T : MultiEntity
        {
            return SearchMultiEntityDialogService.ShowSearchDialog<T>(Properties.Common.SearchDotted);
        }

        /// <summary>
        /// Null when the dialog is cancelled.
        /// </summary>
        public string ShowNewNameDialog<T>(string initialName = null)
        {
            var viewModel = new NewNameDialogViewModel(initialName ?? "new " + typeof(T).Name.ToLower());
            var nameBox = new TextBox { MinWidth = 240, Margin = new System.Windows.Thickness(8), DataContext = viewModel };
            nameBox.SetBinding(TextBox.TextProperty, new Binding(nameof(NewNameDialogViewModel.Name)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return new DialogService().ShowOkCancelDialog(viewModel, nameBox);
        }
    }
}
