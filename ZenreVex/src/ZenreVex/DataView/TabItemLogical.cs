/*
 * Logical node for a tab: the header text goes onto a new TabItem, and the single content node
 * given to the constructor is attached as its child.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class TabItemLogical : FrameworkElementLogical
    {
        public string Header;

        public TabItemLogical(string header, FrameworkElementLogical content)
        {
            Header = header;
            AddLogicalChild(content);
        }

        public override FrameworkElement GetRootView()
        {
            return new TabItem() { Header = Header };
        }

        /// <summary>
        /// TabItem has one Content slot, so a later call replaces the earlier child instead of
        /// adding to it.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as TabItem).Content = child;
        }
    }
}
