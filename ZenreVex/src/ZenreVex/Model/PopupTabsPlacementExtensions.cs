/*
 * Classifies a PopupTabsPlacement as vertical, which holds only for LeftTop.
 */
namespace ZenreVex.Model
{
    public static class PopupTabsPlacementExtensions
    {
        public static bool IsVertical(this PopupTabsPlacement placement)
        {
            return placement == PopupTabsPlacement.LeftTop;
        }
    }
}
