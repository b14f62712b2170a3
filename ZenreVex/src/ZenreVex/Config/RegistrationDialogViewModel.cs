using System.Windows.Input;
using App.Choices;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The registration page of the settings: name and serial key, registered at the licence server.
    /// </summary>
    public class RegistrationDialogViewModel : ObservableObject
    {
        private bool isRegistered;

        public RegistrationDialogViewModel()
        {
            Name = ConfigLicense.Instance.Name;
            Serial = ConfigLicense.Instance.Serial;
            RegisterCommand = new RelayCommand(async () => IsRegistered = await LicenseProvider.RegisterAsync(Name, Serial));
        }

        public string Name { get; set; }

        public string Serial { get; set; }

        public ICommand RegisterCommand { get; }

        public bool IsRegistered
        {
            get => isRegistered;
            private set
            {
                isRegistered = value;
                RaisePropertyChanged();
            }
        }
    }
}
