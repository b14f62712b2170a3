using System.Collections.Generic;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the auto-import settings: the watched folders (copied, written back by GetModel),
    /// the intervals and the archive options.
    /// </summary>
    public class ConfigAutoImportViewModel : ConfigViewModelBase<ConfigAutoImport>
    {
        private int monitorNewHandsIntervalMs;
        private int archiveHandsIntervalMs;
        private int savePlayersIntervalMs;
        private int directoryCreationMonitorIntervalSec;
        private int freshHandsPeriodMin;
        private bool enableArchive;
        private string archiveDirectory;
        private bool enableImportFromSideTracker;
        private string sideDatabaseName;
        private List<string> autoImportFolders;

        public ConfigAutoImportViewModel(ConfigAutoImport model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigAutoImport model)
        {
            MonitorNewHandsIntervalMs = model.MonitorNewHandsIntervalMs;
            ArchiveHandsIntervalMs = model.ArchiveHandsIntervalMs;
            SavePlayersIntervalMs = model.SavePlayersIntervalMs;
            DirectoryCreationMonitorIntervalSec = model.DirectoryCreationMonitorIntervalSec;
            FreshHandsPeriodMin = model.FreshHandsPeriodMin;
            EnableArchive = model.EnableArchive;
            ArchiveDirectory = model.ArchiveDirectory;
            EnableImportFromSideTracker = model.EnableImportFromSideTracker;
            SideDatabaseName = model.SideDatabaseName;
            AutoImportFolders = new List<string>(model.AutoImportFolders);
        }

        public override ConfigAutoImport GetModel(ConfigAutoImport model)
        {
            model.MonitorNewHandsIntervalMs = MonitorNewHandsIntervalMs;
            model.ArchiveHandsIntervalMs = ArchiveHandsIntervalMs;
            model.SavePlayersIntervalMs = SavePlayersIntervalMs;
            model.DirectoryCreationMonitorIntervalSec = DirectoryCreationMonitorIntervalSec;
            model.FreshHandsPeriodMin = FreshHandsPeriodMin;
            model.EnableArchive = EnableArchive;
            model.ArchiveDirectory = ArchiveDirectory;
            model.EnableImportFromSideTracker = EnableImportFromSideTracker;
            model.SideDatabaseName = SideDatabaseName;
            model.AutoImportFolders = new List<string>(AutoImportFolders);
            return model;
        }

        public int MonitorNewHandsIntervalMs { get => monitorNewHandsIntervalMs; set { monitorNewHandsIntervalMs = value; RaisePropertyChanged(nameof(MonitorNewHandsIntervalMs)); } }
        public int ArchiveHandsIntervalMs { get => archiveHandsIntervalMs; set { archiveHandsIntervalMs = value; RaisePropertyChanged(nameof(ArchiveHandsIntervalMs)); } }
        public int SavePlayersIntervalMs { get => savePlayersIntervalMs; set { savePlayersIntervalMs = value; RaisePropertyChanged(nameof(SavePlayersIntervalMs)); } }
        public int DirectoryCreationMonitorIntervalSec { get => directoryCreationMonitorIntervalSec; set { directoryCreationMonitorIntervalSec = value; RaisePropertyChanged(nameof(DirectoryCreationMonitorIntervalSec)); } }
        public int FreshHandsPeriodMin { get => freshHandsPeriodMin; set { freshHandsPeriodMin = value; RaisePropertyChanged(nameof(FreshHandsPeriodMin)); } }
        public bool EnableArchive { get => enableArchive; set { enableArchive = value; RaisePropertyChanged(nameof(EnableArchive)); } }
        public string ArchiveDirectory { get => archiveDirectory; set { archiveDirectory = value; RaisePropertyChanged(nameof(ArchiveDirectory)); } }
        public bool EnableImportFromSideTracker { get => enableImportFromSideTracker; set { enableImportFromSideTracker = value; RaisePropertyChanged(nameof(EnableImportFromSideTracker)); } }
        public string SideDatabaseName { get => sideDatabaseName; set { sideDatabaseName = value; RaisePropertyChanged(nameof(SideDatabaseName)); } }
        public List<string> AutoImportFolders { get => autoImportFolders; set { autoImportFolders = value; RaisePropertyChanged(nameof(AutoImportFolders)); } }
    }
}
