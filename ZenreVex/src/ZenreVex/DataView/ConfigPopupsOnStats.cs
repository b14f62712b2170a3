/*
 * Holds display options for stat popups, such as which sections start expanded. They are loaded
 * once from a file under the config directory and shared through a lazily created instance.
 */
using System;
using Common;
using ZenreVex.Config;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [Serializable]
    [ProtoContract]
    public class ConfigPopupsOnStats : SingleFileObject<ConfigPopupsOnStats>
    {
        static ConfigPopupsOnStats instance;

        public static ConfigPopupsOnStats Instance
        {
            // The first access creates an instance and loads it from the file; later accesses
            // return that same object.
            get { return instance ?? (instance = new ConfigPopupsOnStats().Load()); }
        }

        [ProtoMember(1, IsRequired = true)]
        public bool IsDescriptionVisible { get; set; } = true;

        [ProtoMember(2, IsRequired = true)]
        public bool IsPostflopDiagramExpanded { get; set; } = true;

        [ProtoMember(3, IsRequired = true)]
        public bool IsPostflopHandsExpanded { get; set; } = true;

        [ProtoMember(4)]
        public bool IsPreflopActionProfitDetailsExpanded { get; set; }

        [ProtoMember(5)]
        public bool IsPostflopActionProfitDetailsExpanded { get; set; }

        [ProtoMember(6)]
        public bool IsBoardsExpanded { get; set; } = true;

        [ProtoMember(6)]
        public bool IsBetSizingsExpanded { get; set; } = true;

        /// <summary>
        /// The base class gets the JSON save/load object and the file path that Load in Instance
        /// later reads.
        /// </summary>
        public ConfigPopupsOnStats() :
            base(new SaveLoadObjectJson(), Directories.Config + "\\PopupsOnStats.cg")
        {
        }

        /// <summary>
        /// These grouping limits are public fields without a ProtoMember attribute, unlike the
        /// options above.
        /// </summary>
        public int MinHandsCountToGroup = 5;
        public int MaxHandsCountToGroup = 10000;
        public int HandsPerGroup = 3;
    }
}
