/*
 * Stores the logging switches, saved with protobuf to Config\Logging.cg under the working
 * directory and shared through the lazily loaded I.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [ConfigAttribute]
    [AutoView]
    [ViewModel(typeof(ConfigLogginViewModel))]
    public class ConfigLogging : SingleFileObject<ConfigLogging>
    {
        #region Static

        private static ConfigLogging _instance;
        public static ConfigLogging I
        {
            get { return _instance ?? (_instance = new ConfigLogging().Load()); }
        }

        #endregion Static

        /// <summary>
        /// IsRequired makes protobuf-net write each flag even when it is false, so a saved false
        /// for a field initialized to true reads back as false.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool EnableHudLogging = true;

        [ProtoMember(2, IsRequired = true)]
        public bool EnableAutoImportLogging;

        [ProtoMember(3, IsRequired = true)]
        public bool EnableDatabaseLogging;

        [ProtoMember(4, IsRequired = true)]
        public bool IsPokerMasterLoggingEnabled = true;

        /// <summary>
        /// This field is static and not a ProtoMember, so it is not saved; it is fixed from the
        /// working directory when the type is initialized.
        /// </summary>
        public static string PmLogObjectsFlushDir = Environment.CurrentDirectory + "\\logs\\PokerMaster";

        public ConfigLogging()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\Logging.cg")
        { }
    }
}
