// Stand-in for the UpToYou updater client library (the vendor's own, not served by any registry):
// updates are listed in updates.json on a files host and installed into the application folder.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using UpToYou.Core;

namespace UpToYou.Client.Wpf
{
    /// <summary>
    /// The new updates of the context with the selected one first, and a command installing the
    /// selected update.
    /// </summary>
    public class UpdatesViewModel : INotifyPropertyChanged
    {
        private readonly ApplicationUpdateContext ctx;
        private Update selectedUpdate;
        private string status;

        public event PropertyChangedEventHandler PropertyChanged;

        public UpdatesViewModel(ApplicationUpdateContext ctx, string locale, Update update)
        {
            this.ctx = ctx;
            Locale = locale;
            Updates = ctx.NewUpdates.ToList();
            SelectedUpdate = update ?? Updates.FirstOrDefault();
            InstallCommand = new InstallUpdateCommand(this);
        }

        public string Locale { get; }
        public List<Update> Updates { get; }
        public ICommand InstallCommand { get; }

        public Update SelectedUpdate
        {
            get => selectedUpdate;
            set { selectedUpdate = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedUpdate))); }
        }

        public string Status
        {
            get => status;
            set { status = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status))); }
        }

        private async void Install()
        {
            if (SelectedUpdate == null)
                return;
            Status = "Installing " + SelectedUpdate + "...";
            var result = await SelectedUpdate.DownloadAndInstallAsync(ctx);
            if (result.IsRunnerExecutionRequired)
            {
                Runner.RunUpdater();
                ctx.ShutDown?.ShutDown();
                return;
            }
            Status = SelectedUpdate + " installed";
        }

        private class InstallUpdateCommand : ICommand
        {
            private readonly UpdatesViewModel owner;
            public InstallUpdateCommand(UpdatesViewModel owner) { this.owner = owner; }
            public event System.EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) => owner.SelectedUpdate != null;
            public void Execute(object parameter) => owner.Install();
        }
    }
}
