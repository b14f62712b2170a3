using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The background applied last in the popup and HUD editor, stored at Config\EditorBackgroundDialog.cg,
    /// so the editor's background dialog opens on it. A template id of 0 means the last choice was a custom background.
    /// </summary>
    [ProtoContract]
    public class ConfigEditorBackgroundDialog : SingleFileObject<ConfigEditorBackgroundDialog>
    {
        private static ConfigEditorBackgroundDialog instance;

        public static ConfigEditorBackgroundDialog I => instance ?? (instance = new ConfigEditorBackgroundDialog().Load());

        [ProtoMember(1)]
        public CellBackground LastAppliedCustomBackground = CellBackground.Default;
        [ProtoMember(2)]
        public int LastAppliedTemplatedBackgroundId;
        [ProtoMember(3)]
        public bool IsLastAppliedTemplatedBackground;

        public ConfigEditorBackgroundDialog() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\EditorBackgroundDialog.cg") { }
    }
}
