/*
 * Stores the stats-building options, saved with protobuf to StatsBuilding.cg inside
 * Directories.Config and shared through the lazily loaded I.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [Config]
    [ProtoContract]
    [AutoView]
    [ViewModel(typeof(ConfigStatsBuildingViewModel))]
    public class ConfigStatsBuilding : SingleFileObject<ConfigStatsBuilding>
    {
        #region Static

        private static ConfigStatsBuilding _instance;
        public static ConfigStatsBuilding I
        {
            get { return _instance ?? (_instance = new ConfigStatsBuilding().Load()); }
        }

        #endregion Static

        [ProtoMember(1, IsRequired = true)]
        public bool AutoHeroIsFishOr1RegLeft;

        /// <summary>
        /// The value starts at 30; IsRequired makes protobuf-net write it even when it is 0, so an
        /// explicit zero survives a save and load.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int MaxBreakDuringSessionMin = 30;

        [ProtoMember(3)]
        public bool ExcludePlayMoneyHandsFromStats;

        public ConfigStatsBuilding()
            : base(new SaveLoadObjectProto(), Directories.Config + "\\StatsBuilding.cg")
        { }
    }
}
