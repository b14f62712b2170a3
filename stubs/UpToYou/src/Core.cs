// Stand-in for the UpToYou updater client library (the vendor's own, not served by any registry):
// updates are listed in updates.json on a files host and installed into the application folder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UpToYou.Core
{
    public enum UpdaterLogLevels { Trace, Debug, Information, Warning, Error, Fatal }

    public interface IUpdaterLogger
    {
        void Log(UpdaterLogLevels level, string msg);
        void LogException(UpdaterLogLevels level, string msg, Exception ex);
        void LogObject(UpdaterLogLevels level, string name, object obj);
    }

    /// <summary>The client's share of a staged rollout, 0 to 99.</summary>
    public interface IUpdateRingPolicy
    {
        int GetPercentage();
    }

    public interface IApplicationShutDown
    {
        void ShutDown();
    }

    public class RelativePath
    {
        public string Value { get; set; }
        public override string ToString() => Value;
    }

    /// <summary>The file whose version tells the installed version of a package.</summary>
    public class VersionProviderFile
    {
        public RelativePath Path { get; set; }
    }

    public class PackageMetadata
    {
        public string Name { get; set; }
        public VersionProviderFile VersionProviderFile { get; set; }
        public Dictionary<string, string> CustomProperties { get; set; } = new Dictionary<string, string>();

        public string FindCustomProperty(string name) =>
            CustomProperties != null && CustomProperties.TryGetValue(name, out var value) ? value : null;
    }

    public class UpdatePolicy
    {
        public bool IsRequired { get; set; }
        public bool IsAuto { get; set; }
        /// <summary>Clients whose ring percentage is below this get the update.</summary>
        public int RolloutPercentage { get; set; } = 100;
    }

    /// <summary>A file of an update: where it goes, relative to the application folder, and
    /// where it is on the files host.</summary>
    public class UpdateFile
    {
        public string Path { get; set; }
        public string HostPath { get; set; }
    }

    public class Update
    {
        public PackageMetadata PackageMetadata { get; set; }
        public string Version { get; set; }
        public UpdatePolicy UpdatePolicy { get; set; } = new UpdatePolicy();
        public List<UpdateFile> Files { get; set; } = new List<UpdateFile>();
        public Dictionary<string, string> CustomProperties { get; set; } = new Dictionary<string, string>();

        public string FindCustomProperty(string name) =>
            CustomProperties != null && CustomProperties.TryGetValue(name, out var value) ? value : null;

        public override string ToString() => $"{PackageMetadata?.Name} {Version}";
    }

    /// <summary>The share of an install done so far, 0 to 1.</summary>
    public class ProgressContext
    {
        public double Progress { get; set; }
    }

    public class InstallUpdateResult
    {
        public bool IsCompleted { get; set; }
        public bool IsRunnerExecutionRequired { get; set; }
    }

    /// <summary>The updates manifest served at updates.json.</summary>
    public class UpdatesManifest
    {
        public List<Update> Updates { get; set; } = new List<Update>();
    }
}
