/*
 * Protobuf-saved record of update versions already run and packages with auto-update turned off,
 * kept in a file under the current working directory. Instance loads it on first access, and later
 * accesses share that object.
 */
using System;
using Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using Microsoft.ApplicationInsights.DataContracts;

namespace ZenreVex {
    [ProtoBuf.ProtoContract]
    public class ConfigUpdates : SingleFileObject<ConfigUpdates> {
        public ConfigUpdates() : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\UpdatesData.cg") {
        }

        public static ConfigUpdates Instance => instance ?? (instance = new ConfigUpdates().Load());
        private static ConfigUpdates instance;

        /// <summary>
        /// The files host the updates are read from; an update ring adds "-ring" to it.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public string FilesHostUrl { get; set; } = "https://packages.example/files";

        /// <summary>
        /// Member numbers identify fields in the saved file and must stay fixed.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public System.Collections.Generic.List<string> VersionsRunned { get; set; } = new System.Collections.Generic.List<string>();

        [ProtoBuf.ProtoMember(2)]
        public System.Collections.Generic.List<string> DisabledAutoUpdates { get; set; }

        public bool IsRunned(string updateVersion) => VersionsRunned.Contains(updateVersion);

        /// <summary>
        /// A null list disables nothing; the HUD-wide setting can still turn all of them off.
        /// </summary>
        public static bool IsAutoUpdateEnabled(string packageName) => (Instance.DisabledAutoUpdates == null || !Instance.DisabledAutoUpdates.Contains(packageName)) && !ConfigHudGeneral.I.DisableHudIntegrationUpdates;

        /// <summary>
        /// Saves at once; repeated versions are not rejected.
        /// </summary>
        public void OnRunned(string updateVersion) {
            VersionsRunned.Add(updateVersion);
            Save();
        }
	}
}
