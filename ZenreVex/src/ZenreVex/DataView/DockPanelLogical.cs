/*
 * Logical node that builds a new DockPanel as its view and appends each child view to that panel's
 * Children, in the order AddChild is called.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class DockPanelLogical : FrameworkElementLogical
    {
        public override FrameworkElement GetRootView()
        {
            return new DockPanel();
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            var dockPanel = rootView as DockPanel;
            dockPanel.Children.Add(child);
        }
    }
}
