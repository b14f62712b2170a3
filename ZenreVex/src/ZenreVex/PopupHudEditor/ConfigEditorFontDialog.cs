using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The font applied last in the popup and HUD editor, stored at Config\EditorFontDialog.cg,
    /// so the editor's font dialog opens on it. A template id of 0 means the last choice was a custom font.
    /// </summary>
    [ProtoContract]
    public class ConfigEditorFontDialog : SingleFileObject<ConfigEditorFontDialog>
    {
        private static ConfigEditorFontDialog instance;

        public static ConfigEditorFontDialog I => instance ?? (instance = new ConfigEditorFontDialog().Load());

        [ProtoMember(1)]
        public FontOptions LastAppliedFont = FontOptions.Default;
        [ProtoMember(2)]
        public int LastAppliedTemplatedFontId;
        [ProtoMember(3)]
        public bool IsLastAppliedTemplatedFont;

        public ConfigEditorFontDialog() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\EditorFontDialog.cg") { }
    }
}
