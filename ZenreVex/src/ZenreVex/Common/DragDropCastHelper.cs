/*
 * Packs the data of a dragged view model into a DragInfo and hands it to a drop target's view
 * model through the typed IDropReceiver interfaces it implements. GetDragData builds the bundle
 * when a drag starts; CanDrop asks the target whether it accepts the bundle or one of a fixed list
 * of payload types; Drop then delivers them. The list of types is spelled out twice, in CanDrop
 * and in Drop, so a new payload type needs a line in each.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public class DragDropCastHelper
    {
        /// <summary>
        /// A source implementing both interfaces is read as IDragSource. An object implementing
        /// neither yields an empty DragInfo, not null; null comes back only when the source offers
        /// nothing.
        /// </summary>
        public static DragInfo GetDragData(object dragSource)
        {
            var dataInfo = new DragInfo();

            if (dragSource is IDragSource)
            {
                var value = dragSource.Cast<IDragSource>().GetDragData();
                if (value != null)
                    dataInfo.AddDataAndCast(value);
                else
                    return null;
            }
            else if (dragSource is IMultipleDragSource)
            {
                ((IEnumerable<object>) dragSource.Cast<IMultipleDragSource>().GetDragDatas()).NotNull().ForEach(dataInfo.AddDataAndCast);

                // Null items are filtered out first, so a list of only nulls also counts as
                // nothing to drag.
                if (dataInfo.Datas.Count == 0)
                    return null;
            }

            return dataInfo;
        }

        /// <summary>
        /// Stops at the first receiver whose OnDragOver returns true. The whole DragInfo is offered
        /// first, then each payload type in turn, and a type is tried only when the bundle holds an
        /// item of it and the target implements its receiver. A null target matches no is test and
        /// gets false; dragInfo must not be null.
        /// </summary>
        public static bool CanDrop(object dropTarget, DragInfo dragInfo)
        {
            if (dropTarget is IDropReceiver<DragInfo> && (dropTarget as IDropReceiver<DragInfo>).OnDragOver(dragInfo))
                return true;

            if (dragInfo.GetData<Filter>() != null && dropTarget is IDropReceiver<Filter>
                && (dropTarget as IDropReceiver<Filter>).OnDragOver(dragInfo.GetData<Filter>()))
                return true;

            if (dragInfo.GetData<Badge>() != null && dropTarget is IDropReceiver<Badge>
                && (dropTarget as IDropReceiver<Badge>).OnDragOver(dragInfo.GetData<Badge>()))
                return true;

            if (dragInfo.GetData<ExpressionStat>() != null && dropTarget is IDropReceiver<ExpressionStat>
                && (dropTarget as IDropReceiver<ExpressionStat>).OnDragOver(dragInfo.GetData<ExpressionStat>()))
                return true;

            if (dragInfo.GetData<StatPageItemViewModel>() != null && dropTarget is IDropReceiver<StatPageItemViewModel>
                && (dropTarget as IDropReceiver<StatPageItemViewModel>).OnDragOver(dragInfo.GetData<StatPageItemViewModel>()))
                return true;

            if (dragInfo.GetData<List<ITreeItem>>() != null && dropTarget is IDropReceiver<List<ITreeItem>>
                && (dropTarget as IDropReceiver<List<ITreeItem>>).OnDragOver(dragInfo.GetData<List<ITreeItem>>()))
                return true;

            if (dragInfo.GetData<PostflopDiagramDragInfo>() != null && dropTarget is IDropReceiver<PostflopDiagramDragInfo>
                && dropTarget.Cast<IDropReceiver<PostflopDiagramDragInfo>>().OnDragOver(dragInfo.GetData<PostflopDiagramDragInfo>()))
                return true;

            if (dragInfo.GetData<StatsTableCellViewModel>() != null && dropTarget is IDropReceiver<StatsTableCellViewModel>
                && dropTarget.Cast<IDropReceiver<StatsTableCellViewModel>>().OnDragOver(dragInfo.GetData<StatsTableCellViewModel>()))
                return true;

            return false;
        }

        /// <summary>
        /// Does nothing when the target does not implement IDropReceiver&lt;T&gt;.
        /// </summary>
        public static void Drop<T>(T data, object dropTarget)
        {
            if (dropTarget is IDropReceiver<T>)
                ((IDropReceiver<T>) dropTarget).Receive(data);
        }

        /// <summary>
        /// Unlike CanDrop this neither stops at the first match nor calls OnDragOver: every
        /// receiver the target implements that has a matching item gets Receive, so callers check
        /// CanDrop first, as OnDrop does.
        /// </summary>
        public static void Drop(object dropTarget, DragInfo dragInfo)
        {
            if (dropTarget is IDropReceiver<DragInfo>)
                (dropTarget as IDropReceiver<DragInfo>).Receive(dragInfo);

            if (dragInfo.GetData<Filter>() != null && dropTarget is IDropReceiver<Filter>)
                (dropTarget as IDropReceiver<Filter>).Receive(dragInfo.GetData<Filter>());

            if (dragInfo.GetData<Badge>() != null && dropTarget is IDropReceiver<Badge>)
                (dropTarget as IDropReceiver<Badge>).Receive(dragInfo.GetData<Badge>());

            if (dragInfo.GetData<ExpressionStat>() != null && dropTarget is IDropReceiver<ExpressionStat>)
                (dropTarget as IDropReceiver<ExpressionStat>).Receive(dragInfo.GetData<ExpressionStat>());

            if (dragInfo.GetData<StatPageItemViewModel>() != null && dropTarget is IDropReceiver<StatPageItemViewModel>)
                (dropTarget as IDropReceiver<StatPageItemViewModel>).Receive(dragInfo.GetData<StatPageItemViewModel>());

            if (dragInfo.GetData<List<ITreeItem>>() != null && dropTarget is IDropReceiver<List<ITreeItem>>)
                (dropTarget as IDropReceiver<List<ITreeItem>>).Receive(dragInfo.GetData<List<ITreeItem>>());

            if (dragInfo.GetData<PostflopDiagramDragInfo>() != null && dropTarget is IDropReceiver<PostflopDiagramDragInfo>)
                (dropTarget as IDropReceiver<PostflopDiagramDragInfo>).Receive(dragInfo.GetData<PostflopDiagramDragInfo>());

            if (dragInfo.GetData<StatsTableCellViewModel>() != null && dropTarget is IDropReceiver<StatsTableCellViewModel>)
                (dropTarget as IDropReceiver<StatsTableCellViewModel>).Receive(dragInfo.GetData<StatsTableCellViewModel>());
        }
    }
}
