using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Common.CompositeEvents;
using ProtoBuf;
using Xunit;

namespace Common.Tests
{
    [ProtoContract]
    public class ProtoConfig : SingleFileObject<ProtoConfig>
    {
        public static string FilePath;

        [ProtoMember(1)]
        public string Name = "default";

        [ProtoMember(2)]
        public List<int> Values = new List<int>();

        public ProtoConfig() : base(new SaveLoadObjectProto(), FilePath)
        {
        }
    }

    public class JsonConfig : SingleFileObject<JsonConfig>
    {
        public static string FilePath;

        public string Name = "default";
        public double Ratio;

        public JsonConfig() : base(new SaveLoadObjectJson(), FilePath)
        {
        }
    }

    public class XmlConfig : SingleFileObject<XmlConfig>
    {
        public static string FilePath;

        public bool IsRelevantToUser;

        public XmlConfig() : base(new SaveLoadObjectXML(), FilePath)
        {
        }
    }

    public class SingleFileObjectTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "CommonTests_" + Guid.NewGuid().ToString("N"));
        private readonly List<ProtoConfig> _changed = new List<ProtoConfig>();

        public SingleFileObjectTests()
        {
            Workflow.Clear();
            ProtoConfig.FilePath = Path.Combine(_dir, "Config", "proto.cg");
            JsonConfig.FilePath = Path.Combine(_dir, "Config", "json.cg");
            XmlConfig.FilePath = Path.Combine(_dir, "Config", "xml.cg");
        }

        public void Dispose()
        {
            Workflow.Clear();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        [Fact]
        public void Proto_SavesAndLoadsBack()
        {
            new ProtoConfig { Name = "saved", Values = { 1, 2, 3 } }.Save();

            var loaded = new ProtoConfig().Load();

            Assert.Equal("saved", loaded.Name);
            Assert.Equal(new[] { 1, 2, 3 }, loaded.Values);
        }

        [Fact]
        public void Json_SavesAndLoadsBack()
        {
            new JsonConfig { Name = "json", Ratio = 0.25 }.Save();

            var loaded = new JsonConfig().Load();

            Assert.Equal("json", loaded.Name);
            Assert.Equal(0.25, loaded.Ratio);
        }

        [Fact]
        public void Xml_SavesAndLoadsBack()
        {
            new XmlConfig { IsRelevantToUser = true }.Save();

            Assert.True(new XmlConfig().Load().IsRelevantToUser);
        }

        [Fact]
        public void Load_WithoutFile_ReturnsTheObjectWithItsDefaults()
        {
            var config = new ProtoConfig();

            Assert.Same(config, config.Load());
            Assert.Equal("default", config.Name);
        }

        [Fact]
        public void Load_OfUnreadableFile_ReturnsDefaults()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(JsonConfig.FilePath));
            File.WriteAllText(JsonConfig.FilePath, "{ not json");

            Assert.Equal("default", new JsonConfig().Load().Name);
        }

        [Fact]
        public void Save_PublishesSingletonChanged()
        {
            Workflow.EventAggregator.GetEvent<SingletonChanged<ProtoConfig>>().Subscribe(OnChanged);
            var config = new ProtoConfig { Name = "changed" };

            config.Save();

            Assert.Same(config, Assert.Single(_changed));
        }

        [Fact]
        public void Clone_IsADeepCopy()
        {
            var config = new ProtoConfig { Name = "a", Values = { 1 } };

            var clone = config.Clone();
            clone.Values.Add(2);

            Assert.NotSame(config, clone);
            Assert.Equal("a", clone.Name);
            Assert.Equal(new[] { 1 }, config.Values);
        }

        [Fact]
        public void WorkflowRegisterPath_SavesAndLoadsThroughTheRegisteredFile()
        {
            Workflow.RegisterPath<JsonConfig>(Path.Combine(_dir, "workflow.json"), new SaveLoadObjectJson());
            Assert.Equal("default", Workflow.Load<JsonConfig>().Name);

            Workflow.Save(new JsonConfig { Name = "through workflow" });

            Assert.Equal("through workflow", Workflow.Load<JsonConfig>().Name);
        }

        [Fact]
        public void WorkflowLoad_OfUnregisteredType_Throws()
        {
            Assert.Throws<InvalidOperationException>(() => Workflow.Load<XmlConfig>());
        }

        [Fact]
        public void LoadObject_OfMissingFile_Throws()
        {
            Assert.ThrowsAny<IOException>(() => new SaveLoadObjectProto().LoadObject<ProtoConfig>(Path.Combine(_dir, "missing.cg")));
        }

        private void OnChanged(ProtoConfig config)
        {
            _changed.Add(config);
        }
    }
}
