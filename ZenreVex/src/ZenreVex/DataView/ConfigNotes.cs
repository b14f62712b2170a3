using Common;
using ProtoBuf;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// How player notes look, stored at Config\Notes.cg. Colours are "#AARRGGBB" strings.
    /// </summary>
    [ProtoContract]
    public class ConfigNotes : SingleFileObject<ConfigNotes>
    {
        private static ConfigNotes instance;

        public static ConfigNotes I => instance ?? (instance = new ConfigNotes().Load());

        [ProtoMember(1, IsRequired = true)]
        public double NotesFontSize = 12;
        [ProtoMember(2)]
        public string NotesForeground = "#FFE0E0E0";
        [ProtoMember(3, IsRequired = true)]
        public double DateFontSize = 10;
        [ProtoMember(4)]
        public string DateForeground = "#FF808080";
        [ProtoMember(5)]
        public string Background = "#FF2B2B2B";
        [ProtoMember(6)]
        public string SeparatorBrush = "#FF505050";
        [ProtoMember(7)]
        public string StatNoteMarkerBrush = "#FFFFC000";

        public ConfigNotes() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\Notes.cg") { }
    }
}
