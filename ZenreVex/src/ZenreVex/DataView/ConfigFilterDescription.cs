using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// How filter and display-option descriptions are drawn (fonts, indent and line spacing),
    /// stored at Config\FilterDescription.cg.
    /// </summary>
    [ProtoContract]
    public class ConfigFilterDescription : SingleFileObject<ConfigFilterDescription>
    {
        private static ConfigFilterDescription instance;

        public static ConfigFilterDescription I => instance ?? (instance = new ConfigFilterDescription().Load());

        [ProtoMember(1)]
        public string Indent = "    ";
        [ProtoMember(2, IsRequired = true)]
        public double LineGap = 4;
        [ProtoMember(3, IsRequired = true)]
        public double LineHeight = 18;
        [ProtoMember(4)]
        public FontOptions FilterNameFont = new FontOptions("#FFFFFFFF", 16, true);
        [ProtoMember(5)]
        public FontOptions TitleFont = new FontOptions("#FFB0B0B0", 12, true);
        [ProtoMember(6)]
        public FontOptions StreetFont = new FontOptions("#FFB0B0B0", 12, true);
        [ProtoMember(7)]
        public FontOptions DetailsFont = new FontOptions("#FFE0E0E0", 12);
        [ProtoMember(8)]
        public FontOptions PlayersActionFont = new FontOptions("#FF6FCF97", 12, true);
        [ProtoMember(9)]
        public FontOptions VillainsActionFont = new FontOptions("#FFE0E0E0", 12);
        [ProtoMember(10)]
        public FontOptions FootnoteFont = new FontOptions("#FF909090", 10);
        [ProtoMember(11)]
        public FontOptions Header1 = new FontOptions("#FFB0B0B0", 12, true);
        [ProtoMember(12)]
        public FontOptions DisplayOptionsFont = new FontOptions("#FFE0E0E0", 12);

        public ConfigFilterDescription() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\FilterDescription.cg") { }
    }
}
