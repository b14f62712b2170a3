/*
 * Holds the popup/HUD editor's persisted settings (panel widths and collapsed states, last
 * selected profiles, backgrounds, table sizes and previewed hand history) as a protobuf contract.
 * The settings are read from and saved to one file in the config directory through a lazily loaded
 * shared instance.
 */
namespace ZenreVex.PopupHudEditor
{
    using Common;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [ProtoContract]
    public class ConfigPopupHudEditor: global::Common.SingleFileObject<ConfigPopupHudEditor>
    {
        private static ConfigPopupHudEditor instance = default(ConfigPopupHudEditor);
        public static ConfigPopupHudEditor Instance
        {
            get
            {
                // The first access constructs the object and loads it from file. Later accesses
                // return that same object, so field edits are shared until Save is called.
                return instance ?? (instance = new ConfigPopupHudEditor().Load());
            }
        }

        [ProtoMember(1)] public string PreviewedHandHistory = default(string);

        [ProtoMember(2)] public List<TableSize> LastAddedTableSizes = new List<TableSize>()
        {
            new TableSize(2, 1),
            new TableSize(16, 12),
        };

        [ProtoMember(3)] public List<string> LastSelectedBackgrounds = new List<string>();

        /// <summary>
        /// This has no ProtoMember, so protobuf-net does not store it, and it starts from these
        /// defaults in every session.
        /// </summary>
        public PostflopDiagramDragInfo LastPostflopDiagramInfo = new PostflopDiagramDragInfo()
        {
            Columns = 5,
            Diagram = new Model.PostflopDiagramCellContent(),
            Rows = 1
        };

        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is 0. A 0 width makes the
        /// editor window fall back to its 325 minimum.
        /// </summary>
        [ProtoMember(4, IsRequired = true)] public double FiltersTreeWidth = 0;
        [ProtoMember(5, IsRequired = true)] public double PropertiesPanelWidth = 0;

        [ProtoMember(6)] public int LastSelectedPopupProfileId = default(int);
        [ProtoMember(7)] public int LastSelectedHudProfileId = default(int);

        [ProtoMember(8)] public bool IsPropertiesPanelCollapsed = default(bool);
        [ProtoMember(9)] public bool IsFiltersPanelCollapsed = default(bool);

        [OnDeserializing]
        private void OnD(StreamingContext context)
        {
            // protobuf-net adds deserialized list items to the existing list, so the two
            // constructor defaults are cleared first; otherwise each load would put them ahead of
            // the saved sizes.
            if (LastAddedTableSizes != null)
            {
                LastAddedTableSizes.Clear();
            }
        }

        public ConfigPopupHudEditor()
            : base(new global::Common.SaveLoadObjectProto(), Config.Directories.Config + "\\PopupHudEditor.cg")
        { }

    }

}
