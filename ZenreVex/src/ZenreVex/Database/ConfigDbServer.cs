using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Database
{
    /// <summary>
    /// Which PostgreSQL server and database the program uses, stored at Config\DbServer.cg: the
    /// bundled server the program runs itself from DataDirectory, or a custom server.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigDbServer : SingleFileObject<ConfigDbServer>, IConnectionProvider
    {
        #region Static

        private static ConfigDbServer _instance;
        public static ConfigDbServer I
        {
            get { return _instance ?? (_instance = new ConfigDbServer().Load()); }
        }

        #endregion Static

        [ProtoMember(1)]
        public string DatabaseName { get; set; } = "calsalia";

        [ProtoMember(2, IsRequired = true)]
        public bool IsUsingCustomServer;

        [ProtoMember(3)]
        public ServerConnection CustomServerConnection = new ServerConnection();

        [ProtoMember(4)]
        public ServerConnection BundledServerConnection = new ServerConnection();

        [ProtoMember(5)]
        public string DataDirectory = Environment.CurrentDirectory + "\\pgsql\\data";

        public ServerConnection ServerConnection => IsUsingCustomServer ? CustomServerConnection : BundledServerConnection;

        public string Path => Environment.CurrentDirectory + "\\Config\\DbServer.cg";

        public ConfigDbServer()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\DbServer.cg")
        { }
    }
}
