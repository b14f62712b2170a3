/*
 * View-model side of a drag: the start passes the element's actual size, and each step passes the
 * X and Y shift together with the thumb's horizontal and vertical alignment.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public interface IDragObserverViewModel
    {
        void OnDragStarted(double actualWidth, double actualHeight);
        void OnDragCompleted();
        void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment);
    }
}
