/*
 * Holds display settings for a notes icon (sizes, colour strings, font size and two showing rules)
 * and saves them through a protobuf save/load object to one file in the config directory. A shared
 * instance is created and loaded on first access. Only the two fields tagged ProtoMember are part
 * of the protobuf contract.
 */
using System;
using System.IO;
using ProtoBuf;
using Common;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [ViewModel(typeof(ConfigNotesIconViewModel))]
    [AutoView]
    [Config]
    public class ConfigNotesIcon : SingleFileObject<ConfigNotesIcon>
    {
        static ConfigNotesIcon s_Instance;

        public static ConfigNotesIcon Instance
        {
            get
            {
                // Built and loaded on the first read, then reused. The result of Load is cast back
                // to this type.
                return s_Instance ?? (s_Instance = (ConfigNotesIcon)new ConfigNotesIcon().Load());
            }
        }

        /// <summary>
        /// Sets the defaults. The file path is the config directory joined to NotesIcon.cg2.
        /// </summary>
        public ConfigNotesIcon()
            : base(new SaveLoadObjectProto(), Directories.Config + Path.DirectorySeparatorChar + "NotesIcon.cg2")
        {
            Width = 18;
            Height = 13;
            MarkerWidth = 8;
            MarkerHeight = 8;
            Background = "DimGray";
            MarkerBackground = "Green";
            Foreground = "#fff0f0f0";
            FontSize = 12;
            ToShowOnlyWithShowdown = true;
            MinPotSizeToShowInBB = 0;
        }

        [AutoView(IsIngored = true)]
        public double Width { get; set; }
        [AutoView(IsIngored = true)]
        public double Height { get; set; }
        [AutoView(IsIngored = true)]
        public double MarkerWidth { get; set; }
        [AutoView(IsIngored = true)]
        public double MarkerHeight { get; set; }
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is false.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool ToShowOnlyWithShowdown;
        [AutoView(IsIngored = true)]
        public string Background { get; set; }
        [AutoView(IsIngored = true)]
        public string MarkerBackground { get; set; }
        [AutoView(IsIngored = true)]
        public string Foreground { get; set; }
        [AutoView(IsIngored = true)]
        public int FontSize { get; set; }
        /// <summary>
        /// It has no IsRequired flag, so protobuf-net may leave out the default value 0 when
        /// writing.
        /// </summary>
        [ProtoMember(2)]
        public double MinPotSizeToShowInBB;
    }
}
