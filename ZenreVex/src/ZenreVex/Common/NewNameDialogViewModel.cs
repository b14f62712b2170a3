using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Asks for the name of a new entity; Ok needs a name that is not blank.
    /// </summary>
    public class NewNameDialogViewModel : ViewModelBase<string>, IOkCancelDialogContent
    {
        private string name;

        public NewNameDialogViewModel(string initialName) : base(initialName, false)
        {
            Name = initialName;
        }

        public string Name
        {
            get => name;
            set { name = value; RaisePropertyChanged(); }
        }

        public override string GetModel(string model) => Name?.Trim();

        public bool OkCanExecute() => !string.IsNullOrWhiteSpace(Name);
    }
}
