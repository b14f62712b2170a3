/*
 * Holds one protobuf-serialized range research setting, loaded once on first access from
 * Config\RangeResearch.cg under the current working directory.
 */
using System;
using Common;

namespace ZenreVex.RangeResearch
{
    using ProtoBuf;

    [ProtoContract]
    public class ConfigRangeResearch : SingleFileObject<ConfigRangeResearch>
    {
        static ConfigRangeResearch _instance;
        public static ConfigRangeResearch Instance => _instance ?? (_instance = new ConfigRangeResearch().Load());

        /// <summary>
        /// Protobuf tag 1 identifies this field in saved files, so changing it stops existing files
        /// from loading.
        /// </summary>
        [ProtoMember(1)]
        public int ReportPopupProfileId;

        public ConfigRangeResearch() : base(new SaveLoadObjectProto(),
            Environment.CurrentDirectory + "\\Config\\RangeResearch.cg")
        {
        }
    }
}
