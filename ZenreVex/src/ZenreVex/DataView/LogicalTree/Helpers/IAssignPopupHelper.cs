/*
 * Attaches a popup to a given WPF framework element.
 */
using System.Windows;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    public interface IAssignPopupHelper
    {
        void AssignPopup(FrameworkElement element);
    }
}
