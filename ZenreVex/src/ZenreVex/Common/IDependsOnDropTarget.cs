/*
 * Callback for a dragged object, handed the element that is currently under it as a drop target.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public interface IDependsOnDropTarget
    {
        void OnDragOver(FrameworkElement dropTarget);
    }
}
