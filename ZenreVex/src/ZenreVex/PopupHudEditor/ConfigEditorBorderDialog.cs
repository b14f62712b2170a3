using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The border applied last in the popup and HUD editor, stored at Config\EditorBorderDialog.cg,
    /// so the editor's border dialog opens on it. A template id of 0 means the last choice was a custom border.
    /// </summary>
    [ProtoContract]
    public class ConfigEditorBorderDialog : SingleFileObject<ConfigEditorBorderDialog>
    {
        private static ConfigEditorBorderDialog instance;

        public static ConfigEditorBorderDialog I => instance ?? (instance = new ConfigEditorBorderDialog().Load());

        [ProtoMember(1)]
        public BorderOptions LastAppliedCustomBorder = new BorderOptions();
        [ProtoMember(2)]
        public int LastAppliedTemplatedBorderId;
        [ProtoMember(3)]
        public bool IsLastAppliedTemplatedBorder;

        public ConfigEditorBorderDialog() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\EditorBorderDialog.cg") { }
    }
}
