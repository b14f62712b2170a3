using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// General HUD switches and gaps, stored at Config\HudGeneral.cg.
    /// </summary>
    [ProtoContract]
    public class ConfigHudGeneral : SingleFileObject<ConfigHudGeneral>
    {
        private static ConfigHudGeneral instance;

        public static ConfigHudGeneral I => instance ?? (instance = new ConfigHudGeneral().Load());

        public static ConfigHudGeneral Instance => I;

        [ProtoMember(1, IsRequired = true)]
        public bool HideHudIfFolded;
        [ProtoMember(2, IsRequired = true)]
        public bool HideHudIfHeroFolded;
        [ProtoMember(3, IsRequired = true)]
        public bool DisablePopups;
        [ProtoMember(4, IsRequired = true)]
        public bool ShowLastShowdown = true;
        [ProtoMember(5, IsRequired = true)]
        public bool UpdateOnTheFly = true;
        [ProtoMember(6, IsRequired = true)]
        public bool IsHudLocked;
        [ProtoMember(7, IsRequired = true)]
        public bool EnabledAutoHud = true;
        [ProtoMember(8, IsRequired = true)]
        public bool EnableHudScaling = true;
        [ProtoMember(9, IsRequired = true)]
        public double MinHudScaleRatio = 0.5;
        [ProtoMember(10, IsRequired = true)]
        public double HudAreaGapX;
        [ProtoMember(11, IsRequired = true)]
        public double HudAreaGapY;
        [ProtoMember(12, IsRequired = true)]
        public bool CustomGapBetweenStats;
        [ProtoMember(13, IsRequired = true)]
        public double GapBetweenStatsY = 3;
        [ProtoMember(14, IsRequired = true)]
        public bool DisableHudIntegrationUpdates;

        public ConfigHudGeneral() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\HudGeneral.cg") { }
    }
}
