/*
 * Protobuf-serialized payload carried while a postflop diagram is dragged. It holds the diagram,
 * how many columns and rows it spans, and the cell it would land in. OnDragOver keeps that target
 * cell current as the pointer moves over the table.
 */
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model;
using Common;
using System.Linq;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    [ProtoContract]
    public class PostflopDiagramDragInfo : IDependsOnDropTarget
    {
        [ProtoMember(1)]
        public PostflopDiagramCellContent Diagram;

        [ProtoMember(2)]
        public int Columns;

        [ProtoMember(3)]
        public int Rows;

        [ProtoMember(4)]
        public int DropColumn;

        [ProtoMember(5)]
        public int DropRow;

        /// <summary>
        /// Text form shows the drop cell as [column,row], followed by the span size.
        /// </summary>
        public override string ToString()
        {
            return $"Into [{DropColumn},{DropRow}] Width={Columns} Height={Rows}";
        }

        /// <summary>
        /// Uses the element under the pointer if it is a cell; otherwise it walks up to the nearest
        /// ancestor whose DataContext is a StatsTableCellViewModel. If neither is found, the
        /// previous DropColumn and DropRow are kept.
        /// </summary>
        public void OnDragOver(FrameworkElement dropTarget)
        {
            FrameworkElement parentCell = dropTarget.DataContext is StatsTableCellViewModel
                                              ? dropTarget
                                              : dropTarget.FindParentWithDataContext<StatsTableCellViewModel>();

            if (parentCell != null)
            {
                var cell = parentCell.DataContext.Cast<StatsTableCellViewModel>();
                DropRow    = cell.Row;
                DropColumn = cell.Column;
            }
        }
    }
}
