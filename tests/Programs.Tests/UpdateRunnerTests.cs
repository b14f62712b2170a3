using System;
using System.IO;
using System.Reflection;
using System.Text;
using UpToYou.Client;
using UpToYou.Core;
using Xunit;

namespace Programs.Tests
{
    public class UpdateRunnerTests : IDisposable
    {
        private readonly string _previousDirectory = Environment.CurrentDirectory;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid().ToString("N"));

        public UpdateRunnerTests()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(_root).FullName;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previousDirectory;
            Directory.Delete(_root, true);
        }

        /// <summary>Serves the new CalsaLia.dll and no updates manifest.</summary>
        private class FilesHost : IFilesHostClient
        {
            public byte[] DownloadFile(string path) => path == "CalsaLia.dll" ? Encoding.ASCII.GetBytes("new") : null;
        }

        [Fact]
        public void Runner_MovesAFileQueuedInUseIntoPlaceAndClearsTheQueue()
        {
            File.WriteAllText("CalsaLia.dll", "old");
            var update = new Update { Files = { new UpdateFile { Path = "CalsaLia.dll" } } };
            var ctx = ApplicationUpdateContext.Create(new FilesHost(), null, null);
            using (new FileStream("CalsaLia.dll", FileMode.Open, FileAccess.Read, FileShare.None))
                Assert.True(update.DownloadAndInstall(ctx).IsRunnerExecutionRequired);
            Assert.True(CheckForUpdatesModule.IsUpdateRunnerQueued());

            // No process has this id, so the runner goes on at once; starting CalsaLia.exe afterwards
            // fails, as there is none in this folder.
            var main = Assembly.Load("uptoyou.client.Runner").EntryPoint;
            Record.Exception(() => main.Invoke(null, new object[] { new[] { Path.Combine(_root, "_updates", "queue"), _root, int.MaxValue.ToString() } }));

            Assert.Equal("new", File.ReadAllText("CalsaLia.dll"));
            Assert.False(CheckForUpdatesModule.IsUpdateRunnerQueued());
        }
    }
}
