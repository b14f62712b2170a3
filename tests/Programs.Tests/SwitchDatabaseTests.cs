using System;
using System.IO;
using System.Reflection;
using Common;
using Xunit;
using ZenreVex.Database;

namespace Programs.Tests
{
    public class SwitchDatabaseTests : IDisposable
    {
        private readonly string _previousDirectory = Environment.CurrentDirectory;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "switchdb-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The program's paths join the current directory with backslashes, which on Linux stay in
        /// the file name beside the directory; both lie in the test's own root folder.
        /// </summary>
        public SwitchDatabaseTests()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(_root, "cwd")).FullName;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previousDirectory;
            Directory.Delete(_root, true);
        }

        private static void RunMain(params string[] args)
        {
            var main = Assembly.Load("SwitchDatabase").EntryPoint;
            try
            {
                main.Invoke(null, new object[] { args });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void Main_SavesTheGivenServerConfigToItsPath()
        {
            var config = new ConfigDbServer { DatabaseName = "switched", IsUsingCustomServer = true };
            config.CustomServerConnection.Port = 5433;

            // No CalsaLia process runs here, so it saves at once; starting CalsaLia.exe afterwards
            // may fail, as there is none in this folder.
            Record.Exception(() => RunMain(ProtoHelper.SerializeToString(config)));

            var saved = new SaveLoadObjectProto().LoadObject<ConfigDbServer>(config.Path);
            Assert.Equal("switched", saved.DatabaseName);
            Assert.True(saved.IsUsingCustomServer);
            Assert.Equal(5433, saved.CustomServerConnection.Port);
        }

        [Fact]
        public void Main_WithoutArgument_FailsBeforeSaving()
        {
            Assert.ThrowsAny<IndexOutOfRangeException>(() => RunMain());

            Assert.False(File.Exists(new ConfigDbServer().Path));
        }
    }
}
