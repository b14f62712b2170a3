using Common;
using ProtoBuf;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hand chart settings and window layout, stored at Config\HandPlot.cg.
    /// </summary>
    [ProtoContract]
    public class ConfigHandPlot : SingleFileObject<ConfigHandPlot>
    {
        private static ConfigHandPlot instance;

        public static ConfigHandPlot I => instance ?? (instance = new ConfigHandPlot().Load());

        [ProtoMember(1, IsRequired = true)]
        public bool ShowStats = true;
        [ProtoMember(2, IsRequired = true)]
        public bool ShowBetSizings = true;
        [ProtoMember(3)]
        public bool AmountsInBigBlinds;
        [ProtoMember(4)]
        public bool HideNicknames;
        [ProtoMember(5, IsRequired = true)]
        public bool IsHandWithNotesExpanded = true;
        [ProtoMember(6, IsRequired = true)]
        public double HandViewColumnWidth = 400;
        [ProtoMember(7, IsRequired = true)]
        public double LeftToRightColumnWidthRatio = 2;
        /// <summary>
        /// The hand sharing site's form address that HandPostService posts hands to.
        /// </summary>
        [ProtoMember(8)]
        public string HandShareUrl = "http://handshare.example/Hands/PostHand";

        private HandPlotOptions options;

        public ConfigHandPlot() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\HandPlot.cg") { }

        /// <summary>
        /// The options object of this config, brought up to date with the settings. It is the
        /// same object on every call, so a highlighted player set on it stays for the windows
        /// that read it later.
        /// </summary>
        public HandPlotOptions ToHandPlotOptions()
        {
            options = options ?? new HandPlotOptions();
            options.ShowStats = ShowStats;
            options.ShowBetSizings = ShowBetSizings;
            options.AmountsInBigBlinds = AmountsInBigBlinds;
            options.HideNicknames = HideNicknames;
            return options;
        }
    }
}
