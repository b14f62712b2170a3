/*
 * Logical node whose view is a new Window, carrying Left, Right and IsTranparent values with it.
 */
using System.Windows;

namespace ZenreVex.DataView
{
    public class WindowLogical : FrameworkElementLogical
    {
        public double Left;
        public double Right;
        public bool IsTranparent;

        public override FrameworkElement GetRootView()
        {
            return new Window();
        }
    }
}
