/*
 * Backs the updates badge: it shows how many new updates are pending and the installed version,
 * and opens the recent updates list through a supplied callback. Count and version are read once
 * on construction. They are read again after each completed package install, through the context's
 * PackageInstallCompleted event.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Common;
using UpToYou.Client;

namespace ZenreVex.Updater
{
    public class UpdatesMarkerViewModel : ObservableObject
    {
        private readonly ApplicationUpdateContext m_Ctx;
        private readonly Action m_SwitchLastUpdates;
        private int newUpdatesCount;
        private string version;

        /// <summary>
        /// Lets the design-time subclass set sample values without an update context or event
        /// subscription.
        /// </summary>
        protected UpdatesMarkerViewModel()
        {
        }

        public UpdatesMarkerViewModel(ApplicationUpdateContext ctx, Action switchLastUpdates)
        {
            m_Ctx = ctx;
            m_SwitchLastUpdates = switchLastUpdates;

            m_Ctx.PackageInstallCompleted += OnPackageInstallCompleted;
            UpdateInfo();
        }

        public int NewUpdatesCount
        {
            get { return newUpdatesCount; }

            set
            {
                newUpdatesCount = value;
                RaisePropertyChanged(nameof(NewUpdatesCount));
            }
        }

        public string Version
        {
            get { return version; }

            set
            {
                version = value;
                RaisePropertyChanged(nameof(Version));
            }
        }

        public ICommand ShowUpdatesCommand
        {
            // A new command wrapping the callback is created on every read.
            get { return new RelayCommand(m_SwitchLastUpdates); }
        }

        private void UpdateInfo()
        {
            // Only packages whose name starts with "CalsaLia" count, so updates for other packages
            // leave the badge unchanged.
            NewUpdatesCount = m_Ctx.NewUpdates.Count(h => h.PackageMetadata.Name.StartsWith("CalsaLia"));
            Version = VersionHelper.GetCalsaLiaVersion().ToString();
        }

        private void OnPackageInstallCompleted(string h)
        {
            UpdateInfo();
        }
    }

    public class UpdatesMarkerViewModelDesign : UpdatesMarkerViewModel
    {
        public UpdatesMarkerViewModelDesign()
        {
            Version = "3.2.6.22 Beta";
            NewUpdatesCount = 3;
        }
    }
}
