using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Wraps a view model in a dialog with Ok and Cancel: Ok (when the content allows it) gives the
    /// content's model as the result.
    /// </summary>
    public class OkCancelDialogViewModel<T> : ObservableObject, IDialogViewModel<T>
    {
        public OkCancelDialogViewModel(ViewModelBase<T> content)
        {
            Content = content;
            OkCommand = new RelayCommand(OkExecute, OkCanExecute);
            CancelCommand = new RelayCommand(() => DialogCanceled());
        }

        public event Action DialogSuccess = () => { };
        public event Action DialogCanceled = () => { };

        public ViewModelBase<T> Content { get; }

        public T DialogResult { get; private set; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private bool OkCanExecute()
        {
            return !(Content is IOkCancelDialogContent content) || content.OkCanExecute();
        }

        private void OkExecute()
        {
            DialogResult = Content.GetModel();
            DialogSuccess();
        }
    }
}
