/*
 * Chooses a row style for ActionRowViewModel items: NonEmptyActionsStyle when the row holds at
 * least one action, and EmptyActionsStyle when its Actions list is empty.
 */
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.FilterEditor
{
    public class ActionRowStyleSelector : StyleSelector
    {
        public Style EmptyActionsStyle { get; set; }
        public Style NonEmptyActionsStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var actionRow = item.Cast<ActionRowViewModel>();

            if (actionRow.Actions.Count != 0)
            {
                return NonEmptyActionsStyle;
            }

            return EmptyActionsStyle;
        }
    }
}
