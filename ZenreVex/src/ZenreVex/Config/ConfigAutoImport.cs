using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Database;

namespace ZenreVex.Config
{
    /// <summary>
    /// Auto-import settings stored at Config\AutoImport.cg: the hand-history folders, the timer
    /// intervals, archiving, and import from another tracker's database on the same server.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigAutoImport : SingleFileObject<ConfigAutoImport>
    {
        #region Static

        private static ConfigAutoImport _instance;
        public static ConfigAutoImport I
        {
            get { return _instance ?? (_instance = new ConfigAutoImport().Load()); }
        }

        #endregion Static

        [ProtoMember(1)]
        public List<string> AutoImportFolders = new List<string>();

        [ProtoMember(2)]
        public int MonitorNewHandsIntervalMs = 1000;

        [ProtoMember(3)]
        public int ArchiveHandsIntervalMs = 3600000;

        [ProtoMember(4)]
        public int SavePlayersIntervalMs = 60000;

        [ProtoMember(5)]
        public int DirectoryCreationMonitorIntervalSec = 10;

        [ProtoMember(6)]
        public int FreshHandsPeriodMin = 60;

        [ProtoMember(7, IsRequired = true)]
        public bool EnableArchive;

        [ProtoMember(8)]
        public string ArchiveDirectory = Environment.CurrentDirectory + "\\Archive";

        [ProtoMember(9, IsRequired = true)]
        public bool EnableImportFromSideTracker;

        [ProtoMember(10)]
        public string SideDatabaseName;

        private Lazy<ISideTrackerService> _sideTrackerService;
        private string _sideTrackerDatabaseName;

        /// <summary>
        /// The tracker found in SideDatabaseName on the program's server (null when none is), made
        /// once per database name because it remembers the last hand it imported.
        /// </summary>
        public Lazy<ISideTrackerService> SideTrackerService
        {
            get
            {
                if (_sideTrackerService == null || _sideTrackerDatabaseName != SideDatabaseName)
                {
                    string databaseName = _sideTrackerDatabaseName = SideDatabaseName;
                    _sideTrackerService = new Lazy<ISideTrackerService>(() => databaseName == null
                        ? null
                        : SideTrackersHelper.GetSideTrackerService(ConfigDbServer.I.ServerConnection, databaseName));
                }

                return _sideTrackerService;
            }
        }

        public ConfigAutoImport()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\AutoImport.cg")
        { }
    }
}
