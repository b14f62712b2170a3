using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.DataView.LogicalTree.Helpers;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A logical Border around at most one child; a popup helper, if set, is attached to the border.
    /// </summary>
    public class BorderLogical : FrameworkElementLogical
    {
        public string Background;
        public string BorderBrush;
        public Thickness BorderThickness;
        public IAssignPopupHelper AssignPopupHelper;

        public BorderLogical()
        {
        }

        public BorderLogical(FrameworkElementLogical child)
        {
            AddLogicalChild(child);
        }

        public override FrameworkElement GetRootView()
        {
            return UpdateView(new Border());
        }

        /// <summary>
        /// Applies the border's own values to the given border view and returns it.
        /// </summary>
        public T UpdateView<T>(T border) where T : Border
        {
            if (Background != null)
                border.Background = Background.ToBrush();
            if (BorderBrush != null)
                border.BorderBrush = BorderBrush.ToBrush();
            border.BorderThickness = BorderThickness;
            AssignPopupHelper?.AssignPopup(border);
            return SetProperties(border);
        }
    }
}
